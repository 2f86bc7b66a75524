/*
 * Reads an EUC-JP EDICT text file line by line and builds a hashtable from lookup key to display
 * text for one EdictTranslation direction. The first line is only checked as a header. Every later
 * non-comment line is split into kanji, kana and English parts, the English is cleaned, romaji is
 * generated from the kana, and the switch on cit picks the key and the text layout. Repeated keys
 * are merged by appending with a blank line. Progress goes to the BackgroundWorker and, when data
 * holds a dialog and delegate, to that dialog's UI thread.
 */
using System;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Collections;

using calrivel.jbdict.tools;

namespace calrivel.jbdict.factory.providers.edict
{
	public class ImportEdictHelper
	{
		public ImportEdictHelper()
		{
		}

		/// <summary>
		/// File-level problems throw out of the method, while a bad data line is reported through
		/// Globals.ShowError and skipped. The worker must accept progress reports, since
		/// ReportProgress is called on every whole-percent change.
		/// </summary>
		public static Hashtable ImportEdictFile(string sFileName , EdictTranslation cit, 
			BackgroundWorker worker, ImportDataHolder data)
		{
			try 
			{
				// open file
				Hashtable hashtable = new Hashtable();
				DateTime dt = DateTime.Now;
				using (FileStream fileStream = new FileStream(sFileName, System.IO.FileMode.Open, FileAccess.Read))
				{
					// Code page 51932 is EUC-JP (20932 is Windows only); the reader decodes with this encoding.
					Encoding encoding = Encoding.GetEncoding(51932); // EUC-JP (JIS 0208-1990 and 0212-1990)
					StreamReader reader = new StreamReader(fileStream, encoding);

					int iLineNum = 0, iInterval = 0;
					string sLine = reader.ReadLine();
					if (sLine == null)
					{
                        throw new Exception("The file is empty!");
					}
					++iLineNum;
					// StreamReader can switch encoding when the file starts with a byte-order
					// mark, which becomes visible only after the first read; such files are
					// rejected.
					if (!reader.CurrentEncoding.Equals(encoding))
					{
						throw new Exception("The file encoding should be EUC-JP - Japanese (JIS 0208-1990 and 0212-1990)!");
					}
					// The header only has to contain EDICT in any letter case, and it is never
					// imported.
					if (sLine.IndexOf("EDICT", StringComparison.CurrentCultureIgnoreCase) < 0)
					{
						throw new Exception("The file is not in EDICT format!");
					}
					while ((sLine = reader.ReadLine()) != null)
					{
						++iLineNum;

                        // skip comment lines
                        if (sLine.Length > 0 && sLine[0] == '#')
                            continue;

						try 
						{
							int n1 = sLine.IndexOf('[');
							int n2 = sLine.IndexOf(']');

							string sKanji = String.Empty;
							string sKana = String.Empty;
							if (n1 >= 0 && n2 >= 0)
							{
								// default EDICT format defines Japanese text consisting from two words separated by [...]
								// first one is the KANJI
								sKanji = sLine.Substring(0, n1).Trim();
								if (sKanji.Length == 0)
								{
                                    throw new Exception("Missing Kanji word");
								}
								// second one is the KANA
								sKana = sLine.Substring(n1 + 1, n2 - n1 - 1).Trim();
								if (sKana.Length == 0)
								{
                                    throw new Exception("Missing Kana word");
								}
							}
							else
							{
								// sometimes EDICT file does not contain the KANJI (when there is no Kanji for the Kana)
								n2 = sLine.IndexOf('/');
								if (n2 < 0)
								{
                                    throw new Exception("Missing / separator");
								}
								// only KANA is specified in this case
								sKana = sLine.Substring(0, n2).Trim();
								if (sKana.Length == 0)
								{
                                    throw new Exception("Missing Kana word");
								}
							}
							
							string sEnglish = sLine.Substring(n2 + 1).Trim();
                            // take out unwanted characters
                            sEnglish = ImportUtils.GetCorrectedEnglish(sEnglish).Trim();

							// handle common problems
							sEnglish = sEnglish.Replace('/', '\n').Replace(';', '\n');
							if (sEnglish.Length == 0)
							{
                                throw new Exception("Missing English translation");
							}
							// Example: if the corrected text is "/a/b (P)/", slashes become
							// newlines giving "\na\nb (P)\n". This branch cuts it to "\na\nb ",
							// and the leading newline is then dropped, leaving "a\nb ".
							if (sEnglish.EndsWith("(P)\n", StringComparison.InvariantCultureIgnoreCase))
							{
								sEnglish = sEnglish.Substring(0, sEnglish.Length-4);
							}
							else if (sEnglish.EndsWith("(P)", StringComparison.InvariantCultureIgnoreCase))
							{
								sEnglish = sEnglish.Substring(0, sEnglish.Length-3);
							}
							// remove oppening and closing "\n"
							if (sEnglish.Length > 1 && sEnglish[0] == '\n')
							{
								sEnglish = sEnglish.Substring(1);
							}
							if (sEnglish.Length > 1 && sEnglish[sEnglish.Length-1] == '\n')
							{
								sEnglish = sEnglish.Substring(0, sEnglish.Length-1);
							}

							// romaji have to be generated for non-English translations
							string sRomaji = RomajiUtils.KanaToRomaji(sKana);

							// load different block based on the selected translation
							switch (cit)
							{
								// Keyed by kanji, with kana and romaji on a first line. Kana-only
								// entries are left out because sKanji stays empty for them.
								case EdictTranslation.EDICT_KANJI_ENGLISH:
								{
									sEnglish = sKana + " [" + sRomaji + "]\n" + sEnglish;
									sKana = sKanji;
									if (sKana.Length > 0)
									{
										if(!hashtable.Contains(sKana))
											hashtable[sKana]=sEnglish;
										else hashtable[sKana]=hashtable[sKana]+"\n\n"+sEnglish;
									}
									break;
								}
								case EdictTranslation.EDICT_KANA_ENGLISH:
								{
									sEnglish = sKana + " [" + sRomaji + "]" + (sKanji.Length > 0 ? ("\n" + sKanji) : String.Empty) + "\n" + sEnglish;
									if(!hashtable.Contains(sKana))
										hashtable[sKana]=sEnglish;
									else hashtable[sKana]=hashtable[sKana]+"\n\n"+sEnglish;
									break;
								}
								// Keyed by generated romaji, so kana that romanize the same share
								// one merged entry.
								case EdictTranslation.EDICT_ROMAJI_ENGLISH:
								{
									sEnglish = sKana + " [" + sRomaji + "]\n" + (sKanji.Length > 0 ? (sKanji + "\n") : String.Empty) + sEnglish;
									if(!hashtable.Contains(sRomaji))
										hashtable[sRomaji]=sEnglish;
									else hashtable[sRomaji]=hashtable[sRomaji]+"\n\n"+sEnglish;
									break;
								}
								// Inverts the entry: each English line becomes its own key, and
								// every one of them points to the same Japanese text built here.
								case EdictTranslation.EDICT_ENGLISH_JAPANESE:
								{
									sKanji = sKana + " [" + sRomaji + "]" + (sKanji.Length > 0 ? ("\n" + sKanji) : String.Empty);

									// add each word
									sKana = sEnglish;
									sEnglish = sKanji;

									string [] sEnglishArr = sKana.Split("\n".ToCharArray());

									foreach (string sWord in sEnglishArr)
									{
										// Reset per word so that a prefix added for one word does
										// not carry into the next.
										sEnglish = sKanji;
										string sWordCorrected = sWord.ToLower().Trim();
										string sWordDictionary = ImportUtils.GetEnDictWord(sWordCorrected);

										// Words for which GetEnDictWord returns an empty string
										// are not indexed.
										if (sWordDictionary.Length > 0)
										{
											// add the orginal translation with abbreviation first
											sWordCorrected = ImportUtils.RemoveAbbrFromEnWord(sWordCorrected);
											if (!sWordCorrected.Equals(sWordDictionary))
											{
												// The differing form is put in front of this word's
												// Japanese text.
												sEnglish = sWordCorrected + "\r" + sEnglish;
											}

											// add / append dictionary form
											if (!hashtable.Contains(sWordDictionary))
												hashtable[sWordDictionary]=sEnglish;
											else hashtable[sWordDictionary]=hashtable[sWordDictionary]+"\n\n"+sEnglish;
										}
									}
									break;
								}
								default:
								{
									throw new Exception("Unsupported EDICT import type: " + cit.ToString());
								}
							}
						}
						catch (Exception e)
						{
							Globals.ShowError("Error importing line " + iLineNum, e);
						}

						// notify main dialog
						int nNew = (int)(fileStream.Position * 100 / fileStream.Length);
						if (iInterval != nNew)
						{
							iInterval = nNew;

                            // report only progress
                            worker.ReportProgress(iInterval);

							// report both progress and lines
							if (data.dlgImport != null && data.writeMessage != null)
							{
								String message = iLineNum + " lines imported, " + iInterval + "% completed.";
                                // BeginInvoke posts the message to the dialog's UI thread without
                                // waiting, so reading continues.
                                data.dlgImport.BeginInvoke(
									data.writeMessage,
									new Object[] {message}
									);
							}
						}
					}

					// report final progress
					if (data.dlgImport != null && data.writeMessage != null)
					{
						// Sent once after the loop so the dialog text ends at 100%, even if the
						// last reported percentage was lower. No ReportProgress call is made here.
						String sEnd = iLineNum + " lines imported, " + 100 + "% completed.";
                        data.dlgImport.BeginInvoke(
							data.writeMessage,
							new Object[] {sEnd}
							);
					}
				}
				return hashtable;
			}
			catch (Exception) 
			{
				// just rethrow
				throw;
			}
		}
	}
}
