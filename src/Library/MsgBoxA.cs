/*
 * A Windows Forms dialog that stands in for the standard message box. The main MBox overload turns
 * the button set into parallel label and result arrays, builds a MsgBoxA, and shows it modally or
 * modelessly. On Load the form sets the title icon, plays a sound and loads a cached stock bitmap,
 * and fills up to three right-aligned buttons. It then focuses the default control and calls
 * LayoutLaMsgAndSetBounds to size and place itself on the screen under the cursor. Instances share
 * static defaults, a bitmap cache, a cached DPI and a list of open boxes; ClearResource closes
 * those boxes and frees the bitmaps.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Media;
using static System.Environment;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using static System.Drawing.Color;

//
// メッセージボックス作成
//

namespace Library
{
	internal class MsgBoxA: Form
	{
		//
		// 実体
		//

		internal enum MBBtns { OK, OKCancel, YesNo, RetryCancel, YesNoCancel, AbortRetryIgnore, Custom }
		/// <summary>
		/// Values 1 to 4 index IconBmps, Siids and Sounds, so aliases such as Hand and Stop resolve
		/// to the same entry; Count sizes IconBmps, and NoSound is a bit ORed onto an icon to keep
		/// it silent.
		/// </summary>
		internal enum MBIcon { None, Error, Hand = Error, Stop = Error, Question, Exclamation, Warning = Exclamation, Information, Asterisk = Information, Count, NoSound = 1024 }
		/// <summary>
		/// Index into the supplied buttons, counted from the first label given, that gets focus
		/// when there is no text box.
		/// </summary>
		internal enum MBDBtn { Bt1, Bt2, Bt3 }
		/// <summary>
		/// Only CenterOwner works as a bit: it is stripped off and tried first, and the rest must
		/// be exactly one of the values 0 to 5. For example, the default 129 centres on the owner
		/// when it has one and falls back to CenterScreen otherwise.
		/// </summary>
		[Flags]
		internal enum MBPos
		{
			None				= 0,
			CenterScreen		= 1,
			MouseCenter			= 2,
			MouseMiddleRight	= 3,
			MouseBottomMiddle	= 4,
			MouseBottomRight	= 5,
			CenterOwner			= 128
		}

		//

		internal static readonly List<MsgBoxA>
		MBloMsgBox = new List<MsgBoxA>();

		/// <summary>
		/// Filled lazily in MsgBoxA_Load the first time each icon is used, then shared by all boxes
		/// until ClearResource disposes it.
		/// </summary>
		private static readonly Bitmap[]
		IconBmps = new Bitmap[(int)MBIcon.Count];

		/// <summary>
		/// Indexed by MBIcon value and passed to Util.ShStockIconBitmap; entry 0 is never read
		/// because None skips the lookup.
		/// </summary>
		private static readonly int[]
		Siids = { -1, 80, 23, 78, 79 };

		/// <summary>
		/// Same indexing as Siids, so the null at index 0 is never played.
		/// </summary>
		private static readonly SystemSound[]
		Sounds = new SystemSound[] { null, SystemSounds.Hand, SystemSounds.Question, SystemSounds.Exclamation, SystemSounds.Asterisk };

		internal delegate void
		MBDlgNew(MsgBoxA mbox);

		internal delegate void
		MBDlgSetPos(MsgBoxA mbox);

		internal static MBIcon
		MBIconDefault = MBIcon.Information;

		internal static string
		MBTitleDefault = null;

		internal static bool
		MBMnemonic = true;

		internal static bool
		MBIconTitleAll = true;

		internal static Icon
		MBIconTitle {
			get { return MBIconTitle_; }
			// Boxes that are already open get the new icon only when MBIconTitleAll is set; boxes
			// loaded later always read MBIconTitle_ in MsgBoxA_Load.
			set {
				MBIconTitle_ = value;
				if (MBIconTitleAll)
					foreach (var mb in MBloMsgBox)
						mb.Icon = value;
			}
		}

		/// <summary>
		/// Read only when a box's own Pos is null. It may hold null (leave the location alone), an
		/// MBDlgSetPos delegate or an MBPos; unlike Pos, a Point is not accepted here.
		/// </summary>
		internal static object
		MBPosDefault = MBPos.CenterScreen | MBPos.CenterOwner;

		/// <summary>
		/// Chooses the Ctrl+C text format in CopyToClipboard: title plus message, or a framed
		/// layout that includes the button labels.
		/// </summary>
		internal static bool
		MBCopySimple = true;

		//

		internal string
		MBTitle
		{
			get { return Text; }
			// Assigning null falls back to MBTitleDefault, which may itself be null.
			set { Text = value ?? MBTitleDefault; }
		}

		internal Image
		MBIconImage
		{
			get { return pbIcon.Image; }
			set { pbIcon.Image = value; }
		}

		internal string
		MBMsg
		{
			get { return laMsg.Text; }
			set { laMsg.Text = value; }
		}

		//

		private static Icon
		MBIconTitle_;

		/// <summary>
		/// Zero until the first auto-width layout, which reads the primary screen's DPI once and
		/// keeps it for every later box.
		/// </summary>
		private static int
		ScreenDpi;

		//

		private MBBtns
		Btns;

		/// <summary>
		/// Button labels in display order, 1 to 3 entries; ResS holds the result for each label at
		/// the same index.
		/// </summary>
		private string[]
		BtnsS;

		private DialogResult[]
		ResS;

		/// <summary>
		/// Null means MBIconDefault is applied when the form loads, not when it is created.
		/// </summary>
		private MBIcon?
		IconM;

		private MBDBtn
		BtnD;

		private object // null or Point or MBPos or other
		Pos;

		/// <summary>
		/// A value of 0 or below makes LayoutLaMsgAndSetBounds derive the width from the screen
		/// DPI.
		/// </summary>
		private int
		LaMsgWiMax; // 0 は自動

		private IWin32Window
		OwnerWin;

		/// <summary>
		/// A non-null value shows the text box with this text and gives it the initial focus.
		/// </summary>
		private string
		TbText;

		//

		private IContainer
		components = null;

		internal Panel
		pnButton;

		internal Button
		btB;

		internal Button
		btA;

		internal Button
		btC;

		internal Label
		laMsg;

		internal PictureBox
		pbIcon;

		internal TextBox
		tbMsg;

		//

		internal MsgBoxA(MBDlgNew dlg)
		{
			InitializeComponent();
			// The box stays in this list until MsgBoxA_FormClosed or ClearResource removes it.
			MBloMsgBox.Add(this);

			// ☆インスタンスがクラス内部で初期化できないものを行う
			if (dlg != null)
				dlg(this);
		}

		protected override CreateParams CreateParams {
			[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
			get
			{
				// 閉じるボタンを無効に

				var cp = base.CreateParams;
				// Sets the window class style that disables the title-bar close button, so the box
				// must be closed through its buttons or keys.
				cp.ClassStyle |= NativeMethods.CS.NOCLOSE;
				return cp;
			}
		}

		//

		internal static DialogResult
		MBox(string msg)
		{
			// Every short overload forwards to the main one with defaults: no owner, default
			// title, default icon, first button as default, default position, automatic width,
			// modal, and no callback.
			return MBox(null, msg, null, MBBtns.OK, null, MBDBtn.Bt1, null, 0, true, null);
		}

		internal static DialogResult
		MBox(string msg, MBBtns btns)
		{
			return MBox(null, msg, null, btns, null, MBDBtn.Bt1, null, 0, true, null);
		}

		internal static DialogResult
		MBox(string msg, MBIcon icon)
		{
			return MBox(null, msg, null, MBBtns.OK, icon, MBDBtn.Bt1, null, 0, true, null);
		}

		internal static DialogResult
		MBox(string msg, MBBtns btns, MBIcon icon)
		{
			return MBox(null, msg, null, btns, icon, MBDBtn.Bt1, null, 0, true, null);
		}

		internal static DialogResult
		MBox(string msg, MBBtns btns, MBDBtn btnD)
		{
			return MBox(null, msg, null, btns, null, btnD, null, 0, true, null);
		}

		internal static DialogResult
		MBox(string msg, MBBtns btns, MBIcon? icon, MBDBtn btnD)
		{
			return MBox(null, msg, null, btns, icon, btnD, null, 0, true, null);
		}

		internal static DialogResult
		MBox(string msg, string title)
		{
			return MBox(null, msg, title, MBBtns.OK, null, MBDBtn.Bt1, null, 0, true, null);
		}

		internal static DialogResult
		MBox(string msg, string title, MBBtns btns)
		{
			return MBox(null, msg, title, btns, null, MBDBtn.Bt1, null, 0, true, null);
		}

		internal static DialogResult
		MBox(string msg, string title, MBBtns btns, MBIcon icon)
		{
			return MBox(null, msg, title, btns, icon, MBDBtn.Bt1, null, 0, true, null);
		}

		internal static DialogResult
		MBox(string msg, string title, MBBtns btns, MBDBtn btnD)
		{
			return MBox(null, msg, title, btns, null, btnD, null, 0, true, null);
		}

		internal static DialogResult
		MBox(string msg, string title, MBBtns btns, MBIcon icon, MBDBtn btnD)
		{
			return MBox(null, msg, title, btns, icon, btnD, null, 0, true, null);
		}

		internal static DialogResult
		MBox(IWin32Window owner, string msg)
		{
			return MBox(owner, msg, null, MBBtns.OK, null, MBDBtn.Bt1, null, 0, true, null);
		}

		internal static DialogResult
		MBox(IWin32Window owner, string msg, MBBtns btns)
		{
			return MBox(owner, msg, null, btns, null, MBDBtn.Bt1, null, 0, true, null);
		}

		internal static DialogResult
		MBox(IWin32Window owner, string msg, MBIcon icon)
		{
			return MBox(owner, msg, null, MBBtns.OK, icon, MBDBtn.Bt1, null, 0, true, null);
		}

		internal static DialogResult
		MBox(IWin32Window owner, string msg, MBBtns btns, MBIcon icon)
		{
			return MBox(owner, msg, null, btns, icon, MBDBtn.Bt1, null, 0, true, null);
		}

		internal static DialogResult
		MBox(IWin32Window owner, string msg, MBBtns btns, MBDBtn btnD)
		{
			return MBox(owner, msg, null, btns, null, btnD, null, 0, true, null);
		}

		internal static DialogResult
		MBox(IWin32Window owner, string msg, MBBtns btns, MBIcon? icon, MBDBtn btnD)
		{
			return MBox(owner, msg, null, btns, icon, btnD, null, 0, true, null);
		}

		internal static DialogResult
		MBox(IWin32Window owner, string msg, string title)
		{
			return MBox(owner, msg, title, MBBtns.OK, null, MBDBtn.Bt1, null, 0, true, null);
		}

		internal static DialogResult
		MBox(IWin32Window owner, string msg, string title, MBBtns btns)
		{
			return MBox(owner, msg, title, btns, null, MBDBtn.Bt1, null, 0, true, null);
		}

		internal static DialogResult
		MBox(IWin32Window owner, string msg, string title, MBBtns btns, MBIcon icon)
		{
			return MBox(owner, msg, title, btns, icon, MBDBtn.Bt1, null, 0, true, null);
		}

		internal static DialogResult
		MBox(IWin32Window owner, string msg, string title, MBBtns btns, MBDBtn btnD)
		{
			return MBox(owner, msg, title, btns, null, btnD, null, 0, true, null);
		}

		internal static DialogResult
		MBox(IWin32Window owner, string msg, string title, MBBtns btns, MBIcon icon, MBDBtn btnD)
		{
			return MBox(owner, msg, title, btns, icon, btnD, null, 0, true, null);
		}

		internal static DialogResult
		MBox( // primary
			IWin32Window
			owner,
			string
			msg, string title, // null to defaults
			MBBtns
			btns, // Custom なら以下をセット
			MBIcon? icon,
			MBDBtn
			btnD,
			object
			pos, // null or Point or MBPos or other
			int
			wima, // 0, <0 は自動
			bool
			modal,
			MBDlgNew
			dlg, // インスタンス生成後に行う処理の実装
			string[]
			btnss = null,
			DialogResult[]
			ress = null, // ress は null なら先頭から OK, Yes, No
			string
			tb = null
		) {
			// For every set except Custom, any btnss and ress passed in are replaced, and unknown
			// enum values fall to the single OK button.
			switch (btns) {
			default:
				btnss = new string[] { MBMnemonic ? "&OK" : "OK" };
				ress = new DialogResult[] { DialogResult.OK };
				break;

			case MBBtns.OKCancel:
				btnss = MBMnemonic ? new string[] { "&OK", "キャンセル(&C)" } : new string[] { "OK", "キャンセル" };
				ress = new DialogResult[] { DialogResult.OK, DialogResult.Cancel };
				break;

			case MBBtns.YesNo:
				btnss = MBMnemonic ? new string[] { "はい(&Y)", "いいえ(&N)" } : new string[] { "はい", "いいえ" };
				ress = new DialogResult[] { DialogResult.Yes, DialogResult.No };
				break;

			case MBBtns.RetryCancel:
				btnss = MBMnemonic ? new string[] { "再試行(&R)", "キャンセル(&C)" } : new string[] { "再試行", "キャンセル" };
				ress = new DialogResult[] { DialogResult.Retry, DialogResult.Cancel };
				break;

			case MBBtns.YesNoCancel:
				btnss = MBMnemonic ? new string[] { "はい(&Y)", "いいえ(&N)", "キャンセル(&C)" } : new string[] { "はい", "いいえ", "キャンセル" };
				ress = new DialogResult[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
				break;

			case MBBtns.AbortRetryIgnore:
				btnss = MBMnemonic ? new string[] { "中止(&A)", "再試行(&R)", "無視(&I)" } : new string[] { "中止", "再試行", "無視" };
				ress = new DialogResult[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
				break;

			case MBBtns.Custom:
				// Custom needs 1 to 3 labels; any results passed in must match them one for one.
				if (btnss == null) throw new ArgumentNullException("MBox(): btnss が null。");
				int len = btnss.Length;
				if (len == 0 || len > 3) throw new Exception("MBox(): btnss.Length 不正。");
				// Default results for Custom follow the number of labels: OK, then OK and Yes,
				// then OK, Yes and No.
				if (ress == null)
					ress = len == 1 ? new DialogResult[] { DialogResult.OK }
						:
						 len == 2 ? new DialogResult[] { DialogResult.OK, DialogResult.Yes }
						: new DialogResult[] { DialogResult.OK, DialogResult.Yes, DialogResult.No };
				else if (ress.Length != len)
					throw new Exception("MBox(): ress.Length != btnss.Length。");
				break;
			}

			//

			var mb = new MsgBoxA(dlg) {
				OwnerWin = owner,
				MBMsg    = msg,
				MBTitle  = title,
				IconM    = icon,
				Btns     = btns,
				BtnsS    = btnss,
				ResS     = ress,
				BtnD     = btnD,
				Pos      = pos,
				LaMsgWiMax = wima,
				TbText   = tb
			};

			//

			if (modal) {
				// A modal box is disposed here after it closes, and its result is returned.
				var rs = owner == null ? mb.ShowDialog() : mb.ShowDialog(owner);
				mb.Dispose();
				return rs;

			} else {
				// A modeless box returns None at once; its result is available only on the form
				// itself.
				if (owner == null) mb.Show(); else mb.Show(owner);
				return DialogResult.None;
			}
		}

		//

		private void
		MsgBoxA_FormClosed(object sender, FormClosedEventArgs e)
		{
			MBloMsgBox.Remove(this);
		}

		//

		private void
		MsgBoxA_Load(object sender, EventArgs e)
		{
			if (MBIconTitle_ != null) Icon = MBIconTitle_;
			ShowIcon = MBIconTitle_ != null;

			var icon = IconM ?? MBIconDefault;
			// Masks off the NoSound bit; for example, Warning|NoSound (1027) becomes 3, which
			// shows the exclamation icon without playing a sound.
			var ico2 = icon & ~MBIcon.NoSound;

			if (ico2 != MBIcon.None) {
				var ii = (int)ico2;
				if (!icon.HasFlag(MBIcon.NoSound)) Sounds[ii].Play();
				var bt = IconBmps[ii]; if (bt == null) bt = IconBmps[ii] = Util.ShStockIconBitmap(Siids[ii], false);
				MBIconImage = bt;
			}

			bool tbm = TbText != null;
			tbMsg.Visible = tbm;
			tbMsg.Enabled = tbm;
			if (tbm) tbMsg.Text = TbText;

			//

			var len = BtnsS.Length;

			// Fills buttons from the right, so btC always holds the last label. With two labels,
			// btA is hidden (2 >= 3 is false), btB gets BtnsS[0] and btC gets BtnsS[1]; Tag
			// carries the result that BtClick reads.
			Action<Button, int> SetBt = (by, n) => {
				var ena = len >= n;
				by.Visible = ena;
				by.Enabled = ena;
				if (!ena) return;
				int di = len - n;
				by.Text = BtnsS[di];
				by.Tag = ResS[di];
			};

			SetBt(btA, 3);
			SetBt(btB, 2);
			SetBt(btC, 1);

			Control cb;
				 // Maps BtnD onto the visible buttons by shifting it 3 - len places. With two
				 // labels and Bt1, that is index 1, btB, the first label; with one label or an
				 // out-of-range BtnD it is btC.
				 if (!tbMsg.Enabled) cb = len <= 1 || (int)BtnD >= len ? btC : new Button[] { btA, btB, btC } [(int)BtnD + 3 - len];
			else cb = tbMsg;
			cb.Select();

			LayoutLaMsgAndSetBounds();
			// Clears any result left from an earlier showing so the dialog can be shown again.
			DialogResult = DialogResult.None; // ダイアログを再表示したいなら
		}

		//

		internal void
		LayoutLaMsgAndSetBounds()
		{
			bool picon = pbIcon.Image != null;

			//
			// 調整してから画面内へ収める
			//

			int lf = pbIcon.Left;
			var pt = Cursor.Position;
			// The working area comes from the screen under the mouse cursor, not the owner's
			// screen; all size limits and clamping below use it.
			var r = Screen.FromPoint(pt).WorkingArea;

			var wi = LaMsgWiMax;
			if (wi <= 0) {
				if (ScreenDpi <= 0) {
					var er = Util.GetScreenDpi(Screen.PrimaryScreen, NativeMethods.MDT_DPI.EFFECTIVE, out ScreenDpi, out var yDpi);
					if (er != NativeMethods.S_OK) throw Marshal.GetExceptionForHR(er);
				}

				// A width of 3.6458333 logical inches: 96 dpi gives 350 px and 144 dpi gives 525
				// px.
				wi = (int)Math.Round(ScreenDpi * 3.6458333f);
			}

			// Without a MaximumSize the AutoSize label does not wrap, so its height is capped at
			// the work area minus the button panel and margins.
			int hi = r.Height - pnButton.Height - lf * 2; // MaximumSize を指定しないと改行しない。プラス Form のボーダー分 * 2
			laMsg.MaximumSize = new Size(wi, hi);

			if (picon) {
				var x = pbIcon.Right + lf / 2;
				// A label shorter than the icon is centred on it; for example, a 32 px icon at top
				// 20 and a 15 px label give y = 20 + 17/2 = 28.
				var y = laMsg.Height > pbIcon.Height ? pbIcon.Top : pbIcon.Top + (pbIcon.Height - laMsg.Height) / 2; // laMsg のほうがでかければ同位置
				laMsg.Location = new Point(x, y);
			} else {
				laMsg.Location = pbIcon.Location;
			}
			// The buttons are anchored right, so ClientSize.Width minus the leftmost visible
			// button's Left gives the width the button row needs.
			wi = Math.Max(laMsg.Right + lf, ClientSize.Width - (btA.Enabled ? btA : btB.Enabled ? btB : btC).Left + lf);
			if (tbMsg.Enabled) {
				wi = Math.Max(wi, laMsg.Left + tbMsg.PreferredSize.Width + lf);
			}
			wi = Math.Min(r.Width, wi); // MaximumSize を指定しないと Form が半分の幅から広がっていかない。

			// ボタンの下に余裕を
			hi = Math.Max(laMsg.Bottom, picon ? pbIcon.Bottom : 0) + (tbMsg.Enabled ? lf / 2 + tbMsg.Height : 0) + lf + pnButton.Height;
			// The height is the taller of the label and icon, plus the text box if shown, a margin
			// and the button panel, clamped to the work area.
			hi = Math.Min(r.Height, hi); // 値は 1 Screen 内。

			ClientSize = new Size(wi, hi);

			//

			if (tbMsg.Enabled) {
				// Places the text box under the label and stretches it to the new client width.
				tbMsg.Left = laMsg.Left;
				tbMsg.Top = laMsg.Bottom + lf / 2;
				tbMsg.Width = ClientSize.Width - laMsg.Left - lf;
			}

			//
			// 位置調整
			//

			switch (Pos) {
			// An explicit Point is used as given, without clamping to the screen.
			case Point pt1:
				StartPosition = FormStartPosition.Manual;
				Location = pt1;
				return;
			}

			var _pos = Pos == null ? MBPosDefault : Pos;
			if (_pos == null) return;
			// A delegate takes over placement completely.
			if (_pos is MBDlgSetPos dp) {
				dp(this);
				return;
			}

			// Any other object type throws here.
			var pos = _pos as MBPos? ?? throw new Exception($"{nameof(Pos)} is not {nameof(MBPos)}.");

			// Centres on the owner's window rectangle and moves the result into the work area. If
			// there is no owner or GetWindowInfo fails, the remaining position value is used
			// instead.
			if (pos.HasFlag(MBPos.CenterOwner)) {
				pos &= ~MBPos.CenterOwner;
				if (OwnerWin != null) {
					var wi_  = new NativeMethods.WINDOWINFO {
						cbSize = (uint)Marshal.SizeOf(typeof(NativeMethods.WINDOWINFO))
					};
					if (NativeMethods.GetWindowInfo(OwnerWin.Handle, ref wi_)) {
						ref var rcw = ref wi_.rcWindow;
						var pt_ = new Point (rcw.Left + (rcw.Width  - this.Width ) / 2, rcw.Top  + (rcw.Height - this.Height) / 2);
						Util.bAdjustLocation(pt_, this.Size, r, out pt_);
						Location = pt_;
						return;
					}
				}
			}

			//

			switch (pos) {
			// None, or a combination that is not one of the listed values, leaves the location
			// unchanged.
			default: return;
			case MBPos.CenterScreen  : pt = new Point (r.Left + (r.Width  - this.Width ) / 2, r.Top  + (r.Height - this.Height) / 2); break;
			case MBPos.MouseCenter   : pt = new Point (pt.X - this.Width / 2, pt.Y - this.Height / 2); break;
			case MBPos.MouseMiddleRight: pt = new Point (pt.X - this.Width  , pt.Y - this.Height / 2); break;
			case MBPos.MouseBottomMiddle: pt = new Point (pt.X - this.Width / 2, pt.Y - this.Height    ); break;
			case MBPos.MouseBottomRight: pt = new Point (pt.X - this.Width  , pt.Y - this.Height    ); break;
			}
			// Centring inside the work area needs no further clamping; the mouse-relative
			// positions can fall off screen, so they are adjusted.
			if (pos != MBPos.CenterScreen) Util.bAdjustLocation(pt, this.Size, r, out pt);

			Location = pt;
		}

		//

		private void
		BtClick(object sender, EventArgs e)
		{
			// Only buttons whose Tag is a DialogResult close the box.
			if (!(sender is Button bt)) return;
			if (!(bt.Tag is DialogResult rs)) return;
			DialogResult = rs;
			Close();
		}

		//

		internal static void
		ClearResource() // for Application.Exit()
		{
			// Close raises FormClosed, which removes the box; the check below still removes it if
			// that did not happen, so the loop always advances.
			while (MBloMsgBox.Count != 0) {
				var mb = MBloMsgBox[0];
				mb.Close(); // ☆イベントを実行する。
				if (!mb.IsDisposed) mb.Dispose();
				if (MBloMsgBox.Contains(mb)) MBloMsgBox.Remove(mb);
			}

			for (int i = 0; i < IconBmps.Length; ++i) {
				ref var bt = ref IconBmps[i];
				if (bt != null) {
					bt.Dispose();
					bt = null;
				}
			}
		}

		//

		private void
		MsgBoxA_KeyDown(object sender, KeyEventArgs e)
		{
			// KeyPreview sends these keys to the form first; KeyUp acts on them, and swallowing
			// the key-down keeps the focused button from reacting as well.
			switch (e.KeyData) {
			case Keys.Return:
			case Keys.Escape:
				// 押しっぱなし連打対策
				e.SuppressKeyPress =
				e.Handled = true;
				break;
			}
		}

		//

		private void
		MsgBoxA_KeyUp(object sender, KeyEventArgs e)
		{
			var k = e.KeyData;

			switch (k) {
			case Keys.Escape:
				// Escape closes only when one of the buttons returns Cancel; otherwise the key is
				// left unhandled.
				if (Array.Exists(ResS, dr => dr == DialogResult.Cancel)) {
					DialogResult = DialogResult.Cancel;
					Close();
				} else {
					return;
				}
				break;

			case Keys.Return:
				// Enter returns OK only when OK is among the results, whichever button has focus;
				// for YesNo it does nothing here.
				if (Array.Exists(ResS, dr => dr == DialogResult.OK)) {
					DialogResult = DialogResult.OK;
					Close();
				} else {
					return;
				}
				break;

			case Keys.C | Keys.Control:
			case Keys.C | Keys.Control | Keys.Shift:
				// Ctrl+Shift+C sends Alt+PrintScreen, which copies the window as an image. Ctrl+C
				// copies the text, unless the text box has copied its own selection. A failure to
				// set the clipboard is silently dropped, but the sound still plays.
				if (k == (Keys.C | Keys.Control) && ActiveControl == tbMsg && tbMsg.SelectionLength > 0) return;
				CopyToClipboard(k == (Keys.C | Keys.Control | Keys.Shift), out var _);
				SystemSounds.Asterisk.Play();
				break;

			default: return;
			}

			e.SuppressKeyPress =
			e.Handled = true;
		}

		//

		private void
		CopyToClipboard(bool img, out string err)
		{
			// Strips the & mnemonic marker and brackets each label; a disabled button yields null,
			// which joins as an empty string.
			string BtTxt(Button cb) => cb.Enabled ? "［" + cb.Text.Replace("&", "") + "］" : null;

			if (img) {
				SendKeys.SendWait("%{PRTSC}");
				err = null;
				return;
			}

			//

			string s;

			if (MBCopySimple) {
				s = this.Text;
				// An empty title gives just the message text.
				s = s == "" ? laMsg.Text : s + "\r\n" + laMsg.Text;
			} else {
				var ti = this.Text;
				var ms = laMsg.Text;
				var bs = BtTxt(btA) + BtTxt(btB) + BtTxt(btC);

				int bi = Util.StringWidth.Count(bs); // Font 指定なし
				int wi = Math.Max(Math.Max(Util.StringWidth.Count(ti), Util.StringWidth.MaxCount(ms)), bi);
				int fi = wi - bi;
				if (fi > 0) bs = new string(' ', fi) + bs;

				var bo = new string('-', wi);

				s = ti + "\r\n" + bo + "\r\n" + ms + "\r\n" + bo + "\r\n" + bs + "\r\n";
			}

			// A clipboard failure is returned in err instead of being thrown.
			try {
				Clipboard.SetText(s);
				err = null;
			} catch (Exception x) {
				err = x.Message;
			}
		}

		//

		protected override void
		Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// KeyPreview routes keys to the form handlers first, and the buttons' TabIndex order A, B,
		/// C matches their left-to-right order.
		/// </summary>
		private void
		InitializeComponent()
		{
			this.pnButton = new Panel();
			this.btB = new Button();
			this.btA = new Button();
			this.btC = new Button();
			this.laMsg = new Label();
			this.pbIcon = new PictureBox();
			this.tbMsg = new TextBox();
			this.pnButton.SuspendLayout();
			((ISupportInitialize)this.pbIcon).BeginInit();
			this.SuspendLayout();
			//
			// pnButton
			//
			this.pnButton.BackColor = SystemColors.Control;
			this.pnButton.Controls.Add(this.btB);
			this.pnButton.Controls.Add(this.btA);
			this.pnButton.Controls.Add(this.btC);
			this.pnButton.Dock = DockStyle.Bottom;
			this.pnButton.Location = new Point(0, 110);
			this.pnButton.Name = "pnButton";
			this.pnButton.Size = new Size(262, 43);
			this.pnButton.TabIndex = 3;
			//
			// btB
			//
			this.btB.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btB.Location = new Point(94, 9);
			this.btB.Name = "btB";
			this.btB.Size = new Size(75, 25);
			this.btB.TabIndex = 1;
			this.btB.Text = "btB";
			this.btB.UseVisualStyleBackColor = true;
			this.btB.Click += new EventHandler(this.BtClick);
			//
			// btA
			//
			this.btA.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btA.Location = new Point(12, 9);
			this.btA.Name = "btA";
			this.btA.Size = new Size(75, 25);
			this.btA.TabIndex = 0;
			this.btA.Text = "btA";
			this.btA.UseVisualStyleBackColor = true;
			this.btA.Click += new EventHandler(this.BtClick);
			//
			// btC
			//
			this.btC.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btC.Location = new Point(176, 9);
			this.btC.Name = "btC";
			this.btC.Size = new Size(75, 25);
			this.btC.TabIndex = 2;
			this.btC.Text = "btC";
			this.btC.UseVisualStyleBackColor = true;
			this.btC.Click += new EventHandler(this.BtClick);
			//
			// laMsg
			//
			this.laMsg.AutoSize = true;
			this.laMsg.Location = new Point(66, 20);
			this.laMsg.Margin = new Padding(3);
			this.laMsg.Name = "laMsg";
			this.laMsg.Size = new Size(39, 15);
			this.laMsg.TabIndex = 4;
			this.laMsg.Text = "laMsg";
			//
			// pbIcon
			//
			this.pbIcon.Location = new Point(20, 20);
			this.pbIcon.Margin = new Padding(0);
			this.pbIcon.Name = "pbIcon";
			this.pbIcon.Size = new Size(32, 32);
			this.pbIcon.TabIndex = 6;
			this.pbIcon.TabStop = false;
			//
			// tbMsg
			//
			this.tbMsg.Location = new Point(20, 72);
			this.tbMsg.Name = "tbMsg";
			this.tbMsg.Size = new Size(220, 23);
			this.tbMsg.TabIndex = 7;
			//
			// MsgBoxA
			//
			this.AutoScaleDimensions = new SizeF(96f, 96f);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.BackColor = SystemColors.Window;
			this.ClientSize = new Size(262, 153);
			this.Controls.Add(this.tbMsg);
			this.Controls.Add(this.laMsg);
			this.Controls.Add(this.pnButton);
			this.Controls.Add(this.pbIcon);
			this.Font = new Font("Yu Gothic UI", 9f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MsgBoxA";
			this.ShowInTaskbar = false;
			this.Text = "MsgBoxA";
			this.FormClosed += new FormClosedEventHandler(this.MsgBoxA_FormClosed);
			this.Load += new EventHandler(this.MsgBoxA_Load);
			this.KeyDown += new KeyEventHandler(this.MsgBoxA_KeyDown);
			this.KeyUp += new KeyEventHandler(this.MsgBoxA_KeyUp);
			this.pnButton.ResumeLayout(false);
			((ISupportInitialize)this.pbIcon).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
