/*
 * Describes one printer model by overriding the defaults set up in the base constructor: it
 * enables the Bluetooth interface with its own default name and option lists, and marks the LAN
 * and serial interfaces unsupported.
 */
using System.Collections.Generic;

namespace BelreNia
{
    /// <summary>
    /// MPA40_BT
    /// </summary>
    public class Mpa40_BT : BaseInfo
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Mpa40_BT() : base()
        {
            // Assigned before it is copied into the Bluetooth device-name default below.
            defDeviceName = "IXVOMEX MIVOLIX";

            this.hasOtherConnection = true;
            this.availableConnections = new List<int> { 2, 0 };

            btInfo.IFSupported = true;

            btInfo.deviceName.defaultVal = defDeviceName;
            // Security mode is switched off for this model instead of being given an item list.
            btInfo.securityMode.itemEnabled = false;

            // Each default is the string form of a key in the matching items dictionary, here key
            // 0.
            btInfo.profileMode.defaultVal = "0";
            btInfo.profileMode.items = new Dictionary<int, string>
            {
                                            { 0, Properties.Resources.SPP},
                                            { 1, Properties.Resources.IAP2}
            };

            btInfo.inquiryResponse.defaultVal = "0";
            btInfo.inquiryResponse.items = new Dictionary<int, string>
            {
                                            { 0, Properties.Resources.PAIRING},
                                            { 1, Properties.Resources.ALWAYS}
            };

            btInfo.iOSAutoConnection.defaultVal = "0";
            btInfo.iOSAutoConnection.items = new Dictionary<int, string>
            {
                                            { 0, Properties.Resources.DISABLE},
                                            { 1, Properties.Resources.ENABLE}
            };

            this.lanInfo.IFSupported = false;
            this.serialInfo.IFSupported = false;
        }
    }
}
