/*
 * Loads each Office add-in into HostForm, a Windows Forms host, clicks the button the add-in puts
 * on the Standard command bar, and checks the file the add-in writes to the temp folder and the
 * lines it logs. The constructor deletes the log and points SLP_STUB_LOG at it, so each test reads
 * only its own lines through Log(). Start can launch SlpApp from the test output folder, then
 * opens the host and returns the first button. Click puts text in the host document, selects it
 * all and clicks the button. Dispose closes the host if a test did not, and kills any SlpApp that
 * Start launched.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using OfficeHost;
using Xunit;

namespace Tests.OfficeAddInsTests
{
    // The three add-ins in the Office stand-in host, as it drives them; logs go to a file of this test.
    public class AddInTests : IDisposable
    {
        /// <summary>
        /// Folder of the test assembly; the add-in DLLs and the SlpApp program are taken from here.
        /// </summary>
        private static readonly string Out = Path.GetDirectoryName(typeof(AddInTests).Assembly.Location);
        private readonly string log = Path.Combine(Path.GetTempPath(), "AddInTests.log");
        private Process slpApp;
        private HostForm host;

        public AddInTests()
        {
            File.Delete(log);
            // Set in the process environment before Start loads an add-in; the tests read this
            // same file back through Log().
            Environment.SetEnvironmentVariable("SLP_STUB_LOG", log);
        }

        public void Dispose()
        {
            // A test may already have closed the host to check shutdown, so a disposed host is not
            // closed again.
            if (host != null && !host.IsDisposed)
            {
                host.Close();
            }
            if (slpApp != null)
            {
                // Kill is followed by WaitForExit so the next test does not find this SlpApp still
                // running; the launch-failure theory needs none running.
                slpApp.Kill();
                slpApp.WaitForExit();
            }
        }

        /// <summary>
        /// Returns the first button of the host's Standard command bar, or null when its strip has
        /// no items; the version 11 test ignores the result.
        /// </summary>
        private HostButton Start(string addIn, string kind, string version, bool withSlpApp)
        {
            if (withSlpApp)
            {
                slpApp = Process.Start(Path.Combine(Out, "SlpApp"));
            }
            host = new HostForm(Path.Combine(Out, addIn), kind, version);
            host.Show();
            // The host is activated and its document focused before DoEvents pumps pending
            // messages, so the form is up before the command bar is read.
            host.Activate();
            host.Document.Focus();
            Application.DoEvents();
            HostCommandBar standard = (HostCommandBar)host.OfficeApplication.CommandBars["Standard"];
            return standard.Strip.Items.Count == 0 ? null : ((HostControls)standard.Controls).Buttons[0];
        }

        private void Click(HostButton button, string selection)
        {
            host.Document.Text = selection;
            // The whole text is selected so the add-in sees exactly the given string as the
            // selection; DoEvents after the click lets its work run before the test checks
            // results.
            host.Document.SelectAll();
            button.Item.PerformClick();
            Application.DoEvents();
        }

        private string[] Log()
        {
            // Gives an empty array when nothing has been logged yet, because the constructor
            // deleted the file.
            return File.Exists(log) ? File.ReadAllLines(log) : new string[0];
        }

        private static string Temp(string name)
        {
            // Reads a file the add-in wrote to the temp folder, such as SlpApp.csv or SlpApp.txt;
            // throws if it does not exist.
            return File.ReadAllText(Path.Combine(Path.GetTempPath(), name));
        }

        [Fact]
        public void ExcelHandsTheSelectedCellsToSlpAppAsCsv()
        {
            HostButton button = Start("SlpImDB_Excel.dll", "Excel", "15.0", true);
            // Loading logs the connect line, and the button carries the tag SlpImDB and an
            // OnAction that names the add-in's Connect class.
            Assert.Contains("Slp6log EXCEL_INFO kInfoMessageAdExcelConnect", Log());
            Assert.Equal("SlpImDB", button.Tag);
            Assert.Equal("!<SlpImDB_Excel.Connect>", button.OnAction);
            Assert.True(button.Visible);

            // Tab separates cells and CR LF separates rows; each cell is quoted and the double
            // quote inside 1"20 is dropped, so the second row becomes "Apple","120", and every row
            // ends with CR LF.
            Click(button, "Name\tPrice\r\nApple\t1\"20");
            Assert.Equal("\"Name\",\"Price\"\r\n\"Apple\",\"120\"\r\n", Temp("SlpApp.csv"));
            // The posted message is logged with wParam 0 for Excel, while the Word test expects 3
            // and the Access test 2.
            Assert.Contains("user32 PostMessage hWnd=(nil) Msg=0x400 wParam=0 lParam=0", Log());

            host.Close();
            // Closing the host makes the add-in remove its button, and the disconnect line is the
            // last one logged.
            Assert.Empty(((HostControls)host.OfficeApplication.CommandBars["Standard"].Controls).Buttons);
            Assert.Equal("Slp6log EXCEL_INFO kInfoMessageAdExcelDisConnect", Log().Last());
        }

        [Fact]
        public void WordHandsTheSelectedTextToSlpAppAndSavesItsTemplate()
        {
            HostButton button = Start("SlpImDB_Word.dll", "Word", "14.0", true);
            Assert.Equal("!<SlpImDB_Word.Connect>", button.OnAction);

            Click(button, "Dear customer,\r\nthank you.");
            // Word writes the selected text unchanged, CR LF included, to SlpApp.txt instead of a
            // CSV.
            Assert.Equal("Dear customer,\r\nthank you.", Temp("SlpApp.txt"));
            Assert.Contains("user32 PostMessage hWnd=(nil) Msg=0x400 wParam=3 lParam=0", Log());

            host.Close();
            // Shutting down the Word host leaves the normal template saved.
            Assert.True(host.OfficeApplication.NormalTemplateSaved);
            Assert.Empty(((HostControls)host.OfficeApplication.CommandBars["Standard"].Controls).Buttons);
        }

        [Fact]
        public void WordSavesItsTemplateWhenItsButtonIsGoneAtShutdown()
        {
            HostButton button = Start("SlpImDB_Word.dll", "Word", "15.0", false);
            // The button is deleted before shutdown, so the template save is checked when the
            // add-in finds no button of its own at close.
            button.Delete(System.Reflection.Missing.Value);
            host.Close();
            Assert.True(host.OfficeApplication.NormalTemplateSaved);
        }

        [Fact]
        public void AccessHandsTheCopiedRecordsToSlpAppAsCsv()
        {
            HostButton button = Start("SlpImDB_Access.dll", "Access", "15.0", true);
            Click(button, "1\tApple\r\n2\tPear");
            // Unlike the Excel case, the Access CSV ends with an empty quoted field after the last
            // CR LF: two records are followed by "".
            Assert.Equal("\"1\",\"Apple\"\r\n\"2\",\"Pear\"\r\n\"\"", Temp("SlpApp.csv"));
            Assert.Contains("user32 PostMessage hWnd=(nil) Msg=0x400 wParam=2 lParam=0", Log());
            host.Close();
            Assert.Equal("Slp6log ACCESS_INFO kInfoMessageAdAccessDisConnect", Log().Last());
        }

        [Fact]
        public void AnEmptySelectionIsLoggedAndWritesNothing()
        {
            HostButton button = Start("SlpImDB_Excel.dll", "Excel", "15.0", true);
            // The file is seeded with "before" so the test can show that an empty selection leaves
            // it untouched.
            File.WriteAllText(Path.Combine(Path.GetTempPath(), "SlpApp.csv"), "before");
            Click(button, "");
            Assert.Contains(Log(), line => line.StartsWith("Slp6log ERR software=6 [8000] Fail to Get String"));
            Assert.Equal("before", Temp("SlpApp.csv"));
            // No PostMessage line is logged either: the add-in stops at the error.
            Assert.DoesNotContain(Log(), line => line.Contains("PostMessage"));
        }

        [Fact]
        public void AnOfficeBeforeVersion12IsLogged()
        {
            Start("SlpImDB_Word.dll", "Word", "11.0", false);
            // Version 11.0 is below 12; the Word add-in logs error 8002 with software=5.
            Assert.Contains(Log(), line => line.StartsWith("Slp6log ERR software=5 [8002]"));
        }

        [Theory]
        [InlineData("SlpImDB_Access.dll", "Access", "7")]
        [InlineData("SlpImDB_Excel.dll", "Excel", "6")]
        public void SlpAppThatCannotBeStartedIsLoggedAndTheHostGoesOn(string addIn, string kind, string software)
        {
            // the add-ins look SlpApp up by name: this test needs none running, and ends none it did not start
            Process[] running = Process.GetProcessesByName("SlpApp");
            Assert.True(running.Length == 0, "An SlpApp this test did not start is running (process " + string.Join(", ", running.Select(p => p.Id)) + "); the add-ins would find it, so this test needs none running. End it and run the test again.");
            // No SlpApp is started, so the click cannot find one and the launch fails; each add-in
            // logs its own software number (7 for Access, 6 for Excel, from the InlineData) and
            // the host window stays open.
            HostButton button = Start(addIn, kind, "15.0", false);
            Click(button, "1\tApple");
            Assert.Contains(Log(), line => line.StartsWith("Slp6log ERR software=" + software + " [8001] Failed to Launch App"));
            Assert.DoesNotContain(Log(), line => line.Contains("PostMessage"));
            Assert.False(host.IsDisposed);
            Assert.True(host.Visible);
        }
    }
}
