using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace WinFontRegistry {
	/// <summary>
	/// Stand-in for the font entries Windows keeps in its registry, for Mono's own (empty) registry: fills
	/// HKLM\Software\Microsoft\Windows NT\CurrentVersion\Fonts ("Full Name (TrueType)" or "(OpenType)" =
	/// file name) and HKCU\...\Explorer\Shell Folders "Fonts" (the fonts folder) from the TrueType and
	/// OpenType fonts fontconfig lists. The fonts folder is ~/.mono/Fonts, one link a font file, flat like
	/// Windows' Fonts folder.
	/// </summary>
	public static class Program {

		[DllImport("libc", SetLastError = true)]
		private static extern int symlink(string sTarget, string sLinkPath);

		public static void Main(string[] args) {
			string sFontsDir = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".mono"), "Fonts");
			Directory.CreateDirectory(sFontsDir);
			ProcessStartInfo psi = new ProcessStartInfo("fc-list", "--format \"%{fontformat}\\t%{fullname[0]}\\t%{family[0]}\\t%{file}\\n\"");
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			string sOutput;
			using (Process fcList = Process.Start(psi)) {
				sOutput = fcList.StandardOutput.ReadToEnd();
				fcList.WaitForExit();
			}
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\Fonts")) {
				foreach (string sLine in sOutput.Split('\n')) {
					string[] aFields = sLine.Split('\t');
					if (aFields.Length != 4 || (aFields[0] != "TrueType" && aFields[0] != "CFF")) {
						continue;
					}
					string sFile = Path.GetFileName(aFields[3]);
					string sLink = Path.Combine(sFontsDir, sFile);
					if (!File.Exists(sLink) && symlink(aFields[3], sLink) != 0) {
						continue;
					}
					string sName = aFields[1].Length > 0 ? aFields[1] : aFields[2];
					key.SetValue(sName + (aFields[0] == "CFF" ? " (OpenType)" : " (TrueType)"), sFile);
				}
			}
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders")) {
				key.SetValue("Fonts", sFontsDir);
			}
		}
	}
}
