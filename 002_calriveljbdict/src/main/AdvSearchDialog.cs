/*
 * Search runs DictionaryManager.LookupWordContaining on a BackgroundWorker with the trimmed phrase
 * and the length limit from settings. RunWorkerCompleted decides what happens next: it shows the
 * error, closes after a cancel, or stays open with "No words found.". When results arrive, it sets
 * ClosedWithOk and closes. Closing while a search runs first cancels the worker, then completes
 * the close from the completed handler. Callers read ClosedWithOk and WordsFound after the dialog
 * is gone.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using calrivel.jbdict.manager;
using calrivel.jbdict.settings;
using calrivel.jbdict.tools;

namespace calrivel.jbdict.main
{
	/// <summary>
	/// Asks for a phrase and collects, on a BackgroundWorker, the words of the open dictionary whose
	/// word or translation contains it. Closes itself with OK when something was found.
	/// </summary>
	public class AdvSearchDialog : Form
	{
		private System.ComponentModel.IContainer components;
		private Label lblPhrase;
		private TextBox txtPhrase;
		private Label lblMessage;
		private ProgressBar pbarProgress;
		private Button btnOK;
		private Button btnCancel;
		private BackgroundWorker worker;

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
			this.lblPhrase = new System.Windows.Forms.Label();
			this.txtPhrase = new System.Windows.Forms.TextBox();
			this.lblMessage = new System.Windows.Forms.Label();
			this.pbarProgress = new System.Windows.Forms.ProgressBar();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.worker = new System.ComponentModel.BackgroundWorker();
			this.SuspendLayout();
			// 
			// lblPhrase
			// 
			this.lblPhrase.Location = new System.Drawing.Point(12, 12);
			this.lblPhrase.Name = "lblPhrase";
			this.lblPhrase.Size = new System.Drawing.Size(357, 20);
			this.lblPhrase.TabIndex = 0;
			this.lblPhrase.Text = "Find the words whose entry contains:";
			// 
			// txtPhrase
			// 
			this.txtPhrase.Location = new System.Drawing.Point(12, 35);
			this.txtPhrase.Name = "txtPhrase";
			this.txtPhrase.Size = new System.Drawing.Size(357, 22);
			this.txtPhrase.TabIndex = 1;
			// 
			// lblMessage
			// 
			this.lblMessage.Location = new System.Drawing.Point(12, 64);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(357, 20);
			this.lblMessage.TabIndex = 2;
			// 
			// pbarProgress
			// 
			this.pbarProgress.Location = new System.Drawing.Point(12, 87);
			this.pbarProgress.Name = "pbarProgress";
			this.pbarProgress.Size = new System.Drawing.Size(357, 20);
			this.pbarProgress.TabIndex = 3;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(85, 118);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(95, 33);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "Search";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(200, 118);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(95, 33);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// worker
			// 
			this.worker.WorkerReportsProgress = true;
			this.worker.WorkerSupportsCancellation = true;
			// 
			// AdvSearchDialog
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(381, 163);
			this.Controls.Add(this.lblPhrase);
			this.Controls.Add(this.txtPhrase);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.pbarProgress);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AdvSearchDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Advanced Search";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// This stays false on every path except a non-empty result, so callers can rely on it
		/// before using WordsFound.
		/// </summary>
		private bool bClosedWithOk = false;
		/// <summary>
		/// This starts as an empty list, so WordsFound is never null even when no search has
		/// finished.
		/// </summary>
		private ArrayList alWordsFound = new ArrayList();

		public AdvSearchDialog()
		{
			InitializeComponent();

			this.Icon = ResUtils.GetApplicationIcon();
			this.txtPhrase.Font = DictSettings.Font;

			this.FormClosing += new FormClosingEventHandler(this.AdvSearchDialog_FormClosing);
			worker.DoWork += new DoWorkEventHandler(this.worker_DoWork);
			worker.ProgressChanged += new ProgressChangedEventHandler(this.worker_ProgressChanged);
			worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.worker_RunWorkerCompleted);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// An empty phrase after trimming, or a search already running, just returns focus to
			// the text box.
			if (worker.IsBusy || AdvSearchPhrase.Length == 0)
			{
				txtPhrase.Focus();
				return;
			}
			btnOK.Enabled = false;
			txtPhrase.Enabled = false;
			lblMessage.Text = "Searching...";
			// The trimmed phrase is passed as the argument, so later edits to the text box cannot
			// change the running search.
			worker.RunWorkerAsync(AdvSearchPhrase);
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			// If a search is running, FormClosing turns this into a cancel request.
			Close();
		}

		private void AdvSearchDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			// A running search is stopped first; the completed handler closes the form then.
			if (worker.IsBusy)
			{
				worker.CancelAsync();
				e.Cancel = true;
			}
		}

		private void worker_DoWork(object sender, DoWorkEventArgs e)
		{
			bool bFound;
			// The worker is passed along with the lookup. The bFound result is not used here.
			e.Result = DictionaryManager.LookupWordContaining((string)e.Argument, DictSettings.AdvancedSearchListLength, out bFound, worker);
			// Setting Cancel when cancellation was requested makes RunWorkerCompleted report
			// Cancelled, so the handler closes the form without reading the result.
			e.Cancel = worker.CancellationPending;
		}

		private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			pbarProgress.Value = e.ProgressPercentage;
		}

		private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			btnOK.Enabled = true;
			txtPhrase.Enabled = true;
			// The bar is reset on every outcome so the next search starts from zero.
			pbarProgress.Value = 0;
			if (e.Error != null)
			{
				lblMessage.Text = "";
				Globals.ShowError(e.Error);
				return;
			}
			if (e.Cancelled)
			{
				// This finishes the close that FormClosing held back. The worker is no longer busy
				// here, so the close goes through.
				Close();
				return;
			}
			alWordsFound = (ArrayList)e.Result;
			if (alWordsFound.Count == 0)
			{
				// Nothing found: the dialog stays open for another phrase.
				lblMessage.Text = "No words found.";
				txtPhrase.Focus();
				return;
			}
			bClosedWithOk = true;
			Close();
		}

		public bool ClosedWithOk
		{
			get { return bClosedWithOk; }
		}

		public string AdvSearchPhrase
		{
			get { return txtPhrase.Text.Trim(); }
		}

		/// <summary>
		/// The DictWordHolder items found, at most DictSettings.AdvancedSearchListLength of them.
		/// </summary>
		public ArrayList WordsFound
		{
			get { return alWordsFound; }
		}
	}
}
