/*
 * Parses a CEDICT text file into a Hashtable, with the keys and values set by the chosen
 * CedictTranslation mode, while reporting to a BackgroundWorker. The first line is read on its own
 * to validate the file. Each later non-comment line is split into Hanzi, Pinyin and English
 * senses, and the mode turns these into a key and a text value. Repeated keys collect their values
 * separated by a blank line. A failing line is reported through Globals.ShowError and skipped, so
 * one bad line does not stop the import.
 */
using System;
using System.Collections;
using System.Text;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using calrivel.jbdict.tools;

namespace calrivel.jbdict.factory.providers.cedict
{
    public class ImportCedictHelper
    {
        /// <summary>
        /// worker gets a call on every change of whole percentage, and data is read on each such
        /// change and once more at the end.
        /// </summary>
        public static Hashtable ImportCedictFile(String sFileName,
                                                   CedictTranslation cit,
                                                   BackgroundWorker worker,
                                                   ImportDataHolder data)
        {
            Hashtable ht = new Hashtable();
            DateTime startDate = System.DateTime.Now;
            using (FileStream fs = new FileStream(sFileName, FileMode.Open, FileAccess.Read))
            {
                StreamReader sr = new StreamReader(fs);
                int oldPos = 0;
                int iLineNumber = 0;

                // The header line is used up here, so it is checked but never parsed as an entry;
                // an empty file throws before anything is added.
                String sLine = sr.ReadLine();
                if (null == sLine)
                {
                    throw new Exception("The file is empty!");
                }
                else
                {
                    iLineNumber++;
                    // CurrentEncoding reflects any byte order mark the reader detected on its
                    // first read, so a file marked as another encoding is rejected.
                    if (!sr.CurrentEncoding.Equals(System.Text.Encoding.UTF8))
                    {
                        throw new Exception("The file encoding should be UTF-8!");
                    }
                    else
                    {
                        if (sLine.IndexOf("CEDICT", StringComparison.CurrentCultureIgnoreCase) < 0)
                        {
                            throw new Exception("The file is not in CEDICT format!");
                        }
                    }
                }
                while ((sLine = sr.ReadLine()) != null)
                {
                    iLineNumber++;
                    // Lines starting with '#' are comments and skip both parsing and the progress
                    // update below; every other line, even an empty one, goes through the parser.
                    if ((sLine.Length <= 0) || (sLine[0] != '#'))
                    {
                        try
                        {
                            // Only the first '[' and the first ']' are used, so brackets later in
                            // the English part do not move the Pinyin bounds.
                            int iBracketOne = sLine.IndexOf('[');
                            if (iBracketOne < 0) throw new Exception("Missing '['");
                            int iBracketTwo = sLine.IndexOf(']');
                            if (iBracketTwo < 0) throw new Exception("Missing ']'");

                            // The first space in a CEDICT line ends the traditional form, so the
                            // Hanzi kept is the simplified one: for "中國 中国 [Zhong1 guo2] /China/"
                            // the space is at 2 and '[' is at 6, which gives Substring(3, 3) = "中国
                            // ", trimmed to "中国".
                            int iSpace = sLine.IndexOf(' ');
                            if (iSpace < 0) throw new Exception("Missing traditional or simplified Hanzi");

                            string cedictHanzi = sLine.Substring(iSpace + 1, iBracketOne - iSpace - 1).Trim();
                            if (0 == cedictHanzi.Length) throw new Exception("Missing Hanzi word");

                            String cedictPinyin = sLine.Substring(iBracketOne + 1, iBracketTwo - iBracketOne - 1).ToLower().Trim();
                            if (0 == cedictPinyin.Length) throw new Exception("Missing Pinyin word");

                            string cedictEnglish = sLine.Substring(iBracketTwo + 1);
                            cedictEnglish = ImportUtils.GetCorrectedEnglish(cedictEnglish).Trim();
                            // Slashes and semicolons both become newlines, putting each sense on
                            // its own line; a corrected text of "/China/" becomes "\nChina\n", and
                            // the checks below strip one leading and one trailing newline to leave
                            // "China".
                            cedictEnglish = cedictEnglish.Replace('/', '\n').Replace(';', '\n');
                            if (0 == cedictEnglish.Length) throw new Exception("Missing English translation");
                            if (1 < cedictEnglish.Length && '\n' == cedictEnglish[0])
                            {
                                cedictEnglish = cedictEnglish.Substring(1);
                            }
                            if (1 < cedictEnglish.Length && '\n' == cedictEnglish[cedictEnglish.Length - 1])
                            {
                                cedictEnglish = cedictEnglish.Substring(0, cedictEnglish.Length - 1);
                            }

                            switch (cit)
                            {
                                // The key is the Pinyin and the value is the Hanzi on its first
                                // line, then the senses; words that share a Pinyin are joined with
                                // a blank line between them.
                                case CedictTranslation.CEDICT_PINYIN_ENGLISH:
                                    {
                                        cedictEnglish = cedictHanzi + "\n" + cedictEnglish;
                                        cedictPinyin = cedictPinyin.ToLower();
                                        if (!ht.Contains(cedictPinyin))
                                        {
                                            ht[cedictPinyin] = cedictEnglish;
                                        }
                                        else
                                        {
                                            ht[cedictPinyin] = ht[cedictPinyin] + "\n\n" + cedictEnglish;
                                        }
                                        break;
                                    }
                                // The key is the Hanzi and the value is the Pinyin, then the
                                // senses; cedictPinyin is reused to hold the key.
                                case CedictTranslation.CEDICT_HANZI_ENGLISH:
                                    {
                                        cedictEnglish = cedictPinyin + "\n" + cedictEnglish;
                                        cedictPinyin = cedictHanzi;
                                        if (!ht.Contains(cedictPinyin))
                                        {
                                            ht[cedictPinyin] = cedictEnglish;
                                        }
                                        else
                                        {
                                            ht[cedictPinyin] = ht[cedictPinyin] + "\n\n" + cedictEnglish;
                                        }
                                        break;
                                    }
                                // The variables swap roles: cedictHanzi becomes Hanzi plus Pinyin,
                                // cedictPinyin holds the senses, and each sense line becomes its
                                // own English key.
                                case CedictTranslation.CEDICT_ENGLISH_CHINESE:
                                    {
                                        cedictHanzi = cedictHanzi + "\n" + cedictPinyin;
                                        cedictPinyin = cedictEnglish;
                                        cedictEnglish = cedictHanzi;

                                        foreach (String s in cedictPinyin.Split("\n".ToCharArray()))
                                        {
                                            cedictEnglish = cedictHanzi;
                                            String s1 = s.ToLower().Trim();

                                            // A sense for which GetEnDictWord returns an empty
                                            // string adds nothing; otherwise it adds an entry
                                            // under that word, so one CEDICT line can feed several
                                            // keys.
                                            String enDictWord = ImportUtils.GetEnDictWord(s1);
                                            if (enDictWord.Length > 0)
                                            {
                                                s1 = ImportUtils.RemoveAbbrFromEnWord(s1);
                                                if (!s1.Equals(enDictWord))
                                                {
                                                    // A sense whose text differs from its key adds that
                                                    // text before the Chinese text.
                                                    cedictEnglish = s1 + "\r" + cedictEnglish;
                                                }

                                                if (!ht.Contains(enDictWord))
                                                {
                                                    ht[enDictWord] = cedictEnglish;
                                                }
                                                else
                                                {
                                                    ht[enDictWord] = ht[enDictWord] + "\n\n" + cedictEnglish;
                                                }
                                            }
                                        }
                                        break;
                                    }
                                // This throw lands in the per-line catch, so an unsupported mode
                                // reports an error for every entry line and returns an empty
                                // table.
                                default:
                                    {
                                        throw new Exception("Unsupported CEDICT import type: " + cit.ToString());
                                    }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Because the loop reports and continues, the table holds every line
                            // that parsed; the line number also counts the header and comment
                            // lines.
                            Globals.ShowError("Error importing line " + iLineNumber, ex);
                        }

                        // fs.Position is a long, so the product cannot overflow before the
                        // division; it counts bytes the StreamReader has buffered, so the
                        // percentage advances in buffer-sized steps.
                        int iNewPos = (int)(fs.Position * 100 / fs.Length);
                        // Reporting only when the whole percentage changes keeps the number of
                        // updates to about one hundred, whatever the file length.
                        if (oldPos != iNewPos)
                        {
                            oldPos = iNewPos;
                            worker.ReportProgress(oldPos);
                            if (data.dlgImport != null && data.writeMessage != null)
                            {
                                String sMsg;
                                sMsg = iLineNumber + " lines imported, " + oldPos + "% completed.";
                                data.dlgImport.BeginInvoke(data.writeMessage, sMsg);
                            }
                        }
                    }
                }

                // A final 100% message is always posted after the loop, since the last report
                // inside the loop can fall short of it.
                if (data.dlgImport != null && data.writeMessage != null)
                {
                    String sMsg;
                    sMsg = iLineNumber + " lines imported, " + 100 + "% completed.";
                    data.dlgImport.BeginInvoke(data.writeMessage, sMsg);
                }
            }
            return ht;
        }
    }
}
