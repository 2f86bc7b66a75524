/*
 * Builds list numbering labels, manages the dictionary folders on disk, and reads and writes word
 * records in the binary dictionary file. GetTransAsString flattens a DictWordHolder's translations
 * into one text. WriteDictWord frames that text as a length-prefixed UTF-8 record.
 * AddWordToDictionary reads BinarySearcher's static pointers, which must describe the same file as
 * dictFile, to find where the record goes. It then shifts the file tail to open or close a gap and
 * updates the header counters at bytes 2 and 6.
 */
namespace calrivel.jbdict.tools
{
using System;
using System.IO;
using System.Collections;
using System.Text;
using calrivel.jbdict.settings;
using calrivel.jbdict.factory;
using calrivel.jbdict.manager;


public class DictUtils
{
    /// <summary>
    /// Covers indices 0 to 29 only; GetRomanNumber returns an empty string past that.
    /// </summary>
    private static String[] sRoman = new String[] {"I", "II", "III", "IV", "V", "VI", "VII", "VIII", "IX", "X", 
			"XI", "XII", "XIII", "XIV", "XV", "XVI", "XVII", "XVIII", "XIX", "XX", 
			"XXI", "XXII", "XXIII", "XXIV", "XXV", "XXVI", "XXVII", "XXVIII", "XXIX", "XXX"
    };


    /// <summary>
    /// Maps a zero-based index to a Roman label with a trailing dot and space, so 3 gives "IV. "
    /// and 30 or more gives an empty string.
    /// </summary>
    public static String GetRomanNumber( int iIndex )
    {
	if (iIndex >= sRoman.Length)
	    return "";
	return sRoman[iIndex] + ". ";
    }

    /// <summary>
    /// Turns a zero-based index into a one-based label, so 0 gives "1. ".
    /// </summary>
    public static String GetArabicNumber( int iIndex )
    {
	return (iIndex + 1) + ". ";
    }

    /// <summary>
    /// Creates the configured folder on first use, so callers can write straight into the returned
    /// path.
    /// </summary>
    public static String GetDictionariesDir()
    {
	String dict_src = DictSettings.DictionaryDirectory;
	if (!Directory.Exists(dict_src))
	    Directory.CreateDirectory(dict_src);
	return dict_src;
    }

    public static String GetDictionariesDir(String sProviderShortName)
    {
	String dict_src = DictSettings.DictionaryDirectory + Path.DirectorySeparatorChar + sProviderShortName;
	if (!Directory.Exists(dict_src))
	    Directory.CreateDirectory(dict_src);
	return dict_src;
    }

    /// <param name="sSrcDir"> - if null or empty string default current dictionary folder will be used</param>
    /// <param name="sDestDir"> - if null or empty string default current dictionary folder will be used</param>
    private static int CopyAllDictionariesInternal(String sSrcDir, String sDestDir, bool bDeleteSrc, bool bCopyRootFiles, bool bCopySubdirs)
    {
	// Returns how many files were copied; a source equal to the destination, or a missing source,
	// gives 0 with nothing touched.
	int iRet = 0;
	if (sSrcDir == null || sSrcDir.Length == 0)
	    sSrcDir = DictSettings.DictionaryDirectory;
	if (sDestDir == null || sDestDir.Length == 0)
	    sDestDir = DictSettings.DictionaryDirectory;
	if (sSrcDir.Equals(sDestDir) || !Directory.Exists(sSrcDir))
	    return iRet;
	if (!Directory.Exists(sDestDir))
	    Directory.CreateDirectory(sDestDir);
	if (bCopyRootFiles)
	{
	    String[] files = Directory.GetFiles(sSrcDir);
	    foreach (String file in files)
	    {
		String sFileName = FileUtils.GetFileName(file);
		String sSrc = sSrcDir + Path.DirectorySeparatorChar + sFileName;
		String sDest = sDestDir + Path.DirectorySeparatorChar + sFileName;
		// Existing destination files are overwritten, and with bDeleteSrc each source file is
		// removed right after its copy, which turns the copy into a move.
		File.Copy(sSrc, sDest, true);
		iRet++;
		if (bDeleteSrc)
		    File.Delete(sSrc);
	    }
	}

	if (bCopySubdirs)
	{
	    // Only subfolders named after an allowed provider are visited, each one level deep: its
	    // own files but no deeper subfolders.
	    ArrayList providers = DictionaryProviderFactory.GetAllowedProviders();
	    foreach (IDictionaryProvider provider in providers)
	    {
		String sShortName = provider.GetProviderShortName();
		String sSrc = sSrcDir + Path.DirectorySeparatorChar + sShortName;
		String sDest = sDestDir + Path.DirectorySeparatorChar + sShortName;
		if (Directory.Exists(sSrc))
		{
		    int iRet2 = CopyAllDictionariesInternal(sSrc, sDest, bDeleteSrc, true, false);
		    iRet += iRet2;
		    // The provider folder is removed only if at least one file was taken from it.
		    if (bDeleteSrc && iRet2 > 0)
			Directory.Delete(sSrc);
		}
	    }
	}
	return iRet;
    }

