/*
 * AddDialog's twin for enchant parameters: shows a modal list of states (type 0) or elements (type
 * 1) and records which one the user picked, plus its efficiency: minus, neutral or plus. The list
 * is filled in the same order as Items, so a list index is also an Items index. ItemId stays 0
 * until an entry is chosen, and OK will not close the dialog while it is 0.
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
	/// Dialog for choosing a state or an element and its efficiency.
	/// </summary>
	public class AddEnchantParam : Form
	{
		public List<StateElement> Items;
		/// <summary>
		/// 0 means nothing has been chosen yet; ids start at 1.
		/// </summary>
		public int ItemId = 0;
		/// <summary>
		/// buttonOK gets no DialogResult in InitializeComponent, so only buttonOK_Click decides
		/// whether OK closes the dialog; buttonCancel closes it with Cancel.
		/// </summary>
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.ListBox listItems;
		private System.Windows.Forms.TextBox textBoxItem;
		private System.Windows.Forms.RadioButton radioMinus;
		private System.Windows.Forms.RadioButton radioNeutral;
		private System.Windows.Forms.RadioButton radioPlus;

		public AddEnchantParam(int type, List<StateElement> items)
		{
			InitializeComponent();
			Items = items;
			Icon = BriveRa.Properties.Resources.icon;
			foreach (StateElement obj in Items)
				listItems.Items.Add(obj.Name);
			// 0 is states, any other value elements.
			this.Text = (type == 0 ? "Add State..." : "Add Element...");
		}

		/// <summary>
		/// The chosen efficiency: -1 minus, 0 neutral, 1 plus.
		/// </summary>
		public int getValue()
		{
			// Minus is tested first, then plus, and neutral is the fallback. radioPlus starts
			// checked, so an untouched dialog returns 1.
			if (radioMinus.Checked)
				return -1;
			return radioPlus.Checked ? 1 : 0;
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			if (ItemId == 0)
			{
				MessageBox.Show("No item is selected.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			// Setting DialogResult is what tells ShowDialog's caller that the choice was accepted;
			// Cancel or the close box leave it as Cancel.
			DialogResult = DialogResult.OK;
			Close();
		}

		private void listItems_IndexChanged(object sender, EventArgs e)
		{
			int index = listItems.SelectedIndex;
			// SelectedIndex is -1 when the selection is cleared; the previous ItemId and text are
			// then kept.
			if (index < 0)
				return;
			// Picking the second entry, whose Id is 2, sets ItemId to 2. Ids are read from Items
			// and not from list positions, so gaps in the ids do no harm.
			ItemId = Items[index].Id;
			textBoxItem.Text = Items[index].Name;
		}

		private void InitializeComponent()
		{
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.listItems = new System.Windows.Forms.ListBox();
			this.textBoxItem = new System.Windows.Forms.TextBox();
			this.radioMinus = new System.Windows.Forms.RadioButton();
			this.radioNeutral = new System.Windows.Forms.RadioButton();
			this.radioPlus = new System.Windows.Forms.RadioButton();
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
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// listItems
			// 
			this.listItems.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.listItems.FormattingEnabled = true;
			this.listItems.Location = new System.Drawing.Point(15, 12);
			this.listItems.Name = "listItems";
			this.listItems.Size = new System.Drawing.Size(289, 160);
			this.listItems.TabIndex = 0;
			this.listItems.SelectedIndexChanged += new System.EventHandler(this.listItems_IndexChanged);
			// 
			// textBoxItem
			// 
			this.textBoxItem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxItem.Location = new System.Drawing.Point(15, 178);
			this.textBoxItem.Name = "textBoxItem";
			this.textBoxItem.ReadOnly = true;
			this.textBoxItem.Size = new System.Drawing.Size(289, 20);
			this.textBoxItem.TabIndex = 3;
			// 
			// radioMinus
			// 
			this.radioMinus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.radioMinus.AutoSize = true;
			this.radioMinus.Location = new System.Drawing.Point(15, 206);
			this.radioMinus.Name = "radioMinus";
			this.radioMinus.Size = new System.Drawing.Size(70, 17);
			this.radioMinus.TabIndex = 4;
			this.radioMinus.Text = "Minus (-)";
			this.radioMinus.UseVisualStyleBackColor = true;
			// 
			// radioNeutral
			// 
			this.radioNeutral.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.radioNeutral.AutoSize = true;
			this.radioNeutral.Location = new System.Drawing.Point(110, 206);
			this.radioNeutral.Name = "radioNeutral";
			this.radioNeutral.Size = new System.Drawing.Size(80, 17);
			this.radioNeutral.TabIndex = 5;
			this.radioNeutral.Text = "Neutral (=)";
			this.radioNeutral.UseVisualStyleBackColor = true;
			// 
			// radioPlus
			// 
			this.radioPlus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.radioPlus.AutoSize = true;
			this.radioPlus.Checked = true;
			this.radioPlus.Location = new System.Drawing.Point(215, 206);
			this.radioPlus.Name = "radioPlus";
			this.radioPlus.Size = new System.Drawing.Size(65, 17);
			this.radioPlus.TabIndex = 6;
			this.radioPlus.TabStop = true;
			this.radioPlus.Text = "Plus (+)";
			this.radioPlus.UseVisualStyleBackColor = true;
			// 
			// AddEnchantParam
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(316, 278);
			this.Controls.Add(this.radioPlus);
			this.Controls.Add(this.radioNeutral);
			this.Controls.Add(this.radioMinus);
			this.Controls.Add(this.textBoxItem);
			this.Controls.Add(this.listItems);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddEnchantParam";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "AddEnchantParam";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
