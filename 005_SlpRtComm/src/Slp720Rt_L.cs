/*
 * Configures a USB and LAN model with BT and serial off and all four LAN items hidden.
 * lanInfo.settingButtonEnabled keeps its true default from the base constructor.
 */
using System.Collections.Generic;

namespace BelreNia
{
	public class Slp720Rt_L : BaseInfo
	{
		public Slp720Rt_L()
		{
			this.defDeviceName = ControlNames.Strings.Get(406);
			this.hasOtherConnection = true;
			List<int> list = new List<int>();
			list.Add(2);
			list.Add(1);
			this.availableConnections = list;
			this.btInfo.IFSupported = false;
			this.lanInfo.IFSupported = true;
			this.lanInfo.receiveTimeout.itemEnabled = false;
			this.lanInfo.DHCPTimeout.itemEnabled = false;
			this.lanInfo.saveDHCPinfo.itemEnabled = false;
			this.lanInfo.ipAddress.itemEnabled = false;
			this.serialInfo.IFSupported = false;
		}
	}
}
