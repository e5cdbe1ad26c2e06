/*
 * Fills the interface setting combo boxes from baseInfo, builds the printer port list from a
 * native string buffer, and opens, identifies and closes the printer session. LoadPortList reads
 * each port entry, gives it a type code and keeps only the codes listed in tabPageIndices.
 * DoOpenPortSetting then casts the selected entry back to a KeyValuePair, sets nowConnectionType
 * from it and opens the port. DoOpenPrinter and DoCheckPrinterID both branch on nowConnectionType.
 * sessionHandle is shared state: ClosePort calls ApiClose only while it is nonzero and clears it
 * only when the close succeeds. RefreshSettingControls and SendAllSettings then refill the
 * controls and send the setting groups, stopping at the first failure.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Management;
using BelreNia;
using Printer;

namespace BelreNia
{
    public partial class MainForm : Form
    {
        /***** BT Information enabledDisabledsetting *****/
        private void SetBT_InfoProperty()
        {
            // When the Bluetooth interface is not supported, none of the boxes below is touched,
            // so they keep whatever they were bound to before. Every item follows one pattern: an
            // enabled item binds its items list and selects the first entry, and a disabled item
            // clears the box.
            if (baseInfo.btInfo.IFSupported)
            {
                if (baseInfo.btInfo.securityMode.itemEnabled)
                {
                    // Registered in the combo box list
                    securityModeBox.DataSource = new BindingSource(baseInfo.btInfo.securityMode.items, null);
                    // Each bound entry shows its Value property as text, and SelectedIndex 0
                    // expects the items list to hold at least one entry.
                    securityModeBox.DisplayMember = "Value";
                    securityModeBox.SelectedIndex = 0;
                }
                else
                {
                    // Clearing DataSource removes a list bound for an earlier model, so a disabled
                    // item shows no stale choices.
                    securityModeBox.DataSource = null;
                }


                if (baseInfo.btInfo.inquiryResponse.itemEnabled)
                {
                    // Registered in the combo box list
                    inquiryResponseBox.DataSource = new BindingSource(baseInfo.btInfo.inquiryResponse.items, null);
                    inquiryResponseBox.DisplayMember = "Value";
                    inquiryResponseBox.SelectedIndex = 0;
                }
                else
                {
                    inquiryResponseBox.DataSource = null;
                }


                if (baseInfo.btInfo.iOSAutoConnection.itemEnabled)
                {
                    // Registered in the combo box list
                    iOSAutoConnectBox.DataSource = new BindingSource(baseInfo.btInfo.iOSAutoConnection.items, null);
                    iOSAutoConnectBox.DisplayMember = "Value";
                    iOSAutoConnectBox.SelectedIndex = 0;
                }
                else
                {
                    iOSAutoConnectBox.DataSource = null;
                }


                if (baseInfo.btInfo.profileMode.itemEnabled)
                {
                    // Registered in the combo box list
                    profileModeBox.DataSource = new BindingSource(baseInfo.btInfo.profileMode.items, null);
                    profileModeBox.DisplayMember = "Value";
                    profileModeBox.SelectedIndex = 0;
                }
                else
                {
                    profileModeBox.DataSource = null;
                }


                if (baseInfo.btInfo.associationModel.itemEnabled)
                {
                    // Registered in the combo box list
                    associationModelBox.DataSource = new BindingSource(baseInfo.btInfo.associationModel.items, null);
                    associationModelBox.DisplayMember = "Value";
                    associationModelBox.SelectedIndex = 0;
                }
                else
                {
                    associationModelBox.DataSource = null;
                }
            }
        }

        //　LAN Information enabledDisabledsetting
        private void SetLAN_InfoProperty()
        {
            // Follows the same pattern as the Bluetooth boxes, but only the DHCP setting depends
            // on the LAN info.
            if (baseInfo.lanInfo.IFSupported)
            {
                if (baseInfo.lanInfo.saveDHCPinfo.itemEnabled)
                {
                    // Registered in the combo box list
                    dhcpComboBox.DataSource = new BindingSource(baseInfo.lanInfo.saveDHCPinfo.items,null);
                    dhcpComboBox.DisplayMember = "Value";
                    dhcpComboBox.SelectedIndex = 0;
                }
                else
                {
                    dhcpComboBox.DataSource = null;
                }
            }
        }

        //　serial information enable/disable  settings
        private void SetSerialProperty()
        {
            if (baseInfo.serialInfo.IFSupported)
            {
                // Baud rate and parity are bound when enabled or when their list is non-empty, so
                // the condition reduces to itemEnabled or Count != 0. For example, disabled with 3
                // items still binds and selects the first, while disabled with 0 items clears the
                // box.
                if (baseInfo.serialInfo.baudRate.itemEnabled || ((baseInfo.serialInfo.baudRate.itemEnabled == false) && (baseInfo.serialInfo.baudRate.items.Count != 0)))
                {
                    // Add values to combo box on form
                    baudRateComboBox.DataSource = new BindingSource(baseInfo.serialInfo.baudRate.items, null);
                    baudRateComboBox.DisplayMember = "Value";
                    baudRateComboBox.SelectedIndex = 0;
                }
                else
                {
                    baudRateComboBox.DataSource = null;
                }

                if (baseInfo.serialInfo.parity.itemEnabled || ((baseInfo.serialInfo.parity.itemEnabled == false) && (baseInfo.serialInfo.parity.items.Count != 0)))
                {
                    // Add values to combo box on form
                    parityComboBox.DataSource = new BindingSource(baseInfo.serialInfo.parity.items, null);
                    parityComboBox.DisplayMember = "Value";
                    parityComboBox.SelectedIndex = 0;
                }
                else
                {
                    parityComboBox.DataSource = null;
                }

                // The remaining serial items use the plain itemEnabled test, so a disabled item is
                // cleared even if its list has entries.
                if (baseInfo.serialInfo.busyConditions.itemEnabled)
                {
                    // Add values to combo box on form
                    busyConditionsComboBox.DataSource = new BindingSource(baseInfo.serialInfo.busyConditions.items, null);
                    busyConditionsComboBox.DisplayMember = "Value";
                    busyConditionsComboBox.SelectedIndex = 0;
                }
                else
                {
                    busyConditionsComboBox.DataSource = null;
                }

                if (baseInfo.serialInfo.flowControl.itemEnabled)
                {
                    // Add values to combo box on form
                    flowControlComboBox.DataSource = new BindingSource(baseInfo.serialInfo.flowControl.items, null);
                    flowControlComboBox.DisplayMember = "Value";
                    flowControlComboBox.SelectedIndex = 0;
                }
                else
                {
                    flowControlComboBox.DataSource = null;
                }

                if (baseInfo.serialInfo.printerBusy.itemEnabled)
                {
                    // Add values to combo box on form
                    printerBusyComboBox.DataSource = new BindingSource(baseInfo.serialInfo.printerBusy.items, null);
                    printerBusyComboBox.DisplayMember = "Value";
                    printerBusyComboBox.SelectedIndex = 0;
                }
                else
                {
                    printerBusyComboBox.DataSource = null;
                }

                if (baseInfo.serialInfo.hostBusy.itemEnabled)
                {
                    // Add values to combo box on form
                    hostBusyComboBox.DataSource = new BindingSource(baseInfo.serialInfo.hostBusy.items, null);
                    hostBusyComboBox.DisplayMember = "Value";
                    hostBusyComboBox.SelectedIndex = 0;
                }
                else
                {
                    hostBusyComboBox.DataSource = null;
                }

                if (baseInfo.serialInfo.Break.itemEnabled)
                {
                    // Add values to combo box on form
                    breakComboBox.DataSource = new BindingSource(baseInfo.serialInfo.Break.items, null);
                    breakComboBox.DisplayMember = "Value";
                    breakComboBox.SelectedIndex = 0;
                }
                else
                {
                    breakComboBox.DataSource = null;
                }

                if (baseInfo.serialInfo.busyThreshold.itemEnabled)
                {
                    // Add values to combo box on form
                    busyThresholdComboBox.DataSource = new BindingSource(baseInfo.serialInfo.busyThreshold.items, null);
                    busyThresholdComboBox.DisplayMember = "Value";
                    busyThresholdComboBox.SelectedIndex = 0;
                }
                else
                {
                    busyThresholdComboBox.DataSource = null;
                }
            }
        }

        /***** Device Name Setting*****/
        private bool LoadPortList()
        {
            // isFirstRun and the port box stay false and disabled while the list is rebuilt. Only
            // the success path at the end restores them, so every early return leaves both off.
            isFirstRun = false;
            portComboBox.Enabled = false;

            string selectedName = "";
            KeyValuePair<string, int> keyVal;
            string[] box;
            bool resetFlag;

            // Get the name of the currently selected printer
            if (portComboBox.DataSource != null)
            {
                // Items are KeyValuePair<string, int> because the box is bound to a Dictionary
                // through a BindingSource below. The text before the first '(' is kept as the name
                // to find again, so "Printer A(USB001)" gives "Printer A".
                keyVal = (KeyValuePair<string, int>)portComboBox.SelectedItem;
                string tmpKey = keyVal.Key.ToString();
                box = tmpKey.Split('(');
                selectedName = box[0];
            }

            // Get Printer List
            resetFlag = defaultsRead;
            Dictionary<string, int> datasource = new Dictionary<string, int>();
            // The native buffer holds consecutive null-terminated UTF-16 strings and ends with an
            // empty one. The finally block frees it on every path inside the try, including the
            // early returns.
            IntPtr printerPointer = GetPortNameListEx();
            try
            {
                int count = 0;
                string portEntry = "";
                while (true)
                {
                    // count is an offset in UTF-16 characters, so it is doubled to get a byte
                    // offset. After a first entry "AB", count becomes 3 and the next read starts 6
                    // bytes in.
                    IntPtr p = new IntPtr(printerPointer.ToInt64() + count * 2);
                    portEntry = Marshal.PtrToStringUni(p);

                    // PtrToStringUni returns null for a zero pointer, which can only happen on the
                    // first read when the buffer pointer itself is zero.
                    if (portEntry == null)
                    {
                        break;
                    }
                    count = count + portEntry.Length + 1;

                    // End of the list
                    if (portEntry == "")
                    {
                        break;
                    }

                    int typeValue = -1;
                    string[] printerInf = portEntry.Split(fieldSeparators);
                    string portDevice = ParsePortName(portEntry);

                    // USB device paths are resolved to a model code instead of being read from the
                    // port field. If that lookup fails, the whole load stops without a message,
                    // and the buffer is still freed by finally.
                    if (portDevice.StartsWith(@"\\?\USB"))
                    {
                        BaseInfo.API_CONN usbType = default(BaseInfo.API_CONN);
                        if (!GetUsbModelCode(portDevice, ref usbType))
                        {
                            // This return leaves the port box disabled and keeps its old binding.
                            return false;  //Not registered or failed to obtain PC device information. 
                        }
                        typeValue = (int)usbType;
                    }
                    else if (printerInf.Length > 1)
                    {
                        // The second field of the entry decides the code: COM gives 2, LPT gives
                        // 1, and anything else, or an entry with no second field, gives 99.
                        string protType = printerInf[1];
                        if (protType.StartsWith("COM"))
                        {
                            typeValue = 2;
                        }
                        else if (protType.StartsWith("LPT"))
                        {
                            typeValue = 1;
                        }
                        else
                        {
                            typeValue = 99;
                        }
                    }
                    else
                    {
                        typeValue = 99;
                    }

                    // Add only supported port types
                    if (tabPageIndices.Contains(typeValue))
                    {
                        // Dictionary.Add throws on a duplicate entry string, and that exception
                        // ends up in the catch below as the generic error.
                        datasource.Add(portEntry, typeValue);
                    }
                }

                // Register printer list in combo box
                portComboBox.DataSource = null;
                // With no usable port, the box is left unbound, every action button is disabled
                // and the load reports failure.
                if (datasource.Count < 1)
                {
                    SetEnabled(false);
                    readButton.Enabled = false;
                    defaultsButton.Enabled = false;
                    loadButton.Enabled = false;
                    string message = string.Format(Properties.Resources.ERR_MSG_NO_PORT);
                    ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    return false;
                }

                readButton.Enabled = true;
                defaultsButton.Enabled = true;
                loadButton.Enabled = true;

                portComboBox.DataSource = new BindingSource(datasource, null);
                // The full entry string is shown, and the type code is kept as the value, which
                // DoOpenPortSetting later reads as nowConnectionType.
                portComboBox.DisplayMember = "Key";
                portComboBox.ValueMember = "Value";
                int newIndex = 0;
                // resetFlag becomes true only when a previously selected printer is found again,
                // so defaultsRead stays true only while the same printer remains selected.
                resetFlag = false;
                // PC device name on forms
                if (selectedName.Length != 0)
                {
                    // FindString does a case-insensitive prefix match and returns -1 when nothing
                    // matches.
                    newIndex = portComboBox.FindString(selectedName);
                    if (newIndex >= 0)
                    {
                        resetFlag = true;
                    }
                }
                // Otherwise use the name saved in the registry
                else
                {
                    // With no earlier selection, a null result from the registry lookup leaves
                    // newIndex at 0.
                    string init = AccessRegistryValue(null);
                    if (init != null)
                    {
                        newIndex = portComboBox.FindString(init);
                    }

                }
                // If no match was found, the selection falls back to the first port.
                if (newIndex < 0)
                {
                    newIndex = 0;
                }
                portComboBox.SelectedIndex = newIndex;
                defaultsRead = resetFlag;
            }
            catch
            {
                // Any exception, such as a duplicate key or a failed read, disables the controls
                // like the no-port case. Every catch in this file appends a different digit to the
                // unknown-error text, so the shown message tells which step failed.
                SetEnabled(false);
                readButton.Enabled = false;
                defaultsButton.Enabled = false;
                loadButton.Enabled = false;
                string message = string.Format((Properties.Resources.ERR_MSG_UNKNOWN) + "1", "");
                ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                return false;
            }
            finally
            {
                FreeArray(printerPointer);
            }

            // This is reached only when the list loaded and a port is selected.
            portComboBox.Enabled = true;
            isFirstRun = true;

            return true;
        }

        /***** Not supported label mark *****/
        private void AddLabelForUnsupported()
        {
            // Four hidden labels with the not-supported text are created, one on each tab page:
            // statusLabel on generalTab, messageLabel on usbTab, serialLabel on lanTab and
            // timeoutLabel on serialTab.
            statusLabel = new Label();
            statusLabel.Text = Properties.Resources.NOT_SUPPORT_IF;
            statusLabel.AutoSize = true;

            Size pageSize = generalTab.Size;
            Size size = statusLabel.PreferredSize;
            // The label is centered using the tab size at call time. For example, a tab 400 wide
            // with a label 120 wide gives x = 140, and the label is not re-centered if the tab is
            // resized later.
            int x = (int)((pageSize.Width - size.Width) / 2);
            int y = (int)((pageSize.Height - size.Height) / 2);

            statusLabel.Location = new System.Drawing.Point(x, y);
            statusLabel.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            statusLabel.Visible = false;
            generalTab.Controls.Add(statusLabel);

            messageLabel = new Label();
            messageLabel.Text = Properties.Resources.NOT_SUPPORT_IF;
            messageLabel.AutoSize = true;

            pageSize = usbTab.Size;
            size = messageLabel.PreferredSize;
            x = (int)((pageSize.Width - size.Width) / 2);
            y = (int)((pageSize.Height - size.Height) / 2);

            messageLabel.Location = new System.Drawing.Point(x, y);
            messageLabel.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            messageLabel.Visible = false;
            usbTab.Controls.Add(messageLabel);

            serialLabel = new Label();
            serialLabel.Text = Properties.Resources.NOT_SUPPORT_IF;
            serialLabel.AutoSize = true;

            pageSize = lanTab.Size;
            size = serialLabel.PreferredSize;
            x = (int)((pageSize.Width - size.Width) / 2);
            y = (int)((pageSize.Height - size.Height) / 2);

            serialLabel.Location = new System.Drawing.Point(x, y);
            serialLabel.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            serialLabel.Visible = false;
            lanTab.Controls.Add(serialLabel);

            timeoutLabel = new Label();
            timeoutLabel.Text = Properties.Resources.NOT_SUPPORT_IF;
            timeoutLabel.AutoSize = true;

            pageSize = serialTab.Size;
            size = timeoutLabel.PreferredSize;
            x = (int)((pageSize.Width - size.Width) / 2);
            y = (int)((pageSize.Height - size.Height) / 2);

            timeoutLabel.Location = new System.Drawing.Point(x, y);
            timeoutLabel.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            timeoutLabel.Visible = false;
            serialTab.Controls.Add(timeoutLabel);
        }

        /***** Open printer *****/
        private bool DoOpenPrinter()
        {
            try
            {
                int ret = -1;

                // Enable control function
                if (nowConnectionType == 3)
                {
                    // Only connection type 3 makes this call. Every other type returns true
                    // without contacting the printer.
                    ret = ApiControlFeature(128, 0, 0);
                    if (ret != 0)
                    {
                        // A result of -100 gets the model-ID message and any other nonzero result
                        // gets the port-setting message. Both messages include the code.
                        if (ret == -100)
                        {
                            string message = string.Format((Properties.Resources.ERR_MSG_MODELID) + "2", ret);
                            ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        }
                        else 
                        {
                            string message = string.Format((Properties.Resources.ERR_MSG_PORT_SET_FAILED) + "2", ret);
                            ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        }

                        return false;
                    }
                }

                return true;
            }
            catch (System.Exception)
            {
                string message = string.Format((Properties.Resources.ERR_MSG_UNKNOWN) + "3", "");
                ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                return false;
            }
        }

        private bool DoOpenPortSetting()
        {
            int ret = 0;
            try
            {
                // An open session is closed first. sessionHandle is then cleared even if the close
                // failed, so the new open starts from zero.
                if (sessionHandle != 0)
                {
                    ClosePort();
                    sessionHandle = 0;
                }

                // Unboxing a null SelectedItem throws, so opening with nothing selected reaches
                // the catch with the generic error.
                selectedPort = (KeyValuePair<string, int>)portComboBox.SelectedItem;
                string port = ParsePortName(selectedPort.Key.ToString());
                // nowConnectionType is set before the open, so it already reflects the new port
                // even when ApiOpen fails.
                nowConnectionType = selectedPort.Value;

                ret = ApiOpen(port);
                if (ret != 0)
                {
                    string message = string.Format((Properties.Resources.ERR_MSG_OPENPRINTER) + "2", ret);
                    ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    // ClosePort acts only if sessionHandle is nonzero at this point.
                    ClosePort();
                    return false;
                }
                return true;
            }
            catch
            {
                string message = string.Format((Properties.Resources.ERR_MSG_UNKNOWN) + "4", "");
                ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                return false;
            }
        }

        /***** Port close *****/
        private void ClosePort()
        {
            try
            {
                int ret = 0;
                if (sessionHandle != 0)
                {
                    // When ApiClose returns nonzero, sessionHandle is kept, so a later ClosePort
                    // tries again.
                    ret = ApiClose();
                    if (ret == 0)
                    {
                        sessionHandle = 0;
                    }
                }
            }
            catch
            {
                string message = string.Format((Properties.Resources.ERR_MSG_UNKNOWN) + "5", "");
                ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                return;
            }
        }

        /***** Check printer connection and printer ​​type ***/
        private bool DoCheckPrinterID()
        {
            int result;
            string message = "";
            string printerID = "";
            string typeID = "";
            try
            {
                // Makes at most two attempts. Only a failure on the first attempt, other than
                // -110, triggers a reset and a retry.
                for (int i = 0; i <= 1; i++)
                {
                    /* Printer status acquisition command transmission */
                    Command.GET_PRINTER_ID[2] = 0x01;
                    QueueCommand(Command.GET_PRINTER_ID, PortEntry.DM_ID_DEVS_QRPRO_PRINTER_ID);
                    Command.GET_PRINTER_ID[2] = 0x02;
                    QueueCommand(Command.GET_PRINTER_ID, PortEntry.DM_ID_DEVS_QRPRO_PRODUCT_SERIAL_NUMBER);

                    // Success skips the remaining retry handling and goes on to parse the replies.
                    if (SendAndReceive(out result, 0))
                    {
                        break;
                    }

                    // A -110 result ends the check at once, without a reset.
                    if (result == -110)
                    {
                        message = string.Format("{0}\r\n{1}\r\n(6:{2})", Properties.Resources.ERR_MSG_NORESPONSE, Properties.Resources.ERR_MSG_OFFLINE, result);
                        ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        return false;
                    }
                    else if (i == 0)
                    {
                        // On a first-attempt failure the printer is reset. The loop retries only
                        // if the reset returns 0 and WaitForIdle(30000) then succeeds. For
                        // example, a first send returning -5, a reset returning 0 and idle
                        // returning true lead to a second send.
                        result = ApiReset();

                        if (result == -110)
                        {
                            message = string.Format("{0}\r\n{1}\r\n(6:{2})", Properties.Resources.ERR_MSG_NORESPONSE, Properties.Resources.ERR_MSG_OFFLINE, result);
                            ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                            return false;
                        }
                        if (result == 0)
                        {
                            if (WaitForIdle(30000))
                            {
                                continue;
                            }
                            message = string.Format("{0}\r\n{1}\r\n(7)", Properties.Resources.ERR_MSG_FAILED_SEND, Properties.Resources.ERR_MSG_OFFLINE);
                            ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                            return false;
                        }
                        else
                        {
                            message = string.Format("{0}\r\n{1}\r\n(6:{2})", Properties.Resources.ERR_MSG_FAILED_SEND, Properties.Resources.ERR_MSG_OFFLINE, result);
                            ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                            return false;
                        }
                    }
                    else
                    {
                        // A failure on the second attempt always ends the check.
                        message = string.Format("{0}\r\n{1}\r\n(6:{2})", Properties.Resources.ERR_MSG_FAILED_SEND, Properties.Resources.ERR_MSG_OFFLINE, result);
                        ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        return false;
                    }
                }

                // Save obtained models to member variables
                ParseResponse();
                printerID = receivedData.printerID;
                typeID = receivedData.typeID;
                // Convert.ToInt32 throws on non-numeric IDs, which leads to the catch. A pair of
                // codes that TrySelectItemByCode rejects is reported with both IDs.
                if (!TrySelectItemByCode(Convert.ToInt32(printerID), Convert.ToInt32(typeID)))
                {
                    message = string.Format("{0}\r\n(8:{1}-{2})", Properties.Resources.ERR_MSG_MODELID, printerID, typeID);
                    ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    return false;
                }

                // A MOBILE_PRO setting is refined by connection type. Type 1 sends a LAN-wrapped
                // query and switches to MOBILE_PRO_L_WL only when the parsed reply leaves
                // lastMessage as "Nothing".
                if ((activeSettings == ConnectionDefaults.ConnectionSettings.MOBILE_PRO) && (nowConnectionType == 1))
                {
                    List<byte> buff = new List<byte>();
                    buff.AddRange(BuildLanCommand(0x00ff, 0x0046, new byte[0]));
                    Command.GET_PRINTER_ID[2] = 0x42;
                    buff.AddRange(Command.GET_PRINTER_ID);
                    QueueCommand(buff.ToArray(), PortEntry.DM_ID_DEVS_QRPRO_PRINTER_SERIAL_NUMBER_SAVE);

                    int lanResult;
                    if (SendAndReceive(out lanResult, 2))
                    {
                        ParseResponse();
                        if (lastMessage == "Nothing")
                        {
                            activeSettings = ConnectionDefaults.ConnectionSettings.MOBILE_PRO_L_WL;
                        }
                    }
                }
                else if ((activeSettings == ConnectionDefaults.ConnectionSettings.MOBILE_PRO) && (nowConnectionType == 0))
                {
                    // Type 0 switches directly, with no query sent.
                    activeSettings = ConnectionDefaults.ConnectionSettings.MOBILE_PRO_L_BT;
                }
                else if ((activeSettings == ConnectionDefaults.ConnectionSettings.MOBILE_PRO) && (nowConnectionType == 2))
                {
                    // Type 2 sends a Bluetooth-wrapped query. A "Nothing" reply keeps MOBILE_PRO
                    // and any other reply selects MOBILE_PRO_L_BT. If the send fails, the setting
                    // is unchanged and the check still succeeds.
                    List<byte> buff = new List<byte>();
                    buff.AddRange(BuildBluetoothCommand(0x0000, 0x0020, new byte[0]));
                    Command.GET_PRINTER_ID[2] = 0x42;
                    buff.AddRange(Command.GET_PRINTER_ID);
                    QueueCommand(buff.ToArray(), PortEntry.DM_ID_DEVS_QRPRO_PRINTER_SERIAL_NUMBER_SAVE);

                    int btResult;
                    if (SendAndReceive(out btResult, 2))
                    {
                        ParseResponse();
                        if (lastMessage == "Nothing")
                        {
                            activeSettings = ConnectionDefaults.ConnectionSettings.MOBILE_PRO;
                        }
                        else
                        {
                            activeSettings = ConnectionDefaults.ConnectionSettings.MOBILE_PRO_L_BT;
                        }
                    }
                }

                // Save in member variables
                currentPrinterId = printerID;
                currentTypeId = typeID;

                return true;
            }
            catch
            {
                message = string.Format((Properties.Resources.ERR_MSG_UNKNOWN) + "9", "");
                ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                return false;
            }
        }

        /***Get device property ***/
        private string GetDevicePropertyString(string inDeviceID)
        {
            string result = "";
            string WMIquery = "";
            ManagementObjectSearcher ms = null;
            ManagementObjectCollection moc = null;

            try
            {
                // Backslashes and single quotes are escaped for the WQL string literal, and a null
                // ID becomes empty. For example, USB\VID_1 becomes USB\\VID_1 in the query.
                WMIquery =
                    string.Format("Select * from Win32_PnPEntity Where PNPDeviceID = '{0}'", (inDeviceID ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'"));

                ms = new ManagementObjectSearcher(WMIquery);
                moc = ms.Get();

                foreach (var item in moc)
                {
                    // Only the first match is used, and no match leaves the result empty.
                    result = item["HardwareID"].ToString();
                    break;
                }
            }
            catch
            {
                // Any failure, including a missing property value, returns an empty string instead
                // of throwing.
                result = "";
                // I will fail silently
            }
            finally
            {
                // The collection and searcher are disposed whether the query succeeded or not.
                if (moc != null)
                    moc.Dispose();

                if (ms != null)
                    ms.Dispose();
            }

            return result;
        }

        /**************** Send all setting groups ****************/
        private bool SendAllSettings()
        {
            // The groups go out in a fixed order: general, LAN, USB serial number, then serial.
            // The first failure stops the sequence, so later groups are not sent, while groups
            // already sent stay applied.
            if (!SendSettingCommands())
            {
                return false;
            }

            if (!SendLanSettings())
            {
                return false;
            }

            if (!SendUsbSerialNumber())
            {
                return false;
            }

            if (!SendSerialSettings())
            {
                return false;
            }
            return true;
        }

        /**************** Refresh the setting controls ****************/
        private void RefreshSettingControls(ApplyMode mode)
        {
            // The title is always updated. Every mode except PinCodeOnly also clears the read
            // outputs and the PIN box and reapplies field limits before refilling.
            SetWindowTitle(baseInfo.defDeviceName);
            if (mode != ApplyMode.PinCodeOnly)
            {
                ClearReadOutputs(true);
                pinCodeBox.Text = "";
                ApplyFieldLimits();
            }

            switch (mode)
            {
                case ApplyMode.DeviceValues:
                    // DeviceValues restores the values read from the device, and DefaultValues
                    // fills the controls with defaults.
                    RestoreUiValues();
                    LoadLanSettings();
                    LoadUsbSettings();
                    LoadSerialSettings();
                    break;
                case ApplyMode.DefaultValues:
                    PopulateGeneralControls();
                    PopulateLanControls();
                    PopulateUsbControls();
                    PopulateSerialControls();
                    break;
                case ApplyMode.PinCodeOnly:
                    // PinCodeOnly touches only the PIN box. If the PIN item is disabled, the box
                    // keeps its current text.
                    if (baseInfo.btInfo.pinCode.itemEnabled)
                    {
                        pinCodeBox.Text = baseInfo.btInfo.pinCode.defaultVal;
                    }
                    break;
                default:
                    // An unknown mode disables the controls and skips the tab update below.
                    SetEnabled(false);
                    return;
            }

            UpdateInterfaceTabVisibility();
            SetEnabled(true);

            if (mode != ApplyMode.PinCodeOnly)
            {
                string tabTitle = "";
                // The tab whose title matches the current connection type is selected. A type with
                // no entry in optionLabels leaves the selected tab unchanged.
                if (ConnectionDefaults.optionLabels.TryGetValue(nowConnectionType, out tabTitle))
                {
                    settingsTabControl.SelectedIndex = GetTabIndexByTitle(tabTitle);
                }
            }
        }

    }
}
