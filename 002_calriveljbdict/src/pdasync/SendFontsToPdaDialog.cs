/*
 * Lets the user pick a font, previews it, and on OK copies that font file and two small metadata
 * files to a connected device over RAPI. On load, the dialog checks whether a device is present,
 * shows the result, and then loads the saved dictionary font into the sample box. The chosen font
 * is held only in the sample box's Font, which btnOK_Click reads back. Each RAPI object is
 * disconnected in a finally block. After the dialog closes, the caller reads ClosedWithOk to learn
 * whether the copy finished.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using OpenNETCF.Desktop.Communication;
using calrivel.jbdict.tools;
using System.IO;
using calrivel.jbdict.settings;

namespace calrivel.jbdict.pdasync
    {
    public class SendFontsToPdaDialog : System.Windows.Forms.Form
        {
        private System.ComponentModel.IContainer components;
        private GroupBox gboxFont;
        private TextBox txtFontSample;
        private Button btnChooseFont;
        private Label txtFontFamily;
        private Panel pnlButtons;
        private Button btnOK;
        private Button btnCancel;
        private GroupBox gboxPdaPartner;
        private Label lblDeviceConnected;
        /// <summary>
        /// Set to true only after every copy has succeeded and the confirmation has been shown;
        /// ClosedWithOk exposes it.
        /// </summary>
        private Boolean bClosedWithOK = false;

        protected override void Dispose(bool disposing)
            {
            if (disposing && (components != null))
                {
                components.Dispose();
                }
            base.Dispose(disposing);
            }

        private void InitializeComponent()
            {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SendFontsToPdaDialog));
            this.gboxFont = new System.Windows.Forms.GroupBox();
            this.txtFontSample = new System.Windows.Forms.TextBox();
            this.btnChooseFont = new System.Windows.Forms.Button();
            this.txtFontFamily = new System.Windows.Forms.Label();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gboxPdaPartner = new System.Windows.Forms.GroupBox();
            this.lblDeviceConnected = new System.Windows.Forms.Label();
            this.gboxFont.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.gboxPdaPartner.SuspendLayout();
            this.SuspendLayout();
            // 
            // gboxFont
            // 
            this.gboxFont.Controls.Add(this.txtFontSample);
            this.gboxFont.Controls.Add(this.btnChooseFont);
            this.gboxFont.Controls.Add(this.txtFontFamily);
            this.gboxFont.Dock = System.Windows.Forms.DockStyle.Top;
            this.gboxFont.Location = new System.Drawing.Point(0, 0);
            this.gboxFont.Name = "gboxFont";
            this.gboxFont.Size = new System.Drawing.Size(415, 81);
            this.gboxFont.TabIndex = 11;
            this.gboxFont.TabStop = false;
            this.gboxFont.Text = "Font:";
            // 
            // txtFontSample
            // 
            this.txtFontSample.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFontSample.Location = new System.Drawing.Point(12, 53);
            this.txtFontSample.Name = "txtFontSample";
            this.txtFontSample.Size = new System.Drawing.Size(397, 22);
            this.txtFontSample.TabIndex = 13;
            this.txtFontSample.Text = "Font Sample - You can type here";
            // 
            // btnChooseFont
            // 
            this.btnChooseFont.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnChooseFont.Image = ((System.Drawing.Image)(resources.GetObject("btnChooseFont.Image")));
            this.btnChooseFont.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnChooseFont.Location = new System.Drawing.Point(339, 18);
            this.btnChooseFont.Name = "btnChooseFont";
            this.btnChooseFont.Size = new System.Drawing.Size(70, 23);
            this.btnChooseFont.TabIndex = 6;
            this.btnChooseFont.Text = "choose";
            this.btnChooseFont.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnChooseFont.UseVisualStyleBackColor = true;
            this.btnChooseFont.Click += new System.EventHandler(this.btnChooseFont_Click);
            // 
            // txtFontFamily
            // 
            this.txtFontFamily.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFontFamily.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtFontFamily.Location = new System.Drawing.Point(12, 18);
            this.txtFontFamily.Name = "txtFontFamily";
            this.txtFontFamily.Size = new System.Drawing.Size(321, 23);
            this.txtFontFamily.TabIndex = 5;
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnOK);
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 143);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(415, 48);
            this.pnlButtons.TabIndex = 12;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOK.Location = new System.Drawing.Point(74, 6);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(95, 33);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(236, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(95, 33);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // gboxPdaPartner
            // 
            this.gboxPdaPartner.Controls.Add(this.lblDeviceConnected);
            this.gboxPdaPartner.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gboxPdaPartner.Location = new System.Drawing.Point(0, 81);
            this.gboxPdaPartner.Name = "gboxPdaPartner";
            this.gboxPdaPartner.Size = new System.Drawing.Size(415, 62);
            this.gboxPdaPartner.TabIndex = 13;
            this.gboxPdaPartner.TabStop = false;
            this.gboxPdaPartner.Text = "PDA Device:";
            // 
            // lblDeviceConnected
            // 
            this.lblDeviceConnected.AutoSize = true;
            this.lblDeviceConnected.Location = new System.Drawing.Point(12, 18);
            this.lblDeviceConnected.Name = "lblDeviceConnected";
            this.lblDeviceConnected.Size = new System.Drawing.Size(20, 16);
            this.lblDeviceConnected.TabIndex = 1;
            this.lblDeviceConnected.Text = "   ";
            // 
            // SendFontsToPdaDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(415, 191);
            this.Controls.Add(this.gboxPdaPartner);
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.gboxFont);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.Name = "SendFontsToPdaDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Send Font to PDA";
            this.gboxFont.ResumeLayout(false);
            this.gboxFont.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.gboxPdaPartner.ResumeLayout(false);
            this.gboxPdaPartner.PerformLayout();
            this.ResumeLayout(false);

            }

        public SendFontsToPdaDialog()
            {
            InitializeComponent();

            this.Icon = ResUtils.GetApplicationIcon();
            // The Load handler is attached here in code rather than in InitializeComponent.
            this.Load += new EventHandler(SendFontsToPdaDialog_Load);
            }

        /// <summary>
        /// Errors from RAPI are caught by the inner try, so a missing sync stack only changes the
        /// status text and the font preview still loads; the outer catch covers the remaining
        /// steps, such as reading DictSettings.Font.
        /// </summary>
        private void SendFontsToPdaDialog_Load(object sender, EventArgs e)
            {
            try
                {
                lblDeviceConnected.Text = string.Empty;

                RAPI rapi = null;

                try
                    {

                    rapi = new RAPI();
                    // Presence is checked without calling Connect; the finally block still
                    // disconnects if a connection is open.
                    if (rapi.DevicePresent)
                        {
                        lblDeviceConnected.Text = "The device is connected";
                        }
                    else
                        {
                        lblDeviceConnected.Text = "Please connect the device";
                        }
                    }
                catch (Exception s)
                    {
                    Globals.LogError(s);
                    lblDeviceConnected.Text = "The ActiveSync (or Mobile Center) seam not to be installed.";
                    }
                finally
                    {
                    if (rapi != null)
                        {
                        if (rapi.Connected)
                            {
                            //  VERY IMPORTANT!  You must call Disconnect when finished with the Rapi or your application will not close.
                            rapi.Disconnect();
                            }
                        }
                    // Setting rapi to null leaves nothing for later code to reuse.
                    rapi = null;
                    }

                Font font = DictSettings.Font;
                SetFontSample(font);
                }
            catch (Exception s)
                {
                Globals.ShowError(s);
                }
            }

        /// <summary>
        /// Puts the chosen font into the sample box and selects all its text, so the user's typing
        /// replaces the placeholder. The size is cast to int, so Tahoma at 10.5 pt shows as
        /// "Tahoma, 10 pt". The label keeps its own family and size and takes only the chosen
        /// style, such as bold or italic.
        /// </summary>
        private void SetFontSample(Font font)
            {
            this.txtFontSample.Font = font;
            this.txtFontSample.SelectionStart = 0;
            this.txtFontSample.SelectionLength = this.txtFontSample.Text.Length;
            this.txtFontFamily.Text = font.FontFamily.Name + ", " + ((int)font.Size) + " pt";
            this.txtFontFamily.Font = new Font(this.txtFontFamily.Font.FontFamily, this.txtFontFamily.Font.Size, font.Style);
            }

        private void btnChooseFont_Click(object sender, EventArgs e)
            {
            try
                {
                // The font dialog opens with the current sample font; if the user cancels, nothing
                // changes.
                FontDialog fd = new FontDialog();
                fd.Font = this.txtFontSample.Font;
                if (fd.ShowDialog(this) == DialogResult.OK)
                    {
                    SetFontSample(fd.Font);
                    }
                }
            catch (Exception s)
                {
                Globals.ShowError(s);
                }
            }

        private void cmbPdaPartner_SelectedIndexChanged(object sender, EventArgs e)
            {
            }

        /// <summary>
        /// Order of steps: resolve the font file, require a device, connect, create the folders,
        /// copy the font, send the list file, send the sync file, disconnect, confirm, close. Any
        /// exception shows an error and leaves the dialog open with bClosedWithOK unchanged.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
            {

            RAPI rapi = null;

            try
                {

                this.Cursor = Cursors.WaitCursor;

                Font font = this.txtFontSample.Font;
                string fontName = font.FontFamily.Name;
                string fontFile = FontUtils.GetFontFileName(font);

                // No RAPI connection exists yet here; the error keeps the dialog open.
                if (fontFile == null || fontFile.Length == 0)
                    {
                    throw new Exception("The file of the font '" + fontName + "' is not found.");
                    }

                rapi = new RAPI();
                if (!rapi.DevicePresent)
                    {
                    throw new Exception("Please connect the device");
                    }
                rapi.Connect();

                //  Make sure the device folders support fonts are created:
                String destDir = @"\My Documents\JBdictionary\";
                // The parent folder is created before its fonts subfolder, so the child always has
                // an existing parent.
                if (!rapi.DeviceFileExists(destDir))
                    {
                    rapi.CreateDeviceDirectory(destDir);
                    }
                destDir += @"fonts\";
                if (!rapi.DeviceFileExists(destDir))
                    {
                    rapi.CreateDeviceDirectory(destDir);
                    }

                //  Copy the font:
                String systemFontsDir = FontUtils.GetSystemFontsDir();

                List<SyncFileInfo> listFonts = new List<SyncFileInfo>();

                // Example: fontFile "tahoma.ttf" gives systemFontsDir plus "\tahoma.ttf" as the
                // source and "\My Documents\JBdictionary\fonts\tahoma.ttf" on the device.
                String srcPath = systemFontsDir + Path.DirectorySeparatorChar + fontFile;
                String destPath = destDir + fontFile;

                // The final true allows an existing device file to be overwritten; the two copies
                // below do the same.
                rapi.CopyFileToDevice(srcPath, destPath, true);

                // The list holds exactly one entry: the font's file name paired with its family
                // name as description.
                SyncFileInfo f = new SyncFileInfo();
                f.FileName = fontFile;
                f.FileDesc = fontName;
                listFonts.Add(f);

                //  Create the fonts meta-data file
                String localFontListFilePath = Globals.GetAppTempDir() + Path.DirectorySeparatorChar + "fonts.jblist";
                // The list is written to the app temp folder, copied to the device, then the local
                // copy is deleted; any exception before the delete leaves the temp file in place.
                SyncFileUtils.SaveFileList(listFonts, localFontListFilePath);
                String deviceFontnListFilePath = destDir + "fonts.jblist";
                rapi.CopyFileToDevice(localFontListFilePath, deviceFontnListFilePath, true);
                File.Delete(localFontListFilePath);

                //  Create the fonts sync file
                String localFontsSyncFilePath = Globals.GetAppTempDir() + Path.DirectorySeparatorChar + "fonts.jbsync";
                // The sync marker's content is the literal word "fonts", written as UTF-8.
                File.WriteAllText(localFontsSyncFilePath, "fonts", System.Text.Encoding.UTF8);
                String deviceFontsSyncFilePath = destDir + "fonts.jbsync";
                rapi.CopyFileToDevice(localFontsSyncFilePath, deviceFontsSyncFilePath, true);
                File.Delete(localFontsSyncFilePath);


                // Disconnecting here, before the modal message, releases the device early; nulling
                // rapi keeps the finally block from disconnecting again.
                if (rapi != null)
                    {
                    if (rapi.Connected)
                        {
                        //  VERY IMPORTANT!  You must call Disconnect when finished with the Rapi or your application will not close.
                        rapi.Disconnect();
                        }
                    }
                rapi = null;

                String msg = "The font '" + fontName + "' is copied to the PDA synchronization folder.\n" +
                    "Please check the Selrazo Dictionary on your device.";

                Globals.ShowMessage(msg);

                // The flag is set before Close so ClosedWithOk already reads true when the caller
                // checks it.
                this.bClosedWithOK = true;
                this.Close();
                }
            catch (Exception s)
                {
                // The cursor is restored before the error box so the wait cursor is not shown
                // during the message.
                this.Cursor = Cursors.Default;

                Globals.ShowError(s);
                }
            finally
                {
                if (rapi != null)
                    {
                    if (rapi.Connected)
                        {
                        //  VERY IMPORTANT!  You must call Disconnect when finished with the Rapi or your application will not close.
                        rapi.Disconnect();
                        }
                    }
                rapi = null;
                this.Cursor = Cursors.Default;
                }
            }

        private void btnCancel_Click(object sender, EventArgs e)
            {
            try
                {
                // btnCancel also has DialogResult.Cancel from the designer; this handler still
                // clears the flag explicitly before closing.
                this.bClosedWithOK = false;
                this.Close();
                }
            catch (Exception s)
                {
                Globals.ShowError(s);
                }
            }

        /// <summary>
        /// Read-only; false unless the OK path reached its end.
        /// </summary>
        public Boolean ClosedWithOk
            {
            get { return this.bClosedWithOK; }
            }

        }


    }
