/*
 * Configures a model that offers USB and BT, with LAN and serial turned off. Unlike the other BT
 * models here, it keeps securityMode enabled and gives it a two-item choice list. Its
 * iOSAutoConnection default also comes from a different string entry.
 */
using System.Collections.Generic;
using BelreNia.Properties;

namespace BelreNia
{
	public class Mpb20 : BaseInfo
	{
		public Mpb20()
		{
			this.defDeviceName = ControlNames.Strings.Get(442);
			this.hasOtherConnection = true;
			List<int> list = new List<int>();
			// In API_CONN numbering these are USB and BT.
			list.Add(2);
			list.Add(0);
			this.availableConnections = list;
			// Must come after defDeviceName is set, since it copies the current value.
			this.btInfo.deviceName.defaultVal = this.defDeviceName;
			this.btInfo.securityMode.defaultVal = ControlNames.Strings.Get(400);
			Dictionary<int, string> dictionary = new Dictionary<int, string>();
			dictionary.Add(0, Resources.SSP);
			dictionary.Add(1, Resources.PINCODE);
			this.btInfo.securityMode.items = dictionary;
			this.btInfo.profileMode.itemEnabled = false;
			this.btInfo.inquiryResponse.defaultVal = ControlNames.Strings.Get(400);
			Dictionary<int, string> dictionary2 = new Dictionary<int, string>();
			dictionary2.Add(0, Resources.PAIRING);
			dictionary2.Add(1, Resources.ALWAYS);
			this.btInfo.inquiryResponse.items = dictionary2;
			this.btInfo.iOSAutoConnection.defaultVal = ControlNames.Strings.Get(458);
			Dictionary<int, string> dictionary3 = new Dictionary<int, string>();
			dictionary3.Add(0, Resources.DISABLE);
			dictionary3.Add(1, Resources.ENABLE);
			this.btInfo.iOSAutoConnection.items = dictionary3;
			this.lanInfo.IFSupported = false;
			this.serialInfo.IFSupported = false;
		}
	}
}
