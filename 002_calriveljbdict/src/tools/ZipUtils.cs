using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace calrivel.jbdict.tools
{
	public class ZipUtils
	{
		/// <summary>
		/// Extracts every file of the zip into the folder, keeping the zip's folders; the password
		/// may be null.
		/// </summary>
		public static void ExtractFilesFromZip(string sZipFile, string sDir, string sPassword)
		{
			new FastZip() { Password = sPassword }.ExtractZip(sZipFile, sDir, null);
		}

		/// <summary>
		/// Whether the zip holds a file of that name at its root.
		/// </summary>
		public static bool CheckFileInZipRoot(string sZipFile, string sPassword, string sFileName)
		{
			using (ZipFile zf = new ZipFile(sZipFile))
			{
				zf.Password = sPassword;
				ZipEntry entry = zf.GetEntry(sFileName);
				return entry != null && entry.IsFile;
			}
		}
	}
}
