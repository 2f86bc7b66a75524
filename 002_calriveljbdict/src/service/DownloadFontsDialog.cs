/*
 * Fetches the font list from the "fonts" service content when the form loads and shows one row per
 * font, with its FontSetData in Tag. The selected font is downloaded into the app temp folder on a
 * BackgroundWorker. DoWork runs a FileDownloader and polls it, and its progress events reach the
 * progress bar through ReportProgress. RunWorkerCompleted re-enables Download and closes the form
 * once a file path came back. While bProgress is set the form refuses to close, so Cancel only
 * flags the downloader; the caller reads FontFile and FontName afterwards.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using calrivel.jbdict.settings;
using calrivel.jbdict.tools;
using calrivel.jbdict.webupdater;

namespace calrivel.jbdict.service
{
    /// <summary>
    /// Lists the fonts the service offers and downloads the chosen font's zip into the temp folder.
    /// </summary>
    public class DownloadFontsDialog : Form
    {
        System.ComponentModel.IContainer components;
        private GroupBox gboxFonts;
        private ListView lstFonts;
        private ColumnHeader colFontName;
        private ColumnHeader colFontDate;
        private ColumnHeader colSizeKB;
        private ColumnHeader colDescr;
        private Panel pnlButtons;
        private ProgressBar pBar;
        private Button btnDownload;
        private Button btnClose;
        private System.ComponentModel.BackgroundWorker worker;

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
            this.gboxFonts = new System.Windows.Forms.GroupBox();
            this.lstFonts = new System.Windows.Forms.ListView();
            this.colFontName = new System.Windows.Forms.ColumnHeader();
            this.colFontDate = new System.Windows.Forms.ColumnHeader();
            this.colSizeKB = new System.Windows.Forms.ColumnHeader();
            this.colDescr = new System.Windows.Forms.ColumnHeader();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.pBar = new System.Windows.Forms.ProgressBar();
            this.btnDownload = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.worker = new System.ComponentModel.BackgroundWorker();
            this.gboxFonts.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // gboxFonts
            // 
            this.gboxFonts.Controls.Add(this.lstFonts);
            this.gboxFonts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gboxFonts.Name = "gboxFonts";
            this.gboxFonts.TabIndex = 0;
            this.gboxFonts.TabStop = false;
            this.gboxFonts.Text = "Available Fonts to Download:";
            // 
            // lstFonts
            // 
            this.lstFonts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colFontName,
            this.colFontDate,
            this.colSizeKB,
            this.colDescr});
            this.lstFonts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstFonts.FullRowSelect = true;
            this.lstFonts.MultiSelect = false;
            this.lstFonts.Name = "lstFonts";
            this.lstFonts.TabIndex = 0;
            this.lstFonts.UseCompatibleStateImageBehavior = false;
            this.lstFonts.View = System.Windows.Forms.View.Details;
            // 
            // colFontName
            // 
            this.colFontName.Text = "Font";
            this.colFontName.Width = 150;
            // 
            // colFontDate
            // 
            this.colFontDate.Text = "Srv. Date";
            this.colFontDate.Width = 85;
            // 
            // colSizeKB
            // 
            this.colSizeKB.Text = "Size, KB";
            this.colSizeKB.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colSizeKB.Width = 65;
            // 
            // colDescr
            // 
            this.colDescr.Text = "Description";
            this.colDescr.Width = 180;
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.pBar);
            this.pnlButtons.Controls.Add(this.btnDownload);
            this.pnlButtons.Controls.Add(this.btnClose);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(500, 62);
            this.pnlButtons.TabIndex = 1;
            // 
            // pBar
            // 
            this.pBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.pBar.Name = "pBar";
            this.pBar.Size = new System.Drawing.Size(500, 18);
            this.pBar.Visible = false;
            // 
            // btnDownload
            // 
            this.btnDownload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnDownload.Location = new System.Drawing.Point(12, 24);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Size = new System.Drawing.Size(90, 33);
            this.btnDownload.TabIndex = 0;
            this.btnDownload.Text = "&Download";
            this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(398, 24);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(90, 33);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "&Cancel";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // worker
            // 
            this.worker.WorkerReportsProgress = true;
            this.worker.WorkerSupportsCancellation = true;
            // 
            // DownloadFontsDialog
            // 
            this.AcceptButton = this.btnDownload;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(500, 300);
            this.Controls.Add(this.gboxFonts);
            this.Controls.Add(this.pnlButtons);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "DownloadFontsDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Download Font";
            this.gboxFonts.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Set on the UI thread before the worker starts and read by DoWork.
        /// </summary>
        string sDownloadLink = string.Empty;
        /// <summary>
        /// Path returned by StartDownload; cleared on error or cancel, so a non-empty value means
        /// the download finished.
        /// </summary>
        string sFontFile = string.Empty;
        string sFontName = string.Empty;
        /// <summary>
        /// Created anew for each download in DoWork; btnClose_Click uses it to flag cancellation.
        /// </summary>
        FileDownloader fileDownloader;
        /// <summary>
        /// True from the start of DoWork until RunWorkerCompleted; FormClosing refuses every close
        /// while it is set.
        /// </summary>
        bool bProgress = false;

        public DownloadFontsDialog()
        {
            InitializeComponent();

            this.Icon = ResUtils.GetApplicationIcon();

            this.Load += new EventHandler(this.DownloadFontsDialog_Load);
            this.FormClosing += new FormClosingEventHandler(this.DownloadFontsDialog_FormClosing);
            this.lstFonts.DoubleClick += new EventHandler(this.btnDownload_Click);

            this.worker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.worker_DoWork);
            this.worker.ProgressChanged +=
                new System.ComponentModel.ProgressChangedEventHandler(this.worker_ProgressChanged);
            this.worker.RunWorkerCompleted +=
                new System.ComponentModel.RunWorkerCompletedEventHandler(this.worker_RunWorkerCompleted);
        }

        private void DownloadFontsDialog_Load(object sender, EventArgs e)
        {
            try
            {
                // The service content is the fonts XML:
                // <fonts><font id= name= date= sizekb= descr= file= fontfile=/>...</fonts>, file being the download URL
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(FileDownloader.GetServiceContent("fonts", true));
                List<FontSetData> fontsList = new List<FontSetData>();
                // Every element is parsed before any row is added, so one unparsable id, date or
                // size throws and leaves the list empty with the error shown.
                foreach (XmlElement el in xmlDoc.DocumentElement.GetElementsByTagName("font"))
                {
                    FontSetData fontSet = new FontSetData();
                    fontSet.ID = long.Parse(el.GetAttribute("id"));
                    fontSet.FontName = el.GetAttribute("name");
                    // Invariant culture keeps reading the server's date independent of the user's
                    // regional settings.
                    fontSet.VersionDate = DateTime.Parse(el.GetAttribute("date"), System.Globalization.CultureInfo.InvariantCulture);
                    fontSet.SizeKB = int.Parse(el.GetAttribute("sizekb"));
                    fontSet.ShortDesc = el.GetAttribute("descr");
                    fontSet.DownloadFile = el.GetAttribute("file");
                    fontSet.FontFile = el.GetAttribute("fontfile");
                    fontsList.Add(fontSet);
                }
                // Ordered by FontSetData's own comparison before display.
                fontsList.Sort();

                foreach (FontSetData fontSet in fontsList)
                {
                    ListViewItem item = new ListViewItem(new string[] { fontSet.ToString(),
                        DateUtils.DateToString(fontSet.VersionDate), fontSet.SizeKB.ToString(), fontSet.ShortDesc });
                    item.Tag = fontSet;
                    lstFonts.Items.Add(item);
                }
                // Selecting the first row lets Enter, the accept key, start a download at once.
                if (lstFonts.Items.Count > 0)
                {
                    lstFonts.Items[0].Selected = true;
                }
                lstFonts.Focus();
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        private void DownloadFontsDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (bProgress)
            {
                // Covers the Cancel button's DialogResult, the Escape key and the window's close
                // box alike while a download runs.
                e.Cancel = true;
            }
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            // Also guards the double-click path and a second click while the worker is busy.
            if (lstFonts.SelectedIndices.Count == 0 || worker.IsBusy)
            {
                return;
            }

            try
            {
                FontSetData fontSet = (FontSetData)lstFonts.SelectedItems[0].Tag;
                sFontName = fontSet.FontName;
                sDownloadLink = fontSet.DownloadFile;

                if (sDownloadLink == null || sDownloadLink.Length == 0)
                {
                    throw new Exception("No download link provided by server!");
                }

                btnDownload.Enabled = false;
                pBar.Visible = true;
                worker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // While downloading, the button only raises the cancel flag.
            if (worker.IsBusy && fileDownloader != null)
            {
                fileDownloader.IsDownloadCanceled = true;
                return;
            }
            Close();
        }

        private void worker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                bProgress = true;
                fileDownloader = new FileDownloader(sDownloadLink, Globals.GetAppTempDir());
                fileDownloader.DownloadProgressChanged +=
                    new FileDownloader._delDownloadProgressChanged(fd_DownloadProgressChanged);

                string proxyUri = DictSettings.HttpProxyUri;
                if (proxyUri != null && proxyUri.Length > 0)
                {
                    fileDownloader.ProxyUri = proxyUri;
                }

                sFontFile = fileDownloader.StartDownload();
                // The transfer may still run after StartDownload returns, so the worker waits
                // here, checking every 500 ms, and completes only once the downloader stops.
                while (fileDownloader.IsDownloading)
                {
                    System.Threading.Thread.Sleep(500);
                }
                // Marks the worker result as cancelled so RunWorkerCompleted discards the path.
                e.Cancel = fileDownloader.IsDownloadCanceled;
            }
            catch (Exception)
            {
                sFontFile = string.Empty;
                // Rethrown so the worker hands it to RunWorkerCompleted in e.Error, which shows
                // it.
                throw;
            }
        }

        private void fd_DownloadProgressChanged(FileDownloader downloader, int progressPercent,
            long sizeDownload, long sizeFile)
        {
            // Progress is forwarded only while the worker runs; ReportProgress hands it to
            // worker_ProgressChanged on the UI thread.
            if (worker.IsBusy)
            {
                worker.ReportProgress(progressPercent);
            }
        }

        private void worker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // Runs on the UI thread, so the bar is set directly; its range is left at the default
            // 0 to 100.
            pBar.Value = e.ProgressPercentage;
        }

        private void worker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Cleared first so the Close below, or a later Cancel, is no longer refused.
            bProgress = false;
            btnDownload.Enabled = true;

            if (e.Cancelled)
            {
                sFontFile = string.Empty;
                return;
            }
            if (e.Error != null)
            {
                Globals.ShowError(e.Error);
                return;
            }
            // With no error and no cancel, the form closes only when a path came back; otherwise
            // it stays open for another try.
            if (sFontFile != null && sFontFile.Length > 0)
            {
                this.Close();
            }
        }

        /// <summary>
        /// The downloaded zip; empty after a cancelled or failed download.
        /// </summary>
        public string FontFile
        {
            get { return sFontFile; }
        }
        /// <summary>
        /// Name of the last font a download was started for, set even when that download did not
        /// finish.
        /// </summary>
        public string FontName
        {
            get { return sFontName; }
        }
    }
}
