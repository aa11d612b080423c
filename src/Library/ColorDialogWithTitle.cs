/*
 * Shows the standard color dialog with a caller-set title and optional icon, and, when bLocation
 * is set, reopens it where it last closed. On Windows the native dialog is reached through
 * HookProc: WM_INITDIALOG applies title, icon and saved position, and WM_DESTROY records the
 * position. Where CommonDialog keeps a managed form instead, RunDialog sets the same things on
 * that form and a FormClosed handler records the position. oLocation and bClosed are shared by
 * both paths, so a position saved on one open is used on the next.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Library
{
	/// <summary>
	/// 色の設定ダイアログ（タイトルとアイコン付き）。bLocation なら前回閉じた位置に開く。
	/// </summary>
	internal class ColorDialogWithTitle : ColorDialog
	{
		private const int WM_INITDIALOG = 0x0110;
		private const int WM_DESTROY = 0x0002;
		private const int WM_SETICON = 0x0080;
		private const uint SWP_NOSIZE = 0x0001, SWP_NOZORDER = 0x0004;

		internal string Title = "";
		internal Icon Icon;
		internal bool bLocation = false;
		private Point oLocation;
		private bool bClosed = false;

		// Windows: the dialog is a native window, reached through the hook.
		protected override IntPtr HookProc(IntPtr hWnd, int msg, IntPtr wparam, IntPtr lparam)
		{
			if (msg == WM_INITDIALOG) {
				NativeMethods.SetWindowText(hWnd, Title);
				if (Icon != null) {
					NativeMethods.SendMessage(hWnd, WM_SETICON, IntPtr.Zero, Icon.Handle);
				}
				// bClosed becomes true only once a position has been captured, so the first open
				// keeps the default placement.
				if (bLocation && bClosed) {
					NativeMethods.SetWindowPos(hWnd, IntPtr.Zero, oLocation.X, oLocation.Y, 0, 0, SWP_NOSIZE | SWP_NOZORDER);
					// Returning here skips the base hook, whose own placing of the dialog would
					// otherwise move it away from the restored position.
					return IntPtr.Zero;
				}
			} else if (msg == WM_DESTROY) {
				var oRect = new NativeMethods.RECT();
				if (NativeMethods.GetWindowRect(hWnd, ref oRect)) {
					oLocation = new Point(oRect.Left, oRect.Top);
					bClosed = true;
				}
			}
			return base.HookProc(hWnd, msg, wparam, lparam);
		}

		// Mono: the dialog is a managed form of CommonDialog.
		protected override bool RunDialog(IntPtr hwndOwner)
		{
			// Reads CommonDialog's non-public instance field form by reflection; if the field is
			// absent or not a Form, the dialog runs with its defaults.
			var oField = typeof(CommonDialog).GetField("form", BindingFlags.Instance | BindingFlags.NonPublic);
			var oForm = oField == null ? null : oField.GetValue(this) as Form;
			if (oForm != null) {
				oForm.Text = Title;
				if (Icon != null) {
					oForm.Icon = Icon;
					oForm.ShowIcon = true;
				}
				if (bLocation && bClosed) {
					oForm.StartPosition = FormStartPosition.Manual;
					oForm.Location = oLocation;
				}
				// Removing before adding keeps exactly one subscription when the same form object
				// is reused across several calls.
				oForm.FormClosed -= Form_FormClosed;
				oForm.FormClosed += Form_FormClosed;
			}
			return base.RunDialog(hwndOwner);
		}

		private void Form_FormClosed(object sender, FormClosedEventArgs e)
		{
			oLocation = ((Form)sender).Location;
			bClosed = true;
		}
	}
}
