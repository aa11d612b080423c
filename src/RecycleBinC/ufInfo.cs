/*
 * Shows recycle-bin information as text painted into one PictureBox, pbInfo, hosted by whichever
 * of two borderless forms oInfoForm currently points at: this form, which can carry a drop shadow
 * or a title bar, or oNoShadowForm. SetFormAndTitleBar moves pbInfo between the two, and the
 * hidden Show, Hide and Visible members always act on oInfoForm. WriteInfo sizes pbInfo to the
 * text and the AutoSize forms grow or shrink around it. Unless the display is kept open,
 * StartHideTimer waits iTimeInfo milliseconds, then fades the window step by step and hides it;
 * mouse entry, the open context menu and Hide stop that.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Library;

namespace RecycleBinC
{
	/// <summary>
	/// ごみ箱情報の表示。oInfoForm が表示する窓で、このフォーム（タイトルバー付き、または影付きの枠なし）か、
	/// oNoShadowForm（影なしの枠なし）。文字は pbInfo に描く。
	/// </summary>
	internal class ufInfo : Form
	{
		/// <summary>
		/// A class style takes effect only when the window handle is created, so it is added in
		/// CreateParams; oNoShadowForm is used when no shadow is wanted.
		/// </summary>
		private const int CS_DROPSHADOW = 0x00020000;

		// 非表示タイマーと表示更新の排他
		internal static Mutex mTmHideUfInfo = new Mutex();
		// 開いたままの表示をユーザーが閉じた日時
		internal static DateTime dtInfoKeepClose = DateTime.MinValue;

		/// <summary>
		/// Always either this or oNoShadowForm, and always the form that currently holds pbInfo.
		/// </summary>
		internal Form oInfoForm;
		internal Form oNoShadowForm;
		internal PictureBox pbInfo;
		internal System.Windows.Forms.Timer tmHide;
		internal bool bMouseLeave = false;
		internal bool bTitleBar = false;

		private System.ComponentModel.IContainer components;
		private string sInfo = "";
		private Color oAutoForeColor = Color.White;
		private StringFormat oStrFormat = new StringFormat();
		private bool bFading = false;
		private Point oMouseDown;
		private bool bDragging = false;

		internal ufInfo()
		{
			components = new System.ComponentModel.Container();
			pbInfo = new PictureBox();
			tmHide = new System.Windows.Forms.Timer(components);
			oNoShadowForm = new Form();

			pbInfo.Name = "pbInfo";
			pbInfo.Location = new Point(0, 0);
			pbInfo.AllowDrop = true;
			pbInfo.DragEnter += (s, e) => ufRecycleBinC.oUfRecycleBinC.DragEnterBin(s, e);
			pbInfo.DragDrop += (s, e) => ufRecycleBinC.oUfRecycleBinC.DragDropBin(s, e);
			pbInfo.Paint += pbInfo_Paint;
			pbInfo.MouseDown += pbInfo_MouseDown;
			pbInfo.MouseMove += pbInfo_MouseMove;
			pbInfo.MouseUp += pbInfo_MouseUp;
			pbInfo.MouseEnter += pbInfo_MouseEnter;
			pbInfo.MouseLeave += pbInfo_MouseLeave;
			tmHide.Tick += tmHide_Tick;

			// Both forms get the same setup so that switching between them keeps drag-and-drop,
			// closing and moving behaviour the same.
			foreach (Form oForm in new Form[] { this, oNoShadowForm }) {
				oForm.FormBorderStyle = FormBorderStyle.None;
				oForm.ShowInTaskbar = false;
				oForm.StartPosition = FormStartPosition.Manual;
				oForm.AutoSize = true;
				oForm.AutoSizeMode = AutoSizeMode.GrowAndShrink;
				oForm.AllowDrop = true;
				oForm.Text = ufRecycleBinC.sMyName;
				oForm.DragEnter += (s, e) => ufRecycleBinC.oUfRecycleBinC.DragEnterBin(s, e);
				oForm.DragDrop += (s, e) => ufRecycleBinC.oUfRecycleBinC.DragDropBin(s, e);
				oForm.FormClosing += InfoForm_FormClosing;
				oForm.LocationChanged += InfoForm_LocationChanged;
			}
			Controls.Add(pbInfo);
			oInfoForm = this;
			SetStringAlignment();
			SetForeColor();
		}

		/// <summary>
		/// Showing the display does not take focus from the window the user is working in.
		/// </summary>
		protected override bool ShowWithoutActivation { get { return true; } }

		protected override CreateParams CreateParams
		{
			get {
				var cp = base.CreateParams;
				if (Param.bInfoShadow) {
					cp.ClassStyle |= CS_DROPSHADOW;
				}
				return cp;
			}
		}

		#region 表示窓

		/// <summary>
		/// Declared with new, so this member is used only through a ufInfo reference; code holding
		/// the object as a Form gets the base Visible of this form alone.
		/// </summary>
		internal new bool Visible
		{
			get { return oInfoForm.Visible; }
			set { if (value) Show(); else Hide(); }
		}

		internal new void Show()
		{
			if (oInfoForm == this) {
				// base.Show is required here; calling Show() would recurse into this same method.
				base.Show();
			} else {
				oInfoForm.Show();
			}
		}

		internal new void Hide()
		{
			StopHideTimer();
			if (oInfoForm == this) {
				base.Hide();
			} else {
				oInfoForm.Hide();
			}
		}

		/// <summary>
		/// デスクトップ表示は影なしの枠なし、開いたままはタイトルバー付き、それ以外は枠なし（影は設定による）。
		/// </summary>
		internal void SetFormAndTitleBar()
		{
			bool bDesktop = (Param.eInfoDesktop & EInfo.Desktop) != 0;
			bTitleBar = !bDesktop && Param.bInfoKeep;
			// Example: desktop mode always picks oNoShadowForm; with bInfoKeep set and desktop
			// off, bTitleBar is true and this form is used; with neither, this form is used only
			// when the shadow setting is on.
			Form oNew = bDesktop || (!bTitleBar && !Param.bInfoShadow) ? oNoShadowForm : this;
			Form oOld = oInfoForm;
			bool bVisible = oOld.Visible;
			if (oNew != oOld) {
				// The location is copied before pbInfo moves, so the new window appears exactly
				// where the old one was.
				oNew.Location = oOld.Location;
				oOld.Controls.Remove(pbInfo);
				oNew.Controls.Add(pbInfo);
				// Hides the old window directly instead of through Hide(), which would also stop
				// the hide timer and reset the fade.
				if (oOld == this) base.Hide(); else oOld.Hide();
				oInfoForm = oNew;
			}
			Text = ufRecycleBinC.sMyName;
			// These set this form only; they matter just when bTitleBar is true, and then
			// oInfoForm is this form.
			FormBorderStyle = bTitleBar ? Param.eInfoStyle : FormBorderStyle.None;
			if (!bTitleBar) {
				ControlBox = false;
			} else {
				ControlBox = true;
				MinimizeBox = false;
				MaximizeBox = false;
			}
			oInfoForm.TopMost = !bDesktop && (Param.eInfoDesktop & EInfo.TopMost) != 0;
			SetFormBackAndTranspColor(false);
			if (bVisible && oNew != oOld) {
				Show();
			}
			if (bDesktop && (Param.eInfoDesktop & EInfo.BottomMost) != 0 && oInfoForm.Visible) {
				// Reparenting needs a handle, so it happens only while the window is visible,
				// after the possible Show above.
				NativeMethods.SetParent(oInfoForm.Handle, Util.hDesktopWindow());
			}
		}

		internal void SetPbInfoBorder()
		{
			bool bDesktop = (Param.eInfoDesktop & EInfo.Desktop) != 0;
			// Checked は常に、Indeterminate はタイトルバーがない時だけ枠を付ける。
			bool bBorder = !bDesktop && (Param.eInfoBorder == CheckState.Checked
				|| (Param.eInfoBorder == CheckState.Indeterminate && !bTitleBar));
			BorderStyle eBorder = bBorder ? Param.eInfoLabelBorder : BorderStyle.None;
			if (pbInfo.BorderStyle != eBorder) {
				pbInfo.BorderStyle = eBorder;
				// A border adds 4 pixels to pbInfo, so the size is recomputed from the text first.
				SetPbInfoSize();
				// The size changed: a place given by the settings is kept.
				AdjustLocation();
			}
		}

		/// <summary>デスクトップ上の指定位置（負の値は右端・下端から）に置く。</summary>
		internal void SetDesktopStartLocation()
		{
			oInfoForm.Location = oSpecLocation(Param.iDesktopPosX, Param.iDesktopPosY, Screen.FromControl(oInfoForm).WorkingArea);
			Param.bInfoLocSpec = true;
			Util.AdjustLoc(oInfoForm);
		}

		/// <summary>大きさが変わっても指定位置を保ち、画面内に収める。</summary>
		internal void AdjustLocation()
		{
			if (Param.bInfoLocSpec) {
				Screen oScreen = Screen.FromControl(oInfoForm);
				if ((Param.eInfoDesktop & EInfo.Desktop) != 0) {
					oInfoForm.Location = oSpecLocation(Param.iDesktopPosX, Param.iDesktopPosY, oScreen.WorkingArea);
				} else if (Param.eInfoPos == InfoPos.Fixed) {
					// A topmost window may cover the taskbar, so its place is measured on the full
					// screen bounds; otherwise only the working area counts.
					oInfoForm.Location = oSpecLocation(Param.iInfoPosX, Param.iInfoPosY,
						oInfoForm.TopMost ? oScreen.Bounds : oScreen.WorkingArea);
				}
				Param.bInfoLocSpec = true;
			}
			Util.AdjustLoc(oInfoForm);
		}

		private Point oSpecLocation(int iX, int iY, Rectangle oArea)
		{
			// Zero and positive values measure from the left or top, negative ones from the right
			// or bottom: iX -10, area right 1920 and width 200 give 1920 - 200 - 10 = 1710, a
			// 10-pixel gap at the right.
			return new Point(iX >= 0 ? oArea.Left + iX : oArea.Right - oInfoForm.Width + iX,
				iY >= 0 ? oArea.Top + iY : oArea.Bottom - oInfoForm.Height + iY);
		}

		private void InfoForm_LocationChanged(object sender, EventArgs e)
		{
			// Only a user drag clears bInfoLocSpec; moves made by code keep the configured place,
			// so AdjustLocation keeps restoring it.
			if (sender == oInfoForm && bDragging) {
				Param.bInfoLocSpec = false;
			}
		}

		private void InfoForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Closes not made by the user, or during program exit, go ahead; oNoShadowForm is a
			// separate top-level form, so it is closed together with this one.
			if (e.CloseReason != CloseReason.UserClosing || ufRecycleBinC.bTerminate) {
				if (sender == this) {
					oNoShadowForm.Close();
				}
				return;
			}
			// 開いたままの表示をユーザーが閉じたら、開いたままを解除して隠す。
			e.Cancel = true;
			Param.bInfoKeep = false;
			dtInfoKeepClose = DateTime.Now;
			Hide();
			SetFormAndTitleBar();
			ufRecycleBinC.oUfRecycleBinC.SetVisibleNiIcon();
		}

		#endregion

		#region 色と文字

		internal void SetFormBackAndTranspColor(bool bRedraw)
		{
			Color oBack;
			Color oKey = Color.Empty;
			if ((Param.eInfoDesktop & EInfo.Desktop) != 0) {
				oBack = ufRecycleBinC.sWallPaper == null ? SystemColors.Desktop : Param.oInfoTransp;
				if ((Param.eInfoDesktop & EInfo.Transparent) != 0) {
					// The key equals the background, so every background pixel becomes see-through
					// and only the text remains on the desktop.
					oKey = oBack;
				}
			} else {
				oBack = Param.oInfoBgColor;
			}
			oInfoForm.BackColor = oBack;
			oInfoForm.TransparencyKey = oKey;
			pbInfo.BackColor = oBack;
			if (bRedraw) {
				UpdateView();
			}
		}

		internal Color oPbInfoForeColor(EInfo eInfo)
		{
			if ((eInfo & EInfo.Desktop) == 0) {
				return Param.oInfoFont.Color;
			}
			// Outside desktop mode the info font's color is used; in desktop mode either the
			// computed black or white, or the configured desktop color.
			return (eInfo & EInfo.AutoColor) != 0 ? oAutoForeColor : Param.oDesktopFontColor;
		}

		/// <summary>背景色から読み易い文字色（黒か白）を決める。</summary>
		internal void SetInfoForeColorAuto(Color oBack)
		{
			oAutoForeColor = oReadableOn(oBack);
			SetForeColor(true);
		}

		private static Color oReadableOn(Color oBack)
		{
			// Brightness above 0.5 gets black text, anything darker gets white.
			return Util.PerceivedBrightness(oBack) > 0.5 ? Color.Black : Color.White;
		}

		internal void SetForeColor(bool bRedraw = false)
		{
			// With automatic color and no wallpaper, the readable color is taken from the plain
			// desktop color.
			if ((Param.eInfoDesktop & (EInfo.Desktop | EInfo.AutoColor)) == (EInfo.Desktop | EInfo.AutoColor)
				&& ufRecycleBinC.sWallPaper == null) {
				oAutoForeColor = oReadableOn(SystemColors.Desktop);
			}
			pbInfo.ForeColor = oPbInfoForeColor(Param.eInfoDesktop);
			if (bRedraw) {
				UpdateView();
			}
		}

		internal void SetStringAlignment()
		{
			// Checked aligns right (Far), Indeterminate centers, Unchecked aligns left (Near).
			oStrFormat.Alignment = Param.eAlignRight == CheckState.Checked ? StringAlignment.Far
				: Param.eAlignRight == CheckState.Indeterminate ? StringAlignment.Center : StringAlignment.Near;
			UpdateView();
		}

		internal void WriteInfo(string sText)
		{
			// Trailing newlines are trimmed so they add no empty line to the measured height.
			sInfo = sText.TrimEnd('\n');
			SetPbInfoSize();
			UpdateView();
		}

		internal void UpdateView()
		{
			pbInfo.Invalidate();
			// Update paints at once instead of waiting for the next idle paint.
			pbInfo.Update();
		}

		/// <summary>The space around the text: a third of the font's height.</summary>
		private static int iTextMargin { get { return (int)Math.Ceiling(Param.oInfoFont.Font.Height / 3.0); } }

		private void SetPbInfoSize()
		{
			// Empty text is measured as a space so the display keeps one line of height. Example:
			// text 100x20, margin 6, no border gives 112x26; height adds the margin once because
			// Paint puts half of it above the text.
			Size oSize = TextRenderer.MeasureText(sInfo == "" ? " " : sInfo, Param.oInfoFont.Font);
			int iMargin = iTextMargin;
			int iBorder = pbInfo.BorderStyle == BorderStyle.None ? 0 : 4;
			pbInfo.Size = new Size(oSize.Width + iMargin * 2 + iBorder, oSize.Height + iMargin + iBorder);
		}

		private void pbInfo_Paint(object sender, PaintEventArgs e)
		{
			Font oFont = Param.oInfoFont.Font;
			int iMargin = iTextMargin;
			var oRect = new RectangleF(iMargin, iMargin / 2f, pbInfo.ClientSize.Width - iMargin * 2, pbInfo.ClientSize.Height - iMargin);
			using (var oBrush = new SolidBrush(pbInfo.ForeColor)) {
				e.Graphics.DrawString(sInfo, oFont, oBrush, oRect, oStrFormat);
			}
		}

		#endregion

		#region 非表示タイマー

		internal void StartHideTimer()
		{
			if (Param.bInfoKeep) {
				return;
			}
			StopHideTimer();
			// Timer.Interval must be positive, so 0 or negative settings become 1 ms.
			tmHide.Interval = Math.Max(Param.iTimeInfo, 1);
			tmHide.Start();
		}

		internal void StopHideTimer()
		{
			tmHide.Stop();
			if (bFading) {
				bFading = false;
				oInfoForm.Opacity = 1;
			}
		}

		/// <summary>表示時間の後、iTimeInfoOpac ミリ秒かけて iTimeInfoStep ミリ秒ごとに薄くして隠す。</summary>
		private void tmHide_Tick(object sender, EventArgs e)
		{
			mTmHideUfInfo.WaitOne();
			// While the display is kept open or the context menu is shown, hiding stops instead of
			// fading.
			if (Param.bInfoKeep || ufRecycleBinC.oUfRecycleBinC.ctMenuStrip.Visible) {
				StopHideTimer();
			} else if (!bFading) {
				// The first tick marks the end of the display time; from here on ticks come every
				// iTimeInfoStep ms and lower the opacity.
				bFading = true;
				tmHide.Interval = Math.Max(Param.iTimeInfoStep, 1);
			} else {
				// Example: step 50 and iTimeInfoOpac 500 lower opacity by 0.1 per tick, hiding
				// after about 10 ticks. iTimeInfoOpac 0 gives an infinite or NaN step, which fails
				// the > 0 test and hides at once.
				double dOpacity = oInfoForm.Opacity - (double)Param.iTimeInfoStep / Param.iTimeInfoOpac;
				if (dOpacity > 0) {
					oInfoForm.Opacity = dOpacity;
				} else {
					// Hide goes through StopHideTimer, which resets opacity to 1 so the next show
					// starts fully opaque.
					Hide();
				}
			}
			mTmHideUfInfo.ReleaseMutex();
		}

		#endregion

		#region マウス

		private void pbInfo_MouseEnter(object sender, EventArgs e)
		{
			StopHideTimer();
		}

		internal void pbInfo_MouseLeave(object sender, EventArgs e)
		{
			if (Param.bInfoKeep || !oInfoForm.Visible) {
				return;
			}
			if (ufRecycleBinC.oUfRecycleBinC.ctMenuStrip.Visible) {
				// While the context menu is open the leave is only recorded in bMouseLeave, and no
				// timer is started.
				bMouseLeave = true;
			} else {
				StartHideTimer();
			}
		}

		private void pbInfo_MouseDown(object sender, MouseEventArgs e)
		{
			oMouseDown = e.Location;
			bDragging = false;
		}

		// 枠なしの表示は、dInfoMove ピクセル以上の左ボタンのドラッグで移動する。
		private void pbInfo_MouseMove(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left) {
				return;
			}
			int iDx = e.X - oMouseDown.X;
			int iDy = e.Y - oMouseDown.Y;
			// Example: with dInfoMove 4, a move of (3,3) is 4.24 pixels and starts dragging. After
			// that, each move shifts the window by the offset from the press point, which stays
			// under the cursor.
			if (!bDragging && Math.Sqrt(iDx * iDx + iDy * iDy) < Param.dInfoMove) {
				return;
			}
			bDragging = true;
			oInfoForm.Location = new Point(oInfoForm.Left + iDx, oInfoForm.Top + iDy);
		}

		private void pbInfo_MouseUp(object sender, MouseEventArgs e)
		{
			if (bDragging) {
				bDragging = false;
				if ((Param.eInfoDesktop & EInfo.Desktop) != 0) {
					// Ends a drag without passing the release on as a click.
					ufRecycleBinC.oUfRecycleBinC.DoAutoTransp(false, true, false, false);
				}
				return;
			}
			ufRecycleBinC.oUfRecycleBinC.MouseButtonUpProc(pbInfo, e);
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) components.Dispose();
				// oNoShadowForm and oStrFormat are not in components, so they are disposed here.
				oNoShadowForm.Dispose();
				oStrFormat.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
