/*
 * Import tests that write source files in a fresh profile and run the EDICT, CEDICT, text and
 * package importers. The resulting word tables are written as .jbd dictionaries the way the import
 * dialogs write them. Entries are then read back through the static BinarySearcher, which Lookup
 * opens and closes around each word.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

using calrivel.jbdict.factory;
using calrivel.jbdict.factory.providers;
using calrivel.jbdict.factory.providers.cedict;
using calrivel.jbdict.factory.providers.edict;
using calrivel.jbdict.factory.providers.other;
using calrivel.jbdict.impex;
using calrivel.jbdict.manager;
using calrivel.jbdict.settings;
using calrivel.jbdict.tools;

namespace calrivel.jbdict.tests
{
	[Collection("userprofile")]
	public class ImportTests
	{
		private UserProfileFixture profile = new UserProfileFixture();
		/// <summary>
		/// Progress reporting is enabled because the import and write helpers are handed this
		/// worker.
		/// </summary>
		private BackgroundWorker worker = new BackgroundWorker() { WorkerReportsProgress = true };

		private string WriteFile(string sName, string sText, Encoding enc)
		{
			string sFile = Path.Combine(profile.sDir, sName);
			// GetBytes writes no byte-order mark, so the file holds just the text in the given
			// encoding.
			File.WriteAllBytes(sFile, enc.GetBytes(sText));
			return sFile;
		}

		// the way the import dialogs write a dictionary
		private string WriteDict(string sName, Hashtable ht)
		{
			string sFile = Path.Combine(profile.sDir, sName);
			ImportDataHolder data = new ImportDataHolder();
			ImportUtils.WriteDictionaryFile(sFile, ImportUtils.GetSortedWords(ht, worker, data), ht, worker, data);
			return sFile;
		}

		// the translation of exactly this word, or null, as the main window's lookup finds it
		private static string Lookup(string sFile, string sWord)
		{
			BinarySearcher.InitBinarySearcher("test", sFile, null);
			try
			{
				// Finding a word that starts with the text is not enough: after "car" is deleted
				// the search can still land on "cart", so only an exact match counts.
				bool bFound = BinarySearcher.FindWordStartingWith(sWord) && BinarySearcher.CurrentDictWord == sWord;
				return bFound ? BinarySearcher.CurrentDictTran : null;
			}
			finally
			{
				// Closing in finally keeps the searcher from staying open when the search throws.
				BinarySearcher.TermBinarySearcher();
			}
		}

		[Fact]
		public void PackageDictionariesLandInProviderFolder()
		{
			DictSettings.DictionaryDirectory = Path.Combine(profile.sDir, "dicts");
			string sZip = Path.Combine(profile.sDir, "pack.zip");
			// The package descriptor names the set descriptor test.xml and two dictionaries; the
			// other entries hold their own names as text.
			string sDescr = "<package product=\"jbdict\"><provider name=\"other\"><dictset name=\"Test\" descriptor=\"test.xml\">"
				+ "<dictionary name=\"A\" file=\"a.jbd\"/><dictionary name=\"B\" file=\"b.jbd\"/></dictset></provider></package>";
			using (ZipOutputStream zos = new ZipOutputStream(File.Create(sZip)))
			{
				foreach (string sName in new string[] { "package_descr.xml", "test.xml", "a.jbd", "b.jbd" })
				{
					zos.PutNextEntry(new ZipEntry(sName));
					byte[] bt = (sName == "package_descr.xml" ? sDescr : sName).StringToBytesUtf8();
					zos.Write(bt, 0, bt.Length);
				}
			}
			// The import reports two, one for each dictionary in the descriptor, and copies the
			// set's files into the provider's folder under the dictionary directory.
			Assert.Equal(2, ImportPackageHelper.ImportPackage(sZip, null, false));
			foreach (string sName in new string[] { "test.xml", "a.jbd", "b.jbd" })
				Assert.Equal(sName, File.ReadAllText(Path.Combine(profile.sDir, "dicts", "other", sName)));
		}

		[Fact]
		public void EdictImportGivesSearchableDictionaries()
		{
			// The first line is the EDICT header; the file is encoded in EUC-JP, code page 51932.
			string sFile = WriteFile("edict", "\u3000\uff1f\uff1f\uff1f /EDICT test/\n\u72ac [\u3044\u306c] /(n) a dog/the hound/(P)/\n\u732b [\u306d\u3053] /(n) cat/\n",
				Encoding.GetEncoding(51932));
			Hashtable ht = ImportEdictHelper.ImportEdictFile(sFile, EdictTranslation.EDICT_KANJI_ENGLISH, worker, new ImportDataHolder());
			string sDict = WriteDict("kanji.jbd", ht);
			// The kanji entry gives the kana reading with its romaji, then one line per sense; the
			// "(P)" marker is not kept.
			Assert.Equal("\u3044\u306c [inu]\n(n) a dog\nthe hound", Lookup(sDict, "\u72ac"));
			Assert.Equal("\u306d\u3053 [neko]\n(n) cat", Lookup(sDict, "\u732b"));

			// each English sense carries only its own text (sEnglish reset)
			ht = ImportEdictHelper.ImportEdictFile(sFile, EdictTranslation.EDICT_ENGLISH_JAPANESE, worker, new ImportDataHolder());
			sDict = WriteDict("en.jbd", ht);
			// The sense "the hound" is stored under the key "hound"; its entry gives the full
			// sense, a CR, the reading and a LF before the kanji.
			Assert.Equal("the hound\r\u3044\u306c [inu]\n\u72ac", Lookup(sDict, "hound"));
		}

		[Fact]
		public void CedictImportGivesSearchableDictionaries()
		{
			Assert.True(DictionaryProviderFactory.GetProviderByName("CEDICT").IsImportAvailable());
			// the '/' inside "(cat/tiger)" only is joined (GetCorrectedEnglish); each English sense keeps only its text
			string sFile = WriteFile("cedict.u8", "# CC-CEDICT\n\u4e2d\u570b \u4e2d\u56fd [Zhong1 guo2] /China/the Middle Kingdom/\n"
				+ "\u8c93 \u732b [mao1] /a cat/(old) feline (cat/tiger)/\n", new UTF8Encoding(false));
			string sDict = WriteDict("hanzi.jbd", ImportCedictHelper.ImportCedictFile(sFile, CedictTranslation.CEDICT_HANZI_ENGLISH, worker, new ImportDataHolder()));
			// The simplified form is the key; the pinyin is lowered, so "Zhong1" becomes "zhong1",
			// and each sense follows on its own line.
			Assert.Equal("zhong1 guo2\nChina\nthe Middle Kingdom", Lookup(sDict, "\u4e2d\u56fd"));
			Assert.Equal("mao1\na cat\n(old) feline (cat tiger)", Lookup(sDict, "\u732b"));

			sDict = WriteDict("en.jbd", ImportCedictHelper.ImportCedictFile(sFile, CedictTranslation.CEDICT_ENGLISH_CHINESE, worker, new ImportDataHolder()));
			// English keys are lowered and lose a leading "the": "the Middle Kingdom" is found
			// under "middle kingdom".
			Assert.Equal("the middle kingdom\r\u4e2d\u56fd\nzhong1 guo2", Lookup(sDict, "middle kingdom"));
			// The leading "(old) " note is dropped from both key and entry, leaving the key
			// "feline".
			Assert.Equal("feline (cat tiger)\r\u732b\nmao1", Lookup(sDict, "feline"));

			// Text with no CEDICT line is refused with an exception.
			File.WriteAllText(sFile, "not a dictionary\n");
			Exception ex = Assert.Throws<Exception>(() => ImportCedictHelper.ImportCedictFile(sFile, CedictTranslation.CEDICT_HANZI_ENGLISH, worker, new ImportDataHolder()));
			Assert.Contains("not in CEDICT format", ex.Message);
		}

		[Fact]
		public void TextFileWordsAreMergedIntoDictionary()
		{
			Hashtable ht = new Hashtable();
			ht["cart"] = "cart\nwagon";
			ht["zebra"] = "zebra\nanimal";
			string sDict = WriteDict("other.jbd", ht);
			// In the text format a "#" line is a comment, a bracketed part after the word is its
			// transcription, and senses are separated by '/'. Here "car [ka:]/automobile/motor
			// car/" reads back as "ka:\nautomobile\nmotor car", and "dog/hound/" reads back as
			// "dog\nhound".
			string sFile = WriteFile("words.txt", "# my words\ncar [ka:]/automobile/motor car/\ndog/hound/\n", Encoding.UTF8);

			// as ImportOtherDialog adds them; "car" must not replace "cart"
			BinarySearcher.InitBinarySearcher("test", sDict, null);
			// The writer shares the searcher's open file stream, so words are added in place in
			// the file the searcher reads.
			BinaryWriter writer = new BinaryWriter(BinarySearcher.DictFile);
			foreach (DictionaryEntry de in ImportTextFileHelper.ImportTextFile(sFile, worker, new ImportDataHolder()))
				DictUtils.AddWordToDictionary(BinarySearcher.DictFile, BinarySearcher.DictReader, writer, (string)de.Key, (string)de.Value, false);
			BinarySearcher.TermBinarySearcher();
			Assert.Equal("ka:\nautomobile\nmotor car", Lookup(sDict, "car"));
			Assert.Equal("dog\nhound", Lookup(sDict, "dog"));
			Assert.Equal("cart\nwagon", Lookup(sDict, "cart"));

			// deleting "car" leaves "cart" and lowers the word count
			BinarySearcher.InitBinarySearcher("test", sDict, null);
			DictUtils.AddWordToDictionary(BinarySearcher.DictFile, BinarySearcher.DictReader, new BinaryWriter(BinarySearcher.DictFile), "car", null, true);
			BinarySearcher.TermBinarySearcher();
			Assert.Null(Lookup(sDict, "car"));
			Assert.Equal("cart\nwagon", Lookup(sDict, "cart"));
			// Four words were written, cart, zebra, car and dog, so removing car leaves three.
			Assert.Equal(3, BinarySearcher.DictWordsCount);

			// an entry longer than the two length bytes hold (32767) is refused, and the import skips it
			string sLong = new string('x', 40000);
			BinarySearcher.InitBinarySearcher("test", sDict, null);
			Assert.Throws<Exception>(() => DictUtils.AddWordToDictionary(BinarySearcher.DictFile, BinarySearcher.DictReader, new BinaryWriter(BinarySearcher.DictFile), "long", sLong, false));
			BinarySearcher.TermBinarySearcher();
			htLong = new Hashtable() { { "long", sLong }, { "zebra", "animal" } };
			List<string> messages = new List<string>();
			// WriteDict is run as a dialog handler because the skipped word raises a message box,
			// which Dialogs.Run answers and whose text it keeps.
			Dialogs.Run(this, "WriteLongDict", messages);
			Assert.StartsWith("Word skipped", messages.Single());
			Assert.Equal("animal", Lookup(sLongDict, "zebra"));
			// Only zebra was written, so the count is one.
			Assert.Equal(1, BinarySearcher.DictWordsCount);
		}

		/// <summary>
		/// Input and output of WriteLongDict, which Dialogs.Run can only call with sender and event
		/// arguments.
		/// </summary>
		private Hashtable htLong;
		private string sLongDict;
		private void WriteLongDict(object sender, EventArgs e)
		{
			sLongDict = WriteDict("long.jbd", htLong);
		}

		[Fact]
		public void ExtraWordsRoundTrip()
		{
			DictWordHolder word = new DictWordHolder() { DictWord = "car", ToDelete = true };
			WordTranslationData trans = new WordTranslationData() { Transcription = "ka:", PhraseToTranslate = "a car" };
			trans.Translations.Add(new TranslationDetailData() { Translation = "automobile\r\nmotor car", PhraseToTranslate = "p" });
			word.Translations.Add(trans);
			string sFile = Path.Combine(profile.sDir, "other.jbd.extra");
			// The second word keeps its defaults, which checks that a word with no translations
			// and ToDelete false survives the round trip.
			ExtraWordsManager.SaveExtraWordsToXml(new List<DictWordHolder>() { word, new DictWordHolder() { DictWord = "dog" } }, sFile);

			List<DictWordHolder> words = ExtraWordsManager.LoadExtraWordsFromXml(sFile);
			Assert.Equal(2, words.Count);
			Assert.True(words[0].ToDelete);
			Assert.False(words[1].ToDelete);
			Assert.Equal("dog", words[1].DictWord);
			WordTranslationData trans2 = (WordTranslationData)words[0].Translations[0];
			Assert.Equal("ka:|a car", trans2.Transcription + "|" + trans2.PhraseToTranslate);
			TranslationDetailData detail = (TranslationDetailData)trans2.Translations[0];
			Assert.Equal("automobile\r\nmotor car|p", detail.Translation + "|" + detail.PhraseToTranslate);
			// A file that does not exist gives an empty list rather than an error.
			Assert.Empty(ExtraWordsManager.LoadExtraWordsFromXml(sFile + ".none"));
		}
	}
}
