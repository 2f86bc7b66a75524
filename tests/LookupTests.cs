/*
 * Exercises lookup against dictionary sets built on the fly in a fresh profile. Each test writes
 * an OTHER set's descriptor and .jbd files, then drives the searcher, the word list paging, the
 * history, the provider's choice of dictionary and the dialogs. Dialog handlers are called by name
 * through Run, which answers the message boxes they raise and collects their texts in messages, so
 * a test asserts on the message at a given index. Private members of the main window are reached
 * through Call. The searcher's state is static, so tests that open a dictionary close it again
 * with TermBinarySearcher.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

using calrivel.jbdict.factory;
using calrivel.jbdict.factory.providers;
using calrivel.jbdict.factory.providers.other;
using calrivel.jbdict.main;
using calrivel.jbdict.manager;
using calrivel.jbdict.settings;
using calrivel.jbdict.tools;

namespace calrivel.jbdict.tests
{
	[Collection("userprofile")]
	public class LookupTests
	{
		private UserProfileFixture profile = new UserProfileFixture();
		/// <summary>
		/// Cancellation is enabled along with progress because searcher scans such as
		/// GetAllWordsList and FindWordContaining are handed this worker.
		/// </summary>
		private BackgroundWorker worker = new BackgroundWorker() { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
		/// <summary>
		/// Texts of every message box raised in this test, in the order they appeared, as Run
		/// collects them.
		/// </summary>
		private List<string> messages = new List<string>();
		private string sOther;

		public LookupTests()
		{
			// The dictionary folder is moved into the fresh profile, so sOther is the OTHER
			// provider's folder inside it.
			DictSettings.DictionaryDirectory = Path.Combine(profile.sDir, "dicts");
			sOther = DictUtils.GetDictionariesDir("other");
		}

		// An OTHER set as the descriptor and .jbd files the program reads; each dictionary is
		// "name|file|alphabet" and its words "word=translation".
		private void MakeSet(string sFile, string sSetAttrs, params string[][] aDicts)
		{
			// The XML is joined as plain text with no escaping, so names, files and alphabets must
			// hold no quotes or angle brackets.
			string sXml = "<descriptor product=\"jbdict\"><provider name=\"other\"><dictset " + sSetAttrs + ">";
			foreach (string[] aDict in aDicts)
			{
				// A spec such as "English-Bulgarian Dictionary|enbg.jbd|" gives the name, the file
				// and an empty alphabet.
				string[] a = aDict[0].Split('|');
				sXml += "<dictionary name=\"" + a[0] + "\" file=\"" + a[1] + "\" alphabet=\"" + a[2] + "\"/>";
				Hashtable ht = new Hashtable();
				foreach (string sWord in aDict.Skip(1))
					ht[sWord.Split('=')[0]] = sWord.Split('=')[1];
				ImportDataHolder data = new ImportDataHolder();
				// Each dictionary is written straight into the provider folder from its sorted
				// words, as WriteDict does in the import tests.
				ImportUtils.WriteDictionaryFile(Path.Combine(sOther, a[1]), ImportUtils.GetSortedWords(ht, worker, data), ht, worker, data);
			}
			// The descriptor is written after the dictionaries, closing the dictset, provider and
			// descriptor elements opened above.
			File.WriteAllText(Path.Combine(sOther, sFile), sXml + "</dictset></provider></descriptor>");
		}

		private void MakeBgEnSet()
		{
			// The set names its resolver class and the DLL that holds it, so picking a dictionary
			// by the typed word goes through that class.
			MakeSet("bgen.jbxml", "name=\"Bulgarian-English\" resolveType=\"custom\" customClass=\"calrivel.bgenresolver.BgEnCustomResolver\" customAssembly=\"calrivelbgenresolver.dll\"",
				new[] { "English-Bulgarian Dictionary|enbg.jbd|", "house=[haus]\n(n) къща", "dog=[dog]\n(n) куче", "water=[water]\n(n) вода" },
				new[] { "Bulgarian-English Dictionary|bgen.jbd|", "къща=[kashta]\n(n) house", "куче=[kuche]\n(n) dog" });
			// The resolver's own assembly is copied under the file name the descriptor gives,
			// overwriting an earlier copy.
			File.Copy(typeof(calrivel.bgenresolver.BgEnCustomResolver).Assembly.Location, Path.Combine(sOther, "calrivelbgenresolver.dll"), true);
		}

		private static OtherDictsProvider Other()
		{
			OtherDictsProvider prov = (OtherDictsProvider)DictionaryProviderFactory.GetOtherProvider();
			// The list is fetched only for its effect; the result is dropped.
			prov.GetTranslationsList();
			return prov;
		}

		private void Run(object dlg, string sHandler)
		{
			Dialogs.Run(dlg, sHandler, messages);
		}

		private static object Call(object o, string sMethod, params object[] args)
		{
			// The method is matched by name and by the runtime types of the arguments, so no
			// argument may be null; it must be a non-public instance method.
			return o.GetType().GetMethod(sMethod, BindingFlags.NonPublic | BindingFlags.Instance, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(o, args);
		}

		// The main window with the Bulgarian-English set open at English-Bulgarian.
		private MainFrame OpenBgEnFrame()
		{
			MakeBgEnSet();
			MainFrame frame = new MainFrame();
			// Opens the given translation of the provider at the named dictionary.
			Call(frame, "InitDictionaryUsage", Other(), "Bulgarian-English", "English-Bulgarian Dictionary");
			return frame;
		}

		[Fact]
		public void SelectDictionaryListsSetAndOpensIt()
		{
			MakeBgEnSet();
			DictTranslationData tran = DictionaryProviderFactory.GetAllowedProviderTranslations().Single(t => t.TranslationName == "Bulgarian-English");
			// Dictionaries come back in descriptor order, not sorted.
			Assert.Equal(new[] { "English-Bulgarian Dictionary", "Bulgarian-English Dictionary" }, tran.DictProvider.GetDictionariesList("Bulgarian-English").Cast<string>());
			BinarySearcher.InitBinarySearcher("English-Bulgarian Dictionary", Path.Combine(sOther, tran.DictProvider.GetDictionaryFile("Bulgarian-English", "English-Bulgarian Dictionary")), null);
			// enbg.jbd was written with house, dog and water.
			Assert.Equal(3, BinarySearcher.DictWordsCount);
			BinarySearcher.TermBinarySearcher();
		}

		[Fact]
		public void LookupFillsListFromNearestWordAndFormatsTranslation()
		{
			MakeBgEnSet();
			BinarySearcher.InitBinarySearcher("English-Bulgarian Dictionary", Path.Combine(sOther, "enbg.jbd"), null);
			bool bFound;
			// The list starts at the nearest word, "house", so "dog", which sorts before it, is
			// left out; the capital in "Ho" still matches, and bFound is true because "house"
			// begins with it.
			ArrayList alWords = DictionaryManager.LookupWordStartingWith(DictionaryManager.MakeCompareWord("Ho"), 20, out bFound);
			Assert.True(bFound);
			Assert.Equal(new[] { "house", "water" }, alWords.Cast<DictWordHolder>().Select(w => w.DictWord));
			RichTextBox rtb = new RichTextBox();
			RtbFormatTrans.FormatTranslation((DictWordHolder)alWords[0], rtb);
			// Trim lets the check ignore whitespace around the formatted text.
			Assert.Equal("[haus]\n(n) къща", rtb.Text.Trim());
			BinarySearcher.TermBinarySearcher();
		}

		[Fact]
		public void PluginPicksDictionaryByAlphabet()
		{
			MakeBgEnSet();
			OtherDictsProvider prov = Other();
			Assert.Equal(DictionaryResolveType.CUSTOM, prov.GetResolveType("Bulgarian-English"));
			// Cyrillic text picks the Bulgarian-English dictionary and Latin text the English one,
			// whichever dictionary is passed as current.
			Assert.Equal("Bulgarian-English Dictionary", prov.GetDictionaryNameByWord("Bulgarian-English", "къ", "English-Bulgarian Dictionary"));
			Assert.Equal("English-Bulgarian Dictionary", prov.GetDictionaryNameByWord("Bulgarian-English", "ho", "Bulgarian-English Dictionary"));
		}

		[Fact]
		public void CustomClassNotFoundIsRememberedAndKeepsDictionary()
		{
			MakeBgEnSet();
			// Pointing the descriptor at a class the DLL lacks makes the resolver fail to load.
			File.WriteAllText(Path.Combine(sOther, "bgen.jbxml"), File.ReadAllText(Path.Combine(sOther, "bgen.jbxml")).Replace("BgEnCustomResolver", "NoSuchResolver"));
			OtherDictsProvider prov = Other();
			// When the resolver cannot be loaded, the current dictionary passed in, here "A", is
			// returned unchanged.
			Assert.Equal("A", prov.GetDictionaryNameByWord("Bulgarian-English", "къ", "A"));
			// a second lookup must not copy the DLL again
			File.Delete(Path.Combine(sOther, "calrivelbgenresolver.dll"));
			Assert.Equal("A", prov.GetDictionaryNameByWord("Bulgarian-English", "къ", "A"));
		}

		[Fact]
		public void AlphabetRulesPickDictionary()
		{
			// the visual rules "> ` & < {" and "*" as the alphabet editor saves them
			MakeSet("test.jbxml", "name=\"Test\" resolveType=\"alpha\"",
				new[] { "Letters|letters.jbd|" + SystemRules("> ` & < {"), "apple=a fruit" },
				new[] { "Other|other.jbd|" + SystemRules("*"), "42=answer" });
			OtherDictsProvider prov = Other();
			Assert.Equal(DictionaryResolveType.ALPHABET, prov.GetResolveType("Test"));
			// A word of letters goes to Letters even when Other is current, and digits go to Other
			// the other way round.
			Assert.Equal("Letters", prov.GetDictionaryNameByWord("Test", "ap", "Other"));
			Assert.Equal("Other", prov.GetDictionaryNameByWord("Test", "42", "Letters"));
			// A rule compares a character's code: 'y' is 121, so "eq 121" holds, while 'e' is 101
			// and fails "lt 100".
			Assert.True(OtherDictUtils.CheckWordForAlphaRules("y", OtherDictUtils.ParseAlphabetRules("eq 121")));
			Assert.False(OtherDictUtils.CheckWordForAlphaRules("e", OtherDictUtils.ParseAlphabetRules("lt 100")));
		}

		// the system form of visual rules, as DictDataPanel hands it to the descriptor
		private static string SystemRules(string sVisual)
		{
			// The panel is used only for its conversion: setting the alphabet box and reading
			// DictionaryAlphabet gives the stored form of the rules.
			DictDataPanel pnl = new DictDataPanel(null);
			Dialogs.Find<TextBox>(pnl, "txtAlphabet").Text = sVisual;
			return pnl.DictionaryAlphabet;
		}

		[Fact]
		public void AlphabetEditorAcceptsAll()
		{
			using (AlphabetMgrDialog dlg = new AlphabetMgrDialog("", false))
			{
				// Choosing ALL sets the rules to "*", which OK then accepts without any message.
				Run(dlg, "btnALL_Click");
				Run(dlg, "btnOK_Click");
				Assert.Equal(DialogResult.OK, dlg.DialogResult);
				Assert.Equal("*", dlg.AlphaRules);
			}
			Assert.Empty(messages);
		}

		[Fact]
		public void BrokenOrNamelessDescriptorsAreLeftOut()
		{
			MakeBgEnSet();
			// Three bad descriptors: XML cut off before its end tags, a set without a name, and a
			// minversion that is not a number.
			File.WriteAllText(Path.Combine(sOther, "broken.jbxml"), "<descriptor product=\"jbdict\"><provider name=\"other\"><dictset name=\"Broken\">");
			File.WriteAllText(Path.Combine(sOther, "noname.jbxml"), "<descriptor product=\"jbdict\"><provider name=\"other\"><dictset descr=\"x\"/></provider></descriptor>");
			File.WriteAllText(Path.Combine(sOther, "minver.jbxml"), "<descriptor product=\"jbdict\"><provider name=\"other\"><dictset name=\"MinVer\" minversion=\"two\"/></provider></descriptor>");
			// Loading runs as a dialog handler because each bad descriptor raises a message box;
			// one message per bad file is expected, and only the good set is loaded.
			Run(this, "LoadAllSets");
			Assert.Equal(3, messages.Count);
			Assert.Equal(new[] { "Bulgarian-English" }, loaded.Select(d => d.DictSetName));
		}

		private List<OtherDictSetData> loaded;
		/// <summary>
		/// Handler form, so that Dialogs.Run can call it; the result is left in loaded.
		/// </summary>
		private void LoadAllSets(object sender, EventArgs e)
		{
			loaded = OtherDictUtils.LoadAllDictSetDescriptors();
		}

		[Fact]
		public void WordListPagesFromBeginToEnd()
		{
			MakeBgEnSet();
			BinarySearcher.InitBinarySearcher("English-Bulgarian Dictionary", Path.Combine(sOther, "enbg.jbd"), null);
			DictionaryManager.GotoFirstWord();
			// Each call returns the next page of the given size: dog and house, then the one
			// remaining word, water.
			Assert.Equal(new[] { "dog", "house" }, DictionaryManager.GetCurrentWordList(2).Cast<DictWordHolder>().Select(w => w.DictWord));
			Assert.Equal(new[] { "water" }, DictionaryManager.GetCurrentWordList(2).Cast<DictWordHolder>().Select(w => w.DictWord));
			DictionaryManager.MoveToPreviousWord(1, 2);
			Assert.Equal("dog", DictionaryManager.GetCurrentWordData().DictWord);
			// End, then Page Up with one word a page: the page before the last one is the word before it
			DictionaryManager.GotoLastWord();
			Assert.Equal(new[] { "water" }, DictionaryManager.GetCurrentWordList(1).Cast<DictWordHolder>().Select(w => w.DictWord));
			DictionaryManager.MoveToPreviousWord(1, 1);
			Assert.Equal("house", DictionaryManager.GetCurrentWordData().DictWord);
			BinarySearcher.TermBinarySearcher();
		}

		[Fact]
		public void DictSetLookupSkipsDictionaryWithoutFile()
		{
			// Three dictionaries with their own words; C's file is removed next, so the set names
			// a dictionary that cannot be opened.
			MakeSet("fruit.jbxml", "name=\"Fruit\" resolveType=\"dict\"", new[] { "A|a.jbd|", "apple=1", "fig=2", "pear=3" }, new[] { "B|b.jbd|", "xigua=2" }, new[] { "C|c.jbd|", "yam=3" });
			File.Delete(Path.Combine(sOther, "c.jbd"));
			// a word in none of them: A and C are tried, then B is opened again
			Task<string> lookup = Task.Run(() => {
				MainFrame frame = new MainFrame();
				Call(frame, "InitDictionaryUsage", Other(), "Fruit", "B");
				Dialogs.Find<ComboBox>(frame, "cmbLookupWord").Text = "zz";
				Call(frame, "RecreateWordList", true);
				// The result names the dictionary the searcher ended on and the first word in the
				// list.
				return BinarySearcher.DictionaryName + ": " + ((DictWordHolder)Dialogs.Find<ListBox>(frame, "lstWords").Items[0]).DictWord;
			});
			Assert.True(lookup.Wait(10000), "the lookup does not end");
			// B holds only xigua, so after the failed search for "zz" the list begins with it.
			Assert.Equal("B: xigua", lookup.Result);
		}

		[Fact]
		public void TypingIsLookedUpWhenFocusComesBackWithoutEnter()
		{
			MainFrame frame = OpenBgEnFrame();
			ComboBox cmb = Dialogs.Find<ComboBox>(frame, "cmbLookupWord");
			// as under Mono after a dialog: the box gets the focus back with no Enter
			typeof(Control).GetMethod("OnGotFocus", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(cmb, new object[] { EventArgs.Empty });
			cmb.Text = "wa";
			// Two ticks of the window's wait timer are run directly; after them the typed "wa" has
			// been looked up.
			for (int i = 0; i < 2; i++)
				Call(frame, "tmrWait_Tick", frame, EventArgs.Empty);
			Assert.Equal("water", ((DictWordHolder)Dialogs.Find<ListBox>(frame, "lstWords").SelectedItem).DictWord);
		}

		[Fact]
		public void HistoryGoesBackAndForth()
		{
			// The history is static, so it is cleared and sized here before use.
			HistoryManager.ClearHistory();
			HistoryManager.SetMaxItems(3);
			foreach (string sWord in new[] { "a", "b", "c", "d" })
				Assert.True(HistoryManager.AddToHistory(new DictWordHolder() { DictWord = sWord }));
			// Adding the newest word again is refused.
			Assert.False(HistoryManager.AddToHistory(new DictWordHolder() { DictWord = "d" }));
			// Words are listed newest first.
			Assert.Equal(new[] { "d", "c", "b" }, HistoryManager.GetHistoryWords().Cast<string>());
			// Going back moves the pointer from d to c.
			Assert.Equal("c", HistoryManager.GetPrevHistoryWord().DictWord);
			// looking the word up again adds nothing
			Assert.False(HistoryManager.AddToHistory(new DictWordHolder() { DictWord = "c" }));
			Assert.Equal("b", HistoryManager.GetPrevHistoryWord().DictWord);
			// b is the oldest word kept, so nothing comes before it.
			Assert.False(HistoryManager.HasPrevHistoryWord());
			Assert.Equal("c", HistoryManager.GetNextHistoryWord().DictWord);
			// Setting the pointer to a kept word succeeds; d is the newest, so nothing comes after
			// it.
			Assert.True(HistoryManager.SetHistoryPointer("d"));
			Assert.False(HistoryManager.HasNextHistoryWord());
		}

		[Fact]
		public void AdvancedSearchFindsWordsWhoseEntryContainsPhrase()
		{
			MakeBgEnSet();
			BinarySearcher.InitBinarySearcher("English-Bulgarian Dictionary", Path.Combine(sOther, "enbg.jbd"), null);
			using (AdvSearchDialog dlg = new AdvSearchDialog())
			{
				// The phrase matches the entries of dog and house, whose Bulgarian words start
				// with к, but not water's "вода".
				Dialogs.Find<TextBox>(dlg, "txtPhrase").Text = "(n) к";
				// OK starts the search and the dialog closes later, so events are pumped for up to
				// 100 × 20 ms, two seconds, until it reports a close with OK.
				Run(dlg, "btnOK_Click");
				for (int i = 0; i < 100 && !dlg.ClosedWithOk; i++)
				{
					Application.DoEvents();
					System.Threading.Thread.Sleep(20);
				}
				Assert.True(dlg.ClosedWithOk);
				Assert.Equal(new[] { "dog", "house" }, dlg.WordsFound.Cast<DictWordHolder>().Select(w => w.DictWord));
			}
			// the search ended without a further match; the lookup after it finds its word
			Assert.True(BinarySearcher.FindWordStartingWith("water"));
			Assert.Equal("water", BinarySearcher.CurrentDictWord);
			// the last word of the dictionary is searched too
			Assert.True(BinarySearcher.FindWordContaining("вода", true, worker));
			Assert.Equal("water", BinarySearcher.CurrentDictWord);
			BinarySearcher.TermBinarySearcher();
		}

		[Fact]
		public void SplitModeIndexIsWrittenAndRead()
		{
			MakeBgEnSet();
			string sDict = Path.Combine(sOther, "enbg.jbd");
			BinarySearcher.InitBinarySearcher("English-Bulgarian Dictionary", sDict, null);
			// The full word list is saved as an index beside the dictionary, and the dictionary is
			// closed before the index is checked and read back.
			List<DictWordHolder> alWords = BinarySearcher.GetAllWordsList(worker);
			BinarySearcher.SaveDictIndexFile(sDict + ".index", alWords, worker);
			BinarySearcher.TermBinarySearcher();
			Assert.True(BinarySearcher.CheckIfIndexFileExists(sDict + ".index", sDict));
			// The index keeps the words in dictionary order.
			Assert.Equal(new[] { "dog", "house", "water" }, BinarySearcher.LoadDictIndexFile(sDict + ".index").Select(w => w.DictWord));
		}

		[Fact]
		public void OrganizeHidesUncheckedTranslation()
		{
			MakeBgEnSet();
			using (OrganizeDictsDialog dlg = new OrganizeDictsDialog())
			{
				// The Load handler fills both lists; a check takes effect at once, as the
				// assertions run while the dialog is still open.
				Run(dlg, "OrganizeDictsDialog_Load");
				// Item 1 is the Bulgarian-English dictionary, second in the descriptor; unchecking
				// it disallows only bgen.jbd.
				Dialogs.Find<CheckedListBox>(dlg, "lstDictionaries").SetItemChecked(1, false);
				Assert.False(DictSettings.IsDictionaryAllowed("other", "bgen.jbd"));
				Assert.True(DictSettings.IsDictionaryAllowed("other", "enbg.jbd"));
				// Unchecking the first set in the set list disallows the whole translation.
				Dialogs.Find<CheckedListBox>(dlg, "lstDictManagers").SetItemChecked(0, false);
			}
			Assert.False(DictSettings.IsTranslationAllowed("other", "Bulgarian-English"));
		}

		[Fact]
		public void NewSetIsWrittenAndRenamedInEditMode()
		{
			// A null set opens the dialog for a new set.
			using (CreateDictsDialog dlg = new CreateDictsDialog(null))
			{
				Run(dlg, "CreateDictsDialog_Load");
				// OK with no translation name raises the first message.
				Run(dlg, "btnOK_Click");
				Assert.StartsWith("Please type in a translation name", messages[0]);
				Dialogs.Find<TextBox>(dlg, "txtTranName").Text = "My Set";
				Dialogs.Find<TextBox>(dlg, "txtProperString").Text = "abc";
				Dialogs.Find<TextBox>(dlg, "txtDictName").Text = "My Dict";
				Run(dlg, "btnOK_Click");
				Assert.Equal(DialogResult.OK, dlg.DialogResult);
			}
			// The dictionary file is named after the dictionary, with the space turned into an
			// underscore.
			Assert.True(File.Exists(Path.Combine(sOther, "My_Dict.jbd")));
			MakeBgEnSet();
			// Passing the new set's data opens the dialog over it, now that MakeBgEnSet has added
			// a second set.
			using (CreateDictsDialog dlg = new CreateDictsDialog(Other().GetDictSetForTranslation("My Set")))
			{
				Run(dlg, "CreateDictsDialog_Load");
				// A name already used by another set is refused with the second message.
				Dialogs.Find<TextBox>(dlg, "txtTranName").Text = "Bulgarian-English";
				Run(dlg, "btnOK_Click");
				Assert.StartsWith("This translation already exists", messages[1]);
				Dialogs.Find<TextBox>(dlg, "txtTranName").Text = "Renamed Set";
				Run(dlg, "btnOK_Click");
				Assert.Equal(DialogResult.OK, dlg.DialogResult);
			}
			// The old name is gone, and the set is listed under its new one with the same
			// dictionary.
			Assert.Equal(new[] { "Bulgarian-English", "Renamed Set" }, Other().GetTranslationsList().Cast<string>());
			Assert.Equal(new[] { "My Dict" }, Other().GetDictionariesList("Renamed Set").Cast<string>());
		}

		[Fact]
		public void RemoveDeletesSetDescriptorAndDictionaries()
		{
			MakeBgEnSet();
			using (RemoveDictsDialog dlg = new RemoveDictsDialog())
			{
				Run(dlg, "RemoveDictsDialog_Load");
				Run(dlg, "btnOK_Click");
				// OK with nothing selected raises the first message.
				Assert.StartsWith("Please select the dictionary set", messages[0]);
				Dialogs.Find<ListBox>(dlg, "lstDictSets").SelectedIndex = 0;
				Run(dlg, "btnOK_Click");
				Assert.Equal(DialogResult.OK, dlg.DialogResult);
			}
			// The set's descriptor and both dictionaries are deleted; only the copied resolver DLL
			// stays.
			Assert.Equal(new[] { "calrivelbgenresolver.dll" }, Directory.GetFiles(sOther).Select(Path.GetFileName));
		}

		[Fact]
		public void CancelledRemoveKeepsDictionaryOpen()
		{
			MainFrame frame = OpenBgEnFrame();
			// The remove dialog the menu opens is cancelled by Dialogs.Run, since no onDialog is
			// given, so the open dictionary must stay.
			Run(frame, "menuCustomizeRemoveDictSet_Click");
			Assert.Equal("English-Bulgarian Dictionary", BinarySearcher.DictionaryName);
		}

		[Fact]
		public void SettingsDialogWritesSettingsAndFontChoice()
		{
			// an automatic font switch does not count as the user's choice
			DictSettings.Font = new System.Drawing.Font("DejaVu Sans", 12);
			Assert.False(DictSettings.IsFontSelected);
			using (SettingsDialog dlg = new SettingsDialog())
			{
				// A blank folder raises the first message.
				Dialogs.Find<TextBox>(dlg, "txtDictDir").Text = " ";
				Run(dlg, "btnOK_Click");
				Assert.StartsWith("Please choose the dictionary folder", messages[0]);
				Dialogs.Find<NumericUpDown>(dlg, "numWordList").Value = 7;
				Dialogs.Find<TextBox>(dlg, "txtDictDir").Text = "/tmp/elsewhere";
				// Ticking the box makes the font count as the user's choice after OK.
				Dialogs.Find<CheckBox>(dlg, "cbFontSelected").Checked = true;
				Run(dlg, "btnOK_Click");
				Assert.True(dlg.ClosedWithOk);
			}
			Assert.Equal(7, DictSettings.WordListLength);
			Assert.Equal("/tmp/elsewhere", DictSettings.DictionaryDirectory);
			Assert.True(DictSettings.IsFontSelected);
		}
	}
}
