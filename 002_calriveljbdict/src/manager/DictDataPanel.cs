/*
 * Edits one dictionary's name, file name and alphabet rules as a user control. A null
 * OtherDictData means a new dictionary: its file name is then derived from the typed name. With
 * existing data the file field is locked and never rewritten. The alphabet is shown in a visual
 * form; the stored value may be Base64 encoded, and the AlphaEncoded flag tracks which.
 * GetUpdatedDictData writes the edits back into the given data, and the remove button raises
 * DictDataPanelRemoved after confirmation.
 */
namespace calrivel.jbdict.manager {
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;

	using calrivel.jbdict.tools;
	using calrivel.jbdict.factory.providers.other;

	public class DictDataPanel : System.Windows.Forms.UserControl {
		#region DNC
		private System.ComponentModel.IContainer components;
		private Panel pnlDictDesc;
		private TextBox txtDictFile;
		private Label lblDictFile;
		private Panel pnlDictName;
		private Label lblDictName;
		private Panel pnlAlphabet;
		private Label lblAlphabet;
		private TextBox txtAlphabet;
		private Button btnAlphaWizard;
		private TextBox txtDictName;
		private Button btnRemove;
		protected override void Dispose( bool disposing ) {
			if( disposing && (components != null) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof(DictDataPanel) );
			this.pnlDictDesc = new System.Windows.Forms.Panel();
			this.txtDictFile = new System.Windows.Forms.TextBox();
			this.lblDictFile = new System.Windows.Forms.Label();
			this.pnlDictName = new System.Windows.Forms.Panel();
			this.txtDictName = new System.Windows.Forms.TextBox();
			this.btnRemove = new System.Windows.Forms.Button();
			this.lblDictName = new System.Windows.Forms.Label();
			this.pnlAlphabet = new System.Windows.Forms.Panel();
			this.txtAlphabet = new System.Windows.Forms.TextBox();
			this.btnAlphaWizard = new System.Windows.Forms.Button();
			this.lblAlphabet = new System.Windows.Forms.Label();
			this.pnlDictDesc.SuspendLayout();
			this.pnlDictName.SuspendLayout();
			this.pnlAlphabet.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlDictDesc
			// 
			this.pnlDictDesc.Controls.Add( this.txtDictFile );
			this.pnlDictDesc.Controls.Add( this.lblDictFile );
			this.pnlDictDesc.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlDictDesc.Location = new System.Drawing.Point( 0, 25 );
			this.pnlDictDesc.Margin = new System.Windows.Forms.Padding( 3, 4, 3, 4 );
			this.pnlDictDesc.Name = "pnlDictDesc";
			this.pnlDictDesc.Size = new System.Drawing.Size( 300, 25 );
			this.pnlDictDesc.TabIndex = 3;
			// 
			// txtDictFile
			// 
			this.txtDictFile.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtDictFile.Location = new System.Drawing.Point( 100, 0 );
			this.txtDictFile.Margin = new System.Windows.Forms.Padding( 3, 4, 3, 4 );
			this.txtDictFile.MaxLength = 100;
			this.txtDictFile.Name = "txtDictFile";
			this.txtDictFile.Size = new System.Drawing.Size( 200, 22 );
			this.txtDictFile.TabIndex = 1;
			// 
			// lblDictFile
			// 
			this.lblDictFile.Dock = System.Windows.Forms.DockStyle.Left;
			this.lblDictFile.Location = new System.Drawing.Point( 0, 0 );
			this.lblDictFile.Name = "lblDictFile";
			this.lblDictFile.Size = new System.Drawing.Size( 100, 25 );
			this.lblDictFile.TabIndex = 0;
			this.lblDictFile.Text = "File Name:";
			// 
			// pnlDictName
			// 
			this.pnlDictName.Controls.Add( this.txtDictName );
			this.pnlDictName.Controls.Add( this.btnRemove );
			this.pnlDictName.Controls.Add( this.lblDictName );
			this.pnlDictName.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlDictName.Location = new System.Drawing.Point( 0, 0 );
			this.pnlDictName.Margin = new System.Windows.Forms.Padding( 3, 4, 3, 4 );
			this.pnlDictName.Name = "pnlDictName";
			this.pnlDictName.Size = new System.Drawing.Size( 300, 25 );
			this.pnlDictName.TabIndex = 2;
			// 
			// txtDictName
			// 
			this.txtDictName.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtDictName.Location = new System.Drawing.Point( 100, 0 );
			this.txtDictName.Margin = new System.Windows.Forms.Padding( 3, 4, 3, 4 );
			this.txtDictName.MaxLength = 100;
			this.txtDictName.Name = "txtDictName";
			this.txtDictName.Size = new System.Drawing.Size( 175, 22 );
			this.txtDictName.TabIndex = 2;
			this.txtDictName.TextChanged += new System.EventHandler( this.txtDictName_TextChanged );
			// 
			// btnRemove
			// 
			this.btnRemove.BackColor = System.Drawing.Color.PeachPuff;
			this.btnRemove.Dock = System.Windows.Forms.DockStyle.Right;
			this.btnRemove.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnRemove.Font = new System.Drawing.Font( "Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)) );
			this.btnRemove.Image = ((System.Drawing.Image)(resources.GetObject( "btnRemove.Image" )));
			this.btnRemove.Location = new System.Drawing.Point( 275, 0 );
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size( 25, 25 );
			this.btnRemove.TabIndex = 1;
			this.btnRemove.UseVisualStyleBackColor = false;
			this.btnRemove.Click += new System.EventHandler( this.btnRemove_Click );
			// 
			// lblDictName
			// 
			this.lblDictName.Dock = System.Windows.Forms.DockStyle.Left;
			this.lblDictName.Location = new System.Drawing.Point( 0, 0 );
			this.lblDictName.Name = "lblDictName";
			this.lblDictName.Size = new System.Drawing.Size( 100, 25 );
			this.lblDictName.TabIndex = 0;
			this.lblDictName.Text = "Name:";
			// 
			// pnlAlphabet
			// 
			this.pnlAlphabet.Controls.Add( this.txtAlphabet );
			this.pnlAlphabet.Controls.Add( this.btnAlphaWizard );
			this.pnlAlphabet.Controls.Add( this.lblAlphabet );
			this.pnlAlphabet.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlAlphabet.Location = new System.Drawing.Point( 0, 50 );
			this.pnlAlphabet.Margin = new System.Windows.Forms.Padding( 3, 4, 3, 4 );
			this.pnlAlphabet.Name = "pnlAlphabet";
			this.pnlAlphabet.Size = new System.Drawing.Size( 300, 25 );
			this.pnlAlphabet.TabIndex = 4;
			// 
			// txtAlphabet
			// 
			this.txtAlphabet.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtAlphabet.Location = new System.Drawing.Point( 100, 0 );
			this.txtAlphabet.Margin = new System.Windows.Forms.Padding( 3, 4, 3, 4 );
			this.txtAlphabet.MaxLength = 100;
			this.txtAlphabet.Name = "txtAlphabet";
			this.txtAlphabet.ReadOnly = true;
			this.txtAlphabet.Size = new System.Drawing.Size( 175, 22 );
			this.txtAlphabet.TabIndex = 2;
			// 
			// btnAlphaWizard
			// 
			this.btnAlphaWizard.Dock = System.Windows.Forms.DockStyle.Right;
			this.btnAlphaWizard.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnAlphaWizard.Image = ((System.Drawing.Image)(resources.GetObject( "btnAlphaWizard.Image" )));
			this.btnAlphaWizard.Location = new System.Drawing.Point( 275, 0 );
			this.btnAlphaWizard.Name = "btnAlphaWizard";
			this.btnAlphaWizard.Size = new System.Drawing.Size( 25, 25 );
			this.btnAlphaWizard.TabIndex = 1;
			this.btnAlphaWizard.UseVisualStyleBackColor = true;
			this.btnAlphaWizard.Click += new System.EventHandler( this.btnAlphaWizard_Click );
			// 
			// lblAlphabet
			// 
			this.lblAlphabet.Dock = System.Windows.Forms.DockStyle.Left;
			this.lblAlphabet.Location = new System.Drawing.Point( 0, 0 );
			this.lblAlphabet.Name = "lblAlphabet";
			this.lblAlphabet.Size = new System.Drawing.Size( 100, 25 );
			this.lblAlphabet.TabIndex = 0;
			this.lblAlphabet.Text = "Alphabet Rules:";
			// 
			// DictDataPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 7F, 16F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add( this.pnlAlphabet );
			this.Controls.Add( this.pnlDictDesc );
			this.Controls.Add( this.pnlDictName );
			this.Font = new System.Drawing.Font( "Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)) );
			this.Margin = new System.Windows.Forms.Padding( 3, 4, 3, 4 );
			this.Name = "DictDataPanel";
			this.Size = new System.Drawing.Size( 300, 87 );
			this.pnlDictDesc.ResumeLayout( false );
			this.pnlDictDesc.PerformLayout();
			this.pnlDictName.ResumeLayout( false );
			this.pnlDictName.PerformLayout();
			this.pnlAlphabet.ResumeLayout( false );
			this.pnlAlphabet.PerformLayout();
			this.ResumeLayout( false );

		}
		#endregion

		#region Fields
		/// <summary>
		/// Raised with null EventArgs, so handlers must not read the args.
		/// </summary>
		public event EventHandler DictDataPanelRemoved;

		/// <summary>
		/// Null marks a new dictionary, and that choice drives every file-name rule in this
		/// control.
		/// </summary>
		private OtherDictData dictData;
		#endregion

		private bool bAlphaEncoded = false;
		/// <summary>
		/// Blocks the TextChanged handler while the constructor fills the fields.
		/// </summary>
		private bool bOwnAction = false;


		public DictDataPanel( OtherDictData dictData ) {
			this.dictData = dictData;

			InitializeComponent();

			this.ActiveControl = txtDictName;

			// event handlers:
			txtDictName.LostFocus += new EventHandler( txtDictName_LostFocus );
			txtDictFile.LostFocus += new EventHandler( txtDictFile_LostFocus );

			// copy controls from subject:
			try {
				bOwnAction = true;

				if( dictData != null ) {
					txtDictName.Text = dictData.DictionaryName;
					txtDictFile.Text = dictData.DictionaryFile;

					// Stored rules are first decoded from Base64 when flagged, then converted to
					// the visual form shown in the box.
					string rules = dictData.AlphaEncoded ? StringUtils.DecodeBase64( dictData.DictionaryAlphabet ) : dictData.DictionaryAlphabet;
					txtAlphabet.Text = AlphabetUtils.GetVisualAlphaRules( rules );
					bAlphaEncoded = dictData.AlphaEncoded;

					txtDictFile.Enabled = false; // Cannot change subject dictionary file name!
				}

				bOwnAction = false;
			}
			catch( Exception ex ) {
				bOwnAction = false;
				Globals.ShowError( ex );
			}
		}


		#region Buttons actions
		/// <summary>
		/// For a new dictionary every keystroke in the name rebuilds the file name.
		/// </summary>
		private void txtDictName_TextChanged( object sender, EventArgs e ) {
			if( !bOwnAction )
				txtDictName_LostFocus( sender, e );
		}
		private void txtDictName_LostFocus( object sender, EventArgs e ) {
			if( dictData != null ) // Cannot change subject dictionary file name!
				return;

			try {
				if( txtDictName.Text.Trim().Length > 0 ) {
					// Example: " My Dict " is trimmed to "My Dict" and becomes "My_Dict". If
					// GetProperFileName leaves that unchanged, the result is "My_Dict.jbd".
					txtDictFile.Text = FileUtils.GetProperFileName( txtDictName.Text.Trim().Replace( ' ', '_' ) ) + ".jbd";
				}
			}
			catch( Exception ex ) {
				Globals.ShowError( ex );
			}
		}
		private void txtDictFile_LostFocus( object sender, EventArgs e ) {
			if( dictData != null ) // Cannot change subject dictionary file name!
				return;

			if( txtDictFile.Text.Trim().Length == 0 )
				return;

			try {
				txtDictFile.Text = FileUtils.GetProperFileName( txtDictFile.Text.Trim() );
				// EndsWith here is case-sensitive, so "words.JBD" becomes "words.JBD.jbd".
				if( !txtDictFile.Text.EndsWith( ".jbd" ) )
					txtDictFile.Text += ".jbd";
			}
			catch( Exception ex ) {
				Globals.ShowError( ex );
			}
		}
		private void btnRemove_Click( object sender, EventArgs e ) {
			if( !Globals.AskAreYouSure() )
				return;

			try {
				// raise dicentary remove event:
				if( DictDataPanelRemoved != null )
					DictDataPanelRemoved.Invoke( this, null );
			}
			catch( Exception ex ) {
				Globals.ShowError( ex );
			}
		}
		private void btnAlphaWizard_Click( object sender, EventArgs e ) {
			try {
				// The dialog gets the visual text from the box along with the current encoding
				// flag. Both are replaced only when the user confirms with OK.
				string rules = txtAlphabet.Text.Trim();
				using( AlphabetMgrDialog dialog = new AlphabetMgrDialog( rules, bAlphaEncoded ) ) {
					if( dialog.ShowDialog( this ) == DialogResult.OK ) {
						txtAlphabet.Text = dialog.AlphaRules.Trim();
						bAlphaEncoded = dialog.AlphaEncoded;
					}
				}
			}
			catch( Exception ex ) {
				Globals.ShowError( ex );
			}
		}
		#endregion

		public string DictionaryName {
			get { return txtDictName.Text.Trim(); }
			set { txtDictName.Text = value; }
		}
		public string DictionaryFileName {
			get { return txtDictFile.Text.Trim(); }
			set { txtDictFile.Text = value; }
		}
		/// <summary>
		/// Converts the visual text back to the system form. The result is never Base64 encoded;
		/// encoding happens only in GetUpdatedDictData.
		/// </summary>
		public string DictionaryAlphabet {
			get {
				string rules = txtAlphabet.Text.Trim();
				rules = AlphabetUtils.GetSystemAlphaRules( rules );
				return rules;
			}
			set {
				string rules = AlphabetUtils.GetVisualAlphaRules( value );
				txtAlphabet.Text = rules;
			}
		}
		public bool AlphaEncoded {
			get { return bAlphaEncoded; }
			set { bAlphaEncoded = value; }
		}
		public bool AlphabetEnabled {
			get { return txtAlphabet.Enabled; }
			set {
				lblAlphabet.Enabled = value;
				txtAlphabet.Enabled = value;
				btnAlphaWizard.Enabled = value;
			}
		}

		/// <summary>
		/// Returns null for a new dictionary, so callers must build new data from the properties.
		/// For existing data, the alphabet is encoded to Base64 when the flag is set, matching the
		/// decode in the constructor.
		/// </summary>
		public OtherDictData GetUpdatedDictData() {
			if( dictData != null ) {
				dictData.DictionaryName = txtDictName.Text.Trim();
				dictData.DictionaryFile = txtDictFile.Text.Trim();
				dictData.DictionaryAlphabet = this.bAlphaEncoded ? StringUtils.EncodeBase64( this.DictionaryAlphabet ) : this.DictionaryAlphabet;
				dictData.AlphaEncoded = this.bAlphaEncoded;
			}

			return dictData;
		}

		public bool IsNewDict {
			get { return dictData == null; }
		}
	}
}
