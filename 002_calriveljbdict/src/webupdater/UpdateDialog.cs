/*
 * Shows the running assembly's version and asks a remote update service, asynchronously, for the
 * latest version details. The reply is Base64-decoded and split on pipes into the latest version,
 * an HTML feature list and a download link, and Update is enabled only when the server version
 * compares higher. Update starts a BackgroundWorker that runs a FileDownloader into the
 * application's temp directory, forwarding its progress to the progress bar. On success the
 * downloaded setup is launched and the application exits. The worker and FormClosing share
 * bProgress, which blocks closing while a download runs; Cancel either flags the downloader to
 * stop or closes the dialog.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Collections;
using System.Net;
using System.Threading;

namespace calrivel.jbdict.webupdater
{
	public class UpdateDialog : System.Windows.Forms.Form
	{
        private long lPvID;
        /// <summary>
        /// sDownloadLink is filled from the sixth reply field and read by btnUpdate_Click and the
        /// worker; sSetupFilename is set by the worker and read when it completes.
        /// </summary>
        private string sDownloadLink, sSetupFilename;
        /// <summary>
        /// Set true when DoWork starts and cleared in RunWorkerCompleted; UpdateDialog_FormClosing
        /// refuses to close while it is set.
        /// </summary>
        private bool bProgress;
        /// <summary>
        /// A new downloader is created for each download in worker_DoWork; btnCancel_Click uses it
        /// to request cancellation.
        /// </summary>
        FileDownloader fileDownloader;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox gboxVersions;
		private System.Windows.Forms.Label txtLastVersion;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label txtCurVersion;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnCheck;
		private System.Windows.Forms.GroupBox gboxFeatures;
		private System.Windows.Forms.WebBrowser webFeatures;
		private System.Windows.Forms.ProgressBar pbarDownload;
		private System.Windows.Forms.Button btnUpdate;
		private System.Windows.Forms.Button btnCancel;
        private System.ComponentModel.BackgroundWorker worker;

        public UpdateDialog(long lPvID)
		{
            this.lPvID = lPvID;
            
            //
            // Required for Windows Form Designer support
            //
			InitializeComponent();
            Icon = tools.ResUtils.GetApplicationIcon();
            Load += new EventHandler(UpdateDialog_Load);
            FormClosing += new FormClosingEventHandler(UpdateDialog_FormClosing);

            // The designer only sets the worker's progress and cancellation flags, so its handlers
            // are attached here.
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.ProgressChanged += new ProgressChangedEventHandler(worker_ProgressChanged);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
		}

        private void UpdateDialog_Load(object sender, EventArgs e)
        {
            try
            {
                // current version
                Version cv = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
                // Joins all four parts explicitly so the text can be compared with the server's
                // version string, both as text and by CompareVersions.
                txtCurVersion.Text = cv.Major + "." + cv.Minor + "." + cv.Build + "." + cv.Revision;
                txtLastVersion.Text = string.Empty;
                // Starts a check automatically when the dialog opens, by the same path as the
                // Check button.
                btnCheck_Click(sender, e);
            }
            catch (Exception x)
            {
                tools.Globals.ShowError(x);
            }
        }

        private void UpdateDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (bProgress)
            {
                e.Cancel = true;
            }
        }
        private void btnCheck_Click(object sender, EventArgs e)
        {
            try
            {
                service.update.CheckUpdates ws = new calrivel.jbdict.service.update.CheckUpdates();

                // proxy config
                IWebProxy netProxy = tools.NetUtils.GetWebProxy();
                if (netProxy != null)
                {
                    ws.Proxy = netProxy;
                }
                // The pipe is the field separator in the request string, so pipes in the order
                // number become spaces, and an empty order number is sent as "*".
                long lVendorID = settings.DictSettings.ProVendorID;
                string sOrderNumber = settings.DictSettings.ProOrderNumber.Replace('|', ' ').Trim();
                if (sOrderNumber == null || sOrderNumber.Length == 0)
                {
                    sOrderNumber = "*";
                }
                string sCurVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                // For example, order "A|B" yields "A B|<ip>|<host>|<full version>|en".
                string sAdditionalInfo = sOrderNumber + "|" + tools.NetUtils.GetLocalHostIP() + "|" + tools.NetUtils.GetLocalHostName() + "|" + sCurVersion + "|en";
                // The combined string travels in the order-number argument of the service call.
                sOrderNumber = sAdditionalInfo;
                ws.GetVersionInfoCompleted += new jbdict.service.update.GetVersionInfoCompletedEventHandler(ws_GetVersionInfoCompleted);
                // Returns at once; the reply arrives in ws_GetVersionInfoCompleted.
                ws.GetVersionInfoAsync(2L, lVendorID, sOrderNumber);
            }
            catch (Exception x)
            {
                btnUpdate.Enabled = false;
                tools.Globals.ShowError(x);
            }
        }
        private void ws_GetVersionInfoCompleted(object sender, jbdict.service.update.GetVersionInfoCompletedEventArgs e)
        {
            try
            {
                // parse versions
                string vi = e.Result;
                ArrayList arr = new ArrayList();
                // A null or empty reply leaves arr empty, so every field below becomes empty and
                // Update stays disabled.
                if (vi != null && vi.Length > 0)
                {
                    vi = tools.StringUtils.DecodeBase64(vi);
                    if (vi.IndexOf('|') >= 0)
                    {
                        // Only fields 1 (version), 3 (feature HTML) and 5 (download link) are
                        // read; a reply with fewer fields leaves the missing ones empty.
                        arr.AddRange(vi.Split("|".ToCharArray()));
                    }
                    else
                    {
                        arr.Add(vi);
                    }
                }
                txtLastVersion.Text = arr.Count >= 2 ? (string)arr[1] : string.Empty;
                webFeatures.DocumentText = arr.Count >= 4 ? (string)arr[3] : string.Empty;
                sDownloadLink = arr.Count >= 6 ? (string)arr[5] : string.Empty;
                btnUpdate.Enabled = (txtLastVersion.Text.Length > 0) && (txtCurVersion.Text != txtLastVersion.Text) && tools.Globals.CompareVersions(txtCurVersion.Text, txtLastVersion.Text) < 0;
            }
            catch (Exception x)
            {
                btnUpdate.Enabled = false;
                tools.Globals.ShowError(x);
            }
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                if (sDownloadLink == null || sDownloadLink.Length == 0)
                {
                    throw new Exception("No download link provided by server!");
                }
                if (worker.IsBusy)
                {
                    throw new Exception("The setup downloader is busy with another task.");
                }
                // Prevents a second start while downloading; RunWorkerCompleted enables the button
                // again.
                btnUpdate.Enabled = false;
                worker.RunWorkerAsync();
            }
            catch (Exception x)
            {
                tools.Globals.ShowError(x);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // During a download, Cancel only flags the downloader; the polling loop in
                // worker_DoWork then ends and the worker reports cancellation.
                if (worker.IsBusy && fileDownloader != null)
                {
                    fileDownloader.IsDownloadCanceled = true;
                }
                else
                {
                    Close();
                }
            }
            catch (Exception x)
            {
                tools.Globals.ShowError(x);
            }
        }

        private void worker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                bProgress = true;
                string saveDir = tools.Globals.GetAppTempDir();
                fileDownloader = new FileDownloader(sDownloadLink, saveDir);
                fileDownloader.DownloadProgressChanged += new FileDownloader._delDownloadProgressChanged(fd_DownloadProgressChanged);
                string proxyUri = settings.DictSettings.HttpProxyUri;
                if (proxyUri != null && proxyUri.Length > 0)
                {
                    fileDownloader.ProxyUri = proxyUri;
                }
                // StartDownload returns the local setup filename; the loop polls IsDownloading
                // every two seconds on the worker thread, so the dialog stays responsive.
                sSetupFilename = fileDownloader.StartDownload();
                while (fileDownloader.IsDownloading)
                {
                    Thread.Sleep(2000);
                }
                // Sets RunWorkerCompletedEventArgs.Cancelled, which makes RunWorkerCompleted skip
                // running the setup.
                e.Cancel = fileDownloader.IsDownloadCanceled;
            }
            catch (Exception)
            {
                throw;
            }
        }

        void fd_DownloadProgressChanged(FileDownloader downloader, int progressPercent, long sizeDownload, long sizeFile)
        {
            // Progress is forwarded only while the worker runs; ReportProgress marshals it to
            // worker_ProgressChanged.
            if (worker.IsBusy)
            {
                worker.ReportProgress(progressPercent);
            }
        }

        private void worker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // The bar keeps its default range of 0 to 100, which matches the percentage the
            // downloader reports.
            pbarDownload.Value = e.ProgressPercentage;
        }

        private void worker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Cleared first so that the Close call below is not cancelled by
                // UpdateDialog_FormClosing.
                bProgress = false;
                btnUpdate.Enabled = true;
                if (e.Cancelled == true)
                {
                    // canceled
                }
                else if (e.Error != null)
                {
                    tools.Globals.ShowError(e.Error);
                }
                else
                {
                    // execute setup file
                    if (sSetupFilename != null && sSetupFilename.Length > 0)
                    {
                        // Only runs when the download succeeded and produced a filename; the
                        // dialog is then closed and the whole application exits.
                        tools.WinUtils.RunShellProcess(sSetupFilename, null);
                        // close app
                        Close();
                        System.Windows.Forms.Application.Exit();
                    }
                }
            }
            catch (Exception x)
            {
                tools.Globals.ShowError(x);
            }
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(calrivel.jbdict.webupdater.UpdateDialog));
            this.gboxVersions = new System.Windows.Forms.GroupBox();
            this.btnCheck = new System.Windows.Forms.Button();
            this.txtLastVersion = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtCurVersion = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.gboxFeatures = new System.Windows.Forms.GroupBox();
            this.webFeatures = new System.Windows.Forms.WebBrowser();
            this.pbarDownload = new System.Windows.Forms.ProgressBar();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.worker = new System.ComponentModel.BackgroundWorker();
            this.gboxVersions.SuspendLayout();
            this.gboxFeatures.SuspendLayout();
            this.SuspendLayout();
            // 
            // gboxVersions
            // 
            resources.ApplyResources(this.gboxVersions, "gboxVersions");
            this.gboxVersions.Controls.Add(this.btnCheck);
            this.gboxVersions.Controls.Add(this.txtLastVersion);
            this.gboxVersions.Controls.Add(this.label3);
            this.gboxVersions.Controls.Add(this.txtCurVersion);
            this.gboxVersions.Controls.Add(this.label1);
            this.gboxVersions.Name = "gboxVersions";
            this.gboxVersions.TabStop = false;
            // 
            // btnCheck
            // 
            resources.ApplyResources(this.btnCheck, "btnCheck");
            this.btnCheck.Name = "btnCheck";
            this.btnCheck.UseVisualStyleBackColor = true;
            this.btnCheck.Click += new System.EventHandler(this.btnCheck_Click);
            // 
            // txtLastVersion
            // 
            resources.ApplyResources(this.txtLastVersion, "txtLastVersion");
            this.txtLastVersion.Name = "txtLastVersion";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // txtCurVersion
            // 
            resources.ApplyResources(this.txtCurVersion, "txtCurVersion");
            this.txtCurVersion.Name = "txtCurVersion";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // gboxFeatures
            // 
            resources.ApplyResources(this.gboxFeatures, "gboxFeatures");
            this.gboxFeatures.Controls.Add(this.webFeatures);
            this.gboxFeatures.Name = "gboxFeatures";
            this.gboxFeatures.TabStop = false;
            // 
            // webFeatures
            // 
            resources.ApplyResources(this.webFeatures, "webFeatures");
            this.webFeatures.MinimumSize = new System.Drawing.Size(20, 20);
            this.webFeatures.Name = "webFeatures";
            // 
            // pbarDownload
            // 
            resources.ApplyResources(this.pbarDownload, "pbarDownload");
            this.pbarDownload.Name = "pbarDownload";
            // 
            // btnUpdate
            // 
            resources.ApplyResources(this.btnUpdate, "btnUpdate");
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // worker
            // 
            this.worker.WorkerReportsProgress = true;
            this.worker.WorkerSupportsCancellation = true;
            // 
            // UpdateDialog
            // 
            this.AcceptButton = this.btnUpdate;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.pbarDownload);
            this.Controls.Add(this.gboxFeatures);
            this.Controls.Add(this.gboxVersions);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "UpdateDialog";
            this.ShowInTaskbar = false;
            this.gboxVersions.ResumeLayout(false);
            this.gboxVersions.PerformLayout();
            this.gboxFeatures.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
