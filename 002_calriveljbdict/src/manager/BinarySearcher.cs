using System;
using System.Collections.Generic;
using System.Text;

using System.IO;
using System.ComponentModel;

using calrivel.jbdict.tools;

namespace calrivel.jbdict.manager {
    /// <summary>
    /// Generic implementation of a binary search algorigm for a dictionsary
    /// or any text file with similar format.
    /// The implementation is optimized and buffers are re-used between calls
    /// to reduce memory usage. For example initial instantiation of an average
    /// size dictionary could allocate ~100MB in memory, and after search
    /// certain number of spits and other stuff this will stabilize to around
    /// 25-75 MB. This is design decision which could be subject to change.
    /// </summary>
    public class BinarySearcher {

        /// <summary>
        /// All state is static, so only one dictionary can be open at a time, and every caller
        /// shares the same position and word buffers.
        /// </summary>
        private static string sDictionaryName = null;
        private static string sDictionaryFileName = null;
        private static FileStream dictFile = null;
        private static BinaryReader dictReader = null;

        private static int dictWordsCount = 0;
        private static int dictDataBufferCapacity = 256;
        private static int dictFileVersion = 0;
        private static int dictFileSkipBytesBeg = 0;
        private static int dictFileSkipBytesEnd = 0;
        /// <summary>
        /// Reused for every scan; it is reallocated when a dictionary opens with the capacity read
        /// from its header.
        /// </summary>
        private static byte[] btDataBuf = new byte[dictDataBufferCapacity];
        private static StringBuilder sbWordBuf = new StringBuilder();
        private static StringBuilder sbTranBuf = new StringBuilder();

        private static string sCompareWord = string.Empty;
        private static StringBuilder sbTempBuf = new StringBuilder();

        /// <summary>
        /// Dictionary Name accessor.
        /// </summary>
        public static string DictionaryName {
            get { return sDictionaryName; }
        }

        /// <summary>
        /// Dictionary File Name accessor.
        /// </summary>
        public static string DictionaryFileName {
            get { return sDictionaryFileName; }
        }

        /// <summary>
        /// Dictionary File Stream accessor.
        /// </summary>
        public static FileStream DictFile {
            get { return dictFile; }
        }

        /// <summary>
        /// Dictionary File Stream's Binary Reader accessor.
        /// </summary>
        public static BinaryReader DictReader {
            get { return dictReader; }
        }

        /// <summary>
        /// Count of words in current dictionary.
        /// Updates both binary file data and binary search class content.
        /// </summary>
        public static int DictWordsCount {
            get { return dictWordsCount; }
            set { dictWordsCount = value; }
        }

        /// <summary>
        /// Dictionary buffer size.
        /// </summary>
        public static int DictDataBufferCapacity {
            get { return dictDataBufferCapacity; }
            set { dictDataBufferCapacity = value; }
        }

#region Current Dictionary Pointers
        private static long ptrFirstWord = 0;
        private static long ptrLastWord = 0;
        /// <summary>
        /// Position of the last binary search hit; the next search narrows from here instead of
        /// from the full range.
        /// </summary>
        private static long ptrLastSearch = 0;
        private static long ptrCurrentWord = 0;
        private static long ptrNextWord = 0;

        /// <summary>
        /// Gets the file pointer of the first word in the dictionary.
        /// </summary>
        public static long FirstWordPointer {
            get { return ptrFirstWord; }
        }

        /// <summary>
        /// Gets the file pointer of the last word in the dictionary.
        /// </summary>
        public static long LastWordPointer {
            get { return ptrLastWord; }
        }

        /// <summary>
        /// Updates the ptrLastWord pointer. To be used only after all the dictionary data has been written to stream,
        /// e.g. at the end of compilation process. Also it flushes (writes to file) the current dictionary stream and
        /// updates the initial file information (number of words, etc.)
        /// </summary>
        public static void SetLastWordPointer() {
            if (dictFile != null) {
                // Skips the trailing skip bytes and the two stop bytes, then walks back to the
                // zero separator that starts the last record.
                dictFile.Seek(-(dictFileSkipBytesEnd + 2), SeekOrigin.End);
                ptrLastWord = dictFile.Position;
                while (true) {
                    --ptrLastWord;
                    dictFile.Seek(ptrLastWord, SeekOrigin.Begin);
                    // Stops below the first word too, so a file with no separator leaves
                    // ptrLastWord one byte before ptrFirstWord.
                    if (ptrLastWord < ptrFirstWord || dictReader.ReadByte() == 0) break;
                }

                ptrCurrentWord = ptrFirstWord;
                ptrLastSearch = ptrFirstWord;
                // Reads the first word without its translation only to seed sCompareWord for the
                // next binary search.
                ptrNextWord = ReadWordInBuffer(false);
                sCompareWord = MakeCompareWord(sbWordBuf.ToString());
            }
        }

