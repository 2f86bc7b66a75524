/*
 * Lets the user pick a CEDICT text file and builds every CedictTranslation dictionary from it on a
 * BackgroundWorker. The Import button packs the file path and two UI callbacks into an
 * ImportDataHolder. DoWork hands it to ImportCedictHelper and ImportUtils for each translation in
 * turn, and pushes status text back with BeginInvoke. RunWorkerCompleted re-enables the buttons
 * and closes the dialog on success. Between the start of DoWork and completion, bProgress makes
 * the form refuse to close.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using calrivel.jbdict.tools;

namespace calrivel.jbdict.factory.providers.cedict
{
	/// <summary>
	///  Dialog to import a CEDICT text file into the Pinyin-English, Hanzi-English and English-Chinese dictionaries
	/// </summary>
	public class ImportCedictDialog : Form
	{
		private System.ComponentModel.IContainer components;

		#region " Service Members "
        private ProgressBar pBar;
        private Label lblGenMessage;
        private Label lblMessage;
        private Button btnImport;
        private TextBox txtImportFile;
        private Label lblImportFile;
        private Button btnChooseFile;
        private BackgroundWorker worker;
        private ProgressBar pBarTotal;

		/// <summary>
		/// Cancel closing the dailog if we are in a progress?
		/// </summary>
		private bool bProgress;

		#endregion  // Service Members

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}	
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.pBar = new System.Windows.Forms.ProgressBar();
            this.lblGenMessage = new System.Windows.Forms.Label();
            this.lblMessage = new System.Windows.Forms.Label();
            this.btnImport = new System.Windows.Forms.Button();
            this.txtImportFile = new System.Windows.Forms.TextBox();
            this.lblImportFile = new System.Windows.Forms.Label();
            this.btnChooseFile = new System.Windows.Forms.Button();
            this.worker = new System.ComponentModel.BackgroundWorker();
            this.pBarTotal = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // pBar
            // 
            this.pBar.Location = new System.Drawing.Point(12, 136);
            this.pBar.Name = "pBar";
            this.pBar.Size = new System.Drawing.Size(456, 23);
            this.pBar.TabIndex = 2;
            // 
            // lblGenMessage
            // 
            this.lblGenMessage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblGenMessage.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblGenMessage.Location = new System.Drawing.Point(15, 44);
            this.lblGenMessage.Name = "lblGenMessage";
            this.lblGenMessage.Size = new System.Drawing.Size(375, 19);
            this.lblGenMessage.TabIndex = 3;
            // 
            // lblMessage
            // 
            this.lblMessage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblMessage.Location = new System.Drawing.Point(15, 74);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(453, 19);
            this.lblMessage.TabIndex = 4;
            // 
            // btnImport
            // 
            this.btnImport.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.btnImport.Location = new System.Drawing.Point(396, 40);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(75, 28);
            this.btnImport.TabIndex = 11;
            this.btnImport.Text = "Import";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // txtImportFile
            // 
            this.txtImportFile.Location = new System.Drawing.Point(113, 13);
            this.txtImportFile.Name = "txtImportFile";
            this.txtImportFile.ReadOnly = true;
            this.txtImportFile.Size = new System.Drawing.Size(315, 22);
            this.txtImportFile.TabIndex = 1;
            // 
            // lblImportFile
            // 
            this.lblImportFile.AutoSize = true;
            this.lblImportFile.Location = new System.Drawing.Point(13, 16);
            this.lblImportFile.Name = "lblImportFile";
            this.lblImportFile.Size = new System.Drawing.Size(74, 16);
            this.lblImportFile.TabIndex = 8;
            this.lblImportFile.Text = "CEDICT File:";
            // 
            // btnChooseFile
            // 
            this.btnChooseFile.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnChooseFile.Location = new System.Drawing.Point(434, 12);
            this.btnChooseFile.Name = "btnChooseFile";
            this.btnChooseFile.Size = new System.Drawing.Size(37, 23);
            this.btnChooseFile.TabIndex = 3;
            this.btnChooseFile.Text = "...";
            this.btnChooseFile.UseVisualStyleBackColor = true;
            this.btnChooseFile.Click += new System.EventHandler(this.btnChooseFile_Click);
            // 
            // worker
            // 
            this.worker.WorkerReportsProgress = true;
            this.worker.WorkerSupportsCancellation = true;
            // 
            // pBarTotal
            // 
            this.pBarTotal.Location = new System.Drawing.Point(12, 107);
            this.pBarTotal.Name = "pBarTotal";
            this.pBarTotal.Size = new System.Drawing.Size(456, 23);
            this.pBarTotal.TabIndex = 11;
            // 
            // ImportCedictDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(490, 167);
            this.Controls.Add(this.pBarTotal);
            this.Controls.Add(this.btnChooseFile);
            this.Controls.Add(this.txtImportFile);
            this.Controls.Add(this.lblImportFile);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.lblGenMessage);
            this.Controls.Add(this.pBar);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.Name = "ImportCedictDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Import CEDICT file";
            this.ResumeLayout(false);
            this.PerformLayout();
		}

		#region " Ctor "
        /// <summary>
        /// Default constructor
        /// </summary>
        public ImportCedictDialog()
        {
            InitializeComponent();

            this.Icon = ResUtils.GetApplicationIcon();
        	// The worker events are wired here, not in InitializeComponent, so all three handlers
        	// are attached before any import can start.
        	this.FormClosing += new FormClosingEventHandler( ImportCedictDialog_FormClosing );
			this.worker.DoWork += new DoWorkEventHandler( worker_DoWork );
			this.worker.ProgressChanged += new ProgressChangedEventHandler( worker_ProgressChanged );
			this.worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler( worker_RunWorkerCompleted );
        }
		#endregion  // Ctor

		#region " Event handlers "
        /// <summary>
        /// Dialog closing: not while the import runs
        /// </summary>
        private void ImportCedictDialog_FormClosing( object sender, FormClosingEventArgs e )
        {
        	// bProgress is true from the start of DoWork until RunWorkerCompleted, so every close
        	// request in that span is refused, including one made from code.
        	e.Cancel = bProgress;
        }

        /// <summary>
        /// Show open file dialog and select the CEDICT text file to import
        /// </summary>
        private void btnChooseFile_Click( object sender, EventArgs e )
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();

                dlg.Title = "Please select CEDICT file to import";
                dlg.Multiselect = false;
                dlg.CheckFileExists = true;
                dlg.Filter = "CEDICT Files (*cedict*.*)|*cedict*.*|All files (*.*)|*.*";
                dlg.FilterIndex = 1;
                // The dialog opens on the path chosen before, if there is one.
                dlg.FileName = this.txtImportFile.Text;

                // When the user cancels, the text box keeps its previous path.
                if ( dlg.ShowDialog( this ) != DialogResult.OK )
                    return;

                this.txtImportFile.Text = dlg.FileName;
            }
            catch ( Exception ex )
            {
                Globals.ShowError( ex );
            }
        }

        /// <summary>
        /// Start the import of all three dictionaries
        /// </summary>
        private void btnImport_Click( object sender, EventArgs e )
        {
            try
            {
            	// The checks run in order: empty path, worker busy, missing file. Each one throws
            	// into the catch below, so the error is shown and the worker never starts.
            	if ( this.txtImportFile.Text.Trim().Length == 0 )
            	{
            		throw new Exception( "Please choose a CEDICT file to import!" );
            	}
            	if ( this.worker.IsBusy )
            	{
            		throw new Exception( "Please wait until the previous operation completes!" );
            	}
            	string sImportFile = this.txtImportFile.Text.Trim();
            	if ( !File.Exists( sImportFile ) )
            	{
            		throw new Exception( "Cannot find the file: " + sImportFile );
            	}

            	// This holder carries everything the helper code needs on the worker thread,
            	// including this dialog and the two UI callbacks for status text.
            	ImportDataHolder importData = new ImportDataHolder();
            	importData.sImportFile = sImportFile;
				importData.sProviderShortName = "cedict";
				importData.bAllImports = true;
            	importData.dlgImport = this;
            	importData.writeAction = this.OnWriteAction;
            	importData.writeMessage = this.OnWriteMessage;

            	// Both buttons stay disabled until RunWorkerCompleted, so a second import cannot
            	// start while this one runs.
            	this.btnChooseFile.Enabled = false;
            	this.btnImport.Enabled = false;
            	this.worker.RunWorkerAsync( importData );
            }
            catch ( Exception ex )
            {
                Globals.ShowError( ex );
            }
        }

        /// <summary>
        /// Do the main work in separate thread: read, sort and write each dictionary
        /// </summary>
		private void worker_DoWork( object sender, DoWorkEventArgs e )
		{
			// This is set on the worker thread as its first step, which is what blocks closing
			// during the import.
			this.bProgress = true;
			ImportDataHolder importData = (ImportDataHolder)e.Argument;
			int iCurrProgress = 0;
			// Every enum value goes through the same steps: the whole source file is read for that
			// translation, its words are sorted, and the result is written to that translation's
			// own dictionary file.
			foreach ( CedictTranslation cit in Enum.GetValues( typeof( CedictTranslation ) ) )
			{
				// BeginInvoke runs OnWriteAction on the UI thread without waiting, so the worker
				// keeps going while the label and total bar update.
				this.BeginInvoke( importData.writeAction, new object[] { "Reading CEDICT file", iCurrProgress } );
				Hashtable htWords = ImportCedictHelper.ImportCedictFile( importData.sImportFile, cit, this.worker, importData );
				IList alSortedWords = ImportUtils.GetSortedWords( htWords, this.worker, importData );
				this.BeginInvoke( importData.writeAction, new object[] { "Writing words to dictionary database", iCurrProgress } );
				// The target path is the dictionaries folder for "cedict", then the platform
				// separator, then the file name for this translation.
				string sPath = DictUtils.GetDictionariesDir( importData.sProviderShortName ) + Path.DirectorySeparatorChar + CedictUtils.GetCedictDictionaryFile( cit );
				ImportUtils.WriteDictionaryFile( sPath, alSortedWords, htWords, this.worker, importData );
				// With three translations the total bar shows 0, 33 and 66 at the start of each
				// step, and the final call sets it to 100.
				iCurrProgress += 33;
			}
			this.BeginInvoke( importData.writeAction, new object[] { "CEDICT import finished!", 100 } );
		}

		/// <summary>
		/// Report progress
		/// </summary>
		private void worker_ProgressChanged( object sender, ProgressChangedEventArgs e )
		{
			// pBar shows the percentage reported through this worker for the current step, while
			// pBarTotal shows the overall position.
			this.pBar.Value = e.ProgressPercentage;
		}

		/// <summary>
		/// The work is finished: close on success, show the error otherwise
		/// </summary>
		private void worker_RunWorkerCompleted( object sender, RunWorkerCompletedEventArgs e )
		{
			// bProgress is cleared before anything else, so the Close call below is no longer
			// refused by FormClosing.
			this.bProgress = false;
			this.btnChooseFile.Enabled = true;
			this.btnImport.Enabled = true;

			// If DoWork threw, the dialog stays open with both buttons enabled, so the import can
			// be retried.
			if ( e.Error != null )
			{
			    Globals.ShowError( e.Error );
			}
			else
			{
			    Close();
			}
		}

		/// <summary>
		/// Delegate target. Invoked on the main thread on behalf of the worker thread.
		/// </summary>
		private void OnWriteAction( string sMsg, int iPercent )
		{
			this.lblGenMessage.Text = sMsg;
			// The values passed in, 0 to 100, stay within the bar's default range.
			this.pBarTotal.Value = iPercent;
		}

		/// <summary>
		/// Delegate target. Shows a detail message.
		/// </summary>
		private void OnWriteMessage( string sMsg )
		{
			this.lblMessage.Text = sMsg;
		}
		#endregion	// Event handlers
	}
}
