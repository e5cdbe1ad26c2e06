/*
 * LAN-only profile set in the constructor: codes 2 and 1, Bluetooth and serial off, and the
 * save-DHCP option disabled.
 */
using System.Collections.Generic;

namespace BelreNia
{
	public class Mpb30L_WL : BaseInfo
	{
		public Mpb30L_WL()
		{
			defDeviceName = ControlNames.Strings.Get(382);
			hasOtherConnection = true;
			availableConnections = new List<int>
			{
				2,
				1
			};
			btInfo.IFSupported = false;
			lanInfo.IFSupported = true;
			lanInfo.saveDHCPinfo.itemEnabled = false;
			serialInfo.IFSupported = false;
		}
	}
}
