/*
 * Checks the feedback, log, font download and dictionary upload clients against the local server
 * started by StandInServerTests. Each test seeds or reads one of the server's folders (feedback,
 * logs, fonts, uploads). The dialogs are never shown: their private handlers and fields are
 * reached by reflection, through the bf flags and Field<T>, and the background parts are waited on
 * or run synchronously.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

using calrivel.jbdict.main;
using calrivel.jbdict.service;
using calrivel.jbdict.service.feedback;
using calrivel.jbdict.settings;
using calrivel.jbdict.tools;
using calrivel.jbdict.uploader;

namespace calrivel.jbdict.tests
{
	/// <summary>
	/// Feedback, log, font download and dictionary upload against the stand-in server.
	/// </summary>
	[Collection("userprofile")]
	public class NetworkUserTests : StandInServerTests
	{
		/// <summary>
		/// Binding flags for the dialogs' private instance handlers and controls.
		/// </summary>
		private const BindingFlags bf = BindingFlags.NonPublic | BindingFlags.Instance;

		/// <summary>
		/// Reads a private instance field of o by name and casts it to T; it throws if the field is
		/// missing or of another type.
		/// </summary>
		private static T Field<T>(object o, string sName)
		{
			return (T)o.GetType().GetField(sName, bf).GetValue(o);
		}

		[Fact]
		public void FeedbackWithErrorAndLogFileReachServer()
		{
			Feedback ws = new Feedback();
			string sMessage;
			string sReply = ws.SendFeedback2(2, 0, "*|||2.0.0.0|en", "Ann", "ann@example.org", "Lookup failed", new Exception("Disk error").ToString());
			// Replies are Base64 text. ParseResponse returns true for success and gives the
			// server's message.
			Assert.True(UploadUtils.ParseResponse(StringUtils.DecodeBase64(sReply), out sMessage));
			// The server wrote exactly one feedback file, holding the sender line and the
			// exception text.
			string sText = File.ReadAllText(Directory.GetFiles(Path.Combine(sSrvDir, "feedback")).Single());
			Assert.Contains("From: Ann <ann@example.org>", sText);
			Assert.Contains("System.Exception: Disk error", sText);

			byte[] btLog = "2026-12-14 INFO line 1\n2026-12-14 ERROR line 2\n".StringToBytesUtf8();
			Assert.True(UploadUtils.ParseResponse(StringUtils.DecodeBase64(ws.SendLog(2, 0, "*|||2.0.0.0|en", "jbdict.log", btLog)), out sMessage));
			// The log is stored byte for byte under a name ending in -jbdict.log.
			Assert.Equal(btLog, File.ReadAllBytes(Directory.GetFiles(Path.Combine(sSrvDir, "logs"), "*-jbdict.log").Single()));
		}

		[Fact]
		public void DownloadFontsDialogListsFontsAndDownloadsChosenOne()
		{
			foreach (string sFont in new string[] { "DejaVuSerif", "DejaVuSans" })
			{
				// Packs each system font file into its own zip in the server's fonts folder.
				using (ZipOutputStream zos = new ZipOutputStream(File.Create(Path.Combine(sSrvDir, "fonts", sFont + ".zip"))))
				{
					zos.PutNextEntry(new ZipEntry(sFont + ".ttf"));
					byte[] bt = File.ReadAllBytes("/usr/share/fonts/truetype/dejavu/" + sFont + ".ttf");
					zos.Write(bt, 0, bt.Length);
				}
			}
			DownloadFontsDialog dlg = new DownloadFontsDialog();
			// Calls the Load handler directly, which fetches the font list from the server.
			typeof(DownloadFontsDialog).GetMethod("DownloadFontsDialog_Load", bf).Invoke(dlg, new object[] { null, EventArgs.Empty });
			ListView lst = Field<ListView>(dlg, "lstFonts");
			// The list shows Sans before Serif, although Serif was written first.
			Assert.Equal(new string[] { "DejaVu Sans", "DejaVu Serif" }, lst.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());
			Assert.Equal("DejaVu Serif (DejaVuSerif.ttf)", lst.Items[1].SubItems[3].Text);

			// Reading Handle creates the ListView's window, so the selection on the next line
			// takes effect.
			IntPtr hWnd = lst.Handle;
			lst.Items[1].Selected = true;
			typeof(DownloadFontsDialog).GetMethod("btnDownload_Click", bf).Invoke(dlg, new object[] { null, EventArgs.Empty });
			// The download runs in the background, and FontFile stays empty until it finishes. The
			// wait lasts at most 200 × 50 ms = 10 s.
			for (int i = 0; i < 200 && dlg.FontFile.Length == 0; i++)
			{
				Thread.Sleep(50);
			}
			Assert.Equal("DejaVu Serif", dlg.FontName);
			// FontFile is the downloaded zip itself, identical to the server's copy.
			Assert.Equal(File.ReadAllBytes(Path.Combine(sSrvDir, "fonts", "DejaVuSerif.zip")), File.ReadAllBytes(dlg.FontFile));
		}

		[Fact]
		public void FontThatCannotBeInstalledIsNotMadeDictionaryFont()
		{
			WinFontRegistry.Program.Main(null);
			using (ZipOutputStream zos = new ZipOutputStream(File.Create(Path.Combine(sSrvDir, "fonts", "Broken.zip"))))
			{
				zos.PutNextEntry(new ZipEntry("Broken.ttf"));
				// 64 zero bytes are no valid TrueType data, so installing this font has to fail.
				zos.Write(new byte[64], 0, 64);
			}
			// Kept to prove that the failed install leaves the dictionary font unchanged.
			string sFont = DictSettings.Font.Name;
			List<string> messages = new List<string>();
			try
			{
				// The delegate gets the download dialog once it opens and presses Download in it.
				Dialogs.Run(new MainFrame(), "menuOptionsDownloadFont_Click", messages, delegate (Form dlg) {
					typeof(DownloadFontsDialog).GetMethod("btnDownload_Click", bf).Invoke(dlg, new object[] { null, EventArgs.Empty });
				});
			}
			finally
			{
				// Removes the broken font file from the system fonts folder even if the dialog
				// throws, so later font tests don't meet it.
				File.Delete(Path.Combine(FontUtils.GetSystemFontsDir(), "Broken.ttf"));
			}
			Assert.StartsWith("Font 'Broken' successfully downloaded, but couldn't be installed!", messages.Single());
			Assert.Equal(sFont, DictSettings.Font.Name);
		}

		[Fact]
		public void UploadSendsAllFilesInOneSession()
		{
			// One sizable random binary file and one small text file, so the upload carries both
			// kinds.
			string[] files = { Path.Combine(profile.sDir, "big.jbd"), Path.Combine(profile.sDir, "small.jbxml") };
			byte[] btBig = new byte[120000];
			new Random(1).NextBytes(btBig);
			File.WriteAllBytes(files[0], btBig);
			File.WriteAllText(files[1], "<descriptor/>");

			UploadDictsDialog dlg = new UploadDictsDialog();
			// Sets the private fields the dialog would fill before starting its worker.
			typeof(UploadDictsDialog).GetField("filesToUpload", bf).SetValue(dlg, files);
			typeof(UploadDictsDialog).GetField("sDescription", bf).SetValue(dlg, "Two new files");
			DoWorkEventArgs args = new DoWorkEventArgs(null);
			// DoWork runs synchronously on this thread; Cancel still false means the upload
			// succeeded.
			typeof(UploadDictsDialog).GetMethod("worker_DoWork", bf).Invoke(dlg, new object[] { null, args });
			Assert.False(args.Cancel);

			// Both files went into a single session folder.
			string sSession = Directory.GetDirectories(Path.Combine(sSrvDir, "uploads")).Single();
			Assert.Equal(btBig, File.ReadAllBytes(Path.Combine(sSession, "big.jbd")));
			Assert.Equal("<descriptor/>", File.ReadAllText(Path.Combine(sSession, "small.jbxml")));
			Assert.Contains("Description: Two new files", File.ReadAllText(Path.Combine(sSession, "session.txt")));
			// settings.xml records each size: 13 is the length of "<descriptor/>". Neither file is
			// marked as saved.
			Assert.Equal("<upload><file name=\"big.jbd\" size=\"120000\" saved=\"false\" /><file name=\"small.jbxml\" size=\"13\" saved=\"false\" /></upload>",
				File.ReadAllText(Path.Combine(sSession, "settings.xml")));
			// The closed marker shows the session was finished.
			Assert.True(File.Exists(Path.Combine(sSession, "closed")));

			// cancelled after its first part, the upload stops without an error
			FileUploader uploader = new FileUploader(sUrl + "UploadFile.ashx");
			uploader.UploadProgressChanged += delegate { uploader.UploadCanceled = true; };
			uploader.UploadFile(files[0]);
		}
	}
}
