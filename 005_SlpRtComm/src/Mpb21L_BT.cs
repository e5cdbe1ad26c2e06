/*
 * Bluetooth-only profile set up in the constructor: LAN and serial are off, the connection codes
 * are 2 and 0, and the Bluetooth device name defaults to the profile's own default name.
 */
using System.Collections.Generic;

namespace BelreNia
{
	public class Mpb21L_BT : BaseInfo
	{
		public Mpb21L_BT()
		{
			defDeviceName = ControlNames.Strings.Get(6288);
			hasOtherConnection = true;
			availableConnections = new List<int>
			{
				2,
				0
			};
			btInfo.IFSupported = true;
			btInfo.deviceName.defaultVal = defDeviceName;
			// Security and profile mode are disabled; only inquiry response and iOS
			// auto-connection get defaults and two-entry lists.
			btInfo.securityMode.itemEnabled = false;
			btInfo.profileMode.itemEnabled = false;
			btInfo.inquiryResponse.defaultVal = ControlNames.Strings.Get(400);
			btInfo.inquiryResponse.items = new Dictionary<int, string>
			{
				{
					0,
					Properties.Resources.PAIRING
				},

				{
					1,
					Properties.Resources.ALWAYS
				}
			};
			btInfo.iOSAutoConnection.defaultVal = ControlNames.Strings.Get(400);
			btInfo.iOSAutoConnection.items = new Dictionary<int, string>
			{
				{
					0,
					Properties.Resources.DISABLE
				},

				{
					1,
					Properties.Resources.ENABLE
				}
			};
			lanInfo.IFSupported = false;
			serialInfo.IFSupported = false;
		}
	}
}
