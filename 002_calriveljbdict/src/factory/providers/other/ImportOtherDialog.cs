/*
 * A modal dialog that imports word/translation pairs from a text file, or from the first .txt
 * inside a zip archive, into the currently loaded dictionary. The Import click checks the input,
 * unpacks the zip if needed and passes an ImportDataHolder to a BackgroundWorker. The worker
 * parses the file, writes each word through DictUtils and reloads BinarySearcher, reporting
 * progress to the bar as it goes. bProgress is set on Import and cleared on completion, and
 * FormClosing refuses to close the dialog while it is set. The last chosen path is kept in the
 * "other" provider settings between openings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.IO;

using calrivel.jbdict.factory;
using calrivel.jbdict.settings;
using calrivel.jbdict.tools;
using calrivel.jbdict.manager;


namespace calrivel.jbdict.factory.providers.other
{
	public class ImportOtherDialog:Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnChooseFile;
		private System.Windows.Forms.Label lblImportFile;
		private System.Windows.Forms.Panel pnlButtons;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnImport;
		private System.Windows.Forms.Panel pnlImportFile;
		private System.Windows.Forms.TextBox txtImportFile;
		private System.Windows.Forms.Panel pnlFileFormat;
		private System.Windows.Forms.ComboBox cmbFileFormat;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ProgressBar pBar;
		private System.ComponentModel.BackgroundWorker worker;
		private System.Windows.Forms.Panel pnlTranslation;
		private System.Windows.Forms.TextBox txtTranslation;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Panel pnlDictionary;
		private System.Windows.Forms.TextBox txtDictionary;
		private System.Windows.Forms.Label label3;
		private IDictionaryProvider provider = null;
		/// <summary>
		/// Provider settings read in Load and written back in FormClosing; "importFile" holds the
		/// last chosen path.
		/// </summary>
		private Hashtable hmSettings = null;
		private bool bProgress = false;
		/// <summary>
		/// Written by the worker thread and read by RunWorkerCompleted on the UI thread for the
		/// success message.
		/// </summary>
		private int iWordsCount = 0;
		/// <summary>
		/// Becomes true only after an import that ends without error or cancel; exposed through
		/// DictMerged.
		/// </summary>
		private bool bDictMerged = false;
		private string sTranslation = string.Empty;
		private string sDictionary = string.Empty;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(calrivel.jbdict.factory.providers.other.ImportOtherDialog));
			this.btnChooseFile = new System.Windows.Forms.Button();
			this.lblImportFile = new System.Windows.Forms.Label();
			this.pnlButtons = new System.Windows.Forms.Panel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnImport = new System.Windows.Forms.Button();
			this.pnlImportFile = new System.Windows.Forms.Panel();
			this.txtImportFile = new System.Windows.Forms.TextBox();
			this.pnlFileFormat = new System.Windows.Forms.Panel();
			this.cmbFileFormat = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.pBar = new System.Windows.Forms.ProgressBar();
			this.worker = new System.ComponentModel.BackgroundWorker();
			this.pnlTranslation = new System.Windows.Forms.Panel();
			this.txtTranslation = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.pnlDictionary = new System.Windows.Forms.Panel();
			this.txtDictionary = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.gboxDecription = new System.Windows.Forms.GroupBox();
			this.txtDescription = new System.Windows.Forms.TextBox();
			this.pnlButtons.SuspendLayout();
			this.pnlImportFile.SuspendLayout();
			this.pnlFileFormat.SuspendLayout();
			this.pnlTranslation.SuspendLayout();
			this.pnlDictionary.SuspendLayout();
			this.gboxDecription.SuspendLayout();
			this.SuspendLayout();
			this.btnChooseFile.Dock = System.Windows.Forms.DockStyle.Right;
			this.btnChooseFile.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnChooseFile.Image = ((System.Drawing.Image)(resources.GetObject("btnChooseFile.Image")));
			this.btnChooseFile.Location = new System.Drawing.Point(459, 0);
			this.btnChooseFile.Name = "btnChooseFile";
			this.btnChooseFile.Size = new System.Drawing.Size(31, 24);
			this.btnChooseFile.TabIndex = 11;
			this.btnChooseFile.UseVisualStyleBackColor = true;
			this.btnChooseFile.Click += new System.EventHandler(this.btnChooseFile_Click);

			this.lblImportFile.Dock = System.Windows.Forms.DockStyle.Left;
			this.lblImportFile.Location = new System.Drawing.Point(0, 0);
			this.lblImportFile.Name = "lblImportFile";
			this.lblImportFile.Size = new System.Drawing.Size(109, 24);
			this.lblImportFile.TabIndex = 13;
			this.lblImportFile.Text = "Import File:";
			this.pnlButtons.Controls.Add(this.btnCancel);
			this.pnlButtons.Controls.Add(this.btnImport);
			this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlButtons.Location = new System.Drawing.Point(0, 221);
			this.pnlButtons.Name = "pnlButtons";
			this.pnlButtons.Size = new System.Drawing.Size(490, 47);
			this.pnlButtons.TabIndex = 14;
			this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.btnCancel.Location = new System.Drawing.Point(267, 6);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 35);
			this.btnCancel.TabIndex = 13;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.btnImport.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.btnImport.Location = new System.Drawing.Point(149, 6);
			this.btnImport.Name = "btnImport";
			this.btnImport.Size = new System.Drawing.Size(75, 35);
			this.btnImport.TabIndex = 12;
			this.btnImport.Text = "Import!";
			this.btnImport.UseVisualStyleBackColor = true;
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
			this.pnlImportFile.Controls.Add(this.txtImportFile);
			this.pnlImportFile.Controls.Add(this.lblImportFile);
			this.pnlImportFile.Controls.Add(this.btnChooseFile);
			this.pnlImportFile.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlImportFile.Location = new System.Drawing.Point(0, 0);
			this.pnlImportFile.Name = "pnlImportFile";
			this.pnlImportFile.Size = new System.Drawing.Size(490, 24);
			this.pnlImportFile.TabIndex = 15;
			this.txtImportFile.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtImportFile.Location = new System.Drawing.Point(109, 0);
			this.txtImportFile.Name = "txtImportFile";
			this.txtImportFile.ReadOnly = true;
			this.txtImportFile.Size = new System.Drawing.Size(350, 22);
			this.txtImportFile.TabIndex = 14;
			this.pnlFileFormat.Controls.Add(this.cmbFileFormat);
			this.pnlFileFormat.Controls.Add(this.label1);
			this.pnlFileFormat.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlFileFormat.Location = new System.Drawing.Point(0, 24);
			this.pnlFileFormat.Name = "pnlFileFormat";
			this.pnlFileFormat.Size = new System.Drawing.Size(490, 24);
			this.pnlFileFormat.TabIndex = 16;
			this.cmbFileFormat.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cmbFileFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbFileFormat.Enabled = false;
			this.cmbFileFormat.FormattingEnabled = true;
			this.cmbFileFormat.Items.AddRange(new object[] {
            "File is in Edict Format"});
			this.cmbFileFormat.Location = new System.Drawing.Point(109, 0);
			this.cmbFileFormat.Name = "cmbFileFormat";
			this.cmbFileFormat.Size = new System.Drawing.Size(381, 24);
			this.cmbFileFormat.TabIndex = 14;
			this.label1.Dock = System.Windows.Forms.DockStyle.Left;
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(109, 24);
			this.label1.TabIndex = 13;
			this.label1.Text = "File Format:";
			this.pBar.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pBar.Location = new System.Drawing.Point(0, 198);
			this.pBar.Name = "pBar";
			this.pBar.Size = new System.Drawing.Size(490, 23);
			this.pBar.TabIndex = 17;
			this.worker.WorkerReportsProgress = true;
			this.worker.WorkerSupportsCancellation = true;
			this.pnlTranslation.Controls.Add(this.txtTranslation);
			this.pnlTranslation.Controls.Add(this.label2);
			this.pnlTranslation.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlTranslation.Location = new System.Drawing.Point(0, 48);
			this.pnlTranslation.Name = "pnlTranslation";
			this.pnlTranslation.Size = new System.Drawing.Size(490, 24);
			this.pnlTranslation.TabIndex = 19;
			this.txtTranslation.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtTranslation.Location = new System.Drawing.Point(109, 0);
			this.txtTranslation.Name = "txtTranslation";
			this.txtTranslation.ReadOnly = true;
			this.txtTranslation.Size = new System.Drawing.Size(381, 22);
			this.txtTranslation.TabIndex = 14;
			this.label2.Dock = System.Windows.Forms.DockStyle.Left;
			this.label2.Location = new System.Drawing.Point(0, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(109, 24);
			this.label2.TabIndex = 13;
			this.label2.Text = "Translation:";
			this.pnlDictionary.Controls.Add(this.txtDictionary);
			this.pnlDictionary.Controls.Add(this.label3);
			this.pnlDictionary.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlDictionary.Location = new System.Drawing.Point(0, 72);
			this.pnlDictionary.Name = "pnlDictionary";
			this.pnlDictionary.Size = new System.Drawing.Size(490, 24);
			this.pnlDictionary.TabIndex = 20;
			this.txtDictionary.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtDictionary.Location = new System.Drawing.Point(109, 0);
			this.txtDictionary.Name = "txtDictionary";
			this.txtDictionary.ReadOnly = true;
			this.txtDictionary.Size = new System.Drawing.Size(381, 22);
			this.txtDictionary.TabIndex = 14;
			this.label3.Dock = System.Windows.Forms.DockStyle.Left;
			this.label3.Location = new System.Drawing.Point(0, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(109, 24);
			this.label3.TabIndex = 13;
			this.label3.Text = "Dictionary:";
			this.gboxDecription.Controls.Add(this.txtDescription);
			this.gboxDecription.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gboxDecription.Location = new System.Drawing.Point(0, 96);
			this.gboxDecription.Name = "gboxDecription";
			this.gboxDecription.Size = new System.Drawing.Size(490, 102);
			this.gboxDecription.TabIndex = 21;
			this.gboxDecription.TabStop = false;
			this.gboxDecription.Text = "Format Description:";
			this.txtDescription.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtDescription.Location = new System.Drawing.Point(3, 18);
			this.txtDescription.Multiline = true;
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.ReadOnly = true;
			this.txtDescription.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtDescription.Size = new System.Drawing.Size(484, 81);
			this.txtDescription.TabIndex = 0;
			this.txtDescription.Text = "· Lines strarting with # are considered as comments, and therefore skipped\r\n· Each data line should be in format:\r\n  word [transcription]/translation 1/translation 2/.." +
				".../translation n/\r\n";
			this.AcceptButton = this.btnImport;
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(490, 268);
			this.Controls.Add(this.gboxDecription);
			this.Controls.Add(this.pnlDictionary);
			this.Controls.Add(this.pnlTranslation);
			this.Controls.Add(this.pBar);
			this.Controls.Add(this.pnlFileFormat);
			this.Controls.Add(this.pnlImportFile);
			this.Controls.Add(this.pnlButtons);
			this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.MaximizeBox = false;
			this.Name = "ImportOtherDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Import Words from Text File";
			this.pnlButtons.ResumeLayout(false);
			this.pnlImportFile.ResumeLayout(false);
			this.pnlImportFile.PerformLayout();
			this.pnlFileFormat.ResumeLayout(false);
			this.pnlTranslation.ResumeLayout(false);
			this.pnlTranslation.PerformLayout();
			this.pnlDictionary.ResumeLayout(false);
			this.pnlDictionary.PerformLayout();
			this.gboxDecription.ResumeLayout(false);
			this.gboxDecription.PerformLayout();
			this.ResumeLayout(false);
		}
		private System.Windows.Forms.GroupBox gboxDecription;
		private TextBox txtDescription;








		/// <summary>
		/// The provider, translation and dictionary are stored before InitializeComponent, because
		/// the Load handler copies them into the read-only text boxes.
		/// </summary>
		public ImportOtherDialog(IDictionaryProvider provider, string sTranslation, string sDictionary)
		{
			this.provider = provider;
			this.sTranslation = sTranslation;
			this.sDictionary = sDictionary;

			InitializeComponent();
			this.Icon = ResUtils.GetApplicationIcon();
			this.Load += new EventHandler(ImportOtherDialog_Load);
			this.FormClosing += new FormClosingEventHandler(ImportOtherDialog_FormClosing);
			this.worker.DoWork += new DoWorkEventHandler(worker_DoWork);
			this.worker.ProgressChanged += new ProgressChangedEventHandler(worker_ProgressChanged);
			this.worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
		}

		private void ImportOtherDialog_Load(object sender, EventArgs e)
		{
			try
			{
				this.txtTranslation.Text = sTranslation;
				this.txtDictionary.Text = sDictionary;

				hmSettings = ClientSettings.GetProviderSettings("dictionary_providers", "other");
				this.txtImportFile.Text = ClientSettings.GetHashSetting(hmSettings, "importFile", "");
				// The combo offers a single format, so index 0 is always chosen and the box stays
				// disabled.
				this.cmbFileFormat.SelectedIndex = 0;
				this.cmbFileFormat.Enabled = false;
			}
			catch (Exception err)
			{
				Globals.ShowError(err);
			}
		}

		private void ImportOtherDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			try
			{
				// don't allow to break current import operation!
				if (bProgress)
				{
					// Cancelling the close keeps the dialog, and the worker's target form, alive
					// until RunWorkerCompleted clears bProgress.
					e.Cancel = true;
					return;
				}

				// Saved on every permitted close, whether or not an import ran.
				ClientSettings.SetHashSetting(hmSettings, "importFile", this.txtImportFile.Text);
				ClientSettings.SetProviderSettings("dictionary_providers", "other", hmSettings);
			}
			catch (Exception err)
			{
				Globals.ShowError(err);
			}
		}

		private void btnChooseFile_Click(object sender, EventArgs e)
		{
			try
			{
				OpenFileDialog fileDlg = new OpenFileDialog();
				fileDlg.Multiselect = false;
				fileDlg.CheckFileExists = true;
				fileDlg.Filter = @"Text Files (*.txt)|*.txt|Zip Files (*.zip)|*.zip|All files (*.*)|*.*";
				fileDlg.FilterIndex = 1;
				fileDlg.FileName = this.txtImportFile.Text;
				if (fileDlg.ShowDialog(this) == DialogResult.OK)
				{
					this.txtImportFile.Text = fileDlg.FileName;
				}
			}
			catch (Exception err)
			{
				Globals.ShowError(err);
			}
		}

		private void btnImport_Click(object sender, EventArgs e)
		{
			try
			{
				// check for a valid file name
				if (this.txtImportFile.Text.Trim().Length == 0)
				{
					// Validation failures are thrown so that the shared catch shows them through
					// Globals.ShowError; nothing else changes.
					throw new Exception("Please choose a text or zip file to import!");
				}
				// check for a valid dictionary provider
				if (provider == null || sTranslation == null || sTranslation.Length == 0 || sDictionary == null || sDictionary.Length == 0)
				{
					throw new Exception("Please select a translation and a dictionary!");
				}

				// do we have an import in progress?
				if (worker.IsBusy)
				{
					throw new Exception("Please wait until the previous operation completes!");
				}

				string sFileName = this.txtImportFile.Text.Trim();
				if (!File.Exists(sFileName))
				{
					throw new Exception("Cannot find the file: " + sFileName);
				}

				// seems that it is a zip file, than unpack it first
				if (sFileName.EndsWith(".zip", StringComparison.CurrentCultureIgnoreCase))
				{
					// A random name gives each extraction its own folder under the application
					// temp dir.
					string sTempDir = Globals.GetAppTempDir() + Path.DirectorySeparatorChar + Path.GetRandomFileName();
					if (!Directory.Exists(sTempDir))
					{
						Directory.CreateDirectory(sTempDir);
					}

					// extract the whole zip file
					ZipUtils.ExtractFilesFromZip(sFileName, sTempDir, null);

					// Only the top level of the extracted folder is searched; with several .txt
					// files the first entry returned is used.
					string[] sTextFiles = Directory.GetFiles(sTempDir, "*.txt");
					if (sTextFiles != null && sTextFiles.Length > 0)
					{
						// take the first file
						sFileName = sTextFiles[0];
					}
					else
					{
						// no *.txt files found in the zip archive
						throw new Exception("The text file could not not found in the zip file!");
					}
				}

				ImportDataHolder data = new ImportDataHolder();
				data.sImportFile = sFileName;
				data.sProviderShortName = this.provider.GetProviderShortName();
				data.sTranslationName = sTranslation;
				// Only the one dictionary named in sDictionary is listed as the import target.
				data.bAllImports = false;
				data.alImportTypes.Add(sDictionary);

				this.txtImportFile.Enabled = false;
				this.btnChooseFile.Enabled = false;
				this.btnImport.Enabled = false;
				// Set before the worker runs, so a close right after Import is refused too, and
				// cleared in RunWorkerCompleted; while true, FormClosing refuses to close the dialog.
				bProgress = true;
				this.worker.RunWorkerAsync(data);
			}
			catch (Exception err)
			{
				Globals.ShowError(err);
			}
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			try
			{
				// While an import runs, Cancel only asks the worker to stop and the dialog stays
				// open. The worker checks CancellationPending after parsing and after each word.
				if (worker.IsBusy)
				{
					worker.CancelAsync();
					return;
				}
				
				this.Close();
			}
			catch (Exception err)
			{
				Globals.ShowError(err);
			}
		}
		

		private void worker_DoWork(object sender, DoWorkEventArgs e)
		{
			FileStream dictFile = null;
			BinaryReader dictReader = null;
			BinaryWriter dictWriter = null;
			try
			{
				ImportDataHolder data = (ImportDataHolder) e.Argument;

				// The Hashtable maps each word to its translation text; the worker and data are
				// passed in, so parsing can take part in progress and cancellation.
				Hashtable hmWords = ImportTextFileHelper.ImportTextFile(data.sImportFile, worker, data);
				if (worker.CancellationPending)
				{
					// Becomes e.Cancel in the catch below, so RunWorkerCompleted sees Cancelled
					// rather than an error.
					throw new OperationCanceledException();
				}

				// open dictionary file to add the words in it
				dictFile = BinarySearcher.DictFile;
				dictReader = BinarySearcher.DictReader;
				dictWriter = new BinaryWriter(dictFile);

				int iProgress = 0;
				worker.ReportProgress(iProgress);

				// iterate all data...
				iWordsCount = hmWords.Count;
				int iCount = 0;
				foreach (string sWord in hmWords.Keys)
				{
					string sTrans = (string)hmWords[sWord];
					DictUtils.AddWordToDictionary(dictFile, dictReader, dictWriter, sWord, sTrans, false);

					// compute to progress and report it if necessary
					iCount++;
					// Integer percent of words written; with 250 words, word 3 gives 300 / 250 =
					// 1. A report is sent only when the value changes, so at most 101 are sent. An
					// empty table skips the loop, so the division is never reached with zero.
					int iProg = (iCount * 100 / iWordsCount);
					if (iProgress != iProg)
					{
						iProgress = iProg;
						worker.ReportProgress(iProgress);
					}

					if (worker.CancellationPending)
					{
						throw new OperationCanceledException();
					}
				}

				// need to reload dictionary, because words are changed
				string sDictName = BinarySearcher.DictionaryName;
				string sDictPath = BinarySearcher.DictionaryFileName;
				// Terminating and re-initialising with the saved name and path makes later
				// searches see the added words.
				BinarySearcher.TermBinarySearcher();
				BinarySearcher.InitBinarySearcher(sDictName, sDictPath, null);

			}
			catch (OperationCanceledException)
			{
				e.Cancel = true;
			}
			catch (Exception)
			{
				// Any other exception reaches RunWorkerCompleted as e.Error and is shown there.
				throw; // rethrow
			}
		}

		private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			this.pBar.Value = e.ProgressPercentage;
		}

		private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			this.Cursor = Cursors.Default;

			// Cleared before Close below, so FormClosing lets the dialog close and saves the
			// settings.
			bProgress = false;
			this.txtImportFile.Enabled = true;
			this.btnChooseFile.Enabled = true;
			this.btnImport.Enabled = true;

			// On a cancel without error, nothing is shown and the dialog stays open for another
			// try.
			if (e.Cancelled || e.Error != null)
			{
				if (e.Error != null)
				{
					Globals.ShowError(e.Error);
					return;
				}
			}
			else
			{
				// no error, and no cancel
				string sMessage = iWordsCount.ToString() + " words have been imported into dictionary: " + sDictionary + ".";
				Globals.ShowMessage(sMessage);
				bDictMerged = true;
				// Closes only after a successful import; the owner can then read DictMerged.
				this.Close();
			}
		}

		public bool DictMerged
		{
			get { return bDictMerged; }
		}
	}
}
