/*
 * Sends the user's name, e-mail and message to the Feedback web service. When an exception was
 * passed to the constructor, its full text goes with the message through SendFeedback2. Both calls
 * are asynchronous, and their completion handlers meet in SendCompleted. SendCompleted decodes and
 * parses the service's answer, shows the resulting message, and closes the dialog only when
 * parsing succeeds. The name and e-mail are saved to DictSettings before each send, so they are
 * prefilled next time.
 */
using System;
using System.Net;
using System.Windows.Forms;
using calrivel.jbdict.service.feedback;
using calrivel.jbdict.settings;
using calrivel.jbdict.tools;

namespace calrivel.jbdict.main
{
    /// <summary>
    /// Sends the user's message to the feedback service; an error's exception goes with it
    /// through SendFeedback2.
    /// </summary>
    public class SendFeedbackDialog : Form
    {
        System.ComponentModel.IContainer components;
        private Label lblName;
        private TextBox txtName;
        private Label lblEmail;
        private TextBox txtEmail;
        private GroupBox gboxMessage;
        private TextBox txtMessage;
        private Panel pnlButtons;
        private Button btnSend;
        private Button btnCancel;

        /// <summary>
        /// A null value selects the plain SendFeedback call, and any other value selects
        /// SendFeedback2 with this exception's text.
        /// </summary>
        private Exception exError;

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
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblEmail = new System.Windows.Forms.Label();
            this.txtEmail = new System.Windows.Forms.TextBox();
            this.gboxMessage = new System.Windows.Forms.GroupBox();
            this.txtMessage = new System.Windows.Forms.TextBox();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnSend = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gboxMessage.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(8, 12);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(90, 20);
            this.lblName.Text = "Your name:";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(100, 9);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(280, 22);
            this.txtName.TabIndex = 0;
            // 
            // lblEmail
            // 
            this.lblEmail.Location = new System.Drawing.Point(8, 42);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new System.Drawing.Size(90, 20);
            this.lblEmail.Text = "Your e-mail:";
            // 
            // txtEmail
            // 
            this.txtEmail.Location = new System.Drawing.Point(100, 39);
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new System.Drawing.Size(280, 22);
            this.txtEmail.TabIndex = 1;
            // 
            // gboxMessage
            // 
            this.gboxMessage.Controls.Add(this.txtMessage);
            this.gboxMessage.Location = new System.Drawing.Point(4, 70);
            this.gboxMessage.Name = "gboxMessage";
            this.gboxMessage.Size = new System.Drawing.Size(381, 220);
            this.gboxMessage.TabIndex = 2;
            this.gboxMessage.TabStop = false;
            this.gboxMessage.Text = "Your message:";
            // 
            // txtMessage
            // 
            this.txtMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtMessage.Multiline = true;
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtMessage.Size = new System.Drawing.Size(375, 199);
            this.txtMessage.TabIndex = 0;
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnSend);
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(389, 43);
            this.pnlButtons.TabIndex = 3;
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
            // SendFeedbackDialog
            // 
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(389, 340);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblEmail);
            this.Controls.Add(this.txtEmail);
            this.Controls.Add(this.gboxMessage);
            this.Controls.Add(this.pnlButtons);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "SendFeedbackDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Send Feedback";
            this.gboxMessage.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public SendFeedbackDialog(string sUser, string sMessage, Exception ex)
        {
            InitializeComponent();

            this.Icon = ResUtils.GetApplicationIcon();

            exError = ex;
            // A non-empty sUser takes priority. Otherwise the name saved from the last send is
            // used.
            txtName.Text = sUser != null && sUser.Length > 0 ? sUser : DictSettings.SendFeedbackName;
            txtEmail.Text = DictSettings.SendFeedbackEmail;
            txtMessage.Text = sMessage;
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the message is required. Name and e-mail may be empty.
                if (txtMessage.Text.Trim().Length == 0)
                {
                    throw new Exception("Please enter your message!");
                }
                // The settings are saved before the request is made, so they are kept even if the
                // send fails.
                DictSettings.SendFeedbackName = txtName.Text.Trim();
                DictSettings.SendFeedbackEmail = txtEmail.Text.Trim();

                Feedback ws = new Feedback();
                IWebProxy netProxy = NetUtils.GetWebProxy();
                if (netProxy != null)
                {
                    ws.Proxy = netProxy;
                }

                // Send stays disabled until SendCompleted runs, which stops a second request while
                // one is pending. The catch below re-enables it if setup throws.
                btnSend.Enabled = false;
                if (exError == null)
                {
                    ws.SendFeedbackCompleted += new SendFeedbackCompletedEventHandler(ws_SendFeedbackCompleted);
                    // The message text is sent untrimmed, while name and e-mail are trimmed.
                    ws.SendFeedbackAsync(2, DictSettings.ProVendorID, GetIdString(), txtName.Text.Trim(), txtEmail.Text.Trim(), txtMessage.Text);
                }
                else
                {
                    ws.SendFeedback2Completed += new SendFeedback2CompletedEventHandler(ws_SendFeedback2Completed);
                    ws.SendFeedback2Async(2, DictSettings.ProVendorID, GetIdString(), txtName.Text.Trim(), txtEmail.Text.Trim(), txtMessage.Text, exError.ToString());
                }
            }
            catch (Exception ex)
            {
                btnSend.Enabled = true;
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Identifies the client as the update check and the uploader do: order|ip|host|version|language.
        /// </summary>
        internal static string GetIdString()
        {
            // Any '|' in the order number is turned into a space, so the number cannot add fields
            // to the pipe-separated string. An empty number becomes "*". For example, " 12|34 "
            // gives "12 34", and an empty number gives "*|ip|host|version|en".
            string sOrderNumber = DictSettings.ProOrderNumber.Replace('|', ' ').Trim();
            return (sOrderNumber.Length > 0 ? sOrderNumber : "*") + "|" + NetUtils.GetLocalHostIP() + "|" + NetUtils.GetLocalHostName() + "|"
                + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() + "|en";
        }

        private void ws_SendFeedbackCompleted(object sender, SendFeedbackCompletedEventArgs e)
        {
            // The result is read only when there is no error, so a failed call passes null with
            // its exception.
            SendCompleted(e.Error, e.Error == null ? e.Result : null);
        }

        private void ws_SendFeedback2Completed(object sender, SendFeedback2CompletedEventArgs e)
        {
            SendCompleted(e.Error, e.Error == null ? e.Result : null);
        }

        private void SendCompleted(Exception exSend, string sResult)
        {
            try
            {
                // The button is re-enabled first, so the user can retry after any failure below.
                btnSend.Enabled = true;
                if (exSend != null)
                {
                    // A transport error is rethrown into the catch so that it is shown like every
                    // other failure.
                    throw exSend;
                }
                string sMessage;
                // The service answer is base64-decoded and parsed by UploadUtils.ParseResponse. A
                // false return turns the parsed message into an error and leaves the dialog open.
                if (!uploader.UploadUtils.ParseResponse(StringUtils.DecodeBase64(sResult), out sMessage))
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
