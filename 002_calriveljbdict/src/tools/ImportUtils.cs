using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using calrivel.jbdict.factory.providers;

namespace calrivel.jbdict.tools
{
	public class ImportUtils
	{
		private static char[] chEnBeg = {'(', '[', '<', '{'};
		private static char[] chEnEnd = {')', ']', '>', '}'};

		public static String GetCorrectedEnglish(String sWord)
		{
			// Only slashes inside a parenthesised group become spaces, so "(a/b)" turns into "(a
			// b)" while slashes outside brackets stay.
			int iStart = sWord.IndexOf('(');
			while(iStart >= 0)
			{
				int iSlash = sWord.IndexOf('/', iStart);
				if(iSlash < 0) break;
				
				int iClose = sWord.IndexOf(')', iStart);
				if(iClose < 0) break;

				if(iSlash > iStart && iSlash < iClose)
				{
					// Replacing only between the brackets leaves the text around them untouched;
					// the string length does not change, so iClose stays valid.
					sWord = sWord.Substring(0, iStart) + sWord.Substring(iStart, iClose + 1 - iStart).Replace('/', ' ') + sWord.Substring(iClose + 1);
				}

				// Searching from iClose rather than iStart moves past the group just handled and
				// keeps the loop from repeating it.
				iStart = sWord.IndexOf('(', iClose);
			}

			return sWord;
		}

		public static String RemoveAbbrFromEnWord(String sWord)
		{
			// Strips leading parenthesised groups one at a time; an unclosed "(" stops the loop
			// and is then removed by the symbol trim below.
			while(sWord.Length > 0 && sWord[0] == '(')
			{
				int iClose = sWord.IndexOf(')');
				if(iClose < 0) break;

				sWord = sWord.Substring(iClose + 1).Trim();
			}

			while(sWord.Length > 0 && !Char.IsLetterOrDigit(sWord[0])) sWord = sWord.Substring(1);

			return sWord;
		}

		public static String GetEnDictWord(String sWord)
		{
			// Each bracket kind is stripped from both ends in turn, so "[x] word (y)" becomes
			// "word".
			for(int i = 0; i < chEnBeg.Length; i++)
			{
				while(sWord.Length > 0 && sWord[0] == chEnBeg[i])
				{
					int iClose = sWord.IndexOf(chEnEnd[i]);
					if(iClose < 0) break;

					sWord = sWord.Substring(iClose + 1).Trim();
				}

				while(sWord.Length > 0 && sWord[sWord.Length-1] == chEnEnd[i])
				{
					int iStart = sWord.LastIndexOf(chEnBeg[i]);
					if(iStart < 0) break;

					sWord = sWord.Substring(0, iStart).Trim();
				}
			}

			// Quotes are removed anywhere in the word, not only at the ends.
			if(sWord.Contains("\"")) sWord = sWord.Replace("\"", "");
			while(sWord.Length > 0 && !Char.IsLetterOrDigit(sWord[0])) sWord = sWord.Substring(1);
			while(sWord.Length > 0 && !Char.IsLetterOrDigit(sWord[sWord.Length-1])) sWord = sWord.Substring(0, sWord.Length-1);

			if(sWord.Length == 0) return "";
			// Words that start with a digit are dropped by returning an empty string.
			if(Char.IsDigit(sWord[0])) return "";

			// Leading articles are cut and the rest is cleaned again, so "the (n) box" ends up as
			// "box".
			if(sWord.StartsWith("a "))
			{
				sWord = sWord.Substring(2);
				return GetEnDictWord(sWord);
			}
			if(sWord.StartsWith("an "))
			{
				sWord = sWord.Substring(3);
				return GetEnDictWord(sWord);
			}
			if(sWord.StartsWith("the "))
			{
				sWord = sWord.Substring(4);
				return GetEnDictWord(sWord);
			}

			return sWord;
		}

		/// <summary>
		/// The worker and data arguments are not used; words are ordered with JBStringComparer.
		/// </summary>
		public static IList GetSortedWords(Hashtable htWords, BackgroundWorker worker, ImportDataHolder data)
		{
			ArrayList alWords = new ArrayList(htWords.Keys);
			alWords.Sort(new JBStringComparer());

			return alWords;
		}

