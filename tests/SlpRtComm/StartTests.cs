/*
 * Starts SlpRtComm two ways: in this process through FormDriver to check the port list and tab
 * order, and as a child "mono Tests.exe", where ChildProgram runs SlpRtComm's Main and prints what
 * it shows. RunChild passes an optional port name as the argument, reads all standard output and
 * requires the child to finish within 60 s.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Tests.SlpRtCommTests
{
    // SlpRtComm starts as Main starts it and lists the stand-in printer's ports (tests/printers.conf).
    public class StartTests
    {
        private static readonly string Out = Path.GetDirectoryName(typeof(StartTests).Assembly.Location);

        private static string RunChild(string workDir, string port)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "Tests.exe" + (port == null ? "" : " " + port))
            {
                WorkingDirectory = workDir,
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (Process child = Process.Start(info))
            {
                // Output is read to the end before WaitForExit, so a full output pipe cannot hold
                // the child up.
                string output = child.StandardOutput.ReadToEnd();
                Assert.True(child.WaitForExit(60000));
                return output;
            }
        }

        [Fact]
        public void MainFormListsTheStandInPorts()
        {
            using (FormDriver driver = new FormDriver())
            {
                // Each item is the port name, a tab, then the system port it maps to, in the
                // list's order.
                Assert.Equal(new[] { "COM1\tCOM1", "COM9\tCOM9", "LPT9\tLPT9", "USB1\tCOM3", "USB2\tCOM4", "USB5\tCOM5", "USB7\tCOM7", "OFF1\tCOM8", "LAN_127.0.0.1\tLPT1", "LAN2_127.0.0.1\tLPT2", JobTests.SerialFunction + "\tUSB001", JobTests.BluetoothFunction + "\tUSB002", JobTests.SerialPrinter + "\tUSB003" }, driver.Ports().ToArray());
                TabControl tabs = driver.Get<TabControl>("settingsTabControl");
                Assert.Equal(new[] { "Bluetooth", "LAN", "USB", "Serial" }, new[] { tabs.TabPages[0].Text, tabs.TabPages[1].Text, tabs.TabPages[2].Text, tabs.TabPages[3].Text });
            }
        }

        [Fact]
        public void APortNameOnTheCommandLineIsSelectedAndRead()
        {
            // A port given on the command line is selected and the list disabled, printed as
            // (fixed); the title then carries the model after " - ".
            string output = RunChild(Out, "COM9");
            Assert.Contains("port: COM9 (fixed)", output);
            Assert.Contains("title: SlpRtComm Ver.1.5.0 - ", output);
        }

        [Fact]
        public void AMissingPrinterLibraryIsReportedAsNotInstalled()
        {
            string dir = Path.Combine(Path.GetTempPath(), "SlpRtCommNoLibrary");
            Directory.CreateDirectory(dir);
            // Every file but the .so libraries is copied, so the child runs without the printer
            // library and must report it instead of showing the form.
            foreach (string file in Directory.GetFiles(Out))
            {
                if (!file.EndsWith(".so"))
                {
                    File.Copy(file, Path.Combine(dir, Path.GetFileName(file)), true);
                }
            }
            string output = RunChild(dir, null);
            Assert.Contains("message: SlpRtComm: the printer interface SlpRtApi.dll is not installed.", output);
            Assert.DoesNotContain("port:", output);
        }
    }
}
