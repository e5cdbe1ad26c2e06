/*
 * LAN-only profile built in the constructor: Bluetooth and serial are off, the connection codes
 * are 2 and 1, and the save-DHCP option gets a default plus a two-entry disable/enable list.
 */
using System.Collections.Generic;

namespace BelreNia
{
	public class Mpa40_WL : BaseInfo
	{
		public Mpa40_WL()
		{
			defDeviceName = ControlNames.Strings.Get(6330);
			hasOtherConnection = true;
			availableConnections = new List<int>
			{
				2,
				1
			};
			btInfo.IFSupported = false;
			lanInfo.IFSupported = true;
			lanInfo.saveDHCPinfo.defaultVal = ControlNames.Strings.Get(400);
			lanInfo.saveDHCPinfo.items = new Dictionary<int, string>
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
			serialInfo.IFSupported = false;
		}
	}
}
