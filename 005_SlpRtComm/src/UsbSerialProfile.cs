/*
 * Builds a USB and serial profile in its constructor. Bluetooth and LAN are turned off. Connection
 * codes 2 and 3 are listed, then passed through AddMatchingConnections with the default settings,
 * and the serial option dictionaries are filled with code-to-label pairs.
 */
using System.Collections.Generic;
using Properties = BelreNia.Properties;

namespace SerialPrinterProfiles
{
	internal class UsbSerialProfile : BelreNia.BaseInfo
	{
		public UsbSerialProfile()
		{
			defDeviceName = ControlNames.Strings.Get(6346);
			hasOtherConnection = false;
			availableConnections = new List<int>
			{
				2,
				3
			};
			// Runs after availableConnections is assigned and before any interface flag is set.
			AddMatchingConnections(Printer.ConnectionDefaults.ConnectionSettings.DEFAULT);
			btInfo.IFSupported = false;
			lanInfo.IFSupported = false;
			usbInfo.settingUsePrinterSerialNum.itemEnabled = false;
			// baudRate.itemEnabled is not touched here, and the list carries real rates under keys
			// 0, 1, 3, 4 and 5, with key 2 absent. serialInfo.IFSupported is never assigned, so it
			// keeps its BaseInfo value.
			serialInfo.baudRate.items = new Dictionary<int, string>
			{
				{
					0,
					Properties.Resources.BAUDRATE_HWDIP
				},

				{
					1,
					Properties.Resources.BAUDRATE_115200
				},

				{
					3,
					Properties.Resources.BAUDRATE_38400
				},

				{
					4,
					Properties.Resources.BAUDRATE_19200
				},

				{
					5,
					Properties.Resources.BAUDRATE_9600
				}
			};
			// Keys 0 to 3 list the same labels in the same order as the HwdipParity keys 128 to
			// 131 in FullConnectivityProfile.
			serialInfo.parity.items = new Dictionary<int, string>
			{
				{
					0,
					Properties.Resources.PARITY_NONE
				},

				{
					1,
					Properties.Resources.PARITY_ODD
				},

				{
					2,
					Properties.Resources.PARITY_NONE2
				},

				{
					3,
					Properties.Resources.PARITY_EVEN
				}
			};
			serialInfo.busyConditions.items = new Dictionary<int, string>
			{
				{
					0,
					Properties.Resources.BUSYCONDITION_BUSY_OR_ERR
				},

				{
					1,
					Properties.Resources.BUSYCONDITION_BUSY
				}
			};
			serialInfo.flowControl.items = new Dictionary<int, string>
			{
				{
					0,
					Properties.Resources.FLOWCONTROL_XONXOFF
				},

				{
					1,
					Properties.Resources.FLOWCONTROL_HARDWARE
				}
			};
			serialInfo.printerBusy.items = new Dictionary<int, string>
			{
				{
					0,
					Properties.Resources.PRINTERBUSY_DTR
				},

				{
					1,
					Properties.Resources.PRINTERBUSY_RTS
				}
			};
			serialInfo.hostBusy.items = new Dictionary<int, string>
			{
				{
					0,
					Properties.Resources.HOSTBUSY_CTS_DSR
				},

				{
					1,
					Properties.Resources.HOSTBUSY_IGNORE
				}
			};
			serialInfo.Break.items = new Dictionary<int, string>
			{
				{
					0,
					Properties.Resources.BREAK_RxD_DSR
				},

				{
					1,
					Properties.Resources.BREAK_RxD
				}
			};
			// Same four keys as FullConnectivityProfile; no HwdipParity list is set here.
			serialInfo.HwdipBaudrate.items = new Dictionary<int, string>
			{
				{
					129,
					Properties.Resources.BAUDRATE_115200
				},

				{
					131,
					Properties.Resources.BAUDRATE_38400
				},

				{
					132,
					Properties.Resources.BAUDRATE_19200
				},

				{
					133,
					Properties.Resources.BAUDRATE_9600
				}
			};
		}
	}
}