        /// <summary>
        /// Gets the file pointer of the current word (file stream pointer position)
        /// in the dictionary.
        /// </summary>
        public static long CurrentWordPointer {
            get { return ptrCurrentWord; }
        }

        /// <summary>
        /// Gets the file pointer of the next word (or the position after the word data is read)
        /// in the dictionary.
        /// </summary>
        public static long NextWordPointer {
            get { return ptrNextWord; }
        }

        /// <summary>
        /// Gets the file pointer of the last searched word (file stream pointer position) in the dictionary.
        /// </summary>
        public static long LastSearchPointer {
            get { return ptrLastSearch; }
        }

        /// <summary>
        /// Gets a value indicating whether the current search position points to the last word for this dictionary.
        /// </summary>
        public static bool IsAtLastWord {
            get { return ptrCurrentWord == ptrLastWord; }
        }

        /// <summary>
        /// Gets the data (word) in the current position.
        /// </summary>
        public static string CurrentDictWord {
            get { return sbWordBuf.ToString(); }
        }

        /// <summary>
        /// Gets the data (translation) in the current position.
        /// </summary>
        public static string CurrentDictTran {
            get { return sbTranBuf.ToString(); }
        }
#endregion

        /// <summary>
        /// Initializes the BinarySearcher class, opens the selected dictionary for reading,
        /// read all the initial/common information. The ptrFixedLastWord parameter is used
        /// for fast dictionary partial load.
        /// </summary>
        /// <param name="sDictName">Name of the dictionary</param>
        /// <param name="sDictFile">Binary file name where the dictionary is stored</param>
        /// <param name="ptrFixedLastWord">Constant pointer (position within stream)
        /// of the last word in the dictionary</param>
        public static void InitBinarySearcher(string sDictName, string sDictFile, long? ptrFixedLastWord) {
            // Reopening closes the previous file first, because the static stream would otherwise
            // stay open.
            if (sDictionaryFileName != null)
                TermBinarySearcher();

            sDictionaryName = sDictName;
            sDictionaryFileName = sDictFile;

            if (!File.Exists(sDictionaryFileName))
                throw new Exception("Dictionary file not found: " + sDictionaryFileName);

            dictFile = new FileStream(sDictionaryFileName, FileMode.Open, FileAccess.ReadWrite);
            dictReader = new BinaryReader(dictFile);

            // The header is 16 bytes: "JB", word count (4), buffer size (4), version (2), start
            // skip (2), end skip (2). One more byte is needed for the first separator.
            if (dictFile.Length < 17)
                throw new Exception("Invalid dictionary data file length: " + sDictionaryFileName);

            dictFile.Seek(0, SeekOrigin.Begin);
            string sFileType = new string(dictReader.ReadChars(2));
            if (!sFileType.Equals("JB"))
                throw new Exception("Invalid dictionary file: " + sDictionaryFileName);

            //total words of dictionary,  instead of this, we can use ptrLastWord to find total word count
            dictWordsCount = dictReader.ReadInt32();
            dictDataBufferCapacity = dictReader.ReadInt32();//memory buffer size to load dictionary
            // The buffer must hold at least a length prefix and some data; smaller stored values
            // are raised to 16.
            if (dictDataBufferCapacity < 16) dictDataBufferCapacity = 16;

            btDataBuf = new byte[dictDataBufferCapacity];//new buffer with new size

            dictFileVersion = (int)dictReader.ReadInt16();//2 bytes for version
            if (dictFileVersion != 2)
                throw new Exception("Unsupported dictionary version (" + dictFileVersion + "): " + sDictionaryFileName);

            dictFileSkipBytesBeg = (int)dictReader.ReadInt16();//2 bytes for start offset
            dictFileSkipBytesEnd = (int)dictReader.ReadInt16();//2 bytes for end offset

            btDataBuf[0] = 0;//intitialize the buffer with zero
            sbWordBuf.Remove(0, sbWordBuf.Length);
            sbTranBuf.Remove(0, sbTranBuf.Length);

            //determine the dictionary data bounds within dictionary file
            ptrFirstWord = Constants.DICT_HEADER_LEN + dictFileSkipBytesBeg; ptrLastWord = ptrFirstWord;
            // Below 21 bytes there is no room for a record, so the last word is left equal to the
            // first.
            if (dictFile.Length >= 21) {
                if (!ptrFixedLastWord.HasValue) {
                    //the last two bytes are stopbytes, so we ve to exclude that much bytes
                    dictFile.Seek(-(dictFileSkipBytesEnd + 2), SeekOrigin.End);
                    ptrLastWord = dictFile.Position;
                    while (true) {
                        --ptrLastWord;
                        dictFile.Seek(ptrLastWord, SeekOrigin.Begin);
                        if (ptrLastWord < ptrFirstWord) break;
                        if (dictReader.ReadByte() == 0) break;
                    }
                } else {
                    // A known last-word pointer avoids the backward scan from the end of a large
                    // file.
                    ptrLastWord = (long)ptrFixedLastWord;
                }
            }

            ptrCurrentWord = ptrFirstWord;
            ptrLastSearch = ptrFirstWord;

            // This read also leaves sCompareWord set, so the first FindWordStartingWith can
            // compare against it without seeking.
            ptrNextWord = ReadWordInBuffer();
            sCompareWord = MakeCompareWord(sbWordBuf.ToString());

            //set the search pointer to the beginning
            dictFile.Seek(ptrFirstWord, SeekOrigin.Begin);
            // Each record begins with a zero separator, so a nonzero byte here means the header
            // offsets are wrong.
            if (dictReader.ReadByte() != 0) throw new Exception("Invalid dictionary file start: " + sDictionaryFileName);

            //go to the position before two stop-bytes and check the last one separator
            dictFile.Seek(-(dictFileSkipBytesEnd + 1), SeekOrigin.End);
            if (dictReader.ReadByte() != 0) throw new Exception("Invalid dictionary file end: " + sDictionaryFileName);
        }

