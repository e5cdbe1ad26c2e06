namespace SingleInstance
{
    #region import

    using System;
    using System.Windows.Forms;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using BelreNia.Properties;
    using Placeholders;

    #endregion

    /// <summary>
    /// Entry point class
    /// Determines if another instance of the application is already running
    /// If so, that instance is brought to the front; otherwise the main form is started
    /// </summary>
    internal static class InstanceActivator
    {
        // MainForm class variable
        private static BelreNia.MainForm mainForm;

        #region External file functions

        // Place the process to the specified window
        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow", SetLastError = true)]
        private static extern bool SetForegroundWindow(
            IntPtr hWnd);
        // Set window view state
        [DllImport("user32.dll", EntryPoint = "ShowWindowAsync", SetLastError = true)]
        private static extern bool ShowWindowAsync(IntPtr hWnd,
            int nCmdShow);
        // Check if window is minimized
        [DllImport("user32.dll", EntryPoint = "IsIconic", SetLastError = true)]
        private static extern bool IsIconic(IntPtr hWnd);

        #endregion

        #region Main

        /// <summary>
        /// Main entry. The application starts in this method.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            // Any exception from the instance check, the string table or the form itself ends up
            // here: one generic message is shown and Main returns, which ends the process.
            try
            {
                // Check if the application is already started
                Process otherInstance = FindOtherInstance();
                // There is an instance that is already started, then focus into it.
                if (otherInstance != null)
                {
                    // Call the need function to put the process in the fore
                    ActivateWindow(otherInstance.MainWindowHandle);
                    // Leave the 2nd process and return
                    return;
                }

                // Function to set application's default look
                Application.EnableVisualStyles();
                // This must run before any window is created, or Windows Forms throws
                // InvalidOperationException.
                Application.SetCompatibleTextRenderingDefault(false);

                StringTable.Load();

                // Creates a new form and starts the application
                mainForm = new BelreNia.MainForm();
                // Run blocks until the main form closes.
                Application.Run(mainForm);
            }
            catch (Exception)
            {
                string pErrMsg = string.Format(Resources.ERR_MSG_UNKNOWN +
                    ControlNames.Strings.Get(464), new object[0]);
                MessageBox.Show(pErrMsg, "", MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1);
            }
        }

        #endregion

        #region Function to search and focus into the process in the fore
        /// <summary>
        /// Another process counts as an instance only when it has the same process name and the
        /// same executable path (case ignored). It returns the first such process, or null.
        /// </summary>
        public static Process FindOtherInstance()
        {
            // Dim variables
            Process wPS = Process.GetCurrentProcess();
            // The result includes this process too, so the Id check below is what skips it.
            Process[] oProcess = Process.GetProcessesByName(wPS.ProcessName);

            // Check if there is a existing process
            foreach (Process wp in oProcess)
            {
                if (wp.Id != wPS.Id)
                {
                    try
                    {
                        // A copy started from another folder has a different path and is not
                        // treated as a running instance.
                        if (string.Compare(wp.MainModule.FileName, wPS.MainModule.FileName, ignoreCase: true) == 0)
                            return wp;
                    }
                    catch (System.ComponentModel.Win32Exception)
                    {
                        // Its module cannot be read (another user or bitness): skip that process
                    }
                }
            }

            // No existing process
            return null;
        }

        /// <summary>
        /// A minimized window is restored first (9 is SW_RESTORE), because SetForegroundWindow
        /// alone does not un-minimize it. ShowWindowAsync does not wait for the other process, so a
        /// hung instance cannot block this one. MainWindowHandle is zero when the other process has
        /// no main window; both calls then act on no window, and the second process still exits.
        /// </summary>
        public static void ActivateWindow(IntPtr hWnd)
        {
            // Check if wp is in the state of minimized
            if (IsIconic(hWnd))
                // Restore the state of minimized
                ShowWindowAsync(hWnd, 9);

            // Place the process to the specified window
            SetForegroundWindow(hWnd);
        }

        #endregion
    }
}
