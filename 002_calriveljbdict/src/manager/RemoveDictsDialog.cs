/*
 * Lists the translations of the provider from DictionaryProviderFactory.GetOtherProvider when the
 * form loads. After a selection and a confirmation, it deletes that translation's files from the
 * provider's dictionaries folder. The dialog closes with DialogResult.OK only once every delete
 * has gone through. A missing selection, a declined confirmation or a failed delete leaves it
 * open.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using calrivel.jbdict.factory;
using calrivel.jbdict.tools;

namespace calrivel.jbdict.manager
{
	/// <summary>
	/// Lists the OTHER dictionary sets; OK deletes the chosen set's descriptor and its dictionary
	/// files (with their index and extra-words files) and closes with DialogResult.OK.
	/// </summary>
	public class RemoveDictsDialog : Form
	{
		private System.ComponentModel.IContainer components;
		private GroupBox gboxDictSets;
		private ListBox lstDictSets;
		private Panel pnlButtons;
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
			this.gboxDictSets = new System.Windows.Forms.GroupBox();
			this.lstDictSets = new System.Windows.Forms.ListBox();
			this.pnlButtons = new System.Windows.Forms.Panel();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.gboxDictSets.SuspendLayout();
			this.pnlButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// gboxDictSets
			// 
			this.gboxDictSets.Controls.Add(this.lstDictSets);
			this.gboxDictSets.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gboxDictSets.Location = new System.Drawing.Point(0, 0);
			this.gboxDictSets.Name = "gboxDictSets";
			this.gboxDictSets.Size = new System.Drawing.Size(381, 222);
			this.gboxDictSets.TabIndex = 0;
			this.gboxDictSets.TabStop = false;
			this.gboxDictSets.Text = "Dictionary set to remove:";
			// 
			// lstDictSets
			// 
			this.lstDictSets.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstDictSets.FormattingEnabled = true;
			this.lstDictSets.Location = new System.Drawing.Point(3, 18);
			this.lstDictSets.Name = "lstDictSets";
			this.lstDictSets.Size = new System.Drawing.Size(375, 201);
			this.lstDictSets.TabIndex = 0;
			// 
			// pnlButtons
			// 
			this.pnlButtons.Controls.Add(this.btnOK);
			this.pnlButtons.Controls.Add(this.btnCancel);
			this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlButtons.Location = new System.Drawing.Point(0, 222);
			this.pnlButtons.Name = "pnlButtons";
			this.pnlButtons.Size = new System.Drawing.Size(381, 43);
			this.pnlButtons.TabIndex = 1;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(85, 5);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(95, 33);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "Remove";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(200, 5);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(95, 33);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// RemoveDictsDialog
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(381, 265);
			this.Controls.Add(this.gboxDictSets);
			this.Controls.Add(this.pnlButtons);
			this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RemoveDictsDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Remove Dictionary Set";
			this.gboxDictSets.ResumeLayout(false);
			this.pnlButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		public RemoveDictsDialog()
		{
			InitializeComponent();

			this.Icon = ResUtils.GetApplicationIcon();

			this.Load += new EventHandler(this.RemoveDictsDialog_Load);
		}

		private void RemoveDictsDialog_Load(object sender, EventArgs e)
		{
			try
			{
				IDictionaryProvider otherProv = DictionaryProviderFactory.GetOtherProvider();
				foreach (string sTran in otherProv.GetTranslationsList())
				{
					lstDictSets.Items.Add(sTran);
				}
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				// Focus moves to the list before throwing so the error shown by the catch points
				// the user at it.
				if (lstDictSets.SelectedIndex < 0)
				{
					lstDictSets.Focus();
					throw new Exception("Please select the dictionary set to remove!");
				}
				if (!Globals.AskAreYouSure())
				{
					return;
				}
				RemoveDictSet((string)lstDictSets.SelectedItem);

				DialogResult = DialogResult.OK;
				Close();
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}

		/// <summary>
		/// Deletes the set's descriptor and dictionary files; the resolver assembly stays, since
		/// another set may name it.
		/// </summary>
		private void RemoveDictSet(string sTranslation)
		{
			IDictionaryProvider otherProv = DictionaryProviderFactory.GetOtherProvider();
			string sDir = DictUtils.GetDictionariesDir(otherProv.GetProviderShortName()) + Path.DirectorySeparatorChar;

			ArrayList alFiles = new ArrayList();
			foreach (string sDictName in otherProv.GetDictionariesList(sTranslation))
			{
				string sDictFile = otherProv.GetDictionaryFile(sTranslation, sDictName);
				alFiles.Add(sDictFile);
				// Each dictionary file brings two companions: for "en.dict" the list also gets
				// "en.dict.index" and "en.dict.extra".
				alFiles.Add(sDictFile + ".index");
				alFiles.Add(sDictFile + ".extra");
			}
			alFiles.Add(otherProv.GetTranslationFiles(sTranslation)[0]);

			foreach (string sFile in alFiles)
			{
				// Names are relative to sDir; empty names and files not present are passed over
				// without error. A delete that throws stops the loop, and the files before it are
				// already gone.
				if (sFile != null && sFile.Length > 0 && File.Exists(sDir + sFile))
				{
					File.Delete(sDir + sFile);
				}
			}
		}
	}
}
