/*
 * Declares the managed bindings to a native printer library. OpenMonPrinterW yields an int handle
 * that every handle-taking call here receives as its first argument, and CloseMonPrinter releases
 * it. Direct I/O, status, counters, properties and label printing all go through that handle,
 * while the exports bound by ordinal number take none. Strings go to native code as UTF-16
 * wherever CharSet.Unicode is set, and every IntPtr parameter is a raw pointer to memory the
 * caller allocates and frees.
 */
using System;
using System.Runtime.InteropServices;
using ALVIRIO.SDK.SlpRt;

namespace PrinterInterop
{
	internal class SlpRtNativeApi
	{
		/// <summary>
		/// The returned int is the handle later calls need; pass it to CloseMonPrinter once the
		/// printer is no longer used.
		/// </summary>
		[DllImport("SlpRtApi.dll", EntryPoint = "OpenMonPrinterW", CharSet = CharSet.Unicode)]
		public static extern int OpenMonPrinterW(int portType, string printerName);

		[DllImport("SlpRtApi.dll", EntryPoint = "CloseMonPrinter")]
		public static extern int CloseMonPrinter(int handle);

		/// <summary>
		/// The timeout is unsigned, so a negative managed value cannot be passed without a cast;
		/// pair each lock with UnlockPrinter on the same handle.
		/// </summary>
		[DllImport("SlpRtApi.dll", EntryPoint = "LockPrinter")]
		public static extern int LockPrinter(int handle, uint timeout);

		[DllImport("SlpRtApi.dll", EntryPoint = "UnlockPrinter")]
		public static extern int UnlockPrinter(int handle);

		/// <summary>
		/// Both buffers are unmanaged pointers that must stay valid for the whole call, and
		/// dataSize is passed by reference so the native side can read it and write it back.
		/// Without MarshalAs, bool crosses as a 4-byte Win32 BOOL.
		/// </summary>
		[DllImport("SlpRtApi.dll", EntryPoint = "DirectIOEx")]
		public static extern int DirectIOEx(int handle, uint commandSize, IntPtr commandBuffer, ref uint dataSize, IntPtr dataBuffer, uint timeout, bool readFlag, byte option);

		[DllImport("SlpRtApi.dll", EntryPoint = "Reset")]
		public static extern int Reset(int handle);

		[DllImport("SlpRtApi.dll", EntryPoint = "GetStatus")]
		public static extern int GetStatus(int handle, ref uint status);

		/// <summary>
		/// The delegate is turned into a native function pointer, so the managed code must keep a
		/// reference to it for as long as native code may call it; otherwise the garbage collector
		/// can reclaim it.
		/// </summary>
		[DllImport("SlpRtApi.dll", EntryPoint = "SetStatusBackFunction")]
		public static extern int SetStatusBackFunction(int handle, FncCbStatus callback);

		[DllImport("SlpRtApi.dll", EntryPoint = "CancelStatusBack")]
		public static extern int CancelStatusBack(int handle);

		[DllImport("SlpRtApi.dll", EntryPoint = "PowerOff")]
		public static extern int PowerOff(int handle);

		[DllImport("SlpRtApi.dll", EntryPoint = "GetCounter")]
		public static extern int GetCounter(int handle, ushort counterIndex, ref int counterValue);

		[DllImport("SlpRtApi.dll", EntryPoint = "ResetCounter")]
		public static extern int ResetCounter(int handle, ushort counterIndex);

		/// <summary>
		/// EntryPoint binds the export named GetType, and GetPrinterType is only the name managed
		/// callers use.
		/// </summary>
		[DllImport("SlpRtApi.dll", EntryPoint = "GetType")]
		public static extern int GetPrinterType(int handle, ref byte info1, ref byte info2, ref byte info3, ref byte info4);

		/// <summary>
		/// Because size is a byte, it can describe at most 255 bytes, so the buffer behind the
		/// pointer must hold at least as many bytes as size states.
		/// </summary>
		[DllImport("SlpRtApi.dll", EntryPoint = "GetPrnCapability")]
		public static extern int GetPrnCapability(int handle, byte capabilityId, ref byte size, IntPtr buffer);

