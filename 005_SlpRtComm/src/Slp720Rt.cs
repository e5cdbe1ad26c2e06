/*
 * LAN-only profile offering three connection codes, 2, 1 and 0, with hasOtherConnection false and
 * the save-DHCP option disabled.
 */
using System.Collections.Generic;

namespace BelreNia
{
	public class Slp720Rt : BaseInfo
	{
		public Slp720Rt()
		{
			defDeviceName = ControlNames.Strings.Get(406);
			hasOtherConnection = false;
			availableConnections = new List<int>
			{
				2,
				1,
				0
			};
			btInfo.IFSupported = false;
			lanInfo.IFSupported = true;
			lanInfo.saveDHCPinfo.itemEnabled = false;
			serialInfo.IFSupported = false;
		}
	}
}
