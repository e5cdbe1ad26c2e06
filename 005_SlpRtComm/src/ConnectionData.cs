using System.Collections.Generic;

namespace Printer
{
	internal static partial class ConnectionDefaults
	{
		public static ConnectionDefaults.ConnectionEntry currentEntry;

		public static SortedDictionary<int, string> optionLabels;

		public static uint timeoutMs;

		public static readonly List<ConnectionDefaults.ConnectionEntry> connectionEntries;

		static ConnectionDefaults()
		{
			timeoutMs = 3000u;
			connectionEntries = new List<ConnectionDefaults.ConnectionEntry>
			{
				new ConnectionDefaults.ConnectionEntry(ControlNames.XIAtw2bh5ehas426BT.hOemyvsxfw(0), ItemKind.Common, ConnectionSettings.Standard),
				new ConnectionDefaults.ConnectionEntry(ControlNames.XIAtw2bh5ehas426BT.hOemyvsxfw(8), ItemKind.Common, ConnectionSettings.Standard),
				new ConnectionDefaults.ConnectionEntry(ControlNames.XIAtw2bh5ehas426BT.hOemyvsxfw(16), ItemKind.Common, ConnectionSettings.Bluetooth),
				new ConnectionDefaults.ConnectionEntry(ControlNames.XIAtw2bh5ehas426BT.hOemyvsxfw(16), ItemKind.Common, ConnectionSettings.WirelessLan),
				new ConnectionDefaults.ConnectionEntry(ControlNames.XIAtw2bh5ehas426BT.hOemyvsxfw(24), ItemKind.Common, ConnectionSettings.Usb),
				new ConnectionDefaults.ConnectionEntry(ControlNames.XIAtw2bh5ehas426BT.hOemyvsxfw(32), ItemKind.Primary, ConnectionSettings.SerialPrimary),
				new ConnectionDefaults.ConnectionEntry(ControlNames.XIAtw2bh5ehas426BT.hOemyvsxfw(32), ItemKind.Secondary, ConnectionSettings.SerialSecondary),
				new ConnectionDefaults.ConnectionEntry(ControlNames.XIAtw2bh5ehas426BT.hOemyvsxfw(40), ItemKind.Primary, ConnectionSettings.NetworkPrimary),
				new ConnectionDefaults.ConnectionEntry(ControlNames.XIAtw2bh5ehas426BT.hOemyvsxfw(40), ItemKind.Secondary, ConnectionSettings.NetworkSecondary),
				new ConnectionDefaults.ConnectionEntry(ControlNames.XIAtw2bh5ehas426BT.hOemyvsxfw(48), ItemKind.Common, ConnectionSettings.Maintenance)
			};
			optionLabels = new SortedDictionary<int, string>
			{
				{ 0, ControlNames.XIAtw2bh5ehas426BT.hOemyvsxfw(56) },
				{ 1, ControlNames.XIAtw2bh5ehas426BT.hOemyvsxfw(78) },
				{ 2, ControlNames.XIAtw2bh5ehas426BT.hOemyvsxfw(88) },
				{ 3, ControlNames.XIAtw2bh5ehas426BT.hOemyvsxfw(98) }
			};
		}

		public struct ConnectionEntry
		{
			public ConnectionEntry(string label, ConnectionDefaults.ItemKind category, ConnectionDefaults.ConnectionSettings connectionType)
			{
				this.Label = label;
				this.Category = category;
				this.ConnectionType = connectionType;
			}

			public string Label;

			public ConnectionDefaults.ItemKind Category;

			public ConnectionDefaults.ConnectionSettings ConnectionType;
		}
	}
}
