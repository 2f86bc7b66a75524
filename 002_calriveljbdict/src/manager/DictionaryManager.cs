using System;
using System.Collections;
using System.Collections.Generic;
using calrivel.jbdict.tracker;
using System.ComponentModel;

namespace calrivel.jbdict.manager
{
    /// <summary>
    /// Performs data manager for work with the dictionary.
    /// </summary>
    public class DictionaryManager
    {
        #region static -> dictionary search utils

        // True when the last word list ended at the dictionary's last word, where the cursor
        // stays on that listed word instead of moving past it.
        private static bool bLastWordListed = false;

        #region Fill dictionary word data utils

        /// <summary>
        /// Gets current dictionary word pointed by BinarySearcher.
        /// </summary>
        /// <returns>The dictionary word data.</returns>
        public static DictWordHolder GetCurrentWordData()
        {
            // Translation text layout: blocks are separated by empty lines. In each block the
            // first line is "phrase\rtranscription" and each further line is
            // "phrase\rtranslation", and the phrase part may be left out. Example: "go\rgou\nto
            // move\nto leave" gives one block with phrase "go", transcription "gou" and two
            // translations.
            DictWordHolder w = new DictWordHolder();
            w.FilePointer = BinarySearcher.CurrentWordPointer;
            w.DictWord = BinarySearcher.CurrentDictWord;

            string dictTran = BinarySearcher.CurrentDictTran;

            // Only '\n' separates lines. A '\r' inside a line splits off the phrase, and only its
            // first occurrence counts; later ones stay in the text.
            String[] lines = dictTran.Split('\n');
            // An empty translation string leaves Translations empty; a null one throws at Split.
            if (lines == null || lines.Length == 0 || (lines.Length == 1 && lines[0].Length == 0))
            {
                // the word's translation is empty
                return w;
            }

            WordTranslationData wtd = new WordTranslationData();
            w.Translations.Add(wtd);
            int cwtd = 0;
            bool isFirst = true;
            foreach (string line in lines)
            {
                // Each empty line opens a new block, so a trailing '\n' or repeated empty lines
                // add empty WordTranslationData entries.
                if (line.Length == 0)
                {
                    wtd = new WordTranslationData();
                    w.Translations.Add(wtd);
                    isFirst = true;
                    cwtd++;
                    continue;
                }

                if (isFirst)
                {
                    int n = line.IndexOf('\r');
                    if (n >= 0)
                    {
                        // A line starting with '\r' gives an empty phrase.
                        wtd.PhraseToTranslate = line.Substring(0, n); // this may not be specified
                        wtd.Transcription = line.Substring(n + 1);
                    }
                    else
                    {
                        // only pronunciation entered
                        wtd.Transcription = line;
                    }

                    isFirst = false;
                }
                else
                {
                    TranslationDetailData td = new TranslationDetailData();
                    string trans = string.Empty;
                    wtd.Translations.Add(td);
                    int n = line.IndexOf('\r');
                    if (n >= 0)
                    {
                        td.PhraseToTranslate = line.Substring(0, n); // this may not be specified
                        trans = line.Substring(n + 1);
                    }
                    else
                    {
                        trans = line;
                    }
                    td.Translation = trans;
                }
            }

            return w;
        }

        /// <summary>
        /// Gets the current list of dictionary words.
        /// </summary>
        /// <param name="iMaxWords">Max words to get from startinmg word.</param>
        /// <returns>The specified dictionary words.</returns>
        public static ArrayList GetCurrentWordList(int iMaxWords)
        {
            // Reads the current word, then advances. After a full page the cursor sits on the word
            // after the last one listed, which is where the next page starts; at the dictionary's
            // end it stays on the last word listed. An iMaxWords of zero or less returns an empty
            // list.
            ArrayList result = new ArrayList();
            bLastWordListed = false;

            // the database must be already opened because all word retreiving works upon all BinarySearcher public functions
            if (!BinarySearcher.IsSearcherInited)
                return result;

            for (int i = 0; i < iMaxWords; i++)
            {
                DictWordHolder ind = GetCurrentWordData();
                result.Add(ind);

                if (!BinarySearcher.GotoNextWord())
                {
                    bLastWordListed = true;
                    break;
                }
            }

            return result;
        }
        #endregion Fill dictionary word data utils

