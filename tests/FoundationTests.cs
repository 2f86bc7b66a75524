/*
 * Shared test helpers and basic tests. A fixture points USERPROFILE at a new temporary folder and
 * reloads settings. A driver calls dialog handlers by name while a timer answers the modal boxes
 * they open. The tests cover the settings file round trip, package extraction and provider
 * discovery.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

using calrivel.jbdict.factory;
using calrivel.jbdict.impex;
using calrivel.jbdict.settings;
using calrivel.jbdict.tools;

namespace calrivel.jbdict.tests
{
	/// <summary>
	/// Gives a test class a fresh, empty USERPROFILE with freshly loaded settings.
	/// </summary>
	public class UserProfileFixture
	{
		public string sDir;

		public UserProfileFixture()
		{
			// A new GUID in "N" form, 32 hex digits without dashes, gives each fixture its own
			// folder.
			sDir = Path.Combine(Path.GetTempPath(), "jbtest-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(sDir);
			// The variable is process-wide, which is why every test class using this fixture sits
			// in the "userprofile" collection and so never runs in parallel with another.
			Environment.SetEnvironmentVariable("USERPROFILE", sDir);
			ClientSettings.LoadSettings();
		}
	}

	/// <summary>
	/// Drives a dialog's own handlers: each message box it opens is answered (Yes to "Are you sure?", No to
	/// anything else, such as the offer to send an error) and its text kept; any other dialog it opens is handed
	/// to onDialog on each tick, or cancelled.
	/// </summary>
	public static class Dialogs
	{
		public static T Find<T>(Control dlg, string sName) where T : Control
		{
			// Searches nested controls too; a missing name throws, because index 0 of an empty
			// result is read.
			return (T)dlg.Controls.Find(sName, true)[0];
		}

		public static void Run(object dlg, string sHandler, List<string> messages, Action<Form> onDialog = null)
		{
			// A Windows Forms timer ticks through the message loop, and a modal dialog runs its
			// own loop, so ticks keep firing while the handler below is blocked showing it.
			Timer tmr = new Timer();
			tmr.Interval = 100;
			tmr.Tick += delegate {
				// The last open modal form is taken as the box to answer.
				Form box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
				if (box != null && box.GetType().Name == "MessageBoxForm") {
					messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
					box.DialogResult = messages.Last().StartsWith("Are you sure") ? DialogResult.Yes : DialogResult.No;
				} else if (box != null && onDialog != null) {
					onDialog(box);
				} else if (box != null) {
					box.DialogResult = DialogResult.Cancel;
				}
			};
			tmr.Start();
			// The handler is looked up by name, private instance or static, and called with the
			// dialog as sender and empty event args, so it must take exactly those two arguments;
			// an exception it throws arrives wrapped in a TargetInvocationException.
			dlg.GetType().GetMethod(sHandler, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).Invoke(dlg, new object[] { dlg, EventArgs.Empty });
			tmr.Stop();
		}
	}

	[Collection("userprofile")]
	public class FoundationTests
	{
		/// <summary>
		/// xUnit builds a new class instance for each test, so each test gets its own empty
		/// profile.
		/// </summary>
		private UserProfileFixture profile = new UserProfileFixture();

		[Fact]
		public void SettingsRoundTripThroughSettingsFile()
		{
			DictSettings.WordListLength = 33;
			DictSettings.DictionaryAutoSelect = false;
			DictSettings.ProVendorID = 1234567890123L;
			DictSettings.SelectedDictionary = "Bulgarian-English Dictionary";
			Hashtable hm = ClientSettings.GetProviderSettings("dictionary_providers", "edict");
			ClientSettings.SetHashSetting(hm, "importFile", "/tmp/edict.zip");
			ClientSettings.SetProviderSettings("dictionary_providers", "edict", hm);
			ClientSettings.SaveSettings();
			// Saving must create the settings file in the application's user folder inside the
			// fresh profile.
			Assert.True(File.Exists(Path.Combine(Globals.GetAppUserDir(), "settings.xml")));

			ClientSettings.LoadSettings();
			Assert.Equal(33, DictSettings.WordListLength);
			Assert.False(DictSettings.DictionaryAutoSelect);
			Assert.Equal(1234567890123L, DictSettings.ProVendorID);
			Assert.Equal("Bulgarian-English Dictionary", DictSettings.SelectedDictionary);
			Assert.Equal("/tmp/edict.zip", ClientSettings.GetHashSetting(ClientSettings.GetProviderSettings("dictionary_providers", "edict"), "importFile", ""));
			// unset values fall back to their defaults
			Assert.Equal(DictSettings.DEFAULT_HISTORY_LIST_LENGTH, DictSettings.HistoryListLength);
			Assert.True(DictSettings.IsProviderAllowed("edict"));
		}

		[Fact]
		public void PackageIsExtractedOnlyWithDescriptorAtRoot()
		{
			string sZip = Path.Combine(profile.sDir, "pack.zip");
			using (ZipOutputStream zos = new ZipOutputStream(File.Create(sZip)))
			{
				foreach (string sName in new string[] { "package_descr.xml", "dicts/a.jbd" })
				{
					zos.PutNextEntry(new ZipEntry(sName));
					// Each entry holds its own name as text, so the extracted copy can be checked
					// by its content.
					byte[] bt = sName.StringToBytesUtf8();
					zos.Write(bt, 0, bt.Length);
				}
			}
			string sDir = ImportPackageHelper.InitPackageImport(sZip, null);
			Assert.Equal("dicts/a.jbd", File.ReadAllText(Path.Combine(sDir, "dicts", "a.jbd")));

			string sBad = Path.Combine(profile.sDir, "bad.zip");
			using (ZipOutputStream zos = new ZipOutputStream(File.Create(sBad)))
			{
				// Here the descriptor sits only in a subfolder, which must make the import refuse
				// the package.
				zos.PutNextEntry(new ZipEntry("dicts/package_descr.xml"));
			}
			Exception ex = Assert.Throws<Exception>(() => ImportPackageHelper.InitPackageImport(sBad, null));
			Assert.Contains("package descriptor not found", ex.Message);
		}

		[Fact]
		public void FactoryFindsProvidersByNamespace()
		{
			// Provider names are listed in capitals.
			ArrayList alNames = DictionaryProviderFactory.GetAllProviderNames();
			Assert.Contains("EDICT", alNames.ToArray());
			Assert.Contains("OTHER", alNames.ToArray());
		}
	}
}
