/*
 * Drives the PDA send dialogs against a device directory named by RAPI_DEVICE_DIR, and checks
 * FontUtils' glyph checks and font install. DevicePath sets that variable to the folder "device"
 * inside the profile and builds paths within it. Run calls a dialog handler and collects the
 * message texts. The send tests check what lands under My Documents/JBdictionary on the device,
 * including the .jblist and .jbsync files written next to the copies.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;

using calrivel.jbdict.pdasync;
using calrivel.jbdict.settings;
using calrivel.jbdict.tools;

namespace calrivel.jbdict.tests
{
	[Collection("userprofile")]
	public class PdaTests
	{
		private UserProfileFixture profile = new UserProfileFixture();
		/// <summary>
		/// Message texts collected across all Run calls of one test, in the order shown, so tests
		/// index them.
		/// </summary>
		private List<string> messages = new List<string>();

		private void Run(Form dlg, string sHandler)
		{
			Dialogs.Run(dlg, sHandler, messages);
		}

		private string DevicePath(params string[] aNames)
		{
			string sDevice = Path.Combine(profile.sDir, "device");
			// Set on every call so the dialogs find it. Each test creates the directory itself
			// only once the device should count as connected.
			Environment.SetEnvironmentVariable("RAPI_DEVICE_DIR", sDevice);
			return Path.Combine(sDevice, Path.Combine(aNames));
		}

		[Fact]
		public void SendDictionariesCopiesSetFilesAndList()
		{
			string sOther = Path.Combine(DictSettings.DictionaryDirectory, "other");
			Directory.CreateDirectory(sOther);
			File.WriteAllText(Path.Combine(sOther, "bgen.jbxml"), "<descriptor product=\"jbdict\"><provider name=\"other\"/><dictset name=\"Bg-En\" resolveType=\"dictionary\">"
				+ "<dictionary name=\"Bg-En\" file=\"bgen.jbd\"/><dictionary name=\"En-Bg\" file=\"enbg.jbd\"/></dictset></descriptor>");
			File.WriteAllText(Path.Combine(sOther, "bgen.jbd"), "bg");
			File.WriteAllText(Path.Combine(sOther, "enbg.jbd"), "en");
			string sDicts = DevicePath("My Documents", "JBdictionary", "dicts", "other");
			using (SendDictsToPdaDialog dlg = new SendDictsToPdaDialog())
			{
				Run(dlg, "OrganizeDictsDialog_Load");
				// No device folder exists yet, so the dialog reports no device.
				Assert.Equal("Please connect the device", Dialogs.Find<Label>(dlg, "lblDeviceConnected").Text);
				Run(dlg, "btnOK_Click");
				Assert.StartsWith("Please connect the device", messages[0]);
				// Creating the device folder makes the next OK succeed.
				Directory.CreateDirectory(DevicePath());
				Run(dlg, "btnOK_Click");
				Assert.True(dlg.ClosedWithOk);
			}
			Assert.StartsWith("2 dictionaries are copied", messages[1]);
			Assert.Equal("en", File.ReadAllText(Path.Combine(sDicts, "enbg.jbd")));
			// The list names the descriptor first, then the dictionary files in descriptor order.
			Assert.Equal(new[] { "bgen.jbxml", "bgen.jbd", "enbg.jbd" }, File.ReadAllLines(Path.Combine(sDicts, "other.jblist")));
			// The .jbsync file holds the provider folder's name.
			Assert.Equal("other", File.ReadAllText(Path.Combine(sDicts, "other.jbsync")));
		}

		[Fact]
		public void SendFontCopiesFontFileAndList()
		{
			WinFontRegistry.Program.Main(null);
			Directory.CreateDirectory(DevicePath());
			// Picks an installed family with a regular style whose file FontUtils can't find, to
			// reach the not-found message.
			FontFamily ffNoFile = new InstalledFontCollection().Families.First(ff => ff.IsStyleAvailable(FontStyle.Regular) && FontUtils.GetFontFileName(new Font(ff, 10)) == null);
			using (SendFontsToPdaDialog dlg = new SendFontsToPdaDialog())
			{
				Dialogs.Find<TextBox>(dlg, "txtFontSample").Font = new Font(ffNoFile, 10);
				Run(dlg, "btnOK_Click");
				Assert.StartsWith("The file of the font '" + ffNoFile.Name + "' is not found.", messages[0]);
				Dialogs.Find<TextBox>(dlg, "txtFontSample").Font = new Font("DejaVu Sans", 10);
				Run(dlg, "btnOK_Click");
				Assert.True(dlg.ClosedWithOk);
			}
			string sFonts = DevicePath("My Documents", "JBdictionary", "fonts");
			Assert.Equal(File.ReadAllBytes(Path.Combine(FontUtils.GetSystemFontsDir(), "DejaVuSans.ttf")), File.ReadAllBytes(Path.Combine(sFonts, "DejaVuSans.ttf")));
			// Each line holds the file name and the family name, separated by a tab.
			Assert.Equal(new[] { "DejaVuSans.ttf\tDejaVu Sans" }, File.ReadAllLines(Path.Combine(sFonts, "fonts.jblist")));
			Assert.Equal("fonts", File.ReadAllText(Path.Combine(sFonts, "fonts.jbsync")));
		}

		[Fact]
		public void FontUtilsPicksFontWithTheGlyphs()
		{
			using (Bitmap bmp = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(bmp))
			{
				// Cyrillic text passes for this font, CJK text fails, and the lookup then falls to
				// a family that has those glyphs.
				Assert.True(FontUtils.IsFontSuitable(g, "Жаба", new Font("DejaVu Sans", 10)));
				Assert.False(FontUtils.IsFontSuitable(g, "日本", new Font("DejaVu Sans", 10)));
				Assert.Equal("Droid Sans Fallback", FontUtils.GetSuitableFontFamily(g, "日本").Name);
			}
		}

		[Fact]
		public void InstalledFontIsDrawnAtOnce()
		{
			WinFontRegistry.Program.Main(null);
			// A copy of DejaVu Sans Mono whose family no one has seen yet: its names become "Jbtest Sans Mono".
			Encoding latin1 = Encoding.GetEncoding(28591);
			string sFont = latin1.GetString(File.ReadAllBytes(Path.Combine(FontUtils.GetSystemFontsDir(), "DejaVuSansMono.ttf")));
			foreach (Encoding enc in new[] { Encoding.ASCII, Encoding.BigEndianUnicode })
				sFont = sFont.Replace(latin1.GetString(enc.GetBytes("DejaVu Sans Mono")), latin1.GetString(enc.GetBytes("Jbtest Sans Mono")));
			string sFile = Path.Combine(FontUtils.GetSystemFontsDir(), "JbtestSansMono.ttf");
			File.WriteAllBytes(sFile, latin1.GetBytes(sFont));
			try
			{
				using (Bitmap bmp = new Bitmap(1, 1))
				using (Graphics g = Graphics.FromImage(bmp))
				{
					// Measured with the original font before the install. An equal width later
					// shows that the new family is drawn with the same glyphs and not with a
					// substitute.
					float fMono = g.MeasureString("iiii", new Font("DejaVu Sans Mono", 10)).Width;
					Assert.True(FontUtils.InstallFont(sFile));
					Font font = new Font("Jbtest Sans Mono", 10);
					// The name matches only if the new family is found at once, with no restart.
					Assert.Equal("Jbtest Sans Mono", font.Name);
					Assert.Equal(fMono, g.MeasureString("iiii", font).Width);
				}
			}
			finally
			{
				// Deletes the copied font whatever the outcome, so the family stays unseen for the
				// next run.
				File.Delete(sFile);
			}
		}
	}
}
