/*
 * Shows which log file will go to support and uploads it on Send. The constructor settles the
 * path, and btnSend_Click reads the whole file and starts an asynchronous SendLog call on the
 * Feedback client. ws_SendLogCompleted decodes and parses the reply. On success it shows the
 * reply's message and closes; on failure it shows the error and leaves the dialog open for another
 * try.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using log4net.Appender;
using calrivel.jbdict.service.feedback;
using calrivel.jbdict.settings;
using calrivel.jbdict.tools;

namespace calrivel.jbdict.main
{
    /// <summary>
    /// Sends the program's log file (the log4net file appender's file unless another is given)
    /// to the feedback service.
    /// </summary>
    public class SendLogDialog : Form
    {
        System.ComponentModel.IContainer components;
        private Label lblLogFile;
        private Panel pnlButtons;
        private Button btnSend;
        private Button btnCancel;

        /// <summary>
        /// Set once by the constructor and read by btnSend_Click; stays null when no path is passed
        /// and no file appender exists.
        /// </summary>
        private string sLogFile;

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
            this.lblLogFile = new System.Windows.Forms.Label();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnSend = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblLogFile
            // 
            this.lblLogFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblLogFile.Name = "lblLogFile";
            this.lblLogFile.Padding = new System.Windows.Forms.Padding(8);
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnSend);
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(389, 43);
            this.pnlButtons.TabIndex = 0;
            // 
            // btnSend
            // 
            this.btnSend.Location = new System.Drawing.Point(91, 7);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(95, 30);
            this.btnSend.TabIndex = 0;
            this.btnSend.Text = "Send";
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(204, 7);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(95, 30);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            // 
            // SendLogDialog
            // 
            this.AcceptButton = this.btnSend;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(389, 150);
            this.Controls.Add(this.lblLogFile);
            this.Controls.Add(this.pnlButtons);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "SendLogDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Send Log File";
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public SendLogDialog(string sLogFile)
        {
            InitializeComponent();

            this.Icon = ResUtils.GetApplicationIcon();

            // With several file appenders the loop keeps going, so the last one listed supplies
            // the path.
            if (sLogFile == null)
            {
                foreach (IAppender appender in Globals.MainLogger.Logger.Repository.GetAppenders())
                {
                    if (appender is FileAppender)
                    {
                        sLogFile = ((FileAppender)appender).File;
                    }
                }
            }
            this.sLogFile = sLogFile;
            lblLogFile.Text = "The log file\n" + sLogFile + "\nwill be sent for analysis to the support dept.";
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            try
            {
                if (sLogFile == null || !File.Exists(sLogFile))
                {
                    throw new Exception("Cannot find log file: " + sLogFile);
                }

                // The logger keeps the file open for writing.
                byte[] logData;
                // FileShare.ReadWrite lets this open succeed alongside the logger's write handle;
                // the buffer is sized from the stream length.
                using (FileStream stream = new FileStream(sLogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    logData = new byte[stream.Length];
                    stream.Read(logData, 0, logData.Length);
                }

                Feedback ws = new Feedback();
                IWebProxy netProxy = NetUtils.GetWebProxy();
                if (netProxy != null)
                {
                    ws.Proxy = netProxy;
                }

                // Disabled before the call starts so a second click cannot start another upload;
                // ws_SendLogCompleted enables it again.
                btnSend.Enabled = false;
                ws.SendLogCompleted += new SendLogCompletedEventHandler(ws_SendLogCompleted);
                ws.SendLogAsync(2, DictSettings.ProVendorID, SendFeedbackDialog.GetIdString(), Path.GetFileName(sLogFile), logData);
            }
            catch (Exception ex)
            {
                // A failure before the call starts leaves Send usable for a retry.
                btnSend.Enabled = true;
                Globals.ShowError(ex);
            }
        }

        private void ws_SendLogCompleted(object sender, SendLogCompletedEventArgs e)
        {
            try
            {
                btnSend.Enabled = true;
                if (e.Error != null)
                {
                    // Rethrown so transport errors reach the same message box as a refused upload.
                    throw e.Error;
                }
                string sMessage;
                // The reply is Base64 text; ParseResponse reports success and yields the message
                // shown in either case.
                if (!uploader.UploadUtils.ParseResponse(StringUtils.DecodeBase64(e.Result), out sMessage))
                {
                    throw new Exception(sMessage);
                }
                Globals.ShowMessage(sMessage);
                Close();
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }
    }
}
