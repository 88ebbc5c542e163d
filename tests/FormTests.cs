// The jobs of the main window, driven through its own handlers as a user would drive them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Xunit;

namespace BriveRa.Tests
{
    /// <summary>
    /// Most tests use an imported game with the weapons Bronze, Iron and Steel Sword, the armors
    /// Bronze and Iron Shield with ids 1 and 2, and items that begin with Potion, hold Iron Ore as
    /// id 2 and Fire Gem third. It also has the states Venom and Stun, an element with id 1 named
    /// Fire, and the gold word Crowns; the list indexes below refer to these.
    /// </summary>
    public class FormTests
    {
        /// <summary>
        /// Type 0 is the weapon list, 1 the armor list and 2 the item list, as the tests below read
        /// them. The form's own list is returned, so edits made through the window show up in it.
        /// </summary>
        static List<RpgObject> Data(BlacksmithForm form, int type)
        {
            return form.Database[type];
        }

        static string[] Lines(ListBox list)
        {
            // Cast<string> throws InvalidCastException if an entry is not a string, so a list
            // filled with objects instead of text fails here and not in a later comparison.
            return list.Items.Cast<string>().ToArray();
        }

        [Fact]
        public void StartOpensTheMainWindow()
        {
            Ui.Run(() =>
            {
                string title = null;
                string[] tabs = null;
                // Application.Run inside Main does not return until the main window closes. The
                // checks are therefore set up before the entry point is invoked and end by closing
                // the window, which lets Invoke return.
                Ui.Answer<BlacksmithForm>(f =>
                {
                    title = f.Text;
                    tabs = Ui.Get<TabControl>(f, "tabControl").TabPages.Cast<TabPage>().Select(t => t.Text).ToArray();
                    Assert.NotNull(Ui.Get<Panel>(f, "panelDropBox").BackgroundImage);
                    Assert.NotNull(Ui.Get<CheckBox>(f, "checkWeapon").BackgroundImage);
                    f.Close();
                });
                // Main takes no parameters, so both the target and the argument array are null.
                typeof(BlacksmithForm).Assembly.EntryPoint.Invoke(null, null);
                // The values captured inside the callback are compared here, after the window has
                // closed and Main has returned.
                Assert.Equal("Blacksmith Configuration 2.0", title);
                Assert.Equal(new[] { "Forges", "Extractions", "Enchantments", "Miscellaneous" }, tabs);
            });
        }

        [Fact]
        public void ImportButtonTellsHowToImport()
        {
            Ui.Run(() =>
            {
                BlacksmithForm form = Ui.OpenForm();
                string text = null;
                Ui.Answer(f => f.GetType().Name == "MessageBoxForm", f => { text = Ui.MessageText(f); f.Close(); });
                Ui.Click(form, "buttonImport_Click");
                // Only part of the message is checked, so rewording the rest of the help text does
                // not break this test.
                Assert.Contains("drag-drop the generated file onto the anvil", text);
                form.Close();
            });
        }

        [Fact]
        public void DroppingTheCacheImportsTheGame()
        {
            Ui.Run(() =>
            {
                BlacksmithForm form = Ui.ImportedForm();
                ListBox list = Ui.Get<ListBox>(form, "listBoxData");
                // After an import the list shows the weapons, the first type.
                Assert.Equal(new[] { "Bronze Sword", "Iron Sword", "Steel Sword" }, Lines(list));
                Assert.Equal(new[] { 1, 2 }, Data(form, 1).Select(a => a.Id));
                Assert.Equal("Fire Gem", Data(form, 2)[2].Name);
                Assert.Equal(new[] { "Venom", "Stun" }, Ui.Get<List<StateElement>>(form, "States").Select(s => s.Name));
                Assert.Equal(new[] { 1, 2 }, Ui.Get<List<StateElement>>(form, "Elements").Select(s => s.Id));
                Assert.Equal("Crowns", Ui.Get<string>(form, "GoldWord"));
                // The forge price label takes the imported gold word, so a new word has to reach
                // it as well.
                Assert.Equal("Price (Crowns)", Ui.Get<Label>(form, "labelForgePrice").Text);

                // Another file name is refused and changes nothing.
                List<Form> refused = Ui.AnswerMessage("Invalid File");
                // The content names a weapon, yet the list keeps its three entries, so the name
                // cache.txt alone is enough to have the file refused.
                Ui.Drop(form, "[WEAPONS]\nClub\n", "cache.txt");
                Assert.Single(refused);
                Assert.Equal(3, list.Items.Count);

                // A second import asks first, then replaces everything, even with the third weapon selected.
                list.SelectedIndex = 2;
                List<Form> asked = Ui.AnswerMessage("Confirmation", DialogResult.Yes);
                // The empty [ELEMENTS] section has to leave an empty list and not the old
                // elements, which shows that a second import replaces the data and does not merge
                // it.
                Ui.Drop(form, "[WEAPONS]\nClub\n[ARMORS]\n[ITEMS]\nHerb\n[STATES]\nSleep\n[ELEMENTS]\n[GOLD]\nGil\n");
                Assert.Single(asked);
                Assert.Equal(new[] { "Club" }, Lines(list));
                Assert.Equal(new[] { "Sleep" }, Ui.Get<List<StateElement>>(form, "States").Select(s => s.Name));
                Assert.Empty(Ui.Get<List<StateElement>>(form, "Elements"));
                Assert.Equal("Gil", Ui.Get<string>(form, "GoldWord"));
                form.Close();
            });
        }

