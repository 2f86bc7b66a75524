/*
 * Tests the help dialogs against a fresh profile: the manuals list shows the files in the manuals
 * folder, and the about box shows the assembly version.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using calrivel.jbdict.main;
using calrivel.jbdict.tools;

namespace calrivel.jbdict.tests
{
	[Collection("userprofile")]
	public class HelpTests
	{
		private UserProfileFixture profile = new UserProfileFixture();

		private static T Find<T>(Form dlg, string sName) where T : Control
		{
			return (T)dlg.Controls.Find(sName, true)[0];
		}

		[Fact]
		public void ManualsDialogListsManualsFolder()
		{
			using (ShowManualsDialog dlg = new ShowManualsDialog())
			{
				// With the fresh profile the manuals folder holds no files, so the list is empty
				// and Open is disabled.
				Assert.Empty(Find<ListBox>(dlg, "lstManuals").Items);
				Assert.False(Find<Button>(dlg, "btnOpen").Enabled);
				Assert.StartsWith("No manuals found", Find<Label>(dlg, "lblManuals").Text);
			}

			File.WriteAllText(Path.Combine(Globals.GetAppManualsDir(), "user-guide.txt"), "x");
			File.WriteAllText(Path.Combine(Globals.GetAppManualsDir(), "Import-howto.html"), "x");
			using (ShowManualsDialog dlg = new ShowManualsDialog())
			{
				ListBox lst = Find<ListBox>(dlg, "lstManuals");
				// The files come back in name order, not in the order written, and the first one
				// is preselected.
				Assert.Equal(new object[] { "Import-howto.html", "user-guide.txt" }, lst.Items.Cast<object>());
				Assert.Equal(0, lst.SelectedIndex);
				Assert.True(Find<Button>(dlg, "btnOpen").Enabled);
			}
		}

		[Fact]
		public void AboutDialogShowsTitleVersion()
		{
			using (AboutDialog dlg = new AboutDialog())
			{
				Version v = typeof(AboutDialog).Assembly.GetName().Version;
				// The build number is shown only when it is above zero: version 1.2.0 gives
				// "Version 1.2", and version 1.2.3 gives "Version 1.2.3".
				string sExpected = "Version " + v.Major + "." + v.Minor + (v.Build > 0 ? "." + v.Build : "");
				Assert.Equal(sExpected, Find<Label>(dlg, "lblVersion").Text);
			}
		}
	}
}
