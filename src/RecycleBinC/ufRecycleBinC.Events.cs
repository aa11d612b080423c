/*
 * Handles the main form's window, keyboard, mouse, drag-and-drop, timer and menu events. It also
 * turns raw device broadcasts into drive letters, refreshes the free-space and "ago" date displays
 * once per minute, and maps each configured click action to its work. The handlers share the drive
 * table dcInfo, which is guarded by mDcInfo, and the settings in Param. Several steps run in a
 * fixed order, such as preparing icons before drawing them and releasing mutexes on every path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Library;
namespace RecycleBinC
{
    public partial class ufRecycleBinC : Form
    {
        /// <summary>
        /// Reads the device type from offset 4 of the broadcast header that LParam points to, then
        /// decodes the structure that matches that type. For a handle broadcast, mDcInfo stays held
        /// on success and bLocked is set to true, so the caller must release the mutex. If the
        /// handle is not found, the mutex is released here and an empty string is returned. Other
        /// device types return "".
        /// </summary>
        string sGetDriveLetter(Message oMsg, out bool bLocked)
        {
            bLocked = false;
            string sdLock = "";
            int    iLParam = oMsg.WParam.ToInt32();
            var    evType = (NativeMethods.DBT)Marshal.ReadInt32(oMsg.LParam, 4);
            if (evType == NativeMethods.DBT.DBT_DEVTYP_HANDLE)
            {
                var   poHandle = (NativeMethods.DEV_BROADCAST_HANDLE)
                                 Marshal.PtrToStructure(oMsg.LParam, 
                                                        typeof(NativeMethods.DEV_BROADCAST_HANDLE));
                IntPtr hHandle = poHandle.dbch_handle;

                // Held across the search so dcInfo cannot change while its file handles are
                // compared.
                mDcInfo.WaitOne();
                bLocked = true;
                foreach (var v in dcInfo)
                {
                    if (v.Value.hFile == hHandle)
                    {
                        sdLock = v.Key.ToString();
                        break;
                    }
                }
                // An empty string means no entry owns the handle. Releasing here keeps the mutex
                // balanced, because the caller sees bLocked false and will not release it.
                if (sdLock == "")
                {
                    MsgBoxA.MBox("Error in QueryRemoveRcvd(): Handle " + hHandle.ToString() + " not found.");
                    mDcInfo.ReleaseMutex();
                    bLocked = false;
                    return sdLock;
                }
            }
            else if (evType == NativeMethods.DBT.DBT_DEVTYP_VOLUME)
            {
                var poVol = (NativeMethods.DEV_BROADCAST_VOLUME)
                 Marshal.PtrToStructure(oMsg.LParam, typeof(NativeMethods.DEV_BROADCAST_VOLUME));
                // Bit 0 of the unit mask is drive A, bit 1 is B, and so on. For example, mask 0x14
                // (binary 10100) yields "CE".
                int iMask = poVol.dbcv_unitmask;
                int i = 0;
                string sTbl = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
                for (i = 0; i < sTbl.Length; ++i)
                {
                    if ((iMask & 1) != 0)
                    {
                        sdLock += sTbl[i].ToString();
                    }
                    // Halving shifts the next drive's bit into bit 0. The loop stops as soon as no
                    // set bits remain.
                    iMask = iMask / 2;
                    if (iMask == 0)
                    {
                        break;
                    }
                }
            }
            return sdLock;
        }

        internal void ufRecycleBinC_HelpButtonClicked(object sender, CancelEventArgs cea)
        {
            RecycleBinC.bShowHelp();
        }

        private void ufRecycleBinC_KeyDown(object sender, KeyEventArgs kea)
        {
            // Marked handled up front. The T key without a wallpaper and any unlisted key clear
            // the flag again, so those keys pass on to default processing.
            kea.Handled = true;
            switch (kea.KeyCode)
            {
                case Keys.F1:
                    RecycleBinC.bShowHelp();
                    break;
                case Keys.Return:
                case Keys.Space:
                    // Return and Space act only while the free icon is shown.
                    if (Param.bFreeIcon)
                    {
                        oHere.Here();
                    }
                    break;
                case Keys.I:
                    ShowInfoResetHideTimer();
                    break;
                case Keys.R:
                    oUfSettings.OpenSettings(null);
                    break;
                case Keys.T:
                    if (sWallPaper == null)
                    {
                        kea.Handled = false;
                        break;
                    }
                    // bTranspFree is cleared only when the transparent color was actually read and
                    // set.
                    if (bReadAndSetTranspColor(true, true))
                    {
                        bTranspFree = false;
                    }
                    break;
                default:
                    kea.Handled = false;
                    break;
            }
        }

        private void tmHere_Tick(object sender, EventArgs e)
        {
            oHere.tmHere_Tick(sender, e);
        }

        private void pbIcon_MouseDown(object sender, MouseEventArgs e)
        {
            // Stores the press point inside the control for dragging and the screen cursor
            // position for the click test in pbIcon_MouseUp.
            oMousePoint = e.Location;
            oCursorPoint = Cursor.Position;
        }

        private void pbIcon_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) != MouseButtons.Left)
            {
                return;
            }
            // Moves the form by the offset from the stored press point. The control moves with the
            // form, so e.X and e.Y stay relative to the original grab point.
            Left += e.X - oMousePoint.X;
            Top  += e.Y - oMousePoint.Y;
            DoAutoTransp(true, false, false, false);
        }

        private void pbIcon_MouseEnter(object sender, EventArgs e)
        {
            // Hovering does anything only when hover-to-show is enabled or the info window is
            // already open.
            if (!(bMouseEnter || oUfInfo.Visible))
            {
                return;
            }
            DateTime dt = DateTime.Now;
            // Throttles repeated enters. Events arriving within Param.dMouseMoveDelay milliseconds
            // of the last accepted one are ignored.
            if (dt.Subtract(dtNextMove).TotalMilliseconds < Param.dMouseMoveDelay)
            {
                return;
            }
            dtNextMove = dt;
            ShowInfoResetHideTimer();
            oUfInfo.StopHideTimer();
        }

        private void pbIcon_MouseLeave(object sender, EventArgs e)
        {
            oUfInfo.pbInfo_MouseLeave(null, null);
        }

        private void pbIcon_MouseUp(object sender, MouseEventArgs e)
        {
            // Measures how far the cursor moved on screen since the press. Any move over 1 pixel
            // counts as a drag, not a click. For example, a move of (1,1) gives about 1.41 and is
            // ignored.
            double d = (double)Cursor.Position.X - (double)oCursorPoint.X;
            double d2 = (double)Cursor.Position.Y - (double)oCursorPoint.Y;
            if (Math.Sqrt(d * d + d2 * d2) > 1.0)
            {
                return;
            }
            MouseButtonUp(pbIcon, e);
        }

        private void ufRecycleBinC_DragEnter(object sender, DragEventArgs e)
        {
            DragEnterBin(sender, e);
        }

        private void ufRecycleBinC_DragDrop(object sender, DragEventArgs e)
        {
            DragDropBin(sender, e);
        }

        /// <summary>
        /// Sends dropped files and folders through the shell delete operation. When the shell can,
        /// it moves them to the recycle bin.
        /// </summary>
        internal void DragDropBin(object sender, DragEventArgs e)
        {
            if (!e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                return;
            }
            var sa = (string[])e.Data.GetData(DataFormats.FileDrop);
            var oBld = new StringBuilder();
            bool bNotFixed = false;
            // Each path is appended with a NUL terminator. A final extra NUL is added later,
            // because pFrom must be a double-NUL-terminated list.
            foreach (var s in sa)
            {
                oBld.Append(s).Append('\0');
                // Once one path fails the test, bNotFixed stays true and the remaining paths are
                // only appended. Paths without a drive letter, such as UNC paths where s[1] is
                // '\\', count as not fixed.
                if (bNotFixed)
                {
                    continue;
                } else if (s.Length < 3 || s[1] != ':')
                {
                    bNotFixed = true;
                    continue;
                }
                var di = new DriveInfo(s.Substring(0, 3));
                bNotFixed = (di.DriveType != DriveType.Fixed);
            }
            // Asks for confirmation before deleting when any item is off a fixed disk. Any answer
            // other than Yes cancels the whole drop.
            if (bNotFixed && MsgBoxA.MBox("固定ディスク以外では、ごみ箱がないため" + "\n" +
                                          "完全に消し去ります。良いですか ?",
                                          MsgBoxA.MBBtns.YesNo) != DialogResult.Yes)
            {
                return;
            }
            oBld.Append('\0');
            var poFileop = new NativeMethods.SHFILEOPSTRUCT
            {
                hwnd                  = Handle,
                wFunc                 = NativeMethods.FOFunc.FO_DELETE,
                pFrom                 = oBld.ToString(),
                pTo                   = null,
                fFlags                = NativeMethods.FOFlags.FOF_ALLOWUNDO | NativeMethods.FOFlags.FOF_NOCONFIRMATION,
                fAnyOperationsAborted = false,
                hNameMappings         = IntPtr.Zero,
                lpszProgressTitle     = "ごみ箱へ移動中です。"
            };
            int i = NativeMethods.SHFileOperation(ref poFileop);
            // A nonzero result is reported as a hex code. No retry is made.
            if (i != 0)
            {
                MsgBoxA.MBox("Error in DragDropItem(): SHFileOperation(FO_DELETE): 0x" + i.ToString("X"));
            }
        }

        internal void DragEnterBin(object sender, DragEventArgs e)
        {
            // Only file drops get the Move effect. Anything else keeps the effect it arrived with.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Move;
            }
        }

        private void tmExistOld_Tick(object sender, EventArgs e)
        {
            // Stopped first so the timer acts as a one-shot delay before the query timer starts.
            tmExistOld.Stop();
            StartQueryTimer();
        }

        /// <summary>
        /// Sets bDateFormatAgo to true for every relative ("Ago") format, including the combined
        /// ones, and to false otherwise. tmAgo uses the flag to decide whether the info view needs
        /// per-minute refreshes.
        /// </summary>
        internal static void SetDateFormatAgo()
        {
            switch (Param.eDateFmt)
            {
                case DateFmt.Ago:
                case DateFmt.AgoWeek:
                case DateFmt.AgoDay:
                case DateFmt.AgoHour:
                case DateFmt.AgoMinute:
                case DateFmt.AgoAndAgoMinute:
                case DateFmt.AgoAndAbs:
                case DateFmt.AbsAndAgo:
                    bDateFormatAgo = true;
                    return;
                case DateFmt.Absolute:
                case DateFmt.AbsWithWeek:
                case DateFmt.Wareki:
                case DateFmt.AbsWithYear:
                case DateFmt.WaWithYear:
                    break;
                default:
                    break;
            }
            bDateFormatAgo = false;
        }

        void ufRecycleBinC_Load(object sender, EventArgs e)
        {
            if (Param.bPriorityUse)
            {
                ShNotifyRegister(true);
            }
            Location = oFreeIcon.Location;
            // The info window is built and positioned at load when it is kept or shown on the
            // desktop. mTmHideUfInfo is held for the whole setup so the info hide timer cannot act
            // partway through.
            if (Param.bInfoKeep || Param.bInfoDeskShow)
            {
                ufInfo.mTmHideUfInfo.WaitOne();
                // The prior setting is saved before Param.bInfoKeep is forced to true, so the view
                // is built as a kept window. The saved value then chooses between the stored start
                // location and the desktop start location.
                bool bInfoKeep = Param.bInfoKeep;
                Param.bInfoKeep = true;
                UpdateUfInfoView(true);
                oUfInfo.SetFormAndTitleBar();
                oUfInfo.SetPbInfoBorder();
                oUfInfo.SetFormBackAndTranspColor(false);
                Form oInfoForm = oUfInfo.oInfoForm;
                oUfInfo.SetForeColor(true);
                oUfInfo.SetStringAlignment();
                oUfInfo.Show();
                oUfInfo.oInfoForm.Refresh();
                if (bInfoKeep)
                {
                    oInfoForm.Location = Param.oInfoStart;
                    // Without a title bar, the stored location is adjusted again after showing.
                    if (!oUfInfo.bTitleBar)
                    {
                        oUfInfo.AdjustLocation();
                    }
                }
                else
                {
                    oUfInfo.SetDesktopStartLocation();
                }
                // On the desktop, the transparent color comes either from automatic transparency
                // or, when a wallpaper is known, from a single read.
                if ((Param.eInfoDesktop & EInfo.Desktop) != 0)
                {
                    if (Param.bAutoTransp)
                    {
                        DoAutoTransp(false, true, true, true);
                    }
                    else if (sWallPaper != null)
                    {
                        bReadAndSetTranspColor(false, false);
                    }
                }
                ufInfo.mTmHideUfInfo.ReleaseMutex();
            }
            else
            {
                oUfInfo.SetFormAndTitleBar();
            }
            SetVisibleNiIcon();
            SetProcDtExited();
            // Subscribes to session switch notifications after the icons and the exit timestamp
            // are set up.
            Microsoft.Win32.SystemEvents.SessionSwitch += 
              new Microsoft.Win32.SessionSwitchEventHandler(this.SystemEventsSessionSwitch);
        }

        void ufRecycleBinC_Shown(object sender, EventArgs e)
        {
            StartIcon(true, oHere.bStart, true);
        }

        /// <summary>
        /// Arms tmAgo to fire at the next whole minute. For example, at 10:15:42.300 the target is
        /// 10:16:00.000, giving an interval of 17700 ms. An already running timer is left alone.
        /// With bCheck, the timer starts only when something needs it: a visible info window
        /// showing ago dates or free space, or either icon set to a number from 16 to 21 (the same
        /// range tmAgo_Tick tests).
        /// </summary>
        internal void StartAgoTimer(bool bCheck)
        {
            if (tmAgo.Enabled)
            {
                return;
            }
            if (bCheck)
            {
                if (!(oUfInfo.Visible && (bDateFormatAgo || Param.clSpace.eShow != CheckState.Unchecked)))
                {
                    if (!(Param.bNotifyIcon && (int)Param.eIconNum >= 16 && (int)Param.eIconNum <= 21))
                    {
                        if (!(Param.bFreeIcon && (int)oFreeIcon.eIconNum >= 16 && (int)oFreeIcon.eIconNum <= 21))
                        {
                            return;
                        }
                    }
                }
            }
            mTmAgo.WaitOne();
            DateTime dtNow = DateTime.Now;
            // Truncates the current time to the start of its minute by removing seconds and
            // milliseconds.
            DateTime dt = dtNow.AddSeconds(-dtNow.Second);
            dt = dt.AddMilliseconds(-dtNow.Millisecond);
            int iTm = (int)(dt.AddMinutes(1.0) - dtNow).TotalMilliseconds;
            // Raised to at least 100 ms, so a call just before a minute boundary (for example
            // 59.95 s, which leaves 50 ms) does not get a near-zero interval.
            if (iTm < 100)
            {
                iTm = 100;
            }
            tmAgo.Interval = iTm;
            tmAgo.Start();
            mTmAgo.ReleaseMutex();
        }

        /// <summary>
        /// Stops the timer, recomputes whatever depends on the clock or on disk space, and then
        /// re-arms the timer for the next minute only if something still needs it.
        /// </summary>
        void tmAgo_Tick(object sender, EventArgs e)
        {
            mTmAgo.WaitOne();
            tmAgo.Stop();
            mTmAgo.ReleaseMutex();
            bool bInfo = oUfInfo.Visible && (bDateFormatAgo || Param.clSpace.eShow != CheckState.Unchecked);
            bool bIcon = (Param.bNotifyIcon && (int)Param.eIconNum >= 16 && (int)Param.eIconNum <= 21)
                        || (Param.bFreeIcon && (int)oFreeIcon.eIconNum >= 16 && (int)oFreeIcon.eIconNum <= 21);
            if (bInfo)
            {
                if (Param.clSpace.eShow != CheckState.Unchecked)
                {
                    mDcInfo.WaitOne();
                    bool bEx = false;
                    // Resets the totals and the largest-free drive. cFreeMax stays '\0' and
                    // lFreeMax stays -1 when no ready drive reports free space.
                    cFreeMax = '\0';
                    lFreeMax = -1;
                    oBinAll.FreeSpace = 0;
                    oBinAll.DriveSize = 0;
                    try
                    {
                        foreach (KeyValuePair<char, RecycleBinInfo> v in dcInfo)
                        {
                            RecycleBinInfo ri = v.Value;
                            DriveInfo di = new DriveInfo(v.Key.ToString());
                            if (di.IsReady)
                            {
                                // Checked uses total free space. Any other shown state uses
                                // AvailableFreeSpace, which is the space available to the current
                                // user.
                                ri.FreeSpace = (Param.clSpace.eShow == CheckState.Checked ? di.TotalFreeSpace : di.AvailableFreeSpace);
                                if (ri.FreeSpace > 0)
                                {
                                    oBinAll.FreeSpace += ri.FreeSpace;
                                    if (ri.FreeSpace > lFreeMax)
                                    {
                                        cFreeMax = v.Key;
                                        lFreeMax = ri.FreeSpace;
                                    }
                                }
                                // Drive sizes are summed only for ready drives, so the totals
                                // match the drives whose free space was read.
                                oBinAll.DriveSize += ri.DriveSize;
                            }
                        }
                    }
                    catch
                    {
                        // Any failure while reading drives is recorded, and the drive table is
                        // re-queried only after mDcInfo is released, outside the lock.
                        bEx = true;
                    }
                    mDcInfo.ReleaseMutex();
                    if (bEx)
                    {
                        QueryAndSetNotify();
                    }
                }
                UpdateUfInfoView(false);
            }
            if (bIcon)
            {
                UpdateIcon(false);
            }
            // Re-armed without the bCheck test because bInfo and bIcon were just evaluated.
            if (bInfo || bIcon)
            {
                StartAgoTimer(false);
            }
        }

        void ctMenuStrip_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            // Until dtCtMenuIgnoreClose, every close is cancelled. This path returns before
            // eaIgnoreReason is consumed.
            if (dtCtMenuIgnoreClose > DateTime.Now)
            {
                e.Cancel = true;
                return;
            }
            if (eaIgnoreReason == null)
            {
                return;
            }
            // eaIgnoreReason is one-shot. Whether or not it cancels this close, the list is
            // cleared, so later closes are not blocked.
            foreach (ToolStripDropDownCloseReason v in eaIgnoreReason)
            {
                if (e.CloseReason == v)
                {
                    e.Cancel = true;
                    break;
                }
            }
            eaIgnoreReason = null;
        }

        internal static void SetMouseEnterEnable()
        {
            // Hover-to-show is disabled when any configured click action is Inform or InformSw. An
            // empty eaClick leaves it enabled.
            bMouseEnter = true;
            // 設定動的変更対応
            for (int i = 0; i < eaClick.Length; i ++)
            {
                EClick c = eaClick[i];
                bMouseEnter = (c != EClick.Inform && c != EClick.InformSw);
                if (!bMouseEnter)
                {
                    break;
                }
            }
        }
        internal void MouseButtonUpProc(object sender, MouseEventArgs e)
        {
            // The sender selects the configuration set. Info-window clicks use the eInfoClick
            // settings, and the icons and tray use the eClick settings.
            bool   bIcon = (sender == pbIcon);
            bool   bInfo = (sender == oUfInfo.pbInfo);
            bool   bNotDesktop = (sWallPaper == null);
            EClick c;
            switch (e.Button)
            {
                case MouseButtons.Left:
                    c = bInfo ? Param.eInfoClickLeft : Param.eClickLeft;
                    break;
                case MouseButtons.Right:
                    c = bInfo ? Param.eInfoClickRight : Param.eClickRight;
                    break;
                case MouseButtons.Middle:
                    c = bInfo ? Param.eInfoClickMiddle : Param.eClickMiddle;
                    break;
                case MouseButtons.XButton1:
                    c = bInfo ? Param.eInfoClickX1 : Param.eClickX1;
                    break;
                case MouseButtons.XButton2:
                    c = bInfo ? Param.eInfoClickX2 : Param.eClickX2;
                    break;
                default :
                    return;
            }
            // SetTranspColorA resolves by context. On the info window it becomes SetTranspColor
            // only with a wallpaper and the desktop info mode, otherwise Inform. On the free icon
            // with a wallpaper it becomes SetTranspColor. In every other case it becomes OpenBin.
            if (c == EClick.SetTranspColorA)
            {
                if (bInfo)
                {
                    c = (bNotDesktop || (Param.eInfoDesktop & EInfo.Desktop) == 0) ? EClick.Inform
                                                                                   : EClick.SetTranspColor;
                }
                else
                {
                    c = (bNotDesktop || !bIcon) ? EClick.OpenBin
                                                : EClick.SetTranspColor;
                }
            }
            switch (c)
            {
                case EClick.Inform:
                    if (bIcon)
                    {
                        oUfInfo.Hide();
                        ShowInfoResetHideTimer();
                        oUfInfo.StopHideTimer();
                    }
                    else
                    {
                        // When info is kept and switching is off, a click only refreshes the info.
                        // Otherwise, with switching on, bInfoKeep is toggled. With switching off
                        // it becomes true.
                        if (!Param.bInfoSwitch && Param.bInfoKeep)
                        {
                            UpdateUfInfo();
                        }
                        else
                        {
                            Param.bInfoKeep = (Param.bInfoSwitch ? !Param.bInfoKeep : true);
                            oUfInfo.SetFormAndTitleBar();
                            oUfInfo.SetPbInfoBorder();
                            oUfRecycleBinC.SetVisibleNiIcon();
                        }
                    }
                    break;
                case EClick.InformSw:
                    // Hides the kept info window when it needs no showing, and otherwise shows,
                    // activates and pins it.
                    if (Param.bInfoKeep && !Util.bNeedShow(oUfInfo.oInfoForm, false, null))
                    {
                        oUfInfo.Hide();
                    }
                    else
                    {
                        if (!oUfInfo.Visible)
                        {
                            ShowInfoResetHideTimer();
                        }
                        oUfInfo.StopHideTimer();
                        oUfInfo.oInfoForm.Activate();
                        Param.bInfoKeep = true;
                        oUfInfo.SetFormAndTitleBar();
                        oUfInfo.Show();
                    }
                    break;
                case EClick.OpenBin:
                    OpenRecycleBin();
                    break;
                case EClick.Settings:
                    oUfSettings.OpenSettings(null);
                    break;
                case EClick.SettingsSw:
                    if (Util.bNeedShow(oUfSettings, false, null))
                    {
                        oUfSettings.OpenSettings(null);
                    }
                    else
                    {
                        oUfSettings.btCancel_Click(null, null);
                    }
                    break;
                case EClick.Menu:
                    oSourceControl = sender;
                    if (sender == niIcon)
                    {
                        niIcon.ContextMenuStrip = ctMenuStrip;
                        // NotifyIcon's non-public ShowContextMenu is looked up once and cached, so
                        // the menu opens as the tray icon's own menu. ContextMenuStrip is attached
                        // only for this call and detached afterwards.
                        if (oMiNiShowCtm == null)
                        {
                            oMiNiShowCtm = typeof(NotifyIcon).GetMethod("ShowContextMenu", 
                                                                        BindingFlags.Instance
                                                                        | BindingFlags.NonPublic);
                        }
                        if (oMiNiShowCtm != null)
                        {
                            oMiNiShowCtm.Invoke(niIcon, null);
                        }
                        else
                        {
                            // Mono's NotifyIcon has no ShowContextMenu: shown at the cursor.
                            ctMenuStrip.Show(Cursor.Position);
                        }
                        niIcon.ContextMenuStrip = null;
                    }
                    else
                    {
                        ctMenuStrip.Show(Cursor.Position);
                    }
                    break;
                case EClick.Each:
                    Param.bBinEach = !Param.bBinEach;
                    if (oUfSettings.Visible)
                    {
                        oUfSettings.cxBinEach.Checked = Param.bBinEach;
                    }
                    if (oUfInfo.Visible)
                    {
                        UpdateUfInfoView(false);
                    }
                    break;
                case EClick.MenuAll:
                    Param.eMenuAll = (Param.eMenuAll == CheckState.Checked ? 
                                      CheckState.Unchecked : CheckState.Checked);
                    if (oUfSettings.Visible)
                    {
                        oUfSettings.cxMenuAll.CheckState = Param.eMenuAll;
                    }
                    break;
                case EClick.Icon:
                    // Which icons toggle depends on the sender. The tray toggles the free icon,
                    // and the free icon toggles the tray. The info window toggles the free icon,
                    // and also toggles the tray unless both were on. For example, tray on with
                    // free off turns the tray off and the free icon on.
                    bool bNotifyIcon = false;
                    bool bFreeIcon = false;
                    bool bUpdateIcon = false;
                    if (sender == niIcon)
                    {
                        bFreeIcon = true;
                    }
                    else if (sender == pbIcon)
                    {
                        bNotifyIcon = true;
                    }
                    else if (sender == oUfInfo.pbInfo)
                    {
                        bFreeIcon = true;
                        bNotifyIcon = !Param.bNotifyIcon || !Param.bFreeIcon;
                    }
                    if (bNotifyIcon)
                    {
                        Param.bNotifyIcon = !Param.bNotifyIcon;
                        if (oUfSettings.Visible)
                        {
                            oUfSettings.cxIcon.Checked = Param.bNotifyIcon;
                        }
                        bUpdateIcon |= Param.bNotifyIcon;
                        SetVisibleNiIcon();
                    }
                    if (bFreeIcon)
                    {
                        Param.bFreeIcon = !Param.bFreeIcon;
                        // Icon bitmaps are prepared before the free icon is first shown.
                        if (oFreeIcon.oBmpEmpty == null)
                        {
                            PrepareIcon();
                        }
                        if (oUfSettings.Visible)
                        {
                            oUfSettings.cxFreeIcon.Checked = Param.bFreeIcon;
                        }
                        bUpdateIcon |= Param.bFreeIcon;
                        FreeIcon(Param.bFreeIcon);
                    }
                    // UpdateIcon runs only when at least one icon was turned on. Turning icons off
                    // needs no redraw.
                    if (bUpdateIcon)
                    {
                        UpdateIcon(true);
                    }
                    break;
                case EClick.ClearLast:
                case EClick.UndeleteLast:
                    // Applies to all drives, and UndeleteLast selects undelete over clear.
                    UndeleteOrClear(c == EClick.UndeleteLast, csTagAllDrive, false);
                    break;
                case EClick.Update:
                    UpdateUfInfo();
                    ShowInfoResetHideTimer();
                    break;
                case EClick.SetTranspColor:
                    // Does nothing without a wallpaper. Also does nothing unless the sender is the
                    // free icon, or the info window in desktop mode.
                    if (bNotDesktop || !bIcon && (!bInfo || (Param.eInfoDesktop & EInfo.Desktop) == 0))
                    {
                        break;
                    }
                    SetTranspColor(bIcon);
                    break;
                case EClick.Help:
                    {
                        string sUrl, sMsg;
                        // A true result means help was shown. Otherwise the returned message is
                        // displayed.
                        if (RecycleBinC.bShowHelp(1, -1, out sUrl, out sMsg))
                        {
                            break;
                        }
                        MsgBoxA.MBox(sMsg);
                    }
                    break;
                case EClick.Exit:
                case EClick.Restart:
                    ExitRestart(true, c == EClick.Restart);
                    break;
                case EClick.Nop:
                case EClick.SetTranspColorA :
                    break;
            }
        }

        /// <summary>
        /// DriveAll passes a null drive spec, which means every drive. DriveExcl treats sDriveSpec
        /// as drives to exclude. The sizes are read once into dcBinSize and then watched, with
        /// InvokeBinSizeChanged as the change callback.
        /// </summary>
        internal void QuerySizeAndSetNotify()
        {
            bool   bExclude = (Param.eDriveMode == DriveMode.DriveExcl);
            string sDrive = (Param.eDriveMode == DriveMode.DriveAll ? null : Param.sDriveSpec);
            RecycleBinSize.GetBinSize(bExclude, sDrive, dcBinSize);
            RecycleBinSize.StartUpdateWhenChanged(bExclude, sDrive, dcBinSize, InvokeBinSizeChanged);
        }

        /// <summary>
        /// Builds the "remaining" text for one bin. The default cDrive '0' omits the drive prefix.
        /// When NukeOnDelete is nonzero, the nuke-on-delete text is shown instead of a size. A zero
        /// MaxCapacity yields null.
        /// </summary>
        string sBinRemain(RecycleBinSize.CBitBucketVolume oSz, RecycleBinInfo oInfo, char cDrive = '0')
        {
            string sRemain = null;
            string sDrive = (cDrive == '0' ? null : cDrive + Param.clText.DriveSpec);
            if (oSz.NukeOnDelete == 0)
            {
                // MaxCapacity is scaled by 1024*1024 to bytes. For example, a MaxCapacity of 100
                // gives 104857600. With 52428800 bytes used, 52428800 remain, which is 50 percent.
                ulong lMax       = (ulong)oSz.MaxCapacity * 1024 * 1024;
                ulong lRemain    = lMax - oInfo.Info.uSize;
                string sRemainPer = !Param.bPercent || oSz.MaxCapacity == 0 ? null :
                  Param.clText.PerBraketL + (lRemain * 100d / lMax).ToString("0") + Param.clText.Percent + Param.clText.PerBraketR;
                if (oSz.MaxCapacity > 0)
                {
                    sRemain = Param.clText.Remain + sDrive
                            + sSizeString(lRemain, Param.clSpace.eFormat, Param.clSpace.iDigit, Param.clSpace.bUnitB) + sRemainPer;
                }
            }
            else
            {
                sRemain = Param.clText.Remain + sDrive + Param.clText.NukeOnDelete;
            }
            return sRemain;
        }

        /// <summary>
        /// Formats free space as a whole-number percent of drive size inside the configured
        /// brackets. For example, 25 GB free of 100 GB gives "25" plus the percent text.
        /// </summary>
        string sSizePercent(RecycleBinInfo oInfo)
        {
            return string.Format("{0}{1:0}{2}{3}", new object[] {
              Param.clText.PerBraketL, (double)oInfo.FreeSpace / (double)oInfo.DriveSize * 100, Param.clText.Percent, Param.clText.PerBraketR
            });
        }

        /// <summary>
        /// May be called from the size watcher's thread. It re-invokes itself on the info window's
        /// UI thread before touching any controls.
        /// </summary>
        internal void InvokeBinSizeChanged()
        {
            if (oUfInfo.InvokeRequired)
            {
                oUfInfo.Invoke(new dlgVoid(InvokeBinSizeChanged));
                return;
            }
            if (oUfInfo.Visible)
            {
                UpdateUfInfoView(false);
            }
            // Icons are redrawn only when an icon shows a remaining-capacity number.
            if (bNumRemain())
            {
                UpdateIcon(false);
            }
        }

        /// <summary>
        /// Starts a new instance with the same ini file and optional -here, -settings and -reset
        /// arguments. The settings argument carries the selected tab text and the window position.
        /// The form's Text is cleared while the process starts, and restored if starting fails. The
        /// current form closes only after a successful start.
        /// </summary>
        internal static void Restart(bool bHere, bool bSetgs, bool bReset)
        {
            string sHere = (bHere ? " -here" : null);
            string sSettings = (bSetgs ?
              " -settings:\"" + Param.sJoin(",", new object[] {oUfSettings.tcSettings.SelectedTab.Text,
              oUfSettings.Location.X, oUfSettings.Location.Y}) + "\"" : null);
            string sReset = (bReset ? " -reset" : null);
            string sText = null;
            if (oUfRecycleBinC != null)
            {
                sText = oUfRecycleBinC.Text;
                oUfRecycleBinC.Text = null;
            }
            string sMsg = null;
            try
            {
                System.Diagnostics.Process.Start(Application.ExecutablePath,
                  "-ini:\"" + Param.sIniFile + "\"" + sHere + sSettings + sReset);
                if (oUfRecycleBinC != null)
                {
                    oUfRecycleBinC.Close();
                }
            }
            catch (Exception e)
            {
                sMsg = e.Message;
                if (oUfRecycleBinC != null)
                {
                    oUfRecycleBinC.Text = sText;
                }
            }
            if (sMsg != null)
            {
                MsgBoxA.MBox(Application.ProductName + " を再起動できません。" + "\r\n" + sMsg);
            }
        }

        internal static bool bNumRemain()
        {
            // The Remain numbers display remaining capacity, so they need redrawing when bin size
            // changes.
            return (Param.eIconNum >= IconNum.Remain1M && Param.eIconNum <= IconNum.RemainPer) ||
                   (oFreeIcon.eIconNum >= IconNum.Remain1M && oFreeIcon.eIconNum <= IconNum.RemainPer);
        }

        // フリーは常に最前面をデフォルトにしているが、スタートメニューを起動するためには
        // デスクトップに隠す必要がある。
        internal void SetFreeIconZOrder(bool bForceTopMost)
        {
            if (!Visible)
            {
                throw new Exception("SetFreeIconZOrder(): 非表示で呼ばれた。");
            }
            // When not forced topmost, the Bottom order parents the window to the desktop window.
            // Other orders pass IntPtr.Zero and stay top-level.
            bool bTopMost = (bForceTopMost || oFreeIcon.eZOrder == EZOrder.Top);
            TopMost = bTopMost;
            IntPtr hParent = (!bTopMost && oFreeIcon.eZOrder == EZOrder.Bottom ? Util.hDesktopWindow() : IntPtr.Zero);
            NativeMethods.SetParent(Handle, hParent);
            Padding = new Padding(0, 0, 0, 1);  // Zordr 効力発生
            Padding = new Padding(0, 0, 0, 0);  // Padding 回復
        }

        /// <summary>
        /// Prepares bitmaps and draws the icons first. If the free icon is off, it is hidden and
        /// nothing else runs. Otherwise the background, position and transparency are set before
        /// the icon is shown either through Here or directly with its Z order.
        /// </summary>
        internal void StartIcon(bool bAdjust, bool bHere, bool bTransp)
        {
            PrepareIcon();
            UpdateIcon(true);
            if (!Param.bFreeIcon)
            {
                FreeIcon(false);
                return;
            }
            SetBackColor();
            if (bAdjust)
            {
                Util.AdjustLoc(this);
            }
            if (bTransp && sWallPaper != null)
            {
                bReadAndSetTranspColor(true, false);
            }
            if (bHere)
            {
                oHere.Here();
                return;
            }
            FreeIcon(true);
            SetFreeIconZOrder(false);
        }

        void tmWallPaper_Tick(object sender, EventArgs e)
        {
            // Used as a one-shot after a wallpaper change. It refreshes automatic transparency,
            // the free icon background, and the desktop-mode info window colors and view.
            tmWallPaper.Stop();
            DoAutoTransp(true, true, true, false);
            if (Param.bFreeIcon)
            {
                SetBackColor();
            }
            if ((Param.eInfoDesktop & EInfo.Desktop) != 0)
            {
                if (sWallPaper == null)
                {
                    oUfInfo.SetForeColor();
                }
                oUfInfo.SetFormBackAndTranspColor(oUfInfo.oInfoForm.Visible);
                if (oUfInfo.oInfoForm.Visible)
                {
                    oUfInfo.UpdateView();
                }
            }
            if (!oUfSettings.Visible)
            {
                return;
            }
            // The open settings window's desktop image choice is refreshed only when its color
            // button is not the info color button.
            if (ufSettings.oBtColor != oUfSettings.btInfoColor)
            {
                oUfSettings.eInfoDesktop = ufSettings.eInfoDesktopImage(oUfSettings.eInfoDesktop);
            }
            if (sWallPaper == null)
            {
                oUfSettings.SetFreeIconBackColor(SystemColors.Desktop);
            }
        }

        internal void SetVisibleNiIcon()
        {
            bool bVisibleBefore = niIcon.Visible;
            // The tray icon is shown when enabled. It is also shown when no kept info, free icon
            // or settings window is visible. bIgnoreNiFirstTime is set only when the icon goes
            // from hidden to shown.
            bool bTurnOn = (Param.bNotifyIcon || (!Param.bInfoKeep && !Param.bFreeIcon && !oUfSettings.Visible));
            if (!bVisibleBefore && bTurnOn)
            {
                bIgnoreNiFirstTime = true;
            }
            niIcon.Visible = bTurnOn;
        }

        internal void ClearTranspColor()
        {
            int    n = Param.loIgnoreWin.Count;
            if (n == 0)
            {
                MsgBoxA.MBox("透明背景色設定時に無視するウインドウは設定されていません。");
                return;
            }
            // With one entry, the prompt offers OK only. With several, Yes removes the newest
            // entry and No removes all of them.
            bool   bOne = (n == 1);
            string sMsg = "透明背景色設定時に無視するウインドウを"
                         + (bOne ? null : " 1 つ")
                         + "解除します。\r\n"
                         + (bOne ? null :
                            "\r\n" +
                            "［はい］" +
                            "最後に登録した(リストの先頭) 1 つだけ解除する。" + "\r\n" +
                            "［いいえ］" + n.ToString() + " 登録の全てを解除する。" + "\r\n" +
                            "［キャンセル］" +
                            "キャンセルする。" + "\r\n");
            string sFmt = "\r\n{0} ({1}, {2}), {3} x {4}";
            if (RecycleBinC.bDevEnv)
            {
                sFmt += " {5}";
            }
            int i;
            // Lists the newest entries first (index n-1-i). At most five are shown, followed by
            // "..." when more exist. For example, n=7 shows indexes 6 to 2 and then "...". In the
            // development environment the window class is appended.
            for (i = 0; i < n; i ++)
            {
                if (i >= 5 && (n != 5 || i != 5))
                {
                    sMsg += "\r\n" + "...";
                    break;
                }
                CIgnoreWin oIg = Param.loIgnoreWin[n - 1 - i];
                sMsg += string.Format(sFmt, new object[] {oIg.sProc,
                                                           oIg.oRect.X, oIg.oRect.Y,
                                                           oIg.oRect.Width, oIg.oRect.Height,
                                                           oIg.sClass});
                if (i != 5)
                {
                    continue;
                }
                break;
            }
            MsgBoxA.MBBtns mbb = (bOne ? MsgBoxA.MBBtns.OK : MsgBoxA.MBBtns.YesNoCancel);
            switch (MsgBoxA.MBox(sMsg, mbb))
            {
                case DialogResult.OK:
                case DialogResult.Yes:
                    // Removes index n-1, which is the last registered entry and the first one
                    // listed.
                    Param.loIgnoreWin.RemoveAt(n - 1);
                    break;
                case DialogResult.No:
                    Param.loIgnoreWin.Clear();
                    break;
                default:
                    break;
            }
        }

        internal bool bReadAndSetTranspColor(bool bFreeIcon, bool bWarn)
        {
            // Guards against reentry and returns false while a read is in progress or the context
            // menu is open. The busy flag is cleared once the body returns.
            if (bReadAndSetTranspColorBusy || ctMenuStrip.Visible)
            {
                return false;
            }
            bReadAndSetTranspColorBusy = true;
            bool b = bReadAndSetTranspColorBody(bFreeIcon, bWarn);
            bReadAndSetTranspColorBusy = false;
            return b;
        }
    }
}
