using System;
using System.IO;
using System.Windows.Forms;
using Extensibility;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using Word = Microsoft.Office.Interop.Word;
using System.Reflection;
using System.Text;
using System.Diagnostics;

namespace SlpImDB
{
    /// <summary>
    ///   The object for implementing an Add-in.
    ///   The public class must be named "Connect".
    ///   The ProgId for this add-in is "SlpImDB_Word.Connect".
    /// </summary>
    [GuidAttribute("93095B8F-B03B-448F-858D-0685D906EEA4"), ProgId("SlpImDB_Word.Connect")]
    public partial class Connect : Object, Extensibility.IDTExtensibility2
    {
        /// <summary>
        /// Kept in a field so the button's COM wrapper and its Click hook stay alive between
        /// clicks. Held only in a local, the wrapper could be collected and clicks would stop
        /// arriving.
        /// </summary>
        private Microsoft.Office.Core.CommandBarButton MyButton;
        private object applicationObject;
        private object addInInstance;

        // Outputs an information log.
        [DllImport("Slp6log.dll", EntryPoint = "SlpOutputLog_WORD_INFO", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool SlpOutputLog_WORD_INFO([MarshalAs(UnmanagedType.LPWStr)] string softwareID);

        // Outputs an error log.
        [DllImport("Slp6log.dll", EntryPoint = "SlpOutputLog_ERR_RegCheck", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool SlpOutputLog_ERR_RegCheck(SoftwareID softwareID, [MarshalAs(UnmanagedType.LPWStr)] string errMessageID, [MarshalAs(UnmanagedType.LPWStr)] string subMessage, [MarshalAs(UnmanagedType.LPWStr)] string file, int lineNo, int errorCode, bool bIsSystem, bool bIsFATAL, bool bIsLast);

        /// <summary>
        /// PostMessage queues the message and returns at once, so the click handler never waits on
        /// SlpApp.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "PostMessage", SetLastError = true)]
        private static extern bool PostMessage(HandleRef hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        private static extern IntPtr FindWindow([MarshalAs(UnmanagedType.LPWStr)] string lpClassName, [MarshalAs(UnmanagedType.LPWStr)] string lpWindowName);

        /// <summary>
        ///   Implements the constructor for the Add-in object.
        ///   Place your initialization code within this method.
        /// </summary>
        public Connect()
        {
        }

        /// <summary>
        ///   Implements the OnConnection method of the IDTExtensibility2 interface.
        ///   Receives notification that the Add-in is being loaded.
        /// </summary>
        /// <param term='application'>
        ///   Root object of the host application.
        /// </param>
        /// <param term='connectMode'>
        ///   Describes how the Add-in is being loaded.
        /// </param>
        /// <param term='addInInst'>
        ///   Object representing this Add-in.
        /// </param>
        /// <seealso class='IDTExtensibility2' />
        public void OnConnection(object application, Extensibility.ext_ConnectMode connectMode, object addInInst, ref System.Array custom)
        {
            // Both values must be stored before GetAppVer, because GetOfficeVersion reads
            // applicationObject.
            applicationObject = application;
            addInInstance = addInInst;

            // Determines the application version of an application defined type.
            GetAppVer();
            
            // The procedure acts as a success log output.
            SlpOutputLog_WORD_INFO("kInfoMessageAdWordConnect");

            // When the add-in is loaded after Word has started, Word does not raise
            // OnStartupComplete, so it is called here to add the button.
            if (connectMode != Extensibility.ext_ConnectMode.ext_cm_Startup)
            {
                OnStartupComplete(ref custom);
            }
        }

        /// <summary>
        ///     Implements the OnDisconnection method of the IDTExtensibility2 interface.
        ///     Receives notification that the Add-in is being unloaded.
        /// </summary>
        /// <param name="disconnectMode">
        ///     Describes how the Add-in is being unloaded.
        /// </param>
        /// <param term='custom'>
        ///     Array of parameters that are host application specific.
        /// </param>
        /// <seealso class='IDTExtensibility2' />
        public void OnDisconnection(Extensibility.ext_DisconnectMode disconnectMode, ref System.Array custom)
        {
            // On host shutdown Word calls OnBeginShutdown itself. For every other unload the
            // button is removed here.
            if (disconnectMode != Extensibility.ext_DisconnectMode.ext_dm_HostShutdown)
            {
                OnBeginShutdown(ref custom);
            }

            // This must come after OnBeginShutdown, which still reads applicationObject. Any later
            // call that uses it would fail on null.
            applicationObject = null;

            // The procedure acts as a success log output.
            SlpOutputLog_WORD_INFO("kInfoMessageAdWordDisConnect");
        }

        /// <summary>
        ///     Implements the OnAddInsUpdate method of the IDTExtensibility2 interface.
        ///     Receives notification that the collection of Add-ins has changed.
        /// </summary>
        /// <param term='custom'>
        ///     Array of parameters that are host application specific.
        /// </param>
        /// <seealso class='IDTExtensibility2' />
        public void OnAddInsUpdate(ref System.Array custom)
        {
        }

        /// <summary>
        ///     Implements the OnBeginShutdown method of the IDTExtensibility2 interface.
        ///     Receives notification that the host application is being unloaded and is called 
        ///     before OnDisconnection. Only called when the Add-in is unloaded directly by 
        ///     the application. 
        ///     Implementing this method, it allows you to delete any custom menus you have created.
        /// </summary>
        /// <param name="custom">
        ///     Array of parameters that are host application specific.
        /// </param>
        /// <seealso class='IDTExtensibility2' />
        public void OnBeginShutdown(ref System.Array custom)
        {
            // Gets the Word application object.
            Word.Application WordApplication = (Word.Application)this.applicationObject.GetType().InvokeMember("Application", BindingFlags.GetProperty, null, this.applicationObject, null);

            // Gets a collection of CommandBar objects.
            CommandBars  commandBars = WordApplication.CommandBars;

            // Finds the custom button in the "Standard" command bar.
            CommandBar standardCommandBar = commandBars["Standard"];

            // The button is searched for again by its tag rather than taken from the field, so a
            // button left by an earlier session is removed too.
            MyButton = standardCommandBar.FindControl(MsoControlType.msoControlButton, System.Reflection.Missing.Value, "SlpImDB", System.Reflection.Missing.Value, System.Reflection.Missing.Value) as CommandBarButton;

            // Deletes the CommandBarButton  object(drag off the toolbar).

            if (MyButton != null)
            {
                MyButton.Delete(System.Reflection.Missing.Value);
            }
            // Dropping the reference also lets the Click hook go.
            MyButton = null;
            
            // Saves the Normal template.
            WordApplication.NormalTemplate.Save();
            // Empties whatever the last copy put on the clipboard.
            Clipboard.Clear();
        }


        #region Event Handler

        /// <summary>
        /// Copies Word's selection with Ctrl+C and writes it as text to SlpApp.txt in the temp
        /// folder. It then posts WM_USER to a running SlpApp, or starts SlpApp first and waits for
        /// its window.
        /// </summary>
        private void MyButton_Click(CommandBarButton cmdBarbutton, ref bool cancel)
        {
            SlpOutputLog_WORD_INFO("kInfoMessageAdWordClick");

            // Clearing first means a copy that yields no text leaves the clipboard empty. The null
            // check below depends on that, so stale text is never sent.
            Clipboard.Clear();

            // Copies the selection of the Microsoft Word.
            SendKeys.SendWait("^c");
            // Processes the sent keystrokes.
            SendKeys.Flush();

            // Gets the copied data object.
            IDataObject clipdata = Clipboard.GetDataObject();
            // GetData returns null when the clipboard has no text format.
            string text = (string)clipdata.GetData(DataFormats.Text);
            if (text == null)
            {
                // With no text, nothing is written and SlpApp is neither started nor signalled.
                SlpOutputLog_ERR_RegCheck(SoftwareID.kIdAddinWORD, "[8000] Fail to Get String", "", "Connect.cs", 0, 0, false, false, true);
                return;
            }
            // The text is read again as Unicode, so characters outside the ANSI code page survive
            // into the file.
            clipboardText = Clipboard.GetText(TextDataFormat.UnicodeText);
            // A fixed file name, so each click overwrites the previous file; the false argument
            // below turns off appending.
            String filename = Path.GetTempPath() + "SlpApp.txt";
            // The encoding from GetEncoding("utf-8") writes a byte order mark ahead of the text.
            StreamWriter sw = new StreamWriter(
                filename,
                false,
                System.Text.Encoding.GetEncoding("utf-8"));
            sw.Write(clipboardText);
            // The file has to be complete and closed before SlpApp is signalled or started below.
            sw.Close();

            // SlpApp.exe is expected in the same folder as this assembly.
            string wordPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // When SlpApp is started, it is searched and starting operation is performed.
            Process[] processes = System.Diagnostics.Process.GetProcessesByName("SlpApp");

            // When several SlpApp processes run, only the first one returned gets the message.
            if (processes.Length != 0)
            {
                // When SlpApp is started, the main window handle of SlpApp is retrieved.
                HandleRef href = new HandleRef(processes[0], processes[0].MainWindowHandle);
                
                // Sends WM_USER to SlpApp(main window handle).
                IntPtr wParam = new IntPtr(3);
                IntPtr lParam = IntPtr.Zero;
                PostMessage(href, Connect.WM_USER, wParam, lParam);
            }
            else
            {
                // When it is not, SlpApp is started.
                Process myProcess = new Process();

                // Prepares the process to run.
                myProcess.StartInfo.FileName = wordPath + "\\SlpApp.exe";
                myProcess.StartInfo.Arguments = "";
                // With UseShellExecute off, FileName must be the full path to the executable.
                myProcess.StartInfo.UseShellExecute = false;
                // Begins the process.
                // If the process has stopped while the process runs, InvalideOperationException is thrown.
                try
                {

                    myProcess.Start();
                    // Waits for the associating process to enter the wait state.
                    myProcess.WaitForInputIdle();

                    // Waits for SlpApp to complete the start.
                    while ((myProcess.MainWindowHandle == IntPtr.Zero || myProcess.MainWindowTitle == "") && !myProcess.HasExited)
                    {
                        // DoEvents keeps Word's window responsive during the one-second polls. The
                        // wait ends once SlpApp has a main window with a non-empty title, or when
                        // it exits.
                        System.Windows.Forms.Application.DoEvents();
                        System.Threading.Thread.Sleep(1000);
                        // Updates component information related to the process.
                        myProcess.Refresh();
                    }
                }
                // Handles InvalideOperationException.
                catch (System.Exception exception)
                {
                    exception.ToString();
                    string stackTrace = exception.StackTrace ?? "";
                    string[] stackTraceWords = stackTrace.Split(new char[] { ' ' });
                    int wordCount = stackTraceWords.GetLength(0);
                    int errLine;
                    int.TryParse(stackTraceWords[wordCount - 1], out errLine);
                    SlpOutputLog_ERR_RegCheck(SoftwareID.kIdAddinWORD, "[8001] Failed to Launch App", "", "Connect.cs", errLine, 0, false, false, true);
                    return;
                }
                // Gets the main window handle of SlpApp.
                HandleRef href = new HandleRef(myProcess, myProcess.MainWindowHandle);
                // Sends WM_USER to SlpApp(main window handle).
                IntPtr wParam = new IntPtr(3);
                IntPtr lParam = IntPtr.Zero;
                PostMessage(href, Connect.WM_USER, wParam, lParam);
            }
        }
        #endregion

        /// <summary>
        /// WM_USER (0x400) is the first message number Windows leaves free for private use by
        /// applications.
        /// </summary>
        private static uint WM_USER = 0x400;

        private static string clipboardText = "\"";

        #region Obtaining application architecture functions of office

        // Obtains an application version definition.
        private void GetAppVer()
        {

            // Only unsupported or unreadable versions are logged. None also falls into the default
            // case.
            Connect.OfficeVersion appVerCheck = GetOfficeVersion();
            string appVerString;
            switch (appVerCheck)
            {
                case Connect.OfficeVersion.Office2007:
                    appVerString = "Office2007";
                    break;
                case Connect.OfficeVersion.Office2010:
                    appVerString = "Office2010";
                    break;
                case Connect.OfficeVersion.Office2013:
                    appVerString = "Office2013";
                    break;
                default:
                    appVerString = "NotSupportedVersion";
                    SlpOutputLog_ERR_RegCheck(SoftwareID.kIdAddinWORD, "[8002] Invalid Version of Office", appVerString, "Connect.cs", 0, 0, false, false, true);
                    break;
            }
        }
        /// <summary>
        /// Obtains the System of Office.
        /// </summary> 
        public Connect.OfficeVersion GetOfficeVersion()
        {

            double ApplicationVersion;
            System.Object objApplicationVersion =

            applicationObject.GetType().InvokeMember("Version",
                BindingFlags.GetProperty,
                null, applicationObject, null);
            // Parsed with the invariant culture, so "15.0" reads as 15 even where the decimal
            // separator is a comma.
            if (double.TryParse(objApplicationVersion.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out ApplicationVersion) == false)
            {
                // A version that is not a number maps to None.
                return OfficeVersion.None;
            }
            else if (ApplicationVersion >= 15)
            {
                // Any version of 15 or higher lands here, so "16.0" also counts as Office2013.
                return OfficeVersion.Office2013;
            }
            else if (ApplicationVersion >= 14)
            {
                return OfficeVersion.Office2010;
            }
            else if (ApplicationVersion >= 12)
            {
                return OfficeVersion.Office2007;
            }
            else
            {
                // Versions below 12, such as "11.0", map to NotSupportedVersion.
                return OfficeVersion.NotSupportedVersion;
            }
        }
        #endregion

        /// <summary>
        /// OfficeVersion enumeration.
        /// </summary>
        public enum OfficeVersion
        {
            // Invalid value.
            None = 0,
            // Office 97, 2000, XP, 2003 is included.
            NotSupportedVersion = 1,
            // Office 2007 is included.
            Office2007 = 2,
            // Office 2010 is included.
            Office2010 = 3,
            // Office 2013 and later are included.
            Office2013 = 4
        }

    }
}
