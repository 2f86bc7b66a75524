/*
 * Shows the translations that have at least one dictionary and, on Upload, collects the full paths
 * of their dictionary files followed by their translation files, checks that all exist, then
 * starts the background worker. On its own thread the worker builds a settings XML with each
 * file's name and size, opens a session with it, uploads the files one by one and closes the
 * session in every case. Progress from the uploader goes through the worker's ReportProgress to
 * the UI thread, which updates the label and progress bar. bProgress is set before the worker
 * starts and cleared when it completes, and closing the form is refused while it is set.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Schema;

using calrivel.jbdict.factory;
using calrivel.jbdict.tools;
using calrivel.jbdict.settings;

namespace calrivel.jbdict.uploader
{
    public partial class UploadDictsDialog : Form
    {
#region Constructor, event handlers

        /// <summary>
        /// Copied from the text box on the UI thread before the worker starts, so DoWork reads this
        /// field and not the control.
        /// </summary>
        private string sDescription = string.Empty;
        /// <summary>
        /// Written by the worker thread as each upload begins and read on the UI thread by
        /// worker_ProgressChanged.
        /// </summary>
        private string sCurrentFile = string.Empty;
        /// <summary>
        /// True from the start of an upload until RunWorkerCompleted; FormClosing refuses to close
        /// while it is true.
        /// </summary>
        private bool bProgress = false;
        /// <summary>
        /// Created inside DoWork, so it stays null until the first upload starts; btnCancel_Click
        /// checks for this.
        /// </summary>
        private FileUploader fileUploader=null;

        /// <summary>
        /// Dictionary files take indexes 0 to n-1 and translation files follow them; null or empty
        /// entries are skipped by every loop that reads the array.
        /// </summary>
        private string[] filesToUpload;

		public UploadDictsDialog()
        {
            InitializeComponent();

			// Takes the window icon from ResUtils.GetApplicationIcon.
			Icon = ResUtils.GetApplicationIcon();

            this.Load += UploadDictsDialog_Load;
            FormClosing += new FormClosingEventHandler(UploadDictsDialog_FormClosing);
            this.worker.DoWork += worker_DoWork;
            this.worker.ProgressChanged += worker_ProgressChanged;
            this.worker.RunWorkerCompleted += worker_RunWorkerCompleted;
        }

        private void UploadDictsDialog_Load(object sender, EventArgs e)
        {
			try
			{
                lstDictManagers.Items.Clear();

                // The list items are the DictTranslationData objects themselves, so
                // btnUpload_Click can cast SelectedItem back to read the provider and translation
                // name.
                List<DictTranslationData> alTranslations = DictionaryProviderFactory.GetAllowedProviderTranslations();

                foreach (DictTranslationData translationData in alTranslations)
                {
                    int iDictsCount = DictionaryProviderFactory.GetNumberOfProviderDicts(
                        translationData.DictProvider, translationData.TranslationName);

                    // Translations with no dictionaries are left out, so every entry offered has
                    // something to send.
                    if (iDictsCount == 0)
                        continue;

                    lstDictManagers.Items.Add(translationData);
                

                }                         
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
        }

        void UploadDictsDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (bProgress)
                {
                    e.Cancel = true;
                    return;
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
                          
        }
        private void btnUpload_Click(object sender, EventArgs e)
        {
            try
            {
                // Validation works by throwing; the catch below shows the message and nothing else
                // changes.
                if (lstDictManagers.SelectedIndex < 0)
                {
                    throw new Exception("Please select a translation!"); 
                }
                if (txtDescr.Text.Trim().Length == 0)
                {
                    throw new Exception("Please enter short description of dictionary files you're sending to ExampleSoft!"); 
                }

                lblFileToUpload.Visible = true;
                lblFileToUpload.Text = string.Empty;

                sDescription = txtDescr.Text.Trim();

                DictTranslationData currentData = (DictTranslationData)lstDictManagers.SelectedItem;

                IDictionaryProvider provider = currentData.DictProvider;
                String sProviderName = provider.GetProviderShortName();
                System.Collections.IList asDictionaries =
                    provider.GetDictionariesList(currentData.TranslationName);

                // An empty dictionary list stops the upload even if the translation has other
                // files.
                if (asDictionaries == null || asDictionaries.Count == 0)
                {
                    throw new Exception("No dictionaries for translation: " + currentData.TranslationName);
                }

                // Always equals the dictionary count here, since the check above already threw on
                // null. Example: 3 dictionaries and 2 translation files give 5 entries in total.
                int iCountDicts = asDictionaries != null ? asDictionaries.Count : 0; 

                bool bAddedMedia = false;
                IList asTranslationFiles = provider.GetTranslationFiles(currentData.TranslationName);
                if (asTranslationFiles != null && asTranslationFiles.Count > 0)
                {
                    bAddedMedia = true; 

                    // append audio files
                    iCountDicts += asTranslationFiles.Count;
                }
                
                filesToUpload = new string[iCountDicts];

                for (int iDict = 0; iDict < asDictionaries.Count; iDict++)
                {
                    string sDictionary = (string)asDictionaries[iDict];

                    String sDictFile = provider.GetDictionaryFile(currentData.TranslationName, 
                        sDictionary);

                    // Every path is DictionaryDirectory, then the provider short name, then the
                    // file name.
                    string sFileToUpload = DictSettings.DictionaryDirectory + Path.DirectorySeparatorChar +
                        sProviderName + Path.DirectorySeparatorChar + sDictFile; 

                    filesToUpload[iDict] = sFileToUpload;

                }

                if (bAddedMedia)
                {
                    // Translation files start right after the dictionaries; with 3 dictionaries
                    // they fill indexes 3 and 4.
                    int iListIndex = asDictionaries.Count;
                    foreach (string audioFile in asTranslationFiles)
                    {
                        string sFileToUpload = DictSettings.DictionaryDirectory + Path.DirectorySeparatorChar +
                            sProviderName + Path.DirectorySeparatorChar + audioFile;
                        filesToUpload[iListIndex] = sFileToUpload;
                        iListIndex++;
                    }
                }

                sCurrentFile = iCountDicts.ToString() + " file(s) to send";
                lblFileToUpload.Text = sCurrentFile;

                // check all are existing
                for (int iFile = 0; iFile < filesToUpload.Length; iFile++)
                {
                    string sFileToUpload = filesToUpload[iFile];
                    if (sFileToUpload == null || sFileToUpload.Length == 0)
                        continue;

                    // One missing file stops everything before a session is opened or any byte is
                    // sent.
                    if (!File.Exists(sFileToUpload))
                    {
                        throw new Exception("Cannot find file: " + sFileToUpload);
                    }
                }

                // Re-enabled in worker_RunWorkerCompleted, so a second upload cannot start while
                // one is running.
                this.btnUpload.Enabled = false;
                // Set before the worker runs, so a close right after Upload is refused too.
                bProgress = true;
                worker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }            
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // While the worker runs, Cancel only sets the flag that DoWork reads after each
                // UploadFile call. If the uploader does not exist yet, control falls through to
                // Close, which FormClosing refuses while bProgress is true.
                if (worker.IsBusy && this.fileUploader != null)
                {
                    fileUploader.UploadCanceled = true;
                    return;
                }

                Close();
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
          
        }

#endregion Constructor, event handlers

        #region BackGroundWorker event handles

        /// <summary>
        /// Runs on a worker thread, so it uses only fields prepared by the UI thread and never
        /// touches controls.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            string sSessionID = string.Empty;

            try
            {
                String sUploadWebService = Properties.Settings.Default.JBDictionaryDesktop_uploader_UploadFile;
                this.fileUploader = new FileUploader(sUploadWebService);

                fileUploader.UploadProgressChanged +=
                    new _UploadProgressChangedDelegate(fileUploader_UploadProgressChanged);

                string sProxyUrl = DictSettings.HttpProxyUri;
                // A proxy is set only when the setting is non-empty.
                if (sProxyUrl != null && sProxyUrl.Length > 0)
                {
                    this.fileUploader.ProxyUri = sProxyUrl;  
                }

                // The first pass only gathers each file's name and size for the settings XML that
                // opens the session.
                List<UploadFileData> fileToUploadList = new List<UploadFileData>();
                for (int iIndex = 0; iIndex < filesToUpload.Length; iIndex++)
                {
                    string sUploadFile = filesToUpload[iIndex];

                    // skip empty files
                    if (sUploadFile == null || sUploadFile.Length == 0)
                        continue;

                    // Existence is checked again here because the worker starts after the click
                    // handler's check.
                    if (!File.Exists(sUploadFile))
                        throw new Exception("File not found: " + sUploadFile);

                    FileInfo fileInfo = new FileInfo(sUploadFile);

                    UploadFileData fileData = new UploadFileData();
                    fileData.FileName = fileInfo.Name;
                    fileData.FileSize = fileInfo.Length;
                    fileData.FileSaved = false;

                    fileToUploadList.Add(fileData);
                }

                string sUploadSettings = UploadXmlWriter.GetSettingsXml(fileToUploadList);
                sSessionID = UploadUtils.NewSessionID(sDescription, sUploadSettings);
                // An empty session ID ends the work as cancelled, so the completion handler
                // returns without showing a message.
                if (sSessionID == string.Empty)
                {
                    e.Cancel = true;
                    return;
                }

                for (int iIndex = 0; iIndex < filesToUpload.Length; iIndex++)
                {
                    string sUploadFile = filesToUpload[iIndex];

                    // skip empty files
                    if (sUploadFile == null || sUploadFile.Length == 0)
                        continue;

                    // The session and host parameters are set again before every file.
                    fileUploader.SetParameter("session", sSessionID);
                    fileUploader.SetParameter("host", NetUtils.GetLocalHostName());

                    // Only the file name is shown in the label, not the full path.
                    this.sCurrentFile = FileUtils.GetFileName(sUploadFile);

                    fileUploader.UploadFile(sUploadFile);

                    // The flag is read only after UploadFile returns, so the loop stops between
                    // files.
                    if (fileUploader.UploadCanceled)
                    {
                        break;
                    }
                }

                // Passes cancellation to RunWorkerCompleted as e.Cancelled.
                e.Cancel = fileUploader.UploadCanceled;                
            }
            catch (Exception)
            {
                // Rethrown so that the exception reaches RunWorkerCompleted as e.Error.
                throw;
            }
            finally
            {
                // Runs on success, cancel and error alike, including when no session was opened
                // and sSessionID is still empty.
                UploadUtils.CloseSessionID(sSessionID);
            }
        }

        void fileUploader_UploadProgressChanged(Object sender,
            int percent, long bytesUpload, long fileSize)
        {
            // Progress is reported only while the worker is busy.
            if (!this.worker.IsBusy)
                return;

            // ReportProgress raises worker_ProgressChanged on the UI thread, where controls may be
            // updated.
            worker.ReportProgress(percent);
        }

        void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // The label is changed only when the current file name differs.
            if (lblFileToUpload.Text != this.sCurrentFile)
            {
                lblFileToUpload.Text = this.sCurrentFile;
            }
            
            // The designer leaves pBar at its default 0 to 100 range, so the percentage must lie
            // within it.
            pBar.Value = e.ProgressPercentage;

        }

        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Reset first, so the form can close and the upload can be retried after any
                // outcome.
                bProgress = false;
                btnUpload.Enabled = true;

                // On cancel the dialog stays open and shows no message, and the label keeps its
                // last text.
                if (e.Cancelled)
                {
                    return;
                }
                else if (e.Error != null)
                {
                    Globals.ShowError(e.Error);
                    return;
                }

                lblFileToUpload.Visible = false;
                lblFileToUpload.Text = string.Empty;

                // done
                string sMsgDone = "Thanks! Specified dictionary files have been sent to ExampleSoft Support Dept.";
                Globals.ShowMessage(sMsgDone);

                // Close succeeds because bProgress was cleared above.
                Close();

            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        #endregion
    }
}
