/*
 * Shows a modal editor for an alphabet rules string and a Base-64 flag. The constructor stores the
 * starting values, and the Load handler copies them into the text box and check box. The operator
 * buttons add tokens to the text. OK converts the trimmed text with
 * AlphabetUtils.GetSystemAlphaRules and parses the result, so a rule set is stored and exposed
 * through AlphaRules and AlphaEncoded only if that parse does not throw.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using calrivel.jbdict.settings;
using calrivel.jbdict.tools;

using calrivel.jbdict.factory.providers.other;

namespace calrivel.jbdict.manager
{
/**
 * Alphabet manager dialog.
 */

public class AlphabetMgrDialog : Form {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Panel pnlButtons;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.Panel pnlWizard;
    private System.Windows.Forms.Button btnGE;
    private System.Windows.Forms.GroupBox gboxAlphaRules;
    private System.Windows.Forms.TextBox txtAlphaRules;
    private System.Windows.Forms.CheckBox cbEncoded;
    private System.Windows.Forms.Button btnGT;
    private System.Windows.Forms.Button btnALL;
    private System.Windows.Forms.Button btnOR;
    private System.Windows.Forms.Button btnAND;
    private System.Windows.Forms.Button btnEQ;
    private System.Windows.Forms.Button btnLT;
    private System.Windows.Forms.Button btnLE;

    /**
     * @param sAlphaRules alphabet rules.
     * @param bAlphaEncoded if alphabet rules are encoded.
     */
    public AlphabetMgrDialog(String sAlphaRules, bool bAlphaEncoded)
    {
        // The fields are set before the controls exist, and the Load handler pushes them into the
        // controls afterwards.
        this.sAlphaRules = sAlphaRules;
        this.bAlphaEncoded = bAlphaEncoded;
        InitializeComponent();
        this.Icon = ResUtils.GetApplicationIcon();
        this.Load += new EventHandler(AlphabetMgrDialog_Load);
    }

    private void AlphabetMgrDialog_Load(object sender, EventArgs e)
    {
        try
        {
            txtAlphaRules.Text = sAlphaRules;
            cbEncoded.Checked = bAlphaEncoded;
            // The rules box takes the dictionary font from settings rather than the form's Arial
            // font.
            txtAlphaRules.Font = DictSettings.Font;
            this.ActiveControl = txtAlphaRules;
        }
        catch(Exception exc) { Globals.ShowError(exc); }
    }

    private void btnGE_Click(object sender, EventArgs e)
    {
        // AppendText always adds at the end of the text, whatever the caret position, and Focus
        // lets the user keep typing straight after the token.
        txtAlphaRules.AppendText(">=");
        txtAlphaRules.Focus();
    }

    private void btnGT_Click(object sender, EventArgs e)
    {
        txtAlphaRules.AppendText(">");
        txtAlphaRules.Focus();
    }

    private void btnLE_Click(object sender, EventArgs e)
    {
        txtAlphaRules.AppendText("<=");
        txtAlphaRules.Focus();
    }

    private void btnLT_Click(object sender, EventArgs e)
    {
        txtAlphaRules.AppendText("<");
        txtAlphaRules.Focus();
    }

    private void btnEQ_Click(object sender, EventArgs e)
    {
        txtAlphaRules.AppendText("=");
        txtAlphaRules.Focus();
    }

    private void btnAND_Click(object sender, EventArgs e)
    {
        // The logical operators are inserted with a space on each side, unlike the comparison
        // tokens.
        txtAlphaRules.AppendText(" & ");
        txtAlphaRules.Focus();
    }

    private void btnOR_Click(object sender, EventArgs e)
    {
        txtAlphaRules.AppendText(" | ");
        txtAlphaRules.Focus();
    }

