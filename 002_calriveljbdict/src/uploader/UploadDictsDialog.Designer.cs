namespace calrivel.jbdict.uploader
{
    partial class UploadDictsDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.pBar = new System.Windows.Forms.ProgressBar();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnUpload = new System.Windows.Forms.Button();
            this.gboxDictManagers = new System.Windows.Forms.GroupBox();
            this.lblFileToUpload = new System.Windows.Forms.Label();
            this.lstDictManagers = new System.Windows.Forms.ListBox();
            this.gboxDescr = new System.Windows.Forms.GroupBox();
            this.txtDescr = new System.Windows.Forms.TextBox();
            this.worker = new System.ComponentModel.BackgroundWorker();
            this.pnlButtons.SuspendLayout();
            this.gboxDictManagers.SuspendLayout();
            this.gboxDescr.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.pBar);
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Controls.Add(this.btnUpload);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 303);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(389, 61);
            this.pnlButtons.TabIndex = 2;
            // 
            // pBar
            // 
            this.pBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.pBar.Location = new System.Drawing.Point(0, 0);
            this.pBar.Name = "pBar";
            this.pBar.Size = new System.Drawing.Size(389, 23);
            this.pBar.TabIndex = 2;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(224, 28);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 30);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnUpload
            // 
            this.btnUpload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnUpload.Location = new System.Drawing.Point(91, 28);
            this.btnUpload.Name = "btnUpload";
            this.btnUpload.Size = new System.Drawing.Size(75, 30);
            this.btnUpload.TabIndex = 0;
            this.btnUpload.Text = "Upload";
            this.btnUpload.UseVisualStyleBackColor = true;
            this.btnUpload.Click += new System.EventHandler(this.btnUpload_Click);
            // 
            // gboxDictManagers
            // 
            this.gboxDictManagers.Controls.Add(this.lblFileToUpload);
            this.gboxDictManagers.Controls.Add(this.lstDictManagers);
            this.gboxDictManagers.Dock = System.Windows.Forms.DockStyle.Top;
            this.gboxDictManagers.Location = new System.Drawing.Point(0, 0);
            this.gboxDictManagers.Name = "gboxDictManagers";
            this.gboxDictManagers.Size = new System.Drawing.Size(389, 153);
            this.gboxDictManagers.TabIndex = 3;
            this.gboxDictManagers.TabStop = false;
            this.gboxDictManagers.Text = "Choose translation to send:";
            // 
            // lblFileToUpload
            // 
            this.lblFileToUpload.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFileToUpload.Location = new System.Drawing.Point(179, 0);
            this.lblFileToUpload.Name = "lblFileToUpload";
            this.lblFileToUpload.Size = new System.Drawing.Size(207, 15);
            this.lblFileToUpload.TabIndex = 1;
            this.lblFileToUpload.Visible = false;
            // 
            // lstDictManagers
            // 
            this.lstDictManagers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstDictManagers.FormattingEnabled = true;
            this.lstDictManagers.ItemHeight = 16;
            this.lstDictManagers.Location = new System.Drawing.Point(3, 18);
            this.lstDictManagers.Name = "lstDictManagers";
            this.lstDictManagers.Size = new System.Drawing.Size(383, 132);
            this.lstDictManagers.TabIndex = 0;
            // 
            // gboxDescr
            // 
            this.gboxDescr.Controls.Add(this.txtDescr);
            this.gboxDescr.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gboxDescr.Location = new System.Drawing.Point(0, 153);
            this.gboxDescr.Name = "gboxDescr";
            this.gboxDescr.Size = new System.Drawing.Size(389, 150);
            this.gboxDescr.TabIndex = 4;
            this.gboxDescr.TabStop = false;
            this.gboxDescr.Text = "Please tell us what is new:";
            // 
            // txtDescr
            // 
            this.txtDescr.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtDescr.Location = new System.Drawing.Point(3, 18);
            this.txtDescr.Multiline = true;
            this.txtDescr.Name = "txtDescr";
            this.txtDescr.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtDescr.Size = new System.Drawing.Size(383, 129);
            this.txtDescr.TabIndex = 0;
            this.txtDescr.WordWrap = false;
            // 
            // worker
            // 
            this.worker.WorkerReportsProgress = true;
            this.worker.WorkerSupportsCancellation = true;
            // 
            // UploadDictsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(389, 364);
            this.Controls.Add(this.gboxDescr);
            this.Controls.Add(this.gboxDictManagers);
            this.Controls.Add(this.pnlButtons);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.Name = "UploadDictsDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Upload Custom Dictionaries";
            this.pnlButtons.ResumeLayout(false);
            this.gboxDictManagers.ResumeLayout(false);
            this.gboxDescr.ResumeLayout(false);
            this.gboxDescr.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.ProgressBar pBar;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnUpload;
        private System.Windows.Forms.GroupBox gboxDictManagers;
        private System.Windows.Forms.ListBox lstDictManagers;
        private System.Windows.Forms.GroupBox gboxDescr;
        private System.Windows.Forms.TextBox txtDescr;
        private System.ComponentModel.BackgroundWorker worker;
        private System.Windows.Forms.Label lblFileToUpload;
    }
}
