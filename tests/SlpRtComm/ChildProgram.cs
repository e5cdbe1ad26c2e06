/*
 * Runs SlpRtComm's real entry point in this process while a 200 ms timer watches its windows. On
 * each tick the timer closes any message box with OK and prints its text on one line, then looks
 * for the first visible form with a portComboBox field. For that form it prints the title and the
 * selected port, marking a disabled list as fixed, clears settingsChanged so closing does not
 * prompt, and closes it. StartTests reads this output.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace Tests.SlpRtCommTests
{
    // Test helper: "mono Tests.exe [port]" starts SlpRtComm's Main in this process, prints the text of each
    // message box it shows and the main window's port state, then closes them.
    internal static class ChildProgram
    {
        [STAThread]
        private static void Main()
        {
            Assembly app = Assembly.Load("SlpRtComm");
            Timer timer = new Timer { Interval = 200 };
            List<string> messages = new List<string>();
            timer.Tick += (s, e) =>
            {
                FormDriver.AnswerMessageBoxes(messages, DialogResult.OK);
                foreach (string m in messages)
                {
                    Console.WriteLine("message: " + m.Replace("\r\n", " "));
                }
                messages.Clear();
                foreach (Form f in Application.OpenForms)
                {
                    FieldInfo port = f.GetType().GetField("portComboBox", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (port != null && f.Visible)
                    {
                        ComboBox box = (ComboBox)port.GetValue(f);
                        Console.WriteLine("title: " + f.Text);
                        Console.WriteLine("port: " + box.Text.Split('\t')[0] + (box.Enabled ? "" : " (fixed)"));
                        f.GetType().GetField("settingsChanged", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(f, false);
                        f.Close();
                        return;
                    }
                }
            };
            timer.Start();
            // The timer starts first so its ticks are handled while the non-public static Main,
            // found by reflection, runs.
            app.GetType("SingleInstance.InstanceActivator").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }
    }
}
