/*
 * Moves LAN, USB serial-number and serial-port settings between the device replies held in
 * receivedData, the form's controls, and byte commands. Load methods match received strings
 * against the controls and select or fill them. Save methods turn the current selections into
 * command bytes built by BuildLanCommand or BuildSerialCommand (first argument 1, value payload)
 * and copy them into fixed fileData buffers. Send methods queue commands built with first argument
 * 0 and an empty payload, each tagged with a PortEntry id. Every group first checks
 * IsInterfaceEnabled (1 LAN, 2 USB, 3 serial) and then each item's itemEnabled flag in baseInfo,
 * while event handlers mark settingsChanged and route button clicks.
 */
namespace BelreNia
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Drawing;
    using global::System.IO;
    using global::System.Net;
    using global::System.Net.NetworkInformation;
    using global::System.Runtime.InteropServices;
    using global::System.Text;
    using global::System.Text.RegularExpressions;
    using global::System.Threading;
    using global::System.Windows.Forms;
    using global::BelreNia.Properties;

    public partial class MainForm : Form
    {
        /// <summary>
        /// Writes the LAN controls into fileData as command bytes. Nothing happens when interface 1
        /// is off, and each item is handled only when its own itemEnabled flag is set, so fileData
        /// buffers for disabled items keep their previous contents.
        /// </summary>
        private void SaveLanSettings()
        {
            try
            {
                if (!this.IsInterfaceEnabled(1))
                {
                    return;
                }
                if (this.baseInfo.lanInfo.saveDHCPinfo.itemEnabled)
                {
                    // The unboxing cast expects the combo to hold KeyValuePair<int, string> items;
                    // with nothing selected, SelectedItem is null and the cast throws, which lands
                    // in the catch below.
                    KeyValuePair<int, string> selectedItem = (KeyValuePair<int, string>) this.dhcpComboBox.SelectedItem;
                    // Only the low byte of the key is kept: key 2 gives the payload {0x02}, and
                    // key 258 (0x102) would also give {0x02}.
                    byte[] array = new byte[] { (byte) selectedItem.Key };
                    List<byte> list = this.BuildLanCommand(1, 0x45, array);
                    // List.CopyTo fills fileData.saveDHCP from index 0; it throws if the list is
                    // longer than the buffer, and bytes past the list's length keep their old
                    // values.
                    list.CopyTo(this.fileData.saveDHCP);
                }
                // An empty box skips the item; non-numeric or out-of-range text makes int.Parse
                // throw, handled by the catch.
                if (this.baseInfo.lanInfo.DHCPTimeout.itemEnabled && (this.dhcpTimeoutBox.Text.Length != 0))
                {
                    // BitConverter yields four bytes in host order (little-endian on usual Windows
                    // hosts), e.g. "300" gives {0x2C, 0x01, 0x00, 0x00}.
                    byte[] list3 = BitConverter.GetBytes(int.Parse(this.dhcpTimeoutBox.Text));
                    // Resizing to 2 keeps the two low bytes, so "300" becomes {0x2C, 0x01}; 70000
                    // (0x00011170) becomes {0x70, 0x11}, which reads back as 4464.
                    Array.Resize<byte>(ref list3, 2);
                    List<byte> list2 = this.BuildLanCommand(1, 0x44, list3);
                    list2.CopyTo(this.fileData.DHCPTimeout);
                }
                if (this.baseInfo.lanInfo.receiveTimeout.itemEnabled && (this.receiveTimeoutBox.Text.Length != 0))
                {
                    byte[] list5 = BitConverter.GetBytes(int.Parse(this.receiveTimeoutBox.Text));
                    Array.Resize<byte>(ref list5, 2);
                    // Sub-code 70 is 0x46, next to 0x44 and 0x45 used for the other two LAN items.
                    List<byte> list4 = this.BuildLanCommand(1, 70, list5);
                    list4.CopyTo(this.fileData.receiveTimeout);
                }
            }
            catch
            {
                // Any exception from the casts, parsing or copies ends up here; items already
                // copied into fileData before the failure stay written.
                string text = string.Format(Resources.ERR_MSG_UNKNOWN + @"ﾄｿ･6;ﾏﾐ9eｩ&ｴいｶz", new object[0]);
                this.ShowMessage(text, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Fills the LAN controls from the strings in receivedData, guarded by interface 1 and the
        /// per-item itemEnabled flags.
        /// </summary>
        private void LoadLanSettings()
        {
            bool enabled;
            bool flag2;
            string message;
            try
            {
                if (!this.IsInterfaceEnabled(1))
                {
                    return;
                }

                if (this.baseInfo.lanInfo.saveDHCPinfo.itemEnabled)
                {
                    // Each item key is turned into decimal text and compared with the received
                    // string, so "1" selects the item whose key is 1. There is no break, so if
                    // several keys matched, the last match wins; with no match the selection stays
                    // as it was.
                    foreach (KeyValuePair<int, string> item in dhcpComboBox.Items)
                    {
                        if (item.Key.ToString() == this.receivedData.saveDHCPInfo)
                        {
                            // FindStringExact looks up by display text, so the index chosen is
                            // that of the first item whose Value equals the matching item's Value.
                            this.dhcpComboBox.SelectedIndex = this.dhcpComboBox.FindStringExact(item.Value);
                        }
                    }
                }

                if (this.baseInfo.lanInfo.DHCPTimeout.itemEnabled)
                {
                    // An empty received value disables both the box and its label; the box text is
                    // still set, to the empty string in that case.
                    enabled = (this.receivedData.DHCPTimeout == "") ? false : true;
                    this.dhcpTimeoutBox.Enabled = enabled;
                    this.dhcpTimeoutLabel.Enabled = enabled;
                    this.dhcpTimeoutBox.Text = this.receivedData.DHCPTimeout;
                }

                if (this.baseInfo.lanInfo.receiveTimeout.itemEnabled)
                {
                    // Same rule as the DHCP timeout: an empty received value greys out the
                    // receive-timeout box and label.
                    flag2 = (this.receivedData.receiveTimeout == "") ? false : true;
                    this.receiveTimeoutBox.Enabled = flag2;
                    this.receiveTimeoutLabel.Enabled = flag2;
                    this.receiveTimeoutBox.Text = this.receivedData.receiveTimeout;
                }
            }
            catch
            {
                message = string.Format(Resources.ERR_MSG_UNKNOWN + @"ﾄｿ･6;ﾏﾐ9eｩ&ｴmûｨ", new object[0]);
                this.ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Queues one command per enabled LAN item. Returns true both when interface 1 is off and
        /// when every queue call completes; it returns false only after an exception has been
        /// caught and shown to the user.
        /// </summary>
        private bool SendLanSettings()
        {
            byte[] content;
            List<byte> list;
            byte[] buffer2;
            List<byte> list2;
            byte[] buffer3;
            List<byte> list3;
            string message;
            try
            {
                if (!this.IsInterfaceEnabled(1))
                {
                    return true;
                }
                // One empty array is shared as the payload of all three commands.
                content = new byte[0];
                if (this.baseInfo.lanInfo.saveDHCPinfo.itemEnabled)
                {
                    // Sub-codes 0x45, 0x44 and 70 (0x46) are the same ones SaveLanSettings uses
                    // for the same three items.
                    list = this.BuildLanCommand(0, 0x45, content);
                    buffer2 = list.ToArray();
                    this.QueueCommand(buffer2, PortEntry.DM_ID_DEVS_QRETH_SAVE_DHCP_OPT);
                }
                if (this.baseInfo.lanInfo.DHCPTimeout.itemEnabled)
                {
                    list2 = this.BuildLanCommand(0, 0x44, content);
                    buffer3 = list2.ToArray();
                    this.QueueCommand(buffer3, PortEntry.DM_ID_DEVS_QRETH_DHCP_TIMEOUT);
                }
                if (this.baseInfo.lanInfo.receiveTimeout.itemEnabled)
                {
                    list3 = this.BuildLanCommand(0, 70, content);
                    byte[] buffer4 = list3.ToArray();
                    this.QueueCommand(buffer4, PortEntry.DM_ID_DEVS_QRETH_ECHO_TIMEOUT);
                }
                return true;
            }
            catch
            {
                message = string.Format(Resources.ERR_MSG_UNKNOWN + @"ﾄｿ･6;ﾏﾐ9eｩ&･わ;わzλ^ﾂd倒y", new object[0]);
                this.ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                return false;
            }
        }

        /// <summary>
        /// Builds the iSerialNumber bytes in fileData from whichever serial-number radio button is
        /// checked, guarded by interface 2 and the iSerialNumber itemEnabled flag.
        /// </summary>
        private void SaveUsbSerialSettings()
        {
            try
            {
                if (!this.IsInterfaceEnabled(2))
                {
                    return;
                }
                if (this.baseInfo.usbInfo.iSerialNumber.itemEnabled)
                {
                    List<byte> list = new List<byte>();
                    // The current-serial choice writes one zero byte for each byte of
                    // Command.ISERIAL_NUM and nothing else, with no prefix and no mode byte.
                    if (this.currentSerialRadio.Checked)
                    {
                        for (int i = 0; i < Command.ISERIAL_NUM.Length; i++)
                        {
                            list.Add(0);
                        }
                    }
                    else
                    {
                        // The other choices start with the ISERIAL_NUM prefix and then add a mode
                        // byte: 0 for the printer serial, 1 plus ASCII text for typed input, 1
                        // alone for clear. Typed input and clear share mode byte 1 and differ only
                        // by the trailing text.
                        list.AddRange(Command.ISERIAL_NUM);
                        if (this.printerSerialRadio.Checked)
                        {
                            list.Add(0);
                        }
                        else if (((this.inputSerialRadio.Checked == true) && (this.inputSerialTextBox.Text.Length != 0)))
                        {
                            list.Add((Byte)1);
                            // Encoding.ASCII turns characters outside 0x00 to 0x7F into '?'
                            // (0x3F), so "AB1" becomes {0x41, 0x42, 0x31}.
                            list.AddRange(Encoding.ASCII.GetBytes(this.inputSerialTextBox.Text));
                        }
                        else if (this.clearSerialRadio.Checked)
                        {
                            list.Add(0x01);
                        }
                    }
                    // Same CopyTo rule as the LAN buffers: the list is written from index 0 and
                    // must not be longer than fileData.iSerialNumber.
                    list.CopyTo(this.fileData.iSerialNumber);
                }
            }
            catch
            {
                string text = string.Format(Resources.ERR_MSG_UNKNOWN + @"ﾄｿ･6;ﾏﾐ9eｩ&gQ倒y", new object[0]);
                this.ShowMessage(text, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Chooses a serial-number radio button from receivedData.usb_radioButtonPos and fills the
        /// two hint labels and the input box.
        /// </summary>
        private void LoadUsbSettings()
        {
            string printerSerialText = "";
            string currentSerialText = "";
            try
            {
                if (!this.IsInterfaceEnabled(2))
                {
                    return;
                }
                if (this.baseInfo.usbInfo.iSerialNumber.itemEnabled)
                {
                    // Positions 0 to 3 map to current, printer serial, input and clear. A position
                    // whose option is disabled in baseInfo, or any other value, falls back to the
                    // current-serial radio; for position 0 both paths give the same result.
                    switch (this.receivedData.usb_radioButtonPos)
                    {
                        case 0:
                            if (this.baseInfo.usbInfo.settingCurrent.itemEnabled)
                            {
                                this.currentSerialRadio.Checked = true;
                                break;
                            }
                            this.currentSerialRadio.Checked = true;
                            break;

                        case 1:
                            if (this.baseInfo.usbInfo.settingUsePrinterSerialNum.itemEnabled)
                            {
                                this.printerSerialRadio.Checked = true;
                                break;
                            }
                            this.currentSerialRadio.Checked = true;
                            break;

                        case 2:
                            if (this.baseInfo.usbInfo.settingInput.itemEnabled)
                            {
                                this.inputSerialRadio.Checked = true;
                                break;
                            }
                            this.currentSerialRadio.Checked = true;
                            break;

                        case 3:
                            if (this.baseInfo.usbInfo.settingClear.itemEnabled)
                            {
                                this.clearSerialRadio.Checked = true;
                                break;
                            }
                            this.currentSerialRadio.Checked = true;
                            break;

                        default:
                            this.currentSerialRadio.Checked = true;
                            break;
                    }
                    // An empty current serial number is shown as Resources.UNDEFINED, so the label
                    // is never left blank for this value.
                    if (this.receivedData.currentiSerialNumber == "")
                    {
                        currentSerialText = Resources.UNDEFINED;
                    }
                    else
                    {
                        currentSerialText = this.receivedData.currentiSerialNumber;
                    }
                    this.serialHintLabel.Text = currentSerialText;
                    // An empty printer serial shows UNDEFINED only when the printer-serial option
                    // is enabled; otherwise the label gets the initial empty string.
                    if (this.receivedData.printerSerialNumber == "")
                    {
                        if (this.baseInfo.usbInfo.settingUsePrinterSerialNum.itemEnabled)
                        {
                            printerSerialText = Resources.UNDEFINED;
                        }
                    }
                    else
                    {
                        printerSerialText = this.receivedData.printerSerialNumber;
                    }
                    // The printer serial number goes into inputHintLabel, and the current one went
                    // into serialHintLabel above.
                    this.inputHintLabel.Text = printerSerialText;
                    // The received input serial is copied as is, even when the input radio is not
                    // the one selected.
                    this.inputSerialTextBox.Text = this.receivedData.inputiSerialNumber;
                }
            }
            catch
            {
                string message = string.Format(Resources.ERR_MSG_UNKNOWN + @"ﾄｿ･6;ﾏﾐ9eｩ&gQmûｨ", new object[0]);
                this.ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Queues two commands when iSerialNumber is enabled: GET_PRINTER_SERIALNUM first, then the
        /// ISERIAL_NUM prefix followed by mode byte 2. Returns true when interface 2 is off;
        /// returns false only after a caught exception.
        /// </summary>
        private bool SendUsbSerialNumber()
        {
            List<byte> list;
            string message;
            try
            {
                if (!this.IsInterfaceEnabled(2))
                {
                    return true;
                }
                if (this.baseInfo.usbInfo.iSerialNumber.itemEnabled)
                {
                    this.QueueCommand(Command.GET_PRINTER_SERIALNUM, PortEntry.DM_ID_DEVS_QRCOMMON_PRODUCT_SERIAL_NUMBER);
                    list = new List<byte>();
                    list.AddRange(Command.ISERIAL_NUM);
                    // Mode byte 2 follows the same prefix that SaveUsbSerialSettings combines with
                    // modes 0 and 1.
                    list.Add(2);
                    this.QueueCommand(list.ToArray(), PortEntry.DM_ID_DEVS_QRCOMMON_CURRENT_INTERFACE);
                }
                return true;
            }
            catch
            {
                message = string.Format(Resources.ERR_MSG_UNKNOWN + @"ﾄｿ･6;ﾏﾐ9eｩ&gQわ;わzλ^ﾂd倒y", new object[0]);
                this.ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                return false;
            }
        }

        /// <summary>
        /// Selects each serial-port combo by comparing item keys, as decimal text, with the
        /// matching receivedData string, using the same no-break, match-by-display-text lookup as
        /// the DHCP combo.
        /// </summary>
        private void LoadSerialSettings()
        {
            string message;
            try
            {
                if (!this.IsInterfaceEnabled(3))
                {
                    return;
                }
                // For baud rate and parity the test comes down to itemEnabled or a non-empty items
                // list, so a disabled item with entries is still loaded. SaveSerialSettings checks
                // only itemEnabled for these two, so such an item is loaded and sent but not
                // written to fileData.
                if ((this.baseInfo.serialInfo.baudRate.itemEnabled || ((this.baseInfo.serialInfo.baudRate.itemEnabled == false) && (this.baseInfo.serialInfo.baudRate.items.Count != 0))))
                {
                    foreach (KeyValuePair<int, string> item in baudRateComboBox.Items)
                    {
                        int key = item.Key;
                        if (key.ToString() == this.receivedData.baudrate)
                        {
                            this.baudRateComboBox.SelectedIndex = this.baudRateComboBox.FindStringExact(item.Value);
                        }
                    }
                }
                if ((this.baseInfo.serialInfo.parity.itemEnabled || ((this.baseInfo.serialInfo.parity.itemEnabled == false) && (this.baseInfo.serialInfo.parity.items.Count != 0))))
                {
                    foreach (KeyValuePair<int, string> item in parityComboBox.Items)
                    {
                        int key = item.Key;
                        if (key.ToString() == this.receivedData.parity)
                        {
                            this.parityComboBox.SelectedIndex = this.parityComboBox.FindStringExact(item.Value);
                        }
                    }
                }
                // The remaining six combos are loaded only when their itemEnabled flag is set.
                if (this.baseInfo.serialInfo.busyConditions.itemEnabled)
                {
                    foreach (KeyValuePair<int, string> item in busyConditionsComboBox.Items)
                    {
                        int key = item.Key;
                        if (key.ToString() == this.receivedData.busyConditions)
                        {
                            this.busyConditionsComboBox.SelectedIndex = this.busyConditionsComboBox.FindStringExact(item.Value);
                        }
                    }
                }
                if (this.baseInfo.serialInfo.flowControl.itemEnabled)
                {
                    foreach (KeyValuePair<int, string> item in flowControlComboBox.Items)
                    {
                        int key = item.Key;
                        if (key.ToString() == this.receivedData.flowControl)
                        {
                            this.flowControlComboBox.SelectedIndex = this.flowControlComboBox.FindStringExact(item.Value);
                        }
                    }
                }
                if (this.baseInfo.serialInfo.printerBusy.itemEnabled)
                {
                    foreach (KeyValuePair<int, string> item in printerBusyComboBox.Items)
                    {
                        int key = item.Key;
                        if (key.ToString() == this.receivedData.printerBusy)
                        {
                            this.printerBusyComboBox.SelectedIndex = this.printerBusyComboBox.FindStringExact(item.Value);
                        }
                    }
                }
                if (this.baseInfo.serialInfo.hostBusy.itemEnabled)
                {
                    foreach (KeyValuePair<int, string> item in hostBusyComboBox.Items)
                    {
                        int key = item.Key;
                        if (key.ToString() == this.receivedData.hostBusy)
                        {
                            this.hostBusyComboBox.SelectedIndex = this.hostBusyComboBox.FindStringExact(item.Value);
                        }
                    }
                }
                if (this.baseInfo.serialInfo.Break.itemEnabled)
                {
                    foreach (KeyValuePair<int, string> item in breakComboBox.Items)
                    {
                        int key = item.Key;
                        if (key.ToString() == this.receivedData.Break)
                        {
                            this.breakComboBox.SelectedIndex = this.breakComboBox.FindStringExact(item.Value);
                        }
                    }
                }
                if (this.baseInfo.serialInfo.busyThreshold.itemEnabled)
                {
                    foreach (KeyValuePair<int, string> item in busyThresholdComboBox.Items)
                    {
                        if (item.Key.ToString() == this.receivedData.busyThreshold)
                        {
                            this.busyThresholdComboBox.SelectedIndex = this.busyThresholdComboBox.FindStringExact(item.Value);
                        }
                    }
                }
            }
            catch
            {
                // This message uses the same suffix as the LAN loader's error message.
                message = string.Format(Resources.ERR_MSG_UNKNOWN + @"ﾄｿ･6;ﾏﾐ9eｩ&ｴmûｨ", new object[0]);
                this.ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Queues one command per serial item, each with first argument 0 and the shared empty
        /// payload. Returns true when interface 3 is off or everything was queued, and false only
        /// after a caught exception.
        /// </summary>
        private bool SendSerialSettings()
        {
            byte[] content;
            List<byte> list;
            byte[] buffer2;
            List<byte> list2;
            byte[] buffer3;
            List<byte> list3;
            byte[] buffer4;
            List<byte> list4;
            byte[] buffer5;
            List<byte> list5;
            byte[] buffer6;
            List<byte> list6;
            byte[] buffer7;
            List<byte> list7;
            byte[] buffer8;
            List<byte> list8;
            string message;
            try
            {
                if (!this.IsInterfaceEnabled(3))
                {
                    return true;
                }
                content = new byte[0];
                // Sub-codes used: baud 8, parity 9, busy conditions 0, flow control 1, printer
                // busy 2, host busy 3, break 4, busy threshold 5. These match SaveSerialSettings.
                // Baud and parity use the wider enabled-or-has-items test.
                if ((this.baseInfo.serialInfo.baudRate.itemEnabled || ((this.baseInfo.serialInfo.baudRate.itemEnabled == false) && (this.baseInfo.serialInfo.baudRate.items.Count != 0))))
                {
                    list = this.BuildSerialCommand(0, 8, content);
                    buffer2 = list.ToArray();
                    this.QueueCommand(buffer2, PortEntry.DM_ID_DEVS_QRSER_BAUDRATE);
                }
                if ((this.baseInfo.serialInfo.parity.itemEnabled || ((this.baseInfo.serialInfo.parity.itemEnabled == false) && (this.baseInfo.serialInfo.parity.items.Count != 0))))
                {
                    list2 = this.BuildSerialCommand(0, 9, content);
                    buffer3 = list2.ToArray();
                    this.QueueCommand(buffer3, PortEntry.DM_ID_DEVS_QRSER_PARITY);
                }
                if (this.baseInfo.serialInfo.busyConditions.itemEnabled)
                {
                    list3 = this.BuildSerialCommand(0, 0, content);
                    buffer4 = list3.ToArray();
                    this.QueueCommand(buffer4, PortEntry.DM_ID_DEVS_QRSER_BUSY_CONDITIONS);
                }
                if (this.baseInfo.serialInfo.flowControl.itemEnabled)
                {
                    list4 = this.BuildSerialCommand(0, 1, content);
                    buffer5 = list4.ToArray();
                    this.QueueCommand(buffer5, PortEntry.DM_ID_DEVS_QRSER_FLOW_CONTROL);
                }
                if (this.baseInfo.serialInfo.printerBusy.itemEnabled)
                {
                    list5 = this.BuildSerialCommand(0, 2, content);
                    buffer6 = list5.ToArray();
                    this.QueueCommand(buffer6, PortEntry.DM_ID_DEVS_QRSER_PRINTER_BUSY);
                }
                if (this.baseInfo.serialInfo.hostBusy.itemEnabled)
                {
                    list6 = this.BuildSerialCommand(0, 3, content);
                    buffer7 = list6.ToArray();
                    this.QueueCommand(buffer7, PortEntry.DM_ID_DEVS_QRSER_HOST_BUSY);
                }
                if (this.baseInfo.serialInfo.Break.itemEnabled)
                {
                    list7 = this.BuildSerialCommand(0, 4, content);
                    buffer8 = list7.ToArray();
                    this.QueueCommand(buffer8, PortEntry.DM_ID_DEVS_QRSER_BREAK);
                }
                if (this.baseInfo.serialInfo.busyThreshold.itemEnabled)
                {
                    list8 = this.BuildSerialCommand(0, 5, content);
                    byte[] buffer9 = list8.ToArray();
                    this.QueueCommand(buffer9, PortEntry.DM_ID_DEVS_QRSER_BUSY_THRESHOLD);
                }
                return true;
            }
            catch
            {
                message = string.Format(Resources.ERR_MSG_UNKNOWN + @"ﾄｿ･6;ﾏﾐ9eｩ&;わvも;わzλ^ﾂd倒y", new object[0]);
                this.ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                return false;
            }
        }

        /// <summary>
        /// Writes one byte per serial combo into fileData: the low byte of the selected key,
        /// wrapped by BuildSerialCommand with first argument 1 and the sub-codes listed in
        /// SendSerialSettings.
        /// </summary>
        private void SaveSerialSettings()
        {
            KeyValuePair<int, string> selectedItem;
            byte[] buffer;
            List<byte> list;
            KeyValuePair<int, string> pair2;
            byte[] buffer2;
            List<byte> list2;
            KeyValuePair<int, string> pair3;
            byte[] buffer3;
            List<byte> list3;
            KeyValuePair<int, string> pair4;
            byte[] buffer4;
            List<byte> list4;
            KeyValuePair<int, string> pair5;
            byte[] buffer5;
            List<byte> list5;
            KeyValuePair<int, string> pair6;
            byte[] buffer6;
            List<byte> list6;
            KeyValuePair<int, string> pair7;
            byte[] buffer7;
            List<byte> list7;
            KeyValuePair<int, string> pair9;
            byte[] buffer9;
            List<byte> list9;
            string message;
            try
            {
                if (!this.IsInterfaceEnabled(3))
                {
                    return;
                }
                // Unlike the load and send paths, baud rate here needs itemEnabled itself; a
                // disabled baud item with entries is not written.
                if (this.baseInfo.serialInfo.baudRate.itemEnabled)
                {
                    // A null selection makes the cast throw; items written before that point stay
                    // in fileData.
                    selectedItem = (KeyValuePair<int, string>) this.baudRateComboBox.SelectedItem;
                    buffer = new byte[] { (byte) selectedItem.Key };
                    list = this.BuildSerialCommand(1, 8, buffer);
                    list.CopyTo(this.fileData.baudRate);
                }
                if (this.baseInfo.serialInfo.parity.itemEnabled)
                {
                    pair2 = (KeyValuePair<int, string>) this.parityComboBox.SelectedItem;
                    buffer2 = new byte[] { (byte) pair2.Key };
                    list2 = this.BuildSerialCommand(1, 9, buffer2);
                    list2.CopyTo(this.fileData.parity);
                }
                if (this.baseInfo.serialInfo.busyConditions.itemEnabled)
                {
                    pair3 = (KeyValuePair<int, string>) this.busyConditionsComboBox.SelectedItem;
                    buffer3 = new byte[] { (byte) pair3.Key };
                    list3 = this.BuildSerialCommand(1, 0, buffer3);
                    // The busy-conditions bytes are stored in fileData.busyControl.
                    list3.CopyTo(this.fileData.busyControl);
                }
                if (this.baseInfo.serialInfo.flowControl.itemEnabled)
                {
                    pair4 = (KeyValuePair<int, string>) this.flowControlComboBox.SelectedItem;
                    buffer4 = new byte[] { (byte) pair4.Key };
                    list4 = this.BuildSerialCommand(1, 1, buffer4);
                    list4.CopyTo(this.fileData.flowControl);
                }
                if (this.baseInfo.serialInfo.printerBusy.itemEnabled)
                {
                    pair5 = (KeyValuePair<int, string>) this.printerBusyComboBox.SelectedItem;
                    buffer5 = new byte[] { (byte) pair5.Key };
                    list5 = this.BuildSerialCommand(1, 2, buffer5);
                    list5.CopyTo(this.fileData.printerBusy);
                }
                if (this.baseInfo.serialInfo.hostBusy.itemEnabled)
                {
                    pair6 = (KeyValuePair<int, string>) this.hostBusyComboBox.SelectedItem;
                    buffer6 = new byte[] { (byte) pair6.Key };
                    list6 = this.BuildSerialCommand(1, 3, buffer6);
                    list6.CopyTo(this.fileData.hostBusy);
                }
                if (this.baseInfo.serialInfo.Break.itemEnabled)
                {
                    pair7 = (KeyValuePair<int, string>) this.breakComboBox.SelectedItem;
                    buffer7 = new byte[] { (byte) pair7.Key };
                    list7 = this.BuildSerialCommand(1, 4, buffer7);
                    list7.CopyTo(this.fileData.Break);
                }
                if (this.baseInfo.serialInfo.busyThreshold.itemEnabled)
                {
                    pair9 = (KeyValuePair<int, string>) this.busyThresholdComboBox.SelectedItem;
                    buffer9 = new byte[] { (byte) pair9.Key };
                    list9 = this.BuildSerialCommand(1, 5, buffer9);
                    list9.CopyTo(this.fileData.busyThreshold);
                }
            }
            catch
            {
                message = string.Format(Resources.ERR_MSG_UNKNOWN + @"ﾄｿ･6;ﾏﾐ9eｩ&;わvも;ｿ｡ﾌ瑠a", new object[0]);
                this.ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// These change handlers only set settingsChanged, which marks the form as edited.
        /// </summary>
        private void OnCurrentSerialRadioChanged(object sender, EventArgs e)
        {
            settingsChanged = true;
        }

        private void OnPrinterSerialRadioChanged(object sender, EventArgs e)
        {
            settingsChanged = true;
        }

        /// <summary>
        /// The input panel is enabled only while the input radio is checked, so the serial text can
        /// be edited only in that mode.
        /// </summary>
        private void OnInputSerialRadioChanged(object sender, EventArgs e)
        {
            if (inputSerialRadio.Checked)
            {
                inputSerialPanel.Enabled = true;
            }
            else
            {
                inputSerialPanel.Enabled = false;
            }
            settingsChanged = true;
        }

        private void OnClearSerialRadioChanged(object sender, EventArgs e)
        {
            settingsChanged = true;
        }

        private void OnInquiryResponseChanged(object sender, EventArgs e)
        {
            settingsChanged = true;
        }

        private void OnSecurityModeChanged(object sender, EventArgs e)
        {
            settingsChanged = true;
        }

        private void OnProfileModeChanged(object sender, EventArgs e)
        {
            settingsChanged = true;
        }

        private void OnIOSAutoConnectChanged(object sender, EventArgs e)
        {
            settingsChanged = true;
        }

        /// <summary>
        /// isConnected becomes true only when the first association-model entry is selected and
        /// associationOverride is 1; any other selection sets it to false.
        /// </summary>
        private void OnAssociationModelChanged(object sender, EventArgs e)
        {
            settingsChanged = true;
            if (associationModelBox.SelectedIndex == 0 && associationOverride == 1)
            {
                isConnected = true;
            }
            else
            {
                isConnected = false;
            }
        }

        private void OnDhcpChanged(object sender, EventArgs e)
        {
            settingsChanged = true;
        }

        /// <summary>
        /// The baud hint appears only when the first entry is selected and the hint has text. The
        /// non-short-circuit &amp; evaluates both sides, but with bool operands the result is the
        /// same as &amp;&amp;.
        /// </summary>
        private void OnBaudRateChanged(object sender, EventArgs e)
        {
            settingsChanged = true;
            if (baudRateComboBox.SelectedIndex == 0 & baudRateHintLabel.Text != "")
            {
                baudRateHintLabel.Visible = true;
            }
            else
            {
                baudRateHintLabel.Visible = false;
            }
        }

        /// <summary>
        /// Same rule as the baud hint: the parity hint shows only for the first entry and only when
        /// it has text.
        /// </summary>
        private void OnParityChanged(object sender, EventArgs e)
        {
            settingsChanged = true;
            if (parityComboBox.SelectedIndex == 0 & parityHintLabel.Text != "")
            {
                parityHintLabel.Visible = true;
            }
            else
            {
                parityHintLabel.Visible = false;
            }

        }

        private void OnBusyConditionsChanged(object sender, EventArgs e)
        {
            settingsChanged = true;
        }

        private void OnFlowControlChanged(object sender, EventArgs e)
        {
            settingsChanged = true;
        }

        private void OnPrinterBusyChanged(object sender, EventArgs e)
        {
            settingsChanged = true;
        }

        private void OnHostBusyChanged(object sender, EventArgs e)
        {
            settingsChanged = true;
        }

        private void OnBreakChanged(object sender, EventArgs e)
        {
            settingsChanged = true;
        }

        private void OnBusyThresholdChanged(object sender, EventArgs e)
        {
            settingsChanged = true;
        }

        /// <summary>
        /// The defaults button reuses the connect-and-load path, with ApplyMode.DefaultValues
        /// passed in.
        /// </summary>
        private void OnDefaultsClick(object sender, EventArgs e)
        {
            ConnectAndLoadSettings(ApplyMode.DefaultValues);
        }

        private void OnOpenBrowserClick(object sender, EventArgs e)
        {
            String lc_URL = String.Format(Resources.WARN_MSG_LOADBROWER);
            DialogResult rc = ShowMessage(lc_URL, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            if (rc == DialogResult.OK)
            {
                System.Diagnostics.Process.Start(@"http://" + loadedFileName);
            }
        }

        private void OnReadClick(object sender, EventArgs e)
        {
            ReadSettingsFromDevice();
        }

        private void OnApplyClick(object sender, EventArgs e)
        {
            ApplySettingsToDevice();
        }

        /// <summary>
        /// Lets the user pick a settings file, warns before replacing edits, then loads it and
        /// either reports the device it targets or resets the form.
        /// </summary>
        private void OnLoadClick(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Filter = @"Bin Image(*.bin) | *.bin | All(*.*) | *.*";
                DialogResult result = dialog.ShowDialog();
                // Update repaints the form once the dialog closes, before the load starts.
                this.Update();
                if (result == DialogResult.OK)
                {
                    String lc_message = "";
                    DialogResult result_box;
                    // When IsDifference reports edits, a Yes/No warning is shown with No as the
                    // default button; No closes the dialog and leaves the current settings as they
                    // are.
                    if (IsDifference())
                    {
                        lc_message = String.Format(Resources.WARN_MSG_FILECONTINUE);
                        result_box = ShowMessage(lc_message, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);

                        if (result_box == DialogResult.No)
                        {
                            dialog.Dispose();
                            return;
                        }
                    }
                    // On success, InitializeSetting rebuilds the controls, and the message shows
                    // baseInfo.defDeviceName with the connection names in parentheses between the
                    // two LOADED_FILE_FOR resources.
                    if (LoadSettingsFile(dialog.FileName))
                    {
                        InitializeSetting();
                        String lc_deviceName = GetConnectionNames();
                        lc_message = String.Format(Resources.LOADED_FILE_FOR1 + baseInfo.defDeviceName + String.Format(@"({0})", lc_deviceName) + Resources.LOADED_FILE_FOR2);
                        ShowMessage(lc_message, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        // When the load fails, the form is reset and disabled, the window title is
                        // cleared, and baseInfo is set to null.
                        dialog.Dispose();
                        InitializeSetting();
                        SetEnabled(false);
                        SetWindowTitle(@"");
                        baseInfo = null;
                        return;
                    }
                }
                // This Dispose runs when the dialog is cancelled and after a successful load; the
                // two early returns above dispose the dialog themselves.
                dialog.Dispose();
            }
            catch
            {
                //エラー発生時は何もしない
            }
        }
    }
}
