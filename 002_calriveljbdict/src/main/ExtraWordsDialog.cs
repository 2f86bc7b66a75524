/*
 * Runs a dialog for editing the custom words of the current dictionary, which are kept in an XML
 * file named after the dictionary file with ".extra" added. On load it reads that file, places a
 * copy of the word handed to the constructor into the list and selects it, then shows three linked
 * levels: words, each word's translations (transcription and phrase), and each translation's
 * detail texts. The selection handlers cascade downward to fill the text boxes, and the LostFocus
 * handlers write edits back into the selected objects. The shared bOwnAction flag stops those
 * write-backs and the empty-word prompts while the boxes are being refilled. Closing flushes
 * pending edits, drops words with an empty base word, sorts the rest and saves them. Merge writes
 * every listed word into the open binary dictionary, can delete the extra file, restarts
 * BinarySearcher and closes the dialog with DictMerged set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using calrivel.jbdict.manager;
using calrivel.jbdict.tools;
using calrivel.jbdict.settings;

namespace calrivel.jbdict.main
{
    public class ExtraWordsDialog : Form
    {
        /// <summary>
        /// Private copy of the word passed to the constructor, or null when none was given; Load
        /// compares it with the loaded words and puts it in the list.
        /// </summary>
        private DictWordHolder wordHolder;
        /// <summary>
        /// Flag passed to the constructor; its value is also copied into ToDelete of the private
        /// copy.
        /// </summary>
        private bool bDelWord;
        private string sDictFileName;
        private string sDictName;
        /// <summary>
        /// Path of the XML file of custom words. It stays null if Load fails and is set back to
        /// null after a merge deletes the file, and in both cases closing saves nothing.
        /// </summary>
        private string sExtraFileName;
        /// <summary>
        /// True while a selection handler is clearing or refilling the text boxes. The LostFocus
        /// handlers and CheckIfWordExists return early while it is set, so text changed by code is
        /// neither written back into the data nor treated as user input.
        /// </summary>
        private bool bOwnAction = false;
        /// <summary>
        /// Set only at the end of a successful merge and read by callers through DictMerged.
        /// </summary>
        private bool bDictMerged = false;

        private IContainer components;
        private GroupBox gboxWords;
        private TextBox txtWord;
        private GroupBox gboxWord;
        private GroupBox gboxTrans;
        private ListBox lstWords;
        private Panel pnlButtons;
        private Button btnDeleteWord;
        private Button btnNewWord;
        private GroupBox gboxTranslation;
        private TextBox txtTranslation;
        private Panel pnlTransList;
        private ListBox lstTrans;
        private Panel pnlTransButtons;
        private GroupBox gboxDetails;
        private GroupBox gboxDetail;
        private TextBox txtDetail;
        private Panel pnlDetailsList;
        private ListBox lstDetails;
        private Panel pnlDetailsButtons;
        private GroupBox gboxTransPhrase;
        private TextBox txtPhrase;
        private Button btnDelTrans;
        private Button btnNewTrans;
        private Button btnDelDetail;
        private Button btnNewDetail;
        private Button btnMergeToDict;
        private Button btnDelWord;

        /// <summary>
        /// The translation and detail lists are rebuilt with new objects, so adding, removing or
        /// editing entries in this dialog never changes the lists of the caller's holder.
        /// </summary>
        public ExtraWordsDialog(DictWordHolder wordHolder, bool bDelWord)
        {
            // Did we get a word to add or delete?
            DictWordHolder newHolder = null;
            
            this.bDelWord = bDelWord;
            if (wordHolder != null)
            {
                // Create own active holder for the selected word.
                newHolder = new DictWordHolder();
                newHolder.DictWord = wordHolder.DictWord;
                newHolder.FilePointer = wordHolder.FilePointer;
                newHolder.ToDelete = bDelWord;

                // Clone the complex selected data for local processing.
                foreach (WordTranslationData transl in wordHolder.Translations)
                {
                    WordTranslationData transNew = new WordTranslationData();
                    transNew.Transcription = transl.Transcription;
                    transNew.PhraseToTranslate = transl.PhraseToTranslate;
                    newHolder.Translations.Add(transNew);

                    // Clone all translation details data. Change separator from "|" to CRLF
                    foreach (TranslationDetailData det in transl.Translations)
                    {
                        TranslationDetailData detNew = new TranslationDetailData();
                        detNew.PhraseToTranslate = det.PhraseToTranslate;
                        // For example, a stored detail "first|second" becomes "first", CRLF,
                        // "second", so each part appears on its own line in the multiline
                        // txtDetail box.
                        detNew.Translation = det.Translation.Replace("|", "\r\n");
                        transNew.Translations.Add(detNew);
                    }
                }
            }
            // Assigned before InitializeComponent, because the Load handler that runs later reads
            // this field.
            this.wordHolder = newHolder;

            // Standard Initialize Components Code
            InitializeComponent();

            // Set the form icon
            this.Icon = calrivel.jbdict.tools.ResUtils.GetApplicationIcon();
            // These lists and text boxes use the font from the settings instead of the Arial font
            // set by the designer on the form.
            this.lstWords.Font = DictSettings.Font;
            this.txtWord.Font = DictSettings.Font;
            this.lstTrans.Font = DictSettings.Font;
            this.txtTranslation.Font = DictSettings.Font;
            this.txtPhrase.Font = DictSettings.Font;
            this.lstDetails.Font = DictSettings.Font;
            this.txtDetail.Font = DictSettings.Font;

            // Add any event handlers
            this.Load += new EventHandler(EditWordsDialog_Load);
            this.FormClosing += new FormClosingEventHandler(EditWordsDialog_FormClosing);
            // These handlers are attached to LostFocus here, while the TextChanged handlers are
            // wired in InitializeComponent; FormClosing also calls the same four handlers
            // directly.
            txtWord.LostFocus += new EventHandler(txtWord_Leave);
            txtTranslation.LostFocus += new EventHandler(txtTranslation_Leave);
            txtPhrase.LostFocus += new EventHandler(txtPhrase_Leave);
            txtDetail.LostFocus += new EventHandler(txtDetail_Leave);
        }

        /// <summary>
        /// Fills the list with present words and selects one of them.
        /// </summary>
        private void EditWordsDialog_Load(object sender, EventArgs e)
        {
            try
            {
                // With no dictionary in use, the exception skips the rest of Load and is shown as
                // an error. The dialog then opens with an empty list, and because sExtraFileName
                // stays null, closing saves nothing.
                sDictFileName = BinarySearcher.DictionaryFileName;
                if (sDictFileName == null || sDictFileName.Length == 0)
                {
                    throw new Exception("Please start using a dictionary first!");
                }
                sDictName = BinarySearcher.DictionaryName;
                this.Text += " - " + sDictName;

                // For example, a dictionary file "en.dic" gets the custom word file
                // "en.dic.extra".
                sExtraFileName = sDictFileName + ".extra";

                List<DictWordHolder> preloadWords = ExtraWordsManager.LoadExtraWordsFromXml(sExtraFileName);
                int index = -1;    // Determines currently selected word.
                foreach (DictWordHolder holder in preloadWords)
                {
                    // If we are adding or deleting a word, there should be one that 
                    // matches our selected. Check it and pass it for processing.
                    if (wordHolder != null && holder.Equals(wordHolder))
                    {
                        index = lstWords.Items.Add(wordHolder);
                    }
                    else
                    {
                        // All other holders are simply added for reading.
                        lstWords.Items.Add(holder);
                    }
                }
                // When no loaded word matched, the copy is appended at the end of the list.
                if (wordHolder != null && index < 0)
                {
                    index = lstWords.Items.Add(wordHolder);
                }

                // Select the current holder or another word on empty or non-matching.
                if (index >= 0)
                {
                    // Setting SelectedIndex raises lstWords_SelectedIndexChanged, which fills the
                    // text boxes and the lower lists.
                    lstWords.SelectedIndex = index;
                }
                else if (lstWords.Items.Count > 0)
                {
                    lstWords.SelectedIndex = 0;
                }
                else    // Add new empty word to the custom dictionary.
                {
                    // With an empty file and no word passed in, a blank word is created and
                    // selected so the user can start typing at once.
                    btnNewWord_Click(sender, e);
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Validates the changed fields on window close and saves data.
        /// </summary>
        private void EditWordsDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any exception during the flush or the save is shown to the user, and closing is not
            // cancelled.
            try
            {
                // Validate any last changes in the updated word.
                txtWord_Leave(sender, e);
                // Each handler is called directly so that text still sitting in the boxes is
                // written into the selected objects before the list is saved; each one returns
                // early when its list has no selection.
                txtTranslation_Leave(sender, e);
                txtPhrase_Leave(sender, e);
                txtDetail_Leave(sender, e);

                // Save the custom dictionary.
                if (sExtraFileName != null && sExtraFileName.Length > 0)
                {
                    List<DictWordHolder> newWords = new List<DictWordHolder>();
                    // The list items are the holders themselves, so every edit written back by the
                    // LostFocus handlers is saved here.
                    foreach (DictWordHolder holder in lstWords.Items)
                    {
                        // Skip words without the base definition. Save one with subtypes.
                        if (holder.DictWord != null && holder.DictWord.Length > 0)
                        {
                            newWords.Add(holder);
                        }
                    }
                    // List.Sort uses the default comparison of DictWordHolder, so the file is
                    // written in that order rather than in list order.
                    newWords.Sort();
                    ExtraWordsManager.SaveExtraWordsToXml(newWords, sExtraFileName);
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Validates new word selection and updates all fields.
        /// </summary>
        private void lstWords_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any error while filling the fields is shown to the user, and the finally block still
            // clears bOwnAction.
            try
            {
                // The flag is set first because clearing and disabling the boxes can move focus
                // and fire TextChanged and LostFocus. Without it, the empty text could be written
                // into the previously selected objects or trigger the empty-word prompt.
                bOwnAction = true;
                this.txtWord.Text = string.Empty;
                this.txtTranslation.Text = string.Empty;
                this.txtPhrase.Text = string.Empty;
                this.txtDetail.Text = string.Empty;
                this.txtWord.Enabled = false;
                this.txtTranslation.Enabled = false;
                this.txtPhrase.Enabled = false;
                this.txtDetail.Enabled = false;
                // Returning inside the try still runs the finally block, so the flag is always
                // cleared again.
                if (lstWords.SelectedIndex < 0) return;

                DictWordHolder holder = (DictWordHolder)lstWords.SelectedItem;
                this.txtWord.Text = holder.DictWord;
                this.txtWord.Enabled = true;
                // The translation list is rebuilt from the holder in the same order as
                // holder.Translations; the delete handlers depend on the two sharing indices.
                this.lstTrans.Items.Clear();
                foreach (WordTranslationData data in holder.Translations)
                {
                    lstTrans.Items.Add(data);
                }
                if (lstTrans.Items.Count > 0)
                {
                    // Selecting the first translation cascades into lstTrans_SelectedIndexChanged
                    // while bOwnAction is still true.
                    lstTrans.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
            finally
            {
                bOwnAction = false;
            }
        }

        /// <summary>
        /// Validates new translation selection and updates all fields.
        /// </summary>
        private void lstTrans_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This handler also runs nested inside lstWords_SelectedIndexChanged. It saves and
            // restores the previous flag value instead of resetting it to false, which would end
            // the outer refill's protection too early.
            bool bOldOwnAction = bOwnAction;
            try
            {
                bOwnAction = true;
                txtTranslation.Text = string.Empty;
                txtPhrase.Text = string.Empty;
                txtDetail.Text = string.Empty;
                txtTranslation.Enabled = false;
                txtPhrase.Enabled = false;
                txtDetail.Enabled = false;
                if (lstTrans.SelectedIndex < 0) return;

                WordTranslationData data = (WordTranslationData)lstTrans.SelectedItem;
                txtTranslation.Text = data.Transcription;
                txtPhrase.Text = data.PhraseToTranslate;
                txtTranslation.Enabled = true;
                txtPhrase.Enabled = true;
                // The details list is refilled in the same order as data.Translations, so indices
                // in the two stay aligned for btnDelDetail_Click.
                lstDetails.Items.Clear();
                foreach (TranslationDetailData transl in data.Translations)
                {
                    lstDetails.Items.Add(transl);
                }
                if (lstDetails.Items.Count > 0)
                {
                    lstDetails.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
            finally
            {
                bOwnAction = bOldOwnAction;
            }
        }

        /// <summary>
        /// Validates new translation details selection and updates all fields.
        /// </summary>
        private void lstDetails_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The previous flag is saved and restored for the same reason as in
            // lstTrans_SelectedIndexChanged, since this handler runs nested when a translation is
            // selected.
            bool bOldOwnAction = bOwnAction;
            try
            {
                bOwnAction = true;
                txtDetail.Text = string.Empty;
                txtDetail.Enabled = false;
                if (lstDetails.SelectedIndex < 0) return;

                TranslationDetailData detail = (TranslationDetailData)lstDetails.SelectedItem;
                // For details copied in the constructor, this text already contains CRLF line
                // breaks instead of "|" separators.
                txtDetail.Text = detail.Translation;
                txtDetail.Enabled = true;
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
            finally
            {
                bOwnAction = bOldOwnAction;
            }
        }


        /// <summary>
        /// Adds a new word.
        /// </summary>
        private void btnNewWord_Click(object sender, EventArgs e)
        {
            // Any error is shown to the user, and no new word is selected in that case.
            try
            {
                // An existing word with an empty base word is reused, so clicking New twice
                // selects the same blank entry instead of adding a second one.
                int nIndex = -1;
                // First check if a new empty word already exists...
                for (int i = 0; i < lstWords.Items.Count; i++)
                {
                    DictWordHolder holder = (DictWordHolder)lstWords.Items[i];
                    if (holder.DictWord == null || holder.DictWord.Length == 0)
                    {
                        nIndex = i;
                        break;
                    }
                }
                // ...and create it only when not found.
                if (nIndex < 0)
                {
                    // A new word starts with one empty translation holding one empty detail, so
                    // all three levels can be edited at once.
                    DictWordHolder holder = new DictWordHolder();
                    holder.DictWord = string.Empty;

                    WordTranslationData transl = new WordTranslationData();
                    transl.Transcription = string.Empty;
                    holder.Translations.Add(transl);

                    TranslationDetailData detail = new TranslationDetailData();
                    detail.Translation = string.Empty;
                    transl.Translations.Add(detail);
                    nIndex = lstWords.Items.Add(holder);
                }
                if (nIndex >= 0)
                {
                    lstWords.SelectedIndex = nIndex;
                }
                // Focus goes to the word box, because CheckIfWordExists sends the user back there
                // anyway while the word is empty.
                txtWord.Focus();
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Removes selected word from the batch of custom ones.
        /// This is only a temporary list and the removal takes effect on save.
        /// </summary>
        private void btnRemoveWord_Click(object sender, EventArgs e)
        {
            // Wired to the btnDeleteWord button in InitializeComponent. It only removes the entry
            // from the list, and the file changes when closing saves the list.
            if (lstWords.SelectedIndex < 0) return;
            if (!Globals.AskAreYouSure()) return;

            try
            {
                int nIndex = lstWords.SelectedIndex;
                lstWords.Items.RemoveAt(nIndex);

                // Keeps a valid selection. For example, removing index 2 of 3 words leaves 2
                // items, so index 2 becomes 1; removing the only word gives -1 and the fields are
                // cleared by hand below.
                if (nIndex >= lstWords.Items.Count)
                {
                    nIndex--;
                }
                if (nIndex >= 0)
                {
                    lstWords.SelectedIndex = nIndex;
                }
                else
                {
                    lstTrans.Items.Clear();
                    lstDetails.Items.Clear();
                    this.txtWord.Text = string.Empty;
                    this.txtTranslation.Text = string.Empty;
                    this.txtPhrase.Text = string.Empty;
                    this.txtDetail.Text = string.Empty;
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Marks the selected word to be actually deleted from the dictionary.
        /// </summary>
        private void btnDeleteWord_Click(object sender, EventArgs e)
        {
            // Wired to the btnDelWord button. The word stays in the list and is only flagged
            // through ToDelete.
            if (lstWords.SelectedIndex < 0) return;
            if (!Globals.AskAreYouSure()) return;

            try
            {
                int nIndex = lstWords.SelectedIndex;
                DictWordHolder holder = (DictWordHolder)lstWords.Items[nIndex];
                holder.ToDelete = true;
                // Assigning the same object back to its slot makes the list box redraw the text of
                // that entry.
                lstWords.Items[nIndex] = holder;
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Adds a new transcription/translation to the selected word.
        /// </summary>
        private void btnNewTrans_Click(object sender, EventArgs e)
        {
            // Nothing happens without a selected word, because the new translation needs a holder
            // to belong to.
            if (lstWords.SelectedIndex < 0) return;

            try
            {
                // The selected holder is the same object whose Translations filled lstTrans, so
                // the new entry below is added to both and the indices stay aligned.
                DictWordHolder holder = (DictWordHolder)lstWords.SelectedItem;
                int nIndex = -1;
                // Check if a new empty transcription/translation already exists...
                for (int i = 0; i < lstTrans.Items.Count; i++)
                {
                    WordTranslationData data = (WordTranslationData)lstTrans.Items[i];
                    // A translation with an empty transcription is reused instead of adding
                    // another blank one.
                    if (data.Transcription == null || data.Transcription.Length == 0)
                    {
                        nIndex = i;
                        break;
                    }
                }
                // ...and create it only when not found.
                if (nIndex < 0)
                {
                    WordTranslationData data = new WordTranslationData();
                    data.Transcription = string.Empty;
                    holder.Translations.Add(data);

                    // Each new translation comes with one empty detail, so the details box has
                    // something to edit right away.
                    TranslationDetailData detail = new TranslationDetailData();
                    detail.Translation = string.Empty;
                    data.Translations.Add(detail);
                    nIndex = lstTrans.Items.Add(data);
                }
                if (nIndex >= 0)
                {
                    lstTrans.SelectedIndex = nIndex;
                }
                txtTranslation.Focus();
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Removes current transcription/translation from the selected word.
        /// </summary>
        private void btnDelTrans_Click(object sender, EventArgs e)
        {
            // Nothing happens without a selected translation, and the user must confirm before it
            // is removed.
            if (lstTrans.SelectedIndex < 0) return;
            if (!Globals.AskAreYouSure()) return;

            try
            {
                int nIndex = lstTrans.SelectedIndex;
                // The same index is removed from the list box and from holder.Translations, which
                // is correct only because both were filled and appended in the same order.
                lstTrans.Items.RemoveAt(nIndex);
                DictWordHolder holder = (DictWordHolder)lstWords.SelectedItem;
                holder.Translations.RemoveAt(nIndex);

                // Same selection fix-up as for words; when no translation is left, the details
                // list and the lower text boxes are cleared by hand.
                if (nIndex >= lstTrans.Items.Count)
                {
                    nIndex--;
                }
                if (nIndex >= 0)
                {
                    lstTrans.SelectedIndex = nIndex;
                }
                else
                {
                    lstDetails.Items.Clear();
                    this.txtTranslation.Text = string.Empty;
                    this.txtPhrase.Text = string.Empty;
                    this.txtDetail.Text = string.Empty;
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Adds a new translation's detail to the selected transcription.
        /// </summary>
        private void btnNewDetail_Click(object sender, EventArgs e)
        {
            // Nothing happens without a selected translation, because the new detail needs a
            // translation to belong to.
            if (lstTrans.SelectedIndex < 0) return;

            try
            {
                WordTranslationData data = (WordTranslationData)lstTrans.SelectedItem;
                int nIndex = -1;
                // First check if a new empty detail already exists...
                for (int i = 0; i < lstDetails.Items.Count; i++)
                {
                    // A detail with empty text is reused instead of adding another blank one.
                    TranslationDetailData detail = (TranslationDetailData)lstDetails.Items[i];
                    if (detail.Translation == null || detail.Translation.Length == 0)
                    {
                        nIndex = i;
                        break;
                    }
                }
                // ...and create it only when not found.
                if (nIndex < 0)
                {
                    TranslationDetailData detail = new TranslationDetailData();
                    detail.Translation = string.Empty;
                    // The detail is appended both to the translation's data and to the list box,
                    // keeping the indices aligned.
                    data.Translations.Add(detail);
                    nIndex = lstDetails.Items.Add(detail);
                }
                if (nIndex >= 0)
                {
                    lstDetails.SelectedIndex = nIndex;
                }
                txtDetail.Focus();
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Removes a translation detail from the selected transcription.
        /// </summary>
        private void btnDelDetail_Click(object sender, EventArgs e)
        {
            // Nothing happens without a selected detail, and the user must confirm before it is
            // removed.
            if (lstDetails.SelectedIndex < 0) return;
            if (!Globals.AskAreYouSure()) return;

            try
            {
                int nIndex = lstDetails.SelectedIndex;
                // Removes the same index from lstDetails and from the selected translation's
                // Translations list, which share the same order.
                lstDetails.Items.RemoveAt(nIndex);
                WordTranslationData data = (WordTranslationData)lstTrans.SelectedItem;
                data.Translations.RemoveAt(nIndex);

                // For example, removing the only detail leaves index -1, and the detail box is
                // then cleared by hand.
                if (nIndex >= lstDetails.Items.Count)
                {
                    nIndex--;
                }
                if (nIndex >= 0)
                {
                    lstDetails.SelectedIndex = nIndex;
                }
                else
                {
                    this.txtDetail.Text = string.Empty;
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }


        /// <summary>
        /// Validates the word on change.
        /// </summary>
        private void txtWord_Leave(object sender, EventArgs e)
        {
            // Skipped while a selection handler is refilling the boxes, or when no word is
            // selected.
            if (bOwnAction || lstWords.SelectedIndex < 0) return;

            try
            {
                DictWordHolder holder = (DictWordHolder)lstWords.SelectedItem;
                // A null DictWord counts as changed, so the box text is always stored in that
                // case.
                if (holder.DictWord == null || !holder.DictWord.Equals(this.txtWord.Text))
                {
                    holder.DictWord = this.txtWord.Text;
                    // Assigning the holder back to its slot makes the list show the edited word.
                    lstWords.Items[lstWords.SelectedIndex] = holder;
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Checks if a word is provided before leaving next editable field.
        /// </summary>
        private void CheckIfWordExists()
        {
            // Returns early during refills, when the TextChanged events come from code rather than
            // from typing.
            if (bOwnAction)
            {
                return;
            }
            try
            {
                // Whitespace-only input counts as empty. For example, "  " shows the message and
                // moves focus back to the word box.
                if (this.txtWord.Text.Trim().Length == 0)
                {
                    Globals.ShowMessage("Please first type in the word you translate!");
                    this.txtWord.Focus();
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }


        /// <summary>
        /// Checks for a word when the transcription changes.
        /// </summary>
        private void txtTranslation_TextChanged(object sender, EventArgs e)
        {
            // Typing a transcription before the word is entered triggers the prompt in
            // CheckIfWordExists.
            CheckIfWordExists();
        }

        /// <summary>
        /// Validates the transcription on change.
        /// </summary>
        private void txtTranslation_Leave(object sender, EventArgs e)
        {
            // Skipped during refills or when no translation is selected.
            if (bOwnAction || lstTrans.SelectedIndex < 0) return;

            try
            {
                WordTranslationData data = (WordTranslationData)lstTrans.SelectedItem;
                // A null transcription counts as changed, so the box text is always stored in that
                // case.
                if (data.Transcription == null || !data.Transcription.Equals(this.txtTranslation.Text))
                {
                    data.Transcription = this.txtTranslation.Text;
                    // Assigning the data back to its slot makes the list show the edited
                    // transcription.
                    lstTrans.Items[lstTrans.SelectedIndex] = data;
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }


        /// <summary>
        /// Validates the translation phrase on change.
        /// </summary>
        private void txtPhrase_TextChanged(object sender, EventArgs e)
        {
            // Typing a phrase before the word is entered triggers the same prompt.
            CheckIfWordExists();
        }

        /// <summary>
        /// Validates the exact phrase on change.
        /// </summary>
        private void txtPhrase_Leave(object sender, EventArgs e)
        {
            // Skipped during refills or when no translation is selected.
            if (bOwnAction || lstTrans.SelectedIndex < 0) return;

            try
            {
                WordTranslationData data = (WordTranslationData)lstTrans.SelectedItem;
                if (data.PhraseToTranslate == null || !data.PhraseToTranslate.Equals(this.txtPhrase.Text))
                {
                    // No need of refresh because it does not show up in the list.
                    data.PhraseToTranslate = this.txtPhrase.Text;
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }


        /// <summary>
        /// Validates the detail text on change.
        /// </summary>
        private void txtDetail_TextChanged(object sender, EventArgs e)
        {
            // Typing detail text before the word is entered triggers the same prompt.
            CheckIfWordExists();
        }

        /// <summary>
        /// Validates the detail on change.
        /// </summary>
        private void txtDetail_Leave(object sender, EventArgs e)
        {
            // Skipped during refills or when no detail is selected.
            if (bOwnAction || lstDetails.SelectedIndex < 0) return;

            try
            {
                TranslationDetailData detail = (TranslationDetailData)lstDetails.SelectedItem;
                // A null Translation counts as changed, so the box text is always stored in that
                // case.
                if (detail.Translation == null || !detail.Translation.Equals(this.txtDetail.Text))
                {
                    detail.Translation = this.txtDetail.Text;
                    // Assigning the detail back to its slot makes the list show the edited text.
                    lstDetails.Items[lstDetails.SelectedIndex] = detail;
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Lets the caller find out, after the dialog closes, whether the dictionary was changed
        /// and reloaded.
        /// </summary>
        public bool DictMerged
        {
            get { return bDictMerged; }
        }

        /// <summary>
        /// Directly merges the custom words into the dictionary.
        /// </summary>
        private void btnMergeToDict_Click(object sender, EventArgs e)
        {
            // Nothing happens on an empty list, and the user must confirm before anything is
            // written.
            if (lstWords.Items.Count == 0) return;
            String sConfirm = "Are you sure you want to merge listed custom words with dictionary: "
                + BinarySearcher.DictionaryName + "?";
            if (!Globals.ShowQuestion(sConfirm)) return;

            FileStream fs = null;
            BinaryReader reader = null;
            BinaryWriter writer = null;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // The stream and reader come from the open BinarySearcher, and the writer is
                // created over that same stream, so every word is written into the dictionary file
                // that is currently open.
                fs = BinarySearcher.DictFile;
                reader = BinarySearcher.DictReader;
                writer = new BinaryWriter(fs);

                // Every listed holder is handed to DictUtils.AddWordToDictionary in list order,
                // including words flagged with ToDelete.
                foreach (DictWordHolder holder in lstWords.Items)
                {
                    DictUtils.AddWordToDictionary(fs, reader, writer, holder);
                }

                Cursor.Current = Cursors.Default;
                sConfirm = lstWords.Items.Count.ToString() + " words have been merged into dictionary: "
                    + sDictName + ".";
                Globals.ShowMessage(sConfirm);

                // Optionally remove the extra words as they are now in the main dictionary.
                sConfirm = "Do you want to clear current list of custom words for dictionary: "
                    + sDictName + "?";
                // If the user agrees, the extra file is deleted; otherwise the list is kept and
                // saved again on closing.
                if (lstWords.Items.Count > 0 && Globals.ShowQuestion(sConfirm))
                {
                    File.Delete(sExtraFileName);
                    // Closing must not save the cleared words again.
                    sExtraFileName = null;
                }
                // Reload the binary search engine with the new data.
                BinarySearcher.TermBinarySearcher();
                BinarySearcher.InitBinarySearcher(sDictName, sDictFileName, null);
                bDictMerged = true;
                // Close raises FormClosing, which saves the list again unless sExtraFileName was
                // cleared above.
                Close();
            }
            catch (Exception ex)
            {
                // On failure the cursor is reset and the dialog stays open, with bDictMerged left
                // false.
                Cursor.Current = Cursors.Default;
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Disposes the designer's component container, if there is one, and then the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout: the word list docks left, the word box docks top, and the translation
        /// and detail areas fill the rest. Here the TextChanged handlers and button clicks are
        /// wired, with btnDelWord calling btnDeleteWord_Click and btnDeleteWord calling
        /// btnRemoveWord_Click.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtraWordsDialog));
            this.gboxWords = new System.Windows.Forms.GroupBox();
            this.btnDelWord = new System.Windows.Forms.Button();
            this.lstWords = new System.Windows.Forms.ListBox();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnMergeToDict = new System.Windows.Forms.Button();
            this.btnDeleteWord = new System.Windows.Forms.Button();
            this.btnNewWord = new System.Windows.Forms.Button();
            this.txtWord = new System.Windows.Forms.TextBox();
            this.gboxWord = new System.Windows.Forms.GroupBox();
            this.gboxTrans = new System.Windows.Forms.GroupBox();
            this.gboxDetails = new System.Windows.Forms.GroupBox();
            this.gboxDetail = new System.Windows.Forms.GroupBox();
            this.txtDetail = new System.Windows.Forms.TextBox();
            this.pnlDetailsList = new System.Windows.Forms.Panel();
            this.lstDetails = new System.Windows.Forms.ListBox();
            this.pnlDetailsButtons = new System.Windows.Forms.Panel();
            this.btnDelDetail = new System.Windows.Forms.Button();
            this.btnNewDetail = new System.Windows.Forms.Button();
            this.gboxTransPhrase = new System.Windows.Forms.GroupBox();
            this.txtPhrase = new System.Windows.Forms.TextBox();
            this.gboxTranslation = new System.Windows.Forms.GroupBox();
            this.txtTranslation = new System.Windows.Forms.TextBox();
            this.pnlTransList = new System.Windows.Forms.Panel();
            this.lstTrans = new System.Windows.Forms.ListBox();
            this.pnlTransButtons = new System.Windows.Forms.Panel();
            this.btnDelTrans = new System.Windows.Forms.Button();
            this.btnNewTrans = new System.Windows.Forms.Button();
            this.gboxWords.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.gboxWord.SuspendLayout();
            this.gboxTrans.SuspendLayout();
            this.gboxDetails.SuspendLayout();
            this.gboxDetail.SuspendLayout();
            this.pnlDetailsList.SuspendLayout();
            this.pnlDetailsButtons.SuspendLayout();
            this.gboxTransPhrase.SuspendLayout();
            this.gboxTranslation.SuspendLayout();
            this.pnlTransList.SuspendLayout();
            this.pnlTransButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // gboxWords
            // 
            this.gboxWords.Controls.Add(this.btnDelWord);
            this.gboxWords.Controls.Add(this.lstWords);
            this.gboxWords.Controls.Add(this.pnlButtons);
            this.gboxWords.Dock = System.Windows.Forms.DockStyle.Left;
            this.gboxWords.Location = new System.Drawing.Point(0, 0);
            this.gboxWords.Name = "gboxWords";
            this.gboxWords.Size = new System.Drawing.Size(151, 421);
            this.gboxWords.TabIndex = 0;
            this.gboxWords.TabStop = false;
            this.gboxWords.Text = "Words:";
            // 
            // btnDelWord
            // 
            this.btnDelWord.Image = ((System.Drawing.Image)(resources.GetObject("btnDelWord.Image")));
            this.btnDelWord.Location = new System.Drawing.Point(85, 0);
            this.btnDelWord.Name = "btnDelWord";
            this.btnDelWord.Size = new System.Drawing.Size(63, 22);
            this.btnDelWord.TabIndex = 4;
            this.btnDelWord.Text = "word";
            this.btnDelWord.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnDelWord.UseVisualStyleBackColor = true;
            this.btnDelWord.Click += new System.EventHandler(this.btnDeleteWord_Click);
            // 
            // lstWords
            // 
            this.lstWords.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstWords.FormattingEnabled = true;
            this.lstWords.ItemHeight = 16;
            this.lstWords.Location = new System.Drawing.Point(3, 18);
            this.lstWords.Name = "lstWords";
            this.lstWords.Size = new System.Drawing.Size(145, 340);
            this.lstWords.TabIndex = 1;
            this.lstWords.SelectedIndexChanged += new System.EventHandler(this.lstWords_SelectedIndexChanged);
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnMergeToDict);
            this.pnlButtons.Controls.Add(this.btnDeleteWord);
            this.pnlButtons.Controls.Add(this.btnNewWord);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(3, 364);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(145, 54);
            this.pnlButtons.TabIndex = 0;
            // 
            // btnMergeToDict
            // 
            this.btnMergeToDict.Location = new System.Drawing.Point(82, 0);
            this.btnMergeToDict.Name = "btnMergeToDict";
            this.btnMergeToDict.Size = new System.Drawing.Size(63, 51);
            this.btnMergeToDict.TabIndex = 7;
            this.btnMergeToDict.Text = "Merge Words";
            this.btnMergeToDict.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnMergeToDict.UseVisualStyleBackColor = true;
            this.btnMergeToDict.Click += new System.EventHandler(this.btnMergeToDict_Click);
            // 
            // btnDeleteWord
            // 
            this.btnDeleteWord.Image = ((System.Drawing.Image)(resources.GetObject("btnDeleteWord.Image")));
            this.btnDeleteWord.Location = new System.Drawing.Point(0, 28);
            this.btnDeleteWord.Name = "btnDeleteWord";
            this.btnDeleteWord.Size = new System.Drawing.Size(66, 23);
            this.btnDeleteWord.TabIndex = 5;
            this.btnDeleteWord.Text = "word";
            this.btnDeleteWord.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnDeleteWord.UseVisualStyleBackColor = true;
            this.btnDeleteWord.Click += new System.EventHandler(this.btnRemoveWord_Click);
            // 
            // btnNewWord
            // 
            this.btnNewWord.Image = ((System.Drawing.Image)(resources.GetObject("btnNewWord.Image")));
            this.btnNewWord.Location = new System.Drawing.Point(0, 0);
            this.btnNewWord.Name = "btnNewWord";
            this.btnNewWord.Size = new System.Drawing.Size(66, 23);
            this.btnNewWord.TabIndex = 3;
            this.btnNewWord.Text = "word";
            this.btnNewWord.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnNewWord.UseVisualStyleBackColor = true;
            this.btnNewWord.Click += new System.EventHandler(this.btnNewWord_Click);
            // 
            // txtWord
            // 
            this.txtWord.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtWord.Location = new System.Drawing.Point(3, 18);
            this.txtWord.Name = "txtWord";
            this.txtWord.Size = new System.Drawing.Size(313, 22);
            this.txtWord.TabIndex = 9;
            // 
            // gboxWord
            // 
            this.gboxWord.Controls.Add(this.txtWord);
            this.gboxWord.Dock = System.Windows.Forms.DockStyle.Top;
            this.gboxWord.Location = new System.Drawing.Point(151, 0);
            this.gboxWord.Name = "gboxWord";
            this.gboxWord.Size = new System.Drawing.Size(319, 43);
            this.gboxWord.TabIndex = 3;
            this.gboxWord.TabStop = false;
            this.gboxWord.Text = "Word to Translate:";
            // 
            // gboxTrans
            // 
            this.gboxTrans.Controls.Add(this.gboxDetails);
            this.gboxTrans.Controls.Add(this.gboxTransPhrase);
            this.gboxTrans.Controls.Add(this.gboxTranslation);
            this.gboxTrans.Controls.Add(this.pnlTransList);
            this.gboxTrans.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gboxTrans.Location = new System.Drawing.Point(151, 43);
            this.gboxTrans.Name = "gboxTrans";
            this.gboxTrans.Size = new System.Drawing.Size(319, 378);
            this.gboxTrans.TabIndex = 4;
            this.gboxTrans.TabStop = false;
            this.gboxTrans.Text = "Translations:";
            // 
            // gboxDetails
            // 
            this.gboxDetails.Controls.Add(this.gboxDetail);
            this.gboxDetails.Controls.Add(this.pnlDetailsList);
            this.gboxDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gboxDetails.Location = new System.Drawing.Point(3, 170);
            this.gboxDetails.Name = "gboxDetails";
            this.gboxDetails.Size = new System.Drawing.Size(313, 205);
            this.gboxDetails.TabIndex = 11;
            this.gboxDetails.TabStop = false;
            this.gboxDetails.Text = "Translation Details:";
            // 
            // gboxDetail
            // 
            this.gboxDetail.Controls.Add(this.txtDetail);
            this.gboxDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gboxDetail.Location = new System.Drawing.Point(3, 70);
            this.gboxDetail.Name = "gboxDetail";
            this.gboxDetail.Size = new System.Drawing.Size(307, 132);
            this.gboxDetail.TabIndex = 8;
            this.gboxDetail.TabStop = false;
            this.gboxDetail.Text = "Translation Detail Text:";
            // 
            // txtDetail
            // 
            this.txtDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtDetail.Location = new System.Drawing.Point(3, 18);
            this.txtDetail.Multiline = true;
            this.txtDetail.Name = "txtDetail";
            this.txtDetail.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtDetail.Size = new System.Drawing.Size(301, 111);
            this.txtDetail.TabIndex = 27;
            this.txtDetail.TextChanged += new System.EventHandler(this.txtDetail_TextChanged);
            // 
            // pnlDetailsList
            // 
            this.pnlDetailsList.Controls.Add(this.lstDetails);
            this.pnlDetailsList.Controls.Add(this.pnlDetailsButtons);
            this.pnlDetailsList.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDetailsList.Location = new System.Drawing.Point(3, 18);
            this.pnlDetailsList.Name = "pnlDetailsList";
            this.pnlDetailsList.Size = new System.Drawing.Size(307, 52);
            this.pnlDetailsList.TabIndex = 7;
            // 
            // lstDetails
            // 
            this.lstDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstDetails.FormattingEnabled = true;
            this.lstDetails.ItemHeight = 16;
            this.lstDetails.Location = new System.Drawing.Point(0, 0);
            this.lstDetails.Name = "lstDetails";
            this.lstDetails.Size = new System.Drawing.Size(276, 52);
            this.lstDetails.TabIndex = 21;
            this.lstDetails.SelectedIndexChanged += new System.EventHandler(this.lstDetails_SelectedIndexChanged);
            // 
            // pnlDetailsButtons
            // 
            this.pnlDetailsButtons.Controls.Add(this.btnDelDetail);
            this.pnlDetailsButtons.Controls.Add(this.btnNewDetail);
            this.pnlDetailsButtons.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlDetailsButtons.Location = new System.Drawing.Point(276, 0);
            this.pnlDetailsButtons.Name = "pnlDetailsButtons";
            this.pnlDetailsButtons.Size = new System.Drawing.Size(31, 52);
            this.pnlDetailsButtons.TabIndex = 0;
            // 
            // btnDelDetail
            // 
            this.btnDelDetail.Image = ((System.Drawing.Image)(resources.GetObject("btnDelDetail.Image")));
            this.btnDelDetail.Location = new System.Drawing.Point(3, 28);
            this.btnDelDetail.Name = "btnDelDetail";
            this.btnDelDetail.Size = new System.Drawing.Size(25, 23);
            this.btnDelDetail.TabIndex = 25;
            this.btnDelDetail.UseVisualStyleBackColor = true;
            this.btnDelDetail.Click += new System.EventHandler(this.btnDelDetail_Click);
            // 
            // btnNewDetail
            // 
            this.btnNewDetail.Image = ((System.Drawing.Image)(resources.GetObject("btnNewDetail.Image")));
            this.btnNewDetail.Location = new System.Drawing.Point(3, 2);
            this.btnNewDetail.Name = "btnNewDetail";
            this.btnNewDetail.Size = new System.Drawing.Size(25, 23);
            this.btnNewDetail.TabIndex = 23;
            this.btnNewDetail.UseVisualStyleBackColor = true;
            this.btnNewDetail.Click += new System.EventHandler(this.btnNewDetail_Click);
            // 
            // gboxTransPhrase
            // 
            this.gboxTransPhrase.Controls.Add(this.txtPhrase);
            this.gboxTransPhrase.Dock = System.Windows.Forms.DockStyle.Top;
            this.gboxTransPhrase.Location = new System.Drawing.Point(3, 123);
            this.gboxTransPhrase.Name = "gboxTransPhrase";
            this.gboxTransPhrase.Size = new System.Drawing.Size(313, 47);
            this.gboxTransPhrase.TabIndex = 10;
            this.gboxTransPhrase.TabStop = false;
            this.gboxTransPhrase.Text = "Exact Phrase Translated (optional):";
            // 
            // txtPhrase
            // 
            this.txtPhrase.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtPhrase.Location = new System.Drawing.Point(3, 18);
            this.txtPhrase.Name = "txtPhrase";
            this.txtPhrase.Size = new System.Drawing.Size(307, 22);
            this.txtPhrase.TabIndex = 19;
            this.txtPhrase.TextChanged += new System.EventHandler(this.txtPhrase_TextChanged);
            // 
            // gboxTranslation
            // 
            this.gboxTranslation.Controls.Add(this.txtTranslation);
            this.gboxTranslation.Dock = System.Windows.Forms.DockStyle.Top;
            this.gboxTranslation.Location = new System.Drawing.Point(3, 73);
            this.gboxTranslation.Name = "gboxTranslation";
            this.gboxTranslation.Size = new System.Drawing.Size(313, 50);
            this.gboxTranslation.TabIndex = 9;
            this.gboxTranslation.TabStop = false;
            this.gboxTranslation.Text = "Transcription of Word (optional):";
            // 
            // txtTranslation
            // 
            this.txtTranslation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtTranslation.Location = new System.Drawing.Point(3, 18);
            this.txtTranslation.Name = "txtTranslation";
            this.txtTranslation.Size = new System.Drawing.Size(307, 22);
            this.txtTranslation.TabIndex = 17;
            this.txtTranslation.TextChanged += new System.EventHandler(this.txtTranslation_TextChanged);
            // 
            // pnlTransList
            // 
            this.pnlTransList.Controls.Add(this.lstTrans);
            this.pnlTransList.Controls.Add(this.pnlTransButtons);
            this.pnlTransList.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTransList.Location = new System.Drawing.Point(3, 18);
            this.pnlTransList.Name = "pnlTransList";
            this.pnlTransList.Size = new System.Drawing.Size(313, 55);
            this.pnlTransList.TabIndex = 8;
            // 
            // lstTrans
            // 
            this.lstTrans.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstTrans.FormattingEnabled = true;
            this.lstTrans.ItemHeight = 16;
            this.lstTrans.Location = new System.Drawing.Point(0, 0);
            this.lstTrans.Name = "lstTrans";
            this.lstTrans.Size = new System.Drawing.Size(279, 52);
            this.lstTrans.TabIndex = 11;
            this.lstTrans.SelectedIndexChanged += new System.EventHandler(this.lstTrans_SelectedIndexChanged);
            // 
            // pnlTransButtons
            // 
            this.pnlTransButtons.Controls.Add(this.btnDelTrans);
            this.pnlTransButtons.Controls.Add(this.btnNewTrans);
            this.pnlTransButtons.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlTransButtons.Location = new System.Drawing.Point(279, 0);
            this.pnlTransButtons.Name = "pnlTransButtons";
            this.pnlTransButtons.Size = new System.Drawing.Size(34, 55);
            this.pnlTransButtons.TabIndex = 0;
            // 
            // btnDelTrans
            // 
            this.btnDelTrans.Image = ((System.Drawing.Image)(resources.GetObject("btnDelTrans.Image")));
            this.btnDelTrans.Location = new System.Drawing.Point(3, 29);
            this.btnDelTrans.Name = "btnDelTrans";
            this.btnDelTrans.Size = new System.Drawing.Size(25, 23);
            this.btnDelTrans.TabIndex = 15;
            this.btnDelTrans.UseVisualStyleBackColor = true;
            this.btnDelTrans.Click += new System.EventHandler(this.btnDelTrans_Click);
            // 
            // btnNewTrans
            // 
            this.btnNewTrans.Image = ((System.Drawing.Image)(resources.GetObject("btnNewTrans.Image")));
            this.btnNewTrans.Location = new System.Drawing.Point(3, 3);
            this.btnNewTrans.Name = "btnNewTrans";
            this.btnNewTrans.Size = new System.Drawing.Size(25, 23);
            this.btnNewTrans.TabIndex = 13;
            this.btnNewTrans.UseVisualStyleBackColor = true;
            this.btnNewTrans.Click += new System.EventHandler(this.btnNewTrans_Click);
            // 
            // ExtraWordsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(470, 421);
            this.Controls.Add(this.gboxTrans);
            this.Controls.Add(this.gboxWord);
            this.Controls.Add(this.gboxWords);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.Name = "ExtraWordsDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Custom Words";
            this.gboxWords.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.gboxWord.ResumeLayout(false);
            this.gboxWord.PerformLayout();
            this.gboxTrans.ResumeLayout(false);
            this.gboxDetails.ResumeLayout(false);
            this.gboxDetail.ResumeLayout(false);
            this.gboxDetail.PerformLayout();
            this.pnlDetailsList.ResumeLayout(false);
            this.pnlDetailsButtons.ResumeLayout(false);
            this.gboxTransPhrase.ResumeLayout(false);
            this.gboxTransPhrase.PerformLayout();
            this.gboxTranslation.ResumeLayout(false);
            this.gboxTranslation.PerformLayout();
            this.pnlTransList.ResumeLayout(false);
            this.pnlTransButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
