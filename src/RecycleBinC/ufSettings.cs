/*
 * Implements the settings window for the recycle-bin tool. The constructor fills the fixed lists
 * once: icon numbers, icon images, text items and menu rows. It also groups related controls into
 * arrays so that later handlers can enable or disable each group together. OpenSettings copies the
 * current Param values and the free icon's state into the controls each time the window is
 * reopened, unless it is already visible in the normal state. The eInfoDesktop property swaps the
 * colours shown on btInfoColor between window mode and desktop mode, and keeps the colours not on
 * display in the button's Tag. A close by the user is turned into Cancel and kept open; any other
 * close reason marks the program as terminating and disposes the dialogs.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Library;

namespace RecycleBinC {
	public partial class ufSettings : Form {

		internal const int ciSmallIcon = 16;
		private const string csOkTooltip = "マウスの中ボタンでクリックすると、設定を\r\n適用し画面は開いたままにします。";
		/// <summary>
		/// Indexed by (int)Param.eDriveMode, so index 0 checks rbDriveAll, 1 rbDriveSpec and 2
		/// rbDriveExcl.
		/// </summary>
		private RadioButton[] oRbDriveMode;
		private ufRecycleBinC oUfRecyBin;
		private ufInfo oUfInfo;
		internal bool bShown;
		/// <summary>
		/// Control groups that one option toggles as a unit. They are static, so each new
		/// ufSettings overwrites them in its constructor.
		/// </summary>
		private static Control[] oaDivTenStyle, oaIcon, oaFreeIcon, oaIconNum, oaFreeIconNum;
		/// <summary>
		/// saText holds the current text items in the same order as saTextDefault and the cmText
		/// entries, because one cmText index selects from both arrays. It is rebuilt on every
		/// OpenSettings.
		/// </summary>
		internal static string[] saText, saTextDefault;
		/// <summary>
		/// Enabled only when at least one mouse button is listed; see OpenSettings.
		/// </summary>
		internal Control[] oaClick;
		/// <summary>
		/// Pairs each notification check box with its threshold text box: old items, small free
		/// space, and free space.
		/// </summary>
		private Control[][] existCheckTextPairs;
		/// <summary>
		/// Number of mouse buttons offered in the click combos. It is capped at
		/// saMouseButton.Length, and a negative Param value means the system's button count is
		/// used.
		/// </summary>
		internal static int iMouseButtons;
		private bool bCmInfoPosVisibled;

		private System.ComponentModel.IContainer components;
		private Button btOK;
		private Button btCancel;
		private GroupBox grDriveMode;
		private RadioButton rbDriveExcl;
		private RadioButton rbDriveAll;
		private RadioButton rbDriveSpec;
		private TextBox tbDrive;
		private Label laDrive;
		private CheckBox cxReportFail;
		private Label laSizeFormat;
		private CheckBox cxMenuShallow;
		private ComboBox cmDateFormat;
		private Label laDateFormat;
		private ComboBox cmSizeDigit;
		private Label laSizeDigit;
		private ComboBox cmDateDigit;
		private Label laDateDigit;
		private TextBox tbMenuObject;
		private ToolTip ttTooltip;
		private Label laMenuObject;
		private ComboBox cmFreeIconSize;
		private Label laFreeIconSize;
		internal CheckBox cxPriorityUse;
		private CheckBox cxFreeSpace;
		internal ComboBox cmSizeFmt;
		private CheckBox cxExistOld;
		private TextBox tbExistOld;
		private Label laExistOld;
		private CheckBox cxNewReverse;
		private CheckBox cxMenuWithSize;
		private CheckBox cxShortCut;
		private Button btReset;
		private ListView lvMenu;
		private ColumnHeader colMenu;
		private Label laMenu;
		private System.Windows.Forms.Timer tmClearApplyTooltip;
		internal CheckBox cxDivTen;
		internal TabControl tcSettings;
		internal TabPage tpMenu;
		private ComboBox cmFreeIconEmpty;
		private Label laFreeIconNotEmpty;
		private Label laFreeIconEmpty;
		private ComboBox cmFreeIconNotEmpty;
		private CheckBox cxDivTenStrikeout;
		private CheckBox cxDivTenUnderline;
		private CheckBox cxDivTenItalic;
		private Button btExistOld;
		private CheckBox cxDivTenBold;
		private NumericUpDown nudIconMany;
		private Label laIconManyText;
		private Label laIconMany;
		private Button btIconManyColor;
		private TextBox tbIconMany;
		private Label laIconNotEmpty;
		private Label laIconEmpty;
		private ComboBox cmIconEmpty;
		private ComboBox cmIconNotEmpty;
		private NumericUpDown nudFreeIconMany;
		private Label laFreeIconManyText;
		private Label laFreeIconMany;
		private TextBox tbFreeIconMany;
		private CheckBox cxFreeIconDivTen;
		private Label laDivTenStyle;
		private GroupBox grFreeIconNum;
		private Button btFreeFontMany;
		private Label laFreeFontMany;
		private Button btFreeFont;
		private Label laFreeFont;
		private GroupBox grIconNum;
		private Button btIconFontMany;
		private Label laIconFontMany;
		private Button btIconColor;
		private Button btIconFont;
		private Label laIconFont;
		private Label label5;
		internal ComboBox cmSpaceFmt;
		private ComboBox cmSpaceDigit;
		private Label laSpaceDigit;
		private Button btInfoFont;
		private Label label4;
		private CheckBox cxShowSize;
		internal ComboBox cmInfoPos;
		private Label laInfoPosY;
		private Label laInfoPosX;
		private NumericUpDown nudInfoPosY;
		private NumericUpDown nudInfoPosX;
		internal ComboBox cmFreeIconNum;
		private Label laFreeIconNum;
		private Label laIconNum;
		internal ComboBox cmIconNum;
		internal ComboBox cmClick;
		internal ComboBox cmClickButton;
		internal CheckBox cxBinEach;
		internal CheckBox cxMenuAll;
		internal CheckBox cxIcon;
		internal CheckBox cxFreeIcon;
		internal TabPage tpGeneral;
		internal TabPage tpIcon;
		internal TabPage tpInfo;
		private CheckBox cxMenuExDigit;
		private CheckBox cxEdge;
		private Label laEdgeDistance;
		private NumericUpDown nudEdgeDistance;
		private Button btEdgeColor;
		private CheckBox cxEdgeColor;
		private Label laClick;
		private Label laInfoClick;
		internal ComboBox cmInfoClickBt;
		internal ComboBox cmInfoClick;
		private CheckBox cxShowRemain;
		private CheckBox cxPercent;
		private TextBox tbText;
		private Label laText;
		private ComboBox cmText;
		private Button btTextDefault;
		private CheckBox cxLineEnd;
		private CheckBox cxInfoBorder;
		private Label laInfoTt;
		private CheckBox cxAlignRight;
		private CheckBox cxNewOld;
		internal CheckBox cxFreeIconBottomMost;
		internal CheckBox cxFreeIconTopMost;
		internal CheckBox cxInfoTopMost;
		private CheckBox cxHere;
		internal CheckBox cxInfoDesktop;
		internal CheckBox cxInfoBottomMost;
		internal Button btInfoColor;
		private CheckBox cxAutoTransp;
		internal Button btFreeIconColor;
		private Button btFreeIconManyColor;
		private NumericUpDown nudEdgeSoftness;
		private Label laEdgeSoftness;
		private Label laInfoPos;
		private TextBox tbExistSmall;
		private Button btExistSmall;
		private CheckBox cxExistSmall;
		private Label laExistSmall;
		private TextBox tbExistFree;
		private Button btExistFree;
		private CheckBox cxExistFree;
		private Label laExistFree;
		private GroupBox grExist;

		/// <summary>
		/// The setter first saves the button's colours into the slots of the mode currently shown,
		/// then loads the slots of the new mode. The Tag array layout is 0 info font colour, 1 info
		/// background, 2 desktop font colour, 3 info transparency. For example, switching from
		/// window mode to Desktop|Image stores ForeColor in [0] and BackColor in [1], then shows
		/// [2] on [3].
		/// </summary>
		internal EInfo eInfoDesktop {
			get { return eInfoDesktop_; }
			set {
				// A null Tag means nothing has been edited yet, so the array starts from the Param
				// colours.
				Object oFree = btInfoColor.Tag;
				Color[] oaColor = oFree == null ? new Color[] {
					Param.oInfoFont.Color, Param.oInfoBgColor, Param.oDesktopFontColor, Param.oInfoTransp
				} : (Color[])oFree;
				// The Undefined bit means no mode is on display yet, which OpenSettings sets. In
				// that case the button still holds colours from an earlier session, and they must
				// not overwrite the array.
				if ((eInfoDesktop_ & EInfo.Undefined) == 0) {
					int iFg, iBg;
					GetInfoColorIndex(eInfoDesktop_, out iFg, out iBg);
					if (iFg >= 0) {oaColor[iFg] = btInfoColor.ForeColor;}
					if (iBg >= 0) {oaColor[iBg] = btInfoColor.BackColor;}
					btInfoColor.Tag = oaColor;
				}
				int i, j;
				GetInfoColorIndex(value, out i, out j);
				btInfoColor.ForeColor = oaColor[i];
				// Desktop mode without Image has no background slot (index -1), so the system
				// desktop colour is shown instead.
				btInfoColor.BackColor = j < 0 ? SystemColors.Desktop : oaColor[j];
				// Desktop mode allows bottom-most but disables top-most and the border option.
				Boolean bOn = (value & EInfo.Desktop) != 0;
				cxInfoBottomMost.Enabled = bOn;
				cxInfoTopMost.Enabled = !bOn;
				cxInfoBorder.Enabled = !bOn;
				eInfoDesktop_ = value;
			}
		}
		internal EInfo eInfoDesktop_;
		/// <summary>
		/// Maps a mode to its Tag array slots: window mode uses 0 and 1, desktop uses 2 with
		/// background 3 when Image is set, otherwise -1.
		/// </summary>
		private static void GetInfoColorIndex(EInfo eInfo, out int iFg, out int iBg) {
			if ((eInfo & EInfo.Desktop) == 0) {
				iFg = 0; iBg = 1;
				return;
			}
			iFg = 2;
			iBg = (eInfo & EInfo.Image) == 0 ? -1 : 3;
		}

		/// <summary>
		/// Shown in both cmIconNum and cmFreeIconNum. The selected index is read and written as a
		/// cast of the IconNum enum, so this order has to follow the enum.
		/// </summary>
		internal String[] saIconNum = new String[] {
			"（表示しない）",
			"項目数", "項目数 10", "項目数 100",
			"サイズ 1 MB", "サイズ 10 MB", "サイズ 100 MB", "サイズ 1 GB", "サイズ 10 GB", "サイズ %",
			"残容量 1 MB", "残容量 10 MB", "残容量 100 MB", "残容量 1 GB", "残容量 10 GB", "残容量 %",
			"経過分数", "経過時間数", "経過日数", "経過週数",
			"最近経過分数", "最近経過時間数",
			"空き 1 MB", "空き 10 MB", "空き 100 MB", "空き 1 GB", "空き 10 GB", "空き 100 GB", "空き 1 TB", "空き %", "使用率 %",
		};

		public ufSettings() {
			InitializeComponent();
			// Takes the main form and info window from static fields of ufRecycleBinC, so these
			// must be set before the settings form is created.
			oUfRecyBin = ufRecycleBinC.oUfRecycleBinC;
			oUfInfo = ufRecycleBinC.oUfInfo;

			foreach (ComboBox oCm in new ComboBox[] {cmIconNum, cmFreeIconNum}) {
				// BeginUpdate/EndUpdate batch the additions so the combo is not redrawn once per
				// item.
				oCm.BeginUpdate();
				foreach (String s in saIconNum) {
					oCm.Items.Add(" " + s);
				}
				oCm.EndUpdate();
			}
			ContextMenuStrip = oUfRecyBin.ctMenuStrip;
			oRbDriveMode = new RadioButton[] {rbDriveAll, rbDriveSpec, rbDriveExcl};

			foreach (ComboBox oCm in new ComboBox[] {cmIconEmpty, cmIconNotEmpty, cmFreeIconEmpty, cmFreeIconNotEmpty}) {
				// One blank entry is added per resource icon, so SelectedIndex can cover every
				// icon index set from eIconEmpty and the similar values.
				for (int i = 0; i < ufRecycleBinC.oaResIcon.Length; i++) {
					oCm.Items.Add("");
				}
			}
			oaDivTenStyle = new Control[] {laDivTenStyle, cxDivTenBold, cxDivTenItalic, cxDivTenUnderline, cxDivTenStrikeout};
			oaIcon = new Control[] {laIconEmpty, cmIconEmpty, laIconNotEmpty, cmIconNotEmpty};
			oaFreeIcon = new Control[] {
				cxFreeIconTopMost, cxFreeIconBottomMost, laFreeIconEmpty, cmFreeIconEmpty, laFreeIconNotEmpty, cmFreeIconNotEmpty,
				laFreeIconSize, cmFreeIconSize,
			};
			// Collects all of grIconNum except its own selector label and combo, so choosing no
			// number disables the details while the selector stays usable.
			List<Control> oL = new List<Control>();
			foreach (Control o in grIconNum.Controls) {
				if (o != laIconNum && o != cmIconNum) {oL.Add(o);}
			}
			oaIconNum = oL.ToArray();
			oaFreeIconNum = new Control[] {
				laFreeIconMany, nudFreeIconMany, laFreeIconManyText, tbFreeIconMany, cxFreeIconDivTen,
				cxEdge, laFreeFont, btFreeFont, btFreeIconColor, laFreeFontMany, btFreeFontMany, btFreeIconManyColor,
			};
			oaClick = new Control[] {laClick, cmClickButton, cmClick, laInfoClick, cmInfoClickBt, cmInfoClick};
			foreach (String s in saTextDefault) {
				cmText.Items.Add(" " + s);
			}
			existCheckTextPairs = new Control[][] {
				new Control[] {cxExistOld, tbExistOld}, new Control[] {cxExistSmall, tbExistSmall}, new Control[] {cxExistFree, tbExistFree}
			};
			Text = string.Format("{0}: 設定  {1}", sMyName, Param.sIniFile);

			// cmSpaceFmt gets an extra first entry meaning "same as the size format", then copies
			// of the cmSizeFmt entries. Its indices are therefore shifted by one against
			// cmSizeFmt.
			cmSpaceFmt.Items.Add("（" + laSizeFormat.Text + "に同じ）");
			for (int i = 0; i < cmSizeFmt.Items.Count; i++) {
				cmSpaceFmt.Items.Add(cmSizeFmt.Items[i]);
			}
			// One slot per click entry in each Tag array; OpenSettings clears them on each reload.
			int iClick = ufRecycleBinC.eaClick.Length;
			cmClickButton.Tag = new Object[iClick];
			cmInfoClickBt.Tag = new Object[iClick];
			// Blank rows, one per Param.eaMenu entry; WriteMenu in OpenSettings fills their text.
			for (int i = 0; i < Param.eaMenu.Length; i++) {
				lvMenu.Items.Add("");
			}
			lvMenu.InsertionMark.Color = Color.FromKnownColor(KnownColor.Highlight);

			ttTooltip.SetToolTip(tbMenuObject, "各項目は、数値と単位で指定します。\r\n単位は \"年月週日時分\" の何れか。\r\n（例）1月,1週,3日,1日,6時");
			ttTooltip.SetToolTip(tbExistOld, "数値と単位で指定します。\r\n単位は \"年月週日時分\" の何れか。");
			ttTooltip.SetToolTip(btExistOld, "同時に複数項目に該当する場合\r\n下側の項目の色を優先します。");
			ttTooltip.SetToolTip(cxExistSmall, "対象が複数の場合は 1 つでも\r\n該当すれば通知します。");
			ttTooltip.SetToolTip(tbExistSmall, "数値と単位で指定します。\r\n単位は \"%,B,KB,MB,GB,TB\" の何れか。");
			ttTooltip.SetToolTip(btExistSmall, "同時に複数項目に該当する場合\r\n下側の項目の色を優先します。");
			ttTooltip.SetToolTip(cxExistFree, "対象が複数の場合は 1 つでも\r\n該当すれば通知します。");
			ttTooltip.SetToolTip(tbExistFree, "数値と単位で指定します。\r\n単位は \"%,B,KB,MB,GB,TB\" の何れか。");
			ttTooltip.SetToolTip(btExistFree, "同時に複数項目に該当する場合\r\n下側の項目の色を優先します。");
			// 30000 ms keeps the multi-line tooltips up for 30 seconds.
			ttTooltip.AutoPopDelay = 30000;

			// Below major version 6 the option is forced off in Param itself, not just hidden in
			// the dialog.
			if (Environment.OSVersion.Version.Major < 6) {
				Param.bPriorityUse = false;
				cxPriorityUse.Enabled = false;
			}
			if (!RecycleBinC.bLeastWindows7) {
				Param.eShowRemain = CheckState.Unchecked;
				cxShowRemain.Enabled = false;
				// Tag false marks the check box as permanently unavailable; OpenSettings
				// re-enables it only while Tag is null.
				cxShowRemain.Tag = false;
				Param.bExistSmall = false;
				cxExistSmall.Enabled = false;
			}
			// An X of Int32.MinValue means no location is stored. Otherwise the position is pulled
			// into the current screen's working area and used as a manual start position.
			if (Param.bStgsLoc && Param.oStgsLoc.X != Int32.MinValue) {
				Point oLoc = Param.oStgsLoc;
				Util.AdjustLoc(ref oLoc, Size, Screen.FromControl(this).WorkingArea);
				StartPosition = FormStartPosition.Manual;
				Location = oLoc;
			}
			IndicateInfoPosSpec();
		}
		private TimeSpan[] tsaMenuCheck = new TimeSpan[32];
		private DateTime dtIconNum = DateTime.MinValue;

		internal void OpenSettings(String sPage) {
			// Calls the timer handler directly to clear any leftover apply tooltip.
			tmClearApplyTooltip_Tick(null, null);
			// An open, non-minimized window is only brought forward, without reloading from Param,
			// so unsaved edits stay. A hidden or minimized window is reloaded.
			if (WindowState == FormWindowState.Normal && Visible) {
				Activate();
				return;
			}
			// Example: Param.iMouseButtons -1, a system with 5 buttons and 3 entries in
			// saMouseButton give 3.
			iMouseButtons = Math.Min(saMouseButton.Length, Param.iMouseButtons < 0 ? SystemInformation.MouseButtons : Param.iMouseButtons);
			// The items are rebuilt only when the count changed, so an unchanged list keeps its
			// selection.
			if (cmClickButton.Items.Count != iMouseButtons) {
				foreach (ComboBox oCm in new ComboBox[] {cmClickButton, cmInfoClickBt}) {
					oCm.Items.Clear();
					for (int j = 0; j < iMouseButtons; j++) {
						oCm.Items.Add(saMouseButton[j]);
					}
				}
			}
			Boolean bButton = iMouseButtons != 0;
			if (laClick.Enabled != bButton) {
				foreach (Control oCx in oaClick) {oCx.Enabled = bButton;}
			}

			// Marks no info mode as shown, so the eInfoDesktop assignment below does not save
			// stale button colours.
			eInfoDesktop_ = EInfo.Undefined;
			oRbDriveMode[(int)Param.eDriveMode].Checked = true;
			// Shows the drive list with a space after each comma and a leading space.
			tbDrive.Text = " " + Param.sDriveSpec.Replace(",", ", ");

			cxBinEach.Checked = Param.bBinEach;
			cxReportFail.Checked = Param.bReportFail;
			cxReportFail.Enabled = cxBinEach.Checked;
			cxPriorityUse.Checked = Param.bPriorityUse;
			cxShowSize.Checked = Param.bShowSize;
			cxShowRemain.CheckState = Param.eShowRemain;
			// Stays disabled when the constructor tagged it as unavailable.
			cxShowRemain.Enabled = cxShowRemain.Tag == null;
			cxPercent.Checked = Param.bPercent;
			cxAutoTransp.Checked = Param.bAutoTransp;
			cxIcon.Checked = Param.bNotifyIcon;
			foreach (Control o in oaIcon) {o.Enabled = cxIcon.Checked;}
			cmIconEmpty.SelectedIndex = (int)Param.eIconEmpty;
			cmIconNotEmpty.SelectedIndex = (int)Param.eIconNotEmpty;
			cxDivTen.Checked = Param.bDivTen;
			cxFreeIcon.Checked = Param.bFreeIcon;
			cxFreeIconTopMost.Checked = oFreeIcon.eZOrder == EZOrder.Top;
			cxFreeIconBottomMost.Checked = oFreeIcon.eZOrder == EZOrder.Bottom;
			// Runs the check handler once to bring the free icon controls' enabled state into line
			// with the loaded value.
			cxIcon_CheckedChanged(cxFreeIcon, null);
			cmFreeIconEmpty.SelectedIndex = (int)oFreeIcon.eEmpty;
			cmFreeIconNotEmpty.SelectedIndex = (int)oFreeIcon.eNotEmpty;
			int iMany = oFreeIcon.Size.Width;
			String sText = iMany.ToString();
			int i;
			// Looks for the entry equal to the icon width. If there is none, " width" is appended;
			// i then equals the old count, which is the new entry's index. For example, width 40
			// with 3 entries adds entry 3 and selects it.
			for (i = 0; i < cmFreeIconSize.Items.Count; i++) {
				if (cmFreeIconSize.Items[i].ToString().Trim() == sText) {break;}
			}
			if (i >= cmFreeIconSize.Items.Count) {
				cmFreeIconSize.Items.Add(" " + sText);
			}
			cmFreeIconSize.SelectedIndex = i;
			cxExistOld.Checked = Param.bExistOld;
			tbExistOld.Text = Param.sExistOld;
			btExistOld.ForeColor = Param.ColorOld;
			Boolean cb = Param.bExistOld;
			tbExistOld.Enabled = cb;
			laExistOld.Enabled = cb;
			btExistOld.Enabled = cb;
			cxExistSmall.Checked = Param.bExistSmall;
			tbExistSmall.Text = Param.sExistSmall;
			btExistSmall.ForeColor = Param.ColorSmall;
			cb = Param.bExistSmall;
			tbExistSmall.Enabled = cb;
			laExistSmall.Enabled = cb;
			btExistSmall.Enabled = cb;
			cxExistFree.Checked = Param.bExistFree;
			tbExistFree.Text = Param.sExistFree;
			btExistFree.ForeColor = Param.ColorFree;
			cb = Param.bExistFree;
			tbExistFree.Enabled = cb;
			laExistFree.Enabled = cb;
			btExistFree.Enabled = cb;

			// 数値、空き・使用率、残容量などの割り当て
			cmIconNum.SelectedIndex = (int)Param.eIconNum;
			nudIconMany.Value = Param.iIconMany;
			tbIconMany.Text = Param.sIconMany;
			SetFontButton(btIconFont, Param.oIconFont, null);
			btIconColor.ForeColor = Param.oIconFont.Color;
			SetFontButton(btIconFontMany, Param.oIconFontMany, null);
			btIconManyColor.ForeColor = Param.oIconFontMany.Color;
			// The number details are usable only when some number is assigned.
			foreach (Control o in oaIconNum) {o.Enabled = Param.eIconNum != IconNum.None;}
			cmFreeIconNum.SelectedIndex = (int)oFreeIcon.eIconNum;
			nudFreeIconMany.Value = oFreeIcon.iMany;
			tbFreeIconMany.Text = oFreeIcon.sMany;
			cxFreeIconDivTen.Checked = oFreeIcon.bDivTen;
			// Checked when oHere.bStart is set, Indeterminate when only bShowHere is set, else
			// Unchecked.
			cxHere.CheckState = oHere.bStart ? CheckState.Checked : oFreeIcon.bShowHere ? CheckState.Indeterminate : CheckState.Unchecked;
			cxEdge.CheckState = oFreeIcon.oEdge.eEdge;
			nudEdgeDistance.Value = (decimal)oFreeIcon.oEdge.fDistance;
			nudEdgeSoftness.Value = (decimal)oFreeIcon.oEdge.fSoftness;
			cxEdgeColor.Checked = oFreeIcon.oEdge.bFixColor;
			btEdgeColor.ForeColor = oFreeIcon.oEdge.oColor;
			SetFontButton(btFreeFont, oFreeIcon.clFont, null);
			btFreeIconColor.ForeColor = oFreeIcon.clFont.Color;
			// With no wallpaper known, the desktop colour stands in as the free icon's background.
			SetFreeIconBackColor(ufRecycleBinC.sWallPaper != null ? oFreeIcon.oTranspKey : SystemColors.Desktop);
			SetFontButton(btFreeFontMany, oFreeIcon.clFontMany, null);
			btFreeIconManyColor.ForeColor = oFreeIcon.clFontMany.Color;
			SetFreeIconNumEnabled();

			int iClick;
			// Selects the first button if none is selected, shows that button's action, and clears
			// the per-button Tag slots so edits from the last session are dropped.
			if (iMouseButtons != 0) {
				iClick = cmClickButton.SelectedIndex;
				if (iClick == -1) {cmClickButton.SelectedIndex = 0;}
				cmClick.SelectedIndex = (int)ufRecycleBinC.eaClick[cmClickButton.SelectedIndex];
				iClick = 0;
				for (; iClick < ufRecycleBinC.eaClick.Length; iClick++) {
					((Object[])cmClickButton.Tag)[iClick] = null;
				}
				SetTooltipClick(cmClickButton, cmClick, ufRecycleBinC.eaClick);
			}

			cxDivTenBold.Checked = (Param.eDivTenStyle & FontStyle.Bold) != 0;
			cxDivTenItalic.Checked = (Param.eDivTenStyle & FontStyle.Italic) != 0;
			cxDivTenUnderline.Checked = (Param.eDivTenStyle & FontStyle.Underline) != 0;
			cxDivTenStrikeout.Checked = (Param.eDivTenStyle & FontStyle.Strikeout) != 0;

			// ステータスバー
			cxInfoDesktop.CheckState = (Param.eInfoDesktop & EInfo.Desktop) == 0 ? CheckState.Unchecked :
				(Param.eInfoDesktop & EInfo.Transparent) == 0 ? CheckState.Indeterminate : CheckState.Checked;
			// The tri-state above is Unchecked for window mode, Indeterminate for desktop, and
			// Checked for desktop with Transparent.
			cxInfoBottomMost.Checked = (Param.eInfoDesktop & EInfo.BottomMost) != 0;
			cxFreeSpace.CheckState = Param.clSpace.eShow;
			cxInfoTopMost.Checked = (Param.eInfoDesktop & EInfo.TopMost) != 0;
			// Reset again because the check state assignments above may already have run handlers
			// that set the mode.
			eInfoDesktop_ = EInfo.Undefined;
			eInfoDesktop = eInfoDesktopImage(Param.eInfoDesktop);
			cxLineEnd.Checked = Param.clSpace.bLineEnd;
			cxLineEnd.Enabled = cxFreeSpace.Checked;
			cxInfoBorder.CheckState = Param.eInfoBorder;
			cxNewOld.Checked = Param.bNewOld;
			cxAlignRight.CheckState = Param.eAlignRight;
			SetFontButton(btInfoFont, Param.oInfoFont, null);
			cmInfoPos.SelectedIndex = (int)Param.eInfoPos;
			SetInfoPosCmAndNud();

			// フォーマットタブ
			int iSizeFmtLen = Enum.GetValues(typeof(SizeFmt)).Length;
			// cmSizeFmt holds two runs of the SizeFmt values: the first for bSizeUnitB, the second
			// offset by the enum length. For example, with 4 formats, format 1 without unit B
			// selects index 5.
			cmSizeFmt.SelectedIndex = Param.bSizeUnitB ?
				(int)Param.eSizeFmt : (int)Param.eSizeFmt + iSizeFmtLen;
			// Param stores digit counts from 1, while the combos index from 0.
			cmSizeDigit.SelectedIndex = Param.iLucidDigit - 1;
			iMany = (int)Param.clSpace.eFormat;
			// Index 0 means "same as size format". Otherwise the cmSizeFmt index plus one is used;
			// for example, with 4 formats, format 2 without unit B gives 2 + 4 + 1 = 7.
			cmSpaceFmt.SelectedIndex = Param.clSpace.bSizeFmt ?
				0 : (Param.clSpace.bUnitB ? iMany : iMany + iSizeFmtLen) + 1;
			cmSpaceDigit.SelectedIndex = Param.clSpace.iDigit - 1;
			// Digit choice applies only when the space uses its own format.
			Boolean bSizeOn = !Param.clSpace.bSizeFmt;
			cmSpaceDigit.Enabled = bSizeOn;
			laSpaceDigit.Enabled = bSizeOn;
			cmDateFormat.SelectedIndex = (int)Param.eDateFmt;
			cmDateDigit.SelectedIndex = Param.iDateDigit - 1;

			// Order must match saTextDefault and the cmText entries.
			saText = new string[] {
				Param.clText.BinName, Param.clText.BraketL, Param.clText.Drive, Param.clText.ExDrive, Param.clText.BraketR, Param.clText.DriveSpec,
				Param.clText.BinItems, Param.clText.Delimiter, Param.clText.Month, Param.clText.Day, Param.clText.Hour, Param.clText.Minute,
				Param.clText.Before, Param.clText.WeekBefore, Param.clText.DayBefore, Param.clText.HourBefore, Param.clText.MinuteBefore, Param.clText.BinDateTo,
				Param.clText.DriveSpace, Param.clText.DriveSpaceMax, Param.clText.DriveSpaceTotal, Param.clText.Remain, Param.clText.NukeOnDelete, 
				Param.clText.PerBraketL, Param.clText.Percent, Param.clText.PerBraketR
			};
			// Keeps the text item selected in the last session. With nothing selected (-1),
			// editing is disabled.
			int iSelectText = cmText.SelectedIndex;
			Boolean bOn = iSelectText >= 0;
			tbText.Enabled = bOn;
			if (bOn) {tbText.Text = saText[iSelectText];}
			// The reset button is enabled only while the item differs from its default.
			btTextDefault.Enabled = bOn && tbText.Text != saTextDefault[iSelectText];

			bSetCmInfoClickKeepOpen(null);
			if (iMouseButtons != 0) {
				iClick = cmInfoClickBt.SelectedIndex;
				if (iClick == -1) {cmInfoClickBt.SelectedIndex = 0;}
				cmInfoClick.SelectedIndex = (int)ufRecycleBinC.eaInfoClick[cmInfoClickBt.SelectedIndex];
				iClick = 0;
				// Clears the per-button action slots, as for cmClickButton above.
				for (; iClick < ufRecycleBinC.eaClick.Length; iClick++) {
					((Object[])cmInfoClickBt.Tag)[iClick] = null;
				}
				SetTooltipClick(cmInfoClickBt, cmInfoClick, ufRecycleBinC.eaInfoClick);
			}

			// メニュー表示項目タブ
			cxShortCut.Checked = Param.bMenuShortCut;
			cxMenuShallow.Checked = Param.bMenuShallow;
			cxMenuWithSize.Checked = Param.bMenuWithSize;
			cxMenuExDigit.Checked = Param.bMenuExDigit;
			cxMenuExDigit.Enabled = cxMenuWithSize.Checked;
			cxNewReverse.Checked = Param.bMenuNewReverse;
			cxMenuAll.CheckState = Param.eMenuAll;
			WriteMenu();
			// Rows follow Param.eaMenu order; each row's check comes from baMenu, indexed by that
			// row's menu value.
			for (i = 0; i < Param.eaMenu.Length; i++) {
				lvMenu.Items[i].Checked = Param.baMenu[(int)Param.eaMenu[i]];
			}

			String s = Param.sMenuObject;		// 空白を入れて表示
			// Lists with fewer than 11 entries get a space after each comma plus a leading one;
			// for example, "1月,3日" becomes " 1月, 3日". Longer lists are left as stored.
			if (s.Split(',').Length < 11) {s = " " + s.Replace(",", ", ");}
			tbMenuObject.Text = s;
			// Selects the tab whose caption equals sPage; an unmatched or null sPage leaves the
			// current tab.
			if (sPage != null) {
				foreach(TabPage oTabPage in tcSettings.TabPages) {
					if (oTabPage.Text == sPage) {
						tcSettings.SelectTab(oTabPage);
						break;
					}
				}
			}
			Show();
			// After the first Show the form keeps its own position; WindowState Normal restores a
			// minimized window.
			StartPosition = FormStartPosition.Manual;
			WindowState = FormWindowState.Normal;
			btCancel.Focus();
		}

		private void ufSettings_FormClosing(object sender, FormClosingEventArgs fcea) {
			// 終了時
			ufRecycleBinC.bTerminate |= (fcea.CloseReason != CloseReason.UserClosing);
			if (ufRecycleBinC.bTerminate) {
				if (oColorDialog != null) {oColorDialog.Dispose();}
				if (oFontDialog != null) {oFontDialog.Dispose();}
			} else {
				// A user close acts like the Cancel button and is itself cancelled, so the form
				// object survives for the next OpenSettings.
				btCancel_Click(null, null);
				fcea.Cancel = true;
			}
		}
	}
}