        /// <summary>
        /// Terminates the Dictionary Searcher class.
        /// </summary>
        public static void TermBinarySearcher() {
            try {
                if (dictFile != null) dictFile.Close();
            } catch (System.Exception) {}

            dictFile = null;
            dictReader = null;
            sDictionaryFileName = null;
            sDictionaryName = null;
        }

        public static bool IsSearcherInited {
            get { return dictFile != null; }
        }

        /// <summary>
        /// Tries to locate the specified word in the dictionary - Work worst case 18 stamps (dictionary seeks)
        /// and around 10-15 average for average size dictionary.
        /// </summary>
        /// <param name="sWord">The word to find/locate.</param>
        /// <returns>True if the compare function returns complete match or the match
        /// is less or equal than the specificed word. False if the search fails to
        /// find the word or find the data before the word and at the same time fails
        /// to locate the word by the comparison function.</returns>
        public static bool FindWordStartingWith(string sWord) {
            // Matching ignores case and drops every non-letter, non-digit character, and the
            // dictionary must be sorted by the same normalized form. An empty result jumps to the
            // first word.
            sWord = MakeCompareWord(sWord);
            if (sWord.Length == 0) {
                ptrCurrentWord = ptrFirstWord;
                ptrNextWord = ReadWordInBuffer();
                return true;
            }
            
            //binary search
            long ptrBeg = ptrFirstWord;
            long ptrEnd = ptrLastWord;
            long ptrMid = (ptrBeg + ptrEnd) / 2;

            //compare current search word with the input word
            int cmp = sCompareWord.CompareTo(sWord);
            if (cmp < 0) ptrBeg = ptrLastSearch;
            else if (cmp > 0) ptrEnd = ptrLastSearch;
            else {
                ptrCurrentWord = ptrLastSearch;
                ptrNextWord = ReadWordInBuffer();
                return true;
            }

            while (true) {
                ptrMid = (ptrBeg + ptrEnd) / 2;
                long ptrOldMid = ptrMid;

                // The midpoint usually falls inside a record, so it moves forward to the next zero
                // separator to land on a record start.
                int iLen = FindNextDataEnd(ref ptrMid);
                ptrMid += iLen;
                ReadDataInBuffer(ptrMid, false);

                sCompareWord = MakeCompareWord(sbWordBuf.ToString());

                // Moving forward reached the upper bound, so the search tries the record boundary
                // before the midpoint instead; reaching the lower bound too means the range holds
                // one record.
                if (ptrMid == ptrEnd) {//pointer is the same as the last pointer, so we're close to find a match
                    ptrMid = ptrOldMid;
                    iLen = FindPrevDataEnd(ref ptrMid);
                    ptrMid += iLen;
                    ReadDataInBuffer(ptrMid, false);
                    sCompareWord = MakeCompareWord(sbWordBuf.ToString());
                    if (ptrMid == ptrBeg) {
                        //we're at the first pointer, so try to find the word and if
                        //the comparison indicates that the word is higher than the
                        //one searched for we still consider it as a success (well, sort of)
                        //though in that case the function returns false, it still
                        //sets the ptrCurrentWord pointer to the first word equal or
                        //greater one (which is also convenient in most cases)
                        int cmp2 = (sWord.Length >= sCompareWord.Length) ?
                            sCompareWord.CompareTo(sWord) : sCompareWord.Substring(0, sWord.Length).CompareTo(sWord);
                        if (cmp2 < 0) ptrMid = ptrEnd;
                        break;
                    }
                }
                //compare the current search word with the input word
                cmp = sCompareWord.CompareTo(sWord);
                if (cmp < 0) ptrBeg = ptrMid;
                else if (cmp > 0) ptrEnd = ptrMid;
                else break;
            }

            ptrLastSearch = ptrMid;
            ptrCurrentWord = ptrMid;
            ptrNextWord = ReadWordInBuffer();
            sCompareWord = MakeCompareWord(sbWordBuf.ToString());
            // True only when the final word starts with the search word; on false the position is
            // still left at the nearest word.
            cmp = (sWord.Length >= sCompareWord.Length) ?
                sCompareWord.CompareTo(sWord) : sCompareWord.Substring(0, sWord.Length).CompareTo(sWord);
            return (cmp == 0);
        }

