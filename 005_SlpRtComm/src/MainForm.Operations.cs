/*
 * Connects the printer settings form to the device and to a native monitoring API. The model
 * profile in baseInfo drives which combo boxes are filled and checked, and which interface panels
 * are shown. The Api* wrappers and WaitForIdle all pass the sessionHandle that ApiOpen stores, so
 * ApiOpen has to succeed first; when a wrapper's call throws, it returns -430. The Build*Command
 * helpers frame interface-info payloads, and the nibble helpers convert integers to and from
 * one-hex-digit-per-byte arrays. The read, initialize and apply flows share one pattern: ask the
 * user to confirm, run ApplyAction, then refresh or write the controls and reset the change
 * baseline with receivedData.InitSettings and InitializeSetting.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Management;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.Net.NetworkInformation;
using System.Linq;
using BelreNia;
using Printer;
using SerialPrinterProfiles;
using PrinterProfiles;

namespace BelreNia
{
    public partial class MainForm : Form
    {

        /// <summary>
        /// Selects in each serial combo box the text that the profile maps from that field's
        /// default value. It returns true at once when IsInterfaceEnabled(3) is false. It returns
        /// false only after an exception, which it reports in a message box.
        /// </summary>
        private bool PopulateSerialControls()
        {

            try
            {

                // When this returns true, the serial fields are left untouched and the method
                // still reports success.
                if (!IsInterfaceEnabled(3))
                {
                    return true;
                }


                // The condition reduces to itemEnabled or a non-empty item list, so baud rate and
                // parity are selected even when they are not editable. All the fields below are
                // applied only when itemEnabled is set.
                if (baseInfo.serialInfo.baudRate.itemEnabled || (!baseInfo.serialInfo.baudRate.itemEnabled && (baseInfo.serialInfo.baudRate.items.Count > 0)))
                {
                    string prnBaudRate = "";
                    // defaultVal goes through Convert.ToInt32 to become the dictionary key, and a
                    // non-numeric value throws into the catch below. With items {3:"A"} and
                    // defaultVal 3, the box selects the entry whose text is exactly "A". If that
                    // text is not in the box, FindStringExact gives -1 and the selection is
                    // cleared. If the key is absent, the box keeps whatever it had.
                    if (baseInfo.serialInfo.baudRate.items.TryGetValue(Convert.ToInt32(baseInfo.serialInfo.baudRate.defaultVal), out prnBaudRate))
                    {
                        baudRateComboBox.SelectedIndex = baudRateComboBox.FindStringExact(prnBaudRate);
                    }
                }
                if (baseInfo.serialInfo.parity.itemEnabled || (!baseInfo.serialInfo.parity.itemEnabled && (baseInfo.serialInfo.parity.items.Count > 0)))
                {
                    string prnParity = "";
                    if (baseInfo.serialInfo.parity.items.TryGetValue(Convert.ToInt32(baseInfo.serialInfo.parity.defaultVal), out prnParity))
                    {
                        parityComboBox.SelectedIndex = parityComboBox.FindStringExact(prnParity);
                    }
                }
                if (baseInfo.serialInfo.busyConditions.itemEnabled)
                {
                    string prnbusyCond = "";
                    if (baseInfo.serialInfo.busyConditions.items.TryGetValue(Convert.ToInt32(baseInfo.serialInfo.busyConditions.defaultVal), out prnbusyCond))
                    {
                        busyConditionsComboBox.SelectedIndex = busyConditionsComboBox.FindStringExact(prnbusyCond);
                    }
                }
                if (baseInfo.serialInfo.flowControl.itemEnabled)
                {
                    string prnFlowCont = "";
                    if (baseInfo.serialInfo.flowControl.items.TryGetValue(Convert.ToInt32(baseInfo.serialInfo.flowControl.defaultVal), out prnFlowCont))
                    {
                        flowControlComboBox.SelectedIndex = flowControlComboBox.FindStringExact(prnFlowCont);
                    }
                }
                if (baseInfo.serialInfo.printerBusy.itemEnabled)
                {
                    string prnBusy = "";
                    if (baseInfo.serialInfo.printerBusy.items.TryGetValue(Convert.ToInt32(baseInfo.serialInfo.printerBusy.defaultVal), out prnBusy))
                    {
                        printerBusyComboBox.SelectedIndex = printerBusyComboBox.FindStringExact(prnBusy);
                    }
                }
                if (baseInfo.serialInfo.hostBusy.itemEnabled)
                {
                    string prnHostBusy = "";
                    if (baseInfo.serialInfo.hostBusy.items.TryGetValue(Convert.ToInt32(baseInfo.serialInfo.hostBusy.defaultVal), out prnHostBusy))
                    {
                        hostBusyComboBox.SelectedIndex = hostBusyComboBox.FindStringExact(prnHostBusy);
                    }
                }
                if (baseInfo.serialInfo.Break.itemEnabled)
                {
                    string prnBreak = "";
                    if (baseInfo.serialInfo.Break.items.TryGetValue(Convert.ToInt32(baseInfo.serialInfo.Break.defaultVal), out prnBreak))
                    {
                        breakComboBox.SelectedIndex = breakComboBox.FindStringExact(prnBreak);
                    }
                }
                if (baseInfo.serialInfo.busyThreshold.itemEnabled)
                {
                    string prnBusyThr = "";
                    if (baseInfo.serialInfo.busyThreshold.items.TryGetValue(Convert.ToInt32(baseInfo.serialInfo.busyThreshold.defaultVal), out prnBusyThr))
                    {
                        busyThresholdComboBox.SelectedIndex = busyThresholdComboBox.FindStringExact(prnBusyThr);
                    }
                }
                return true;
            }
            catch
            {
                // Every exception in this method gets the same text: the generic unknown-error
                // message followed by the name of API_CODE.EPTR_MEMORY.
                string errMsg = string.Format(Properties.Resources.ERR_MSG_UNKNOWN + API_CODE.EPTR_MEMORY.ToString(), new object[0]);
                ShowMessage(errMsg, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                return false;
            }
        }

        private string GetProductVersionText()
        {
            try
            {
                System.Reflection.AssemblyProductAttribute assemblyProductAttrib = (System.Reflection.AssemblyProductAttribute)Attribute.GetCustomAttribute(System.Reflection.Assembly.GetExecutingAssembly(), typeof(System.Reflection.AssemblyProductAttribute));
                productName = assemblyProductAttrib.Product;
                System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                System.Version ver = myAssembly.GetName().Version;
                // Only Major, Minor and Build are copied, so ToString prints three parts.
                System.Version verV3 = new System.Version(ver.Major, ver.Minor, ver.Build);
                return string.Format(productName + GUI_NAME.ABOUT_MAIN_VER + verV3.ToString(), new object[0]);
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Frames a Bluetooth info command. The layout is the BLUETOOTH_INFO prefix, a length byte,
        /// three zero bytes, the type byte, the command number byte, then the payload. The same
        /// layout is used by the LAN and serial builders below.
        /// </summary>
        private List<byte> BuildBluetoothCommand(int commandType, int commandNo, byte[] InfoBt)
        {

            List<byte> comList = new List<byte>();

            comList.AddRange(Command.BLUETOOTH_INFO);
            // The length counts the payload plus the type and number bytes, so a 4-byte payload
            // gives 6. The byte cast wraps any total above 255.
            comList.Add((byte)(InfoBt.Length + 2));
            comList.Add((byte)0x00);
            comList.Add((byte)0x00);
            comList.Add((byte)0x00);
            comList.Add((byte)commandType);  //info type
            comList.Add((byte)commandNo);    //command no
            comList.AddRange(InfoBt);

            return comList;
        }

        /// <summary>
        /// Same frame as BuildBluetoothCommand, but with the LAN_INFO prefix. A 10-byte payload
        /// gives a length byte of 12.
        /// </summary>
        private List<byte> BuildLanCommand(int commandType, int commandNo, byte[] InfoLan)
        {

            List<byte> comList = new List<byte>();

            comList.AddRange(Command.LAN_INFO);
            comList.Add((byte)(InfoLan.Length + 2));
            comList.Add((byte)0x00);
            comList.Add((byte)0x00);
            comList.Add((byte)0x00);
            comList.Add((byte)commandType);  //info type;
            comList.Add((byte)commandNo);    //command no
            comList.AddRange(InfoLan);

            return comList;
        }

        /// <summary>
        /// Same frame as BuildBluetoothCommand, but with the SERIAL_INFO prefix. commandType and
        /// commandNo are each cut to their low byte.
        /// </summary>
        private List<byte> BuildSerialCommand(int commandType, int commandNo, byte[] InfoSerial)
        {

            List<byte> comList = new List<byte>();

            comList.AddRange(Command.SERIAL_INFO);
            comList.Add((byte)(InfoSerial.Length + 2));
            comList.Add((byte)0x00);
            comList.Add((byte)0x00);
            comList.Add((byte)0x00);
            comList.Add((byte)commandType);    //info type
            comList.Add((byte)commandNo);    //command no
            comList.AddRange(InfoSerial);

            return comList;
        }

        /// <summary>
        /// Writes val into ary as base-16 digits, one digit per byte, with the last element least
        /// significant. The array length sets how many digits are kept, and higher digits are
        /// dropped. For example, 0x1A3 into a 4-byte array gives {0,1,10,3}.
        /// </summary>
        private void EncodeNibbles(int val, ref byte[] ary)
        {

            for (int i = ary.Length - 1; i >= 0; i--)
            {
                // The mask keeps one 4-bit digit. The shift moves the next digit down; it is
                // arithmetic, so a negative val fills the leading elements with 15.
                ary[i] = (byte)(val & 0x0F);
                val >>= 4;
            }
        }

        /// <summary>
        /// The inverse of EncodeNibbles: it reads ary as big-endian base-16 digits. {0,1,10,3}
        /// gives 0*4096 + 1*256 + 10*16 + 3 = 419. An empty array returns 0.
        /// </summary>
        private int DecodeNibbles(byte[] ary)
        {
            int val = 0;
            int pow = 1;

            // Raises pow to 16 to the power (length - 1), the weight of the first element. For a
            // 4-byte array that is 4096.
            for (int i = 1; i < ary.Length; i++)
            {
                pow <<= 4;
            }

            for (int i = 0; i < ary.Length; i++)
            {
                // Elements are not masked, so a byte above 15 adds its full value times the weight
                // rather than a single digit.
                val += ary[i] * pow;
                pow >>= 4;
            }

            return val;
        }

        /// <summary>
        /// Shows each of the four interface panels only when the profile supports that interface
        /// and, in addition, either the model has other connections or the current connection is
        /// that interface. Otherwise the panel is hidden and its paired label is shown. This method
        /// only ever sets the labels visible; it never hides them.
        /// </summary>
        private void UpdateInterfaceTabVisibility()
        {
            if (baseInfo.btInfo.IFSupported)
            {
                // Reduces to hasOtherConnection or current connection == BT; the negated term adds
                // nothing.
                if (baseInfo.hasOtherConnection || (!baseInfo.hasOtherConnection && nowConnectionType == (int)BaseInfo.API_CONN.BT))
                {
                    // BT
                    btPanel.Visible = true;
                }
                else
                {
                    btPanel.Visible = false;
                    statusLabel.Visible = true;
                }
            }
            else
            {
                btPanel.Visible = false;
                statusLabel.Visible = true;
            }

            if (baseInfo.lanInfo.IFSupported)
            {
                if (baseInfo.hasOtherConnection || (!baseInfo.hasOtherConnection && nowConnectionType == (int)BaseInfo.API_CONN.LAN))
                {
                    // LAN
                    lanPanel.Visible = true;
                }
                else
                {
                    lanPanel.Visible = false;
                    messageLabel.Visible = true;
                }
            }
            else
            {
                lanPanel.Visible = false;
                messageLabel.Visible = true;
            }

            if (baseInfo.usbInfo.IFSupported)
            {
                // USB support controls serialPanel and serialLabel. The serial-interface block
                // below uses connectionPanel and timeoutLabel instead.
                if (baseInfo.hasOtherConnection || (!baseInfo.hasOtherConnection && nowConnectionType == (int)BaseInfo.API_CONN.USB))
                {
                    // USB
                    serialPanel.Visible = true;
                }
                else
                {
                    serialPanel.Visible = false;
                    serialLabel.Visible = true;
                }
            }
            else
            {
                serialPanel.Visible = false;
                serialLabel.Visible = true;
            }

            if (baseInfo.serialInfo.IFSupported)
            {
                if (baseInfo.hasOtherConnection || (!baseInfo.hasOtherConnection && nowConnectionType == (int)BaseInfo.API_CONN.SERIAL))
                {
                    // Serial
                    connectionPanel.Visible = true;
                }
                else
                {
                    connectionPanel.Visible = false;
                    timeoutLabel.Visible = true;
                }
            }
            else
            {
                connectionPanel.Visible = false;
                timeoutLabel.Visible = true;
            }
        }

        /// <summary>
        /// Returns the index of the first settings tab whose control tree contains tb; Contains
        /// also matches nested children. A control on no tab also returns 0, which looks the same
        /// as the first tab.
        /// </summary>
        private int GetTabIndexForTextBox(TextBox tb)
        {
            for (int i = 0; i < settingsTabControl.TabCount; i++)
            {
                if (settingsTabControl.TabPages[i].Contains(tb))
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// Same search as GetTabIndexForTextBox, for a combo box. A combo box that is not on any
        /// tab gives 0.
        /// </summary>
        private int GetTabIndexForComboBox(ComboBox cb)
        {
            for (int i = 0; i < settingsTabControl.TabCount; i++)
            {
                if (settingsTabControl.TabPages[i].Contains(cb))
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// Matches the tab title exactly and case-sensitively. An unknown title gives 0, which is
        /// the same as the first tab.
        /// </summary>
        private int GetTabIndexByTitle(String name)
        {
            for (int i = 0; i < settingsTabControl.TabCount; i++)
            {
                if (settingsTabControl.TabPages[i].Text == name)
                {
                    return i;
                }
            }
            return 0;
        }

        public int ApiOpen(string portName)
        {
            //API_DLL_OpenMonitoringPrinter
            try
            {
                // A result from 1 to 8 is a session handle. It is stored for all later Api* calls
                // and reported as 0. Any other value, including 0, comes back unchanged and
                // sessionHandle is left as it was. For example, 3 sets sessionHandle to 3 and
                // returns 0.
                int result = OpenMonPrinterW(1, portName);

                if (result > 0 && result < 9)
                {
                    sessionHandle = (uint)result;//Type cast from int to uint
                    result = 0;
                }
                return result;
            }
            catch
            {
                return -430;
            }

        }

        /// <summary>
        /// Closes the stored session and returns the native result as is. sessionHandle keeps its
        /// old value afterwards.
        /// </summary>
        public int ApiClose()
        {
            //API_DLL_CloseMonitoringPrinter
            try
            {
                int result = CloseMonPrinter((int)sessionHandle);
                return result;
            }
            catch
            {
                return -430;
            }
        }

        /// <summary>
        /// Returns the native call's result code. The status word it writes is kept in
        /// lastErrorCode, so callers read the status from there. If the call throws, lastErrorCode
        /// keeps its previous value.
        /// </summary>
        public int ApiGetStatus()
        {
            //API_DLL_GetStatus
            uint status = 0;
            int result = 0;

            try
            {
                result = GetStatus((int)sessionHandle, ref status);
                lastErrorCode = status;

                return result;
            }
            catch
            {
                return -430;
            }
        }

        /// <summary>
        /// Polls the device status about once a second until the status word is anything but
        /// 0x80000000 (returns true) or timeout milliseconds have passed (returns false).
        /// GetStatus's own return value is ignored. It blocks the calling thread, so with timeout
        /// 3000 it polls at roughly 0, 1 and 2 s and returns false after about 3 s. A timeout of 0
        /// or less returns false without polling.
        /// </summary>
        public bool WaitForIdle(int timeout)
        {
            uint status = 0;
            Stopwatch sw = new Stopwatch();
            sw.Start();

            try
            {
                while (sw.ElapsedMilliseconds < timeout)
                {
                    GetStatus((int)sessionHandle, ref status);
                    if (status != 0x80000000u)
                    {
                        return true;
                    }
                    // The sleep comes after the check, so the first poll happens at once. The last
                    // wait can run past the timeout by up to one second.
                    System.Threading.Thread.Sleep(1000);
                }
                return false;
            }
            catch
            {
                return false;
            }
            finally
            {
                sw.Stop();
            }
        }
        /// <summary>
        /// Passes the feature byte and its two arguments to the native call for the current session
        /// and returns its result as is.
        /// </summary>
        public int ApiControlFeature(byte feature, int arg1, int arg2)
        {
            //API_DLL_ControlFeature
            int result = 0;

            try
            {
                result = ControlFeature((int)sessionHandle, feature, arg1, arg2);
                return result;
            }
            catch
            {
                return -430;
            }
        }

        /// <summary>
        /// Resets through the current session handle and passes the native result back unchanged.
        /// </summary>
        public int ApiReset()
        {
            //API_DLL_Reset
            int result = 0;

            try
            {
                result = Reset((int)sessionHandle);
                return result;
            }
            catch
            {
                return -430;
            }
        }

        /// <summary>
        /// Checks the enabled combo boxes in a fixed order: Bluetooth, then LAN, then serial. A box
        /// fails if it has no DataSource or no selection. The first failure is returned through
        /// ConBox, with the text of its label in tabPageStr, so the order decides which field is
        /// reported. When all pass, it returns true with null and an empty string.
        /// </summary>
        private bool ValidateRequiredSelections(out ComboBox ConBox, out string tabPageStr)
        {
            if (baseInfo.btInfo.IFSupported)
            {
                if (baseInfo.btInfo.securityMode.itemEnabled)
                {
                    if (securityModeBox.DataSource == null || (securityModeBox.SelectedIndex < 0))
                    {
                        ConBox = securityModeBox;
                        tabPageStr = securityModeLabel.Text;
                        return false;
                    }
                }
                if (baseInfo.btInfo.associationModel.itemEnabled)
                {
                    if (associationModelBox.DataSource == null || (associationModelBox.SelectedIndex < 0))
                    {
                        ConBox = associationModelBox;
                        tabPageStr = associationModelLabel.Text;
                        return false;
                    }
                }
                if (baseInfo.btInfo.profileMode.itemEnabled)
                {
                    if (profileModeBox.DataSource == null || (profileModeBox.SelectedIndex < 0))
                    {
                        ConBox = profileModeBox;
                        tabPageStr = profileModeLabel.Text;
                        return false;
                    }
                }
                if (baseInfo.btInfo.inquiryResponse.itemEnabled)
                {
                    if (inquiryResponseBox.DataSource == null || (inquiryResponseBox.SelectedIndex < 0))
                    {
                        ConBox = inquiryResponseBox;
                        tabPageStr = inquiryResponseLabel.Text;
                        return false;
                    }
                }
                if (baseInfo.btInfo.iOSAutoConnection.itemEnabled)
                {
                    if (iOSAutoConnectBox.DataSource == null || (iOSAutoConnectBox.SelectedIndex < 0))
                    {
                        ConBox = iOSAutoConnectBox;
                        tabPageStr = iOSAutoConnectLabel.Text;
                        return false;
                    }
                }
            }

            if (baseInfo.lanInfo.IFSupported)
            {
                if (baseInfo.lanInfo.saveDHCPinfo.itemEnabled)
                {
                    if (dhcpComboBox.DataSource == null || (dhcpComboBox.SelectedIndex < 0))
                    {
                        ConBox = dhcpComboBox;
                        tabPageStr = saveDhcpLabel.Text;
                        return false;
                    }
                }
            }
            if (baseInfo.serialInfo.IFSupported)
            {
                // Uses the same wider rule as PopulateSerialControls: baud rate and parity are
                // required when enabled or when they list any items.
                if (baseInfo.serialInfo.baudRate.itemEnabled || (!baseInfo.serialInfo.baudRate.itemEnabled && (baseInfo.serialInfo.baudRate.items.Count > 0)))
                {

                    if (baudRateComboBox.DataSource == null || (baudRateComboBox.SelectedIndex < 0))
                    {
                        ConBox = baudRateComboBox;
                        tabPageStr = baudRateLabel.Text;
                        return false;
                    }
                }
                if (baseInfo.serialInfo.parity.itemEnabled || (!baseInfo.serialInfo.parity.itemEnabled && (baseInfo.serialInfo.parity.items.Count > 0)))
                {
                    if (parityComboBox.DataSource == null || (parityComboBox.SelectedIndex < 0))
                    {
                        ConBox = parityComboBox;
                        tabPageStr = parityLabel.Text;
                        return false;
                    }
                }

                if (baseInfo.serialInfo.busyConditions.itemEnabled)
                {
                    if (busyConditionsComboBox.DataSource == null || (busyConditionsComboBox.SelectedIndex < 0))
                    {
                        ConBox = busyConditionsComboBox;
                        tabPageStr = busyConditionsLabel.Text;
                        return false;
                    }
                }

                if (baseInfo.serialInfo.flowControl.itemEnabled)
                {
                    if (flowControlComboBox.DataSource == null || (flowControlComboBox.SelectedIndex < 0))
                    {
                        ConBox = flowControlComboBox;
                        tabPageStr = flowControlLabel.Text;
                        return false;
                    }
                }

                if (baseInfo.serialInfo.printerBusy.itemEnabled)
                {
                    if (printerBusyComboBox.DataSource == null || (printerBusyComboBox.SelectedIndex < 0))
                    {
                        ConBox = printerBusyComboBox;
                        tabPageStr = printerBusyLabel.Text;
                        return false;
                    }
                }

                if (baseInfo.serialInfo.hostBusy.itemEnabled)
                {
                    if (hostBusyComboBox.DataSource == null || (hostBusyComboBox.SelectedIndex < 0))
                    {
                        ConBox = hostBusyComboBox;
                        tabPageStr = hostBusyLabel.Text;
                        return false;
                    }
                }

                if (baseInfo.serialInfo.Break.itemEnabled)
                {
                    if (breakComboBox.DataSource == null || (breakComboBox.SelectedIndex < 0))
                    {
                        ConBox = breakComboBox;
                        tabPageStr = breakLabel.Text;
                        return false;
                    }

                }

                if (baseInfo.serialInfo.busyThreshold.itemEnabled)
                {
                    if (busyThresholdComboBox.DataSource == null || (busyThresholdComboBox.SelectedIndex < 0))
                    {
                        ConBox = busyThresholdComboBox;
                        tabPageStr = busyThresholdLabel.Text;
                        return false;
                    }
                }
            }

            ConBox = null;
            tabPageStr = "";
            return true;
        }

        /// <summary>
        /// Sets the window caption to productVersionText, followed by MAIN_NAME_SEP and the
        /// subtitle when one is given. For example, "X" gives productVersionText + MAIN_NAME_SEP +
        /// "X", while an empty subtitle leaves only productVersionText.
        /// </summary>
        private void SetWindowTitle(string subTitle)
        {
            string title = "";
            if (subTitle != "")
            {
                title = GUI_NAME.MAIN_NAME_SEP + subTitle;
            }

            this.Text = productVersionText + title;
        }

        /// <summary>
        /// Maps codes 0 to 3 to the APP_MODE names; any other code gives an empty string.
        /// </summary>
        private string GetConnectionTypeName(int connectionType)
        {
            switch (connectionType)
            {
                case 0:
                    return GUI_NAME.APP_MODE_0;
                case 1:
                    return GUI_NAME.APP_MODE_1;
                case 2:
                    return GUI_NAME.APP_MODE_2;
                case 3:
                    return GUI_NAME.APP_MODE_3;
            }
            return "";
        }

        /// <summary>
        /// With other connections, joins the labels of every available connection found in
        /// optionLabels, putting ABOUT_SUPP_CONN_SEP only between found labels. Codes {1,99,2},
        /// where 99 is unknown, give label1 + separator + label2. Without other connections, only
        /// the current connection's label is used. The result is empty when nothing matches.
        /// </summary>
        private string GetConnectionNames()
        {
            string label = "";
            string names = "";

            if (baseInfo.hasOtherConnection)
            {
                int resCnt = 0;
                foreach (int resCode in baseInfo.availableConnections)
                {
                    if (ConnectionDefaults.optionLabels.TryGetValue(resCode, out label) == true)
                    {
                        if (resCnt > 0)
                        {
                            names += GUI_NAME.ABOUT_SUPP_CONN_SEP;
                        }
                        names += label;
                        resCnt++;
                    }
                }
            }
            else
            {
                if (ConnectionDefaults.optionLabels.TryGetValue(nowConnectionType, out label) == true)
                {
                    names = label;
                }
            }
            return names;
        }

        /// <summary>
        /// Creates a new profile object for each known ConnectionSettings value. Any value not
        /// listed returns null, so callers must handle a missing profile.
        /// </summary>
        private BaseInfo CreateModelInfo(ConnectionDefaults.ConnectionSettings prnID)
        {

            switch (prnID)
            {
                case ConnectionDefaults.ConnectionSettings.DEFAULT:
                    return new UsbSerialProfile();

                case ConnectionDefaults.ConnectionSettings.MOBILE_BT:
                    return new Mpb30_BT();

                case ConnectionDefaults.ConnectionSettings.MOBILE_WL:
                    return new Mpb30_WL();

                case ConnectionDefaults.ConnectionSettings.FULL_CONNECTIVITY:
                    return new FullConnectivityProfile();

                case ConnectionDefaults.ConnectionSettings.MOBILE_LABEL_BT:
                    return new Mpb30L_BT();

                case ConnectionDefaults.ConnectionSettings.MOBILE_LABEL_WL:
                    return new Mpb30L_WL();

                case ConnectionDefaults.ConnectionSettings.MOBILE_LABEL2017_BT:
                    return new Mpb21L_BT();

                case ConnectionDefaults.ConnectionSettings.MOBILE_LABEL2017_WL:
                    return new Mpb21L_WL();

                case ConnectionDefaults.ConnectionSettings.MOBILE_PRO_L_WL:
                    return new Slp720Rt_L();

                case ConnectionDefaults.ConnectionSettings.MOBILE_PRO_L_BT:
                    return new Slp720Rt_BT();

                case ConnectionDefaults.ConnectionSettings.MOBILE_PRO:
                    return new Slp720Rt();

                default:
                    return null;
            }
        }

        /// <summary>
        /// Keeps the text before the first fieldSeparators character. For an entry that starts with
        /// "#USBPRT" and ends with "_R#", it also drops the final character, so "#USBPRT1_R#"
        /// becomes "#USBPRT1_R". An empty entry gives an empty string.
        /// </summary>
        private string ParsePortName(string portEntry)
        {
            string[] strSpl = portEntry.Split(fieldSeparators);
            string strTmp = strSpl[0];
            if (strTmp.StartsWith("#USBPRT")   && strTmp.EndsWith("_R#"))
            {
                strTmp = strTmp.Substring(0, (strTmp.Length - 1));
            }

            return strTmp;
        }

        private bool IsValidBtNameChar(char keyChar)
        {
            // A character is allowed if it appears in OKchar_BTName_PIN. Backspace ('\b') is
            // accepted whatever that set contains.
            if (!baseInfo.OKchar_BTName_PIN.Contains(keyChar.ToString()) && keyChar != '\b')
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Takes the first connection entry whose Label equals printerId formatted with
        /// StrCon.FormatNum and stores its ConnectionType in activeSettings. Bit 0x40 of typeId
        /// filters by category: BtSense entries need the bit set, Buzzer entries need it clear, and
        /// other categories always match. With typeId 0x41, Buzzer entries are skipped. If nothing
        /// matches, it returns false and activeSettings is unchanged.
        /// </summary>
        private bool TrySelectItemByCode(int printerId, int typeId)
        {
            bool found = false;

            foreach (ConnectionDefaults.ConnectionEntry rb in ConnectionDefaults.connectionEntries)
            {
                if (rb.Label == printerId.ToString(StrCon.FormatNum))
                {
                    if (rb.Category == ConnectionDefaults.ItemKind.BtSense)
                    {
                        if ((typeId & 0x40) == 0)
                        {
                            continue;
                        }
                    }

                    if (rb.Category == ConnectionDefaults.ItemKind.Buzzer)
                    {
                        if ((typeId & 0x40) != 0)
                        {
                            continue;
                        }
                    }
                    activeSettings = rb.ConnectionType;
                    found = true;
                    break;
                }
            }

            return found;
        }

        /// <summary>
        /// Clears the serial and input hint labels when flag is true; when it is false, nothing
        /// happens.
        /// </summary>
        private void ClearReadOutputs(bool flag)
        {
            if (flag)
            {
                serialHintLabel.Text = "";
                inputHintLabel.Text = "";
            }
        }

        /// <summary>
        /// Type 2 decodes the bytes as text in the encoding named by StrCon.Iso88591. Type 14
        /// formats the number returned by ParseNibbleValue with StrCon.FormatNum. Any other type
        /// gives an empty string, so the result is never null.
        /// </summary>
        private string DecodeResponseText(byte[] data, byte dataType)
        {

            string rtnStr = null;

            switch (dataType)
            {
                case 2:
                    rtnStr = Encoding.GetEncoding(StrCon.Iso88591).GetString(data);
                    break;
                case 14:
                    rtnStr = ParseNibbleValue(data).ToString(StrCon.FormatNum);
                    break;
                default:
                    rtnStr = "";
                    break;
            }

            if (rtnStr == null)
            {
                rtnStr = "";
            }

            return rtnStr;
        }

        /// <summary>
        /// Reads settings from the device. It asks first, defaulting to No, only when there are
        /// unsaved differences. It then resets receivedData, disables controls and runs
        /// ApplyAction(Read). On success it fills the controls with device values and makes them
        /// the new change baseline. On failure it clears state, disables the form and drops
        /// baseInfo.
        /// </summary>
        private void ReadSettingsFromDevice()
        {
            try
            {
                if (IsDifference())
                {
                    string warnMsg = string.Format(Properties.Resources.WARN_MSG_READCONTINUE, new object[0]);
                    DialogResult res = ShowMessage(warnMsg, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                    if (res == DialogResult.No)
                    {
                        return;
                    }
                }

                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

                // A new object is created before ApplyAction, so the read starts from empty
                // received data.
                receivedData = new ReceivedData();

                SetEnabled(false);
                if (ApplyAction(ActionKind.Read) == false)
                {

                    // Failure path: reset the tracking, disable the form, clear the subtitle and
                    // drop the model profile. The methods here that read baseInfo dereference it
                    // without checking, so they must not run until a model is loaded again.
                    receivedData.InitSettings();
                    InitializeSetting();
                    // Repeated after InitializeSetting so the controls end disabled whatever that
                    // call changed.
                    SetEnabled(false);
                    SetWindowTitle("");
                    baseInfo = null;

                    return;
                }

                //ConType Setting
                receivedData.connectType = nowConnectionType;
                if (nowConnectionType == (int)BaseInfo.API_CONN.LAN)
                {
                    // Unboxes the selected port as KeyValuePair<string,int>. With no selection, or
                    // an item of another type, this throws and the catch reports an unknown error.
                    // For other connection types, loadedFileName keeps its previous value.
                    var selectedItem = (KeyValuePair<string, int>)portComboBox.SelectedItem;
                    loadedFileName = NormalizePortName(ParsePortName(selectedItem.Key.ToString()));
                }

                //Getting
                RefreshSettingControls(ApplyMode.DeviceValues);

                // The baseline reset comes after RefreshSettingControls, so the freshly loaded
                // values count as unchanged.
                receivedData.InitSettings();
                InitializeSetting();

                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
            catch (Exception)
            {
                // Any exception in the read flow is reported with the EPTR_APP_UNKNOWN_ERR name,
                // and the form is left disabled.
                string errMsg = string.Format(Properties.Resources.ERR_MSG_UNKNOWN + API_CODE.EPTR_APP_UNKNOWN_ERR.ToString(), new object[0]);
                ShowMessage(errMsg, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                SetEnabled(false);
            }
        }

        /// <summary>
        /// Initialization processing
        /// </summary>
        private void ConnectAndLoadSettings(ApplyMode mode)
        {
            // Device initialization runs only while defaultsRead is false. When it is true, the
            // confirmation and ApplyAction(Initialize) are skipped and only the controls are
            // refreshed in the caller's mode.
            try
            {
                if (!defaultsRead)
                {
                    // The confirmation always includes the offline note. The discard-changes
                    // warning is added only when IsDifference reports unsaved edits, and the No
                    // default cancels everything.
                    String warnMsg = string.Format(BelreNia.Properties.Resources.WARN_MSG_DEFAULTCONTINUE_FROM_PRINTER + GUI_NAME.ERR_SEP + BelreNia.Properties.Resources.ERR_MSG_OFFLINE, new object[0]);

                    if (IsDifference())
                    {
                        warnMsg += string.Format(GUI_NAME.ERR_SEP + Properties.Resources.WARN_MSG_DISCARD_CHANGE, new object[0]);
                    }

                    DialogResult res = ShowMessage(warnMsg, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                    if (res == DialogResult.No)
                    {
                        return;
                    }

                    //Initialization processing

                    System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                    //Clear data.
                    receivedData = new ReceivedData();


                    SetEnabled(false);
                    // On failure the form gets the same cleanup as a failed read, including
                    // setting baseInfo to null.
                    if (ApplyAction(ActionKind.Initialize) == false)
                    {
                        receivedData.InitSettings();
                        InitializeSetting();
                        SetEnabled(false);
                        SetWindowTitle("");
                        baseInfo = null;

                        return;
                    }

                    //ConType Setting
                    receivedData.connectType = nowConnectionType;
                }
                // Unlike ReadSettingsFromDevice, non-LAN connections clear loadedFileName here.
                if (nowConnectionType == (int)BaseInfo.API_CONN.LAN)
                {
                    var selectedItem = (KeyValuePair<string, int>)portComboBox.SelectedItem;
                    loadedFileName = NormalizePortName(ParsePortName(selectedItem.Key.ToString()));
                }
                else
                {
                    loadedFileName = "";
                }

                // Uses the caller's mode, whereas the read flow always uses
                // ApplyMode.DeviceValues.
                RefreshSettingControls(mode);

                receivedData.InitSettings();
                InitializeSetting();

                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
            catch (Exception)
            {
                string errMsg = string.Format(Properties.Resources.ERR_MSG_UNKNOWN + API_CODE.EPTR_APP_UNKNOWN_ERR.ToString(), new object[0]);
                ShowMessage(errMsg, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                SetEnabled(false);
            }
        }

        /// <summary>
        /// Writes the displayed settings to the device. It first runs ValidateInputs(true), then
        /// builds a confirmation text from fixed warnings plus serial notes that depend on the
        /// visible panels. After a Yes it runs ApplyAction(Apply) and writes the screen values. It
        /// then resets the baseline, clears defaultsRead and the baud and parity hints, and shows a
        /// success message.
        /// </summary>
        private void ApplySettingsToDevice()
        {
            try
            {
                string warnStr = "";
                if (!ValidateInputs(true))
                {
                    return;
                }

                warnStr += BelreNia.Properties.Resources.WARN_MSG_APPLYCONTINUE;
                warnStr += BelreNia.Properties.Resources.WARN_MSG_APPLYCONTINUE_RESET;

                // connectionPanel is the panel shown for the serial interface by
                // UpdateInterfaceTabVisibility, so its warning appears whenever serial settings
                // are on screen.
                if (connectionPanel.Visible)
                {
                    warnStr += BelreNia.Properties.Resources.WARN_MSG_APPLYCONTINUE_SERIAL;
                }

                // serialPanel is the panel tied to USB support. Its extra warning is added only
                // when currentSerialRadio is unchecked.
                if (serialPanel.Visible && !currentSerialRadio.Checked)
                {
                    warnStr += BelreNia.Properties.Resources.WARN_MSG_APPLYCONTINUE_ISERIAL;
                }

                DialogResult res = ShowMessage(warnStr, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                if (res == DialogResult.No)
                {
                    return;
                }

                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

                // A failed apply only resets receivedData's tracking. Unlike the read and
                // initialize failures, the controls stay enabled and baseInfo is kept.
                if (ApplyAction(ActionKind.Apply) == false)
                {
                    receivedData.InitSettings();
                    return;
                }

                //書込み
                SetPrinterDataFromDisplay();
                InitializeSetting();

                // Clearing this makes the next ConnectAndLoadSettings ask for confirmation and run
                // ApplyAction(Initialize) again.
                defaultsRead = false;
                baudRateHintLabel.Text = "";
                parityHintLabel.Text = "";

                warnStr = BelreNia.Properties.Resources.ERR_MSG_WRITESUCCESS;
                ShowMessage(
                    warnStr
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Information, MessageBoxDefaultButton.Button1
                );

                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
            catch (Exception)
            {
                // An exception anywhere in the apply flow gets the generic unknown-error message,
                // and the form is disabled.
                string errMsg = string.Format(Properties.Resources.ERR_MSG_UNKNOWN + API_CODE.EPTR_APP_UNKNOWN_ERR.ToString(), new object[0]);
                ShowMessage(errMsg, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                SetEnabled(false);
            }
        }
    }
}
