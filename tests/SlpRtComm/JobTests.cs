/*
 * Runs SlpRtComm's jobs (read, apply, defaults, save and load) by pressing buttons on a FormDriver
 * form and checks the settings shown afterwards. Read selects a port and presses the read button;
 * Click pumps pending messages after each press, and Setting returns a control's text. The
 * constants are USB device paths as they appear in the port list, and StartTests reuses them.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Tests.SlpRtCommTests
{
    // SlpRtComm's jobs through its buttons, on the stand-in printers of tests/printers.conf.
    public class JobTests : IDisposable
    {
        // functions of one USB printer, as Windows names them (&MI_03 serial, &MI_00 Bluetooth)
        internal const string SerialFunction = @"\\?\USB#VID_0619&PID_0123&MI_03#6&1a2b3c&0&0003#{28d78fad-5a12-11d1-ae5b-0000f803a8c2}";
        internal const string BluetoothFunction = @"\\?\USB#VID_0619&PID_0123&MI_00#6&1a2b3c&0&0000#{28d78fad-5a12-11d1-ae5b-0000f803a8c2}";
        // the serial function of a second printer, an MP-A40J
        internal const string SerialPrinter = @"\\?\USB#VID_0619&PID_0124&MI_03#6&2b3c4d&0&0003#{28d78fad-5a12-11d1-ae5b-0000f803a8c2}";
        private readonly FormDriver app = new FormDriver();
        private readonly string folder = Path.Combine(Path.GetTempPath(), "SlpRtCommJobTests");

        public JobTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            app.Dispose();
        }

        private void Click(string button)
        {
            app.Get<Button>(button).PerformClick();
            // DoEvents lets work queued by the click run before the test reads the controls.
            Application.DoEvents();
        }

        private void Read(string port)
        {
            app.SelectPort(port);
            Click("readButton");
        }

        private string Setting(string control)
        {
            return app.Get<Control>(control).Text;
        }

        [Fact]
        public void ReadShowsThePrinterSettingsAndModel()
        {
            // A successful read shows no message, adds the model to the title after " - ", fills
            // the controls and enables the apply button.
            Read("USB1");
            Assert.Empty(app.Messages);
            Assert.Contains(" - MP-B30L", app.Form.Text);
            Assert.Equal("MP-B30L", Setting("deviceNameBox"));
            Assert.Equal("B2000001", Setting("serialHintLabel"));
            // After the read the iOS auto-connect list must have its second item selected.
            Assert.Equal(app.Get<ComboBox>("iOSAutoConnectBox").Items[1], app.Get<ComboBox>("iOSAutoConnectBox").SelectedItem);
            Assert.True(app.Get<Button>("applyButton").Enabled);
        }

        [Fact]
        public void ApplySendsTheSettingsAndDefaultShowsThePrinterDefaults()
        {
            // USB2 keeps the applied name, so the second read shows Shelf-7; the defaults button
            // then puts MP-B30L back into the box.
            Read("USB2");
            app.Get<TextBox>("deviceNameBox").Text = "Shelf-7";
            app.Answer = DialogResult.Yes;
            Click("applyButton");
            Assert.Contains("The settings were applied to the printer.", app.Messages);

            Read("USB2");
            Assert.Equal("Shelf-7", Setting("deviceNameBox"));
            Click("defaultsButton");
            Assert.Equal("MP-B30L", Setting("deviceNameBox"));
            // The PIN code button, pressed with tab 0 selected, fills the box with 0000.
            app.Get<TabControl>("settingsTabControl").SelectedIndex = 0;
            Click("pinCodeButton");
            Assert.Equal("0000", Setting("pinCodeBox"));
        }

        [Fact]
        public void SaveWritesTheSettingsFileAndLoadShowsIt()
        {
            Read("USB1");
            app.Get<TextBox>("deviceNameBox").Text = "Saved-1";
            app.FilePath = Path.Combine(folder, Guid.NewGuid() + ".bin");
            Click("saveButton");
            // The suggested name names the model and its interfaces, and the saved file is exactly
            // 390 bytes.
            Assert.Equal("slprtcomm_mpb30l_usb_bt", app.SuggestedName);
            Assert.Equal(390, new FileInfo(app.FilePath).Length);

            // Reading again replaces Saved-1 with the printer's name, so the name shown after
            // loading must come from the file.
            Read("USB1");
            Click("loadButton");
            Assert.Equal("Saved-1", Setting("deviceNameBox"));
            Assert.Contains("Loaded the settings file for MP-B30L(USB, Bluetooth).", app.Messages);
        }

        [Fact]
        public void ReadShowsTheSerialSettingsOfAUsbSerialFunctionAndApplyChangesThem()
        {
            // A serial function opens on the Serial tab with the printer's flow control, busy
            // threshold and DIP-switch baud rate.
            Read(SerialFunction);
            Assert.Empty(app.Messages);
            Assert.Equal("Serial", app.Get<TabControl>("settingsTabControl").SelectedTab.Text);
            Assert.Equal("Hardware (DTR/DSR)", Setting("flowControlComboBox"));
            Assert.Equal("3840 / 3712 bytes", Setting("busyThresholdComboBox"));
            Assert.Equal("DIP switch: 38400 bps", Setting("baudRateHintLabel"));

            // this model's baud rate follows its DIP switch; flow control is set by the tool
            app.Get<ComboBox>("flowControlComboBox").SelectedIndex = 0;
            app.Answer = DialogResult.Yes;
            Click("applyButton");
            Read(SerialFunction);
            Assert.Equal("XON/XOFF", Setting("flowControlComboBox"));
        }

        [Fact]
        public void ReadShowsTheDipSwitchBaudRateOfAUsbSerialPrinter()
        {
            // The second printer, read through its own serial function, shows the same baud-rate
            // hint without any message.
            Read(SerialPrinter);
            Assert.Empty(app.Messages);
            Assert.Equal("DIP switch: 38400 bps", Setting("baudRateHintLabel"));
        }

        [Fact]
        public void ReadShowsTheBluetoothSettingsOfAUsbBluetoothFunction()
        {
            // A Bluetooth function opens on the Bluetooth tab with its security mode and
            // association model.
            Read(BluetoothFunction);
            Assert.Empty(app.Messages);
            Assert.Equal("Bluetooth", app.Get<TabControl>("settingsTabControl").SelectedTab.Text);
            Assert.Equal("PIN code", Setting("securityModeBox"));
            Assert.Equal("Numeric Comparison", Setting("associationModelBox"));
        }
    }
}