    /// <summary>
    /// Moves all files in some dictionary directory to another dictionary directory including files from all subdirectories
    /// </summary>
    /// <param name="sSrcDir"> - if null or empty string default current dictionary folder will be used</param>
    /// <param name="sDestDir"> - if null or empty string default current dictionary folder will be used</param>
    public static int CopyAllDictionaries(String sSrcDir, String sDestDir, bool bCopyRootFiles, bool bDeleteSrc)
    {
	int iRet = 0;
	try
	{
	    // The argument order differs here: this method takes bCopyRootFiles before bDeleteSrc, the
	    // internal one the reverse, and subfolders are always included.
	    iRet = CopyAllDictionariesInternal(sSrcDir, sDestDir, bDeleteSrc, bCopyRootFiles, true);
	}
	catch (Exception e)
	{
	    // On an exception iRet stays 0 even if some files were already copied, and the user is
	    // told to finish by hand.
	    String sError = "Error while moving dictionaries from '" + sSrcDir + "' to '" + sDestDir + "'.\nPlease copy or move the files by yourself.";
	    Globals.ShowError(sError, e);
	}
	return iRet;
    }


    /// <summary>
    /// Copies one provider's subfolder without a try/catch, so errors reach the caller.
    /// </summary>
    public static int CopyProviderDicts(String sSrcDir, String sShortName, String sDestDir, bool bDeleteSrc)
    {
	int iRet = 0;
	String sSrc = sSrcDir + Path.DirectorySeparatorChar + sShortName;
	String sDest = sDestDir + Path.DirectorySeparatorChar + sShortName;
	iRet = CopyAllDictionariesInternal(sSrc, sDest, bDeleteSrc, true, false);
	if (bDeleteSrc && iRet > 0)
	    Directory.Delete(sSrc);
	return iRet;
    }

    public static String GetTransAsString(DictWordHolder word)
    {
	if (word == null || word.Translations == null)
	    return String.Empty;
	StringBuilder sb = new StringBuilder();
	foreach (WordTranslationData trans in word.Translations)
	{
	    // Fills a missing transcription with the headword on the caller's own object, so the
	    // change outlasts the call.
	    if (trans.Transcription == null || trans.Transcription.Length == 0)
		trans.Transcription = word.DictWord;
	    if (trans.PhraseToTranslate != null && trans.PhraseToTranslate.Length > 0)
		sb.Append(trans.PhraseToTranslate).Append('\r');
	    sb.Append(trans.Transcription != null ? trans.Transcription : String.Empty).Append('\n');
	    foreach (TranslationDetailData td in trans.Translations)
	    {
		if (td.Translation != null && td.Translation.Length > 0)
		    sb.Append(td.Translation.Replace("\r\n", "|")).Append('\n');
	    }
	    sb.Append('\n');
	}
	// Trim drops the blank line after the last entry; example: word "cat" with no transcription
	// and details "feline" and "pet" gives "cat\nfeline\npet".
	return sb.ToString().Trim();
    }


