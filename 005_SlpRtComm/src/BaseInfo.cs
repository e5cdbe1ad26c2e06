/*
 * Describes, per printer model, which connection interfaces (BT, LAN, USB, serial) and which of
 * their setting items are offered. It also holds each item's default value and the length and
 * range limits for typed input. The abstract base constructor turns every interface and nearly
 * every item on, with empty defaults. Each subclass constructor runs after it and switches off or
 * fills in only what its model differs in. AddMatchingConnections copies entries from the shared
 * ConnectionDefaults table into this instance's ConnectionItems.
 */
using System.Collections.Generic;
using Printer;

namespace BelreNia
{
	public abstract class BaseInfo
	{
		public string OKchar_BTName_PIN;

		public string OKchar_ISERIAL;

		/// <summary>
		/// The four interface groups are mutable structs held in fields, so subclasses can write
		/// nested members in place, as in btInfo.deviceName.defaultVal. If these became properties,
		/// such writes would no longer compile, because a property getter returns a copy.
		/// </summary>
		public BaseInfo.BTInfo btInfo;

		public BaseInfo.LANInfo lanInfo;

		public BaseInfo.USBInfo usbInfo;

		public BaseInfo.SerialInfo serialInfo;

		/// <summary>
		/// Starts empty. AddMatchingConnections appends to it, and nothing here removes entries.
		/// </summary>
		internal List<ConnectionDefaults.ConnectionEntry> ConnectionItems;

		public bool hasOtherConnection;

		/// <summary>
		/// Left null by the base constructor, so each subclass has to assign it.
		/// </summary>
		public List<int> availableConnections;

		public string defDeviceName { get; protected set; }

		public int BTDeviceNameChrMax { get; protected set; }

		public int BTDeviceNameChrMin { get; protected set; }

		public int pinCodeChrMax { get; protected set; }

		public int pinCodeChrMin { get; protected set; }

		public int DHCPTimeChrMax { get; protected set; }

		public int receiveTimeoutChrMax { get; protected set; }

		public int iSerialNumChrMax { get; protected set; }

		public int DHCPTimeValMax { get; protected set; }

		public int DHCPTimeValMin { get; protected set; }

		public int ReceiveTimeoutValMax { get; protected set; }

		public int ReceiveTimeoutValMin { get; protected set; }

		public BaseInfo()
		{
			this.OKchar_BTName_PIN = ControlNames.Strings.Get(114);
			this.OKchar_ISERIAL = ControlNames.Strings.Get(254);
			this.ConnectionItems = new List<ConnectionDefaults.ConnectionEntry>();
			this.hasOtherConnection = true;
			// Every BT item except associationModel starts enabled with an empty default. No
			// infoList gets an items table here, so items stays null until a subclass supplies
			// one.
			this.btInfo = new BaseInfo.BTInfo
			{
				IFSupported = true,
				deviceName = new BaseInfo.infoStr { itemEnabled = true, defaultVal = "" },
				securityMode = new BaseInfo.infoList { itemEnabled = true, defaultVal = "" },
				pinCode = new BaseInfo.infoStr { itemEnabled = true, defaultVal = "" },
				inquiryResponse = new BaseInfo.infoList { itemEnabled = true, defaultVal = "" },
				iOSAutoConnection = new BaseInfo.infoList { itemEnabled = true, defaultVal = "" },
				profileMode = new BaseInfo.infoList { itemEnabled = true, defaultVal = "" },
				associationModel = new BaseInfo.infoList { itemEnabled = false, defaultVal = "" }
			};
			this.lanInfo = new BaseInfo.LANInfo
			{
				IFSupported = true,
				saveDHCPinfo = new BaseInfo.infoList { itemEnabled = true, defaultVal = "" },
				DHCPTimeout = new BaseInfo.infoStr { itemEnabled = true, defaultVal = "" },
				receiveTimeout = new BaseInfo.infoStr { itemEnabled = true, defaultVal = "" },
				ipAddress = new BaseInfo.infoStr { itemEnabled = true, defaultVal = "" },
				settingButtonEnabled = true
			};
			// iSerialNumber is the only int-typed item; its default of 3 equals CLEAR in
			// iSerialSettingType numbering.
			this.usbInfo = new BaseInfo.USBInfo
			{
				IFSupported = true,
				iSerialNumber = new BaseInfo.infoInt { itemEnabled = true, defaultVal = 3 },
				settingCurrent = new BaseInfo.infoStr { itemEnabled = true, defaultVal = "" },
				settingUsePrinterSerialNum = new BaseInfo.infoStr { itemEnabled = true, defaultVal = "" },
				settingInput = new BaseInfo.infoStr { itemEnabled = true, defaultVal = "" },
				settingClear = new BaseInfo.infoStr { itemEnabled = true, defaultVal = "" }
			};
			// busyThreshold and HwdipParity start disabled. databit and stopbit are plain strings
			// with no enable flag.
			this.serialInfo = new BaseInfo.SerialInfo
			{
				IFSupported = true,
				baudRate = new BaseInfo.infoList { itemEnabled = true, defaultVal = "" },
				parity = new BaseInfo.infoList { itemEnabled = true, defaultVal = "" },
				busyConditions = new BaseInfo.infoList { itemEnabled = true, defaultVal = "" },
				flowControl = new BaseInfo.infoList { itemEnabled = true, defaultVal = "" },
				printerBusy = new BaseInfo.infoList { itemEnabled = true, defaultVal = "" },
				hostBusy = new BaseInfo.infoList { itemEnabled = true, defaultVal = "" },
				Break = new BaseInfo.infoList { itemEnabled = true, defaultVal = "" },
				busyThreshold = new BaseInfo.infoList { itemEnabled = false, defaultVal = "" },
				databit = "",
				stopbit = "",
				HwdipBaudrate = new BaseInfo.infoList { itemEnabled = true, defaultVal = "" },
				HwdipParity = new BaseInfo.infoList { itemEnabled = false, defaultVal = "" }
			};
			// A BT device name must be 2 to 30 characters and a PIN 4 to 16. A limit of 3
			// characters for DHCPTimeChrMax and receiveTimeoutChrMax fits the largest allowed
			// value, 300, which has exactly three digits.
			this.BTDeviceNameChrMax = 30;
			this.BTDeviceNameChrMin = 2;
			this.pinCodeChrMax = 16;
			this.pinCodeChrMin = 4;
			this.DHCPTimeChrMax = 3;
			this.receiveTimeoutChrMax = 3;
			this.iSerialNumChrMax = 10;
			this.DHCPTimeValMin = 1;
			this.DHCPTimeValMax = 300;
			// Receive timeout accepts 60 to 300, while DHCP timeout accepts 1 to 300. A value such
			// as 30 is therefore valid for DHCP but out of range here.
			this.ReceiveTimeoutValMin = 60;
			this.ReceiveTimeoutValMax = 300;
			this.defDeviceName = "";
		}

