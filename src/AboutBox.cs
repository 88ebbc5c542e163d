/*
 * The About box: the program's picture, and its name and version as the assembly gives them.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

#endregion

namespace BriveRa
{
	/// <summary>
	/// Dialog that tells which program and version this is.
	/// </summary>
	public class AboutBox : Form
	{
		/// <summary>
		/// Four controls that InitializeComponent creates; the constructor fills the two labels
		/// afterwards.
		/// </summary>
		private System.Windows.Forms.PictureBox pictureLogo;
		private System.Windows.Forms.Label labelProduct;
		private System.Windows.Forms.Label labelVersion;
		private System.Windows.Forms.Button buttonOK;

		public AboutBox()
		{
			// InitializeComponent must run first, because the labels stay null until it creates
			// them.
			InitializeComponent();
			Icon = BriveRa.Properties.Resources.icon;
			AssemblyName name = Assembly.GetExecutingAssembly().GetName();
			this.Text = "About " + name.Name;
			labelProduct.Text = name.Name + " - Blacksmith Configuration";
			labelVersion.Text = string.Format("Version {0}.{1}", name.Version.Major, name.Version.Minor);
		}

		private void InitializeComponent()
		{
			this.pictureLogo = new System.Windows.Forms.PictureBox();
			this.labelProduct = new System.Windows.Forms.Label();
			this.labelVersion = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureLogo
			// 
			this.pictureLogo.Image = global::BriveRa.Properties.Resources.everything_is_zer0;
			this.pictureLogo.Location = new System.Drawing.Point(12, 12);
			this.pictureLogo.Name = "pictureLogo";
			this.pictureLogo.Size = new System.Drawing.Size(96, 96);
			this.pictureLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureLogo.TabIndex = 0;
			this.pictureLogo.TabStop = false;
			// 
			// labelProduct
			// 
			this.labelProduct.AutoSize = true;
			this.labelProduct.Location = new System.Drawing.Point(120, 30);
			this.labelProduct.Name = "labelProduct";
			this.labelProduct.Size = new System.Drawing.Size(44, 13);
			this.labelProduct.TabIndex = 1;
			this.labelProduct.Text = "Product";
			// 
			// labelVersion
			// 
			this.labelVersion.AutoSize = true;
			this.labelVersion.Location = new System.Drawing.Point(120, 55);
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.Size = new System.Drawing.Size(42, 13);
			this.labelVersion.TabIndex = 2;
			this.labelVersion.Text = "Version";
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(247, 117);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 3;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			// 
			// AboutBox
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonOK;
			this.ClientSize = new System.Drawing.Size(334, 152);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.labelVersion);
			this.Controls.Add(this.labelProduct);
			this.Controls.Add(this.pictureLogo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutBox";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "AboutBox";
			((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