	/// <summary>
	/// Writes one word into dictionary and returns number of written bytes
	/// </summary>
    public static int WriteDictWord(BinaryWriter fWriter, String sWord, String sTran, ref int iMaxDataLen)
	{
	    int iDataLen = 0;
	    if (sWord == null || sWord.Length == 0)
	        return iDataLen;
	    if (sTran == null)
	        sTran = String.Empty;
	    // The payload is the word, a '\n' separator and the translation in UTF-8; only this
	    // payload, without prefix or terminator, updates iMaxDataLen.
	    iDataLen = StringUtils.GetBytesLengthUtf8(sWord) + StringUtils.GetBytesLengthUtf8(sTran) + 1;
	    // The two length bytes hold at most 255 * 128 + 127 = 32767.
	    if (iDataLen > 32767)
	        throw new Exception("Translation buffer too long: " + iDataLen + " bytes");
	    if (iMaxDataLen < iDataLen)
	        iMaxDataLen = iDataLen;
	    // The low 7 bits go in the first byte; if more remains, that byte gets its high bit set
	    // and a second byte holds the multiple of 128, so 200 is written as 0xC8 then 1, read back
	    // as 72 + 1 * 128.
	    byte hi1 = (byte)(iDataLen & 0x7F);
	    byte hi2 = (byte)(iDataLen / 128);
	    // With a null writer only the size is computed, which AddWordToDictionary uses to size the
	    // gap before writing.
	    if (fWriter != null)
		{
			if (hi2 == 0)
			{
			    fWriter.Write(hi1);
			    iDataLen++;
			}
			else
			{
			    hi1 |= 0x80;
			    fWriter.Write(hi1);
			    fWriter.Write(hi2);
			    iDataLen += 2;
			}
			fWriter.Write(StringUtils.StringToBytesUtf8(sWord));
			fWriter.Write('\n');
			fWriter.Write(StringUtils.StringToBytesUtf8(sTran));
			fWriter.Write('\0');
		}
		else if (hi2 == 0)
			iDataLen++;
		else
			iDataLen += 2;

	    // Counts the '\0' terminator; "car" and "auto" give payload 8, one prefix byte, so 10
	    // bytes, assuming the writer encodes '\n' and '\0' as one byte each.
	    iDataLen++;
	    return iDataLen;
	}


    /// <summary>
    /// A missing headword writes nothing and returns 0.
    /// </summary>
    public static int WriteDictWord(BinaryWriter fWriter, DictWordHolder word, ref int iMaxDataLen)
    {
	int iDataLen = 0;
	if (word == null || word.DictWord == null || word.DictWord.Length == 0)
	    return iDataLen;
	String sWord = word.DictWord;
	String sTran = GetTransAsString(word);
		iDataLen = WriteDictWord(fWriter, sWord, sTran, ref iMaxDataLen);
	return iDataLen;
    }


