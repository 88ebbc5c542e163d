/*
 * Lets the user choose which weapons, armours and items can be forged, and which of three
 * abilities are on. It then builds Ruby script text and shows it in a ShowScript dialog. Database
 * holds three lists: index 0 is weapons, 1 is armours and 2 is items. Each check list is filled in
 * the same order, so a checked index plus one becomes the id written. Generate calls
 * getForgeItems, which writes the w, a and i arrays and then appends getCallString's ability list
 * and the Scene_Blacksmith.new call.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace BriveRa
{
    /// <summary>
    /// Summary description for ScriptCallCreator.
    /// </summary>
    public class ScriptCallCreator : Form
    {
        /// <summary>
        /// Must hold at least three lists. Indices 0, 1 and 2 are read directly.
        /// </summary>
        private List<RpgObject>[] Database;

        #region Controls

        private Button buttonWeaponAll;

        private Button buttonArmorAll;

        private Button buttonItemAll;

        private GroupBox groupAbility;

        private CheckBox checkForging;

        private CheckBox checkExtracting;

        private CheckBox checkEnchanting;

        private CheckedListBox checkedListWeapons;

        private CheckedListBox checkedListArmors;

        private CheckedListBox checkedListItems;

        private Label labelWeapons;

        private Label labelArmors;

        private Label labelItems;

        private GroupBox groupForging;

        private Button buttonGenerate;

        private Button buttonClose;

        private ToolTip toolTip;

        private IContainer components;

        #endregion Controls

        public ScriptCallCreator(List<RpgObject>[] data)
        {
            InitializeComponent();
            Icon = BriveRa.Properties.Resources.icon;
            Database = data;
            // refreshCheckLists appends without clearing, so it has to run once, here, after the
            // controls exist.
            refreshCheckLists();
        }

        private void checkForge_CheckChanged(object sender, EventArgs e)
        {
            // Disabling the group also blocks edits to the check lists. getForgeItems ignores them
            // while forging is off.
            groupForging.Enabled = checkForging.Checked;
        }

        private void refreshCheckLists()
        {
            foreach (RpgObject weapon in Database[0])
                checkedListWeapons.Items.Add(weapon.Name);
            foreach (RpgObject armor in Database[1])
                checkedListArmors.Items.Add(armor.Name);
            foreach (RpgObject item in Database[2])
                checkedListItems.Items.Add(item.Name);
        }

        private void buttonWeaponAll_Click(object sender, EventArgs e)
        {
            // The loop bound comes from Database, so it assumes the check list has at least that
            // many entries.
            for (int i = 0; i < Database[0].Count; i++)
                checkedListWeapons.SetItemChecked(i, true);
        }

        private void buttonArmorAll_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < Database[1].Count; i++)
                checkedListArmors.SetItemChecked(i, true);
        }

        private void buttonItemAll_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < Database[2].Count; i++)
                checkedListItems.SetItemChecked(i, true);
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void buttonGenerate_Click(object sender, EventArgs e)
        {
            ShowScript dialog = new ShowScript(getForgeItems(), 2);
            try { dialog.ShowDialog(); }
            finally { dialog.Dispose(); }
        }

        private string getForgeItems()
        {
            // With forging off, all three arrays are written empty, whatever is checked.
            if (!checkForging.Checked)
                return "w = []\r\na = []\r\ni = []\r\n" + getCallString();

            // When everything in a list is checked, a range expression is written instead of every
            // id.
            string[] allLines =
            {
                "w = (1...$data_weapons.size).to_a",
                "a = (1...$data_armors.size).to_a",
                "i = (1...$data_items.size).to_a"
            };
            string[] openers = { "w = [", "a = [", "i = [" };
            string[] emptyLines = { "w = []", "a = []", "i = []" };
            CheckedListBox.CheckedIndexCollection[] checkedSets =
            {
                checkedListWeapons.CheckedIndices,
                checkedListArmors.CheckedIndices,
                checkedListItems.CheckedIndices
            };

            string result = "";
            for (int type = 0; type < 3; type++)
            {
                CheckedListBox.CheckedIndexCollection indices = checkedSets[type];
                // The all-checked test runs first, so an empty Database list (0 == 0) gives the
                // range line, not an empty array.
                if (Database[type].Count == indices.Count)
                {
                    result += allLines[type] + "\r\n";
                }
                else if (indices.Count == 0)
                {
                    result += emptyLines[type] + "\r\n";
                }
                else
                {
                    result += openers[type];
                    // Example: checked indices 0, 2 and 5 in the weapon list produce "w =
                    // [1,3,6]".
                    for (int n = 0; n < indices.Count; n++)
                    {
                        result += (indices[n] + 1).ToString();
                        result += n == indices.Count - 1 ? "]" : ",";
                    }
                    result += "\r\n";
                }
            }
            return result + getCallString();
        }

        private string getCallString()
        {
            bool[] abilities = { checkForging.Checked, checkExtracting.Checked, checkEnchanting.Checked };
            string line = "l = [";
            for (int i = 0; i < 3; i++)
            {
                // bool.ToString gives "True" or "False", and lowering it produces the true/false
                // literals the script uses.
                string value = abilities[i].ToString().ToLower();
                line += i == 2 ? value + "]" : value + ", ";
            }
            // When all three abilities are on, the l line is left out and the three-argument call
            // is used. Example: forging off gives "l = [false, true, true]" and then the
            // four-argument call. No line break follows the call line.
            if (line == "l = [true, true, true]")
                return "$scene = Scene_Blacksmith.new(w,a,i)";
            return line + "\r\n$scene = Scene_Blacksmith.new(w,a,i,l)";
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
            this.checkedListWeapons = new System.Windows.Forms.CheckedListBox();
            this.checkedListArmors = new System.Windows.Forms.CheckedListBox();
            this.checkedListItems = new System.Windows.Forms.CheckedListBox();
            this.labelWeapons = new System.Windows.Forms.Label();
            this.labelArmors = new System.Windows.Forms.Label();
            this.labelItems = new System.Windows.Forms.Label();
            this.groupForging = new System.Windows.Forms.GroupBox();
            this.buttonItemAll = new System.Windows.Forms.Button();
            this.buttonArmorAll = new System.Windows.Forms.Button();
            this.buttonWeaponAll = new System.Windows.Forms.Button();
            this.groupAbility = new System.Windows.Forms.GroupBox();
            this.checkEnchanting = new System.Windows.Forms.CheckBox();
            this.checkExtracting = new System.Windows.Forms.CheckBox();
            this.checkForging = new System.Windows.Forms.CheckBox();
            this.buttonGenerate = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.groupForging.SuspendLayout();
            this.groupAbility.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkedListWeapons
            // 
            this.checkedListWeapons.CheckOnClick = true;
            this.checkedListWeapons.FormattingEnabled = true;
            this.checkedListWeapons.Location = new System.Drawing.Point(9, 45);
            this.checkedListWeapons.Name = "checkedListWeapons";
            this.checkedListWeapons.Size = new System.Drawing.Size(151, 94);
            this.checkedListWeapons.TabIndex = 0;
            this.toolTip.SetToolTip(this.checkedListWeapons, "List of available weapons to forge");
            // 
            // checkedListArmors
            // 
            this.checkedListArmors.CheckOnClick = true;
            this.checkedListArmors.FormattingEnabled = true;
            this.checkedListArmors.Location = new System.Drawing.Point(166, 45);
            this.checkedListArmors.Name = "checkedListArmors";
            this.checkedListArmors.Size = new System.Drawing.Size(151, 94);
            this.checkedListArmors.TabIndex = 1;
            this.toolTip.SetToolTip(this.checkedListArmors, "List of available armors to forge");
            // 
            // checkedListItems
            // 
            this.checkedListItems.CheckOnClick = true;
            this.checkedListItems.FormattingEnabled = true;
            this.checkedListItems.Location = new System.Drawing.Point(323, 45);
            this.checkedListItems.Name = "checkedListItems";
            this.checkedListItems.Size = new System.Drawing.Size(151, 94);
            this.checkedListItems.TabIndex = 2;
            this.toolTip.SetToolTip(this.checkedListItems, "List of available items to forge");
            // 
            // labelWeapons
            // 
            this.labelWeapons.AutoSize = true;
            this.labelWeapons.Location = new System.Drawing.Point(6, 29);
            this.labelWeapons.Name = "labelWeapons";
            this.labelWeapons.Size = new System.Drawing.Size(56, 13);
            this.labelWeapons.TabIndex = 3;
            this.labelWeapons.Text = "Weapons:";
            // 
            // labelArmors
            // 
            this.labelArmors.AutoSize = true;
            this.labelArmors.Location = new System.Drawing.Point(163, 29);
            this.labelArmors.Name = "labelArmors";
            this.labelArmors.Size = new System.Drawing.Size(42, 13);
            this.labelArmors.TabIndex = 4;
            this.labelArmors.Text = "Armors:";
            // 
            // labelItems
            // 
            this.labelItems.AutoSize = true;
            this.labelItems.Location = new System.Drawing.Point(320, 29);
            this.labelItems.Name = "labelItems";
            this.labelItems.Size = new System.Drawing.Size(32, 13);
            this.labelItems.TabIndex = 5;
            this.labelItems.Text = "Items";
            // 
            // groupForging
            // 
            this.groupForging.Controls.Add(this.buttonItemAll);
            this.groupForging.Controls.Add(this.buttonArmorAll);
            this.groupForging.Controls.Add(this.buttonWeaponAll);
            this.groupForging.Controls.Add(this.labelWeapons);
            this.groupForging.Controls.Add(this.labelItems);
            this.groupForging.Controls.Add(this.checkedListWeapons);
            this.groupForging.Controls.Add(this.checkedListItems);
            this.groupForging.Controls.Add(this.labelArmors);
            this.groupForging.Controls.Add(this.checkedListArmors);
            this.groupForging.Location = new System.Drawing.Point(12, 12);
            this.groupForging.Name = "groupForging";
            this.groupForging.Size = new System.Drawing.Size(483, 178);
            this.groupForging.TabIndex = 6;
            this.groupForging.TabStop = false;
            this.groupForging.Text = "Forging Ability";
            // 
            // buttonItemAll
            // 
            this.buttonItemAll.Location = new System.Drawing.Point(323, 145);
            this.buttonItemAll.Name = "buttonItemAll";
            this.buttonItemAll.Size = new System.Drawing.Size(151, 23);
            this.buttonItemAll.TabIndex = 8;
            this.buttonItemAll.Text = "Select All";
            this.toolTip.SetToolTip(this.buttonItemAll, "Select all items");
            this.buttonItemAll.UseVisualStyleBackColor = true;
            this.buttonItemAll.Click += new System.EventHandler(this.buttonItemAll_Click);
            // 
            // buttonArmorAll
            // 
            this.buttonArmorAll.Location = new System.Drawing.Point(166, 145);
            this.buttonArmorAll.Name = "buttonArmorAll";
            this.buttonArmorAll.Size = new System.Drawing.Size(151, 23);
            this.buttonArmorAll.TabIndex = 7;
            this.buttonArmorAll.Text = "Select All";
            this.toolTip.SetToolTip(this.buttonArmorAll, "Select all armors");
            this.buttonArmorAll.UseVisualStyleBackColor = true;
            this.buttonArmorAll.Click += new System.EventHandler(this.buttonArmorAll_Click);
            // 
            // buttonWeaponAll
            // 
            this.buttonWeaponAll.Location = new System.Drawing.Point(9, 145);
            this.buttonWeaponAll.Name = "buttonWeaponAll";
            this.buttonWeaponAll.Size = new System.Drawing.Size(151, 23);
            this.buttonWeaponAll.TabIndex = 6;
            this.buttonWeaponAll.Text = "Select All";
            this.toolTip.SetToolTip(this.buttonWeaponAll, " Select all weapons");
            this.buttonWeaponAll.UseVisualStyleBackColor = true;
            this.buttonWeaponAll.Click += new System.EventHandler(this.buttonWeaponAll_Click);
            // 
            // groupAbility
            // 
            this.groupAbility.Controls.Add(this.checkEnchanting);
            this.groupAbility.Controls.Add(this.checkExtracting);
            this.groupAbility.Controls.Add(this.checkForging);
            this.groupAbility.Location = new System.Drawing.Point(12, 196);
            this.groupAbility.Name = "groupAbility";
            this.groupAbility.Size = new System.Drawing.Size(160, 92);
            this.groupAbility.TabIndex = 7;
            this.groupAbility.TabStop = false;
            this.groupAbility.Text = "Abilities";
            // 
            // checkEnchanting
            // 
            this.checkEnchanting.AutoSize = true;
            this.checkEnchanting.Checked = true;
            this.checkEnchanting.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkEnchanting.Location = new System.Drawing.Point(9, 65);
            this.checkEnchanting.Name = "checkEnchanting";
            this.checkEnchanting.Size = new System.Drawing.Size(80, 17);
            this.checkEnchanting.TabIndex = 2;
            this.checkEnchanting.Text = "Enchanting";
            this.toolTip.SetToolTip(this.checkEnchanting, "Check if blacksmith can enchant items");
            this.checkEnchanting.UseVisualStyleBackColor = true;
            // 
            // checkExtracting
            // 
            this.checkExtracting.AutoSize = true;
            this.checkExtracting.Checked = true;
            this.checkExtracting.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkExtracting.Location = new System.Drawing.Point(9, 42);
            this.checkExtracting.Name = "checkExtracting";
            this.checkExtracting.Size = new System.Drawing.Size(73, 17);
            this.checkExtracting.TabIndex = 1;
            this.checkExtracting.Text = "Extracting";
            this.toolTip.SetToolTip(this.checkExtracting, "Check if blacksmith can extract items");
            this.checkExtracting.UseVisualStyleBackColor = true;
            // 
            // checkForging
            // 
            this.checkForging.AutoSize = true;
            this.checkForging.Checked = true;
            this.checkForging.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkForging.Location = new System.Drawing.Point(9, 19);
            this.checkForging.Name = "checkForging";
            this.checkForging.Size = new System.Drawing.Size(61, 17);
            this.checkForging.TabIndex = 0;
            this.checkForging.Text = "Forging";
            this.toolTip.SetToolTip(this.checkForging, "Check if blacksmith can forge items");
            this.checkForging.UseVisualStyleBackColor = true;
            this.checkForging.CheckedChanged += new System.EventHandler(this.checkForge_CheckChanged);
            // 
            // buttonGenerate
            // 
            this.buttonGenerate.Location = new System.Drawing.Point(339, 265);
            this.buttonGenerate.Name = "buttonGenerate";
            this.buttonGenerate.Size = new System.Drawing.Size(75, 23);
            this.buttonGenerate.TabIndex = 8;
            this.buttonGenerate.Text = "Generate";
            this.toolTip.SetToolTip(this.buttonGenerate, "Generate and display script call");
            this.buttonGenerate.UseVisualStyleBackColor = true;
            this.buttonGenerate.Click += new System.EventHandler(this.buttonGenerate_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Location = new System.Drawing.Point(420, 265);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 9;
            this.buttonClose.Text = "Close";
            this.toolTip.SetToolTip(this.buttonClose, "Return to previous screen");
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // ScriptCallCreator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(506, 298);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonGenerate);
            this.Controls.Add(this.groupAbility);
            this.Controls.Add(this.groupForging);
            this.Name = "ScriptCallCreator";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Create Script Call";
            this.groupForging.ResumeLayout(false);
            this.groupForging.PerformLayout();
            this.groupAbility.ResumeLayout(false);
            this.groupAbility.PerformLayout();
            this.ResumeLayout(false);
        }
    }


}
