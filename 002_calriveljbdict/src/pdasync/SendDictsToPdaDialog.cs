/*
 * Shows the translations that have at least one dictionary and, for the selected one, a checked
 * list of its dictionaries that have data files. On OK it copies the translation's files and each
 * checked dictionary file to a provider folder on the device over RAPI. It then writes two small
 * files there: a ".jblist" listing every copied file name and a ".jbsync" holding the provider
 * short name. The bOwnAction flag stops the selection handler from running while the dialog
 * changes the lists itself. ClosedWithOk tells the caller whether the whole copy finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using calrivel.jbdict.factory;
using calrivel.jbdict.tools;
using OpenNETCF.Desktop.Communication;

namespace calrivel.jbdict.pdasync
{
    /// <summary>
    /// This dialog allows you to choose the dictionaries to be put for synchronization with the PDA.
    /// </summary>
    public partial class SendDictsToPdaDialog : Form
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public SendDictsToPdaDialog()
        {
            // The controls are created in InitializeComponent, so subscribing to lstDictManagers
            // before this call would throw a NullReferenceException.
            InitializeComponent();
            this.Icon = ResUtils.GetApplicationIcon();
            this.Load += new EventHandler(OrganizeDictsDialog_Load);
            this.lstDictManagers.SelectedIndexChanged += new EventHandler(lstDictManagers_SelectedIndexChanged);
        }

        /// <summary>
        /// On load form.
        /// </summary>
        private void OrganizeDictsDialog_Load(object sender, EventArgs e)
        {
            // Set before the translation list is cleared and refilled, so selection events raised
            // by that work do not run the dictionary-loading handler.
            bOwnAction = true;
            try
            {
                lstDictManagers.Items.Clear();
                List<DictTranslationData> dictManagers = DictionaryProviderFactory.GetAllowedProviderTranslations();
                foreach (DictTranslationData dictManager in dictManagers)
                {
                    // Translations with no dictionaries are left out, so every listed entry yields
                    // at least one dictionary name.
                    if (DictionaryProviderFactory.GetNumberOfProviderDicts(dictManager.DictProvider, dictManager.TranslationName) != 0)
                    {
                        lstDictManagers.Items.Add(dictManager);
                    }
                }
                this.lblDeviceConnected.Text = string.Empty;
                // RAPI is only used here to test whether a device is present. Any failure,
                // including failing to construct RAPI, is logged and shown in the label, and the
                // rest of loading goes on.
                RAPI rapi = null;
                try
                {
                    rapi = new RAPI();
                    if (rapi.DevicePresent)
                    {
                        lblDeviceConnected.Text = "The device is connected";
                    }
                    else
                    {
                        lblDeviceConnected.Text = "Please connect the device";
                    }
                }
                catch (Exception ex)
                {
                    Globals.LogError(ex);
                    lblDeviceConnected.Text = "The ActiveSync (or Mobile Center) seam not to be installed.";
                }
                finally
                {
                    // Disconnect is called only when a connection is open.
                    if (rapi != null &&
                        rapi.Connected)
                    {
                        rapi.Disconnect();
                    }
                    rapi = null;
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
            // The flag is cleared before selecting index 0, so that assignment runs the handler
            // and fills the dictionary list for the first translation. With no translations, the
            // dictionary list stays empty.
            bOwnAction = false;
            if (lstDictManagers.Items.Count > 0)
            {
                lstDictManagers.SelectedIndex = 0;
            }
        }

		private void lstDictManagers_SelectedIndexChanged(object sender, EventArgs e)
		{
            // Skips events raised while the dialog updates the lists itself, and the -1 index
            // reported when nothing is selected.
            if (bOwnAction ||
                lstDictManagers.SelectedIndex < 0)
            {
                return;
            }
            bOwnAction = true;
            try
            {
                lstDictionaries.Items.Clear();
                DictTranslationData dictTranslation = (DictTranslationData)(lstDictManagers.SelectedItem);
                IDictionaryProvider dictProvider = dictTranslation.DictProvider;
                string sProviderShortName = dictProvider.GetProviderShortName();
                IList dictList = dictProvider.GetDictionariesList(dictTranslation.TranslationName);
                // GetDictionariesList returns a non-generic IList, so each element is cast to
                // string. A non-string element throws, and the catch below shows the error.
                foreach (string sDictName in dictList)
                {
                    string sDictDataFile = dictProvider.GetDictionaryFile(dictTranslation.TranslationName, sDictName);
                    // Dictionaries whose file name is null or empty are not offered. Every other
                    // dictionary is added already checked.
                    if (sDictDataFile != null &&
                        sDictDataFile.Length > 0)
                    {
                        lstDictionaries.Items.Add(sDictName, true);
                    }
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }

            bOwnAction = false;
        }

		private void cmbPdaPartner_SelectedIndexChanged(object sender, EventArgs e)
		{

		}

        /// <summary>
        /// Returns the checked names in list order, or an empty list when nothing is checked.
        /// </summary>
        private List<string> GetSelectedDictNames()
        {
            List<string> dictNames = new List<string>();
            foreach (string sDictName in lstDictionaries.CheckedItems)
            {
                dictNames.Add(sDictName);
            }
            return dictNames;
        }

        /// <summary>
        /// On OK
        /// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
            // Declared outside the try so the finally block can disconnect after an exception at
            // any step.
            RAPI rapi = null;
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // Get the dictionaries
                DictTranslationData dictTranslation = (DictTranslationData)(lstDictManagers.SelectedItem);
                // With no translation selected, SelectedItem is null and the exception below is
                // shown by the catch. The dialog stays open.
                IDictionaryProvider dictProvider = dictTranslation == null ? null : dictTranslation.DictProvider;
                if (dictProvider == null)
                {
                    throw new Exception("No dictionary provider found!");
                }
                string sProvider = dictProvider.GetProviderShortName();
                string dictTranslationName = dictTranslation.TranslationName;
                List<string> dictNames = GetSelectedDictNames();
                // Open the RAPI:
                rapi = new RAPI();
                // Presence is checked before Connect, so a missing device ends the operation with
                // a readable message.
                if (!rapi.DevicePresent)
                {
                    throw new Exception("Please connect the device");
                }
                rapi.Connect();
                // create the directories on a device
                string sRootDir = @"\My Documents\JBdictionary\";
                if (!rapi.DeviceFileExists(sRootDir))
                {
                    rapi.CreateDeviceDirectory(sRootDir);
                }
                sRootDir += @"dicts\";
                if (!rapi.DeviceFileExists(sRootDir))
                {
                    rapi.CreateDeviceDirectory(sRootDir);
                }
                sRootDir += sProvider + @"\";
                if (!rapi.DeviceFileExists(sRootDir))
                {
                    rapi.CreateDeviceDirectory(sRootDir);
                }
                List<SyncFileInfo> list = new List<SyncFileInfo>();
                // add the translation files
                IList transFileNames = dictProvider.GetTranslationFiles(dictTranslationName);
                if (transFileNames != null &&
                    transFileNames.Count > 0)
                {
                    foreach (string transName in transFileNames)
                    {
                        // The local source is the provider's dictionaries directory plus the file
                        // name, and the device copy keeps the same name under sRootDir. The true
                        // argument overwrites an existing device file.
                        string sLocalFile = DictUtils.GetDictionariesDir(sProvider) + Path.DirectorySeparatorChar + transName;
                        string sDeviceFile = sRootDir + transName;
                        rapi.CopyFileToDevice(sLocalFile, sDeviceFile, true);
                        SyncFileInfo fileInfo = new SyncFileInfo();
                        fileInfo.FileName = transName;
                        list.Add(fileInfo);
                    }
                }
                // Copy all dictionaries from the local to device
                foreach (string name in dictNames)
                {
                    // Each checked dictionary name is mapped to its data file, and that file name,
                    // not the dictionary name, is copied and recorded in the list.
                    string sDictFile = dictProvider.GetDictionaryFile(dictTranslationName, name);
                    if (name != null &&
                        name.Length > 0)
                    {
                        string sLocalFile = DictUtils.GetDictionariesDir(sProvider) + Path.DirectorySeparatorChar + sDictFile;
                        string sDeviceFile = sRootDir + sDictFile;
                        rapi.CopyFileToDevice(sLocalFile, sDeviceFile, true);
                        SyncFileInfo fileInfo = new SyncFileInfo();
                        fileInfo.FileName = sDictFile;
                        list.Add(fileInfo);
                    }
                }
                // save the list # of synchronized files:
                string sListFile = Globals.GetAppTempDir() + Path.DirectorySeparatorChar + sProvider + ".jblist";
                // The list holds the translation files first, then the dictionary files, in copy
                // order. The temporary copy is deleted once it is on the device.
                SyncFileUtils.SaveFileList(list, sListFile);
                string sDeviceListFile = sRootDir + sProvider + ".jblist";
                rapi.CopyFileToDevice(sListFile, sDeviceListFile, true);
                File.Delete(sListFile);
                // save the sync file info (the provider name)
                sListFile = Globals.GetAppTempDir() + Path.DirectorySeparatorChar + sProvider + ".jbsync";
                // The .jbsync file contains only the provider short name, encoded as UTF-8.
                File.WriteAllText(sListFile, sProvider, Encoding.UTF8);
                sDeviceListFile = sRootDir + sProvider + ".jbsync";
                rapi.CopyFileToDevice(sListFile, sDeviceListFile, true);
                File.Delete(sListFile);
                // The connection is closed before the message box so the device is not held while
                // the user reads it. Setting rapi to null makes the finally block skip a second
                // disconnect.
                if (rapi != null &&
                    rapi.Connected)
                {
                    rapi.Disconnect();
                }
                rapi = null;
                // The count covers only the checked dictionaries, not the translation files copied
                // with them.
                string message = dictNames.Count.ToString() + " dictionaries are copied to the PDA synchronization folder." +
                    "\nPlease check the Selrazo Dictionary on your device.";
                Globals.ShowMessage(message);
                // Reached only after every copy succeeds. If any step throws, the flag stays false
                // and the dialog stays open.
                bClosedWithOK = true;
                Close();
            }
            catch (Exception ex)
            {
                // The cursor is restored before the error box so the user does not see a wait
                // cursor while reading it. The finally block restores it again on every path.
                this.Cursor = Cursors.Default;
                Globals.ShowError(ex);
            }
            finally
            {
                if (rapi != null &&
                    rapi.Connected)
                {
                    rapi.Disconnect();
                }
                rapi = null;
                this.Cursor = Cursors.Default;
            }
		}

        /// <summary>
        /// On click cancel
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // The designer also gives btnCancel DialogResult.Cancel. Here the flag is cleared
                // and the form is closed explicitly.
                bClosedWithOK = false;
                Close();
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// True only when the OK handler finished every copy and closed the dialog.
        /// </summary>
        public bool ClosedWithOk
        {
            get { return bClosedWithOK; }
        }

        private bool bClosedWithOK = false;
        /// <summary>
        /// Guard checked by lstDictManagers_SelectedIndexChanged and set during Load and while that
        /// handler refills the dictionary list.
        /// </summary>
        private bool bOwnAction = false;
    }
}
