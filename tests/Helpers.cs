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
    /// </summary>
    public static class Dialogs
    {
        public static List<string> Answer(Action action)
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
                    var field = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (field == null || !closed.Add(form))
                        continue;
                    texts.Add((string)field.GetValue(form));
                    form.Close();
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
    }

    /// <summary>The window as the program creates it, with its private controls and handlers reachable.</summary>
    public sealed class Window : IDisposable
    {
        public readonly Form1 Form = new Form1();

        public T Get<T>(string field)
        {
            return (T)typeof(Form1).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public List<string> Click(string handler)
        {
            var method = typeof(Form1).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance);
            return Dialogs.Answer(() => method.Invoke(Form, new object[] { Form, EventArgs.Empty }));
        }

        public void Dispose()
        {
            Form.Dispose();
        }
    }

    /// <summary>The test data under tests/data and a fresh folder for each test's output.</summary>
    public static class Data
    {
        public static readonly string Dir = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../data"));
        public static readonly string Job = Path.Combine(Dir, "job");

        public static string NewFolder()
        {
            var dir = Path.Combine(Path.GetTempPath(), "RvConverterTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
