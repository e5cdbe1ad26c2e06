/*
 * Reads and writes printer settings over an already opened session, and checks serial flow control
 * for the port picked in the form. ApplyAction is the main entry point. It checks the port,
 * printer status and printer identity, then builds a command batch for Initialize, Read or Apply.
 * QueueCommand records one expected response ID per batch in pendingFields. SendAndReceive writes
 * the batch and collects framed replies into receiveBuffer, and ParseResponse walks those frames
 * in the same order to fill receivedData or the baseInfo defaults. pendingCount and outgoingBytes
 * are shared by these methods, so queueing, sending and parsing must happen in that order, with
 * nothing queued in between.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using BelreNia.Properties;
using Printer;
using Navigation;

namespace BelreNia
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Returns true only when the port's default Win32 configuration has DTR and RTS enabled,
        /// XON/XOFF on in both directions, and CTS and DSR output flow control off. Any failed
        /// lookup or exception gives false.
        /// </summary>
        public bool IsXonXoff()
        {
            try
            {
                //ポートの設定を取得
                COMMCONFIG cc = new COMMCONFIG();
                // GetDefaultCommConfig takes the buffer size by reference, so it starts as the
                // size of the marshalled COMMCONFIG structure.
                uint dwSize = (uint)Marshal.SizeOf(cc);

                //シリアルポート
                KeyValuePair<string, int> item = (KeyValuePair<string, int>)portComboBox.SelectedItem;
                // The cast throws if nothing is selected or the item is not a KeyValuePair<string,
                // int>. The catch below turns that into false.
                string port = ParsePortName(item.Key);
                // A false return means Windows could not give a default configuration for this
                // port name, so it is treated as "not XON/XOFF".
                bool result = GetDefaultCommConfig(port, ref cc, ref dwSize);
                if (result != true)
                {
                    return false;
                }

                // This blocks the UI thread for one second on every call, including each call from
                // CheckPrinterStatus.
                System.Threading.Thread.Sleep(1000);
                // All five DCB conditions must hold together. For example, XON/XOFF with CTS flow
                // also on still returns false.
                if (cc.dcb.DtrControl == DtrControl.Enable
                    && cc.dcb.InX == true && cc.dcb.OutX == true
                    && cc.dcb.OutxCtsFlow == false && cc.dcb.OutxDsrFlow == false
                    && cc.dcb.RtsControl == RtsControl.Enable)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Runs one settings operation. The port, status and identity checks come first. Then the
        /// batch for the chosen ActionKind is sent and its replies are parsed. For Apply only, the
        /// printer is then reset and must come back idle with a good status. Returns false after
        /// showing a message on any failure. ClearDirectIoParam runs on every exit path.
        /// </summary>
        private bool ApplyAction(ActionKind process)
        {
            int respCode;
            string msg;
            try
            {
                // Preset so the message format below has a value if SendAndReceive fails before it
                // sets respCode.
                respCode = -1;

                //ポートチェック
                if (!CheckPort())
                {
                    return false;
                }

                //プリンタステータスチェック
                if (!CheckPrinterStatus())
                    return false;

                //entry devs
                if (!DoCheckPrinterID())
                {
                    // The active* fields hold the last accepted connection. A failed Apply copies
                    // them back into the current* fields, so the form keeps pointing at the
                    // printer the settings were loaded from.
                    if (ActionKind.Apply == process)
                    {
                        nowConnectionType = activeMode;
                        currentPrinterId = activePrinterId;
                        currentTypeId = activeTypeId;
                        activeSettings = activeRequestMode;
                    }
                    return false;
                }

                //現在の接続先か確認
                if (!IsCurrentConnection())
                {
                    // Apply refuses to write to a printer other than the one the settings were
                    // read from. It rolls back to the saved connection and shows an error.
                    if (ActionKind.Apply == process)
                    {
                        nowConnectionType = activeMode;
                        currentPrinterId = activePrinterId;
                        currentTypeId = activeTypeId;
                        activeSettings = activeRequestMode;

                        msg = string.Format(Resources.ERR_MSG_CANNOT_APPLY);
                        ShowMessage(msg, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                        return false;
                    }

                    // For Read and Initialize on a new connection, the per-model defaults are
                    // rebuilt from scratch. Clearing defaultsRead marks the new baseInfo as not
                    // yet filled from the printer.
                    defaultsRead = false;
                    // A null result means no model info exists for activeSettings. The operation
                    // stops here because ParseResponse writes into baseInfo.
                    baseInfo = CreateModelInfo(activeSettings);
                    if (baseInfo == null)
                    {
                        msg = string.Format(Resources.ERR_MSG_UNKNOWN + Resources.CHECK_GET_INITVALUE);
                        ShowMessage(msg, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.None, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                        return false;
                    }
                }
                //現在の設定を保存
                activePrinterId = currentPrinterId;
                activeTypeId = currentTypeId;
                activeMode = nowConnectionType;
                activeRequestMode = activeSettings;

                switch (process)
                {
                    case ActionKind.Initialize:
                        InitValueCommon();
                        break;
                    case ActionKind.Read:
                        // SendAllSettings is expected to queue this read's commands. A false
                        // return stops before anything is sent.
                        bool asbResult = SendAllSettings();
                        if (!asbResult)
                            return false;
                        // defaultsRead is checked before this request's replies are parsed. It
                        // therefore still reflects the reset above or an earlier parse, and when
                        // it is false the common initial values are loaded.
                        if (!defaultsRead)
                        {
                            InitValueCommon();
                        }
                        break;
                    case ActionKind.Apply:
                        // A fresh FileStruct is filled by BuildFileData from the form, so nothing
                        // from an earlier Apply is reused.
                        fileData = new FileStruct();
                        BuildFileData();

                        //FileStructのフィールドをbyteのList型に変換する。
                        Type t = fileData.GetType();
                        // Every public field of FileStruct must be a byte[]. A field of another
                        // type throws InvalidCastException, and a null field makes AddRange throw.
                        // Both end in the catch below.
                        System.Reflection.FieldInfo[] fs = t.GetFields();
                        List<byte> refreshCommands = new List<byte>();
                        foreach (System.Reflection.FieldInfo field in fs)
                        {
                            refreshCommands.AddRange((byte[])field.GetValue(fileData));
                        }

                        //Printer IdもGET_PRINTER_IDで再取得する
                        Command.GET_PRINTER_ID[2] = 0x01;
                        refreshCommands.AddRange(Command.GET_PRINTER_ID);

                        // The whole batch is queued as one entry tagged with the printer serial
                        // number ID. SendAndReceive therefore waits for one framed reply, and
                        // ParseResponse compares that reply with currentPrinterId to confirm the
                        // write reached the expected printer.
                        QueueCommand(refreshCommands.ToArray(), PortEntry.DM_ID_DEVS_QRPRO_PRINTER_SERIAL_NUMBER);
                        break;
                    default:
                        msg = string.Format(Resources.ERR_MSG_UNKNOWN + Resources.CHECK_GET_INITVALUE);
                        ShowMessage(msg, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.None, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                        return false;
                }

                // The second argument 0 makes SendAndReceive accept either start byte the code
                // recognises (0x02 or 0x0E) as the start of a reply frame.
                if (!SendAndReceive(out respCode, 0))
                {
                    msg = string.Format(Resources.ERR_MSG_INVALID_RESPCODE + Resources.CHECK_GET_SETTING + Resources.ERR_MSG_OFFLINE + Resources.CHECK_GET_SETTING, respCode);
                    ShowMessage(msg, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    return false;
                }
                if (!ParseResponse())
                {
                    msg = String.Format(Resources.ERR_MSG_FAILED_READ + Resources.CHECK_GET_SETTING + Resources.ERR_MSG_OFFLINE);
                    ShowMessage(msg, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    return false;
                }

                if (ActionKind.Apply == process)
                {
                    //プリンタをリセット
                    respCode = ApiReset();
                    // ApiReset returns 0 on success. Any other code is put into the error message.
                    if (respCode != 0)
                    {
                        msg = String.Format(Resources.ERR_MSG_RESET_FAILED + Resources.CHECK_GET_SETTING, respCode);
                        ShowMessage(msg, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                        return false;
                    }
                    // After a reset on this settings/connection-type combination, the connected
                    // flag is cleared. associationOverride is taken from the association combo
                    // box: index 1 gives 1, any other index gives 0.
                    if ((activeSettings == ConnectionDefaults.ConnectionSettings.MOBILE_BT) && (nowConnectionType == 0))
                    {
                        if (isConnected)
                        {
                            isConnected = false;
                        }
                        if (associationModelBox.SelectedIndex == 1)
                        {
                            associationOverride = 1;
                        }
                        else
                        {
                            associationOverride = 0;
                        }
                    }
                    //アイドル状態になるのを待つ
                    if (!WaitForIdle(30000))
                    {
                        // WaitForIdle is given 30000 as its limit. If the printer does not report
                        // idle within it, Apply fails with a no-response message even though the
                        // reset already succeeded.
                        msg = String.Format(Resources.ERR_MSG_NORESPONSE + GUI_NAME.ERR_SEP + Resources.ERR_MSG_OFFLINE + Resources.CHECK_GET_SETTING);
                        ShowMessage(msg, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                        return false;
                    }

                    //プリンターステータスの確認
                    if (!CheckPrinterStatus())
                        return false;
                }

                return true;
            }
            catch
            {
                msg = string.Format(Resources.ERR_MSG_UNKNOWN + Resources.CHECK_UPDATE);
                ShowMessage(msg, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.None, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                return false;
            }
            finally
            {
                // Runs after every return in the try block and after the catch, so the direct-I/O
                // state is cleared whether the operation succeeded or not.
                ClearDirectIoParam();
            }
        }

        /// <summary>
        /// 実行コマンドのDM項目IDをペアリングしておく。DirectIoのレスポンスなどをパースするのに使用する情報。
        /// </summary>
        /// <param name="writeData">実行コマンド</param>
        /// <param name="id">DM項目のID</param>
        /// <returns>成功</returns>
        private bool QueueCommand(byte[] writeData, PortEntry id)
        {
            // Casting to uint also turns a negative enum value into a large number, so only IDs 0
            // to 63 are accepted. A rejected ID leaves outgoingBytes and pendingCount unchanged.
            if ((uint)id > 63u)
            {
                return false;
            }

            // Bytes from successive calls are joined into one transmission. outgoingLength follows
            // the accumulated total.
            outgoingBytes.AddRange(writeData);
            outgoingLength = outgoingBytes.Count;

            // Entries are stored in queue order, and ParseResponse reads them back in the same
            // order, one per reply frame. pendingCount is the number of replies SendAndReceive
            // waits for.
            pendingFields[pendingCount++] = id;

            return true;
        }

        /// <summary>
        /// Writes all queued bytes in one DirectIOEx call, then polls DirectInput until the number
        /// of complete reply frames reaches pendingCount. Polling also stops on a read error or on
        /// a quiet-time timeout. The raw replies go to receiveBuffer and responseLength. respCode
        /// is 0 on success, the DirectIOEx or DirectInput error, or 123 when polling times out. The
        /// outgoing bytes are always cleared.
        /// </summary>
        private bool SendAndReceive(out int respCode, byte recommendFirstByte)
        {
            bool bResult = false;
            byte[] inBuf = new byte[256];
            // The outgoing data is copied to a new array and pinned together with the 256-byte
            // receive buffer, so the native calls get fixed addresses. Both handles are freed
            // after the exchange.
            GCHandle gchInBuf = GCHandle.Alloc(outgoingBytes.ToArray(), GCHandleType.Pinned);
            GCHandle gchOutBuf = GCHandle.Alloc(inBuf, GCHandleType.Pinned);
            uint size = 0;
            int result;
            // This is a write-only call: the output size is 0 and the output pointer is
            // IntPtr.Zero. Replies are read separately by DirectInput.
            result = DirectIOEx(
                (int)sessionHandle,
                (uint)outgoingBytes.Count,
                gchInBuf.AddrOfPinnedObject(),
                ref size,
                IntPtr.Zero,
                ConnectionDefaults.timeoutMs,
                false,
                0);
            // If the write fails, no read is attempted. receiveBuffer keeps its previous contents.
            if (result != 0)
            {
                respCode = result;
            }
            else
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    BinaryWriter writer = new BinaryWriter(stream);
                    // Polling starts with a 4 ms sleep.
                    int dwSleep = 4;    //スリープ時間
                    bool bRespFlag = false;
                    int dioResNum = 0;
                    // The loop ends through one of its breaks or when bResult becomes true.
                    do
                    {
                        System.Threading.Thread.Sleep(dwSleep);

                        uint cbRead = (uint)inBuf.Length;
                        result = DirectInput(
                            (int)sessionHandle,
                            ref cbRead,
                            gchOutBuf.AddrOfPinnedObject(),
                            0);
                        if (result != 0)
                        {
                            break;
                        }
                        else if (cbRead == 0)
                        {
                            // An empty read doubles the sleep: 4, 8, … 2048. The next doubling, to
                            // 4096, exceeds 2048 and ends the wait. Before any data arrives, that
                            // is about 4092 ms of sleeping.
                            dwSleep *= 2;
                            if (dwSleep > 2048)
                            {
                                // 123 becomes respCode, so the caller's error message shows it as
                                // the failure code.
                                result = 123;
                                break;
                            }
                            continue;
                        }
                        // Once data arrives, the backoff restarts at 1 ms. A later silence then
                        // times out after about 1+2+…+2048 = 4095 ms.
                        dwSleep = 1;

                        writer.Write(inBuf, 0, (int)cbRead);

                        //Responseコードをチェック
                        for (uint i = 0; i < cbRead; i++)
                        {
                            // bRespFlag keeps its value across reads, so a frame split over two
                            // DirectInput chunks is still counted once. A start byte opens a
                            // frame, and the next 0x00 closes it.
                            if (!bRespFlag)
                            {
                                if (recommendFirstByte != 0)
                                {
                                    if (inBuf[i] == recommendFirstByte)
                                    {
                                        bRespFlag = true;
                                    }
                                }
                                else
                                {
                                    // With no preferred first byte, either 0x0E or 0x02 opens a
                                    // frame. For example, the chunk 02 41 00 0E 00 closes two
                                    // frames and adds 2 to dioResNum.
                                    if (inBuf[i] == 0x0E ||
                                        inBuf[i] == 0x02)
                                    {
                                        bRespFlag = true;
                                    }
                                }
                            }
                            else
                            {
                                if (bRespFlag)
                                {
                                    // Only the first 0x00 after a start byte counts. Further zeros
                                    // are ignored until another start byte appears.
                                    if (inBuf[i] == 0x00)
                                    {
                                        bRespFlag = false;
                                        dioResNum++;
                                    }
                                }
                            }
                        }
                        // This is checked only after a read that returned data. Receiving exactly
                        // pendingCount frames is success. Receiving more also stops the loop but
                        // leaves bResult false. If pendingCount is 0, the first non-empty read
                        // meets the check.
                        if (dioResNum >= pendingCount)
                        {
                            if (dioResNum == pendingCount)
                            {
                                //応答を取得完了
                                bResult = true;
                            }
                            //コマンド数と応答数が一致しない場合も無限ループ防止のため抜ける
                            break;
                        }
                    } while (bResult != true);
                    // The bytes collected so far are kept even when the exchange failed or timed
                    // out.
                    receiveBuffer = stream.ToArray();
                    responseLength = (uint)stream.Length;
                }
                respCode = result;
            }
            gchInBuf.Free();
            gchOutBuf.Free();
            // The queued bytes are cleared on every path, so the next QueueCommand starts a new
            // batch.
            outgoingBytes.Clear();
            // On failure, pendingCount is reset so no stale response IDs are matched against later
            // replies. Old pendingFields entries stay but are overwritten by the next queue.
            if (bResult != true)
            {
                //解析できないのでコマンド実行前の状態に戻す
                pendingCount = 0;
            }
            return bResult;
        }

        /// <summary>
        /// Parses receiveBuffer using the same framing as SendAndReceive. Each payload is decoded
        /// to text with DecodeResponseText and passed to the handler for the next pendingFields
        /// entry. Values go to receivedData for current settings, or to baseInfo defaults, in which
        /// case defaultsRead is set. The return value is the bResult left by the last frame handled
        /// and by the final count check. pendingCount always ends at 0.
        /// </summary>
        private bool ParseResponse()
        {
            bool bResult = false;
            byte[] recv = receiveBuffer;
            uint readLen = responseLength;
            lastMessage = "";

            uint pos = 0;
            uint iStsNum = 0;
            int iAnalizeStepNum = 0;
            byte receiveStartCode = 0;
            byte[] buf = new byte[0];
            // iStsNum stays 0 until the first start byte is seen. A zero byte before that is not
            // treated as a frame end.
            for (; pos < readLen; pos++)
            {
                // Any 0x02 or 0x0E byte restarts the frame: the payload then begins after the
                // latest start byte, and its code is passed to the decoder.
                if (recv[pos] == 0x02 || recv[pos] == 0x0E)
                {
                    receiveStartCode = recv[pos];
                    iStsNum = pos + 1;
                }
                else if (iStsNum != 0 && recv[pos] == 0)
                {
                    //残りの応答数をカウントダウン
                    if (pendingCount-- > 0)
                    {
                        bResult = true;
                        string strTemp = "";
                        // A frame with no payload leaves strTemp empty and buf unchanged from the
                        // previous frame. The handler still runs and consumes one pendingFields
                        // entry.
                        if (pos > iStsNum)
                        {
                            Array.Resize(ref buf, (int)(pos - iStsNum));
                            Array.Copy(recv, iStsNum, buf, 0, (int)(pos - iStsNum));
                            strTemp = DecodeResponseText(buf, receiveStartCode);
                        }
                        // iAnalizeStepNum advances once per consumed frame, pairing the n-th frame
                        // with the n-th queued ID. A frame left over after pendingCount reaches
                        // zero is skipped and pushes pendingCount below zero.
                        switch (pendingFields[iAnalizeStepNum++])
                        {
                            case PortEntry.DM_ID_DEVS_QRPRO_PRINTER_SERIAL_NUMBER:
                                // This is the identity check used by Apply and ReadPrinterId. A
                                // reply differing from currentPrinterId makes this frame's result
                                // false.
                                if (currentPrinterId != strTemp)
                                {
                                    bResult = false;
                                }
                                break;
                            case PortEntry.DM_ID_DEVS_QRPRO_PRINTER_SERIAL_NUMBER_SAVE:
                                // This is the only handler that sets lastMessage. The final check
                                // below depends on it.
                                lastMessage = strTemp;
                                break;
                            case PortEntry.DM_ID_DEVS_QRPRO_PRINTER_ID:
                                receivedData.printerID = strTemp;
                                break;
                            case PortEntry.DM_ID_DEVS_QRPRO_PRODUCT_SERIAL_NUMBER:
                                receivedData.typeID = strTemp;
                                break;
                            case PortEntry.DM_ID_DEVS_QRBT_DEVICE_NAME:
                                receivedData.deviceName = strTemp;
                                break;
                            case PortEntry.DM_ID_DEVS_QRBT_SECURITY_MODE:
                                receivedData.securityMode = strTemp;
                                break;
                            case PortEntry.DM_ID_DEVS_QRBT_INQUIRY_RESPONSE_MODE:
                                receivedData.inquiryReponse = strTemp;
                                break;
                            case PortEntry.DM_ID_DEVS_QRBT_ASSOCIATION_MODE:
                                receivedData.associationModel = strTemp;
                                break;
                            case PortEntry.DM_ID_DEVS_QRBT_IOS_AUTO_CONNECT:
                                receivedData.iOSAutoConnect = strTemp;
                                break;
                            case PortEntry.DM_ID_DEVS_QRBT_PROFILE_MODE:
                                receivedData.profileMode = strTemp;
                                break;
                            case PortEntry.DM_ID_INFO_BT_DEVICE_NAME_CURRENT:
                                baseInfo.btInfo.deviceName.defaultVal = strTemp;
                                defaultsRead = true;
                                break;
                            case PortEntry.DM_ID_INFO_BT_SECURITY_MODE_CURRENT:
                                baseInfo.btInfo.securityMode.defaultVal = strTemp;
                                defaultsRead = true;
                                break;
                            case PortEntry.DM_ID_INFO_BT_INQUIRY_RESPONSE_MODE_CURRENT:
                                baseInfo.btInfo.inquiryResponse.defaultVal = strTemp;
                                defaultsRead = true;
                                break;
                            case PortEntry.DM_ID_INFO_BT_ASSOCIATION_MODE_CURRENT:
                                baseInfo.btInfo.associationModel.defaultVal = strTemp;
                                defaultsRead = true;
                                break;
                            case PortEntry.DM_ID_INFO_BT_IOS_AUTO_CONNECT_CURRENT:
                                baseInfo.btInfo.iOSAutoConnection.defaultVal = strTemp;
                                defaultsRead = true;
                                break;
                            case PortEntry.DM_ID_INFO_BT_PROFILE_MODE_CURRENT:
                                baseInfo.btInfo.profileMode.defaultVal = strTemp;
                                defaultsRead = true;
                                break;
                            case PortEntry.DM_ID_INFO_BT_PIN_CODE_CURRENT:
                                baseInfo.btInfo.pinCode.defaultVal = strTemp;
                                defaultsRead = true;
                                break;
                            case PortEntry.DM_ID_DEVS_QRETH_DHCP_TIMEOUT:
                                receivedData.DHCPTimeout = strTemp;
                                break;
                            case PortEntry.DM_ID_DEVS_QRETH_ECHO_TIMEOUT:
                                receivedData.receiveTimeout = strTemp;
                                break;
                            case PortEntry.DM_ID_DEVS_QRETH_SAVE_DHCP_OPT:
                                receivedData.saveDHCPInfo = strTemp;
                                break;
                            case PortEntry.DM_ID_INFO_ETH_DHCP_TIMEOUT_CURRENT:
                                baseInfo.lanInfo.DHCPTimeout.defaultVal = strTemp;
                                defaultsRead = true;
                                break;
                            case PortEntry.DM_ID_INFO_ETH_UNKNOWN4_CURRENT:
                                baseInfo.lanInfo.receiveTimeout.defaultVal = strTemp;
                                defaultsRead = true;
                                break;
                            case PortEntry.DM_ID_INFO_ETH_SAVE_OPT_CURRENT:
                                baseInfo.lanInfo.saveDHCPinfo.defaultVal = strTemp;
                                defaultsRead = true;
                                break;
                            case PortEntry.DM_ID_DEVS_QRCOMMON_PRODUCT_SERIAL_NUMBER:
                                receivedData.printerSerialNumber = strTemp;
                                break;
                            case PortEntry.DM_ID_DEVS_QRCOMMON_CURRENT_INTERFACE:
                                receivedData.currentiSerialNumber = strTemp;
                                break;
                            case PortEntry.DM_ID_INFO_USB_INTERFACE_CURRENT:
                                baseInfo.usbInfo.settingInput.defaultVal = strTemp;
                                defaultsRead = true;
                                break;
                            case PortEntry.DM_ID_DEVS_QRSER_BAUDRATE:
                                receivedData.baudrate = strTemp;
                                // Convert.ToInt32 throws on non-numeric text, and that exception
                                // propagates to the caller's catch.
                                int baudRateCode = Convert.ToInt32(receivedData.baudrate);
                                // Codes above 128 switch the hint label on. receivedData.baudrate
                                // is replaced by the key of the item whose text equals
                                // BAUDRATE_HWDIP. For example, code 130 shows DIP_SWITCH followed
                                // by the HwdipBaudrate text for 130, while 128 or below hides the
                                // label and clears its text.
                                if (baudRateCode > 128)
                                {
                                    baudRateHintLabel.Visible = true;
                                    foreach (KeyValuePair<int, string> item in baseInfo.serialInfo.baudRate.items)
                                    {
                                        if (item.Value == Resources.BAUDRATE_HWDIP)
                                        {
                                            receivedData.baudrate = (item.Key).ToString();
                                        }
                                    }
                                    foreach (KeyValuePair<int, string> item in baseInfo.serialInfo.HwdipBaudrate.items)
                                    {
                                        if (item.Key == baudRateCode)
                                        {
                                            baudRateHintLabel.Text = Resources.DIP_SWITCH + item.Value;
                                        }
                                    }
                                }
                                else
                                {
                                    baudRateHintLabel.Visible = false;
                                    baudRateHintLabel.Text = "";
                                }
                                break;
                            case PortEntry.DM_ID_DEVS_QRSER_PARITY:
                                receivedData.parity = strTemp;
                                int parityCode = Convert.ToInt32(receivedData.parity);
                                // Parity uses the threshold 127, so 128 already shows the hint.
                                // The replacement key is the parity item whose text equals the
                                // BAUDRATE_HWDIP resource string.
                                if (parityCode > 127)
                                {
                                    parityHintLabel.Visible = true;
                                    foreach (KeyValuePair<int, string> item in baseInfo.serialInfo.parity.items)
                                    {
                                        if (item.Value == Resources.BAUDRATE_HWDIP)
                                        {
                                            receivedData.parity = (item.Key).ToString();
                                        }
                                    }
                                    foreach (KeyValuePair<int, string> item in baseInfo.serialInfo.HwdipParity.items)
                                    {
                                        if (item.Key == parityCode)
                                        {
                                            parityHintLabel.Text = Resources.DIP_SWITCH + item.Value;
                                        }
                                    }
                                }
                                else
                                {
                                    parityHintLabel.Visible = false;
                                    parityHintLabel.Text = "";
                                }
                                break;
                            case PortEntry.DM_ID_DEVS_QRSER_BUSY_CONDITIONS:
                                receivedData.busyConditions = strTemp;
                                break;
                            case PortEntry.DM_ID_DEVS_QRSER_FLOW_CONTROL:
                                receivedData.flowControl = strTemp;
                                break;
                            case PortEntry.DM_ID_DEVS_QRSER_PRINTER_BUSY:
                                receivedData.printerBusy = strTemp;
                                break;
                            case PortEntry.DM_ID_DEVS_QRSER_HOST_BUSY:
                                receivedData.hostBusy = strTemp;
                                break;
                            case PortEntry.DM_ID_DEVS_QRSER_BREAK:
                                receivedData.Break = strTemp;
                                break;
                            case PortEntry.DM_ID_DEVS_QRSER_BUSY_THRESHOLD:
                                receivedData.busyThreshold = strTemp;
                                break;
                            case PortEntry.DM_ID_INFO_SERIAL_INTERFACE_CURRENT:
                                // This entry reads the raw payload bytes, not the decoded text.
                                // The payload must be at least 84 bytes long, or the indexing
                                // throws. Single bits are taken from bytes 80 and 81, so each of
                                // these defaults is "0" or "1".
                                baseInfo.serialInfo.busyConditions.defaultVal = ((buf[80] & 4) >> 2).ToString();
                                baseInfo.serialInfo.busyThreshold.defaultVal = ((buf[80] & 8) >> 3).ToString();
                                baseInfo.serialInfo.flowControl.defaultVal = ((buf[81] & 1)).ToString();
                                baseInfo.serialInfo.printerBusy.defaultVal = ((buf[81] & 2) >> 1).ToString();
                                baseInfo.serialInfo.hostBusy.defaultVal = ((buf[81] & 4) >> 2).ToString();
                                baseInfo.serialInfo.Break.defaultVal = ((buf[81] & 8) >> 3).ToString();
                                baseInfo.serialInfo.baudRate.defaultVal = ((buf[82] & 7)).ToString();
                                // The baud default is the low three bits of byte 82 (0 to 7).
                                // Parity combines bit 7 of byte 82, moved to value 16, with bit 0
                                // of byte 83, moved to value 8. For example, 0x85 and 0x01 give
                                // baud 5 and parity 16 + 8 = 24.
                                int defaultParityCode = ((buf[82] & 128) >> 3) + ((buf[83] & 1) << 3);
                                baseInfo.serialInfo.parity.defaultVal = defaultParityCode.ToString();
                                defaultsRead = true;
                                break;
                            default:
                                bResult = false;
                                break;
                        }
                    }
                }
            }
            // A nonzero count means fewer frames were parsed than were queued (count still
            // positive), or more (count negative).
            if (pendingCount != 0)
            {
                // A positive count is always an error. A negative count is tolerated only when a
                // serial-number-save reply filled lastMessage.
                if (lastMessage == "" || pendingCount >= 0)
                {
                    bResult = false;
                    string msg = string.Format(Resources.ERR_MSG_UNKNOWN + Resources.CHECK_ANALYZE_RESPONSE);
                    ShowMessage(msg, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                }

                // The count is reset on every mismatch, so a later batch starts from zero.
                pendingCount = 0;
            }
            return bResult;
        }

        /// <summary>
        /// Returns true when status can be read and is not 0x80000000. That code is retried up to
        /// five times, 300 ms apart. Returns false after showing a message if ApiGetStatus fails or
        /// that code persists. XON/XOFF serial connections skip the check entirely.
        /// </summary>
        private bool CheckPrinterStatus()
        {
            //XON/XOFF設定のシリアル接続はステータスを確認しない
            if (nowConnectionType == 3 && IsXonXoff())
            {
                return true;
            }

            int respCode = -1;
            // ApiGetStatus is expected to update lastErrorCode, which is compared below.
            for (int retry = 0; retry < 5; retry++)
            {
                respCode = ApiGetStatus();
                if (respCode != 0)
                {
                    string msg = string.Format(Resources.ERR_MSG_FAILED_GET_PRINTER_STATUS + Resources.CHECK_GET_SETTING, respCode);
                    ShowMessage(msg, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    ClearDirectIoParam();
                    return false;
                }

                // Only this exact code triggers a retry. Any other lastErrorCode counts as a
                // usable status and returns true at once.
                if (lastErrorCode == 0x80000000u)
                {
                    // On the fifth attempt (retry == 4), no more waiting is done. The message
                    // shows lastErrorCode formatted with STATUS_FORMAT.
                    if (retry == 4)
                    {
                        string msg = string.Format(Resources.ERR_MSG_OFFLINE + Resources.CHECK_PRINTER_STATUS, lastErrorCode.ToString(Resources.STATUS_FORMAT));
                        ShowMessage(msg, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                        ClearDirectIoParam();
                        return false;
                    }
                    // At most four 300 ms pauses, about 1.2 seconds, pass before giving up.
                    System.Threading.Thread.Sleep(300);
                }
                else
                {
                    return true;
                }
            }
            return true;
        }

        /// <summary>
        /// Sends the existing fileData bytes followed by GET_PRINTER_ID, expecting one reply. It
        /// then shows the printer ID only if ParseResponse confirms the reply matches
        /// currentPrinterId. Failures show a message and return false. Unlike ApplyAction, it does
        /// not call ClearDirectIoParam.
        /// </summary>
        private bool ReadPrinterId()
        {
            string msg;
            try
            {
                //FileStructのフィールドをbyteのList型に変換する。
                Type t = typeof(FileStruct);
                // Fields are read from the current fileData instance, which must already exist. A
                // null fileData makes GetValue throw, and that ends in the catch.
                System.Reflection.FieldInfo[] fs = t.GetFields();
                List<byte> commands = new List<byte>();
                foreach (System.Reflection.FieldInfo field in fs)
                {
                    commands.AddRange((byte[])field.GetValue(fileData));
                }

                // The same shared array byte is set as in ApplyAction before the command is
                // appended.
                Command.GET_PRINTER_ID[2] = 0x01;
                commands.AddRange(Command.GET_PRINTER_ID);
                QueueCommand(commands.ToArray(), PortEntry.DM_ID_DEVS_QRPRO_PRINTER_SERIAL_NUMBER);

                int respCode = -1;
                if (!SendAndReceive(out respCode, 0))
                {
                    msg = string.Format(Resources.ERR_MSG_INVALID_RESPCODE + Resources.CHECK_GET_SETTING + Resources.ERR_MSG_OFFLINE);
                    ShowMessage(msg, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    return false;
                }
                if (!ParseResponse())
                {
                    msg = string.Format(Resources.ERR_MSG_INVALID_RESPCODE + Resources.CHECK_GET_SETTING + Resources.ERR_MSG_OFFLINE);
                    ShowMessage(msg, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    return false;
                }

                // This runs only after the frame count and the printer ID check both succeeded.
                ShowPrinterId();
                return true;
            }
            catch
            {
                msg = string.Format(Resources.ERR_MSG_UNKNOWN + Resources.CHECK_GET_PRINTER_ID);
                ShowMessage(msg, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.None, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                return false;
            }
        }

        /// <summary>
        /// Finds the tab whose caption equals the label stored for key in optionLabels, then hides
        /// it through a new TabVisibilityManager. If the key or caption is missing, tabIndex stays
        /// -1 and that value is passed on.
        /// </summary>
        private void SelectTabForKey(int key)
        {
            string tabText;
            int tabIndex = -1;
            // If the key is absent, tabText stays null, so no caption matches and the loop runs
            // through every page.
            ConnectionDefaults.optionLabels.TryGetValue(key, out tabText);
            for (int i = 0; i < settingsTabControl.TabPages.Count; i++)
            {
                // The scan changes the visible selection. It ends on the matching tab, or on the
                // last page when nothing matches.
                settingsTabControl.SelectedIndex = i;
                if (settingsTabControl.SelectedTab.Text == tabText)
                {
                    tabIndex = i;
                    break;
                }
            }
            // A new manager is created on every call and replaces the one in tabVisibility.
            tabVisibility = new TabVisibilityManager(settingsTabControl);
            tabVisibility.SetTabPageVisible(tabIndex, false);
        }

        /// <summary>
        /// Releases the designer's component container when disposing is true, then lets the Form
        /// base class release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
