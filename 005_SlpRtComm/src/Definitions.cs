/*
 * Collects shared enums and constants: item IDs that tag queued commands, action and display
 * modes, registry access rights, and strings for number formatting, text encoding, window titles
 * and error text. Nothing here holds state or logic; the values matter only where other code
 * compares or joins them.
 */
namespace BelreNia
{
    /// <summary>
    /// DM item IDs of queued commands: tell ParseResponse what each reply is (values under 64)
    /// </summary>
    public enum PortEntry
    {
        /// <summary>
        /// No member sets a value, so the IDs run from 0 to 34 in declaration order; inserting a
        /// member renumbers every one after it.
        /// </summary>
        DM_ID_DEVS_QRPRO_PRINTER_SERIAL_NUMBER,
        DM_ID_DEVS_QRPRO_PRINTER_SERIAL_NUMBER_SAVE,
        DM_ID_DEVS_QRPRO_PRINTER_ID,
        DM_ID_DEVS_QRPRO_PRODUCT_SERIAL_NUMBER,
        DM_ID_DEVS_QRBT_DEVICE_NAME,
        DM_ID_DEVS_QRBT_SECURITY_MODE,
        DM_ID_DEVS_QRBT_INQUIRY_RESPONSE_MODE,
        DM_ID_DEVS_QRBT_ASSOCIATION_MODE,
        DM_ID_DEVS_QRBT_IOS_AUTO_CONNECT,
        DM_ID_DEVS_QRBT_PROFILE_MODE,
        DM_ID_INFO_BT_DEVICE_NAME_CURRENT,
        DM_ID_INFO_BT_SECURITY_MODE_CURRENT,
        DM_ID_INFO_BT_INQUIRY_RESPONSE_MODE_CURRENT,
        DM_ID_INFO_BT_ASSOCIATION_MODE_CURRENT,
        DM_ID_INFO_BT_IOS_AUTO_CONNECT_CURRENT,
        DM_ID_INFO_BT_PROFILE_MODE_CURRENT,
        DM_ID_INFO_BT_PIN_CODE_CURRENT,
        DM_ID_DEVS_QRETH_DHCP_TIMEOUT,
        DM_ID_DEVS_QRETH_ECHO_TIMEOUT,
        DM_ID_DEVS_QRETH_SAVE_DHCP_OPT,
        DM_ID_INFO_ETH_DHCP_TIMEOUT_CURRENT,
        DM_ID_INFO_ETH_UNKNOWN4_CURRENT,
        DM_ID_INFO_ETH_SAVE_OPT_CURRENT,
        DM_ID_DEVS_QRCOMMON_PRODUCT_SERIAL_NUMBER,
        DM_ID_DEVS_QRCOMMON_CURRENT_INTERFACE,
        DM_ID_INFO_USB_INTERFACE_CURRENT,
        DM_ID_DEVS_QRSER_BAUDRATE,
        DM_ID_DEVS_QRSER_PARITY,
        DM_ID_DEVS_QRSER_BUSY_CONDITIONS,
        DM_ID_DEVS_QRSER_FLOW_CONTROL,
        DM_ID_DEVS_QRSER_PRINTER_BUSY,
        DM_ID_DEVS_QRSER_HOST_BUSY,
        DM_ID_DEVS_QRSER_BREAK,
        DM_ID_DEVS_QRSER_BUSY_THRESHOLD,
        DM_ID_INFO_SERIAL_INTERFACE_CURRENT
    }

    /// <summary>What ApplyAction does with the printer</summary>
    public enum ActionKind
    {
        Initialize,
        Read,
        Apply
    }

    /// <summary>What RefreshSettingControls shows</summary>
    public enum ApplyMode
    {
        DeviceValues,
        DefaultValues,
        PinCodeOnly
    }

    /// <summary>Access rights of RegOpenKeyEx</summary>
    [System.Flags]
    public enum RegAccessMask : uint
    {
        QueryValue = 0x0001,
        EnumerateSubKeys = 0x0008,
        Notify = 0x0010,
        /// <summary>
        /// Read is 0x20019: the three flags above (0x19) plus 0x20000, the standard READ_CONTROL
        /// right, which together match the Windows KEY_READ mask.
        /// </summary>
        Read = 0x20019
    }

    public static class StrCon
    {
        /// <summary>
        /// Standard .NET numeric format for a plain decimal integer, so 42.ToString with this
        /// format gives 42.
        /// </summary>
        public const string FormatNum = "D";
        /// <summary>
        /// Encoding name for Encoding.GetEncoding; this encoding maps each byte 0 to 255 to the
        /// code point of the same value.
        /// </summary>
        public const string Iso88591 = "iso-8859-1";
    }

    public static class GUI_NAME
    {
        public const string ABOUT_MAIN_VER = " Ver.";
        public const string MAIN_NAME_SEP = " - ";
        public const string ABOUT_SUPP_CONN_SEP = ", ";
        /// <summary>
        /// Suffixes numbered 0 to 3, one for each mode number.
        /// </summary>
        public const string APP_MODE_0 = "_bt";
        public const string APP_MODE_1 = "_lan";
        public const string APP_MODE_2 = "_usb";
        public const string APP_MODE_3 = "_serial";
        /// <summary>
        /// Windows line break placed between joined error messages.
        /// </summary>
        public const string ERR_SEP = "\r\n";
    }

    /// <summary>Location codes appended to "unknown error" messages</summary>
    public static class API_CODE
    {
        public const int EPTR_MEMORY = 9001;
        public const int EPTR_APP_UNKNOWN_ERR = 9002;
    }
}
