/*
 * Configures a USB and BT model with LAN and serial turned off. securityMode and profileMode are
 * hidden, which leaves name, PIN, inquiry response and iOS auto connection as the BT items. The
 * last two get two-entry choice lists.
 */
using System.Collections.Generic;
using BelreNia.Properties;

namespace BelreNia
{
	public class Mpb30L_BT : BaseInfo
	{
		public Mpb30L_BT()
		{
			this.defDeviceName = ControlNames.Strings.Get(382);
			this.hasOtherConnection = true;
			List<int> list = new List<int>();
			list.Add(2);
			list.Add(0);
			this.availableConnections = list;
			// Already true from the base constructor; restated here.
			this.btInfo.IFSupported = true;
			// Copies defDeviceName, so it has to follow that assignment.
			this.btInfo.deviceName.defaultVal = this.defDeviceName;
			this.btInfo.securityMode.itemEnabled = false;
			this.btInfo.profileMode.itemEnabled = false;
			this.btInfo.inquiryResponse.defaultVal = ControlNames.Strings.Get(400);
			Dictionary<int, string> dictionary = new Dictionary<int, string>();
			dictionary.Add(0, Resources.PAIRING);
			dictionary.Add(1, Resources.ALWAYS);
			this.btInfo.inquiryResponse.items = dictionary;
			this.btInfo.iOSAutoConnection.defaultVal = ControlNames.Strings.Get(400);
			Dictionary<int, string> dictionary2 = new Dictionary<int, string>();
			dictionary2.Add(0, Resources.DISABLE);
			dictionary2.Add(1, Resources.ENABLE);
			this.btInfo.iOSAutoConnection.items = dictionary2;
			this.lanInfo.IFSupported = false;
			this.serialInfo.IFSupported = false;
		}
	}
}
