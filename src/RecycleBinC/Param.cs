/*
 * Holds the program's settings as static fields with built-in defaults, loads them from a UTF-8
 * INI file and writes them back. The whole file is kept as a list of lines. Reading validates each
 * key and stops at the first bad value, returning an error message that names the section, key and
 * value. Writing rewrites only the keys this class owns and keeps other lines in place.
 * Command-line options are applied by a separate parser that shares the same converters.
 * SetDefault must run before reading, because reading fills font objects that SetDefault creates.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using Library;
using System.Diagnostics;
using Microsoft.Win32;

namespace RecycleBinC {
internal static class Param {
	/// <summary>
	/// Section and key names as they appear in the INI file. csGeneral and csStgs are used as
	/// section names, and csStgs is also used as a key inside its own section.
	/// </summary>
	const string csGeneral = "General";
	const string csStgs = "Settings";
	const string csCreate = "Create";
	const string csVersion = "Version";
	const string csUpdate = "LastUpdate";
	const string csUser = "User";
	const string csTimeInfo = "TimeInfoDisplay";
	const string csQueryDelay = "QueryDelay";
	const string csIconExt = "IconExternal";
	const string csDefectRecover = "DefectRecover";
	const string csMouseMoveDelay = "MouseMoveDelay";
	const string csShellCtrl = "ShellControl";
	const string csUndelete = "Undelete";
	const string csClearLast = "ClearLast";
	const string csClearNew = "ClearDeleteNew";
	const string csFreeIconG = "FreeIconG";
	const string csDebug = "Debug";

	const string csSettings = "Settings";
	const string csDriveMode = "DriveMode";
	const string csDriveSpec = "DriveSpec";
	const string csFreeSpace = "FreeSpace";
	const string csIcon = "Icon";
	const string csIconFont = "IconFont";
	const string csIconFontMany = "IconFontMany";
	const string csFreeIconFont = "FreeIconFont";
	const string csFreeIconFontM = "FreeIconFontM";
	const string csClick = "Click";
	const string csDivTenStyle = "DivTenStyle";
	const string csEdge = "Edge";
	const string csInfoFont = "InfoFont";
	const string csInfoBgColor = "InfoBgColor";
	const string csInfoPos = "InfoPosition";
	const string csInfoGeneral = "InfoGeneral";
	const string csSizeFmt = "SizeFormat";
	const string csDateFmt = "DateFormat";
	const string csFreeIconS = "FreeIconS";
	const string csOldSmallFree = "OldSmallFree";
	const string csInfoText = "InfoText";
	const string csMenuGeneral = "MenuGeneral";
	const string csMenuObject = "MenuObject";
	const string csMenuShow = "MenuShow";
	const string csMenuOrder = "MenuOrder";
	const string csIgnoreWin = "IgnWin";
	const string csAbout = "About";
	const string csScreenDpi = "ScreenDpi";

	const bool cbError = false;
	internal const int ciResIcon = -1;
	/// <summary>
	/// Lower bound on the free icon's side length, checked when reading the FreeIconS key and the
	/// -freeicon option; both checks use 256 as the upper bound.
	/// </summary>
	internal const int ciIconMin = 16;
	internal const int ciIconMax = 256;
	/// <summary>
	/// bDriveLetters accepts only characters found in this string, after trimming and upper-casing
	/// each item.
	/// </summary>
	internal const string csAtoZ = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
	/// <summary>
	/// Upper limit on IgnWin000, IgnWin001 and later keys; reading stops at this count and so does
	/// the cleanup of leftover keys when writing.
	/// </summary>
	internal const int ciIgnoreWinMax = 256;

	//INI
	internal static DriveMode eDriveMode = DriveMode.DriveAll;
	/// <summary>
	/// Comma-separated, upper-case, duplicate-free drive letters as produced by bDriveLetters, for
	/// example "C,D". Reading fails if this is still empty while eDriveMode is anything other than
	/// DriveAll.
	/// </summary>
	internal static string sDriveSpec = "";
	internal static bool bBinEach = false;
	internal static bool bReportFail = false;
	internal static bool bNotConfirm = false;
	internal static ResIcon eIconEmpty   = ResIcon.Cyan;
	internal static ResIcon eIconNotEmpty = ResIcon.Cyan;
	internal static bool bShowSize = true;
	internal static SizeFmt eSizeFmt = SizeFmt.Lucid;
	internal static DateFmt eDateFmt = DateFmt.Ago;
	internal const int ciIconExt = 2;
	/// <summary>
	/// Entry 0 maps to the IconExternalA key and entry 1 to IconExternalB. Each holds an icon file
	/// path, with the matching index in iaIconIdxExt.
	/// </summary>
	internal static string[] saIconExt    = new string[ciIconExt];
	internal static int[] iaIconIdxExt    = new int[ciIconExt];
	/// <summary>
	/// These stay null until SetDefault creates them; bReadIniFile writes into them, so reading
	/// before SetDefault would fail.
	/// </summary>
	internal static clFont oIconFont, oIconFontMany, oInfoFont;
	internal static Color oInfoBgColor = SystemColors.Control;
	internal static EInfo eInfoDesktop = EInfo.BottomMost | EInfo.AutoColor;
	internal static Color oDesktopFontColor = Color.White;
	internal static Color oInfoTransp = Color.DarkGray;
	internal static int iIconMany = 100;
	internal static string sIconMany = "M";
	/// <summary>
	/// Milliseconds; reading rejects values below 10 or above 60000, and that check also runs
	/// against the default when the key is absent.
	/// </summary>
	internal static int iQueryDelay    = 1000;
	internal static double dMouseMoveDelay = 300d;
	/// <summary>
	/// All three must be positive after reading the TimeInfoDisplay key.
	/// </summary>
	internal static int iTimeInfo = 200, iTimeInfoOpac = 500, iTimeInfoStep = 50;
	/// <summary>
	/// The entire INI file, one entry per line, with section headers like "[General]". bReadIniFile
	/// fills it, SetIni and bRemoveIniKey edit it in memory, and bWriteIniFile saves it whole.
	/// Lines no setter touches survive a round trip.
	/// </summary>
	static List<string> lsIniFile = new List<string>();
	/// <summary>
	/// Defaults to the executable's name with ".ini"; reading and writing use sPathIni, and reading
	/// does nothing when that file does not exist.
	/// </summary>
	internal static string sIniFile = Path.GetFileNameWithoutExtension(Application.ExecutablePath) + ".ini";
	internal static string sPathIni = "";
	internal static bool bRecoverOn = false, bRecoverMenu = false;
	/// <summary>
	/// Milliseconds; the DefectRecover key is rejected when this is below 100.
	/// </summary>
	internal static int iRecoverInterval = 15000;
	internal static uint uRunCount = 0;
	/// <summary>
	/// Accumulated run time. Each write adds the time since RecycleBinC.dStart and then moves
	/// dStart to now, so no interval is counted twice.
	/// </summary>
	internal static TimeSpan oRunTime = TimeSpan.FromSeconds(0d);
	internal static uint uRecover = 0;
	/// <summary>
	/// One counter per DefectVal member, indexed by the member's integer value. Reading and writing
	/// both index with (int)e, which assumes the members are numbered 0 to count-1.
	/// </summary>
	internal static uint[] uDefectVal = new uint[Enum.GetValues(typeof(DefectVal)).Length];
	internal static bool bMenuShallow = false;
	/// <summary>
	/// Reading and options accept 1 to 7 for iLucidDigit and 1 to 8 for iDateDigit.
	/// </summary>
	internal static int iLucidDigit = 2;
	internal static int iDateDigit = 2;
	/// <summary>
	/// Set by the -externala and -externalb options; writing saves an IconExternal key only for the
	/// entries set here.
	/// </summary>
	internal static bool[] baIconExt = new bool[ciIconExt];
	/// <summary>
	/// List of time spans in the normalized form of bMenuTestAndNormalize with bSingle false:
	/// number and unit with no space, joined by commas.
	/// </summary>
	internal static string sMenuObject = "1月,1週,5日,4日,3日,2日,1日,1時,10分,3分";
	internal static int iMenuObject;
	internal static int iSleepMillisec = 50;
	internal static double dTimeoutSec = 30.0;
	internal static int iReadyComplete = 3;
	/// <summary>
	/// Reading rejects values below 1.
	/// </summary>
	internal static int iUndelLast = 30;
	internal static bool bUndelNewConfirm = true;
	internal static InfoPos eInfoPos = InfoPos.TopLeft;
	internal static int iInfoPosX = 10, iInfoPosY = 10, iInfoOffsetX = 3, iInfoOffsetY = 3;
	internal static bool bFreeIcon = false;
	internal static bool bNotifyIcon = true;
	internal static bool bMenuShortCut = true;
	internal static int iClearLast = 30;
	internal static bool bPriorityUse = false;
	internal static bool bStgsLoc = true;
	/// <summary>
	/// Both coordinates start at int.MinValue and are replaced by the Settings key or the -settings
	/// option.
	/// </summary>
	internal static Point oStgsLoc = new Point(int.MinValue, int.MinValue);
	internal static bool bSizeUnitB = true;
	internal static bool bExistOld = true;
	/// <summary>
	/// Single thresholds normalized by bMenuTestAndNormalize with bSingle true, which puts one
	/// space between number and unit, as in "5 日" and "10 %".
	/// </summary>
	internal static string sExistOld = "5 日";
	internal static bool bExistSmall = false;
	internal static string sExistSmall = "10 %";
	internal static double dExistSmall;
	internal static bool bExistFree = true;
	internal static string sExistFree = "10 %";
	internal static double dExistFree;
	internal static bool bMenuWithSize = true;
	internal static bool bMenuExDigit = false;
	internal static CheckState eMenuAll = CheckState.Indeterminate;
	internal static CheckState eShowRemain = CheckState.Indeterminate;
	internal static bool bPercent = false;
	internal static FormBorderStyle eInfoStyle = FormBorderStyle.Sizable;
	internal static CheckState eInfoBorder = CheckState.Checked;
	internal static bool bNewOld = false;
	internal static CheckState eAlignRight = CheckState.Unchecked;
	internal static bool bInfoSwitch = false;
	internal static bool bInfoKeep = false;
	static bool bInfoLocSpec_ = false;
	internal static Point oInfoStart = Point.Empty;
	internal static double dInfoMove = 3;

	/// <summary>
	/// Setting this also asks the settings form, when it exists, to refresh its position indicator.
	/// Reading the InfoPosition key goes through this setter, so a loaded value is shown there too.
	/// </summary>
	internal static bool bInfoLocSpec {
		get { return bInfoLocSpec_; }
		set {
			bInfoLocSpec_ = value;
			if( ufRecycleBinC.oUfSettings != null ) {
				ufRecycleBinC.oUfSettings.IndicateInfoPosSpec();
			}
		}
	}

	// Menu
	internal static bool[] baMenu = {
		 true,
		 true,
		false,
		 true,
		false,
		 true,
		 true,
		 true,
		 true,
		 true,
		false,
		 true,
		 true,
		 true,
		false,
		 true,
		 true,
		 true,
		false,
		false,
		false,
		false,
		 true,
		 true,
		false,
		false,
		false,
		false,
		false,
	};
	/// <summary>
	/// baMenu above and eaMenu below both hold 29 entries. The MenuShow and MenuOrder keys must
	/// supply exactly that many values to be accepted.
	/// </summary>
	internal static bool bMenuNewReverse = true;
	internal static string sOpenSettings;
	/// <summary>
	/// Menu item order; a MenuOrder key is accepted only if Help is immediately followed by Version
	/// somewhere in the list.
	/// </summary>
	internal static CtMenu[] eaMenu = {
		CtMenu.Open,    CtMenu.Sep0,
		CtMenu.ClearOld, CtMenu.ClearFirst,    CtMenu.Sep1,
		CtMenu.ClearNew, CtMenu.ClearLast,    CtMenu.Sep2,
		CtMenu.UndelNew, CtMenu.UndelLast,    CtMenu.Sep3,
		CtMenu.Empty,    CtMenu.Property,    CtMenu.Update,    CtMenu.Sep4,
		CtMenu.BinEach,  CtMenu.Transp,    CtMenu.MenuAll,  CtMenu.Settings,  CtMenu.Customize,	CtMenu.Help,    CtMenu.Version,    CtMenu.Sep5,
		CtMenu.End,    CtMenu.Restart,    CtMenu.Sep6,
		CtMenu.Sep7,    CtMenu.UndelOld, CtMenu.UndelFirst,
	};

	internal static bool bDivTen = true;
	/// <summary>
	/// Stored in the DivTenStyle key with '|' between flags, for example "Italic|Underline".
	/// </summary>
	internal static FontStyle eDivTenStyle = FontStyle.Italic | FontStyle.Underline;
	internal static Color ColorOld = Color.Orange;
	internal static Color ColorSmall = Color.Pink;
	internal static Color ColorFree = Color.Red;
	internal static IconNum eIconNum = IconNum.Items;
	/// <summary>
	/// Saved and loaded as the first of the 11 values in the Click key; the next five are the
	/// icon's click actions and the last five the info window's.
	/// </summary>
	internal static int iMouseButtons = -1;
	internal static EClick eClickLeft            = EClick.OpenBin;
	internal static EClick eClickRight            = EClick.Menu;
	internal static EClick eClickMiddle            = EClick.SettingsSw;
	internal static EClick eClickX1            = EClick.Each;
	internal static EClick eClickX2            = EClick.Icon;
	internal static EClick eInfoClickLeft        = EClick.Inform;
	internal static EClick eInfoClickRight        = EClick.Menu;
	internal static EClick eInfoClickMiddle        = EClick.SettingsSw;
	internal static EClick eInfoClickX1        = EClick.Each;
	internal static EClick eInfoClickX2        = EClick.Icon;

	internal static bool bSysIfEachVersion = false;
	internal static bool bInfoShadow = true;
	internal static BorderStyle eInfoLabelBorder = BorderStyle.FixedSingle;
	internal static bool bAutoTransp = true;//ver.2.10
	internal static int iDesktopPosX = -7;
	internal static int iDesktopPosY = -7;
	/// <summary>
	/// Windows to ignore, saved as IgnWin000, IgnWin001 and so on with tab-separated fields.
	/// Reading appends to this list.
	/// </summary>
	internal static List<CIgnoreWin> loIgnoreWin = new List<CIgnoreWin>();
	internal static bool bInfoDeskShow = false;
	internal static bool bNoConfirmDpiChanged = false;

	/// <summary>
	/// Free-space display options, read from and written to the six-value FreeSpace key in this
	/// order.
	/// </summary>
	internal static class clSpace {
		internal static CheckState eShow = CheckState.Indeterminate;
		internal static bool bSizeFmt = true;
		internal static SizeFmt eFormat = SizeFmt.Lucid;
		internal static bool bUnitB = true;
		internal static int iDigit = 2;
		internal static bool bLineEnd = false;
	}

	/// <summary>
	/// The 27 text pieces used to build displayed text. The InfoText key stores them in this order,
	/// with its first character acting as the delimiter.
	/// </summary>
	internal static class clText {
		internal static string BinName =    "ごみ箱 ";
		internal static string BraketL =    "《 ";
		internal static string Drive =        "ドライブ ";
		internal static string ExDrive =    " ドライブを除く";
		internal static string BraketR =    " 》";
		internal static string DriveSpec =    ": ";
		internal static string BinItems =    " 項目";
		internal static string Delimiter =    "、";
		internal static string Month =        " か月";
		internal static string Day =        " 日";
		internal static string Hour =        " 時間";
		internal static string Minute =        " 分";
		internal static string Second =        " 秒";
		internal static string Before =        "前";
		internal static string WeekBefore =    " 週間前";
		internal static string DayBefore =    " 日前";
		internal static string HourBefore =    " 時間前";
		internal static string MinuteBefore =" 分前";
		internal static string BinDateTo =    " ～ ";
		internal static string DriveSpace =    "空き ";
		internal static string DriveSpaceMax ="空き最大 ";
		internal static string DriveSpaceTotal ="計 ";
		internal static string AllDrive =    "全ドライブ";
		internal static string Remain =        "残り ";
		internal static string NukeOnDelete="設定なし";
		internal static string PerBraketL =    " (";
		internal static string Percent =     " %";
		internal static string PerBraketR =    ")";
	}

	/// <summary>
	/// Spellings accepted in time specs. Each listed spelling is replaced by its key, and the words
	/// under the empty key are deleted. bMenuTestAndNormalize replaces longer spellings first, so
	/// "months" becomes "月" before "m" could turn it into "分". Example: "3 days" becomes "3 日" and
	/// then, once the space is removed, "3日".
	/// </summary>
	static readonly Dictionary<string, string[]> dcMenuPermit = new Dictionary<string, string[]> {
		{ "", new string[] { "古い", "新しい", "より", "未満", "間", "かん", "以", "上", "下", "前", " ", "　", } },
		{ "年", new string[] { "ねん", "years", "year", "y.", "y" } },
		{ "月", new string[] { "つき", "かげつ", "か月", "カ月", "ヵ月", "ケ月", "ヶ月", "months", "month", "mo.", "mo" } },
		{ "週", new string[] { "しゅう", "weeks", "week", "w.", "w" } },
		{ "日", new string[] { "にち", "か", "days", "day", "d.", "d" } },
		{ "時", new string[] { "じ", "hours", "hour", "h.", "h" } },
		{ "分", new string[] { "ふん", "ぷん", "minutes", "minute", "min.", "min", "m.", "m" } },
		{ "秒", new string[] { "びょう", "seconds", "second", "sec.", "sec", "s.", "s" } },
	};

	/// <summary>
	/// Spellings accepted in size and percent specs, replaced by the unit letters. Example: "10 kb"
	/// after lower-casing becomes "10 kB" through "b", then "10 KB" through "k". Spaces are kept
	/// here, because this table has no empty-key entry.
	/// </summary>
	static readonly Dictionary<string, string[]> dcSimplePermit = new Dictionary<string, string[]> {
		{ "%", new string[] { "パーセント", "percent", "per cent", "per-cent" } },
		{ "B", new string[] { "バイト", "バイツ", "byte", "bytes", "b" } },
		{ "K", new string[] { "キロ", "キロ・", "キロ－", "キロ―", "キロー", "キロ‐", "キロ-", "kilo", "kilo-", "k" } },
		{ "M", new string[] { "メガ", "メガ・", "メガ－", "メガ―", "メガー", "メガ‐", "メガ-", "mega", "mega-", "m" } },
		{ "G", new string[] { "ギガ", "ギガ・", "ギガ－", "ギガ―", "ギガー", "ギガ‐", "ギガ-", "giga", "giga-", "g" } },
		{ "T", new string[] { "テラ", "テラ・", "テラ－", "テラ―", "テラー", "テラ‐", "テラ-", "tera", "tera-", "t" } },
		{ "Ki", new string[] { "キビ", "キビ・", "キビ－", "キビ―", "キビー", "キビ‐", "キビ-", "kibi", "kibi-", "ki" } },
		{ "Mi", new string[] { "メビ", "メビ・", "メビ－", "メビ―", "メビー", "メビ‐", "メビ-", "mebi", "mebi-", "mi" } },
		{ "Gi", new string[] { "ギビ", "ギビ・", "ギビ－", "ギビ―", "ギビー", "ギビ‐", "ギビ-", "gibi", "gibi-", "gi" } },
		{ "Ti", new string[] { "テビ", "テビ・", "テビ－", "テビ―", "テビー", "テビ‐", "テビ-", "tebi", "tebi-", "ti" } },
	};

	// Debug
	internal class CDebug {  //onlyDEBUG
		/// <summary>
		/// Read from the Debug key only when RecycleBinC.bDevEnv is set, but always written back.
		/// </summary>
		internal static bool bShowCapture, bCaptureMsg;
	}

	// INI
	internal class clFont {
		internal Font Font;
		internal float Size;
		internal string Family;
		internal FontStyle Style;
		internal Color Color;
	}

	/// <summary>
	/// Loads lsIniFile and applies key by key. A missing folder or file returns true and keeps all
	/// defaults. Before each parse, sError is set to that key's message so any early false carries
	/// it. Keys that are absent keep their current values. Values already applied before a failure
	/// stay applied.
	/// </summary>
	static internal bool bReadIniFile( out string sError ) {
		sError = "";
		// A missing AppData folder or ini file is not an error: the defaults simply stay in
		// effect.
		if( !Directory.Exists(RecycleBinC.sAppData) ) return true;
		if( !File.Exists(sPathIni) ) return true;

		try {
			lsIniFile = new List<string>(File.ReadAllLines(sPathIni, Encoding.UTF8));
		} catch( Exception e ) {
			sError = "iniファイルを読めません。\n" + e.Message;
			return false;
		}

		int i;
		int iPosX = 0, iPosY = 0;
		string sVal = "";
		string[] saVal;

		// The Debug key is only honoured when RecycleBinC.bDevEnv is set.
		if( RecycleBinC.bDevEnv ) {	//onlyDEBUG
			if( bGetValStr( csGeneral, csDebug, ref sVal ) ) {
				sError = sIniError( csGeneral, csDebug, sVal );
				saVal = sVal.Split(',');
				if( saVal.Length != 2 ) return false;
				i = 0;
				if( !bCnvFromStr<bool>( saVal[i++], ref CDebug.bShowCapture ) ) return false;
				if( !bCnvFromStr<bool>( saVal[i++], ref CDebug.bCaptureMsg ) ) return false;
			}
		}

		if( bGetValStr( csGeneral, csDefectRecover, ref sVal ) ) {
			saVal = sVal.Split(',');
			sError = sIniError( csGeneral, csDefectRecover, sVal );
			// Seven fixed values followed by one counter per DefectVal member; with three members,
			// for example, exactly ten values are required.
			int iL = 7 + Enum.GetValues(typeof(DefectVal)).Length;
			if( saVal.Length != iL ) return false;
			i = 0;
			if( !bCnvFromStr<bool>( saVal[i++], ref bSysIfEachVersion ) ) return false;
			if( !bCnvFromStr<bool>( saVal[i++], ref bRecoverOn ) ) return false;
			if( !bCnvFromStr<bool>( saVal[i++], ref bRecoverMenu ) ) return false;
			if( !bCnvFromStr<int>( saVal[i++], ref iRecoverInterval ) ) return false;
			if( iRecoverInterval < 100 ) return false;
			if( !bCnvFromStr<uint>(saVal[i++], ref uRunCount) ) return false;
			// TimeSpan text as written by bWriteIniFile, for example "1.02:03:04" for one day and
			// two hours three minutes four seconds.
			if( !TimeSpan.TryParse(saVal[i++], out oRunTime) ) return false;
			if( !bCnvFromStr<uint>( saVal[i++], ref uRecover ) ) return false;
			foreach( DefectVal e in Enum.GetValues(typeof(DefectVal)) ) {
				int n = (int)e;
				// Counters start right after the seven fixed values, so member n is read from
				// position 7 + n.
				if( !bCnvFromStr<uint>( saVal[i + n], ref uDefectVal[n] ) ) return false;
			}
		}

		if( bGetValStr( csGeneral, csTimeInfo, ref sVal ) ) {
			sError = sIniError( csGeneral, csTimeInfo, sVal );
			saVal = sVal.Split(',');
			if( saVal.Length != 3 ) return false;
			if( !bCnvFromStr<int>( saVal[0], ref iTimeInfo ) ) return false;
			if( !bCnvFromStr<int>( saVal[1], ref iTimeInfoOpac ) ) return false;
			if( !bCnvFromStr<int>( saVal[2], ref iTimeInfoStep ) ) return false;
			if( iTimeInfo <= 0 || iTimeInfoOpac <= 0 || iTimeInfoStep <= 0 ) return false;
		}

		// bGetVal returns true and leaves the default when the key is missing, so the range check
		// below also applies to the default.
		if( !bGetVal<int>( csGeneral, csQueryDelay, ref iQueryDelay, out sError ) ) return false;
		if( iQueryDelay < 10 || iQueryDelay > 60000 ) { sError = sIniError( csGeneral, csQueryDelay, iQueryDelay.ToString() ); return false; }
		// The first call only tests whether the key exists; bGetVal then parses it into
		// dMouseMoveDelay.
		if( bGetValStr( csGeneral, csMouseMoveDelay, ref sVal ) ) {
			if( !bGetVal<double>(csGeneral, csMouseMoveDelay, ref dMouseMoveDelay, out sError) ) return false;
		}
		// Reads IconExternalA into entry 0 and IconExternalB into entry 1.
		for( i = 0; i < 2; i++ ) {
			if( !bGetValIcon( csGeneral, csIconExt + (char)('A' + i), ref saIconExt[i], ref iaIconIdxExt[i], out sError )
			) return false;
		}

		if( bGetValStr( csGeneral, csShellCtrl, ref sVal ) ) {
			sError = sIniError( csGeneral, csShellCtrl, sVal );
			// Split into at most three parts, so anything after the second comma stays in the
			// third field and must still parse as an int.
			saVal = sVal.Split(new char[] { ',' }, 3);
			if( saVal.Length != 3 ) return false;
			if( !bCnvFromStr<int>( saVal[0], ref iSleepMillisec ) ) return false;
			if( !bCnvFromStr<double>( saVal[1], ref dTimeoutSec ) ) return false;
			if( !bCnvFromStr<int>( saVal[2], ref iReadyComplete ) ) return false;
		}
		if( !bGetVal<int>( csGeneral, csClearLast, ref iClearLast, out sError ) ) return false;
		if( bGetValStr( csGeneral, csUndelete, ref sVal ) ) {
			sError = sIniError( csGeneral, csUndelete, sVal );
			saVal = sVal.Split(',');
			if( saVal.Length != 2 ) return false;
			if( !bCnvFromStr<int>( saVal[0], ref iUndelLast ) ) return false;
			if( !bCnvFromStr<bool>( saVal[1], ref bUndelNewConfirm ) ) return false;
			if( iUndelLast < 1) return false;
		}

		// Six values: z-order, then three timing values that must be positive, a size fraction
		// that must lie in (0, 1], and a show flag.
		if( bGetValStr( csGeneral, csFreeIconG, ref sVal ) ) {
			sError = sIniError( csGeneral, csFreeIconG, sVal );
			saVal = sVal.Split(',');
			if( saVal.Length != 6 ) return false;
			i = 0;
			if( !bCnvFromStr<EZOrder>( saVal[i++], ref oFreeIcon.eZOrder ) ) return false;
			if( !bCnvFromStr<int>( saVal[i++], ref oHere.iPauseTime ) ) return false;
			if( oHere.iPauseTime <= 0 ) return false;
			if( !bCnvFromStr<int>( saVal[i++], ref oHere.iDuration ) ) return false;
			if( oHere.iDuration <= 0 ) return false;
			if( !bCnvFromStr<int>( saVal[i++], ref oHere.iStepTime ) ) return false;
			if( oHere.iStepTime <= 0 ) return false;
			if( !bCnvFromStr<double>( saVal[i++], ref oHere.dMaxSizePer ) ) return false;
			if( oHere.dMaxSizePer <= 0.0 || oHere.dMaxSizePer > 1.0 ) return false;
			if( !bCnvFromStr<bool>( saVal[i++], ref oFreeIcon.bShowHere ) ) return false;
		}

		// Key "Settings" inside the Settings section: whether to restore the settings form's
		// location, followed by X and Y.
		if( bGetValStr( csStgs, csStgs, ref sVal ) ) {
			sError = sIniError( csStgs, csStgs, sVal );
			saVal = sVal.Split(',');
			if( saVal.Length != 3 ) return false;
			i = 0;
			if( !bCnvFromStr<bool>( saVal[i++], ref bStgsLoc ) ) return false;
			if( !bCnvFromStr<int>( saVal[i++], ref iPosX ) ) return false;
			if( !bCnvFromStr<int>( saVal[i++], ref iPosY ) ) return false;
			oStgsLoc = new Point( iPosX, iPosY );
		}

		if( !bGetVal<DriveMode>( csStgs, csDriveMode, ref eDriveMode, out sError ) ) return false;

		// A blank DriveSpec keeps the current sDriveSpec; otherwise the letters must pass
		// bDriveLetters.
		if( bGetValStr( csStgs, csDriveSpec, ref sVal ) ) {
			if( sVal.Trim() != "" ) {
				if( !bDriveLetters( sVal, ref sDriveSpec ) ) { sError = sIniError( csStgs, csDriveSpec, sVal ); return false; }
			}
		}
		// Checked after both keys so that a non-DriveAll mode cannot be left without drive
		// letters.
		if( eDriveMode != DriveMode.DriveAll && sDriveSpec == "" ) { sError = sIniError( csStgs, csDriveSpec, sDriveSpec ); return false; }

		if( bGetValStr( csStgs, csGeneral, ref sVal ) ) {
			sError = sIniError( csStgs, csGeneral, sVal );
			saVal = sVal.Split(',');
			if( saVal.Length != 7 ) return false;
			i = 0;
			if( !bCnvFromStr<bool>( saVal[i++], ref bBinEach ) ) return false;
			if( !bCnvFromStr<bool>( saVal[i++], ref bReportFail ) ) return false;
			if( !bCnvFromStr<bool>( saVal[i++], ref bPriorityUse ) ) return false;
			if( !bCnvFromStr<bool>( saVal[i++], ref bNotConfirm ) ) return false;
			if( !bCnvFromStr<CheckState>( saVal[i++], ref eShowRemain ) ) return false;
			if( !bCnvFromStr<bool>( saVal[i++], ref bPercent ) ) return false;
			if( !bCnvFromStr<bool>( saVal[i++], ref bAutoTransp ) ) return false;
		}
		// Nine values in three groups of (enabled, threshold, color) for old, small and free. Each
		// threshold is normalized in place, time for the first and size for the other two.
		if( bGetValStr( csStgs, csOldSmallFree, ref sVal ) ) {
			sError = sIniError( csStgs, csOldSmallFree, sVal );
			saVal = sVal.Split(',');
			if( saVal.Length != 9 ) return false;
			i = 0;
			if( !bCnvFromStr<bool>( saVal[i++], ref bExistOld ) ) return false;
			sExistOld = saVal[i++];
			if( !bMenuTestAndNormalize( true, ref sExistOld, true ) ) return false;
			if( !bCnvFromStrColor( saVal[i++], ref ColorOld ) ) return false;

			if( !bCnvFromStr<bool>( saVal[i++], ref bExistSmall ) ) return false;
			sExistSmall = saVal[i++];
			if( !bMenuTestAndNormalize( false, ref sExistSmall, true ) ) return false;
			if( !bCnvFromStrColor( saVal[i++], ref ColorSmall ) ) return false;

			if( !bCnvFromStr<bool>( saVal[i++], ref bExistFree ) ) return false;
			sExistFree = saVal[i++];
			if( !bMenuTestAndNormalize( false, ref sExistFree, true ) ) return false;
			if( !bCnvFromStrColor( saVal[i++], ref ColorFree ) ) return false;
		} else if( bGetValStr( csStgs, "ExistOld", ref sVal ) ) {
			sError = sIniError( csStgs, "ExistOld", sVal );
			saVal = sVal.Split(',');
			if( saVal.Length != 2 ) return false;
			if( !bCnvFromStr<bool>( saVal[0], ref  bExistOld ) ) return false;
			sExistOld = saVal[1];
			if( !bMenuTestAndNormalize( true, ref sExistOld, true ) ) return false;
			bRemoveIniKey( csStgs, "ExistOld" );
		}

		//2.10アイコンの[表示]をNotifyIconでの表示に変更
		if( bGetValStr( csStgs, csIcon, ref sVal ) ) {
			sError = sIniError( csStgs, csIcon, sVal );
			int iL = 8;
			// Split limit 8 lets the last value, sIconMany, contain commas.
			saVal = sVal.Split(new char[] { ',' }, iL);
			if( saVal.Length != iL ) return false;
			i = 0;
			if( !bCnvFromStr<bool>( saVal[i++], ref bNotifyIcon ) ) return false;
			if( !bCnvFromStr<ResIcon>( saVal[i++], ref eIconEmpty ) ) return false;
			if( !bCnvFromStr<ResIcon>( saVal[i++], ref eIconNotEmpty ) ) return false;
			if( !bCnvFromStr<IconNum>( saVal[i++], ref eIconNum ) ) return false;
			if( !bCnvFromStr<bool>( saVal[i++], ref bDivTen ) ) return false;
			if( !bCnvFromStr<int>( saVal[i++], ref iIconMany ) ) return false;
			// This color is set before IconFontMany is read below, so a color in that font key
			// overrides it.
			if( !bCnvFromStrColor( saVal[i++], ref oIconFontMany.Color ) ) return false;
			sIconMany = saVal[i++];
		}
		if( !bGetValFont( csStgs, csIconFont, oIconFont, out sError ) ) return false;
		if( !bGetValFont( csStgs, csIconFontMany, oIconFontMany, out sError ) ) return false;

		if( bGetValStr( csStgs, csFreeIconS, ref sVal ) ) {
			sError = sIniError( csStgs, csFreeIconS, sVal );
			int iL = oFreeIcon.Size.Width;
			// Split limit 13 lets the final sMany value contain commas.
			saVal = sVal.Split(new char[] { ',' }, 13);
			if( saVal.Length != 13 ) return false;
			i = 0;
			if( !bCnvFromStr<bool>( saVal[i++], ref bFreeIcon ) ) return false;
			iL = 0;
			if( !bCnvFromStr<int>( saVal[i++], ref iL ) ) return false;
			if( iL < ciIconMin || iL > 256 ) return false;
			// Size is replaced only when the read width differs; both sides are set to the same
			// value.
			if( iL != oFreeIcon.Size.Width ) {
				oFreeIcon.Size = new Size( iL, iL );
			}
			if( !bCnvFromStr<int>( saVal[i++], ref iPosX ) ) return false;
			if( !bCnvFromStr<int>( saVal[i++], ref iPosY ) ) return false;
			oFreeIcon.Location.X =iPosX;
			oFreeIcon.Location.Y =iPosY;
			if( !bCnvFromStr<ResIcon>( saVal[i++], ref oFreeIcon.eEmpty ) ) return false;
			if( !bCnvFromStr<ResIcon>( saVal[i++], ref oFreeIcon.eNotEmpty ) ) return false;
			if( !bCnvFromStr<IconNum>( saVal[i++], ref oFreeIcon.eIconNum ) ) return false;
			if( !bCnvFromStr<bool>( saVal[i++], ref oFreeIcon.bDivTen ) ) return false;
			if( !bCnvFromStr<int>( saVal[i++], ref oFreeIcon.iMany ) ) return false;
			if( !bCnvFromStrColor( saVal[i++], ref oFreeIcon.clFontMany.Color ) ) return false;
			if( !bCnvFromStrColor( saVal[i++], ref oFreeIcon.oTranspKey ) ) return false;
			if( !bCnvFromStr<bool>( saVal[i++], ref oHere.bStart ) ) return false;
			oFreeIcon.sMany = saVal[i++];
		}
		if( !bGetValFont( csStgs, csFreeIconFont, oFreeIcon.clFont, out sError ) ) return false;
		if( !bGetValFont( csStgs, csFreeIconFontM, oFreeIcon.clFontMany, out sError ) ) return false;

		// Eleven values: the mouse-button setting, then five click actions for the icon and five
		// for the info window, in the same order bWriteIniFile saves them.
		if( bGetValStr( csStgs, csClick, ref sVal ) ) {
			sError = sIniError( csStgs, csClick, sVal );
			saVal = sVal.Split(',');
			if( saVal.Length != 11 ) return false;
			i = 0;
			if( !bCnvFromStr<int>( saVal[i++], ref iMouseButtons ) ) return false;
			if( !bCnvFromStr<EClick>( saVal[i++], ref eClickLeft ) ) return false;
			if( !bCnvFromStr<EClick>( saVal[i++], ref eClickRight ) ) return false;
			if( !bCnvFromStr<EClick>( saVal[i++], ref eClickMiddle ) ) return false;
			if( !bCnvFromStr<EClick>( saVal[i++], ref eClickX1 ) ) return false;
			if( !bCnvFromStr<EClick>( saVal[i++], ref eClickX2 ) ) return false;
			if( !bCnvFromStr<EClick>( saVal[i++], ref eInfoClickLeft ) ) return false;
			if( !bCnvFromStr<EClick>( saVal[i++], ref eInfoClickRight ) ) return false;
			if( !bCnvFromStr<EClick>( saVal[i++], ref eInfoClickMiddle ) ) return false;
			if( !bCnvFromStr<EClick>( saVal[i++], ref eInfoClickX1 ) ) return false;
			if( !bCnvFromStr<EClick>( saVal[i++], ref eInfoClickX2 ) ) return false;
		}

		if ( bGetValStr( csStgs, csDivTenStyle, ref sVal ) ) {
			sError = sIniError( csStgs, csDivTenStyle, sVal );
			// The file separates flags with '|'; the FontStyle converter expects commas, so
			// "Italic|Underline" is passed as "Italic,Underline".
			if( !bCnvFromStr<FontStyle>( sVal.Replace( '|', ',' ), ref eDivTenStyle ) ) return false;
		}

		if( bGetValStr( csStgs, csEdge, ref sVal ) ) {
			sError = sIniError( csStgs, csEdge, sVal );
			saVal = sVal.Split(',');
			if( saVal.Length != 5 ) return false;
			i = 0;
			if( !bCnvFromStr<CheckState>( saVal[i++], ref oFreeIcon.oEdge.eEdge ) ) return false;
			if( !bCnvFromStr<float>( saVal[i++], ref oFreeIcon.oEdge.fDistance ) ) return false;
			// fDistance must lie in -20..20 and fSoftness in 0.1..20.
			if( oFreeIcon.oEdge.fDistance < -20 || oFreeIcon.oEdge.fDistance > 20 ) return false;
			if( !bCnvFromStr<float>( saVal[i++], ref oFreeIcon.oEdge.fSoftness ) ) return false;
			if( oFreeIcon.oEdge.fSoftness < 0.1f || oFreeIcon.oEdge.fSoftness > 20 ) return false;
			if( !bCnvFromStr<bool>( saVal[i++], ref oFreeIcon.oEdge.bFixColor ) ) return false;
			if( !bCnvFromStrColor( saVal[i++], ref oFreeIcon.oEdge.oColor ) ) return false;
		}

		if( !bGetValFont( csStgs, csInfoFont, oInfoFont, out sError ) ) return false;
		if( bGetValStr( csStgs, csInfoBgColor, ref sVal ) ) {
			sError = sIniError( csStgs, csInfoBgColor, sVal );
			saVal = sVal.Split(',');
			if( saVal.Length != 1 ) return false;
			i = 0;
			if( !bCnvFromStrColor( saVal[i++], ref oInfoBgColor ) ) return false;
		}
		if( bGetValStr( csStgs, csInfoPos, ref sVal ) ) {
			sError = sIniError( csStgs, csInfoPos, sVal );
			saVal = sVal.Split(',');
			if( saVal.Length != 8 ) return false;
			i = 0;
			if( !bCnvFromStr<InfoPos>( saVal[i++], ref eInfoPos ) ) return false;
			if( !bCnvFromStr<int>( saVal[i++], ref iInfoPosX ) ) return false;
			if( !bCnvFromStr<int>( saVal[i++], ref iInfoPosY ) ) return false;
			if( !bCnvFromStr<int>( saVal[i++], ref iInfoOffsetX ) ) return false;
			if( !bCnvFromStr<int>( saVal[i++], ref iInfoOffsetY ) ) return false;
			if( !bCnvFromStr<int>( saVal[i++], ref iDesktopPosX ) ) return false;
			if( !bCnvFromStr<int>( saVal[i++], ref iDesktopPosY ) ) return false;
			// Parsed into a local and then assigned through the property, so the settings form
			// indicator is refreshed as well.
			bool bVal = bInfoLocSpec;
			if( !bCnvFromStr<bool>( saVal[i++], ref bVal ) ) return false;
			bInfoLocSpec = bVal;
		}

		if( bGetValStr( csStgs, csSizeFmt, ref sVal ) ) {
			sError = sIniError( csStgs, csSizeFmt, sVal );
			saVal = sVal.Split(',');
			// At least four values; any extra values are ignored.
			if( saVal.Length < 4 ) return false;
			if( !bCnvFromStr<bool>( saVal[0], ref bShowSize ) ) return false;
			if( !bCnvFromStr<bool>( saVal[1], ref bSizeUnitB ) ) return false;
			if( !bCnvFromStr<SizeFmt>( saVal[2], ref eSizeFmt) ) return false;
			if( !bCnvFromStr<int>( saVal[3], ref iLucidDigit) ) return false;
			if( iLucidDigit < 1 || iLucidDigit > 7 ) return false;
		}

		if( bGetValStr( csStgs, csDateFmt, ref sVal ) ) {
			sError = sIniError( csStgs, csDateFmt, sVal );
			saVal = sVal.Split(',');
			if( saVal.Length != 2 ) return false;
			if( !bCnvFromStr<DateFmt>( saVal[0], ref eDateFmt) ) return false;
			if( !bCnvFromStr<int>( saVal[1], ref iDateDigit ) ) return false;
			if( iDateDigit < 1 || iDateDigit > 8 ) return false;
		}
		
		if( bGetValStr( csStgs, csFreeSpace, ref sVal ) ) {
			sError = sIniError( csStgs, csFreeSpace, sVal );
			saVal = sVal.Split(',');
			// At least six values; any extra values are ignored.
			if( saVal.Length < 6 ) return false;
			i = 0;
			if( !bCnvFromStr<CheckState>( saVal[i++], ref clSpace.eShow ) ) return false;
			if( !bCnvFromStr<bool>( saVal[i++], ref clSpace.bSizeFmt ) ) return false;
			if( !bCnvFromStr<bool>( saVal[i++], ref clSpace.bUnitB ) ) return false;
			if( !bCnvFromStr<SizeFmt>( saVal[i++], ref clSpace.eFormat ) ) return false;
			if( !bCnvFromStr<int>( saVal[i++], ref clSpace.iDigit ) ) return false;
			if( !bCnvFromStr<bool>( saVal[i++], ref clSpace.bLineEnd ) ) return false;
		}
		
		if( bGetValStr( csStgs, csInfoText, ref sVal ) ) {
			sError = sIniError( csStgs, csInfoText, sVal );
			if( sVal.Length < 1 ) return false;
			// The first character is the delimiter for the rest, matching bWriteIniFile, which
			// uses ',' unless a text contains a comma and then switches to a tab.
			char cDelim = sVal[0];
			saVal = sVal.Substring(1).Split( cDelim );
			// Exactly 27 pieces are required; the order matches the assignments below and the
			// saText array in bWriteIniFile.
			if( saVal.Length != 27 ) return false;
			i = 0;
			clText.BinName     = saVal[i++];
			clText.BraketL     = saVal[i++];
			clText.Drive         = saVal[i++];
			clText.ExDrive     = saVal[i++];
			clText.BraketR     = saVal[i++];
			clText.DriveSpec     = saVal[i++];
			clText.BinItems     = saVal[i++];
			clText.Delimiter     = saVal[i++];
			clText.Month         = saVal[i++];
			clText.Day         = saVal[i++];
			clText.Hour         = saVal[i++];
			clText.Minute     = saVal[i++];
			clText.Before         = saVal[i++];
			clText.WeekBefore     = saVal[i++];
			clText.DayBefore     = saVal[i++];
			clText.HourBefore     = saVal[i++];
			clText.MinuteBefore = saVal[i++];
			clText.BinDateTo     = saVal[i++];
			clText.DriveSpace     = saVal[i++];
			clText.DriveSpaceMax= saVal[i++];
			clText.DriveSpaceTotal= saVal[i++];
			clText.AllDrive     = saVal[i++];
			clText.Remain         = saVal[i++];
			clText.NukeOnDelete = saVal[i++];
			clText.PerBraketL     = saVal[i++];
			clText.Percent     = saVal[i++];
			clText.PerBraketR     = saVal[i++];
		}
		
		if( bGetValStr( csStgs, csInfoGeneral, ref sVal ) ) {
			sError = sIniError( csStgs, csInfoGeneral, sVal );
			saVal = sVal.Split(',');
			if( saVal.Length != 14 ) return false;
			i = 0;
			if( !bCnvFromStr<CheckState>( saVal[i++], ref eInfoBorder ) ) return false;
			if( !bCnvFromStr<FormBorderStyle>( saVal[i++], ref eInfoStyle ) ) return false;
			if( !bCnvFromStr<bool>( saVal[i++], ref bInfoShadow ) ) return false;
			if( !bCnvFromStr<BorderStyle>( saVal[i++], ref eInfoLabelBorder ) ) return false;
			if( !bCnvFromStr<bool>( saVal[i++], ref bInfoSwitch ) ) return false;
			if( !bCnvFromStr<bool>( saVal[i++], ref bInfoKeep ) ) return false;
			if( !bCnvFromStr<int>( saVal[i++], ref iPosX ) ) return false;
			if( !bCnvFromStr<int>( saVal[i++], ref iPosY ) ) return false;
			oInfoStart.X = iPosX;
			oInfoStart.Y = iPosY;
			if( !bCnvFromStr<double>( saVal[i++], ref dInfoMove ) ) return false;
			if( !bCnvFromStr<bool>( saVal[i++], ref bNewOld ) ) return false;
			if( !bCnvFromStr<CheckState>( saVal[i++], ref eAlignRight ) ) return false;
			// EInfo flags are stored with '|' between them and turned into ", " for the enum
			// converter, for example "BottomMost|AutoColor".
			if( !bCnvFromStr<EInfo>( saVal[i++].Replace( "|", ", " ), ref eInfoDesktop ) ) return false;
			if( !bCnvFromStrColor( saVal[i++], ref oDesktopFontColor) ) return false;
			if( !bCnvFromStrColor( saVal[i++], ref oInfoTransp) ) return false;
		}

		if( bGetValStr( csStgs, csMenuGeneral, ref sVal ) ) {
			sError = sIniError( csStgs, csMenuGeneral, sVal );
			saVal = sVal.Split(',');
			if( saVal.Length != 6 ) return false;
			i = 0;
			if( !bCnvFromStr<bool>( saVal[i++], ref bMenuShortCut ) ) return false;
			if( !bCnvFromStr<bool>( saVal[i++], ref bMenuShallow ) ) return false;
			if( !bCnvFromStr<bool>( saVal[i++], ref bMenuWithSize ) ) return false;
			if( !bCnvFromStr<bool>( saVal[i++], ref bMenuExDigit ) ) return false;
			if( !bCnvFromStr<bool>( saVal[i++], ref bMenuNewReverse ) ) return false;
			if( !bCnvFromStr<CheckState>( saVal[i++], ref eMenuAll ) ) return false;
		}
		
		if( bGetValStr( csStgs, csMenuShow, ref sVal ) ) {
			sError = sIniError( csStgs, csMenuShow, sVal );
			saVal = sVal.Split(',');
			if( saVal.Length != baMenu.Length) return false;
			i = 0;
			// Positions map one to one onto baMenu; an empty value keeps that entry's current
			// state, since bCnvFromStr ignores "".
			for( ; i < saVal.Length; i++ ) {
				if( !bCnvFromStr<bool>( saVal[i], ref baMenu[i] ) ) return false;
			}
		}

		if( bGetValStr( csStgs, csMenuOrder, ref sVal ) ) {
			sError = sIniError( csStgs, csMenuOrder, sVal );
			saVal = sVal.Split(',');
			if( saVal.Length != eaMenu.Length) return false;
			i = 0;
			for( ; i < saVal.Length; i++ ) {
				if( !bCnvFromStr<CtMenu>( saVal[i], ref eaMenu[i] ) ) return false;
			}

			// Finds Help; if it is missing, i ends at the array length and the check below rejects
			// the key.
			i = 0;
			for( ; i < saVal.Length; i++ ) {
				if( eaMenu[i] == CtMenu.Help ) break;
			}
			if( i >= eaMenu.Length - 1 || eaMenu[i+1] != CtMenu.Version ) return false;
		}

		if( bGetValStr( csStgs, csMenuObject, ref sVal ) ) {
			sError = sIniError( csStgs, csMenuObject, sVal );
			sMenuObject = sVal;
			// bSingle false: several comma-separated spans are allowed and normalized without
			// spaces, for example "3 days, 1 week" becomes "3日,1週".
			if( !bMenuTestAndNormalize( true, ref sMenuObject, false ) ) return false;
		}

		// The value goes through a local because bGetVal needs a ref variable; it is stored back
		// only after a successful parse.
		int iInterval = AboutC.Interval;
		if( !bGetVal<int>( csStgs, csAbout, ref iInterval, out sError ) ) return false;
		AboutC.Interval = iInterval;

		if( !bGetVal<bool>( csStgs, csScreenDpi, ref bNoConfirmDpiChanged, out sError ) ) return false;

		//ver 2.11: 除外ウインドウ
		for( i = 0; i < ciIgnoreWinMax; i++ ) {
			string sKey = csIgnoreWin + i.ToString("000");
			if( !bGetValStr( csStgs, sKey, ref sVal ) ) break;
			sError = sIniError( csStgs, sKey, sVal );
			saVal = sVal.Split('\t');
			if( saVal.Length != 6 ) return false;
			int iIdx = 1;
			int iX, iY, iW, iH;
			if( !int.TryParse( saVal[iIdx++], out iX ) ) return false;
			if( !int.TryParse( saVal[iIdx++], out iY ) ) return false;
			if( !int.TryParse( saVal[iIdx++], out iW ) ) return false;
			if( !int.TryParse( saVal[iIdx++], out iH ) ) return false;
			Rectangle oRect = new Rectangle( iX, iY, iW, iH );
			loIgnoreWin.Add( new CIgnoreWin {
				sProc = saVal[0],
				oRect = oRect,
				sClass = saVal[5],
			} );
		}
		// sError may still hold the last key's message, so it is cleared to mean success.
		sError = "";
		return true;
	}

	/// <summary>
	/// Parses "family,size,style,color", for example "Meiryo UI,9,Bold|Italic,White". A missing key
	/// returns true. The size must be positive. The family must be installed with exactly that name
	/// and must support the style. Size is stored before the family check, so a failing line can
	/// still change it.
	/// </summary>
	static bool bGetValFont( string sSection, string sKey, clFont oFont, out string sError) {
		string sValue = "";
		string[] saVal;
		sError = "";
		if( !bGetValStr( sSection, sKey, ref sValue ) ) return true;
		sError = sIniError( sSection, sKey, sValue );
		// Split limit 6 but exactly four parts are required, so a value with extra commas is
		// rejected.
		saVal = sValue.Split(new char[] { ',' }, 6);
		if( saVal.Length != 4) return false;
		string sFamily, sSize, sStyle, sColor;
		sFamily = saVal[0];
		sSize = saVal[1];
		sStyle = saVal[2];
		sColor = saVal[3];
		float fSize = 0.0f;
		if( !bCnvFromStr<float>( sSize, ref fSize ) || fSize <= 0.0f ) return false;
		oFont.Size = fSize;
		FontStyle eStyle = FontStyle.Regular;
		if( !bCnvFromStr<FontStyle>( sStyle.Replace( "|", "," ), ref eStyle ) ) return false;
		bool bFind = false;
		foreach( FontFamily oFamily in FontFamily.Families ) {
			if( oFamily.Name == sFamily ) {
				bFind = oFamily.IsStyleAvailable(eStyle);
				oFont.Family = oFamily.Name;
				oFont.Style = eStyle;
				break;
			}
		}
		if( !bFind || !bCnvFromStrColor( sColor, ref oFont.Color ) ) return false;
		sError = "";
		return true;
	}

	//ver 2.10 色にFromKnownColorsではない文字色を加える（HTMLの""）
	internal static bool bCnvFromStrColor( string sColor, ref Color oColor ) {
		if( sColor.Length == 0 ) return true;
		if( sColor.Length > 2 && sColor.Substring( 0, 2 ).ToUpper() == "0X" ) {
			int iVal;
			if( !int.TryParse( sColor.Substring( 2 ), NumberStyles.HexNumber, NumberFormatInfo.InvariantInfo, out iVal )
			) {
				return false;
			}
			oColor = Color.FromArgb( iVal | unchecked((int)0xff000000) );
			return true;
		} else {
			KnownColor kcVal = KnownColor.White;
			if( !bCnvFromStr<KnownColor>( sColor, ref kcVal ) ) {
				return false;
			}
			oColor = Color.FromKnownColor( kcVal );
			return true;
		}
	}

	/// <summary>
	/// A missing key returns true and keeps the current path and index; only a present but invalid
	/// value sets sError.
	/// </summary>
	static bool bGetValIcon( string sSection, string sKey, ref string sIcon, ref int iIndex, out string sError ) {
		bool bReturn = true;
		sError = "";
		string sValue = "";
		if( bGetValStr( sSection, sKey, ref sValue ) ) {
			bReturn = bReadIconVal( sValue, ref sIcon, ref iIndex );
		}
		if( !bReturn ) {
			sError = sIniError( csGeneral, sKey, sValue );
		}
		return bReturn;
	}

	// "1,path"の形式を読む
	static bool bReadIconVal( string sValue, ref string sIcon, ref int iIndex ) {
		string[] saValue = sValue.Split( new char[] { ',' }, 2 );
		if( saValue.Length != 2 ) return false;
		int iIx = 0;
		if( int.TryParse( saValue[0], out iIx ) ) {
			if( iIx < 0 ) return false;
			iIndex = iIx;
		} else {
			string sExt = Path.GetExtension(saValue[1]).ToLower();
			if( ( sExt != ".exe" && sExt != ".dll" && sExt != ".ico" ) || !File.Exists( saValue[1] ) ) return false;
		}
		sIcon = saValue[1];
		return true;
	}

	/// <summary>
	/// Rewrites sSpec into canonical units and returns true. It passes the text through
	/// Util.sZenToHan and lower-cases it. Accepted spellings are replaced, longest first, up to
	/// length 7 for time or 8 for size. Items are split on ',' or '､' and each is parsed by
	/// ParseTimeSize. sSpec is changed only on success. Example with bSingle true: "5 Days" becomes
	/// "5 日".
	/// </summary>
	static internal bool bMenuTestAndNormalize( bool bTime, ref string sSpec, bool bSingle ) {
		string sTemp = Util.sZenToHan(sSpec).ToLower();
		Dictionary<string, string[]> dcPermit = bTime ? dcMenuPermit : dcSimplePermit;
		for( int iL = (bTime ? 7 : 8); iL > 0; iL-- ) {
			foreach( KeyValuePair<string, string[]> kvp in dcPermit ) {
				foreach( string s in kvp.Value ) {
					if( s.Length == iL ) {
						sTemp = sTemp.Replace( s, kvp.Key );
					}
				}
			}
		}
		// An empty result, including input made only of removable words or spaces, is rejected.
		if( sTemp.Length == 0 ) return false;
		string[] saValue = sTemp.Split(',', '､');
		// With bSingle, exactly one item is allowed.
		if( bSingle && saValue.Length != 1 ) return false;
		double dValue;
		string sUnit;
		for( int i = 0; i < saValue.Length; i++ ) {
			string s = saValue[i].Trim();
			if( !ParseTimeSize( bTime, s, out sUnit, out dValue ) ) return false;
			// Single values keep a space before the unit, like "10 %"; lists drop it, like "10分".
			saValue[i] = dValue.ToString() + (bSingle ? (" " + sUnit) : sUnit);
		}
		sSpec = string.Join( ",", saValue );
		return true;
	}

	/// <summary>
	/// Finds the first unit in list order that the trimmed text ends with, then parses the rest as
	/// a positive double. Bytes come last, so "2KB" matches "KB" before "B". A bare unit such as
	/// "日" fails, because the empty number leaves dValue at 0.
	/// </summary>
	internal static bool ParseTimeSize(bool bTime, string sText, out string sUnit, out double dValue) {
		sText = sText.Trim();
		sUnit = null;
		dValue = 0;
		foreach (string s in bTime ?
			new string[] { "年", "月", "週", "日", "時", "分", "秒", } :
			new string[] { "%", "KB", "MB", "GB", "TB", "KiB", "MiB", "GiB", "TiB", "B", }
		) {
			if (sText.EndsWith(s)) {
				sUnit = s;
				break;
			}
		}
		if (sUnit == null) return false;
		if ((!bCnvFromStr<double>(sText.Substring(0, sText.Length - sUnit.Length).Trim(), ref dValue)) || (dValue <= 0.0))
			return false;
		return true;
	}

	/// <summary>
	/// Rewrites the owned keys into lsIniFile with SetIni, creating the folder if needed, then
	/// saves every line as UTF-8. It returns early with success, and writes nothing, unless the
	/// settings form is shown or the info window exists.
	/// </summary>
	static internal bool bWriteIniFile( out string sError ) {
		ufRecycleBinC ufRC = ufRecycleBinC.oUfRecycleBinC;
		bool bSettings = ufRC != null && ufRecycleBinC.oUfSettings.bShown;
		bool bInfo = ufRecycleBinC.oUfInfo != null;

		if( !bSettings && !bInfo ) {
			sError = "";
			return true;
		}
		string sValue = "";
		StringBuilder sb = new StringBuilder();

		DateTime dtNow = DateTime.Now;
		double dZone;
		// The saved offset is the negated UTC offset: at UTC+9 it is written as "-9", and at UTC-5
		// as "+5", after the local date and time.
		TimeSpan timeSpan = System.TimeZone.CurrentTimeZone.GetUtcOffset(dtNow);
		dZone = (0.0-timeSpan.TotalHours);
		string sUTC = dtNow.ToString("yyyy/MM/dd HH:mm:ss") + " ";
		if (dZone > 0.0) {
			sUTC += "+";
		}
		sUTC += dZone.ToString();

		// An empty line list means no file was read, so a Create stamp is added only then.
		if( lsIniFile.Count == 0 ) {
			sValue = sUTC + " " + Application.ProductName + " " + Application.ProductVersion;
			SetIni( csGeneral, csCreate, sValue );
		}

		sValue = string.Format( "{0} {1},Windows {2}.{3} {4} {5},.NET CLR {6}"
			, Application.ProductName, Application.ProductVersion
			, Environment.OSVersion.Version.Major, Environment.OSVersion.Version.Minor, Environment.OSVersion.Version.Build, Environment.OSVersion.Version.MajorRevision
			, Environment.Version
		);
		SetIni( csGeneral, csVersion, sValue );
		SetIni( csGeneral, csUpdate, sUTC );
		SetIni( csGeneral, csUser, Environment.UserName );

		SetIni( csGeneral, csDebug, sJoin(",",
			CDebug.bShowCapture
			, CDebug.bCaptureMsg
		));

		sb.Length = 0;
		// Field order must match the DefectRecover parsing in bReadIniFile: seven values, then one
		// counter per DefectVal member.
		sb.Append( sJoin(",",
			bSysIfEachVersion,
			bRecoverOn,
			bRecoverMenu,
			iRecoverInterval,
			uRunCount,
			oRunTime += ( dtNow - RecycleBinC.dStart ),
			uRecover
		));
		foreach( DefectVal e in Enum.GetValues(typeof(DefectVal)) ) {
			sb.AppendFormat( ",{0}", uDefectVal[(int)e] );
		}
		SetIni( csGeneral, csDefectRecover, sb.ToString() );
		// Restarts the run-time interval so the next write adds only time elapsed after this one.
		RecycleBinC.dStart = dtNow;

		SetIni( csGeneral, csTimeInfo, sJoin(",", iTimeInfo, iTimeInfoOpac, iTimeInfoStep ) );

		SetIni( csGeneral, csQueryDelay, iQueryDelay.ToString() );
		SetIni( csGeneral, csMouseMoveDelay, dMouseMoveDelay.ToString() );
		for( int i = 0; i < ciIconExt; i++ ) {
			string sKey = csIconExt + (char)('A' + i);
			// Only icons set through the -externala or -externalb options are saved; keys already
			// in the file are otherwise left untouched.
			if( !baIconExt[i] ) continue;
			SetIni( csGeneral, sKey, sJoin(",", iaIconIdxExt[i], saIconExt[i] ) );
		}

		SetIni( csGeneral, csShellCtrl, sJoin(",", iSleepMillisec, dTimeoutSec, iReadyComplete ) );
		SetIni( csGeneral, csClearLast, iClearLast.ToString() );
		SetIni( csGeneral, csUndelete, sJoin(",", iUndelLast, bUndelNewConfirm ) );
		SetIni( csGeneral, csFreeIconG, sJoin(",", oFreeIcon.eZOrder
			, oHere.iPauseTime
			, oHere.iDuration
			, oHere.iStepTime
			, oHere.dMaxSizePer
			, oFreeIcon.bShowHere
		));


		// 設定画面
		if( bSettings ) SetIni( csStgs, csStgs, sJoin(",", bStgsLoc, ufRecycleBinC.oUfSettings.Left, ufRecycleBinC.oUfSettings.Top ) );
		SetIni( csStgs, csDriveMode, eDriveMode.ToString() );
		SetIni( csStgs, csDriveSpec, sDriveSpec );
		SetIni( csStgs, csGeneral, sJoin(",", 
			bBinEach
			, bReportFail
			, bPriorityUse
			, bNotConfirm
			, eShowRemain
			, bPercent
			, bAutoTransp
		));

		SetIni( csStgs, csOldSmallFree, sJoin(",",
			bExistOld,
			sExistOld,
			ColorOld,
			bExistSmall,
			sExistSmall,
			ColorSmall,
			bExistFree,
			sExistFree,
			ColorFree
		));
		SetIni( csStgs, csIcon, sJoin(",",
			bNotifyIcon, eIconEmpty, eIconNotEmpty, eIconNum,
			bDivTen, iIconMany, oIconFontMany.Color, sIconMany
		));

		// The free icon's saved location is taken from the main form's current desktop location
		// when that form exists.
		if( ufRC != null ) oFreeIcon.Location = ufRC.DesktopLocation;
		
		SetIni( csStgs, csIconFont, sFontIni( oIconFont ) );
		SetIni( csStgs, csIconFontMany, sFontIni( oIconFontMany ) );
		SetIni( csStgs, csFreeIconS, sJoin(",", bFreeIcon
			, oFreeIcon.Size.Width
			, oFreeIcon.Location.X, oFreeIcon.Location.Y
			, oFreeIcon.eEmpty, oFreeIcon.eNotEmpty, oFreeIcon.eIconNum
			, oFreeIcon.bDivTen, oFreeIcon.iMany, oFreeIcon.clFontMany.Color, oFreeIcon.oTranspKey
			, oHere.bStart, oFreeIcon.sMany
		));
		SetIni( csStgs, csFreeIconFont, sFontIni( oFreeIcon.clFont ) );
		SetIni( csStgs, csFreeIconFontM, sFontIni( oFreeIcon.clFontMany ) );
		SetIni( csStgs, csClick, sJoin(",", iMouseButtons
			,eClickLeft
			,eClickRight
			,eClickMiddle
			,eClickX1
			,eClickX2
			,eInfoClickLeft
			,eInfoClickRight
			,eInfoClickMiddle
			,eInfoClickX1
			,eInfoClickX2
		));
		// FontStyle.ToString gives "Italic, Underline"; this stores "Italic|Underline", which
		// reading converts back.
		SetIni( csStgs, csDivTenStyle, eDivTenStyle.ToString().Replace( ',', '|' ).Replace( " ", "" ) );
		SetIni( csStgs, csEdge, sJoin(",",
			oFreeIcon.oEdge.eEdge,
			oFreeIcon.oEdge.fDistance,
			oFreeIcon.oEdge.fSoftness,
			oFreeIcon.oEdge.bFixColor,
			oFreeIcon.oEdge.oColor
		));
		SetIni( csStgs, csInfoFont, sFontIni( oInfoFont ) );
		SetIni( csStgs, csInfoBgColor, sColorToStr( oInfoBgColor ) );
		SetIni( csStgs, csInfoPos, sJoin(",",
			eInfoPos,
			iInfoPosX, iInfoPosY,
			iInfoOffsetX, iInfoOffsetY,
			iDesktopPosX, iDesktopPosY,
			bInfoLocSpec
		));
		SetIni( csStgs, csSizeFmt, sJoin(",", bShowSize, bSizeUnitB, eSizeFmt, iLucidDigit ) );
		SetIni( csStgs, csFreeSpace, sJoin(",", clSpace.eShow, clSpace.bSizeFmt, clSpace.bUnitB, clSpace.eFormat, clSpace.iDigit, clSpace.bLineEnd ) );
		SetIni( csStgs, csDateFmt, sJoin(",", eDateFmt, iDateDigit ) );

		string[] saText = {
			"", clText.BinName, clText.BraketL, clText.Drive, clText.ExDrive, clText.BraketR, clText.DriveSpec, clText.BinItems,
			clText.Delimiter, clText.Month, clText.Day, clText.Hour, clText.Minute, clText.Before, clText.WeekBefore, clText.DayBefore,
			clText.HourBefore, clText.MinuteBefore, clText.BinDateTo, clText.DriveSpace, clText.DriveSpaceMax, clText.DriveSpaceTotal, clText.AllDrive, clText.Remain,
			clText.NukeOnDelete, clText.PerBraketL, clText.Percent, clText.PerBraketR
		};
		// Starts with ',' and switches to a tab if any text contains a comma. Because saText
		// begins with an empty string, Join puts the delimiter first, where the reader expects it.
		sValue = ",";
		foreach( string s in saText ) {
			if( s.IndexOf( sValue ) >= 0 ) {
				sValue = "\t";	//ini file用デリミタ
				break;
			}
		}
		SetIni( csStgs, csInfoText, string.Join( sValue, saText ) );

		// InfoGeneral is written only when the info window exists, with its current form location
		// as the start point.
		if( bInfo ) {
			Form f = ufRecycleBinC.oUfInfo.oInfoForm;
			if( bInfo ) oInfoStart = f.Location;
			string sTemp = eInfoDesktop.ToString().Replace( ", ", "|" );
			SetIni( csStgs, csInfoGeneral, sJoin(",", eInfoBorder, eInfoStyle, bInfoShadow, eInfoLabelBorder, bInfoSwitch, bInfoKeep, oInfoStart.X, oInfoStart.Y, dInfoMove, bNewOld, eAlignRight
				, sTemp, oDesktopFontColor
				, oInfoTransp
			));
		}

		SetIni( csStgs, csMenuGeneral, sJoin(",", bMenuShortCut, bMenuShallow, bMenuWithSize, bMenuExDigit, bMenuNewReverse, eMenuAll ) );
		SetIni( csStgs, csMenuObject, sMenuObject );
		SetIni( csStgs, csAbout, string.Format( "{0}", AboutC.Interval ) );
		SetIni( csStgs, csScreenDpi, string.Format( "{0}", bNoConfirmDpiChanged ) );

		sb.Length = 0;
		// Appends "value," for each entry, then drops the trailing comma; this relies on the
		// arrays never being empty.
		foreach( bool b in baMenu ) sb.Append( b ).Append( ',' );
		sb.Length--;
		SetIni( csStgs, csMenuShow, sb.ToString() );
		sb.Length = 0;
		foreach( CtMenu e in eaMenu ) sb.Append( e ).Append( ','  );
		sb.Length--;
		SetIni( csStgs, csMenuOrder, sb.ToString() );

		// Writes the current list as IgnWin000 and up. The next loop removes higher-numbered keys
		// left from a longer list, stopping at the first one not present.
		for( int i = 0; i < loIgnoreWin.Count; i++ ) {
			string sKey = csIgnoreWin + i.ToString("000");
			CIgnoreWin oInfo = loIgnoreWin[i];
			Rectangle oPos = oInfo.oRect;
			SetIni( csStgs, sKey, sJoin("\t", oInfo.sProc, oPos.X, oPos.Y, oPos.Width, oPos.Height, oInfo.sClass
			));
		}
		for( int i = loIgnoreWin.Count; i < ciIgnoreWinMax; i++ ) {
			string sKey = csIgnoreWin + i.ToString("000");
			if( !bRemoveIniKey( csStgs, sKey ) ) break;
		}

		if( !Directory.Exists( RecycleBinC.sAppData ) ) {
			try {
				Directory.CreateDirectory( RecycleBinC.sAppData );
			} catch( Exception e ) {
				sError = "iniファイル用フォルダを作成できません。\nこのため設定された値は保持できません。\n\n" + e.Message;
				return false;
			}
		}
		// Checked before writing so the error message can say whether the file could not be
		// written or could not be created.
		bool bExist = File.Exists( sPathIni );
		try {
			File.WriteAllLines( sPathIni, lsIniFile.ToArray(), Encoding.UTF8 );
		} catch( Exception e ) {
			sError = "iniファイル" + ( bExist ? "に書き込め" : "を作成でき" ) + "ませんでした。\n" + e.Message;
			return false;
		}
		sError = "";
		return true;
	}

	/// <summary>
	/// Named colors are written by name. Others are written as "0x" plus six hex digits of RGB,
	/// with alpha dropped, which bCnvFromStrColor reads back as opaque.
	/// </summary>
	static string sColorToStr( Color oColor ) {
		string sValue;
		if( oColor.IsNamedColor ) {
			sValue = oColor.Name;
		} else {
			sValue = string.Format( "0x{0:X6}", oColor.ToArgb() & 0xffffff );
		}
		return sValue;
	}

	/// <summary>
	/// Produces the four-field form that bGetValFont reads: family, size, style with '|' between
	/// flags, and color.
	/// </summary>
	static string sFontIni( clFont oClFont ) {
		return sJoin( ",",
			oClFont.Family, oClFont.Size,
			oClFont.Style.ToString().Replace( ',', '|' ).Replace( " ", "" ),
			sColorToStr( oClFont.Color )
		);
	}

	/// <summary>
	/// Finds the exact line "[section]", then scans forward until the next line starting with "[".
	/// It returns the text after the first line that begins with "key=". The '=' in the prefix
	/// keeps key "Icon" from matching "IconFont=". Matching is case-sensitive, and sValue is ""
	/// when nothing is found.
	/// </summary>
	static bool bGetValStr( string sSection, string sKey, ref string sValue ) {
		sValue = "";
		int iSec = lsIniFile.IndexOf( "[" + sSection + "]" );
		if( iSec < 0 ) return false;

		string s1 = sKey + "=";
		for( int i = iSec + 1; i < lsIniFile.Count; i++ ) {
			if( lsIniFile[i].StartsWith( s1 ) ) {
				sValue = lsIniFile[i].Substring( s1.Length );
				return true;
			} else if( lsIniFile[i].StartsWith( "[" ) ) {
				break;
			}
		}
		return false;
	}

	/// <summary>
	/// A missing key returns true with the value unchanged. A present key that cannot be converted
	/// sets sError and returns false.
	/// </summary>
	static bool bGetVal<Type>( string sSection, string sKey, ref Type tValue, out string sError ) {
		string sValue = "";
		sError = "";
		if( !bGetValStr( sSection, sKey, ref sValue ) ) return true;
		if( bCnvFromStr<Type>( sValue, ref tValue ) ) return true;
		sError = sIniError( sSection, sKey, sValue );
		return false;
	}

	/// <summary>
	/// Empty text leaves tValue unchanged and counts as success, so empty fields keep their
	/// defaults. Otherwise the type's TypeConverter parses the text, which accepts comma-separated
	/// flag names for flags enums. Any exception from the converter becomes false.
	/// </summary>
	internal static bool bCnvFromStr<Type>( string sValue, ref Type tValue ) {
		if( sValue == "" ) return true;
		TypeConverter tconv = TypeDescriptor.GetConverter( typeof( Type ) );
		try {
			tValue = (Type)tconv.ConvertFromString( sValue );
		} catch {
			return false;
		}
		return true;
	}

	static string sIniError( string sSection, string sKey, string sValue ) {
		return string.Format( "Error in ini file. Section: {0}, Key: {1}\nValue: {2}", sSection, sKey, sValue );
	}

	/// <summary>
	/// Replaces the first "key=" line within the section at the same position. If the key is
	/// missing, the line goes just before the next section header, or at the end. If the section is
	/// missing, a header and the line are both appended at the end.
	/// </summary>
	static void SetIni( string sSection, string sKey, string sValue ) {
		string sSec = "[" + sSection + "]";
		string sKeyVal = sKey + "=";
		string sKeyValAll = sKeyVal + sValue;
		int iSec = lsIniFile.IndexOf( sSec );
		if( iSec < 0 ) {
			lsIniFile.Add( sSec );
			lsIniFile.Add( sKeyValAll );
			return;
		}
		int i;
		for( i = iSec + 1; i < lsIniFile.Count; i++ ) {
			if( lsIniFile[i].StartsWith( "[" ) ) break;
			if( lsIniFile[i].StartsWith( sKeyVal ) ) {
				lsIniFile.RemoveAt( i );
				break;
			}
		}
		if( i < lsIniFile.Count ) {
			lsIniFile.Insert( i, sKeyValAll );
		} else {
			lsIniFile.Add( sKeyValAll );
		}
	}
	#region Argument

	/// <summary>
	/// Applies command-line options, skipping the program path at index 0. Each option may be
	/// followed by ':' (a full-width colon also works) and a value. sError is preset for every
	/// argument and cleared by a case that succeeds. Processing stops at the first failure or at an
	/// argument starting with "//".
	/// </summary>
	internal static bool bReadArgument( out string sError ) {
		string[] saOption = Environment.GetCommandLineArgs();
		sError = "";
		int iVal = 0;
		string[] sa;
		bool bIgnore = false;

		for( int i = 1; i < saOption.Length; i++ ) {
			string[] ss;
			string s = saOption[i];
			ss = s.Replace( "：", ":" ).Split(new char[] { ':' }, 2);
			// Only the option name is lower-cased; the value after the colon keeps its case.
			string sOpt = ss[0].ToLower();
			string sChoice = "";
			if( ss.Length > 1 ) sChoice = ss[1];
			sError = "起動時のオプション指定に誤りがあります。\n" + s;
			switch( sOpt ) {
			// These options are accepted here without any effect on settings.
			case "-ini" : case "-in" :
			case "-reset" : case "-re" :
				// iniファイル変更
				sError = "";
				break;
			case "-mode" : case "-mo" :
				//　削除モード
				if( sChoice == "" ) break;
				// DriveSpec and DriveExcl need letters after the mode, as in
				// "-mode:DriveSpec,C,D". Ideographic and full-width commas in the letters are
				// treated as ','.
				sa = sChoice.Split(new char[] { ',' }, 2);
				if( !bCnvFromStr<DriveMode>( sa[0], ref eDriveMode )
				||	( ( eDriveMode == DriveMode.DriveSpec || eDriveMode == DriveMode.DriveExcl )
					  &&( sa.Length != 2 || !bDriveLetters( sa[1].Replace( "、", "," ).Replace("，", ",")
					  , ref sDriveSpec ) )
					)
				) break;
				sError = "";
				break;
			case "-each" :	case "+each" : case "-ea" : case "+ea" :
				//削除各ドライブへ分散
				bBinEach = (sOpt[0] == '-');
				sError = "";
				break;
			case "-confirm" : case "+confirm" : case "-co" : case "+co" :
				//選択削除時による確認ダイアログ
				bNotConfirm = (sOpt[0] == '+');
				sError = "";
				break;
			case "-failreport" : case "+failreport" :
			case "-fail" : case "+fail" :
			case "-fa" : case "+fa" :
				//システムからの削除エラーの通知
				bReportFail = ( sOpt[0] == '-' );
				sError = "";
				break;
			case "-flatmenu" : case "+flatmenu" :
			case "-flat" : case "+flat" :
			case "-fl" : case "+fl" :
				bMenuShallow = ( sOpt[0] == '-' );
				sError = "";
				break;
			// Up to three optional fields: size format, digits and unit flag, for example
			// "-format:Lucid,3,true". Empty fields keep current values. The digit range 1..7 is
			// checked even when no digit field is given.
			case "-format" : case "-fo" :
				if( sChoice != "" ) {
					sa = sChoice.Split(',');
					int l = sa.Length;
					if( l > 3 ) break;
					if( l >= 1 && sa[0] != ""  && !bCnvFromStr<SizeFmt>( sa[0], ref eSizeFmt)
					) break;
					if( l >= 2 && sa[1] != "" && !bCnvFromStr<int>( sa[1], ref iLucidDigit)
					|| iLucidDigit <= 0 || iLucidDigit > 7
					) break;
					if( l == 3 && sa[2] != "" && !bCnvFromStr<bool>( sa[2], ref bSizeUnitB) ) break;
				}
				sError = "";
				break;
			// Up to two optional fields, date format and digits; the digit range 1..8 is checked
			// even when no digit field is given.
			case "-dateformat" : case "-da" :
				if( sChoice != "" ) {
					sa = sChoice.Split(',');
					int l = sa.Length;
					if( l > 2 ) break;
					if( l >= 1 && sa[0] != ""  && !bCnvFromStr<DateFmt>( sa[0], ref eDateFmt)
					) break;
					if( l >= 2 && sa[1] != "" && !bCnvFromStr<int>( sa[1], ref iDateDigit)
					|| iDateDigit <= 0 || iDateDigit > 8
					) break;
				}
				sError = "";
				break;
			case "-externala" : case "-exta" :
			case "-externalb" : case "-extb" :
			{
				// An option name ending in 'a' selects entry 0; the others select entry 1.
				int iDrive = ( sOpt[sOpt.Length - 1] == 'a' ) ? 0 : 1;
				if( !bReadIconVal( sChoice, ref saIconExt[iDrive], ref iaIconIdxExt[iDrive] ) ) break;
				baIconExt[iDrive] = true;
				sError = "";
			}
				break;
			case "-clearold" : case "+clearold" : case "-cl" : case "+cl" :
				//古いのメニューに出す/出さない
				baMenu[1] = ( sOpt[0] == '-' );
				if( sChoice != "" ) {
					if( !bMenuTestAndNormalize( true, ref sChoice, false ) ) break;
					sMenuObject = sChoice;
				}
				sError = "";
				break;
			case "-infodesk" : case "+infodesk" :
				// bPlus is true for the '-' form. In that form, "b"/"bottom" adds BottomMost and
				// "n"/"normal" removes it; other values are ignored. The '+' form takes no value.
				bool bPlus = ( sOpt[0] == '-' );
				if( bPlus ) {
					if( sChoice != "" ) {
						switch( sChoice.ToLower() ) {
						case "b": case "bottom":
							eInfoDesktop |= EInfo.BottomMost;
							break;
						case "n": case "normal":
							eInfoDesktop &= ~EInfo.BottomMost;
							break;
						default:
							break;
						}
					}
					bInfoDeskShow = true;
				} else if( sChoice != "" ) break;
				// The '-' form adds Desktop and AutoColor; the '+' form removes Desktop.
				eInfoDesktop = ( bPlus ) ?
					( eInfoDesktop | EInfo.Desktop | EInfo.AutoColor ) :
					( eInfoDesktop & ~EInfo.Desktop );
				sError = "";
				break;
			case "-icon" : case "-ic" :
				bNotifyIcon = true;
				//空・　空でない　時のアイコン
				if( sChoice != "" ) {
					// Two or three values: empty icon, non-empty icon and optionally the number
					// shown. Empty fields keep current values.
					sa = sChoice.Split(',');
					int l = sa.Length;
					if( l != 2 && l != 3 ) break;
					if( ( sa[0] != "" && !bCnvFromStr<ResIcon>( sa[0], ref eIconEmpty ) )
					||	  ( sa[1] != "" && !bCnvFromStr<ResIcon>( sa[1], ref eIconNotEmpty ) )
					|| ( l == 3 && sa[2] != "" && !bCnvFromStr<IconNum>( sa[2], ref eIconNum ) )
					) break;
				}
				sError = "";
				break;
			case "+icon" : case "+ic" :
				bNotifyIcon = false;
				bFreeIcon = true;
				sError = "";
				break;
			case "-freeicon" : case "-fr" :
				bFreeIcon = true;//アイコンを表示
				//大きさ,X座標,Y座標, 空,　空でない, 表示項目
				if( sChoice != "" ) {
					sa = sChoice.Split(new char[] { ',' });
					int l = sa.Length;
					// Accepts 1, 3, 5 or 6 values: size; then X and Y; then empty and non-empty
					// icons; then the number shown. Empty fields keep current values. For example,
					// "-freeicon:48,,100" changes only the size and Y.
					if( l != 1 && l != 3 && l != 5 && l != 6 ) break;
					if( sa[0] != "" ) {
						if( !bCnvFromStr<int>( sa[0], ref iVal) || iVal < ciIconMin || iVal > 256 ) break;
						oFreeIcon.Size.Width = iVal;
						oFreeIcon.Size.Height = iVal;
					}
					if( l >= 3 ) {
						iVal = oFreeIcon.Location.X;
						if( sa[1] != "" ) {
							if( !bCnvFromStr<int>( sa[1], ref iVal) ) break;
							oFreeIcon.Location.X = iVal;
						}
						if( sa[2] != "" ) {
							if( !bCnvFromStr<int>( sa[2], ref iVal) ) break;
							oFreeIcon.Location.Y = iVal;
						}
					}
					if( l >= 5 ) {
						if(
							( sa[3] != "" && !bCnvFromStr<ResIcon>( sa[3], ref oFreeIcon.eEmpty ) )
						||	( sa[4] != "" && !bCnvFromStr<ResIcon>( sa[4], ref oFreeIcon.eNotEmpty ) )
						) break;
					}
					if( l == 6 && sa[5] != "" && !bCnvFromStr<IconNum>( sa[5], ref oFreeIcon.eIconNum ) ) break;
				}
				sError = "";
				break;
			case "+freeicon" : case "+fr" :
				bFreeIcon = false;
				bNotifyIcon = true;
				sError = "";
				break;
			case "-here": case "+here": case "-he": case "+he":
				oHere.bStart = ( sOpt[0] == '-' );
				sError = "";
				break;
			case "-priority": case "+priority": case "-pr" : case "+pr":
				bPriorityUse = ( sOpt[0] == '-' );
				sError = "";
				break;
			case "-settings" :	//ver 2.10 .ini設定起動時に設定画面表示
				//pane番号,位置
				sa = sChoice.Split(',');
				int len = sa.Length;
				if( len != 1 && len != 3 ) break;
				if( sa[0] != "" ) {
					sOpenSettings = sa[0];
				}
				if( len == 3 ) {
					int iX = oStgsLoc.X;
					int iY = oStgsLoc.Y;
					if( ( sa[1] != "" && !int.TryParse( sa[1], out iX ) )
					||	( sa[2] != "" && !int.TryParse( sa[2], out iY ) )
					) break;
					oStgsLoc.X = iX;
					oStgsLoc.Y = iY;
					bStgsLoc = true;
				}
				sError = "";
				break;
			case "-sys" : case "+sys" : case "-sy" : case "+sy" :
				bSysIfEachVersion = ( sOpt[0] == '-' );
				sError = "";
				break;
			default:
				// An argument beginning with "//" ends option processing without error, so
				// everything after it is ignored.
				string sComment = "//";
				bIgnore = s.StartsWith( sComment );
				if( bIgnore ) {
					sError = "";
				} else {
					// Shows an empty argument as "" in the message.
					if( s == "" ) s = "\"\"";
					sError = "未定義のオプションが指定されました。\n" + s;
				}
				break;
			}
			if( sError != "" || bIgnore ) break;
		}
		return ( sError == "" );
	}

	/// <summary>
	/// Trims and upper-cases each comma-separated item. Each item must be one letter from A to Z
	/// and must not repeat. " c, d " gives "C,D", while "C,C", "CD" or "" fail. sDriveSpec is
	/// changed only on success.
	/// </summary>
	static bool bDriveLetters( string sLetters, ref string sDriveSpec ) {
		List<string> lsA = new List<string>();
		string[] sa = sLetters.Split(',');
		foreach( string s in sa ) {
			string sUp = s.Trim().ToUpper();
			if( sUp.Length != 1 ) return false;
			if( csAtoZ.IndexOf( sUp[0] ) < 0 ) return false;
			//2010-12-23v2.10.0; 同じドライブは致命的エラー
			foreach( string t in lsA ) {
				if( sUp == t ) {
					return false;
				}
			}
			lsA.Add( sUp );
		}
		if( lsA.Count < 1) return false;
		sDriveSpec = string.Join( ",", lsA.ToArray() );
		return true;
	}
	#endregion

	static internal void SetDefault() {
		// Starts with shell32.dll icon indexes 31 and 32. On Windows 6 and later, GetStockIconInfo
		// may replace both path and index.
		saIconExt[0] = Path.Combine(Environment.SystemDirectory, "shell32.dll");
		iaIconIdxExt[0] = 31;
		saIconExt[1] = Path.Combine(Environment.SystemDirectory, "shell32.dll");
		iaIconIdxExt[1] = 32;
		if( Environment.OSVersion.Version.Major >= 6 ) {
			GetStockIconInfo oSII = new GetStockIconInfo();
			oSII.GetIconInfo( ref saIconExt[0], ref iaIconIdxExt[0], ref saIconExt[1], ref iaIconIdxExt[1] );
		}
		// Fonts use the message-box font's family, or Meiryo UI when that family is installed. The
		// icon fonts get fixed sizes of 9 and 7 points; the info font gets the message-box size.
		Font f = SystemFonts.MessageBoxFont;
		string sFamily = f.FontFamily.Name;
		FontStyle fs = f.Style;
		float fSize = f.SizeInPoints;
		Color color = Color.White;

		foreach( FontFamily ff in FontFamily.Families ) {
			if( ff.Name == "Meiryo UI" ) {
				sFamily = "Meiryo UI";
				break;
			}
		}
		oIconFont = new clFont { Family = sFamily, Size = 9.0f, Style = fs, Color = color };
		oIconFontMany = new clFont { Family = sFamily, Size = 9.0f, Style = fs, Color = color };
		oInfoFont = new clFont {
			Family = sFamily, Size = fSize, Style = fs,
			Color = Color.FromKnownColor(KnownColor.InfoText)
		};
		oFreeIcon.clFont = new clFont { Family = sFamily, Size = 7.0f, Style = fs, Color = color };
		oFreeIcon.clFontMany = new clFont { Family = sFamily, Size = 7.0f, Style = fs, Color = color };
		// The free icon copies the "many" threshold and label from the notify-icon defaults.
		oFreeIcon.iMany = iIconMany;
		oFreeIcon.sMany = sIconMany;
	}

	//ver 2.10
	internal static string sJoin( string sDelim, params object[] oValue ) {
		List<string> sa = new List<string>();
		for( int i = 0; i < oValue.Length; i++ ) {
			object o = oValue[i];
			if(o is Font) {
				Font f = (Font)o;
				sa.Add(f.FontFamily.Name);
				sa.Add(f.SizeInPoints.ToString());
				sa.Add(f.Style.ToString().Replace(", ", "|"));
			} else {
				string sVal;
				if(o is Color) {
					sVal = sColorToStr( (Color)o );
				} else {
					sVal = o.ToString();
				}
				sa.Add( sVal );
			}
		}
		return string.Join( sDelim, sa.ToArray() );
	}

	/// <summary>
	/// Converts a size spec to bytes through the goto chain. "2 KB" and "2 KiB" both give 2048, and
	/// "1 MB" gives 1048576. A percentage becomes a negative fraction, so "10 %" gives -0.1, which
	/// tells it apart from byte counts.
	/// </summary>
	internal static bool ParseSize( string sText, out string sUnit, out double dValue ) {
		if (!ParseTimeSize( false, sText, out sUnit, out dValue ) )	return false;
		switch( sUnit ) {
			case "%": dValue = -dValue * 0.01;
			goto case "B"; case "KB": case "KiB": dValue = dValue * 1024;
			goto case "B"; case "MB": case "MiB": dValue = dValue * 1024 * 1024;
			goto case "B"; case "GB": case "GiB": dValue = dValue * 1024 * 1024 * 1024;
			goto case "B"; case "TB": case "TiB": dValue = dValue * 1024 * 1024 * 1024 * 1024;
				goto case "B";
			case "B":
				return true;
			default: return false;
		}
	}

	/// <summary>
	/// Deletes the first "item=" line in the section from the in-memory list. It returns false when
	/// the section or key is absent; the IgnWin cleanup in bWriteIniFile uses that to stop.
	/// </summary>
	static bool bRemoveIniKey( string sSection, string sItem ) {
		int iSec = lsIniFile.IndexOf( "[" + sSection + "]" );
		if( iSec < 0 ) return false;

		string s1 = sItem + "=";
		for( int i = iSec + 1; i < lsIniFile.Count; i++ ) {
			if( lsIniFile[i].StartsWith( s1 ) ) {
				lsIniFile.RemoveAt( i );
				return true;
			}
			if( lsIniFile[i].StartsWith( "[" ) ) {
				break;
			}
		}
		return false;
	}
}//class
}//NameSpace
