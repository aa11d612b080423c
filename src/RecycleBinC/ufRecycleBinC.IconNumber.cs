/*
 * Formats the recycle-bin figures as the short text drawn on the notification icon and paints that
 * text, with an optional blurred edge, into the icon graphics. It also covers the form's event
 * side: cleanup on closing, the query and recovery timers, the hover info window, context-menu
 * closing, and the device-change and shell-change messages that trigger new queries. Per-drive
 * results in dcInfo are shared between these handlers under mDcInfo, and per-volume capacity
 * settings in dcBinSize under oLock. Most handlers end by re-querying and then refreshing the info
 * view and the icon.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Library;
using System.Linq;

namespace RecycleBinC {
    public partial class ufRecycleBinC : Form {
        #region protected
        /// <summary>
        /// Converts the statistic chosen by eNum into a whole-number string, or into sMany once the
        /// value reaches iMany. If bDiv is set, a value that reaches iMany is first divided by ten
        /// and bTen is reported, so the caller can mark a tenfold unit. Example: Items10 with 1234
        /// items gives 123.4. With iMany 100 and bDiv set, that becomes 12.34, bMany is cleared and
        /// the result is "12". A null result means the value could not be computed.
        /// </summary>
        private string sIconNumber(IconNum eNum, int iMany, string sMany, bool bDiv, out bool bMany, out bool bTen) {
            double d = 0;  // 0 のとき "0" が返る

            switch (eNum) {
                default:
                    d = 0;
                    break;
                case IconNum.Items:
                case IconNum.Items10:
                case IconNum.Items100: {
                    double dScale = 1;
                    switch (eNum) {
                        case IconNum.Items: dScale = 1; break;
                        case IconNum.Items10: dScale = 0.1; break;
                        case IconNum.Items100: dScale = 0.01; break;
                    }
                    // dScale picks the display unit, so 250 items under Items100 gives 2.5.
                    d = oBinAll.Info.uItems * dScale;
                }  break;
                case IconNum.Size1M:
                case IconNum.Size10M:
                case IconNum.Size100M:
                case IconNum.Size1G:
                case IconNum.Size10G: {
                    double dScale = 0;
                    switch (eNum) {
                        // 1048576 bytes is one MiB, so a 5 GiB bin (5368709120 bytes) under Size1G
                        // gives 5368709120 / 1048576 / 1024 = 5.
                        case IconNum.Size1M: dScale = (double)1 / 1048576; break;
                        case IconNum.Size10M: dScale = (double)1 / 1048576 / 10; break;
                        case IconNum.Size100M: dScale = (double)1 / 1048576 / 100; break;
                        case IconNum.Size1G: dScale = (double)1 / 1048576 / 1024; break;
                        case IconNum.Size10G: dScale = (double)1 / 1048576 / 1024 / 10; break;
                    }
                    d = oBinAll.Info.uSize * dScale;
                } break;
                case IconNum.SizePer:
                case IconNum.RemainPer: {
                    // A value of -1 marks "not found". It survives only when no drive has a
                    // successful result or the first such drive has no capacity entry; in that
                    // case null is returned.
                    d = -1;
                    foreach (var oEntry in dcInfo) {
                        var oInfo = oEntry.Value;
                        // Only the first drive whose query succeeded (hResult 0) is used; the
                        // break below stops at it even when its capacity entry is missing.
                        if (oInfo.hResult == 0) {
                            lock (oLock) {
                                if (dcBinSize.TryGetValue(oEntry.Key, out RecycleBinSize.CBitBucketVolume oVol)) {
                                    // MaxCapacity is read in MiB and converted to bytes here. A
                                    // 100 MiB cap holding 25 MiB gives SizePer 25 and RemainPer
                                    // 75.
                                    double fMax = (double)oVol.MaxCapacity * 1024 * 1024;
                                    double fSize = (double)oInfo.Info.uSize;
                                    d = (eNum == IconNum.SizePer ? fSize / fMax : (fMax - fSize) / fMax) * 100;
                                }
                            }
                            break;
                        }
                    }
                    if (d < 0) {
                        bMany = false;
                        bTen = false;
                        return null;
                    }
                }  break;
                case IconNum.Remain1M:
                case IconNum.Remain10M:
                case IconNum.Remain100M:
                case IconNum.Remain1G:
                case IconNum.Remain10G: {
                    // Remaining room is measured on the first successfully queried drive against
                    // that drive's capacity setting.
                    char cDrive;
                    var oInfo = oFirstDriveInfo(out cDrive);
                    if (oInfo is null) {
                        d = -1;
                    }
                    else {
                        double dScale = 0;
                        switch (eNum) {
                            case IconNum.Remain1M: dScale = (double)1 / 1048576; break;
                            case IconNum.Remain10M: dScale = (double)1 / 1048576 / 10; break;
                            case IconNum.Remain100M: dScale = (double)1 / 1048576 / 100; break;
                            case IconNum.Remain1G: dScale = (double)1 / 1048576 / 1024; break;
                            case IconNum.Remain10G: dScale = (double)1 / 1048576 / 1024 / 10; break;
                        }
                        lock (oLock) {
                            // When the volume has no entry, deletes bypass the bin (NukeOnDelete
                            // not 0), or the capacity is 0, d keeps its initial 0 and the text
                            // becomes "0".
                            if (dcBinSize.TryGetValue(cDrive, out RecycleBinSize.CBitBucketVolume oVol) &&
                                oVol.NukeOnDelete == 0 && oVol.MaxCapacity > 0) {
                                d = ((double)oVol.MaxCapacity * 1024 * 1024 - oInfo.Info.uSize)
                                    * dScale;
                            }
                        }
                    }
                } break;
                case IconNum.PastMin:
                case IconNum.PastHour:
                case IconNum.PastDay:
                case IconNum.PastWeek: {
                    var dt = DateTime.Now;
                    // The current time is cut to the start of its minute before the oldest
                    // deletion time (DateMin) is subtracted, so elapsed values step once per whole
                    // minute.
                    var v = dt.AddSeconds(-dt.Second).AddMilliseconds(-dt.Millisecond)
                            -oBinAll.DateMin;
                    switch (eNum) {
                        case IconNum.PastMin:
                            d = v.TotalMinutes;
                            break;
                        case IconNum.PastHour:
                            d = v.TotalHours;
                            break;
                        case IconNum.PastDay:
                            d = v.TotalDays;
                            break;
                        case IconNum.PastWeek:
                            d = v.TotalDays * ((double)1 / 7);
                            break;
                    }
                    // Elapsed counts are truncated, so 1 hour 59 minutes shows as 1 under
                    // PastHour. The PastLast cases below are not truncated and are rounded by the
                    // final ToString instead.
                    d = (int)d;
                } break;
                // Measures time since the newest deletion (DateMax) rather than the oldest one.
                case IconNum.PastLastMin:
                case IconNum.PastLastHour: {
                    var dt = DateTime.Now;
                    var v = dt.AddSeconds(-dt.Second).AddMilliseconds(-dt.Millisecond)
                            - oBinAll.DateMax;
                    switch (eNum) {
                        case IconNum.PastLastMin:
                            d = v.TotalMinutes;
                            break;
                        case IconNum.PastLastHour:
                            d = v.TotalHours;
                            break;
                    }
                } break;
                case IconNum.Free1M:
                case IconNum.Free10M:
                case IconNum.Free100M:
                case IconNum.Free1G:
                case IconNum.Free10G:
                case IconNum.Free100G:
                case IconNum.Free1T: {
                    double dScale = 0;
                    switch (eNum) {
                        case IconNum.Free1M: dScale = (double)1 / 1048576; break;
                        case IconNum.Free10M: dScale = (double)1 / 1048576 / 10; break;
                        case IconNum.Free100M: dScale = (double)1 / 1048576 / 100; break;
                        case IconNum.Free1G: dScale = (double)1 / 1048576 / 1024; break;
                        case IconNum.Free10G: dScale = (double)1 / 1048576 / 1024 / 10; break;
                        case IconNum.Free100G: dScale = (double)1 / 1048576 / 1024 / 100; break;
                        case IconNum.Free1T: dScale = (double)1 / 1048576 / 1024 / 1024; break;
                    }
                    // FreeSpace comes from the combined bin object, unlike the percentages below,
                    // which use the first successfully queried drive.
                    d = oBinAll.FreeSpace * dScale;
                } break;
                case IconNum.FreePer: {
                    var oInfo = oFirstDriveInfo(out char cDrive);
                    // Percentage of the drive that is free. A missing drive gives -1 and therefore
                    // a null result.
                    d = (oInfo is null) ? -1 : 100d * oInfo.FreeSpace / oInfo.DriveSize;
                }  break;
                case IconNum.UsagePer: {
                    var oInfo = oFirstDriveInfo(out char cDrive);
                    d = (oInfo is null) ? -1 : 100d * (oInfo.DriveSize - oInfo.FreeSpace) / oInfo.DriveSize;
                }  break;
            }
            var dMany = (double)iMany;
            // The limit check runs before any division, and again after it, because a tenth of the
            // value can still reach iMany.
            bMany = d >= dMany;
            bTen = (bDiv && bMany);
            if (bTen) {
                d *= 0.1;
                bMany = d >= dMany;
            }
            // For the percentage and remaining kinds that fall between SizePer and FreePer in the
            // enum's order, the value is rounded half away from zero before comparison and
            // formatting.
            if (IconNum.SizePer <= eNum && eNum <= IconNum.FreePer) {
                d = Math.Round(d, 0, MidpointRounding.AwayFromZero);  // 0.5->1
            }
            // The order of checks is: over the limit returns sMany, a non-negative value returns
            // its rounded integer text, and a negative value (the -1 markers) returns null.
            return bMany ? sMany : d >= 0 ? d.ToString("0") : null;
        }
        /// <summary>
        /// Returns the first dcInfo entry whose query succeeded and reports its drive letter. If
        /// none succeeded, it returns null and leaves cDrive as '0'.
        /// </summary>
        private RecycleBinInfo oFirstDriveInfo(out char cDrive) {
            cDrive = '0';
            foreach (var oEntry in dcInfo) {
                if (oEntry.Value.hResult == 0) {
                    cDrive = oEntry.Key;
                    return oEntry.Value;
                }
            }
            return null;
        }
        /// <summary>
        /// Draws sText centred on the clip area. If an edge is enabled, the text is first drawn
        /// into a small bitmap at offset positions, and that bitmap is stretched over the client
        /// area to form a blurred halo. The main text is then drawn on top.
        /// </summary>
        private void DrawNumItems(Graphics oGraphics, string sText, Font oFont, Color oColor,
                                    CEdge oEdge) {
            var fX = oGraphics.VisibleClipBounds.Width / 2;
            var fY = (oGraphics.VisibleClipBounds.Height - oFont.Height) / 2;
            if (!(oEdge is null) && oEdge.eEdge != CheckState.Unchecked) {
                var oEdgeColor = oEdge.bFixColor ? oEdge.oColor :
                                Util.PerceivedBrightness(oColor) > 0.5 ? Color.Black : Color.White;
                // A softness value above 1 shrinks the scratch bitmap; for example, width 32 with
                // softness 4 gives an 8×8 bitmap. Stretching it back gives the blur, and the
                // minimum of 1 keeps the Bitmap size valid.
                var iW = Math.Max((int)(pbIcon.Width / oEdge.fSoftness), 1);
                using (var oBmp = new Bitmap(iW, iW)) {
                    using (var oGrp = Graphics.FromImage(oBmp)) {
                        using (var oBlack = new SolidBrush(Color.FromArgb(255, oEdgeColor))) {
                            Brush oBrush = oBlack;
                            using (var oMatrix = new System.Drawing.Drawing2D.Matrix()) {
                                oGrp.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                                // Scaling by 1/softness maps the full-size text coordinates into
                                // the reduced bitmap.
                                oMatrix.Scale(1/oEdge.fSoftness, 1/oEdge.fSoftness);
                                var fDist = oFont.Height * oEdge.fDistance * 0.01f;
                                for (int i1 = 0; i1 < 4; i1++) {
                                    using (var oMatrix2 = oMatrix.Clone()) {
                                        // Offsets are placed on the diagonals at 45°, 135°, 225°
                                        // and 315°, each at fDist, a percentage of the font
                                        // height. With y pointing down, the first offset is
                                        // down-right.
                                        var dRad = Math.PI / 180 * (90 * i1 + 45);
                                        oMatrix2.Translate((float)(fDist *Math.Cos(dRad)), (float)(fDist *Math.Sin(dRad)));
                                        oGrp.Transform = oMatrix2;
                                        oGrp.DrawString(sText, oFont, oBrush, fX, fY, oStrFormat);
                                    }
                                    // Only a Checked edge draws all four offsets. The
                                    // Indeterminate state stops after the first one, which gives a
                                    // one-sided shadow.
                                    if (oEdge.eEdge != CheckState.Checked) break;
                                }
                                oGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                                oGraphics.DrawImage(oBmp, ClientRectangle, 0, 0, oBmp.Width, oBmp.Height, GraphicsUnit.Pixel);
                            }
                        }
                    }
                }
            }
            // Grid-fitted antialiasing is used only on surfaces wider than 33 pixels; smaller
            // icons use the system default rendering.
            oGraphics.TextRenderingHint =
                    oGraphics.VisibleClipBounds.Width > 33 ? System.Drawing.Text.TextRenderingHint.AntiAliasGridFit :
                    System.Drawing.Text.TextRenderingHint.SystemDefault;
            // Warning states override the requested color in fixed priority: free space first,
            // then small, then old.
            using (var oBrush = new SolidBrush(
                                    bExistFree ? Param.ColorFree :
                                    bExistSmall ? Param.ColorSmall :
                                    bExistOld ? Param.ColorOld : oColor)) {
                oGraphics.DrawString(sText, oFont, oBrush, fX, fY, oStrFormat);
            }
        }
        /// <summary>
        /// Tears down everything the form registered or owns. bTerminate is set first so that other
        /// code can see shutdown has begun.
        /// </summary>
        private void ufRecycleBinC_FormClosing(object sender, FormClosingEventArgs fcea) {
            bTerminate = true;
            // Settings are written only when the close is not initiated by the user. An info
            // window closed within the last 5 seconds still counts as kept open.
            if (fcea.CloseReason != CloseReason.UserClosing) {
                Param.bInfoKeep |= (DateTime.Now - ufInfo.dtInfoKeepClose).TotalSeconds < 5;  // see bWriteIniFile
                Param.bWriteIniFile(out _);
            }
            NativeMethods.PowerUnregisterSuspendResumeNotification(pwrHandle);
            SystemEvents.DisplaySettingsChanged -=
                new EventHandler(SystemEventsDisplaySettingsChanged);
            SystemEvents.SessionSwitch -= new SessionSwitchEventHandler(SystemEventsSessionSwitch);
            EndWatchWallPaper();
            if (uRegId != 0) {
                ShNotifyRegister(false);
            }
            if (pidlRecyBin != IntPtr.Zero) {
                Marshal.FreeCoTaskMem(pidlRecyBin);
                pidlRecyBin = IntPtr.Zero;
            }
            if (tmQuery.Enabled) {
                tmQuery.Stop();
            }
            if (tmRecover.Enabled) {
                tmRecover.Stop();
            }
            if (oUfInfo.tmHide.Enabled) {
                oUfInfo.tmHide.Stop();
            }
            if (tmAgo.Enabled) {
                tmAgo.Stop();
            }
            // The tray icon is hidden before its resources are released.
            niIcon.Visible = false;
            DisposeWatcher();
            UnregDeviceNotification();
            RecycleBinSize.StopUpdateWhenChanged();
            ctMenuStrip.Close();
            MenuDisposeItems(ctMenuStrip);
            if (oShell != null) {
                ReleaseComObject(oRecycleBin);
                ReleaseComObject(oShell);
                oShell = null;
            }
            // Icons are detached from every form and the tray icon before the native handle is
            // destroyed and the icon objects are disposed.
            niIcon.Icon = null;
            oUfInfo.Icon = null;
            oUfInfo.oNoShadowForm.Icon = null;
            oUfSettings.Icon = null;
            Icon = null;
            if (hIcon != IntPtr.Zero) { NativeMethods.DestroyIcon(hIcon); hIcon = IntPtr.Zero; }
            oIconEmpty.Dispose();
            oIconNotEmpty.Dispose();
            oUfInfo.Close();
            oUfSettings.Close();
            oUfInfo.Dispose();
            oUfSettings.Dispose();
            if (ufDebug.oUfDebug != null) {
                ufDebug.oUfDebug.Close();
                ufDebug.oUfDebug.Dispose();
            }
            // Font objects are disposed only when they are not system fonts. Shared system font
            // instances must stay alive.
            if (!Param.oInfoFont.Font.IsSystemFont) Param.oInfoFont.Font.Dispose();
            if (!Param.oIconFont.Font.IsSystemFont) Param.oIconFont.Font.Dispose();
            if (!Param.oIconFontMany.Font.IsSystemFont) Param.oIconFontMany.Font.Dispose();
            if (oIconFontDiv != null) {
                oIconFontDiv.Dispose();
                oIconFontManyDiv.Dispose();
            }
            for (int i1 = 0; i1 < oaIconBmp.Length; i1++) {
                if (oaIconBmp[i1] != null) oaIconBmp[i1].Dispose();
            }
            if (oFreeIcon.oBmpEmpty != null) oFreeIcon.oBmpEmpty.Dispose();
            if (oFreeIcon.oBmpNotEmpty != null) oFreeIcon.oBmpNotEmpty.Dispose();
            if (!oFreeIcon.clFont.Font.IsSystemFont) oFreeIcon.clFont.Font.Dispose();
            if (!oFreeIcon.clFontMany.Font.IsSystemFont) oFreeIcon.clFontMany.Font.Dispose();
            if (oFreeIcon.Font != null) {
                oFreeIcon.Font.Dispose();
                oFreeIcon.FontMany.Dispose();
            }
            if (oFreeIcon.FontDiv != null) {
                oFreeIcon.FontDiv.Dispose();
                oFreeIcon.FontManyDiv.Dispose();
            }
            // The image is detached from the picture box before it is disposed, so the control
            // never holds a disposed image.
            if (pbIcon.Image != null) {
                var oImage = pbIcon.Image;
                pbIcon.Image = null;
                oImage.Dispose();
            }
            oBmpPixcel.Dispose();
            oGrpPixcel.Dispose();
        }
        /// <summary>
        /// Under mTmQuery, the timer either switches to a 60-second period when priority use is on,
        /// or is stopped so that the tick acts as a one-shot. It then queries and refreshes the
        /// info view and the icon.
        /// </summary>
        private void tmQuery_Tick(object sender, EventArgs e) {
            mTmQuery.WaitOne();
            if (Param.bPriorityUse) {
                if (tmQuery.Interval != 60000) {
                    tmQuery.Stop();
                    // Stop and Start around the interval change restart the countdown from the new
                    // period.
                    tmQuery.Interval = 60000;
                    tmQuery.Start();
                }
            }
            else {
                tmQuery.Stop();
            }
            mTmQuery.ReleaseMutex();
            QueryAndSetNotify();
            if (oUfInfo.Visible) {
                UpdateUfInfoView(false);
            }
            UpdateIcon(false);
        }
        /// <summary>
        /// The first mouse move after startup is ignored. After that, moves are throttled to one
        /// per dMouseMoveDelay milliseconds and act only when no mouse button is held.
        /// </summary>
        private void niIcon_MouseMove(object sender, MouseEventArgs e) {
            if (bIgnoreNiFirstTime) { bIgnoreNiFirstTime = false; return; }
            DateTime dt = DateTime.Now;
            if ((bMouseEnter || oUfInfo.Visible) && dt >= dtNextMove && e.Button == 0) {
                dtNextMove = dt.AddMilliseconds(Param.dMouseMoveDelay);
                ShowInfoResetHideTimer();
                SetNiIconTip();
            }
        }
        /// <summary>
        /// Shows and positions the info window, or, if it is already shown, raises it and restarts
        /// its hide timer. It does nothing unless oHere is idle. The two mutexes are taken in a
        /// fixed order and released in reverse.
        /// </summary>
        internal void ShowInfoResetHideTimer() {
            if (oHere.eState != oHere.EState.Idle) return;
            mDcInfo.WaitOne();  // in the order of UpdateUfInfoView and UpdateIcon
            ufInfo.mTmHideUfInfo.WaitOne();
            var oInfoForm = oUfInfo.oInfoForm;
            var fInfoVisible = oInfoForm.Visible;
            oMouseLoc = Cursor.Position;
            if (!fInfoVisible) {
                oUfInfo.tmHide.Stop();
                // If the info window currently in use is not the main info form, the form and
                // title bar are rebuilt and the reference is read again.
                if (oInfoForm != (Form)oUfInfo) {
                    oUfInfo.SetFormAndTitleBar();
                    oInfoForm = oUfInfo.oInfoForm;
                }
                QueryAndSetNotify();
                UpdateUfInfoView(true);
                // Desktop mode pins the window in place: it is kept open, placed at the desktop
                // location, and no hide timer is started.
                if (((Param.eInfoDesktop & EInfo.Desktop) != 0)) {
                    Param.bInfoKeep = true;
                    oUfInfo.SetDesktopStartLocation();
                    DoAutoTransp(false, true, true, true);
                }
                else {
                    Point ptLoc = new Point();
                    var oScreen = Screen.FromControl(oInfoForm);
                    // A topmost window may cover the taskbar, so it is positioned within the full
                    // screen bounds; otherwise the working area is used.
                    var rcScreen = ((Param.eInfoDesktop & EInfo.TopMost) != 0) ? oScreen.Bounds :
                                    oScreen.WorkingArea;
                    switch (Param.eInfoPos) {
                        case InfoPos.TopLeft:
                            ptLoc.X = oMouseLoc.X - Param.iInfoOffsetX;
                            ptLoc.Y = oMouseLoc.Y - Param.iInfoOffsetY;
                            break;
                        case InfoPos.TopRight:
                            ptLoc.X = oMouseLoc.X - oInfoForm.Width + Param.iInfoOffsetX;
                            ptLoc.Y = oMouseLoc.Y - Param.iInfoOffsetY;
                            break;
                        case InfoPos.BottomLeft:
                            ptLoc.X = oMouseLoc.X - Param.iInfoOffsetX;
                            ptLoc.Y = oMouseLoc.Y - oInfoForm.Height + Param.iInfoOffsetY;
                            break;
                        case InfoPos.BottomRight:
                            ptLoc.X = oMouseLoc.X - oInfoForm.Width + Param.iInfoOffsetX;
                            ptLoc.Y = oMouseLoc.Y - oInfoForm.Height + Param.iInfoOffsetY;
                            break;
                        case InfoPos.Fixed:
                            // A negative fixed coordinate counts from the right or bottom edge.
                            // For example, X = -10 on a screen whose right edge is 1920, with a
                            // form 300 wide, places the form at 1610.
                            ptLoc.X = (Param.iInfoPosX >= 0) ? Param.iInfoPosX :
                                      rcScreen.Right - oInfoForm.Width + Param.iInfoPosX;
                            ptLoc.Y = (Param.iInfoPosY >= 0) ? Param.iInfoPosY :
                                      rcScreen.Bottom - oInfoForm.Height + Param.iInfoPosY;
                            Param.bInfoLocSpec = true;
                            break;
                        default:  // InfoPos.Center
                            ptLoc.X = oMouseLoc.X - oInfoForm.Width / 2 - Param.iInfoOffsetX;
                            ptLoc.Y = oMouseLoc.Y - oInfoForm.Height / 2 - Param.iInfoOffsetY;
                            break;
                    }
                    // The computed point is passed to Util.AdjustLoc together with the form size
                    // and the screen rectangle before the location is applied.
                    Util.AdjustLoc(ref ptLoc, oInfoForm.Size, rcScreen);
                    oInfoForm.Location = ptLoc;
                    Param.bInfoLocSpec = (Param.eInfoPos == InfoPos.Fixed);
                }
                oUfInfo.SetPbInfoBorder();
                oUfInfo.Show();
                if (!Param.bInfoKeep) {
                    oUfInfo.StartHideTimer();
                }
                // Resets the move throttle so that the next mouse move is handled at once.
                dtNextMove = DateTime.Now;
            }
            else if (!Param.bInfoKeep) {
                // The window is raised by making it topmost briefly and, if it was not topmost
                // before, putting it back. The flags leave size, position, drawing and activation
                // unchanged. This step is skipped while the context menu is open.
                if (!ctMenuStrip.Visible) {
                    const uint uSwpFlags = 0x0001 | 0x0002 | 0x0008 | 0x0010;  // SWP_NOSIZE | SWP_NOMOVE | SWP_NOREDRAW | SWP_NOACTIVATE
                    var fTopMost = oInfoForm.TopMost;
                    NativeMethods.SetWindowPos(oInfoForm.Handle, NativeMethods.HWND_TOPMOST,
                        0, 0, 0, 0, uSwpFlags);
                    if (!fTopMost) {
                        NativeMethods.SetWindowPos(oInfoForm.Handle,
                            NativeMethods.HWND_NOTOPMOST, 0, 0, 0, 0, uSwpFlags);
                    }
                }
                oUfInfo.StartHideTimer();
            }
            ufInfo.mTmHideUfInfo.ReleaseMutex();
            mDcInfo.ReleaseMutex();
        }
        internal string sGetTitleDrive() {
            return Param.eDriveMode switch {
                DriveMode.DriveAll => Param.clText.AllDrive,
                DriveMode.DriveSpec => Param.clText.Drive + Param.sDriveSpec,
                _ => Param.sDriveSpec + Param.clText.ExDrive // DriveSpecEx
            };
        }
        /// <summary>
        /// Restores the normal menu size after an "all items" menu closes, restarts the hide timer
        /// if the mouse left the info window while the menu was open, and disposes the submenu
        /// items of each top-level entry.
        /// </summary>
        private void ctMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e) {
            if (bMenuAll) {
                bMenuAll = false;
                if (Param.eMenuAll == CheckState.Indeterminate) {
                    SetCtMenuStripSize();
                }
            }
            if (oUfInfo.bMouseLeave) {
                oUfInfo.bMouseLeave = false;
                oUfInfo.StartHideTimer();
            }
            foreach (ToolStripItem itS in ctMenuStrip.Items) {
                if (itS is ToolStripMenuItem) {
                    var items = ((ToolStripMenuItem)itS).DropDownItems;
                    for (int i1 = 0; i1 < items.Count; i1++) {
                        MenuDisposeItems(items[i1]);
                    }
                }
            }
        }
        /// <summary>
        /// Runs an extra query when none has run recently and the 60-second query timer is idle. It
        /// compares the new results with a snapshot and records which kind of difference appeared.
        /// </summary>
        private void tmRecover_Tick(object sender, EventArgs e) {
            if ((DateTime.Now - dtQueryLast).TotalMilliseconds < Param.iRecoverInterval) {
                return;  // query is going on
            }
            if (tmQuery.Enabled) {  // in 60 sec interval
                return;
            }
            Param.uDefectVal[(int)DefectVal.QueryAdditional] += 1;
            mDcInfo.WaitOne();
            // The snapshot is copied under the mutex so that QueryAndSetNotify, which runs without
            // the lock, can replace the entries.
            var dcOld = new Dictionary<char, RecycleBinInfo>(dcInfo);
            mDcInfo.ReleaseMutex();
            QueryAndSetNotify();  // another try if could not get the result in the last
            mDcInfo.WaitOne();
            bool fRecovered = true;
            // fRecovered stays true when the space display is enabled, when the drive count
            // changed, or when both sets are empty. It is false only if every compared entry
            // matched.
            if (Param.clSpace.eShow == CheckState.Unchecked) {
                if (dcInfo.Count != dcOld.Count) {
                    Param.uDefectVal[(int)DefectVal.NumberOfDrives] += 1;
                }
                else {
                    foreach (var oEntry in dcInfo) {
                        // Each entry first assumes a difference. Breaking at the first mismatch
                        // keeps true, and only an entry that fully matches reaches the false at
                        // the end of the loop.
                        fRecovered = true;
                        if (!dcOld.ContainsKey(oEntry.Key)) {
                            Param.uDefectVal[(int)DefectVal.DriveName] += 1;
                            break;
                        }
                        var oInfoOld = dcOld[oEntry.Key];
                        if (oEntry.Value.hResult != oInfoOld.hResult) {
                            Param.uDefectVal[(int)DefectVal.hResult] += 1;
                            break;
                        }
                        if (oEntry.Value.hResult == 0) {
                            // Item and size counts are compared only for successful queries;
                            // failed entries already matched on hResult above.
                            if (oEntry.Value.Info.uItems != oInfoOld.Info.uItems) {
                                Param.uDefectVal[(int)DefectVal.uItems] += 1;
                                break;
                            }
                            else if (oEntry.Value.Info.uSize != oInfoOld.Info.uSize) {
                                Param.uDefectVal[(int)DefectVal.uSize] += 1;
                                break;
                            }
                        }
                        fRecovered = false;
                    }
                }
            }
            mDcInfo.ReleaseMutex();
            if (fRecovered) {
                Param.uRecover += 1;
                UpdateUfInfoView(false);
                UpdateIcon(false);
            }
        }
        /// <summary>
        /// Handles drive arrival and removal, and shell create, delete and folder events. It starts
        /// a new query when a drive or recycle-bin folder is involved, and always passes the
        /// message on to the base form.
        /// </summary>
        [PermissionSetAttribute(SecurityAction.Demand, Name = "FullTrust")]
        protected override void WndProc(ref Message oMsg) {
            var iMsg = (uint)oMsg.Msg;
            if (iMsg == NativeMethods.WM_DEVICECHANGE) {
                switch ((NativeMethods.DBT)oMsg.WParam.ToInt32()) {
                    case NativeMethods.DBT.DBT_DEVICEARRIVAL: {
                        // sGetDriveLetter returns the affected drive letters and reports through
                        // fLock whether it took mDcInfo. Each case below must release the mutex or
                        // hand it over.
                        var cDevice = sGetDriveLetter(oMsg, out bool fLock);
                        if (fLock) { mDcInfo.ReleaseMutex(); }
                        if (cDevice != "") {
                            StartQueryTimer();
                        }
                    } break;
                    case (NativeMethods.DBT.DBT_DEVICEQUERYREMOVEFAILED):
                    case (NativeMethods.DBT.DBT_DEVICEREMOVECOMPLETE): { // also Failed
                        var cDevice = sGetDriveLetter(oMsg, out bool fLock);
                        // The mutex is taken here if it was not already held, because dcInfo is
                        // read next. It is released unconditionally after the check.
                        if (!fLock) { mDcInfo.WaitOne(); }
                        var fExist = false;
                        // A query is started only if at least one removed letter is a drive
                        // currently being tracked.
                        foreach (char cDriveLetter in cDevice) {
                            fExist = dcInfo.ContainsKey(cDriveLetter);
                            if (fExist) break;
                        }
                        mDcInfo.ReleaseMutex();
                        if (fExist) {
                            StartQueryTimer();
                        }
                    }   break;
                    case NativeMethods.DBT.DBT_DEVICEQUERYREMOVE:
                    case NativeMethods.DBT.DBT_DEVICEREMOVEPENDING: {
                        var cDevice = sGetDriveLetter(oMsg, out bool fLock);
                        if (cDevice == "") {
                            if (fLock) { mDcInfo.ReleaseMutex(); }
                        }
                        else {
                            // When a letter is present, QueryRemoveRcvd receives the lock state
                            // and takes over releasing the mutex.
                            QueryRemoveRcvd(cDevice, fLock);
                        }
                    }   break;
                }
            }
            else if (iMsg == WM_SHELLNOTIFY) {
                var sDrive = "";
                // LParam carries the event id. For the four path events handled here, WParam
                // points to a structure whose first item is the affected item's ID list.
                switch ((NativeMethods.SHCNE)(uint)(int)oMsg.LParam) {
                    case NativeMethods.SHCNE.SHCNE_CREATE:
                    case NativeMethods.SHCNE.SHCNE_DELETE:
                    case NativeMethods.SHCNE.SHCNE_MKDIR:
                    case NativeMethods.SHCNE.SHCNE_RMDIR:
                        var oSt = (NativeMethods.SHNOTIFYSTRUCT)Marshal.PtrToStructure(oMsg.WParam,
                            typeof(NativeMethods.SHNOTIFYSTRUCT));
                        var oSbPath = new StringBuilder(1024);
                        if (!NativeMethods.SHGetPathFromIDList(
                                (IntPtr)oSt.dwItem1, oSbPath)) {
                            oSbPath.Length = 0;  // not much can do on error
                        }
                        sDrive = oSbPath.ToString();
                        // At least four characters, such as "C:\x", are needed for a path under a
                        // root folder.
                        if (sDrive.Length >= 4) {
                            // Dropping the drive letter and uppercasing lets one pattern match
                            // every drive. For example, "c:\$recycle.bin\x" becomes
                            // ":\$RECYCLE.BIN\X", which matches only if the saRecycleBin entry is
                            // stored in uppercase.
                            var sPath = sDrive.Substring(1).ToUpper();
                            foreach (var sFolder in saRecycleBin) {
                                if (sPath.StartsWith(":\\" + sFolder + "\\")) {
                                    StartQueryTimer();
                                    break;
                                }
                            }
                        }
                        break;
                }
            }
            base.WndProc(ref oMsg);
        }
        #endregion
    }
}
