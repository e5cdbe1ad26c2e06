/*
 * Holds the constant values and fixed byte sequences that printer commands are built from: common
 * parameter bytes, get/set/default selectors, numbered settings for Bluetooth, wireless LAN,
 * serial and ID, and ready-made command arrays kept in private static fields behind get-only
 * properties.
 */
namespace BelreNia
{
    /// <summary>
    /// Command definition
    /// </summary>
    public static class Command
    {
        // default value of command data
        public const int COMMON_PARAM_1 = 0x02; // Printer Unit fixed value
        /// <summary>
        /// COMMON_PARAM_2 to COMMON_PARAM_4 are all zero; only the first common parameter carries a
        /// non-zero value.
        /// </summary>
        public const int COMMON_PARAM_2 = 0x00;
        public const int COMMON_PARAM_3 = 0x00;
        public const int COMMON_PARAM_4 = 0x00;
        public const int PARAM_GET = 0x00;
        public const int PARAM_SET = 0x01;
        public const int PARAM_DEFAULT = 0xff;

        // specific value of command data
        public const int FW_SETTING_NUM_BT_IOSAUTO = 32; //0x20
        /// <summary>
        /// The Bluetooth setting numbers are listed out of numeric order; 32 to 37 form a
        /// continuous run, while the PIN code number 128 stands apart.
        /// </summary>
        public const int FW_SETTING_NUM_BT_PROFILE = 36; //0x24
        public const int FW_SETTING_NUM_BT_INQUIRYRESPONCE = 34; //0x22
        public const int FW_SETTING_NUM_BT_SECURITYMODE = 33; //0x21
        public const int FW_SETTING_NUM_BT_DEVICENAME = 35; //0x23
        public const int FW_SETTING_NUM_BT_PINCODE = 128; //0x80
        public const int FW_SETTING_NUM_BT_ASSOCIATION = 37; //0x25

        public const int FW_SETTING_NUM_WL_DHCPTIMEOUT = 68; // 0x44
        public const int FW_SETTING_NUM_WL_SAVEDHCP = 69; // 0x45
        public const int FW_SETTING_NUM_WL_RECEIVETIMEOUT = 70; // 0x46

        /// <summary>
        /// Serial setting numbers 0 to 5 are continuous, then the list jumps to 8 and 9, so 6 and 7
        /// have no constant in this class.
        /// </summary>
        public const int FW_SETTING_NUM_SC_BAUDRATE = 8;
        public const int FW_SETTING_NUM_SC_PARITY = 9;
        public const int FW_SETTING_NUM_SC_BUSYCONDITIONS = 0;
        public const int FW_SETTING_NUM_SC_FLOWCONTROL = 1;
        public const int FW_SETTING_NUM_SC_PRINTERBUSY = 2;
        public const int FW_SETTING_NUM_SC_HOSTBUSY = 3;
        public const int FW_SETTING_NUM_SC_BREAK = 4;
        public const int FW_SETTING_NUM_SC_BUSYTHRESHOLD = 5;

        public const int FW_SETTING_NUM_ID_INDEX = 0x02;

        public const int PARAM_ISERIAL_SET_PRNSERIAL = 0x00;
        public const int PARAM_ISERIAL_SET_INPUTDATA = 0x01;
        public const int PARAM_ISERIAL_GET = 0x02;

        //Get/SetCommand
        private static byte[] bluetoothInfo = { 0x16, 0x1b, 0x49, 0x46, 0x42, 0x54 };
        /// <summary>
        /// The three interface prefixes share their first four bytes and differ only in the last
        /// two.
        /// </summary>
        private static byte[] lanInfo = { 0x16, 0x1b, 0x49, 0x46, 0x57, 0x4c };
        private static byte[] iSerialNum = { 0x12, 0x75 };
        private static byte[] serialInfo = { 0x16, 0x1b, 0x49, 0x46, 0x53, 0x43 };

        //Printer Information
        private static byte[] getPrinterId = { 0x1d, 0x49, 0x00 };
        private static byte[] getPrinterSerialNum = { 0x11, 0x40, 0xaa, 0x55, 0x00, 0xff, 0xaa, 0x55, 0x00, 0xff, 0xaa, 0x55, 0x00, 0xff, 0xaa, 0x55, 0x00, 0xff, 0x50, 0x00, 0x01 };

        //Default Command
        private static byte[] getDefaultSwDip = { 0x12, 0x6c, 0xfe, 0x53, 0x57, 0x44, 0x49, 0x50, 0x52, 0x45, 0x53, 0x45, 0x54 };
        /// <summary>
        /// This sequence begins with the same two bytes as ISERIAL_NUM and adds one more byte.
        /// </summary>
        private static byte[] getDefaultISerialNum = { 0x12, 0x75, 0x04 };

        /// <summary>
        /// Each property returns the field's array itself rather than a copy, so writing into a
        /// returned array changes the bytes every later caller receives.
        /// </summary>
        public static byte[] BLUETOOTH_INFO { get { return bluetoothInfo; } }
        public static byte[] LAN_INFO { get { return lanInfo; } }
        public static byte[] ISERIAL_NUM { get { return iSerialNum; } }
        public static byte[] SERIAL_INFO { get { return serialInfo; } }

        public static byte[] GET_PRINTER_ID { get { return getPrinterId; } }
        public static byte[] GET_PRINTER_SERIALNUM { get { return getPrinterSerialNum; } }

        public static byte[] GET_DEFAULT_SWDIP { get { return getDefaultSwDip; } }
        public static byte[] GET_DEFAULT_ISERIALNUM { get { return getDefaultISerialNum; } }
    }
}
