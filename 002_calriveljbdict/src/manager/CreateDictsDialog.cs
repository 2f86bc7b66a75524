/*
 * A modal form for creating or editing a dictionary set (a "translation") of the
 * other-dictionaries provider. It collects a name, description, descriptor file name, word-lookup
 * type, sample text and one DictDataPanel per dictionary. On OK it validates the input against the
 * provider's existing translations and dictionaries, then builds an XML descriptor. While building
 * it, the form may copy a custom resolver assembly into the provider directory and create empty
 * files for new dictionaries. It then saves the descriptor into that directory. A null dictSet
 * means create mode; a non-null one switches most handlers into edit mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using calrivel.jbdict.factory;
using calrivel.jbdict.factory.providers;
using calrivel.jbdict.factory.providers.other;
using calrivel.jbdict.tools;
using calrivel.jbdict.settings;
using log4net;

namespace calrivel.jbdict.manager
{
	public class CreateDictsDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox gboxTranslation;
		private System.Windows.Forms.Panel pnlTranShort;
        private System.Windows.Forms.TextBox txtTranFile;
        private System.Windows.Forms.Label lblTranFile;
		private System.Windows.Forms.Panel pnlTranDesc;
		private System.Windows.Forms.TextBox txtTranDesc;
		private System.Windows.Forms.Label lblTranDesc;
		private System.Windows.Forms.Panel pnlTranName;
		private System.Windows.Forms.TextBox txtTranName;
		private System.Windows.Forms.Label lblTranName;
        private System.Windows.Forms.GroupBox gboxTranSettings;
		private System.Windows.Forms.Panel pnlResType;
		private System.Windows.Forms.Label lblResType;
        private System.Windows.Forms.Panel pnlProperString;
        private System.Windows.Forms.TextBox txtProperString;
        private System.Windows.Forms.Label lblProperString;
		private System.Windows.Forms.Panel pnlButtons;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.GroupBox gboxDicts;
		private System.Windows.Forms.Panel pnlDicts;
		private System.Windows.Forms.Button btnAddDict;
        private System.Windows.Forms.ComboBox cmbResType;
        private System.Windows.Forms.Button btnLookupProps;

        /// <summary>
        /// The set being edited, or null in create mode; handlers test it to decide whether the
        /// file name may be derived or edited.
        /// </summary>
        private OtherDictSetData dictSet;

   		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the fixed layout. The translation and settings group boxes dock to the top, the
		/// buttons dock to the bottom, and the dictionaries box fills the rest, with a scrolling
		/// panel that holds the dictionary panels added at run time.
		/// </summary>
		private void InitializeComponent()
		{
            this.gboxTranslation = new System.Windows.Forms.GroupBox();
            this.pnlTranShort = new System.Windows.Forms.Panel();
            this.txtTranFile = new System.Windows.Forms.TextBox();
            this.lblTranFile = new System.Windows.Forms.Label();
            this.pnlTranDesc = new System.Windows.Forms.Panel();
            this.txtTranDesc = new System.Windows.Forms.TextBox();
            this.lblTranDesc = new System.Windows.Forms.Label();
            this.pnlTranName = new System.Windows.Forms.Panel();
            this.txtTranName = new System.Windows.Forms.TextBox();
            this.lblTranName = new System.Windows.Forms.Label();
            this.gboxTranSettings = new System.Windows.Forms.GroupBox();
            this.pnlProperString = new System.Windows.Forms.Panel();
            this.txtProperString = new System.Windows.Forms.TextBox();
            this.lblProperString = new System.Windows.Forms.Label();
            this.pnlResType = new System.Windows.Forms.Panel();
            this.cmbResType = new System.Windows.Forms.ComboBox();
            this.lblResType = new System.Windows.Forms.Label();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.gboxDicts = new System.Windows.Forms.GroupBox();
            this.btnAddDict = new System.Windows.Forms.Button();
            this.pnlDicts = new System.Windows.Forms.Panel();
            this.btnLookupProps = new System.Windows.Forms.Button();
            this.gboxTranslation.SuspendLayout();
            this.pnlTranShort.SuspendLayout();
            this.pnlTranDesc.SuspendLayout();
            this.pnlTranName.SuspendLayout();
            this.gboxTranSettings.SuspendLayout();
            this.pnlProperString.SuspendLayout();
            this.pnlResType.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.gboxDicts.SuspendLayout();
            this.SuspendLayout();
            // 
            // gboxTranslation
            // 
            this.gboxTranslation.Controls.Add(this.pnlTranShort);
            this.gboxTranslation.Controls.Add(this.pnlTranDesc);
            this.gboxTranslation.Controls.Add(this.pnlTranName);
            this.gboxTranslation.Dock = System.Windows.Forms.DockStyle.Top;
            this.gboxTranslation.Location = new System.Drawing.Point(0, 0);
            this.gboxTranslation.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gboxTranslation.Name = "gboxTranslation";
            this.gboxTranslation.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gboxTranslation.Size = new System.Drawing.Size(370, 115);
            this.gboxTranslation.TabIndex = 0;
            this.gboxTranslation.TabStop = false;
            this.gboxTranslation.Text = "Translation:";
            // 
            // pnlTranShort
            // 
            this.pnlTranShort.Controls.Add(this.txtTranFile);
            this.pnlTranShort.Controls.Add(this.lblTranFile);
            this.pnlTranShort.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTranShort.Location = new System.Drawing.Point(3, 79);
            this.pnlTranShort.Name = "pnlTranShort";
            this.pnlTranShort.Size = new System.Drawing.Size(364, 30);
            this.pnlTranShort.TabIndex = 2;
            // 
            // txtTranFile
            // 
            this.txtTranFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtTranFile.Location = new System.Drawing.Point(94, 0);
            this.txtTranFile.MaxLength = 100;
            this.txtTranFile.Name = "txtTranFile";
            this.txtTranFile.Size = new System.Drawing.Size(270, 22);
            this.txtTranFile.TabIndex = 1;
            // 
            // lblTranFile
            // 
            this.lblTranFile.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblTranFile.Location = new System.Drawing.Point(0, 0);
            this.lblTranFile.Name = "lblTranFile";
            this.lblTranFile.Size = new System.Drawing.Size(94, 30);
            this.lblTranFile.TabIndex = 0;
            this.lblTranFile.Text = "File Name:";
            // 
            // pnlTranDesc
            // 
            this.pnlTranDesc.Controls.Add(this.txtTranDesc);
            this.pnlTranDesc.Controls.Add(this.lblTranDesc);
            this.pnlTranDesc.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTranDesc.Location = new System.Drawing.Point(3, 49);
            this.pnlTranDesc.Name = "pnlTranDesc";
            this.pnlTranDesc.Size = new System.Drawing.Size(364, 30);
            this.pnlTranDesc.TabIndex = 1;
            // 
            // txtTranDesc
            // 
            this.txtTranDesc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtTranDesc.Location = new System.Drawing.Point(94, 0);
            this.txtTranDesc.MaxLength = 100;
            this.txtTranDesc.Name = "txtTranDesc";
            this.txtTranDesc.Size = new System.Drawing.Size(270, 22);
            this.txtTranDesc.TabIndex = 1;
            // 
            // lblTranDesc
            // 
            this.lblTranDesc.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblTranDesc.Location = new System.Drawing.Point(0, 0);
            this.lblTranDesc.Name = "lblTranDesc";
            this.lblTranDesc.Size = new System.Drawing.Size(94, 30);
            this.lblTranDesc.TabIndex = 0;
            this.lblTranDesc.Text = "Description:";
            // 
            // pnlTranName
            // 
            this.pnlTranName.Controls.Add(this.txtTranName);
            this.pnlTranName.Controls.Add(this.lblTranName);
            this.pnlTranName.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTranName.Location = new System.Drawing.Point(3, 19);
            this.pnlTranName.Name = "pnlTranName";
            this.pnlTranName.Size = new System.Drawing.Size(364, 30);
            this.pnlTranName.TabIndex = 0;
            // 
            // txtTranName
            // 
            this.txtTranName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtTranName.Location = new System.Drawing.Point(94, 0);
            this.txtTranName.MaxLength = 100;
            this.txtTranName.Name = "txtTranName";
            this.txtTranName.Size = new System.Drawing.Size(270, 22);
            this.txtTranName.TabIndex = 1;
            this.txtTranName.TextChanged += new System.EventHandler(this.txtTranName_TextChanged);
            // 
            // lblTranName
            // 
            this.lblTranName.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblTranName.Location = new System.Drawing.Point(0, 0);
            this.lblTranName.Name = "lblTranName";
            this.lblTranName.Size = new System.Drawing.Size(94, 30);
            this.lblTranName.TabIndex = 0;
            this.lblTranName.Text = "Name:";
            // 
            // gboxTranSettings
            // 
            this.gboxTranSettings.Controls.Add(this.pnlProperString);
            this.gboxTranSettings.Controls.Add(this.pnlResType);
            this.gboxTranSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.gboxTranSettings.Location = new System.Drawing.Point(0, 115);
            this.gboxTranSettings.Name = "gboxTranSettings";
            this.gboxTranSettings.Size = new System.Drawing.Size(370, 78);
            this.gboxTranSettings.TabIndex = 1;
            this.gboxTranSettings.TabStop = false;
            this.gboxTranSettings.Text = "Settings:";
            // 
            // pnlProperString
            // 
            this.pnlProperString.Controls.Add(this.txtProperString);
            this.pnlProperString.Controls.Add(this.lblProperString);
            this.pnlProperString.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlProperString.Location = new System.Drawing.Point(3, 48);
            this.pnlProperString.Name = "pnlProperString";
            this.pnlProperString.Size = new System.Drawing.Size(364, 30);
            this.pnlProperString.TabIndex = 3;
            // 
            // txtProperString
            // 
            this.txtProperString.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtProperString.Location = new System.Drawing.Point(94, 0);
            this.txtProperString.MaxLength = 100;
            this.txtProperString.Name = "txtProperString";
            this.txtProperString.Size = new System.Drawing.Size(270, 22);
            this.txtProperString.TabIndex = 1;
            // 
            // lblProperString
            // 
            this.lblProperString.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblProperString.Location = new System.Drawing.Point(0, 0);
            this.lblProperString.Name = "lblProperString";
            this.lblProperString.Size = new System.Drawing.Size(94, 30);
            this.lblProperString.TabIndex = 0;
            this.lblProperString.Text = "Sample Text:";
            // 
            // pnlResType
            // 
            this.pnlResType.Controls.Add(this.cmbResType);
            this.pnlResType.Controls.Add(this.btnLookupProps);
            this.pnlResType.Controls.Add(this.lblResType);
            this.pnlResType.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlResType.Location = new System.Drawing.Point(3, 18);
            this.pnlResType.Name = "pnlResType";
            this.pnlResType.Size = new System.Drawing.Size(364, 30);
            this.pnlResType.TabIndex = 1;
            // 
            // cmbResType
            // 
            this.cmbResType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbResType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbResType.FormattingEnabled = true;
            this.cmbResType.Location = new System.Drawing.Point(94, 0);
            this.cmbResType.Name = "cmbResType";
            this.cmbResType.Size = new System.Drawing.Size(242, 24);
            this.cmbResType.TabIndex = 2;
            // 
            // lblResType
            // 
            this.lblResType.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblResType.Location = new System.Drawing.Point(0, 0);
            this.lblResType.Name = "lblResType";
            this.lblResType.Size = new System.Drawing.Size(94, 30);
            this.lblResType.TabIndex = 0;
            this.lblResType.Text = "Word Lookup:";
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Controls.Add(this.btnOK);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 460);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(370, 45);
            this.pnlButtons.TabIndex = 2;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(202, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(83, 35);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(72, 6);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(83, 35);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // gboxDicts
            // 
            this.gboxDicts.Controls.Add(this.btnAddDict);
            this.gboxDicts.Controls.Add(this.pnlDicts);
            this.gboxDicts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gboxDicts.Location = new System.Drawing.Point(0, 193);
            this.gboxDicts.Name = "gboxDicts";
            this.gboxDicts.Size = new System.Drawing.Size(370, 267);
            this.gboxDicts.TabIndex = 3;
            this.gboxDicts.TabStop = false;
            this.gboxDicts.Text = "Dictionaries:";
            // 
            // btnAddDict
            // 
            this.btnAddDict.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddDict.BackColor = System.Drawing.Color.AntiqueWhite;
            this.btnAddDict.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnAddDict.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.btnAddDict.Location = new System.Drawing.Point(274, 0);
            this.btnAddDict.Name = "btnAddDict";
            this.btnAddDict.Size = new System.Drawing.Size(93, 21);
            this.btnAddDict.TabIndex = 1;
            this.btnAddDict.Text = "Add Dictionary";
            this.btnAddDict.UseVisualStyleBackColor = false;
            this.btnAddDict.Click += new System.EventHandler(this.btnAddDict_Click);
            // 
            // pnlDicts
            // 
            this.pnlDicts.AutoScroll = true;
            this.pnlDicts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDicts.Location = new System.Drawing.Point(3, 18);
            this.pnlDicts.Name = "pnlDicts";
            this.pnlDicts.Size = new System.Drawing.Size(364, 246);
            this.pnlDicts.TabIndex = 0;
            // 
            // btnLookupProps
            // 
            this.btnLookupProps.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnLookupProps.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnLookupProps.Location = new System.Drawing.Point(336, 0);
            this.btnLookupProps.Name = "btnLookupProps";
            this.btnLookupProps.Size = new System.Drawing.Size(28, 30);
            this.btnLookupProps.TabIndex = 1;
            this.btnLookupProps.Text = "...";
            this.btnLookupProps.UseVisualStyleBackColor = true;
            this.btnLookupProps.Visible = false;
            this.btnLookupProps.Click += new System.EventHandler(this.btnLookupProps_Click);
            // 
            // CreateDictsDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(370, 505);
            this.Controls.Add(this.gboxDicts);
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.gboxTranSettings);
            this.Controls.Add(this.gboxTranslation);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.Name = "CreateDictsDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New Dictionary Set";
            this.gboxTranslation.ResumeLayout(false);
            this.pnlTranShort.ResumeLayout(false);
            this.pnlTranShort.PerformLayout();
            this.pnlTranDesc.ResumeLayout(false);
            this.pnlTranDesc.PerformLayout();
            this.pnlTranName.ResumeLayout(false);
            this.pnlTranName.PerformLayout();
            this.gboxTranSettings.ResumeLayout(false);
            this.pnlProperString.ResumeLayout(false);
            this.pnlProperString.PerformLayout();
            this.pnlResType.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.gboxDicts.ResumeLayout(false);
            this.ResumeLayout(false);

		}

        /// <summary>
        /// Custom resolver class and assembly path, filled from the edited set or from
        /// CustomLookupPropsDialog, and used only when the lookup type is "custom".
        /// </summary>
        private string sCustomClass = string.Empty;
        private string sCustomAssembly = string.Empty;

		/// <summary>
		/// Handlers are attached after InitializeComponent, so they fire only once the controls
		/// exist. Setting the combo's DataSource in the Load handler also raises
		/// SelectedIndexChanged.
		/// </summary>
		public CreateDictsDialog(OtherDictSetData dictSet)
		{
			this.dictSet = dictSet;

			InitializeComponent();

            this.Icon = ResUtils.GetApplicationIcon();

            Load += new EventHandler(CreateDictsDialog_Load);
            cmbResType.SelectedIndexChanged += new EventHandler(cmbResType_SelectedIndexChanged);
            txtTranName.LostFocus += new EventHandler(txtTranName_LostFocus);
            txtTranFile.LostFocus += new EventHandler(txtTranFile_LostFocus);
        }

        /// <summary>
        /// Fills the lookup-type combo, then either prepares an empty form with one blank
        /// dictionary panel or copies the edited set's values into the controls. Any exception is
        /// shown to the user rather than thrown.
        /// </summary>
        private void CreateDictsDialog_Load(object sender, EventArgs e)
        {
            try
            {
                // valueKeys and choiceKeys are paired by position. The values "dict", "alpha" and
                // "custom" are what IsAlphabetLookup, IsCustomLookup and the descriptor's
                // resolveType attribute rely on.
                string[] valueKeys = new string[] { "dict", "alpha", "custom" };
                string[] choiceKeys = new string[] { 
                    "Lookup the word in each dictionary",
                    "Lookup the word by using alphabetical rules",
                    "Lookup the word by using a custom resolver"
                };

                List<ComboData> comboData = ComboUtils.GetComboData(valueKeys, choiceKeys);
                cmbResType.DataSource = comboData;
                cmbResType.ValueMember = "Value";
                cmbResType.DisplayMember = "Choice";

                if (dictSet == null)
                {
                    cmbResType.SelectedIndex = 0;
                    btnAddDict_Click(sender, e);
                }
                else
                {
                    this.Text = "Dictionary Set";

                    txtTranFile.Enabled = false;
                    // The descriptor file name cannot be changed for an existing set, and saving
                    // is allowed only when the set's provider is "OTHER", compared without regard
                    // to case.
                    btnOK.Enabled = dictSet.DictSetProvider.Equals("OTHER", StringComparison.CurrentCultureIgnoreCase);

                    txtTranName.Text = dictSet.DictSetName;
                    txtTranDesc.Text = dictSet.DictSetDescr;
                    txtTranFile.Text = dictSet.DictSetFile;
                    txtProperString.Text = dictSet.DictSetProperString;
                    cmbResType.SelectedValue = dictSet.DictSetResolveType;
                    sCustomAssembly = dictSet.DictSetCustomAssembly;
                    sCustomClass = dictSet.DictSetCustomClass;
                    // The set stores only the assembly file name. Prefixing the provider directory
                    // gives the full path that the File.Exists check in btnOK_Click and the
                    // directory comparison in CreateTranslationDescriptor need.
                    if (sCustomAssembly != null && sCustomAssembly.Length > 0)
                    {
                        IDictionaryProvider otherProv = DictionaryProviderFactory.GetOtherProvider();
                        string otherProvDir = DictSettings.DictionaryDirectory + Path.DirectorySeparatorChar + otherProv.GetProviderShortName();
                        sCustomAssembly = otherProvDir + Path.DirectorySeparatorChar + sCustomAssembly;
                    }

                    // One panel per existing dictionary, built through the same CreateDictPanel
                    // path as new ones.
                    foreach (OtherDictData dict in dictSet.DictSetDicts)
                    {
                        CreateDictPanel(dict);
                    }
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }      
        }

        /// <summary>
        /// Runs the name-to-file-name logic on every keystroke, so the file name keeps following
        /// the name while a set is being created.
        /// </summary>
        private void txtTranName_TextChanged(object sender, EventArgs e)
        {
            txtTranName_LostFocus(sender, e);
        }

        /// <summary>
        /// In create mode, derives the descriptor file name from the name. For example, "Chinese
        /// English" becomes "Chinese_English", is passed through FileUtils.GetProperFileName, and
        /// gets ".jbxml" appended. A blank name leaves the file name untouched.
        /// </summary>
        private void txtTranName_LostFocus(object sender, EventArgs e)
        {
            if (dictSet != null)
                return;

            try
            {
                if (txtTranName.Text.Trim().Length > 0)
                {
                    txtTranFile.Text = FileUtils.GetProperFileName(txtTranName.Text.Trim().Replace(' ', '_')) + ".jbxml";
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }         
        }

        /// <summary>
        /// Normalises a hand-typed file name in create mode and makes sure it carries the ".jbxml"
        /// extension. An empty box is left empty so that btnOK_Click reports it.
        /// </summary>
        private void txtTranFile_LostFocus(object sender, EventArgs e)
        {
            if (dictSet != null)
                return;

             if (txtTranFile.Text.Trim().Length == 0)
                return;
           
            try
            {
                txtTranFile.Text = FileUtils.GetProperFileName(txtTranFile.Text.Trim());
                // EndsWith here is case-sensitive, so only a lower-case ".jbxml" suffix counts as
                // already present.
                if (!txtTranFile.Text.EndsWith(".jbxml"))
                {
                    txtTranFile.Text += ".jbxml";
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }         
        }

        /// <summary>
        /// Both lookup tests read the selected ComboData and return false when nothing is selected.
        /// </summary>
        private bool IsAlphabetLookup()
        {
            ComboData cmbData = (ComboData)cmbResType.SelectedItem;
            return cmbData != null && cmbData.Value == "alpha";
        }

        private bool IsCustomLookup()
        {
            ComboData cmbData = (ComboData)cmbResType.SelectedItem;
            return cmbData != null && cmbData.Value == "custom";
        }

        /// <summary>
        /// Every control in pnlDicts was added by CreateDictPanel, so the cast holds. Alphabet
        /// editing is switched on for each panel only under alphabetical lookup, and the "..."
        /// button shows only for custom lookup.
        /// </summary>
        private void cmbResType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                bool alphaLookup = IsAlphabetLookup();
                for (int i = 0; i < pnlDicts.Controls.Count; i++)
                {
                    DictDataPanel pnl = (DictDataPanel)pnlDicts.Controls[i];
                    pnl.AlphabetEnabled = alphaLookup;
                }
                btnLookupProps.Visible = IsCustomLookup();
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Opens the custom resolver settings with the current values. The class and assembly are
        /// replaced only when that dialog returns OK.
        /// </summary>
        private void btnLookupProps_Click(object sender, EventArgs e)
        {
            try
            {
                CustomLookupPropsDialog dlg = new CustomLookupPropsDialog(sCustomClass, sCustomAssembly);
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    sCustomClass = dlg.ClassName;
                    sCustomAssembly = dlg.AssemblyDll;
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }		
        }

         /// <summary>
         /// Creates a panel for an existing dictionary, or an empty one when dict is null. It
         /// matches the panel's alphabet state to the current lookup type and subscribes to its
         /// removal event so the panel can take itself off the form.
         /// </summary>
         private DictDataPanel CreateDictPanel(OtherDictData dict)
        {
        DictDataPanel pnl = new DictDataPanel(dict);
            pnl.AlphabetEnabled = IsAlphabetLookup();
            FormUtils.InsertControl(pnlDicts, pnl);

            // With Dock Top, WinForms stacks the highest control index at the top. btnOK_Click
            // relies on this when it walks the controls backwards to number the dictionaries from
            // the top.
            pnl.Dock = DockStyle.Top;
            pnl.DictDataPanelRemoved += new EventHandler(pnl_DictDataPanelRemoved);

            return pnl;
	    }

		private void btnAddDict_Click(object sender, EventArgs e)
		{
			try
			{
				DictDataPanel pnl = CreateDictPanel(null);
				pnl.Focus();
			}
			catch(Exception ex)
			{
				Globals.ShowError(ex);
			}
		}

		/// <summary>
		/// The sender is the panel that raised DictDataPanelRemoved; removing it from pnlDicts is
		/// all that is needed to drop it from the set.
		/// </summary>
		private void pnl_DictDataPanelRemoved(object sender, EventArgs e)
		{
			try
			{
				DictDataPanel pnl = (DictDataPanel)sender;
				pnlDicts.Controls.Remove(pnl);				
			}
			catch(Exception ex)
			{
				Globals.ShowError(ex);
			}
		}

		/// <summary>
		/// Validates and saves in one pass. Each failed check focuses the relevant control and
		/// throws; the catch block shows the message and the dialog stays open. Only after the
		/// descriptor file is written does the result become OK.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
                string sTranName = txtTranName.Text.Trim();
				if (sTranName == null || sTranName.Length == 0)
				{
                    txtTranName.Focus();
                    throw new Exception("Please type in a translation name (e.g. Chinese-English)!");
				}

                string sTranDesc = txtTranDesc.Text.Trim();
                if (sTranDesc == null)
				{
                    sTranDesc = string.Empty;
				}

                string sTranFile = txtTranFile.Text.Trim();
				if (sTranFile == null || sTranFile.Length == 0)
				{
                    txtTranFile.Focus();
                    throw new Exception("Please type in a translation file name (e.g. chinese-english.jbd)!");
				}

                // The selected item is used without a null check; the Load handler always sets a
                // selection from the data source.
                ComboData cmbData = (ComboData)cmbResType.SelectedItem;
                string sResType = cmbData.Value;
                if (sResType == null || sResType.Length == 0)
				{
                    cmbResType.Focus();
                    throw new Exception("Please select a word lookup type!");
				}

                string sProperString = txtProperString.Text.Trim();
                if (sProperString == null || sProperString.Length == 0)
				{
                    txtProperString.Focus();
                    throw new Exception("Please type in a sample text containing needed special characters for this translation (e.g. cyrillic, chinese, japanese)!\nThis text will be used later by font-lookup routine to select a proper font.");
				}

				//dictionaries
				int cnt = pnlDicts.Controls.Count;
				// Counts panels, not valid panels; empty panels are rejected later inside the
				// loop.
				if (cnt == 0)
					throw new Exception("Please add at least one dictionary!");

				//common dict dir
				IDictionaryProvider otherProv = DictionaryProviderFactory.GetOtherProvider();
				// The provider directory receives the descriptor, any copied custom assembly and
				// any newly created dictionary files.
				string otherProvDir = DictSettings.DictionaryDirectory + Path.DirectorySeparatorChar + otherProv.GetProviderShortName();

				//list of dictsets
				IList dictsets = otherProv.GetTranslationsList();
                // In edit mode the set's own name is dropped from the list so the check below does
                // not reject it as its own duplicate.
                if (dictSet != null && dictsets.Contains(dictSet.DictSetName))
                {
                    dictsets.Remove(dictSet.DictSetName);
                }

				//list of dictionaries inside dictset
				IList dictset_dicts = DictionaryProviderFactory.GetProviderDictNames(otherProv, dictSet != null ? dictSet.DictSetName : null);
				IList dictset_dictfiles = DictionaryProviderFactory.GetProviderDictFiles(otherProv, dictSet != null ? dictSet.DictSetName : null);

				// In edit mode, keeping the same name passes this check because the set's own name
				// was removed above.
				if(StringUtils.ListContainsString(dictsets, sTranName))
				{
					txtTranName.Focus();
					throw new Exception("This translation already exists. Please remove it or rename it first!");
				}

                // A custom resolver needs a non-blank assembly path that exists on disk and a
                // non-blank class name.
                if (sResType.Equals("custom"))
				{
					if (sCustomAssembly == null || sCustomAssembly.Trim().Length == 0)
					{
						throw new Exception("Please specify the assembly of the custom resolver!");
					}

					if (!File.Exists(sCustomAssembly))
					{
						throw new Exception("Can't find the assembly of the custom resolver: " + sCustomAssembly);
					}

					if (sCustomClass == null || sCustomClass.Trim().Length == 0)
					{
						throw new Exception("Please specify the class of the custom resolver!");
					}
				}

				// This step already copies the custom assembly when one is needed, before any
				// dictionary panel has been checked.
				XmlDocument config = CreateTranslationDescriptor(sTranName, sTranDesc, sResType, sProperString, otherProvDir);				
				XmlElement dictSetNode = (XmlElement)config.SelectSingleNode("descriptor/provider/dictset");
                if (dictSetNode == null)
                {
                    throw new Exception("Can't find the 'dictset' node in descriptor!");
                }

				// Walks from the top panel down, so dictionary #n in messages counts from the top.
				// For example, with 3 panels, i = 2 reports #1 and i = 0 reports #3. New
				// dictionary files are created as each panel passes, before the panels below it
				// are checked.
				for(int i=cnt-1; i>=0; i--)
				{
					DictDataPanel pnl = (DictDataPanel)pnlDicts.Controls[i];
					if (pnl.DictionaryName.Length == 0)
						throw new Exception("Invalid or missing dictionary name for dictionary #" + (cnt - i));

					if (pnl.DictionaryFileName.Length == 0)
						throw new Exception("Invalid or missing dictionary file name for dictionary #" + (cnt - i));

					// Each panel is checked against the existing names and file names of the
					// provider and of the panels checked before it.
					if (StringUtils.ListContainsString(dictset_dicts, pnl.DictionaryName))
						throw new Exception("Duplicate dictionary name for dictionary #" + (cnt - i));
					if (StringUtils.ListContainsString(dictset_dictfiles, pnl.DictionaryFileName))
						throw new Exception("Duplicate dictionary name for dictionary #" + (cnt - i));
					dictset_dicts.Add(pnl.DictionaryName);
					dictset_dictfiles.Add(pnl.DictionaryFileName);



					// Appends this panel's dictionary element under the dictset node, so the
					// elements follow the on-screen order from the top.
					CreateDictDescriptor(pnl, config, dictSetNode, otherProvDir);
				}


			    // The file name was validated above; the path is the provider directory plus that
			    // name, and an existing file is overwritten.
			    string sTranFilePath = otherProvDir + Path.DirectorySeparatorChar + sTranFile; 
				using (XmlTextWriter descrw = new XmlTextWriter(sTranFilePath, System.Text.Encoding.UTF8))
				{
					descrw.Formatting = Formatting.Indented;
					config.Save(descrw);

					descrw.Flush();
					descrw.Close();
				}

				// Set only after a successful save, so the caller can read TranslationName and
				// DictionaryName knowing the set was written.
				DialogResult = DialogResult.OK;
				Close();
			}
			catch(Exception ex)
			{
				Globals.ShowError(ex);
			}
		}



		/// <summary>
		/// Builds the XML tree descriptor/provider[name="other"]/dictset with the set's attributes.
		/// btnOK_Click finds the dictset node by that path, so the element names must stay in step
		/// with it.
		/// </summary>
		private XmlDocument CreateTranslationDescriptor(string sTranName, string sTranDesc, string sResType, string sProperStr, string sTargetDir)
		{
			XmlDocument	config = new XmlDocument();
			XmlDeclaration xmldecl = config.CreateXmlDeclaration("1.0", "utf-8", null);
			// No root element exists yet, so the declaration goes in first and the root is
			// appended after it.
			config.InsertBefore(xmldecl, config.DocumentElement);
	
			XmlElement rootNode = config.CreateElement("descriptor");		
			XmlUtils.SetAttribute(rootNode, "product", "jbdict");
			config.AppendChild(rootNode); 
	
			XmlElement providerNode = (XmlElement)rootNode.AppendChild(config.CreateNode(XmlNodeType.Element, "provider", ""));
			XmlUtils.SetAttribute(providerNode, "name", "other");
	
			XmlElement dictSetNode = (XmlElement)providerNode.AppendChild(config.CreateNode(XmlNodeType.Element, "dictset", ""));        
			XmlUtils.SetAttribute(dictSetNode, "name", sTranName);
			XmlUtils.SetAttribute(dictSetNode, "descr", sTranDesc);
			XmlUtils.SetAttribute(dictSetNode, "resolveType", sResType);
			XmlUtils.SetAttribute(dictSetNode, "properString", sProperStr);

			// The assembly is copied only when it lives outside the target directory, and the
			// descriptor stores just its file name. The loader is expected to find it in the
			// provider directory.
			if (sResType.Equals("custom"))
			{
				string custAssembDir = Path.GetDirectoryName(sCustomAssembly);
				if (!custAssembDir.Equals(sTargetDir, StringComparison.CurrentCultureIgnoreCase))
				{
					string newFile = sTargetDir + Path.DirectorySeparatorChar + FileUtils.GetFileName(sCustomAssembly);
                    bool copyAsbly = true;
                    // An assembly with the same name already in the target directory is
                    // overwritten only if the user agrees. Otherwise the existing file stays and
                    // the descriptor still points to it.
                    if (File.Exists(newFile))
                    {
                        string msg = "The assembly '" + FileUtils.GetFileName(sCustomAssembly) +
                            "' already exists. Would you like to replace it?";
                        if (!Globals.ShowQuestion(msg))
                        {
                            copyAsbly = false;
                        }
                    }
                    if (copyAsbly)
                    {
					    File.Copy(sCustomAssembly, newFile, true);
                    }
				}

				XmlUtils.SetAttribute(dictSetNode, "customClass", sCustomClass);
				XmlUtils.SetAttribute(dictSetNode, "customAssembly", FileUtils.GetFileName(sCustomAssembly));
			}

			return config;
		}

		/// <summary>
		/// When the panel stands for a new dictionary, first creates an empty dictionary file in
		/// the provider directory. Then it adds a dictionary element and returns it.
		/// </summary>
		private XmlElement CreateDictDescriptor(DictDataPanel pnl, XmlDocument config, XmlElement dictSetNode, string sDictsPath)
		{
			if (pnl.IsNewDict)
			{
				string dictPath = sDictsPath + Path.DirectorySeparatorChar + pnl.DictionaryFileName;
				ImportUtils.CreateEmptyDictionary(dictPath);
			}

			XmlElement child = (XmlElement)dictSetNode.AppendChild(config.CreateNode(XmlNodeType.Element, "dictionary", ""));		
			XmlUtils.SetAttribute(child, "name", pnl.DictionaryName);
			XmlUtils.SetAttribute(child, "file", pnl.DictionaryFileName);
			// alphaEncoded is written as "t" or "f". When it is "t", the alphabet attribute holds
			// the Base64 form of the panel's alphabet; otherwise it holds the plain text.
			XmlUtils.SetAttribute(child, "alphaEncoded", pnl.AlphaEncoded ? "t" : "f");
			XmlUtils.SetAttribute(child, "alphabet", pnl.AlphaEncoded ? StringUtils.EncodeBase64(pnl.DictionaryAlphabet) : pnl.DictionaryAlphabet);


			return child;
		}

		/// <summary>
		/// The Cancel button's DialogResult is set to Cancel in the designer, so closing here
		/// returns Cancel to the caller.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			try
			{
				Close();
			}
			catch(Exception ex)
			{
				Globals.ShowError(ex);
			}
		}

        public string TranslationName
        {
            get
            {
                return txtTranName.Text.Trim();
            }
        }

        /// <summary>
        /// Returns the name of the panel at control index 0, which with Dock Top is the bottom-most
        /// panel, or an empty string when there are no panels.
        /// </summary>
        public string DictionaryName
        {
            get
            {
                if (pnlDicts.Controls.Count > 0)
                {
                    DictDataPanel pnl = (DictDataPanel)pnlDicts.Controls[0];
                    return pnl.DictionaryName;
                }
                return string.Empty;
            }
        }
	}
}
