/*
 * Lets the user edit a resolver class name and its assembly path, starting from the values given
 * to the constructor. OK sets DialogResult.OK and closes. The caller then reads ClassName and
 * AssemblyDll, which return the text boxes' contents.
 */
using System;
using System.Windows.Forms;
using calrivel.jbdict.tools;

namespace calrivel.jbdict.manager
{
	/// <summary>
	/// Edits the custom resolver of a dictionary set: the class name and the assembly (DLL) file
	/// holding it.
	/// </summary>
	public class CustomLookupPropsDialog : Form
	{
		private System.ComponentModel.IContainer components;
		private Label lblClassName;
		private TextBox txtClassName;
		private Label lblAssemblyDll;
		private TextBox txtAssemblyDll;
		private Button btnChooseDll;
		private Button btnOK;
		private Button btnCancel;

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
			this.lblClassName = new System.Windows.Forms.Label();
			this.txtClassName = new System.Windows.Forms.TextBox();
			this.lblAssemblyDll = new System.Windows.Forms.Label();
			this.txtAssemblyDll = new System.Windows.Forms.TextBox();
			this.btnChooseDll = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblClassName
			// 
			this.lblClassName.Location = new System.Drawing.Point(12, 12);
			this.lblClassName.Name = "lblClassName";
			this.lblClassName.Size = new System.Drawing.Size(400, 20);
			this.lblClassName.TabIndex = 0;
			this.lblClassName.Text = "Resolver class (with namespace):";
			// 
			// txtClassName
			// 
			this.txtClassName.Location = new System.Drawing.Point(12, 35);
			this.txtClassName.Name = "txtClassName";
			this.txtClassName.Size = new System.Drawing.Size(400, 22);
			this.txtClassName.TabIndex = 1;
			// 
			// lblAssemblyDll
			// 
			this.lblAssemblyDll.Location = new System.Drawing.Point(12, 66);
			this.lblAssemblyDll.Name = "lblAssemblyDll";
			this.lblAssemblyDll.Size = new System.Drawing.Size(400, 20);
			this.lblAssemblyDll.TabIndex = 2;
			this.lblAssemblyDll.Text = "Resolver assembly (DLL):";
			// 
			// txtAssemblyDll
			// 
			this.txtAssemblyDll.Location = new System.Drawing.Point(12, 89);
			this.txtAssemblyDll.Name = "txtAssemblyDll";
			this.txtAssemblyDll.Size = new System.Drawing.Size(360, 22);
			this.txtAssemblyDll.TabIndex = 3;
			// 
			// btnChooseDll
			// 
			this.btnChooseDll.Location = new System.Drawing.Point(378, 88);
			this.btnChooseDll.Name = "btnChooseDll";
			this.btnChooseDll.Size = new System.Drawing.Size(34, 24);
			this.btnChooseDll.TabIndex = 4;
			this.btnChooseDll.Text = "...";
			this.btnChooseDll.UseVisualStyleBackColor = true;
			this.btnChooseDll.Click += new System.EventHandler(this.btnChooseDll_Click);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(110, 126);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(95, 33);
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(220, 126);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(95, 33);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// CustomLookupPropsDialog
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(424, 171);
			this.Controls.Add(this.lblClassName);
			this.Controls.Add(this.txtClassName);
			this.Controls.Add(this.lblAssemblyDll);
			this.Controls.Add(this.txtAssemblyDll);
			this.Controls.Add(this.btnChooseDll);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CustomLookupPropsDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Custom Resolver";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		public CustomLookupPropsDialog(string sClassName, string sAssemblyPath)
		{
			InitializeComponent();

			this.Icon = ResUtils.GetApplicationIcon();

			txtClassName.Text = sClassName;
			txtAssemblyDll.Text = sAssemblyPath;
		}

		private void btnChooseDll_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlgFile = new OpenFileDialog();
			dlgFile.Filter = "Assemblies (*.dll)|*.dll|All files (*.*)|*.*";
			// The file dialog opens on the current path, and the box changes only when the user
			// confirms a file.
			dlgFile.FileName = txtAssemblyDll.Text;
			if (dlgFile.ShowDialog(this) == DialogResult.OK)
			{
				txtAssemblyDll.Text = dlgFile.FileName;
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			Close();
		}

		public string ClassName
		{
			// Trimmed when read, so "  My.Resolver " comes back as "My.Resolver"; AssemblyDll
			// trims the same way.
			get { return txtClassName.Text.Trim(); }
		}

		/// <summary>
		/// The full path of the resolver's DLL.
		/// </summary>
		public string AssemblyDll
		{
			get { return txtAssemblyDll.Text.Trim(); }
		}
	}
}
