/*
 * Samples the desktop behind either this form or the info form, and makes the sampled color that
 * form's back color and transparency key, so its background shows through to the wallpaper.
 * bReadAndSetTranspColorBody finds foreign windows over the sample area and may add them to
 * Param.loIgnoreWin. It then briefly hides this program's overlapping forms, captures the area and
 * reduces it to one color with oGetBackColor, which repeatedly drops outlying pixels around a
 * per-channel median. DoAutoTransp and tmTransp keep retrying through the pending flags
 * bTranspFree and bTranspInfo until a capture succeeds. Wallpaper, preference, registry, DPI,
 * session and desktop-process watchers lead into those retries, timer restarts, color resets or a
 * program restart.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;

using Library;
using Microsoft.Win32;

namespace RecycleBinC
{
    public partial class ufRecycleBinC : Form
    {
        // 背景色取得範囲内にウインドウがあれば今後無視する。なければ背景色取得。
        internal bool bReadAndSetTranspColorBody(bool bFreeIcon, bool bWarn)
        {
            // bFreeIcon picks the target: true samples this form and recolors it, false samples
            // the info form. When foreign windows cover the area and bWarn is false, the call only
            // records their list text and returns false. Returns true only when a color was
            // captured and applied.
            if (Control.MouseButtons == MouseButtons.Left)  // 左ボタンが押されていれば、後で処理するので。
                return false;

            Form oSelf = bFreeIcon ? this : oUfInfo.oInfoForm;
            Form oTgt = bFreeIcon ? oUfInfo.oInfoForm : this;
            // The sample area is oSelf's client area in screen coordinates; the window search and
            // the overlap tests below both use this rectangle.
            Rectangle oGetBoundsRect = oSelf.RectangleToScreen(oSelf.ClientRectangle);
            List<Util.RectWindow.CWinRect> loWinRect = Util.RectWindow.lhRectWindowRect(oGetBoundsRect, false, true);
            int iRect, iMy = 0, iExplore = -1;
            List<CIgnoreWinProc> loIgnProc = new List<CIgnoreWinProc>();
            // Windows of this process are only counted in iMy, which feeds the development
            // message, and never become ignore candidates.
            uint uMyPid = (uint)AppInfo.Process.Id;
            for (iRect = 0; iRect < loWinRect.Count; iRect++)
            {
                Util.RectWindow.CWinRect oWinRect = loWinRect[iRect];
                IntPtr hWin = oWinRect.hWindow;
                Rectangle oRect = oWinRect.oRect;
                uint uPid;
                // A window whose owning process can't be read is skipped.
                if (NativeMethods.GetWindowThreadProcessId(hWin, out uPid) == 0)
                        continue;

                if (uPid == uMyPid)  // 2013/05/02
                {
                    iMy++;
                    continue;
                }
                string sProc;
                using (Process oProc = Process.GetProcessById((int)uPid))
                    sProc = oProc.ProcessName;

                StringBuilder oClass = new StringBuilder(1024);
                // A window is also skipped when GetClassName returns 0, meaning its class name
                // couldn't be read.
                if (NativeMethods.GetClassName(hWin, oClass, oClass.Capacity) == 0)
                        continue;

                string sClass = oClass.ToString();
                // An explorer window at the screen origin whose size equals the screen bounds or
                // working area is taken as the desktop itself, not as something covering the form.
                // Once iExplore is set, any later explorer window is also skipped without the size
                // check.
                if (sProc.ToLower() == "explorer")
                {
                    Screen oScreen = Screen.FromControl(oSelf);
                    foreach (Rectangle oScrnRect in new Rectangle[] { oScreen.Bounds, oScreen.WorkingArea })
                    {
                        if (oRect.Left == 0 && oRect.Top == 0 && oRect.Width == oScrnRect.Width && oRect.Height == oScrnRect.Height)
                        {
                            iExplore = iRect;
                            break;
                        }
                    }
                    if (iExplore >= 0)
                        continue;
                }

                bool bIsIgnore = false;
                // An entry matches only when process name, class name and rectangle are all equal,
                // so the same window moved or resized is asked about again.
                foreach (CIgnoreWin oIgnore in Param.loIgnoreWin)
                {
                    bIsIgnore = (sProc == oIgnore.sProc) && (sClass == oIgnore.sClass) && oRect.Equals(oIgnore.oRect);
                    if (bIsIgnore)
                        break;
                }
                if(!bIsIgnore)
                {
                    loIgnProc.Add(new CIgnoreWinProc {sProc = sProc, sClass = sClass, oRect = oRect, Handle = hWin, iProc = (int)uPid });
                }
            }

            // The desktop window is dropped so that the count shown in the development message
            // leaves it out.
            if(iExplore >= 0)
                loWinRect.RemoveAt(iExplore);

            int iAdded = loIgnProc.Count;
            if(iAdded != 0)
            {
                string sIgnoring = null;
                // Each line gives PID, process name, position and size; in the development
                // environment the window handle in hex is put first and the class name last.
                string sIgnWin = "PID {1} {2} ({3}, {4}), {5} x {6}";
                sIgnWin = "\r\n" + (RecycleBinC.bDevEnv ? "0x{0:x} " + sIgnWin + " {7}" : sIgnWin);
                // At most five windows are listed, and six or more add a final "..." line; eight
                // new windows give five lines plus "...".
                for (int i = 0; i < iAdded; i++)
                {
                    if (i < 5||(iAdded==5&&i==5))
                    {
                        CIgnoreWinProc oIgn = loIgnProc[i];
                        sIgnoring += string.Format(sIgnWin, (int)oIgn.Handle, oIgn.iProc, oIgn.sProc, oIgn.oRect.X, oIgn.oRect.Y, oIgn.oRect.Width, oIgn.oRect.Height, oIgn.sClass);
                        if(i==5)
                            break;
                    }
                    else
                    {
                        if (iAdded == 5)
                            break;
                        sIgnoring += (iAdded == 0) ? "" : "\r\n...";
                        break;
                    }
                }
                // The list text is stored per target even when no dialog follows.
                if (bFreeIcon)
                    sOverWinFree = sIgnoring;
                else
                    sOverWinInfo = sIgnoring;

                if (!bWarn)
                    return false;

                string sAsk = !RecycleBinC.bDevEnv ? null : string.Format("Total {0}, Error {1}, List {2}, explore {3}, iMy {4}, Ignore {5}, ({6}, {7}), {8} x {9}\r\n（注）hWndとClassが表示されるのは開発環境だけ。\r\n", Util.RectWindow.iTotal, Util.RectWindow.iErrorCount, iRect, iExplore, iMy, loWinRect.Count - iAdded, oGetBoundsRect.X, oGetBoundsRect.Y, oGetBoundsRect.Width, oGetBoundsRect.Height);
                bool bOne = iAdded == 1;
                sAsk += "背景色取得範囲内にウインドウが" + (bOne ? null : "  " + iAdded.ToString("#,0") + " ") + "あります。\r\nこれ" + (bOne ? null : "ら全て") + "を今後無視しますか？\r\n" +
                    "\r\n［はい］透明なので今後無視する。\r\n［いいえ］今回だけ無視する。\r\n［キャンセル］キャンセルする。\r\n" + sIgnoring;
                // While the dialog is open, the sampled picture box gets a 3D border so the user
                // can see which area is meant; its previous border is put back afterwards.
                PictureBox oPb = bFreeIcon ? pbIcon : oUfInfo.pbInfo;
                BorderStyle oBdrStyle = oPb.BorderStyle;
                oPb.BorderStyle = BorderStyle.Fixed3D;
                DialogResult oDlgRes = MsgBoxA.MBox(sAsk, MsgBoxA.MBBtns.YesNoCancel);
                oPb.BorderStyle = oBdrStyle;

                // No ignores the windows for this capture only, Yes also stores them permanently,
                // and Cancel or any other result abandons the capture.
                switch (oDlgRes)
                {
                    case DialogResult.No:
                        break;
                    case DialogResult.Yes:
                        // The stored list is capped at 256 entries in total; 250 stored plus 10
                        // new cancels the whole step, and nothing is added.
                        if (Param.loIgnoreWin.Count + loIgnProc.Count > 256)
                        {
                            MsgBoxA.MBox("透明背景色設定で無視するウインドウの登録件数が制限値 " + 256.ToString("#,0") + " 件を超えました。処理をキャンセルします。");
                            return false;
                        }
                        Param.loIgnoreWin.AddRange(loIgnProc.ToArray());
                        break;
                    default:
                        return false;
                }
            }


            // This program's visible forms that overlap the sample area get opacity 0 during the
            // capture so they don't tint the result. Their previous opacity is kept in aOpacity
            // and put back in the finally block on every exit, including the early return on a
            // failed capture.
            Form[] aForm = new Form[] { oSelf, oTgt, oUfSettings, ufDebug.oUfDebug };
            int iLen = aForm.Length;
            bool[] aOverlap = new bool[iLen];
            double[] aOpacity = new double[iLen];
            for (int i = 0; i < iLen; i++)
            {
                Form oForm = aForm[i];
                if (oForm != null && oForm.Visible)
                {
                    if (bOverlapped(oGetBoundsRect, oForm))
                    {
                        aOverlap[i] = true;
                        aOpacity[i] = oForm.Opacity;
                        oForm.Opacity = 0;
                    }
                }
            }

            // bCopy stays true until CopyFromScreen completes, so the catch block can tell whether
            // that copy or the later capture threw.
            bool bCopy = true;
            Color oBackColor;
            try
            {
                // Copies the screen region that starts at oSelf's top-left corner, sized like
                // oBmpPixcel, onto the drawing surface oGrpPixcel.
                oGrpPixcel.CopyFromScreen(oSelf.Location, new Point(0, 0), oBmpPixcel.Size);
                bCopy = false;
                string sError;
                // The color comes from Util.CaptureWindow over oSelf's full bounds. A null bitmap
                // ends the call with false, and sError is logged only in the development
                // environment.
                using (Bitmap oBmp = Util.CaptureWindow(oSelf.Bounds, false, out sError))
                {
                    if (oBmp == null)
                    {
                        if (RecycleBinC.bDevEnv)
                            ufDebug.Write(sError, "MM/dd HH:mm:ss ");
                        return false;
                    }
                    else
                    {
                        oBackColor = oGetBackColor(oBmp);
                        if (RecycleBinC.bDevEnv)
                        {
                            if (Param.CDebug.bShowCapture)
                                ufDebug.ShowImage(oBmp);
                            ufDebug.Msg(string.Format("RGB {0},{1},{2}、PB {3:0.000}、明度 {4:0.000}", oBackColor.R, oBackColor.G, oBackColor.B, Util.PerceivedBrightness(oBackColor), oBackColor.GetBrightness()), "MM/dd HH:mm:ss ");
                            if (Param.CDebug.bCaptureMsg)
                                MsgBoxA.MBox("bCaptureMsg: oBmp Size: " + oBmp.Size.ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (RecycleBinC.bDevEnv)
                    ufDebug.Write((bCopy ? "CopyFromScreen(): " : "bReadAndSetTranspColorBody(): ") + ex.Message, "MM/dd HH:mm:ss ");
                return false;
            }
            finally
            {
                for (int i = 0; i < iLen; i++)
                {
                    if (aOverlap[i])
                        aForm[i].Opacity = aOpacity[i];
                }
            } // end try

            // If the key equaled the color of the text drawn on that form, the text would turn
            // transparent too, so AdjustTransp nudges the key first.
            AdjustTransp(ref oBackColor, bFreeIcon ? oFreeIcon.clFont.Color : oUfInfo.oPbInfoForeColor(Param.eInfoDesktop));

            // For this form the color goes into oFreeIcon.oTranspKey and into BackColor and
            // TransparencyKey. For the info form it is saved in Param.oInfoTransp and then applied
            // by that form. The settings previews change only while the settings form is visible,
            // and the automatic text color follows the new background only when the AutoColor flag
            // is set.
            if (bFreeIcon)
            {
                oFreeIcon.oTranspKey = oBackColor;
                BackColor = oBackColor;
                TransparencyKey = oBackColor;
                if (oUfSettings.Visible)
                    oUfSettings.SetFreeIconBackColor(oBackColor);
            }
            else
            {
                Param.oInfoTransp = oBackColor;
                oUfInfo.SetFormBackAndTranspColor(false);
                if (oUfSettings.Visible)
                    oUfSettings.btInfoColor.BackColor = oBackColor;
                if ((Param.eInfoDesktop & EInfo.AutoColor) != 0)
                    oUfInfo.SetInfoForeColorAuto(oBackColor);
            }
            return true;
        } // end bReadAndSetTranspColorBody

        // 色が同一であれば、R がより大きい側か小さい側かに少し（±1）ずらす。
        static void AdjustTransp(ref Color oTransp, Color oColor)
        {
            // The comparison uses full ARGB including alpha. On a match, red moves one step
            // inward: 0 becomes 1 and 200 becomes 199, so (0,0,0) against (0,0,0) yields (1,0,0).
            // The result is opaque, because FromArgb with three arguments uses alpha 255.
            if (oTransp.ToArgb() != oColor.ToArgb())
                return;
            int R = oTransp.R;
            R = (R == 0) ? R + 1 : R - 1;
            oTransp = Color.FromArgb(R, oTransp.G, oTransp.B);
        }

        static bool bOverlapped(Rectangle oRect, Form oForm)
        {
            Rectangle oOverWin = oForm.Bounds;
            // True when the form's bounds share any area with the rectangle or when either one
            // contains the other.
            return oRect.IntersectsWith(oOverWin) || oRect.Contains(oOverWin) || oOverWin.Contains(oRect);
        }

        Color oGetBackColor(Bitmap oBmp)
        {
            // Every pixel is read with GetPixel into one list, and iSum is the pixel count.
            List<Color> loPix = new List<Color>();
            int iWid = oBmp.Width;
            int iHei = oBmp.Height;
            int iSum = iWid * iHei;
            for (int iTop = 0; iTop < iHei; iTop++)
            {
                for (int iLeft = 0; iLeft < iWid; iLeft++)
                {
                    loPix.Add(oBmp.GetPixel(iLeft, iTop));
                }
            }

            // Trimming stops once a third of the pixels remain, but no fewer than 5. Each round
            // measures every pixel's distance to the median and removes all pixels at or above the
            // iBits-th largest distance, where iBits is a tenth of the original count. Example:
            // 100 x 100 gives iSum 10000, iEnd 3333 and iBits 1000. Each round removes at least
            // 1000 pixels, more on ties, so about seven rounds leave roughly 3000.
            int iEnd = (int)Math.Max(iSum / 3, 5);
            Color oAve = Color.Empty;
            int iLoop = 0;
            int iBits = iSum / 10;
            int iCount = iSum;
            while (iCount > iEnd)
            {
                iLoop++;
                // The color returned is the median of the last round, taken before that round's
                // removal.
                oAve = oMedianColor(loPix.ToArray());
                int[] aDiff = new int[iCount];
                aDiff[0] = iDiffColor2(oAve, loPix[0]);
                for (int i = 1; i < iCount; i++)
                    aDiff[i] = iDiffColor2(oAve, loPix[i]);
                // Sorting a copy keeps aDiff aligned with loPix, so each pixel can be compared
                // with the cut-off by its index.
                int[] aSorted = (int[])aDiff.Clone();
                Array.Sort(aSorted);
                int iThreshold = aSorted[(iCount < iBits) ? 0 : (iCount - iBits)];
                // This walks backwards so RemoveAt does not shift indexes still to be visited; each
                // pixel's own difference is compared.
                for (int i = iCount - 1; i >= 0; i--)
                {
                    if (aDiff[i] >= iThreshold)
                        loPix.RemoveAt(i);
                }
                iCount = loPix.Count;
            }
            return oAve;
        }


        /// <summary>
        /// Squared RGB distance with alpha ignored; it is only compared, so no square root is
        /// needed. (10,20,30) against (13,24,30) gives 9+16+0 = 25.
        /// </summary>
        int iDiffColor2(Color oAve, Color oP)
        {
            int r = oP.R - oAve.R;
            int g = oP.G - oAve.G;
            int b = oP.B - oAve.B;
            return r * r + g * g + b * b;
        }

        Color oMedianColor(Color[] oaPix)
        {
            // Each channel is sorted on its own, so the result can mix channels from different
            // pixels and need not match any real pixel. With an even count the upper middle value
            // is used: 10, 20, 30, 40 give 30.
            int iLen = oaPix.Length;
            byte[] aR = new byte[iLen];
            byte[] aG = new byte[iLen];
            byte[] aB = new byte[iLen];
            for (int i = 0; i < iLen; i++)
            {
                Color oC = oaPix[i];
                aR[i] = oC.R;
                aG[i] = oC.G;
                aB[i] = oC.B;
            }
            Array.Sort(aR);
            Array.Sort(aG);
            Array.Sort(aB);
            int iHalf = iLen / 2;
            return Color.FromArgb(aR[iHalf], aG[iHalf], aB[iHalf]);
        }

        internal void DoAutoTransp(bool bFree, bool bInfo, bool bImediate, bool bHidden)
        {
            // The timer is stopped first and started again at the end only if work is still
            // pending. Without a wallpaper path, or with automatic transparency off, all pending
            // work is dropped.
            tmTransp.Stop();
            if (sWallPaper == null || !Param.bAutoTransp)
            {
                bTranspFree = false;
                bTranspInfo = false;
                return;
            }

            // Requests build up with |=, so a target stays pending across calls until its capture
            // succeeds. A target counts only while its form is visible, unless bHidden is set; the
            // info target also needs the Desktop flag.
            bTranspFree |= bFree && (bHidden || Visible);
            bTranspInfo |= bInfo && (bHidden || oUfInfo.Visible) && ((Param.eInfoDesktop & EInfo.Desktop) != 0);
            if (!bTranspFree && !bTranspInfo)
                return;

            // A capture is tried only on an immediate call while the session isn't locked. bLocked
            // starts as true, so the capture runs only when the screen-saver query sets it to
            // false.
            if (bImediate && !bSessionLocked)
            {
                bool bLocked = true;
                NativeMethods.SystemParametersInfo(NativeMethods.SPI_GETSCREENSAVERRUNNING, 0, ref bLocked, 0);
                if (!bLocked)
                {
                    // Each flag is cleared when bReadAndSetTranspColor returns true and stays set
                    // otherwise; warnings are off here, so no dialog appears.
                    if (bTranspFree)
                        bTranspFree = !bReadAndSetTranspColor(true, false);
                    if (bTranspInfo)
                        bTranspInfo = !bReadAndSetTranspColor(false, false);
                }
            }
            if (bTranspFree || bTranspInfo)
            {
                // After an immediate attempt the retry waits 10 seconds; a deferred request is
                // tried after 1 second.
                tmTransp.Interval = bImediate ? 10000 : 1000;
                tmTransp.Start();
            }
        }

        private void tmTransp_Tick(object sender, EventArgs e)
        {
            // Each tick retries the pending targets at once, with bHidden false, so only visible
            // forms are captured.
            DoAutoTransp(bTranspFree, bTranspInfo, true, false);
        }

        private void UserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
        {
            // The wallpaper path is refreshed first, since both cases depend on sWallPaper.
            UpdateWallPaperPath();
            switch (e.Category)
            {
                case UserPreferenceCategory.Color:
                    // With no wallpaper, the system desktop color becomes the background and the
                    // info form's transparency key is cleared.
                    if (sWallPaper == null)
                    {
                        Color oSystem = SystemColors.Desktop;
                        if (Param.bFreeIcon)
                            SetBackColor(oSystem);
                        oUfInfo.SetFormBackAndTranspColor(false);
                        oUfInfo.oInfoForm.TransparencyKey = Color.Empty;
                        if (((Param.eInfoDesktop & EInfo.Desktop) != 0) && (Param.eInfoDesktop & EInfo.AutoColor) != 0)
                            oUfInfo.SetInfoForeColorAuto(oSystem);

                        if (oUfSettings.Visible)
                        {
                            oUfSettings.SetFreeIconBackColor(oSystem);
                            if((oUfSettings.eInfoDesktop & EInfo.Desktop) !=0)
                                oUfSettings.btInfoColor.BackColor = oSystem;
                        }
                    }
                    break;
                case UserPreferenceCategory.General:
                case UserPreferenceCategory.Desktop:
                    // These categories only restart tmWallPaper, so the work waits for its next
                    // tick.
                    RestartTmWallPaper();
                    break;
            }
        }

        private void SetBackColor()
        {
            // Uses the system desktop color when there is no wallpaper, and the stored free-icon
            // key otherwise.
            SetBackColor(sWallPaper == null ? SystemColors.Desktop : oFreeIcon.oTranspKey);
        }

        private void SetBackColor(Color oColor)
        {
            // Back color and transparency key are kept equal so that the whole form background is
            // see-through.
            BackColor = oColor;
            TransparencyKey = oColor;
        }

        internal void SetCtMenuStripSize()
        {
            // Sets bForSizeOnly before calling the menu's Opening handler directly with a null
            // event argument.
            bForSizeOnly = true;
            ctMenuStrip_Opening(ctMenuStrip, null);
        }

        internal void DisposeWatcher()
        {
            // Walks from the end because DisposeWatcher(int) removes the entry at that index; null
            // entries are skipped and stay in the list.
            for (int i = loWatcher.Count - 1; i >= 0; i--)
            {
                if (loWatcher[i] != null)
                    DisposeWatcher(i);
            }
        }

        private void DisposeWatcher(int iIndex)
        {
            FileSystemWatcher oFsw = loWatcher[iIndex];
            // Raising stops before Dispose, and then the entry is removed, which shifts every
            // later index down by one.
            oFsw.EnableRaisingEvents = false;
            oFsw.Dispose();
            loWatcher.RemoveAt(iIndex);
        }

        private void UnregDeviceNotification()
        {
            // Every drive is unregistered before the dictionary is cleared; removing entries
            // during the enumeration of Keys would throw.
            foreach (char cDrive in dcInfo.Keys)
            {
                UnregDeviceNotification(cDrive);
            }
            dcInfo.Clear();
        }

        private void UnregDeviceNotification(char cDrive)
        {
            // The drive must be a key of dcInfo, or the indexer throws. A zero hDevNotify means
            // nothing is registered, and resetting both handles to zero afterwards makes a
            // repeated call return early. A failed unregister is reported, but the handles are
            // still reset.
            RecycleBinInfo oInfo = dcInfo[cDrive];
            if (oInfo.hDevNotify == IntPtr.Zero)
                return;
            bool bRet = NativeMethods.UnregisterDeviceNotification(oInfo.hDevNotify);
            if (!bRet)
                MsgBoxA.MBox("Error in UnregDeviceNotification(): UnregisterDeviceNotification(): " + cDrive.ToString());
            oInfo.hDevNotify = IntPtr.Zero;
            if (oInfo.hFile != IntPtr.Zero)
            {
                NativeMethods.CloseHandle(oInfo.hFile);
                oInfo.hFile = IntPtr.Zero;
            }
        }

        private void SetTranspColor(bool bFreeIcon)
        {
            // This path passes warnings on, so the user can decide about covering windows. On
            // success the matching pending flag is cleared, and the timer stops once neither
            // target is pending.
            if (bReadAndSetTranspColor(bFreeIcon, true))
            {
                if (Param.bAutoTransp)
                {
                    if (bFreeIcon)
                        bTranspFree = false;
                    else
                        bTranspInfo = false;
                    if (!bTranspFree && !bTranspInfo)
                        tmTransp.Stop();
                }
            }
        }

        private void oFswWallPaper_Changed(object sender, FileSystemEventArgs e)
        {
            // Without a wallpaper the watcher turns itself off; otherwise the change is handed to
            // tmWallPaper.
            if (sWallPaper == null)
            {
                oFswWallPaper.EnableRaisingEvents = false;
                return;
            }
            RestartTmWallPaper();
        }

        private static void SetFswWallPaper()
        {
            // Raising is disabled first, so an early return leaves nothing watching an old path.
            // The watcher then follows only the wallpaper file, by its directory and exact file
            // name, and stays off if that directory doesn't exist.
            oFswWallPaper.EnableRaisingEvents = false;
            if (sWallPaper == null)
                return;

            string sDir = Path.GetDirectoryName(sWallPaper);
            if (!Directory.Exists(sDir))
                return;

            string sName = Path.GetFileName(sWallPaper);
            oFswWallPaper.Path = sDir;
            oFswWallPaper.Filter = sName;
            oFswWallPaper.EnableRaisingEvents = true;
        }

        private void StartWatchWallPaper()
        {
            SystemEvents.UserPreferenceChanged += new UserPreferenceChangedEventHandler(UserPreferenceChanged);
            oFswWallPaper = new FileSystemWatcher();
            oFswWallPaper.NotifyFilter = NotifyFilters.Size | NotifyFilters.LastWrite;

            oFswWallPaper.Changed += new FileSystemEventHandler(oFswWallPaper_Changed);
            // Because SynchronizingObject is this form, Changed runs on the UI thread; the
            // registry watcher below is set up the same way.
            oFswWallPaper.SynchronizingObject = this;

            UpdateWallPaperPath();

            oRgwWallPaper = new Util.RegWatcher();
            oRgwWallPaper.SynchronizingObject = this;
            int iMajor = Environment.OSVersion.Version.Major;
            int iMinor = Environment.OSVersion.Version.Minor;
            // Vista (6.0), older systems and Windows 10 and later watch Control Panel\Desktop
            // WallPaper; the others watch the Internet Explorer WallpaperSource value.
            bool bEx = iMajor >= 10 || iMajor <= 5 || (iMajor == 6 && iMinor == 0);
            string sRegKey = @"HKEY_CURRENT_USER\" + (bEx ? @"Control Panel\Desktop" : @"Software\Microsoft\Internet Explorer\Desktop\General");
            string sValueName = bEx ? "WallPaper" : "WallpaperSource";
            oRgwWallPaper.StartWatchReg(sRegKey, sValueName, new Util.RegWatcher.DlgChanged(OnRgwWallPaperChanged));
        }

        private void EndWatchWallPaper()
        {
            // Teardown mirrors StartWatchWallPaper: watching stops and the handlers are detached
            // before both watchers are disposed. Removing a new delegate works because delegates
            // for the same method and target compare equal.
            oRgwWallPaper.StopWatchReg();
            oFswWallPaper.EnableRaisingEvents = false;
            SystemEvents.UserPreferenceChanged -= new UserPreferenceChangedEventHandler(UserPreferenceChanged);
            oFswWallPaper.Changed -= new FileSystemEventHandler(oFswWallPaper_Changed);
            oRgwWallPaper.Dispose();
            oFswWallPaper.Dispose();
        }

        private void OnRgwWallPaperChanged(object oValue)
        {
            // A null value is ignored; otherwise the path is refreshed, and with the info window
            // on the desktop and a wallpaper set, the handling is deferred to tmWallPaper.
            if (oValue == null)
                return;
            UpdateWallPaperPath();
            if (((Param.eInfoDesktop & EInfo.Desktop) != 0) && (sWallPaper != null))
                RestartTmWallPaper();
        }

        private void RestartTmWallPaper()
        {
            // Stop followed by Start restarts the full interval, so a burst of change events gives
            // a single tick after the last one.
            tmWallPaper.Stop();
            tmWallPaper.Start();
        }

        internal void SetNiIconTip()
        {
            // The tooltip stays empty unless an icon number is chosen, the info window is on the
            // desktop or kept, and that window is visible.
            string s = null;
            IconNum eNum = Param.eIconNum;
            if (eNum != IconNum.None)
            {
                if ((Param.eInfoDesktop & EInfo.Desktop) != 0 || Param.bInfoKeep)
                {
                    if ((oUfInfo != null) && oUfInfo.Visible)
                    {
                        if (eNum == IconNum.Items)
                        {
                            s = RecycleBinC.sAppName + "\r\n左：ごみ箱を開く、右：メニュー\r\n中：設定画面を開く";
                        }
                        else
                        {
                            // These range checks depend on the declaration order of IconNum. In
                            // the percentage and drive-info ranges the text starts with the first
                            // drive letter when oFirstDriveInfo finds one, as in "C: ", and the
                            // drive-info range also adds a drive word. The label itself comes from
                            // saIconNum, indexed by the enum value.
                            bool bDriveInfo = (eNum >= IconNum.Items10 && eNum <= IconNum.Size10G);
                            if (((eNum >= IconNum.SizePer && eNum <= IconNum.UsagePer)) | bDriveInfo)
                            {
                                char cDrive;
                                if (oFirstDriveInfo(out cDrive) != null)
                                    s = cDrive.ToString() + ": ";
                                s += (bDriveInfo) ? @"ドライブの" : null;
                            }
                            s += oUfSettings.saIconNum[(int)eNum];
                        }
                    }
                }
            }
            // The tray text gets "" instead of null.
            niIcon.Text = s ?? "";
        }

        internal void SetProcDtExited()
        {
            // Only one desktop process is watched at a time. If no desktop window handle is
            // available yet, tmProcDt polls until one is.
            if (procDt != null)
                return;

            IntPtr hDesk = Util.hDesktopWindow();
            if (hDesk == IntPtr.Zero)
            {
                if (!tmProcDt.Enabled)
                    tmProcDt.Start();
                return;
            }

            uint iPid;
            NativeMethods.GetWindowThreadProcessId(hDesk, out iPid);

            // SynchronizingObject makes Exited run on the UI thread. EnableRaisingEvents is set
            // last, after the handler is attached.
            procDt = Process.GetProcessById((int)iPid);
            procDt.SynchronizingObject = this;
            procDt.Exited += new EventHandler(ProcDtExited);
            procDt.EnableRaisingEvents = true;
        }

        private void ProcDtExited(object sender, EventArgs e)
        {
            // The process object is released and cleared so that SetProcDtExited can attach to the
            // next one, and polling resumes until a desktop window exists again.
            procDt.Dispose();
            procDt = null;
            tmProcDt.Start();
        }

        private void TmProcDtTick(object sender, EventArgs e)
        {
            if (Util.hDesktopWindow() == IntPtr.Zero)
                return;
            tmProcDt.Stop();
            // Once a desktop window exists again, a transparent info window on the desktop causes
            // a full restart with settings saved; otherwise watching simply resumes.
            if ((Param.eInfoDesktop & (EInfo.Desktop | EInfo.Transparent)) == (EInfo.Desktop | EInfo.Transparent))
                ExitRestart(true, true);
            else
                SetProcDtExited();
        }

        private void ExitRestart(bool writeIni, bool restart)
        {
            // The context menu is closed first. A failed settings write is reported but doesn't
            // stop the restart or close.
            ctMenuStrip.Close();
            string sError;
            if (writeIni && !Param.bWriteIniFile(out sError))
                MsgBoxA.MBox(sError);
            if (restart)
                Restart(false, oUfSettings.Visible, false);
            else
                Close();
        }

        private void OnSuspendResume(bool suspend)
        {
            // TargetInvocationException に対策 20131228
            if (InvokeRequired)
            {
                // Invoke is synchronous, so the caller waits until the UI thread has handled the
                // event.
                Invoke(new Action<bool>(OnSuspendResume), suspend);
                return;
            }
            
            AboutC.SuspendResume(suspend);
            // On suspend the time is recorded and settings are saved, with any write error
            // ignored; on resume the query timer starts again.
            if (suspend)
            {
                dtSuspend = DateTime.Now;
                string sError;
                Param.bWriteIniFile(out sError);
            }
            else
            {
                StartQueryTimer();
            }
        }

        private void PrepareDpi()
        {
            Screen oScreen = Screen.PrimaryScreen;
            string sReason;
            // The raw DPI is kept so later display changes can be compared with it. Because
            // sReason is reused, only a failed effective query forces the scale to 1. An effective
            // DPI of 1.5 times StandardDpi gives DpiScale 1.5 and DpiScaling true.
            RecycleBinC.DpiRaw = ScreenDpi(oScreen, NativeMethods.MDT_DPI.RAW, out sReason);
            if (sReason != null && RecycleBinC.bDevEnv)
                MsgBoxA.MBox("PrepareDpi(): ScreenDpi(RAW): " + sReason);
            int iEffec = ScreenDpi(oScreen, NativeMethods.MDT_DPI.EFFECTIVE, out sReason);
            if (sReason != null && RecycleBinC.bDevEnv)
                MsgBoxA.MBox("PrepareDpi(): ScreenDpi(EFFECTIVE): " + sReason);
            
            RecycleBinC.DpiScale = (sReason != null) ? 1 : ((float)iEffec / StandardDpi);
            RecycleBinC.DpiScaling = (RecycleBinC.DpiScale != 1.0f);
            // Each call to this method attaches one more handler.
            SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEventsDisplaySettingsChanged);
        }

        // static も付けた場合はイベントハンドラ登録で「重複するキーが尾です」というエラーになります。
        internal void SystemEventsDisplaySettingsChanged(object sender, EventArgs e)
        {
            // TargetInvocationException に対策 20131228
            if (InvokeRequired)
            {
                // Re-enters itself on the UI thread and returns, so the rest runs there.
                Invoke(new Action(() => { SystemEventsDisplaySettingsChanged(sender, e); }));
                return;
            }

            string sReason;
            // Only a change in the primary screen's raw DPI counts; a failed query or an unchanged
            // value does nothing.
            int iRaw = ScreenDpi(null, NativeMethods.MDT_DPI.RAW, out sReason);
            if (sReason != null){
                if (RecycleBinC.bDevEnv)
                    MsgBoxA.MBox("SystemEventsDisplaySettingsChanged(): ScreenDpi(): " + sReason);
                return;
            }
            if (iRaw == RecycleBinC.DpiRaw)
                return;

            if (ctMenuStrip != null && !ctMenuStrip.IsDisposed)
                ctMenuStrip.Close();
            // Unless confirmation is turned off, the user is asked, and Cancel keeps the program
            // running. Holding Shift on OK turns the question off from then on. The current scale
            // is rescaled by raw DPI: startup raw 100, current raw 200 and 150 % give 75 %. If the
            // effective query failed, its reason replaces these figures.
            if ((!Param.bNoConfirmDpiChanged)) {
                int iEfec = ScreenDpi(null, NativeMethods.MDT_DPI.EFFECTIVE, out sReason);
                float fPercent = iEfec / StandardDpi * 100;

                if (MsgBoxA.MBox("ディスプレーの DPI（設定）変更を検知しました。正常動作のために再起動します。（Shift を押しながら［OK］すると、今後、このメッセージを表示せずに直ちに再起動します）\r\n" +
                    "\r\n" + (sReason ?? "（参考）\r\n" +
                        string.Format("起動時 {0} dpi、RAW {1} dpi、スケール {2} %\r\n", iEfec, RecycleBinC.DpiRaw, (int)Math.Round(fPercent)) +
                        string.Format("現在 RAW {0} dpi、スケール {1} %", iRaw, (int)Math.Round(fPercent * RecycleBinC.DpiRaw / iRaw)))
                        , MsgBoxA.MBBtns.OKCancel) != DialogResult.OK)
                    return;
                Param.bNoConfirmDpiChanged = (ModifierKeys == Keys.Shift);
            }
            ExitRestart(true, true);
        }

        private static int ScreenDpi(Screen screen, NativeMethods.MDT_DPI typ, out string error)
        {
            // A null screen means the primary screen. A nonzero HRESULT becomes its system message
            // in error, and StandardDpi is returned; otherwise only the horizontal DPI is
            // returned.
            if (screen == null)
                screen = Screen.PrimaryScreen;
            int dpiX, dpiY;
            int ret = Util.GetScreenDpi(screen, typ, out dpiX, out dpiY);
            if (ret != 0)
            {
                error = Marshal.GetExceptionForHR(ret).Message;
                return (int)StandardDpi;
            }
            error = null;
            return dpiX;
        }

        private void SystemEventsSessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            // Tracks the lock state that DoAutoTransp reads; other reasons leave it unchanged.
            switch (e.Reason)
            {
                case SessionSwitchReason.SessionLock:
                    bSessionLocked = true;
                    break;
                case SessionSwitchReason.SessionUnlock:
                    bSessionLocked = false;
                    break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components is released only on explicit disposal, before the base Form disposes
            // itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
