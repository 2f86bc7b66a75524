namespace calrivel.jbdict.pdasync
{
    partial class SendDictsToPdaDialog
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
            this.gboxDictManagers = new System.Windows.Forms.GroupBox();
            this.lstDictManagers = new System.Windows.Forms.ListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.gboxPdaPartner = new System.Windows.Forms.GroupBox();
            this.lblDeviceConnected = new System.Windows.Forms.Label();
            this.gboxDictionaries = new System.Windows.Forms.GroupBox();
            this.lstDictionaries = new System.Windows.Forms.CheckedListBox();
            this.gboxDictManagers.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.gboxPdaPartner.SuspendLayout();
            this.gboxDictionaries.SuspendLayout();
            this.SuspendLayout();
            // gboxDictManagers
            this.gboxDictManagers.Controls.Add(this.lstDictManagers);
            this.gboxDictManagers.Dock = System.Windows.Forms.DockStyle.Top;
            this.gboxDictManagers.Location = new System.Drawing.Point(0, 0);
            this.gboxDictManagers.Name = "gboxDictManagers";
            this.gboxDictManagers.Size = new System.Drawing.Size(381, 153);
            this.gboxDictManagers.TabIndex = 0;
            this.gboxDictManagers.TabStop = false;
            this.gboxDictManagers.Text = "Used Translations:";
            // lstDictManagers
            this.lstDictManagers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstDictManagers.FormattingEnabled = true;
            this.lstDictManagers.ItemHeight = 16;
            this.lstDictManagers.Location = new System.Drawing.Point(3, 18);
            this.lstDictManagers.Name = "lstDictManagers";
            this.lstDictManagers.Size = new System.Drawing.Size(375, 132);
            this.lstDictManagers.TabIndex = 0;
            // btnOK
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOK.Location = new System.Drawing.Point(74, 6);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(95, 33);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // btnCancel
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(202, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(95, 33);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // pnlButtons
            this.pnlButtons.Controls.Add(this.btnOK);
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 389);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(381, 48);
            this.pnlButtons.TabIndex = 4;
            // gboxPdaPartner
            this.gboxPdaPartner.Controls.Add(this.lblDeviceConnected);
            this.gboxPdaPartner.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.gboxPdaPartner.Location = new System.Drawing.Point(0, 334);
            this.gboxPdaPartner.Name = "gboxPdaPartner";
            this.gboxPdaPartner.Size = new System.Drawing.Size(381, 55);
            this.gboxPdaPartner.TabIndex = 5;
            this.gboxPdaPartner.TabStop = false;
            this.gboxPdaPartner.Text = "PDA Device:";
            // lblDeviceConnected
            this.lblDeviceConnected.AutoSize = true;
            this.lblDeviceConnected.Location = new System.Drawing.Point(12, 18);
            this.lblDeviceConnected.Name = "lblDeviceConnected";
            this.lblDeviceConnected.Size = new System.Drawing.Size(20, 16);
            this.lblDeviceConnected.TabIndex = 0;
            this.lblDeviceConnected.Text = "   ";
            // gboxDictionaries
            this.gboxDictionaries.Controls.Add(this.lstDictionaries);
            this.gboxDictionaries.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gboxDictionaries.Location = new System.Drawing.Point(0, 153);
            this.gboxDictionaries.Name = "gboxDictionaries";
            this.gboxDictionaries.Size = new System.Drawing.Size(381, 181);
            this.gboxDictionaries.TabIndex = 7;
            this.gboxDictionaries.TabStop = false;
            this.gboxDictionaries.Text = "Used Dictionaries:";
            // lstDictionaries
            this.lstDictionaries.CheckOnClick = true;
            this.lstDictionaries.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstDictionaries.FormattingEnabled = true;
            this.lstDictionaries.Location = new System.Drawing.Point(3, 18);
            this.lstDictionaries.Name = "lstDictionaries";
            this.lstDictionaries.Size = new System.Drawing.Size(375, 157);
            this.lstDictionaries.TabIndex = 0;
            // SendDictsToPdaDialog
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(381, 437);
            this.Controls.Add(this.gboxDictionaries);
            this.Controls.Add(this.gboxPdaPartner);
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.gboxDictManagers);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.Name = "SendDictsToPdaDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Choose Dictionaries to PDA";
            this.gboxDictManagers.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.gboxPdaPartner.ResumeLayout(false);
            this.gboxPdaPartner.PerformLayout();
            this.gboxDictionaries.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gboxDictManagers;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ListBox lstDictManagers;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.GroupBox gboxPdaPartner;
        private System.Windows.Forms.GroupBox gboxDictionaries;
        private System.Windows.Forms.CheckedListBox lstDictionaries;
        private System.Windows.Forms.Label lblDeviceConnected;
    }
}
