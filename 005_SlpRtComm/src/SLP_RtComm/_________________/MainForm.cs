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
		private void SaveSettingsAs()
		{
			try
			{
				SaveFileDialog saveFileDialog = new SaveFileDialog();
				string text = baseInfo.defDeviceName;
				text = text.ToLower();
				text = text.Replace(ControlNames.XIAtw2bh5ehas426BT.hOemyvsxfw(1530), "");
				text = text.Replace(ControlNames.XIAtw2bh5ehas426BT.hOemyvsxfw(1536), "");
				string fileName = string.Format(ControlNames.XIAtw2bh5ehas426BT.hOemyvsxfw(1542), ControlNames.XIAtw2bh5ehas426BT.hOemyvsxfw(1562), text);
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
				saveFileDialog.Filter = ControlNames.XIAtw2bh5ehas426BT.hOemyvsxfw(1578);
				saveFileDialog.OverwritePrompt = true;
				DialogResult dialogResult = saveFileDialog.ShowDialog();
				Update();
				if (dialogResult == DialogResult.OK)
				{
					fileData = new FileStruct();
					BuildFileData();
					Array.Clear(fileData.pinCode, 0, fileData.pinCode.Length);
					WriteSettingsFile(saveFileDialog.FileName);
					NU817rUPbQ();
				}
			}
			catch (Exception)
			{
				string message = string.Format(BelreNia.Properties.Resources.ERR_MSG_UNKNOWN + ControlNames.XIAtw2bh5ehas426BT.hOemyvsxfw(1616));
				xjd1UvJ9vp(message, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
			}
		}

		private void BuildFileData()
		{
			WriteHeader();
			CollectUiValues();
			SaveLanSettings();
			SaveUsbSerialSettings();
			KR71oistCL();
		}

		private void WriteHeader()
		{
			EncodeNibbles(16, ref fileData.fileVer);
			EncodeNibbles(390, ref fileData.fileSize);
			EncodeNibbles(Convert.ToByte(portName), ref fileData.printerId);
			EncodeNibbles(Convert.ToByte(deviceModel), ref fileData.typeId);
			List<byte> list = new List<byte>();
			list.Add((byte)GUtHEsrmaw);
			list.CopyTo(fileData.connectType);
		}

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
			if (GUtHEsrmaw != activeMode)
			{
				if (baseInfo.hasOtherConnection)
				{
					foreach (int i in baseInfo.availableConnections)
					{
						if (i == GUtHEsrmaw)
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

		private bool ApplyFileData(FileStruct fileData)
		{
			try
			{
				int num = 0;
				Cdof1JC3kk = new ReceivedData();
				int num2 = DecodeNibbles(fileData.fileVer);
				if ((num2 & 16) != 16)
				{
					string message = BelreNia.Properties.Resources.ERR_MSG_FILE_DATA_INVALID;
					xjd1UvJ9vp(message, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					bool result = false;
					return result;
				}
				int num3 = DecodeNibbles(fileData.printerId);
				int num4 = DecodeNibbles(fileData.typeId);
				if (!TrySelectItemByCode(num3, num4))
				{
					string message2 = string.Format(BelreNia.Properties.Resources.ERR_MSG_FILE_PRNID1 + expectedPrinterName + BelreNia.Properties.Resources.ERR_MSG_FILE_PRNID2);
					xjd1UvJ9vp(message2, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					bool result = false;
					return result;
				}
				if (activeSettings == Printer.ConnectionDefaults.ConnectionSettings.Item3 && DecodeNibbles(fileData.connectType) == 1)
				{
					bool flag = true;
					byte[] array = fileData.receiveTimeout;
					for (int i = 0; i < array.Length; i++)
					{
						byte b = array[i];
						if (b != 0)
						{
							flag = false;
							break;
						}
					}
					if (flag)
					{
						activeSettings = Printer.ConnectionDefaults.ConnectionSettings.Item4;
					}
				}
				else if (activeSettings == Printer.ConnectionDefaults.ConnectionSettings.Item3 && DecodeNibbles(fileData.connectType) == 0)
				{
					activeSettings = Printer.ConnectionDefaults.ConnectionSettings.Item5;
				}
				else if (activeSettings == Printer.ConnectionDefaults.ConnectionSettings.Item3 && DecodeNibbles(fileData.connectType) == 2)
				{
					bool flag2 = true;
					byte[] array = fileData.iOSAutConnection;
					for (int i = 0; i < array.Length; i++)
					{
						byte b = array[i];
						if (b != 0)
						{
							flag2 = false;
							break;
						}
					}
					if (!flag2)
					{
						activeSettings = Printer.ConnectionDefaults.ConnectionSettings.Item5;
					}
				}
				portName = num3.ToString();
				deviceModel = num4.ToString();
				if (!IsCurrentConnection())
				{
					configChanged = false;
					baseInfo = CreateModelInfo(activeSettings);
					if (baseInfo == null)
					{
						string message3 = string.Format(BelreNia.Properties.Resources.ERR_MSG_UNKNOWN + ControlNames.XIAtw2bh5ehas426BT.hOemyvsxfw(1660));
						xjd1UvJ9vp(message3, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
						bool result = false;
						return result;
					}
				}
				int num5 = Convert.ToInt32(fileData.connectType[0]);
				bool flag3 = true;
				int num6 = num5;
				if (num6 == 0)
				{
					if (!baseInfo.btInfo.IFSupported)
					{
						flag3 = false;
					}
				}
				else if (num6 == 1)
				{
					if (!baseInfo.lanInfo.IFSupported)
					{
						flag3 = false;
					}
				}
				else if (num6 == 2)
				{
					if (!baseInfo.usbInfo.IFSupported)
					{
						flag3 = false;
					}
				}
				else if (num6 == 3)
				{
					if (!baseInfo.serialInfo.IFSupported)
					{
						flag3 = false;
					}
				}
				else
				{
					flag3 = false;
				}
				if (!flag3)
				{
					string message4 = BelreNia.Properties.Resources.ERR_MSG_FILE_DATA_INVALID;
					xjd1UvJ9vp(message4, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					bool result = false;
					return result;
				}
				activePortName = portName;
				activeDeviceKey = deviceModel;
				activeMode = num5;
				activeRequestMode = activeSettings;
				Cdof1JC3kk.connectType = num5;
				GUtHEsrmaw = num5;
				int num7 = Convert.ToInt32(fileData.btDeviceName[6] - 2);
				if (num7 > 0)
				{
					List<byte> list = new List<byte>();
					num = 12;
					for (int i = 0; i <= num7 - 1; i++)
					{
						list.Add(fileData.btDeviceName[num]);
						num++;
					}
					Cdof1JC3kk.deviceName = Encoding.GetEncoding(ControlNames.XIAtw2bh5ehas426BT.hOemyvsxfw(1704)).GetString(list.ToArray());
				}
				Cdof1JC3kk.associationModel = fileData.associationModel[fileData.associationModel.Length - 1].ToString();
				Cdof1JC3kk.securityMode = fileData.securityMode[fileData.securityMode.Length - 1].ToString();
				Cdof1JC3kk.profileMode = fileData.profileMode[fileData.profileMode.Length - 1].ToString();
				Cdof1JC3kk.pinCode = "";
				Cdof1JC3kk.inquiryReponse = fileData.inquiryResponse[fileData.inquiryResponse.Length - 1].ToString();
				Cdof1JC3kk.iOSAutoConnect = fileData.iOSAutConnection[fileData.iOSAutConnection.Length - 1].ToString();
				Cdof1JC3kk.saveDHCPInfo = fileData.saveDHCP[fileData.saveDHCP.Length - 1].ToString();
				num7 = Convert.ToInt32(fileData.DHCPTimeout[6] - 2);
				if (num7 > 0)
				{
					List<byte> list2 = new List<byte>();
					num = 12;
					for (int i = 0; i <= num7 - 1; i++)
					{
						list2.Add(fileData.DHCPTimeout[num]);
						num++;
					}
					Cdof1JC3kk.DHCPTimeout = BitConverter.ToUInt16(list2.ToArray(), 0).ToString(ControlNames.XIAtw2bh5ehas426BT.hOemyvsxfw(1726));
				}
				num7 = Convert.ToInt32(fileData.receiveTimeout[6] - 2);
				if (num7 > 0)
				{
					List<byte> list3 = new List<byte>();
					num = 12;
					for (int i = 0; i <= num7 - 1; i++)
					{
						list3.Add(fileData.receiveTimeout[num]);
						num++;
					}
					Cdof1JC3kk.receiveTimeout = BitConverter.ToUInt16(list3.ToArray(), 0).ToString(ControlNames.XIAtw2bh5ehas426BT.hOemyvsxfw(1726));
				}
				if (fileData.iSerialNumber[0] == 0)
				{
					Cdof1JC3kk.usb_radioButtonPos = 0;
				}
				else if (fileData.iSerialNumber[2] == 0)
				{
					Cdof1JC3kk.usb_radioButtonPos = 1;
				}
				else if (fileData.iSerialNumber[2] == 1)
				{
					if (fileData.iSerialNumber[3] == 0)
					{
						Cdof1JC3kk.usb_radioButtonPos = 3;
					}
					else
					{
						Cdof1JC3kk.usb_radioButtonPos = 2;
						List<byte> list4 = new List<byte>();
						for (int i = 3; i < fileData.iSerialNumber.Length - 1; i++)
						{
							list4.Add(fileData.iSerialNumber[i]);
						}
						string text = Encoding.GetEncoding(ControlNames.XIAtw2bh5ehas426BT.hOemyvsxfw(1704)).GetString(list4.ToArray());
						Cdof1JC3kk.inputiSerialNumber = text.Replace(ControlNames.XIAtw2bh5ehas426BT.hOemyvsxfw(1732), "");
					}
				}
				else
				{
					Cdof1JC3kk.usb_radioButtonPos = 0;
				}
				Cdof1JC3kk.baudrate = fileData.baudRate[fileData.baudRate.Length - 1].ToString();
				Cdof1JC3kk.parity = fileData.parity[fileData.parity.Length - 1].ToString();
				Cdof1JC3kk.busyConditions = fileData.busyControl[fileData.busyControl.Length - 1].ToString();
				Cdof1JC3kk.flowControl = fileData.flowControl[fileData.flowControl.Length - 1].ToString();
				Cdof1JC3kk.printerBusy = fileData.printerBusy[fileData.printerBusy.Length - 1].ToString();
				Cdof1JC3kk.hostBusy = fileData.hostBusy[fileData.hostBusy.Length - 1].ToString();
				Cdof1JC3kk.Break = fileData.Break[fileData.Break.Length - 1].ToString();
				Cdof1JC3kk.busyThreshold = fileData.busyThreshold[fileData.busyThreshold.Length - 1].ToString();
				return true;
			}
			catch
			{
				string message5 = string.Format(BelreNia.Properties.Resources.ERR_MSG_UNKNOWN + ControlNames.XIAtw2bh5ehas426BT.hOemyvsxfw(1738));
				xjd1UvJ9vp(message5, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
			}
			return false;
		}

		private bool LoadSettingsFile(string fileName)
		{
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
				qQr25KpKS(ApplyMode.encBegin);
				inputHintLabel.Text = "";
				agefQeXfFO.Text = "";
				INtnKbBigg.Visible = false;
				INtnKbBigg.Text = "";
				parityHintLabel.Visible = false;
				parityHintLabel.Text = "";
				lanSettingsButton.Enabled = false;
				loadedFileName = "";
				Cdof1JC3kk.InitSettings();
				return true;
			}
			catch (Exception)
			{
				string message = string.Format(BelreNia.Properties.Resources.ERR_MSG_UNKNOWN + ControlNames.XIAtw2bh5ehas426BT.hOemyvsxfw(1782));
				xjd1UvJ9vp(message, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
			}
			return false;
		}

		private bool ReadFileStruct(string fileName, ref FileStruct fileData)
		{
			FileStream fileStream = null;
			BinaryReader binaryReader = null;
			try
			{
				int num = 0;
				fileStream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				binaryReader = new BinaryReader(fileStream);
				Type type = typeof(FileStruct);
				FieldInfo[] fields = type.GetFields();
				FieldInfo[] array = fields;
				for (int i = 0; i < array.Length; i++)
				{
					FieldInfo fieldInfo = array[i];
					byte[] array2 = (byte[])fieldInfo.GetValue(fileData);
					byte[] readBytes = binaryReader.ReadBytes(array2.Length);
					fieldInfo.SetValue(fileData, readBytes);
					num += readBytes.Length;
				}
				if (num != 390)
				{
					string message = string.Format(BelreNia.Properties.Resources.ERR_MSG_FILE_READ_SIZE);
					xjd1UvJ9vp(message, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					bool result = false;
					return result;
				}
				return true;
			}
			catch (Exception)
			{
				string message2 = string.Format(BelreNia.Properties.Resources.ERR_MSG_FILE_OPEN);
				xjd1UvJ9vp(message2, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				bool result = false;
				return result;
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
					FieldInfo[] array = fields;
					for (int i = 0; i < array.Length; i++)
					{
						FieldInfo fieldInfo = array[i];
						byte[] collection = (byte[])fieldInfo.GetValue(fileData);
						list.AddRange(collection);
					}
					binaryWriter.Write(list.ToArray());
					return;
				}
				catch (Exception)
				{
					string message = string.Format(BelreNia.Properties.Resources.ERR_MSG_FILE_SAVE);
					xjd1UvJ9vp(message, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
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

		private ulong ParseNibbleValue(byte[] buff)
		{
			int num = 0;
			ulong num2 = 0uL;
			int num3 = buff.Length;
			if (num3 % 2 != 0)
			{
				return 0uL;
			}
			if ((buff[0] & 240) != 224)
			{
				return 0uL;
			}
			while (num * 2 < num3)
			{
				ulong num4 = (ulong)(buff[num * 2] & 15);
				num4 += (ulong)((buff[num * 2 + 1] & 15) << 4);
				num2 += num4 << 8 * num++;
			}
			return num2;
		}

		private void CollectUiValues()
		{
			try
			{
				if (!IsInterfaceEnabled(0))
				{
					return;
				}
				if (baseInfo.btInfo.deviceName.itemEnabled && OeUnY5ELFT.Text.Length != 0)
				{
					byte[] bytes = Encoding.ASCII.GetBytes(OeUnY5ELFT.Text);
					List<byte> list = BuildBluetoothCommand(1, 35, bytes);
					list.CopyTo(fileData.btDeviceName);
				}
				if (baseInfo.btInfo.securityMode.itemEnabled)
				{
					KeyValuePair<int, string> keyValuePair = (KeyValuePair<int, string>)securityModeBox.SelectedItem;
					byte[] array = new byte[1]
					{
						(byte)keyValuePair.Key
					};
					byte[] bytes = array;
					List<byte> list = BuildBluetoothCommand(1, 33, bytes);
					list.CopyTo(fileData.securityMode);
				}
				if (baseInfo.btInfo.associationModel.itemEnabled)
				{
					KeyValuePair<int, string> keyValuePair = (KeyValuePair<int, string>)associationModelBox.SelectedItem;
					byte[] array = new byte[1]
					{
						(byte)keyValuePair.Key
					};
					byte[] bytes = array;
					List<byte> list = BuildBluetoothCommand(1, 37, bytes);
					list.CopyTo(fileData.associationModel);
				}
				if (baseInfo.btInfo.profileMode.itemEnabled)
				{
					KeyValuePair<int, string> keyValuePair = (KeyValuePair<int, string>)profileModeBox.SelectedItem;
					byte[] array = new byte[1]
					{
						(byte)keyValuePair.Key
					};
					byte[] bytes = array;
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
					byte[] array = new byte[1]
					{
						(byte)keyValuePair.Key
					};
					byte[] bytes = array;
					List<byte> list = BuildBluetoothCommand(1, 34, bytes);
					list.CopyTo(fileData.inquiryResponse);
				}
				if (baseInfo.btInfo.iOSAutoConnection.itemEnabled)
				{
					KeyValuePair<int, string> keyValuePair = (KeyValuePair<int, string>)iOSAutoConnectBox.SelectedItem;
					byte[] array = new byte[1]
					{
						(byte)keyValuePair.Key
					};
					byte[] bytes = array;
					List<byte> list = BuildBluetoothCommand(1, 32, bytes);
					list.CopyTo(fileData.iOSAutConnection);
				}
			}
			catch
			{
				string message = string.Format(BelreNia.Properties.Resources.ERR_MSG_UNKNOWN + ControlNames.XIAtw2bh5ehas426BT.hOemyvsxfw(1826));
				xjd1UvJ9vp(message, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
			}
		}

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
					OeUnY5ELFT.Text = Cdof1JC3kk.deviceName;
				}
				if (baseInfo.btInfo.securityMode.itemEnabled)
				{
					foreach (object item in securityModeBox.Items)
					{
						KeyValuePair<int, string> keyValuePair = (KeyValuePair<int, string>)item;
						int key = keyValuePair.Key;
						if (key.ToString() == Cdof1JC3kk.securityMode)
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
						if (key.ToString() == Cdof1JC3kk.associationModel)
						{
							associationModelBox.SelectedIndex = associationModelBox.FindStringExact(keyValuePair2.Value);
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
						if (key.ToString() == Cdof1JC3kk.profileMode)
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
						if (key.ToString() == Cdof1JC3kk.inquiryReponse)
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
						if (keyValuePair5.Key.ToString() == Cdof1JC3kk.iOSAutoConnect)
						{
							iOSAutoConnectBox.SelectedIndex = iOSAutoConnectBox.FindStringExact(keyValuePair5.Value);
						}
					}
				}
			}
			catch
			{
				string message = string.Format(BelreNia.Properties.Resources.ERR_MSG_UNKNOWN + ControlNames.XIAtw2bh5ehas426BT.hOemyvsxfw(1870));
				xjd1UvJ9vp(message, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
			}
		}

		private bool IsInterfaceEnabled(int ConnType)
		{
			int num = ConnType;
			switch (num)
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
			if (GUtHEsrmaw != ConnType)
			{
				if (!baseInfo.hasOtherConnection)
				{
					return false;
				}
				foreach (int i in baseInfo.availableConnections)
				{
					if (i != GUtHEsrmaw && i == ConnType)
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

		private bool SendSettingCommands()
		{
			try
			{
				if (!IsInterfaceEnabled(0))
				{
					return true;
				}
				byte[] bytes = new byte[0];
				if (baseInfo.btInfo.deviceName.itemEnabled)
				{
					List<byte> list = BuildBluetoothCommand(0, 35, bytes);
					byte[] buff = list.ToArray();
					QueueCommand(buff, PortEntry.decDeviceName);
				}
				if (baseInfo.btInfo.securityMode.itemEnabled)
				{
					List<byte> list2 = BuildBluetoothCommand(0, 33, bytes);
					byte[] buff2 = list2.ToArray();
					QueueCommand(buff2, PortEntry.decSecurityMode);
				}
				if (baseInfo.btInfo.associationModel.itemEnabled)
				{
					List<byte> list3 = BuildBluetoothCommand(0, 37, bytes);
					byte[] buff3 = list3.ToArray();
					QueueCommand(buff3, PortEntry.decAssociationModel);
				}
				if (baseInfo.btInfo.profileMode.itemEnabled)
				{
					List<byte> list4 = BuildBluetoothCommand(0, 36, bytes);
					byte[] buff4 = list4.ToArray();
					QueueCommand(buff4, PortEntry.decProfileMode);
				}
				if (baseInfo.btInfo.inquiryResponse.itemEnabled)
				{
					List<byte> list5 = BuildBluetoothCommand(0, 34, bytes);
					byte[] buff5 = list5.ToArray();
					QueueCommand(buff5, PortEntry.decInquiryResponse);
				}
				if (baseInfo.btInfo.iOSAutoConnection.itemEnabled)
				{
					List<byte> list6 = BuildBluetoothCommand(0, 32, bytes);
					byte[] buff6 = list6.ToArray();
					QueueCommand(buff6, PortEntry.decIOSAutoConnect);
				}
				return true;
			}
			catch
			{
				string message = string.Format(BelreNia.Properties.Resources.ERR_MSG_UNKNOWN + ControlNames.XIAtw2bh5ehas426BT.hOemyvsxfw(1914));
				xjd1UvJ9vp(message, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
			}
			return false;
		}
	}
}
