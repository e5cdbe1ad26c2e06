/*
 * Holds the values read from or entered for a printer as plain public fields, covering identity,
 * Bluetooth, wireless LAN, interface serial number and serial port settings. The constructor calls
 * InitSettings, and InitSettings can be called again later to reset every field to 0 or an empty
 * string.
 */
namespace BelreNia
{
    public class ReceivedData
    {
        //Read/Configure
        public int connectType;
        public string printerID;
        public string typeID;
        public string deviceName;
        public string profileMode;
        public string pinCode;
        public string inquiryReponse;
        public string securityMode;
        public string iOSAutoConnect;
        public string associationModel;

        public string saveDHCPInfo;
        public string DHCPTimeout;
        public string receiveTimeout;
        public string ipAddress;

        public string currentiSerialNumber;
        public string printerSerialNumber;

        public string inputiSerialNumber;

        /// <summary>
        /// This is the only int field besides connectType; both are reset to 0 by InitSettings.
        /// </summary>
        public int usb_radioButtonPos;

        public string baudrate;
        public string parity;
        public string busyConditions;
        public string flowControl;
        public string printerBusy;
        public string hostBusy;
        public string Break;
        public string busyThreshold;

        /// <summary>
        /// Initialization
        /// </summary>
        public ReceivedData()
        {
            // Initialize setting data
            InitSettings();
        }

        /// <summary>
        /// Initialization of setting data
        /// </summary>
        public void InitSettings()
        {       
            connectType = 0;
            // Every string field becomes an empty string rather than null, so after InitSettings
            // callers can compare or concatenate them without a null check.
            printerID = "";
            typeID = "";

            deviceName = "";
            profileMode = "";
            securityMode = "";
            pinCode = "";

            inquiryReponse = "";
            iOSAutoConnect = "";
            associationModel = "";
            
            DHCPTimeout = "";
            saveDHCPInfo = "";
            receiveTimeout = "";
            ipAddress = "";

            currentiSerialNumber = "";            
            printerSerialNumber = "";

            inputiSerialNumber = "";

            // 0 is the reset value and matches neither of the positions named in the trailing
            // comment.
            usb_radioButtonPos    = 0; //1:Read Setting 2:Configuration, and Default Setting

            baudrate = "";
            parity = "";
            busyConditions = "";
            flowControl = "";
            printerBusy = "";
            hostBusy = "";
            Break = "";
            busyThreshold = "";
        }
    }
}
