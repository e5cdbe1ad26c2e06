/*
 * Drives SlpRtComm's main form in this process through FormDriver and checks behaviour around the
 * settings jobs: the remembered port, confirmation messages, key filtering in text boxes, the
 * close prompt, single-instance start and telling the MOBILE_PRO models apart. Each test gets a
 * fresh FormDriver, disposed afterwards, and sets Answer before a click to choose how message
 * boxes are closed. Read selects a port and presses the read button; Type raises a key press on a
 * text box and reports whether it was accepted.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tests.SlpRtCommTests
{
    // SlpRtComm's port list, browser button, typing checks, closing, second start and model families.
    public class BehaviourTests : IDisposable
    {
        private readonly FormDriver app = new FormDriver();
        private readonly string folder = Path.Combine(Path.GetTempPath(), "SlpRtCommBehaviourTests");

        public BehaviourTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            app.Dispose();
        }

        private void Read(string port)
        {
            app.SelectPort(port);
            app.Get<Button>("readButton").PerformClick();
        }

        private bool Type(string box, char key)
        {
            KeyPressEventArgs e = new KeyPressEventArgs(key);
            // OnKeyPress is protected, so it is invoked through reflection; the box's handler
            // marks refused keys as Handled, so the method returns true for an accepted key.
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(app.Get<TextBox>(box), new object[] { e });
            return !e.Handled;
        }

        [Fact]
        public void TheChosenPortIsRememberedAndReloadAsksFirst()
        {
            app.SelectPort("USB5");
            // Selecting the port alone stores it as LastPort under the application's key in the
            // current user's registry.
            Assert.Equal("USB5", Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\ALVIRIO\SlpRtComm").GetValue("LastPort"));
            // a new start (its constructor, before a command-line port is looked for)
            using (FormDriver next = new FormDriver(false))
            {
                // A second form, created without being shown, starts with the stored port
                // selected; the item text is the port, a tab, then the system port name.
                Assert.StartsWith("USB5\t", next.Get<ComboBox>("portComboBox").Text);
            }

            // settingsChanged is set directly so the reload prompt appears; answering No records
            // only that prompt.
            app.Set("settingsChanged", true);
            app.Answer = DialogResult.No;
            app.Get<Button>("reloadButton").PerformClick();
            Assert.Equal(new[] { "The settings have changed. Refresh the port list anyway?" }, app.Messages.ToArray());
        }

        [Fact]
        public void TheLanButtonAsksBeforeOpeningThePrinterPage()
        {
            Read("LAN_127.0.0.1");
            // For a LAN port the loaded name is the address after the LAN_ prefix.
            Assert.Equal("127.0.0.1", app.Get<string>("loadedFileName"));
            app.Get<TabControl>("settingsTabControl").SelectedIndex = 1;
            // Tab 1 is the LAN tab; answering Cancel declines the browser, and only the question
            // is recorded.
            app.Answer = DialogResult.Cancel;
            app.Get<Button>("lanSettingsButton").PerformClick();
            Assert.Equal(new[] { "Open the printer's LAN settings page in the web browser?" }, app.Messages.ToArray());
        }

        [Fact]
        public void TextBoxesTakeOnlyTheirCharactersAndMarkAChange()
        {
            Read("USB1");
            Assert.False((bool)app.Call("IsDifference"));
            // '#', 'x' and '-' are refused by their boxes and leave IsDifference false; backspace
            // and a digit are accepted, and an accepted key counts as a change.
            Assert.False(Type("deviceNameBox", '#'));
            Assert.False(Type("dhcpTimeoutBox", 'x'));
            Assert.False(Type("inputSerialTextBox", '-'));
            Assert.False((bool)app.Call("IsDifference"));
            Assert.True(Type("receiveTimeoutBox", '\b'));
            Assert.True(Type("pinCodeBox", '7'));
            Assert.True((bool)app.Call("IsDifference"));
        }

        [Fact]
        public void ClosingWithUnsavedChangesAsksAndStaysOpenOnNo()
        {
            Read("USB1");
            Type("deviceNameBox", 'a');
            // Answering No to the exit prompt cancels the close, so the form is not disposed.
            app.Answer = DialogResult.No;
            app.Form.Close();
            Assert.False(app.Form.IsDisposed);
            Assert.Contains("Exit anyway?", app.Messages[0]);
        }

        [Fact]
        public void ASecondStartActivatesTheFirst()
        {
            string dir = Path.GetDirectoryName(typeof(BehaviourTests).Assembly.Location);
            string log = Path.Combine(folder, "user32.log");
            File.Delete(log);
            Environment.SetEnvironmentVariable("SLP_STUB_LOG", log);
            // Started directly rather than through the shell, in the test output folder, with the
            // program's own file name as its argument.
            ProcessStartInfo info = new ProcessStartInfo(Path.Combine(dir, "SlpRtComm"), "SlpRtComm.exe") { WorkingDirectory = dir, UseShellExecute = false };
            using (Process first = Process.Start(info))
            {
                // Waits up to 10 s (100 × 100 ms) until the process reports the name SlpRtComm,
                // then 2 s more for the first instance to settle before the second start.
                for (int i = 0; i < 100 && Process.GetProcessById(first.Id).ProcessName != "SlpRtComm"; i++)
                {
                    System.Threading.Thread.Sleep(100);
                }
                System.Threading.Thread.Sleep(2000);
                using (Process second = Process.Start(info))
                {
                    // The second instance must exit within 30 s on its own while the first keeps
                    // running; the SLP_STUB_LOG file then shows a SetForegroundWindow call.
                    Assert.True(second.WaitForExit(30000));
                }
                Assert.False(first.HasExited);
                first.Kill();
            }
            Assert.Contains("user32 SetForegroundWindow", File.ReadAllText(log));
        }

        [Fact]
        public void TheMobileProFamilyIsToldApartByItsSettings()
        {
            Read("LAN_127.0.0.1");
            // Each port gives a different family: LAN to MOBILE_PRO, LAN2 to MOBILE_PRO_L_WL, USB5
            // to MOBILE_PRO_L_BT.
            Assert.Equal("MOBILE_PRO", app.Get<object>("activeSettings").ToString());
            Read("LAN2_127.0.0.1");
            Assert.Equal("MOBILE_PRO_L_WL", app.Get<object>("activeSettings").ToString());
            Read("USB5");
            Assert.Equal("MOBILE_PRO_L_BT", app.Get<object>("activeSettings").ToString());

            // Settings read from USB5 are saved, then loaded while the LAN printer is the last one
            // read: the family comes from the file, MOBILE_PRO_L_BT, not from the printer.
            app.FilePath = Path.Combine(folder, Guid.NewGuid() + ".bin");
            app.Get<Button>("saveButton").PerformClick();
            Read("LAN_127.0.0.1");
            app.Get<Button>("loadButton").PerformClick();
            Assert.Equal("MOBILE_PRO_L_BT", app.Get<object>("activeSettings").ToString());
        }
    }
}
