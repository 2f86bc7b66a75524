/*
 * Runs dictionary indexing on a BackgroundWorker and shows its progress in a small fixed form. The
 * work starts the first time the form is activated. The worker builds the word list through
 * BinarySearcher and then saves it to the index file, and a shared message field tells the UI
 * thread which stage is running. Closing the form while the work runs offers to cancel it and
 * keeps the form open. The completion handler shows any error or deletes the partial file on
 * cancellation, then closes the form. Callers read IndexingCompleted and WordsList after that.
 */
namespace calrivel.jbdict.manager {
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;

	using calrivel.jbdict.tools;


	public class CreateDictIndexDialog : Form {
		#region DNC
		private GroupBox gboxProgress;
		private System.ComponentModel.IContainer components;
		private BackgroundWorker worker;
		private ProgressBar pbarProgress;
		private Label lblMessage;

		protected override void Dispose( bool disposing ) {
			if( disposing && (components != null) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			this.gboxProgress = new System.Windows.Forms.GroupBox();
			this.lblMessage = new System.Windows.Forms.Label();
			this.pbarProgress = new System.Windows.Forms.ProgressBar();
			this.worker = new System.ComponentModel.BackgroundWorker();
			this.gboxProgress.SuspendLayout();
			this.SuspendLayout();
			// 
			// gboxProgress
			// 
			this.gboxProgress.Controls.Add( this.lblMessage );
			this.gboxProgress.Controls.Add( this.pbarProgress );
			this.gboxProgress.Dock = DockStyle.Fill;
			this.gboxProgress.Location = new System.Drawing.Point( 0, 0 );
			this.gboxProgress.Name = "gboxProgress";
			this.gboxProgress.Size = new System.Drawing.Size( 341, 75 );
			this.gboxProgress.TabIndex = 1;
			this.gboxProgress.TabStop = false;
			this.gboxProgress.Text = "Please Wait";
			// 
			// lblMessage
			// 
			this.lblMessage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblMessage.Location = new System.Drawing.Point( 3, 18 );
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size( 335, 31 );
			this.lblMessage.TabIndex = 1;
			// 
			// pbarProgress
			// 
			this.pbarProgress.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pbarProgress.Location = new System.Drawing.Point( 3, 49 );
			this.pbarProgress.Name = "pbarProgress";
			this.pbarProgress.Size = new System.Drawing.Size( 335, 23 );
			this.pbarProgress.TabIndex = 0;
			// 
			// worker
			// 
			this.worker.WorkerReportsProgress = true;
			this.worker.WorkerSupportsCancellation = true;
			// 
			// CreateDictIndexDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 7F, 16F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size( 341, 75 );
			this.Controls.Add( this.gboxProgress );
			this.Font = new System.Drawing.Font( "Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)) );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Margin = new System.Windows.Forms.Padding( 3, 4, 3, 4 );
			this.MaximizeBox = false;
			this.Name = "CreateDictIndexDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Indexing";
			this.gboxProgress.ResumeLayout( false );
			this.ResumeLayout( false );

		}
		#endregion
		#region Fields
		private string sIndexFilePath;
		private string sDictName;
		/// <summary>
		/// Activated fires every time the form regains focus. Without this flag RunWorkerAsync
		/// would run again while the worker is busy, and that call throws.
		/// </summary>
		private bool bActivatedOnce;
		private bool bProgress;
		/// <summary>
		/// Written on the worker thread and read on the UI thread, so the label only changes when a
		/// progress report arrives.
		/// </summary>
		private string sMessage = string.Empty;
		private bool bIndexingCompleted;
		/// <summary>
		/// Filled by the worker; after a cancellation or an error it may be null or incomplete.
		/// </summary>
		private List<DictWordHolder> alWords;
		#endregion

		public CreateDictIndexDialog( string sIndexFilePath, string sDictName ) {
			this.sIndexFilePath = sIndexFilePath;
			this.sDictName = sDictName;

			InitializeComponent();

			Icon = calrivel.jbdict.tools.ResUtils.GetApplicationIcon();

			// event handlers:
			Load += new EventHandler( CreateDictIndexDialog_Load );
			Activated += new EventHandler( CreateDictIndexDialog_Activated );
			FormClosing += new FormClosingEventHandler( CreateDictIndexDialog_FormClosing );
			worker.DoWork += new DoWorkEventHandler( worker_DoWork );
			worker.ProgressChanged += new ProgressChangedEventHandler( worker_ProgressChanged );
			worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler( worker_RunWorkerCompleted );
		}

		private void CreateDictIndexDialog_Load( object sender, EventArgs e ) {
			try {
				// update form's title:
				Text += " " + sDictName;
			}
			catch( Exception ex ) {
				Globals.ShowError( ex );
			}
		}
		private void CreateDictIndexDialog_Activated( object sender, EventArgs e ) {
			if( bActivatedOnce )
				return;

			try {
				// start indexing:
				bActivatedOnce = true;
				worker.RunWorkerAsync();
			}
			catch( Exception ex ) {
				Globals.ShowError( ex );
			}
		}
		private void CreateDictIndexDialog_FormClosing( object sender, FormClosingEventArgs e ) {
			try {
				// The worker is busy from its start until the completed handler, also before and
				// after the flag is set.
				if( bProgress || worker.IsBusy ) {
					string message = "Do you want to stop dictionary indexing?";
					if( Globals.ShowQuestion( message ) ) {
						worker.CancelAsync();
					}

					// The close is refused even when the user agrees to stop. The form closes
					// later from the completed handler, when this check no longer holds.
					e.Cancel = true;
				}
			}
			catch( Exception ex ) {
				Globals.ShowError( ex );
			}
		}
		/// <summary>
		/// Runs on the worker thread. Setting e.Cancel is what makes e.Cancelled true in the
		/// completed handler, so a cancelled run skips the success path.
		/// </summary>
		private void worker_DoWork( object sender, DoWorkEventArgs e ) {
			try {
				bProgress = true;

				// build and get all words in the dictionary:
				sMessage = "Indexing dictionary words...";
				alWords = BinarySearcher.GetAllWordsList( worker );

				// save the words from the dictionary to index file:
				if( !worker.CancellationPending ) {
					sMessage = "Saving index file...";
					BinarySearcher.SaveDictIndexFile( sIndexFilePath, alWords, worker );
				}

				// set the cancellation result property:
				e.Cancel = worker.CancellationPending;

				bProgress = false;
			}
			catch( Exception ) {
				// Resets the flag and rethrows so the exception reaches the completed handler as
				// e.Error.
				bProgress = false;
				throw;
			}
		}
		private void worker_ProgressChanged( object sender, ProgressChangedEventArgs e ) {
			// show the message if it has been updated:
			if( sMessage != lblMessage.Text )
				lblMessage.Text = sMessage;

			// update the progress bar:
			pbarProgress.Value = e.ProgressPercentage;
		}
		private void worker_RunWorkerCompleted( object sender, RunWorkerCompletedEventArgs e ) {
			bProgress = false;

			// check for error:
			if( e.Error != null ) {
				Globals.ShowError( e.Error );
				return;
			}

			// let's see the results of the background operation:
			if( !e.Cancelled ) {
				lblMessage.Text = "Indexing finished";
				bIndexingCompleted = true;
			}
			else {
				// delete index file because it is incompleted:
				if( File.Exists( sIndexFilePath ) )
					File.Delete( sIndexFilePath );
			}

			// close the dialog box:
			this.Close();
		}

		/// <summary>
		/// True only after a run that ended without error or cancellation.
		/// </summary>
		public bool IndexingCompleted {
			get { return bIndexingCompleted; }
		}
		public List<DictWordHolder> WordsList {
			get { return alWords; }
		}
	}
}