    private void btnALL_Click(object sender, EventArgs e)
    {
        // This button replaces the whole text with "*" instead of appending to it.
        txtAlphaRules.Text = "*";
        txtAlphaRules.Focus();
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
        try
        {
            // The parse result is discarded. If either call throws, the catch shows the error, the
            // stored values stay unchanged and the dialog stays open.
            String sSystemRules = AlphabetUtils.GetSystemAlphaRules(txtAlphaRules.Text.Trim());
            
            //parse them to throw exception if not correct
            OtherDictUtils.ParseAlphabetRules(sSystemRules);

            // The stored value is the trimmed text the user typed, not the converted system form
            // that was parsed.
            sAlphaRules = txtAlphaRules.Text.Trim();
            bAlphaEncoded = cbEncoded.Checked; 

            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        catch(Exception exc) { Globals.ShowError(exc); }
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
        try
        {
            // The designer also sets DialogResult.Cancel on this button and makes it the form's
            // CancelButton, so Esc closes the dialog the same way.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        catch(Exception exc) { Globals.ShowError(exc); }
    }

    /// <summary>
    /// After Cancel, this still holds the value passed to the constructor.
    /// </summary>
    private String sAlphaRules;
    /**
     * Returns the alphabet rules in text format.
     * @return the alphabet rules in text format.
     */
    public String AlphaRules { get { return sAlphaRules; } }

    private bool bAlphaEncoded;
    /**
     * Returns if the alphabet rules are Base64 encoded.
     * @return if the alphabet rules are Base64 encoded.
     */
    public bool AlphaEncoded { get { return bAlphaEncoded; } }

    /**
     * Clean up any resources being used.
     */
    protected override void Dispose( bool disposing )
    {
        if( disposing ) {
            if (components != null) {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The two panels are docked to the bottom and the group box fills the remaining space.
    /// AcceptButton makes Enter run the OK validation.
    /// </summary>
    private void InitializeComponent()
    {
        this.pnlButtons = new System.Windows.Forms.Panel();
        this.btnCancel = new System.Windows.Forms.Button();
        this.btnOK = new System.Windows.Forms.Button();
        this.pnlWizard = new System.Windows.Forms.Panel();
        this.btnALL = new System.Windows.Forms.Button();
        this.btnOR = new System.Windows.Forms.Button();
        this.btnAND = new System.Windows.Forms.Button();
        this.btnEQ = new System.Windows.Forms.Button();
        this.btnLT = new System.Windows.Forms.Button();
        this.btnLE = new System.Windows.Forms.Button();
        this.btnGT = new System.Windows.Forms.Button();
        this.btnGE = new System.Windows.Forms.Button();
        this.gboxAlphaRules = new System.Windows.Forms.GroupBox();
        this.txtAlphaRules = new System.Windows.Forms.TextBox();
        this.cbEncoded = new System.Windows.Forms.CheckBox();
        this.pnlButtons.SuspendLayout();
        this.pnlWizard.SuspendLayout();
        this.gboxAlphaRules.SuspendLayout();
        this.SuspendLayout();
        // 
        // pnlButtons
        // 
        this.pnlButtons.Controls.Add(this.btnCancel);
        this.pnlButtons.Controls.Add(this.btnOK);
        this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.pnlButtons.Location = new System.Drawing.Point(0, 204);
        this.pnlButtons.Name = "pnlButtons";
        this.pnlButtons.Size = new System.Drawing.Size(514, 44);
        this.pnlButtons.TabIndex = 0;
        // 
        // btnCancel
        // 
        this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.btnCancel.Location = new System.Drawing.Point(280, 7);
        this.btnCancel.Name = "btnCancel";
        this.btnCancel.Size = new System.Drawing.Size(84, 34);
        this.btnCancel.TabIndex = 1;
        this.btnCancel.Text = "Cancel";
        this.btnCancel.UseVisualStyleBackColor = true;
        this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
        // 
        // btnOK
        // 
        this.btnOK.Location = new System.Drawing.Point(139, 7);
        this.btnOK.Name = "btnOK";
        this.btnOK.Size = new System.Drawing.Size(84, 34);
        this.btnOK.TabIndex = 0;
        this.btnOK.Text = "OK";
        this.btnOK.UseVisualStyleBackColor = true;
        this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
        // 
        // pnlWizard
        // 
        this.pnlWizard.Controls.Add(this.btnALL);
        this.pnlWizard.Controls.Add(this.btnOR);
        this.pnlWizard.Controls.Add(this.btnAND);
        this.pnlWizard.Controls.Add(this.btnEQ);
        this.pnlWizard.Controls.Add(this.btnLT);
        this.pnlWizard.Controls.Add(this.btnLE);
        this.pnlWizard.Controls.Add(this.btnGT);
        this.pnlWizard.Controls.Add(this.btnGE);
        this.pnlWizard.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.pnlWizard.Location = new System.Drawing.Point(0, 176);
        this.pnlWizard.Name = "pnlWizard";
        this.pnlWizard.Size = new System.Drawing.Size(514, 28);
        this.pnlWizard.TabIndex = 1;
        // 
        // gboxAlphaRules
        // 
        this.gboxAlphaRules.Controls.Add(this.txtAlphaRules);
        this.gboxAlphaRules.Controls.Add(this.cbEncoded);
        this.gboxAlphaRules.Dock = System.Windows.Forms.DockStyle.Fill;
        this.gboxAlphaRules.Location = new System.Drawing.Point(0, 0);
        this.gboxAlphaRules.Name = "gboxAlphaRules";
        this.gboxAlphaRules.Size = new System.Drawing.Size(514, 176);
        this.gboxAlphaRules.TabIndex = 2;
        this.gboxAlphaRules.TabStop = false;
        this.gboxAlphaRules.Text = "Alphabet Rules:";
        // 
        // txtAlphaRules
        // 
        this.txtAlphaRules.Dock = System.Windows.Forms.DockStyle.Fill;
        this.txtAlphaRules.Location = new System.Drawing.Point(3, 18);
        this.txtAlphaRules.Multiline = true;
        this.txtAlphaRules.Name = "txtAlphaRules";
        this.txtAlphaRules.ScrollBars = System.Windows.Forms.ScrollBars.Both;
        this.txtAlphaRules.Size = new System.Drawing.Size(508, 155);
        this.txtAlphaRules.TabIndex = 0;
        // 
        // cbEncoded
        // 
        this.cbEncoded.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.cbEncoded.AutoSize = true;
        this.cbEncoded.Location = new System.Drawing.Point(381, 0);
        this.cbEncoded.Name = "cbEncoded";
        this.cbEncoded.Size = new System.Drawing.Size(130, 20);
        this.cbEncoded.TabIndex = 1;
        this.cbEncoded.Text = "Base-64 Encoded";
        this.cbEncoded.UseVisualStyleBackColor = true;
        // 
        // btnGE
        // 
        this.btnGE.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
        this.btnGE.Location = new System.Drawing.Point(3, 3);
        this.btnGE.Name = "btnGE";
        this.btnGE.Size = new System.Drawing.Size(42, 23);
        this.btnGE.TabIndex = 0;
        this.btnGE.Text = ">=";
        this.btnGE.UseVisualStyleBackColor = true;
        this.btnGE.Click += new System.EventHandler(this.btnGE_Click);
        // 
        // btnGT
        // 
        this.btnGT.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
        this.btnGT.Location = new System.Drawing.Point(51, 3);
        this.btnGT.Name = "btnGT";
        this.btnGT.Size = new System.Drawing.Size(42, 23);
        this.btnGT.TabIndex = 1;
        this.btnGT.Text = ">";
        this.btnGT.UseVisualStyleBackColor = true;
        this.btnGT.Click += new System.EventHandler(this.btnGT_Click);
        // 
        // btnLE
        // 
        this.btnLE.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
        this.btnLE.Location = new System.Drawing.Point(99, 3);
        this.btnLE.Name = "btnLE";
        this.btnLE.Size = new System.Drawing.Size(42, 23);
        this.btnLE.TabIndex = 2;
        this.btnLE.Text = "<=";
        this.btnLE.UseVisualStyleBackColor = true;
        this.btnLE.Click += new System.EventHandler(this.btnLE_Click);
        // 
        // btnLT
        // 
        this.btnLT.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
        this.btnLT.Location = new System.Drawing.Point(147, 3);
        this.btnLT.Name = "btnLT";
        this.btnLT.Size = new System.Drawing.Size(42, 23);
        this.btnLT.TabIndex = 3;
        this.btnLT.Text = "<";
        this.btnLT.UseVisualStyleBackColor = true;
        this.btnLT.Click += new System.EventHandler(this.btnLT_Click);
        // 
        // btnEQ
        // 
        this.btnEQ.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
        this.btnEQ.Location = new System.Drawing.Point(195, 3);
        this.btnEQ.Name = "btnEQ";
        this.btnEQ.Size = new System.Drawing.Size(42, 23);
        this.btnEQ.TabIndex = 4;
        this.btnEQ.Text = "=";
        this.btnEQ.UseVisualStyleBackColor = true;
        this.btnEQ.Click += new System.EventHandler(this.btnEQ_Click);
        // 
        // btnAND
        // 
        this.btnAND.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.btnAND.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
        this.btnAND.Location = new System.Drawing.Point(373, 2);
        this.btnAND.Name = "btnAND";
        this.btnAND.Size = new System.Drawing.Size(42, 23);
        this.btnAND.TabIndex = 5;
        this.btnAND.Text = "and";
        this.btnAND.UseVisualStyleBackColor = true;
        this.btnAND.Click += new System.EventHandler(this.btnAND_Click);
        // 
        // btnOR
        // 
        this.btnOR.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.btnOR.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
        this.btnOR.Location = new System.Drawing.Point(421, 2);
        this.btnOR.Name = "btnOR";
        this.btnOR.Size = new System.Drawing.Size(42, 23);
        this.btnOR.TabIndex = 6;
        this.btnOR.Text = "or";
        this.btnOR.UseVisualStyleBackColor = true;
        this.btnOR.Click += new System.EventHandler(this.btnOR_Click);
        // 
        // btnALL
        // 
        this.btnALL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.btnALL.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
        this.btnALL.Location = new System.Drawing.Point(469, 2);
        this.btnALL.Name = "btnALL";
        this.btnALL.Size = new System.Drawing.Size(42, 23);
        this.btnALL.TabIndex = 7;
        this.btnALL.Text = "all";
        this.btnALL.UseVisualStyleBackColor = true;
        this.btnALL.Click += new System.EventHandler(this.btnALL_Click);
        // 
        // AlphabetMgrDialog
        // 
        this.AcceptButton = this.btnOK;
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.btnCancel;
        this.ClientSize = new System.Drawing.Size(514, 248);
        this.Controls.Add(this.gboxAlphaRules);
        this.Controls.Add(this.pnlWizard);
        this.Controls.Add(this.pnlButtons);
        this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
        this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        this.MaximizeBox = false;
        this.Name = "AlphabetMgrDialog";
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "Alphabet Manager";
        this.pnlButtons.ResumeLayout(false);
        this.pnlWizard.ResumeLayout(false);
        this.gboxAlphaRules.ResumeLayout(false);
        this.gboxAlphaRules.PerformLayout();
        this.ResumeLayout(false);

    }
}

} // namespace calrivel.jbdict.manager
