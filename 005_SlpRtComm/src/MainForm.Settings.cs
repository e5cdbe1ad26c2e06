/*
 * Drives the printer settings screen. It fills the Bluetooth, LAN and USB controls from the
 * model's defaults in baseInfo, queues the commands that read those defaults from the printer,
 * checks input before applying, and copies the shown values into receivedData once they are
 * applied. IsInterfaceEnabled gates each interface: index 0 guards the Bluetooth fields, 1 LAN, 2
 * USB and 3 serial. Within an interface, each item is gated by its own itemEnabled flag. Unsaved
 * edits are tracked in settingsChanged: AcceptKey sets it, InitializeSetting clears it, and both
 * reload and closing ask before dropping a change.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BelreNia.Properties;

namespace BelreNia
{
    public partial class MainForm : Form
    {
        // 選択ポートまたは読み込んだファイルのインターフェース (BaseInfo.API_CONN)
        private int nowConnectionType;
        private Label baudRateHintLabel;
        private Label btTitleLabel;
        private ToolStripMenuItem aboutMenu;

        /// <summary>
        /// The message box is owned by this form and uses the form's own title as its caption, so
        /// every prompt here carries the same title.
        /// </summary>
        private DialogResult ShowMessage(string text, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return MessageBox.Show(this, text, Text, buttons, icon, defaultButton);
        }

        /// <summary>
        /// 機種が決まっているときだけ使える設定タブと適用・保存ボタンの有効/無効
        /// </summary>
        private void SetEnabled(bool enabled)
        {
            // The tab control and both buttons switch together, so apply and save are locked
            // whenever the settings tabs are.
            settingsTabControl.Enabled = enabled;
            applyButton.Enabled = enabled;
            saveButton.Enabled = enabled;
        }

        /// <summary>
        /// 表示中の設定がプリンターまたはファイルと一致した: 未保存の変更なし
        /// </summary>
        private void InitializeSetting()
        {
            // Only the change flag is reset; what the controls show is left as it is.
            settingsChanged = false;
        }

        private bool IsDifference()
        {
            return settingsChanged;
        }

        private void LoadSelectionLists()
        {
            SetBT_InfoProperty();
            SetLAN_InfoProperty();
            SetSerialProperty();
        }

        private void LoadCurrentValues()
        {
            // Each Populate method returns at once when its interface is off, leaving those
            // controls untouched; the bool results are ignored here.
            PopulateGeneralControls();
            PopulateLanControls();
            PopulateUsbControls();
            PopulateSerialControls();
        }

        private static void SelectDefault(ComboBox box, BaseInfo.infoList info)
        {
            int key;
            string value;
            // The default is held as text. It must parse as an integer key, and that key must be
            // in the item map. For example, defaultVal "2" with items {2: "B"} selects the entry
            // whose text is exactly "B". If any test fails, the box is left as it was.
            if (info.itemEnabled && info.items != null && int.TryParse(info.defaultVal, out key) && info.items.TryGetValue(key, out value))
            {
                // FindStringExact gives -1 when no item has that text, and setting -1 clears the
                // selection rather than keeping the old one.
                box.SelectedIndex = box.FindStringExact(value);
            }
        }

        private bool PopulateGeneralControls()
        {
            // With the Bluetooth interface off, the method reports success without touching any
            // control.
            if (!IsInterfaceEnabled(0))
            {
                return true;
            }
            // The device name is free text, so its default goes straight into the text box instead
            // of through SelectDefault.
            if (baseInfo.btInfo.deviceName.itemEnabled)
            {
                deviceNameBox.Text = baseInfo.btInfo.deviceName.defaultVal;
            }
            SelectDefault(securityModeBox, baseInfo.btInfo.securityMode);
            SelectDefault(inquiryResponseBox, baseInfo.btInfo.inquiryResponse);
            SelectDefault(iOSAutoConnectBox, baseInfo.btInfo.iOSAutoConnection);
            SelectDefault(profileModeBox, baseInfo.btInfo.profileMode);
            SelectDefault(associationModelBox, baseInfo.btInfo.associationModel);
            return true;
        }

        private bool PopulateLanControls()
        {
            if (!IsInterfaceEnabled(1))
            {
                return true;
            }
            SelectDefault(dhcpComboBox, baseInfo.lanInfo.saveDHCPinfo);
            // The timeouts are typed numbers, so their defaults are copied as text; ValidateInputs
            // later checks them against the model's bounds.
            if (baseInfo.lanInfo.DHCPTimeout.itemEnabled)
            {
                dhcpTimeoutBox.Text = baseInfo.lanInfo.DHCPTimeout.defaultVal;
            }
            if (baseInfo.lanInfo.receiveTimeout.itemEnabled)
            {
                receiveTimeoutBox.Text = baseInfo.lanInfo.receiveTimeout.defaultVal;
            }
            return true;
        }

        private bool PopulateUsbControls()
        {
            // When USB is off or the model has no serial-number item, no radio button is set, so
            // whichever one was checked before stays checked.
            if (!IsInterfaceEnabled(2) || !baseInfo.usbInfo.iSerialNumber.itemEnabled)
            {
                return true;
            }
            // The default is cast straight to the setting type; any value other than the three
            // named cases checks the clear button.
            switch ((BaseInfo.iSerialSettingType)baseInfo.usbInfo.iSerialNumber.defaultVal)
            {
                case BaseInfo.iSerialSettingType.CURRENT:
                    currentSerialRadio.Checked = true;
                    break;
                case BaseInfo.iSerialSettingType.PRN_SERIAL:
                    printerSerialRadio.Checked = true;
                    break;
                case BaseInfo.iSerialSettingType.INPUT:
                    inputSerialRadio.Checked = true;
                    break;
                default:
                    clearSerialRadio.Checked = true;
                    break;
            }
            // The typed serial text has its own flag and is loaded even when a different radio
            // button was chosen.
            if (baseInfo.usbInfo.settingInput.itemEnabled)
            {
                inputSerialTextBox.Text = baseInfo.usbInfo.settingInput.defaultVal;
            }
            return true;
        }

        private bool CheckPort()
        {
            // Short-circuit: the printer is opened only if the port-setting step succeeded.
            return DoOpenPortSetting() && DoOpenPrinter();
        }

        private void ClearDirectIoParam()
        {
            // The buffer and both counters are cleared together, so the next send starts from an
            // empty buffer with zero counts.
            outgoingBytes.Clear();
            outgoingLength = 0;
            pendingCount = 0;
        }

        /// <summary>
        /// 機種が持つ項目の初期値取得コマンドをキューに入れる
        /// </summary>
        private void InitValueCommon()
        {
            // One empty payload is shared by every built Bluetooth and LAN request: each one
            // carries only PARAM_DEFAULT and an item number.
            byte[] none = new byte[0];
            // One request is queued per enabled item, in the order shown, each paired with a
            // PortEntry ID; items whose itemEnabled is false send nothing.
            if (IsInterfaceEnabled(0))
            {
                BaseInfo.BTInfo bt = baseInfo.btInfo;
                if (bt.deviceName.itemEnabled)
                    QueueCommand(BuildBluetoothCommand(Command.PARAM_DEFAULT, Command.FW_SETTING_NUM_BT_DEVICENAME, none).ToArray(), PortEntry.DM_ID_INFO_BT_DEVICE_NAME_CURRENT);
                if (bt.securityMode.itemEnabled)
                    QueueCommand(BuildBluetoothCommand(Command.PARAM_DEFAULT, Command.FW_SETTING_NUM_BT_SECURITYMODE, none).ToArray(), PortEntry.DM_ID_INFO_BT_SECURITY_MODE_CURRENT);
                if (bt.inquiryResponse.itemEnabled)
                    QueueCommand(BuildBluetoothCommand(Command.PARAM_DEFAULT, Command.FW_SETTING_NUM_BT_INQUIRYRESPONCE, none).ToArray(), PortEntry.DM_ID_INFO_BT_INQUIRY_RESPONSE_MODE_CURRENT);
                if (bt.associationModel.itemEnabled)
                    QueueCommand(BuildBluetoothCommand(Command.PARAM_DEFAULT, Command.FW_SETTING_NUM_BT_ASSOCIATION, none).ToArray(), PortEntry.DM_ID_INFO_BT_ASSOCIATION_MODE_CURRENT);
                if (bt.iOSAutoConnection.itemEnabled)
                    QueueCommand(BuildBluetoothCommand(Command.PARAM_DEFAULT, Command.FW_SETTING_NUM_BT_IOSAUTO, none).ToArray(), PortEntry.DM_ID_INFO_BT_IOS_AUTO_CONNECT_CURRENT);
                if (bt.profileMode.itemEnabled)
                    QueueCommand(BuildBluetoothCommand(Command.PARAM_DEFAULT, Command.FW_SETTING_NUM_BT_PROFILE, none).ToArray(), PortEntry.DM_ID_INFO_BT_PROFILE_MODE_CURRENT);
                // The PIN code is queried even though PopulateGeneralControls sets no default for
                // it.
                if (bt.pinCode.itemEnabled)
                    QueueCommand(BuildBluetoothCommand(Command.PARAM_DEFAULT, Command.FW_SETTING_NUM_BT_PINCODE, none).ToArray(), PortEntry.DM_ID_INFO_BT_PIN_CODE_CURRENT);
            }
            if (IsInterfaceEnabled(1))
            {
                BaseInfo.LANInfo lan = baseInfo.lanInfo;
                if (lan.DHCPTimeout.itemEnabled)
                    QueueCommand(BuildLanCommand(Command.PARAM_DEFAULT, Command.FW_SETTING_NUM_WL_DHCPTIMEOUT, none).ToArray(), PortEntry.DM_ID_INFO_ETH_DHCP_TIMEOUT_CURRENT);
                if (lan.receiveTimeout.itemEnabled)
                    QueueCommand(BuildLanCommand(Command.PARAM_DEFAULT, Command.FW_SETTING_NUM_WL_RECEIVETIMEOUT, none).ToArray(), PortEntry.DM_ID_INFO_ETH_UNKNOWN4_CURRENT);
                if (lan.saveDHCPinfo.itemEnabled)
                    QueueCommand(BuildLanCommand(Command.PARAM_DEFAULT, Command.FW_SETTING_NUM_WL_SAVEDHCP, none).ToArray(), PortEntry.DM_ID_INFO_ETH_SAVE_OPT_CURRENT);
            }
            // USB and serial use ready-made byte commands from Command instead of built ones.
            if (IsInterfaceEnabled(2) && baseInfo.usbInfo.iSerialNumber.itemEnabled)
            {
                QueueCommand(Command.GET_DEFAULT_ISERIALNUM, PortEntry.DM_ID_INFO_USB_INTERFACE_CURRENT);
            }
            // Serial has no per-item flag: whenever its interface is on, its request is queued.
            if (IsInterfaceEnabled(3))
            {
                QueueCommand(Command.GET_DEFAULT_SWDIP, PortEntry.DM_ID_INFO_SERIAL_INTERFACE_CURRENT);
            }
        }

        /// <summary>
        /// 適用前の入力チェック。不正な項目があればそのタブを選んでフォーカスする
        /// </summary>
        private bool ValidateInputs(bool showMessage)
        {
            ComboBox comboBox;
            string label;
            // Combo box selections are checked first; the first missing one ends validation, and
            // its tab is selected.
            if (!ValidateRequiredSelections(out comboBox, out label))
            {
                return InvalidInput(showMessage, label, GetTabIndexForComboBox(comboBox), comboBox);
            }

            // textBox serves as a found flag. The first failing text field is kept and later
            // checks are skipped, so at most one field is reported, in the order Bluetooth, LAN,
            // USB.
            TextBox textBox = null;
            string name = null;
            if (IsInterfaceEnabled(0))
            {
                // Lengths must fall within the model's inclusive bounds. With bounds 1 and 20, an
                // empty name or a 21-character one fails. The PIN is checked only when it is
                // non-empty, so an empty PIN passes.
                if (baseInfo.btInfo.deviceName.itemEnabled && !InRange(deviceNameBox.Text.Length, baseInfo.BTDeviceNameChrMin, baseInfo.BTDeviceNameChrMax))
                {
                    textBox = deviceNameBox;
                    name = deviceNameLabel.Text;
                }
                else if (baseInfo.btInfo.pinCode.itemEnabled && pinCodeBox.Text.Length != 0 && !InRange(pinCodeBox.Text.Length, baseInfo.pinCodeChrMin, baseInfo.pinCodeChrMax))
                {
                    textBox = pinCodeBox;
                    name = pinCodeLabel.Text;
                }
            }
            if (textBox == null && IsInterfaceEnabled(1))
            {
                // Each timeout must parse as an integer within inclusive bounds. Text such as ""
                // or "abc" fails to parse and so fails the check, and bounds 0 to 60 would reject
                // "61".
                if (baseInfo.lanInfo.DHCPTimeout.itemEnabled && !IsNumberInRange(dhcpTimeoutBox.Text, baseInfo.DHCPTimeValMin, baseInfo.DHCPTimeValMax))
                {
                    textBox = dhcpTimeoutBox;
                    name = dhcpTimeoutLabel.Text;
                }
                else if (baseInfo.lanInfo.receiveTimeout.itemEnabled && !IsNumberInRange(receiveTimeoutBox.Text, baseInfo.ReceiveTimeoutValMin, baseInfo.ReceiveTimeoutValMax))
                {
                    textBox = receiveTimeoutBox;
                    name = receiveTimeoutLabel.Text;
                }
            }
            // A typed serial number is required only when its radio button is chosen, and it is
            // checked only for being non-empty.
            if (textBox == null && IsInterfaceEnabled(2) && inputSerialRadio.Checked && inputSerialTextBox.Text.Length == 0)
            {
                textBox = inputSerialTextBox;
                name = Resources.LABEL_ISERIAL;
            }
            if (textBox != null)
            {
                return InvalidInput(showMessage, name, GetTabIndexForTextBox(textBox), textBox);
            }
            return true;
        }

        private static bool InRange(int value, int min, int max)
        {
            // Both ends are inclusive: InRange(5, 5, 10) is true and InRange(11, 5, 10) is false.
            return value >= min && value <= max;
        }

        private static bool IsNumberInRange(string text, int min, int max)
        {
            int value;
            // Text that does not parse, including an empty box or a number too large for int,
            // fails without throwing.
            return int.TryParse(text, out value) && InRange(value, min, max);
        }

        private bool InvalidInput(bool showMessage, string label, int tabIndex, Control control)
        {
            // Even with the message suppressed, the tab still switches, the control still gets
            // focus, and false is still returned.
            if (showMessage)
            {
                ShowMessage(string.Format(Resources.ERR_MSG_INVALIDINPUT, label), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            // The tab is selected before focusing, because a control on a tab page that is not
            // shown is not visible and cannot take focus.
            settingsTabControl.SelectedIndex = tabIndex;
            control.Focus();
            return false;
        }

        /// <summary>
        /// 適用に成功した: プリンターは画面の値を持っている
        /// </summary>
        private void SetPrinterDataFromDisplay()
        {
            // receivedData is overwritten with the displayed values rather than values read back,
            // so afterwards it matches the screen.
            receivedData.connectType = nowConnectionType;
            receivedData.deviceName = deviceNameBox.Text;
            receivedData.securityMode = SelectedKey(securityModeBox);
            receivedData.inquiryReponse = SelectedKey(inquiryResponseBox);
            receivedData.iOSAutoConnect = SelectedKey(iOSAutoConnectBox);
            receivedData.profileMode = SelectedKey(profileModeBox);
            receivedData.associationModel = SelectedKey(associationModelBox);
            receivedData.saveDHCPInfo = SelectedKey(dhcpComboBox);
            receivedData.DHCPTimeout = dhcpTimeoutBox.Text;
            receivedData.receiveTimeout = receiveTimeoutBox.Text;
            // The checked radio button becomes a position: current 0, printer serial 1, input 2,
            // clear 3. With none checked, it falls back to 0, the same as current.
            receivedData.usb_radioButtonPos = currentSerialRadio.Checked ? 0 : printerSerialRadio.Checked ? 1 : inputSerialRadio.Checked ? 2 : clearSerialRadio.Checked ? 3 : 0;
            receivedData.inputiSerialNumber = inputSerialTextBox.Text;
            // Each combo box is stored as its selected key in text form, or "" when nothing
            // suitable is selected.
            receivedData.baudrate = SelectedKey(baudRateComboBox);
            receivedData.parity = SelectedKey(parityComboBox);
            receivedData.busyConditions = SelectedKey(busyConditionsComboBox);
            receivedData.flowControl = SelectedKey(flowControlComboBox);
            receivedData.printerBusy = SelectedKey(printerBusyComboBox);
            receivedData.hostBusy = SelectedKey(hostBusyComboBox);
            receivedData.Break = SelectedKey(breakComboBox);
            receivedData.busyThreshold = SelectedKey(busyThresholdComboBox);
        }

        private static string SelectedKey(ComboBox box)
        {
            // Only items of type KeyValuePair<int, string> count. A null selection or an item of
            // another type gives "", and key 3 gives "3".
            return box.SelectedItem is KeyValuePair<int, string> ? ((KeyValuePair<int, string>)box.SelectedItem).Key.ToString() : "";
        }

        /// <summary>
        /// LANポート名の中のホストアドレス (LAN設定ページのURL)
        /// </summary>
        private string NormalizePortName(string port)
        {
            IPAddress address;
            Match match = Regex.Match(port, @"\d{1,3}(\.\d{1,3}){3}");
            if (match.Success && IPAddress.TryParse(match.Value, out address))
            {
                return address.ToString();
            }
            return port;
        }

        /// <summary>
        /// USBデバイスパスからインターフェースを取得する(PCに登録されていないデバイスはfalse)
        /// </summary>
        private bool GetUsbModelCode(string devicePath, ref BaseInfo.API_CONN modelCode)
        {
            // \\?\USB#VID_xxxx&PID_xxxx#serial#{guid} -> USB\VID_xxxx&PID_xxxx\serial
            string[] parts = devicePath.Substring(4).Split('#');
            // Skipping the four-character prefix, "\\?\USB#VID_1234&PID_5678#ABC#{guid}" splits
            // into USB, VID_1234&PID_5678, ABC and the braced GUID; fewer than three parts is
            // rejected.
            if (parts.Length < 3)
            {
                return false;
            }
            // The first three parts are rejoined with backslashes into a PnP device ID. An empty
            // answer means the PC has no such device, so false is returned and modelCode is left
            // unchanged.
            if (GetDevicePropertyString(parts[0] + "\\" + parts[1] + "\\" + parts[2]) == "")
            {
                return false;
            }
            // 複合デバイスの機能番号(&MI_xx)はパスの2番目の部分にある
            int mi = parts[1].IndexOf("&MI_", StringComparison.OrdinalIgnoreCase);
            // Without &MI_ the device counts as plain USB; otherwise the two characters after &MI_
            // are read as hex, so "&MI_01" gives 1.
            int code = mi < 0 ? (int)BaseInfo.API_CONN.USB : Convert.ToInt32(parts[1].Substring(mi + 4, 2), 16);
            // A number that is not a defined API_CONN value is rejected, so modelCode only ever
            // receives a defined member.
            if (!Enum.IsDefined(typeof(BaseInfo.API_CONN), code))
            {
                return false;
            }
            modelCode = (BaseInfo.API_CONN)code;
            return true;
        }

        private void ShowPrinterId()
        {
            SetWindowTitle(currentPrinterId + "-" + currentTypeId);
        }

        private void OnDeviceNameKeyPress(object sender, KeyPressEventArgs e)
        {
            // The device name and the PIN share the same character rule, IsValidBtNameChar.
            AcceptKey(e, IsValidBtNameChar(e.KeyChar));
        }

        private void OnPinCodeKeyPress(object sender, KeyPressEventArgs e)
        {
            AcceptKey(e, IsValidBtNameChar(e.KeyChar));
        }

        private void OnDhcpTimeoutKeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits and backspace get through. Pasted text raises no KeyPress, so
            // ValidateInputs still checks the value.
            AcceptKey(e, char.IsDigit(e.KeyChar) || e.KeyChar == '\b');
        }

        private void OnReceiveTimeoutKeyPress(object sender, KeyPressEventArgs e)
        {
            AcceptKey(e, char.IsDigit(e.KeyChar) || e.KeyChar == '\b');
        }

        private void OnInputSerialKeyPress(object sender, KeyPressEventArgs e)
        {
            // The allowed characters come from the model's OKchar_ISERIAL string, and backspace is
            // also allowed.
            AcceptKey(e, baseInfo.OKchar_ISERIAL.Contains(e.KeyChar.ToString()) || e.KeyChar == '\b');
        }

        private void AcceptKey(KeyPressEventArgs e, bool accepted)
        {
            // Setting Handled to true drops the key. Every accepted key, backspace included, marks
            // the settings as changed, even if the text ends up the same.
            e.Handled = !accepted;
            if (accepted)
            {
                settingsChanged = true;
            }
        }

        private void OnPinCodeClick(object sender, EventArgs e)
        {
            // The PIN button reuses the connect-and-load path, limited by ApplyMode.PinCodeOnly.
            ConnectAndLoadSettings(ApplyMode.PinCodeOnly);
        }

        private void OnReloadClick(object sender, EventArgs e)
        {
            if (IsDifference())
            {
                // No is the default button, so pressing Enter keeps the unsaved edits and skips
                // the reload.
                DialogResult res = ShowMessage(Resources.WARN_MSG_PORTLIST_REFRESH, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                if (res == DialogResult.No)
                {
                    return;
                }
            }
            LoadPortList();
        }

        private void OnPortChanged(object sender, EventArgs e)
        {
            // The registry is read only during the first run and only for port entries of type
            // KeyValuePair<string, int>; otherwise a port change does nothing here.
            if (isFirstRun && portComboBox.SelectedItem is KeyValuePair<string, int>)
            {
                AccessRegistryValue(ParsePortName(((KeyValuePair<string, int>)portComboBox.SelectedItem).Key));
            }
        }

        private void OnSaveClick(object sender, EventArgs e)
        {
            SaveSettingsAs();
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            if (IsDifference())
            {
                // The two message parts form one prompt. No is the default, and choosing it
                // cancels the close and leaves the port open.
                DialogResult res = ShowMessage(Resources.WARN_MSG_EXITCONTINUE1 + Resources.WARN_MSG_EXITCONTINUE2, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                if (res == DialogResult.No)
                {
                    e.Cancel = true;
                    return;
                }
            }
            // The port is closed only when the form really closes: either nothing was changed or
            // the prompt was answered Yes.
            ClosePort();
        }
    }
}
