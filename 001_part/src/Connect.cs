/*
 * Excel COM add-in that, on a button click, copies the current selection, rewrites the clipboard's
 * tab-separated text as a quoted comma-separated file in the temp folder, and signals an SlpApp
 * window with a posted message. If no SlpApp process is running, it first starts SlpApp.exe from
 * the add-in's own folder and waits for its window. The IDTExtensibility2 callbacks store the host
 * application object, which GetOfficeVersion later reads by late binding. They also log connect
 * and disconnect through the native Slp6log.dll. The last converted text is kept in a static field
 * shared by all instances.
 */
using System;
using System.Diagnostics;
using Extensibility;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;



namespace SlpImDB
{
    /// <summary>
    ///   The object for implementing an Add-in.
    /// </summary>
    [GuidAttribute("E41DD9DC-D7F5-4A23-837A-25527A0BB245"), ProgIdAttribute("SlpImDB_Excel.Connect")]
    public partial class Connect : IDTExtensibility2
    {
        /// <summary>
        /// WM_USER (0x400) is the start of the Windows message range free for private use; the
        /// click handler posts it as a bare signal with both parameters zero.
        /// </summary>
        private static UInt32 WM_USER = 0x400;//ココで一回定義するので関数内では変数定義不要

        private CommandBarButton MyButton;
        private object applicationObject;
        private object addInInstance;
        /// <summary>
        /// Holds the most recent converted clipboard text; it starts as a single double quote and
        /// is overwritten on each click that finds text on the clipboard.
        /// </summary>
        private static string clipboardText = ConstDefine.DOUBLE_QUOT;

        public enum OfficeVersion
        {
            /// <summary>
            /// office not installed
            /// </summary>
            None,

            /// <summary>
            /// not supported office version (2003 and lesser)
            /// </summary>
            NotSupportedVersion,

            /// <summary>
            /// office is 2007
            /// </summary>
            Office2007,

            /// <summary>
            /// office is 2010
            /// </summary>
            Office2010,

            /// <summary>
            /// office is 2013
            /// </summary>
            Office2013,
        }


