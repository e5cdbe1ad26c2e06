namespace Printer
{
	internal static partial class ConnectionDefaults
	{
		/// <summary>Printer model: the profile CreateModelInfo builds for it.</summary>
		public enum ConnectionSettings
		{
			DEFAULT,
			MOBILE_BT,
			MOBILE_WL,
			FULL_CONNECTIVITY,
			MOBILE_LABEL_BT,
			MOBILE_LABEL_WL,
			MOBILE_LABEL2017_BT,
			MOBILE_LABEL2017_WL,
			MOBILE_PRO,
			MOBILE_PRO_L_WL,
			MOBILE_PRO_L_BT
		}

		/// <summary>Which type IDs an entry of connectionEntries stands for (type-ID bit 0x40: Bluetooth model).</summary>
		public enum ItemKind
		{
			Common,
			BtSense,
			Buzzer
		}
	}
}
