/*
 * LAN-only profile set in the constructor, with connection codes 2 and 1 and the save-DHCP option
 * disabled.
 */
using System.Collections.Generic;

namespace BelreNia
{
	public class Mpb21L_WL : BaseInfo
	{
		public Mpb21L_WL()
		{
			defDeviceName = ControlNames.Strings.Get(6288);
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
