/*
 * Lists the dictionary sets the update service offers, marks each one against the locally
 * installed translation, and downloads the chosen package into the application temp directory.
 * Refresh, which also runs on load, decodes the service reply into set records that become rows of
 * the upper list, each row tagged with its record; selecting a row fills the lower list with that
 * set's dictionaries. Download copies the set's names and link into fields and starts a
 * BackgroundWorker, which drives a FileDownloader and polls it while progress travels back to the
 * bar on the UI thread. When a non-empty package path comes back, the dialog closes and the caller
 * reads the result through the read-only properties.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using calrivel.jbdict.factory;
using calrivel.jbdict.service.jbdict;
using calrivel.jbdict.settings;
using calrivel.jbdict.tools;
using calrivel.jbdict.webupdater;
using ICSharpCode.SharpZipLib.Zip;

namespace calrivel.jbdict.service
{
    public class DownloadDictsDialog : Form
    {
        System.ComponentModel.IContainer components;
        private GroupBox gboxDictManagers;
        private Button btnClose;
        private Button btnDownload;
        private System.ComponentModel.BackgroundWorker worker;
        private ProgressBar pBar;
        private ListView lstDictManagers;
        private ColumnHeader colTranName;
        private ColumnHeader colTranDate;
        private Panel pnlButtons;
        private Splitter splitter1;
        private GroupBox gboxDictionaries;
        private ListView lstDictionaries;
        private ColumnHeader colDictName;
        private ColumnHeader colWords;
        private ColumnHeader colSizeKB;
        private ColumnHeader colDictDate;
        private ImageList imgListStatus;
        private Button btnRefresh;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownloadDictsDialog));
            this.gboxDictManagers = new System.Windows.Forms.GroupBox();
            this.lstDictManagers = new System.Windows.Forms.ListView();
            this.colTranName = new System.Windows.Forms.ColumnHeader();
            this.colTranDate = new System.Windows.Forms.ColumnHeader();
            this.colDictDate = new System.Windows.Forms.ColumnHeader();
            this.imgListStatus = new System.Windows.Forms.ImageList(this.components);
            this.btnClose = new System.Windows.Forms.Button();
            this.btnDownload = new System.Windows.Forms.Button();
            this.worker = new System.ComponentModel.BackgroundWorker();
            this.pBar = new System.Windows.Forms.ProgressBar();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.gboxDictionaries = new System.Windows.Forms.GroupBox();
            this.lstDictionaries = new System.Windows.Forms.ListView();
            this.colDictName = new System.Windows.Forms.ColumnHeader();
            this.colWords = new System.Windows.Forms.ColumnHeader();
            this.colSizeKB = new System.Windows.Forms.ColumnHeader();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.gboxDictManagers.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.gboxDictionaries.SuspendLayout();
            this.SuspendLayout();
            // 
            // gboxDictManagers
            // 
            this.gboxDictManagers.Controls.Add(this.lstDictManagers);
            this.gboxDictManagers.Dock = System.Windows.Forms.DockStyle.Top;
            this.gboxDictManagers.Location = new System.Drawing.Point(0, 0);
            this.gboxDictManagers.Name = "gboxDictManagers";
            this.gboxDictManagers.Size = new System.Drawing.Size(400, 153);
            this.gboxDictManagers.TabIndex = 0;
            this.gboxDictManagers.TabStop = false;
            this.gboxDictManagers.Text = "Available Translations to Download:";
            // 
            // lstDictManagers
            // 
            this.lstDictManagers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colTranName,
            this.colTranDate,
            this.colDictDate});
            this.lstDictManagers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstDictManagers.FullRowSelect = true;
            this.lstDictManagers.LargeImageList = this.imgListStatus;
            this.lstDictManagers.Location = new System.Drawing.Point(3, 18);
            this.lstDictManagers.MultiSelect = false;
            this.lstDictManagers.Name = "lstDictManagers";
            this.lstDictManagers.Size = new System.Drawing.Size(394, 132);
            this.lstDictManagers.SmallImageList = this.imgListStatus;
            this.lstDictManagers.TabIndex = 1;
            this.lstDictManagers.UseCompatibleStateImageBehavior = false;
            this.lstDictManagers.View = System.Windows.Forms.View.Details;
            // 
            // colTranName
            // 
            this.colTranName.Text = "Translation";
            this.colTranName.Width = 200;
            // 
            // colTranDate
            // 
            this.colTranDate.Text = "Srv. Date";
            this.colTranDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colTranDate.Width = 85;
            // 
            // colDictDate
            // 
            this.colDictDate.Text = "Loc. Date";
            this.colDictDate.Width = 85;
            // 
            // imgListStatus
            // 
            this.imgListStatus.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgListStatus.ImageStream")));
            this.imgListStatus.TransparentColor = System.Drawing.Color.Transparent;
            this.imgListStatus.Images.SetKeyName(0, "uptodate");
            this.imgListStatus.Images.SetKeyName(1, "download");
            this.imgListStatus.Images.SetKeyName(2, "newdict");
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(298, 24);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(90, 33);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "&Cancel";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnDownload
            // 
            this.btnDownload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnDownload.Location = new System.Drawing.Point(12, 24);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Size = new System.Drawing.Size(90, 33);
            this.btnDownload.TabIndex = 3;
            this.btnDownload.Text = "&Download";
            this.btnDownload.UseVisualStyleBackColor = true;
            this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
            // 
            // worker
            // 
            this.worker.WorkerReportsProgress = true;
            this.worker.WorkerSupportsCancellation = true;
            // 
            // pBar
            // 
            this.pBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.pBar.Location = new System.Drawing.Point(0, 0);
            this.pBar.Name = "pBar";
            this.pBar.Size = new System.Drawing.Size(400, 18);
            this.pBar.TabIndex = 4;
            this.pBar.Visible = false;
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnRefresh);
            this.pnlButtons.Controls.Add(this.pBar);
            this.pnlButtons.Controls.Add(this.btnDownload);
            this.pnlButtons.Controls.Add(this.btnClose);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 362);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(400, 62);
            this.pnlButtons.TabIndex = 2;
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter1.Location = new System.Drawing.Point(0, 153);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(400, 3);
            this.splitter1.TabIndex = 3;
            this.splitter1.TabStop = false;
            // 
            // gboxDictionaries
            // 
            this.gboxDictionaries.Controls.Add(this.lstDictionaries);
            this.gboxDictionaries.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gboxDictionaries.Location = new System.Drawing.Point(0, 156);
            this.gboxDictionaries.Name = "gboxDictionaries";
            this.gboxDictionaries.Size = new System.Drawing.Size(400, 206);
            this.gboxDictionaries.TabIndex = 4;
            this.gboxDictionaries.TabStop = false;
            this.gboxDictionaries.Text = "Dictionaries included in Translation:";
            // 
            // lstDictionaries
            // 
            this.lstDictionaries.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colDictName,
            this.colWords,
            this.colSizeKB});
            this.lstDictionaries.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstDictionaries.FullRowSelect = true;
            this.lstDictionaries.Location = new System.Drawing.Point(3, 18);
            this.lstDictionaries.Name = "lstDictionaries";
            this.lstDictionaries.Size = new System.Drawing.Size(394, 185);
            this.lstDictionaries.TabIndex = 0;
            this.lstDictionaries.UseCompatibleStateImageBehavior = false;
            this.lstDictionaries.View = System.Windows.Forms.View.Details;
            // 
            // colDictName
            // 
            this.colDictName.Text = "Dictionary";
            this.colDictName.Width = 187;
            // 
            // colWords
            // 
            this.colWords.Text = "Words";
            this.colWords.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colWords.Width = 70;
            // 
            // colSizeKB
            // 
            this.colSizeKB.Text = "Size, KB";
            this.colSizeKB.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colSizeKB.Width = 71;
            // 
            // btnRefresh
            // 
            this.btnRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnRefresh.Location = new System.Drawing.Point(156, 24);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(90, 33);
            this.btnRefresh.TabIndex = 5;
            this.btnRefresh.Text = "&Refresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // DownloadDictsDialog
            // 
            this.AcceptButton = this.btnDownload;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(400, 424);
            this.Controls.Add(this.gboxDictionaries);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.gboxDictManagers);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.Name = "DownloadDictsDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Download Dictionary";
            this.gboxDictManagers.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.gboxDictionaries.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// These are copied from the selected set on the UI thread before the worker starts. The
        /// worker reads the link and writes the package path, and the public properties expose all
        /// five fields once the dialog closes.
        /// </summary>
        string sDownloadLink = string.Empty;
        string sPackageFile = string.Empty;
        string sPackageName = string.Empty;
        string sProviderName = string.Empty;
        string sTranslationName = string.Empty;

        public DownloadDictsDialog()
        {
            InitializeComponent();

            this.Icon = ResUtils.GetApplicationIcon();

            this.Load += new EventHandler(this.ServiceDictSetDialog_Load);
            this.FormClosing += new FormClosingEventHandler(this.DownloadDictsDialog_FormClosing);

            this.lstDictManagers.SelectedIndexChanged +=
                new EventHandler(this.lstDictManagers_SelectedIndexChanged);
            this.lstDictManagers.DoubleClick +=
                new EventHandler(this.lstDictManagers_DoubleClick);

            this.worker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.worker_DoWork);
            this.worker.ProgressChanged +=
                new System.ComponentModel.ProgressChangedEventHandler(this.worker_ProgressChanged);
            this.worker.RunWorkerCompleted +=
                new System.ComponentModel.RunWorkerCompletedEventHandler(this.worker_RunWorkerCompleted);
        }

        /// <summary>
        /// Fills the server list at once by running the same path as the Refresh button.
        /// </summary>
        private void ServiceDictSetDialog_Load(object sender, EventArgs e)
        {
            try
            {
                btnRefresh_Click(sender, e);
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Vetoes every close while a download runs. The Cancel button carries DialogResult.Cancel,
        /// so in a modal dialog pressing it mid-download also tries to close the form, and this
        /// check keeps the form open.
        /// </summary>
        private void DownloadDictsDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (bProgress)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Returns 0 when the local copy is current (equal dates included), 1 when it is older than
        /// the server's VersionDate, and 2 when the provider exists but the translation is absent.
        /// If no provider matches the short name, the result is 0 and sLocalDate is left untouched.
        /// The number doubles as the row's image index, matching the uptodate, download and newdict
        /// keys of imgListStatus.
        /// </summary>
        private int GetDictSrvStatus(ServiceDictSetData dictSet,
            ref string sLocalDate) //0-uptodate; 1-newversion; 2-notexists
        {
            int iStatus = 0;

            IDictionaryProvider provider =
                DictionaryProviderFactory.GetProviderByShortName(dictSet.DictProvider);
            if (provider != null)
            {
                DateTime? localDate = DictionaryProviderFactory.GetTranslationDate(
                    provider, dictSet.DictTranslation);
                if (localDate != null)
                {
                    // Example: a translation installed with a date earlier than the set's
                    // VersionDate gives 1, so its row gets the download image and a pink
                    // background.
                    if (localDate.Value < dictSet.VersionDate)
                    {
                        iStatus = 1;
                    }
                    sLocalDate = DateUtils.DateToString(localDate.Value);
                }
                else
                {
                    iStatus = 2;
                    sLocalDate = string.Empty;
                }
            }

            return iStatus;
        }

        /// <summary>
        /// Maps a status from GetDictSrvStatus to a row color: pink for a newer server version,
        /// yellow for a translation not installed, and white for anything else, unknown values
        /// included.
        /// </summary>
        internal static Color GetDictBackColor(int iStatus)
        {
            switch (iStatus)
            {
                case 0:
                    return Color.White;
                case 1:
                    return Color.Pink;
                case 2:
                    return Color.Yellow;
                default:
                    return Color.White;
            }
        }

        /// <summary>
        /// The reply is Base64-decoded into XML and parsed into set records. Each row holds the
        /// display text, the server date and the local date, uses the status as its image index,
        /// and keeps the record in Tag for the selection and download handlers. Selecting the first
        /// row fills the lower list and enables Download.
        /// </summary>
        private void ws_GetAvailableDictSetsCompleted(
            object sender, GetAvailableDictSetsCompletedEventArgs e)
        {
            try
            {
                lstDictManagers.Items.Clear();

                string sDictSetsXML = StringUtils.DecodeBase64(e.Result);
                List<ServiceDictSetData> dictSetsList =
                    ServiceDictSetUtils.GetDictSetsList(sDictSetsXML);
                foreach (ServiceDictSetData dictSet in dictSetsList)
                {
                    string[] lvis = new string[3];

                    lvis[0] = dictSet.ToString();
                    lvis[1] = DateUtils.DateToString(dictSet.VersionDate);
                    int iStatus = GetDictSrvStatus(dictSet, ref lvis[2]);

                    ListViewItem item = new ListViewItem(lvis, iStatus);
                    item.BackColor = GetDictBackColor(iStatus);
                    item.Tag = dictSet;

                    lstDictManagers.Items.Add(item);
                }

                if (lstDictManagers.Items.Count > 0)
                {
                    lstDictManagers.Items[0].Selected = true;
                }

                lstDictManagers.Focus();
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Download is re-enabled only while no download runs, so changing the selection
        /// mid-download cannot start a second one through the button.
        /// </summary>
        private void lstDictManagers_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lstDictManagers.SelectedIndices.Count == 0)
            {
                return;
            }

            try
            {
                lstDictionaries.Items.Clear();
                ListViewItem item = lstDictManagers.SelectedItems[0];

                ServiceDictSetData dictSet =
                    (ServiceDictSetData)item.Tag;
                foreach (ServiceDictData dict in dictSet.Dicts)
                {
                    string[] lvis = new string[3];
                    lvis[0] = dict.DictName;
                    lvis[1] = dict.Words.ToString();
                    lvis[2] = dict.SizeKB.ToString();

                    ListViewItem lvi = new ListViewItem(lvis);
                    lstDictionaries.Items.Add(lvi);
                }

                if (bProgress == false)
                {
                    btnDownload.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        private void lstDictManagers_DoubleClick(object sender, EventArgs e)
        {
            btnDownload_Click(sender, e);
        }

        /// <summary>
        /// Fetches the service content synchronously and passes it to the completion handler as the
        /// first result of the event args that handler expects. Download stays disabled until a row
        /// is selected.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                lstDictManagers.Items.Clear();
                lstDictionaries.Items.Clear();
                btnDownload.Enabled = false;

                object[] objs = new object[1];
                objs[0] =
                    FileDownloader.GetServiceContent(
                    "dictsets", false);
                GetAvailableDictSetsCompletedEventArgs args =
                    new GetAvailableDictSetsCompletedEventArgs(objs, null, false, null);
                ws_GetAvailableDictSetsCompleted(this, args);
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// An empty or missing link is reported as an error before any UI state changes, so the
        /// worker never starts.
        /// </summary>
        private void btnDownload_Click(object sender, EventArgs e)
        {
            if (lstDictManagers.SelectedIndices.Count == 0)
            {
                return;
            }

            try
            {
                ListViewItem item = lstDictManagers.SelectedItems[0];

                // Double-click also reaches this method, and RunWorkerAsync throws if the worker
                // is already running. Checked first, so the running download's names stay.
                if (worker.IsBusy)
                {
                    throw new Exception("The setup downloader is busy with another task.");
                }

                ServiceDictSetData dictSet =
                    (ServiceDictSetData)item.Tag;
                sPackageName = dictSet.PackageName;
                sProviderName = dictSet.DictProvider;
                sTranslationName = dictSet.DictTranslation;
                sDownloadLink = dictSet.DownloadLink;

                if (sDownloadLink == null || sDownloadLink.Length == 0)
                {
                    throw new Exception("No download link provided by server!");
                }

                btnDownload.Enabled = false;
                pBar.Visible = true;
                btnClose.Text = "Cancel";
                // Set before the worker runs, so a close or another selection sees it.
                bProgress = true;
                worker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// While the worker runs, this only raises the downloader's cancel flag; the worker copies
        /// that flag into e.Cancel once IsDownloading turns false. If the worker is busy but has
        /// not yet created its downloader, the code falls through to Close, which FormClosing
        /// vetoes.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            try
            {
                if (worker.IsBusy && fileDownloader != null)
                {
                    fileDownloader.IsDownloadCanceled = true;
                    return;
                }

                Close();
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Created on the worker thread for each download and kept so the Cancel button can reach
        /// it. It is null until the first download starts.
        /// </summary>
        FileDownloader fileDownloader;
        /// <summary>
        /// Blocks closing and the re-enabling of Download until the worker completes.
        /// </summary>
        bool bProgress = false;

        /// <summary>
        /// Runs on a thread pool thread. It sleeps in 2-second steps until the downloader is done,
        /// so completion can trail the real end by up to two seconds.
        /// </summary>
        private void worker_DoWork(object sender,
            System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                string saveDir = Globals.GetAppTempDir();
                fileDownloader =
                    new FileDownloader(sDownloadLink, saveDir);
                fileDownloader.DownloadProgressChanged +=
                    new FileDownloader._delDownloadProgressChanged(fd_DownloadProgressChanged);

                string proxyUri = DictSettings.HttpProxyUri;
                if (proxyUri != null && proxyUri.Length > 0)
                {
                    fileDownloader.ProxyUri = proxyUri;
                }

                sPackageFile = fileDownloader.StartDownload();

                while (fileDownloader.IsDownloading)
                {
                    System.Threading.Thread.Sleep(2000);
                }

                e.Cancel = fileDownloader.IsDownloadCanceled;
            }
            catch (Exception)
            {
                // Clearing the path before rethrowing means RunWorkerCompleted sees the exception
                // in e.Error with no package path left over.
                sPackageFile = string.Empty;
                throw;
            }
        }

        /// <summary>
        /// ReportProgress carries the percentage to the UI thread. The IsBusy check drops reports
        /// that arrive after the worker has finished.
        /// </summary>
        private void fd_DownloadProgressChanged(
            FileDownloader downloader, int progressPercent,
            long sizeDownload, long sizeFile)
        {
            if (worker.IsBusy)
            {
                worker.ReportProgress(progressPercent);
            }
        }

        private void worker_ProgressChanged(object sender,
            System.ComponentModel.ProgressChangedEventArgs e)
        {
            pBar.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// Runs on the UI thread. Cancelled and failed runs leave the dialog open. Only a run that
        /// yields a non-empty path closes it, and bProgress is cleared first so FormClosing allows
        /// the close.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender,
            System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                bProgress = false;

                btnDownload.Enabled = true;

                if (e.Cancelled)
                {
                    sPackageFile = string.Empty;
                    return;
                }

                if (e.Error != null)
                {
                    Globals.ShowError(e.Error);
                    return;
                }

                if (sPackageFile != null && sPackageFile.Length > 0)
                {
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Read by the caller after the dialog closes. PackageFile stays empty unless a download
        /// finished without cancel or error.
        /// </summary>
        public string DownloadLink
        {
            get { return sDownloadLink; }
        }
        public string PackageName
        {
            get { return sPackageName; }
        }
        public string PackageFile
        {
            get { return sPackageFile; }
        }
        public string ProviderName
        {
            get { return sProviderName; }
        }
        public string TranslationName
        {
            get { return sTranslationName; }
        }
    }
}