        [Fact]
        public void TypeButtonsSwitchTheListButNotOnTheEnchantmentsTab()
        {
            Ui.Run(() =>
            {
                BlacksmithForm form = Ui.ImportedForm();
                ListBox list = Ui.Get<ListBox>(form, "listBoxData");
                Ui.Click(form, "buttonArmor_Click");
                Assert.Equal(new[] { "Bronze Shield", "Iron Shield" }, Lines(list));
                Ui.Click(form, "buttonItem_Click");
                Assert.Equal("Potion", list.Items[0]);
                Ui.Click(form, "buttonWeapon_Click");
                Assert.Equal("Bronze Sword", list.Items[0]);

                // Tab index 2 is Enchantments. Selecting it shows the item list, since Potion is
                // an item, although weapons were shown just before.
                Ui.Get<TabControl>(form, "tabControl").SelectedIndex = 2;
                Assert.Equal("Potion", list.Items[0]);
                // Both clicks change nothing here, so only items are listed for enchantment.
                Ui.Click(form, "buttonWeapon_Click");
                Ui.Click(form, "buttonArmor_Click");
                Assert.Equal("Potion", list.Items[0]);
                form.Close();
            });
        }

        [Fact]
        public void ForgeRequirementsAndPrice()
        {
            Ui.Run(() =>
            {
                BlacksmithForm form = Ui.ImportedForm();
                // Index 1 of the weapon list is Iron Sword.
                Ui.Get<ListBox>(form, "listBoxData").SelectedIndex = 1;
                // The lambda raises the quantity to 3 before the dialog is accepted. The weapon
                // dialog below keeps its default quantity, which the list shows as x1.
                Ui.AnswerAdd(1, d => ((AddDialog)d).numQuantity.Value = 3);
                Ui.Click(form, "buttonItemAdd_Click");
                Ui.AnswerAdd(0);
                Ui.Click(form, "buttonWeaponAdd_Click");
                RpgObject sword = Data(form, 0)[1];
                // Each requirement is a pair of id and quantity, listed as "[id] name  xquantity"
                // with two spaces before the x.
                Assert.Equal(new[] { 2, 3 }, sword.ItemReq.Single());
                Assert.Equal(new[] { "[2] Iron Ore  x3" }, Lines(Ui.Get<ListBox>(form, "listForgeItem")));
                Assert.Equal(new[] { "[1] Bronze Sword  x1" }, Lines(Ui.Get<ListBox>(form, "listForgeWeapon")));

                NumericUpDown price = Ui.Get<NumericUpDown>(form, "numForgePrice");
                // Focus is given first, as a user editing the field would have it; the new value
                // must then be stored on the selected sword.
                price.Focus();
                price.Value = 250;
                Assert.Equal(250m, sword.ForgePrice);

                ListBox weapons = Ui.Get<ListBox>(form, "listForgeWeapon");
                weapons.SelectedIndex = 0;
                // Removing the only weapon requirement empties both the model list and its list
                // box but leaves the item requirement alone.
                Ui.Click(form, "buttonForgeWpnRemove_Click");
                Assert.Empty(sword.WeaponReq);
                Assert.Empty(weapons.Items);
                Assert.Single(sword.ItemReq);
                form.Close();
            });
        }

