// The scripts that the program hands out, run with ruby on the RGSS stand-in (stubs/rgss.rb).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BriveRa.Tests
{
    /// <summary>
    /// Each test runs its whole body through Ui.Run, so the form lives on a fresh STA thread, and
    /// any window the test leaves open is disposed before the next test starts.
    /// </summary>
    public class ScriptTests
    {
        [Fact]
        public void CacheScriptWritesWhatTheAnvilImports()
        {
            Ui.Run(() =>
            {
                BlacksmithForm form = Ui.OpenForm();
                string title;
                // Ui.Script arms its dialog timer before the click, because the handler shows
                // ShowScript modally. Inside that loop the timer copies the text and caption and
                // closes the dialog, so the click returns with script already filled in.
                string script = Ui.Script(() => Ui.Click(form, "buttonScriptCache_Click"), out title);
                Assert.Equal("BlacksmithCache Script", title);
                string game = Ui.TempDir();
                File.WriteAllText(Path.Combine(game, "cache.rb"), script);
                Ui.Ruby(game, "-r", Ui.Repo("stubs/rgss.rb"), Ui.Repo("tests/ruby/game_data.rb"));
                Ui.Ruby(game, "-r", Ui.Repo("stubs/rgss.rb"), "cache.rb");
                Ui.DropFile(form, Path.Combine(game, "BlacksmithCache"));

                // Database index 0 holds weapons, 1 armors and 2 items, and ids count from 1 in
                // import order: Bronze Sword 1, Iron Sword 2, Steel Sword 3.
                Assert.Equal(new[] { "Bronze Sword", "Iron Sword", "Steel Sword" }, form.Database[0].Select(o => o.Name));
                Assert.Equal(new[] { 1, 2, 3 }, form.Database[0].Select(o => o.Id));
                Assert.Equal(new[] { "Bronze Shield", "Iron Shield" }, form.Database[1].Select(o => o.Name));
                Assert.Equal("Fire Gem", form.Database[2].Single(o => o.Id == 3).Name);
                List<StateElement> states = Ui.Get<List<StateElement>>(form, "States");
                Assert.Equal(new[] { "1 Venom", "2 Stun" }, states.Select(s => s.Id + " " + s.Name));
                List<StateElement> elements = Ui.Get<List<StateElement>>(form, "Elements");
                Assert.Equal(new[] { "1 Fire", "2 Ice" }, elements.Select(s => s.Id + " " + s.Name));
                Assert.Equal("Crowns", Ui.Get<string>(form, "GoldWord"));
                form.Close();
            });
        }

        // Iron Sword: forged from 2 Iron Ore and 100 gold, extracted to 1 Iron Ore and 30 gold;
        // Steel Sword can't be enchanted; Fire Gem: ATK +5, EVA +3, MDEF -2, plus Stun, uses Ice,
        // for 40 gold. All set through the form's own handlers.
        static BlacksmithForm ConfiguredForm()
        {
            // Lists follow SampleCache's order. On the first tab, list index 1 is Iron Sword, and
            // add-dialog entry 1 is Iron Ore, because items run Potion, Iron Ore, Fire Gem.
            BlacksmithForm form = Ui.ImportedForm();
            Ui.Get<TextBox>(form, "textForgeSE").Text = "Hammer";
            ListBox list = Ui.Get<ListBox>(form, "listBoxData");
            TabControl tabs = Ui.Get<TabControl>(form, "tabControl");
            list.SelectedIndex = 1;
            // The answer is queued before the click because AddDialog is modal. Inside its loop
            // the timer selects entry 1, sets the quantity to 2 and presses OK.
            Ui.AnswerAdd(1, d => ((AddDialog)d).numQuantity.Value = 2);
            Ui.Click(form, "buttonItemAdd_Click");
            NumericUpDown price = Ui.Get<NumericUpDown>(form, "numForgePrice");
            price.Focus();
            price.Value = 100;
            // On the second tab the same Add records what extracting Iron Sword gives back. Entry
            // 1 is again Iron Ore, this time with its quantity left as the dialog shows it.
            tabs.SelectedIndex = 1;
            Ui.AnswerAdd(1);
            Ui.Click(form, "buttonItemAdd_Click");
            NumericUpDown refund = Ui.Get<NumericUpDown>(form, "numExtractPrice");
            refund.Focus();
            refund.Value = 30;
            // Item 2 is Steel Sword, the third weapon, so it becomes the one that can't be
            // enchanted.
            Ui.Get<CheckedListBox>(form, "checkListNoEnchantWeapons").SetItemChecked(2, true);

            tabs.SelectedIndex = 2;
            // With the third tab open, list index 2 selects Fire Gem, so the stats, state, element
            // and price below all go to it.
            list.SelectedIndex = 2;
            Ui.Get<NumericUpDown>(form, "numStatsAtk").Value = 5;
            Ui.Get<NumericUpDown>(form, "numStatsEva").Value = 3;
            Ui.Get<NumericUpDown>(form, "numStatsMdef").Value = -2;
            Ui.AnswerAdd(1);
            Ui.Click(form, "buttonStateAdd_Click");
            Ui.AnswerAdd(1);
            Ui.Click(form, "buttonElementAdd_Click");
            Ui.Get<NumericUpDown>(form, "numEnchantPrice").Value = 40;
            return form;
        }

        // Opens the wizard and lets set choose in it and call Generate, which returns the script call.
        static void ScriptCalls(BlacksmithForm form, Action<ScriptCallCreator, Func<string>> set)
        {
            Ui.Answer<ScriptCallCreator>(w =>
            {
                string title;
                set(w, () => Ui.Script(() => Ui.Click(w, "buttonGenerate_Click"), out title));
                w.Close();
            });
            Ui.Click(form, "buttonScriptCall_Click");
        }

        static string AllWeaponsCall(BlacksmithForm form)
        {
            string call = null;
            ScriptCalls(form, (w, generate) => { Ui.Click(w, "buttonWeaponAll_Click"); call = generate(); });
            return call;
        }

        static void RunShop(string script, string call, string mode)
        {
            string dir = Ui.TempDir();
            File.WriteAllText(Path.Combine(dir, "shop.rb"), script);
            File.WriteAllText(Path.Combine(dir, "call.rb"), call);
            // shop_test.rb takes the shop script, the call and the mode as arguments. Besides
            // exiting cleanly, it has to print "shop ok".
            string output = Ui.Ruby(dir, "-r", Ui.Repo("stubs/rgss.rb"), Ui.Repo("tests/ruby/shop_test.rb"), "shop.rb", "call.rb", mode);
            Assert.Contains("shop ok", output);
        }

        [Fact]
        public void GeneratedShopForgesExtractsAndEnchants()
        {
            Ui.Run(() =>
            {
                BlacksmithForm form = ConfiguredForm();
                string title;
                string script = Ui.Script(() => Ui.Click(form, "buttonGenerate_Click"), out title);
                Assert.Equal("Blacksmith Script", title);
                Assert.Contains("when 3 then [[1, 2]]", script);
                RunShop(script, AllWeaponsCall(form), "on");
                form.Close();
            });
        }

        [Fact]
        public void WithEnchantmentsOffTheShopStillWorks()
        {
            Ui.Run(() =>
            {
                BlacksmithForm form = ConfiguredForm();
                Ui.Get<CheckBox>(form, "checkUseEnchantment").Checked = false;
                string script = Ui.Generate(form);
                // With enchantment off, the generated script drops the enchant section but still
                // closes the configuration block. The shop then runs in "off" mode.
                Assert.DoesNotContain("ENCHANT DATABASE", script);
                Assert.Contains("END CONFIGURATION", script);
                RunShop(script, AllWeaponsCall(form), "off");
                form.Close();
            });
        }

        [Fact]
        public void WizardWritesRangesIdsAndAbilities()
        {
            Ui.Run(() =>
            {
                BlacksmithForm form = Ui.ImportedForm();
                List<string> calls = new List<string>();
                ScriptCalls(form, (w, generate) =>
                {
                    // When every box is ticked, each list is written as a range over its data
                    // array rather than as ids, and no l line appears.
                    foreach (string all in new[] { "buttonWeaponAll_Click", "buttonArmorAll_Click", "buttonItemAll_Click" })
                        Ui.Click(w, all);
                    calls.Add(generate());
                    // Unticking weapon 2 (Iron Sword) gives w = [1,3], and unticking item 1
                    // (Potion) gives i = [2,3]. Armors stay a range. Turning extracting off adds l
                    // = [true, false, true].
                    Ui.Get<CheckedListBox>(w, "checkedListWeapons").SetItemChecked(1, false);
                    Ui.Get<CheckedListBox>(w, "checkedListItems").SetItemChecked(0, false);
                    Ui.Get<CheckBox>(w, "checkExtracting").Checked = false;
                    calls.Add(generate());
                    // Turning forging off as well empties all three lists and makes the first flag
                    // false. The third flag stays true.
                    Ui.Get<CheckBox>(w, "checkForging").Checked = false;
                    calls.Add(generate());
                });
                Assert.Equal("w = (1...$data_weapons.size).to_a\r\na = (1...$data_armors.size).to_a\r\n"
                    + "i = (1...$data_items.size).to_a\r\n$scene = Scene_Blacksmith.new(w,a,i)", calls[0]);
                Assert.Equal("w = [1,3]\r\na = (1...$data_armors.size).to_a\r\ni = [2,3]\r\n"
                    + "l = [true, false, true]\r\n$scene = Scene_Blacksmith.new(w,a,i,l)", calls[1]);
                Assert.Equal("w = []\r\na = []\r\ni = []\r\n"
                    + "l = [false, false, true]\r\n$scene = Scene_Blacksmith.new(w,a,i,l)", calls[2]);
                form.Close();
            });
        }
    }
}