		[DllImport("SlpRtApi.dll", EntryPoint = "OpenDrawer")]
		public static extern int OpenDrawer(int handle, byte drawer, byte pulseWidth);

		[DllImport("SlpRtApi.dll", EntryPoint = "ControlFeature")]
		public static extern int ControlFeature(int handle, byte feature, int parameter, int option);

		[DllImport("SlpRtApi.dll", EntryPoint = "SendDataFileW", CharSet = CharSet.Unicode)]
		public static extern int SendDataFileW(int handle, string filePath);

		[DllImport("SlpRtApi.dll", EntryPoint = "DirectSendReadW", CharSet = CharSet.Unicode)]
		public static extern int DirectSendReadW(int handle, string sendData, string terminator, ref uint readSize, IntPtr readBuffer, uint timeout, bool wait);

		[DllImport("SlpRtApi.dll", EntryPoint = "GetProperty")]
		public static extern int GetProperty(int handle, IntPtr devmode, byte propertyId, IntPtr value, ref uint size);

		[DllImport("SlpRtApi.dll", EntryPoint = "SetProperty")]
		public static extern int SetProperty(int handle, IntPtr devmode, byte propertyId, IntPtr value, ref uint size);

		[DllImport("SlpRtApi.dll", EntryPoint = "SelectSmartLabelFileW", CharSet = CharSet.Unicode)]
		public static extern int SelectSmartLabelFileW(int handle, string filePath);

		[DllImport("SlpRtApi.dll", EntryPoint = "ReplaceSmartLabelTextDataW", CharSet = CharSet.Unicode)]
		public static extern int ReplaceSmartLabelTextDataW(int handle, int index, string text);

		[DllImport("SlpRtApi.dll", EntryPoint = "ReplaceSmartLabelBarcodeDataW", CharSet = CharSet.Unicode)]
		public static extern int ReplaceSmartLabelBarcodeDataW(int handle, int index, string data);

		[DllImport("SlpRtApi.dll", EntryPoint = "ReplaceSmartLabelImageDataW", CharSet = CharSet.Unicode)]
		public static extern int ReplaceSmartLabelImageDataW(int handle, int index, string imagePath);

		[DllImport("SlpRtApi.dll", EntryPoint = "PrintSmartLabelImageData")]
		public static extern int PrintSmartLabelImageData(int handle, int copies, byte option);

		/// <summary>
		/// A "#" entry point binds the export by its ordinal number rather than by name. Cdecl
		/// makes the caller clear the arguments off the stack, and on x86 that must match the
		/// export's convention.
		/// </summary>
		[DllImport("SlpRtApi.dll", EntryPoint = "#40", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool OpenLog(string name);

		[DllImport("SlpRtApi.dll", EntryPoint = "#41", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool OpenLogAlt(string name);

		[DllImport("SlpRtApi.dll", EntryPoint = "#42")]
		public static extern void SetThreeUintValues(uint first, uint second, uint third);

		/// <summary>
		/// For a string return value, the marshaler copies the native UTF-16 text and then frees
		/// the returned pointer with CoTaskMemFree.
		/// </summary>
		[DllImport("SlpRtApi.dll", EntryPoint = "#43", CharSet = CharSet.Unicode)]
		public static extern string ReadStringResult();

		[DllImport("SlpRtApi.dll", EntryPoint = "#44", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public static extern void WriteLog(uint debugMask, string text, string who, string file, int line, uint pid, uint tid, string message);

		[DllImport("SlpRtApi.dll", EntryPoint = "#45", CharSet = CharSet.Unicode)]
		public static extern void ReadBinaryBlock(string path, ref byte[] buffer, long length);

		[DllImport("SlpRtApi.dll", EntryPoint = "#46", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public static extern void ProcessStringCommand(string command);

		[DllImport("SlpRtApi.dll", EntryPoint = "#48", CharSet = CharSet.Unicode)]
		public static extern void ApplyStringOption(string option);

		/// <summary>
		/// Returns the operating system's thread id, which differs from Thread.ManagedThreadId.
		/// </summary>
		[DllImport("Kernel32", EntryPoint = "GetCurrentThreadId", ExactSpelling = true)]
		public static extern int GetCurrentThreadId();
	}
}