        [Fact]
        public void ExtractionResultsAndRefund()
        {
            Ui.Run(() =>
            {
                BlacksmithForm form = Ui.ImportedForm();
                Ui.Click(form, "buttonArmor_Click");
                // On the Extractions tab the same armor-add handler fills ArmorExtract instead of
                // ArmorReq, which the two assertions below tell apart.
                Ui.Get<TabControl>(form, "tabControl").SelectedIndex = 1;
                Ui.Get<ListBox>(form, "listBoxData").SelectedIndex = 0;
                Ui.AnswerAdd(1);
                Ui.Click(form, "buttonArmorAdd_Click");
                RpgObject shield = Data(form, 1)[0];
                // Bronze Shield yields one Iron Shield, id 2.
                Assert.Equal(new[] { 2, 1 }, shield.ArmorExtract.Single());
                Assert.Empty(shield.ArmorReq);
                Assert.Equal(new[] { "[2] Iron Shield  x1" }, Lines(Ui.Get<ListBox>(form, "listExtractArmor")));

                NumericUpDown refund = Ui.Get<NumericUpDown>(form, "numExtractPrice");
                refund.Focus();
                refund.Value = 30;
                Assert.Equal(30m, shield.ExtractPrice);

                Ui.Get<ListBox>(form, "listExtractArmor").SelectedIndex = 0;
                // This removal goes through buttonForgeArmRemove_Click while the Extractions tab
                // is shown, and it must empty ArmorExtract.
                Ui.Click(form, "buttonForgeArmRemove_Click");
                Assert.Empty(shield.ArmorExtract);
                form.Close();
            });
        }

        [Fact]
        public void EnchantDataOfAnItem()
        {
            Ui.Run(() =>
            {
                BlacksmithForm form = Ui.ImportedForm();
                Ui.Get<TabControl>(form, "tabControl").SelectedIndex = 2;
                // Index 2 of the item list is Fire Gem.
                Ui.Get<ListBox>(form, "listBoxData").SelectedIndex = 2;
                Ui.Get<NumericUpDown>(form, "numStatsAtk").Value = 5;
                // Stats accept negative values: -2 is stored as it is.
                Ui.Get<NumericUpDown>(form, "numStatsMdef").Value = -2;
                // List entry 1 is Stun, id 2, and radioMinus makes getValue return -1. The element
                // dialog keeps its default radioPlus, so Fire is stored with 1.
                Ui.AnswerAdd(1, d => Ui.Get<RadioButton>(d, "radioMinus").Checked = true);
                Ui.Click(form, "buttonStateAdd_Click");
                Ui.AnswerAdd(0);
                Ui.Click(form, "buttonElementAdd_Click");
                Ui.Get<NumericUpDown>(form, "numEnchantPrice").Value = 40;

                RpgObject gem = Data(form, 2)[2];
                // GetStats gives eight values with Atk first and Mdef last; the six in between
                // stay 0.
                Assert.Equal(new[] { 5, 0, 0, 0, 0, 0, 0, -2 }, gem.Stats.GetStats());
                Assert.Equal(new[] { 2, -1 }, gem.States.Single());
                Assert.Equal(new[] { 1, 1 }, gem.Elements.Single());
                Assert.Equal(40m, gem.EnchantPrice);
                // Each sign shows after the name as (-) or (+), taken from the second number of
                // the pair.
                Assert.Equal(new[] { "[2] Stun (-)" }, Lines(Ui.Get<ListBox>(form, "listEnchantStates")));
                Assert.Equal(new[] { "[1] Fire (+)" }, Lines(Ui.Get<ListBox>(form, "listEnchantElements")));

                Ui.Get<ListBox>(form, "listEnchantStates").SelectedIndex = 0;
                Ui.Click(form, "buttonStateRemove_Click");
                Assert.Empty(gem.States);
                form.Close();
            });
        }

        [Fact]
        public void ShopSettingsReachTheScript()
        {
            Ui.Run(() =>
            {
                BlacksmithForm form = Ui.ImportedForm();
                Ui.Get<TextBox>(form, "textForgeSE").Text = "Hammer";
                Ui.Get<NumericUpDown>(form, "numForgeVolume").Value = 90;
                Ui.Get<CheckBox>(form, "checkMapBack").Checked = false;
                CheckBox enchant = Ui.Get<CheckBox>(form, "checkUseEnchantment");
                enchant.Checked = false;
                // Unchecking enchantments disables both the stat group and the weapon no-enchant
                // list; checking it again enables the enchant sound box.
                Assert.False(Ui.Get<GroupBox>(form, "groupEnchantStats").Enabled);
                Assert.False(Ui.Get<CheckedListBox>(form, "checkListNoEnchantWeapons").Enabled);
                string script = Ui.Generate(form);
                // The sound name and volume come from the two fields set above; the last number is
                // whatever the form already held.
                Assert.Contains("FORGE_SE = ['Hammer', 90, 100]", script);
                // Both unchecked boxes must be written as lower-case false.
                Assert.Contains("USE_ENCHANTMENTS = false", script);
                Assert.Contains("MAP_BACK = false", script);
                enchant.Checked = true;
                Assert.True(Ui.Get<TextBox>(form, "textEnchantSE").Enabled);
                form.Close();
            });
        }

