/*
 * Shows a modal list of named objects and records which one the user picked, plus a quantity from
 * 1 to 999. The constructor fills the list box in the same order as Items, so a list index is also
 * an Items index. The selection handler copies the chosen object's Id into ItemId and its name
 * into the read-only text box. OK will not close the dialog while ItemId is still -1. The public
 * ItemId and numQuantity hold the result once the dialog returns OK.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

#endregion

namespace BriveRa
{
	/// <summary>
	/// Dialog for choosing an object and its quantity.
	/// </summary>
	public class AddDialog : Form
	{
		private int ObjectType;
		public List<RpgObject> Items;
		/// <summary>
		/// -1 means nothing has been chosen yet, and buttonOK_Click tests for any value below zero.
		/// </summary>
		public int ItemId = -1;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelQuantity;
		private System.Windows.Forms.ListBox listItems;
		private System.Windows.Forms.TextBox textBoxItem;
		public System.Windows.Forms.NumericUpDown numQuantity;
		private System.Windows.Forms.ToolTip toolTip;

		public AddDialog(int type, List<RpgObject> items)
		{
			InitializeComponent();
			ObjectType = type;
			Items = items;
			Icon = BriveRa.Properties.Resources.icon;
			foreach (RpgObject obj in Items)
				listItems.Items.Add(obj.Name);
			// Only the window title depends on the type: 0 is weapons, 1 is armour, and any other
			// value is items.
			switch (ObjectType)
			{
				case 0:
					this.Text = "Add Weapon...";
					break;
				case 1:
					this.Text = "Add Armor...";
					break;
				default:
					this.Text = "Add Item...";
					break;
			}
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// Cancel skips this check, because it closes through its own DialogResult and through
			// CancelButton.
			if (ItemId < 0)
			{
				MessageBox.Show("No item is selected.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			DialogResult = DialogResult.OK;
			Close();
		}

		private void listItems_IndexChanged(object sender, EventArgs e)
		{
			int index = listItems.SelectedIndex;
			if (index < 0)
				return;
			// Relies on Items keeping the order and count it had when the list box was filled.
			ItemId = Items[index].Id;
			textBoxItem.Text = Items[index].Name;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.numQuantity = new System.Windows.Forms.NumericUpDown();
			this.labelQuantity = new System.Windows.Forms.Label();
			this.listItems = new System.Windows.Forms.ListBox();
			this.textBoxItem = new System.Windows.Forms.TextBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.numQuantity)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOK.Location = new System.Drawing.Point(229, 243);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "OK";
			this.toolTip.SetToolTip(this.buttonOK, "Set current item and value to item");
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(148, 243);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "Cancel";
			this.toolTip.SetToolTip(this.buttonCancel, "Return to the previous screen");
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// numQuantity
			// 
			this.numQuantity.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.numQuantity.Location = new System.Drawing.Point(15, 204);
			this.numQuantity.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
			this.numQuantity.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numQuantity.Name = "numQuantity";
			this.numQuantity.Size = new System.Drawing.Size(62, 20);
			this.numQuantity.TabIndex = 3;
			this.toolTip.SetToolTip(this.numQuantity, "The number of this item");
			this.numQuantity.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// labelQuantity
			// 
			this.labelQuantity.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelQuantity.AutoSize = true;
			this.labelQuantity.Location = new System.Drawing.Point(83, 206);
			this.labelQuantity.Name = "labelQuantity";
			this.labelQuantity.Size = new System.Drawing.Size(46, 13);
			this.labelQuantity.TabIndex = 4;
			this.labelQuantity.Text = "Quantity";
			// 
			// listItems
			// 
			this.listItems.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.listItems.FormattingEnabled = true;
			this.listItems.Location = new System.Drawing.Point(15, 12);
			this.listItems.Name = "listItems";
			this.listItems.Size = new System.Drawing.Size(289, 160);
			this.listItems.TabIndex = 5;
			this.toolTip.SetToolTip(this.listItems, "List of items that can be added");
			this.listItems.SelectedIndexChanged += new System.EventHandler(this.listItems_IndexChanged);
			// 
			// textBoxItem
			// 
			this.textBoxItem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxItem.Location = new System.Drawing.Point(15, 178);
			this.textBoxItem.Name = "textBoxItem";
			this.textBoxItem.ReadOnly = true;
			this.textBoxItem.Size = new System.Drawing.Size(289, 20);
			this.textBoxItem.TabIndex = 6;
			this.toolTip.SetToolTip(this.textBoxItem, "Current item");
			// 
			// AddDialog
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(316, 278);
			this.Controls.Add(this.textBoxItem);
			this.Controls.Add(this.listItems);
			this.Controls.Add(this.labelQuantity);
			this.Controls.Add(this.numQuantity);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddDialog";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "AddDialog";
			((System.ComponentModel.ISupportInitialize)(this.numQuantity)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
