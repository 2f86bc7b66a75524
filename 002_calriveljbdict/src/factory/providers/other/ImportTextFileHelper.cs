using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using calrivel.jbdict.tools;

namespace calrivel.jbdict.factory.providers.other
{
	/// <summary>
	/// Reads a text file of lines "word [transcription]/translation 1/.../translation n/" ('#' starts a
	/// comment line) into a table of word -> translation in the dictionary's form: the transcription (or
	/// the word) on the first line, then one translation a line.
	/// </summary>
	public class ImportTextFileHelper
	{
		public static Hashtable ImportTextFile(string sFileName, BackgroundWorker worker, ImportDataHolder data)
		{
			Hashtable hashtable = new Hashtable();
			using (FileStream fileStream = new FileStream(sFileName, FileMode.Open, FileAccess.Read))
			{
				StreamReader reader = new StreamReader(fileStream);
				int iLineNum = 0, iOldPercent = 0;
				string sLine;
				while ((sLine = reader.ReadLine()) != null && !worker.CancellationPending)
				{
					++iLineNum;
					// skip comment and empty lines
					if (sLine.Trim().Length == 0 || sLine[0] == '#')
						continue;

					// A bad line is reported and skipped, the rest is still read.
					try
					{
						int iSlash = sLine.IndexOf('/');
						if (iSlash < 0)
							throw new Exception("Missing / separator");
						string sWord = sLine.Substring(0, iSlash);
						string sTranscription = String.Empty;
						int iBracketOne = sWord.IndexOf('[');
						int iBracketTwo = sWord.IndexOf(']');
						if (iBracketOne >= 0 && iBracketTwo > iBracketOne)
						{
							sTranscription = sWord.Substring(iBracketOne + 1, iBracketTwo - iBracketOne - 1).Trim();
							sWord = sWord.Substring(0, iBracketOne);
						}
						sWord = sWord.Trim();
						if (sWord.Length == 0)
							throw new Exception("Missing word");

						string sTrans = String.Empty;
						foreach (string s in sLine.Substring(iSlash + 1).Split('/'))
						{
							if (s.Trim().Length > 0)
								sTrans += "\n" + s.Trim();
						}
						if (sTrans.Length == 0)
							throw new Exception("Missing translation");
						sTrans = (sTranscription.Length > 0 ? sTranscription : sWord) + sTrans;

						if (!hashtable.Contains(sWord))
							hashtable[sWord] = sTrans;
						else hashtable[sWord] = hashtable[sWord] + "\n\n" + sTrans;
					}
					catch (Exception e)
					{
						Globals.ShowError("Error importing line " + iLineNum, e);
					}

					int iNewPercent = (int)(fileStream.Position * 100 / fileStream.Length);
					if (iOldPercent != iNewPercent)
					{
						iOldPercent = iNewPercent;
						worker.ReportProgress(iOldPercent);
					}
				}
			}
			return hashtable;
		}
	}
}