        /// <summary>
        /// Sequenetially finds the first (next) word from the dictionary that contains the search term.
        /// This method will seek the dictionary sequentially from the start to the end until a specific
        /// condition is met (match found/terminated by user). It updates the UI using a background worker.
        /// </summary>
        /// <param name="sWord">The Word to search.</param>
        /// <param name="bFromStart">A boolean that indicattes if the search must proceed from the very start
        /// of the dictionary (true) or the search must continue from the last position that the main BinarySearch.Find
        /// function terminated - the ptrLastSearch value that nomally indicates the position of the nearest match found</param>
        /// <param name="worker">A BackgroundWorker object used to update the UI that indicates the sequential search
        /// progress. Also used to check if the search process is aborted by user clicking at the "Cancel" (or "Stop") button</param>
        /// <returns>A boolean value indicating if next (match) word is found</returns>
        public static bool FindWordContaining(string sWord, bool bFromStart, BackgroundWorker worker) {
            sWord = MakeCompareWord(sWord);
            string sTranCompare = string.Empty;

            if (sWord.Length == 0) return false;

            //determine the starting and ending points of the sequential search
            long ptrBeg = bFromStart ? ptrFirstWord : ReadDataInBuffer(ptrLastSearch, false);
            long ptrEnd = ptrLastWord;

            // Progress is the share of the byte range passed, from 0 to 100. For example, with a
            // first word at 20, a last at 1020 and a current position of 520, it reports 50. An
            // empty range reports 0 to avoid dividing by zero.
            int iProgress = (ptrLastWord - ptrFirstWord == 0) ? 0 : (int)((ptrBeg - ptrFirstWord) * 100 / (ptrLastWord - ptrFirstWord));
            worker.ReportProgress(iProgress);

            while (ptrBeg <= ptrEnd) {//loop until the match is found, the last word included
                ReadDataInBuffer(ptrBeg, true);
                sCompareWord = MakeCompareWord(sbWordBuf.ToString());
                sTranCompare = MakeCompareWord(sbTranBuf.ToString());
                // Both the word and its translation are searched, each normalized the same way as
                // the search term.
                if (sCompareWord.Contains(sWord) || sTranCompare.Contains(sWord)) {
                    ptrLastSearch = ptrBeg;
                    ptrCurrentWord = ptrBeg;
                    ptrNextWord = ReadWordInBuffer();
                    sCompareWord = MakeCompareWord(sbWordBuf.ToString());
                    return true;
                }

                ptrBeg = ReadDataInBuffer(ptrBeg, false);

                //progress reporting
                int iNewProgress = (ptrLastWord - ptrFirstWord == 0) ? 0 : (int)((ptrBeg - ptrFirstWord) * 100 / (ptrLastWord - ptrFirstWord));
                if (iProgress != iNewProgress) {
                    iProgress = iNewProgress;
                    worker.ReportProgress(iProgress);
                }
                //termination condition
                if (worker.CancellationPending) break;
            }
            // The compare word is put back to the last search position, where the next
            // FindWordStartingWith starts from.
            ReadDataInBuffer(ptrLastSearch, false);
            sCompareWord = MakeCompareWord(sbWordBuf.ToString());
            return false;//found nothing
        }

