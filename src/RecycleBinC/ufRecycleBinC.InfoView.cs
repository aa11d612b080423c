/*
 * Reads the recycle bin state already gathered per drive in dcInfo and as a total in oBinAll. It
 * turns that state into the info window text and into the number drawn on the window, tray and
 * free icons, and it empties bins through SHEmptyRecycleBin. UpdateUfInfo is the refresh path: it
 * re-queries, registers shell change notification again, then calls UpdateUfInfoView and
 * UpdateIcon while holding mDcInfo and the hide-timer mutex. Both of those methods skip a second
 * entry by testing a counter under oLock, and they take mDcInfo before ufInfo.mTmHideUfInfo, the
 * same order UpdateUfInfo uses. Helpers format item counts, byte sizes and deletion dates
 * according to the Param settings, and two parsers turn shell detail text back into dates and byte
 * counts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using static RecycleBinC.RecycleBinSize;
using System.Globalization;
using Microsoft.Win32;
using Library;

namespace RecycleBinC
{
    public partial class ufRecycleBinC : Form
    {
        #region ごみ箱の項目と空にする処理

        /// <summary>
        /// Keeps only characters below 0xFF, so U+200B and every other character at or above 0xFF,
        /// including any non-Latin text, are dropped. What remains goes to DateTime.TryParse under
        /// the current culture. On failure the unfiltered input is shown tagged with sCaller, and
        /// dtDate holds the default DateTime.
        /// </summary>
        bool bParseBinDate(string sDate, out DateTime dtDate, string sCaller)
        {
            var sb = new StringBuilder();     // Zero Width Space (U + 200B) ごみ箱依存文字
            foreach (char c in sDate) {
                if (c < 0xff)     // Zero Width Space を除去
                    sb.Append(c);
            }
            if (DateTime.TryParse(sb.ToString(), out dtDate))
                return true;
            MsgBoxA.MBox(sCaller + " bParseBinDate Error. " + sDate);
            return false;
        }

        /// <summary>
        /// Expects exactly a number, one space and a unit. For example, "1.5 KB" gives 1.5 × 1024 =
        /// 1536 and "12 MB" gives 12 × 1,048,576 = 12,582,912. The number is parsed in the current
        /// culture, which also accepts group separators such as "1,234 KB". Any other shape returns
        /// false with uSize 0 and shows a message only in the development environment; this covers
        /// a missing space, a doubled space that yields an empty part, or an unknown unit that
        /// leaves dTanni at 0.
        /// </summary>
        bool bParseBinSize(string sSize, out ulong uSize)
        {
            bool bErr = true;
            uSize = 0;
            double dTanni = 0;
            double dNum;
            string[] sv = sSize.Split(' ');
            if (sv.Length == 2) {
                if (double.TryParse(sv[0].Trim(), out dNum)) {
                    switch (sv[1].Trim()) {
                    case "バイト":
                    case "bytes":
                        dTanni = 1;
                        break;
                    case "KB":
                        dTanni = 1024d;
                        break;
                    case "MB":
                        dTanni = 1024d * 1024;
                        break;
                    case "GB":
                        dTanni = 1024d * 1024 * 1024;
                        break;
                    case "TB":
                        dTanni = 1024d * 1024 * 1024 * 1024;
                        break;
                    case "PB":
                        dTanni = 1024d * 1024 * 1024 * 1024 * 1024;
                        break;
                    case "EB":
                        dTanni = 1024d * 1024 * 1024 * 1024 * 1024 * 1024;
                        break;
                    }
                    if (dTanni != 0) {
                        // The cast truncates the double product toward zero, so 1.99 bytes becomes
                        // 1. The multipliers are powers of 1024, not 1000.
                        uSize = (ulong)(dNum * dTanni);
                        bErr = false;
                    }
                }
            }
            if (bErr) {
                if (RecycleBinC.bDevEnv)
                    MsgBoxA.MBox("Error in bParseBinSize(). sSize: " + sSize);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Creates the shell automation object late-bound and asks it for the namespace given by
        /// ciSsfBITBUCKET. Both are stored as plain objects, so later calls on them resolve at run
        /// time.
        /// </summary>
        void GetShellAndRecycleBin()
        {
            // Shell.Application から
            oShell = Microsoft.VisualBasic.Interaction.CreateObject("Shell.Application");
            oRecycleBin = ((dynamic)oShell).NameSpace(ciSsfBITBUCKET);
        }

        /// <summary>
        /// Builds one confirmation message, asks once, then empties each chosen drive separately. A
        /// drive is chosen only when its query succeeded (hResult 0) and it holds at least one
        /// item. The letters are collected into sDrives so mDcInfo can be released before the modal
        /// dialog opens.
        /// </summary>
        void EmptyAllDrive(string sDescription)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(sDescription).Append("\n\n");
            string sDrives = "";
            mDcInfo.WaitOne();
            foreach (char cDrive in dcInfo.Keys) {
                if (dcInfo[cDrive].hResult == 0) {
                    if (dcInfo[cDrive].Info.uItems != 0) {
                        sDrives += cDrive;
                        // With per-drive display, each chosen drive adds a line such as "C: " plus
                        // its count and size. Otherwise a single total line from oBinAll is
                        // appended further down.
                        if (Param.bBinEach)
                            sb.Append(cDrive).Append(": ").Append(sItemsAndSize(dcInfo[cDrive].Info.uItems, dcInfo[cDrive].Info.uSize, 0)).Append("\n");
                    }
                }
            }
            mDcInfo.ReleaseMutex();

            // 全ごみ箱。int.MaxValue を使わず、情報を取得できなかったドライブを加味しない。
            if (oBinAll.Info.uItems == 0)
                return;

            if (!Param.bBinEach) {
                sb.Append(sItemsAndSize(oBinAll.Info.uItems, oBinAll.Info.uSize, 0));
            }

            // Anything but OK aborts without emptying. When bNotConfirm is set, no question is
            // asked at all.
            if (!Param.bNotConfirm) {
                DialogResult eResult = MsgBoxA.MBox(sb.ToString() , MsgBoxA.MBBtns.OKCancel, MsgBoxA.MBIcon.Question, MsgBoxA.MBDBtn.Bt2);
                if (eResult != DialogResult.OK)
                    return;
            }

            // Passes bNoConfirm true because the user has already confirmed above. A failure on
            // one drive shows its own error and the loop goes on to the next letter.
            foreach (char cDrive in sDrives)
                bEmptyRecycleBin(cDrive + ":\\", true);
        }

        /// <summary>
        /// An empty drive string asks SHEmptyRecycleBin to empty the bins of all drives, with
        /// confirmation, progress and sound left on.
        /// </summary>
        bool bEmptyRecycleBin()
        {
            // vis: ユーザーインターフェイスでファイル操作進行状況ダイアログボックスを表示します。
            return bEmptyRecycleBin("", false, false, false);
        }

        /// <summary>
        /// Empties one drive's bin, given a root path such as C:\, with the shell's confirmation,
        /// progress and sound left on.
        /// </summary>
        bool bEmptyRecycleBin(string sDrive)
        {
            // vis: ユーザーインターフェイスでファイル操作進行状況ダイアログボックスを表示します。
            return bEmptyRecycleBin(sDrive, false, false, false);
        }

        bool bEmptyRecycleBin(string sDrive, bool bNoConfirm)
        {
            // vis: ユーザーインターフェイスでファイル操作進行状況ダイアログボックスを表示します。
            return bEmptyRecycleBin(sDrive, bNoConfirm, false, false);
        }

        /// <summary>
        /// Maps the switches onto the SHEmptyRecycleBin flags SHERB_NOCONFIRMATION (1),
        /// SHERB_NOPROGRESSUI (2) and SHERB_NOSOUND (4); for example, bNoConfirm plus bNoSound
        /// gives 5. Handle makes this form the owner of any shell dialog. A non-zero HRESULT is
        /// shown through NativeMethods.sError and yields false.
        /// </summary>
        bool bEmptyRecycleBin(string sDrive, bool bNoConfirm, bool bNoProgress, bool bNoSound)
        {
            uint uiFlags = 0;
            // vis: ユーザーインターフェイスでファイル操作進行状況ダイアログボックスを表示します。
            if (bNoConfirm)
                uiFlags |= 0x00000001;
            if (bNoProgress)
                uiFlags |= 0x00000002;
            if (bNoSound)
                uiFlags |= 0x00000004;
            int iRet = NativeMethods.SHEmptyRecycleBin(Handle, sDrive, uiFlags);
            // SHEmptyRecycleBin returns an HRESULT, where 0 means S_OK.
            bool bResult = iRet == 0;
            if (iRet != 0)
                MsgBoxA.MBox(this, "ごみ箱を空にする時にエラーを検出しました。\n" + NativeMethods.sError(iRet));
            return bResult;
        }
        #endregion

        #region 処理関数

        /// <summary>
        /// Runs a full refresh. It queries sizes when remaining capacity is shown or bNumRemain()
        /// asks for it, drops any existing shell registration, and registers again only when
        /// bPriorityUse is set. It then runs QueryAndSetNotify from a zero counter and redraws the
        /// text and icons.
        /// </summary>
        void UpdateUfInfo()
        {
            if (Param.eShowRemain != CheckState.Unchecked || bNumRemain())      // bSetNotifyRecycle より前にする。
                QuerySizeAndSetNotify();

            // 同じものがあるといけないので dispose しておく。
            if (uRegId != 0)
                ShNotifyRegister(false);
            if (Param.bPriorityUse)
                ShNotifyRegister(true);

            // The counter is expected to be 0 here. A leftover value is reported only in the
            // development environment and is cleared before QueryAndSetNotify runs.
            if (iQueryAndSetNotify != 0) {
                if (RecycleBinC.bDevEnv)
                    MsgBoxA.MBox(string.Format("UpdateUfInfo(): iQueryAndSetNotify {0}\r\n強制的に 0 にして続行。", iQueryAndSetNotify));
                iQueryAndSetNotify = 0;
            }

            QueryAndSetNotify();

            // The hide-timer mutex is taken once here and passed down as bLocked = true, so the
            // callees do not wait on it a second time. mDcInfo is taken first, in the callees'
            // order.
            mDcInfo.WaitOne();
            ufInfo.mTmHideUfInfo.WaitOne();
            // UpdateIcon gets true, so it rebuilds and reassigns the icons even when nothing
            // changed since the previous call.
            UpdateUfInfoView(true);
            UpdateIcon(true);
            ufInfo.mTmHideUfInfo.ReleaseMutex();
            mDcInfo.ReleaseMutex();
        }

        /// <summary>
        /// Rebuilds the info window text. iUpdateInfo is tested and set under oLock, so an
        /// overlapping call returns at once instead of waiting. bLocked means the caller already
        /// holds ufInfo.mTmHideUfInfo. mDcInfo is always taken here, which works inside
        /// UpdateUfInfo because a Mutex can be re-entered by the thread that owns it.
        /// </summary>
        internal void UpdateUfInfoView(bool bLocked)
        {
            lock (oLock) {
                if (iUpdateInfo != 0)
                    return;
                iUpdateInfo++;
            }

            // This check applies when the info window is on the desktop. If the monitor's raw DPI
            // no longer equals RecycleBinC.DpiRaw, the display-settings handler takes over and
            // this call ends before any mutex is taken, so nothing needs releasing. A failed DPI
            // query is ignored and drawing continues.
            if (Param.eInfoDesktop.HasFlag(EInfo.Desktop)) {
                string sError;
                int iDpi = ScreenDpi(null, NativeMethods.MDT_DPI.RAW, out sError);
                if (sError != null) {
                    if (RecycleBinC.bDevEnv)
                        MsgBoxA.MBox("UpdateUfInfoView(): ScreenDpi() failed. " + sError);
                }
                else if (iDpi != RecycleBinC.DpiRaw) {
                    SystemEventsDisplaySettingsChanged(null, null);
                    iUpdateInfo = 0;
                    return;
                }
            }

            int iColumns = 0;       // 表示時の桁数。本体設計図での y 方向
            mDcInfo.WaitOne();
            if (!bLocked)
                ufInfo.mTmHideUfInfo.WaitOne();
            StringBuilder sbInfo = new StringBuilder();     // 本体設計図での x 方向
            // In pinned mode the header is just the bin name, followed by a line break only when
            // drives are listed separately and the name is not empty. Otherwise the header shows
            // sTitleDrive in brackets and always ends its line.
            if (Param.eDriveMode == DriveMode.Pinned) {
                sbInfo.Append(Param.clText.BinName);
                if (Param.bBinEach && Param.clText.BinName != "")
                    sbInfo.Append("\n");
            }
            else
                sbInfo.Append(Param.clText.BinName).Append(Param.clText.BraketL).Append(sTitleDrive).Append(Param.clText.BraketR).Append("\n");

            int iDriveCnt = 0;
            RecycleBinInfo info = null;
            // Each drive with hResult 0 adds to iDriveCnt. With bBinEach it also writes a line of
            // letter, DriveSpec, count and size, plus the remaining capacity from dcBinSize (read
            // under oLock) when shown. An indented date line follows when dates are on and the bin
            // is not empty.
            foreach (KeyValuePair<char, RecycleBinInfo> kvp in dcInfo) {
                info = kvp.Value;
                if (info.hResult == 0) {
                    if (Param.bBinEach) {
                        sbInfo.AppendFormat("{0}{1}{2}", kvp.Key, Param.clText.DriveSpec, sItemsAndSize(info.Info.uItems, info.Info.uSize, iColumns));
                        if (Param.eShowRemain != CheckState.Unchecked) {
                            lock (oLock) {
                                CBitBucketVolume oBin;
                                if (dcBinSize.TryGetValue(kvp.Key, out oBin))
                                    sbInfo.Append(Param.clText.Delimiter).Append(sBinRemain(oBin, info, '0'));
                            }
                        }
                        string sSpace = "";
                        // Free space is skipped when FreeSpace is -1. bLineEnd chooses where it
                        // goes: true appends it to the drive's line after a delimiter, false puts
                        // it on its own indented line after the date line. The percentage is added
                        // only when DriveSize is non-zero.
                        if (Param.clSpace.eShow != CheckState.Unchecked) {
                            if (info.FreeSpace != -1) {
                                sSpace = Param.clText.DriveSpace + sSizeString((ulong)info.FreeSpace, Param.clSpace.eFormat, Param.clSpace.iDigit, Param.clSpace.bUnitB);
                                if (Param.bPercent && info.DriveSize != 0)
                                    sSpace += sSizePercent(info);
                                if (Param.clSpace.bLineEnd)
                                    sbInfo.Append(Param.clText.Delimiter).Append(sSpace);
                            }
                        }
                        sbInfo.Append("\n");
                        if (Param.eDateFmt != DateFmt.None && info.Info.uItems != 0)
                            sbInfo.Append("　　").Append(sDateDelete(info.DateMin, info.DateMax)).Append('\n');
                        if (sSpace != "" && !Param.clSpace.bLineEnd)
                            sbInfo.Append("　　").Append(sSpace).Append('\n');
                    }
                    iDriveCnt++;
                }
                else {
                    // A failed drive is listed only when both bReportFail and bBinEach are set.
                    // cuDriveFail and the codes 1 to 5 each get a fixed message. Any other value
                    // is printed as 8 hex digits, for example 255 as 0x000000FF.
                    if (Param.bReportFail && Param.bBinEach) {
                        sbInfo.Append(kvp.Key).Append(Param.clText.DriveSpec);
                        switch (info.hResult) {
                        case cuDriveFail:
                            sbInfo.Append("ごみ箱が見えません。");
                            break;
                        case 1:
                            sbInfo.Append("ドライブが接続されていません。");
                            break;
                        case 2:
                            sbInfo.Append("固定ディスクではありません。");
                            break;
                        case 3:
                            sbInfo.Append("ドライブの準備が完了していません。");
                            break;
                        case 4:
                            sbInfo.Append("Unknown File System.");
                            break;
                        case 5:
                            sbInfo.Append("ごみ箱がありません。");
                            break;
                        default:
                            sbInfo.AppendFormat("情報を取得できません。コード: 0x{0:X8}", info.hResult);
                            break;
                        }
                        // Free space is still shown for a failed drive when it was obtained,
                        // either on the same line or on an indented next line depending on
                        // bLineEnd.
                        if (info.FreeSpace != -1) {
                            if (!Param.clSpace.bLineEnd)
                                sbInfo.Append('\n').Append("　　");
                            string sSpace = sSizeString((ulong)info.FreeSpace, Param.clSpace.eFormat, Param.clSpace.iDigit, Param.clSpace.bUnitB);
                            sbInfo.Append(Param.clText.DriveSpace).Append(sSpace);
                            if (Param.bPercent && info.DriveSize != 0)
                                sbInfo.Append(sSizePercent(info));
                        }
                        sbInfo.Append('\n');
                    }
                }
            }

            // With no successful drive the text says there is nothing to show. When failures are
            // reported it inserts the Drive text, with trailing white space removed because
            // TrimEnd with an empty array trims white space.
            if (iDriveCnt == 0) {
                sbInfo.Append("表示すべきごみ箱");
                if (Param.bReportFail)
                    sbInfo.Append(Param.clText.Delimiter).Append(Param.clText.Drive.TrimEnd(new char[0]));
                sbInfo.Append("がありません。\n");
            } else if (!Param.bBinEach) {
                // bBinEach is false
                sbInfo.Append(sItemsAndSize(oBinAll.Info.uItems, oBinAll.Info.uSize, 0)).Append('\n');

                if (Param.eDateFmt != DateFmt.None && oBinAll.Info.uItems != 0)
                    sbInfo.Append(sDateDelete(oBinAll.DateMin, oBinAll.DateMax)).Append('\n');

                if (Param.eShowRemain == CheckState.Checked) {
                    foreach (KeyValuePair<char, RecycleBinInfo> kvp in dcInfo) {
                        info = kvp.Value;
                        if (info.hResult == 0) {
                            var c = kvp.Key;
                            lock (oLock) {
                                CBitBucketVolume oBin;
                                if (dcBinSize.TryGetValue(c, out oBin))
                                    sbInfo.Append(sBinRemain(oBin, info, c)).Append("\n");
                            }
                        }
                    }
                }

                    // QuerySizeAndSetNotify() で oRecyceBin.GetDetailsOf() を呼んでいるので、!bBinInfo は不要。
                if ((Param.clSpace.eShow != CheckState.Unchecked) && cFreeMax != '\0') {
                    // A cFreeMax of '\0' skips this block. With one good drive, only that drive's
                    // free space is shown. With several, the largest free space and the oBinAll
                    // total are both shown, each with a percentage when its drive size is
                    // non-zero.
                    string sSpace1 = sSizeString((ulong)lFreeMax, Param.clSpace.eFormat, Param.clSpace.iDigit, Param.clSpace.bUnitB);
                    if (iDriveCnt == 1)
                        sbInfo.Append(Param.clText.DriveSpace).Append(cFreeMax).Append(Param.clText.DriveSpec).Append(sSpace1);
                    else {
                        string sSpace2 = sSizeString((ulong)oBinAll.FreeSpace, Param.clSpace.eFormat, Param.clSpace.iDigit, Param.clSpace.bUnitB);
                        sbInfo.Append(Param.clText.DriveSpaceMax).Append(cFreeMax).Append(Param.clText.DriveSpec).Append(sSpace1);
                        if (Param.bPercent && dcInfo[cFreeMax].DriveSize != 0)
                            sbInfo.Append(sSizePercent(dcInfo[cFreeMax]));
                        sbInfo.Append(Param.clText.Delimiter).Append(Param.clText.DriveSpaceTotal).Append(sSpace2);
                    }
                    if (Param.bPercent && oBinAll.DriveSize != 0)
                        sbInfo.Append(sSizePercent(oBinAll));
                }
            }
            // The whole text is written in one call. The window is repositioned only when
            // bTitleBar is false.
            oUfInfo.WriteInfo(sbInfo.ToString());
            if (oUfInfo.bTitleBar == false)
                oUfInfo.AdjustLocation();

            // Relative dates and free space can both change without any change to the bin, so the
            // ago timer keeps them current.
            if (bDateFormatAgo || Param.clSpace.eShow != CheckState.Unchecked)
                StartAgoTimer(false);
            mDcInfo.ReleaseMutex();
            if (!bLocked)
                ufInfo.mTmHideUfInfo.ReleaseMutex();

            // Cleared only after the mutexes are released, so a call arriving between the release
            // and this line still returns early.
            iUpdateInfo = 0;
        }

        /// <summary>
        /// Formats the deletion-time range in three passes over Param.eDateFmt. The first builds
        /// absolute strings for the formats that use them, the second builds relative strings
        /// through Library.Util.sTimeSpan, and the third composes the result. When both ends format
        /// identically, one value is returned. Otherwise they are joined with BinDateTo, with dtMax
        /// first when bNewOld is set. An unlisted format shows an error and returns null.
        /// </summary>
        string sDateDelete(DateTime dtMin, DateTime dtMax)
        {
            string sConnect = Param.clText.BinDateTo;
            string sBefore = Param.clText.Before;
            DateTime now = DateTime.Now;
            // Seconds and milliseconds are removed, so elapsed time is measured from the start of
            // the current minute. For example, at 10:05:42 a deletion at 10:00:00 counts as 5
            // minutes.
            DateTime dtNow = now.AddSeconds(-now.Second).AddMilliseconds(-now.Millisecond);
            string sDateAbs = null;
            string sAbsMin = null;
            string sAbsMax = null;
            string sAgoMin = null;
            string sAgoMax = null;

            switch (Param.eDateFmt) {
            // 絶対日時を使う書式。
            case DateFmt.Absolute:
            case DateFmt.AbsWithWeek:
            case DateFmt.Wareki:
            case DateFmt.AbsWithYear:
            case DateFmt.WaWithYear:
            case DateFmt.AgoAndAbs:
            case DateFmt.AbsAndAgo:
                bool bWithYear = Param.eDateFmt == DateFmt.AbsWithYear || Param.eDateFmt == DateFmt.WaWithYear;
                bool bWithWeek = Param.eDateFmt == DateFmt.AbsWithWeek;
                bool bWareki = Param.eDateFmt == DateFmt.Wareki || Param.eDateFmt == DateFmt.WaWithYear;
                sAbsMin = sAbsDate(dtMin, bWithYear, bWithWeek, bWareki);
                sAbsMax = sAbsDate(dtMax, bWithYear, bWithWeek, bWareki);
                break;
            }
            switch (Param.eDateFmt) {
            // 相対日時か、相対日時＋絶対日時。
            case DateFmt.Ago:
            case DateFmt.AgoAndAgoMinute:
            case DateFmt.AgoAndAbs:
            case DateFmt.AbsAndAgo:
                sAgoMin = Library.Util.sTimeSpan(dtMin, dtNow, Param.iDateDigit, '分', saDateUnit) + sBefore;
                sAgoMax = Library.Util.sTimeSpan(dtMax, dtNow, Param.iDateDigit, '分', saDateUnit) + sBefore;
                break;
            }
            switch (Param.eDateFmt) {
            // The cast applies to TotalDays before the division, so whole days are divided by 7 as
            // integers: 20.9 days gives 20 / 7 = 2 weeks.
            case DateFmt.AgoWeek:
                sAgoMin = string.Format("{0:#,0}{1}", (int)(dtNow - dtMin).TotalDays / 7, Param.clText.WeekBefore);
                sAgoMax = string.Format("{0:#,0}{1}", (int)(dtNow - dtMax).TotalDays / 7, Param.clText.WeekBefore);
                break;
            // Every unit truncates toward zero, so a deletion 47.5 hours back shows as 1 day here
            // and as 47 in AgoHour.
            case DateFmt.AgoDay:
                sAgoMin = string.Format("{0:#,0}{1}", (int)(dtNow - dtMin).TotalDays, Param.clText.DayBefore);
                sAgoMax = string.Format("{0:#,0}{1}", (int)(dtNow - dtMax).TotalDays, Param.clText.DayBefore);
                break;
            case DateFmt.AgoHour:
                sAgoMin = string.Format("{0:#,0}{1}", (int)(dtNow - dtMin).TotalHours, Param.clText.HourBefore);
                sAgoMax = string.Format("{0:#,0}{1}", (int)(dtNow - dtMax).TotalHours, Param.clText.HourBefore);
                break;
            case DateFmt.AgoMinute:
                sAgoMin = string.Format("{0:#,0}{1}", (int)(dtNow - dtMin).TotalMinutes, Param.clText.MinuteBefore);
                sAgoMax = string.Format("{0:#,0}{1}", (int)(dtNow - dtMax).TotalMinutes, Param.clText.MinuteBefore);
                break;
            // sAgoMin and sAgoMax already hold the sTimeSpan text from the second switch. This
            // appends the exact minute count and MinuteBefore in parentheses, for example (1,500
            // followed by MinuteBefore).
            case DateFmt.AgoAndAgoMinute:
                sAgoMin = string.Format("{0}({1:#,0}{2})", sAgoMin, (int)(dtNow - dtMin).TotalMinutes, Param.clText.MinuteBefore);
                sAgoMax = string.Format("{0}({1:#,0}{2})", sAgoMax, (int)(dtNow - dtMax).TotalMinutes, Param.clText.MinuteBefore);
                break;
            // The two ends are compared as formatted strings, so times inside the same displayed
            // minute collapse to a single value.
            case DateFmt.Absolute:
            case DateFmt.AbsWithWeek:
            case DateFmt.Wareki:
            case DateFmt.AbsWithYear:
            case DateFmt.WaWithYear:
                sDateAbs = sAbsMin;
                if (sAbsMin != sAbsMax)
                    sDateAbs = Param.bNewOld ? sAbsMax + sConnect + sAbsMin : sAbsMin + sConnect + sAbsMax;
                break;
            // Mixed formats collapse only when both the absolute and the relative parts match.
            // Otherwise each end is written as relative(absolute), or absolute(relative) in the
            // next case.
            case DateFmt.AgoAndAbs:
                sDateAbs = sAgoMin + "(" + sAbsMin + ")";
                if (sAbsMin != sAbsMax || sAgoMin != sAgoMax)
                    sDateAbs = Param.bNewOld ? sAgoMax + "(" + sAbsMax + ")" + sConnect + sDateAbs : sDateAbs + sConnect + sAgoMax + "(" + sAbsMax + ")";
                break;
            case DateFmt.AbsAndAgo:
                sDateAbs = sAbsMin + "(" + sAgoMin + ")";
                if (sAbsMin != sAbsMax || sAgoMin != sAgoMax)
                    sDateAbs = Param.bNewOld ? sAbsMax + "(" + sAgoMax + ")" + sConnect + sDateAbs : sDateAbs + sConnect + sAbsMax + "(" + sAgoMax + ")";
                break;
            // sDateAbs stays null, so the plain relative pair is composed below.
            case DateFmt.Ago:
                break;
            default:
                MsgBoxA.MBox("Error in sDateDelete().");
                return null;
            }

            // Reached by Ago, AgoAndAgoMinute and the week, day, hour and minute formats, which
            // all filled only the relative strings.
            if (sDateAbs == null) {
                sDateAbs = sAgoMin;
                if (sAgoMin != sAgoMax)
                    sDateAbs = Param.bNewOld ? sAgoMax + sConnect + sAgoMin : sAgoMin + sConnect + sAgoMax;
            }
            return sDateAbs;
        }

        /// <summary>
        /// Picks a pattern from three choices. The year is included when asked or when dtValue's
        /// year differs from today's, the weekday abbreviation when bWithWeek is set, and the
        /// culture is CurrentCulture or, for bWareki, oCulInfo. With oCulInfo, g prints that
        /// culture's era name and y the year in its calendar. For example, a date from an earlier
        /// year with no options uses "yyyy/MM/dd HH:mm".
        /// </summary>
        string sAbsDate(DateTime dtValue, bool bWithYear, bool bWithWeek, bool bWareki)
        {
            string sFmt;
            CultureInfo oCul;
            bool bYear = bWithYear || dtValue.Year != DateTime.Now.Year;
            if (!bWareki) {
                sFmt = bWithWeek ? "M/dd(ddd)HH:mm" : "M/dd HH:mm";
                if (bYear)
                    sFmt = bWithWeek ? "yyyy/MM/dd(ddd)HH:mm" : "yyyy/MM/dd HH:mm";
                oCul = CultureInfo.CurrentCulture;
            }
            else {
                sFmt = bWithWeek ? "M月d日(ddd)H時m分" : "M月d日H時m分";
                if (bYear)
                    sFmt = bWithWeek ? "gy年M月d日(ddd)H時m分" : "gy年M月d日H時m分";
                oCul = oCulInfo;
            }
            return dtValue.ToString(sFmt, oCul);
        }

        /// <summary>
        /// Right-aligns the count to iColumns characters by taking the tail of a 26-space literal.
        /// For example, "1,234" (5 characters) with iColumns 8 starts at 26 + 5 − 8 = 23 and adds 3
        /// spaces. iColumns may be at most 26 more than the count's length, and 0 adds nothing.
        /// Size is appended only for a non-empty bin when bShowSize is set.
        /// </summary>
        string sItemsAndSize(ulong uItems, ulong ulSize , int iColumns)
        {
            StringBuilder sb = new StringBuilder();
            string sItems = uItems.ToString("#,0");
            if (iColumns > sItems.Length)
                sb.Append("                          ".Substring(26 + sItems.Length - iColumns));
            sb.Append(sItems).Append(Param.clText.BinItems);
            if (uItems != 0 && Param.bShowSize)
                sb.Append(Param.clText.Delimiter).Append(sSizeString(ulSize, Param.eSizeFmt, Param.iLucidDigit, Param.bSizeUnitB));
            return sb.ToString();
        }

        // Util.sHumanSize() とかぶっているが、この方が総合的に使いやすくできる。
        string sSizeString(ulong ulSize, SizeFmt eSizeFmt, int iLucidDigit, bool bUnitB)
        {
            // Only the forms the format needs are built: the grouped byte count (1536 gives
            // "1,536") unless the format is Lucid, and the 1024-based short form from
            // Library.Util.sLucidSize unless it is Byte. The combined formats show both, or just
            // one when the two strings are identical.
            string sHuman = "";
            string sByte = "";
            string sLucid = "";
            if (eSizeFmt != SizeFmt.Lucid)
                sByte = ulSize.ToString("#,0");
            if (eSizeFmt != SizeFmt.Byte)
                sLucid = Library.Util.sLucidSize(ulSize, 1024, iLucidDigit);
            switch (eSizeFmt) {
            case SizeFmt.Byte:
                sHuman = sByte;     // cbSize = false のとき
                break;
            case SizeFmt.Lucid:                // For Drive とか
                sHuman = sLucid;
                break;
            case SizeFmt.ByteAndLucid:     // <=== Standard
                if (sByte == sLucid)
                    sHuman = sByte;
                else
                    sHuman = sByte + " (" + sLucid + ")";
                break;
            case SizeFmt.LucidAndByte:
                if (sByte == sLucid)
                    sHuman = sLucid;
                else
                    sHuman = sLucid + " (" + sByte + ")";
                break;
            default:
                MsgBoxA.MBox("Error in sSizeString(). eSizeFmt: " + eSizeFmt.ToString());
                break;
            }
            // The suffix follows the last character. A digit gets " B" with a space, so "1,536"
            // becomes "1,536 B". A non-digit such as a closing parenthesis gets "B" directly. When
            // bUnitB is false, a space and the Japanese word for bytes are appended instead.
            char c1 = sHuman[sHuman.Length - 1];
            return sHuman + (bUnitB ? ((c1 < '0' || c1 > '9') ? "B" : " B") : " バイト");
        }

        /// <summary>
        /// Redraws the window, tray and optional free icon, returning at once while iUpdateIcon is
        /// set. It always takes mDcInfo and then ufInfo.mTmHideUfInfo, relying on Mutex re-entry
        /// when UpdateUfInfo already holds both. bForce rebuilds regardless of changes. Otherwise
        /// icons change only on an empty or non-empty flip between different images, or a change in
        /// the number, bMaybeDiv or bExistOld.
        /// </summary>
        internal void UpdateIcon(bool bForce)
        {
            // ブロックが大きいので lock 文に変更。
            lock (oLock) {
                if (iUpdateIcon != 0)
                    return;
                iUpdateIcon++;
            }
            mDcInfo.WaitOne();
            ufInfo.mTmHideUfInfo.WaitOne();
            bool bEmpty = (oBinAll.Info.uItems == 0);
            IntPtr pOldIcon = IntPtr.Zero;
            bool bManyItems = false;
            bool bMaybeDiv = false;
            string sNumber = null;
            Bitmap oBmp;

            // An empty or non-empty flip matters only when the two chosen images differ.
            bool bChanged = bEmpty != bEmptyPrev && !(Param.eIconEmpty == Param.eIconNotEmpty);

            // なぜか hIcon に切り替えているが FromHandle() でもできるようだ。
            Icon oIcon = bEmpty ? this.oIconEmpty : this.oIconNotEmpty;
            // With no number, the stored oIconEmpty or oIconNotEmpty is used. A change is flagged
            // only if a number was drawn last time, so that number gets removed.
            if (bNotIconNum(Param.eIconNum, bEmpty)) {
                bChanged |= sIconNum != null;
            }
            else {
                sNumber = sIconNumber(Param.eIconNum, Param.iIconMany, Param.sIconMany, Param.bDivTen, out bManyItems, out bMaybeDiv);
                bChanged |= bExistOldPrev != bExistOld || bDivTenPrev != bMaybeDiv || sNumber != sIconNum;

                if (bChanged || bForce) {
                    // オリジナルをクローンして操作する。
                    oBmp = new Bitmap(oaIconBmp[(int)(bEmpty ? Param.eIconEmpty : Param.eIconNotEmpty)]);
                    if (sNumber != null) {
                        Graphics oGr = Graphics.FromImage(oBmp);
                        // ↓ InstalledFontCollection() の Font の Dispose 対策らしい。もういいと思うが。
                        Font oFont = (bManyItems ? Param.oIconFontMany.Font : Param.oIconFont.Font);
                        oFont = bMaybeDiv ? (bManyItems ? oIconFontManyDiv : oIconFontDiv) :  //' 10000 >= 表示開始
                            (bManyItems ? Param.oIconFontMany.Font : Param.oIconFont.Font);
                        // ColorOld wins whenever bExistOld is set, overriding both the normal and
                        // the many-items font colors.
                        Color oClr = bExistOld ? Param.ColorOld : (bManyItems ? Param.oIconFontMany.Color : Param.oIconFont.Color);
                        DrawNumItems(oGr, sNumber, oFont, oClr, null);
                        oGr.Dispose();
                    }
                    pOldIcon = hIcon;         // Dispose に時間が掛かるため、先に new しておく。
                    hIcon = oBmp.GetHicon();
                    // Icon.FromHandle does not take ownership of the handle. hIcon is therefore
                    // kept in a field, and the previous handle is destroyed with DestroyIcon only
                    // after every window has switched to the new icon.
                    oIcon = Icon.FromHandle(hIcon);
                    oBmp.Dispose();
                    bDivTenPrev = bMaybeDiv;
                }
            }
            sIconNum = sNumber;

            // The free icon is a PictureBox image handled under mUfRecyBin with its own
            // sIconNumFree and bDivTenPrevFree. It shares bEmptyPrev and bExistOldPrev with the
            // main icon, and those are updated only at the end of this method.
            if (Param.bFreeIcon) {
                mUfRecyBin.WaitOne();
                bool bChangedFree = bEmpty != bEmptyPrev && !(oFreeIcon.eEmpty == oFreeIcon.eNotEmpty);

                bool bForceFree = false;
                if (bNotIconNum(oFreeIcon.eIconNum, bEmpty)) {
                    sNumber = null;
                    bChangedFree |= sIconNumFree != null;
                }
                else {
                    sNumber = sIconNumber(oFreeIcon.eIconNum, oFreeIcon.iMany, oFreeIcon.sMany, oFreeIcon.bDivTen, out bManyItems, out bMaybeDiv);
                    bForceFree = bExistOldPrev != bExistOld || bDivTenPrevFree != bMaybeDiv || sNumber != sIconNumFree;
                }
                // 通常アイコンの変化を反映できるのは、無料アイコンに切り替え時のみ。
                if (bForce || bChangedFree || bForceFree) {
                    Image pOldBmp = pbIcon.Image;
                    // オリジナルをクローンして操作する。
                    oBmp = bEmpty ? oFreeIcon.oBmpEmpty : oFreeIcon.oBmpNotEmpty;
                    Bitmap oBmp2 = new Bitmap(oBmp);
                    // The number is drawn only on a forced or number-triggered redraw, and never
                    // for mode None or an empty bin. A redraw caused only by an empty or non-empty
                    // flip shows the plain image.
                    if (sNumber != null && (bForce || bForceFree)) {
                        // 無料グラフと画像なしの時は、表示しない。ごみ箱容量は表示して、
                        // 無料アイコンを表示したまま容量不明にすると、混乱する。
                        if (oFreeIcon.eIconNum != IconNum.None && !bEmpty) {
                            Graphics oGr = Graphics.FromImage(oBmp2);
                            Font oFont = bMaybeDiv ? (bManyItems ? oFreeIcon.FontManyDiv : oFreeIcon.FontDiv) :  //' 10000 >= 表示開始
                                (bManyItems ? oFreeIcon.FontMany : oFreeIcon.Font);
                            Color oClr = bExistOld ? Param.ColorOld : (bManyItems ? oFreeIcon.clFontMany.Color : oFreeIcon.clFont.Color);
                            // For image kinds numbered 8 or above, drawing is scaled by the empty
                            // bitmap's width over the displayed width: oFreeIcon.Size when idle,
                            // otherwise oHere.oIconSize. For example, 24 over 48 gives 0.5.
                            if ((int)(bEmpty ? oFreeIcon.eEmpty : oFreeIcon.eNotEmpty) >= 8) {
                                // 24x24 の画像を 48x48 の PictureBox に描画するとき、OCX の画像がまだ一瞬表示されているのに
                                // 表示しているというか、PictureBox の ImageLocation 機能でロードされるようだ。
                                float fZoom = (float)oFreeIcon.oBmpEmpty.Width / (int)(oHere.eState == oHere.EState.Idle ? oFreeIcon.Size : oHere.oIconSize).Width;
                                oGr.ScaleTransform(fZoom, fZoom);
                            }
                            DrawNumItems(oGr, sNumber, oFont, oClr, oFreeIcon.oEdge);
                            oGr.Dispose();
                        }
                    }
                    // The old image is disposed only after the PictureBox holds the new one, and
                    // Refresh repaints straight away.
                    pbIcon.Image = oBmp2;
                    if (pOldBmp != null)
                        pOldBmp.Dispose();
                    // 記録しておいた以前の無料アイコンを捨てる。処理時間が長くなると、
                    // 透明になっていると思われる。Controls.Remove(PictureBox) や
                    // PictureBox.Dispose() でも同様。
                    Refresh();
                    bDivTenPrevFree = bMaybeDiv;
                }
                sIconNumFree = sNumber;
                mUfRecyBin.ReleaseMutex();
            }

            // どのウインドウもごみ箱アイコンは同じ。foreach (Form の Icon)。
            if (bChanged || bForce) {
                // Every window, the tray icon and the open color and font dialogs get the same
                // Icon. Each dialog is skipped when it does not exist.
                MsgBoxA.MBIconTitle = oIcon;
                Library.AboutC.Icon = oIcon;
                if (ufSettings.oColorDialog != null)
                    ufSettings.oColorDialog.Icon = oIcon;
                oUfSettings.Icon = oIcon;
                if (ufSettings.oFontDialog != null)
                    ufSettings.oFontDialog.Icon = oIcon;
                oUfInfo.Icon = oIcon;
                oUfInfo.oNoShadowForm.Icon = oIcon;
                niIcon.Icon = oIcon;
                this.Icon = oIcon;
                if (pOldIcon != IntPtr.Zero)
                    NativeMethods.DestroyIcon(pOldIcon);
            }

            // The previous-state fields are saved only now, after both the main and the free icon
            // have compared against them.
            bExistOldPrev = bExistOld;
            bEmptyPrev = bEmpty;
            mDcInfo.ReleaseMutex();
            ufInfo.mTmHideUfInfo.ReleaseMutex();
            iUpdateIcon = 0;
        }

        /// <summary>
        /// Returns true when no number should be drawn: the mode is None, or the bin is empty and
        /// the mode falls in the Items..Size10G or SizePer..RemainPer ranges. These range tests
        /// depend on IconNum's declaration order. Other modes still draw a number on an empty bin.
        /// </summary>
        bool bNotIconNum(IconNum eI, bool bEmpty)
        {
            return eI == IconNum.None || (bEmpty && ((eI >= IconNum.Items && eI <= IconNum.Size10G) ||
                (eI >= IconNum.SizePer && eI <= IconNum.RemainPer)));
        }
        #endregion
    }
}
