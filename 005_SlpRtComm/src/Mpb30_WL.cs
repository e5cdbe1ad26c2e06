/*
 * Configures a USB and LAN model with BT and serial off; of the LAN items, only saveDHCPinfo is
 * hidden.
 */
using System.Collections.Generic;

namespace BelreNia
{
	public class Mpb30_WL : BaseInfo
	{
		public Mpb30_WL()
		{
			this.defDeviceName = ControlNames.Strings.Get(426);
			this.hasOtherConnection = true;
			List<int> list = new List<int>();
			list.Add(2);
			list.Add(1);
			this.availableConnections = list;
			this.btInfo.IFSupported = false;
			this.lanInfo.IFSupported = true;
			this.lanInfo.saveDHCPinfo.itemEnabled = false;
			this.serialInfo.IFSupported = false;
		}
	}
}
