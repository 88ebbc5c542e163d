// Test helpers: runs a test on its own STA thread, reaches the program's private members by
// reflection, and answers modal dialogs from a WinForms timer while they are open.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BriveRa.Tests
{
    public static class Ui
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static void Run(Action body)
        {
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                List<Form> before = Application.OpenForms.Cast<Form>().ToList();
                try { body(); }
                catch (Exception ex) { error = ex; }
                // Windows that a failed test left open would answer the next test's timers.
                foreach (Form form in Application.OpenForms.Cast<Form>().Except(before).ToList())
                    form.Dispose();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            if (!thread.Join(TimeSpan.FromSeconds(60)))
                throw new TimeoutException("The test's window is still waiting after 60 s");
            if (error != null)
                throw new Exception(error.Message, error);
        }

        public static T Get<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, All).GetValue(target);
        }

        public static object Call(object target, string name, params object[] args)
        {
            try { return target.GetType().GetMethod(name, All).Invoke(target, args); }
            catch (TargetInvocationException ex) { throw ex.InnerException; }
        }

        // Calls an event handler the way its control would.
        public static void Click(object target, string handler)
        {
            Call(target, handler, target, EventArgs.Empty);
        }

        // Runs answer on the first open form that match accepts, from inside the modal loop that
        // the code under test is about to start; returns a list that the answered forms go into.
        public static List<Form> Answer(Func<Form, bool> match, Action<Form> answer)
        {
            List<Form> answered = new List<Form>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
                if (form == null)
                    return;
                timer.Stop();
                answered.Add(form);
                answer(form);
            };
            timer.Start();
            return answered;
        }

        public static List<Form> Answer<T>(Action<T> answer) where T : Form
        {
            return Answer(f => f is T, f => answer((T)f));
        }

        // Message boxes: the form whose caption is given; closes it with result.
        public static List<Form> AnswerMessage(string caption, DialogResult result = DialogResult.OK)
        {
            return Answer(f => f.Text == caption, f => { f.DialogResult = result; f.Close(); });
        }

        // Mono's file dialogs: types the path into the file name box and presses Save or Open.
        public static List<Form> AnswerFileDialog(string path)
        {
            return Answer(f => f.GetType().Name == "DialogForm", f =>
            {
                Controls(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                Controls(f).OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
            });
        }

        // The text of the message box that answered shows; Mono keeps it in a private field.
        public static string MessageText(Form box)
        {
            return Get<string>(box, "msgbox_text");
        }

        // Text that a ShowScript dialog opened by open() shows, and its title.
        public static string Script(Action open, out string title)
        {
            string text = null, caption = null;
            Answer<ShowScript>(s => { text = Get<TextBox>(s, "textScript").Text; caption = s.Text; s.Close(); });
            open();
            title = caption;
            return text;
        }

        public static string Generate(BlacksmithForm form)
        {
            string title;
            return Script(() => Click(form, "buttonGenerate_Click"), out title);
        }

        public static BlacksmithForm OpenForm()
        {
            BlacksmithForm form = new BlacksmithForm();
            form.Show();
            return form;
        }

        public static string SampleCache = "[WEAPONS]\nBronze Sword\nIron Sword\nSteel Sword\n[ARMORS]\nBronze Shield\nIron Shield\n"
            + "[ITEMS]\nPotion\nIron Ore\nFire Gem\n[STATES]\nVenom\nStun\n[ELEMENTS]\nFire\nIce\n[GOLD]\nCrowns\n";

        public static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "briveratest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        // Writes a file of that name and drops it on the anvil.
        public static void Drop(BlacksmithForm form, string text, string name = "BlacksmithCache")
        {
            string path = Path.Combine(TempDir(), name);
            File.WriteAllText(path, text);
            DropFile(form, path);
        }

        public static void DropFile(BlacksmithForm form, string path)
        {
            DataObject data = new DataObject(DataFormats.FileDrop, new string[] { path });
            Call(form, "dropBox_DragDrop", form, new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.All));
        }

        public static BlacksmithForm ImportedForm()
        {
            BlacksmithForm form = OpenForm();
            Drop(form, SampleCache);
            return form;
        }

        // Chooses an entry in AddDialog or AddEnchantParam from inside its modal loop.
        public static List<Form> AnswerAdd(int index, Action<Form> more = null)
        {
            return Answer(f => f is AddDialog || f is AddEnchantParam, f =>
            {
                Get<ListBox>(f, "listItems").SelectedIndex = index;
                if (more != null)
                    more(f);
                Click(f, "buttonOK_Click");
            });
        }

        public static string Repo(string relative)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "rgss.rb")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            return Path.Combine(dir, relative);
        }

        // Runs ruby in dir; fails the test with its output when it exits with an error.
        public static string Ruby(string dir, params string[] args)
        {
            ProcessStartInfo info = new ProcessStartInfo("ruby", string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                WorkingDirectory = dir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using (Process ruby = Process.Start(info))
            {
                string output = ruby.StandardOutput.ReadToEnd() + ruby.StandardError.ReadToEnd();
                ruby.WaitForExit();
                Assert.True(ruby.ExitCode == 0, output);
                return output;
            }
        }

        public static IEnumerable<Control> Controls(Control root)
        {
            foreach (Control child in root.Controls)
            {
                yield return child;
                foreach (Control inner in Controls(child))
                    yield return inner;
            }
        }
    }
}