        [Fact]
        public void NoEnchantListsAreWhatTheScriptHolds()
        {
            Ui.Run(() =>
            {
                BlacksmithForm form = Ui.ImportedForm();
                CheckedListBox weapons = Ui.Get<CheckedListBox>(form, "checkListNoEnchantWeapons");
                CheckedListBox armors = Ui.Get<CheckedListBox>(form, "checkListNoEnchantArmors");
                // Checked index 1 is the second weapon, written as id 2; index 0 is the first
                // armor, id 1.
                weapons.SetItemChecked(1, true);
                armors.SetItemChecked(0, true);
                string script = Ui.Generate(form);
                // The \r\n right after the bracket proves the list ends there and holds no other
                // id.
                Assert.Contains("NO_ENCHANT_WEAPONS = [2]\r\n", script);
                Assert.Contains("NO_ENCHANT_ARMORS = [1]\r\n", script);
                weapons.SetItemChecked(1, false);
                armors.SetItemChecked(0, false);
                script = Ui.Generate(form);
                // Once unchecked again, the lists come out as empty brackets and keep no stale
                // entry.
                Assert.Contains("NO_ENCHANT_WEAPONS = []", script);
                Assert.Contains("NO_ENCHANT_ARMORS = []", script);
                form.Close();
            });
        }

        [Fact]
        public void SaveThenLoadGivesEverythingBack()
        {
            Ui.Run(() =>
            {
                BlacksmithForm form = Ui.ImportedForm();
                // Index 2 of the weapon list is Steel Sword, which gets Iron Ore with quantity 4.
                Ui.Get<ListBox>(form, "listBoxData").SelectedIndex = 2;
                Ui.AnswerAdd(1, d => ((AddDialog)d).numQuantity.Value = 4);
                Ui.Click(form, "buttonItemAdd_Click");
                Ui.Get<CheckedListBox>(form, "checkListNoEnchantWeapons").SetItemChecked(1, true);
                Ui.Get<CheckedListBox>(form, "checkListNoEnchantArmors").SetItemChecked(0, true);
                // Fire Gem then gets the first state and a price of 15, so the saved file holds
                // forge, no-enchant and enchant data together.
                Ui.Get<TabControl>(form, "tabControl").SelectedIndex = 2;
                Ui.Get<ListBox>(form, "listBoxData").SelectedIndex = 2;
                Ui.AnswerAdd(0);
                Ui.Click(form, "buttonStateAdd_Click");
                Ui.Get<NumericUpDown>(form, "numEnchantPrice").Value = 15;
                string path = Path.Combine(Ui.TempDir(), "shop.zr0");
                Ui.AnswerFileDialog(path);
                Ui.Click(form, "buttonSave_Click");
                // The script is generated after saving, so matching it against the loaded form's
                // script shows that nothing reflected in the script was lost.
                string before = Ui.Generate(form);
                form.Close();

                BlacksmithForm loaded = Ui.OpenForm();
                Ui.AnswerFileDialog(path);
                Ui.Click(loaded, "buttonLoad_Click");
                string after = Ui.Generate(loaded);
                Assert.Equal(before, after);
                Assert.Contains("NO_ENCHANT_WEAPONS = [2]\r\n", after);
                Assert.Contains("NO_ENCHANT_ARMORS = [1]\r\n", after);
                // The quantity 4 set on the third weapon has to come back through the saved file.
                Assert.Contains("when 3 then [[2, 2, 4]]", after);
                Assert.Equal("Crowns", Ui.Get<string>(loaded, "GoldWord"));
                // Potion first means the saved type index was the item list, which the
                // Enchantments tab showed when saving.
                Assert.Equal("Potion", Ui.Get<ListBox>(loaded, "listBoxData").Items[0]);
                // CacheImported comes back from the file, although the loaded form never imported
                // anything itself.
                Assert.True(Ui.Get<bool>(loaded, "CacheImported"));

                // A file holding another type, or a list of another type, is refused and changes nothing.
                foreach (object other in new object[] { new System.Collections.ArrayList { "x" }, new List<Version>() })
                {
                    string foreign = Path.Combine(Ui.TempDir(), "other.zr0");
                    using (FileStream file = File.Create(foreign))
                        new BinaryFormatter().Serialize(file, other);
                    string message = null;
                    Ui.AnswerFileDialog(foreign);
                    Ui.Answer(f => f.GetType().Name == "MessageBoxForm", f => { message = Ui.MessageText(f); f.Close(); });
                    Ui.Click(loaded, "buttonLoad_Click");
                    // The message names the full type: System.Collections.ArrayList for the first
                    // file and the long generic name that GetType().FullName gives for the list of
                    // Version.
                    Assert.Contains("Unexpected type in configuration file: " + other.GetType().FullName, message);
                    Assert.Equal(after, Ui.Generate(loaded));
                }
                loaded.Close();
            });
        }

