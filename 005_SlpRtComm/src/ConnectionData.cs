/*
 * Holds shared static connection defaults: a timeout, a table of labelled connection entries, and
 * a numbered set of option labels. BaseInfo.AddMatchingConnections filters the entry table by
 * ConnectionType. The static constructor fills all of these before any member of the class is
 * first used, and every label text comes from ControlNames.Strings.
 */
using System.Collections.Generic;

namespace Printer
{
	internal static partial class ConnectionDefaults
	{
		/// <summary>
		/// Holds the default struct value, with a null Label, until something assigns it.
		/// </summary>
		public static ConnectionDefaults.ConnectionEntry currentEntry;

		public static SortedDictionary<int, string> optionLabels;

		/// <summary>
		/// 3000 milliseconds, which is three seconds.
		/// </summary>
		public static uint timeoutMs;

		public static readonly List<ConnectionDefaults.ConnectionEntry> connectionEntries;

		static ConnectionDefaults()
		{
			timeoutMs = 3000u;
			// Labels are not unique: MOBILE_BT and MOBILE_WL share one, and so does each BT/WL
			// pair of label models, so lookups must go by ConnectionType. DEFAULT is the type with
			// two entries, so matching it yields both.
			connectionEntries = new List<ConnectionDefaults.ConnectionEntry>
			{
				new ConnectionDefaults.ConnectionEntry(ControlNames.Strings.Get(0), ItemKind.Common, ConnectionSettings.DEFAULT),
				new ConnectionDefaults.ConnectionEntry(ControlNames.Strings.Get(8), ItemKind.Common, ConnectionSettings.DEFAULT),
				new ConnectionDefaults.ConnectionEntry(ControlNames.Strings.Get(16), ItemKind.Common, ConnectionSettings.MOBILE_BT),
				new ConnectionDefaults.ConnectionEntry(ControlNames.Strings.Get(16), ItemKind.Common, ConnectionSettings.MOBILE_WL),
				new ConnectionDefaults.ConnectionEntry(ControlNames.Strings.Get(24), ItemKind.Common, ConnectionSettings.FULL_CONNECTIVITY),
				new ConnectionDefaults.ConnectionEntry(ControlNames.Strings.Get(32), ItemKind.BtSense, ConnectionSettings.MOBILE_LABEL_BT),
				new ConnectionDefaults.ConnectionEntry(ControlNames.Strings.Get(32), ItemKind.Buzzer, ConnectionSettings.MOBILE_LABEL_WL),
				new ConnectionDefaults.ConnectionEntry(ControlNames.Strings.Get(40), ItemKind.BtSense, ConnectionSettings.MOBILE_LABEL2017_BT),
				new ConnectionDefaults.ConnectionEntry(ControlNames.Strings.Get(40), ItemKind.Buzzer, ConnectionSettings.MOBILE_LABEL2017_WL),
				new ConnectionDefaults.ConnectionEntry(ControlNames.Strings.Get(48), ItemKind.Common, ConnectionSettings.MOBILE_PRO)
			};
			// Keys run 0 to 3, and SortedDictionary enumerates them in key order.
			optionLabels = new SortedDictionary<int, string>
			{
				{ 0, ControlNames.Strings.Get(56) },
				{ 1, ControlNames.Strings.Get(78) },
				{ 2, ControlNames.Strings.Get(88) },
				{ 3, ControlNames.Strings.Get(98) }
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