		/// <summary>
		/// Walks the shared table in its stored order and appends every entry whose ConnectionType
		/// equals the argument. If nothing matches, nothing is added; calling twice with the same
		/// type appends the same entries again.
		/// </summary>
		internal void AddMatchingConnections(ConnectionDefaults.ConnectionSettings connectionType)
		{
			foreach (ConnectionDefaults.ConnectionEntry entry in ConnectionDefaults.connectionEntries)
			{
				if (entry.ConnectionType == connectionType)
				{
					this.ConnectionItems.Add(entry);
				}
			}
		}

		public struct BTInfo
		{
			public bool IFSupported;

			public BaseInfo.infoStr deviceName;

			public BaseInfo.infoList securityMode;

			public BaseInfo.infoStr pinCode;

			public BaseInfo.infoList inquiryResponse;

			public BaseInfo.infoList iOSAutoConnection;

			public BaseInfo.infoList profileMode;

			public BaseInfo.infoList associationModel;
		}

		public struct LANInfo
		{
			public bool IFSupported;

			public BaseInfo.infoList saveDHCPinfo;

			public BaseInfo.infoStr DHCPTimeout;

			public BaseInfo.infoStr receiveTimeout;

			public BaseInfo.infoStr ipAddress;

			public bool settingButtonEnabled;
		}

		public struct SerialInfo
		{
			public bool IFSupported;

			public BaseInfo.infoList baudRate;

			public BaseInfo.infoList parity;

			public BaseInfo.infoList busyConditions;

			public BaseInfo.infoList flowControl;

			public BaseInfo.infoList printerBusy;

			public BaseInfo.infoList hostBusy;

			public BaseInfo.infoList Break;

			public BaseInfo.infoList busyThreshold;

			public string databit;

			public string stopbit;

			public BaseInfo.infoList HwdipBaudrate;

			public BaseInfo.infoList HwdipParity;
		}

		public struct USBInfo
		{
			public bool IFSupported;

			public BaseInfo.infoInt iSerialNumber;

			public BaseInfo.infoStr settingCurrent;

			public BaseInfo.infoStr settingUsePrinterSerialNum;

			public BaseInfo.infoStr settingInput;

			public BaseInfo.infoStr settingClear;
		}

		/// <summary>
		/// BT is 0, LAN 1, USB 2 and SERIAL 3.
		/// </summary>
		public enum API_CONN
		{
			BT,
			LAN,
			USB,
			SERIAL
		}

		/// <summary>
		/// Values follow the order of the USBInfo setting items: settingCurrent,
		/// settingUsePrinterSerialNum, settingInput, settingClear.
		/// </summary>
		public enum iSerialSettingType
		{
			CURRENT,
			PRN_SERIAL,
			INPUT,
			CLEAR
		}

		public struct infoInt
		{
			public bool itemEnabled;

			public int defaultVal;
		}

		public struct infoList
		{
			public bool itemEnabled;

			public string defaultVal;

			public Dictionary<int, string> items;
		}

		public struct infoStr
		{
			public bool itemEnabled;

			public string defaultVal;
		}
	}
}