        /// <summary>
        /// Native logging entry points; strings are marshaled as UTF-16 pointers, and the Cdecl
        /// convention must match the DLL exports or the stack is left unbalanced after each call.
        /// </summary>
        [DllImport("Slp6log.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern bool SlpOutputLog_EXCEL_INFO(
            [MarshalAs(UnmanagedType.LPWStr)] string softwareID);

        /// <summary>
        /// SoftwareID marshals as its underlying int, and the three bools are marshaled as 4-byte
        /// Win32 BOOL values.
        /// </summary>
        [DllImport("Slp6log.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern bool SlpOutputLog_ERR_RegCheck(
            SoftwareID softwareID,
            [MarshalAs(UnmanagedType.LPWStr)] string errMessageID,
            [MarshalAs(UnmanagedType.LPWStr)] string subMessage,
            [MarshalAs(UnmanagedType.LPWStr)] string file,
            int lineNo,
            int errorCode,
            [MarshalAs(UnmanagedType.Bool)] bool bIsSystem,
            [MarshalAs(UnmanagedType.Bool)] bool bIsFATAL,
            [MarshalAs(UnmanagedType.Bool)] bool bIsLast);


        /// <summary>
        /// PostMessage queues the message and returns without waiting for the target window to
        /// handle it.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        static extern bool PostMessage(HandleRef hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern System.IntPtr FindWindow([MarshalAs(UnmanagedType.LPWStr)] string lpClassName, [MarshalAs(UnmanagedType.LPWStr)] string lpWindowName);

        /// <summary>
        ///      Implements the constructor for the Add-in object.
        ///      Place your initialization code within this method.
        /// </summary>
        public Connect()
        {
        }


        /// <summary>
        ///      Implements the OnConnection method of the IDTExtensibility2 interface.
        ///      Receives notification that the Add-in is being loaded.
        /// </summary>
        /// <param term='application'>
        ///      Root object of the host application.
        /// </param>
        /// <param term='connectMode'>
        ///      Describes how the Add-in is being loaded.
        /// </param>
        /// <param term='addInInst'>
        ///      Object representing this Add-in.
        /// </param>
        /// <seealso class='IDTExtensibility2' />
        public void OnConnection(object application, Extensibility.ext_ConnectMode connectMode, object addInInst
                                , ref System.Array custom)
        {
            // The application object must be stored before GetAppVer, which reads its Version
            // property through this field.
            applicationObject = application;
            addInInstance = addInInst;
            GetAppVer();

            SlpOutputLog_EXCEL_INFO("kInfoMessageAdExcelConnect");

            // For loads other than at host startup the host does not raise OnStartupComplete, so
            // it is called here to run the same setup.
            if (connectMode != Extensibility.ext_ConnectMode.ext_cm_Startup)
            {
                OnStartupComplete(ref custom);
            }
        }

        /// <summary>
        ///     Implements the OnDisconnection method of the IDTExtensibility2 interface.
        ///     Receives notification that the Add-in is being unloaded.
        /// </summary>
        /// <param term='disconnectMode'>
        ///      Describes how the Add-in is being unloaded.
        /// </param>
        /// <seealso class='IDTExtensibility2' />
        public void OnDisconnection(Extensibility.ext_DisconnectMode disconnectMode, ref System.Array custom)
        {
            // On host shutdown the host calls OnBeginShutdown itself; for other unloads, such as
            // the user removing the add-in, it is invoked here so cleanup also runs in that case.
            if (disconnectMode != Extensibility.ext_DisconnectMode.ext_dm_HostShutdown)
            {
                OnBeginShutdown(ref custom);
            }

            applicationObject = null;

            SlpOutputLog_EXCEL_INFO("kInfoMessageAdExcelDisConnect");
        }

        /// <summary>
        ///      Implements the OnAddInsUpdate method of the IDTExtensibility2 interface.
        ///      Receives notification that the collection of Add-ins has changed.
        /// </summary>
        /// <param term='custom'>
        ///      Array of parameters that are host application specific.
        /// </param>
        /// <seealso class='IDTExtensibility2' />
        public void OnAddInsUpdate(ref System.Array custom)
        {
        }

        /// <summary>
        ///      Implements the OnBeginShutdown method of the IDTExtensibility2 interface.
        ///      Receives notification that the host application is being unloaded.
        /// </summary>
        /// <param term='custom'>
        ///      Array of parameters that are host application specific.
        /// </param>
        /// <seealso class='IDTExtensibility2' />
        public void OnBeginShutdown(ref System.Array custom)
        {
            object missing = System.Reflection.Missing.Value;

            MyButton.Delete(missing);
            MyButton = null;
        }

        private void MyButton_Click(CommandBarButton cmdBarbutton, ref bool cancel)
        {
            SlpOutputLog_EXCEL_INFO(ConstDefine.MSG_BTN_CLICK);

            //ここで予めちょっと処理をしておく
            SendKeys.SendWait("^c");
            SendKeys.Flush();

            IDataObject objData;
            objData = Clipboard.GetDataObject();
            String copiedText;
            copiedText = (String)objData.GetData(DataFormats.Text);

            // When the clipboard holds no text, this is logged with code [8000] and the click ends
            // without writing the CSV or signalling the app.
            if (copiedText == null)
            {
                SlpOutputLog_ERR_RegCheck(SoftwareID.kIdAddinEXCEL,
                                            ConstDefine.LOG_CODE + " Fail to Get String"
                                            , ""
                                            , ConstDefine.LOG_FILE, 0, 0
                                            , false, false, true);
                return;
            }

            // The text is read again as Unicode; the earlier Text-format read only serves the null
            // check.
            clipboardText = Clipboard.GetText(TextDataFormat.UnicodeText);
            // Embedded double quotes are removed rather than escaped, so each field can be wrapped
            // in quotes without breaking the CSV.
            clipboardText = clipboardText.Replace(ConstDefine.DOUBLE_QUOT, ConstDefine.BLANK);
            clipboardText = ConstDefine.DOUBLE_QUOT + clipboardText;

            // Example: a selection copied as a<TAB>b<CRLF>c<TAB>d<CRLF> becomes, after the leading
            // quote and these two replacements, "a","b"<CRLF>"c","d"<CRLF>" with one extra opening
            // quote at the very end.
            clipboardText = clipboardText.Replace(ConstDefine.TAB, ConstDefine.DOUBLE_QUOT + ConstDefine.COMMA + ConstDefine.DOUBLE_QUOT);

            clipboardText = clipboardText.Replace(ConstDefine.LINE_SPLIT, ConstDefine.DOUBLE_QUOT + ConstDefine.LINE_SPLIT + ConstDefine.DOUBLE_QUOT);

            //末尾の"を探して、それ以降を削除。
            int lastQuotePos = clipboardText.LastIndexOf(ConstDefine.DOUBLE_QUOT_S);
            // Cutting at the last quote drops that extra opening quote, so the example ends in
            // "d"<CRLF>; a quote was prepended earlier, so the index is never -1.
            clipboardText = clipboardText.Substring(0, lastQuotePos);

            //テンポラリパスにCSV作る
            string clipboardPath = Path.GetTempPath() + ConstDefine.CSV_NAME;

            // Append is false, so each click replaces the previous file; the encoding GetEncoding
            // returns for utf-8 writes a byte-order mark at the start.
            StreamWriter sw = new StreamWriter(clipboardPath, false, Encoding.GetEncoding(ConstDefine.UTF_8));//ちゃんと空でも作られている
            sw.Write(clipboardText);
            sw.Close();

            // The add-in assembly's own directory; SLAP_EXE begins with a backslash, so the two
            // join into a full path to SlpApp.exe.
            string folderPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

            // アプリケーション:SlpAppのハンドル取得
            System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcessesByName("SlpApp");

            HandleRef h;

            // GetProcessesByName takes the name without .exe; when several SlpApp processes run,
            // only the first one returned is used.
            if (processes.Length != 0)
            {
                h = new HandleRef(processes[0], processes[0].MainWindowHandle);
            }
            else
            {
                // App起動

                System.Diagnostics.Process p = new System.Diagnostics.Process();
                p.StartInfo.FileName = folderPath + ConstDefine.SLAP_EXE;
                p.StartInfo.Arguments = "";
                // With UseShellExecute false the file is started directly, so FileName must be the
                // full path built above.
                p.StartInfo.UseShellExecute = false;

                try
                {
                    // Start and WaitForInputIdle are inside the try, so a missing executable or a
                    // process without a message loop is logged as [8001] and the click ends.
                    p.Start();

                    // アプリ起動待ち
                    p.WaitForInputIdle();
                    // Polls once a second until the new process has a main window with a non-empty
                    // title, or has exited; Refresh is required because Process caches
                    // MainWindowHandle and MainWindowTitle.
                    while ((p.MainWindowHandle == System.IntPtr.Zero || p.MainWindowTitle == ConstDefine.BLANK) && p.HasExited == false)
                    {
                        System.Windows.Forms.Application.DoEvents();   // ハンドル値がとれるまで（起動完了まで）ここで待機
                        System.Threading.Thread.Sleep(1000);
                        p.Refresh();
                    }
                }
                catch (Exception ex)
                {

                    ex.ToString();

                    string[] stackTraceWords = ex.StackTrace.Split(' ');    //空白で分割し、末尾を行番号とする
                    int wordCount = stackTraceWords.GetLength(0);
                    int errLine;
                    int.TryParse(stackTraceWords[wordCount - 1], out errLine);

                    SlpOutputLog_ERR_RegCheck(SoftwareID.kIdAddinEXCEL,
                                                "[8001] Failed to Launch App", ""
                                                , ConstDefine.LOG_FILE, errLine, 0
                                                , false, false, true);
                    return;
                }


                h = new HandleRef(p, p.MainWindowHandle);
            }

            // The message carries no data, because both parameters are zero, and the click returns
            // without waiting for the receiver.
            PostMessage(h, WM_USER, IntPtr.Zero, IntPtr.Zero);
        }


        #region 環境チェック
        /// <summary>
        /// 自分のOfficeVerを調べる
        /// </summary>
        private void GetAppVer()
        {
            var version = this.GetOfficeVersion();
            string msgVer;

            switch (version)
            {
                case Connect.OfficeVersion.Office2007:
                    msgVer = ConstDefine.MSG_EXCEL2007;
                    break;
                case Connect.OfficeVersion.Office2010:
                    msgVer = ConstDefine.MSG_EXCEL2010;
                    break;
                case Connect.OfficeVersion.Office2013:
                    msgVer = ConstDefine.MSG_EXCEL2013;
                    break;
                // Only this branch uses the chosen text: None and NotSupportedVersion both log
                // error [8002] with NotSupportedVersion as the sub-message, while supported
                // versions only set msgVer.
                default:
                    msgVer = ConstDefine.MSG_NG;

                    SlpOutputLog_ERR_RegCheck(SoftwareID.kIdAddinEXCEL,
                                                "[8002] Invalid Version of Office", msgVer
                                                , ConstDefine.LOG_FILE, 0, 0
                                                , false, false, true);
                    break;
            }
        }

        /// <summary>
        /// Get Office version incalled Microsoft Excel
        /// </summary>
        /// <returns>OfficeVersion enum</returns>
        public OfficeVersion GetOfficeVersion()
        {
            double version;
            // Version is read through late-bound reflection on the COM object, so no Excel interop
            // type is needed; Excel returns it as a string such as "14.0".
            var versionValue = this.applicationObject.GetType().InvokeMember("Version",
                                                                                                BindingFlags.GetProperty, null,
                                                                                                this.applicationObject,
                                                                                                null);
            // InvariantCulture forces '.' as the decimal separator, so "14.0" parses as 14 even
            // under a comma-decimal locale; an unparsable value maps to None.
            if (!double.TryParse(versionValue.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out version))
            {
                return OfficeVersion.None;
            }

            // Checks run from newest to oldest so each value lands in the highest band it reaches:
            // 16.0 maps to Office2013, 14.0 to Office2010, 12.0 to Office2007, and 11.0 falls
            // through to NotSupportedVersion.
            if (version >= ConstDefine.VERSION_2013)
            {
                return OfficeVersion.Office2013;
            }

            if (version >= ConstDefine.VERSION_2010)
            {
                return OfficeVersion.Office2010;
            }

            if (version >= ConstDefine.VERSION_2007)
            {
                return OfficeVersion.Office2007;
            }

            return OfficeVersion.NotSupportedVersion;
        }


        #endregion
    }
}
