/*
 * Runs the program's dictionary download, update check and update tracker against a local
 * VendorWebServices process. StandInServerTests picks a free loopback port, starts the server
 * under mono with a folder inside the test profile, waits for its first output line, and rewrites
 * the program's settings so every web-service client targets that port. Dispose kills the process.
 * Each test then seeds the server folder with zip packages under dicts or setup files under setup,
 * and checks what the client parses, downloads and installs. The shared "userprofile" collection
 * keeps xUnit from running these tests in parallel with the other profile tests.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

using calrivel.jbdict.impex;
using calrivel.jbdict.service;
using calrivel.jbdict.service.update;
using calrivel.jbdict.settings;
using calrivel.jbdict.tools;
using calrivel.jbdict.tracker;
using calrivel.jbdict.webupdater;

namespace calrivel.jbdict.tests
{
	/// <summary>
	/// Starts the stand-in server (stubs/VendorWebServices) per test on a free port with a folder of its own, and
	/// points the program's four service settings at it.
	/// </summary>
	public abstract class StandInServerTests : IDisposable
	{
		/// <summary>
		/// A new profile per test instance; its sDir also roots the server folder, so no test sees
		/// another's files.
		/// </summary>
		protected UserProfileFixture profile = new UserProfileFixture();
		protected string sSrvDir;
		protected string sUrl;
		private Process server;

		protected StandInServerTests()
		{
			sSrvDir = Path.Combine(profile.sDir, "server");
			// Binding to port 0 lets the OS choose a free port. The listener is stopped at once so
			// the server process can bind that port.
			TcpListener tcp = new TcpListener(IPAddress.Loopback, 0);
			tcp.Start();
			int iPort = ((IPEndPoint)tcp.LocalEndpoint).Port;
			tcp.Stop();
			// The server takes two arguments, the port and its data folder. Both paths are quoted
			// so spaces survive.
			ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + typeof(VendorWebServices.Program).Assembly.Location + "\" " + iPort + " \"" + sSrvDir + "\"");
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			server = Process.Start(psi);
			// ReadLine blocks until the server prints its banner, so no request is sent before it
			// listens.
			Assert.StartsWith("VendorWebServices listening", server.StandardOutput.ReadLine());
			// The generated Settings class is reached by reflection through the program assembly.
			// Its static Default instance is written through the indexer, so the service clients
			// the tests create afterwards read these URLs.
			ApplicationSettingsBase settings = (ApplicationSettingsBase)typeof(FileDownloader).Assembly.GetType("calrivel.jbdict.Properties.Settings").GetProperty("Default").GetValue(null);
			sUrl = "http://localhost:" + iPort + "/webservices/checker/CheckUpdates/";
			settings["JBDictionaryDesktop_service_update_CheckUpdates"] = sUrl + "CheckForUpdates.asmx";
			settings["JBDictionaryDesktop_service_jbdict_JBDictServices"] = sUrl + "JBDictServices.asmx";
			settings["JBDictionaryDesktop_service_feedback_Feedback"] = sUrl + "Feedback.asmx";
			settings["JBDictionaryDesktop_uploader_UploadFile"] = sUrl + "UploadFile.ashx";
		}

		public void Dispose()
		{
			server.Kill();
		}
	}

	/// <summary>
	/// The download, update and tracker jobs against the stand-in server.
	/// </summary>
	[Collection("userprofile")]
	public class NetworkTests : StandInServerTests
	{
		/// <summary>
		/// Writes dicts/sName as a zip with one 40000-byte .jbd entry per dictionary, followed by
		/// package_descr.xml naming provider "other", the set and each dictionary's file.
		/// </summary>
		private void WritePackage(string sName, string sSet, params string[] aDicts)
		{
			using (ZipOutputStream zos = new ZipOutputStream(File.Create(Path.Combine(sSrvDir, "dicts", sName))))
			{
				string sDescr = "<package product=\"jbdict\"><provider name=\"other\"/><dictset name=\"" + sSet + "\"/>";
				for (int i = 0; i < aDicts.Length; i++)
				{
					sDescr += "<dictionary name=\"" + aDicts[i] + "\" file=\"" + aDicts[i] + ".jbd\"/>";
					zos.PutNextEntry(new ZipEntry(aDicts[i] + ".jbd"));
					byte[] bt = new byte[40000];
					// Seeding with the index makes each entry's content repeatable from run to
					// run.
					new Random(i).NextBytes(bt);
					// Puts 100 + i as four bytes at offset 2. The download test expects these
					// values back as the dictionaries' word counts (100 and 101).
					BitConverter.GetBytes(100 + i).CopyTo(bt, 2);
					zos.Write(bt, 0, bt.Length);
				}
				zos.PutNextEntry(new ZipEntry("package_descr.xml"));
				byte[] btDescr = (sDescr + "</package>").StringToBytesUtf8();
				zos.Write(btDescr, 0, btDescr.Length);
			}
		}

		[Fact]
		public void DownloadDictionaryListsPackagesDownloadsAndInstallsOne()
		{
			WritePackage("bgen.zip", "Bg-En", "Bulgarian-English", "English-Bulgarian");
			WritePackage("deen.zip", "De-En", "German-English");
			// With false the service content comes back Base64-encoded and is decoded here. The
			// cancel test passes true and uses the content as is.
			List<ServiceDictSetData> sets = ServiceDictSetUtils.GetDictSetsList(StringUtils.DecodeBase64(FileDownloader.GetServiceContent("dictsets", false)));
			Assert.Equal(new string[] { "Bg-En", "De-En" }, sets.ConvertAll(s => s.ToString()).ToArray());
			Assert.Equal("other", sets[0].DictProvider);
			Assert.Equal("bgen", sets[0].PackageName);
			Assert.Equal(new int[] { 100, 101 }, sets[0].Dicts.ConvertAll(d => d.Words).ToArray());
			// 40000 bytes / 1024 = 39.06, so the listed size is truncated to whole KB: 39.
			Assert.Equal(39, sets[0].Dicts[1].SizeKB);

			// Holds the last percent reported; 100 shows that progress ran to completion.
			int iLast = -1;
			FileDownloader fd = new FileDownloader(sets[0].DownloadLink, Globals.GetAppTempDir());
			fd.DownloadProgressChanged += delegate (FileDownloader f, int iPercent, long lDone, long lSize) { iLast = iPercent; };
			string sFile = fd.StartDownload();
			Assert.Equal(100, iLast);
			Assert.Equal(File.ReadAllBytes(Path.Combine(sSrvDir, "dicts", "bgen.zip")), File.ReadAllBytes(sFile));
			// Importing returns 2 for this two-dictionary package. The files land in a folder
			// named after the provider.
			Assert.Equal(2, ImportPackageHelper.ImportPackage(sFile, null, false));
			Assert.True(File.Exists(Path.Combine(DictSettings.DictionaryDirectory, "other", "English-Bulgarian.jbd")));

			// a double-click on the other set while the download runs leaves the running one's names
			List<string> messages = new List<string>();
			using (DownloadDictsDialog dlg = new DownloadDictsDialog())
			{
				ListView lst = Dialogs.Find<ListView>(dlg, "lstDictManagers");
				// Reading Handle creates the ListView's window, so selection and item events work
				// without showing the dialog.
				IntPtr hWnd = lst.Handle;
				// The order matters: Refresh fills the list, Download starts the worker on the
				// first set, and the double-click on the second set arrives while that worker is
				// busy.
				Dialogs.Run(dlg, "btnRefresh_Click", messages);
				Dialogs.Run(dlg, "btnDownload_Click", messages);
				lst.Items[1].Selected = true;
				Dialogs.Run(dlg, "lstDictManagers_DoubleClick", messages);
				// The private worker is read by reflection so the test can wait for it. It waits
				// at most 100 × 50 ms = 5 s, and DoEvents lets the worker's completion callbacks
				// run on this thread.
				BackgroundWorker worker = (BackgroundWorker)typeof(DownloadDictsDialog).GetField("worker", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg);
				for (int i = 0; i < 100 && worker.IsBusy; i++)
				{
					Application.DoEvents();
					Thread.Sleep(50);
				}
				Assert.Equal("bgen|Bg-En", dlg.PackageName + "|" + dlg.TranslationName);
				// Exactly one message box was raised, the busy notice.
				Assert.StartsWith("The setup downloader is busy with another task.", messages.Single());
			}
		}

		[Fact]
		public void CancelledDownloadLeavesNoFile()
		{
			WritePackage("bgen.zip", "Bg-En", "Bulgarian-English", "English-Bulgarian");
			string sDir = Globals.GetAppTempDir();
			FileDownloader fd = new FileDownloader(ServiceDictSetUtils.GetDictSetsList(FileDownloader.GetServiceContent("dictsets", true))[0].DownloadLink, sDir);
			fd.DownloadProgressChanged += delegate { fd.IsDownloadCanceled = true; };
			// Cancelling from the first progress event makes StartDownload return an empty string,
			// clear IsDownloading and leave the temp folder empty.
			Assert.Equal(string.Empty, fd.StartDownload());
			Assert.False(fd.IsDownloading);
			Assert.Empty(Directory.GetFiles(sDir));
		}

		/// <summary>
		/// For each version, writes a setup .exe containing "setup &lt;version&gt;" and an .html
		/// note "New in &lt;version&gt;".
		/// </summary>
		private void WriteSetups(params string[] aVersions)
		{
			foreach (string sVersion in aVersions)
			{
				File.WriteAllText(Path.Combine(sSrvDir, "setup", "jbsetup-" + sVersion + ".exe"), "setup " + sVersion);
				File.WriteAllText(Path.Combine(sSrvDir, "setup", "jbsetup-" + sVersion + ".html"), "<p>New in " + sVersion + "</p>");
			}
		}

		[Fact]
		public void CheckForUpdatesAnswersLatestSetup()
		{
			WriteSetups("2.1.0.0", "2.10.0.0", "2.9.0.0");
			string sResult = null;
			// The async reply completes on another thread. The event lets the test wait for it for
			// at most 10 s.
			ManualResetEvent done = new ManualResetEvent(false);
			CheckUpdates ws = new CheckUpdates();
			ws.GetVersionInfoCompleted += delegate (object sender, GetVersionInfoCompletedEventArgs e) { sResult = e.Result; done.Set(); };
			ws.GetVersionInfoAsync(2L, DictSettings.ProVendorID, "*|||2.0.0.0|en");
			Assert.True(done.WaitOne(10000));
			// The reply is Base64 text of '|'-separated fields. Fields 0, 1 and 3 are checked, and
			// field 5 is the link the setup is downloaded from.
			string[] arr = StringUtils.DecodeBase64(sResult).Split('|');
			Assert.Equal(new string[] { "3", "2.10.0.0", "<p>New in 2.10.0.0</p>" }, new string[] { arr[0], arr[1], arr[3] });
			Assert.Equal("setup 2.10.0.0", File.ReadAllText(new FileDownloader(arr[5], Globals.GetAppTempDir()).StartDownload()));
		}

		[Theory]
		[InlineData("2.1.0.0", true)]
		[InlineData("2.0.0.0", false)]
		public void TrackerHandsNewerVersionToHandler(string sServerVersion, bool bNotified)
		{
			WriteSetups(sServerVersion);
			Form form = new Form();
			// Reading Handle creates the form's window before the tracker is given the form.
			IntPtr hWnd = form.Handle;
			ListEventArgs args = null;
			bool bFinished = false;
			TrackerController tracker = new TrackerController(form);
			tracker.newUpdatesAvailableHandler = delegate (object sender, ListEventArgs e) { args = e; };
			tracker.trackerFinishedHandler = delegate { bFinished = true; };
			tracker.StartTracker();
			DateTime dtEnd = DateTime.Now.AddSeconds(10);
			// Waits for the tracker to finish and, when a notification is expected, for the
			// handler as well, for at most 10 s. DoEvents runs queued UI-thread work meanwhile.
			while (!(bFinished && (args != null || !bNotified)) && DateTime.Now < dtEnd)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
			// One more pump, so a notification queued after the finish is still seen before the
			// negative case is asserted.
			Application.DoEvents();
			Assert.True(bFinished);
			Assert.Equal(bNotified, args != null);
			if (bNotified)
			{
				Assert.Equal(new object[] { "1", "2.1.0.0" }, new object[] { args.DataList[0], args.DataList[1] });
			}
			form.Dispose();
		}
			// UpdateDialog reads the reply's fields 1, 3 and 5 and offers Update only for a newer version (numerically, 2.10 > 2.9)
		[Theory]
		[InlineData("3|2.10.0.0|2026-12-01|<p>new</p>|120|http://localhost/setup.exe", "2.10.0.0", true)]
		[InlineData("1|1.9.0.0|2026-12-01|<p>old</p>|120|http://localhost/setup.exe", "1.9.0.0", false)]
		[InlineData("", "", false)]
		public void UpdateDialogOffersOnlyNewerVersion(string sReply, string sLast, bool bUpdate)
		{
			UpdateDialog dlg = new UpdateDialog(1);
			BindingFlags bf = BindingFlags.NonPublic | BindingFlags.Instance;
			Func<string, Control> field = s => (Control)typeof(UpdateDialog).GetField(s, bf).GetValue(dlg);
			field("txtCurVersion").Text = "2.9.0.0";
			// The event-args constructor is non-public and is called by reflection. Its arguments
			// are the results array holding the encoded reply, no error, not cancelled, and no
			// user state.
			object args = Activator.CreateInstance(typeof(GetVersionInfoCompletedEventArgs), bf, null,
				new object[] { new object[] { StringUtils.EncodeBase64(sReply) }, null, false, null }, null);
			// Calls the completion handler directly, so no web call is made. An empty reply leaves
			// the last version blank and Update disabled.
			typeof(UpdateDialog).GetMethod("ws_GetVersionInfoCompleted", bf).Invoke(dlg, new object[] { null, args });
			Assert.Equal(sLast, field("txtLastVersion").Text);
			Assert.Equal(bUpdate, field("btnUpdate").Enabled);
			dlg.Dispose();
		}
	}
}
