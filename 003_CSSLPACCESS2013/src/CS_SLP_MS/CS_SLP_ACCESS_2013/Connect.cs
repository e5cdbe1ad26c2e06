/*
 * Implements an Access COM add-in that turns the current Access selection into a CSV file and
 * signals an external SlpApp process to pick it up. OnConnection stores the host object, checks
 * the Office version through late binding and logs the connection. The click handler copies the
 * selection with an Access command and reads the text back from the clipboard. It then rewrites
 * the tab-separated text as quoted CSV in the temp folder, finds or starts SlpApp, and posts it a
 * WM_USER message. Logging goes through exported functions of Slp6log.dll.
 */
using System;
using Extensibility;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Text;
using System.Threading;

using Microsoft.Office.Core;
using Microsoft.Office.Interop.Access;

namespace SlpImDB
{
    /// <summary>
    ///    The object for implementing an Add-in.
    /// </summary>
    /// 
    [ProgId("SlpImDB_Access.Connect")]
    [Guid("3759E68B-3754-47E1-A306-CAF9D8428D6D")]
    public partial class Connect : IDTExtensibility2
    {
        //!------------------------------------------
        //! For Log
        //!
        [DllImport("Slp6log.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern bool SlpOutputLog_ACCESS_INFO([MarshalAs(UnmanagedType.LPWStr)] String softwareID);

        /// <summary>
        /// Every call here passes a message text, a sub-message, "Connect.cs" as the file, a line
        /// number (0 except after a launch failure), error code 0, and false, false, true for the
        /// three flags.
        /// </summary>
        [DllImport("Slp6log.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern bool SlpOutputLog_ERR_RegCheck(SoftwareID softwareID,
                                                        [MarshalAs(UnmanagedType.LPWStr)] String errMessageID,
                                                        [MarshalAs(UnmanagedType.LPWStr)] String subMessage,
                                                        [MarshalAs(UnmanagedType.LPWStr)] String file,
                                                        Int32 lineNo,
                                                        Int32 errorCode,
                                                        bool bIsSystem,
                                                        bool bIsFATAL,
                                                        bool bIsLast);
        //!---------------------------------------------

        [DllImport("user32.dll")]
        private static extern IntPtr FindWindow([MarshalAs(UnmanagedType.LPWStr)] string lpClassName, [MarshalAs(UnmanagedType.LPWStr)] string lpWindowName);

        /// <summary>
        /// PostMessage queues the message and returns at once, so the add-in never waits for SlpApp
        /// to handle it.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool PostMessage(HandleRef hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam); 

        //!!!静的メンバでないと、メッセージが送信されない
        private static UInt32 WM_USER = 0x0400;    // #DEF WM_USER = 0x0400

        /// <summary>
        /// Each click overwrites this value before it is used, so the initial single quote
        /// character is never written out.
        /// </summary>
        private static string clipboardText = "\"";

		/// <summary>
		/// Deleted and cleared in OnBeginShutdown.
		/// </summary>
		private CommandBarButton MyButton;
		/// <summary>
		/// The host's root object, held as a plain object and read through reflection;
		/// OnDisconnection sets it to null.
		/// </summary>
		private object applicationObject;
		private object addInInstance;

        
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
        /// <param term='custom'>
        ///      A Array of extra arguments.
        /// </param>
        /// <seealso class='IDTExtensibility2' />
        public void OnConnection(object application, ext_ConnectMode connectMode, object addInInst, ref Array custom)
        {

            // Store the host first, because GetAppVer reads its Version property through this
            // field.
            applicationObject = application;
            addInInstance = addInInst;

            this.GetAppVer();
            SlpOutputLog_ACCESS_INFO("kInfoMessageAdAccessConnect");
            // When the add-in is loaded after Access has started, the host does not raise the
            // startup-complete notification, so it is called directly here.
            if (connectMode != ext_ConnectMode.ext_cm_Startup)
            {
                this.OnStartupComplete(ref custom);
            }
        }


        /// <summary>
        /// Maps the detected version to a label. Recognized versions produce no output; None and
        /// NotSupportedVersion both log error 8002 with "NotSupportedVersion" as the sub-message,
        /// and loading still continues.
        /// </summary>
        private void GetAppVer()
        {
            OfficeVersion ver;
            string sVersion;

            ver = GetOfficeVersion();

            switch (ver)
            {
                case OfficeVersion.Office2007:
                    sVersion = "Office2007";
                    break;
                case OfficeVersion.Office2010:
                    sVersion = "Office2010";
                    break;
                case OfficeVersion.Office2013:
                    sVersion = "Office2013";
                    break;
                default:
                    sVersion = "NotSupportedVersion";
                    
                    SlpOutputLog_ERR_RegCheck(SoftwareID.kIdAddinACCESS,
                                                "[8002] Invalid Version of Office",
                                                sVersion,
                                                "Connect.cs",
                                                0,
                                                0,
                                                false,
                                                false,
                                                true);
                    break;
            }
            return;
        }

        /// <summary>
        /// Reads the late-bound Version property and parses it with the invariant culture, so
        /// "15.0" parses the same on any locale. The lower bounds are checked from high to low:
        /// "14.0" gives Office2010, "11.0" gives NotSupportedVersion, and anything 15.0 or above,
        /// including 16.0, gives Office2013.
        /// </summary>
        public OfficeVersion GetOfficeVersion()
        {
            double dVersion;
            object objAppVersion = this.applicationObject.GetType().InvokeMember("Version", BindingFlags.GetProperty, null, applicationObject, null);
            // A Version string that is not a number gives None rather than an exception.
            if (!double.TryParse(objAppVersion.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dVersion))
                return OfficeVersion.None;

            if (dVersion >= 15.0)
                return OfficeVersion.Office2013;
            else if (dVersion >= 14.0)
                return OfficeVersion.Office2010;
            else if(dVersion >= 12.0)
                return OfficeVersion.Office2007;
            else
                return OfficeVersion.NotSupportedVersion;

        }

        /// <summary>
        /// None means the Version string could not be parsed; NotSupportedVersion means it parsed
        /// but was below 12.0.
        /// </summary>
        public enum OfficeVersion
        {
            None,
            NotSupportedVersion,
            Office2007,
            Office2010,
            Office2013,
        }

        /// <summary>
        ///     Implements the OnDisconnection method of the IDTExtensibility2 interface.
        ///     Receives notification that the Add-in is being unloaded.
        /// </summary>
        /// <param term='disconnectMode'>
        ///      Describes how the Add-in is being unloaded.
        /// </param>
        /// <param term='custom'>
        ///      A Array of extra arguments.
        /// </param>
        /// <seealso class='IDTExtensibility2' />
        public void OnDisconnection(ext_DisconnectMode disconnectMode, ref Array custom)
        {
            // On host shutdown the host calls OnBeginShutdown itself, so it is only called here
            // for other kinds of unload, which keeps the button from being deleted twice.
            if(disconnectMode != ext_DisconnectMode.ext_dm_HostShutdown)
            {
                this.OnBeginShutdown(ref custom);
            }
   		    applicationObject = null;

            SlpOutputLog_ACCESS_INFO("kInfoMessageAdAccessDisConnect");
        }

        /// <summary>
        ///      Implements the OnAddInsUpdate method of the IDTExtensibility2 interface.
        ///      Receives notification that the collection of Add-ins has changed.
        /// </summary>
        /// <param term='custom'>
        ///      A Array of extra arguments.
        /// </param>		
        /// <seealso class='IDTExtensibility2' />
        public void OnAddInsUpdate(ref Array custom)
        {
        }

        /// <summary>
        ///     Implements the OnBeginShutdown method of the IDTExtensibility2 interface.
        ///     Receives notification that the application is being unloaded.
        /// </summary>
        /// <param term='custom'>
        ///      A Array of extra arguments.
        /// </param>		
        /// <seealso class='IDTExtensibility2' />
        public void OnBeginShutdown(ref Array custom)
        {
            // Missing.Value stands in for the optional Temporary argument of Delete.
            object missing = System.Reflection.Missing.Value;

            MyButton.Delete(missing);

            MyButton = null;
        }

        /// <summary>
        /// Copies the selection, turns it into CSV and hands it to SlpApp. Each failure is logged
        /// and ends the handler before any message is posted.
        /// </summary>
        void MyButton_Click(CommandBarButton cmdBarbutton, ref bool cancel) {
			  SlpOutputLog_ACCESS_INFO("kInfoMessageAdAccessClick");

              // The typed Access Application is fetched through a late-bound property on the
              // stored host object and then cast.
              Microsoft.Office.Interop.Access.Application ofcApp = (Microsoft.Office.Interop.Access.Application)applicationObject.GetType().InvokeMember("Application",
                                                                                BindingFlags.GetProperty,
                                                                                null,
                                                                                applicationObject,
                                                                                null);
              // The copy must come before the clipboard reads below, because those reads only see
              // what this command put there.
              ofcApp.RunCommand(AcCommand.acCmdCopy);
          
              System.Windows.Forms.IDataObject iData = Clipboard.GetDataObject();

         String selectString = (String)iData.GetData(DataFormats.Text);
         // The clipboard holds no text, for example when nothing is selected, so error 8000 is
         // logged and no file is written.
         if( selectString == null ) {
             SlpOutputLog_ERR_RegCheck(SoftwareID.kIdAddinACCESS, "[8000] Fail to Get String", "", "Connect.cs", 0, 0, false, false, true);
             return;
         }

         //!CommonMenu項目をクリックすると、Accessからの複数個のコピー作業が発生することがある。
         //!SmartLabelCreatorへうまくデータが転送されないため、ClassNameでFindWindowしない。

         clipboardText = Clipboard.GetText(TextDataFormat.UnicodeText);
   
         // Existing double quotes are removed, not escaped. Then fields and lines are wrapped in
         // quotes: "a\tb\r\nc\td" becomes "a","b" and "c","d" on two lines. If the text ends in a
         // line break, the last line holds only two quote characters.
         clipboardText = clipboardText.Replace("\"", "");
         clipboardText = "\"" + clipboardText   ;  //csvファイルの内容
         clipboardText = clipboardText.Replace("\t", "\",\"");  //!タブ区切りもCSVに変換
         clipboardText = clipboardText.Replace("\r\n", "\"\r\n\"");
         clipboardText += "\"";

         // The file always has the same name in the temp folder and is overwritten on each click.
         string filePath = System.IO.Path.GetTempPath() + "SlpApp.csv";
         System.IO.StreamWriter stream = new System.IO.StreamWriter(filePath, false, System.Text.Encoding.GetEncoding("utf-8"));
         stream.Write(clipboardText);
         stream.Close();

         // SlpApp.exe is expected in the same folder as the add-in assembly.
         string strModuleDir = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        HandleRef   slpAppWindow;
     
        // If SlpApp is already running, the first process found is reused and no new one is
        // started.
        Process[] processes = Process.GetProcessesByName("SlpApp");
        if( processes.Length !=0 )
        {
            slpAppWindow  = new HandleRef(processes[0], processes[0].MainWindowHandle);
        }
        else {

            Process proc = new Process();
            proc.StartInfo.FileName = strModuleDir + "\\SlpApp.exe";
            proc.StartInfo.Arguments = "";
            // With shell execution off, FileName must be the full path of the executable.
            proc.StartInfo.UseShellExecute = false;
            try
            {
                proc.Start();
                proc.WaitForInputIdle();

                // Polls once a second until the new process shows a main window with a non-empty
                // title, or until it exits. DoEvents keeps Access responsive while it waits. If
                // the process exits, the handle stays zero.
                while((proc.MainWindowHandle == IntPtr.Zero || proc.MainWindowTitle == "") && !proc.HasExited)
                {
                    System.Windows.Forms.Application.DoEvents();
                    Thread.Sleep(1000);
                    proc.Refresh();
                }
            }
            catch(Exception e2)
            {
                e2.ToString();
            	string[] stackTraceWords;
                stackTraceWords = e2.StackTrace.Split(' ');
                int wordCount = stackTraceWords.GetLength(0);
                int errLine;
                int.TryParse(stackTraceWords[wordCount - 1], out errLine);
                SlpOutputLog_ERR_RegCheck(SoftwareID.kIdAddinACCESS, "[8001] Failed to Launch App", "", "Connect.cs", errLine, 0, false, false, true);
                return;
            }

            slpAppWindow  = new HandleRef( proc, proc.MainWindowHandle );

        }

        // The CSV file is already written by this point, so SlpApp can read it as soon as it
        // receives WM_USER with wParam 2 and lParam 0.
        IntPtr wParam = new IntPtr(2);
        IntPtr lParam = IntPtr.Zero;
        PostMessage( slpAppWindow, WM_USER, wParam, lParam );
	}
    }
}