        #region Goto first or last word

        /// <summary>
        /// Goes to first word in dictionary
        /// </summary>
        public static void GotoFirstWord()
        {
            // Like the other navigation helpers, this does nothing when the searcher is not
            // initialised.
            if (!BinarySearcher.IsSearcherInited)
                return;

            BinarySearcher.GotoFirstWord();
        }

        /// <summary>
        /// Goes to last dictionary word.
        /// </summary>
        public static void GotoLastWord()
        {
            if (!BinarySearcher.IsSearcherInited)
                return;

            BinarySearcher.GotoLastWord();
        }

        /// <summary>
        /// Moves to specified dictionary word.
        /// </summary>
        /// <param name="ptrWord">The pointer.</param>
        public static void GotoWord(long ptrWord)
        {
            if (!BinarySearcher.IsSearcherInited)
                return;
            BinarySearcher.GotoWord(ptrWord);
        }

        /// <summary>
        /// Moves the index ti previous word.
        /// </summary>
        /// <param name="iCurListWords">The i cur list words.</param>
        /// <param name="iMaxWords">The i max words.</param>
        public static void MoveToPreviousWord(int iCurListWords, int iMaxWords)
        {
            if (!BinarySearcher.IsSearcherInited)
                return;

            // Steps back over the page already shown and then one page more, stopping at the first
            // word. Example: with 20 words shown and a page size of 20, the cursor goes back 40
            // words, to the start of the previous page. When the list ended at the last word the
            // cursor stands on a listed word, so it goes back one word less.
            for (int i = bLastWordListed ? 1 : 0; i < iCurListWords + iMaxWords; i++)
            {
                if (!BinarySearcher.GotoPrevWord())
                    break;
            }
            BinarySearcher.ReadWordInBuffer();
        }

        #endregion Goto first or last word

        #region Dictionary utils

        /// <summary>
        /// Makes the compare word.
        /// </summary>
        /// <param name="sWord">The s word.</param>
        /// <returns></returns>
        public static string MakeCompareWord(string sWord)
        {
            return BinarySearcher.MakeCompareWord(sWord);
        }
        #endregion Dictionary utils

        #endregion static -> dictionary search utils

        #region Lookups

        /// <summary>
        /// Looks the list of word starting with the given string.
        /// </summary>
        /// <param name="sWord">The s word.</param>
        /// <param name="iMaxWords">The i max words.</param>
        /// <param name="bMatchFound">if set to <c>true</c> [b match found].</param>
        /// <returns>The array of found words.</returns>
        public static ArrayList LookupWordStartingWith(string sWord, int iMaxWords, out bool bMatchFound)
        {
            if (!BinarySearcher.IsSearcherInited)
            {
                bMatchFound = false;
                return new ArrayList();
            }

            // The list is filled from wherever the search left the cursor, even when there is no
            // match. bMatchFound only reports whether the prefix was found.
            bMatchFound = BinarySearcher.FindWordStartingWith(sWord);
            return GetCurrentWordList(iMaxWords);
        }

        /// <summary>
        /// Looks for the list of words containing the specified string.
        /// </summary>
        /// <param name="sWord">The s word.</param>
        /// <param name="iMaxWords">The i max words.</param>
        /// <param name="bMatchFound">if set to <c>true</c> [b match found].</param>
        /// <param name="worker">The background worker running the search.</param>
        /// <returns></returns>
        public static ArrayList LookupWordContaining(string sWord, int iMaxWords, out bool bMatchFound, BackgroundWorker worker)
        {
            ArrayList result = new ArrayList();

            if (!BinarySearcher.IsSearcherInited)
            {
                bMatchFound = false;
                return result;
            }

            // true starts a new search and false continues from the current word. The list
            // therefore holds only matching words, at most iMaxWords of them.
            bool matchFound = BinarySearcher.FindWordContaining(sWord, true, worker);
            bMatchFound = matchFound;

            // Stops as soon as a continuing search finds nothing; i is advanced in the body.
            for (int i = 0; i < iMaxWords && matchFound != false; )
            {
                DictWordHolder ind = GetCurrentWordData();
                result.Add(ind);
                i++;

                matchFound = BinarySearcher.FindWordContaining(sWord, false, worker);
            }

            return result;
        }

        #endregion
    }
}
