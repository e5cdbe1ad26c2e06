/*
 * Saves and loads a fixed-size binary settings file for the form's device, and queues Bluetooth
 * query commands. Saving rebuilds fileData from a header plus per-interface sections, zeroes the
 * PIN and writes every public byte-array field of FileStruct back to back. Loading reads the same
 * fields in the same reflection order and requires 390 bytes in total. ApplyFileData then checks
 * version, model and interface before copying values into receivedData. The form fields baseInfo,
 * activeSettings, nowConnectionType and activeMode are shared: ApplyFileData rewrites them, and
 * IsCurrentConnection and IsInterfaceEnabled read them to decide which sections apply.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Management;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
namespace BelreNia
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Suggests a file name built from the lowercased default device name with two configured
		/// substrings removed. The name is formatted with a prefix, then followed by one connection
		/// type name per entry in availableConnections, or only the active mode's name when the
		/// model has no other connections. Only an OK result writes anything, and fileData starts
		/// fresh so sections of disabled items stay zero.
		/// </summary>
		private void SaveSettingsAs()
		{
			try
			{
				SaveFileDialog saveFileDialog = new SaveFileDialog();
				string text = baseInfo.defDeviceName;
				text = text.ToLower();
				text = text.Replace(ControlNames.Strings.Get(1530), "");
				text = text.Replace(ControlNames.Strings.Get(1536), "");
				string fileName = string.Format(ControlNames.Strings.Get(1542), ControlNames.Strings.Get(1562), text);
				if (baseInfo.hasOtherConnection)
				{
					foreach (int i in baseInfo.availableConnections)
					{
						fileName += GetConnectionTypeName(i);
					}
				}
				else
				{
					fileName += GetConnectionTypeName(activeMode);
				}
				saveFileDialog.FileName = fileName;
				saveFileDialog.Filter = ControlNames.Strings.Get(1578);
				saveFileDialog.OverwritePrompt = true;
				DialogResult dialogResult = saveFileDialog.ShowDialog();
				// Repaints the form where the closed dialog covered it before the file work
				// starts.
				Update();
				if (dialogResult == DialogResult.OK)
				{
					fileData = new FileStruct();
					BuildFileData();
					// The PIN section is filled by BuildFileData and then zeroed here, so the
					// written file carries zeros in that field; ApplyFileData in turn sets pinCode
					// to an empty string on load.
					Array.Clear(fileData.pinCode, 0, fileData.pinCode.Length);
					WriteSettingsFile(saveFileDialog.FileName);
					InitializeSetting();
				}
				saveFileDialog.Dispose();
			}
			catch (Exception)
			{
				string message = string.Format(BelreNia.Properties.Resources.ERR_MSG_UNKNOWN + ControlNames.Strings.Get(1616));
				ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
			}
		}

		/// <summary>
		/// Fills fileData in a fixed order: the header first, then the Bluetooth section, then the
		/// LAN, USB and serial sections.
		/// </summary>
		private void BuildFileData()
		{
			WriteHeader();
			CollectUiValues();
			SaveLanSettings();
			SaveUsbSerialSettings();
			SaveSerialSettings();
		}

		/// <summary>
		/// Stores format version 16, total size 390 (the length ReadFileStruct demands), and the
		/// current printer and type ids through EncodeNibbles. Convert.ToByte throws unless each id
		/// string is an integer from 0 to 255. The connection type is stored as one raw byte, which
		/// ApplyFileData reads back as connectType[0].
		/// </summary>
		private void WriteHeader()
		{
			EncodeNibbles(16, ref fileData.fileVer);
			EncodeNibbles(390, ref fileData.fileSize);
			EncodeNibbles(Convert.ToByte(currentPrinterId), ref fileData.printerId);
			EncodeNibbles(Convert.ToByte(currentTypeId), ref fileData.typeId);
			// Copying a one-element list writes only the first byte; the rest of connectType keeps
			// its zeros.
			List<byte> list = new List<byte>();
			list.Add((byte)nowConnectionType);
			list.CopyTo(fileData.connectType);
		}

		/// <summary>
		/// Reports whether baseInfo already fits the selected model and connection. It is false
		/// when there is no model info or the requested settings differ from the active ones. It is
		/// true when nowConnectionType equals activeMode, or when that type appears in
		/// availableConnections of a model with hasOtherConnection set.
		/// </summary>
		private bool IsCurrentConnection()
		{
			bool result = false;
			if (baseInfo == null)
			{
				return false;
			}
			if (activeSettings != activeRequestMode)
			{
				return false;
			}
			if (nowConnectionType != activeMode)
			{
				if (baseInfo.hasOtherConnection)
				{
					foreach (int i in baseInfo.availableConnections)
					{
						if (i == nowConnectionType)
						{
							result = true;
							break;
						}
					}
				}
			}
			else
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Checks a freshly read file and, on success, makes it the active configuration and fills
		/// a new receivedData with its values as text. The checks run in order, and each rejection
		/// shows a message and returns false. currentPrinterId, currentTypeId, activeSettings and
		/// baseInfo are assigned before the interface check. The active* fields and
		/// nowConnectionType change only after every check passes.
		/// </summary>
		private bool ApplyFileData(FileStruct fileData)
		{
			try
			{
				int offset = 0;
				receivedData = new ReceivedData();
				int fileVersion = DecodeNibbles(fileData.fileVer);
				// Only bit 16 of the decoded version is tested, so for example 48 passes and 32
				// fails; WriteHeader writes exactly 16.
				if ((fileVersion & 16) != 16)
				{
					string message = BelreNia.Properties.Resources.ERR_MSG_FILE_DATA_INVALID;
					ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					return false;
				}
				int printerId = DecodeNibbles(fileData.printerId);
				int typeId = DecodeNibbles(fileData.typeId);
				// The file's printer and type ids must select a known item; otherwise the message
				// includes productName.
				if (!TrySelectItemByCode(printerId, typeId))
				{
					string message = string.Format(BelreNia.Properties.Resources.ERR_MSG_FILE_PRNID1 + productName + BelreNia.Properties.Resources.ERR_MSG_FILE_PRNID2);
					ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					return false;
				}
				// A file read under the MOBILE_PRO settings is narrowed to a variant from its
				// contents. LAN (1) with an all-zero receive-timeout section becomes
				// MOBILE_PRO_L_WL. Bluetooth (0) becomes MOBILE_PRO_L_BT. USB (2) becomes
				// MOBILE_PRO_L_BT only if the iOS auto-connect section holds a non-zero byte.
				// Every other case leaves activeSettings unchanged.
				if (activeSettings == Printer.ConnectionDefaults.ConnectionSettings.MOBILE_PRO && DecodeNibbles(fileData.connectType) == 1)
				{
					bool receiveTimeoutEmpty = true;
					byte[] array = fileData.receiveTimeout;
					for (int i = 0; i < array.Length; i++)
					{
						byte b = array[i];
						if (b != 0)
						{
							receiveTimeoutEmpty = false;
							break;
						}
					}
					if (receiveTimeoutEmpty)
					{
						activeSettings = Printer.ConnectionDefaults.ConnectionSettings.MOBILE_PRO_L_WL;
					}
				}
				else if (activeSettings == Printer.ConnectionDefaults.ConnectionSettings.MOBILE_PRO && DecodeNibbles(fileData.connectType) == 0)
				{
					activeSettings = Printer.ConnectionDefaults.ConnectionSettings.MOBILE_PRO_L_BT;
				}
				else if (activeSettings == Printer.ConnectionDefaults.ConnectionSettings.MOBILE_PRO && DecodeNibbles(fileData.connectType) == 2)
				{
					bool autoConnectEmpty = true;
					byte[] array = fileData.iOSAutConnection;
					for (int i = 0; i < array.Length; i++)
					{
						byte b = array[i];
						if (b != 0)
						{
							autoConnectEmpty = false;
							break;
						}
					}
					if (!autoConnectEmpty)
					{
						activeSettings = Printer.ConnectionDefaults.ConnectionSettings.MOBILE_PRO_L_BT;
					}
				}
				// The ids are kept as decimal strings, the form WriteHeader converts back with
				// Convert.ToByte.
				currentPrinterId = printerId.ToString();
				currentTypeId = typeId.ToString();
				// When baseInfo does not match, model info is rebuilt for the possibly narrowed
				// activeSettings and defaultsRead is cleared.
				if (!IsCurrentConnection())
				{
					defaultsRead = false;
					baseInfo = CreateModelInfo(activeSettings);
					if (baseInfo == null)
					{
						string message = string.Format(BelreNia.Properties.Resources.ERR_MSG_UNKNOWN + ControlNames.Strings.Get(1660));
						ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
						return false;
					}
				}
				// The raw first byte selects the interface: 0 Bluetooth, 1 LAN, 2 USB, 3 serial.
				// Each is accepted only if the model supports it, and any other value counts as
				// invalid data.
				int connectType = Convert.ToInt32(fileData.connectType[0]);
				bool interfaceSupported = true;
				if (connectType == 0)
				{
					if (!baseInfo.btInfo.IFSupported)
					{
						interfaceSupported = false;
					}
				}
				else if (connectType == 1)
				{
					if (!baseInfo.lanInfo.IFSupported)
					{
						interfaceSupported = false;
					}
				}
				else if (connectType == 2)
				{
					if (!baseInfo.usbInfo.IFSupported)
					{
						interfaceSupported = false;
					}
				}
				else if (connectType == 3)
				{
					if (!baseInfo.serialInfo.IFSupported)
					{
						interfaceSupported = false;
					}
				}
				else
				{
					interfaceSupported = false;
				}
				if (!interfaceSupported)
				{
					string message = BelreNia.Properties.Resources.ERR_MSG_FILE_DATA_INVALID;
					ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					return false;
				}
				// Setting activeRequestMode equal to activeSettings here satisfies the first test
				// of IsCurrentConnection on its next call.
				activePrinterId = currentPrinterId;
				activeTypeId = currentTypeId;
				activeMode = connectType;
				activeRequestMode = activeSettings;
				receivedData.connectType = connectType;
				nowConnectionType = connectType;
				// A variable-length section holds its payload length plus 2 at byte 6, with the
				// payload starting at byte 12. For example, byte 6 = 7 gives a 5-byte name read
				// from bytes 12 to 16. A value of 2 or less, including an all-zero section from a
				// disabled item, leaves the field unset.
				int dataLength = Convert.ToInt32(fileData.btDeviceName[6] - 2);
				if (dataLength > 0)
				{
					List<byte> list = new List<byte>();
					offset = 12;
					for (int i = 0; i <= dataLength - 1; i++)
					{
						list.Add(fileData.btDeviceName[offset]);
						offset++;
					}
					receivedData.deviceName = Encoding.GetEncoding(ControlNames.Strings.Get(1704)).GetString(list.ToArray());
				}
				// Single-value settings keep their value in the section's last byte and are stored
				// as its decimal text, which RestoreUiValues compares with combo-box keys.
				receivedData.associationModel = fileData.associationModel[fileData.associationModel.Length - 1].ToString();
				receivedData.securityMode = fileData.securityMode[fileData.securityMode.Length - 1].ToString();
				receivedData.profileMode = fileData.profileMode[fileData.profileMode.Length - 1].ToString();
				receivedData.pinCode = "";
				receivedData.inquiryReponse = fileData.inquiryResponse[fileData.inquiryResponse.Length - 1].ToString();
				receivedData.iOSAutoConnect = fileData.iOSAutConnection[fileData.iOSAutConnection.Length - 1].ToString();
				receivedData.saveDHCPInfo = fileData.saveDHCP[fileData.saveDHCP.Length - 1].ToString();
				// Timeouts follow the same length rule; the first two payload bytes are read as a
				// UInt16 in machine byte order. A one-byte payload makes BitConverter throw, which
				// ends in the catch below.
				dataLength = Convert.ToInt32(fileData.DHCPTimeout[6] - 2);
				if (dataLength > 0)
				{
					List<byte> list2 = new List<byte>();
					offset = 12;
					for (int i = 0; i <= dataLength - 1; i++)
					{
						list2.Add(fileData.DHCPTimeout[offset]);
						offset++;
					}
					receivedData.DHCPTimeout = BitConverter.ToUInt16(list2.ToArray(), 0).ToString(ControlNames.Strings.Get(1726));
				}
				dataLength = Convert.ToInt32(fileData.receiveTimeout[6] - 2);
				if (dataLength > 0)
				{
					List<byte> list3 = new List<byte>();
					offset = 12;
					for (int i = 0; i <= dataLength - 1; i++)
					{
						list3.Add(fileData.receiveTimeout[offset]);
						offset++;
					}
					receivedData.receiveTimeout = BitConverter.ToUInt16(list3.ToArray(), 0).ToString(ControlNames.Strings.Get(1726));
				}
				// The USB serial-number section picks a radio position. First byte 0 gives 0, and
				// byte 2 equal to 0 gives 1. Byte 2 equal to 1 gives 3 when byte 3 is 0, otherwise
				// 2 with custom text. Any other byte 2 falls back to 0.
				if (fileData.iSerialNumber[0] == 0)
				{
					receivedData.usb_radioButtonPos = 0;
				}
				else if (fileData.iSerialNumber[2] == 0)
				{
					receivedData.usb_radioButtonPos = 1;
				}
				else if (fileData.iSerialNumber[2] == 1)
				{
					if (fileData.iSerialNumber[3] == 0)
					{
						receivedData.usb_radioButtonPos = 3;
					}
					else
					{
						receivedData.usb_radioButtonPos = 2;
						List<byte> list4 = new List<byte>();
						// The custom text runs from byte 3 up to but not including the last byte;
						// every occurrence of a configured substring is then removed.
						for (int i = 3; i < fileData.iSerialNumber.Length - 1; i++)
						{
							list4.Add(fileData.iSerialNumber[i]);
						}
						string text = Encoding.GetEncoding(ControlNames.Strings.Get(1704)).GetString(list4.ToArray());
						receivedData.inputiSerialNumber = text.Replace(ControlNames.Strings.Get(1732), "");
					}
				}
				else
				{
					receivedData.usb_radioButtonPos = 0;
				}
				// Serial settings use the same last-byte rule as the Bluetooth single values.
				receivedData.baudrate = fileData.baudRate[fileData.baudRate.Length - 1].ToString();
				receivedData.parity = fileData.parity[fileData.parity.Length - 1].ToString();
				receivedData.busyConditions = fileData.busyControl[fileData.busyControl.Length - 1].ToString();
				receivedData.flowControl = fileData.flowControl[fileData.flowControl.Length - 1].ToString();
				receivedData.printerBusy = fileData.printerBusy[fileData.printerBusy.Length - 1].ToString();
				receivedData.hostBusy = fileData.hostBusy[fileData.hostBusy.Length - 1].ToString();
				receivedData.Break = fileData.Break[fileData.Break.Length - 1].ToString();
				receivedData.busyThreshold = fileData.busyThreshold[fileData.busyThreshold.Length - 1].ToString();
				return true;
			}
			catch
			{
				// Any exception while decoding, such as an index past the end of a short section,
				// is reported as an unknown error and yields false.
				string message = string.Format(BelreNia.Properties.Resources.ERR_MSG_UNKNOWN + ControlNames.Strings.Get(1738));
				ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
			}
			return false;
		}

		/// <summary>
		/// Reads, checks and applies a file, then refreshes the controls in device-value mode, and
		/// only after that calls receivedData.InitSettings. Hints are cleared, the LAN settings
		/// button is disabled and loadedFileName is emptied. Each stage reports its own failure, so
		/// callers only see false.
		/// </summary>
		private bool LoadSettingsFile(string fileName)
		{
			// The new instance supplies the preset array sizes that ReadFileStruct uses as read
			// lengths.
			FileStruct fileData = new FileStruct();
			try
			{
				if (!ReadFileStruct(fileName, ref fileData))
				{
					return false;
				}
				if (!ApplyFileData(fileData))
				{
					return false;
				}
				RefreshSettingControls(ApplyMode.DeviceValues);
				inputHintLabel.Text = "";
				serialHintLabel.Text = "";
				baudRateHintLabel.Visible = false;
				baudRateHintLabel.Text = "";
				parityHintLabel.Visible = false;
				parityHintLabel.Text = "";
				lanSettingsButton.Enabled = false;
				loadedFileName = "";
				receivedData.InitSettings();
				return true;
			}
			catch (Exception)
			{
				string message = string.Format(BelreNia.Properties.Resources.ERR_MSG_UNKNOWN + ControlNames.Strings.Get(1782));
				ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
			}
			return false;
		}

		/// <summary>
		/// Walks FileStruct's public fields in reflection order, reads as many bytes as each preset
		/// array holds and replaces the array with what was read. BinaryReader.ReadBytes returns
		/// fewer bytes at end of file, so a short file fails the 390-byte total, while bytes past
		/// 390 are ignored. Reader and stream are closed in finally on every path.
		/// </summary>
		private bool ReadFileStruct(string fileName, ref FileStruct fileData)
		{
			FileStream fileStream = null;
			BinaryReader binaryReader = null;
			try
			{
				int totalLength = 0;
				// Read-only access that still lets other processes keep the file open for writing.
				fileStream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				binaryReader = new BinaryReader(fileStream);
				Type type = typeof(FileStruct);
				FieldInfo[] fields = type.GetFields();
				for (int i = 0; i < fields.Length; i++)
				{
					FieldInfo fieldInfo = fields[i];
					// Each public field must be a byte array; any other type throws at this cast
					// and is reported as an open error.
					byte[] field = (byte[])fieldInfo.GetValue(fileData);
					byte[] readBytes = binaryReader.ReadBytes(field.Length);
					fieldInfo.SetValue(fileData, readBytes);
					totalLength += readBytes.Length;
				}
				if (totalLength != 390)
				{
					string message = string.Format(BelreNia.Properties.Resources.ERR_MSG_FILE_READ_SIZE);
					ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					return false;
				}
				return true;
			}
			catch (Exception)
			{
				string message = string.Format(BelreNia.Properties.Resources.ERR_MSG_FILE_OPEN);
				ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				return false;
			}
			finally
			{
				if (binaryReader != null)
				{
					binaryReader.Close();
				}
				if (fileStream != null)
				{
					fileStream.Close();
				}
			}
		}

		/// <summary>
		/// Concatenates every public byte-array field of fileData in the same reflection order
		/// ReadFileStruct reads them and writes them in one call. The file length is therefore the
		/// sum of the field lengths. FileMode.Create replaces an existing file, and FileShare.None
		/// keeps others from opening it during the write.
		/// </summary>
		private void WriteSettingsFile(string fileName)
		{
			FileStream fileStream = null;
			BinaryWriter binaryWriter = null;
			try
			{
				Type type;
				FieldInfo[] fields;
				List<byte> list;
				try
				{
					fileStream = File.Open(fileName, FileMode.Create, FileAccess.Write, FileShare.None);
					binaryWriter = new BinaryWriter(fileStream);
					type = typeof(FileStruct);
					fields = type.GetFields();
					list = new List<byte>();
					for (int i = 0; i < fields.Length; i++)
					{
						FieldInfo fieldInfo = fields[i];
						byte[] collection = (byte[])fieldInfo.GetValue(fileData);
						list.AddRange(collection);
					}
					binaryWriter.Write(list.ToArray());
					// Returning here still runs the outer finally, which closes the writer and the
					// stream.
					return;
				}
				catch (Exception)
				{
					string message = string.Format(BelreNia.Properties.Resources.ERR_MSG_FILE_SAVE);
					ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				return;
			}
			finally
			{
				if (binaryWriter != null)
				{
					binaryWriter.Close();
				}
				if (fileStream != null)
				{
					fileStream.Close();
				}
			}
		}

		/// <summary>
		/// Decodes a value stored one nibble per byte. The buffer length must be even and the first
		/// byte's high nibble must be 0xE, otherwise 0 is returned. Each byte pair yields one
		/// result byte, low nibble from the first and high nibble from the second, least
		/// significant pair first. For example, {0xE4, 0x03, 0x01, 0x00} gives 0x34 and 0x01, so
		/// 0x0134 = 308. An empty buffer passes the length test and throws at buff[0].
		/// </summary>
		private ulong ParseNibbleValue(byte[] buff)
		{
			int index = 0;
			ulong value = 0uL;
			int length = buff.Length;
			if (length % 2 != 0)
			{
				return 0uL;
			}
			if ((buff[0] & 240) != 224)
			{
				return 0uL;
			}
			while (index * 2 < length)
			{
				ulong byteValue = (ulong)(buff[index * 2] & 15);
				byteValue += (ulong)((buff[index * 2 + 1] & 15) << 4);
				value += byteValue << 8 * index++;
			}
			return value;
		}

		/// <summary>
		/// Writes the Bluetooth section only when Bluetooth is an enabled interface. Each enabled
		/// item becomes a BuildBluetoothCommand result copied into the start of its field, using
		/// first argument 1 and an item code: 35 name, 33 security, 37 association, 36 profile, 128
		/// PIN, 34 inquiry response, 32 iOS auto-connect. Disabled items and empty name or PIN
		/// boxes leave their field zero.
		/// </summary>
		private void CollectUiValues()
		{
			try
			{
				if (!IsInterfaceEnabled(0))
				{
					return;
				}
				if (baseInfo.btInfo.deviceName.itemEnabled && deviceNameBox.Text.Length != 0)
				{
					// Characters outside ASCII are encoded as '?'.
					byte[] bytes = Encoding.ASCII.GetBytes(deviceNameBox.Text);
					List<byte> list = BuildBluetoothCommand(1, 35, bytes);
					// List.CopyTo throws if the command is longer than the field; the catch
					// reports that as an unknown error.
					list.CopyTo(fileData.btDeviceName);
				}
				if (baseInfo.btInfo.securityMode.itemEnabled)
				{
					// Combo items are KeyValuePair<int, string>, and only the key, cast to a byte,
					// is stored; a missing selection throws at the unboxing cast.
					KeyValuePair<int, string> keyValuePair = (KeyValuePair<int, string>)securityModeBox.SelectedItem;
					byte[] bytes = new byte[1]
					{
						(byte)keyValuePair.Key
					};
					List<byte> list = BuildBluetoothCommand(1, 33, bytes);
					list.CopyTo(fileData.securityMode);
				}
				if (baseInfo.btInfo.associationModel.itemEnabled)
				{
					KeyValuePair<int, string> keyValuePair = (KeyValuePair<int, string>)associationModelBox.SelectedItem;
					byte[] bytes = new byte[1]
					{
						(byte)keyValuePair.Key
					};
					List<byte> list = BuildBluetoothCommand(1, 37, bytes);
					list.CopyTo(fileData.associationModel);
				}
				if (baseInfo.btInfo.profileMode.itemEnabled)
				{
					KeyValuePair<int, string> keyValuePair = (KeyValuePair<int, string>)profileModeBox.SelectedItem;
					byte[] bytes = new byte[1]
					{
						(byte)keyValuePair.Key
					};
					List<byte> list = BuildBluetoothCommand(1, 36, bytes);
					list.CopyTo(fileData.profileMode);
				}
				if (baseInfo.btInfo.pinCode.itemEnabled && pinCodeBox.Text.Length != 0)
				{
					byte[] bytes = Encoding.ASCII.GetBytes(pinCodeBox.Text);
					List<byte> list = BuildBluetoothCommand(1, 128, bytes);
					list.CopyTo(fileData.pinCode);
				}
				if (baseInfo.btInfo.inquiryResponse.itemEnabled)
				{
					KeyValuePair<int, string> keyValuePair = (KeyValuePair<int, string>)inquiryResponseBox.SelectedItem;
					byte[] bytes = new byte[1]
					{
						(byte)keyValuePair.Key
					};
					List<byte> list = BuildBluetoothCommand(1, 34, bytes);
					list.CopyTo(fileData.inquiryResponse);
				}
				if (baseInfo.btInfo.iOSAutoConnection.itemEnabled)
				{
					KeyValuePair<int, string> keyValuePair = (KeyValuePair<int, string>)iOSAutoConnectBox.SelectedItem;
					byte[] bytes = new byte[1]
					{
						(byte)keyValuePair.Key
					};
					List<byte> list = BuildBluetoothCommand(1, 32, bytes);
					list.CopyTo(fileData.iOSAutConnection);
				}
			}
			catch
			{
				string message = string.Format(BelreNia.Properties.Resources.ERR_MSG_UNKNOWN + ControlNames.Strings.Get(1826));
				ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
			}
		}

		/// <summary>
		/// Reverses CollectUiValues for the Bluetooth controls. Each enabled combo box gets the
		/// item whose key, as decimal text, equals the string ApplyFileData stored in receivedData.
		/// The index is found again by display text with FindStringExact, which returns the first
		/// item with that text. The loops do not stop at a match, so with duplicate keys the last
		/// one wins.
		/// </summary>
		private void RestoreUiValues()
		{
			try
			{
				if (!IsInterfaceEnabled(0))
				{
					return;
				}
				if (baseInfo.btInfo.deviceName.itemEnabled)
				{
					deviceNameBox.Text = receivedData.deviceName;
				}
				if (baseInfo.btInfo.securityMode.itemEnabled)
				{
					foreach (object item in securityModeBox.Items)
					{
						KeyValuePair<int, string> keyValuePair = (KeyValuePair<int, string>)item;
						int key = keyValuePair.Key;
						if (key.ToString() == receivedData.securityMode)
						{
							securityModeBox.SelectedIndex = securityModeBox.FindStringExact(keyValuePair.Value);
						}
					}
				}
				if (baseInfo.btInfo.associationModel.itemEnabled)
				{
					foreach (object item2 in associationModelBox.Items)
					{
						KeyValuePair<int, string> keyValuePair2 = (KeyValuePair<int, string>)item2;
						int key = keyValuePair2.Key;
						if (key.ToString() == receivedData.associationModel)
						{
							associationModelBox.SelectedIndex = associationModelBox.FindStringExact(keyValuePair2.Value);
							// Selecting the association item at index 1 also resets
							// associationOverride to 0.
							if (associationModelBox.SelectedIndex == 1)
							{
								associationOverride = 0;
							}
						}
					}
				}
				if (baseInfo.btInfo.profileMode.itemEnabled)
				{
					foreach (object item3 in profileModeBox.Items)
					{
						KeyValuePair<int, string> keyValuePair3 = (KeyValuePair<int, string>)item3;
						int key = keyValuePair3.Key;
						if (key.ToString() == receivedData.profileMode)
						{
							profileModeBox.SelectedIndex = profileModeBox.FindStringExact(keyValuePair3.Value);
						}
					}
				}
				if (baseInfo.btInfo.inquiryResponse.itemEnabled)
				{
					foreach (object item4 in inquiryResponseBox.Items)
					{
						KeyValuePair<int, string> keyValuePair4 = (KeyValuePair<int, string>)item4;
						int key = keyValuePair4.Key;
						if (key.ToString() == receivedData.inquiryReponse)
						{
							inquiryResponseBox.SelectedIndex = inquiryResponseBox.FindStringExact(keyValuePair4.Value);
						}
					}
				}
				if (baseInfo.btInfo.iOSAutoConnection.itemEnabled)
				{
					foreach (object item5 in iOSAutoConnectBox.Items)
					{
						KeyValuePair<int, string> keyValuePair5 = (KeyValuePair<int, string>)item5;
						if (keyValuePair5.Key.ToString() == receivedData.iOSAutoConnect)
						{
							iOSAutoConnectBox.SelectedIndex = iOSAutoConnectBox.FindStringExact(keyValuePair5.Value);
						}
					}
				}
			}
			catch
			{
				string message = string.Format(BelreNia.Properties.Resources.ERR_MSG_UNKNOWN + ControlNames.Strings.Get(1870));
				ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
			}
		}

		/// <summary>
		/// True only when the model supports the interface (0 Bluetooth, 1 LAN, 2 USB, 3 serial)
		/// and it is either nowConnectionType or listed in availableConnections of a model with
		/// hasOtherConnection set. Unknown types give false.
		/// </summary>
		private bool IsInterfaceEnabled(int connectionType)
		{
			switch (connectionType)
			{
			case 0:
				if (!baseInfo.btInfo.IFSupported)
				{
					return false;
				}
				break;
			case 1:
				if (!baseInfo.lanInfo.IFSupported)
				{
					return false;
				}
				break;
			case 2:
				if (!baseInfo.usbInfo.IFSupported)
				{
					return false;
				}
				break;
			case 3:
				if (!baseInfo.serialInfo.IFSupported)
				{
					return false;
				}
				break;
			default:
				return false;
			}
			bool result = false;
			if (nowConnectionType != connectionType)
			{
				if (!baseInfo.hasOtherConnection)
				{
					return false;
				}
				foreach (int i in baseInfo.availableConnections)
				{
					if (i != nowConnectionType && i == connectionType)
					{
						result = true;
						break;
					}
				}
			}
			else
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Queues one command per enabled Bluetooth item, built with first argument 0, the same
		/// item codes as CollectUiValues and an empty payload, and tagged with the matching
		/// PortEntry identifier. It returns true when Bluetooth is not enabled, since nothing needs
		/// queuing, and false only when building or queuing throws.
		/// </summary>
		private bool SendSettingCommands()
		{
			try
			{
				if (!IsInterfaceEnabled(0))
				{
					return true;
				}
				// One empty payload array serves every command below.
				byte[] bytes = new byte[0];
				if (baseInfo.btInfo.deviceName.itemEnabled)
				{
					List<byte> list = BuildBluetoothCommand(0, 35, bytes);
					byte[] buff = list.ToArray();
					QueueCommand(buff, PortEntry.DM_ID_DEVS_QRBT_DEVICE_NAME);
				}
				if (baseInfo.btInfo.securityMode.itemEnabled)
				{
					List<byte> list2 = BuildBluetoothCommand(0, 33, bytes);
					byte[] buff2 = list2.ToArray();
					QueueCommand(buff2, PortEntry.DM_ID_DEVS_QRBT_SECURITY_MODE);
				}
				if (baseInfo.btInfo.associationModel.itemEnabled)
				{
					List<byte> list3 = BuildBluetoothCommand(0, 37, bytes);
					byte[] buff3 = list3.ToArray();
					QueueCommand(buff3, PortEntry.DM_ID_DEVS_QRBT_ASSOCIATION_MODE);
				}
				if (baseInfo.btInfo.profileMode.itemEnabled)
				{
					List<byte> list4 = BuildBluetoothCommand(0, 36, bytes);
					byte[] buff4 = list4.ToArray();
					QueueCommand(buff4, PortEntry.DM_ID_DEVS_QRBT_PROFILE_MODE);
				}
				if (baseInfo.btInfo.inquiryResponse.itemEnabled)
				{
					List<byte> list5 = BuildBluetoothCommand(0, 34, bytes);
					byte[] buff5 = list5.ToArray();
					QueueCommand(buff5, PortEntry.DM_ID_DEVS_QRBT_INQUIRY_RESPONSE_MODE);
				}
				if (baseInfo.btInfo.iOSAutoConnection.itemEnabled)
				{
					List<byte> list6 = BuildBluetoothCommand(0, 32, bytes);
					byte[] buff6 = list6.ToArray();
					QueueCommand(buff6, PortEntry.DM_ID_DEVS_QRBT_IOS_AUTO_CONNECT);
				}
				return true;
			}
			catch
			{
				string message = string.Format(BelreNia.Properties.Resources.ERR_MSG_UNKNOWN + ControlNames.Strings.Get(1914));
				ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
			}
			return false;
		}
	}
}
