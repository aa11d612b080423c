/*
 * Restores or permanently clears recycle-bin items whose original location is on the chosen
 * drives. It picks the most recently deleted items, or the earliest ones when bFirst is set. A
 * first pass over the shell recycle bin collects each matching item's path, deletion time, size
 * and last-write, kept sorted and capped at Param.iUndelLast or Param.iClearLast. Each candidate
 * is confirmed in a dialog and then found again in the bin. Undelete runs the Undelete verb on it
 * at once, while clear only records it. Recorded items are later selected in a hidden recycle-bin
 * window and deleted together, and that window is then closed and released.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using Library;
using SHDocVw;
using System.Runtime.InteropServices;

namespace RecycleBinC {
    public partial class ufRecycleBinC: Form {
        #region UndeleteOrClearBody()
        /// <summary>
        /// 指定ドライブ上の最近消したファイル群をごみ箱から復元／消去。
        /// </summary>
        /// <param name="bUndelete">true で復元、falseで消去を行う。</param>  
        /// <param name="sDriveLetters">復元／消去対象ドライブ群</param>  
        /// <param name="bFirst">ごみ箱に投入下順（true）か登録日時の逆順（false）か</param>  
        private void UndeleteOrClearBody(
            bool    bUndelete,
            string  sDriveLetters,
            bool    bFirst = false) {
        
            // dcInfo 排他用 mutex
            mDcInfo.WaitOne();
            // dcInfo is read only while mDcInfo is held; the csTagAllDrive tag expands to every
            // drive key currently in dcInfo.
            string  sDrv = sDriveLetters;
            if (sDrv == csTagAllDrive) {
                sDrv = "";
                foreach (char chDrv in dcInfo.Keys) {
                    sDrv += chDrv;
                }
            }
            mDcInfo.ReleaseMutex();
        
            // The shell and oRecycleBin are created lazily on first use.
            if (oShell == null) {
                GetShellAndRecycleBin();
            }
            DateTime    outdateDelete = new DateTime();
            List<UndelOrClear>  lstin = new List<UndelOrClear>();
            foreach (dynamic dr in oRecycleBin.Items()) {
                dynamic g1 = oRecycleBin.GetDetailsOf(dr, 1);// 元の場所
                // chTop is the upper-cased first character of the original location, e.g.
                // "c:\docs" gives 'C'. IndexOf is case-sensitive, so a match needs upper-case
                // letters in sDrv.
                dynamic chTop = g1[0].ToString().ToUpper()[0];
                if (sDrv.IndexOf(chTop) < 0) {
                    ReleaseComObject(dr);
                    continue;
                }
                g1 = Path.Combine(g1, oRecycleBin.GetDetailsOf(dr, 0));// 元の場所＋名前
                dynamic h3 = oRecycleBin.GetDetailsOf(dr, 2);// 削除日時
                dynamic h2 = oRecycleBin.GetDetailsOf(dr, 3);// サイズ
                dynamic h5 = oRecycleBin.GetDetailsOf(dr, 5);// 更新日時
                ReleaseComObject(dr);
                // A date that fails to parse abandons the whole operation before any item is
                // touched.
                if (!bParseBinDate(h3, out outdateDelete, "UndeleteOrClearBody()")) {
                    return;
                }
                lstin.Add(new UndelOrClear() {
                    Delete      = outdateDelete,
                    PathUndelete= g1,
                    Size        = h2,
                    LastWrite   = h5
                });
                // The comparator returns whole minutes, newest first: y deleted at 10:05 and x at
                // 10:00 gives 5, placing y before x. bFirst negates this to -5, giving oldest
                // first. Gaps under a minute truncate to 0 and count as equal.
                lstin.Sort((x, y) => {
                    int ret = (int)(y.Delete - x.Delete).TotalMinutes;
                    if (bFirst) {
                        ret *= -1;
                    }
                    return ret;
                });
                int iLimit = (bUndelete == true) ? Param.iUndelLast : Param.iClearLast;
                // Once the list holds more than iLimit entries, the last one in sort order is
                // dropped, so at most iLimit candidates remain.
                if (lstin.Count > iLimit) {
                    lstin.RemoveAt(lstin.Count - 1);
                }
            }
        
            // ここまでで lstin （消去予定リスト）を確定する。
        
            #region 各項目に確認処理
            string  sOperation = (bUndelete == true) ? "戻" : "消";
            // lstUndelACL exists only in clear mode and stays null when undeleting; its uses at
            // the add and at the final check are reached only when bUndelete is false.
            List<UndelOrClear>  lstUndelACL = null;
            if (bUndelete == false) {
                lstUndelACL = new List<UndelOrClear>();
            }
            foreach (var x in lstin) {
                DateTime    dtNow   = DateTime.Now;
                // Now is truncated to the whole minute, e.g. 10:15:42.500 becomes 10:15:00.000, so
                // the elapsed text counts whole minutes.
                DateTime    outNow  = dtNow.AddSeconds(-dtNow.Second).AddMilliseconds(-dtNow.Millisecond);
                string  sDifMinute  = Util.sTimeSpan(
                    x.Delete,
                    outNow,
                    Param.iDateDigit,
                    '分').Replace(" ", "");
                DialogResult    retDlg = MsgBoxA.MBox(
                    string.Format("{0}前({1:M/dd HH:mm}) に削除した次のファイルを{2}しますか ?\n\n"
                        + "{3}\n"
                        + "サイズ：{4}、更新日時：{5}\n\n"
                        + "（キャンセル： 以降をキャンセル{6}）",
                        sDifMinute, x.Delete, sOperation,
                        x.PathUndelete,
                        x.Size,
                        x.LastWrite,
                        bUndelete == true ? "" : "して処理実行"),
                    MsgBoxA.MBBtns.YesNoCancel,
                    MsgBoxA.MBIcon.Question,
                    MsgBoxA.MBDBtn.Bt3);
                // The bin is scanned again because it may have changed while the dialog was open.
                // An item qualifies only if its path, deletion time and last-write text all equal
                // the confirmed entry.
                if (retDlg == DialogResult.Yes) {
                    bool    bIsDone = false;
                    foreach (dynamic dr in oRecycleBin.Items()) {
                        bool    bUndusableExist = false;
                        dynamic g1 = oRecycleBin.GetDetailsOf(dr, 1);
                        dynamic chTop = g1[0].ToString().ToUpper()[0];
                        if (sDrv.IndexOf(chTop) >= 0) {
                            g1 = Path.Combine(g1, oRecycleBin.GetDetailsOf(dr, 0));
                            if (g1 == x.PathUndelete) {
                                dynamic i3 = oRecycleBin.GetDetailsOf(dr, 2);
                                if (!bParseBinDate(i3, out outdateDelete, "UndeleteOrClearLast()")) {
                                    return;
                                }
                                if (outdateDelete == x.Delete) {// 削除日時が x.Delete と同じものだけ対象
                                    dynamic l1 = oRecycleBin.GetDetailsOf(dr, 5);
                                    if (l1 == x.LastWrite) {// 最終更新日時も同一かチェック
                                        bUndusableExist = true;
                                    }
                                }
                            }
                        }
                        if (bUndusableExist == true) {
                            if (bUndelete == true) {
                                dr.InvokeVerbEx("Undelete");
                            } else {
                                lstUndelACL.Add(x);
                            }
                            bIsDone = true;
                        }
                        if (bUndelete == true || bUndusableExist == false) {
                            ReleaseComObject(dr);
                        }
                    }
                    // No item matched, so the entry is gone from the bin. Yes moves on to the next
                    // entry. No ends the method at once, so even in clear mode nothing collected
                    // so far is deleted.
                    if (bIsDone == false) {// 条件成立しない場合は継続確認
                        retDlg = MsgBoxA.MBox(
                            "ごみ箱からなくなってしまい" + sOperation + "せません。継続しますか?\n\n"
                            +x.PathUndelete,
                            MsgBoxA.MBBtns.YesNo,
                            MsgBoxA.MBIcon.Question,
                            MsgBoxA.MBDBtn.Bt2);
                        if (retDlg == DialogResult.Yes) {
                            continue;
                        }
                        return;
                    }
                    continue;
                }
                // Any result other than Yes or No, i.e. Cancel, stops the confirmations. In clear
                // mode the entries already confirmed still go on to deletion, as the dialog text
                // says.
                if (retDlg != DialogResult.No) {
                    break;
                }
            }
            #endregion
            // Undeletion has already been done item by item. Clear mode goes on only if at least
            // one entry was confirmed.
            if (bUndelete == true || lstUndelACL.Count == 0) {// 実体が未指定なら終了
                return;
            }
        
            // Clearing works through a separate hidden recycle-bin window, so that the confirmed
            // items can be selected there and the Delete verb invoked on the selection.
            ShellBrowserWindow  oBrowse = oOpenNewRecyBinBrowser(ProcessWindowStyle.Hidden);
            if (oBrowse == null) {
                MsgBoxA.MBox("起動したごみ箱 ShellBrowserWindow を見つけられません。");
                return;
            }
            dynamic doc = oBrowse.Document;
            int iSelect = 0;
            foreach (dynamic dr in oRecycleBin.Items()) {
                dynamic g1 = oRecycleBin.GetDetailsOf(dr, 1);
                dynamic chTop = g1[0].ToString().ToUpper()[0];
                if (sDrv.IndexOf(chTop) < 0) {
                    ReleaseComObject(dr);
                    continue;
                }
                g1 = Path.Combine(g1, oRecycleBin.GetDetailsOf(dr, 0));
                dynamic i1 = oRecycleBin.GetDetailsOf(dr, 2);
                // On a parse failure here the browser window is closed and its objects released
                // before returning.
                if (!bParseBinDate(i1, out outdateDelete, "UndeleteOrClearLast()")) {
                    ReleaseComObject(dr);
                    ReleaseComObject(doc);
                    oBrowse.Quit();
                    ReleaseComObject(oBrowse);
                    return;
                }
                dynamic i2 = oRecycleBin.GetDetailsOf(dr, 5);
                // Each confirmed entry selects at most one bin item. Its Selected flag stops a
                // second identical bin item from being picked for the same entry.
                foreach (var u in lstUndelACL) {
                    // 最近削除したファイルを指定
                    if (u.Selected == true) {
                        continue;
                    }
                    if (g1 == u.PathUndelete && outdateDelete == u.Delete && i2 == u.LastWrite) {
                        if (iSelect == 0) {// 最初だけ他の選択を解除（SVSI_DESELECTOTHERS）
                            doc.SelectItem(dr, 4);
                        }
                        // 選択に追加（SVSI_SELECT）
                        doc.SelectItem(dr, 1);
                        // iSelect counts selections. It also ensures the deselect-others call
                        // happens only for the first match.
                        iSelect++;
                        u.Selected  = true;
                        break;
                    }
                }
                ReleaseComObject(dr);
            }
            // Every confirmed item left the bin after its confirmation, so nothing is deleted.
            if (iSelect == 0) {
                MsgBoxA.MBox("消去対象がなくなりました。");
            } else {
                doc.SelectedItems().InvokeVerbEx("Delete");// 削除実行（削除確認画面が立ち上がる）
            }
        
            // The window is given time to become ready before it is quit. A timeout is only
            // reported, and cleanup still runs.
            if (bWaitReadyComplete(oBrowse, Param.iSleepMillisec, Param.dTimeoutSec, Param.iReadyComplete)
                == false) {
                MsgBoxA.MBox("UndeleteOrClearLast(): bWaitReadyComplete() Timeout.");
            }
        
            // The document is released before the browser is quit and released.
            ReleaseComObject(doc);
            oBrowse.Quit();
            ReleaseComObject(oBrowse);
            return;
        }
        #endregion
    }
}
