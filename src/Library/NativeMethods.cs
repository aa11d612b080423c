/*
 * Declares the Windows API entry points, constants, enums and interop structs used elsewhere,
 * grouped by library. Most members are bare P/Invoke signatures; the only managed logic is
 * GetWindowStyle and GetWindowExStyle, which wrap the private GetWindowLong with a fixed index,
 * the RECT size helpers, and the sError pair that turns a Win32 error code into readable text.
 * Imports declared with SetLastError = true must be followed directly by sError() or
 * Marshal.GetLastWin32Error, before any other interop call replaces the saved error code.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;

namespace Library
{
	/// <summary>
	/// Windows API (user32, shell32, kernel32, gdi32, dwmapi, shcore, powrprof, advapi32, ntdll).
	/// </summary>
	internal static class NativeMethods
	{
		#region 定数

		/// <summary>
		/// S_OK is compared with HRESULT results (shell32 calls), ERROR_SUCCESS with registry
		/// results such as RegNotifyChangeKeyValue.
		/// </summary>
		internal const int S_OK = 0;
		internal const int ERROR_SUCCESS = 0;
		internal const int SizeOfLong = 8;

		/// <summary>
		/// WM_DEVICECHANGE carries one of the DBT event codes in wParam and, for arrival and
		/// removal events, a DEV_BROADCAST_* struct in lParam.
		/// </summary>
		internal const uint WM_DEVICECHANGE = 0x0219;

		internal const int WS_VISIBLE = 0x10000000;
		internal const int WS_EX_TOPMOST = 0x00000008;
		internal const int WS_EX_TRANSPARENT = 0x00000020;
		/// <summary>
		/// Negative indexes select style words rather than window extra bytes; they are reached
		/// only through GetWindowStyle and GetWindowExStyle.
		/// </summary>
		private const int GWL_STYLE = -16;
		private const int GWL_EXSTYLE = -20;

		/// <summary>
		/// Special hWndInsertAfter values for SetWindowPos: -1 puts a window into the topmost band,
		/// -2 takes it back out, placing it above all windows that are not topmost.
		/// </summary>
		internal static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);
		internal static readonly IntPtr HWND_NOTOPMOST = new IntPtr(-2);

		/// <summary>
		/// With this flag MonitorFromPoint returns the monitor closest to the point instead of null
		/// when the point lies on no monitor.
		/// </summary>
		internal const uint MONITOR_DEFAULTTONEAREST = 2;
		internal const int CURSOR_SHOWING = 0x00000001;

		internal const uint SHGSI_ICON = 0x000000100;
		internal const uint SHGSI_SMALLICON = 0x000000001;

		internal const uint SPI_GETSCREENSAVERRUNNING = 0x0072;
		internal const uint SPI_GETFOREGROUNDLOCKTIMEOUT = 0x2000;
		internal const uint SPI_SETFOREGROUNDLOCKTIMEOUT = 0x2001;

		/// <summary>
		/// uiFlags for GetGuiResources; the _PEAK variants return the highest count the process has
		/// reached, not the current one.
		/// </summary>
		internal const uint GR_GDIOBJECTS = 0;
		internal const uint GR_USEROBJECTS = 1;
		internal const uint GR_GDIOBJECTS_PEAK = 2;
		internal const uint GR_USEROBJECTS_PEAK = 4;

		/// <summary>
		/// Tells PowerRegisterSuspendResumeNotification that the recipient is a callback struct;
		/// the callback then receives one of the PBT_ values as its type argument.
		/// </summary>
		internal const uint DEVICE_NOTIFY_CALLBACK = 2;
		internal const int PBT_APMSUSPEND = 0x0004;
		internal const int PBT_APMRESUMESUSPEND = 0x0007;
		internal const int PBT_APMRESUMEAUTOMATIC = 0x0012;

		internal static class CS
		{
			/// <summary>
			/// Class style that disables the Close command on the window's system menu and its
			/// close button.
			/// </summary>
			internal const int NOCLOSE = 0x0200;
		}

		#endregion

		#region 列挙

		internal enum DBT : int
		{
			DBT_DEVTYP_VOLUME = 0x00000002,
			DBT_DEVTYP_HANDLE = 0x00000006,
			DBT_DEVICEARRIVAL = 0x8000,
			DBT_DEVICEQUERYREMOVE = 0x8001,
			DBT_DEVICEQUERYREMOVEFAILED = 0x8002,
			DBT_DEVICEREMOVEPENDING = 0x8003,
			DBT_DEVICEREMOVECOMPLETE = 0x8004,
		}

		/// <summary>
		/// Event bits combined with OR into the fEvents mask of SHChangeNotifyRegister.
		/// </summary>
		[Flags]
		internal enum SHCNE : uint
		{
			SHCNE_CREATE = 0x00000002,
			SHCNE_DELETE = 0x00000004,
			SHCNE_MKDIR = 0x00000008,
			SHCNE_RMDIR = 0x00000010,
		}

		/// <summary>
		/// Sources for SHChangeNotifyRegister. With NewDelivery the notification message must be
		/// unpacked with SHChangeNotification_Lock instead of reading the item pointers directly.
		/// </summary>
		[Flags]
		internal enum SHCNRF : int
		{
			InterruptLevel = 0x0001,
			ShellLevel = 0x0002,
			RecursiveInterrupt = 0x1000,
			NewDelivery = 0x8000,
		}

		/// <summary>
		/// Folder ids for SHGetSpecialFolderLocation; the bin id yields the recycle bin's virtual
		/// folder, which has no file-system path.
		/// </summary>
		internal enum CSIDL : int
		{
			CSIDL_DESKTOP = 0x0000,
			CSIDL_BITBUCKET = 0x000a,
		}

		internal enum FOFunc : uint
		{
			FO_MOVE = 0x0001,
			FO_COPY = 0x0002,
			FO_DELETE = 0x0003,
			FO_RENAME = 0x0004,
		}

		[Flags]
		internal enum FOFlags : ushort
		{
			FOF_SILENT = 0x0004,
			FOF_NOCONFIRMATION = 0x0010,
			FOF_ALLOWUNDO = 0x0040,
			FOF_NOERRORUI = 0x0400,
		}

		[Flags]
		internal enum MapFlags : uint
		{
			LCMAP_HALFWIDTH = 0x00400000,
			LCMAP_FULLWIDTH = 0x00800000,
		}

		internal enum MDT_DPI : int
		{
			EFFECTIVE = 0,
			ANGULAR = 1,
			RAW = 2,
		}

		/// <summary>
		/// Filter bits for RegNotifyChangeKeyValue: NAME reports added or removed subkeys, LAST_SET
		/// reports value changes.
		/// </summary>
		[Flags]
		internal enum REG_NOTIFY_CHANGE : uint
		{
			NAME = 0x1,
			ATTRIBUTES = 0x2,
			LAST_SET = 0x4,
			SECURITY = 0x8,
		}

		/// <summary>
		/// InfoLengthMismatch and BufferTooSmall from NtQuerySystemInformation mean the buffer must
		/// grow, usually to the returned length, before the call is repeated.
		/// </summary>
		internal enum NTSTATUS : uint
		{
			Success = 0x00000000,
			InfoLengthMismatch = 0xC0000004,
			BufferTooSmall = 0xC0000023,
		}

		internal enum DWMWA : int
		{
			/// <summary>
			/// A nonzero result for this attribute means DWM hides the window even though
			/// IsWindowVisible may report it as visible.
			/// </summary>
			CLOAKED = 14,
		}

		/// <summary>
		/// SRCCOPY copies source pixels unchanged; adding CAPTUREBLT also captures layered windows
		/// drawn over the source area.
		/// </summary>
		[Flags]
		internal enum TROpe : uint
		{
			SRCCOPY = 0x00CC0020,
			CAPTUREBLT = 0x40000000,
		}

		internal enum LdLibFlags : uint
		{
			/// <summary>
			/// Maps the file only for reading resources; no code in it runs, and the handle is
			/// still released with FreeLibrary.
			/// </summary>
			LOAD_LIBRARY_AS_DATAFILE = 0x00000002,
		}

		internal enum ShowCommands : int
		{
			SW_HIDE = 0,
			SW_SHOWNORMAL = 1,
		}

		#endregion

		#region 構造体・デリゲート

		[StructLayout(LayoutKind.Sequential)]
		internal struct RECT
		{
			/// <summary>
			/// Right and Bottom are exclusive, so Width and Height need no +1: Left 10 and Right
			/// 110 give Width 100.
			/// </summary>
			internal int Left, Top, Right, Bottom;
			internal int Width { get { return Right - Left; } }
			internal int Height { get { return Bottom - Top; } }
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct WINDOWINFO
		{
			/// <summary>
			/// cbSize must be set to Marshal.SizeOf(typeof(WINDOWINFO)) before GetWindowInfo is
			/// called, or the call fails.
			/// </summary>
			internal uint cbSize;
			internal RECT rcWindow;
			internal RECT rcClient;
			internal uint dwStyle;
			internal uint dwExStyle;
			internal uint dwWindowStatus;
			internal uint cxWindowBorders;
			internal uint cyWindowBorders;
			internal ushort atomWindowType;
			internal ushort wCreatorVersion;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct CURSORINFO
		{
			/// <summary>
			/// cbSize must be set to the struct's marshaled size before GetCursorInfo; flags then
			/// holds CURSOR_SHOWING when the cursor is visible.
			/// </summary>
			internal int cbSize;
			internal int flags;
			internal IntPtr hCursor;
			internal Point ptScreenPos;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct ICONINFO
		{
			[MarshalAs(UnmanagedType.Bool)] internal bool fIcon;
			internal int xHotspot;
			internal int yHotspot;
			/// <summary>
			/// GetIconInfo creates new bitmaps for hbmMask and hbmColor; the caller owns them and
			/// must free both with DeleteObject.
			/// </summary>
			internal IntPtr hbmMask;
			internal IntPtr hbmColor;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		internal struct SHSTOCKICONINFO
		{
			internal int cbSize;
			internal IntPtr hIcon;
			internal int iSysImageIndex;
			internal int iIcon;
			/// <summary>
			/// Inline fixed buffer of 260 UTF-16 characters, the classic MAX_PATH, embedded in the
			/// struct rather than referenced through a pointer.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			internal string szPath;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct SHQUERYRBINFO
		{
			/// <summary>
			/// cbSize must hold the struct's marshaled size before SHQueryRecycleBin; uSize is the
			/// bins' total in bytes and uItems the item count.
			/// </summary>
			internal int cbSize;
			internal ulong uSize;
			internal ulong uItems;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		internal struct SHFILEOPSTRUCT
		{
			internal IntPtr hwnd;
			internal FOFunc wFunc;
			/// <summary>
			/// pFrom and pTo are lists of paths, each terminated by a null character, with an extra
			/// null ending the list, so a single path needs a trailing "\0" appended.
			/// </summary>
			[MarshalAs(UnmanagedType.LPWStr)] internal string pFrom;
			[MarshalAs(UnmanagedType.LPWStr)] internal string pTo;
			internal FOFlags fFlags;
			/// <summary>
			/// Set by SHFileOperation on return when the user cancelled part of the operation, even
			/// if the call itself reports success.
			/// </summary>
			[MarshalAs(UnmanagedType.Bool)] internal bool fAnyOperationsAborted;
			internal IntPtr hNameMappings;
			[MarshalAs(UnmanagedType.LPWStr)] internal string lpszProgressTitle;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct SHChangeNotifyEntry
		{
			/// <summary>
			/// Item id list from SHGetSpecialFolderLocation; Recursive also reports changes in
			/// subfolders.
			/// </summary>
			internal IntPtr pIdl;
			[MarshalAs(UnmanagedType.Bool)] internal bool Recursive;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct SHNOTIFYSTRUCT
		{
			/// <summary>
			/// The two item id lists the shell passes with a change notification; dwItem2 is used
			/// for two-item events such as renames.
			/// </summary>
			internal IntPtr dwItem1;
			internal IntPtr dwItem2;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct DEV_BROADCAST_HANDLE
		{
			internal int dbch_size;
			internal int dbch_devicetype;
			internal int dbch_reserved;
			internal IntPtr dbch_handle;
			internal IntPtr dbch_hdevnotify;
			internal Guid dbch_eventguid;
			internal int dbch_nameoffset;
			/// <summary>
			/// Placeholder for the first byte of variable-length data; the real structure is
			/// dbch_size bytes long, so it must be read through the lParam pointer, not only by
			/// copying the struct.
			/// </summary>
			internal byte dbch_data;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct DEV_BROADCAST_VOLUME
		{
			internal int dbcv_size;
			internal int dbcv_devicetype;
			internal int dbcv_reserved;
			/// <summary>
			/// One bit per drive letter, bit 0 for A: upward: a mask of 0x4 names drive C:, 0x14
			/// names C: and E:.
			/// </summary>
			internal int dbcv_unitmask;
			internal short dbcv_flags;
		}

		/// <summary>
		/// The callback returns true to go on enumerating and false to stop; lParam is passed
		/// through unchanged from EnumWindows.
		/// </summary>
		internal delegate bool EnumWindowsProc(IntPtr hWnd, int lParam);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		internal delegate int DeviceNotifyCallbackRoutine(IntPtr context, int type, IntPtr setting);

		[StructLayout(LayoutKind.Sequential)]
		internal struct DEVICE_NOTIFY_SUBSCRIBE_PARAMETERS
		{
			/// <summary>
			/// The marshaler does not keep this delegate alive, so the managed code must hold a
			/// reference to it for as long as the registration lasts, or the native side calls into
			/// a collected delegate.
			/// </summary>
			internal DeviceNotifyCallbackRoutine Callback;
			internal IntPtr Context;
		}

		#endregion

		#region user32

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, int lParam);

		[DllImport("user32.dll", SetLastError = true)]
		internal static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

		/// <summary>
		/// Overload that takes IntPtr.Zero for the process-id pointer when only the returned thread
		/// id is needed.
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)]
		internal static extern uint GetWindowThreadProcessId(IntPtr hWnd, IntPtr lpdwProcessId);

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool GetWindowInfo(IntPtr hwnd, ref WINDOWINFO pwi);

		[DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
		internal static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

		[DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool SetWindowText(IntPtr hWnd, string lpString);

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		internal static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
		internal static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

		[DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
		internal static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool GetWindowRect(IntPtr hWnd, ref RECT lpRect);

		[DllImport("user32.dll")]
		internal static extern IntPtr GetWindow(IntPtr hWnd, uint uCmd);

		/// <summary>
		/// GetWindowLong returns a 32-bit value, which is enough for the style words read through
		/// the two wrappers below.
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)]
		private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

		internal static int GetWindowStyle(IntPtr hWnd)
		{
			return GetWindowLong(hWnd, GWL_STYLE);
		}

		internal static int GetWindowExStyle(IntPtr hWnd)
		{
			return GetWindowLong(hWnd, GWL_EXSTYLE);
		}

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool IsWindowVisible(IntPtr hWnd);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool IsIconic(IntPtr hWnd);

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);

		[DllImport("user32.dll", SetLastError = true)]
		internal static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

		[DllImport("user32.dll")]
		internal static extern IntPtr GetForegroundWindow();

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool SetForegroundWindow(IntPtr hWnd);

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool BringWindowToTop(IntPtr hWnd);

		[DllImport("user32.dll", SetLastError = true)]
		internal static extern IntPtr SetActiveWindow(IntPtr hWnd);

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool AttachThreadInput(uint idAttach, uint idAttachTo, [MarshalAs(UnmanagedType.Bool)] bool fAttach);

		/// <summary>
		/// Three entry points for one function, differing in pvParam: a bool by reference (such as
		/// SPI_GETSCREENSAVERRUNNING), a uint by reference for SPI_GETFOREGROUNDLOCKTIMEOUT, and a
		/// uint by value, because SPI_SETFOREGROUNDLOCKTIMEOUT takes the new timeout in pvParam
		/// itself.
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool SystemParametersInfo(uint uiAction, uint uiParam, [MarshalAs(UnmanagedType.Bool)] ref bool pvParam, uint fWinIni);

		[DllImport("user32.dll", EntryPoint = "SystemParametersInfo", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool SystemParametersInfoGet(uint uiAction, uint uiParam, ref uint pvParam, uint fWinIni);

		[DllImport("user32.dll", EntryPoint = "SystemParametersInfo", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool SystemParametersInfoSet(uint uiAction, uint uiParam, uint pvParam, uint fWinIni);

		/// <summary>
		/// Each device context from GetDC must be given back through ReleaseDC with the same window
		/// handle.
		/// </summary>
		[DllImport("user32.dll")]
		internal static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("user32.dll")]
		internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool GetCursorInfo(out CURSORINFO pci);

		/// <summary>
		/// The copy is owned by the caller and must be released with DestroyIcon.
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)]
		internal static extern IntPtr CopyIcon(IntPtr hIcon);

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool GetIconInfo(IntPtr hIcon, out ICONINFO piconinfo);

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool DestroyIcon(IntPtr hIcon);

		[DllImport("user32.dll")]
		internal static extern IntPtr MonitorFromPoint(Point pt, uint dwFlags);

		[DllImport("user32.dll", SetLastError = true)]
		internal static extern uint GetGuiResources(IntPtr hProcess, uint uiFlags);

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool UnregisterDeviceNotification(IntPtr Handle);

		#endregion

		#region shell32

		/// <summary>
		/// Returns an HRESULT as uint; S_OK means the struct was filled. A null root path totals
		/// the bins of all drives.
		/// </summary>
		[DllImport("shell32.dll", CharSet = CharSet.Unicode)]
		internal static extern uint SHQueryRecycleBin(string pszRootPath, ref SHQUERYRBINFO pSHQueryRBInfo);

		[DllImport("shell32.dll", CharSet = CharSet.Unicode)]
		internal static extern int SHEmptyRecycleBin(IntPtr hwnd, string pszRootPath, uint dwFlags);

		[DllImport("shell32.dll", CharSet = CharSet.Unicode)]
		internal static extern int SHFileOperation(ref SHFILEOPSTRUCT FileOp);

		/// <summary>
		/// Returns a value above 32 on success; values of 32 or less are error codes rather than
		/// handles.
		/// </summary>
		[DllImport("shell32.dll", CharSet = CharSet.Unicode)]
		internal static extern IntPtr ShellExecute(IntPtr hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, ShowCommands nShowCmd);

		[DllImport("shell32.dll", CharSet = CharSet.Unicode)]
		internal static extern IntPtr FindExecutable(string lpFile, string lpDirectory, StringBuilder lpResult);

		[DllImport("shell32.dll")]
		internal static extern int SHGetStockIconInfo(int siid, uint uFlags, ref SHSTOCKICONINFO psii);

		/// <summary>
		/// The id list returned through ppidl is allocated by the shell and must be freed with
		/// Marshal.FreeCoTaskMem.
		/// </summary>
		[DllImport("shell32.dll")]
		internal static extern int SHGetSpecialFolderLocation(IntPtr hwndOwner, CSIDL nFolder, ref IntPtr ppidl);

		[DllImport("shell32.dll", CharSet = CharSet.Unicode)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool SHGetPathFromIDList(IntPtr pidl, StringBuilder pszPath);

		/// <summary>
		/// Returns 0 on failure; any other value is the registration id that
		/// SHChangeNotifyDeregister takes.
		/// </summary>
		[DllImport("shell32.dll")]
		internal static extern uint SHChangeNotifyRegister(IntPtr hwnd, SHCNRF fSources, SHCNE fEvents, uint wMsg, int cEntries, ref SHChangeNotifyEntry pshcne);

		[DllImport("shell32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool SHChangeNotifyDeregister(uint ulID);

		#endregion

		#region kernel32 ほか

		/// <summary>
		/// Clearing the last error to 0 before a call lets a later read tell a real failure from a
		/// stale code.
		/// </summary>
		[DllImport("kernel32.dll")]
		internal static extern void SetLastError(int dwErrCode);

		[DllImport("kernel32.dll")]
		internal static extern uint GetCurrentThreadId();

		[DllImport("kernel32.dll")]
		internal static extern IntPtr GetCurrentProcess();

		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool CloseHandle(IntPtr hObject);

		[DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
		internal static extern IntPtr LoadLibrary(string lpFileName);

		[DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
		internal static extern IntPtr LoadLibraryEx(string lpFileName, IntPtr hFile, LdLibFlags dwFlags);

		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool FreeLibrary(IntPtr hModule);

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
		internal static extern int LCMapStringW(int Locale, MapFlags dwMapFlags, string lpSrcStr, int cchSrc, string lpDestStr, int cchDest);

		/// <summary>
		/// Counts in 100-nanosecond units and leaves out time spent in sleep or hibernation.
		/// </summary>
		[DllImport("kernel32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool QueryUnbiasedInterruptTime(out ulong UnbiasedTime);

		[DllImport("gdi32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool DeleteObject(IntPtr hObject);

		[DllImport("gdi32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool BitBlt(IntPtr hdc, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, TROpe dwRop);

		[DllImport("dwmapi.dll")]
		internal static extern int DwmGetWindowAttribute(IntPtr hwnd, DWMWA dwAttribute, out int pvAttribute, int cbAttribute);

		/// <summary>
		/// Returns an HRESULT; 96 dpi corresponds to 100 % scaling, so 144 means 150 %.
		/// </summary>
		[DllImport("shcore.dll")]
		internal static extern int GetDpiForMonitor(IntPtr hmonitor, MDT_DPI dpiType, out int dpiX, out int dpiY);

		/// <summary>
		/// With fAsynchronous true the call returns at once and hEvent is signalled on the next
		/// matching change; each signal needs a new call to watch again.
		/// </summary>
		[DllImport("advapi32.dll")]
		internal static extern int RegNotifyChangeKeyValue(IntPtr hKey, [MarshalAs(UnmanagedType.Bool)] bool bWatchSubtree, REG_NOTIFY_CHANGE dwNotifyFilter, IntPtr hEvent, [MarshalAs(UnmanagedType.Bool)] bool fAsynchronous);

		/// <summary>
		/// Returns ERROR_SUCCESS on success and writes the handle that
		/// PowerUnregisterSuspendResumeNotification later takes.
		/// </summary>
		[DllImport("powrprof.dll", SetLastError = true)]
		internal static extern uint PowerRegisterSuspendResumeNotification(uint flags, ref DEVICE_NOTIFY_SUBSCRIBE_PARAMETERS recipient, ref IntPtr registrationHandle);

		[DllImport("powrprof.dll")]
		internal static extern uint PowerUnregisterSuspendResumeNotification(IntPtr registrationHandle);

		[DllImport("ntdll.dll")]
		internal static extern NTSTATUS NtQuerySystemInformation(int SystemInformationClass, IntPtr SystemInformation, int SystemInformationLength, out int ReturnLength);

		#endregion

		#region エラー文字列

		/// <summary>
		/// Must run directly after the failing call, since any later interop call may overwrite the
		/// last error.
		/// </summary>
		internal static string sError()
		{
			return sError(Marshal.GetLastWin32Error());
		}

		internal static string sError(int iError)
		{
			// Gives the system's message for the code followed by the code in hex: code 5 gives
			// its message and then " (0x5)".
			return string.Format("{0} (0x{1:X})", new Win32Exception(iError).Message, iError);
		}

		#endregion
	}
}