        private static int FindNextDataEnd(ref long ptrMid) {
            Array.Clear(btDataBuf, 0, btDataBuf.Length);//may not be required and may slow down the function
            if (dictFile == null) return 0;
            dictFile.Seek(ptrMid, SeekOrigin.Begin);
            dictReader.Read(btDataBuf, 0, btDataBuf.Length);
            int i = 0, iEnd = btDataBuf.Length;
            byte bSep = 0;
            while (i < iEnd) {
                if (btDataBuf[i] == bSep) break;
                ++i;
            }
            // No separator in this buffer: the search goes on from the stream position after the
            // read and recurses until one is found.
            if (i == iEnd) {
                // Reached only when the buffer length is 0.
                if (iEnd == 0) throw new Exception("Couldn't locate data separator at dictionary end!");
                ptrMid = dictFile.Position;
                return FindNextDataEnd(ref ptrMid);
            }
            return i;
        }

        private static int FindPrevDataEnd(ref long ptrMid) {
            // Reads up to one buffer before ptrMid, clamped at the first word, and returns the
            // last separator's offset from the new ptrMid.
            long ptrFile = ptrMid - btDataBuf.Length; int iLen = btDataBuf.Length;
            if (ptrFile < ptrFirstWord) {
                ptrFile = ptrFirstWord;
                iLen = (int)(ptrMid - ptrFile);
            }
            ptrMid = (ptrFile);
            if (iLen == 0) return 0;
            Array.Clear(btDataBuf, 0, btDataBuf.Length);//may not be required and may slow down the function
            if (dictFile == null) return 0;
            dictFile.Seek(ptrFile, SeekOrigin.Begin);
            dictReader.Read(btDataBuf, 0, iLen);
            int i = iLen - 1;
            byte bSep = 0;
            while (i >= 0) {
                if (btDataBuf[i] == bSep) break;
                --i;
            }
            if (i < 0) {
                if (ptrMid == ptrFirstWord) {
                    throw new Exception("Couldn't locate data separator at dictionary beginning!");
                }
                // No separator in this chunk: ptrMid already moved back one buffer, so the
                // recursion scans the chunk before it.
                return FindPrevDataEnd(ref ptrMid);
            }
            return i;
        }

        /// <summary>
        /// Determines the length of next dictionary data (word or translations)
        /// from the stream current position data.
        /// </summary>
        private static int ReadDataLen() {
            //read this way data from stream position to find the data length
            byte bLow = dictReader.ReadByte();
            byte bHigh = 0;
            // The length takes one byte, or two when the high bit is set: low 7 bits plus 128
            // times the next byte. For example, 0x85 0x02 gives 2*128+5 = 261.
            if ((bLow & 0x80) != 0) {
                bLow &= 0x7F;
                bHigh = dictReader.ReadByte();
            }
            return bHigh * 128 + bLow;
        }

