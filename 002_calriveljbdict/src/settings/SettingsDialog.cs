/*
 * Copies the current DictSettings into the controls when the dialog is built and writes them back
 * only when OK passes its folder check. The font and folder pickers change only the dialog's own
 * state until then. Cancel, the close box or a failed check leave DictSettings untouched and
 * ClosedWithOk false, and the caller reads that flag after the dialog has closed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using calrivel.jbdict.tools;

namespace calrivel.jbdict.settings
{
	/// <summary>
	/// Edits the DictSettings of the main window: list and history lengths, the font, the
	/// dictionary folder (and whether the dictionaries move with it), auto-select and the proxy.
	/// OK writes them and sets ClosedWithOk; the main window applies them.
	/// </summary>
	public class SettingsDialog : Form
	{
		private System.ComponentModel.IContainer components;
		private Label lblWordList;
		private NumericUpDown numWordList;
		private Label lblHistory;
		private NumericUpDown numHistory;
		private Label lblFont;
		private TextBox txtFont;
		private Button btnChooseFont;
		private CheckBox cbFontSelected;
		private Label lblDictDir;
		private TextBox txtDictDir;
		private Button btnChooseDir;
		private CheckBox cbMoveDicts;
		private CheckBox cbAutoSelect;
		private Label lblProxy;
		private TextBox txtProxy;
		private Button btnOK;
		private Button btnCancel;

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
			this.lblWordList = new System.Windows.Forms.Label();
			this.numWordList = new System.Windows.Forms.NumericUpDown();
			this.lblHistory = new System.Windows.Forms.Label();
			this.numHistory = new System.Windows.Forms.NumericUpDown();
			this.lblFont = new System.Windows.Forms.Label();
			this.txtFont = new System.Windows.Forms.TextBox();
			this.btnChooseFont = new System.Windows.Forms.Button();
			this.cbFontSelected = new System.Windows.Forms.CheckBox();
			this.lblDictDir = new System.Windows.Forms.Label();
			this.txtDictDir = new System.Windows.Forms.TextBox();
			this.btnChooseDir = new System.Windows.Forms.Button();
			this.cbMoveDicts = new System.Windows.Forms.CheckBox();
			this.cbAutoSelect = new System.Windows.Forms.CheckBox();
			this.lblProxy = new System.Windows.Forms.Label();
			this.txtProxy = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numWordList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numHistory)).BeginInit();
			this.SuspendLayout();
			// 
			// lblWordList
			// 
			this.lblWordList.Location = new System.Drawing.Point(12, 14);
			this.lblWordList.Name = "lblWordList";
			this.lblWordList.Size = new System.Drawing.Size(250, 20);
			this.lblWordList.TabIndex = 0;
			this.lblWordList.Text = "Words in the word list:";
			// 
			// numWordList
			// 
			this.numWordList.Location = new System.Drawing.Point(270, 12);
			this.numWordList.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
			this.numWordList.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numWordList.Name = "numWordList";
			this.numWordList.Size = new System.Drawing.Size(80, 22);
			this.numWordList.TabIndex = 1;
			this.numWordList.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// lblHistory
			// 
			this.lblHistory.Location = new System.Drawing.Point(12, 44);
			this.lblHistory.Name = "lblHistory";
			this.lblHistory.Size = new System.Drawing.Size(250, 20);
			this.lblHistory.TabIndex = 2;
			this.lblHistory.Text = "Words in the history:";
			// 
			// numHistory
			// 
			this.numHistory.Location = new System.Drawing.Point(270, 42);
			this.numHistory.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
			this.numHistory.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numHistory.Name = "numHistory";
			this.numHistory.Size = new System.Drawing.Size(80, 22);
			this.numHistory.TabIndex = 3;
			this.numHistory.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// lblFont
			// 
			this.lblFont.Location = new System.Drawing.Point(12, 76);
			this.lblFont.Name = "lblFont";
			this.lblFont.Size = new System.Drawing.Size(100, 20);
			this.lblFont.TabIndex = 4;
			this.lblFont.Text = "Font:";
			// 
			// txtFont
			// 
			this.txtFont.Location = new System.Drawing.Point(12, 99);
			this.txtFont.Name = "txtFont";
			this.txtFont.ReadOnly = true;
			this.txtFont.Size = new System.Drawing.Size(360, 22);
			this.txtFont.TabIndex = 5;
			// 
			// btnChooseFont
			// 
			this.btnChooseFont.Location = new System.Drawing.Point(378, 98);
			this.btnChooseFont.Name = "btnChooseFont";
			this.btnChooseFont.Size = new System.Drawing.Size(34, 24);
			this.btnChooseFont.TabIndex = 6;
			this.btnChooseFont.Text = "...";
			this.btnChooseFont.UseVisualStyleBackColor = true;
			this.btnChooseFont.Click += new System.EventHandler(this.btnChooseFont_Click);
			// 
			// cbFontSelected
			// 
			this.cbFontSelected.Location = new System.Drawing.Point(12, 127);
			this.cbFontSelected.Name = "cbFontSelected";
			this.cbFontSelected.Size = new System.Drawing.Size(400, 22);
			this.cbFontSelected.TabIndex = 7;
			this.cbFontSelected.Text = "Always use this font (no automatic font switching)";
			this.cbFontSelected.UseVisualStyleBackColor = true;
			// 
			// lblDictDir
			// 
			this.lblDictDir.Location = new System.Drawing.Point(12, 160);
			this.lblDictDir.Name = "lblDictDir";
			this.lblDictDir.Size = new System.Drawing.Size(200, 20);
			this.lblDictDir.TabIndex = 8;
			this.lblDictDir.Text = "Dictionary folder:";
			// 
			// txtDictDir
			// 
			this.txtDictDir.Location = new System.Drawing.Point(12, 183);
			this.txtDictDir.Name = "txtDictDir";
			this.txtDictDir.Size = new System.Drawing.Size(360, 22);
			this.txtDictDir.TabIndex = 9;
			// 
			// btnChooseDir
			// 
			this.btnChooseDir.Location = new System.Drawing.Point(378, 182);
			this.btnChooseDir.Name = "btnChooseDir";
			this.btnChooseDir.Size = new System.Drawing.Size(34, 24);
			this.btnChooseDir.TabIndex = 10;
			this.btnChooseDir.Text = "...";
			this.btnChooseDir.UseVisualStyleBackColor = true;
			this.btnChooseDir.Click += new System.EventHandler(this.btnChooseDir_Click);
			// 
			// cbMoveDicts
			// 
			this.cbMoveDicts.Location = new System.Drawing.Point(12, 211);
			this.cbMoveDicts.Name = "cbMoveDicts";
			this.cbMoveDicts.Size = new System.Drawing.Size(400, 22);
			this.cbMoveDicts.TabIndex = 11;
			this.cbMoveDicts.Text = "Move the dictionaries when the folder changes";
			this.cbMoveDicts.UseVisualStyleBackColor = true;
			// 
			// cbAutoSelect
			// 
			this.cbAutoSelect.Location = new System.Drawing.Point(12, 239);
			this.cbAutoSelect.Name = "cbAutoSelect";
			this.cbAutoSelect.Size = new System.Drawing.Size(400, 22);
			this.cbAutoSelect.TabIndex = 12;
			this.cbAutoSelect.Text = "Select the dictionary of a word automatically";
			this.cbAutoSelect.UseVisualStyleBackColor = true;
			// 
			// lblProxy
			// 
			this.lblProxy.Location = new System.Drawing.Point(12, 272);
			this.lblProxy.Name = "lblProxy";
			this.lblProxy.Size = new System.Drawing.Size(400, 20);
			this.lblProxy.TabIndex = 13;
			this.lblProxy.Text = "HTTP proxy (e.g. http://localhost:3128, empty for none):";
			// 
			// txtProxy
			// 
			this.txtProxy.Location = new System.Drawing.Point(12, 295);
			this.txtProxy.Name = "txtProxy";
			this.txtProxy.Size = new System.Drawing.Size(400, 22);
			this.txtProxy.TabIndex = 14;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(110, 332);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(95, 33);
			this.btnOK.TabIndex = 15;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(220, 332);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(95, 33);
			this.btnCancel.TabIndex = 16;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// SettingsDialog
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(424, 377);
			this.Controls.Add(this.lblWordList);
			this.Controls.Add(this.numWordList);
			this.Controls.Add(this.lblHistory);
			this.Controls.Add(this.numHistory);
			this.Controls.Add(this.lblFont);
			this.Controls.Add(this.txtFont);
			this.Controls.Add(this.btnChooseFont);
			this.Controls.Add(this.cbFontSelected);
			this.Controls.Add(this.lblDictDir);
			this.Controls.Add(this.txtDictDir);
			this.Controls.Add(this.btnChooseDir);
			this.Controls.Add(this.cbMoveDicts);
			this.Controls.Add(this.cbAutoSelect);
			this.Controls.Add(this.lblProxy);
			this.Controls.Add(this.txtProxy);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SettingsDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Settings";
			((System.ComponentModel.ISupportInitialize)(this.numWordList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numHistory)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Set only on a successful OK; it stays false for Cancel, the close box or a failed check.
		/// </summary>
		private bool bClosedWithOk = false;
		/// <summary>
		/// Holds the picked font until OK; txtFont only shows its name and size.
		/// </summary>
		private Font fontChosen;

		public SettingsDialog()
		{
			InitializeComponent();

			this.Icon = ResUtils.GetApplicationIcon();

			// Clamps the stored lengths into the spinners' 1..1000 range, because assigning Value
			// outside it throws; e.g. 0 becomes 1 and 5000 becomes 1000.
			numWordList.Value = Math.Max(numWordList.Minimum, Math.Min(numWordList.Maximum, DictSettings.WordListLength));
			numHistory.Value = Math.Max(numHistory.Minimum, Math.Min(numHistory.Maximum, DictSettings.HistoryListLength));
			fontChosen = DictSettings.Font;
			txtFont.Text = fontChosen.Name + ", " + fontChosen.SizeInPoints + " pt";
			cbFontSelected.Checked = DictSettings.IsFontSelected;
			txtDictDir.Text = DictSettings.DictionaryDirectory;
			cbMoveDicts.Checked = DictSettings.MoveDictionaryOnDirectoryChange;
			cbAutoSelect.Checked = DictSettings.DictionaryAutoSelect;
			txtProxy.Text = DictSettings.HttpProxyUri;
		}

		private void btnChooseFont_Click(object sender, EventArgs e)
		{
			FontDialog dlgFont = new FontDialog();
			// Opens on the font chosen so far in this dialog, not on the saved one.
			dlgFont.Font = fontChosen;
			if (dlgFont.ShowDialog(this) == DialogResult.OK)
			{
				fontChosen = dlgFont.Font;
				txtFont.Text = fontChosen.Name + ", " + fontChosen.SizeInPoints + " pt";
				// A font the user picks is kept for every word.
				cbFontSelected.Checked = true;
			}
		}

		private void btnChooseDir_Click(object sender, EventArgs e)
		{
			FolderBrowserDialog dlgFolder = new FolderBrowserDialog();
			// Starts browsing at whatever folder is typed in the box.
			dlgFolder.SelectedPath = txtDictDir.Text;
			if (dlgFolder.ShowDialog(this) == DialogResult.OK)
			{
				txtDictDir.Text = dlgFolder.SelectedPath;
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				string sDictDir = txtDictDir.Text.Trim();
				// An empty or whitespace-only folder stops the save: focus returns to the box, and
				// the throw lands in the catch below, which shows the message and keeps the dialog
				// open with nothing written.
				if (sDictDir.Length == 0)
				{
					txtDictDir.Focus();
					throw new Exception("Please choose the dictionary folder!");
				}

				// Settings are written one by one; if a setter throws, the ones before it stay
				// changed and the dialog stays open.
				DictSettings.WordListLength = (int)numWordList.Value;
				DictSettings.HistoryListLength = (int)numHistory.Value;
				if (!fontChosen.Equals(DictSettings.Font))
				{
					DictSettings.Font = fontChosen;
				}
				DictSettings.IsFontSelected = cbFontSelected.Checked;
				DictSettings.DictionaryDirectory = sDictDir;
				DictSettings.MoveDictionaryOnDirectoryChange = cbMoveDicts.Checked;
				DictSettings.DictionaryAutoSelect = cbAutoSelect.Checked;
				DictSettings.HttpProxyUri = txtProxy.Text.Trim();

				bClosedWithOk = true;
				// OK has no DialogResult, so a modal Close makes ShowDialog report Cancel; callers
				// must test ClosedWithOk instead.
				Close();
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}

		public bool ClosedWithOk
		{
			get { return bClosedWithOk; }
		}
	}
}
