/*
 * Drives a settings form for printer interfaces through P/Invoke entry points into the Windows
 * registry API, a comm-config call and the native SlpRtApi.dll library. The constructor names the
 * tab pages from ConnectionDefaults.optionLabels, records which option key each page stands for,
 * and loads the port list. If SlpRtApi.dll or one of its exports cannot be loaded, it shows a
 * message and ends the process. On load, the form selects either the port given on the command
 * line or the only port present, and calls ReadSettingsFromDevice. ApplyFieldLimits copies limits
 * and per-item enabled flags from baseInfo into the controls, then runs the list, value and
 * tab-visibility steps in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Management;

using Microsoft.Win32;

using Printer;
using Navigation;

namespace BelreNia
{
    public partial class MainForm : Form
    {
        private string loadedFileName = string.Empty;
        private int baseOffset;
        private string currentPrinterId = string.Empty;
        private string currentTypeId = string.Empty;
        private ConnectionDefaults.ConnectionSettings activeSettings;
        private string activePrinterId = string.Empty;
        private string activeTypeId = string.Empty;
        /// <summary>
        /// Starts at 99 before any mode is set.
        /// </summary>
        private int activeMode = 99;
        private ConnectionDefaults.ConnectionSettings activeRequestMode;
        private uint sessionHandle;
        /// <summary>
        /// Cleared right after each initial device read in OnFormLoad, so values that were just
        /// loaded start out as unchanged.
        /// </summary>
        private bool settingsChanged;
        private bool defaultsRead;
        private string productVersionText = string.Empty;
        private string productName = string.Empty;
        // ツールチップ
        private ToolTip buttonHints = new ToolTip();
        /// <summary>
        /// Holds one option key per tab page, in page order, filled by the constructor's
        /// text-matching loop.
        /// </summary>
        private List<int> tabPageIndices = new List<int>();
        // 受信バッファ
        private byte[] receiveBuffer;
        private uint responseLength;
        private uint lastErrorCode;
        private string lastMessage;
        private int associationOverride;
        private bool isConnected;
        private static UIntPtr ValueSentinel;
        /// <summary>
        /// A single tab character.
        /// </summary>
        private char[] fieldSeparators = new char[] { '\t' };
        private Label statusLabel;
        private Label messageLabel;
        private Label serialLabel;
        private Label timeoutLabel;
        private ReceivedData receivedData;
        private TabVisibilityManager tabVisibility;
        private KeyValuePair<string, int> selectedPort;
        /// <summary>
        /// Source of every MaxLength limit and itemEnabled flag read by ApplyFieldLimits and
        /// ApplyInterfaceAvailability, so it must be populated before either of them runs.
        /// </summary>
        private BaseInfo baseInfo;
        private FileStruct fileData;
        private bool isFirstRun = true;
        private List<byte> outgoingBytes = new List<byte>();
        private int outgoingLength;
        /// <summary>
        /// Fixed capacity of 64 entries, allocated when the form is created.
        /// </summary>
        private PortEntry[] pendingFields = new PortEntry[64];
        private int pendingCount;
        #region コンポーネントデザイナサポートするメソッドです

        private System.ComponentModel.IContainer components;

        #endregion
        #region コントロール宣言
        private Button defaultsButton;
        private Button readButton;
        private Button applyButton;
        private Button loadButton;
        private Button saveButton;
        private ComboBox portComboBox;
        private ComboBox dhcpComboBox;
        private Label serialNumberLabel;
        private Label dhcpTimeoutLabel;
        private Label dhcpTimeoutUnitLabel;
        private Label receiveTimeoutLabel;
        private Label receiveTimeoutUnitLabel;
        private Label saveDhcpLabel;
        private RadioButton inputSerialRadio;
        private RadioButton printerSerialRadio;
        private TabControl settingsTabControl;
        private TabPage generalTab;
        private TabPage usbTab;
        private TabPage lanTab;
        private TextBox inputSerialTextBox;
        private TextBox dhcpTimeoutBox;
        private TextBox receiveTimeoutBox;
        private ToolStripMenuItem fileMenu;
        private ToolStripMenuItem optionMenu;
        private ToolStripMenuItem helpMenu;
        private ToolStripMenuItem languageMenu;
        private ToolStripMenuItem exitMenu;
        private Label modelLabel;
        private Label versionLabel;
        private Button lanSettingsButton;
        private GroupBox usbSerialGroup;
        private RadioButton currentSerialRadio;
        private Panel inputSerialPanel;
        private GroupBox clearSettingGroup;
        private Label inputHintLabel;
        private Label serialHintLabel;
        private RadioButton clearSerialRadio;
        private TabPage serialTab;
        private Label baudRateLabel;
        private Label busyConditionsLabel;
        private ComboBox breakComboBox;
        private ComboBox hostBusyComboBox;
        private ComboBox printerBusyComboBox;
        private ComboBox flowControlComboBox;
        private ComboBox busyConditionsComboBox;
        private Label parityLabel;
        private Label breakLabel;
        private Label hostBusyLabel;
        private Label printerBusyLabel;
        private Label flowControlLabel;
        private ComboBox baudRateComboBox;
        private ComboBox parityComboBox;
        private ComboBox securityModeBox;
        private Label securityModeLabel;
        private TextBox pinCodeBox;
        private ComboBox profileModeBox;
        private Label pinCodeLabel;
        private TextBox deviceNameBox;
        private Label pinCodeHintLabel;
        private ComboBox iOSAutoConnectBox;
        private Button pinCodeButton;
        private Label deviceNameLabel;
        private ComboBox inquiryResponseBox;
        private Label iOSAutoConnectLabel;
        private Label inquiryResponseLabel;
        private Label profileModeLabel;
        private Label deviceNameHintLabel;
        private Panel btPanel;
        private Panel lanPanel;
        private Panel serialPanel;
        private Panel connectionPanel;
        private Button reloadButton;
        private ComboBox busyThresholdComboBox;
        private Label busyThresholdLabel;
        private ComboBox associationModelBox;
        private Label associationModelLabel;
        private Label noteLabel;
        private Label parityHintLabel;
        #endregion
        #region DLLインポート

        /// <summary>
        /// The key handle returned through result must later be released with RegCloseKey.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "RegOpenKeyEx")]
        internal static extern int    RegOpenKeyEx(
            UIntPtr            hKey,
            string             subKey,
            uint               options,
            RegAccessMask sam,
            out UIntPtr result
        );

        [DllImport("advapi32.dll", EntryPoint = "RegCloseKey", SetLastError = true)]
        public static extern int RegCloseKey(UIntPtr hKey);

        /// <summary>
        /// Both size arguments are in/out: they go in as buffer capacities and come back as the
        /// lengths written, so a caller must reset them before each new index.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "RegEnumValue", SetLastError=true)]
        private static extern uint   RegEnumValue(UIntPtr hKey,
            uint dwIndex,
            System.Text.StringBuilder lpValueName,
            ref uint   lpcbValueName,
            UIntPtr lpReserved,
            UIntPtr lpType,
            System.Text.StringBuilder lpData,
            ref uint lpcbData);

        /// <summary>
        /// Binds the Unicode W entry point explicitly, so the port name is marshalled as UTF-16.
        /// COMMCONFIG is copied both in and out, and lpdwSize carries the structure size in both
        /// directions.
        /// </summary>
        [DllImport("KERNEL32.DLL", EntryPoint = "GetDefaultCommConfigW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern	bool	GetDefaultCommConfig(
            string   lpszName,
            [In, Out] ref COMMCONFIG  lpCC,
            ref uint    lpdwSize
        );

        #endregion
        #region SlpRtApi.dll用

        [DllImport("SlpRtApi.dll", EntryPoint = "OpenMonPrinterW", CharSet = CharSet.Unicode)]
        public static extern int OpenMonPrinterW(int i_type, string pszName);

        [DllImport("SlpRtApi.dll", EntryPoint = "CloseMonPrinter")]
        public static extern int CloseMonPrinter(int dwSessionId);

        /// <summary>
        /// The command and data buffers are raw pointers, so the caller must supply unmanaged or
        /// pinned memory. cbData is passed by reference so the native side can update it.
        /// </summary>
        [DllImport("SlpRtApi.dll", EntryPoint = "DirectIOEx")]
        public static extern int DirectIOEx(
            int  dwSessionId,
            uint cbCmd, 
            IntPtr  pCmd,
            ref uint cbData,
            IntPtr pData,
            uint dwTimeout, 
            bool bReadFlag,
            byte bIncASBData
            );

        /// <summary>
        /// Imported by ordinal number rather than by exported name.
        /// </summary>
        [DllImport("SlpRtApi.dll", EntryPoint = "#31", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int DirectInput(
            int nHandle,
            ref uint pcbReadlen, 
            IntPtr pReadData,
            byte byFilter
            );

        /// <summary>
        /// Returns an unmanaged pointer, not a managed array. FreeArray, at ordinal 51, takes a
        /// pointer of the same kind.
        /// </summary>
        [DllImport("SlpRtApi.dll", EntryPoint = "#50", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr GetPortNameListEx();

        [DllImport("SlpRtApi.dll", EntryPoint = "#51", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr FreeArray(IntPtr ptr);

        [DllImport("SlpRtApi.dll", EntryPoint = "GetStatus")]
        public static extern int GetStatus(
            int dwSessionId,
            ref uint pdwStatus
            );

        [DllImport("SlpRtApi.dll", EntryPoint = "ControlFeature")]
        public static extern int ControlFeature(
            int dwSessionId,
            int feature,
            int arg1,
            int arg2
            );

        [DllImport("SlpRtApi.dll", EntryPoint = "Reset")]
        public static extern int Reset(int dwSessionId);
        #endregion

        public MainForm()
        {
            // Any failure not handled by the inner try ends the process after showing a message.
            try
            {
                InitializeComponent();

                // タブ名の設定
                int tabIndex = 0;
                // Assigns labels to tabs in the order optionLabels enumerates them. The loop stops
                // at the last tab, so extra labels are ignored. If there are fewer labels than
                // tabs, the remaining tabs keep their designer text.
                foreach (KeyValuePair<int, string> option in ConnectionDefaults.optionLabels)
                {
                    // A tab is reached through SelectedTab by selecting it, so this loop leaves
                    // the last labelled tab selected; OnFormLoad later resets the selection to 0.
                    settingsTabControl.SelectedIndex = tabIndex;
                    settingsTabControl.SelectedTab.Text = option.Value;
                    if (tabIndex == settingsTabControl.TabPages.Count - 1)
                    {
                        break;
                    }
                    tabIndex++;
                }

                // タブとインターフェースの対応付け
                for (int page = 0; page < settingsTabControl.TabCount; page++)
                {
                    settingsTabControl.SelectedIndex = page;
                    // Each page is compared against every label. A page with no matching label
                    // adds nothing, and a label that appears twice adds two keys, either of which
                    // shifts later positions. Example: tabs titled A, B, C with labels {1:A, 2:B,
                    // 3:C} produce [1, 2, 3].
                    foreach (KeyValuePair<int, string> option in ConnectionDefaults.optionLabels)
                    {
                        if (option.Value == settingsTabControl.SelectedTab.Text)
                        {
                            tabPageIndices.Add(option.Key);
                        }
                    }
                }

                productVersionText = GetProductVersionText();
                SetWindowTitle("");
                AddLabelForUnsupported();

                // The icon is inset 4 pixels on each side: a 32x24 button yields a 24x16 image.
                int imageWidth = reloadButton.Size.Width - 8;
                int imageHeight = reloadButton.Size.Height - 8;
                if (imageWidth > 0 || imageHeight > 0)
                {
                    Bitmap image = new Bitmap(Properties.Resources.refresh.ToBitmap(), imageWidth, imageHeight);
                    reloadButton.Image = image;
                }

                try
                {
                    // A false result returns from the constructor early, which skips the tooltip
                    // setup and SetEnabled(false) below.
                    if (!LoadPortList())
                    {
                        return;
                    }
                }
                catch (DllNotFoundException)
                {
                    ShowNotInstalled(ControlNames.Strings.Get(508));
                }
                catch (EntryPointNotFoundException)
                {
                    ShowNotInstalled(ControlNames.Strings.Get(552));
                }
                catch (BadImageFormatException)
                {
                    ShowNotInstalled(ControlNames.Strings.Get(596));
                }
                catch (Exception)
                {
                    string message = string.Format(Properties.Resources.ERR_MSG_UNKNOWN + ControlNames.Strings.Get(640));
                    ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                    // Ends the process with exit code 0 even on this error path.
                    Environment.Exit(0);
                }

                // ツールチップ
                buttonHints.InitialDelay = 500;
                buttonHints.ReshowDelay = 500;
                buttonHints.AutoPopDelay = 10000;
                buttonHints.ShowAlways = false;
                // Controls stay disabled until a port's settings have been read.
                SetEnabled(false);
            }
            catch (Exception)
            {
                // Uses MessageBox.Show directly, with an empty caption, instead of ShowMessage.
                string message = string.Format(Properties.Resources.ERR_MSG_UNKNOWN + ControlNames.Strings.Get(684));
                MessageBox.Show(message, "", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Concatenates productName, the not-installed resource text and the detail, shows them
        /// with a Hand icon, then terminates the process, so it never returns to its caller.
        /// </summary>
        private void ShowNotInstalled(string detail)
        {
            string message = string.Format(productName + Properties.Resources.ERR_MSG_NOT_INSTALLED + detail);
            ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            Environment.Exit(0);
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
            try
            {
                // Undoes the tab selection left behind by the constructor's labelling loop.
                settingsTabControl.SelectedIndex = 0;
                profileModeLabel.Visible = false;
                profileModeBox.Visible = false;
                saveDhcpLabel.Visible = false;
                dhcpComboBox.Visible = false;
                noteLabel.Visible = false;
                noteLabel.Text = "";
                parityHintLabel.Visible = false;
                parityHintLabel.Text = "";

                // コマンドライン引数で指定されたポートを選択
                string[] args = Environment.GetCommandLineArgs();
                // args[0] is the executable path, so args[1] is the first user argument.
                if (args.Length > 1)
                {
                    // Walks the ports by selecting each one in turn, and compares ParsePortName of
                    // each item's key with the argument using case-sensitive ==. If nothing
                    // matches, the last port remains selected and execution falls through to the
                    // single-port check.
                    for (int i = 0; i < portComboBox.Items.Count; i++)
                    {
                        portComboBox.SelectedIndex = i;
                        KeyValuePair<string, int> item = (KeyValuePair<string, int>)portComboBox.SelectedItem;
                        if (ParsePortName(item.Key) == args[1])
                        {
                            // Reselects the matched entry through its exact display text, then
                            // locks the combo box so the user cannot switch away from the port
                            // given on the command line.
                            portComboBox.SelectedIndex = portComboBox.FindStringExact(item.Key.ToString());
                            portComboBox.Enabled = false;
                            ReadSettingsFromDevice();
                            settingsChanged = false;
                            return;
                        }
                    }
                }

                // With exactly one port available, its settings are read automatically. With
                // several ports, the user must pick one first.
                if (portComboBox.Items.Count == 1)
                {
                    ReadSettingsFromDevice();
                    settingsChanged = false;
                }
                this.ActiveControl = portComboBox;
            }
            catch (Exception)
            {
                string message = string.Format(Properties.Resources.ERR_MSG_UNKNOWN + ControlNames.Strings.Get(728));
                MessageBox.Show(message, "", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Always returns true. The order matters: limits come first, then
        /// ApplyInterfaceAvailability clears values for disabled items, and only after that are the
        /// lists, current values and tab visibility loaded. A zero limit from baseInfo removes the
        /// TextBox cap instead of blocking input.
        /// </summary>
        private bool ApplyFieldLimits()
        {
            deviceNameBox.MaxLength = baseInfo.BTDeviceNameChrMax;
            pinCodeBox.MaxLength = baseInfo.pinCodeChrMax;
            dhcpTimeoutBox.MaxLength = baseInfo.DHCPTimeChrMax;
            receiveTimeoutBox.MaxLength = baseInfo.receiveTimeoutChrMax;
            inputSerialTextBox.MaxLength = baseInfo.iSerialNumChrMax;
            ApplyInterfaceAvailability();
            LoadSelectionLists();
            LoadCurrentValues();
            UpdateInterfaceTabVisibility();
            return true;
        }

        /// <summary>
        /// Reads the named value under a current-user subkey, creating the subkey if it does not
        /// exist. If value is non-null, it is written afterwards. The old value is returned in both
        /// cases, so passing null makes this a pure read. The result is null when the value does
        /// not exist. Only NullReferenceException is caught; any other registry or cast exception
        /// propagates to the caller.
        /// </summary>
        private string AccessRegistryValue(string value)
        {
            try
            {
                RegistryKey key = Registry.CurrentUser.CreateSubKey(ControlNames.Strings.Get(772));
                string valueName = ControlNames.Strings.Get(826);
                string previous = (string)key.GetValue(valueName);
                if (value != null)
                {
                    key.SetValue(valueName, value);
                }
                key.Close();
                return previous;
            }
            catch (NullReferenceException)
            {
                return null;
            }
        }

        /// <summary>
        /// Each Bluetooth, LAN and serial block runs only when that interface is supported, and
        /// then applies one itemEnabled flag to a control and its labels. When an item is disabled,
        /// its value is cleared: text boxes are emptied, combo boxes are unbound or deselected.
        /// </summary>
        private void ApplyInterfaceAvailability()
        {
            // Bluetooth
            var bt = baseInfo.btInfo;
            if (bt.IFSupported)
            {
                bool enabled = bt.deviceName.itemEnabled;
                deviceNameBox.Enabled = enabled;
                deviceNameHintLabel.Enabled = enabled;
                deviceNameLabel.Enabled = enabled;
                if (!enabled)
                {
                    deviceNameBox.Text = "";
                }

                enabled = bt.securityMode.itemEnabled;
                securityModeBox.Enabled = enabled;
                securityModeLabel.Enabled = enabled;
                if (!enabled)
                {
                    // Setting DataSource to null unbinds the list, which removes its items rather
                    // than only the selection.
                    securityModeBox.DataSource = null;
                }

                enabled = bt.pinCode.itemEnabled;
                pinCodeBox.Enabled = enabled;
                pinCodeLabel.Enabled = enabled;
                pinCodeHintLabel.Enabled = enabled;
                pinCodeButton.Enabled = enabled;
                if (!enabled)
                {
                    pinCodeBox.Text = "";
                }

                enabled = bt.inquiryResponse.itemEnabled;
                inquiryResponseBox.Enabled = enabled;
                inquiryResponseLabel.Enabled = enabled;
                if (!enabled)
                {
                    inquiryResponseBox.DataSource = null;
                }

                enabled = bt.iOSAutoConnection.itemEnabled;
                iOSAutoConnectBox.Enabled = enabled;
                iOSAutoConnectLabel.Enabled = enabled;
                if (!enabled)
                {
                    iOSAutoConnectBox.DataSource = null;
                }

                enabled = bt.profileMode.itemEnabled;
                profileModeBox.Enabled = enabled;
                profileModeLabel.Enabled = enabled;
                if (!enabled)
                {
                    profileModeBox.DataSource = null;
                }

                enabled = bt.associationModel.itemEnabled;
                associationModelBox.Enabled = enabled;
                associationModelLabel.Enabled = enabled;
                if (!enabled)
                {
                    associationModelBox.DataSource = null;
                }
            }

            // LAN
            var lan = baseInfo.lanInfo;
            if (lan.IFSupported)
            {
                bool enabled = lan.saveDHCPinfo.itemEnabled;
                dhcpComboBox.Enabled = enabled;
                saveDhcpLabel.Enabled = enabled;
                if (!enabled)
                {
                    // LAN and serial combo boxes keep their items and only lose the selection when
                    // disabled.
                    dhcpComboBox.SelectedIndex = -1;
                }

                enabled = lan.DHCPTimeout.itemEnabled;
                dhcpTimeoutBox.Enabled = enabled;
                dhcpTimeoutLabel.Enabled = enabled;
                dhcpTimeoutUnitLabel.Enabled = enabled;
                if (!enabled)
                {
                    dhcpTimeoutBox.Text = "";
                }

                enabled = lan.receiveTimeout.itemEnabled;
                receiveTimeoutBox.Enabled = enabled;
                receiveTimeoutLabel.Enabled = enabled;
                receiveTimeoutUnitLabel.Enabled = enabled;
                if (!enabled)
                {
                    receiveTimeoutBox.Text = "";
                }

                // Unlike the other LAN items, the settings button has its own flag,
                // settingButtonEnabled.
                lanSettingsButton.Enabled = lan.settingButtonEnabled;
            }

            // USB
            var usb = baseInfo.usbInfo;
            // The USB block has no IFSupported check and runs every time, so the group and each
            // radio button follow their own itemEnabled flags.
            usbSerialGroup.Enabled = usb.iSerialNumber.itemEnabled;
            currentSerialRadio.Enabled = usb.settingCurrent.itemEnabled;
            printerSerialRadio.Enabled = usb.settingUsePrinterSerialNum.itemEnabled;
            inputSerialRadio.Enabled = usb.settingInput.itemEnabled;
            if (usb.settingInput.itemEnabled)
            {
                inputSerialTextBox.Text = usb.settingInput.defaultVal;
            }
            clearSerialRadio.Enabled = usb.settingClear.itemEnabled;
            // All four radios are unchecked and the serial text and both hint labels are cleared,
            // so no USB serial option is preselected after this method runs.
            clearSerialRadio.Checked = false;
            currentSerialRadio.Checked = false;
            inputSerialRadio.Checked = false;
            printerSerialRadio.Checked = false;
            inputSerialTextBox.Text = "";
            serialHintLabel.Text = "";
            inputHintLabel.Text = "";

            // シリアル
            var serial = baseInfo.serialInfo;
            if (serial.IFSupported)
            {
                bool enabled = serial.baudRate.itemEnabled;
                baudRateComboBox.Enabled = enabled;
                baudRateLabel.Enabled = enabled;
                if (!enabled)
                {
                    baudRateComboBox.SelectedIndex = -1;
                }

                enabled = serial.parity.itemEnabled;
                parityComboBox.Enabled = enabled;
                parityLabel.Enabled = enabled;
                if (!enabled)
                {
                    parityComboBox.SelectedIndex = -1;
                }

                enabled = serial.busyConditions.itemEnabled;
                busyConditionsComboBox.Enabled = enabled;
                busyConditionsLabel.Enabled = enabled;
                if (!enabled)
                {
                    busyConditionsComboBox.SelectedIndex = -1;
                }

                enabled = serial.flowControl.itemEnabled;
                flowControlComboBox.Enabled = enabled;
                flowControlLabel.Enabled = enabled;
                if (!enabled)
                {
                    flowControlComboBox.SelectedIndex = -1;
                }

                enabled = serial.printerBusy.itemEnabled;
                printerBusyComboBox.Enabled = enabled;
                printerBusyLabel.Enabled = enabled;
                if (!enabled)
                {
                    printerBusyComboBox.SelectedIndex = -1;
                }

                enabled = serial.hostBusy.itemEnabled;
                hostBusyComboBox.Enabled = enabled;
                hostBusyLabel.Enabled = enabled;
                if (!enabled)
                {
                    hostBusyComboBox.SelectedIndex = -1;
                }

                enabled = serial.Break.itemEnabled;
                breakComboBox.Enabled = enabled;
                breakLabel.Enabled = enabled;
                if (!enabled)
                {
                    breakComboBox.SelectedIndex = -1;
                }

                // The busy-threshold item follows the same pattern as the other serial items: when
                // disabled, only its selection is cleared.
                enabled = serial.busyThreshold.itemEnabled;
                busyThresholdComboBox.Enabled = enabled;
                busyThresholdLabel.Enabled = enabled;
                if (!enabled)
                {
                    busyThresholdComboBox.SelectedIndex = -1;
                }
            }
        }
	}
}
