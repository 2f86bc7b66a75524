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
				int iLineNum = 0, iInterval = 0;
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
						int n1 = sLine.IndexOf('/');
						if (n1 < 0)
							throw new Exception("Missing / separator");
						string sWord = sLine.Substring(0, n1);
						string sTranscription = String.Empty;
						int n2 = sWord.IndexOf('[');
						int n3 = sWord.IndexOf(']');
						if (n2 >= 0 && n3 > n2)
						{
							sTranscription = sWord.Substring(n2 + 1, n3 - n2 - 1).Trim();
							sWord = sWord.Substring(0, n2);
						}
						sWord = sWord.Trim();
						if (sWord.Length == 0)
							throw new Exception("Missing word");

						string sTrans = String.Empty;
						foreach (string s in sLine.Substring(n1 + 1).Split('/'))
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

					int nNew = (int)(fileStream.Position * 100 / fileStream.Length);
					if (iInterval != nNew)
					{
						iInterval = nNew;
						worker.ReportProgress(iInterval);
					}
				}
			}
			return hashtable;
		}
	}
}
