/*
 * Fills a list with the names of the files in the manuals folder and opens the selected one
 * through the shell on Open or a double-click. Only bare names are stored, so btnOpen_Click joins
 * the name back onto the folder path. It then checks that the system has an application for that
 * file type before launching it.
 */
using System;
using System.IO;
using System.Windows.Forms;
using calrivel.jbdict.tools;

namespace calrivel.jbdict.main
{
    /// <summary>
    /// Lists the manuals in the user's manuals folder and opens the chosen one with the program
    /// the system has for its file type.
    /// </summary>
    public class ShowManualsDialog : Form
    {
        System.ComponentModel.IContainer components;
        private Label lblManuals;
        private ListBox lstManuals;
        private Panel pnlButtons;
        private Button btnOpen;
        private Button btnClose;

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
            this.lblManuals = new System.Windows.Forms.Label();
            this.lstManuals = new System.Windows.Forms.ListBox();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnOpen = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblManuals
            // 
            this.lblManuals.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblManuals.Location = new System.Drawing.Point(0, 0);
            this.lblManuals.Name = "lblManuals";
            this.lblManuals.Padding = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.lblManuals.Size = new System.Drawing.Size(381, 28);
            this.lblManuals.TabIndex = 0;
            this.lblManuals.Text = "Available Manuals:";
            // 
            // lstManuals
            // 
            this.lstManuals.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstManuals.FormattingEnabled = true;
            this.lstManuals.IntegralHeight = false;
            this.lstManuals.Location = new System.Drawing.Point(0, 28);
            this.lstManuals.Name = "lstManuals";
            this.lstManuals.Size = new System.Drawing.Size(381, 194);
            this.lstManuals.TabIndex = 1;
            this.lstManuals.DoubleClick += new System.EventHandler(this.btnOpen_Click);
            // 
            // btnOpen
            // 
            this.btnOpen.Location = new System.Drawing.Point(82, 7);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(95, 33);
            this.btnOpen.TabIndex = 0;
            this.btnOpen.Text = "&Open";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(204, 7);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(95, 33);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnOpen);
            this.pnlButtons.Controls.Add(this.btnClose);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 222);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(381, 43);
            this.pnlButtons.TabIndex = 2;
            // 
            // ShowManualsDialog
            // 
            this.AcceptButton = this.btnOpen;
            this.CancelButton = this.btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(381, 265);
            this.Controls.Add(this.lstManuals);
            this.Controls.Add(this.lblManuals);
            this.Controls.Add(this.pnlButtons);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ShowManualsDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Manuals";
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public ShowManualsDialog()
        {
            InitializeComponent();

            this.Icon = ResUtils.GetApplicationIcon();

            // The list holds file names only; the folder is added again when one is opened.
            string[] arFiles = Directory.GetFiles(Globals.GetAppManualsDir());
            // Ordinal, case-insensitive order: "guide.pdf" sorts before "Intro.pdf" because g
            // comes before i whatever the case.
            Array.Sort(arFiles, StringComparer.OrdinalIgnoreCase);
            foreach (string sFile in arFiles)
            {
                lstManuals.Items.Add(Path.GetFileName(sFile));
            }

            if (lstManuals.Items.Count > 0)
            {
                lstManuals.SelectedIndex = 0;
            }
            else
            {
                // With an empty folder the label names the folder searched and Open is disabled; a
                // double-click then finds no selection and does nothing.
                lblManuals.Text = "No manuals found in " + Globals.GetAppManualsDir();
                btnOpen.Enabled = false;
            }
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            // Double-click shares this handler, so it can arrive with nothing selected.
            if (lstManuals.SelectedIndex < 0)
            {
                return;
            }
            try
            {
                String sManualFile = Globals.GetAppManualsDir() + Path.DirectorySeparatorChar + (string)lstManuals.SelectedItem;
                String str_App = WinUtils.GetDocShellOpenerApp(sManualFile);
                // Checked first so a file type with no opener gives a message naming the file
                // rather than a shell launch.
                if (str_App == null || str_App.Length == 0)
                {
                    throw new Exception("No application configured to open manual: " + sManualFile);
                }
                WinUtils.RunShellProcess(sManualFile, null);
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }
    }
}
