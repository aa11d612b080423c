/*
 * Describe a window by process name, class and rectangle; the subclass adds a handle and process
 * integer.
 */
using System;
using System.Drawing;

namespace RecycleBinC {
internal class CIgnoreWin {
internal string sProc;	// "chrome.exe"
internal string sClass;	// "Chrome_WidgetWin_1"
internal Rectangle oRect;
}
internal class CIgnoreWinProc : CIgnoreWin {
internal IntPtr Handle;
internal int iProc;
}
}
