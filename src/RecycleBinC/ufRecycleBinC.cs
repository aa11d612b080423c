/*
 * Builds and runs the tray form that watches recycle bin contents on each drive. The constructor
 * reads settings, loads and scales the icons, and runs the first query. QueryAndSetNotify rebuilds
 * the per-drive table dcInfo under the mDcInfo mutex and rebuilds the FileSystemWatcher list. It
 * then adds the drives into oBinAll and sets the old-item, low-capacity and low-free-space flags.
 * ShNotifyRegister adds shell change notifications. QueryRemoveRcvd drops the watcher and device
 * registration of drives named by letter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Library;
using static RecycleBinC.RecycleBinSize;

namespace RecycleBinC
{
	public partial class ufRecycleBinC : Form
	{
		/// <summary>
		/// Upper bound on comma-separated clear/undelete menu periods; it sizes tsMenuClear,
		/// dtClearNew and dtClearOld.
		/// </summary>
		internal const int ciClearDateMax = 32;
		/// <summary>
		/// Interval in milliseconds given to tmWallPaper in the constructor.
		/// </summary>
		internal const int ciWallPaperDelay = 2500;

		// -- メニュー表示文字列の規定 ---

		internal const float StandardDpi = 96;

		internal const string
			csMenuOpen       = "ごみ箱を開く",
			csMenuUpdate     = "ごみ箱情報を更新する",
			csMenuEmpty      = "ごみ箱を空にする",
			csMenuAllDrive   = "全ごみ箱",
			csMenuEmptyEach  = "を空にする",
			csMenuUndelLastEach  = "から最近の削除を戻す",
			csMenuUndelFirstEach = "から最古の削除を戻す",
			csMenuProperty   = "ごみ箱のプロパティ",
			csMenuBinEach    = "ごみ箱を個別に扱う",
			csMenuAll        = "全メニューを表示する",
			csMenuSet        = "設定画面を開く",
			csMenuHelp       = "ヘルプ",
			csMenuShowHelp   = "説明書を開く",  // helpmenu1
			csMenuAbout      = "このアプリについて",  // helpmenu2
			csMenuClearOld   = "古い削除を消す",
			csMenuClearNew   = "新しい削除を消す",
			csMenuClearLastEach  = "から最近の削除を消す",
			csMenuClearFirstEach = "から最古の削除を消す",
			csMenuUndeleteNew = "新しい削除を戻す",
			csMenuUndelLast  = "最近の削除を戻す",
			csMenuUndelNew   = "新しい削除を戻す",
			csMenuClearLast  = "最近の削除を消す",
			csMenuClearFirst = "最古の削除を消す",
			csMenuEnd        = "終了",
			csMenuRestart    = "再起動",
			csMenuUndelOld   = "古い削除を戻す",
			csMenuUndelFirst = "最古の削除を戻す",
			csMenuTransp     = "背景色を設定する",
			csMenuCustomize  = "カスタマイズ";

		// -- .Tag フィールドの hard coding ---

		internal const string
			csTagEmpty     = "Empty",
			csTagUndelLast = "UndelLast",
			csTagUndelNew  = "UndelNew",
			csTagUndelOld  = "UndelOld",
			csTagUndelFirst= "UndelFirst",
			csTagClearOld  = "ClearOld",
			csTagClearNew  = "ClearNew",
			csTagClearLast = "ClearLast",
			csTagClearFirst= "ClearFirst",
			csTagAllDrive  = "*All",
			csTagHelp      = "ShowHelp",
			csTagMenuEnable= "MenuEnable";

		// --- その他定義 -----------

		private const uint   WM_SHELLNOTIFY = 1025;
		/// <summary>
		/// Codes 1 to 5 are written into RecycleBinInfo.hResult in place of an SHQueryRecycleBin
		/// result, so any nonzero hResult keeps a drive out of the item and size totals.
		/// </summary>
		private const uint cuDriveNotFound = 1;
		private const uint cuDriveNotFixed = 2;
		private const uint cuDriveNotReady = 3;
		private const uint cuDriveUnknownFs = 4;
		private const uint cuDriveNoBin = 5;
		private const uint cuDriveFail = 0x8000ffff + 6;
		private const string csRecycleBin = "::{645FF040-5081-101B-9F08-00AA002F954E}";
		private const int ciSsfBITBUCKET = 10;

		internal const int ciVerVista  = 6;
		internal const int ciSmallIcon = 16;
		internal const string csFreeIconText = "FreeIcon";

		/// <summary>
		/// Per-drive results keyed by drive letter; entries are reused across queries and must be
		/// touched only while mDcInfo is held.
		/// </summary>
		private Dictionary<char, RecycleBinInfo> dcInfo = new Dictionary<char, RecycleBinInfo>();

		// Shell 関連
		internal uint uRegId = 0;
		internal static ufInfo oUfInfo = null;

		// -- Mutex 関係 ---

		private Mutex mDcInfo = new Mutex();  // .dcInfo
		private Mutex mTmQuery = new Mutex();

		// ---- アイコン生成 ----

		internal string sTitleDrive = "";
		internal Icon oIconEmpty = null;
		internal Icon oIconNotEmpty = null;

		/// <summary>
		/// Totals over all drives, reset and summed again on each QueryAndSetNotify.
		/// </summary>
		private RecycleBinInfo oBinAll = new RecycleBinInfo();
		private List<FileSystemWatcher> loWatcher = new List<FileSystemWatcher>();

		internal Mutex  mUfRecyBin = new Mutex();

		internal TimeSpan[] tsMenuClear = new TimeSpan[ciClearDateMax];
		internal DateTime[] dtClearNew  = new DateTime[ciClearDateMax];
		internal DateTime[] dtClearOld  = new DateTime[ciClearDateMax];
		/// <summary>
		/// Folder names tried in this order on each drive root; the first that exists is the one
		/// queried and watched.
		/// </summary>
		internal string[]   saRecycleBin= { "$RECYCLE.BIN", "RECYCLER", "RECYCLED" };

		internal CultureInfo oCulInfo = new CultureInfo("ja-JP", false);
		internal bool bExistOld = false, bExistSmall = false, bExistFree = false;
		internal TimeSpan tsExistOld;
		internal static bool bDateFormatAgo;
		
		internal static Bitmap[] oaIconBmp;
		internal static int iMenuLucidDigit = 0;
		internal static bool bMouseEnter = false;
		internal static EClick[] eaClick;
		internal static EClick[] eaInfoClick;
		internal static string[] saDateUnit;

		private static IntPtr pwrHandle;
		private static bool bSessionLocked = false;

		// ---- Settings 同期 ----------

		private Process procDt = null;

		// -- free icon用のフィールド ---

		private static Font oIconFontDiv = null;  // 0.2 によるフォント
		private static Font oIconFontManyDiv = null;

		private DateTime dtQueryLast = DateTime.MinValue;

		private IntPtr pidlRecyBin = IntPtr.Zero;
		private NativeMethods.SHChangeNotifyEntry oNotifyEntry = 
			new NativeMethods.SHChangeNotifyEntry{ pIdl = IntPtr.Zero };

		/// <summary>
		/// Largest nonnegative FreeSpace found in the last query and the drive letter it came from;
		/// '\0' means no drive reported free space.
		/// </summary>
		private long lFreeMax = 0;
		private char cFreeMax = '\0';
		/// <summary>
		/// Only used in the development environment to log private memory growth per query.
		/// </summary>
		private int iMemCount = 0;
		private long lMemSize = 0;
		private long lMemSizeIni = 0;

		private static dynamic oRecycleBin;
		private Dictionary< char, List< BinItem >> dcBinDate = new Dictionary<char,List<BinItem>>();
		private bool bRecyBinDisabled = false;
		private ToolStripMenuItem tsmiAbout;
		private IntPtr hIcon = IntPtr.Zero;
		private bool bExistOldPrev = false;
		private bool bDivTenPrev = false, bDivTenPrevFree = false;
		private string sIconNum, sIconNumFree;
		private bool bEmptyPrev = false;

		private DateTime dtNextMove = DateTime.Now.AddMilliseconds(Param.dMouseMoveDelay);
		internal Point oMouseLoc = new Point(-1, -1);
		private static DateTime dtSuspend;
		private Point oMousePoint = new Point(0, 0);
		private Point oCursorPoint = new Point(0, 0);

		internal Mutex mTmAgo = new Mutex();
		private object oSourceControl;
		private string sOverWinFree, sOverWinInfo;
		private Bitmap oBmpPixcel = new Bitmap(1, 1);
		private Graphics oGrpPixcel;
		private bool bTranspFree = false, bTranspInfo = false;

		private Util.RegWatcher oRgwWallPaper;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer tmQuery;
		internal System.Windows.Forms.ContextMenuStrip ctMenuStrip;
		internal System.Windows.Forms.NotifyIcon niIcon;
		internal System.Windows.Forms.Timer tmHere;
		internal System.Windows.Forms.PictureBox pbIcon;
		internal System.Windows.Forms.Timer tmRecover;
		internal System.Windows.Forms.Timer tmExistOld;
		private System.Windows.Forms.Timer tmAgo;
		private System.Windows.Forms.ToolStripMenuItem dummyToolStripMenuItem;
		private System.Windows.Forms.Timer tmWallPaper;
		private System.Windows.Forms.Timer tmTransp;
		private System.Windows.Forms.Timer tmProcDt;

		/// <summary>
		/// bError stays true until the last statement, so any early return (for example a bad
		/// external icon path) reports failure to the caller.
		/// </summary>
		public ufRecycleBinC(out bool bError)
		{
			bError = true;

			InitializeComponent();

			oUfRecycleBinC = this;

			MsgBoxA.MBTitleDefault = sMyName;

			PrepareDpi();
			// The menu digit count is 2 when the extended-digit option is on, otherwise 1.
			iMenuLucidDigit = Param.bMenuExDigit ? 2 : 1;
			saDateUnit = new string[]{ Param.clText.Month, Param.clText.Day, 
				Param.clText.Hour, Param.clText.Minute, Param.clText.Second };

			tmRecover.Interval = Param.iRecoverInterval;
			tmRecover.Enabled = Param.bRecoverOn;
			tmWallPaper.Interval = ciWallPaperDelay;

			// --- free icon 設定 ---
			oGrpPixcel = Graphics.FromImage(oBmpPixcel);

			// --- 各種設定 ---

			Util.bMenuShortCut = Param.bMenuShortCut;

			oStrFormat.Alignment = StringAlignment.Center;

			// Japanese era calendar for date text built with oCulInfo.
			oCulInfo.DateTimeFormat.Calendar = new JapaneseCalendar();
			SetDateFormatAgo();

			SetExist();


			// .Font プロパティが null だとキャッシュが取られない
			foreach(Param.clFont oFont in new Param.clFont[]{
				Param.oInfoFont, Param.oIconFont, Param.oIconFontMany, 
				oFreeIcon.clFont, oFreeIcon.clFontMany })
			{
				// Each font is rebuilt from family, size and style so that its .Font cache is set
				// before first use.
				oFont.Font = new Font(oFont.Family, oFont.Size, oFont.Style);
			}

			// --- クリックイベント設定 ---

			eaClick = new EClick[]{
				Param.eClickLeft, Param.eClickRight, Param.eClickMiddle,
				Param.eClickX1, Param.eClickX2 };

			// Same button order as eaClick (left, right, middle, X1, X2) so both arrays share one
			// index per mouse button.
			eaInfoClick = new EClick[]{
				Param.eInfoClickLeft, Param.eInfoClickRight, Param.eInfoClickMiddle,
				Param.eInfoClickX1, Param.eInfoClickX2 };

			SetMouseEnterEnable();

			// --- icon ファイル読み込み ----

			string sErrText = "";
			// Colour depth of the screen holding the form, passed to icon extraction so a matching
			// image is chosen.
			int iBitPerPixcel = Screen.FromControl(this).BitsPerPixel;

			// Only the two external icons (ExtA and the slot after it) come from ini settings; the
			// first extraction error aborts construction with bError still true.
			for(int iExt = 0 ; iExt < 2 ; ++iExt)
			{
				oaResIcon[(int)ResIcon.ExtA + iExt] = Util.ExtractIconExeDllIco(
					Param.saIconExt[iExt], Param.iaIconIdxExt[iExt],
					ciSmallIcon, iBitPerPixcel, out sErrText);

				if(sErrText != "")
				{
					MsgBoxA.MBox(sErrText + "\n\nini の記述に誤りがある可能性があります。");
					return;
				}
			}

			oaIconBmp = new Bitmap[oaResIcon.Length];
			// Target bitmap side is the 16-pixel small icon scaled for DPI; for example 24 at 144
			// DPI if DpiScl scales by dpi/96.
			int iSize = RecycleBinC.DpiScl(ciSmallIcon);

			for(int iIcon = 0 ; iIcon < oaResIcon.Length ; ++iIcon)
			{
				Icon oIcon = oaResIcon[iIcon];

				if(oIcon.Size.Width == iSize)
				{
					oaIconBmp[iIcon] = oIcon.ToBitmap();
				}
				else
				{
					oaIconBmp[iIcon] = new Bitmap(
						oaResIcon[iIcon].ToBitmap(), new Size(iSize, iSize));  // Bitmap.MakeTransparent() が効かないので不適用。
				}
			}

			StartWatchWallPaper();
			sTitleDrive = sGetTitleDrive();

			oUfInfo = new ufInfo();
			oUfSettings = new ufSettings();

			QueryAndSetNotify();

			// The size query also runs when remaining-count display is on or bNumRemain() asks for
			// it.
			if(Param.eShowRemain != CheckState.Unchecked || bNumRemain())
			{
				QuerySizeAndSetNotify();
			}

			SetCtMenuStripSize();

			int iSessionId;
			pwrHandle = SuspendResume.RegisterNotification(this.OnSuspendResume, RecycleBinC.bDevEnv, out iSessionId);
			oHere.oUfRecyBin = this;

			string sTitle = csFreeIconText;
			// A nondefault ini file name is appended to the window title; the compare ignores case
			// by lowering both sides.
			if(Param.sIniFile.ToLower() != RecycleBinC.sAppName.ToLower() + ".ini")
			{
				sTitle += " " + Param.sIniFile;
			}
			Text = sTitle;

			if(Param.sOpenSettings != null)
			{
				oUfSettings.OpenSettings(Param.sOpenSettings);
			}

			bError = false;
		}

		/// <summary>
		/// An empty source path is stored as null, and the wallpaper watcher is reset only when the
		/// stored path actually changes.
		/// </summary>
		internal static void UpdateWallPaperPath()
		{
			string sWallPaper1 = sWallPaper;
			string sWallPaper2 = Util.sWallPaperSourcePath();
			sWallPaper = sWallPaper2 == "" ? null : sWallPaper2;

			if(sWallPaper != sWallPaper1)
			{
				SetFswWallPaper();
			}
		}

		internal void SetExist()
		{
			// The menu period list is parsed first, then the optional thresholds; a failed
			// old-item period shows a message and skips the size checks that follow.
			SetClearTimeSpanList(Param.sMenuObject, out Param.iMenuObject, oUfRecycleBinC.tsMenuClear);

			if(Param.bExistOld)
			{
				DateTime dtNow = DateTime.Now;
				DateTime dt = DateTime.MinValue;
				
				if(!Util.bAgo1(Param.sExistOld, dtNow, ref dt))
				{
					MsgBoxA.MBox("Error in SetClearDateList(): sAgo1(sExistOld): " + Param.sExistOld);
					return;
				}

				// tsExistOld is the span from the parsed point in time to now, so it can be
				// subtracted from any later DateTime.Now.
				tsExistOld = dtNow - dt;
			}

			if(Param.bExistSmall)
			{
				string sUnit;
				double d;
				if(Param.ParseSize(Param.sExistSmall, out sUnit, out d))
				{
					Param.dExistSmall = d;
				}
				else
				{
					// An unparsable size turns the option off instead of keeping a stale
					// threshold.
					Param.bExistSmall = false;
				}
			}

			if(Param.bExistFree)
			{
				string sUnit;
				double d;
				if(Param.ParseSize(Param.sExistFree, out sUnit, out d))
				{
					Param.dExistFree = d;
				}
				else
				{
					Param.bExistFree = false;
				}
			}
		}

		/// <summary>
		/// Each comma item is turned into a span back from now; entries past ciClearDateMax are
		/// reported and then ignored, so iMenu never exceeds 32.
		/// </summary>
		internal void SetClearTimeSpanList(string sMenu, out int iMenu, TimeSpan[] tsaMenu)
		{
			string[] saMenu = sMenu.Split(',');
			
			if(saMenu.Length > ciClearDateMax)
			{
				MsgBoxA.MBox("Error in sClear: Too many menus specified.");
			}

			iMenu = Math.Min(saMenu.Length, ciClearDateMax);

			DateTime dtNow = DateTime.Now;
			DateTime dt = DateTime.MinValue;

			int j = 0;
			for(int i = 0 ; i < iMenu ; ++i)
			{
				// On the first unparsable item a message is shown and parsing stops, leaving later
				// slots of tsaMenu as they were.
				if(!Util.bAgo1(saMenu[i], dtNow, ref dt))
				{
					MsgBoxA.MBox("Error in SetClearDateList(): sAgo1: " + saMenu[i]);
					return;
				}

				tsaMenu[j] = dtNow - dt;
				++j;
			}
		}

		/// <summary>
		/// When hiding, the current location is copied to oFreeIcon first, but only while the
		/// window is still visible (opacity not zero).
		/// </summary>
		internal void FreeIcon(bool bFree)
		{
			if(bFree)
			{
				Show();
				Opacity = 1;
			}
			else
			{
				if(Visible) oFreeIcon.Location = Location;
				Opacity = 0;
				Hide();
			}
		}

		/// <summary>
		/// Visibility is read from Opacity, so a form hidden with Opacity 0 reads as not visible.
		/// Assigning any value sets Opacity to 1.
		/// </summary>
		internal new bool Visible
		{
			get
			{
				return Opacity != 0;
			}
			
			set
			{
				Opacity = 1;
			}
		}

		internal void PrepareIcon()
		{
			// Empty and not-empty icons are shared entries of oaResIcon and are not disposed here.
			oIconEmpty = oaResIcon[(int)Param.eIconEmpty];
			oIconNotEmpty = oaResIcon[(int)Param.eIconNotEmpty];

			// ---- アイコン上の数字のフォント ---- 

			if(oIconFontDiv != null)  // Font は、シリアライズ可能。
			{
				oIconFontDiv.Dispose();
				oIconFontManyDiv.Dispose();
				oIconFontDiv = null;
				oIconFontManyDiv = null;
			}

			if(Param.bDivTen)
			{
				// XOR toggles the configured style bits: with a Bold base font and Bold as
				// eDivTenStyle, the divided font is regular.
				oIconFontDiv = new Font(Param.oIconFont.Font, Param.oIconFont.Style ^ Param.eDivTenStyle);
				oIconFontManyDiv = new Font(Param.oIconFontMany.Font, Param.oIconFontMany.Style ^ Param.eDivTenStyle);
			}

			if( !Param.bFreeIcon )
			{
				return;
			}

			// ---- free icon ----

			Size oSize = oHere.eState != oHere.EState.Idle ? oHere.oIconSize : oFreeIcon.Size;

			PrepFreeIconBmp(ref oFreeIcon.oBmpEmpty, oFreeIcon.eEmpty, oSize);
			PrepFreeIconBmp(ref oFreeIcon.oBmpNotEmpty, oFreeIcon.eNotEmpty, oSize);

			int iSize = oSize.Width;
			pbIcon.Size = oSize;

			oFreeIcon.Font = oFreeIcon.clFont.Font;
			oFreeIcon.FontMany = oFreeIcon.clFontMany.Font;

			// ---- アイコン上の数字のフォント ---- 

			if(oFreeIcon.Font != null)  // Font は、シリアライズ可能。
			{
				oFreeIcon.Font.Dispose();
				oFreeIcon.FontMany.Dispose();
				oFreeIcon.Font = null;
			}

			// Font sizes are scaled from a 16-pixel base; a 32-pixel free icon with a 9 pt font
			// gives 18 pt.
			float fSize = iSize / 16.0f;
			float fNewSize = oFreeIcon.clFont.Size * fSize;

			oFreeIcon.Font = new Font(oFreeIcon.clFont.Family, fNewSize, oFreeIcon.clFont.Style);

			fNewSize = oFreeIcon.clFontMany.Size * fSize;
			oFreeIcon.FontMany = new Font(oFreeIcon.clFontMany.Family, fNewSize, oFreeIcon.clFontMany.Style);

			if(oFreeIcon.FontDiv != null)  // Font は、シリアライズ可能。
			{
				oFreeIcon.FontDiv.Dispose();
				oFreeIcon.FontDiv = null;
				oFreeIcon.FontManyDiv.Dispose();
				oFreeIcon.FontManyDiv = null;
			}

			if(oFreeIcon.bDivTen)
			{
				oFreeIcon.FontDiv = new Font(oFreeIcon.Font, oFreeIcon.Font.Style ^ Param.eDivTenStyle);
				oFreeIcon.FontManyDiv = new Font(oFreeIcon.FontMany, oFreeIcon.FontMany.Style ^ Param.eDivTenStyle);
			}
		}

		/// <summary>
		/// The previous bitmap is disposed before the new one is assigned, so callers pass the
		/// field that owns it.
		/// </summary>
		private void PrepFreeIconBmp(ref Bitmap oBmp, ResIcon eIcon, Size oSize)
		{
			if(oBmp != null)
			{
				oBmp.Dispose();
			}

			int iBitPerPixcel = Screen.FromControl(this).BitsPerPixel;
			// Icons from ExtA onward are extracted again from file at the target width, are owned
			// here and are disposed at the end; lower entries are shared and kept.
			bool bIco = eIcon >= ResIcon.ExtA;
			Icon oIcon;

			if(!bIco)
			{
				oIcon = oaResIcon[(int)eIcon];
			}
			else
			{
				int iExt = (int)eIcon - (int)ResIcon.ExtA;
				string sErrText;
				oIcon = Util.ExtractIconExeDllIco(
					Param.saIconExt[iExt], Param.iaIconIdxExt[iExt],
					oSize.Width, iBitPerPixcel, out sErrText);

				if(sErrText != "")
				{
					MsgBoxA.MBox(sErrText);
				}
			}

			// 256-pixel icons go through GetBmpLargeIcon; other sizes are drawn and then resized
			// to oSize.
			if(oIcon.Width == 256)
			{
				string sErrText;
				oBmp = Util.GetBmpLargeIcon(oIcon, out sErrText);

				if(oBmp == null)
				{
					MsgBoxA.MBox("Error in PrepareIcon():\n" + sErrText);
				}
			}
			else
			{
				using(Bitmap oIconBmp = oIcon.ToBitmap())
				{
					oBmp = new Bitmap(oIconBmp, oSize);
				}
			}

			if(bIco)
			{
				oIcon.Dispose();
			}
		}

		// ---- クエリと registration -------------------

		internal void ShNotifyRegister(bool bRegister)
		{
			// Registering needs uRegId 0 and deregistering needs it nonzero; any other call only
			// shows a message.
			if(  bRegister &&   uRegId != 0 ||
				!bRegister && uRegId == 0)
			{
				MsgBoxA.MBox("Error in ShNotifyRegister(): uRegisterId: " + uRegId.ToString());
				return;
			}

			if(!bRegister)
			{
				if(!NativeMethods.SHChangeNotifyDeregister(uRegId))
				{
					MsgBoxA.MBox("Error in ShNotifyRegister(): SHChangeNotifyDeregister().");
				}
				uRegId = 0;
			}
			else
			{
				// The folder ID list is fetched once and kept in oNotifyEntry, so later
				// registrations reuse it.
				if(oNotifyEntry.pIdl == IntPtr.Zero)
				{
					int iResult = NativeMethods.SHGetSpecialFolderLocation(
						IntPtr.Zero, NativeMethods.CSIDL.CSIDL_DESKTOP, ref pidlRecyBin);
		
					if(iResult != 0) 
					{
						MsgBoxA.MBox("Error in ShNotifyRegister():" + "\n" + 
							"SHGetSpecialFolderLocation(): " + "hResult: 0x" + iResult.ToString("X8"));
						return;
					}

					oNotifyEntry.pIdl = pidlRecyBin;
					oNotifyEntry.Recursive = true;
				}

				NativeMethods.SHCNE e1 = NativeMethods.SHCNE.SHCNE_CREATE;
				NativeMethods.SHCNE e2 = NativeMethods.SHCNE.SHCNE_DELETE;
 
				NativeMethods.SHCNE e3 = NativeMethods.SHCNE.SHCNE_MKDIR;	// フォルダの作成
				NativeMethods.SHCNE e4 = NativeMethods.SHCNE.SHCNE_RMDIR;	// フォルダの削除

				// Shell events arrive as window message WM_SHELLNOTIFY, which is 1025 (WM_USER +
				// 1), sent to this form's handle; a zero ID means registration failed.
				uRegId = NativeMethods.SHChangeNotifyRegister(this.Handle, NativeMethods.SHCNRF.ShellLevel,
					e1 | e2 | e3 | e4, WM_SHELLNOTIFY, 1, ref oNotifyEntry);

				if(uRegId == 0)
				{
					MsgBoxA.MBox("Error in ShNotifyRegister(): SHChangeNotifyRegister().");
					return;
				}
			}
		}

		internal void QueryAndSetNotify()
		{
			// The interlocked flag drops a call made while another is running. A call from a
			// worker thread clears the flag and runs again on the UI thread through Invoke.
			if(System.Threading.Interlocked.CompareExchange(ref iQueryAndSetNotify, 1, 0) == 1) return;

			if(this.InvokeRequired)
			{
				System.Threading.Interlocked.Exchange(ref iQueryAndSetNotify, 0);
				this.Invoke(new dlgVoid(QueryAndSetNotify));
				return;
			}

			if(RecycleBinC.bDevEnv)
			{
				AppInfo.Process.Refresh();
				this.lMemSize = AppInfo.Process.PrivateMemorySize64;

				if(this.iMemCount == 0)
				{
					this.lMemSizeIni = this.lMemSize;
				}

				ufDebug.Write(string.Format("QueryAndSetNotify() {0:#,0}、{1:#,0.00}、増加 {2:#,0.00}", 
					this.iMemCount, this.lMemSize / 1048576.0, (this.lMemSize - this.lMemSizeIni) / 1048576.0), 
					"MM/dd HH:mm:ss ");

				++this.iMemCount;
			}

			// Held for the whole rebuild so no other thread sees dcInfo half updated; the finally
			// block releases it and clears the flag even on an exception.
			mDcInfo.WaitOne();
			try
			{
				// Watchers and device notifications are rebuilt by the per-drive queries that
				// follow.
				DisposeWatcher();
				UnregDeviceNotification();

				oBinAll.Info.uItems = 0;
				oBinAll.Info.uSize = 0;
				oBinAll.FreeSpace = 0;
				oBinAll.DriveSize = 0;

				lFreeMax = 0;
				cFreeMax = '\0';

				DateTime dtNow = DateTime.Now;
				DriveInfo[] oaDrive = DriveInfo.GetDrives();

				if(Param.eDriveMode == DriveMode.DriveAll)
				{
					for(int i = 0 ; i < oaDrive.Length ; ++i)
					{
						// oaDrive[i].RootDirectory.FullName が見つからなくなるケース
						// CD-ROM、リムーバブルディスク

						QueryAndSetNotify(oaDrive[i]);
					}
				}
				else if(Param.eDriveMode == DriveMode.DriveSpec)
				{
					// Only the first character of each comma item is used as the drive letter;
					// with bReportFail a drive that is not found gets an entry with
					// cuDriveNotFound.
					foreach(string sDrive in Param.sDriveSpec.Split(','))
					{
						char c = sDrive[0];
						bool bFind = false;

						for(int i = 0 ; i < oaDrive.Length ; ++i)
						{
							DriveInfo oDrive = oaDrive[i];
							if(oDrive.Name[0] == c)
							{
								bFind = true;
								QueryAndSetNotify(oDrive);
								break;
							}
						}

						if(Param.bReportFail && ! bFind)
						{
							RecycleBinInfo oBin = new RecycleBinInfo();
							oBin.hResult = cuDriveNotFound;
							dcInfo[c] = oBin;
						}
					}
				}
				else if(Param.eDriveMode == DriveMode.DriveExcl)
				{
					// Exclusion mode queries every drive whose letter matches no item of
					// sDriveSpec.
					for(int i = 0 ; i < oaDrive.Length ; ++i)
					{
						DriveInfo oDrive = oaDrive[i];

						bool bFind = false;
						foreach(string sDrive in Param.sDriveSpec.Split(','))
						{
							if(oDrive.Name[0] == sDrive[0])
							{
								bFind = true;
								break;
							}
						}

						if( ! bFind)
						{
							QueryAndSetNotify(oDrive);
						}
					}
				}

				// Items and size are summed only for drives whose hResult is 0. Free space and
				// drive size are summed whenever they are not the -1 failure value.
				foreach(KeyValuePair<char, RecycleBinInfo> oKv in dcInfo)
				{
					RecycleBinInfo oBin = oKv.Value;

					if(oBin.hResult == 0)
					{
						oBinAll.Info.uItems += oBin.Info.uItems;
						oBinAll.Info.uSize += oBin.Info.uSize;
					}

					if(oBin.FreeSpace >= 0)
					{
						oBinAll.FreeSpace += oBin.FreeSpace;

						// Strict comparison, so a drive with equal free space does not replace the
						// one already chosen.
						if(oBin.FreeSpace > lFreeMax)
						{
							cFreeMax = oKv.Key;
							lFreeMax = oBin.FreeSpace;
						}
					}

					if(oBin.DriveSize >= 0)
					{
						oBinAll.DriveSize += oBin.DriveSize;
					}
				}

				QueryDateDelete();
				{
					bool b = false;
					if(Param.eIconNum != IconNum.None && Param.bExistOld)
					{
						// Old items exist when the oldest deletion is earlier than now minus
						// tsExistOld.
						DateTime dt1 = dtNow - tsExistOld;
						b = oBinAll.DateMin < dt1;

						if(!b && oBinAll.DateMin != DateTime.MaxValue)
						{
							tmExistOld.Stop();
							// Otherwise the timer is set to fire when the oldest item becomes old.
							// With a 7-day span and the oldest item 5 days old, the interval is
							// 172,800,000 ms. Values above int.MaxValue (about 24.8 days) are
							// clamped, and a nonpositive value runs the tick at once.
							double d = (tsExistOld - (dtNow - oBinAll.DateMin)).TotalMilliseconds;
							int i = d > 0x7fffffff ? 0x7fffffff : (int)d;

							if(i <= 0)
							{
								tmExistOld_Tick(tmExistOld, null);
							}
							else
							{
								tmExistOld.Interval = i;
								tmExistOld.Start();
							}
						}
					}

	                this.bExistOld = b;
	            }

			    {
	                bool b = false;
					if(Param.bExistSmall)
					{
						RecycleBinInfo oBin = null;
						double d = Param.dExistSmall;

						foreach(KeyValuePair<char, RecycleBinInfo> oKv in dcInfo)
						{
							oBin = oKv.Value;
							if(oBin.hResult != 0) continue;

							double dSizerBin = oBin.Info.uSize;

							lock(oLock)
							{
								CBitBucketVolume oBitBu;
								// Only drives whose bin is not set to delete at once and that have
								// a positive maximum capacity are tested; the capacity is scaled
								// by 1024*1024 to compare with the byte size.
								if(dcBinSize.TryGetValue(oKv.Key, out oBitBu) && oBitBu.NukeOnDelete == 0 && oBitBu.MaxCapacity > 0)
								{
									double dMB = oBitBu.MaxCapacity * 1024.0 * 1024.0;
									double dMB2 = dMB - dSizerBin;

									// A negative setting is a fraction of capacity. With capacity
									// 1000 MB and -0.1, the flag is set when under 100 MB of bin
									// space remains. A positive setting is an absolute byte
									// amount.
									b = d < 0 ? dMB2 < dMB * -d : dMB2 < d;

									if(b) break;
								}
							}
						}
					}

					bExistSmall = b;
				}

				{
					bool b = false;
					if(Param.bExistFree)
					{
						RecycleBinInfo oBin = null;
						double d = Param.dExistFree;

						foreach(KeyValuePair<char, RecycleBinInfo> oKv in dcInfo)
						{
							oBin = oKv.Value;
							if(oBin.hResult != 0) continue;

							long lDrive = oBin.DriveSize;
							double dFrdBin = oBin.FreeSpace;

							// Same convention for free space: with -0.05 on a 500 GB drive, the
							// flag is set below 25 GB free.
							b = d < 0 ? dFrdBin < (lDrive * -d) : dFrdBin < d;

							if(b) break;
						}
					}

					bExistFree = b;
				}

				dtQueryLast = DateTime.Now;
				Param.uDefectVal[(int)DefectVal.QueryTotal]++;
			}
			finally
			{
				// Also when the query throws, so that later queries are not locked out.
				mDcInfo.ReleaseMutex();
				System.Threading.Interlocked.Exchange(ref iQueryAndSetNotify, 0);
			}

			// Each completed query restarts the recovery timer's full interval.
			if(tmRecover.Enabled)  // 復活タイマーを再始動する
			{
				tmRecover.Stop();
				tmRecover.Start();
			}
		}

		/// <summary>
		/// Fills or updates the dcInfo entry for one drive and, unless bPriorityUse is set, adds a
		/// watcher for it. Each failing check stores its code in hResult and returns.
		/// </summary>
		private void QueryAndSetNotify(DriveInfo oDrive)
		{
			char cDrive = oDrive.Name[0];

			RecycleBinInfo oBin;
			if(!dcInfo.TryGetValue(cDrive, out oBin))
			{
				oBin = new RecycleBinInfo();
				dcInfo.Add(cDrive, oBin);
			}

			try
			{
				// Checked shows total free space on the volume; otherwise the free space available
				// to the current user is used. -1 marks a read failure and keeps the drive out of
				// the free-space total.
				oBin.FreeSpace = Param.clSpace.eShow == CheckState.Checked ? 
					oDrive.TotalFreeSpace : oDrive.AvailableFreeSpace;
			}
			catch
			{
				oBin.FreeSpace = -1;
			}

			try
			{
				oBin.DriveSize = oDrive.TotalSize;
			}
			catch
			{
				oBin.DriveSize = -1;
			}

			try
			{
				oBin.DrvType = oDrive.DriveType;
			}
			catch
			{
				oBin.DrvType = DriveType.Unknown;
				return;
			}

			if(oDrive.DriveType != DriveType.Fixed)
			{
				oBin.hResult = cuDriveNotFixed;
				return;
			}

			if(!oDrive.IsReady)
			{
				oBin.hResult = cuDriveNotReady;
				return;
			}

			// Reading DriveFormat only checks that the file system can be identified; the value
			// itself is not used.
			try { string sFormat = oDrive.DriveFormat; }  // NTFS (未使用) FAT32, FAT, exFAT など
			catch
			{
				oBin.hResult = cuDriveUnknownFs;
				return;
			}

			string sFullName = oDrive.RootDirectory.FullName;

			if(!sFullName.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				sFullName += Path.DirectorySeparatorChar;
			}

			if(oBin.DrvType == DriveType.Fixed)
			{
				bool bFind = false;
				string sDir = "";

				foreach(string sRecyclBin in saRecycleBin)
				{
					sDir = Path.Combine(sFullName, sRecyclBin);

					if(Directory.Exists(sDir))
					{
						bFind = true;
						break;
					}
				}

				if(! bFind)
				{
					oBin.hResult = cuDriveNoBin;
				}

				if(!Param.bPriorityUse)
				{
					FileSystemWatcher oFsw = new FileSystemWatcher();

					// With a bin folder, file and folder name changes are watched inside it
					// recursively. Without one, only the drive root is watched for the bin folder
					// being created, with the name chosen by OS major version.
					if(bFind)
					{
						oFsw.Path = sDir;
						oFsw.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName;
						oFsw.IncludeSubdirectories = true;
						oFsw.Filter = "";
					}
					else
					{
						oFsw.Path = sFullName;
						oFsw.NotifyFilter = NotifyFilters.DirectoryName;
						oFsw.IncludeSubdirectories = false;
						oFsw.Filter = Environment.OSVersion.Version.Major >= ciVerVista 
							? "$RECYCLE.BIN" : "RECYCLER";
					}

					oFsw.Changed += new FileSystemEventHandler(oFsw_Changed);
					oFsw.Created += new FileSystemEventHandler(oFsw_Changed);
					oFsw.Deleted += new FileSystemEventHandler(oFsw_Changed);
					oFsw.Error += new ErrorEventHandler(oFsw_Error);

					// Events are marshalled to this form's thread, so handlers can touch UI and
					// shared fields without Invoke.
					oFsw.SynchronizingObject = this;
					oFsw.EnableRaisingEvents = true;

					loWatcher.Add(oFsw);
				}

				if(bFind)
				{
					// cbSize must be set to the structure size before SHQueryRecycleBin, and the
					// HRESULT it returns replaces any earlier code.
					oBin.Info.cbSize = Marshal.SizeOf(oBin.Info);
					oBin.hResult = NativeMethods.SHQueryRecycleBin(oDrive.Name, ref oBin.Info);
				}
			}
		}

		/// <summary>
		/// Each character of sDrive is a drive letter; the first watcher whose path starts with
		/// that root is disposed. The mutex is released at the end in both cases, so a caller that
		/// passes true hands its hold over to this method.
		/// </summary>
		private void QueryRemoveRcvd(string sDrive, bool bLocked)
		{
			if(! bLocked)
			{
				mDcInfo.WaitOne();
			}

			foreach(char c in sDrive)
			{
				if(dcInfo.ContainsKey(c))
				{
					string sDrvRt = c.ToString() + ":\\";

					for(int i = 0 ; i < loWatcher.Count ; ++i)
					{
						if(loWatcher[i].Path.StartsWith(sDrvRt))
						{
							DisposeWatcher(i);
							break;
						}
					}

					UnregDeviceNotification(c);
				}
			}

			mDcInfo.ReleaseMutex();
		}
	}
}