        /// <summary>
        /// Reads the next word from current search file position. This utility method
        /// reads both the word and the translation. It sets the word to be global data shared by all the
        /// data readers (filters). This way we can save some time (and mem.) and don't load translation separately for
        /// each dictionary filter.
        /// </summary>
        /// <returns>The position of the next search pointer (inside FileStream and global for all
        /// BinarySearcher instances)</returns>
        public static long ReadWordInBuffer() {
            return ReadDataInBuffer(ptrCurrentWord, true);
        }

        public static long ReadWordInBuffer(bool bLoadTranslations) {
            return ReadDataInBuffer(ptrCurrentWord, bLoadTranslations);
        }

        private static long ReadDataInBuffer(long ptrData, bool bLoadTranslations) {
            if (dictFile == null) {
                sbWordBuf.Remove(0, sbWordBuf.Length);
                sbTranBuf.Remove(0, sbTranBuf.Length);
                return ptrData;
            }
            // Skips the separator byte; a position at end of file reads as an empty record.
            dictFile.Seek(ptrData + 1, SeekOrigin.Begin);
            int iDataLen = (dictFile.Position < dictFile.Length) ? ReadDataLen() : 0;

            string sData = dictReader.ReadBytes(iDataLen).BytesToStringUtf8();

            //split the word and the translation
            sbWordBuf.Remove(0, sbWordBuf.Length);
            sbTranBuf.Remove(0, sbTranBuf.Length);
            int j = 0, iMax = sData.Length;
            char c = '\0';
            // The word runs up to the first newline and the rest is the translation, read only on
            // request.
            while ((j < iMax) && ((c = sData[j]) != '\n')) {
                sbWordBuf.Append(c);
                ++j;
            }
            ++j;
            if (bLoadTranslations) {
                while (j < iMax) {
                    sbTranBuf.Append(sData[j]);
                    ++j;
                }
            }

            // The position right after the record, which is the next record's separator.
            return dictFile.Position;
        }

        /// <summary>
        /// Create comparable/searchable word from original word.
        /// For example, lowercase and get only the letter chatracters from the word string.
        /// </summary>
        public static string MakeCompareWord(string sWord) {
            sbTempBuf.Remove(0, sbTempBuf.Length);
            sbTempBuf.Append(sWord.ToLowerInvariant());
            for (int i = 0; i < sbTempBuf.Length; i++) {
                // Step back after a removal so the character that shifts into index i is also
                // checked.
                if (!Char.IsLetterOrDigit(sbTempBuf[i])) { sbTempBuf.Remove(i, 1); --i; }
            }
            return sbTempBuf.ToString();
        }

        /// <summary>
        /// Sets the search pointer to the first word and reads the word
        /// </summary>
        public static void GotoFirstWord() {
            ptrCurrentWord = ptrFirstWord;
            ptrNextWord = ReadWordInBuffer();
        }
        public static void GotoFirstWord(bool bLoadTranslations) {
            ptrCurrentWord = ptrFirstWord;
            ptrNextWord = ReadWordInBuffer(bLoadTranslations);
        }

        /// <summary>
        /// Sets the search pointer to the last word and reads the word
        /// </summary>
        public static void GotoLastWord() {
            ptrCurrentWord = ptrLastWord;
            ptrNextWord = ReadWordInBuffer();
        }

        /// <summary>
        /// Sets the search pointer to a specified dictionary word
        /// </summary>
        public static void GotoWord(long ptrWord) {
            ptrCurrentWord = ptrWord;
            ptrNextWord = ReadWordInBuffer();
        }
        public static void GotoWord(long ptrWord, bool bLoadTranslations) {
            ptrCurrentWord = ptrWord;
            ptrNextWord = ReadWordInBuffer(bLoadTranslations);
        }

        /// <summary>
        /// Gets the next word
        /// </summary>
        /// <returns>Returns true if there is a next word and false otherwise</returns>
        public static bool GotoNextWord() {
            // The pointer past the last word points past ptrLastWord, which ends navigation.
            if (ptrNextWord > ptrLastWord) return false;
            ptrCurrentWord = ptrNextWord;
            ptrNextWord = ReadWordInBuffer();
            return true;
        }
        public static bool GotoNextWord(bool bLoadTranslations) {
            if (ptrNextWord > ptrLastWord) return false;
            ptrCurrentWord = ptrNextWord;
            ptrNextWord = ReadWordInBuffer(bLoadTranslations);
            return true;
        }

