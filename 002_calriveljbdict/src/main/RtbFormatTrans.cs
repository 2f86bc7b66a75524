/*
 * Builds the display text for a dictionary entry in one StringBuilder while recording, for each
 * piece, its start offset, length, font and color as RtbFormatData. Each translation block gets a
 * Roman numeral when there are several, then an optional phrase, the transcription, and the
 * numbered meanings with their phrase, abbreviation and text. The recorded offsets only match the
 * finished string, so styling is replayed as selections after the whole text is assigned to the
 * RichTextBox.
 */
using System;
using System.Text;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

using calrivel.jbdict.manager;
using calrivel.jbdict.settings;
using calrivel.jbdict.tools;

namespace calrivel.jbdict.main
{
    public class RtbFormatTrans
    {
        /// <summary>
        /// Returns nothing; the result is the text and styling left in rtbTemp, whose selection
        /// ends on the last styled range.
        /// </summary>
        public static void FormatTranslation(DictWordHolder data, RichTextBox rtbTemp)
        {
            StringBuilder sbText = new StringBuilder();
            RtbFormatData formatData = null;
            // These two are reused for every piece and are set just before each RtbFormatData is
            // created.
            int nTextStart = 0;
            int nTextLength = 0;
            ArrayList formats = new ArrayList();

            int nIdx = 0;
            foreach (WordTranslationData wrdTranc in data.Translations)
            {
                if (data.Translations.Count > 1)
                // if Translations.Count == 1, "I" must not be displayed
                {
                    nTextStart = sbText.Length;
                    sbText.Append(DictUtils.GetRomanNumber(nIdx));
                    // Length is taken from how far sbText grew, so it covers whatever string
                    // GetRomanNumber returns.
                    nTextLength = sbText.Length - nTextStart;
                    formatData = new RtbFormatData(nTextStart, nTextLength,
                        DictSettings.FontRomanNumber,
                        DictSettings.ColorRomanNumber);
                    formats.Add(formatData);
                }

                if (wrdTranc.PhraseToTranslate.Length > 0)
                {
                    nTextStart = sbText.Length;
                    sbText.Append(wrdTranc.PhraseToTranslate).Append('\n');
                    // Only the phrase is styled, not its newline: a phrase "to go" starting at 10
                    // styles offsets 10 to 14 and leaves the newline at 15 unstyled.
                    nTextLength = wrdTranc.PhraseToTranslate.Length;
                    formatData = new RtbFormatData(nTextStart, nTextLength,
                        DictSettings.FontPhrase,
                        DictSettings.ColorPhrase);
                    formats.Add(formatData);
                }

                string strTrans = wrdTranc.Transcription;
                // An empty or null transcription falls back to the headword, so a transcription
                // line is written for every translation block.
                if (strTrans == null || strTrans.Length == 0)
                    strTrans = data.DictWord;
                nTextStart = sbText.Length;
                sbText.Append(strTrans).Append('\n');
                nTextLength = strTrans.Length;
                formatData = new RtbFormatData(nTextStart, nTextLength,
                    DictSettings.FontTranscription,
                    DictSettings.ColorTranscription);
                formats.Add(formatData);

                // With a single meaning no Arabic number is shown; numArabic counts meanings in
                // list order.
                bool bShowArabic = wrdTranc.Translations.Count > 1;
                int numArabic = 0;
                foreach (TranslationDetailData trdDetails in wrdTranc.Translations)
                {
                    if (bShowArabic)
                    {
                        nTextStart = sbText.Length;
                        sbText.Append(DictUtils.GetArabicNumber(numArabic));
                        nTextLength = sbText.Length - nTextStart;
                        formatData = new RtbFormatData(nTextStart, nTextLength,
                            DictSettings.FontArabicNumber,
                            DictSettings.ColorArabicNumber);
                        formats.Add(formatData);
                    }
                    if (trdDetails.PhraseToTranslate.Length > 0)
                    {
                        nTextStart = sbText.Length;
                        sbText.Append(trdDetails.PhraseToTranslate).Append('\n');
                        nTextLength = trdDetails.PhraseToTranslate.Length;
                        formatData = new RtbFormatData(nTextStart, nTextLength,
                            DictSettings.FontPhrase,
                            DictSettings.ColorPhrase);
                        formats.Add(formatData);
                    }

                    // A '|' in the stored translation becomes a line break, and the first '\r'
                    // ends a leading phrase.
                    string strTrad = trdDetails.Translation.Replace("|", "\n");
                    int idx = strTrad.IndexOf('\r');
                // show phrase first
                    if (idx >= 0)
                    {
                        // For "run\rto move fast" the phrase "run" is styled as a phrase line and
                        // "to move fast" is kept as the remaining text.
                        string strPhrase = strTrad.Substring(0, idx);
                        strTrad = strTrad.Substring(idx + 1);
                        nTextStart = sbText.Length;
                        sbText.Append(strPhrase).Append('\n');
                        nTextLength = strPhrase.Length;
                        formatData = new RtbFormatData(nTextStart, nTextLength,
                            DictSettings.FontPhrase,
                            DictSettings.ColorPhrase);
                        formats.Add(formatData);
                    }
                    // show abbreviation
                    if (strTrad.Length > 0 && strTrad[0] == '(')
                    {
                        string strAbb = string.Empty;
                        // The abbreviation runs up to and including the first ')'; with no ')'
                        // nothing is split off and the whole text keeps the default style.
                        idx = strTrad.IndexOf(')');
                        if (idx >= 0)
                        {
                            strAbb = strTrad.Substring(0, idx + 1);
                            strTrad = strTrad.Substring(idx + 1);
                            nTextStart = sbText.Length;
                            // No newline is added, so "(v.) walk" shows "(v.)" and " walk" on one
                            // line in different styles.
                            sbText.Append(strAbb);
                            nTextLength = strAbb.Length;
                            formatData = new RtbFormatData(nTextStart, nTextLength,
                                DictSettings.FontAbbreviation,
                                DictSettings.ColorAbbreviation);
                            formats.Add(formatData);
                        }
                    }
                    // show the rest
                    nTextStart = sbText.Length;
                    // Two newlines leave a blank line between meanings.
                    sbText.Append(strTrad).Append("\n\n");
                    nTextLength = strTrad.Length;
                    formatData = new RtbFormatData(nTextStart, nTextLength,
                        DictSettings.Font,
                        DictSettings.Color);
                    formats.Add(formatData);
                    numArabic++;
                }// end translations
                // An extra newline separates one translation block from the next.
                sbText.Append('\n');
                nIdx++;
            }// end word

            // Assigning Text first is required because every recorded offset refers to this final
            // string.
            rtbTemp.Text = sbText.ToString();
            foreach (RtbFormatData item in formats)
            {
                // Each range is selected and styled in turn; the ranges are consecutive and do not
                // overlap, so the order of application does not change the result.
                rtbTemp.Select(item.TextStart, item.TextLength);
                rtbTemp.SelectionFont = item.Font;
                rtbTemp.SelectionColor = item.Color;
            }
            formats.Clear();
        }
    }
}
