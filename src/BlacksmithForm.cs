/*
 * Hosts the editor for a blacksmith crafting configuration and turns it into a Ruby script.
 * Weapons, armors and items, plus states and elements, are filled either by importing a line-based
 * cache file or by deserializing a saved configuration. They are then edited through list and
 * numeric controls, and getConfigText turns them into the script. Database holds the three record
 * lists indexed by TypeIndex (0 weapons, 1 armors, 2 items), and listBoxData's SelectedIndex picks
 * the record that every add, remove and numeric handler edits. Switching type goes through
 * refreshLists, which stores the old selection in IndexMemory before rebuilding the list box; the
 * refresh methods then copy the selected record's data into the tabs. Database holds references to
 * the field lists, so any code that replaces a list object must also reassign the matching
 * Database slot.
 */
namespace BriveRa
{
    using System;
    using System.IO;
    using System.Text;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;

    public partial class BlacksmithForm : Form
    {
        /// <summary>
        /// Indexed by the type number used throughout: 0 weapons, 1 armors, 2 items. The slots hold
        /// the same list objects as the Weapons, Armors and Items fields, so an edit made through
        /// either path reaches the same records. After a load replaces those fields, the slots are
        /// reassigned to match.
        /// </summary>
        public List<RpgObject>[] Database;
        /// <summary>
        /// Which Database slot the list box currently shows; the same number also picks the entry
        /// in CheckButtons and IndexMemory.
        /// </summary>
        private int TypeIndex = 0;
        //Default item selected in menu
        private int[] IndexMemory = new int[] { -1, -1, -1 };
        /// <summary>
        /// Parallel to Database: CheckButtons[i] is the toggle for type i, so refreshLists can
        /// highlight a button by its type number.
        /// </summary>
        CheckBox[] CheckButtons;
        /// <summary>
        /// Set after a cache file has been imported, so a later drop asks before overwriting. It is
        /// also written to and restored from saved configurations.
        /// </summary>
        bool CacheImported = false;
        //Reference to sub-form
        ShowScript ScriptDialog;
        //Item lists used for Database
        List<RpgObject> Weapons = new List<RpgObject>();
        List<RpgObject> Armors = new List<RpgObject>();
        List<RpgObject> Items = new List<RpgObject>();

        /// <summary>
        /// Used only for enchantment, listed in import order. Their Ids are 1-based, so the entry
        /// with Id N sits at index N - 1.
        /// </summary>
        List<StateElement> States = new List<StateElement>();
        List<StateElement> Elements = new List<StateElement>();

        //What the gold is called in this universe
        string GoldWord = "Gold";
        /// <summary>
        /// Stripped from the end of generated lists to remove the trailing ", " that is left after
        /// the last appended entry.
        /// </summary>
        char[] endTrim = new char[] { ',', ' '};     
       
        //IDs assigned to stats in stat changing struct
        string[] KeyWords = new string[] { "'ATK'", "'EVA'", "'STR'", "'DEX'", 
                "'AGI'", "'INT'", "'PDEF'", "'MDEF'" };

        #region I. Constructor
        /// <summary>
        /// Order matters here. The designer controls must exist before CheckButtons captures them,
        /// and Database must be built before refreshAllLists reads it.
        /// </summary>
        public BlacksmithForm()
        {
            InitializeComponent();
            // Only the major and minor parts of the executing assembly's version appear in the
            // title.
            Text = string.Format("Blacksmith Configuration {0}.{1}",
                Assembly.GetExecutingAssembly().GetName().Version.Major,
                Assembly.GetExecutingAssembly().GetName().Version.Minor);
            CheckButtons = new CheckBox[] { checkWeapon, checkArmor, checkItem };
            Database = new List<RpgObject>[] { Weapons, Armors, Items };
            // With nothing selected, the refresh below leaves the detail lists empty and does not
            // touch the price fields.
            listBoxData.SelectedIndex = -1;
            refreshAllLists();
            setToolTips();
        }
        #endregion