        /// <summary>
        /// Gets the previous word
        /// </summary>
        /// <returns>Returns true if there is a previous word and false otherwise</returns>
        public static bool GotoPrevWord() {
            if (ptrCurrentWord <= ptrFirstWord) return false;
            ptrNextWord = ptrCurrentWord;
            // Searches back from one byte before the current separator, so it finds the previous
            // record's separator. This updates pointers only: the word buffers still hold the old
            // word.
            long ptrMid = ptrCurrentWord - 1;
            int iLen = FindPrevDataEnd(ref ptrMid);
            ptrCurrentWord = ptrMid + iLen;
            return true;
        }

        /// <summary>
        /// Gets the list of all the words in the dictionary up. This list is
        /// later used for creation of an index file. It reports progress
        /// to the UI through background worker using sequential search.
        /// </summary>
        /// <param name="worker">The background worker used to report progress to the UI.</param>
        /// <returns>A list of all words found. The current implementation creates a new instance
        /// of the DictWordHolder each time a new word is found instead of a list of file pointers
        /// and than reading the data of each word. I haven't tried the later approach yet, but
        /// current version works fine, especially for small to average sized dictionaries.</returns>
        public static List<DictWordHolder> GetAllWordsList(BackgroundWorker worker) {
            List<DictWordHolder> lstWords = new List<DictWordHolder>();
            if (!IsSearcherInited) return lstWords;

            GotoFirstWord(false);

            int iProgress = 0;
            worker.ReportProgress(iProgress);
            // The first word is always added, even if cancellation is already pending.
            do {
                DictWordHolder diw = new DictWordHolder();
                diw.FilePointer = CurrentWordPointer;
                diw.DictWord = CurrentDictWord;
                lstWords.Add(diw);

                //report progress
                int iNewProgress = (ptrLastWord - ptrFirstWord == 0) ? 0 : (int)((ptrCurrentWord - ptrFirstWord) * 100 / (ptrLastWord - ptrFirstWord));
                if (iProgress != iNewProgress) {
                    iProgress = iNewProgress;
                    worker.ReportProgress(iProgress);
                }
            } while (!worker.CancellationPending && GotoNextWord(false));

            return lstWords;
        }

        /// <summary>
        /// Saves the dictionary list of words in cache (dictionary index file) to be used
        /// specifically during dictionary search (Smart dictionary logic). Also progress-reporting
        /// friendly.
        /// </summary>
        /// <param name="sIdxFilePath">Index file name</param>
        /// <param name="alWords">List of the words to write in file</param>
        /// <param name="worker">Background worker used to report various logic progress</param>
        public static void SaveDictIndexFile(string sIdxFilePath, List<DictWordHolder> alWords, BackgroundWorker worker) {
            FileStream stm = null;
            int iProgress = 0, idx = 0;
            try {
                stm = new FileStream(sIdxFilePath, FileMode.Create);
                BinaryWriter writer = new BinaryWriter(stm);
                writer.Write("IX".ToCharArray());//2
                // Header layout mirrors the dictionary header: "IX", count, max record size,
                // version 2, two skip fields, 16 bytes in all.
                writer.Write((int)alWords.Count);//4 bytes for number of words - not yet used
                writer.Write((int)0);//4 bytes for the longest word length - to be used later
                writer.Write((short)2);//2 bytes for version
                writer.Write((short)0);//2 bytes for start offset (skip bytes) - not used yet
                writer.Write((short)0);//2 bytes for end offset (skip bytes) - not used yet

                int iBufSize = 0;
                foreach (DictWordHolder diw in alWords) {
                    int iLen = diw.DictWord.GetBytesLengthUtf8();
                    // Each record is a 2-byte UTF-8 length, the bytes, and a 4-byte file pointer,
                    // so the largest record size is the length plus 6.
                    writer.Write((short)iLen);
                    writer.Write(diw.DictWord.StringToBytesUtf8());
                    // Pointers are truncated to 32 bits, so a dictionary must stay below 2 GB for
                    // the index to work.
                    writer.Write((int)diw.FilePointer);
                    if (iBufSize < iLen + 6) iBufSize = iLen + 6;

                    ++idx;
                    //report progress
                    int iNewProgress = idx * 100 / alWords.Count;
                    if (iProgress != iNewProgress) {
                        iProgress = iNewProgress;
                        worker.ReportProgress(iProgress);
                    }
                    //termination condition
                    if (worker.CancellationPending) break;
                }

                //4 bytes for the longest word length
                stm.Seek(6, SeekOrigin.Begin);
                writer.Write((int)iBufSize);
            } catch (Exception) {
                throw;
            } finally {
                if (stm != null) {
                    stm.Flush();
                    stm.Close();
                    stm = null;
                }
            }

            //delete the index file if the process is canceled by the user
            if (worker.CancellationPending && File.Exists(sIdxFilePath)) { File.Delete(sIdxFilePath); }
        }

