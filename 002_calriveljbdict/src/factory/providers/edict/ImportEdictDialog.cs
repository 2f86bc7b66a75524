/*
 * Runs a Windows Forms dialog that builds one or every EDICT translation dictionary from an EDICT
 * text file or a zip that holds one, doing the work on a BackgroundWorker. Load fills the
 * translation list and restores the last type and file from the "edict" provider settings, and
 * closing writes them back. Import checks the input, unpacks a zip into a random temp folder,
 * packs the options and two UI callbacks into an ImportDataHolder, disables the inputs and sets
 * bProgress before starting the worker. For each translation the worker reads, sorts and writes
 * the dictionary, posting stage text and an overall percent to the UI thread with BeginInvoke.
 * RunWorkerCompleted clears bProgress, re-enables the inputs and reports any error; until then
 * FormClosing refuses to close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using calrivel.jbdict.settings;
using calrivel.jbdict.tools;
using System.IO;

namespace calrivel.jbdict.factory.providers.edict
{
	/// <summary>
	///  Dialog to import EDICT text file
	/// </summary>
	public class ImportEdictDialog : Form
	{
		private System.ComponentModel.IContainer components;

		#region " Service Members "
        private ComboBox cmbImportTypes;
        private Label lblDictType;
        private ProgressBar pBar;
        private Label lblGenMessage;
        private Label lblMessage;
        private Button btnImport;
        private Label lblWriteTo;
        private TextBox txtWriteToFile;
        private TextBox txtImportFile;
        private Label lblImportFile;
        private Button btnChooseFile;
        private BackgroundWorker worker;
        /// <summary>
        /// pBar follows the worker's ReportProgress percentages within a stage, while pBarTotal is
        /// set only by OnWriteAction with the overall percent across all stages.
        /// </summary>
        private ProgressBar pBarTotal;
        private CheckBox cbAllDictionaries;

        /// <summary>
        /// Stores the current settings hash table
        /// </summary>
		private Hashtable hmSettings;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportEdictDialog));
            this.cmbImportTypes = new System.Windows.Forms.ComboBox();
            this.lblDictType = new System.Windows.Forms.Label();
            this.pBar = new System.Windows.Forms.ProgressBar();
            this.lblGenMessage = new System.Windows.Forms.Label();
            this.lblMessage = new System.Windows.Forms.Label();
            this.btnImport = new System.Windows.Forms.Button();
            this.lblWriteTo = new System.Windows.Forms.Label();
            this.txtWriteToFile = new System.Windows.Forms.TextBox();
            this.txtImportFile = new System.Windows.Forms.TextBox();
            this.lblImportFile = new System.Windows.Forms.Label();
            this.btnChooseFile = new System.Windows.Forms.Button();
            this.worker = new System.ComponentModel.BackgroundWorker();
            this.pBarTotal = new System.Windows.Forms.ProgressBar();
            this.cbAllDictionaries = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // cmbImportTypes
            // 
            this.cmbImportTypes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbImportTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbImportTypes.Enabled = false;
            this.cmbImportTypes.FormattingEnabled = true;
            this.cmbImportTypes.Location = new System.Drawing.Point(113, 39);
            this.cmbImportTypes.Name = "cmbImportTypes";
            this.cmbImportTypes.Size = new System.Drawing.Size(315, 24);
            this.cmbImportTypes.TabIndex = 5;
            this.cmbImportTypes.SelectedIndexChanged += new System.EventHandler(this.cmbImportTypes_SelectedIndexChanged);
            // 
            // lblDictType
            // 
            this.lblDictType.AutoSize = true;
            this.lblDictType.Location = new System.Drawing.Point(13, 42);
            this.lblDictType.Name = "lblDictType";
            this.lblDictType.Size = new System.Drawing.Size(75, 16);
            this.lblDictType.TabIndex = 1;
            this.lblDictType.Text = "Translation:";
            // 
            // pBar
            // 
            this.pBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pBar.Location = new System.Drawing.Point(12, 192);
            this.pBar.Name = "pBar";
            this.pBar.Size = new System.Drawing.Size(456, 23);
            this.pBar.TabIndex = 2;
            // 
            // lblGenMessage
            // 
            this.lblGenMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblGenMessage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblGenMessage.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblGenMessage.Location = new System.Drawing.Point(15, 96);
            this.lblGenMessage.Name = "lblGenMessage";
            this.lblGenMessage.Size = new System.Drawing.Size(375, 19);
            this.lblGenMessage.TabIndex = 3;
            // 
            // lblMessage
            // 
            this.lblMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMessage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblMessage.Location = new System.Drawing.Point(15, 128);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(453, 19);
            this.lblMessage.TabIndex = 4;
            // 
            // btnImport
            // 
            this.btnImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnImport.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.btnImport.Location = new System.Drawing.Point(396, 67);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(75, 44);
            this.btnImport.TabIndex = 11;
            this.btnImport.Text = "Import";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // lblWriteTo
            // 
            this.lblWriteTo.AutoSize = true;
            this.lblWriteTo.Enabled = false;
            this.lblWriteTo.Location = new System.Drawing.Point(13, 70);
            this.lblWriteTo.Name = "lblWriteTo";
            this.lblWriteTo.Size = new System.Drawing.Size(95, 16);
            this.lblWriteTo.TabIndex = 6;
            this.lblWriteTo.Text = "Dictionary File:";
            // 
            // txtWriteToFile
            // 
            this.txtWriteToFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtWriteToFile.Enabled = false;
            this.txtWriteToFile.Location = new System.Drawing.Point(113, 67);
            this.txtWriteToFile.Name = "txtWriteToFile";
            this.txtWriteToFile.Size = new System.Drawing.Size(277, 22);
            this.txtWriteToFile.TabIndex = 9;
            // 
            // txtImportFile
            // 
            this.txtImportFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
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
            this.lblImportFile.Text = "EDICT File:";
            // 
            // btnChooseFile
            // 
            this.btnChooseFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnChooseFile.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnChooseFile.Image = ((System.Drawing.Image)(resources.GetObject("btnChooseFile.Image")));
            this.btnChooseFile.Location = new System.Drawing.Point(434, 12);
            this.btnChooseFile.Name = "btnChooseFile";
            this.btnChooseFile.Size = new System.Drawing.Size(37, 23);
            this.btnChooseFile.TabIndex = 3;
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
            this.pBarTotal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pBarTotal.Location = new System.Drawing.Point(12, 163);
            this.pBarTotal.Name = "pBarTotal";
            this.pBarTotal.Size = new System.Drawing.Size(456, 23);
            this.pBarTotal.TabIndex = 11;
            // 
            // cbAllDictionaries
            // 
            this.cbAllDictionaries.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbAllDictionaries.AutoSize = true;
            this.cbAllDictionaries.Checked = true;
            this.cbAllDictionaries.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbAllDictionaries.Location = new System.Drawing.Point(434, 41);
            this.cbAllDictionaries.Name = "cbAllDictionaries";
            this.cbAllDictionaries.Size = new System.Drawing.Size(40, 20);
            this.cbAllDictionaries.TabIndex = 7;
            this.cbAllDictionaries.Text = "all";
            this.cbAllDictionaries.UseVisualStyleBackColor = true;
            this.cbAllDictionaries.CheckedChanged += new System.EventHandler(this.cbAllDictionaries_CheckedChanged);
            // 
            // ImportEdictDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(490, 223);
            this.Controls.Add(this.cbAllDictionaries);
            this.Controls.Add(this.pBarTotal);
            this.Controls.Add(this.btnChooseFile);
            this.Controls.Add(this.txtImportFile);
            this.Controls.Add(this.lblImportFile);
            this.Controls.Add(this.txtWriteToFile);
            this.Controls.Add(this.lblWriteTo);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.lblGenMessage);
            this.Controls.Add(this.pBar);
            this.Controls.Add(this.lblDictType);
            this.Controls.Add(this.cmbImportTypes);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.Name = "ImportEdictDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Import EDICT file";
            this.ResumeLayout(false);
            this.PerformLayout();
		}

		#region " Ctor "
        /// <summary>
        /// Default constructor
        /// </summary>
        public ImportEdictDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Handlers are attached after InitializeComponent so that the controls and the worker
            // they touch already exist.
            this.Icon = ResUtils.GetApplicationIcon();
        	this.Load += new EventHandler( ImportEdictDialog_Load );
        	this.FormClosing += new FormClosingEventHandler( ImportEdictDialog_FormClosing );
			this.worker.DoWork += new DoWorkEventHandler( worker_DoWork );
			this.worker.ProgressChanged += new ProgressChangedEventHandler( worker_ProgressChanged );
			this.worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler( worker_RunWorkerCompleted );
        }
		#endregion  // Ctor

		#region " Event handlers "
        /// <summary>
        /// Initialize dialog
        /// </summary>
        private void ImportEdictDialog_Load( object sender, EventArgs e )
        {
            try
            {
            	// load the supported types
            	ArrayList alTranslations = EdictUtils.GetEdictDictionariesList();
            	this.cmbImportTypes.Items.AddRange( alTranslations.ToArray() );
            	
            	// load last import file name from settings
            	this.hmSettings = ClientSettings.GetProviderSettings( "dictionary_providers", "edict" );
            	// An empty or stale saved type matches no item, so nothing gets selected and the
            	// check below falls back to the first entry.
            	string sSelectedType = ClientSettings.GetHashSetting( hmSettings, "importType", "" );
            	this.cmbImportTypes.SelectedItem = sSelectedType;
            	
            	this.txtImportFile.Text = ClientSettings.GetHashSetting( hmSettings, "importFile", "" );
            	
            	// select the first type
            	if ( this.cmbImportTypes.Items.Count > 0 && this.cmbImportTypes.SelectedIndex < 0 )
            	{
            		// Setting the index raises SelectedIndexChanged, which fills txtWriteToFile;
            		// Import refuses to run while that box is empty.
            		this.cmbImportTypes.SelectedIndex = 0;
            	}
            }
            catch ( Exception ex )
            {
                Globals.ShowError( ex );
            }
        }

        /// <summary>
        /// Dialog closing
        /// </summary>
        private void ImportEdictDialog_FormClosing( object sender, FormClosingEventArgs e )
        {
        	// if a progress is in service bypass the closing
        	if ( bProgress )
        	{
        		e.Cancel = true;
        		return;
        	}
        	
        	// save the settings
        	ClientSettings.SetHashSetting( this.hmSettings, "importType", (string)this.cmbImportTypes.SelectedItem );
        	ClientSettings.SetHashSetting( this.hmSettings, "importFile", txtImportFile.Text );
        	ClientSettings.SetProviderSettings( "dictionary_providers", "edict", this.hmSettings );
        }
        
        /// <summary>
        /// On cmbImportTypes selection changed, change txtWriteToFile text
        /// </summary>
        private void cmbImportTypes_SelectedIndexChanged( object sender, EventArgs e )
        {
        	// get selected translation
        	string sSelectedType = (string)this.cmbImportTypes.SelectedItem;
        	if ( sSelectedType == null )
        	{
        		return;	// no selection
        	}

        	// Maps the displayed name to its enum value, and from that to the dictionary file name
        	// shown to the user.
        	EdictTranslation eTranslation = EdictUtils.GetEdictTranslation( sSelectedType );
        	
        	// get the dictionary file path
        	string sDictionaryFile = EdictUtils.GetEdictDictionaryFile( eTranslation );
        	this.txtWriteToFile.Text = sDictionaryFile;
        }
        
        /// <summary>
        /// Show open file dialog and select text file or zip file to import
        /// </summary>
        private void btnChooseFile_Click( object sender, EventArgs e )
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();

                dlg.Title = "Please select EDICT file to import";
                dlg.Multiselect = false;
                dlg.CheckFileExists = true;
                // FilterIndex 1 selects the first pair, "edict*.*", so EDICT files are listed
                // first; the previous path is offered as the starting name.
                dlg.Filter = "EDICT Files (edict*.*)|edict*.*|Zip Files (*.zip)|*.zip|All files (*.*)|*.*";
                dlg.FilterIndex = 1;
                dlg.FileName = this.txtImportFile.Text;

                DialogResult drslt = dlg.ShowDialog( this );
                if ( drslt != DialogResult.OK )
                    return;

                this.txtImportFile.Text = dlg.FileName;
            }
            catch ( Exception ex )
            {
                Globals.ShowError( ex );
            }
        }
        
        /// <summary>
        /// Start the import procedure
        /// </summary>
        private void btnImport_Click( object sender, EventArgs e )
        {
            try
            {
            	if ( this.txtImportFile.Text.Trim().Length == 0 )
            	{
            		throw new Exception( "Please choose a text or zip file to import!" );
            	}
            	
            	// With "all" checked the worker takes its targets from the full translation list,
            	// so no single selection is needed.
            	if ( !this.cbAllDictionaries.Checked && this.cmbImportTypes.SelectedIndex < 0 )
            	{
	            	throw new Exception( "Please choose the type of dictionary to create!" );
            	}

            	// This box is filled only through a combo selection, so the check also fails when
            	// no translation was ever selected, even with "all" checked.
            	if ( this.txtWriteToFile.Text.Trim().Length == 0 )
            	{
            		throw new Exception( "Please specify the dictionary file to write to!" );
            	}
            	
            	// The inputs are disabled during a run, but this still stops a second
            	// RunWorkerAsync, which would throw while the worker is busy.
            	if ( this.worker.IsBusy )
            	{
            		throw new Exception( "Please wait until the previous operation completes!" );
            	}
            	
            	string sOrigImportFile = this.txtImportFile.Text.Trim();
            	if ( !File.Exists( sOrigImportFile ) )
            	{
            		throw new Exception( "Cannot find the file: " + sOrigImportFile );
            	}
            	
            	string sImportFile = sOrigImportFile;
            	// Zip detection relies only on the extension, compared without regard to case.
            	if ( sOrigImportFile.EndsWith( ".zip", StringComparison.CurrentCultureIgnoreCase ) )
            	{
            		
            		// if the input file is a zip file, extract the first text file from it and then use this text file
            		
            		// unzip the input file
            		string sTempDir = Globals.GetAppTempDir() + Path.DirectorySeparatorChar + Path.GetRandomFileName(); 
            		// A random folder name keeps the files from one import apart from those of the
            		// next.
            		if ( !Directory.Exists( sTempDir ) )
            		{
            			Directory.CreateDirectory( sTempDir );
            		}
            		ZipUtils.ExtractFilesFromZip( sOrigImportFile, sTempDir, null );
            		
            		// we expect a single file
            		string[] sTempFiles = Directory.GetFiles( sTempDir, "edict*." );
            		if ( sTempFiles != null && sTempFiles.Length > 0 )
            		{
            			sImportFile = sTempFiles[0];
            		}
            		else
            		{
            			throw new Exception( "The EDICT text file could not not found in the zip file!" );
            		}
            	}
            	
            	// The worker uses this name only when bAllImports is false.
            	string sTranslationName = (string)this.cmbImportTypes.SelectedItem;
            	string sDictionaryFile = this.txtWriteToFile.Text;
            	
            	// create the import data holder
            	ImportDataHolder importData = new ImportDataHolder();
            	importData.sImportFile = sImportFile;
				importData.sProviderShortName = "edict";
				importData.sTranslationName = sTranslationName;
				importData.bAllImports = cbAllDictionaries.Checked;
				// fill in all the individual import types
            	foreach ( EdictTranslation eTranslation in Enum.GetValues( typeof( EdictTranslation ) ) )
            	{
            		importData.alImportTypes.Add( EdictUtils.GetEdictDictionaryName( eTranslation ) );
            	}

            	// These delegates let worker-side code update the labels; the worker posts them to
            	// the UI thread with BeginInvoke instead of touching controls itself.
            	importData.dlgImport = this;
            	importData.writeAction = this.OnWriteAction;
            	importData.writeMessage = this.OnWriteMessage;
            	
            	// start the worker thread to do the do
            	this.cmbImportTypes.Enabled = false;
            	this.txtImportFile.Enabled = false;
            	this.btnChooseFile.Enabled = false;
            	this.btnImport.Enabled = false;
            	this.cbAllDictionaries.Enabled = false;

            	// Set before the worker runs, so a close right after Import is refused too. While
            	// this is true, FormClosing cancels every close, including the window's close box.
            	// Only RunWorkerCompleted clears it.
            	this.bProgress = true;
            	// The holder reaches worker_DoWork as e.Argument.
            	this.worker.RunWorkerAsync( importData );
            }
            catch ( Exception ex )
            {
                Globals.ShowError( ex );
            }
        }
        
        /// <summary>
        /// Do the main work in separate thread
        /// </summary>
		private void worker_DoWork( object sender, DoWorkEventArgs e )
		{
			try
			{
				ImportDataHolder importData = (ImportDataHolder)e.Argument;
				
				ArrayList alTranslations = EdictUtils.GetEdictDictionariesList();
				
				// calculate the number of iterations
				int iIterCount = ( importData.bAllImports ? alTranslations.Count : 1 );
				int iCurrProgress = 0;	// 0% to 100% progress indicator
				int iIterVal = 100 / ( iIterCount * 3 );
				
				for ( int i = 0; i < iIterCount; i++ )
				{
					// set the target dictionary
					string sCurrTranslation = ( importData.bAllImports ? (string)alTranslations[i] : importData.sTranslationName );
					EdictTranslation eTranslation = EdictUtils.GetEdictTranslation( sCurrTranslation );
					
					// first read the import file
					if ( importData.writeAction != null ) this.BeginInvoke( importData.writeAction, new object[]{ "Reading EDICT file", iCurrProgress } );
					Hashtable htWords = ImportEdictHelper.ImportEdictFile( importData.sImportFile, eTranslation, this.worker, importData );
					// Cancellation is checked here only after a stage returns; the exception jumps
					// to the catch that marks the run as cancelled.
					if ( this.worker.CancellationPending ) throw new OperationCanceledException();
					iCurrProgress += iIterVal;
					
					// then sort the words
					if ( importData.writeAction != null ) this.BeginInvoke( importData.writeAction, new object[] { "Sorting dictionary entries", iCurrProgress } );
					IList alSortedWords = ImportUtils.GetSortedWords( htWords, this.worker, importData );
					if ( this.worker.CancellationPending ) throw new OperationCanceledException();
					iCurrProgress += iIterVal;
					
					// finally write the dictionary
					if ( importData.writeAction != null ) this.BeginInvoke( importData.writeAction, new object[] { "Writing words to dictionary database", iCurrProgress } );
					string sDictionaryFile = EdictUtils.GetEdictDictionaryFile( eTranslation );
					// The output path is built again from the provider's dictionaries folder and
					// the translation's file name, not taken from txtWriteToFile.
					string sPath = DictUtils.GetDictionariesDir( importData.sProviderShortName ) + Path.DirectorySeparatorChar + sDictionaryFile;
					ImportUtils.WriteDictionaryFile( sPath, alSortedWords, htWords, this.worker, importData );
					if ( this.worker.CancellationPending ) throw new OperationCanceledException();
					iCurrProgress += iIterVal;
					
					if ( importData.writeAction != null ) this.BeginInvoke( importData.writeAction, new object[] { sCurrTranslation +" import finished!", iCurrProgress } ); 
				}	// end for
				
				// import finished
				if ( importData.writeAction != null ) this.BeginInvoke( importData.writeAction, new object[] { "EDICT import finished!", 100 } );
			}
			catch ( OperationCanceledException )
			{
				// Marks the result as cancelled so RunWorkerCompleted shows no error and does not
				// close the dialog.
				e.Cancel = true;
			}
			catch ( Exception )
			{
				// let the RunWorkerCompleted method handle the exception
				throw;
			}
		}
		
		/// <summary>
		/// Report progress
		/// </summary>
		private void worker_ProgressChanged( object sender, ProgressChangedEventArgs e )
		{
			// ProgressBar.Value must lie between Minimum and Maximum (0 and 100 by default), so
			// the reported percentages have to stay in that range.
			this.pBar.Value = e.ProgressPercentage;
		}
		
		/// <summary>
		/// The work is finished
		/// </summary>
		private void worker_RunWorkerCompleted( object sender, RunWorkerCompletedEventArgs e )
		{
			this.Cursor = Cursors.Default;
			// Cleared first so the Close call below, or a close by the user, is no longer
			// cancelled by FormClosing.
			this.bProgress = false;

			// Follows the same rule as cbAllDictionaries_CheckedChanged, so the combo stays
			// disabled while "all" is checked.
			this.cmbImportTypes.Enabled = !this.cbAllDictionaries.Checked;
			this.txtImportFile.Enabled = true;
			this.btnChooseFile.Enabled = true;
			this.btnImport.Enabled = true;
			this.cbAllDictionaries.Enabled = true;

			// A cancelled run ends silently; only an exception is shown.
			if ( e.Cancelled || e.Error != null )
			{
				if ( e.Error != null )
				    calrivel.jbdict.tools.Globals.ShowError( e.Error );
			}
			else
			{
				// imported successfully
				if ( this.cbAllDictionaries.Checked )
				{
				    // Only an all-dictionaries import closes the dialog; after a single-type
				    // import it stays open for the next type, and closing runs FormClosing, which
				    // saves the settings.
				    Close();
				}
			}
		}

		/// <summary>
		/// Delegate target. Invoked on the main thread on behalf of the worker thread.
		/// </summary>
		private void OnWriteAction( string sMsg, int iPercent )
		{
			this.lblGenMessage.Text = sMsg;
			// Runs on the UI thread; the percents the worker passes run from 0 up to 100.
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
        
        private void cbAllDictionaries_CheckedChanged(object sender, EventArgs e)
        {
        	// Without "all" the combo chooses the one translation to build; with it the combo is
        	// ignored and so disabled.
        	this.cmbImportTypes.Enabled = !this.cbAllDictionaries.Checked;
        }
	}
}