	/// <summary>
	/// Adds or deletes one word into dictionary
	/// </summary>
    public static bool AddWordToDictionary(FileStream dictFile, BinaryReader fReader, BinaryWriter fWriter, String sWord, String sTran, bool bDelWord)
    {
	if (dictFile == null)
	    return false;
	if (sWord == null || sWord.Length == 0)
	    return false;
	// Only the whole word counts, not a longer one starting with it ("car" is not "cart").
	bool bWordExists = BinarySearcher.FindWordStartingWith(sWord) && BinarySearcher.MakeCompareWord(BinarySearcher.CurrentDictWord).Equals(BinarySearcher.MakeCompareWord(sWord));
	// Insertion defaults to just after the current word pointer; when the word is absent and sorts
	// after the word the search stopped on, it moves past that word, or to the next-word pointer
	// if there is no next word.
	long lWordPointer = BinarySearcher.CurrentWordPointer + 1;
	if (!bWordExists)
	{
	    String sCurDictWord = BinarySearcher.CurrentDictWord;
	    if (sCurDictWord.Length > 0 && BinarySearcher.MakeCompareWord(sWord).CompareTo(sCurDictWord) > 0)
	    {
		if (BinarySearcher.GotoNextWord())
		    lWordPointer = BinarySearcher.CurrentWordPointer + 1;
		else
		    lWordPointer = BinarySearcher.NextWordPointer + 1;
	    }
	}
	// lMin is the first byte that must shift: after the old record when replacing or deleting,
	// else the insertion point.
	long lMin = lWordPointer;
	if (bWordExists)
	    lMin = BinarySearcher.NextWordPointer + 1;
	int iDataLen = 0;
	// lOffset is the net size change: the new record size (0 when deleting) minus the old record's
	// size, taken as the gap between the next and current word pointers, so replacing 10 bytes
	// with 14 gives +4.
	long lOffset = bDelWord ? 0 : WriteDictWord(null, sWord, sTran, ref iDataLen);
	if (bWordExists)
	    lOffset -= (BinarySearcher.NextWordPointer - BinarySearcher.CurrentWordPointer);
	// The tail moves in 32 KB chunks, from the end backwards when growing and from lMin forwards
	// when shrinking, so no chunk overwrites bytes not yet read.
	byte[] chBuffer = new byte[32768];
	long lMoveTo = dictFile.Length - chBuffer.Length;
	long lMoveFrom = dictFile.Length;
	if (lOffset < 0)			//in case of moving file block back
	{
	    lMoveTo = lMin;
	    lMoveFrom = lMoveTo + chBuffer.Length;
	}
	if (lMoveTo < lMin)
	    lMoveTo = lMin;
	if (lMoveFrom > dictFile.Length)
	    lMoveFrom = dictFile.Length;
	if (lOffset != 0)
	{
	    while (lMoveFrom - lMoveTo > 0)
	    {
		dictFile.Seek(lMoveTo, SeekOrigin.Begin);
		fReader.Read(chBuffer, 0, (int)(lMoveFrom - lMoveTo));
		dictFile.Seek(lMoveTo + lOffset, SeekOrigin.Begin);
		fWriter.Write(chBuffer, 0, (int)(lMoveFrom - lMoveTo));
		if (lOffset > 0)
		{
		    lMoveFrom = lMoveTo;
		    lMoveTo = lMoveFrom - chBuffer.Length;
		}
		else
		{
		    lMoveTo = lMoveFrom;
		    lMoveFrom = lMoveTo + chBuffer.Length;
		}
		if (lMoveTo < lMin)
		    lMoveTo = lMin;
		if (lMoveFrom > dictFile.Length)
		    lMoveFrom = dictFile.Length;
	    }
	    // A shrink leaves stale bytes at the end, which are cut off; a grow extends the file
	    // through the writes themselves.
	    if (lOffset < 0)
		dictFile.SetLength(dictFile.Length + lOffset);
	}

	if (!bDelWord)
	{
	    dictFile.Seek(lWordPointer, SeekOrigin.Begin);
	    WriteDictWord(fWriter, sWord, sTran, ref iDataLen);
	    if (!bWordExists)
	    {
		BinarySearcher.DictWordsCount += 1;
		// The header keeps the word count at byte 2 and the largest payload at byte 6; a replace
		// leaves the count alone.
		dictFile.Seek(2, SeekOrigin.Begin);
		fWriter.Write(BinarySearcher.DictWordsCount);
	    }

	    if (iDataLen > BinarySearcher.DictDataBufferCapacity)
	    {
		BinarySearcher.DictDataBufferCapacity = iDataLen;
		dictFile.Seek(6, SeekOrigin.Begin);
		fWriter.Write(iDataLen);
	    }
	}
	else if (bWordExists)
	{
	    // Deleting an absent word changes nothing here but still flushes and returns false.
	    BinarySearcher.DictWordsCount -= 1;
	    dictFile.Seek(2, SeekOrigin.Begin);
	    fWriter.Write(BinarySearcher.DictWordsCount);
	}
	BinarySearcher.SetLastWordPointer();
	fWriter.Flush();
	// The result tells whether the word already existed, not whether the write succeeded.
	return bWordExists;
    }


    /// <summary>
    /// The holder's ToDelete flag selects deletion; an empty headword returns false without
    /// touching the file.
    /// </summary>
    public static bool AddWordToDictionary(FileStream dictFile, BinaryReader fReader, BinaryWriter fWriter, DictWordHolder word)
    {
	if (dictFile == null || word == null)
	    return false;
	if (word.DictWord == null || word.DictWord.Length == 0)
	    return false;
	String sWord = word.DictWord;
	String sTran = GetTransAsString(word);
	return AddWordToDictionary(dictFile, fReader, fWriter, sWord, sTran, word.ToDelete);
    }

}

}
