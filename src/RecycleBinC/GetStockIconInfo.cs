/*
 * Finds the file and zero-based icon index of the shell's empty and full Recycle Bin icons.
 * GetIconInfo calls bGetIconLocation once for each icon and reuses one SHSTOCKICONINFO.
 * bGetIconLocation asks SHGetStockIconInfo for the icon's location. A non-negative iIcon is used
 * as it stands. A negative one is turned into an index: the module is loaded and its group-icon
 * resources are enumerated, and EnumResNameCb counts the entries that come before the matching ID.
 * On any failure a message box is shown and false is returned, and the caller's outputs are left
 * unchanged.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Library;

namespace RecycleBinC
{
    // GetStockIcons
    class GetStockIconInfo
    {
        #region Structures
        /// <summary>
        /// Sequential Unicode layout with szPath as an inline 260-character buffer. cbSize must
        /// hold this layout's size, which bGetIconLocation sets from Marshal.SizeOf before each
        /// call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SHSTOCKICONINFO
        {
            public Int32 cbSize;                    // Size of this structure.
            public IntPtr hIcon;                    // Icon handle.
            public Int32 iSysImageIndex;            // System icon index.
            public Int32 iIcon;                     // Icon index, or negated resource ID.
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]   // MAX_PATH
            public string szPath;                   // Path to icon file. Usually shell32.dll.
        }
        #endregion

        /// <summary>
        /// SHGSI_ICONLOCATION and SHGSI_LARGEICON are both zero. Passing ICONLOCATION alone
        /// therefore fills only szPath and iIcon, and no icon handle is created in hIcon.
        /// </summary>
        [Flags]
        public enum SHGSI : uint { // Get stock icon info flags.
            SHGSI_ICONLOCATION      = 0u,
            SHGSI_ICON              = 0x000000100,
            SHGSI_SYSICONINDEX      = 0x004000,
            SHGSI_LINKOVERLAY       = 0x008000,
            SHGSI_SELECTED          = 0x010000,

            SHGSI_LARGEICON         = 0u,
            SHGSI_SMALLICON         = 0x000001,
            SHGSI_SHELLICONSIZE     = 0x000004,
        }
        /// <summary>
        /// Values are the shell's SIID constants. The gaps in the numbering are IDs that have no
        /// member here.
        /// </summary>
        public enum SHSTOCKICONID : uint { // Get stock icon info enumeration.
            SIID_DOCNOASSOC                 =  0,
            SIID_DOCASSOC                   =  1,
            SIID_APPLICATION                =  2,
            SIID_FOLDER                     =  3,
            SIID_FOLDEROPEN                 =  4,
            SIID_DRIVE525                   =  5,
            SIID_DRIVE35                    =  6,
            SIID_DRIVEREMOVE                =  7,
            SIID_DRIVEFIXED                 =  8,
            SIID_DRIVENET                   =  9,
            SIID_DRIVENETDISABLED           = 10,
            SIID_DRIVECD                    = 11,
            SIID_DRIVERAM                   = 12,
            SIID_WORLD                      = 13,
            SIID_SERVER                     = 15,
            SIID_PRINTER                    = 16,
            SIID_MYNETWORK                  = 17,
            SIID_FIND                       = 22,
            SIID_HELP                       = 23,
            SIID_SHARE                      = 28,
            SIID_LINK                       = 29,
            SIID_SLOWFILE                   = 30,
            SIID_RECYCLER                   = 31,
            SIID_RECYCLERFULL               = 32,
            SIID_MEDIACDAUDIO               = 40,
            SIID_LOCK                       = 47,
            SIID_AUTOLIST                   = 49,
            SIID_PRINTERNET                 = 50,
            SIID_SERVERSHARE                = 51,
            SIID_PRINTERFAX                 = 52,
            SIID_PRINTERFAXNET              = 53,
            SIID_PRINTERFILE                = 54,
            SIID_STACK                      = 55,
            SIID_MEDIASVCD                  = 56,
            SIID_STUFFEDFOLDER              = 57,
            SIID_DRIVEUNKNOWN               = 58,
            SIID_DRIVEDVD                   = 59,
            SIID_MEDIADVD                   = 60,
            SIID_MEDIADVDRAM                = 61,
            SIID_MEDIADVDRW                 = 62,
            SIID_MEDIADVDR                  = 63,
            SIID_MEDIADVDROM                = 64,
            SIID_MEDIACDAUDIOPLUS           = 65,
            SIID_MEDIACDRW                  = 66,
            SIID_MEDIACDR                   = 67,
            SIID_MEDIACDBURN                = 68,
            SIID_MEDIABLANKCD               = 69,
            SIID_MEDIACDROM                 = 70,
            SIID_AUDIOFILES                 = 71,
            SIID_IMAGEFILES                 = 72,
            SIID_VIDEOFILES                 = 73,
            SIID_MIXEDFILES                 = 74,
            SIID_FOLDERBACK                 = 75,
            SIID_FOLDERFRONT                = 76,
            SIID_SHIELD                     = 77,
            SIID_WARNING                    = 78,
            SIID_INFO                       = 79,
            SIID_ERROR                      = 80,
            SIID_KEY                        = 81,
            SIID_SOFTWARE                   = 82,
            SIID_RENAME                     = 83,
            SIID_DELETE                     = 84,
            SIID_MEDIAAUDIODVD              = 85,
            SIID_MEDIAMOVIEDVD              = 86,
            SIID_MEDIAENHANCEDCD            = 87,
            SIID_MEDIAENHANCEDDVD           = 88,
            SIID_MEDIAHDDVD                 = 89,
            SIID_MEDIABLURAY                = 90,
            SIID_MEDIAVCD                   = 91,
            SIID_MEDIADVDPLUSR              = 92,
            SIID_MEDIADVDPLUSRW             = 93,
            SIID_DESKTOPPC                  = 94,
            SIID_MOBILEPC                   = 95,
            SIID_USERS                      = 96,
            SIID_MEDIASMARTMEDIA            = 97,
            SIID_MEDIACOMPACTFLASH          = 98,
            SIID_DEVICECELLPHONE            = 99,
            SIID_DEVICECAMERA               = 100,
            SIID_DEVICEVIDEOCAMERA          = 101,
            SIID_DEVICEAUDIOPLAYER          = 102,
            SIID_NETWORKCONNECT             = 103,
            SIID_INTERNET                   = 104,
            SIID_ZIPFILE                    = 105,
            SIID_SETTINGS                   = 106,
            SIID_DRIVEHDDVD                 = 132,
            SIID_DRIVEBD                    = 133,
            SIID_MEDIAHDDVDROM              = 134,
            SIID_MEDIAHDDVDR                = 135,
            SIID_MEDIAHDDVDRAM              = 136,
            SIID_MEDIABDROM                 = 137,
            SIID_MEDIABDR                   = 138,
            SIID_MEDIABDRE                  = 139,
            SIID_CLUSTEREDDRIVE             = 140,
            SIID_MAX_ICONS                  = 174,
        }

        #region Externs
        /// <summary>
        /// Raw uint overload, matching the native signature.
        /// </summary>
        [DllImport("shell32.dll", SetLastError = false, CharSet = CharSet.Unicode)]
        // This function must be pinvoked as Unicode, and the structures must be the Unicode versions.
        public static extern Int32 SHGetStockIconInfo(UInt32 siid, UInt32 uFlags, ref SHSTOCKICONINFO sii);
        /// <summary>
        /// Typed overload, the one bGetIconLocation calls. The enums convert to the same uint
        /// arguments.
        /// </summary>
        [DllImport("shell32.dll", SetLastError = false, CharSet = CharSet.Unicode)]
        // This function must be pinvoked as Unicode, and the structures must be the Unicode versions.
        public static extern Int32 SHGetStockIconInfo(SHSTOCKICONID siid, SHGSI uFlags, ref SHSTOCKICONINFO psii);

        #region Counting Icons in Resources
        /// <summary>
        /// 指定した種類に該当するリソースを列挙する。
        /// </summary>
        /// <param name="hModule">モジュールのハンドル</param>
        /// <param name="lpszType">リソースの種類</param>
        /// <param name="lpEnumFunc">列挙するリソース毎に呼ばれるコールバック関数</param>
        /// <param name="lParam">コールバック関数に渡されるパラメータ</param>
        /// <returns>列挙に失敗したら false を返す。</returns>
        /// <remarks>
        /// lpszType が数値範囲 (0-0xFFFF) にある時には MAKEINTRESOURCE マクロによって文字列に変換したものと見なされる。
        /// 列挙の途中でコールバック関数が false を返したら列挙は終了するが GetLastError は 0 を返す。
        /// </remarks>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool EnumResourceNames(IntPtr hModule, Int32 lpszType, EnumResNameProc lpEnumFunc, ref ResId lParam);
        /// <summary>
        /// Overload for string resource types. The Int32 overload is the one used, with 14 passed
        /// as an integer type ID.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool EnumResourceNames(IntPtr hModule, String lpszType, EnumResNameProc lpEnumFunc, ref ResId lParam);

        /// <summary>
        /// iResId is the group-icon ID being searched for. iCount counts the entries enumerated
        /// before it, which becomes the zero-based icon index. It goes to the callback by reference,
        /// so the count reaches the caller.
        /// </summary>
        private struct ResId
        {
            internal int iResId;
            internal int iCount;
        }

        /// <summary>
        /// リソースの種類の列挙で呼ばれるコールバック関数
        /// </summary>
        /// <param name="hModule">モジュールのハンドル</param>
        /// <param name="lpszType">リソースの種類</param>
        /// <param name="lpszName">リソースの名前</param>
        /// <param name="lParam">列挙の開始時に渡したパラメータ</param>
        /// <returns>列挙を継続するなら真、中断するなら偽。</returns>
        /// <remarks>
        /// lpszType 及び lpszName は、数値で指定されるリソースならば、値を16ビット幅で符号拡張したものと見なされる。
        /// </remarks>
        [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Auto)]
        private delegate bool EnumResNameProc(IntPtr hModule, Int32 lpszType, IntPtr lpszName, ref ResId lParam);

        /// <summary>
        /// Stops the enumeration at the searched ID and counts every entry before it. Example:
        /// group icons named 1, 3, 32 with iResId 32. The calls for 1 and 3 raise iCount to 2, then
        /// 32 matches and returns false, so iCount is 2, the zero-based index.
        /// </summary>
        private static bool EnumResNameCb(IntPtr hModule, Int32 lpszType, IntPtr lpszName, ref ResId lParam)
        {
            // A value whose bits above the low 16 are all zero is an integer ID. A string-named
            // entry is a pointer, so it is counted without being compared.
            if (((long)lpszName) >> 16 == 0)
                if (((IntPtr)lpszName).ToInt64() == lParam.iResId) return false;     // is number found ? finish
            lParam.iCount++;  // Count++
            return true;  // continue enum
        }
        #endregion
        #endregion

        /// <summary>
        /// Fills sIcon and iIcon and returns true, or shows a message box and returns false without
        /// touching them. oSii is overwritten, so one instance can be reused across calls.
        /// </summary>
        private static bool bGetIconLocation(ref SHSTOCKICONINFO oSii, SHSTOCKICONID eIcon, ref string sIcon, ref int iIcon)
        {
            //  Get the size of the SHSTOCKICONINFO structure.
            oSii.cbSize = Marshal.SizeOf(oSii);

            //  Get the icon {
            int Ret = SHGetStockIconInfo(eIcon, SHGSI.SHGSI_ICONLOCATION, ref oSii);
            // A nonzero HRESULT is a failure. Only its low 16 bits are passed to sError as the
            // error code.
            if (Ret != 0)
            {
                MsgBoxA.MBox("Error in bGetIconLocation(): SHGetStockIconInfo().\n" + NativeMethods.sError(Ret & 0xFFFF));
                return false;
            }
            string sPath = oSii.szPath;
            // Example: iIcon -32 means resource ID 32, and the index still has to be found.
            int iNum = oSii.iIcon;

            // return {
            if (iNum >= 0)
            {
                // A positive or zero iIcon is already an index. A negative one is a negated
                // resource ID, and goes on to counting.
                sIcon = sPath;
                iIcon = iNum;
                return true;
            }
            // }

            # region Count icons
            // Load the library module.
            IntPtr iptrLL = NativeMethods.LoadLibrary(sPath);
            // Tried first as a normal module load. If that fails, the file is loaded again as a
            // data file only.
            if (iptrLL == IntPtr.Zero) 
            {           // sPath ends with ".dll".
                iptrLL = NativeMethods.LoadLibraryEx(sPath, IntPtr.Zero, NativeMethods.LdLibFlags.LOAD_LIBRARY_AS_DATAFILE);
                if (iptrLL == IntPtr.Zero)
                {  // sPath ends with ".icl".
                    MsgBoxA.MBox("Error in bGetIconLocation(): LoadLibraryEx():\n" + NativeMethods.sError());
                    return false;
                }
            }

            // Count icons manually.
            ResId lParam = new ResId() { iResId = -iNum/*I<0 for #define*/ };
            // «Icon Group» from PE Explorer v1.99.
            bool bt = EnumResourceNames(iptrLL, /*RT_GROUP_ICON*/14, EnumResNameCb, ref lParam);

            // Read straight after the enumeration, before FreeLibrary can change the thread's last
            // error.
            int i = Marshal.GetLastWin32Error();
            NativeMethods.FreeLibrary(iptrLL);

            // A true result means the enumeration ran through every group icon without the
            // callback stopping, so the ID never matched.
            if (bt == true)
            {
                MsgBoxA.MBox("Error in bGetIconLocation(): Resource ID " + iNum.ToString() + " not found.\n" + sPath);
                return false;
            }

            // A false result with this code means the callback stopped the enumeration on the
            // match, which is success. Any other code is a real failure.
            if (i != 15106 /*ERROR_RESOURCE_ENUM_USER_STOP*/) 
            {
                MsgBoxA.MBox("Error in bGetIconLocation(): EnumResourceNames():\n" + NativeMethods.sError(i));
                return false; 
            }
            
            sIcon = sPath;
            // The number of entries before the match, used as the zero-based index into the file's
            // icons.
            iIcon = lParam.iCount;
            #endregion

            return true;
        }

        /// <summary>
        /// Outputs: A is the empty bin, B the full bin. Return values are ignored, so after a
        /// failure the refs keep whatever the caller passed in.
        /// </summary>
        internal void GetIconInfo(ref string sIconA, ref int iIconA,
            ref string sIconB, ref int iIconB
            )
        {
            // Recycle Bin structure
            SHSTOCKICONINFO oSii = new SHSTOCKICONINFO();

            // cbSize is set again inside each call, so reusing oSii for the second lookup is
            // harmless.
            bGetIconLocation(ref oSii, SHSTOCKICONID.SIID_RECYCLER, ref sIconA, ref iIconA);

            bGetIconLocation(ref oSii, SHSTOCKICONID.SIID_RECYCLERFULL, ref sIconB, ref iIconB);
        }
    }
}