        /// <summary>
        /// Loads a list of words (DictWordHolders) from an index file.
        /// </summary>
        /// <param name="sIdxFilePath">Index file path</param>
        /// <returns>List of words that are in the index file</returns>
        public static List<DictWordHolder> LoadDictIndexFile(string sIdxFilePath) {
            List<DictWordHolder> alWords = new List<DictWordHolder>();
            if (!File.Exists(sIdxFilePath)) return alWords;

            FileStream stm = new FileStream(sIdxFilePath, FileMode.Open, FileAccess.Read);
            try {
                BinaryReader reader = new BinaryReader(stm);

                if (stm.Length < Constants.IDX_HEADER_LEN)
                    throw new Exception("Invalid index file length: " + sIdxFilePath);

                stm.Seek(0, SeekOrigin.Begin);
                string sFileType = new string(reader.ReadChars(2));
                if (!sFileType.Equals("IX"))
                    throw new Exception("Invalid index file: " + sIdxFilePath);

                //unused
                int iTotalWords = reader.ReadInt32();
                int iBufferSize = reader.ReadInt32();

                ushort iVer = (ushort)reader.ReadInt16();
                if (iVer != 2)
                    throw new Exception("Unsupported index file version (" + iVer + "): " + sIdxFilePath);

                ushort iSkipBytesBeg = (ushort)reader.ReadInt16();
                ushort iSkipBytesEnd = (ushort)reader.ReadInt16();

                long ptrFirst = (long)(Constants.IDX_HEADER_LEN + iSkipBytesBeg);
                // Records are read until the end skip bytes; a truncated record throws from the
                // reader.
                long ptrLast = stm.Length - iSkipBytesEnd;

                stm.Seek(ptrFirst, SeekOrigin.Begin);
                while (stm.Position < ptrLast) {
                    DictWordHolder diw = new DictWordHolder();
                    short iLen = reader.ReadInt16();
                    byte[] btWord = reader.ReadBytes(iLen);
                    diw.DictWord = btWord.BytesToStringUtf8();
                    diw.FilePointer = reader.ReadInt32();
                    alWords.Add(diw);
                }
            } finally {
                stm.Close();
            }

            return alWords;
        }

        /// <summary>
        /// Checks if the current dictionary and index file are in synchronization - that means
        /// the index file exists and it is newer than the actual dictionary binary file. This would
        /// happen when the dictionary is altered in real-time and we didn't recreated the index at the
        /// end of the process. This method is used to force index recreation before or after dictionary
        /// alteration like adding/removing/updating common dictionary or specific data.
        /// </summary>
        /// <param name="sIdxFilePath">The index file name (path)</param>
        /// <param name="sDictFilePath">The corresponding dictionary file name (path)</param>
        /// <returns>Returns true if the index file exists and is newer than the dictionary file.
        /// Returns false if no index file exists or it is older than the binary data file.
        /// This way we should be sure that they are in sync and don't recreate it unless absolutely
        /// necessary (after all, that would take some time when the dictionary is big).</returns>
        public static bool CheckIfIndexFileExists(string sIdxFilePath, string sDictFilePath) {
            if (!File.Exists(sIdxFilePath)) return false;

            DateTime dtIdx = File.GetLastWriteTime(sIdxFilePath);
            DateTime dtDict = File.GetLastWriteTime(sDictFilePath);

            // Compares write times only; an index with the same timestamp as the dictionary counts
            // as out of date.
            return (dtIdx > dtDict);
        }
    }
}
