/*
 * Creates SlpRtComm's MainForm by reflection, after loading its string table as Main would, and
 * gives tests access to the form's private fields and methods by name. A 50 ms Windows Forms
 * timer, started before the form is created, closes each visible message box with Answer and
 * records its text in Messages, and fills in and accepts a visible file dialog with FilePath. The
 * timer ticks only while a message loop runs, such as the one inside a modal dialog. Ports and
 * SelectPort work on the port list, whose items pair a "port, tab, system name" key with an int.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests.SlpRtCommTests
{
    // Test helper: drives SlpRtComm's MainForm in this process and answers its message boxes.
    internal sealed class FormDriver : IDisposable
    {
        /// <summary>
        /// Loaded once per test process and shared by every driver.
        /// </summary>
        private static readonly Assembly App = Assembly.Load("SlpRtComm");
        private readonly Timer timer = new Timer { Interval = 50 };
        public readonly Form Form;
        public readonly List<string> Messages = new List<string>();
        public DialogResult Answer = DialogResult.OK;
        // file the next Save/Open dialog takes, and the name the dialog suggested
        public string FilePath;
        public string SuggestedName;

        public FormDriver(bool show = true)
        {
            Start();
            timer.Tick += (s, e) =>
            {
                AnswerMessageBoxes(Messages, Answer);
                AnswerFileDialog();
            };
            timer.Start();
            Form = (Form)Activator.CreateInstance(App.GetType("BelreNia.MainForm"));
            // With show false the form stays hidden, so a test sees only what the constructor set
            // up.
            if (show)
            {
                Form.Show();
                Application.DoEvents();
            }
        }

        // what Main does before anything reads a string
        public static void Start()
        {
            App.GetType("Placeholders.StringTable").GetMethod("Load").Invoke(null, null);
        }

        public static void AnswerMessageBoxes(List<string> messages, DialogResult answer)
        {
            // The open forms are copied to a list because closing a form changes OpenForms during
            // the loop.
            foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
            {
                // Message boxes are recognised by a private msgbox_text field; forms without it
                // are left alone.
                FieldInfo text = open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                if (text != null && open.Visible)
                {
                    messages.Add((string)text.GetValue(open));
                    open.DialogResult = answer;
                    open.Close();
                }
            }
        }

        // Mono's file dialog: a form with a file-name box and a Save or Open button
        private void AnswerFileDialog()
        {
            foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
            {
                if (!open.Visible || !open.GetType().FullName.EndsWith("DialogForm"))
                {
                    continue;
                }
                ComboBox name = null;
                Button accept = null;
                foreach (Control c in open.Controls)
                {
                    // The exact type check skips ComboBox subclasses; the editable DropDown combo
                    // is taken as the file-name box.
                    if (c.GetType() == typeof(ComboBox) && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown)
                    {
                        name = (ComboBox)c;
                    }
                    if (c is Button && (c.Text == "Save" || c.Text == "Open"))
                    {
                        accept = (Button)c;
                    }
                }
                if (accept == null)
                {
                    continue;
                }
                // The name the dialog suggested is kept before it is replaced, so tests can check
                // the default file name.
                SuggestedName = name.Text;
                name.Text = FilePath;
                accept.PerformClick();
            }
        }

        public T Get<T>(string field)
        {
            // GetField gives null for an unknown name, so GetValue then throws
            // NullReferenceException; a wrong T throws InvalidCastException.
            return (T)Form.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public void Set(string field, object value)
        {
            Form.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Form, value);
        }

        public object Call(string method, params object[] args)
        {
            return Form.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).Invoke(Form, args);
        }

        public List<string> Ports()
        {
            List<string> ports = new List<string>();
            foreach (KeyValuePair<string, int> item in Get<ComboBox>("portComboBox").Items)
            {
                ports.Add(item.Key);
            }
            return ports;
        }

        public void SelectPort(string port)
        {
            ComboBox box = Get<ComboBox>("portComboBox");
            for (int i = 0; i < box.Items.Count; i++)
            {
                // Compares the part before the tab; there is no break, so with several matches the
                // last is selected, and with none the selection stays as it was.
                if (((KeyValuePair<string, int>)box.Items[i]).Key.StartsWith(port + "\t"))
                {
                    box.SelectedIndex = i;
                }
            }
        }

        public void Dispose()
        {
            // settingsChanged is cleared first so closing does not show the unsaved-changes
            // prompt.
            Set("settingsChanged", false);
            Form.Close();
            Form.Dispose();
            timer.Dispose();
        }
    }
}
