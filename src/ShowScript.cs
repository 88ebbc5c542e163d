/*
 * Shows a script in a read-only text box for the user to copy into the game. The mode only sets
 * the title: 0 is the shop script from Generate, 1 the BlacksmithCache script, and any other value
 * the script call from the wizard.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Windows.Forms;

#endregion

namespace BriveRa
{
	/// <summary>
	/// Dialog that shows a script to copy from.
	/// </summary>
	public class ShowScript : Form
	{
		private System.Windows.Forms.TextBox textScript;
		private System.Windows.Forms.Button buttonClose;

		public ShowScript(string script, int mode)
		{
			InitializeComponent();
			Icon = BriveRa.Properties.Resources.icon;
			// A multi-line text box only breaks lines at "\r\n", and the resources end theirs with "\n".
			textScript.Text = script.Replace("\r\n", "\n").Replace("\n", "\r\n");
			switch (mode)
			{
				case 0:
					this.Text = "Blacksmith Script";
					break;
				case 1:
					this.Text = "BlacksmithCache Script";
					break;
				default:
					this.Text = "Script Call";
					break;
			}
		}

		private void buttonClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void InitializeComponent()
		{
			this.textScript = new System.Windows.Forms.TextBox();
			this.buttonClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// textScript
			// 
			this.textScript.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.textScript.Font = new System.Drawing.Font("Courier New", 9F);
			this.textScript.Location = new System.Drawing.Point(12, 12);
			this.textScript.MaxLength = 0;
			this.textScript.Multiline = true;
			this.textScript.Name = "textScript";
			this.textScript.ReadOnly = true;
			this.textScript.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textScript.Size = new System.Drawing.Size(560, 380);
			this.textScript.TabIndex = 0;
			this.textScript.WordWrap = false;
			// 
			// buttonClose
			// 
			this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonClose.Location = new System.Drawing.Point(497, 401);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(75, 23);
			this.buttonClose.TabIndex = 1;
			this.buttonClose.Text = "Close";
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// ShowScript
			// 
			this.AcceptButton = this.buttonClose;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(584, 436);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.textScript);
			this.MinimizeBox = false;
			this.Name = "ShowScript";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ShowScript";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
