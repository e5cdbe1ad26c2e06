/*
 * Checks the messages and button states SlpRtComm shows when a job fails: a printer that does not
 * answer, settings files of the wrong size or printer, an invalid input, and settings applied to a
 * different printer. Each test drives a fresh FormDriver. Click selects a port when one is given
 * and presses a button; SavedFile reads USB1 and saves its settings to a new file in the temp
 * folder, returning the path.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Tests.SlpRtCommTests
{
    // The error paths SlpRtComm's jobs rest on (stand-in printers of tests/printers.conf).
    public class ErrorTests : IDisposable
    {
        private readonly FormDriver app = new FormDriver();
        private readonly string folder = Path.Combine(Path.GetTempPath(), "SlpRtCommErrorTests");

        public ErrorTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            app.Dispose();
        }

        private void Click(string port, string button)
        {
            if (port != null)
            {
                app.SelectPort(port);
            }
            app.Get<Button>(button).PerformClick();
        }

        private string SavedFile()
        {
            Click("USB1", "readButton");
            app.FilePath = Path.Combine(folder, Guid.NewGuid() + ".bin");
            Click(null, "saveButton");
            return app.FilePath;
        }

        [Fact]
        public void APrinterThatDoesNotAnswerIsReported()
        {
            Click("OFF1", "readButton");
            // Carriage returns are stripped so the expected text needs only \n; after the failed
            // read the apply button stays disabled.
            Assert.Equal(new[] { "Check that the printer is on and connected.\n(S5: status 80000000)" }, app.Messages.ConvertAll(m => m.Replace("\r", "")).ToArray());
            Assert.False(app.Get<Button>("applyButton").Enabled);
        }

        [Fact]
        public void AFileOfAnotherPrinterIsRefused()
        {
            byte[] data = File.ReadAllBytes(SavedFile());
            // Bytes 12 and 13 of a saved file are overwritten; the file keeps its size, so only
            // the printer check can refuse it.
            data[12] = 4;
            data[13] = 13;   // printer ID 77: no model has it
            File.WriteAllBytes(app.FilePath, data);
            Click(null, "loadButton");
            // The last message is checked, as the earlier read and save may have left messages of
            // their own.
            Assert.Equal("This settings file is not for a printer that SlpRtComm supports.", app.Messages[app.Messages.Count - 1]);
        }

        [Fact]
        public void AFileOfTheWrongSizeIsRefused()
        {
            app.FilePath = Path.Combine(folder, "short.bin");
            // A 100-byte file: the size check refuses it, and that is the only message.
            File.WriteAllBytes(app.FilePath, new byte[100]);
            Click("USB1", "loadButton");
            Assert.Equal(new[] { "The settings file has the wrong size." }, app.Messages.ToArray());
        }

        [Fact]
        public void AnInvalidInputStopsApply()
        {
            Click("USB1", "readButton");
            // "x" fails the device name check; Apply reports the field by its label and leaves the
            // tab control on tab 0.
            app.Get<TextBox>("deviceNameBox").Text = "x";
            Click(null, "applyButton");
            Assert.Equal(new[] { "The value of \"Device name\" is not valid." }, app.Messages.ToArray());
            Assert.Equal(0, app.Get<TabControl>("settingsTabControl").SelectedIndex);
        }

        [Fact]
        public void SettingsOfOnePrinterAreNotAppliedToAnother()
        {
            Click("USB1", "readButton");
            // Yes answers the apply prompt; the settings read from USB1 are then refused for the
            // LAN printer.
            app.Answer = DialogResult.Yes;
            Click("LAN_127.0.0.1", "applyButton");
            Assert.Equal("These settings belong to another printer. Read the settings of this printer first.", app.Messages[app.Messages.Count - 1]);
        }
    }
}
