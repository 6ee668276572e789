using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using TestRvConverter;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace TestRvConverter.Tests
{
    /// <summary>
    /// Closes each message box that an action opens, from a WinForms timer that ticks inside the
    /// box's modal loop, and records its text (Mono's message-box form keeps it in msgbox_text).
    /// A file or folder dialog is answered with the path to choose, as a user types and accepts it.
    /// </summary>
    public static class Dialogs
    {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        public static List<string> Answer(Action action, string choose = null)
        {
            var texts = new List<string>();
            var closed = new HashSet<Form>();
            var timer = new Timer { Interval = 20 };
            timer.Tick += (sender, e) =>
            {
                var forms = new List<Form>();
                foreach (Form form in Application.OpenForms)
                    forms.Add(form);
                foreach (var form in forms)
                {
                    var text = form.GetType().GetField("msgbox_text", Private);
                    var owner = form.GetType().GetField("owner", Private)?.GetValue(form);
                    if ((text == null && owner == null) || !closed.Add(form))
                        continue;
                    if (text != null)
                    {
                        texts.Add((string)text.GetValue(form));
                        form.Close();
                    }
                    else if (owner is FileDialog file)
                    {
                        ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Private).GetValue(file)).Text = choose;
                        ((Button)typeof(FileDialog).GetField("openSaveButton", Private).GetValue(file)).PerformClick();
                    }
                    else
                    {
                        ((FolderBrowserDialog)owner).SelectedPath = choose;
                        form.DialogResult = DialogResult.OK;
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return texts;
        }

        public static List<string> Answer<T>(Func<T> call, out T result)
        {
            var value = default(T);
            var texts = Answer(() => value = call());
            result = value;
            return texts;
        }
    }

    /// <summary>The window as the program creates it, with its private controls and handlers reachable.</summary>
    public sealed class Window : IDisposable
    {
        public readonly Form1 Form = new Form1();

        public T Get<T>(string field)
        {
            return (T)typeof(Form1).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        /// <summary>Types a path into the box and clicks Get Steps/Lyrs.</summary>
        public List<string> Open(string path, string dpi = "100")
        {
            Get<TextBox>("tbxImgDPI").Text = dpi;
            Get<ComboBox>("cbOdbTgz").Text = path;
            return Click("btnGetStepsLyrs_Click");
        }

        public List<string> Items(string listControl)
        {
            var control = Get<Control>(listControl);
            var items = control is ListBox list ? (System.Collections.IList)list.Items : ((ComboBox)control).Items;
            var names = new List<string>();
            foreach (var item in items)
                names.Add(item.ToString());
            return names;
        }

        public List<string> Click(string handler, string choose = null)
        {
            var method = typeof(Form1).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance);
            return Dialogs.Answer(() => method.Invoke(Form, new object[] { Form, EventArgs.Empty }), choose);
        }

        /// <summary>The library keeps the window's progress callback; it is taken back first.</summary>
        public void Dispose()
        {
            ClsRvConverter.CS_DLL_AssignCallBackFunc(null);
            Form.Dispose();
        }
    }

    /// <summary>The test data under tests/data and a fresh folder for each test's output.</summary>
    public static class Data
    {
        public static readonly string Dir = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../data"));
        public static readonly string Job = Path.Combine(Dir, "job");

        /// <summary>The job packed by tar, as a .tgz in a fresh folder.</summary>
        public static string Tgz()
        {
            var tgz = Path.Combine(NewFolder(), "job.tgz");
            var tar = System.Diagnostics.Process.Start("tar", $"-czf \"{tgz}\" -C \"{Dir}\" job");
            tar.WaitForExit();
            return tgz;
        }

        public static string NewFolder()
        {
            var dir = Path.Combine(Path.GetTempPath(), "RvConverterTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