        #region II. Event Handling
        /// <summary>
        /// Attaches hover help to the controls; it only sets tooltip text and changes no
        /// configuration state.
        /// </summary>
        private void setToolTips()
        {
            // The master database display
            toolTip.SetToolTip(listBoxData, "The current list of configurable items");
            // Script generation
            toolTip.SetToolTip(buttonGenerate, "Generate the script with a custom configuration");
            // Save and load
            toolTip.SetToolTip(buttonSave, "Save current configuration");
            toolTip.SetToolTip(buttonLoad, "Load a saved configuration");
            // Change items being configured
            toolTip.SetToolTip(checkWeapon, "Switch to weapon configuration");
            toolTip.SetToolTip(checkArmor, "Switch to armor configuration");
            toolTip.SetToolTip(checkItem, "Switch to item configuration");
            // Import an RMXP project's items
            toolTip.SetToolTip(buttonImport, "How to import a game's project data");
            toolTip.SetToolTip(panelDropBox, "Drop BlacksmithCache files here");
            // Tab for "Forge" items
            toolTip.SetToolTip(listForgeWeapon, "List of weapons needed to forge item");
            toolTip.SetToolTip(listForgeArmor, "List of armors needed to forge item");
            toolTip.SetToolTip(listForgeItem, "List of items needed to forge item");
            toolTip.SetToolTip(buttonForgeWpnAdd, "Add a weapon forge requirement to this item");
            toolTip.SetToolTip(buttonForgeArmAdd, "Add an armor forge requirement to this item");
            toolTip.SetToolTip(buttonForgeItemAdd, "Add an item forge requirement to this item");
            toolTip.SetToolTip(buttonForgeWpnRemove, "Remove a weapon forge requirement from this item");
            toolTip.SetToolTip(buttonForgeArmRemove, "Remove a armor forge requirement from this item");
            toolTip.SetToolTip(buttonForgeItemRemove, "Remove a item forge requirement from this item");
            toolTip.SetToolTip(numForgePrice, "The price the Blacksmith charges to create this item");
            // Tab for "Extract" items
            toolTip.SetToolTip(listExtractWeapon, "List of weapons received if weapon is extracted");
            toolTip.SetToolTip(listExtractArmor, "List of armors received if weapon is extracted");
            toolTip.SetToolTip(listExtractItem, "List of items received if weapon is extracted");
            toolTip.SetToolTip(buttonExtractWpnAdd, "Add a weapon that will be extracted from this item");
            toolTip.SetToolTip(buttonExtractArmAdd, "Add an armor that will be extracted from this item");
            toolTip.SetToolTip(buttonExtractItemAdd, "Add an item that will be extracted from this item");
            toolTip.SetToolTip(buttonExtractWpnRemove, "Remove an extractable weapon from this item");
            toolTip.SetToolTip(buttonExtractArmRemove, "Remove an extractable armor from this item");
            toolTip.SetToolTip(buttonExtractItemRemove, "Remove an extractable item from this item");
            toolTip.SetToolTip(numExtractPrice, "The amount of gold received when item is extracted");
            //Tab for item Enchant
            toolTip.SetToolTip(numStatsAtk, "The ATK value this item gives if used to enchant with");
            toolTip.SetToolTip(numStatsEva, "The EVA value this item gives if used to enchant with");
            toolTip.SetToolTip(numStatsStr, "The STR value this item gives if used to enchant with");
            toolTip.SetToolTip(numStatsDex, "The DEX value this item gives if used to enchant with");
            toolTip.SetToolTip(numStatsAgi, "The AGI value this item gives if used to enchant with");
            toolTip.SetToolTip(numStatsInt, "The INT value this item gives if used to enchant with");
            toolTip.SetToolTip(numStatsPdef, "The PDEF value this item gives if used to enchant with");
            toolTip.SetToolTip(numStatsMdef, "The MDEF value this item gives if used to enchant with");
            toolTip.SetToolTip(listEnchantStates, "List of state changes this item applies when used for enchantment");
            toolTip.SetToolTip(listEnchantElements, "List of element changes this item applies when used for enchantment");
            toolTip.SetToolTip(buttonStateAdd, "Add a state change to the item");
            toolTip.SetToolTip(buttonElementAdd, "Add an element change to the item");
            toolTip.SetToolTip(buttonStateRemove, "Remove a state change from the item");
            toolTip.SetToolTip(buttonElementRemove, "Remove an element change from the item");
            // Tab for SFX changes
            toolTip.SetToolTip(textForgeSE, "Filename of the SE played when a forge is performed");
            toolTip.SetToolTip(textExtractSE, "Filename of the SE played when an extraction is performed");
            toolTip.SetToolTip(textEnchantSE, "Filename of the SE played when an enchantment is performed");
            toolTip.SetToolTip(numForgeVolume, "Volume of the forge SE");
            toolTip.SetToolTip(numExtractVolume, "Volume of the extract SE");
            toolTip.SetToolTip(numEnchantVolume, "Volume of the enchant SE");
            toolTip.SetToolTip(numForgePitch, "Pitch of the forge SE");
            toolTip.SetToolTip(numExtractPitch, "Pitch of the extract SE");
            toolTip.SetToolTip(numEnchantPitch, "Pitch of the enchant SE");
            // Tab for enable/disable, other misc config options
            toolTip.SetToolTip(checkUseEnchantment, "Enable/Disable the Enchantment of the system");
            toolTip.SetToolTip(checkListNoEnchantWeapons, "Define the weapons that cannot be enchanted");
            toolTip.SetToolTip(checkListNoEnchantArmors, "Define the armors that cannot be enchanted");
            toolTip.SetToolTip(checkMapBack, "Check to use the map as the background for the scene");
            toolTip.SetToolTip(buttonScriptCache, "Bring up the script used to create the BlacksmithCache file");
            toolTip.SetToolTip(buttonScriptCall, "Opens the Script Call Wizard dialog");
        }
        //Refresh all lists when changing item types
        private void listBoxData_IndexChanged(object sender, EventArgs e)
        {
            // A new record selection rebuilds the forge and extract lists, the enchant values and
            // the prices for that record.
            refreshAllLists();
        }
        private void buttonWeapon_Click(object sender, EventArgs e)
        {
            // On the enchant tab (index 2), only items may be listed, because the stat handlers
            // write into Items by list index. A switch to weapons or armors is therefore ignored
            // there.
            if (tabControl.SelectedIndex != 2) 
                refreshLists(0, true, false);
        }
        private void buttonArmor_Click(object sender, EventArgs e)
        {
            if (tabControl.SelectedIndex != 2)
                refreshLists(1, true, false);
        }
        private void buttonItem_Click(object sender, EventArgs e)
        {
            // Items are valid on every tab, so no tab check is needed.
            refreshLists(2, true, false);
        }
        private void buttonImport_Click(object sender, EventArgs e)
        {
            string msg = "To import a database from your game, run the " 
                + "BlacksmithCache script, found under the \"Miscellaneous\" "
                + "tab, in the desired RMXP project, then drag-drop the generated" 
                + " file onto the anvil below.";
            MessageBox.Show(msg);
        }
        //Add item to 'Forge' list
        private void buttonWeaponAdd_Click(object sender, EventArgs e)
        {
            // addPossible shows an error and returns false when no record is selected.
            if (addPossible())
            {
                // startAddDialog returns {id, quantity}, or {0, 0} when the dialog is cancelled or
                // nothing was picked. The item[1] != 0 test below therefore rejects both a cancel
                // and a zero quantity.
                int[] item = startAddDialog(0, Weapons);
                int index = listBoxData.SelectedIndex;
                if (index >= 0 && item[1] != 0)
                {
                    // Tab 0 edits forge requirements and tab 1 edits extract results; on any other
                    // tab the choice is dropped. Example: on tab 1, picking weapon 4 with quantity
                    // 2 appends {4, 2} to the selected record's WeaponExtract.
                    if (tabControl.SelectedIndex == 0)
                        Database[TypeIndex][index].WeaponReq.Add(item);
                    else if (tabControl.SelectedIndex == 1)
                        Database[TypeIndex][index].WeaponExtract.Add(item);
                }
                // Rebuilt even when nothing was added, so the weapon lists always reflect the
                // record.
                refreshWeaponsList();
            }

        }
        private void buttonArmorAdd_Click(object sender, EventArgs e)
        {
            if (addPossible())
            {
                // Same flow as the weapon handler, storing {armor id, quantity} into ArmorReq or
                // ArmorExtract.
                int[] item = startAddDialog(1, Armors);
                int index = listBoxData.SelectedIndex;
                if (index >= 0 && item[1] != 0)
                {
                    if (tabControl.SelectedIndex == 0)
                        Database[TypeIndex][index].ArmorReq.Add(item);
                    else if (tabControl.SelectedIndex == 1)
                        Database[TypeIndex][index].ArmorExtract.Add(item);
                }
                refreshArmorsList();
            }
        }
        private void buttonItemAdd_Click(object sender, EventArgs e)
        {
            if (addPossible())
            {                
                // Same flow again for items, storing into ItemReq or ItemExtract.
                int[] item = startAddDialog(2, Items);
                int index = listBoxData.SelectedIndex;
                if (index >= 0 && item[1] != 0)
                {
                    if (tabControl.SelectedIndex == 0)
                        Database[TypeIndex][index].ItemReq.Add(item);
                    else if (tabControl.SelectedIndex == 1)
                        Database[TypeIndex][index].ItemExtract.Add(item);
                }
                refreshItemsList();
            }
        }
        //Remove "Forge" item
        private void buttonForgeWpnRemove_Click(object sender, EventArgs e)
        {
            // removePossible looks at the forge list on tab 0 and at the extract list otherwise,
            // so the list read below has a selected row.
            if (removePossible(0))
            {
                RpgObject item = Database[TypeIndex][listBoxData.SelectedIndex];
                if (tabControl.SelectedIndex == 0)
                    item.WeaponReq.RemoveAt(listForgeWeapon.SelectedIndex);
                else if (tabControl.SelectedIndex == 1)
                    item.WeaponExtract.RemoveAt(listExtractWeapon.SelectedIndex);
                refreshWeaponsList();
            }
            else
                MessageBox.Show("You must first select a weapon to remove.", "Error", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        private void buttonForgeArmRemove_Click(object sender, EventArgs e)
        {
            // Same check as for weapons, applied to the armor lists.
            if (removePossible(1))
            {
                RpgObject item = Database[TypeIndex][listBoxData.SelectedIndex];
                if (tabControl.SelectedIndex == 0)
                    item.ArmorReq.RemoveAt(listForgeArmor.SelectedIndex);
                else if (tabControl.SelectedIndex == 1)                    
                    item.ArmorExtract.RemoveAt(listExtractArmor.SelectedIndex);
                refreshArmorsList();
            }
            else
                MessageBox.Show("You must first select an armor to remove.", "Error", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        private void buttonForgeItemRemove_Click(object sender, EventArgs e)
        {
            // Same check as for weapons, applied to the item lists.
            if (removePossible(2))
            {
                RpgObject item = Database[TypeIndex][listBoxData.SelectedIndex];
                if (tabControl.SelectedIndex == 0)
                    item.ItemReq.RemoveAt(listForgeItem.SelectedIndex);
                else if (tabControl.SelectedIndex == 1)
                    item.ItemExtract.RemoveAt(listExtractItem.SelectedIndex);
                refreshItemsList();
            }
            else
                MessageBox.Show("You must first select an item to remove.", "Error", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        //CheckChange to enabled/disable enchant options
        private void checkUseEnchantments_CheckChange(object sender, EventArgs e)
        {
            // Every enchant-only control follows the checkbox. Disabling them keeps their data;
            // getConfigText leaves the enchant section out instead.
            bool tof = checkUseEnchantment.Checked;
            textEnchantSE.Enabled = tof;
            numEnchantVolume.Enabled = tof;
            numEnchantPitch.Enabled = tof;
            groupEnchantStats.Enabled = tof;
            groupEnchantStates.Enabled = tof;
            groupEnchantElements.Enabled = tof;
            checkListNoEnchantArmors.Enabled = tof;
            checkListNoEnchantWeapons.Enabled = tof;                      
        }
        //Check lists for equipment that cannot be enchanted
        private void checkListNoEnchant_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Any sender other than the weapon list is treated as the armor list. e.Index maps
            // straight into the list because refreshLists fills each check list in Weapons or
            // Armors order.
            List<RpgObject> list = (sender == checkListNoEnchantWeapons ? Weapons : Armors);
            // ItemCheck fires before the check state changes, so NewValue is read rather than the
            // control's current state.
            list[e.Index].NoEnchant = (e.NewValue == CheckState.Checked);
        }
        //Create a new script from current configuration
        private void buttonGenerate_Click(object sender, EventArgs e)
        {
            // The full script is built from the current lists and controls before the viewer
            // opens.
            ScriptDialog = new ShowScript(getConfigText(), 0);      
            ScriptDialog.ShowDialog();
        }
        //Setting item Enchantment numerics
        private void numAtk_Changed(object sender, EventArgs e)
        {
            // These stat handlers index Items directly instead of Database[TypeIndex]. That holds
            // because the enchant tab forces the item type: see tabControl_IndexChanged and the
            // guards in the weapon and armor buttons.
            int i = listBoxData.SelectedIndex;
            if (i < 0) return;
            // The cast truncates the numeric's decimal value, so 3.7 is stored as 3.
            Items[i].Stats.Atk = (int)numStatsAtk.Value;
        }
        private void numEva_Changed(object sender, EventArgs e)
        {
            int i = listBoxData.SelectedIndex;
            if (i < 0) return;
            // Same pattern for EVA; a negative control value is stored as a negative stat change.
            Items[i].Stats.Eva = (int)numStatsEva.Value;
        }
        private void numStr_Changed(object sender, EventArgs e)
        {
            int i = listBoxData.SelectedIndex;
            if (i < 0) return;
            // Same pattern for STR.
            Items[i].Stats.Str = (int)numStatsStr.Value;
        }
        private void numDex_Changed(object sender, EventArgs e)
        {
            int i = listBoxData.SelectedIndex;
            if (i < 0) return;
            // Same pattern for DEX.
            Items[i].Stats.Dex = (int)numStatsDex.Value;
        }
        private void numAgi_Changed(object sender, EventArgs e)
        {
            int i = listBoxData.SelectedIndex;
            if (i < 0) return;
            // Same pattern for AGI.
            Items[i].Stats.Agi = (int)numStatsAgi.Value;
        }
        private void numInt_Changed(object sender, EventArgs e)
        {
            int i = listBoxData.SelectedIndex;
            if (i < 0) return;
            // Same pattern for INT.
            Items[i].Stats.Int = (int)numStatsInt.Value;
        }
        private void numPdef_Changed(object sender, EventArgs e)
        {
            int i = listBoxData.SelectedIndex;
            if (i < 0) return;
            // Same pattern for PDEF.
            Items[i].Stats.Pdef = (int)numStatsPdef.Value;
        }
        private void numMdef_Changed(object sender, EventArgs e)
        {
            int i = listBoxData.SelectedIndex;
            if (i < 0) return;
            // Same pattern for MDEF.
            Items[i].Stats.Mdef = (int)numStatsMdef.Value;
        }
        //When switching tabs, refresh lists
        private void tabControl_IndexChanged(object sender, EventArgs e)
        {
            // Entering the enchant tab switches the list to items. The sender and arguments are
            // placeholders, since the handler ignores them.
            if (tabControl.SelectedIndex == 2) buttonItem_Click(new object(), new EventArgs());
        }
        //Open script for cache to copy from
        private void buttonScriptCache_Click(object sender, EventArgs e)
        {
            // Shows the cache-building script kept in resources. Run in a game project, it writes
            // the BlacksmithCache file that dropBox_DragDrop accepts.
            ScriptDialog = new ShowScript(Properties.Resources.cache_script, 1);      
            ScriptDialog.ShowDialog();
        }
        //Bring up the script call wizard dialog
        private void buttonScriptCall_Click(object sender, EventArgs e)
        {
            // The wizard receives the Database array itself, not copies of the lists. ShowDialog
            // does not dispose a modal form on close, hence the Dispose in finally.
            ScriptCallCreator wizard = new ScriptCallCreator(Database);
            try { wizard.ShowDialog(); }
            finally { wizard.Dispose(); }
        }
        //Add a state to the item
        private void buttonStateAdd_Click(object sender, EventArgs e)
        {
            if (addPossible())
            {                
                // Returns {id, value}, where id 0 means cancelled or nothing chosen. The value is
                // later used as value + 1 into {'-', '=', '+'}, so it is expected to be -1, 0 or
                // 1.
                int[] state = startEnchantParamDialog(0, States);
                int index = listBoxData.SelectedIndex;
                if (index >= 0 && state[0] != 0)
                    Database[2][index].States.Add(state);
                // Refreshed even after a cancel, so the tab shows the record's current state.
                refreshEnchantTab(listBoxData.SelectedIndex);
            }
        }
        //Add an element to the item
        private void buttonElementAdd_Click(object sender, EventArgs e)
        {
            if (addPossible())
            {             
                int[] element = startEnchantParamDialog(1, Elements);
                int index = listBoxData.SelectedIndex;
                if (index >= 0 && element[0] != 0)
                    Database[2][index].Elements.Add(element);
                refreshEnchantTab(listBoxData.SelectedIndex);
            }
        }
        // Remove a state to the item
        private void buttonStateRemove_Click(object sender, EventArgs e)
        {
            // This check comes before the record check. A missing state selection reports an
            // error, while a missing record selection just does nothing.
            if (listEnchantStates.SelectedIndex < 0)
            {
                MessageBox.Show("You must first select a state to remove.", "Error", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (listBoxData.SelectedIndex >= 0)
            {
                // The row index equals the list index because refreshEnchantTab lists the states
                // in order.
                Items[listBoxData.SelectedIndex].States.RemoveAt(listEnchantStates.SelectedIndex);
                refreshEnchantTab(listBoxData.SelectedIndex);
            }
        }
        // Remove an element to the item
        private void buttonElementRemove_Click(object sender, EventArgs e)
        {
            if (listEnchantElements.SelectedIndex < 0)
            {
                MessageBox.Show("You must first select an element to remove.", "Error", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (listBoxData.SelectedIndex >= 0)
            {
                // The same row-to-index correspondence holds for the element list.
                Items[listBoxData.SelectedIndex].Elements.RemoveAt(listEnchantElements.SelectedIndex);
                refreshEnchantTab(listBoxData.SelectedIndex);
            }
        }
        //Number for enchant price, alter decimal value of gold it takes to enchant with the item
        private void numEnchantPrice_Changed(object sender, EventArgs e)
        {
            // Stored as the decimal value unchanged; getConfigText emits it in enchant_gold when
            // it is non-zero.
            if (listBoxData.SelectedIndex >= 0)
                Items[listBoxData.SelectedIndex].EnchantPrice = numEnchantPrice.Value;
        }
        //Show the about box
        private void buttonAbout_Click(object sender, EventArgs e)
        {
            // Disposed in finally because ShowDialog leaves a modal form undisposed.
            AboutBox box = new AboutBox();
            try { box.ShowDialog(); }
            finally { box.Dispose(); }
        }
        //Save the bundled demo to disk
        private void buttonDemo_Click(object sender, EventArgs e)
        {
             // Writes the demo archive embedded in the assembly to a path the user chooses.
             SaveFileDialog saveFileDialog = new SaveFileDialog();
           
             saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
             saveFileDialog.DefaultExt = "zip";
             saveFileDialog.Title = "Save Blacksmith System Demo";
             saveFileDialog.Filter = "Compressed WinZIP Archive|*.zip";
             saveFileDialog.FileName = "Blacksmith System Demo";

             try
             {
                 DialogResult result = saveFileDialog.ShowDialog();
                 if (result == DialogResult.OK)
                 {
                     // The archive is found by its full manifest resource name and copied one byte
                     // at a time, stream.Length times. FileMode.Create replaces any existing file
                     // at that path.
                     using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("BriveRa.BlacksmithDemo.zip"))
                     using (FileStream write = new FileStream(saveFileDialog.FileName, FileMode.Create))
                         for (int i = 0; i < stream.Length; i++)
                             write.WriteByte((byte)stream.ReadByte());
                 }
             }
             finally { saveFileDialog.Dispose(); }
        }
        //Open the project's web page
        private void linkLabelCP_Click(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string site = "http://forum.scripts.example/index.php/topic,6171.0.html";
            // Process.Start passes the address to the shell, which opens it with the default
            // handler.
            System.Diagnostics.Process.Start(site);
        }
        //Save configuration
        private void buttonSave_Click(object sender, EventArgs e)
        {
              // Only an OK result writes anything; a cancel leaves the disk untouched.
              SaveFileDialog saveFileDialog = new SaveFileDialog();
            
              saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
              saveFileDialog.Filter = "BriveRa Configuration File|*.zr0";
              saveFileDialog.DefaultExt = "zr0";
              saveFileDialog.Title = "Save Blacksmith Configuration";
              saveFileDialog.FileName = "Blacksmith Data";

              DialogResult result = saveFileDialog.ShowDialog();
              if (result == DialogResult.OK)
              {
                  // Only these eight values are handed to SaveData. The sound, enchant toggle and
                  // map background controls are not among them.
                  SaveData write = new SaveData(Weapons, Armors, Items, States, 
                      Elements, GoldWord, TypeIndex, CacheImported);
                  FileStream file = new FileStream(saveFileDialog.FileName, 
                      FileMode.Create, FileAccess.Write);
                  try
                  {
                      // Any exception during serialization is reported in a message box, and
                      // finally closes the stream either way.
                      BinaryFormatter formatter = new BinaryFormatter();
                      formatter.Serialize(file, write);
                  }
                  catch (Exception ex)
                  {
                      MessageBox.Show(ex.Message);
                  }
                  finally { file.Close(); }
              }

        }
        //Load configuration
        private void buttonLoad_Click(object sender, EventArgs e)
        {          
              // The filter also offers all files, so a file of another kind can be chosen;
              // deserialization then decides whether it is accepted.
              OpenFileDialog openFileDialog = new OpenFileDialog();

              openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
              openFileDialog.Filter = "BriveRa Configuration File|*.zr0|All Files|*.*";
              openFileDialog.DefaultExt = "zr0";
              openFileDialog.Title = "Load Blacksmith Configuration";
              
              DialogResult result = openFileDialog.ShowDialog();
              if (result == DialogResult.OK)
              {
                  FileStream file = new FileStream(openFileDialog.FileName, 
                      FileMode.Open, FileAccess.Read);
                  SaveData read;
                  try
                  {
                      BinaryFormatter formatter = new BinaryFormatter();
                      // The binder restricts which types deserialization will resolve; see
                      // SaveDataBinder below.
                      formatter.Binder = new SaveDataBinder();
                      // If Deserialize throws, none of the fields below are reassigned and the
                      // previous configuration stays in memory.
                      read = (SaveData)formatter.Deserialize(file);
                      Weapons = read.Weapons;
                      Armors = read.Armors;
                      Items = read.Items;
                      States = read.States;
                      Elements = read.Elements;
                      GoldWord = read.GoldWord;
                      TypeIndex = read.TypeIndex;
                      CacheImported = read.CacheImported;
                      // Selection is cleared first because the old index may not exist in the new
                      // lists.
                      listBoxData.SelectedIndex = -1;
                      refreshAllLists();
                      Refresh();
                  }
                  catch (Exception ex)
                  {
                      MessageBox.Show(ex.Message);
                  }
                  finally { file.Close(); }
                  // Needed because Database still points at the list objects from before the load.
                  // Without this, the list box, the wizard and script generation would keep
                  // working on the old data.
                  Database[0] = Weapons;            //Replace references to lists in database with loaded ones
                  Database[1] = Armors;
                  Database[2] = Items;
                  // The remembered selections belong to the previous lists, so they are all reset.
                  IndexMemory = new int[] { -1, -1, -1 };
                  // With loading true, refreshLists neither stores the current selection into
                  // IndexMemory nor overwrites TypeIndex, which now comes from the file. With
                  // repaint false, the type buttons are not repainted.
                  refreshLists(TypeIndex, false, true);
                  refreshAllLists();
              }
            
        }
        //Gold numerics handling, alter value of gold used for certain functions
        private void numForgePrice_ValueChanged(object sender, EventArgs e)
        {
            int index = listBoxData.SelectedIndex;
            // Only edits made while the control has focus are stored, so values that refreshPrice
            // sets when the selection changes are not written back.
            if (numForgePrice.Focused && index >= 0)
                Database[TypeIndex][index].ForgePrice = numForgePrice.Value;
        }
        private void numExtractPrice_ValueChanged(object sender, EventArgs e)
        {
            int index = listBoxData.SelectedIndex;
            // Same focus rule for the refund amount.
            if (numExtractPrice.Focused && index >= 0)
                Database[TypeIndex][index].ExtractPrice = numExtractPrice.Value;
        }
        //Handling drag-drop mode for importing databases
        private void dropBox_DragEnter(object sender, DragEventArgs e)
        {
            // File drops get the All effect. For any other data, Effect stays at its default, so
            // the drop is refused.
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false) == true)
                e.Effect = DragDropEffects.All;
        }
        private void dropBox_DragDrop(object sender, DragEventArgs e)
        {
            // Only the first dropped path is used, and its file name must be exactly
            // BlacksmithCache, with no extension.
            string[] path = (string[])e.Data.GetData(DataFormats.FileDrop);
            string filename = Path.GetFileName(path[0]);
            if (filename == "BlacksmithCache")
            {
                // A repeat import asks first because importDatabase clears all current lists.
                if (CacheImported)
                {
                    DialogResult result = MessageBox.Show("Are you sure you want to import the cache?" +
                        "\nExisting data will be overwritten.", "Confirmation", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning);
                    if (result == DialogResult.Yes)
                    {
                        importDatabase(path[0]);
                        CacheImported = true;
                    }
                }
                else
                {
                    importDatabase(path[0]);
                    CacheImported = true;
                }
            }
            else
                MessageBox.Show("Wrong file format.", "Invalid File", MessageBoxButtons.OK, 
                    MessageBoxIcon.Warning);
        }
        #endregion

        #region III. Main Methods
        /// <summary>
        /// Rebuilds all five lists from a line-based cache file. A header line switches the
        /// section, and every other line becomes one entry's name. The lists are cleared in place,
        /// so the objects Database refers to stay the same.
        /// </summary>
        private void importDatabase(string filepath)
        {
            //First erase previous database if any exist
            Weapons.Clear();
            Armors.Clear();
            Items.Clear();
            States.Clear();
            Elements.Clear();
            IndexMemory = new int[] { -1, -1, -1 };
            listBoxData.SelectedIndex = -1;
            //Parse the cache, save to lists
            string line;
            // Lines that come before any header are read as weapons, since section starts at 0.
            short section = 0;  //0 = Weapons, 1 = Armors, 2 = Items
            // id is reset on each header and then incremented on that header line as well, so
            // entries are numbered from 1. Example: after [ARMORS], the first armor line gets id 1
            // and the next gets id 2.
            int id = 0;
            StreamReader file = new StreamReader(filepath);
            while ((line = file.ReadLine()) != null)
            {
                //Reset index if new category
                if (line == "[WEAPONS]") { section = 0; id = 0; }
                if (line == "[ARMORS]") { section = 1; id = 0; }
                if (line == "[ITEMS]") { section = 2; id = 0; }
                if (line == "[STATES]") { section = 3; id = 0; }
                if (line == "[ELEMENTS]") { section = 4; id = 0; }
                // [GOLD] does not reset id. The single line after it becomes GoldWord and ends the
                // read, so anything later in the file is ignored.
                if (line == "[GOLD]") { section = 5; }

                //Save to lists
                if (section == 0 && line != "[WEAPONS]")
                    Weapons.Add(new RpgObject(line, id));
                if (section == 1 && line != "[ARMORS]")
                    Armors.Add(new RpgObject(line, id));
                if (section == 2 && line != "[ITEMS]")
                    Items.Add(new RpgObject(line, id));
                if (section == 3 && line != "[STATES]")
                    States.Add(new StateElement(line, id));
                if (section == 4 && line != "[ELEMENTS]")
                    Elements.Add(new StateElement(line, id));
                if (section == 5 && line != "[GOLD]")
                {
                    GoldWord = line;
                    // The break skips the id++ and exits the loop.
                    break;
                }
                id++;
            }
            file.Close();
            // Keeps whichever type button is checked, the last one if several are checked. repaint
            // false leaves the buttons as they are.
            short defaultIndex = 0;
            foreach (short i in new short[] { 0, 1, 2 })
                if (CheckButtons[i].Checked) defaultIndex = i;
            refreshLists(defaultIndex, false, false);
            Refresh();
        }
        /// <summary>
        /// Switches the list box to the given type and rebuilds the views shared by all types.
        /// repaint updates the toggle buttons' check and colour, and loading skips saving the old
        /// selection and changing TypeIndex. The no-enchant check lists and the price labels are
        /// rebuilt on every call.
        /// </summary>
        private void refreshLists(int type, bool repaint, bool loading)
        {            
            if (repaint)
            {                             //Check the appropriate button, change chosen item
                foreach (CheckBox button in CheckButtons)
                {
                    button.Checked = false;
                    button.BackColor = Color.Gainsboro;
                }
                CheckButtons[type].Checked = true;
                CheckButtons[type].BackColor = Color.LightSteelBlue;
            }
            if (!loading)
            { IndexMemory[TypeIndex] = listBoxData.SelectedIndex; TypeIndex = type; }
            listBoxData.Items.Clear();
            foreach (RpgObject i in Database[type])
                listBoxData.Items.Add(i.Name);

             // Both check lists are always refilled from Weapons and Armors, whichever type is
             // shown.
             checkListNoEnchantWeapons.Items.Clear();
                checkListNoEnchantArmors.Items.Clear();
                foreach (RpgObject item in Weapons)
                {
                    checkListNoEnchantWeapons.Items.Add(item.Name);
                    // Id - 1 is the row just added only when Ids run 1, 2, 3 and so on in list
                    // order, as importDatabase assigns them.
                    checkListNoEnchantWeapons.SetItemChecked(item.Id - 1, item.NoEnchant);
                }
                foreach (RpgObject item in Armors)
                {
                    checkListNoEnchantArmors.Items.Add(item.Name);
                    checkListNoEnchantArmors.SetItemChecked(item.Id - 1, item.NoEnchant);
                }

            // The labels pick up the currency word from the imported cache or the loaded file.
            labelExtractPrice.Text = "Refund (" + GoldWord + ")";
            labelForgePrice.Text = "Price (" + GoldWord + ")";
            labelEnchantPrice.Text = "Price (" + GoldWord + ")";


            // Restores the remembered selection for this type; -1 leaves nothing selected.
            listBoxData.SelectedIndex = IndexMemory[type];
            refreshPrice();
        }
        /// <summary>
        /// Shows the selected record's weapon requirements and weapon extract results; with no
        /// selection, both lists stay empty. Each {id, quantity} pair becomes a row through
        /// getRPGListString.
        /// </summary>
        private void refreshWeaponsList()
        {
            listForgeWeapon.Items.Clear();
            listExtractWeapon.Items.Clear();
            if (listBoxData.SelectedIndex >= 0)
            {
                RpgObject cur = Database[TypeIndex][listBoxData.SelectedIndex];
                foreach (int[] weapon in cur.WeaponReq)
                    listForgeWeapon.Items.Add(getRPGListString(0, weapon));
                foreach (int[] weapon in cur.WeaponExtract)
                    listExtractWeapon.Items.Add(getRPGListString(0, weapon));
            }
        }
        /// <summary>
        /// Same as refreshWeaponsList, for the record's armor entries.
        /// </summary>
        private void refreshArmorsList()
        {
            listForgeArmor.Items.Clear();
            listExtractArmor.Items.Clear();
            if (listBoxData.SelectedIndex >= 0)
            {
                RpgObject cur = Database[TypeIndex][listBoxData.SelectedIndex];
                foreach (int[] armor in cur.ArmorReq)
                    listForgeArmor.Items.Add(getRPGListString(1, armor));
                foreach (int[] armor in cur.ArmorExtract)
                    listExtractArmor.Items.Add(getRPGListString(1, armor));
            }
        }
        /// <summary>
        /// Same as refreshWeaponsList, for the record's item entries.
        /// </summary>
        private void refreshItemsList()
        {
            listForgeItem.Items.Clear();
            listExtractItem.Items.Clear();
            if (listBoxData.SelectedIndex >= 0)
            {
                RpgObject cur = Database[TypeIndex][listBoxData.SelectedIndex];
                foreach (int[] item in cur.ItemReq)
                    listForgeItem.Items.Add(getRPGListString(2, item));
                foreach (int[] item in cur.ItemExtract)
                    listExtractItem.Items.Add(getRPGListString(2, item));
            }
        }
        /// <summary>
        /// Copies one item's enchant data into the tab. index must be a valid Items index; the
        /// callers check SelectedIndex &gt;= 0 first.
        /// </summary>
        private void refreshEnchantTab(int index)
        {
            // A stored value of -1, 0 or 1 picks a symbol by value + 1: -1 gives '-', 0 gives '=',
            // and 1 gives '+'.
            char[] keys = new char[] { '-', '=', '+' };
            numStatsAtk.Value = Items[index].Stats.Atk;
            numStatsEva.Value = Items[index].Stats.Eva;
            numStatsStr.Value = Items[index].Stats.Str;
            numStatsDex.Value = Items[index].Stats.Dex;
            numStatsAgi.Value = Items[index].Stats.Agi;
            numStatsInt.Value = Items[index].Stats.Int;
            numStatsPdef.Value = Items[index].Stats.Pdef;
            numStatsMdef.Value = Items[index].Stats.Mdef;
            listEnchantStates.Items.Clear();
            string listItem;
            foreach (int[] state in Items[index].States)
            {
                // state is {id, value}, with id 1-based into States. Example: {3, 1} shows "[3] "
                // followed by the name of States[2] and "(+)".
                listItem = string.Format("[{0}] {1} ({2})", state[0], States[state[0] - 1].Name, keys[state[1] + 1]);
                listEnchantStates.Items.Add(listItem);
            }
            listEnchantElements.Items.Clear();
            foreach(int[] elem in Items[index].Elements)
            {
                // Elements use the same {id, value} layout and the same symbol lookup.
                listItem = string.Format("[{0}] {1} ({2})", elem[0], Elements[elem[0] - 1].Name, keys[elem[1] + 1]);
                listEnchantElements.Items.Add(listItem);
            }
            numEnchantPrice.Value = Items[index].EnchantPrice;
        }
        /// <summary>
        /// Refreshes every detail view for the current selection. The enchant tab is refreshed only
        /// for items with a record selected, since it reads Items by index.
        /// </summary>
        private void refreshAllLists()
        {
            refreshWeaponsList();
            refreshArmorsList();
            refreshItemsList();
            if (TypeIndex == 2 && listBoxData.SelectedIndex >= 0)
                refreshEnchantTab(listBoxData.SelectedIndex);
            refreshPrice();
        }
        /// <summary>
        /// With no selection, the price fields keep whatever they last showed.
        /// </summary>
        private void refreshPrice()
        {
            int index = listBoxData.SelectedIndex;
            if (index < 0) return;
            numForgePrice.Value = Database[TypeIndex][index].ForgePrice;
            numExtractPrice.Value = Database[TypeIndex][index].ExtractPrice;
        }
        #region Dialogs
        /// <summary>
        /// Returns {ItemId, quantity} when OK is pressed with an item chosen (ItemId not -1), and
        /// {0, 0} otherwise. The quantity is read before Dispose, as the dialog is no longer usable
        /// afterwards.
        /// </summary>
        private int[] startAddDialog(int type, List<RpgObject> items)
        {
            int[] returns = new int[2];
            AddDialog addDialog = new AddDialog(type, items);
            DialogResult result = addDialog.ShowDialog();
            if (result == DialogResult.OK && addDialog.ItemId != -1)
            {
                returns[0] = addDialog.ItemId;
                returns[1] = (int)addDialog.numQuantity.Value;
            }
            addDialog.Dispose();
            return returns;
        }
        /// <summary>
        /// Returns {ItemId, value} when OK is pressed with a non-zero ItemId, and {0, 0} otherwise;
        /// callers treat id 0 as nothing added.
        /// </summary>
        private int[] startEnchantParamDialog(int type, List<StateElement> items)
        {
            int[] returns = new int[2];
            AddEnchantParam addDialog = new AddEnchantParam(type, items);
            DialogResult result = addDialog.ShowDialog();
            if (result == DialogResult.OK && addDialog.ItemId != 0)
            {
                returns[0] = addDialog.ItemId;
                returns[1] = addDialog.getValue();
            }
            addDialog.Dispose();
            return returns;
        }
        #endregion
        #region Script Generation
        /// <summary>
        /// Builds the whole Ruby script as text: a header, the constants taken from the controls,
        /// then one method per database section. Each section method is either a case expression
        /// over the records that have data or a fixed fallback when none do. When enchantment is
        /// off, the enchant methods are left out and getConfigEnd closes the script early.
        /// </summary>
        private string getConfigText()
        {
            StringBuilder script = new StringBuilder("");
            
            script.AppendLine("#:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:");
            script.AppendLine("# Blacksmith Shop");
            script.AppendLine("# Author: BriveRa");
            script.AppendLine("# Type: Custom Shop System");
            script.AppendLine("# Date: 4.23.2011");
            script.AppendLine("# Version: v.2.0");
            script.AppendLine("#:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:");
            script.AppendLine("#");
            script.AppendLine("# Explanation:");
            script.AppendLine("#   Will allow you to create a complete blacksmithing system. The player will be");
            script.AppendLine("#   able to forge equipment/items by using combinations of weapons, armors, and");
            script.AppendLine("#   items in their possession. Also includes a \"Enchantment\" feature that will");
            script.AppendLine("#   allow the player to use special items to add stats, elemental efficiencies,");
            script.AppendLine("#   and state altering to weapons and armor. The extraction feature allows for");
            script.AppendLine("#   the breaking down of current equipment and items into other ones.");
            script.AppendLine("#");
            script.AppendLine("# Features:");
            script.AppendLine("#   - Completely configurable item requirements for every item.");
            script.AppendLine("#   - Configurable blacksmith 'fees' for every weapon/armor");
            script.AppendLine("#   - Can use as many different items, with different quantities for each piece");
            script.AppendLine("#     of equipment.");
            script.AppendLine("#   - Variable \"skill\" levels for Blacksmith shops, which lets you decide");
            script.AppendLine("#     which features the Blacksmith can do.");
            script.AppendLine("#   - Only have to use a single script call to for the Blacksmith's shop.");
            script.AppendLine("#   - Can recycle old equipment by extracting items from weapons/armors/items.");
            script.AppendLine("#");
            script.AppendLine("# Instructions:");
            script.AppendLine("#   - Place script below debug and above main");
            script.AppendLine("#   - Configuration and instructions for each are below");
            script.AppendLine("#   - To call blacksmith shop, this script call:");
            script.AppendLine("#");
            script.AppendLine("#         w = [ WEAPON_IDS ]    (Use as many as needed, separate with commas)");
            script.AppendLine("#         a = [ ARMOR_IDS ] ");
            script.AppendLine("#         i = [ ITEM_IDS ]");
            script.AppendLine("#         $scene = Scene_Blacksmith.new(w, a, i)");
            script.AppendLine("#");
            script.AppendLine("#   - All IDs that you included in the script call for items will be be ");
            script.AppendLine("#     available for forging in that shop.");
            script.AppendLine("#   - You can also include a fourth argument to the call to set the Blacksmith's");
            script.AppendLine("#     \"skill level\". Just make an array of true/false elements, set up like");
            script.AppendLine("#     this:");
            script.AppendLine("#");
            script.AppendLine("#             [CAN_FORGE?, CAN_EXTRACT?, CAN_ENCHANT?]");
            script.AppendLine("#");
            script.AppendLine("#     If you are not using the Enchant feature, omit the last option. Just make");
            script.AppendLine("#     sure that if you do include this argument that the array has a value for ");
            script.AppendLine("#     each skill.");
            script.AppendLine("#");
            script.AppendLine("# Credits/Thanks:");
            script.AppendLine("#   - BriveRa, for the script.");
            script.AppendLine("#   - BetaTester, huge thanks for beta-testing and demo map.");
            script.AppendLine("#");
            script.AppendLine("# Author's Notes:");
            script.AppendLine("#   Please report any bugs/issues at www.scripts.example");
            script.AppendLine("#");
            script.AppendLine("#:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:=:");
            script.AppendLine("");
            script.AppendLine("module Blacksmith");
            script.AppendLine("");
            script.AppendLine("#===============================================================================");
            script.AppendLine("#                          BEGIN CONFIGURATION");
            script.AppendLine("#===============================================================================");
            script.AppendLine("");
            // Each sound becomes a Ruby array of file name, volume and pitch. Example: file
            // Hammer, volume 80 and pitch 100 give FORGE_SE = ['Hammer', 80, 100].
            string forgeSE = string.Format("  FORGE_SE = ['{0}', {1}, {2}]", textForgeSE.Text, 
                numForgeVolume.Value, numForgePitch.Value);
            string exSE = string.Format("  EXTRACT_SE = ['{0}', {1}, {2}]", textExtractSE.Text, 
                numExtractVolume.Value, numExtractPitch.Value);
            string encSE = string.Format("  ENCHANT_SE = ['{0}', {1}, {2}]", textEnchantSE.Text, 
                numEnchantVolume.Value, numEnchantPitch.Value);
            script.AppendLine(forgeSE);
            script.AppendLine("  # SE played when an item is forged. ['FILENAME', VOLUME, PITCH]");
            script.AppendLine(exSE);
            script.AppendLine("  # SE played when an item extraction is performed. ['FILENAME', VOLUME, PITCH]");
            script.AppendLine(encSE);
            script.AppendLine("  # SE played when an item enchantment is performed. ['FILENAME', VOLUME, PITCH]");
            script.AppendLine("");
            // bool.ToString gives True or False; lower-casing turns them into the Ruby literals
            // true and false.
            script.AppendLine("  USE_ENCHANTMENTS = " + checkUseEnchantment.Checked.ToString().ToLower());
            script.AppendLine("  # Set to true to enable the \"Enchant\" feature of the system.");
            script.AppendLine("");
            // true produces the weapon array and false the armor array.
            script.AppendLine(getNoEnchantString(true));
            script.AppendLine(getNoEnchantString(false));
            script.AppendLine("  # Include IDs of any equipment that cannot be enchanted in the respective");
            script.AppendLine("  # arrays, separating by commas. Ignore these if not using enchant feature.");
            script.AppendLine("");
            script.AppendLine("  PLUS_COLOR = Color.new(128, 255, 128)");
            script.AppendLine("  MINUS_COLOR = Color.new(255, 128, 128)");
            script.AppendLine("  # Define the colors used for the text in the Blacksmith shop.");
            script.AppendLine("");
            script.AppendLine("  MAP_BACK = " + checkMapBack.Checked.ToString().ToLower());
            script.AppendLine("  # Set to true if you would like slightly opaque windows with the map showing");
            script.AppendLine("  # through.");
            script.AppendLine("");
            script.AppendLine("  #-----------------------------------------------------------------------------");
            script.AppendLine("  # FORGE DATABASE");
            script.AppendLine("  #-----------------------------------------------------------------------------");
            script.AppendLine("  # Define the materials used for each weapon/armor/item that can be forged and");
            script.AppendLine("  # extracted. They configuration is slightly different than what it was in the");
            script.AppendLine("  # first version of the script. You can separately define materials that are ");
            script.AppendLine("  # given during extraction if you like, or ignore it and it will simply return");
            script.AppendLine("  # the same materials it takes to forge them. It works like this:");
            script.AppendLine("  #");
            script.AppendLine("  # STEP 1:");
            script.AppendLine("  #   Create a new \"case\" in the appropriate method below for the type of item");
            script.AppendLine("  #   you are trying to define. There are three of them, one each for weapons,");
            script.AppendLine("  #   armors, and items. Just use this syntax:");
            script.AppendLine("  #");
            script.AppendLine("  #          when DATABASE_ID then []");
            script.AppendLine("  #");
            script.AppendLine("  # STEP 2:");
            script.AppendLine("  #   Now you can begin to add materials to forge the item. Each material has");
            script.AppendLine("  #   an number which defines what type of item is is. Here is the \"key\":");
            script.AppendLine("  #");
            script.AppendLine("  #       0 = Weapon");
            script.AppendLine("  #       1 = Armor");
            script.AppendLine("  #       2 = Item");
            script.AppendLine("  #");
            script.AppendLine("  #   To define a material for an item, you simply create a three element array");
            script.AppendLine("  #   using this format:");
            script.AppendLine("  #                       [ITEM_TYPE, DATABASE_ID, QUANTITY]");
            script.AppendLine("  #");
            script.AppendLine("  #   ...and add it the appropriate empty array in the case statement you made");
            script.AppendLine("  #   in Step 1. You can add as many different items as you please to forge an");
            script.AppendLine("  #   weapon/armor/item, simply separate the material arrays with commas. See");
            script.AppendLine("  #   below for a few examples.");
            script.AppendLine("  #-----------------------------------------------------------------------------");
            script.AppendLine("  def self.weapon_forges(id)");
            // When no weapon has any requirement, the method body is just return nil. Otherwise
            // the case lists only the weapons that have requirements, and an id with no when
            // branch makes the case evaluate to nil in Ruby.
            if (configurationDefined(true, 0))
            {
                script.AppendLine("    return case id");
                foreach (RpgObject item in Weapons)
                {
                    string crafting = getForgeString(item);
                    if (crafting != "") script.AppendLine(crafting);
                }
                script.AppendLine("    end");
            }
            else
                script.AppendLine("    return nil  # No configuration defined");
            script.AppendLine("  end");
            script.AppendLine("");
            script.AppendLine("  def self.armor_forges(id)");
            // Same layout for armors.
            if (configurationDefined(true, 1))
            {
                script.AppendLine("    return case id");
                foreach (RpgObject item in Armors)
                {
                    string crafting = getForgeString(item);
                    if (crafting != "") script.AppendLine(crafting);
                }
                script.AppendLine("    end");
            }
            else
                script.AppendLine("    return nil  # No configuration defined");
            script.AppendLine("  end");
            script.AppendLine("");
            script.AppendLine("  def self.item_forges(id)");
            // Same layout for items.
            if (configurationDefined(true, 2))
            {
                script.AppendLine("    return case id");
                foreach (RpgObject item in Items)
                {
                    string crafting = getForgeString(item);
                    if (crafting != "") script.AppendLine(crafting);
                }
                script.AppendLine("    end");
            }
            else
                script.AppendLine("    return nil  # No configuration defined");
            script.AppendLine("  end");
            script.AppendLine("");
            script.AppendLine("  #-----------------------------------------------------------------------------");
            script.AppendLine("  # EXTRACT DATABASE");
            script.AppendLine("  #-----------------------------------------------------------------------------");
            script.AppendLine("  # Here you can define the items received when a specific item is extracted.");
            script.AppendLine("  # It can be setup the same as way as above. Items left undefined will return");
            script.AppendLine("  # the same items that are required to forge it. You can define an item with an");
            script.AppendLine("  # empty array to have it return no items, though it can still return gold.");
            script.AppendLine("  #-----------------------------------------------------------------------------");
            script.AppendLine("  def self.weapon_extractions(id)");
            // Extract methods list only the records with explicit extract entries, and their else
            // branch calls the forge method. A record without extract data therefore gives back
            // its forge materials.
            if (configurationDefined(false, 0))
            {
                script.AppendLine("    return case id");
                foreach (RpgObject item in Weapons)
                {
                    string crafting = getExtractString(item);
                    if (crafting != "") script.AppendLine(crafting);
                }
                script.AppendLine("    else");
                script.AppendLine("      self.weapon_forges(id)");
                script.AppendLine("    end");
            }
            else
                script.AppendLine("    return self.weapon_forges(id)");
            script.AppendLine("  end");
            script.AppendLine("");
            script.AppendLine("  def self.armor_extractions(id)");
            // Same extract fallback for armors.
            if (configurationDefined(false, 1))
            {
                script.AppendLine("    return case id");
                foreach (RpgObject item in Armors)
                {
                    string crafting = getExtractString(item);
                    if (crafting != "") script.AppendLine(crafting);
                }
                script.AppendLine("    else");
                script.AppendLine("      self.armor_forges(id)");
                script.AppendLine("    end");
            }
            else
                script.AppendLine("    return self.armor_forges(id)");
            script.AppendLine("  end");
            script.AppendLine("");
            script.AppendLine("  def self.item_extractions(id)");
            // Same extract fallback for items.
            if (configurationDefined(false, 2))
            {
                script.AppendLine("    return case id");
                foreach (RpgObject item in Items)
                {
                    string crafting = getExtractString(item);
                    if (crafting != "") script.AppendLine(crafting);
                }
                script.AppendLine("    else");
                script.AppendLine("      self.item_forges(id)");
                script.AppendLine("    end");
            }
            else
                script.AppendLine("    return self.item_forges(id)");
            script.AppendLine("  end");
            script.AppendLine("");
            script.AppendLine("  #-----------------------------------------------------------------------------");
            script.AppendLine("  # GOLD DATABASE");
            script.AppendLine("  #-----------------------------------------------------------------------------");
            script.AppendLine("  # Here you can define the amount of gold that is required to forge an item,");
            script.AppendLine("  # and the amount that is given if extracted. There are three methods, one each");
            script.AppendLine("  # for weapons, armors, and items. Simply follow this pattern for each");
            script.AppendLine("  # category:");
            script.AppendLine("  #");
            script.AppendLine("  #     when DATABASE_ID then [FORGE_PRICE, EXTRACT_GOLD,]");
            script.AppendLine("  #-----------------------------------------------------------------------------");
            script.AppendLine("  def self.weapon_gold(id)");
            // A weapon gets a when line only if its forge or extract price is non-zero; every
            // other id yields [0, 0].
            if (goldConfigurationDefined(0))
            {
                script.AppendLine("    return case id");
                foreach (RpgObject item in Weapons)
                {
                    string crafting = getGoldString(item);
                    if (crafting != "") script.AppendLine(crafting);
                }
                script.AppendLine("    else");
                script.AppendLine("      [0, 0]");
                script.AppendLine("    end");
            }
            else
                script.AppendLine("    return [0, 0]");
            script.AppendLine("  end");
            script.AppendLine("");
            script.AppendLine("  def self.armor_gold(id)");
            // Same gold layout for armors.
            if (goldConfigurationDefined(1))
            {
                script.AppendLine("    return case id");
                foreach (RpgObject item in Armors)
                {
                    string crafting = getGoldString(item);
                    if (crafting != "") script.AppendLine(crafting);
                }
                script.AppendLine("    else");
                script.AppendLine("      [0, 0]");
                script.AppendLine("    end");
            }
            else
                script.AppendLine("    return [0, 0]");
            script.AppendLine("  end");
            script.AppendLine("");
            script.AppendLine("  def self.item_gold(id)");
            // Same gold layout for items.
            if (goldConfigurationDefined(2))
            {
                script.AppendLine("    return case id");
                foreach (RpgObject item in Items)
                {
                    string crafting = getGoldString(item);
                    if (crafting != "") script.AppendLine(crafting);
                }
                script.AppendLine("    else");
                script.AppendLine("      [0, 0]");
                script.AppendLine("    end");
            }
            else
                script.AppendLine("    return [0, 0]");
            script.AppendLine("  end");
            // With enchantments disabled, the enchant methods are not emitted at all and the
            // script is closed here.
            if (checkUseEnchantment.Checked == false)
                return getConfigEnd(script);
            script.AppendLine("");
            script.AppendLine("  #-----------------------------------------------------------------------------");
            script.AppendLine("  # ENCHANT DATABASE");
            script.AppendLine("  #-----------------------------------------------------------------------------");
            script.AppendLine("");
            script.AppendLine("  #-----------------------------------------------------------------------------");
            script.AppendLine("  # Here you can define what items will alter stats when used to enchant with.");
            script.AppendLine("  # You need to create a two element array, and add it to the respective array");
            script.AppendLine("  # below that corresponds with the desired item.");
            script.AppendLine("  #");
            script.AppendLine("  # ex.");
            script.AppendLine("  #     when ITEM_ID then [[KEYWORD, VALUE], [KEYWORD, VALUE]]");
            script.AppendLine("  #");
            script.AppendLine("  #     KEYWORD: See below for a list of possible keywords. Stat changes that");
            script.AppendLine("  #              can affect only weapons will have no effect on armors, and");
            script.AppendLine("  #              vice-versa.");
            script.AppendLine("  #     VALUE : The amount by which to change the stat. Negative values will");
            script.AppendLine("  #             lower the stat.");
            script.AppendLine("  #-----------------------------------------------------------------------------");
            script.AppendLine("  # KEYWORDS:");
            script.AppendLine("  #");
            script.AppendLine("  #   'ATK' (Weapon Only)           'DEX'               'PDEF'");
            script.AppendLine("  #   'EVA' (Armor Only)            'AGI'               'MDEF'");
            script.AppendLine("  #   'STR'                         'INT'    ");
            script.AppendLine("  #");
            script.AppendLine("  #   ** Keywords have to be written EXACTLY as they appear.");
            script.AppendLine("  #-----------------------------------------------------------------------------");
            script.AppendLine("  def self.enchant_stats(item_id)");
            // Stat enchantments are listed only for items with at least one non-zero stat; an
            // unlisted id yields nil.
            if (enchantConfigurationDefined(0))
            {
                script.AppendLine("    return case item_id");
                foreach (RpgObject item in Items)
                {
                    string stat = getEnchantStatString(item);
                    if (stat != "") script.AppendLine(stat);
                }
                script.AppendLine("    end");
            }
            else
                script.AppendLine("    return nil  # No configuration defined");
            script.AppendLine("  end");
            script.AppendLine("");
            script.AppendLine("  #-----------------------------------------------------------------------------");
            script.AppendLine("  # Define state altering enchantments.");
            script.AppendLine("  #");
            script.AppendLine("  # ex.");
            script.AppendLine("  #     when ITEM_ID then [[VALUE, STATE_ID], [VALUE, STATE_ID]]");
            script.AppendLine("  #");
            script.AppendLine("  #     VALUE: One of three different values to represent states efficiency.");
            script.AppendLine("  #              -1 = Minus state (Does nothing on armors)");
            script.AppendLine("  #               0 = Neutral");
            script.AppendLine("  #               1 = Plus state");
            script.AppendLine("  #     STATE_ID: The ID in the database of the state.");
            script.AppendLine("  #-----------------------------------------------------------------------------");
            script.AppendLine("  def self.enchant_states(item_id)");
            if (enchantConfigurationDefined(1))
            {
                script.AppendLine("    return case item_id");
                foreach (RpgObject item in Items)
                {
                    // Only items with states get a when line, since getItemStateElementString
                    // would otherwise emit an empty list.
                    if (item.States.Count > 0)
                        script.AppendLine(getItemStateElementString(item, true));
                }
                script.AppendLine("    end");
            }
            else
                script.AppendLine("    return nil  # No configuration defined");
            script.AppendLine("  end");
            script.AppendLine("");
            script.AppendLine("  #-----------------------------------------------------------------------------");
            script.AppendLine("  # Define element altering enchantments. ");
            script.AppendLine("  #");
            script.AppendLine("  # ex.");
            script.AppendLine("  #     when ITEM_ID then [[VALUE, ELEMENT_ID], [VALUE, ELEMENT_ID]]");
            script.AppendLine("  #");
            script.AppendLine("  #     VALUE: One of two different values to represent element efficiency.");
            script.AppendLine("  #              true  = Uses element");
            script.AppendLine("  #              false = Doesn't use element (Negates element if present)");
            script.AppendLine("  #     ELEMENT_ID: The ID in the database of the element.");
            script.AppendLine("  #-----------------------------------------------------------------------------");
            script.AppendLine("  def self.enchant_elements(item_id)");
            if (enchantConfigurationDefined(2))
            {
                script.AppendLine("    return case item_id");
                foreach (RpgObject item in Items)
                {
                    // Same rule for elements.
                    if (item.Elements.Count > 0)
                        script.AppendLine(getItemStateElementString(item, false));
                }
                script.AppendLine("    end");
            }
            else
                script.AppendLine("    return nil  # No configuration defined");
            script.AppendLine("  end");
            script.AppendLine("");
            script.AppendLine("  #-----------------------------------------------------------------------------");
            script.AppendLine("  # Define the amount of gold it takes to enchant a weapon or armor with the");
            script.AppendLine("  # item.");
            script.AppendLine("  #-----------------------------------------------------------------------------");
            script.AppendLine("  def self.enchant_gold(item_id)");
            if (enchantConfigurationDefined(3))
            {
                script.AppendLine("    return case item_id");
                foreach (RpgObject item in Items)
                {
                    // Example: an item with Id 7 and price 150 yields "when 7 then 150"; items
                    // priced 0 fall to the else branch, which also returns 0.
                    if (item.EnchantPrice != 0)
                        script.AppendLine(string.Format("    when {0} then {1}", item.Id, item.EnchantPrice));
                }
                script.AppendLine("    else");
                script.AppendLine("      0");
                script.AppendLine("    end");
            }
            else
                script.AppendLine("    return 0");
            script.AppendLine("  end");
            return getConfigEnd(script);
        }
        /// <summary>
        /// Shared ending for both return paths of getConfigText: it closes the configuration block
        /// and appends the main script body stored in resources.
        /// </summary>
        private string getConfigEnd(StringBuilder script)
        {
            script.AppendLine("");
            script.AppendLine("#===============================================================================");
            script.AppendLine("#                              END CONFIGURATION");
            script.AppendLine("#===============================================================================");
            script.AppendLine("");
            script.AppendLine(BriveRa.Properties.Resources.script_main);
            return script.ToString();
        }
        //Generating text strings
        private string getForgeString(RpgObject item)
        {
            StringBuilder crafting = new StringBuilder("");
            foreach (int[] mats in item.WeaponReq)
                crafting.Append(string.Format("[0, {0}, {1}], ", mats[0], mats[1]));
            foreach (int[] mats in item.ArmorReq)
                crafting.Append(string.Format("[1, {0}, {1}], ", mats[0], mats[1]));
            foreach (int[] mats in item.ItemReq)
                crafting.Append(string.Format("[2, {0}, {1}], ", mats[0], mats[1]));
            if (crafting.Length == 0) return "";
            crafting.Insert(0, string.Format("    when {0} then [", item.Id));
            // Example: a record with Id 3, WeaponReq {1, 2} and ItemReq {5, 1} builds "[0, 1, 2],
            // [2, 5, 1], ". After the prefix and the trim, the result is "    when 3 then [[0, 1,
            // 2], [2, 5, 1]]  # " followed by the record's name.
            return crafting.ToString().TrimEnd(endTrim) + "]  # " + item.Name;
        }
        /// <summary>
        /// Same construction as getForgeString, but drawn from the three extract lists.
        /// </summary>
        private string getExtractString(RpgObject item)
        {
            StringBuilder crafting = new StringBuilder("");
            foreach (int[] mats in item.WeaponExtract)
                crafting.Append(string.Format("[0, {0}, {1}], ", mats[0], mats[1]));
            foreach (int[] mats in item.ArmorExtract)
                crafting.Append(string.Format("[1, {0}, {1}], ", mats[0], mats[1]));
            foreach (int[] mats in item.ItemExtract)
                crafting.Append(string.Format("[2, {0}, {1}], ", mats[0], mats[1]));
            if (crafting.Length == 0) return "";
            crafting.Insert(0, string.Format("    when {0} then [", item.Id));
            return crafting.ToString().TrimEnd(endTrim) + "]  # " + item.Name;
        }
        /// <summary>
        /// item is {id, quantity}, with id 1-based into Database[type]. Example: {4, 2} on weapons
        /// gives "[4] " plus the fourth weapon's name, then "  x2".
        /// </summary>
        private string getRPGListString(int type, int[] item)
        {
            return string.Format("[{0}] {1}  x{2}", item[0], Database[type][item[0] - 1].Name, item[1]);
        }
        /// <summary>
        /// Returns an empty string when both prices are 0, so that record gets no when line and
        /// falls to the [0, 0] default.
        /// </summary>
        private string getGoldString(RpgObject item)
        {
            if (item.ForgePrice == 0 && item.ExtractPrice == 0)
                return "";
            return string.Format("    when {0} then [{1}, {2}]  # {3}",
                        item.Id, item.ForgePrice, item.ExtractPrice, item.Name);
        }
        //Generates string to disabled enchanting on a weapon
        private string getNoEnchantString(bool weaponType)
        {
            StringBuilder nas = new StringBuilder("");
            if (weaponType)
            {
                nas.Append("  NO_ENCHANT_WEAPONS = [");
                foreach (RpgObject item in Weapons)
                    if (item.NoEnchant)
                        nas.Append(item.Id + ", ");
                return nas.ToString().TrimEnd(endTrim) + "]";
            }
            nas.Append("  NO_ENCHANT_ARMORS = [");
            foreach (RpgObject item in Armors)
                if (item.NoEnchant)
                    nas.Append(item.Id + ", ");
            return nas.ToString().TrimEnd(endTrim) + "]";
        }
        /// <summary>
        /// Emits [keyword, value] pairs for the non-zero stats only, and returns an empty string
        /// when every stat is zero.
        /// </summary>
        private string getEnchantStatString(RpgObject item)
        {
            int[] stats = item.Stats.GetStats();
            StringBuilder builder = new StringBuilder("");
            // Stat i is labelled with KeyWords[i], so the array returned by GetStats is read in
            // ATK, EVA, STR, DEX, AGI, INT, PDEF, MDEF order. Example: ATK 5 and PDEF -2 give
            // [['ATK', 5], ['PDEF', -2]].
            for (int i = 0; i < 8; i++)
            {   
                if (stats[i] != 0)
                    builder.Append(string.Format("[{0}, {1}], ", KeyWords[i], stats[i]));
            }
            if (builder.ToString() == "") return "";
            builder.Insert(0, string.Format("    when {0} then [", item.Id));
            return builder.ToString().TrimEnd(endTrim) + "]";
        }
        /// <summary>
        /// mode true uses States and false uses Elements. Each stored {id, value} pair is written
        /// reversed, as [value, id], to fit the script's [VALUE, ID] layout. Example: States {3, 1}
        /// and {5, -1} on item 12 give "    when 12 then [[1, 3], [-1, 5]]".
        /// </summary>
        private string getItemStateElementString(RpgObject item, bool mode)
        {
        string build = string.Format("    when {0} then [", item.Id);
        foreach (int[] se in (mode ? item.States : item.Elements))
            build += string.Format("[{0}, {1}], ", se[1], se[0]);
        build = build.TrimEnd(endTrim);
        return build + "]";
        }
        #endregion
        #endregion

        #region IV. Boolean Methods
        /// <summary>
        /// Guards every add action: a record must be selected in the list box, and otherwise an
        /// error box is shown.
        /// </summary>
        private bool addPossible()
        {
            if (listBoxData.SelectedIndex < 0)
            {
                MessageBox.Show("An item must be selected before you can add anything.", "Error", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Looks only at the relevant detail list: the forge list when tab 0 is selected, and the
        /// extract list on any other tab. A type other than 0, 1 or 2 leaves listIndex at -1 and
        /// returns false.
        /// </summary>
        private bool removePossible(int type)
        {
            int listIndex = -1;
            bool checker = (tabControl.SelectedIndex == 0);
            if (type == 0)
                listIndex = (checker ? listForgeWeapon.SelectedIndex : listExtractWeapon.SelectedIndex);
            else if (type == 1)
                listIndex = (checker ? listForgeArmor.SelectedIndex : listExtractArmor.SelectedIndex);
            else if (type == 2)
                listIndex = (checker ? listForgeItem.SelectedIndex : listExtractItem.SelectedIndex);
            return (listIndex >= 0);
        }
        /// <summary>
        /// True as soon as any record of the type has at least one forge entry (forging true) or
        /// extract entry (forging false). Example: one armor with a single ArmorExtract entry is
        /// enough for armor_extractions to get a case expression.
        /// </summary>
        private bool configurationDefined(bool forging, int type)
        {
            bool aDef = false;
            foreach (RpgObject item in Database[type])
            {
                if (forging)
                {
                    if (item.WeaponReq.Count > 0)
                        aDef = true;
                    else if (item.ArmorReq.Count > 0)
                        aDef = true;
                    else if (item.ItemReq.Count > 0)
                        aDef = true;
                }
                else
                {
                    if (item.WeaponExtract.Count > 0)
                        aDef = true;
                    else if (item.ArmorExtract.Count > 0)
                        aDef = true;
                    else if (item.ItemExtract.Count > 0)
                        aDef = true;
                }
                if (aDef)
                    break;
            }
            return aDef;
        }
        /// <summary>
        /// True when any record of the type has a non-zero forge or extract price.
        /// </summary>
        private bool goldConfigurationDefined(int type)
        {
            bool goldDef = false;
            foreach (RpgObject item in Database[type])
            {
                if (item.ForgePrice != 0)
                    goldDef = true;
                else if (item.ExtractPrice != 0)
                    goldDef = true;
                if (goldDef)
                    break;
            }
            return goldDef;
        }
        /// <summary>
        /// Scans Items only, since enchantment is item-only. type 0 checks for non-zero stats, 1
        /// for states, 2 for elements and 3 for a non-zero price; any other type returns false.
        /// </summary>
        private bool enchantConfigurationDefined(int type)
        {
            bool def = false;
            foreach (RpgObject item in Items)
            {
                if (type == 0 && !item.Stats.AllZero())
                    def = true;
                else if (type == 1 && item.States.Count > 0)
                    def = true;
                else if (type == 2 && item.Elements.Count > 0)
                    def = true;
                else if (type == 3 && item.EnchantPrice != 0)
                    def = true;
                if (def)
                    break;
            }
            return def;
        }
        #endregion

        //Only lets the types a configuration file is made of be read back
        private sealed class SaveDataBinder : SerializationBinder
        {
            /// <summary>
            /// Type names accepted besides the program's own types. Matching is exact and ordinal,
            /// so array and generic forms must be listed in full.
            /// </summary>
            private static readonly string[] allowedTypes = new string[] { "System.String", "System.Int16",
                "System.Int32", "System.Int32[]", "System.Decimal", "System.Boolean" };

            /// <summary>
            /// Returning null leaves the formatter's normal type resolution in place, while
            /// throwing rejects the type. Every type in the saved graph goes through this check.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                string ownAssembly = Assembly.GetExecutingAssembly().GetName().Name;
                // Any type from this program's own assembly passes. The match is on the simple
                // name, so version and culture do not affect it.
                if (new AssemblyName(assemblyName).Name == ownAssembly)
                    return null;
                // A generic list's type name carries its element type in double brackets. Example:
                // a list of int arrays is named with the prefix followed by "System.Int32[],
                // mscorlib, ..." so that element[0] is "System.Int32[]" and element[1] is the
                // assembly name.
                string listPrefix = "System.Collections.Generic.List`1[[";
                if (typeName.StartsWith(listPrefix, StringComparison.Ordinal))
                {
                    //A list only of this program's own types or of the types above, none of them generic
                    string[] element = typeName.Substring(listPrefix.Length).Split(',');
                    // Accepts the list when the element type is non-generic (no backtick) and
                    // either comes from this program's assembly or is on the allowed list.
                    if (element.Length > 1 && element[0].IndexOf('`') < 0
                        && (element[1].Trim() == ownAssembly || Array.IndexOf(allowedTypes, element[0]) >= 0))
                        return null;
                }
                else if (Array.IndexOf(allowedTypes, typeName) >= 0)
                    return null;
                // The exception propagates out of Deserialize, and buttonLoad_Click catches it and
                // shows the message, leaving the current configuration in place.
                throw new SerializationException("Unexpected type in configuration file: " + typeName);
            }
        }
    }
}
