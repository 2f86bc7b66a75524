/*
 * Lets the user switch installed translations and their individual dictionaries on or off, writing
 * every change straight to DictSettings. The upper checked list holds each translation that has at
 * least one dictionary, checked from its stored setting. Selecting one refills the lower list with
 * those of its dictionaries that have a file, checked the same way. The bOwnAction flag keeps the
 * handlers from writing settings while the lists are filled in code, and checking a translation
 * cascades to its provider and to all its dictionaries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using calrivel.jbdict.factory;
using calrivel.jbdict.tools;

namespace calrivel.jbdict.settings
{
    public class OrganizeDictsDialog : Form
    {
        System.ComponentModel.IContainer components;
        private GroupBox gboxDictManagers;
        private CheckedListBox lstDictManagers;
        private Button btnOK;
        private Splitter splitter1;
        private Panel pnlButtons;
        private GroupBox gboxDictionaries;
        private CheckedListBox lstDictionaries;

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
            this.gboxDictManagers = new System.Windows.Forms.GroupBox();
            this.lstDictManagers = new System.Windows.Forms.CheckedListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.gboxDictionaries = new System.Windows.Forms.GroupBox();
            this.lstDictionaries = new System.Windows.Forms.CheckedListBox();
            this.gboxDictManagers.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.gboxDictionaries.SuspendLayout();
            this.SuspendLayout();
            // 
            // gboxDictManagers
            // 
            this.gboxDictManagers.Controls.Add(this.lstDictManagers);
            this.gboxDictManagers.Dock = System.Windows.Forms.DockStyle.Top;
            this.gboxDictManagers.Location = new System.Drawing.Point(0, 0);
            this.gboxDictManagers.Name = "gboxDictManagers";
            this.gboxDictManagers.Size = new System.Drawing.Size(381, 165);
            this.gboxDictManagers.TabIndex = 0;
            this.gboxDictManagers.TabStop = false;
            this.gboxDictManagers.Text = "Used Translations:";
            // 
            // lstDictManagers
            // 
            this.lstDictManagers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstDictManagers.FormattingEnabled = true;
            this.lstDictManagers.Location = new System.Drawing.Point(3, 18);
            this.lstDictManagers.Name = "lstDictManagers";
            this.lstDictManagers.Size = new System.Drawing.Size(375, 140);
            this.lstDictManagers.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(136, 7);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(95, 33);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter1.Location = new System.Drawing.Point(0, 165);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(381, 3);
            this.splitter1.TabIndex = 3;
            this.splitter1.TabStop = false;
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnOK);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 342);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(381, 43);
            this.pnlButtons.TabIndex = 4;
            // 
            // gboxDictionaries
            // 
            this.gboxDictionaries.Controls.Add(this.lstDictionaries);
            this.gboxDictionaries.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gboxDictionaries.Location = new System.Drawing.Point(0, 168);
            this.gboxDictionaries.Name = "gboxDictionaries";
            this.gboxDictionaries.Size = new System.Drawing.Size(381, 174);
            this.gboxDictionaries.TabIndex = 5;
            this.gboxDictionaries.TabStop = false;
            this.gboxDictionaries.Text = "Used Dictionaries:";
            // 
            // lstDictionaries
            // 
            this.lstDictionaries.CheckOnClick = true;
            this.lstDictionaries.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstDictionaries.FormattingEnabled = true;
            this.lstDictionaries.Location = new System.Drawing.Point(3, 18);
            this.lstDictionaries.Name = "lstDictionaries";
            this.lstDictionaries.Size = new System.Drawing.Size(375, 140);
            this.lstDictionaries.TabIndex = 0;
            // 
            // OrganizeDictsDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(381, 385);
            this.Controls.Add(this.gboxDictionaries);
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.gboxDictManagers);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.Name = "OrganizeDictsDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Organize Dictionaries";
            this.gboxDictManagers.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.gboxDictionaries.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public OrganizeDictsDialog()
        {
            InitializeComponent();

            this.Icon = ResUtils.GetApplicationIcon();

            this.Load += new EventHandler(this.OrganizeDictsDialog_Load);
            this.lstDictManagers.SelectedIndexChanged +=
                new EventHandler(this.lstDictManagers_SelectedIndexChanged);
            this.lstDictManagers.ItemCheck +=
                new ItemCheckEventHandler(this.lstDictManagers_ItemCheck);
            this.lstDictionaries.ItemCheck +=
                new ItemCheckEventHandler(this.lstDictionaries_ItemCheck);
        }

        /// <summary>
        /// While this is true, the selection handler and both check handlers return at once.
        /// </summary>
        bool bOwnAction = false;

        private void OrganizeDictsDialog_Load(object sender, EventArgs e)
        {
            // Any ItemCheck raised while rows are added with their stored state is ignored, so
            // loading writes nothing back.
            bOwnAction = true;
            try
            {
                //
                // Build database list for the providers
                // and initialize dictionary name lists
                //
                lstDictManagers.Items.Clear();

                List<DictTranslationData> trans_list =
                    DictionaryProviderFactory.GetAllProviderTranslations();
                foreach (DictTranslationData data in trans_list)
                {
                    //
                    // include in the translation list only
                    // non-empty providers
                    //
                    if (DictionaryProviderFactory.GetNumberOfProviderDicts(
                            data.DictProvider,
                            data.TranslationName) == 0)
                    {
                        continue;
                    }

                    bool bAllowTran = DictSettings.IsTranslationAllowed(
                            data.DictProvider.GetProviderShortName(),
                            data.TranslationName);
                    
                    lstDictManagers.Items.Add(data, bAllowTran);
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
            // Cleared before the first row is selected, so SelectedIndexChanged runs and fills the
            // dictionary list.
            bOwnAction = false;

            if (lstDictManagers.Items.Count > 0)
            {
                lstDictManagers.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Dictionaries without a file path are left out, because the settings are keyed by the
        /// provider short name and the file path.
        /// </summary>
        private void lstDictManagers_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bOwnAction || lstDictManagers.SelectedIndex < 0)
                return;

            bOwnAction = true;

            try
            {
                lstDictionaries.Items.Clear();
                DictTranslationData dictTrans =
                    (DictTranslationData) lstDictManagers.SelectedItem;
                IDictionaryProvider provider = dictTrans.DictProvider;
                string sProvider = provider.GetProviderShortName();

                IList names = provider.GetDictionariesList(dictTrans.TranslationName);
                foreach (string sDictName in names)
                {
                    string sFilePath = provider.GetDictionaryFile(
                        dictTrans.TranslationName, sDictName);

                    if (sFilePath != null && sFilePath.Length > 0)
                    {
                        lstDictionaries.Items.Add(sDictName,
                            DictSettings.IsDictionaryAllowed(sProvider, sFilePath));
                    }
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }

            bOwnAction = false;
        }

        /// <summary>
        /// ItemCheck fires before the new state is applied, so the state comes from e.NewValue. The
        /// translation flag is stored first, so the provider check that follows sees it. The
        /// provider stays allowed if any of its translations is still allowed; for example,
        /// unchecking the only allowed one of two translations disallows the provider. Every
        /// dictionary of the translation that has a file gets the same flag.
        /// </summary>
        private void lstDictManagers_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (bOwnAction)
                return;

            try
            {
                DictTranslationData dictTrans =
                    (DictTranslationData)lstDictManagers.Items[e.Index];
                IDictionaryProvider provider = dictTrans.DictProvider;
                string sProvider = provider.GetProviderShortName();

                bool bAllowed = (e.NewValue == CheckState.Checked);
                DictSettings.SetTranslationAllowed(sProvider,
                    dictTrans.TranslationName, bAllowed);

                bool bAllowedProvider = false;
                IList trans_list = provider.GetTranslationsList();
                foreach (string sTran in trans_list)
                {
                    if (DictSettings.IsTranslationAllowed(sProvider, sTran))
                    {
                        bAllowedProvider = true;
                        break;
                    }
                }
                DictSettings.SetProviderAllowed(sProvider, bAllowedProvider);

                IList names = provider.GetDictionariesList(dictTrans.TranslationName);
                foreach (string dict in names)
                {
                    string sFilePath = provider.GetDictionaryFile(
                        dictTrans.TranslationName, dict);
                    if (sFilePath != null && sFilePath.Length > 0)
                    {
                        DictSettings.SetDictionaryAllowed(sProvider, sFilePath, bAllowed);
                    }
                }

                // Rebuilds the lower list for the selected translation so its checks show the
                // settings just written.
                lstDictManagers_SelectedIndexChanged(sender, e);
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Maps the dictionary name back to its file through the selected translation's provider
        /// and stores the new state. Names without a file are skipped, matching how the list was
        /// filled.
        /// </summary>
        private void lstDictionaries_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (bOwnAction || lstDictManagers.SelectedIndex < 0)
                return;

            try
            {
                DictTranslationData dictTrans =
                    (DictTranslationData) lstDictManagers.SelectedItem;
                IDictionaryProvider provider = dictTrans.DictProvider;
                if (provider == null)
                {
                    return;
                }
                string sProvider = provider.GetProviderShortName();
                string sDictName = (string) lstDictionaries.Items[e.Index];
                string sFilePath = provider.GetDictionaryFile(
                    dictTrans.TranslationName, sDictName);
                if (sFilePath == null || sFilePath.Length == 0)
                {
                    return;
                }

                bool bAllowed = (e.NewValue == CheckState.Checked);
                DictSettings.SetDictionaryAllowed(sProvider, sFilePath, bAllowed);
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// The check handlers have already written the settings, so OK only closes the dialog.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
