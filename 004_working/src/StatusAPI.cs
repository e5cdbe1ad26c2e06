/*
 * Wraps a native printer-monitor library in one class. OpenMonPrinter gets a native handle that
 * every later call passes back, and CloseMonPrinter releases it and clears the session state.
 * Nearly every public method has the same shape: it starts from ERR_ABORT, calls the native
 * function inside try/catch, turns any managed exception into ERR_ABORT, logs failures other than
 * ERR_ABORT, and stores any non-SUCCESS code in lastError. Buffer-based calls pin managed arrays
 * with GCHandle, pass their addresses to native code, and shrink the result to the byte count the
 * native side reports. Status changes arrive through a native callback that casts the raw word to
 * StatusFlags and raises the StatusCallback event.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Runtime.InteropServices;
using PrinterInterop;

namespace ALVIRIO.SDK.SlpRt
{
    /// <summary>
    /// One instance tracks at most one open native handle at a time. A second OpenMonPrinter while
    /// a handle is held returns ERR_OPENED, so a new session needs a successful CloseMonPrinter
    /// first.
    /// </summary>
    public class StatusAPI
    {
        #region - status callback

        /// <summary>
        /// Receives the native status word already cast to StatusFlags by ConvertDirectStatus.
        /// </summary>
        public delegate void StatusCallbackHandler(StatusFlags status);
        /// <summary>
        /// Needs a subscriber before SetStatusBack is called, because with this event null
        /// SetStatusBack returns ERR_PARAM and registers nothing. It is raised from within
        /// StatusCallbackProc, on the thread the native callback runs on.
        /// </summary>
        public event StatusCallbackHandler StatusCallback;

        #endregion

        #region - private variable

        /// <summary>
        /// Replaced by a fresh GUID in the constructor, and its hash code goes into every log line
        /// written by the helpers.
        /// </summary>
        private Guid uuid = Guid.Empty;
        /// <summary>
        /// Holds the last non-SUCCESS code from any wrapper. Successful calls leave it unchanged,
        /// so it can report a failure older than the latest call.
        /// </summary>
        internal ErrorCode lastError;
        /// <summary>
        /// Zero means no session is open. OpenMonPrinter stores the positive native return here,
        /// and CloseMonPrinter resets it to zero only when the native close succeeds. IsValid reads
        /// it under MonitorLockObj, while the other wrappers pass it to native code as it is, zero
        /// included.
        /// </summary>
        internal int printerHandle;
        /// <summary>
        /// Set from the name given to OpenMonPrinter only while no handle is open, and written into
        /// every log line. It is emptied when an open fails with no handle held or when a close
        /// succeeds.
        /// </summary>
        private string clientName;
        /// <summary>
        /// Holding the delegate in a field keeps it reachable as long as this instance is. That
        /// stops the garbage collector from reclaiming it while native code may still call it after
        /// SetStatusBack; a delegate created inline for the call would be collectable once the call
        /// returned.
        /// </summary>
        private FncCbStatus StatusCallbackDelegate;
        /// <summary>
        /// Guards printerHandle and monitorLockContainer inside OpenMonPrinter and IsValid.
        /// </summary>
        private object MonitorLockObj;
        /// <summary>
        /// Holds the managed thread ids currently inside the open path. Monitor locks are
        /// reentrant, so this list is what makes a re-entry on the same thread return ERR_ABORT
        /// instead of running a second native open.
        /// </summary>
        private List<int> monitorLockContainer;
        /// <summary>
        /// Starts true. StatusCallbackProc clears it after logging one warning for a callback with
        /// no subscriber and sets it again once a subscriber is present, so the warning appears
        /// once per unsubscribed stretch rather than on every status change.
        /// </summary>
        private bool EventMask;
        
        #endregion

        #region - constructor

        /// <summary>
        /// Exceptions from log setup are swallowed, so construction never fails. If one occurs
        /// before the delegate assignment, StatusCallbackDelegate stays null and SetStatusBack
        /// later returns ERR_ABORT after logging an error.
        /// </summary>
        public StatusAPI()
        {
            this.uuid = Guid.Empty;
            this.clientName = "";
            
            // status
            this.MonitorLockObj = new object();
            this.monitorLockContainer = new List<int>();
            // Starting true lets the first status callback that finds no subscriber write its
            // warning.
            this.EventMask = true;
            
            try
            {
                // set InstanceGuid of StatusAPI
                this.uuid = System.Guid.NewGuid();

                // Both native log channels are opened here, before any helper writes through
                // WriteLog.
                SlpRtNativeApi.OpenLog("");
                SlpRtNativeApi.OpenLogAlt("");

                // Bound once per instance; the same delegate object is handed to
                // SetStatusBackFunction on every registration.
                this.StatusCallbackDelegate = this.StatusCallbackProc;
            }
            catch
            {
            }
        }
        #endregion

        #region - public property

        /// <summary>
        /// True only while printerHandle is nonzero. Reading under MonitorLockObj means it waits
        /// for OpenMonPrinter's locked section to finish. It checks only the stored handle, not
        /// whether the printer answers.
        /// </summary>
        public bool IsValid
        {
            get
            {
                this.LogEnter("");

                bool ret = true;
                lock (this.MonitorLockObj)
                {
                    if (this.printerHandle == 0)
                    {
                        ret = false;
                    }
                    else
                    {
                        ret = true;
                    }
                }
                this.LogExit("{0}", ret);
                
                return ret;
            }
        }

        /// <summary>
        /// Returns the stored code without calling native code, so it reflects the most recent
        /// failure rather than the most recent call.
        /// </summary>
        public ErrorCode LastError
        {
            get
            {
                this.LogEnter("");
                
                // return last status
                this.LogExit("{0}", this.lastError);
                return this.lastError;
            }
        }
        
        /// <summary>
        /// Queries the native status on every read. On failure the code goes to lastError, but the
        /// property still returns a value; if the native call throws, status is still 0 and is
        /// converted as it is, so a zero result may stand for a failed read.
        /// </summary>
        public StatusFlags Status
        {
            get
            {
                this.LogEnter("");

                // get status
                ErrorCode result = ErrorCode.ERR_ABORT;
                uint status = 0;

                try
                {
                    // Passes printerHandle even when it is zero; the native answer decides the
                    // outcome.
                    result = (ErrorCode)SlpRtNativeApi.GetStatus(this.printerHandle, ref status);
                }
                catch
                {
                }
                // Only failures are stored; a successful read leaves an older lastError in place.
                if (result != ErrorCode.SUCCESS)
                {
                    // set error at last error member
                    this.lastError = result;
                }
                
                this.LogExit("{0}", status);
                
                // The raw word is cast bit for bit to StatusFlags, the same conversion the
                // callback path uses.
                return ConvertDirectStatus(status);
            }
        }
        #endregion

        #region - method (monitor)

        /// <summary>
        /// With no handle open, the calling thread's id goes into monitorLockContainer and the
        /// native open runs. A positive return such as 5 becomes printerHandle = 5 and the method
        /// returns SUCCESS. A return equal to SUCCESS carries no handle and is reported as
        /// ERR_OPENED, and other codes pass through. With a handle already open, the call only logs
        /// a warning and returns ERR_OPENED, keeping the existing handle and client name.
        /// </summary>
        public ErrorCode OpenMonPrinter(OpenType type, string name)
        {
            if (name != null)
            {
                // The client name is recorded before the lock is taken, and only when no handle is
                // open, so log lines written during the open already carry it.
                if (this.printerHandle == 0)
                {
                    // a second request keeps the client name of the open session
                    this.clientName = string.Copy(name);
                }
                this.LogEnter("", type, name);
            }
            else
            {
                // A null name is still passed to the native open below; only the logging differs.
                this.LogEnter("", type);
            }

            // open monitor-printer and get handle

            ErrorCode result = ErrorCode.ERR_OPENED;

            // Inside OpenMonPrinter, every read and write of printerHandle and
            // monitorLockContainer happens under this lock, so two threads opening together cannot
            // both see a zero handle and both open.
            lock (this.MonitorLockObj)
            {
                if (this.printerHandle == 0)
                {
                    // first request open monitor-printer

                    if (this.monitorLockContainer.Contains(System.Threading.Thread.CurrentThread.ManagedThreadId) == false)
                    {
                        // add managed thread ID of current thread to container
                        this.monitorLockContainer.Add(System.Threading.Thread.CurrentThread.ManagedThreadId);
                        this.LogInfo("", System.Threading.Thread.CurrentThread.ManagedThreadId);
                    }
                    else
                    {
                        // abort execute API for other requests
                        this.LogError("");
                        // Reaching this branch means the same thread is already inside this open
                        // path further up its stack. Returning ERR_ABORT avoids a nested native
                        // open.
                        result = ErrorCode.ERR_ABORT;
                    }

                    // Only an abort from the re-entry check skips the native call. Otherwise
                    // result still holds the initial ERR_OPENED and is overwritten by the call.
                    if (result != ErrorCode.ERR_ABORT)
                    {
                        try
                        {
                            // invoke native-API function
                            this.LogCall("", type, name);
                            // The native return doubles as a handle when positive or as a status
                            // code otherwise, which is why the finally block below decodes it.
                            result = (ErrorCode)SlpRtNativeApi.OpenMonPrinterW((int)type, name);
                        }
                        catch (Exception ex)
                        {
                            // set abort to result-code for exception detect
                            result = ErrorCode.ERR_ABORT;

                            // outout log for DLL exception
                            this.LogError("", ex.ToString());
                        }
                        finally
                        {
                            // The finally block decodes the result whether the call returned or
                            // threw. It then always removes this thread's id, so a later open from
                            // the same thread is not refused.
                            if ((int)result > 0)
                            {
                                // set handle to member
                                this.LogCall("", result);
                                // For example, a native return of 5 leaves printerHandle = 5 and
                                // reports SUCCESS to the caller.
                                this.printerHandle = (int)result;
                                result = ErrorCode.SUCCESS;
                            }
                            else if (result == ErrorCode.SUCCESS)
                            {
                                // overwrite SUCCESS
                                this.LogError("", result);
                                // A SUCCESS return carries no handle, so it is reported as
                                // ERR_OPENED and printerHandle stays zero.
                                result = ErrorCode.ERR_OPENED;
                            }
                            else if (result != ErrorCode.ERR_ABORT)
                            {
                                // output error status log
                                this.LogError("", result);
                            }

                            // remove managed thread ID of current thread to container
                            this.monitorLockContainer.Remove(System.Threading.Thread.CurrentThread.ManagedThreadId);
                            this.LogInfo("", System.Threading.Thread.CurrentThread.ManagedThreadId);
                        }
                    }
                }
                else
                {
                    // second request after pass the first request
                    this.LogWarning("", this.printerHandle);
                }
            }

            this.LogExit("", result, this.printerHandle);

            // Every failure, including ERR_OPENED from a second request, lands in lastError.
            if (result != ErrorCode.SUCCESS)
            {
                this.lastError = result;
                
                // The name is cleared only when no session exists, so a refused second open keeps
                // the first caller's name in the log.
                if (this.printerHandle == 0)
                {
                    this.clientName = string.Copy("");
                }
            }

            return result;
        }

        /// <summary>
        /// Closes the handle without taking MonitorLockObj. Only a SUCCESS return resets
        /// printerHandle and clientName. On any failure the handle is kept, so IsValid stays true
        /// and another close can be tried.
        /// </summary>
        public ErrorCode CloseMonPrinter()
        {
            this.LogEnter("");

            // close monitor-printer
            ErrorCode result = ErrorCode.ERR_ABORT;
            try
            {
                this.LogCall("", this.printerHandle);
                // printerHandle is passed even when zero; the native result decides.
                result = (ErrorCode)SlpRtNativeApi.CloseMonPrinter(this.printerHandle);
            }
            catch (Exception ex)
            {
                // set abort to result-code for exception detect
                this.LogError("", ex.ToString());
                result = ErrorCode.ERR_ABORT;
            }

            // After a successful close, OpenMonPrinter sees a zero handle again and will accept a
            // new name and open a new session.
            if (result == ErrorCode.SUCCESS)
            {
                // initialize member for next handling
                this.printerHandle = 0;
                // Cleared together with the handle so log lines from the next session carry only
                // its own name.
                this.clientName = string.Copy("");
            }
            else if (result != ErrorCode.ERR_ABORT)
            {
                // output error status log
                this.LogError("", result);
            }
            
            if (result != ErrorCode.SUCCESS)
            {
                // set error at last error member
                this.lastError = result;
            }
            
            this.LogExit("{0}", result);
            
            return result;
        }

        /// <summary>
        /// No managed lock is taken here; the native call alone decides whether locking succeeds
        /// and how long it waits.
        /// </summary>
        public ErrorCode LockPrinter(int timeout)
        {
            this.LogEnter("", timeout);

            ErrorCode result = ErrorCode.ERR_ABORT;
            try
            {
                this.LogCall("", this.printerHandle, timeout);
                // The int timeout is reinterpreted as uint, so a negative value such as -1 reaches
                // native code as 4294967295.
                result = (ErrorCode)SlpRtNativeApi.LockPrinter(this.printerHandle, (uint)timeout);
            }
            catch (Exception ex)
            {
                // set abort to result-code for exception detect
                this.LogError("", ex.ToString());
                result = ErrorCode.ERR_ABORT;
            }

            // ERR_ABORT is skipped here because an exception abort was already logged with its
            // text in the catch block. The wrappers below use the same split.
            if (result != ErrorCode.SUCCESS && result != ErrorCode.ERR_ABORT)
            {
                // output error status log
                this.LogError("", result);
            }
            
            // Stores the failure for LastError; a later success leaves it in place.
            if (result != ErrorCode.SUCCESS)
            {
                // set error at last error member
                this.lastError = result;
            }
            
            this.LogExit("{0}", result);
            
            return result;
        }

        /// <summary>
        /// Releases the native printer lock on the current handle. After a successful
        /// CloseMonPrinter that handle is zero, so this call passes zero.
        /// </summary>
        public ErrorCode UnlockPrinter()
        {
            this.LogEnter("");

            ErrorCode result = ErrorCode.ERR_ABORT;
            try
            {
                this.LogCall("", this.printerHandle);
                result = (ErrorCode)SlpRtNativeApi.UnlockPrinter(this.printerHandle);
            }
            catch (Exception ex)
            {
                // set abort to result-code for exception detect
                this.LogError("", ex.ToString());
                result = ErrorCode.ERR_ABORT;
            }

            if (result != ErrorCode.SUCCESS && result != ErrorCode.ERR_ABORT)
            {
                // output error status log
                this.LogError("", result);
            }

            if (result != ErrorCode.SUCCESS)
            {
                // set error at last error member
                this.lastError = result;
            }
            
            this.LogExit("{0}", result);
            
            return result;
        }

        /// <summary>
        /// Raw send and receive with caller-owned buffers. cmd is sent, data supplies the receive
        /// space, and on SUCCESS data is replaced by an array sized to the bytes actually returned.
        /// Either array may be null or empty; the four logging branches differ only in which
        /// lengths can be read without touching a null array.
        /// </summary>
        public ErrorCode DirectIOEx(byte[] cmd, ref byte[] data, int timeout, bool readFlag, byte option)
        {
            if (cmd != null && data != null)
            {
                this.LogEnter("", cmd.Length, data.Length, timeout, readFlag, option);
            }
            else if (cmd == null && data != null)
            {
                this.LogEnter("", data.Length, timeout, readFlag, option);
            }
            else if (cmd != null && data == null)
            {
                this.LogEnter("", cmd.Length, timeout, readFlag, option);
            }
            else
            {
                this.LogEnter("", timeout, readFlag, option);
            }
            
            ErrorCode result = ErrorCode.ERR_ABORT;
            try
            {
                // All pinning and native work happens in DirectIOExCore. This layer adds logging
                // and lastError handling, and its catch covers anything thrown outside the core's
                // own try block.
                result = this.DirectIOExCore(cmd, ref data, timeout, readFlag, option);
            }
            catch (Exception ex)
            {
                // set abort to result-code for exception detect
                this.LogError("", ex.ToString());
                result = ErrorCode.ERR_ABORT;
            }
            
            if (result != ErrorCode.SUCCESS && result != ErrorCode.ERR_ABORT)
            {
                // output error status log
                this.LogError("", result);
            }
            
            if (result != ErrorCode.SUCCESS)
            {
                // set error at last error member
                this.lastError = result;
            }
            
            this.LogExit("{0}", result);
            
            return result;
        }

        /// <summary>
        /// Reads a text reply. It allocates a 4096-byte receive buffer, always sets readFlag, and
        /// on SUCCESS converts the bytes actually returned to ASCII.
        /// </summary>
        public ErrorCode DirectIOEx(byte[] cmd, out string data, int timeout, byte option)
        {
            if(cmd != null)
            {
                this.LogEnter("", cmd.Length, timeout, option);
            }
            else
            {
                this.LogEnter("", timeout, option);
            }

            ErrorCode result = ErrorCode.ERR_ABORT;
            // Set before the try so the out parameter holds an empty string on every failure path.
            data = "";
            
            try
            {
                // 4096 bytes is the most this overload can receive; the core shrinks dataBuf to
                // the returned count.
                uint dataSize = 4096;
                byte[] dataBuf = new byte[dataSize];

                result = this.DirectIOExCore(cmd, ref dataBuf, timeout, true, option);
                // Re-read after the core call because Array.Resize gives dataBuf a new length:
                // 4096 before, 12 after a 12-byte reply. Only those 12 bytes are scanned and
                // decoded.
                dataSize = (uint)dataBuf.Length;

                if(result == ErrorCode.SUCCESS)
                {
                    int iLoop = 0;
                    
                    // The test sees the value before the decrement, so the body runs exactly
                    // dataSize times, with iLoop going from 0 to dataSize - 1.
                    while(dataSize-- > 0)
                    {
                        // Each 0x02 byte becomes '_' before decoding, so a reply of 0x41 0x02 0x42
                        // comes back as "A_B".
                        if(dataBuf[iLoop] == 0x02)
                        {
                            dataBuf[iLoop] = (byte)'_';
                        }
                        iLoop++;
                    }
                    // Encoding.ASCII turns any byte above 0x7F into '?', and other control bytes,
                    // NUL included, stay in the string.
                    data = System.Text.Encoding.ASCII.GetString(dataBuf);
                }
            }
            catch (Exception ex)
            {
                // set abort to result-code for exception detect
                this.LogError("", ex.ToString());
                result = ErrorCode.ERR_ABORT;
            }
            
            if (result != ErrorCode.SUCCESS && result != ErrorCode.ERR_ABORT)
            {
                // output error status log
                this.LogError("", result);
            }
            
            if (result != ErrorCode.SUCCESS)
            {
                // set error at last error member
                this.lastError = result;
            }
            
            this.LogExit("{0}", result);
            
            return result;
        }

        /// <summary>
        /// Sends cmd with no receive buffer. readFlag is still passed as true and option as 0.
        /// </summary>
        public ErrorCode DirectIOEx(byte[] cmd, int timeout)
        {
            if(cmd != null)
            {
                this.LogEnter("", cmd.Length, timeout);
            }
            else
            {
                this.LogEnter("", timeout);
            }

            ErrorCode result = ErrorCode.ERR_ABORT;
            try
            {
                // The zero length steers the core to a branch that passes IntPtr.Zero for data
                // with size 0; nothing is returned to the caller either way.
                byte[] dataBuf = new byte[0];

                result = this.DirectIOExCore(cmd, ref dataBuf, timeout, true, 0x00);
            }
            catch (Exception ex)
            {
                // set abort to result-code for exception detect
                this.LogError("", ex.ToString());
                result = ErrorCode.ERR_ABORT;
            }
            
            if (result != ErrorCode.SUCCESS && result != ErrorCode.ERR_ABORT)
            {
                // output error status log
                this.LogError("", result);
            }
            
            if (result != ErrorCode.SUCCESS)
            {
                // set error at last error member
                this.lastError = result;
            }
            
            this.LogExit("{0}", result);
            
            return result;
        }
        #endregion

        #region - method (service)

        /// <summary>
        /// Forwards to the native reset on the current handle. printerHandle and clientName stay
        /// unchanged, so the session remains open on the managed side.
        /// </summary>
        public ErrorCode ResetPrinter()
        {
            this.LogEnter("");

            // only reset
            ErrorCode result = ErrorCode.ERR_ABORT;
            try
            {
                this.LogCall("", this.printerHandle);
                result = (ErrorCode)SlpRtNativeApi.Reset(this.printerHandle);
            }
            catch (Exception ex)
            {
                // set abort to result-code for exception detect
                this.LogError("", ex.ToString());
                result = ErrorCode.ERR_ABORT;
            }

            if (result != ErrorCode.SUCCESS && result != ErrorCode.ERR_ABORT)
            {
                // output error status log
                this.LogError("", result);
            }
            
            if (result != ErrorCode.SUCCESS)
            {
                // set error at last error member
                this.lastError = result;
            }
            
            this.LogExit("{0}", result);
            
            return result;
        }

        /// <summary>
        /// Registers StatusCallbackProc with native code. Subscribe to StatusCallback first,
        /// because with no subscriber this returns ERR_PARAM without calling native code. If the
        /// constructor left StatusCallbackDelegate null, result stays ERR_ABORT and only an error
        /// is logged.
        /// </summary>
        public ErrorCode SetStatusBack()
        {
            this.LogEnter("");

            ErrorCode result = ErrorCode.ERR_ABORT;
            
            // The subscriber check is made only at registration. A handler removed later is seen
            // per call by StatusCallbackProc, which then logs a warning instead of raising the
            // event.
            if (this.StatusCallback != null)
            {
                if (this.StatusCallbackDelegate != null)
                {
                    try 
                    {
                        this.LogCall("", this.printerHandle);
                        // The field is passed rather than a new delegate, so the registered
                        // callback stays reachable for the life of this instance.
                        result = (ErrorCode)SlpRtNativeApi.SetStatusBackFunction(this.printerHandle, this.StatusCallbackDelegate);
                    }
                    catch (Exception ex)
                    {
                        // set abort to result-code for exception detect
                        this.LogError("", ex.ToString());
                        result = ErrorCode.ERR_ABORT;
                    }
                }
                else
                {
                    this.LogError("");
                }

                // Covers only the path where a subscriber existed; the no-subscriber path sets
                // ERR_PARAM and logs its own error below.
                if (result != ErrorCode.SUCCESS && result != ErrorCode.ERR_ABORT)
                {
                    // output error status log
                    this.LogError("", result);
                }
            }
            else
            {
                this.LogError("");
                result = ErrorCode.ERR_PARAM;
            }
            
            if (result != ErrorCode.SUCCESS)
            {
                // set error at last error member
                this.lastError = result;
            }
            
            this.LogExit("{0}", result);
            
            return result;
        }

        /// <summary>
        /// The delegate field and the StatusCallback subscribers stay as they are, so SetStatusBack
        /// can register again afterwards.
        /// </summary>
        public ErrorCode CancelStatusBack()
        {
            this.LogEnter("");

            ErrorCode result = ErrorCode.ERR_ABORT;
            try 
            {
                this.LogCall("", this.printerHandle);
                result = (ErrorCode)SlpRtNativeApi.CancelStatusBack(this.printerHandle);
            }
            catch (Exception ex)
            {
                // set abort to result-code for exception detect
                this.LogError("", ex.ToString());
                result = ErrorCode.ERR_ABORT;
            }

            if (result != ErrorCode.SUCCESS && result != ErrorCode.ERR_ABORT)
            {
                // output error status log
                this.LogError("", result);
            }

            if (result != ErrorCode.SUCCESS)
            {
                // set error at last error member
                this.lastError = result;
            }
            
            this.LogExit("{0}", result);
            
            return result;
        }

        /// <summary>
        /// The managed handle is not cleared here, so IsValid stays true until CloseMonPrinter
        /// succeeds.
        /// </summary>
        public ErrorCode PowerOff()
        {
            this.LogEnter("");

            ErrorCode result = ErrorCode.ERR_ABORT;
            
            try 
            {
                this.LogCall("", this.printerHandle);
                result = (ErrorCode)SlpRtNativeApi.PowerOff(this.printerHandle);
            }
            catch (Exception ex)
            {
                // set abort to result-code for exception detect
                this.LogError("", ex.ToString());
                result = ErrorCode.ERR_ABORT;
            }

            if (result != ErrorCode.SUCCESS && result != ErrorCode.ERR_ABORT)
            {
                // output error status log
                this.LogError("", result);
            }

            if (result != ErrorCode.SUCCESS)
            {
                // set error at last error member
                this.lastError = result;
            }
            
            this.LogExit("{0}", result);
            
            return result;
        }
        
        #endregion

        #region - method (material usage)

        /// <summary>
        /// Reads one counter into data, which is set to 0 on entry and stays 0 if the call throws.
        /// When type is true, 0x80 is added to the enum value before the call: an index of 3 is
        /// sent as 0x83 (131) when type is true and as 3 when it is false.
        /// </summary>
        public ErrorCode GetCounter(CounterIndex index, bool type, out int data)
        {
            this.LogEnter("", index, type);

            ErrorCode result = ErrorCode.ERR_ABORT;
            data = 0;
            
            try
            {
                // The same expression is computed for the log and for the call, so a change to one
                // must be mirrored in the other for the log to match what was sent.
                this.LogCall("", this.printerHandle, type ? (ushort)((int)index + 0x80) : (ushort)((int)index));
                result = (ErrorCode)SlpRtNativeApi.GetCounter(this.printerHandle, type ? (ushort)((int)index + 0x80) : (ushort)((int)index), ref data);
            }
            catch (Exception ex)
            {
                // set abort to result-code for exception detect
                this.LogError("", ex.ToString());
                result = ErrorCode.ERR_ABORT;
            }

            if (result != ErrorCode.SUCCESS && result != ErrorCode.ERR_ABORT)
            {
                // output error status log
                this.LogError("", result);
            }
            
            if (result != ErrorCode.SUCCESS)
            {
                // set error at last error member
                this.lastError = result;
            }
            
            this.LogExit("{0}", result);
            
            return result;
        }

        /// <summary>
        /// Takes the raw counter code; no 0x80 offset is added here, so any offset must already be
        /// in index.
        /// </summary>
        public ErrorCode GetCounter(byte index, out int data)
        {
            this.LogEnter("", index);

            ErrorCode result = ErrorCode.ERR_ABORT;
            data = 0;
            
            try
            {
                this.LogCall("", this.printerHandle, (ushort)index);
                // index widens from byte to ushort, giving values 0 to 255.
                result = (ErrorCode)SlpRtNativeApi.GetCounter(this.printerHandle, index, ref data);
            }
            catch (Exception ex)
            {
                // set abort to result-code for exception detect
                this.LogError("", ex.ToString());
                result = ErrorCode.ERR_ABORT;
            }
            
            if (result != ErrorCode.SUCCESS && result != ErrorCode.ERR_ABORT)
            {
                // output error status log
                this.LogError("", result);
            }

            if (result != ErrorCode.SUCCESS)
            {
                // set error at last error member
                this.lastError = result;
            }
            
            this.LogExit("{0}", result);
            
            return result;
        }

        /// <summary>
        /// Resets the counter given by the enum value. Unlike GetCounter, there is no flag that
        /// adds 0x80.
        /// </summary>
        public ErrorCode ResetCounter(CounterIndex index)
        {
            this.LogEnter("", index);

            ErrorCode result = ErrorCode.ERR_ABORT;
            try
            {
                this.LogCall("", this.printerHandle, (ushort)((int)index));
                result = (ErrorCode)SlpRtNativeApi.ResetCounter(this.printerHandle, (ushort)((int)index));
            }
            catch (Exception ex)
            {
                // set abort to result-code for exception detect
                this.LogError("", ex.ToString());
                result = ErrorCode.ERR_ABORT;
            }

            if (result != ErrorCode.SUCCESS && result != ErrorCode.ERR_ABORT)
            {
                // output error status log
                this.LogError("", result);
            }
            
            if (result != ErrorCode.SUCCESS)
            {
                // set error at last error member
                this.lastError = result;
            }
            
            this.LogExit("{0}", result);
            
            return result;
        }

        /// <summary>
        /// The byte reaches native code unchanged, widened to ushort.
        /// </summary>
        public ErrorCode ResetCounter(byte index)
        {
            this.LogEnter("", index);

            ErrorCode result = ErrorCode.ERR_ABORT;
            try
            {
                this.LogCall("", this.printerHandle, (ushort)index);
                result = (ErrorCode)SlpRtNativeApi.ResetCounter(this.printerHandle, index);
            }
            catch (Exception ex)
            {
                // set abort to result-code for exception detect
                this.LogError("", ex.ToString());
                result = ErrorCode.ERR_ABORT;
            }

            if (result != ErrorCode.SUCCESS && result != ErrorCode.ERR_ABORT)
            {
                // output error status log
                this.LogError("", result);
            }
            
            if (result != ErrorCode.SUCCESS)
            {
                // set error at last error member
                this.lastError = result;
            }
            
            this.LogExit("{0}", result);
            
            return result;
        }
        #endregion

        #region - method (printer capability)

        /// <summary>
        /// All four outputs are zeroed first, so they are 0 if the native call throws. On SUCCESS
        /// they hold what the native call wrote through its ref parameters.
        /// </summary>
        public ErrorCode GetType(out byte typeId, out byte font, out byte exrom, out byte special)
        {
            this.LogEnter("");

            ErrorCode result = ErrorCode.ERR_ABORT;
            typeId = 0;
            font = 0;
            exrom = 0;
            special = 0;
            
            try
            {
                this.LogCall("", this.printerHandle);
                result = (ErrorCode)SlpRtNativeApi.GetPrinterType(this.printerHandle, ref typeId, ref font, ref exrom, ref special);
            }
            catch (Exception ex)
            {
                // set abort to result-code for exception detect
                this.LogError("", ex.ToString());
                result = ErrorCode.ERR_ABORT;
            }
            
            if (result != ErrorCode.SUCCESS && result != ErrorCode.ERR_ABORT)
            {
                // output error status log
                this.LogError("", result);
            }
            
            if (result != ErrorCode.SUCCESS)
            {
                // set error at last error member
                this.lastError = result;
            }
            
            this.LogExit("{0}", result);
            
            return result;
        }

        /// <summary>
        /// Fetches one capability block into a 255-byte pinned buffer. capabilitySize goes in as
        /// the buffer size and comes back as the count written. On SUCCESS exactly that many bytes
        /// are copied out, so a count of 7 gives a 7-byte data array; on failure data stays an
        /// empty array.
        /// </summary>
        public ErrorCode GetPrnCapability(byte id, out byte[] data)
        {
            this.LogEnter("", id);

            ErrorCode result = ErrorCode.ERR_ABORT;
            data = new byte[0];
            
            // Passed by ref, so native code reports the real length through it.
            byte capabilitySize = 255;
            byte[] capabilityData = new byte[capabilitySize];
            // Pinning keeps the array from moving while native code writes through the raw
            // address. The finally block frees the handle on every path so the array is not left
            // pinned.
            GCHandle gch = GCHandle.Alloc(capabilityData, GCHandleType.Pinned);
            
            try
            {
                this.LogCall("", this.printerHandle, id);
                result = (ErrorCode)SlpRtNativeApi.GetPrnCapability(this.printerHandle, id, ref capabilitySize, gch.AddrOfPinnedObject());

                // capabilitySize is a byte, so it cannot exceed 255, the buffer's length, and the
                // copy below stays inside capabilityData.
                if(result == ErrorCode.SUCCESS)
                {
                    data = new byte[capabilitySize];
                    // The test reads the value before the decrement, so the loop runs
                    // capabilitySize times with i from 0 and ends when it reads 0. The byte then
                    // wraps to 255 but is not used again.
                    for(int i = 0; capabilitySize-- > 0; ++i)
                    {
                        data[i] = capabilityData[i];
                    }
                }
            }
            catch (Exception ex)
            {
                // set abort to result-code for exception detect
                this.LogError("", ex.ToString());
                result = ErrorCode.ERR_ABORT;
            }
            finally
            {
                gch.Free();
            }
            
            if (result != ErrorCode.SUCCESS && result != ErrorCode.ERR_ABORT)
            {
                // output error status log
                this.LogError("", result);
            }
            
            if (result != ErrorCode.SUCCESS)
            {
                // set error at last error member
                this.lastError = result;
            }
            
            this.LogExit("{0}", result);
            
            return result;
        }

        /// <summary>
        /// Same fetch as the byte[] overload, but the copied bytes are decoded as ASCII. No 0x02
        /// replacement is done here, unlike the DirectIOEx text reader.
        /// </summary>
        public ErrorCode GetPrnCapability(byte id, out string data)
        {
            this.LogEnter("", id);

            ErrorCode result = ErrorCode.ERR_ABORT;
            data = "";

            byte capabilitySize = 255;
            byte[] capabilityData = new byte[capabilitySize];
            GCHandle gch = GCHandle.Alloc(capabilityData, GCHandleType.Pinned);
            
            try
            {
                this.LogCall("", this.printerHandle, id);
                result = (ErrorCode)SlpRtNativeApi.GetPrnCapability(this.printerHandle, id, ref capabilitySize, gch.AddrOfPinnedObject());

                if(result == ErrorCode.SUCCESS)
                {
                    byte[] dataBuf = new byte[capabilitySize];
                    for(int i = 0; capabilitySize-- > 0; ++i)
                    {
                        dataBuf[i] = capabilityData[i];
                    }
                    // A reply of 0 bytes decodes to an empty string.
                    data = System.Text.Encoding.ASCII.GetString (dataBuf);
                }
            }
            catch (Exception ex)
            {
                // set abort to result-code for exception detect
                this.LogError("", ex.ToString());
                result = ErrorCode.ERR_ABORT;
            }
            finally
            {
                gch.Free();
            }
            
            if (result != ErrorCode.SUCCESS && result != ErrorCode.ERR_ABORT)
            {
                // output error status log
                this.LogError("", result);
            }
            
            if (result != ErrorCode.SUCCESS)
            {
                // set error at last error member
                this.lastError = result;
            }
            
            this.LogExit("{0}", result);
            
            return result;
        }

        /// <summary>
        /// Casts the enum to its byte value and calls the byte overload, so logging and lastError
        /// handling happen there once.
        /// </summary>
        public ErrorCode GetPrnCapability(PrinterId id, out byte[] data)
        {
            return GetPrnCapability((byte)id, out data);
        }

        /// <summary>
        /// String form; the enum's byte value goes to the byte overload.
        /// </summary>
        public ErrorCode GetPrnCapability(PrinterId id, out string data)
        {
            return GetPrnCapability((byte)id, out data);
        }
        #endregion

        #region - method (forcefullness function)

        /// <summary>
        /// Both enum values are narrowed to byte for the native call, and the log records the same
        /// bytes.
        /// </summary>
        public ErrorCode OpenDrawer(Drawer drawer, Pulse pulse)
        {
            this.LogEnter("", drawer, pulse);

            ErrorCode result = ErrorCode.ERR_ABORT;
            try
            {
                this.LogCall("", this.printerHandle, (byte)drawer, (byte)pulse);
                result = (ErrorCode)SlpRtNativeApi.OpenDrawer(this.printerHandle, (byte)drawer, (byte)pulse);
            }
            catch (Exception ex)
            {
                // set abort to result-code for exception detect
                this.LogError("", ex.ToString());
                result = ErrorCode.ERR_ABORT;
            }
            
            if (result != ErrorCode.SUCCESS && result != ErrorCode.ERR_ABORT)
            {
                // output error status log
                this.LogError("", result);
            }
            
            if (result != ErrorCode.SUCCESS)
            {
                // set error at last error member
                this.lastError = result;
            }
            
            this.LogExit("{0}", result);
            
            return result;
        }

        /// <summary>
        /// Only the feature code is logged; arg1 and arg2 go to native code without being recorded.
        /// </summary>
        public ErrorCode ControlFeature(Feature feature, int arg1, int arg2)
        {
            this.LogEnter("", feature);

            ErrorCode result = ErrorCode.ERR_ABORT;
            try
            {
                this.LogCall("", this.printerHandle, (byte)feature);
                result = (ErrorCode)SlpRtNativeApi.ControlFeature(this.printerHandle, (byte)feature, arg1, arg2);
            }
            catch (Exception ex)
            {
                // set abort to result-code for exception detect
                this.LogError("", ex.ToString());
                result = ErrorCode.ERR_ABORT;
            }
            
            if (result != ErrorCode.SUCCESS && result != ErrorCode.ERR_ABORT)
            {
                // output error status log
                this.LogError("", result);
            }
            
            if (result != ErrorCode.SUCCESS)
            {
                // set error at last error member
                this.lastError = result;
            }
            
            this.LogExit("{0}", result);
            
            return result;
        }

        /// <summary>
        /// No file access happens in managed code here; fileName goes to the W native entry point
        /// unchanged.
        /// </summary>
        public ErrorCode SendDataFile(string fileName)
        {
            this.LogEnter("", fileName);

            ErrorCode result = ErrorCode.ERR_ABORT;
            try
            {
                this.LogCall("", this.printerHandle, fileName);
                result = (ErrorCode)SlpRtNativeApi.SendDataFileW(this.printerHandle, fileName);
            }
            catch (Exception ex)
            {
                // set abort to result-code for exception detect
                this.LogError("", ex.ToString());
                result = ErrorCode.ERR_ABORT;
            }

            if (result != ErrorCode.SUCCESS && result != ErrorCode.ERR_ABORT)
            {
                // output error status log
                this.LogError("", result);
            }
            
            if (result != ErrorCode.SUCCESS)
            {
                // set error at last error member
                this.lastError = result;
            }
            
            this.LogExit("{0}", result);
            
            return result;
        }
        
        /// <summary>
        /// Sends a named command and reads a reply of kind readType into caller-supplied data. As
        /// with DirectIOEx, data is resized to the returned byte count on SUCCESS and left as given
        /// on failure.
        /// </summary>
        public ErrorCode DirectSendRead(string cmdName, string readType, ref byte[] data, int timeout, bool readFlag)
        {
            if(data != null)
            {
                this.LogEnter("", cmdName, readType, data.Length, timeout, readFlag);
            }
            else
            {
                this.LogEnter("", cmdName, readType, timeout, readFlag);
            }
            
            ErrorCode result = ErrorCode.ERR_ABORT;
            try
            {
                // Same division of work as DirectIOEx: the core pins and calls, and this layer
                // logs and records lastError.
                result = this.DirectSendReadCore(cmdName, readType, ref data, timeout, readFlag);
            }
            catch (Exception ex)
            {
                // set abort to result-code for exception detect
                this.LogError("", ex.ToString());
                result = ErrorCode.ERR_ABORT;
            }

            if (result != ErrorCode.SUCCESS && result != ErrorCode.ERR_ABORT)
            {
                // output error status log
                this.LogError("", result);
            }
            
            if (result != ErrorCode.SUCCESS)
            {
                // set error at last error member
                this.lastError = result;
            }
            
            this.LogExit("{0}", result);
            
            return result;
        }

        /// <summary>
        /// Text form with the same 4096-byte buffer and 0x02-to-'_' mapping as the DirectIOEx text
        /// reader, with readFlag forced to true.
        /// </summary>
        public ErrorCode DirectSendRead(string cmdName, string readType, out string data, int timeout)
        {
            this.LogEnter("", cmdName, readType, timeout);
            
            ErrorCode result = ErrorCode.ERR_ABORT;
            data = "";
            
            try
            {
                uint dataSize = 4096;
                byte[] dataBuf = new byte[dataSize];
                
                result = this.DirectSendReadCore(cmdName, readType, ref dataBuf, timeout, true);
                dataSize = (uint)dataBuf.Length;
                
                if(result == ErrorCode.SUCCESS)
                {
                    // An empty reply skips the scan and yields an empty string, the same as the
                    // failure default.
                    if(dataSize > 0)
                    {
                        int iLoop = 0;
                        while(dataSize-- > 0)
                        {
                            if(dataBuf[iLoop] == 0x02)
                            {
                                dataBuf[iLoop] = (byte)'_';
                            }
                            iLoop++;
                        }
                        data = System.Text.Encoding.ASCII.GetString (dataBuf);
                    }
                    else
                    {
                        data = "";
                    }
                }
            }
            catch (Exception ex)
            {
                // set abort to result-code for exception detect
                this.LogError("", ex.ToString());
                result = ErrorCode.ERR_ABORT;
            }

            if (result != ErrorCode.SUCCESS && result != ErrorCode.ERR_ABORT)
            {
                // output error status log
                this.LogError("", result);
            }

            if (result != ErrorCode.SUCCESS)
            {
                // set error at last error member
                this.lastError = result;
            }
            
            this.LogExit("{0}", result);
            
            return result;
        }

        /// <summary>
        /// The empty buffer makes the core pass IntPtr.Zero with size 0, so no reply bytes are
        /// kept.
        /// </summary>
        public ErrorCode DirectSendRead(string cmdName, string readType, int timeout)
        {
            this.LogEnter("", cmdName, readType, timeout);
            
            ErrorCode result = ErrorCode.ERR_ABORT;
            try
            {
                byte[] dataBuf = new byte[0];

                result = this.DirectSendReadCore(cmdName, readType, ref dataBuf, timeout, true);
            }
            catch (Exception ex)
            {
                // set abort to result-code for exception detect
                this.LogError("", ex.ToString());
                result = ErrorCode.ERR_ABORT;
            }
            
            if (result != ErrorCode.SUCCESS && result != ErrorCode.ERR_ABORT)
            {
                // output error status log
                this.LogError("", result);
            }
            
            if (result != ErrorCode.SUCCESS)
            {
                // set error at last error member
                this.lastError = result;
            }
            
            this.LogExit("{0}", result);
            
            return result;
        }
        #endregion

        #region - method (context)

        /// <summary>
        /// Takes one of three paths depending on data. A null or empty array calls native code with
        /// IntPtr.Zero and the given size. An array shorter than size returns ERR_PARAM without a
        /// native call, for example 16 bytes against a size of 32. Otherwise the pinned array's
        /// address is passed. size is by ref, so whatever native code writes there returns to the
        /// caller.
        /// </summary>
        public ErrorCode GetProperty(IntPtr devmode, byte id,  byte[] data, ref uint size)
        {
            if(data != null)
            {
                this.LogEnter("", id, data.Length, size);
            }
            else
            {
                this.LogEnter("", id, size);
            }

            ErrorCode result = ErrorCode.ERR_ABORT;
            // data is pinned before the branch even when it ends up unused, and the finally block
            // frees the handle on every path.
            GCHandle gch = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                if(data == null)
                {
                    this.LogCall("", this.printerHandle, id, size);
                    result = (ErrorCode)SlpRtNativeApi.GetProperty(this.printerHandle, devmode, id, IntPtr.Zero, ref size);
                }
                else if(data.Length > 0)
                {
                    // Compared as long so that a uint size above int.MaxValue, such as 3000000000,
                    // stays positive and still counts as larger than any array.
                    if(data.Length < (long)size)
                    {
                        this.LogError("", data.Length, size);
                        result = ErrorCode.ERR_PARAM;
                    }
                    else
                    {
                        this.LogCall("", this.printerHandle, id, size);
                        result = (ErrorCode)SlpRtNativeApi.GetProperty(this.printerHandle, devmode, id, gch.AddrOfPinnedObject(), ref size);
                    }
                }
                else
                {
                    this.LogCall("", this.printerHandle, id, size);
                    result = (ErrorCode)SlpRtNativeApi.GetProperty(this.printerHandle, devmode, id, IntPtr.Zero, ref size);
                }
            }
            catch (Exception ex)
            {
                // set abort to result-code for exception detect
                this.LogError("", ex.ToString());
                result = ErrorCode.ERR_ABORT;
            }
            finally
            {
                gch.Free();
            }
            
            if (result != ErrorCode.SUCCESS && result != ErrorCode.ERR_ABORT)
            {
                // output error status log
                this.LogError("", result);
            }

            if (result != ErrorCode.SUCCESS)
            {
                // set error at last error member
                this.lastError = result;
            }
            
            this.LogExit("{0}", result);
            
            return result;
        }

        /// <summary>
        /// Enum form; the byte value goes to the byte overload, which does the logging and
        /// lastError handling.
        /// </summary>
        public ErrorCode GetProperty(IntPtr devmode, PropertyId id,  byte[] data, ref uint size)
        {
            return GetProperty (devmode, (byte)id, data, ref size);
        }

        /// <summary>
        /// Same three-way branch and ERR_PARAM check as GetProperty. size is taken by value here,
        /// so anything the native call writes back through its ref stays inside this method.
        /// </summary>
        public ErrorCode SetProperty(IntPtr devmode, byte id,  byte[] data, uint size)
        {
            if(data != null)
            {
                this.LogEnter("", id, data.Length, size);
            }
            else
            {
                this.LogEnter("", id, size);
            }

            ErrorCode result = ErrorCode.ERR_ABORT;
            // Pinned before the branch and freed in the finally block on every path, as in
            // GetProperty.
            GCHandle gch = GCHandle.Alloc(data, GCHandleType.Pinned);

            try
            {
                if(data == null)
                {
                    this.LogCall("", this.printerHandle, id, size);
                    result = (ErrorCode)SlpRtNativeApi.SetProperty(this.printerHandle, devmode, id, IntPtr.Zero, ref size);
                }
                else if(data.Length > 0)
                {
                    if(data.Length < (long)size)
                    {
                        this.LogError("", data.Length, size);
                        result = ErrorCode.ERR_PARAM;
                    }
                    else
                    {
                        this.LogCall("", this.printerHandle, id, size);
                        result = (ErrorCode)SlpRtNativeApi.SetProperty(this.printerHandle, devmode, id, gch.AddrOfPinnedObject(), ref size);
                    }
                }
                else
                {
                    this.LogCall("", this.printerHandle, id, size);
                    result = (ErrorCode)SlpRtNativeApi.SetProperty(this.printerHandle, devmode, id, IntPtr.Zero, ref size);
                }
            }
            catch (Exception ex)
            {
                // set abort to result-code for exception detect
                this.LogError("", ex.ToString());
                result = ErrorCode.ERR_ABORT;
            }
            finally
            {
                    gch.Free();
            }
            
            if (result != ErrorCode.SUCCESS && result != ErrorCode.ERR_ABORT)
            {
                // output error status log
                this.LogError("", result);
            }
            
            if (result != ErrorCode.SUCCESS)
            {
                // set error at last error member
                this.lastError = result;
            }
            
            this.LogExit("{0}", result);
            
            return result;
        }

        /// <summary>
        /// Enum form of SetProperty, passing the byte value through.
        /// </summary>
        public ErrorCode SetProperty(IntPtr devmode, PropertyId id,  byte[] data, uint size)
        {
            return SetProperty (devmode, (byte)id, data, size);
        }
        #endregion

        #region - method (smart-label)

        /// <summary>
        /// Keeps no managed record of the selection; fileName goes straight to the wide-string
        /// native call.
        /// </summary>
        public ErrorCode SelectSmartLabelFile(string fileName)
        {
            this.LogEnter("", fileName);

            ErrorCode result = ErrorCode.ERR_ABORT;
            try
            {
                this.LogCall("", this.printerHandle, fileName);
                result = (ErrorCode)SlpRtNativeApi.SelectSmartLabelFileW(this.printerHandle, fileName);
            }
            catch (Exception ex)
            {
                // set abort to result-code for exception detect
                this.LogError("", ex.ToString());
                result = ErrorCode.ERR_ABORT;
            }

            if (result != ErrorCode.SUCCESS && result != ErrorCode.ERR_ABORT)
            {
                // output error status log
                this.LogError("", result);
            }

            if (result != ErrorCode.SUCCESS)
            {
                // set error at last error member
                this.lastError = result;
            }
            
            this.LogExit("{0}", result);
            
            return result;
        }

        /// <summary>
        /// mapId and text pass through unchanged, and both appear in the entry and call logs, so
        /// the text content ends up in the log.
        /// </summary>
        public ErrorCode ReplaceSmartLabelTextData(int mapId, string text)
        {
            this.LogEnter("", mapId, text);

            ErrorCode result = ErrorCode.ERR_ABORT;
            try
            {
                this.LogCall("", this.printerHandle, mapId, text);
                result = (ErrorCode)SlpRtNativeApi.ReplaceSmartLabelTextDataW(this.printerHandle, mapId, text);
            }
            catch (Exception ex)
            {
                // set abort to result-code for exception detect
                this.LogError("", ex.ToString());
                result = ErrorCode.ERR_ABORT;
            }

            if (result != ErrorCode.SUCCESS && result != ErrorCode.ERR_ABORT)
            {
                // output error status log
                this.LogError("", result);
            }

            if (result != ErrorCode.SUCCESS)
            {
                // set error at last error member
                this.lastError = result;
            }
            
            this.LogExit("{0}", result);
            
            return result;
        }

        /// <summary>
        /// Same pass-through pattern as the text replacement, with the barcode data carried as a
        /// string and also logged.
        /// </summary>
        public ErrorCode ReplaceSmartLabelBarcodeData(int mapId, string barcodeData)
        {
            this.LogEnter("", mapId, barcodeData);

            ErrorCode result = ErrorCode.ERR_ABORT;
            try
            {
                this.LogCall("", this.printerHandle, mapId, barcodeData);
                result = (ErrorCode)SlpRtNativeApi.ReplaceSmartLabelBarcodeDataW(this.printerHandle, mapId, barcodeData);
            }
            catch (Exception ex)
            {
                // set abort to result-code for exception detect
                this.LogError("", ex.ToString());
                result = ErrorCode.ERR_ABORT;
            }

            if (result != ErrorCode.SUCCESS && result != ErrorCode.ERR_ABORT)
            {
                // output error status log
                this.LogError("", result);
            }

            if (result != ErrorCode.SUCCESS)
            {
                // set error at last error member
                this.lastError = result;
            }
            
            this.LogExit("{0}", result);
            
            return result;
        }

        /// <summary>
        /// fileName is passed, not the file's contents; no file access happens in managed code
        /// here.
        /// </summary>
        public ErrorCode ReplaceSmartLabelImageData(int mapId, string fileName)
        {
            this.LogEnter("", mapId, fileName);

            ErrorCode result = ErrorCode.ERR_ABORT;
            try
            {
                this.LogCall("", this.printerHandle, mapId, fileName);
                result = (ErrorCode)SlpRtNativeApi.ReplaceSmartLabelImageDataW(this.printerHandle, mapId, fileName);
            }
            catch (Exception ex)
            {
                // set abort to result-code for exception detect
                this.LogError("", ex.ToString());
                result = ErrorCode.ERR_ABORT;
            }

            if (result != ErrorCode.SUCCESS && result != ErrorCode.ERR_ABORT)
            {
                // output error status log
                this.LogError("", result);
            }

            if (result != ErrorCode.SUCCESS)
            {
                // set error at last error member
                this.lastError = result;
            }
            
            this.LogExit("{0}", result);
            
            return result;
        }

        /// <summary>
        /// timeout and option go to native code unchanged; unlike in LockPrinter, timeout stays a
        /// signed int here.
        /// </summary>
        public ErrorCode PrintSmartLabelImageData(int timeout, byte option)
        {
            this.LogEnter("", timeout, option);

            ErrorCode result = ErrorCode.ERR_ABORT;
            try
            {
                this.LogCall("", this.printerHandle, timeout, option);
                result = (ErrorCode)SlpRtNativeApi.PrintSmartLabelImageData(this.printerHandle, timeout, option);
            }
            catch (Exception ex)
            {
                // set abort to result-code for exception detect
                this.LogError("", ex.ToString());
                result = ErrorCode.ERR_ABORT;
            }

            if (result != ErrorCode.SUCCESS && result != ErrorCode.ERR_ABORT)
            {
                // output error status log
                this.LogError("", result);
            }

            if (result != ErrorCode.SUCCESS)
            {
                // set error at last error member
                this.lastError = result;
            }
            
            this.LogExit("{0}", result);
            
            return result;
        }
        #endregion

        #region - method (status callback)

        /// <summary>
        /// Called by native code for each status change. It copies the event into a local before
        /// the null check, so a handler removed on another thread between the check and the call
        /// cannot cause a null invocation. Handler exceptions are not caught here.
        /// </summary>
        private int StatusCallbackProc(uint status)
        {
            this.LogData("", status);

            StatusCallbackHandler statusCallback = this.StatusCallback;
            if (statusCallback != null)
            {
                // Seeing a subscriber re-arms the warning, so the next stretch without one is
                // reported again.
                if(this.EventMask == false)
                {
                    this.EventMask = true;
                }
                statusCallback (ConvertDirectStatus(status));
            }
            else
            {
                // Only the first callback of an unsubscribed stretch logs; later ones pass
                // silently until a handler appears.
                if(this.EventMask == true)
                {
                    this.LogWarning("");
                    this.EventMask = false;
                }
            }
            // 0 is the only value ever returned to native code.
            return 0;
        }

        /// <summary>
        /// A plain cast: each bit of the native word lines up with the StatusFlags member of the
        /// same value, and bits with no named member are kept, not dropped.
        /// </summary>
        private StatusFlags ConvertDirectStatus(uint status)
        {
            this.LogData("", status);

            StatusFlags ret = (StatusFlags)status;
            
            return ret;
        }
        #endregion

        #region - native api wrappers

        /// <summary>
        /// Pins both arrays, chooses which addresses to pass, and on SUCCESS resizes data to the
        /// byte count native code reports through dt_siz. A null or zero-length array is sent as
        /// IntPtr.Zero with size 0, which gives four call shapes. For example, with a 3-byte cmd
        /// and a 4096-byte data, both addresses are passed; if native code sets dt_siz to 20, data
        /// becomes a 20-byte array holding the first 20 bytes.
        /// </summary>
        private ErrorCode DirectIOExCore(byte[] cmd, ref byte[] data, int timeout, bool readFlag, byte option)
        {
            if (cmd != null && data != null)
            {
                this.LogData("", cmd.Length, data.Length, timeout, readFlag, option);
            }
            else if (cmd == null && data != null)
            {
                this.LogData("", data.Length, timeout, readFlag, option);
            }
            else if (cmd != null && data == null)
            {
                this.LogData("", cmd.Length, timeout, readFlag, option);
            }
            else
            {
                this.LogData("", timeout, readFlag, option);
            }

            ErrorCode result = ErrorCode.ERR_ABORT;
            // Both handles are allocated before the try so the finally block can free them.
            GCHandle dataPinned = GCHandle.Alloc (data, GCHandleType.Pinned);
            GCHandle cmdPinned = GCHandle.Alloc (cmd, GCHandleType.Pinned);
            try
            {
                uint dt_siz = 0;
                // A null array counts as size 0, so null and empty arrays take the same branch
                // below.
                if(data != null)
                {
                    dt_siz = (uint)data.Length;
                }
                uint cm_siz = 0;
                if(cmd != null)
                {
                    cm_siz = (uint)cmd.Length;
                }

                // Neither buffer is passed: only the handle, timeout, readFlag and option reach
                // native code.
                if(cm_siz == 0 && dt_siz == 0)
                {
                    this.LogCall("", this.printerHandle, cm_siz, dt_siz, timeout, readFlag, option);
                    result = (ErrorCode)SlpRtNativeApi.DirectIOEx(this.printerHandle, cm_siz, IntPtr.Zero, ref dt_siz, IntPtr.Zero, (uint)timeout, readFlag, option);
                    this.LogInfo("", result, dt_siz);
                }
                else if(dt_siz == 0)
                {
                    this.LogCall("", this.printerHandle, cm_siz, dt_siz, timeout, readFlag, option);
                    // Command only: data goes as IntPtr.Zero with dt_siz 0.
                    result = (ErrorCode)SlpRtNativeApi.DirectIOEx(this.printerHandle, cm_siz, cmdPinned.AddrOfPinnedObject(), ref dt_siz, IntPtr.Zero, (uint)timeout, readFlag, option);
                    this.LogInfo("", result, dt_siz);
                }
                else if(cm_siz == 0)
                {
                    this.LogCall("", this.printerHandle, cm_siz, dt_siz, timeout, readFlag, option);
                    // Receive only: cmd goes as IntPtr.Zero with cm_siz 0.
                    result = (ErrorCode)SlpRtNativeApi.DirectIOEx(this.printerHandle, cm_siz, IntPtr.Zero, ref dt_siz, dataPinned.AddrOfPinnedObject(), (uint)timeout, readFlag, option);
                    this.LogInfo("", result, dt_siz);
                }
                else
                {
                    this.LogCall("", this.printerHandle, cm_siz, dt_siz, timeout, readFlag, option);
                    result = (ErrorCode)SlpRtNativeApi.DirectIOEx(this.printerHandle, cm_siz, cmdPinned.AddrOfPinnedObject(), ref dt_siz, dataPinned.AddrOfPinnedObject(), (uint)timeout, readFlag, option);
                    this.LogInfo("", result, dt_siz);
                }

                // dt_siz is read back after the call. On any non-SUCCESS result, data keeps its
                // original array and length.
                if(result == ErrorCode.SUCCESS)
                {
                    if(data != null)
                    {
                        this.LogInfo("", data.Length, dt_siz);
                    }
                    else
                    {
                        this.LogInfo("", dt_siz);
                    }
                    // When the length changes, Array.Resize copies the leading bytes into a new
                    // array, so the caller's reference now points to that array. A null data
                    // becomes a new array of dt_siz bytes.
                    Array.Resize(ref data, (int)dt_siz);
                }

            }
            catch (Exception ex)
            {
                // set abort to result-code for exception detect
                this.LogError("", ex.ToString());
                result = ErrorCode.ERR_ABORT;
            }
            finally
            {
                // Freed in the finally block on every path, once native code is done with the
                // addresses, so the arrays can move again.
                cmdPinned.Free();
                dataPinned.Free();
            }
            return result;
        }

        /// <summary>
        /// Same pin-call-resize scheme as DirectIOExCore, for a named command. A null or empty data
        /// goes as IntPtr.Zero with size 0, otherwise as the pinned address with data's length. On
        /// SUCCESS, data is cut to the returned dt_siz.
        /// </summary>
        private ErrorCode DirectSendReadCore(string cmdName, string readType, ref byte[] data, int timeout, bool readFlag)
        {
            if(data != null)
            {
                this.LogData("", cmdName, readType, data.Length, timeout, readFlag);
            }
            else
            {
                this.LogData("", cmdName, readType, timeout, readFlag);
            }

            ErrorCode result = ErrorCode.ERR_ABORT;
            GCHandle dataPinned = GCHandle.Alloc (data, GCHandleType.Pinned);
            
            try
            {
                uint dt_siz = 0;
                if(data != null)
                {
                    dt_siz = (uint)data.Length;
                }

                if(dt_siz == 0)
                {
                    // The log records the command, read type, size and flags but not the handle,
                    // unlike DirectIOExCore.
                    this.LogCall("", cmdName, readType, dt_siz, (uint)timeout, readFlag);
                    result = (ErrorCode)SlpRtNativeApi.DirectSendReadW(this.printerHandle, cmdName, readType, ref dt_siz, IntPtr.Zero, (uint)timeout, readFlag);
                }
                else
                {
                    this.LogCall("", cmdName, readType, dt_siz, (uint)timeout, readFlag);
                    result = (ErrorCode)SlpRtNativeApi.DirectSendReadW(this.printerHandle, cmdName, readType, ref dt_siz, dataPinned.AddrOfPinnedObject(), (uint)timeout, readFlag);
                }

                if(result == ErrorCode.SUCCESS)
                {
                    // For example, a 4096-byte buffer with dt_siz 64 returned becomes a 64-byte
                    // array.
                    Array.Resize(ref data, (int)dt_siz);
                }
            }
            catch (Exception ex)
            {
                // set abort to result-code for exception detect
                this.LogError("", ex.ToString());
                result = ErrorCode.ERR_ABORT;
            }
            finally
            {
                dataPinned.Free();
            }
            return result;
        }

        /// <summary>
        /// Every log helper has this shape and differs only in the debugMask value handed to
        /// WriteLog; LogCall, LogEnter and LogExit use the same mask. StackFrame(1, true) names the
        /// method that called the helper, not the helper itself, and gives that method's file and
        /// line.
        /// </summary>
        internal void LogInfo(String methodparam, params object[] args)
        {
            // Created before the try. Without debug symbols, GetFileName returns null and
            // GetFileLineNumber returns 0.
            StackFrame trace = new StackFrame (1, true);
            try
            {
                const int debugMask = 0x80;
                string who = trace.GetMethod().Name;
                string file = trace.GetFileName();
                int line = trace.GetFileLineNumber();
                // The process id comes from System.Diagnostics. The thread id comes from the
                // native wrapper rather than from ManagedThreadId, which OpenMonPrinter uses for
                // its re-entry list.
                int pid = System.Diagnostics.Process.GetCurrentProcess().Id;
                int tid = SlpRtNativeApi.GetCurrentThreadId();

                string idString = string.Format("", this.uuid.GetHashCode());
                string message = "" + this.clientName + "" + idString + " " + methodparam;

                // args are applied with string.Format to the composed message. A formatting
                // exception, like any other failure here, is swallowed so logging never changes a
                // wrapper's result.
                SlpRtNativeApi.WriteLog(debugMask, null, who, file, line, (uint)pid, (uint)tid, string.Format(message, args));
            }
            catch
            {
            }
        }
        /// <summary>
        /// Call-level trace, written just before a native function is invoked, with the values
        /// passed to it.
        /// </summary>
        internal void LogCall(String methodparam, params object[] args)
        {
            StackFrame trace = new StackFrame (1, true);
            try
            {
                const int debugMask = 16;
                string who = trace.GetMethod().Name;
                string file = trace.GetFileName();
                int line = trace.GetFileLineNumber();
                int pid = System.Diagnostics.Process.GetCurrentProcess().Id;
                int tid = SlpRtNativeApi.GetCurrentThreadId();

                string idString = string.Format("", this.uuid.GetHashCode());
                string message = "" + this.clientName + "" + idString + " " + methodparam;

                SlpRtNativeApi.WriteLog(debugMask, null, who, file, line, (uint)pid, (uint)tid, string.Format(message, args));
            }
            catch
            {
            }
        }
        /// <summary>
        /// Warning level, used for a refused second open and for a status callback with no
        /// subscriber.
        /// </summary>
        internal void LogWarning(String methodparam, params object[] args)
        {
            StackFrame trace = new StackFrame (1, true);
            try
            {
                const int debugMask = 4;
                string who = trace.GetMethod().Name;
                string file = trace.GetFileName();
                int line = trace.GetFileLineNumber();
                int pid = System.Diagnostics.Process.GetCurrentProcess().Id;
                int tid = SlpRtNativeApi.GetCurrentThreadId();

                string idString = string.Format("", this.uuid.GetHashCode());
                string message = "" + this.clientName + "" + idString + " " + methodparam;

                SlpRtNativeApi.WriteLog(debugMask, null, who, file, line, (uint)pid, (uint)tid, string.Format(message, args));
            }
            catch
            {
            }
        }
        /// <summary>
        /// Error level, used for caught exceptions, native failure codes other than ERR_ABORT,
        /// re-entry aborts and refused parameters.
        /// </summary>
        internal void LogError(String methodparam, params object[] args)
        {
            StackFrame trace = new StackFrame (1, true);
            try
            {
                const int debugMask = 2;
                string who = trace.GetMethod().Name;
                string file = trace.GetFileName();
                int line = trace.GetFileLineNumber();
                int pid = System.Diagnostics.Process.GetCurrentProcess().Id;
                int tid = SlpRtNativeApi.GetCurrentThreadId();

                string idString = string.Format("", this.uuid.GetHashCode());
                string message = "" + this.clientName + "" + idString + " " + methodparam;

                SlpRtNativeApi.WriteLog(debugMask, null, who, file, line, (uint)pid, (uint)tid, string.Format(message, args));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Entry trace. Wrappers call it first, and some vary its arguments by which inputs are
        /// null so no length is read from a null array.
        /// </summary>
        internal void LogEnter(String methodparam, params object[] args)
        {
            StackFrame trace = new StackFrame (1, true);
            try
            {
                const int debugMask = 16;
                string who = trace.GetMethod().Name;
                string file = trace.GetFileName();
                int line = trace.GetFileLineNumber();
                int pid = System.Diagnostics.Process.GetCurrentProcess().Id;
                int tid = SlpRtNativeApi.GetCurrentThreadId();

                string idString = string.Format("", this.uuid.GetHashCode());
                string message = "" + this.clientName + "" + idString + " " + methodparam;

                SlpRtNativeApi.WriteLog(debugMask, null, who, file, line, (uint)pid, (uint)tid, string.Format(message, args));
            }
            catch
            {
            }
        }
        /// <summary>
        /// Exit trace, carrying the code or value the wrapper is about to return.
        /// </summary>
        internal void LogExit(String methodparam, params object[] args)
        {
            StackFrame trace = new StackFrame (1, true);
            try
            {
                const int debugMask = 16;
                string who = trace.GetMethod().Name;
                string file = trace.GetFileName();
                int line = trace.GetFileLineNumber();
                int pid = System.Diagnostics.Process.GetCurrentProcess().Id;
                int tid = SlpRtNativeApi.GetCurrentThreadId();

                string idString = string.Format("", this.uuid.GetHashCode());
                string message = "" + this.clientName + "" + idString + " " + methodparam;

                SlpRtNativeApi.WriteLog(debugMask, null, who, file, line, (uint)pid, (uint)tid, string.Format(message, args));
            }
            catch
            {
            }
        }
        /// <summary>
        /// Data-level logging with its own mask, used for raw status words and for the buffer
        /// parameters seen by the core helpers.
        /// </summary>
        internal void LogData(String methodparam, params object[] args)
        {
            StackFrame trace = new StackFrame (1, true);
            try
            {
                const int debugMask = 256;
                string who = trace.GetMethod().Name;
                string file = trace.GetFileName();
                int line = trace.GetFileLineNumber();
                int pid = System.Diagnostics.Process.GetCurrentProcess().Id;
                int tid = SlpRtNativeApi.GetCurrentThreadId();

                string idString = string.Format("", this.uuid.GetHashCode());
                string message = "" + this.clientName + "" + idString + " " + methodparam;

                SlpRtNativeApi.WriteLog(debugMask, null, who, file, line, (uint)pid, (uint)tid, string.Format(message, args));
            }
            catch
            {
            }
        }
        #endregion
    }
}