		/// <summary>
		/// Header layout: 2 chars "JB", int count, int first-word placeholder, short version 2, two
		/// reserved shorts, then the max buffer field; records follow in list order.
		/// </summary>
		public static bool WriteDictionaryFile(String sDictionaryFile, IList alWords, Hashtable htWords, BackgroundWorker worker, ImportDataHolder data)
		{
			FileStream fsFile = null;

			// Progress counter variables...
			int iLastPercent = 0;
			int iCounter = 0;
			int iPercent;
		
			try
			{
				fsFile = new FileStream(sDictionaryFile, FileMode.Create);
				BinaryWriter bwFile = new BinaryWriter(fsFile);

				// 1. Header ("JB")
				bwFile.Write("JB".ToCharArray());

				// 2. Dictionary words count
				bwFile.Write(alWords.Count);

				// 3. First dictionary word (PLACEHOLDER)
				bwFile.Write(0);

				// 4. File version
				bwFile.Write((short)2);

				// Reserved for future use
				bwFile.Write((short)0);
				bwFile.Write((short)0);

				// 6. Maximum buffer size (PLACEHOLDER)
				int iMaxBuf = 0;
				// Writes one placeholder char that the later seek to offset 6 overwrites with the
				// real maximum buffer size.
				bwFile.Write('\0');

				// 7. And now, the Dictionary itself...
				
				// For every word... (in alphabetical order)
				string sWord, sTrans;
				int iDictLength;
				byte bLengthLow;
				byte bLengthHigh;

				foreach(String key in alWords)
				{
					try
					{
						sWord = key;
						sTrans = (string)htWords[key];

						// Get the <DICT_LENGTH>
						iDictLength = StringUtils.GetBytesLengthUtf8(sWord) //< English word length in bytes - UTF8 encoding
							+ StringUtils.GetBytesLengthUtf8(sTrans) //< Japanese translation length in bytes - UTF8 encoding
							+ 1; //< DELIMITER

						// Find the maximum buffer size
						if(iMaxBuf < iDictLength) iMaxBuf = iDictLength;

						// Limit: 32 Kb, as the two length bytes hold at most 255 * 128 + 127 = 32767
						if(iDictLength > 32767) throw new Exception("Translation buffer too long: " + iDictLength + " bytes");

						// The length is split into 7-bit groups; for example 300 gives low 300 &
						// 0x7f = 44 and high 300 / 128 = 2.
						bLengthLow = (byte)(iDictLength & 0x7f);
						bLengthHigh = (byte)(iDictLength / 128);
						if(bLengthHigh == 0)
						{
							// 1. Write <DICT_LENGTH> - only the low byte
							bwFile.Write(bLengthLow);
						}
						else
						{
							// The top bit of the first byte tells the reader that a second length
							// byte follows.
							bLengthLow = (byte)(bLengthLow | 0x80);

							// 2. Write <DICT_LENGTH> - both low and high byte
							bwFile.Write(bLengthLow);
							bwFile.Write(bLengthHigh);
						}

						// 2. Write <DICT_WORD> (in utf-8 enconding)
						bwFile.Write(StringUtils.StringToBytesUtf8(sWord));

						// 3. Write <TRANSLATION_DELIMITER>
						bwFile.Write('\n');

						// 4. Write <JAP_TRANSLATION> (in utf-8 encoding)
						bwFile.Write(StringUtils.StringToBytesUtf8(sTrans));

						// 5. Write <DICT_DELIMITER>
						bwFile.Write('\0');

						// Progress monitoring...
						iCounter++;
						// Progress is reported only when the whole percent changes, so at most
						// about 100 updates are sent.
						iPercent = (iCounter * 100) / alWords.Count;
						if(iLastPercent != iPercent)
						{
							iLastPercent = iPercent;
							worker.ReportProgress(iLastPercent);

							String sMessage;
							if(data.dlgImport != null && data.writeMessage != null)
							{
								sMessage = iCounter + " words written, " + iLastPercent + "% completed.";
								// BeginInvoke posts the message to the dialog's UI thread because
								// this method runs on the background worker.
								data.dlgImport.BeginInvoke(data.writeMessage, new Object[] {sMessage});
							}
						}
					}
					catch(System.Exception error)
					{
						// A failing word is skipped and the rest are still written; the header
						// count is set to the words written below.
						Globals.ShowError("Word skipped. Reason: " + error.Message);
					}
				} //< for every word ...

				// Offset 2 holds the word count, and offset 6, just after it, the buffer size.
				fsFile.Seek(2, SeekOrigin.Begin);
				bwFile.Write(iCounter);

				// 6. Write the real Maximum Buffer Size
				bwFile.Write(iMaxBuf);

				// Progress monitoring...
				if(data.dlgImport != null && data.writeMessage != null)
				{
					sTrans = iCounter + " words written, " + 100 + "% completed.";
					data.dlgImport.BeginInvoke(data.writeMessage, new Object[] {sTrans});
				}

				return true;
			}
			catch(System.Exception)
			{
				throw;
			}
			finally
			{
				if(fsFile != null)
				{
					fsFile.Flush();
					fsFile.Close();
					fsFile = null;
				}
			}
		}

		/// <summary>
		/// Writes only the header with a zero word count and zero maximum buffer size.
		/// </summary>
		public static void CreateEmptyDictionary(String sDictionaryFile)
		{
			FileStream fsFile = null;
		
			try
			{
				fsFile = new FileStream(sDictionaryFile, FileMode.Create);
				BinaryWriter bwFile = new BinaryWriter(fsFile);

				// 1. Header ("JB")
				bwFile.Write("JB".ToCharArray());

				// 2. Dictionary words count
				bwFile.Write(0);

				// 3. First dictionary word (PLACEHOLDER)
				bwFile.Write(0);

				// 4. File version
				bwFile.Write((short)2);

				// Reserved for future use
				bwFile.Write((short)0);
				bwFile.Write((short)0);

				// 6. Maximum buffer size (PLACEHOLDER)
				int iMaxBuf = 0;
				bwFile.Write('\0');

				// Nothing to do here, dictionary is empty...

				fsFile.Seek(6, SeekOrigin.Begin);

				// 6. Write the real Maximum Buffer Size
				bwFile.Write(iMaxBuf);

				return;
			}
			catch(System.Exception)
			{
				throw;
			}
			finally
			{
				if(fsFile != null)
				{
					fsFile.Flush();
					fsFile.Close();
					fsFile = null;
				}
			}
		}
	}
}