        [Fact]
        public void AboutBoxShowsNameAndVersion()
        {
            Ui.Run(() =>
            {
                BlacksmithForm form = Ui.OpenForm();
                string version = null;
                Ui.Answer<AboutBox>(a => { version = Ui.Get<Label>(a, "labelVersion").Text; a.Close(); });
                Ui.Click(form, "buttonAbout_Click");
                // "Version 2.0" follows the Major.Minor format of AboutBox, which drops the build
                // and revision numbers.
                Assert.Equal("Version 2.0", version);
                form.Close();
            });
        }

        [Fact]
        public void DemoIsSavedByteForByte()
        {
            Ui.Run(() =>
            {
                BlacksmithForm form = Ui.OpenForm();
                string path = Path.Combine(Ui.TempDir(), "demo.zip");
                Ui.AnswerFileDialog(path);
                Ui.Click(form, "buttonDemo_Click");
                MemoryStream bundled = new MemoryStream();
                // The resource is copied into memory so that its bytes can be compared whole with
                // the saved file.
                typeof(BlacksmithForm).Assembly.GetManifestResourceStream("BriveRa.BlacksmithDemo.zip").CopyTo(bundled);
                Assert.Equal(bundled.ToArray(), File.ReadAllBytes(path));
                // Zip archives begin with the letters PK. This check also proves the resource was
                // found and is not empty, since two empty arrays would pass the equality above.
                Assert.Equal((byte)'P', bundled.ToArray()[0]);
                form.Close();
            });
        }

        [Fact]
        public void NothingSelectedIsAnError()
        {
            Ui.Run(() =>
            {
                BlacksmithForm form = Ui.ImportedForm();
                // Messages are collected in the order they appear, so indexes 2 and 3 belong to
                // the two dialogs below.
                List<string> messages = new List<string>();
                Func<Form, bool> box = f => f.GetType().Name == "MessageBoxForm";
                Action<Form> read = f => { messages.Add(Ui.MessageText(f)); f.Close(); };

                Ui.Answer(box, read);
                // Nothing is selected in the data list yet, so adding fails; nothing is selected
                // in the forge item list either, so removing fails.
                Ui.Click(form, "buttonWeaponAdd_Click");
                Ui.Answer(box, read);
                Ui.Click(form, "buttonForgeItemRemove_Click");
                Assert.Equal(new[] { "An item must be selected before you can add anything.",
                    "You must first select an item to remove." }, messages);

                // OK with nothing chosen keeps each dialog open; Cancel then adds nothing.
                Ui.Click(form, "buttonItem_Click");
                // Index 0 of the item list is Potion, the object that both dialogs work on.
                Ui.Get<ListBox>(form, "listBoxData").SelectedIndex = 0;
                foreach (string handler in new[] { "buttonArmorAdd_Click", "buttonStateAdd_Click" })
                {
                    bool stayedOpen = false;
                    // The OK click inside each dialog must show an error and leave the dialog
                    // visible; closing it afterwards stands in for Cancel.
                    Ui.Answer(f => f is AddDialog || f is AddEnchantParam, d =>
                    {
                        Ui.Answer(box, read);
                        Ui.Click(d, "buttonOK_Click");
                        stayedOpen = d.Visible;
                        d.Close();
                    });
                    Ui.Click(form, handler);
                    Assert.True(stayedOpen);
                }
                Assert.Equal("No item is selected.", messages[2]);
                Assert.Equal("No item is selected.", messages[3]);
                // Potion stays without armor requirements and states, so neither dialog added
                // anything.
                Assert.Empty(Data(form, 2)[0].ArmorReq);
                Assert.Empty(Data(form, 2)[0].States);
                form.Close();
            });
        }
    }
}
