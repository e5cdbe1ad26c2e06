/*
 * Lays out a fixed-size record as a set of byte arrays, one per field, each sized in the
 * constructor. Only fileHeader and fileFooter get nonzero content. Every other array starts
 * zero-filled for a caller to fill.
 */
namespace BelreNia
{
	public class FileStruct
	{
		public FileStruct()
		{
			// The fields from fileHeader through fileFooter add up to 31 bytes (2+4+4+4+1+4+11+1).
			// The setting fields after them add up to 359, for 390 bytes across all arrays.
			byte[] array = new byte[2];
			array[0] = 19;
			array[1] = 40;
			this.fileHeader = array;
			this.fileVer = new byte[4];
			this.fileSize = new byte[4];
			this.printerId = new byte[4];
			this.connectType = new byte[1];
			this.typeId = new byte[4];
			this.Reserved = new byte[11];
			byte[] array2 = new byte[1];
			array2[0] = 41;
			this.fileFooter = array2;
			// Most setting slots are 13 bytes. btDeviceName (44), pinCode (28), DHCPTimeout and
			// receiveTimeout (14 each) and iSerialNumber (20) differ, so writers must keep to each
			// array's own length.
			this.iOSAutConnection = new byte[13];
			this.securityMode = new byte[13];
			this.profileMode = new byte[13];
			this.inquiryResponse = new byte[13];
			this.btDeviceName = new byte[44];
			this.pinCode = new byte[28];
			this.DHCPTimeout = new byte[14];
			this.saveDHCP = new byte[13];
			this.receiveTimeout = new byte[14];
			this.iSerialNumber = new byte[20];
			this.baudRate = new byte[13];
			this.parity = new byte[13];
			this.busyControl = new byte[13];
			this.flowControl = new byte[13];
			this.printerBusy = new byte[13];
			this.hostBusy = new byte[13];
			this.Break = new byte[13];
			this.busyThreshold = new byte[13];
			this.associationModel = new byte[13];
			this.dataReserved = new byte[57];
		}

		public byte[] fileHeader;

		public byte[] fileVer;

		public byte[] fileSize;

		public byte[] printerId;

		public byte[] connectType;

		public byte[] typeId;

		public byte[] Reserved;

		public byte[] fileFooter;

		public byte[] iOSAutConnection;

		public byte[] securityMode;

		public byte[] profileMode;

		public byte[] inquiryResponse;

		public byte[] btDeviceName;

		public byte[] pinCode;

		public byte[] DHCPTimeout;

		public byte[] saveDHCP;

		public byte[] receiveTimeout;

		public byte[] iSerialNumber;

		public byte[] baudRate;

		public byte[] parity;

		public byte[] busyControl;

		public byte[] flowControl;

		public byte[] printerBusy;

		public byte[] hostBusy;

		public byte[] Break;

		public byte[] busyThreshold;

		public byte[] associationModel;

		public byte[] dataReserved;
	}
}
