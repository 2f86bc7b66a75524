/*
 * Runs the main window of a dictionary lookup program: text typed in cmbLookupWord is searched as
 * a prefix, the matches fill lstWords, and the selected word's translations are shown in
 * rtbTranslation. The 500 ms tmrWait timer starts the lookup through ForceTranslation once the
 * text stops changing, and on other ticks it watches the clipboard for new text.
 * InitDictionaryUsage opens a dictionary file in BinarySearcher and records provider, translation
 * and dictionary in fields and DictSettings, and RecreateWordList and ShowTranslations read from
 * it. Many dialog handlers pause the timer, and several close the searcher before the dialog and
 * reopen a dictionary after it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Reflection;

using calrivel.jbdict.tools;
using calrivel.jbdict.manager;
using calrivel.jbdict.settings;
using calrivel.jbdict.factory;
using calrivel.jbdict.impex;
using calrivel.jbdict.pdasync;
using calrivel.jbdict.service;
using calrivel.jbdict.webupdater;
using calrivel.jbdict.tracker;

namespace calrivel.jbdict.main
{
    public class MainFrame : Form
    {
        /// <summary>
        /// The provider of the dictionary open in BinarySearcher, or null when none is open. Only a
        /// successful InitDictionaryUsage sets it. It is cleared when that method fails with an
        /// exception and when the form closes. The dictionary menu compares against it to place its
        /// check mark.
        /// </summary>
        private IDictionaryProvider providerSelected;
        /// <summary>
        /// Translation name of the open dictionary. Together with providerSelected and
        /// sDictNameSelected it names the dictionary that is reopened after dialogs and saved to
        /// DictSettings on closing. It keeps its old value when InitDictionaryUsage returns false
        /// without an exception.
        /// </summary>
        private String sTranNameSelected = String.Empty;
        /// <summary>
        /// Dictionary name within that translation. It is the same text as the menu item that
        /// selects it, which is how menuTran_Click and the check marks match menu items to this
        /// field.
        /// </summary>
        private String sDictNameSelected = String.Empty;
        /// <summary>
        /// True while the code itself changes the combo text, the word list or the advanced search
        /// checkbox. While it is set, cmbLookupWord_TextChanged, lstWords_SelectedIndexChanged and
        /// cbAdvSearch_CheckedChanged return early instead of starting or scheduling another
        /// lookup. Each method that sets it clears it again, also after a caught exception.
        /// </summary>
        private bool bOwnAction;
        /// <summary>
        /// Lock object taken around each write of iWaitTime.
        /// </summary>
        private object oSync = new Object();
        /// <summary>
        /// False until the first Activated event; that first activation opens the download dialog
        /// when no dictionaries exist at all.
        /// </summary>
        private bool bNextActivate;
        /// <summary>
        /// True while the lookup combo has focus. The timer counts toward a lookup only while this
        /// is set, so leaving the combo holds back a pending lookup.
        /// </summary>
        private bool bTextFocused = false;
        /// <summary>
        /// Set when the user changes the lookup text and cleared by ForceTranslation, so the timer
        /// runs one lookup per pause in typing.
        /// </summary>
        private bool bTextChanged = false;
        /// <summary>
        /// Timer ticks counted since the last text change; cmbLookupWord_TextChanged resets it to 0
        /// and tmrWait_Tick raises it.
        /// </summary>
        private int iWaitTime = 0;
        /// <summary>
        /// Quiet ticks needed before the lookup. With the 500 ms interval, a keystroke sets the
        /// count to 0, the next tick makes it 1, and the tick after that makes it 2 and fires. The
        /// lookup therefore starts between 500 and 1000 ms after the last keystroke.
        /// </summary>
        private const int iWaitLimit = 2;

        /// <summary>
        /// The trimmed first line of the clipboard text last seen. The timer looks up clipboard
        /// text only when it differs from this. The constructor fills it, so text already on the
        /// clipboard at startup does not trigger a lookup.
        /// </summary>
        private String sClipText = String.Empty;

        /// <summary>
        /// While true, tmrWait_Tick returns at once, so neither the typing lookup nor the clipboard
        /// check runs while a dialog is open or the split index is loading.
        /// </summary>
        private bool bPauseTimer = false;
        /// <summary>
        /// Set in lstWords_KeyDown after the list was reread and applied in lstWords_KeyUp: select
        /// the first entry.
        /// </summary>
        private bool bSelectFirstLine = false;
        /// <summary>
        /// Like bSelectFirstLine, but selects the last entry; used after stepping backwards or
        /// jumping to the end.
        /// </summary>
        private bool bSelectLastLine = false;
        /// <summary>
        /// Set by Page Up and Page Down in split mode in lstWords_KeyDown; lstWords_KeyUp then
        /// selects iSelectLineIndex.
        /// </summary>
        private bool bSelectLineIndex = false;
        /// <summary>
        /// Target index for split-mode paging. -1 means not set, and the value is checked against
        /// the list bounds again before use.
        /// </summary>
        private int iSelectLineIndex = -1;
        /// <summary>
        /// Created and started at the end of MainFrame_Load and stopped in MainFrame_FormClosing;
        /// it calls NewUpdatesAvailable through the handler field it holds.
        /// </summary>
        private TrackerController tracker;
        
        
        // View settings
        private bool bViewVertical = false;
        /// <summary>
        /// When true, the word list holds the whole index of the open dictionary, loaded by
        /// SetupSplitMode, instead of a window of DictSettings.WordListLength words. Paging then
        /// moves the selection within that list instead of reading new words.
        /// </summary>
        private bool bViewSplitMode = false;
        /// <summary>
        /// Key of the dictionary whose index fills the list in split mode: short provider name,
        /// translation and dictionary joined by underscores, e.g. "P_T_D". Empty means no index is
        /// loaded, and clearing it forces SetupSplitMode to reload.
        /// </summary>
        private String sSplitDictID = String.Empty;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // components holds the timer and the two context menus created with it; they are
            // disposed only on an explicit Dispose, not on the finalizer path where disposing is
            // false.
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainFrame));
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.menuDictionary = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDictionarySelect = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuDictionaryOrganize = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.menuDictionaryImport = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDictionaryImportPackage = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDictionaryImportWords = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.menuDictionaryDownload = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDictionaryUploadDicts = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.menuDictionarySendDictsToPda = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuDictionaryExit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuView = new System.Windows.Forms.ToolStripMenuItem();
            this.menuViewTileVert = new System.Windows.Forms.ToolStripMenuItem();
            this.menuViewTileHoriz = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.menuViewSplitMode = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOptionsSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.menuOptionsDownloadFont = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOptionsSendFontToPda = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.menuOptionsCheckForUpdates = new System.Windows.Forms.ToolStripMenuItem();
            this.menuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.menuHelpShowManuals = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.menuHelpSendFeedback = new System.Windows.Forms.ToolStripMenuItem();
            this.menuHelpSendLog = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.menuHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.mainStatus = new System.Windows.Forms.StatusStrip();
            this.lblGenTranslation = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblDictionary = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblWords = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.pnlComboWords = new System.Windows.Forms.SplitContainer();
            this.btnPasteText = new System.Windows.Forms.Button();
            this.btnCopyText = new System.Windows.Forms.Button();
            this.cbAdvSearch = new System.Windows.Forms.CheckBox();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnPrevHistoryWord = new System.Windows.Forms.Button();
            this.btnNextHistoryWord = new System.Windows.Forms.Button();
            this.cmbLookupWord = new System.Windows.Forms.ComboBox();
            this.menuLookupWord = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuLookupCut = new System.Windows.Forms.ToolStripMenuItem();
            this.menuLookupCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.menuLookupPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.menuLookupDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.menuLookupSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlWordsTrans = new System.Windows.Forms.SplitContainer();
            this.lstWords = new System.Windows.Forms.ListBox();
            this.pnlNavButtons = new System.Windows.Forms.Panel();
            this.btnListEnd = new System.Windows.Forms.Button();
            this.btnPageDn = new System.Windows.Forms.Button();
            this.btnPageUp = new System.Windows.Forms.Button();
            this.btnListBeg = new System.Windows.Forms.Button();
            this.rtbTemp = new System.Windows.Forms.RichTextBox();
            this.rtbTranslation = new System.Windows.Forms.RichTextBox();
            this.menuTranslation = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuTranslationCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuTranslationSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.tmrWait = new System.Windows.Forms.Timer(this.components);
            this.menuCustomize = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCustomizeAddWords = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCustomizeEditWord = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCustomizeDeleteWord = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
            this.menuCustomizeNewDictSet = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCustomizeRemoveDictSet = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
            this.menuCustomizeDictSetProps = new System.Windows.Forms.ToolStripMenuItem();
            this.mainMenu.SuspendLayout();
            this.mainStatus.SuspendLayout();
            this.pnlComboWords.Panel1.SuspendLayout();
            this.pnlComboWords.Panel2.SuspendLayout();
            this.pnlComboWords.SuspendLayout();
            this.menuLookupWord.SuspendLayout();
            this.pnlWordsTrans.Panel1.SuspendLayout();
            this.pnlWordsTrans.Panel2.SuspendLayout();
            this.pnlWordsTrans.SuspendLayout();
            this.pnlNavButtons.SuspendLayout();
            this.menuTranslation.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuDictionary,
            this.menuCustomize,
            this.menuView,
            this.menuOptions,
            this.menuHelp});
            this.mainMenu.Location = new System.Drawing.Point(0, 0);
            this.mainMenu.Name = "mainMenu";
            this.mainMenu.Padding = new System.Windows.Forms.Padding(7, 2, 0, 2);
            this.mainMenu.Size = new System.Drawing.Size(621, 24);
            this.mainMenu.TabIndex = 0;
            this.mainMenu.Text = "menuStrip1";
            // 
            // menuDictionary
            // 
            this.menuDictionary.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuDictionarySelect,
            this.toolStripSeparator2,
            this.menuDictionaryOrganize,
            this.toolStripSeparator6,
            this.menuDictionaryImport,
            this.menuDictionaryDownload,
            this.menuDictionaryUploadDicts,
            this.toolStripSeparator13,
            this.menuDictionarySendDictsToPda,
            this.toolStripSeparator1,
            this.menuDictionaryExit});
            this.menuDictionary.Name = "menuDictionary";
            this.menuDictionary.Size = new System.Drawing.Size(67, 20);
            this.menuDictionary.Text = "&Dictionary";
            // 
            // menuDictionarySelect
            // 
            this.menuDictionarySelect.Enabled = false;
            this.menuDictionarySelect.Name = "menuDictionarySelect";
            this.menuDictionarySelect.Size = new System.Drawing.Size(215, 22);
            this.menuDictionarySelect.Text = "&Select Dictionary";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(212, 6);
            // 
            // menuDictionaryOrganize
            // 
            this.menuDictionaryOrganize.Name = "menuDictionaryOrganize";
            this.menuDictionaryOrganize.Size = new System.Drawing.Size(215, 22);
            this.menuDictionaryOrganize.Text = "&Organize Dictionaries...";
            this.menuDictionaryOrganize.Click += new System.EventHandler(this.menuDictionaryOrganize_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(212, 6);
            // 
            // menuDictionaryImport
            // 
            this.menuDictionaryImport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuDictionaryImportPackage,
            this.menuDictionaryImportWords,
            this.toolStripSeparator9});
            this.menuDictionaryImport.Name = "menuDictionaryImport";
            this.menuDictionaryImport.Size = new System.Drawing.Size(215, 22);
            this.menuDictionaryImport.Text = "&Import Dictionary";
            // 
            // menuDictionaryImportPackage
            // 
            this.menuDictionaryImportPackage.Name = "menuDictionaryImportPackage";
            this.menuDictionaryImportPackage.Size = new System.Drawing.Size(232, 22);
            this.menuDictionaryImportPackage.Text = "From Dictionary &Package...";
            this.menuDictionaryImportPackage.Click += new System.EventHandler(this.menuDictionaryImportPackage_Click);
            // 
            // menuDictionaryImportWords
            // 
            this.menuDictionaryImportWords.Name = "menuDictionaryImportWords";
            this.menuDictionaryImportWords.Size = new System.Drawing.Size(232, 22);
            this.menuDictionaryImportWords.Text = "Import Words from &Text File...";
            this.menuDictionaryImportWords.Click += new System.EventHandler(this.menuDictionaryImportWords_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(229, 6);
            // 
            // menuDictionaryDownload
            // 
            this.menuDictionaryDownload.Name = "menuDictionaryDownload";
            this.menuDictionaryDownload.Size = new System.Drawing.Size(215, 22);
            this.menuDictionaryDownload.Text = "Down&load Dictionary...";
            this.menuDictionaryDownload.Click += new System.EventHandler(this.menuDictionaryDownload_Click);
            // 
            // menuDictionaryUploadDicts
            // 
            this.menuDictionaryUploadDicts.Name = "menuDictionaryUploadDicts";
            this.menuDictionaryUploadDicts.Size = new System.Drawing.Size(215, 22);
            this.menuDictionaryUploadDicts.Text = "&Upload Dictionaries...";
            this.menuDictionaryUploadDicts.Click += new System.EventHandler(this.menuDictionaryUploadDicts_Click);
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            this.toolStripSeparator13.Size = new System.Drawing.Size(212, 6);
            // 
            // menuDictionarySendDictsToPda
            // 
            this.menuDictionarySendDictsToPda.Name = "menuDictionarySendDictsToPda";
            this.menuDictionarySendDictsToPda.Size = new System.Drawing.Size(215, 22);
            this.menuDictionarySendDictsToPda.Text = "&Send Dictionaries to PDA...";
            this.menuDictionarySendDictsToPda.Click += new System.EventHandler(this.menuDictionarySendDictsToPda_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(212, 6);
            // 
            // menuDictionaryExit
            // 
            this.menuDictionaryExit.Name = "menuDictionaryExit";
            this.menuDictionaryExit.Size = new System.Drawing.Size(215, 22);
            this.menuDictionaryExit.Text = "E&xit";
            this.menuDictionaryExit.Click += new System.EventHandler(this.menuDictionaryExit_Click);
            // 
            // menuView
            // 
            this.menuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuViewTileVert,
            this.menuViewTileHoriz,
            this.toolStripSeparator14,
            this.menuViewSplitMode});
            this.menuView.Name = "menuView";
            this.menuView.Size = new System.Drawing.Size(41, 20);
            this.menuView.Text = "&View";
            // 
            // menuViewTileVert
            // 
            this.menuViewTileVert.Name = "menuViewTileVert";
            this.menuViewTileVert.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.menuViewTileVert.Size = new System.Drawing.Size(199, 22);
            this.menuViewTileVert.Text = "Tile &Vertically";
            this.menuViewTileVert.Click += new System.EventHandler(this.menuViewTileVert_Click);
            // 
            // menuViewTileHoriz
            // 
            this.menuViewTileHoriz.Name = "menuViewTileHoriz";
            this.menuViewTileHoriz.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.H)));
            this.menuViewTileHoriz.Size = new System.Drawing.Size(199, 22);
            this.menuViewTileHoriz.Text = "Tile &Horizontally";
            this.menuViewTileHoriz.Click += new System.EventHandler(this.menuViewTileHoriz_Click);
            // 
            // toolStripSeparator14
            // 
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            this.toolStripSeparator14.Size = new System.Drawing.Size(196, 6);
            // 
            // menuViewSplitMode
            // 
            this.menuViewSplitMode.Name = "menuViewSplitMode";
            this.menuViewSplitMode.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.menuViewSplitMode.Size = new System.Drawing.Size(199, 22);
            this.menuViewSplitMode.Text = "&Split Mode";
            this.menuViewSplitMode.Click += new System.EventHandler(this.menuViewSplitMode_Click);
            // 
            // menuOptions
            // 
            this.menuOptions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuOptionsSettings,
            this.toolStripSeparator7,
            this.menuOptionsDownloadFont,
            this.menuOptionsSendFontToPda,
            this.toolStripSeparator15,
            this.menuOptionsCheckForUpdates});
            this.menuOptions.Name = "menuOptions";
            this.menuOptions.Size = new System.Drawing.Size(56, 20);
            this.menuOptions.Text = "&Options";
            // 
            // menuOptionsSettings
            // 
            this.menuOptionsSettings.Name = "menuOptionsSettings";
            this.menuOptionsSettings.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.menuOptionsSettings.Size = new System.Drawing.Size(186, 22);
            this.menuOptionsSettings.Text = "&Settings...";
            this.menuOptionsSettings.Click += new System.EventHandler(this.menuOptionsSettings_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(183, 6);
            // 
            // menuOptionsDownloadFont
            // 
            this.menuOptionsDownloadFont.Name = "menuOptionsDownloadFont";
            this.menuOptionsDownloadFont.Size = new System.Drawing.Size(186, 22);
            this.menuOptionsDownloadFont.Text = "Download &Font...";
            this.menuOptionsDownloadFont.Click += new System.EventHandler(this.menuOptionsDownloadFont_Click);
            // 
            // menuOptionsSendFontToPda
            // 
            this.menuOptionsSendFontToPda.Name = "menuOptionsSendFontToPda";
            this.menuOptionsSendFontToPda.Size = new System.Drawing.Size(186, 22);
            this.menuOptionsSendFontToPda.Text = "Send Font to &PDA...";
            this.menuOptionsSendFontToPda.Click += new System.EventHandler(this.menuOptionsSendFontToPda_Click);
            // 
            // toolStripSeparator15
            // 
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            this.toolStripSeparator15.Size = new System.Drawing.Size(183, 6);
            // 
            // menuOptionsCheckForUpdates
            // 
            this.menuOptionsCheckForUpdates.Name = "menuOptionsCheckForUpdates";
            this.menuOptionsCheckForUpdates.Size = new System.Drawing.Size(186, 22);
            this.menuOptionsCheckForUpdates.Text = "Check for &Updates...";
            this.menuOptionsCheckForUpdates.Click += new System.EventHandler(this.menuOptionsCheckForUpdates_Click);
            // 
            // menuHelp
            // 
            this.menuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuHelpShowManuals,
            this.toolStripSeparator10,
            this.menuHelpSendFeedback,
            this.menuHelpSendLog,
            this.toolStripSeparator12,
            this.menuHelpAbout});
            this.menuHelp.Name = "menuHelp";
            this.menuHelp.Size = new System.Drawing.Size(40, 20);
            this.menuHelp.Text = "&Help";
            // 
            // menuHelpShowManuals
            // 
            this.menuHelpShowManuals.Name = "menuHelpShowManuals";
            this.menuHelpShowManuals.ShortcutKeys = System.Windows.Forms.Keys.F1;
            this.menuHelpShowManuals.Size = new System.Drawing.Size(222, 22);
            this.menuHelpShowManuals.Text = "&Manuals...";
            this.menuHelpShowManuals.Click += new System.EventHandler(this.menuHelpShowManuals_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(219, 6);
            // 
            // menuHelpSendFeedback
            // 
            this.menuHelpSendFeedback.Name = "menuHelpSendFeedback";
            this.menuHelpSendFeedback.Size = new System.Drawing.Size(222, 22);
            this.menuHelpSendFeedback.Text = "Send &Feedback...";
            this.menuHelpSendFeedback.Click += new System.EventHandler(this.menuHelpSendFeedback_Click);
            // 
            // menuHelpSendLog
            // 
            this.menuHelpSendLog.Name = "menuHelpSendLog";
            this.menuHelpSendLog.Size = new System.Drawing.Size(222, 22);
            this.menuHelpSendLog.Text = "Send &Log File...";
            this.menuHelpSendLog.Click += new System.EventHandler(this.menuHelpSendLog_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(219, 6);
            // 
            // menuHelpAbout
            // 
            this.menuHelpAbout.Name = "menuHelpAbout";
            this.menuHelpAbout.Size = new System.Drawing.Size(222, 22);
            this.menuHelpAbout.Text = "&About Jitterbits Dictionary...";
            this.menuHelpAbout.Click += new System.EventHandler(this.menuHelpAbout_Click);
            // 
            // mainStatus
            // 
            this.mainStatus.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblGenTranslation,
            this.lblDictionary,
            this.lblWords,
            this.lblStatus});
            this.mainStatus.Location = new System.Drawing.Point(0, 424);
            this.mainStatus.Name = "mainStatus";
            this.mainStatus.Padding = new System.Windows.Forms.Padding(1, 0, 16, 0);
            this.mainStatus.Size = new System.Drawing.Size(621, 27);
            this.mainStatus.TabIndex = 1;
            this.mainStatus.Text = "statusStrip1";
            // 
            // lblGenTranslation
            // 
            this.lblGenTranslation.AutoSize = false;
            this.lblGenTranslation.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.lblGenTranslation.Name = "lblGenTranslation";
            this.lblGenTranslation.Size = new System.Drawing.Size(200, 22);
            this.lblGenTranslation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDictionary
            // 
            this.lblDictionary.AutoSize = false;
            this.lblDictionary.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.lblDictionary.Name = "lblDictionary";
            this.lblDictionary.Size = new System.Drawing.Size(200, 22);
            this.lblDictionary.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblWords
            // 
            this.lblWords.AutoSize = false;
            this.lblWords.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.lblWords.Name = "lblWords";
            this.lblWords.Size = new System.Drawing.Size(100, 22);
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = false;
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(100, 22);
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlComboWords
            // 
            this.pnlComboWords.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlComboWords.Location = new System.Drawing.Point(0, 24);
            this.pnlComboWords.Name = "pnlComboWords";
            this.pnlComboWords.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // pnlComboWords.Panel1
            // 
            this.pnlComboWords.Panel1.Controls.Add(this.btnPasteText);
            this.pnlComboWords.Panel1.Controls.Add(this.btnCopyText);
            this.pnlComboWords.Panel1.Controls.Add(this.cbAdvSearch);
            this.pnlComboWords.Panel1.Controls.Add(this.btnClear);
            this.pnlComboWords.Panel1.Controls.Add(this.btnPrevHistoryWord);
            this.pnlComboWords.Panel1.Controls.Add(this.btnNextHistoryWord);
            this.pnlComboWords.Panel1.Controls.Add(this.cmbLookupWord);
            // 
            // pnlComboWords.Panel2
            // 
            this.pnlComboWords.Panel2.Controls.Add(this.pnlWordsTrans);
            this.pnlComboWords.Size = new System.Drawing.Size(621, 400);
            this.pnlComboWords.SplitterDistance = 27;
            this.pnlComboWords.TabIndex = 2;
            // 
            // btnPasteText
            // 
            this.btnPasteText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPasteText.Image = ((System.Drawing.Image)(resources.GetObject("btnPasteText.Image")));
            this.btnPasteText.Location = new System.Drawing.Point(542, 0);
            this.btnPasteText.Name = "btnPasteText";
            this.btnPasteText.Size = new System.Drawing.Size(34, 25);
            this.btnPasteText.TabIndex = 11;
            this.btnPasteText.UseVisualStyleBackColor = true;
            this.btnPasteText.Click += new System.EventHandler(this.btnPasteText_Click);
            // 
            // btnCopyText
            // 
            this.btnCopyText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCopyText.Image = ((System.Drawing.Image)(resources.GetObject("btnCopyText.Image")));
            this.btnCopyText.Location = new System.Drawing.Point(506, -1);
            this.btnCopyText.Name = "btnCopyText";
            this.btnCopyText.Size = new System.Drawing.Size(34, 26);
            this.btnCopyText.TabIndex = 10;
            this.btnCopyText.UseVisualStyleBackColor = true;
            this.btnCopyText.Click += new System.EventHandler(this.btnCopyText_Click);
            // 
            // cbAdvSearch
            // 
            this.cbAdvSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbAdvSearch.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbAdvSearch.Image = ((System.Drawing.Image)(resources.GetObject("cbAdvSearch.Image")));
            this.cbAdvSearch.Location = new System.Drawing.Point(384, 0);
            this.cbAdvSearch.Name = "cbAdvSearch";
            this.cbAdvSearch.Size = new System.Drawing.Size(36, 26);
            this.cbAdvSearch.TabIndex = 3;
            this.cbAdvSearch.UseVisualStyleBackColor = true;
            this.cbAdvSearch.CheckedChanged += new System.EventHandler(this.cbAdvSearch_CheckedChanged);
            // 
            // btnClear
            // 
            this.btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClear.Image = ((System.Drawing.Image)(resources.GetObject("btnClear.Image")));
            this.btnClear.Location = new System.Drawing.Point(582, 0);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(34, 25);
            this.btnClear.TabIndex = 9;
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnPrevHistoryWord
            // 
            this.btnPrevHistoryWord.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrevHistoryWord.Image = ((System.Drawing.Image)(resources.GetObject("btnPrevHistoryWord.Image")));
            this.btnPrevHistoryWord.Location = new System.Drawing.Point(466, 0);
            this.btnPrevHistoryWord.Name = "btnPrevHistoryWord";
            this.btnPrevHistoryWord.Size = new System.Drawing.Size(34, 25);
            this.btnPrevHistoryWord.TabIndex = 7;
            this.btnPrevHistoryWord.UseVisualStyleBackColor = true;
            this.btnPrevHistoryWord.Click += new System.EventHandler(this.btnPrevHistoryWord_Click);
            // 
            // btnNextHistoryWord
            // 
            this.btnNextHistoryWord.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNextHistoryWord.Image = ((System.Drawing.Image)(resources.GetObject("btnNextHistoryWord.Image")));
            this.btnNextHistoryWord.Location = new System.Drawing.Point(426, 0);
            this.btnNextHistoryWord.Name = "btnNextHistoryWord";
            this.btnNextHistoryWord.Size = new System.Drawing.Size(34, 26);
            this.btnNextHistoryWord.TabIndex = 5;
            this.btnNextHistoryWord.UseVisualStyleBackColor = true;
            this.btnNextHistoryWord.Click += new System.EventHandler(this.btnNextHistoryWord_Click);
            // 
            // cmbLookupWord
            // 
            this.cmbLookupWord.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbLookupWord.BackColor = System.Drawing.Color.White;
            this.cmbLookupWord.ContextMenuStrip = this.menuLookupWord;
            this.cmbLookupWord.FormattingEnabled = true;
            this.cmbLookupWord.Location = new System.Drawing.Point(3, 3);
            this.cmbLookupWord.Name = "cmbLookupWord";
            this.cmbLookupWord.Size = new System.Drawing.Size(375, 24);
            this.cmbLookupWord.TabIndex = 1;
            this.cmbLookupWord.SelectedIndexChanged += new System.EventHandler(this.cmbLookupWord_SelectedIndexChanged);
            // 
            // menuLookupWord
            // 
            this.menuLookupWord.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuLookupCut,
            this.menuLookupCopy,
            this.menuLookupPaste,
            this.toolStripSeparator4,
            this.menuLookupDelete,
            this.toolStripSeparator5,
            this.menuLookupSelectAll});
            this.menuLookupWord.Name = "menuLookupWord";
            this.menuLookupWord.Size = new System.Drawing.Size(129, 126);
            // 
            // menuLookupCut
            // 
            this.menuLookupCut.Name = "menuLookupCut";
            this.menuLookupCut.Size = new System.Drawing.Size(128, 22);
            this.menuLookupCut.Text = "Cut";
            this.menuLookupCut.Click += new System.EventHandler(this.menuLookupCut_Click);
            // 
            // menuLookupCopy
            // 
            this.menuLookupCopy.Name = "menuLookupCopy";
            this.menuLookupCopy.Size = new System.Drawing.Size(128, 22);
            this.menuLookupCopy.Text = "Copy";
            this.menuLookupCopy.Click += new System.EventHandler(this.menuLookupCopy_Click);
            // 
            // menuLookupPaste
            // 
            this.menuLookupPaste.Name = "menuLookupPaste";
            this.menuLookupPaste.Size = new System.Drawing.Size(128, 22);
            this.menuLookupPaste.Text = "Paste";
            this.menuLookupPaste.Click += new System.EventHandler(this.menuLookupPaste_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(125, 6);
            // 
            // menuLookupDelete
            // 
            this.menuLookupDelete.Name = "menuLookupDelete";
            this.menuLookupDelete.Size = new System.Drawing.Size(128, 22);
            this.menuLookupDelete.Text = "Delete";
            this.menuLookupDelete.Click += new System.EventHandler(this.menuLookupDelete_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(125, 6);
            // 
            // menuLookupSelectAll
            // 
            this.menuLookupSelectAll.Name = "menuLookupSelectAll";
            this.menuLookupSelectAll.Size = new System.Drawing.Size(128, 22);
            this.menuLookupSelectAll.Text = "Select All";
            this.menuLookupSelectAll.Click += new System.EventHandler(this.menuLookupSelectAll_Click);
            // 
            // pnlWordsTrans
            // 
            this.pnlWordsTrans.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlWordsTrans.Location = new System.Drawing.Point(0, 0);
            this.pnlWordsTrans.Name = "pnlWordsTrans";
            // 
            // pnlWordsTrans.Panel1
            // 
            this.pnlWordsTrans.Panel1.Controls.Add(this.lstWords);
            this.pnlWordsTrans.Panel1.Controls.Add(this.pnlNavButtons);
            // 
            // pnlWordsTrans.Panel2
            // 
            this.pnlWordsTrans.Panel2.Controls.Add(this.rtbTemp);
            this.pnlWordsTrans.Panel2.Controls.Add(this.rtbTranslation);
            this.pnlWordsTrans.Size = new System.Drawing.Size(621, 369);
            this.pnlWordsTrans.SplitterDistance = 183;
            this.pnlWordsTrans.TabIndex = 0;
            // 
            // lstWords
            // 
            this.lstWords.BackColor = System.Drawing.Color.Ivory;
            this.lstWords.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstWords.FormattingEnabled = true;
            this.lstWords.ItemHeight = 16;
            this.lstWords.Location = new System.Drawing.Point(0, 0);
            this.lstWords.Name = "lstWords";
            this.lstWords.Size = new System.Drawing.Size(183, 340);
            this.lstWords.TabIndex = 3;
            // 
            // pnlNavButtons
            // 
            this.pnlNavButtons.Controls.Add(this.btnListEnd);
            this.pnlNavButtons.Controls.Add(this.btnPageDn);
            this.pnlNavButtons.Controls.Add(this.btnPageUp);
            this.pnlNavButtons.Controls.Add(this.btnListBeg);
            this.pnlNavButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlNavButtons.Location = new System.Drawing.Point(0, 343);
            this.pnlNavButtons.Name = "pnlNavButtons";
            this.pnlNavButtons.Size = new System.Drawing.Size(183, 26);
            this.pnlNavButtons.TabIndex = 2;
            // 
            // btnListEnd
            // 
            this.btnListEnd.Image = ((System.Drawing.Image)(resources.GetObject("btnListEnd.Image")));
            this.btnListEnd.Location = new System.Drawing.Point(141, 0);
            this.btnListEnd.Name = "btnListEnd";
            this.btnListEnd.Size = new System.Drawing.Size(40, 23);
            this.btnListEnd.TabIndex = 3;
            this.btnListEnd.UseVisualStyleBackColor = true;
            this.btnListEnd.Click += new System.EventHandler(this.btnListEnd_Click);
            // 
            // btnPageDn
            // 
            this.btnPageDn.Image = ((System.Drawing.Image)(resources.GetObject("btnPageDn.Image")));
            this.btnPageDn.Location = new System.Drawing.Point(95, 0);
            this.btnPageDn.Name = "btnPageDn";
            this.btnPageDn.Size = new System.Drawing.Size(40, 23);
            this.btnPageDn.TabIndex = 2;
            this.btnPageDn.UseVisualStyleBackColor = true;
            this.btnPageDn.Click += new System.EventHandler(this.btnPageDn_Click);
            // 
            // btnPageUp
            // 
            this.btnPageUp.Image = ((System.Drawing.Image)(resources.GetObject("btnPageUp.Image")));
            this.btnPageUp.Location = new System.Drawing.Point(49, 0);
            this.btnPageUp.Name = "btnPageUp";
            this.btnPageUp.Size = new System.Drawing.Size(40, 23);
            this.btnPageUp.TabIndex = 1;
            this.btnPageUp.UseVisualStyleBackColor = true;
            this.btnPageUp.Click += new System.EventHandler(this.btnPageUp_Click);
            // 
            // btnListBeg
            // 
            this.btnListBeg.Image = ((System.Drawing.Image)(resources.GetObject("btnListBeg.Image")));
            this.btnListBeg.Location = new System.Drawing.Point(3, 0);
            this.btnListBeg.Name = "btnListBeg";
            this.btnListBeg.Size = new System.Drawing.Size(40, 23);
            this.btnListBeg.TabIndex = 0;
            this.btnListBeg.UseVisualStyleBackColor = true;
            this.btnListBeg.Click += new System.EventHandler(this.btnListBeg_Click);
            // 
            // rtbTemp
            // 
            this.rtbTemp.Location = new System.Drawing.Point(329, 289);
            this.rtbTemp.Name = "rtbTemp";
            this.rtbTemp.Size = new System.Drawing.Size(100, 52);
            this.rtbTemp.TabIndex = 1;
            this.rtbTemp.Text = "";
            this.rtbTemp.Visible = false;
            // 
            // rtbTranslation
            // 
            this.rtbTranslation.BackColor = System.Drawing.Color.FloralWhite;
            this.rtbTranslation.ContextMenuStrip = this.menuTranslation;
            this.rtbTranslation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbTranslation.Location = new System.Drawing.Point(0, 0);
            this.rtbTranslation.Name = "rtbTranslation";
            this.rtbTranslation.ReadOnly = true;
            this.rtbTranslation.Size = new System.Drawing.Size(434, 369);
            this.rtbTranslation.TabIndex = 0;
            this.rtbTranslation.Text = "";
            // 
            // menuTranslation
            // 
            this.menuTranslation.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuTranslationCopy,
            this.toolStripSeparator3,
            this.menuTranslationSelectAll});
            this.menuTranslation.Name = "menuTranslation";
            this.menuTranslation.Size = new System.Drawing.Size(129, 54);
            // 
            // menuTranslationCopy
            // 
            this.menuTranslationCopy.Name = "menuTranslationCopy";
            this.menuTranslationCopy.Size = new System.Drawing.Size(128, 22);
            this.menuTranslationCopy.Text = "&Copy";
            this.menuTranslationCopy.Click += new System.EventHandler(this.menuTranslationCopy_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(125, 6);
            // 
            // menuTranslationSelectAll
            // 
            this.menuTranslationSelectAll.Name = "menuTranslationSelectAll";
            this.menuTranslationSelectAll.Size = new System.Drawing.Size(128, 22);
            this.menuTranslationSelectAll.Text = "Select &All";
            this.menuTranslationSelectAll.Click += new System.EventHandler(this.menuTranslationSelectAll_Click);
            // 
            // tmrWait
            // 
            this.tmrWait.Interval = 500;
            this.tmrWait.Tick += new System.EventHandler(this.tmrWait_Tick);
            // 
            // menuCustomize
            // 
            this.menuCustomize.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuCustomizeAddWords,
            this.menuCustomizeEditWord,
            this.menuCustomizeDeleteWord,
            this.toolStripSeparator16,
            this.menuCustomizeNewDictSet,
            this.menuCustomizeRemoveDictSet,
            this.toolStripSeparator17,
            this.menuCustomizeDictSetProps});
            this.menuCustomize.Name = "menuCustomize";
            this.menuCustomize.Size = new System.Drawing.Size(68, 20);
            this.menuCustomize.Text = "&Customize";
            // 
            // menuCustomizeAddWords
            // 
            this.menuCustomizeAddWords.Name = "menuCustomizeAddWords";
            this.menuCustomizeAddWords.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            this.menuCustomizeAddWords.Size = new System.Drawing.Size(240, 22);
            this.menuCustomizeAddWords.Text = "&Add More Words...";
            this.menuCustomizeAddWords.Click += new System.EventHandler(this.menuCustomizeAddWords_Click);
            // 
            // menuCustomizeEditWord
            // 
            this.menuCustomizeEditWord.Name = "menuCustomizeEditWord";
            this.menuCustomizeEditWord.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E)));
            this.menuCustomizeEditWord.Size = new System.Drawing.Size(240, 22);
            this.menuCustomizeEditWord.Text = "&Edit Selected Word...";
            this.menuCustomizeEditWord.Click += new System.EventHandler(this.menuCustomizeEditWord_Click);
            // 
            // menuCustomizeDeleteWord
            // 
            this.menuCustomizeDeleteWord.Name = "menuCustomizeDeleteWord";
            this.menuCustomizeDeleteWord.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D)));
            this.menuCustomizeDeleteWord.Size = new System.Drawing.Size(240, 22);
            this.menuCustomizeDeleteWord.Text = "&Delete Selected Word...";
            this.menuCustomizeDeleteWord.Click += new System.EventHandler(this.menuCustomizeDeleteWord_Click);
            // 
            // toolStripSeparator16
            // 
            this.toolStripSeparator16.Name = "toolStripSeparator16";
            this.toolStripSeparator16.Size = new System.Drawing.Size(213, 6);
            // 
            // menuCustomizeNewDictSet
            // 
            this.menuCustomizeNewDictSet.Name = "menuCustomizeNewDictSet";
            this.menuCustomizeNewDictSet.Size = new System.Drawing.Size(240, 22);
            this.menuCustomizeNewDictSet.Text = "&New Dictionary Set...";
            this.menuCustomizeNewDictSet.Click += new System.EventHandler(this.menuCustomizeNewDictSet_Click);
            // 
            // menuCustomizeRemoveDictSet
            // 
            this.menuCustomizeRemoveDictSet.Name = "menuCustomizeRemoveDictSet";
            this.menuCustomizeRemoveDictSet.Size = new System.Drawing.Size(240, 22);
            this.menuCustomizeRemoveDictSet.Text = "&Remove Dictionary Set...";
            this.menuCustomizeRemoveDictSet.Click += new System.EventHandler(this.menuCustomizeRemoveDictSet_Click);
            // 
            // toolStripSeparator17
            // 
            this.toolStripSeparator17.Name = "toolStripSeparator17";
            this.toolStripSeparator17.Size = new System.Drawing.Size(213, 6);
            // 
            // menuCustomizeDictSetProps
            // 
            this.menuCustomizeDictSetProps.Name = "menuCustomizeDictSetProps";
            this.menuCustomizeDictSetProps.Size = new System.Drawing.Size(240, 22);
            this.menuCustomizeDictSetProps.Text = "Dictionary Set &Properties...";
            this.menuCustomizeDictSetProps.Click += new System.EventHandler(this.menuCustomizeDictSetProps_Click);
            // 
            // MainFrame
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(621, 451);
            this.Controls.Add(this.pnlComboWords);
            this.Controls.Add(this.mainStatus);
            this.Controls.Add(this.mainMenu);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.MainMenuStrip = this.mainMenu;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "MainFrame";
            this.Text = "Jitterbits Dictionary";
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.mainStatus.ResumeLayout(false);
            this.mainStatus.PerformLayout();
            this.pnlComboWords.Panel1.ResumeLayout(false);
            this.pnlComboWords.Panel2.ResumeLayout(false);
            this.pnlComboWords.ResumeLayout(false);
            this.menuLookupWord.ResumeLayout(false);
            this.pnlWordsTrans.Panel1.ResumeLayout(false);
            this.pnlWordsTrans.Panel2.ResumeLayout(false);
            this.pnlWordsTrans.ResumeLayout(false);
            this.pnlNavButtons.ResumeLayout(false);
            this.menuTranslation.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #region My components

        private System.Windows.Forms.MenuStrip mainMenu;
            private System.Windows.Forms.ToolStripMenuItem menuDictionary;
                private System.Windows.Forms.ToolStripMenuItem menuDictionaryExit;
            private System.Windows.Forms.ToolStripMenuItem menuOptions;
                private System.Windows.Forms.ToolStripMenuItem menuOptionsSettings;
            private System.Windows.Forms.ToolStripMenuItem menuHelp;
                private System.Windows.Forms.ToolStripMenuItem menuHelpAbout;
        private System.Windows.Forms.StatusStrip mainStatus;
            private System.Windows.Forms.ToolStripStatusLabel lblStatus;
            private System.Windows.Forms.ToolStripMenuItem menuDictionarySelect;
            private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
            private System.Windows.Forms.ToolStripMenuItem menuDictionaryOrganize;
            private System.Windows.Forms.ToolStripMenuItem menuDictionaryImport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.SplitContainer pnlComboWords;
        private System.Windows.Forms.SplitContainer pnlWordsTrans;
        /// <summary>
        /// Read-only box showing the translations of the selected list word, formatted by
        /// RtbFormatTrans.
        /// </summary>
        private System.Windows.Forms.RichTextBox rtbTranslation;
        private System.Windows.Forms.Button btnPrevHistoryWord;
        private System.Windows.Forms.Button btnNextHistoryWord;
        /// <summary>
        /// Its text is the prefix that gets searched; its items are the history words filled in by
        /// RecreateHistoryList.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbLookupWord;
        private System.Windows.Forms.Button btnClear;
            private System.Windows.Forms.ToolStripStatusLabel lblGenTranslation;
            private System.Windows.Forms.ToolStripStatusLabel lblDictionary;
            private System.Windows.Forms.ToolStripStatusLabel lblWords;
            /// <summary>
            /// Ticks every 500 ms. It is enabled at the end of MainFrame_Load whether or not
            /// loading succeeded.
            /// </summary>
            private System.Windows.Forms.Timer tmrWait;
        private System.Windows.Forms.Panel pnlNavButtons;
        private System.Windows.Forms.Button btnListBeg;
        private System.Windows.Forms.Button btnListEnd;
        private System.Windows.Forms.Button btnPageDn;
        private System.Windows.Forms.Button btnPageUp;
        /// <summary>
        /// Hidden box that ShowTranslations formats into before the RTF is copied to
        /// rtbTranslation.
        /// </summary>
        private System.Windows.Forms.RichTextBox rtbTemp;
        private System.Windows.Forms.ContextMenuStrip menuTranslation;
            private System.Windows.Forms.ToolStripMenuItem menuTranslationCopy;
            private System.Windows.Forms.ToolStripMenuItem menuTranslationSelectAll;
        private System.Windows.Forms.ContextMenuStrip menuLookupWord;
            private System.Windows.Forms.ToolStripMenuItem menuLookupCut;
            private System.Windows.Forms.ToolStripMenuItem menuLookupCopy;
            private System.Windows.Forms.ToolStripMenuItem menuLookupPaste;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem menuLookupDelete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem menuLookupSelectAll;
        /// <summary>
        /// Drawn as a toggle button. Checking it by hand opens the advanced search dialog;
        /// unchecking it returns to a normal lookup.
        /// </summary>
        private System.Windows.Forms.CheckBox cbAdvSearch;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem menuDictionarySendDictsToPda;
        private System.Windows.Forms.ToolStripMenuItem menuDictionaryUploadDicts;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem menuOptionsSendFontToPda;
        private ToolStripMenuItem menuDictionaryImportPackage;
            private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        /// <summary>
        /// Holds DictWordHolder items: a window of words read from the searcher, the full index in
        /// split mode, or advanced search results.
        /// </summary>
        private ListBox lstWords;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripMenuItem menuDictionaryDownload;
        private ToolStripSeparator toolStripSeparator13;
        private System.Windows.Forms.Button btnPasteText;
        private System.Windows.Forms.Button btnCopyText;
        private ToolStripMenuItem menuHelpShowManuals;
        private ToolStripMenuItem menuHelpSendFeedback;
        private ToolStripMenuItem menuHelpSendLog;
        private ToolStripMenuItem menuView;
        private ToolStripMenuItem menuViewTileVert;
        private ToolStripMenuItem menuViewTileHoriz;
        private ToolStripSeparator toolStripSeparator14;
        private ToolStripMenuItem menuViewSplitMode;
        private ToolStripMenuItem menuOptionsDownloadFont;
        private ToolStripMenuItem menuDictionaryImportWords;
        private ToolStripSeparator toolStripSeparator15;
        private ToolStripMenuItem menuOptionsCheckForUpdates;
            private ToolStripMenuItem menuCustomize;
                private ToolStripMenuItem menuCustomizeAddWords;
                private ToolStripMenuItem menuCustomizeEditWord;
                private ToolStripMenuItem menuCustomizeDeleteWord;
                private ToolStripSeparator toolStripSeparator16;
                private ToolStripMenuItem menuCustomizeNewDictSet;
                private ToolStripMenuItem menuCustomizeRemoveDictSet;
                private ToolStripSeparator toolStripSeparator17;
                private ToolStripMenuItem menuCustomizeDictSetProps;

        #endregion

        #region Construction

        public MainFrame()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // The window icon comes from ResUtils rather than from the designer resources.
            this.Icon = ResUtils.GetApplicationIcon();

            // Hook up event handlers
            this.Load += new EventHandler(MainFrame_Load);
            this.Activated += new EventHandler(MainFrame_Activated);
            this.FormClosing += new FormClosingEventHandler(MainFrame_FormClosing);
            this.cmbLookupWord.TextChanged += new EventHandler(cmbLookupWord_TextChanged);
            this.cmbLookupWord.Enter += new EventHandler(cmbLookupWord_Enter);
            this.cmbLookupWord.Leave += new EventHandler(cmbLookupWord_Leave);
            // Mono raises Leave when a dialog or menu takes the focus but no Enter when it comes
            // back; GotFocus comes then too.
            this.cmbLookupWord.GotFocus += new EventHandler(cmbLookupWord_Enter);
            this.cmbLookupWord.KeyPress += new KeyPressEventHandler(cmbLookupWord_KeyPress);
            this.lstWords.SelectedIndexChanged += new EventHandler(lstWords_SelectedIndexChanged);
            this.lstWords.KeyDown += new KeyEventHandler(lstWords_KeyDown);
            this.lstWords.KeyUp += new KeyEventHandler(lstWords_KeyUp);
            this.rtbTranslation.DoubleClick += new EventHandler(rtbTranslation_DoubleClick);
            this.menuDictionarySelect.DropDownOpening += new EventHandler(menuDictionarySelect_DropDownOpening);
            this.menuTranslation.Opening += new System.ComponentModel.CancelEventHandler(menuTranslation_Opening);
            this.menuLookupWord.Opening += new System.ComponentModel.CancelEventHandler(menuLookupWord_Opening);
            this.menuView.DropDownOpening += new EventHandler(menuView_DropDownOpening);
            // The paste button follows whether the clipboard holds Unicode text; tmrWait_Tick
            // updates it on later ticks.
            this.btnPasteText.Enabled = Clipboard.ContainsData(DataFormats.UnicodeText);
            if (this.btnPasteText.Enabled)
            {
                // Records the clipboard text present at startup, so the first timer ticks see no
                // change and do not look it up. Only the first line is kept, as the timer does.
                sClipText = Clipboard.GetDataObject().GetData(DataFormats.UnicodeText).ToString().Trim();
                sClipText = StringUtils.GetStringTillEOL(sClipText);
            }
            Globals.mainFrame = this;
        }

        #endregion

        #region Handle events

        private void MainFrame_Load(object sender, EventArgs e)
        {
            // Steps run in this order: dictionary settings, font, the one-time move of
            // dictionaries into the user directory, the dictionary menus (which also open a
            // dictionary), then the update tracker. Any exception skips the remaining steps and is
            // shown. InitDictionaryUsage with no provider then leaves the status bar at "No
            // dictionary selected!" with the searcher closed.
            try
            {
                // Set the product version in the text bar
                Version appVersion = Assembly.GetExecutingAssembly().GetName().Version;
                // Appends the assembly version, showing the build number only when it is above
                // zero; e.g. version 2.1.0 adds " 2.1" and 2.1.3 adds " 2.1.3".
                this.Text = this.Text + " " + appVersion.Major + "." + appVersion.Minor + (appVersion.Build > 0 ? "." + appVersion.Build : String.Empty);

                // May switch back to the default dictionary directory or pick a first dictionary,
                // so it runs before anything reads the saved selection.
                InitDictionarySettings();

                // Resize all forms if the fonts mismatch
                SetFontForControls(DictSettings.Font);

                // Can change DictSettings.DictionaryDirectory, so it runs before the menus are
                // built from the dictionary files. An exception from it ends the load here.
                AskDictsMoveToStorage();
                
                // Create dictionary menus
                CreateDictionaryMenus();

                // Start Tracker
                tracker = new TrackerController(this);
                tracker.newUpdatesAvailableHandler = new NewUpdatesAvailableHandler(NewUpdatesAvailable);
                tracker.StartTracker();
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
                InitDictionaryUsage(null, String.Empty, String.Empty);
            }

            // Start timer
            this.tmrWait.Enabled = true;
        }
        
        private void MainFrame_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closes the searcher, saves the selection, sets Globals.appQuitting and stops the
            // tracker. The empty catch means an exception here does not cancel the close.
            try
            {
                BinarySearcher.TermBinarySearcher();
                bPauseTimer = false;

                // Save currently selected dictionary
                if (providerSelected != null && sTranNameSelected != null && sTranNameSelected.Length > 0 && sDictNameSelected != null && sDictNameSelected.Length > 0)
                {
                    // Written only when all three parts are set, so a closed or failed dictionary
                    // does not overwrite the saved selection.
                    DictSettings.SelectedProvider = providerSelected.GetProviderName();
                    DictSettings.SelectedTranslation = sTranNameSelected;
                    DictSettings.SelectedDictionary = sDictNameSelected;
                }
                this.providerSelected = null;

                Globals.appQuitting = true;

                // Close tracker
                if (tracker != null)
                {
                    // The handler is detached before stopping, so the tracker no longer holds a
                    // path back into this closing form.
                    tracker.newUpdatesAvailableHandler = null;
                    tracker.StopTracker();
                    tracker = null;
                }
            }
            catch (Exception) { }
        }

        private void MainFrame_Activated(object sender, EventArgs e)
        {
            // Runs on every activation, including the one ForceTranslation triggers through
            // Activate.
            try
            {
                // If this is the first time activate, keep on dictonary download
                if (!this.bNextActivate)
                {
                    // The flag is set before the download dialog opens, so later activations,
                    // including those while or after it runs, do not open it again.
                    this.bNextActivate = true;
                    int iCount = DictionaryProviderFactory.GetTotalNumberOfDicts();
                    if (iCount == 0)
                    {
                        // Opens the download dialog as if it were chosen from the menu; null
                        // EventArgs is passed because that handler does not read it.
                        menuDictionaryDownload_Click(this, null);
                    }
                }

                // An empty list, as at startup or after a lookup that found nothing, is refilled
                // from the combo text.
                if (lstWords.Items.Count == 0)
                {
                    RecreateWordList(true);
                    ShowTranslations();

                    string sOrderNumber = DictSettings.ProOrderNumber;
                    if (sOrderNumber != null)
                    {
                        sOrderNumber = sOrderNumber.Length.ToString();
                    }
                }
                // Focuses the combo with its whole text selected, so typing replaces it.
                cmbLookupWord.Focus();
                cmbLookupWord.SelectionStart = 0;
                cmbLookupWord.SelectionLength = cmbLookupWord.Text.Length;
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        private void CreateDictionaryMenus()
        {
            // 1. Create menu for Import
            ArrayList alProvNames = DictionaryProviderFactory.GetAllowedProvidersNames();
            // The Import submenu starts with three fixed items: package, text file and separator.
            // Provider items from an earlier call sit from index 3 on and are removed last to
            // first so the indices stay valid; e.g. with 5 items, index 4 goes and then index 3.
            for (int ii = this.menuDictionaryImport.DropDownItems.Count - 1; ii >= 3; ii--)
            {
                this.menuDictionaryImport.DropDownItems.RemoveAt(ii);
            }
            foreach (String sProvName in alProvNames)
            {
                IDictionaryProvider dbProvider = DictionaryProviderFactory.GetProviderByName(sProvName);
                // Only providers that offer import get an item; its Tag carries the provider for
                // menuDictionaryImport_Click.
                if (dbProvider != null && dbProvider.IsImportAvailable())
                {
                    ToolStripMenuItem item = new ToolStripMenuItem(dbProvider.ToString());
                    item.Tag = dbProvider;
                    item.Click += new EventHandler(this.menuDictionaryImport_Click);
                    this.menuDictionaryImport.DropDownItems.Add(item);
                }
            }

            // 2. Create menu for Tranlations and Dictionaries
            List<DictTranslationData> alDictTrans = DictionaryProviderFactory.GetOnlyProvider() != null
                ? DictionaryProviderFactory.GetProviderTranslations(DictionaryProviderFactory.GetOnlyProvider())
                : DictionaryProviderFactory.GetAllowedProviderTranslations();
            // The first dictionary added to the menu is kept as the fallback for when the saved
            // selection can't be opened.
            IDictionaryProvider dbSelProv = null;
            String sSelTran = String.Empty;
            String sSelDict = String.Empty;
            // The select menu is rebuilt from scratch and stays disabled unless some translation
            // passes the filters below.
            this.menuDictionarySelect.DropDownItems.Clear();
            this.menuDictionarySelect.Enabled = false;
            foreach (DictTranslationData oDictTranData in alDictTrans)
            {
                IDictionaryProvider dbProvX = oDictTranData.DictProvider;
                if (dbProvX != null)
                {
                    String sProvShortName = dbProvX.GetProviderShortName();
                    // A translation is skipped when its provider or the translation itself is not
                    // allowed, or when it has no dictionaries.
                    if (!DictSettings.IsProviderAllowed(sProvShortName) ||
                        !DictSettings.IsTranslationAllowed(sProvShortName, oDictTranData.TranslationName) ||
                        DictionaryProviderFactory.GetNumberOfProviderDicts(dbProvX, oDictTranData.TranslationName) == 0)
                    {
                        continue;
                    }
                    ToolStripMenuItem tsmiTran = null;
                    // With more than one translation in the list, each gets its own submenu; with
                    // exactly one, its dictionaries go straight under Select Dictionary. The count
                    // includes translations skipped above, so two translations with one skipped
                    // still give a submenu. menuDictionarySelect_DropDownOpening walks these same
                    // two shapes.
                    if (alDictTrans.Count > 1)
                    {
                        tsmiTran = new ToolStripMenuItem(oDictTranData.TranslationName);
                        this.menuDictionarySelect.DropDownItems.Add(tsmiTran);
                    }
                    else
                    {
                        tsmiTran = this.menuDictionarySelect;
                    }
                    IList dictList = dbProvX.GetDictionariesList(oDictTranData.TranslationName);
                    foreach (String sDictName in dictList)
                    {
                        // Dictionaries with no file name, or not allowed by the settings, get no
                        // item.
                        String sDictFile = dbProvX.GetDictionaryFile(oDictTranData.TranslationName, sDictName);
                        if (sDictFile == null || sDictFile.Length == 0)
                        {
                            continue;
                        }
                        if (!DictSettings.IsDictionaryAllowed(sProvShortName, sDictFile))
                        {
                            continue;
                        }
                        ToolStripMenuItem tsmiDict = new ToolStripMenuItem(sDictName);
                        // Full path of the dictionary file; e.g. directory "D:\dicts\P" and file
                        // "a.dic" give "D:\dicts\P\a.dic".
                        String sDictPath = DictUtils.GetDictionariesDir(sProvShortName) + "\\" + sDictFile;
                        // The Tag carries the translation and its provider; menuTran_Click takes
                        // the dictionary name from the item text.
                        tsmiDict.Tag = oDictTranData;
                        // A dictionary whose file is missing is listed but disabled.
                        tsmiDict.Enabled = File.Exists(sDictPath);
                        tsmiDict.Click += new EventHandler(menuTran_Click);
                        tsmiTran.DropDownItems.Add(tsmiDict);
                        // Select only the first dictionary
                        if (dbSelProv == null)
                        {
                            dbSelProv = oDictTranData.DictProvider;
                            sSelTran = oDictTranData.TranslationName;
                            sSelDict = sDictName;
                        }
                    }
                    // Enabled once a translation has passed the filters, even if all of its
                    // dictionaries were then skipped.
                    this.menuDictionarySelect.Enabled = true;
                }
            }

            // 3. Check selected one and if the dictionary is not initialized - initialize it
            String sProvSaved = DictSettings.SelectedProvider;
            String sTranSaved = DictSettings.SelectedTranslation;
            String sDictSaved = DictSettings.SelectedDictionary;
            bool bInited = false;

            // 3.1. Select the saved/recent dictionary
            if (sProvSaved != null && sProvSaved.Length > 0 &&
                sTranSaved != null && sTranSaved.Length > 0 &&
                sDictSaved != null && sDictSaved.Length > 0)
            {
                IDictionaryProvider provSaved = DictionaryProviderFactory.GetProviderByName(sProvSaved);
                if (provSaved != null)
                {
                    String sProvSavedShortName = provSaved.GetProviderShortName();
                    String sDictSavedFile = provSaved.GetDictionaryFile(sTranSaved, sDictSaved);
                    if (sDictSavedFile != null && sDictSavedFile.Length > 0 &&
                        DictSettings.IsProviderAllowed(sProvSavedShortName) &&
                        DictSettings.IsTranslationAllowed(sProvSavedShortName, sTranSaved) &&
                        DictSettings.IsDictionaryAllowed(sProvSavedShortName, sDictSavedFile) &&
                        this.InitDictionaryUsage(provSaved, sTranSaved, sDictSaved))
                    {
                        bInited = true;
                    }
                }
            }

            // 3.2. Select the first available dictionary
            if (!bInited)
            {
                this.InitDictionaryUsage(dbSelProv, sSelTran, sSelDict);
            }
        }

        private bool InitDictionaryUsage(IDictionaryProvider provider, String sTranslation, String sDictionary)
        {
            // Closes the current dictionary and shows "No dictionary selected!" first, so every
            // false return leaves nothing open. In that case the selection fields keep their old
            // values; they are cleared only on an exception.
            try
            {
                lblGenTranslation.Text = "No dictionary selected!";
                lblDictionary.Text = "";
                lblWords.Text = "";
                BinarySearcher.TermBinarySearcher();

                // Returns false for a missing provider or empty names; MainFrame_Load relies on
                // this to reset the status bar.
                if (provider == null || sTranslation == null || sTranslation.Length == 0 || sDictionary == null || sDictionary.Length == 0)
                {
                    return false;
                }

                String sDictFile = provider.GetDictionaryFile(sTranslation, sDictionary);
                if (sDictFile == null || sDictFile.Length == 0)
                {
                    return false;
                }

                String sProvShortName = provider.GetProviderShortName();
                // Same path rule as in CreateDictionaryMenus. A missing file returns false without
                // showing an error.
                String sDictPath = DictUtils.GetDictionariesDir(sProvShortName) + "\\" + sDictFile;
                if (!File.Exists(sDictPath))
                {
                    return false;
                }

                // Labels, fields and DictSettings are updated only after the file is found, so
                // what is saved here names a file that existed at that moment.
                lblGenTranslation.Text = sTranslation;
                lblDictionary.Text = sDictionary;
                this.providerSelected = provider;
                this.sTranNameSelected = sTranslation;
                this.sDictNameSelected = sDictionary;
                DictSettings.SelectedProvider = provider.GetProviderName();
                DictSettings.SelectedTranslation = sTranslation;
                DictSettings.SelectedDictionary = sDictionary;

                // Opens the dictionary. Later lookups, paging and translation reads go through
                // this searcher until the next TermBinarySearcher.
                BinarySearcher.InitBinarySearcher(sDictionary, sDictPath, null);
                // E.g. a dictionary of 12000 words gives the label "12000 words".
                lblWords.Text = BinarySearcher.DictWordsCount + " words";

                // Picks a font able to show the translation's text, starting from the saved font.
                SetFontForControls(FontUtils.CheckSuitableFont(provider.GetProperString(sTranslation), DictSettings.Font, DictSettings.IsFontSelected));

                // In split mode the list holds the previous dictionary's index unless the key
                // matches, so a switch reloads it.
                if (bViewSplitMode && !CheckSplitID())
                {
                    SetupSplitMode();
                }

                return true;
            }
            catch (Exception ex)
            {
                // On any error the searcher, the fields and the saved selection are all cleared
                // and the error is shown, so a dictionary that fails to open is not reopened at
                // the next start.
                BinarySearcher.TermBinarySearcher();
                providerSelected = null;
                sTranNameSelected = String.Empty;
                sDictNameSelected = String.Empty;
                DictSettings.SelectedProvider = String.Empty;
                DictSettings.SelectedTranslation = String.Empty;
                DictSettings.SelectedDictionary = String.Empty;
                lblGenTranslation.Text = "No dictionary selected!";
                lblDictionary.Text = "";
                lblWords.Text = "";
                Globals.ShowError(ex);
            }
            return false;
        }

        private void AddSelectedWordToHistory()
        {
            // Nothing is added when no word is selected.
            if (lstWords.SelectedIndex < 0)
            {
                return;
            }
            DictWordHolder oWord = (DictWordHolder)lstWords.Items[lstWords.SelectedIndex];
            // The history combo is rebuilt only when AddToHistory reports a change.
            if (HistoryManager.AddToHistory(oWord))
            {
                // Recreate combo box list
                RecreateHistoryList();
            }
        }

        private void RecreateHistoryList()
        {
            // BeginUpdate and EndUpdate hold off repainting while the items are replaced.
            cmbLookupWord.BeginUpdate();
            cmbLookupWord.Items.Clear();
            ArrayList aHist = HistoryManager.GetHistoryWords();
            foreach (String sWord in aHist)
            {
                cmbLookupWord.Items.Add(sWord);
            }
            cmbLookupWord.EndUpdate();
            // Puts the caret after the text with nothing selected.
            cmbLookupWord.SelectionStart = cmbLookupWord.Text.Length;
            cmbLookupWord.SelectionLength = 0;
            // The history arrows follow the history pointer.
            btnNextHistoryWord.Enabled = HistoryManager.HasNextHistoryWord();
            btnPrevHistoryWord.Enabled = HistoryManager.HasPrevHistoryWord();
        }

        private void RecreateWordList(bool bLookupWord)
        {
            // With bLookupWord true, the combo text is searched as a prefix; with false, the next
            // window is read from where the searcher stands, which is how paging forward works.
            // bOwnAction is held for the whole method, so the list and combo changes made here
            // start no other lookup; it is cleared even after a caught error.
            bOwnAction = true;
            try
            {
                ArrayList alWords = null;
                int iMaxToGet = DictSettings.WordListLength;
                // The combo text in the form used for comparing, used both for the search and for
                // matching list entries in split mode.
                String sLookupWord = DictionaryManager.MakeCompareWord(cmbLookupWord.Text);
                if (bLookupWord)
                {
                    bool bFound = BinarySearcher.FindWordStartingWith(sLookupWord);
                    
                    // Automatically switch dictionary if not found
                    if (!bFound && DictSettings.DictionaryAutoSelect && providerSelected != null)
                    {
                        DictionaryResolveType myResolveType = providerSelected.GetResolveType(sTranNameSelected);
                        switch(myResolveType)
                        {
                            case DictionaryResolveType.ALPHABET:
                            case DictionaryResolveType.CUSTOM:
                                // ALPHABET and CUSTOM translations let the provider name the
                                // dictionary for the word; that dictionary is opened only when it
                                // differs from the current one.
                                String sResultDictionary = providerSelected.GetDictionaryNameByWord(sTranNameSelected, cmbLookupWord.Text, sDictNameSelected);
                                if (sResultDictionary != null && sResultDictionary != sDictNameSelected)
                                {
                                    this.InitDictionaryUsage(providerSelected, sTranNameSelected, sResultDictionary);
                                }
                                break;
                            case DictionaryResolveType.DICTIONARY:
                                // DICTIONARY translations try every other dictionary in turn;
                                // sDictReverted remembers which one to return to.
                                String sDictReverted = sDictNameSelected;
                                IList listDicts = providerSelected.GetDictionariesList(sTranNameSelected);
                                listDicts.Remove(sDictNameSelected);
                                foreach (String sDictXName in listDicts)
                                {
                                    if (sDictXName == sDictReverted)
                                    {
                                        continue;
                                    }
                                    // Each try closes the previous dictionary and opens the next
                                    // one; only one that opened is searched. The loop stops at the
                                    // first dictionary that holds a word with this prefix.
                                    bFound = this.InitDictionaryUsage(providerSelected, sTranNameSelected, sDictXName) && BinarySearcher.FindWordStartingWith(sLookupWord);
                                    if (bFound)
                                    {
                                        break;
                                    }
                                }
                                if (!bFound)
                                {
                                    // Revert to the first one (there is at least one in the list!)
                                    this.InitDictionaryUsage(providerSelected, sTranNameSelected, sDictReverted);
                                }
                                break;
                            default:
                                // Caught below: the error is shown and the list stays as it was.
                                throw new Exception("Unrecognized dictionary resolve type: " + providerSelected.GetResolveType(sTranNameSelected));
                        }
                    }
                    // Reads up to iMaxToGet words from wherever the search left the searcher; this
                    // also runs when nothing was found.
                    alWords = DictionaryManager.LookupWordStartingWith(sLookupWord, iMaxToGet, out bFound);
                }
                else
                {
                    alWords = DictionaryManager.GetCurrentWordList(iMaxToGet);
                }
                // In split mode the list already holds the whole index and is not replaced; the
                // words read above are dropped and only the selection moves.
                if (!bViewSplitMode)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    this.lstWords.BeginUpdate();
                    this.lstWords.Items.Clear();
                    this.lstWords.Items.AddRange(alWords.ToArray());
                    this.lstWords.EndUpdate();
                    Cursor.Current = Cursors.Default;
                }
                // Unchecked while bOwnAction is set, so cbAdvSearch_CheckedChanged does not start
                // another lookup.
                cbAdvSearch.Checked = false;
                if (lstWords.Items.Count > 0)
                {
                    if (bLookupWord)
                    {
                        if (!bViewSplitMode)
                        {
                            // Setting SelectedIndex raises lstWords_SelectedIndexChanged, which
                            // returns at once because bOwnAction is set, so callers call
                            // ShowTranslations themselves.
                            lstWords.SelectedIndex = 0;
                        }
                        else
                        {
                            // Finds the first index entry that starts with the prefix; e.g.
                            // ["apple", "bake", "ball"] with prefix "ba" selects index 1. With no
                            // match, index 0 is selected.
                            int ii = 0;
                            int jj = 0;
                            foreach (DictWordHolder word in lstWords.Items)
                            {
                                if (DictionaryManager.MakeCompareWord(word.DictWord).StartsWith(sLookupWord))
                                {
                                    jj = ii;
                                    break;
                                }
                                ii++;
                            }
                            lstWords.SelectedIndex = jj;
                        }
                        // The font is chosen for the typed text, which may need other characters
                        // than the translation.
                        SetFontForControls(FontUtils.CheckSuitableFont(sLookupWord, DictSettings.Font, DictSettings.IsFontSelected));
                        // The word selected above goes into the history.
                        AddSelectedWordToHistory();
                    }
                }
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                Globals.ShowError(ex);
            }
            bOwnAction = false;
        }

        private void RecreateWordList(ArrayList alWords)
        {
            // Shows a given word list, such as advanced search results, instead of reading from
            // the searcher. The combo is cleared under bOwnAction, so no timer lookup follows. A
            // null or empty list leaves the list empty.
            bOwnAction = true;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                lstWords.BeginUpdate();
                this.lstWords.Items.Clear();
                if (alWords != null && alWords.Count > 0)
                {
                    this.lstWords.Items.AddRange(alWords.ToArray());
                }
                lstWords.EndUpdate();
                Cursor.Current = Cursors.Default;
                cmbLookupWord.Text = "";
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                Globals.ShowError(ex);
            }
            bOwnAction = false;
            // The first entry is selected after bOwnAction is cleared, so
            // lstWords_SelectedIndexChanged runs in full: it copies the word into the combo, shows
            // its translation and adds it to the history.
            if (this.lstWords.Items.Count > 0)
            {
                lstWords.SelectedIndex = 0;
            }
        }

        private void ShowTranslations()
        {
            try
            {
                // Cleared first, so having no selected word leaves the box empty.
                rtbTranslation.Text = "";
                DictWordHolder word = (DictWordHolder)lstWords.SelectedItem;
                if (word == null)
                {
                    return;
                }
                // Translations are read lazily. On first display, the searcher jumps to the word's
                // file position and reads its data, and the translations move into the list item,
                // so showing the word again reads nothing. The reader's holder drops its reference
                // after the move.
                if (word.Translations == null || word.Translations.Count == 0)
                {
                    BinarySearcher.GotoWord(word.FilePointer);
                    DictWordHolder mywordholder = DictionaryManager.GetCurrentWordData();
                    word.Translations = mywordholder.Translations;
                    mywordholder.Translations = null;
                }
                // The translation is formatted in the hidden rtbTemp and copied over as RTF in one
                // assignment, so rtbTemp must stay on the form. Mono's RTF writer garbles
                // characters above U+00FF, so there it is formatted in place.
                bool bMono = Type.GetType("Mono.Runtime") != null;
                RtbFormatTrans.FormatTranslation(word, bMono ? rtbTranslation : rtbTemp);
                if (!bMono)
                {
                    rtbTranslation.Rtf = rtbTemp.Rtf;
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        private void SetFontForControls(Font font)
        {
            // The lookup combo, word list and translation box change font together, and the
            // translation is reformatted in the new font.
            cmbLookupWord.Font = font;
            lstWords.Font = font;
            rtbTranslation.Font = font;
            ShowTranslations();

            // Save if it's changed only
            if (!font.Equals(DictSettings.Font))
            {
                DictSettings.Font = font;
            }
        }

        private void ResetSettingsMainFrame()
        {
            // Refresh after the settings dialog: word list and translation, then the history
            // length and list, then the font.
            RecreateWordList(true);
            ShowTranslations();
            HistoryManager.SetMaxItems(DictSettings.HistoryListLength);
            RecreateHistoryList();
            SetFontForControls(DictSettings.Font);
        }

        private void ResetDictionariesMainFrame()
        {
            // Rebuilding the menus reopens a dictionary, so the list and translation are refilled
            // from it afterwards.
            CreateDictionaryMenus();
            RecreateWordList(true);
            ShowTranslations();
        }

        private void cmbLookupWord_Enter(object sender, EventArgs e)
        {
            this.bTextFocused = true;
        }

        private void cmbLookupWord_Leave(object sender, EventArgs e)
        {
            // Clearing this makes tmrWait_Tick reset its count, so a pending lookup waits until
            // the combo has focus again; bTextChanged stays set meanwhile.
            this.bTextFocused = false;
        }
        
        private void cmbLookupWord_TextChanged(object sender, EventArgs e)
        {
            // Changes made by the code itself are ignored.
            if (bOwnAction)
            {
                return;
            }
            // Marks the text as changed and restarts the quiet count, so each keystroke pushes the
            // lookup back.
            bTextChanged = true;
            lock (oSync)
            {
                iWaitTime = 0;
            }
            // Switches fonts as soon as the typed text needs one the current font lacks, before
            // any lookup runs.
            Font font = FontUtils.CheckSuitableFont(cmbLookupWord.Text, DictSettings.Font, DictSettings.IsFontSelected);
            if (!font.Equals(cmbLookupWord.Font))
            {
                SetFontForControls(font);
            }
        }
        
        private void cmbLookupWord_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter looks the text up at once without waiting for the timer. bTextChanged is left
            // set, so if the combo keeps focus, the timer's own lookup can still follow.
            if (e.KeyChar == (char)Keys.Enter)
            {
                RecreateWordList(true);
                ShowTranslations();
            }
        }

        private void cmbLookupWord_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Moves the history pointer to the word chosen from the drop-down; the arrow
                // buttons are refreshed only when SetHistoryPointer returns true.
                if (HistoryManager.SetHistoryPointer((String)cmbLookupWord.SelectedItem))
                {
                    btnNextHistoryWord.Enabled = HistoryManager.HasNextHistoryWord();
                    btnPrevHistoryWord.Enabled = HistoryManager.HasPrevHistoryWord();
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        private void lstWords_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Handles only user selections: changes made by the code and a cleared selection are
            // ignored.
            if (bOwnAction || lstWords.SelectedIndex < 0)
            {
                return;
            }
            bOwnAction = true;
            try
            {
                DictWordHolder word = (DictWordHolder)lstWords.SelectedItem;
                // The word goes into the combo under bOwnAction, so it schedules no timer lookup.
                cmbLookupWord.Text = word.DictWord;
                ShowTranslations();
                AddSelectedWordToHistory();
                // Focus returns to the combo with the word selected, ready for the next entry.
                SelectAndFocusLookupWord();
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
            bOwnAction = false;
        }
        
        private void lstWords_KeyDown(object sender, KeyEventArgs e)
        {
            // Page Down. In normal mode the next window is read from where the searcher stands,
            // and its first line is selected on key release. In split mode the selection moves
            // WordListLength down, clamped to the last entry; e.g. 1000 entries, index 995 and
            // length 20 give 999. SuppressKeyPress keeps the list box from also moving the
            // selection.
            if (e.KeyCode == Keys.Next)
            {
                if (!bViewSplitMode)
                {
                    RecreateWordList(false);
                    this.bSelectFirstLine = true;
                    e.SuppressKeyPress = true;
                }
                else
                {
                    iSelectLineIndex = lstWords.SelectedIndex + DictSettings.WordListLength;
                    if (iSelectLineIndex >= lstWords.Items.Count)
                    {
                        iSelectLineIndex = lstWords.Items.Count - 1;
                    }
                    if (iSelectLineIndex >= 0 && iSelectLineIndex < lstWords.Items.Count)
                    {
                        bSelectLineIndex = true;
                    }
                    e.SuppressKeyPress = true;
                }
            }
            else if (e.KeyCode == Keys.Down && lstWords.Items.Count > 0 && lstWords.SelectedIndex == (lstWords.Items.Count - 1))
            {
                // Down on the last line reads the next window and selects its first line. In split
                // mode the list is not replaced, so the selection wraps to the top of the index.
                RecreateWordList(false);
                this.bSelectFirstLine = true;
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Prior)
            {
                if (!bViewSplitMode)
                {
                    // Page Up in normal mode: MoveToPreviousWord gets the current window size and
                    // the window length and steps the searcher back. The window is reread from
                    // there, and its first line is selected.
                    int iMax = DictSettings.WordListLength;
                    DictionaryManager.MoveToPreviousWord(lstWords.Items.Count, iMax);
                    RecreateWordList(false);
                    this.bSelectFirstLine = true;
                    e.SuppressKeyPress = true;
                }
                else
                {
                    // Split mode moves the selection WordListLength up, clamped at 0; e.g. index 5
                    // and length 20 give 0.
                    iSelectLineIndex = lstWords.SelectedIndex - DictSettings.WordListLength;
                    if (iSelectLineIndex < 0)
                    {
                        iSelectLineIndex = 0;
                    }
                    if (iSelectLineIndex >= 0 && iSelectLineIndex < lstWords.Items.Count)
                    {
                        bSelectLineIndex = true;
                    }
                    e.SuppressKeyPress = true;
                }
            }
            else if (e.KeyCode == Keys.Up && lstWords.Items.Count > 0 && lstWords.SelectedIndex == 0)
            {
                // Up on the first line steps back the same way, then selects the last line of the
                // reread window.
                int iMax = DictSettings.WordListLength;
                DictionaryManager.MoveToPreviousWord(lstWords.Items.Count, iMax);
                RecreateWordList(false);
                this.bSelectLastLine = true;
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Home)
            {
                // Home and End move the searcher to the first or last word. In split mode the list
                // is kept, so they simply select the first or last index entry.
                DictionaryManager.GotoFirstWord();
                RecreateWordList(false);
                this.bSelectFirstLine = true;
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.End)
            {
                DictionaryManager.GotoLastWord();
                RecreateWordList(false);
                this.bSelectLastLine = true;
                e.SuppressKeyPress = true;
            }
        }

        private void lstWords_KeyUp(object sender, KeyEventArgs e)
        {
            // KeyUp applies what KeyDown planned. bOwnAction is no longer set, so each new
            // selection raises lstWords_SelectedIndexChanged, which shows the translation and adds
            // the word to the history.
            if (bSelectFirstLine)
            {
                if (lstWords.Items.Count > 0)
                {
                    lstWords.SelectedIndex = 0;
                }
                this.bSelectFirstLine = false;
                e.SuppressKeyPress = true;
            }
            if (bSelectLastLine)
            {
                if (lstWords.Items.Count > 0)
                {
                    lstWords.SelectedIndex = lstWords.Items.Count - 1;
                }
                this.bSelectLastLine = false;
                e.SuppressKeyPress = true;
            }
            if (this.bSelectLineIndex)
            {
                if (iSelectLineIndex >= 0 && iSelectLineIndex < lstWords.Items.Count)
                {
                    lstWords.SelectedIndex = iSelectLineIndex;
                }
                this.bSelectLineIndex = false;
                e.SuppressKeyPress = true;
            }
        }

        private void rtbTranslation_DoubleClick(object sender, EventArgs e)
        {
            // A double click copies the selected translation text.
            menuTranslationCopy_Click(sender, e);
        }

        private void tmrWait_Tick(object sender, EventArgs e)
        {
            // Paused during dialogs and while the split index loads.
            if (this.bPauseTimer)
            {
                return;
            }
            try
            {
                // Check
                if (this.bTextFocused && this.bTextChanged)
                {
                    // The count rises only while the combo has focus and its text has changed, and
                    // it stops at iWaitLimit.
                    if (iWaitTime < iWaitLimit)
                    {
                        lock (oSync)
                        {
                            iWaitTime++;
                        }
                    }
                }
                else
                {
                    // Otherwise the count starts over from 0.
                    lock (oSync)
                    {
                        iWaitTime = 0;
                    }
                }
                // The lookup fires when the count reaches the limit; the clipboard is not checked
                // on that tick.
                if (iWaitTime >= iWaitLimit)
                {
                    lock (oSync)
                    {
                        iWaitTime = 0;
                    }
                    this.ForceTranslation(null);
                    return;
                }
                else
                {
                    // On other ticks the clipboard is polled. The paste button follows it, and a
                    // new trimmed first line of text replaces the combo text and is looked up at
                    // once.
                    btnPasteText.Enabled = Clipboard.ContainsData(DataFormats.UnicodeText);
                    if (btnPasteText.Enabled)
                    {
                        String sClip = Clipboard.GetDataObject().GetData(DataFormats.UnicodeText) as String;
                        sClip = StringUtils.GetStringTillEOL(sClip).Trim();
                        // Comparing with sClipText means the same clipboard content is looked up
                        // only once, however many ticks pass.
                        if (sClip != this.sClipText)
                        {
                            this.sClipText = sClip;
                            this.ForceTranslation(sClip);
                            SelectAndFocusLookupWord();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        private void SelectAndFocusLookupWord()
        {
            // Selects all the combo text and focuses the combo.
            cmbLookupWord.SelectionStart = 0;
            cmbLookupWord.SelectionLength = cmbLookupWord.Text.Length;
            cmbLookupWord.Focus();
        }

        private void ForceTranslation(String sNewWord)
        {
            // Does nothing while no dictionary is open.
            if (!BinarySearcher.IsSearcherInited)
            {
                return;
            }
            // A given word replaces the combo text and is selected. Activate brings the window
            // forward, e.g. when the text came from the clipboard.
            if (sNewWord != null && sNewWord.Length > 0)
            {
                this.cmbLookupWord.Text = sNewWord;
                this.cmbLookupWord.SelectionStart = 0;
                this.cmbLookupWord.SelectionLength = sNewWord.Length;
                this.cmbLookupWord.Focus();
                this.Activate();
            }
            // The text change above sets this flag through cmbLookupWord_TextChanged; clearing it
            // here keeps the timer from repeating the lookup.
            bTextChanged = false;
            RecreateWordList(true);
            ShowTranslations();
        }

        private void menuDictionarySelect_DropDownOpening(object sender, EventArgs e)
        {
            try
            {
                // With no allowed translations, the menu is left as it is.
                List<DictTranslationData> alDictTrans = DictionaryProviderFactory.GetAllowedProviderTranslations();
                if (alDictTrans.Count == 0)
                {
                    return;
                }
                IDictionaryProvider dbOnlyProv = DictionaryProviderFactory.GetOnlyProvider();
                // The flat menu shape from CreateDictionaryMenus is assumed when there is at most
                // one translation or a single provider, and the nested shape otherwise. Items are
                // matched on provider, translation and the item text as dictionary name.
                if (alDictTrans.Count <= 1 || dbOnlyProv != null)
                {
                    // Check the one
                    foreach (ToolStripMenuItem tsmiDict in this.menuDictionarySelect.DropDownItems)
                    {
                        tsmiDict.Checked = false;
                        // An item without translation data stays unchecked.
                        DictTranslationData oDictTrans = (DictTranslationData)tsmiDict.Tag;
                        IDictionaryProvider dbProv = oDictTrans != null ? oDictTrans.DictProvider : null;
                        String sDict = tsmiDict.Text;
                        if (dbProv == null || sDict == null || sDict.Length == 0)
                        {
                            continue;
                        }
                        tsmiDict.Checked = dbProv.Equals(this.providerSelected) &&
                                          oDictTrans.TranslationName.Equals(this.sTranNameSelected) &&
                                          sDict.Equals(this.sDictNameSelected);
                    }
                }
                else
                {
                    // Check the one
                    foreach (ToolStripMenuItem tsmiTran in this.menuDictionarySelect.DropDownItems)
                    {
                        tsmiTran.Checked = false;
                        foreach (ToolStripMenuItem tsmiDict in tsmiTran.DropDownItems)
                        {
                            tsmiDict.Checked = false;
                            DictTranslationData oDictTran = (DictTranslationData)tsmiDict.Tag;
                            IDictionaryProvider dbProv = oDictTran != null ? oDictTran.DictProvider : null;
                            String sDict = tsmiDict.Text;
                            if (dbProv == null || sDict == null || sDict.Length == 0)
                            {
                                continue;
                            }
                            tsmiDict.Checked = dbProv.Equals(this.providerSelected) &&
                                              oDictTran.TranslationName.Equals(this.sTranNameSelected) &&
                                              sDict.Equals(this.sDictNameSelected);
                            // A translation is checked when any of its dictionaries is checked.
                            tsmiTran.Checked |= tsmiDict.Checked;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        private void menuTran_Click(object sender, EventArgs e)
        {
            try
            {
                // The translation data comes from the item's Tag and the dictionary name from its
                // text, as set in CreateDictionaryMenus.
                DictTranslationData oDictTrans = (DictTranslationData)((ToolStripMenuItem)sender).Tag;
                IDictionaryProvider dbProvSel = oDictTrans != null ? oDictTrans.DictProvider : null;
                String sDictSel = ((ToolStripMenuItem)sender).Text;
                if (dbProvSel == null || sDictSel == null || sDictSel.Length == 0)
                {
                    return;
                }
                // Switching to another provider empties the history, since its words belong to the
                // old provider.
                if (this.providerSelected != null && !this.providerSelected.Equals(dbProvSel))
                {
                    HistoryManager.ClearHistory();
                    btnNextHistoryWord.Enabled = HistoryManager.HasNextHistoryWord();
                    btnPrevHistoryWord.Enabled = HistoryManager.HasPrevHistoryWord();
                }
                // The result isn't checked; when opening fails, ForceTranslation below returns
                // without a lookup.
                InitDictionaryUsage(dbProvSel, oDictTrans.TranslationName, sDictSel);
                // The combo is cleared under bOwnAction, then a lookup of the empty text refills
                // the list from the new dictionary.
                bOwnAction = true;
                cmbLookupWord.Text = "";
                cmbLookupWord.Focus();
                this.ForceTranslation(null);
                bOwnAction = false;
            }
            catch(Exception ex)
            {
                bOwnAction = false;
                Globals.ShowError(ex);
            }
        }

        private void menuDictionaryAdvancedSearch_Click(object sender, EventArgs e)
        {
            try
            {
                // Reached through cbAdvSearch when it is checked; the timer stays paused until
                // finally.
                bPauseTimer = true;
                AdvSearchDialog dlgForm = new AdvSearchDialog();
                dlgForm.ShowDialog(this);
                // On OK with a non-empty phrase, the checkbox stays checked under bOwnAction and
                // the list is replaced by the words found.
                if (dlgForm.ClosedWithOk && dlgForm.AdvSearchPhrase.Length > 0)
                {
                    bOwnAction = true;
                    cbAdvSearch.Checked = true;
                    ArrayList alResults = dlgForm.WordsFound;
                    RecreateWordList(alResults);
                    ShowTranslations();
                    bOwnAction = false;
                }
                else
                {
                    // Otherwise the checkbox is unchecked outside bOwnAction, so
                    // cbAdvSearch_CheckedChanged runs ForceTranslation and the normal word list
                    // comes back.
                    cbAdvSearch.Checked = false;
                }
            }
            catch (Exception ex)
            {
                bOwnAction = false;
                Globals.ShowError(ex);
            }
            finally
            {
                bPauseTimer = false;
            }
        }

        private void menuDictionaryOrganize_Click(object sender, EventArgs e)
        {
            try
            {
                OrganizeDictsDialog dlgForm = new OrganizeDictsDialog();
                dlgForm.ShowDialog(this);

                // The menus and lookup are rebuilt whatever happened in the dialog.
                ResetDictionariesMainFrame();
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }
        
        private void menuDictionaryImport_Click(object sender, EventArgs e)
        {
            try
            {
                // The provider comes from the Tag set in CreateDictionaryMenus; an item without
                // one does nothing.
                IDictionaryProvider dbProvider = (IDictionaryProvider)((ToolStripMenuItem)sender).Tag;
                if (dbProvider == null)
                {
                    return;
                }
                // Terminate dictionary if inited
                BinarySearcher.TermBinarySearcher();

                // The pause is lifted after the catch, so an error does not leave the timer
                // paused.
                bPauseTimer = true;
                Form dlgForm = dbProvider.GetImportDialog();
                if (dlgForm != null)
                {
                    dlgForm.ShowDialog(this);
                }
                // Rebuilding the menus also reopens a dictionary, which is needed because the
                // searcher was closed above.
                ResetDictionariesMainFrame();
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
            bPauseTimer = false;
        }

        private void menuDictionaryImportPackage_Click(object sender, EventArgs e)
        {
            bPauseTimer = true;
            try
            {
                // Terminate dictionary if inited
                BinarySearcher.TermBinarySearcher();

                OpenFileDialog dlgForm = new OpenFileDialog();
                dlgForm.Filter = "Packages (*.zip)|*.zip|All Files (*.*)|*.*";
                dlgForm.FilterIndex = 1;
                dlgForm.CheckFileExists = true;
                dlgForm.Multiselect = true;
                // Several packages can be chosen; their imported counts add up into one message.
                if (dlgForm.ShowDialog(this) == DialogResult.OK && dlgForm.FileNames.Length > 0)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    int iCountAll = 0;
                    foreach (String sPackagePath in dlgForm.FileNames)
                    {
                        iCountAll += ImportPackageHelper.ImportPackage(sPackagePath, null, false);
                    }
                    Cursor.Current = Cursors.Default;
                    Globals.ShowMessage(iCountAll + " dictionaries imported!");
                }
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                Globals.ShowError(ex);
            }
            // Runs after success, cancel or error, reopening a dictionary.
            ResetDictionariesMainFrame();
            bPauseTimer = false;
        }

        private void menuDictionaryImportWords_Click(object sender, EventArgs e)
        {
            bPauseTimer = true;
            try
            {
                // An empty file name means no dictionary is open.
                if (BinarySearcher.DictionaryFileName == null || BinarySearcher.DictionaryFileName.Length == 0)
                {
                    throw new Exception("Please select a dictionary translation first!");
                }

                // The dialog works on the currently open selection.
                factory.providers.other.ImportOtherDialog myForm = new factory.providers.other.ImportOtherDialog(
                    providerSelected, sTranNameSelected, sDictNameSelected);
                myForm.ShowDialog(this);

                // Update number of words
                lblWords.Text = BinarySearcher.DictWordsCount + " words";

                // Update numbers if in split mode
                if (bViewSplitMode)
                {
                    // Clearing the key makes CheckSplitID fail, so SetupSplitMode reloads the
                    // index with the new words.
                    sSplitDictID = String.Empty;
                    if (!CheckSplitID())
                    {
                        SetupSplitMode();
                    }
                }

                // Recreate dictionaries
                ForceTranslation(null);
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
            bPauseTimer = false;
        }

        private void menuDictionaryDownload_Click(object sender, EventArgs e)
        {
            bPauseTimer = true;
            try
            {
                // Terminate dictionary if inited
                BinarySearcher.TermBinarySearcher();

                DownloadDictsDialog dlgForm = new DownloadDictsDialog();
                dlgForm.ShowDialog(this);
                // An empty PackageFile means nothing was downloaded.
                String sPackageLoc = dlgForm.PackageFile;
                if (sPackageLoc != null && sPackageLoc.Length > 0)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    // After the import, the downloaded dictionary becomes the saved selection: the
                    // provider name upper-cased (e.g. "abc" becomes "ABC") or "OTHER" when there
                    // is none, plus the first dictionary of the translation, or empty.
                    ImportPackageHelper.ImportPackage(sPackageLoc, null, false);
                    Cursor.Current = Cursors.Default;

                    // Set this dictionary as selected
                    DictSettings.SelectedProvider = dlgForm.ProviderName != null && dlgForm.ProviderName.Length > 0 ? dlgForm.ProviderName.ToUpper() : "OTHER";
                    DictSettings.SelectedTranslation = dlgForm.TranslationName;
                    IDictionaryProvider dbProv = DictionaryProviderFactory.GetProviderByName(DictSettings.SelectedProvider);
                    if (dbProv != null)
                    {
                        dbProv.GetTranslationsList();
                    }
                    IList dictsList = dbProv != null ? dbProv.GetDictionariesList(DictSettings.SelectedTranslation) : null;
                    // ResetDictionariesMainFrame below opens this selection through step 3.1 of
                    // CreateDictionaryMenus when it passes the checks there.
                    DictSettings.SelectedDictionary = dictsList != null && dictsList.Count > 0 ? (String)dictsList[0] : String.Empty;
                    
                    Globals.ShowMessage("Package '" + dlgForm.PackageName + "' successfully downloaded and installed!");
                    // The downloaded package file is deleted once it is installed.
                    if (File.Exists(sPackageLoc))
                    {
                        File.Delete(sPackageLoc);
                    }
                }
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                Globals.ShowError(ex);
            }
            // Runs after success, cancel or error.
            ResetDictionariesMainFrame();
            bPauseTimer = false;
        }
        
        private void menuDictionaryUploadDicts_Click(object sender, EventArgs e)
        {
            bPauseTimer = true;
            try
            {
                // Terminate dictionary if inited
                BinarySearcher.TermBinarySearcher();

                uploader.UploadDictsDialog dlgForm = new uploader.UploadDictsDialog();
                dlgForm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
            // Reopens the same dictionary after the dialog, also after an error.
            InitDictionaryUsage(providerSelected, sTranNameSelected, sDictNameSelected);
            bPauseTimer = false;
        }

        private void menuDictionaryUploadFiles_Click(object sender, EventArgs e)
        {
            bPauseTimer = true;
            bPauseTimer = false;
        }

        private void menuDictionarySendDictsToPda_Click(object sender, EventArgs e)
        {
            bPauseTimer = true;
            try
            {
                // Terminate dictionary and history
                BinarySearcher.TermBinarySearcher();

                SendDictsToPdaDialog dlgForm = new SendDictsToPdaDialog();
                dlgForm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
            finally
            {
                // In finally, so the dictionary is reopened whatever happened in the dialog.
                this.InitDictionaryUsage(providerSelected, sTranNameSelected, sDictNameSelected);
                bPauseTimer = false;
            }
        }

        private void menuDictionaryExit_Click(object sender, EventArgs e) 
        {
            Application.Exit();
        }

        private void menuCustomizeAddWords_Click(object sender, EventArgs e)
        {
            bPauseTimer = true;
            try
            {
                if (BinarySearcher.DictionaryFileName == null || BinarySearcher.DictionaryFileName.Length == 0)
                {
                    throw new Exception("Please select a dictionary translation first!");
                }

                // A null word with false opens the dialog for adding new words.
                ExtraWordsDialog myForm = new ExtraWordsDialog(null, false);
                myForm.ShowDialog(this);

                // DictMerged reports that the dictionary changed; only then are the count, the
                // split index and the list refreshed.
                if (myForm.DictMerged)
                {
                    // Update number of words
                    lblWords.Text = BinarySearcher.DictWordsCount + " words";

                    // Update numbers if in split mode
                    if (bViewSplitMode)
                    {
                        sSplitDictID = String.Empty;
                        if (!CheckSplitID())
                        {
                            SetupSplitMode();
                        }
                    }

                    // Recreate dictionaries
                    ForceTranslation(null);
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
            bPauseTimer = false;
        }
        
        private void menuCustomizeEditWord_Click(object sender, EventArgs e)
        {
            bPauseTimer = true;
            try
            {
                if (BinarySearcher.DictionaryFileName == null || BinarySearcher.DictionaryFileName.Length == 0)
                {
                    throw new Exception("Please select a dictionary translation first!");
                }

                if (lstWords.SelectedIndex < 0)
                {
                    throw new Exception("Please select a word to edit!");
                }
                DictWordHolder dictword = (DictWordHolder)lstWords.SelectedItem;

                // The selected word is passed in for editing.
                ExtraWordsDialog myForm = new ExtraWordsDialog(dictword, false);
                myForm.ShowDialog(this);

                if (myForm.DictMerged)
                {
                    // Update number of words
                    lblWords.Text = BinarySearcher.DictWordsCount + " words";

                    // Update numbers if in split mode
                    if (bViewSplitMode)
                    {
                        sSplitDictID = String.Empty;
                        if (!CheckSplitID())
                        {
                            SetupSplitMode();
                        }
                    }

                    // Recreate dictionaries
                    ForceTranslation(null);
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
            bPauseTimer = false;
        }

        private void menuCustomizeDeleteWord_Click(object sender, EventArgs e)
        {
            bPauseTimer = true;
            try
            {
                if (BinarySearcher.DictionaryFileName == null || BinarySearcher.DictionaryFileName.Length == 0)
                {
                    throw new Exception("Please select a dictionary translation first!");
                }

                if (lstWords.SelectedIndex < 0)
                {
                    throw new Exception("Please select a word to delete!");
                }
                DictWordHolder dictword = (DictWordHolder)lstWords.SelectedItem;
                // true asks the dialog to delete the word passed in.
                ExtraWordsDialog myForm = new ExtraWordsDialog(dictword, true);
                myForm.ShowDialog(this);

                if (myForm.DictMerged)
                {
                    // Update number of words
                    lblWords.Text = BinarySearcher.DictWordsCount + " words";

                    // Update numbers if in split mode
                    if (bViewSplitMode)
                    {
                        sSplitDictID = String.Empty;
                        if (!CheckSplitID())
                        {
                            SetupSplitMode();
                        }
                    }

                    // Recreate dictionaries
                    ForceTranslation(null);
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
            bPauseTimer = false;
        }

        private void menuCustomizeNewDictSet_Click(object sender, EventArgs e)
        {
            bPauseTimer = true;
            try
            {
                // Create new dictionary set
                CreateDictsDialog dlgForm = new CreateDictsDialog(null);
                DialogResult res = dlgForm.ShowDialog(this);
                if (res == DialogResult.OK)
                {
                    // Save recent, since new dictionary was created
                    DictSettings.SelectedProvider = "OTHER";
                    // On OK the new set becomes the saved selection under provider "OTHER", so
                    // rebuilding the menus opens it.
                    DictSettings.SelectedTranslation = dlgForm.TranslationName;
                    DictSettings.SelectedDictionary = dlgForm.DictionaryName;

                    ResetDictionariesMainFrame();
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
            bPauseTimer = false;
        }

        private void menuCustomizeRemoveDictSet_Click(object sender, EventArgs e)
        {
            bPauseTimer = true;
            try
            {
                // Terminate dictionary if inited
                BinarySearcher.TermBinarySearcher();

                // The dictionary is closed first. On OK the menus are rebuilt, and step 3 falls
                // back to the first dictionary if the selected one was removed; on cancel the same
                // dictionary is reopened.
                RemoveDictsDialog dlgForm = new RemoveDictsDialog();
                DialogResult res = dlgForm.ShowDialog(this);
                if (res == DialogResult.OK)
                {
                    ResetDictionariesMainFrame();
                }
                else
                {
                    this.InitDictionaryUsage(providerSelected, sTranNameSelected, sDictNameSelected);
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
            bPauseTimer = false;
        }

        private void menuCustomizeDictSetProps_Click(object sender, EventArgs e)
        {
            // Needs an open provider and translation. The set data comes from the provider, and
            // when there is none no dialog is shown.
            if (providerSelected == null)
            {
                return;
            }
            if (sTranNameSelected == null || sTranNameSelected.Length == 0)
            {
                return;
            }

            bPauseTimer = true;
            try
            {
                factory.providers.other.OtherDictSetData ods = providerSelected.GetDictSetForTranslation(sTranNameSelected);
                if (ods != null)
                {
                    // Editing a set reuses the creation dialog, filled with the current data.
                    CreateDictsDialog dlgForm = new CreateDictsDialog(ods);
                    DialogResult res = dlgForm.ShowDialog(this);
                    if (res == DialogResult.OK)
                    {
                        // Save recent, since new dictionary was created
                        DictSettings.SelectedProvider = "OTHER";
                        DictSettings.SelectedTranslation = dlgForm.TranslationName;
                        DictSettings.SelectedDictionary = dlgForm.DictionaryName;

                        ResetDictionariesMainFrame();
                    }
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
            bPauseTimer = false;
        }

        private void menuView_DropDownOpening(object sender, EventArgs e)
        {
            try
            {
                // Check marks come from the view fields, not from the panel itself.
                this.menuViewTileVert.Checked = bViewVertical;
                this.menuViewTileHoriz.Checked = !bViewVertical;
                this.menuViewSplitMode.Checked = bViewSplitMode;
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        private void menuViewTileVert_Click(object sender, EventArgs e)
        {
            try
            {
                this.bViewVertical = true;
                // In a SplitContainer, Horizontal orientation puts Panel1 above Panel2, so the
                // list sits above the translation.
                this.pnlWordsTrans.Orientation = Orientation.Horizontal;
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        private void menuViewTileHoriz_Click(object sender, EventArgs e)
        {
            try
            {
                this.bViewVertical = false;
                // Vertical orientation puts the list and translation side by side.
                this.pnlWordsTrans.Orientation = Orientation.Vertical;
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        private void menuViewSplitMode_Click(object sender, EventArgs e)
        {
            try
            {
                // Toggles split mode, then SetupSplitMode loads or clears the index and the list
                // is rebuilt; when toggling off, RecreateWordList fills the normal window again.
                this.bViewSplitMode = !bViewSplitMode;
                this.SetupSplitMode();
                this.RecreateWordList(true);
                this.ShowTranslations();
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        private bool CheckSplitID()
        {
            // Outside split mode there is nothing to reload, so the key counts as current.
            if (!bViewSplitMode)
            {
                return true;
            }

            // Built as in SetupSplitMode; e.g. short name "P", translation "T" and dictionary "D"
            // give "P_T_D".
            String sNewID = this.providerSelected.GetProviderShortName() + "_" + this.sTranNameSelected + "_" + this.sDictNameSelected;
            return sSplitDictID == sNewID;
        }

        private void SetupSplitMode()
        {
            try
            {
                // Paused until finally, so the timer cannot start a lookup while the index loads.
                bPauseTimer = true;
                // Split mode is switched off when no dictionary is open.
                if (providerSelected == null || sTranNameSelected == null || sTranNameSelected.Length == 0 || sDictNameSelected == null || sDictNameSelected.Length == 0)
                {
                    // Disable if no dictionary selected
                    bViewSplitMode = false;
                }
                if (bViewSplitMode)
                {
                    String sNewID = providerSelected.GetProviderShortName() + "_" + sTranNameSelected + "_" + sDictNameSelected;
                    // Loads only when the key changed, so repeated calls for the same dictionary
                    // do nothing.
                    if (sSplitDictID != sNewID)
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        sSplitDictID = sNewID;
                        String sDictFile = providerSelected.GetDictionaryFile(sTranNameSelected, sDictNameSelected);
                        // The index file sits next to the dictionary file with ".index" appended;
                        // e.g. "/d/P/a.dic" gives "/d/P/a.dic.index".
                        String sDictPath = DictSettings.DictionaryDirectory + Path.DirectorySeparatorChar + providerSelected.GetProviderShortName() + Path.DirectorySeparatorChar + sDictFile;
                        String sIndexPath = sDictPath + ".index";
                        List<DictWordHolder> aIndex = null;
                        // A usable index file is loaded directly. Otherwise a dialog builds the
                        // index, and if building does not complete, split mode is switched off and
                        // the key cleared.
                        if (!BinarySearcher.CheckIfIndexFileExists(sIndexPath, sDictPath))
                        {
                            CreateDictIndexDialog dlgForm = new CreateDictIndexDialog(sIndexPath, sDictNameSelected);
                            dlgForm.ShowDialog(this);
                            if (dlgForm.IndexingCompleted)
                            {
                                aIndex = dlgForm.WordsList;
                            }
                            else
                            {
                                bViewSplitMode = false;
                                sSplitDictID = String.Empty;
                            }
                        }
                        else
                        {
                            aIndex = BinarySearcher.LoadDictIndexFile(sIndexPath);
                        }
                        // The list gets the index, or stays empty when none was built.
                        lstWords.BeginUpdate();
                        lstWords.Items.Clear();
                        if (aIndex != null)
                        {
                            this.lstWords.Items.AddRange(aIndex.ToArray());
                        }
                        lstWords.EndUpdate();
                        Cursor.Current = Cursors.Default;
                    }
                }
                else
                {
                    // Leaving split mode forgets the key, so turning it on again reloads the
                    // index.
                    sSplitDictID = String.Empty;
                }
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                Globals.ShowError(ex);
            }
            finally
            {
                bPauseTimer = false;
            }
        }

        private void menuOptionsSettings_Click(object sender, EventArgs e)
        {
            bPauseTimer = true;
            try
            {
                // Snapshot some before settings change
                String sPrevDictDir = DictSettings.DictionaryDirectory;
                bool bPrevDictAutoSel = DictSettings.DictionaryAutoSelect;
                
                SettingsDialog dlgForm = new SettingsDialog();
                dlgForm.ShowDialog(this);
                if (dlgForm.ClosedWithOk)
                {
                    // Snapshot some for settings change
                    String sNextDictDir = DictSettings.DictionaryDirectory;
                    bool bNextDictAutoSel = DictSettings.DictionaryAutoSelect;
                    // Dictionaries are rebuilt only when the directory or auto-select changed;
                    // e.g. a new history length alone needs no rebuild.
                    bool bRequireResetDicts = !sPrevDictDir.Equals(sNextDictDir);
                    bRequireResetDicts |= (bPrevDictAutoSel != bNextDictAutoSel);

                    // The view is refreshed before any dictionaries are copied.
                    this.ResetSettingsMainFrame();

                    // Move dictionaries
                    if (!sPrevDictDir.Equals(sNextDictDir) && DictSettings.MoveDictionaryOnDirectoryChange)
                    {
                        // Terminate dictionary if inited
                        BinarySearcher.TermBinarySearcher();
                        // With the move option on, the dictionaries are copied from the old
                        // directory to the new one after the searcher is closed.
                        DictUtils.CopyAllDictionaries(sPrevDictDir, sNextDictDir, false, true);
                    }

                    // Reset dictionaries
                    if (bRequireResetDicts)
                    {
                        ResetDictionariesMainFrame();
                    }
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
            bPauseTimer = false;
        }

        private void menuOptionsDownloadFont_Click(object sender, EventArgs e)
        {
            bPauseTimer = true;
            try
            {
                DownloadFontsDialog dlgForm = new DownloadFontsDialog();
                dlgForm.ShowDialog(this);
                // An empty FontFile means nothing was downloaded.
                String sPackageLoc = dlgForm.FontFile;
                if (sPackageLoc != null && sPackageLoc.Length > 0)
                {
                    // 1. Extract
                    String sTmpFontDir = Globals.GetAppTempDir();
                    // A .zip file, matched ignoring case, is extracted into the application temp
                    // directory; the first .ttf found there is installed.
                    if (sPackageLoc.EndsWith(".zip", StringComparison.InvariantCultureIgnoreCase))
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        ZipUtils.ExtractFilesFromZip(sPackageLoc, sTmpFontDir, null);
                        Cursor.Current = Cursors.Default;
                    }
                    // With no .ttf found there, an exception is shown.
                    String[] str_Files = Directory.GetFiles(sTmpFontDir, "*.ttf");
                    if (str_Files == null || str_Files.Length == 0)
                    {
                        throw new Exception("No TTF-files found in zip: " + sPackageLoc);
                    }

                    // 2. Install
                    bool blInsFont = FontUtils.InstallFont(str_Files[0]);
                    if(!blInsFont)
                    {
                        // A failed install is reported and the current font is kept.
                        Globals.ShowError("Font '" + dlgForm.FontName + "' successfully downloaded, but couldn't be installed!");
                    }
                    else
                    {
                        // 3. Set the preferred one
                        DictSettings.Font = new Font(dlgForm.FontName, DictSettings.Font.Size, DictSettings.Font.Style);
                        // The new font keeps the size and style of the saved font and is saved at
                        // once.
                        ClientSettings.SaveSettings();

                        // 4. Refresh
                        ResetSettingsMainFrame();

                        Globals.ShowMessage("Font '" + dlgForm.FontName + "' successfully downloaded and installed!");
                    }

                    // 5. Clean up
                    if (File.Exists(sPackageLoc))
                    {
                        // Both the package and the extracted font file are deleted whether or not
                        // the install worked.
                        File.Delete(sPackageLoc);
                    }
                    if (File.Exists(str_Files[0]))
                    {
                        File.Delete(str_Files[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                Globals.ShowError(ex);
            }
            bPauseTimer = false;
        }
        
        private void menuOptionsSendFontToPda_Click(object sender, EventArgs e)
        {
            try
            {
                SendFontsToPdaDialog dlgForm = new SendFontsToPdaDialog();
                dlgForm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        private void menuOptionsCheckForUpdates_Click(object sender, EventArgs e)
        {
            try
            {
                // 0 is passed here, where NewUpdatesAvailable passes the version reported by the
                // tracker.
                UpdateDialog dlgForm = new UpdateDialog(0);
                dlgForm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }
        
        private void ShowHelpHowtoFile(String sHowtoFile)
        {
            try
            {
                // The manual path lies under the program directory; e.g. "x.pdf" gives <exec
                // dir>/help/howtos/x.pdf. The file must exist and have an associated opener before
                // it is run.
                String sHowtoPath = Globals.GetAppExecDir() + Path.DirectorySeparatorChar + "help" + Path.DirectorySeparatorChar + "howtos" + Path.DirectorySeparatorChar + sHowtoFile;
                if (!File.Exists(sHowtoPath))
                {
                    throw new Exception("Cannot find manual: " + sHowtoPath);
                }
                String str_App = WinUtils.GetDocShellOpenerApp(sHowtoPath);
                if (str_App == null || str_App.Length == 0)
                {
                    throw new Exception("No application configured to open manual: " + sHowtoPath);
                }
                WinUtils.RunShellProcess(sHowtoPath, null);
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        private void menuHelpShowManuals_Click(object sender, EventArgs e)
        {
            try
            {
                ShowManualsDialog dlgForm = new ShowManualsDialog();
                dlgForm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        private void menuHelpOrderInfo_Click(object sender, EventArgs e) { }
        
        private void menuHelpSendFeedback_Click(object sender, EventArgs e)
        {
            try
            {
                SendFeedbackDialog dlgForm = new SendFeedbackDialog(null, null, null);
                dlgForm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        private void menuHelpSendLog_Click(object sender, EventArgs e)
        {
            try
            {
                SendLogDialog dlgForm = new SendLogDialog(null);
                dlgForm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        private void menuHelpAbout_Click(object sender, EventArgs e)
        {
            AboutDialog dlgForm = new AboutDialog();
            dlgForm.ShowDialog(this);
        }

        private void cbAdvSearch_CheckedChanged(object sender, EventArgs e)
        {
            // Changes made under bOwnAction start nothing.
            if (bOwnAction)
            {
                return;
            }
            try
            {
                // Checked opens the advanced search; unchecked returns to a normal lookup.
                if (this.cbAdvSearch.Checked)
                {
                    this.menuDictionaryAdvancedSearch_Click(sender, e);
                }
                else
                {
                    this.ForceTranslation(null);
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        private void btnNextHistoryWord_Click(object sender, EventArgs e)
        {
            try
            {
                // A null word means the history has no next entry.
                DictWordHolder nextW = HistoryManager.GetNextHistoryWord();
                if (nextW == null)
                {
                    return;
                }
                // The history word is looked up at once, replacing the combo text.
                this.ForceTranslation(nextW.DictWord);
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        private void btnPrevHistoryWord_Click(object sender, EventArgs e)
        {
            try
            {
                // A null word means the history has no previous entry.
                DictWordHolder prevW = HistoryManager.GetPrevHistoryWord();
                if (prevW == null)
                {
                    return;
                }
                this.ForceTranslation(prevW.DictWord);
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        private void btnCopyText_Click(object sender, EventArgs e)
        {
            try
            {
                if (lstWords.SelectedIndex < 0)
                {
                    return;
                }
                // Copies the selected word as its ToString gives it, then refocuses the combo.
                String sWord = lstWords.SelectedItem.ToString();
                Clipboard.SetDataObject(sWord);
                
                cmbLookupWord.SelectionStart = 0;
                cmbLookupWord.SelectionLength = cmbLookupWord.Text.Length;
                cmbLookupWord.Focus();
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        private void btnPasteText_Click(object sender, EventArgs e)
        {
            try
            {
                if (Clipboard.GetDataObject().GetDataPresent(DataFormats.UnicodeText))
                {
                    // The pasted text replaces the combo text. The TextChanged this raises
                    // schedules the timer lookup while the combo has focus.
                    cmbLookupWord.Text = Clipboard.GetDataObject().GetData(DataFormats.UnicodeText).ToString().Trim();
                    cmbLookupWord.SelectionStart = 0;
                    cmbLookupWord.SelectionLength = cmbLookupWord.Text.Length;
                    cmbLookupWord.Focus();
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            try
            {
                // Clearing raises TextChanged, so the timer follows with a lookup of the empty
                // text.
                cmbLookupWord.Text = "";
                cmbLookupWord.Focus();
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        private void btnListBeg_Click(object sender, EventArgs e)
        {
            // Moves to the first word and selects it, which shows its translation through
            // lstWords_SelectedIndexChanged.
            DictionaryManager.GotoFirstWord();
            RecreateWordList(false);
            if (lstWords.Items.Count > 0)
            {
                lstWords.SelectedIndex = 0;
            }
        }

        private void btnPageUp_Click(object sender, EventArgs e)
        {
            // Same paging as Page Up in lstWords_KeyDown, except the selection is set directly
            // rather than on key release.
            if (!bViewSplitMode)
            {
                int iMax = DictSettings.WordListLength;
                DictionaryManager.MoveToPreviousWord(lstWords.Items.Count, iMax);
                RecreateWordList(false);
                if (lstWords.Items.Count > 0)
                {
                    lstWords.SelectedIndex = 0;
                }
            }
            else
            {
                iSelectLineIndex = lstWords.SelectedIndex - DictSettings.WordListLength;
                if (iSelectLineIndex < 0)
                {
                    iSelectLineIndex = 0;
                }
                if (iSelectLineIndex >= 0 && iSelectLineIndex < lstWords.Items.Count)
                {
                    lstWords.SelectedIndex = iSelectLineIndex;
                }
            }
        }

        private void btnPageDn_Click(object sender, EventArgs e)
        {
            if (!bViewSplitMode)
            {
                // Normal mode reads the next window from the searcher's current position.
                RecreateWordList(false);
                if (lstWords.Items.Count > 0)
                {
                    lstWords.SelectedIndex = 0;
                }
            }
            else
            {
                // Split mode moves the selection down, clamped to the last entry.
                iSelectLineIndex = lstWords.SelectedIndex + DictSettings.WordListLength;
                if (iSelectLineIndex >= lstWords.Items.Count)
                {
                    iSelectLineIndex = lstWords.Items.Count - 1;
                }
                if (iSelectLineIndex >= 0 && iSelectLineIndex < lstWords.Items.Count)
                {
                    lstWords.SelectedIndex = iSelectLineIndex;
                }
            }
        }

        private void btnListEnd_Click(object sender, EventArgs e)
        {
            // Moves to the last word and selects the last entry of the window read.
            DictionaryManager.GotoLastWord();
            RecreateWordList(false);
            if (lstWords.Items.Count > 0)
            {
                lstWords.SelectedIndex = lstWords.Items.Count - 1;
            }
        }

        private void menuTranslation_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Copy is enabled only when text is selected.
            menuTranslationCopy.Enabled = rtbTranslation.SelectionLength > 0;
        }

        private void menuTranslationCopy_Click(object sender, EventArgs e)
        {
            try
            {
                // Copies the plain text of the selection, trimmed. The true flag keeps it on the
                // clipboard after the application exits. SelectedText, since Mono counts each line
                // break twice in SelectionLength.
                String sSel = rtbTranslation.SelectedText.Trim();
                Clipboard.SetDataObject(sSel, true);
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        private void menuTranslationSelectAll_Click(object sender, EventArgs e)
        {
            // Selects the whole translation text.
            rtbTranslation.SelectionStart = 0;
            rtbTranslation.SelectionLength = rtbTranslation.Text.Length;
        }

        private void menuLookupWord_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cut and Copy need selected text; Paste needs Unicode text on the clipboard.
            menuLookupCut.Enabled = cmbLookupWord.SelectionLength > 0;
            menuLookupCopy.Enabled = cmbLookupWord.SelectionLength > 0;
            menuLookupPaste.Enabled = Clipboard.GetDataObject().GetDataPresent(DataFormats.UnicodeText);
        }

        private void menuLookupCut_Click(object sender, EventArgs e)
        {
            try
            {
                // Cut copies the whole combo text, not only the selection, and then clears it;
                // text that is blank after trimming does nothing.
                if (cmbLookupWord.Text.Trim().Length == 0)
                {
                    return;
                }
                String sSel = cmbLookupWord.Text;
                Clipboard.SetDataObject(sSel, true);

                cmbLookupWord.Text = "";
                cmbLookupWord.Focus();
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        private void menuLookupCopy_Click(object sender, EventArgs e)
        {
            try
            {
                // Copy also takes the whole combo text and leaves it selected.
                if (cmbLookupWord.Text.Trim().Length == 0)
                {
                    return;
                }
                String sSel = cmbLookupWord.Text;
                Clipboard.SetDataObject(sSel, true);

                cmbLookupWord.SelectionStart = 0;
                cmbLookupWord.SelectionLength = cmbLookupWord.Text.Length;
                cmbLookupWord.Focus();
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        private void menuLookupPaste_Click(object sender, EventArgs e)
        {
            try
            {
                if (Clipboard.GetDataObject().GetDataPresent(DataFormats.UnicodeText))
                {
                    // Same as the paste button: the trimmed clipboard text replaces the combo
                    // text.
                    cmbLookupWord.Text = Clipboard.GetDataObject().GetData(DataFormats.UnicodeText).ToString().Trim();
                    cmbLookupWord.SelectionStart = 0;
                    cmbLookupWord.SelectionLength = cmbLookupWord.Text.Length;
                    cmbLookupWord.Focus();
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        private void menuLookupDelete_Click(object sender, EventArgs e)
        {
            // Delete clears the whole text, like the clear button.
            this.btnClear_Click(sender, e);
        }

        private void menuLookupSelectAll_Click(object sender, EventArgs e)
        {
            try
            {
                cmbLookupWord.SelectionStart = 0;
                cmbLookupWord.SelectionLength = cmbLookupWord.Text.Length;
                cmbLookupWord.Focus();
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        private void AskDictsMoveToStorage()
        {
            // Runs once: the flag stays set after a successful move.
            if (DictSettings.AskedDictionariesMoveToStorage)
            {
                return;
            }
            try
            {
                // Copy the dictionaries into the user directory and use it from now on
                if (!DictSettings.DictionaryDirectory.StartsWith(Globals.GetAppUserDir()))
                {
                    // The flag is set before copying. When the copy throws, it is reset and the
                    // error is rethrown to MainFrame_Load, so the move is tried again at the next
                    // start. E.g. user directory "U" gives the target "U/dicts".
                    DictSettings.AskedDictionariesMoveToStorage = true;
                    String sTargetDir = Globals.GetAppUserDir() + Path.DirectorySeparatorChar + "dicts";
                    Cursor.Current = Cursors.WaitCursor;
                    DictUtils.CopyAllDictionaries(DictSettings.DictionaryDirectory, sTargetDir, false, false);
                    Cursor.Current = Cursors.Default;
                    DictSettings.DictionaryDirectory = sTargetDir;
                    ClientSettings.SaveSettings();
                }
            }
            catch (Exception)
            {
                DictSettings.AskedDictionariesMoveToStorage = false;
                throw;
            }
        }

        /// <summary>
        /// 1. Check if legacy dictionary directory is set (pre v1.0) and change it to the new one.
        /// 2. Check if no dictionary is selected (initial state), but there are some dictionaries available - select first one.
        /// </summary>
        /// <returns></returns>
        public bool InitDictionarySettings()
        {
            // Returns whether settings were changed and saved.
            bool bSaveSettings = false;
            try
            {
                // Is facing legacy version?
                int iCount = DictionaryProviderFactory.GetTotalNumberOfDicts();
                // When the configured directory has no dictionaries and differs from the default,
                // the default directory becomes the directory again if it holds any.
                if (iCount == 0 && !DictSettings.DefaultDictionaryDirectory.Equals(DictSettings.DictionaryDirectory))
                {
                    iCount = DictionaryProviderFactory.GetTotalNumberOfDicts(DictSettings.DefaultDictionaryDirectory);
                    if (iCount != 0)
                    {
                        DictSettings.DictionaryDirectory = DictSettings.DefaultDictionaryDirectory;
                        bSaveSettings = true;
                    }
                }
                // With dictionaries present but no saved provider, the single provider's default
                // translation and dictionary are selected, and a font suited to that translation
                // is stored.
                if (iCount != 0 && DictSettings.SelectedProvider.Length == 0)
                {
                    IDictionaryProvider dbProv = DictionaryProviderFactory.GetSingleProvider();
                    if (dbProv != null)
                    {
                        DictSettings.SelectedProvider = dbProv.GetProviderName();
                        DictSettings.SelectedTranslation = DictionaryProviderFactory.GetDefaultTranslation(dbProv);
                        DictSettings.SelectedDictionary = DictionaryProviderFactory.GetSingleProviderDictionary(dbProv);
                        Font fontFound = FontUtils.CheckSuitableFont(dbProv.GetProperString(DictSettings.SelectedTranslation), DictSettings.Font, DictSettings.IsFontSelected);
                        if (!fontFound.Equals(DictSettings.Font))
                        {
                            DictSettings.Font = fontFound;
                        }
                        bSaveSettings = true;
                    }
                }

                // Saved only when something changed.
                if (bSaveSettings)
                {
                    ClientSettings.SaveSettings();
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
            return bSaveSettings;
        }

        private void NewUpdatesAvailable(object sender, ListEventArgs e)
        {
            try
            {
                // A report with no entries shows an error and ends the program.
                if (e.DataCount <= 0)
                {
                    Globals.ShowError("Internal version updater problem encountered. Please contact Contoso support dept.");
                    Application.Exit();
                    return;
                }
                // The first entry is parsed as an int; non-numeric text throws, the catch below
                // swallows it, and no dialog opens.
                long updateVersion = int.Parse((string)e.DataList[0]);
                UpdateDialog dlgForm = new UpdateDialog(updateVersion);
                dlgForm.ShowDialog(this);
            }
            catch (Exception) { }
        }
        #endregion
    }
}
