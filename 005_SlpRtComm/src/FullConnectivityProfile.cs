/*
 * Builds a printer profile entirely in its constructor by filling fields inherited from BaseInfo.
 * It sets a default device name from the string table and a list of connection codes. For each of
 * the Bluetooth, LAN, USB and serial groups it sets a supported flag, plus per-option enabled
 * flags, defaults and dictionaries that map codes to labels. The object has no other behavior, so
 * readers see these fields only after construction finishes, and any field not assigned here keeps
 * its BaseInfo value.
 */
using System.Collections.Generic;
using Properties = BelreNia.Properties;

namespace PrinterProfiles
{
	internal class FullConnectivityProfile : BelreNia.BaseInfo
	{
		public FullConnectivityProfile()
		{
			defDeviceName = ControlNames.Strings.Get(6306);
			hasOtherConnection = false;
			// Four codes, kept in the listed order; hasOtherConnection just above is false for
			// this profile.
			availableConnections = new List<int>
			{
				2,
				3,
				1,
				0
			};
			btInfo.IFSupported = true;
			// The association model is switched on here, and its two choices are filled in further
			// down, after the other Bluetooth lists.
			btInfo.associationModel.itemEnabled = true;
			btInfo.deviceName.defaultVal = defDeviceName;
			btInfo.securityMode.defaultVal = ControlNames.Strings.Get(400);
			btInfo.securityMode.items = new Dictionary<int, string>
			{
				{
					0,
					Properties.Resources.SSP
				},

				{
					1,
					Properties.Resources.PINCODE
				}
			};
			// Profile mode gets a default but no items of its own, and is marked not enabled.
			btInfo.profileMode.defaultVal = ControlNames.Strings.Get(400);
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
			btInfo.associationModel.items = new Dictionary<int, string>
			{
				{
					0,
					Properties.Resources.ASSOCIATION_JUSTWORKS
				},

				{
					1,
					Properties.Resources.ASSOCIATION_NUMERICCOMPARISON
				}
			};
			lanInfo.IFSupported = true;
			// LAN is supported, but these four LAN options are turned off for this profile.
			lanInfo.receiveTimeout.itemEnabled = false;
			lanInfo.DHCPTimeout.itemEnabled = false;
			lanInfo.saveDHCPinfo.itemEnabled = false;
			lanInfo.ipAddress.itemEnabled = false;
			usbInfo.IFSupported = true;
			serialInfo.IFSupported = true;
			serialInfo.busyThreshold.itemEnabled = true;
			// The plain baud rate and parity options are disabled, and each gets a single
			// BAUDRATE_HWDIP entry under key 0, while the Hwdip variants enabled just above carry
			// the real choices.
			serialInfo.baudRate.itemEnabled = false;
			serialInfo.parity.itemEnabled = false;
			serialInfo.HwdipBaudrate.itemEnabled = true;
			serialInfo.HwdipParity.itemEnabled = true;
			serialInfo.baudRate.items = new Dictionary<int, string>
			{
				{
					0,
					Properties.Resources.BAUDRATE_HWDIP
				}
			};
			serialInfo.parity.items = new Dictionary<int, string>
			{
				{
					0,
					Properties.Resources.BAUDRATE_HWDIP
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
			// Keys run 129, 131, 132, 133 with no 130, so a lookup by 130 finds no entry.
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
			// Unlike the baud rate keys, these are contiguous from 128 to 131; PARITY_NONE and
			// PARITY_NONE2 are separate entries.
			serialInfo.HwdipParity.items = new Dictionary<int, string>
			{
				{
					128,
					Properties.Resources.PARITY_NONE
				},

				{
					129,
					Properties.Resources.PARITY_ODD
				},

				{
					130,
					Properties.Resources.PARITY_NONE2
				},

				{
					131,
					Properties.Resources.PARITY_EVEN
				}
			};
			serialInfo.busyThreshold.items = new Dictionary<int, string>
			{
				{
					0,
					Properties.Resources.BUSYTHRESHOLD_30_19
				},

				{
					1,
					Properties.Resources.BUSYTHRESHOLD_3840_3712
				}
			};
		}
	}
}
