/*
 * Declares the enumerations shared across RecycleBinC for click actions, context-menu entries,
 * date and size display formats, info-window flags, icon thresholds, positioning and
 * drive-selection modes. It also declares a type-equivalent interop copy of the SHDocVw
 * ready-state enum. All but the flags enum take their values from declaration position.
 */
namespace RecycleBinC
{
	internal enum EClick : int {
		Nop, Inform, InformSw, OpenBin, Settings, SettingsSw, Menu, Each, Icon, MenuAll, ClearLast, UndeleteLast,
		Update, SetTranspColor, SetTranspColorA, Help, Exit, Restart
	}

	internal enum CtMenu : int {
		Open, ClearOld, ClearFirst, ClearNew, ClearLast, UndelNew, UndelLast, Empty, Property, Update, BinEach,
		Transp, MenuAll, Settings, Customize, Help, Version, End, Restart,
		/// <summary>
		/// These entries come after Restart, and their values follow declaration position: Sep0 is
		/// 19, Sep7 is 26 and UndelFirst is 28.
		/// </summary>
		Sep0, Sep1, Sep2, Sep3, Sep4, Sep5, Sep6, Sep7, UndelOld, UndelFirst
	}

	internal enum DateFmt: int {
		None, Ago, AgoWeek, AgoDay, AgoHour, AgoMinute, AgoAndAgoMinute, Absolute,
		AbsWithWeek, Wareki, AbsWithYear, WaWithYear, AgoAndAbs, AbsAndAgo
	}

	internal enum DefectVal : int {
		QueryTotal, QueryAdditional, NumberOfDrives, DriveName, hResult, uItems, uSize
	}

	internal enum SizeFmt : int {
		Lucid, Byte, LucidAndByte, ByteAndLucid
	}

	/// <summary>
	/// The values are distinct bits, so they combine bitwise; for example, Desktop | TopMost |
	/// Transparent is 37. Undefined, at 32768, lies well above the other bits.
	/// </summary>
	[System.FlagsAttribute]
	internal enum EInfo: int {
		Desktop = 1, BottomMost = 2, TopMost = 4, Image = 8, AutoColor = 16, Transparent = 32, Undefined = 32768
	}

	internal enum ResIcon : int {
		Black, Green, Cyan, Blue, Violet, Red, Yellow, White, ExtA, ExtB
	}

	internal enum IconNum : int {
		/// <summary>
		/// None is 0, the enum's default, so the threshold entries start at 1; for example, Items
		/// is 1 and UsagePer is 30.
		/// </summary>
		None,

		Items, Items10, Items100, Size1M, Size10M, Size100M, Size1G, Size10G, SizePer,
		Remain1M, Remain10M, Remain100M, Remain1G, Remain10G, RemainPer,
		PastMin, PastHour, PastDay, PastWeek,

		PastLastMin, PastLastHour,

		Free1M, Free10M, Free100M, Free1G, Free10G, Free100G, Free1T, FreePer, UsagePer
	}

	internal enum InfoPos : int {
		Fixed, TopLeft, TopRight, BottomLeft, BottomRight, Center
	}

	internal enum DriveMode : int {
		DriveAll, DriveSpec, DriveExcl, Pinned
	}

	internal enum EMouseButton : int {
		Left, Middle, Right
	}

	internal enum EnumAcc {
		Number, Alpha, NumberAlpha
	}

	internal enum EZOrder : int {
		None, Top, Bottom
	}
}

namespace SHDocVw {

	/// <summary>
	/// TypeIdentifier makes this enum type-equivalent to the COM type library's enum by scope GUID
	/// and name. The explicit values keep the two definitions matching.
	/// </summary>
	[System.Runtime.InteropServices.TypeIdentifierAttribute("eab22ac0-30c1-11cf-a7eb-0000c05bae0b", "SHDocVw.tagREADYSTATE")]
	public enum tagREADYSTATE : int {

		#region E_FIELD

		READYSTATE_UNINITIALIZED = 0,

		READYSTATE_LOADING = 1,

		READYSTATE_LOADED = 2,

		READYSTATE_INTERACTIVE = 3,

		READYSTATE_COMPLETE = 4,

		#endregion
	}
}
