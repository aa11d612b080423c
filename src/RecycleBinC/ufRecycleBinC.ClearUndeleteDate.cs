/***** frmMain.cs *****/
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.InteropServices;  /* DllImport() */
using System.Dynamic;
using SHDocVw;
using Library;

namespace RecycleBinC
{
public partial class ufRecycleBinC
{
    /// <summary>
    /// Selects recycle bin items on the drives named in sArray[2] and either permanently deletes
    /// them (bClear) or restores them. With bNew it selects items deleted after the cut-off derived
    /// from sArray[1]; otherwise it selects items deleted at or before that cut-off. It returns
    /// silently when sArray has fewer than three entries.
    /// </summary>
    private void ClearUndeleteDateBody(bool bClear, bool bNew, string[] sArray)
    {
        if (sArray.Length < 3)
            return;

        string sAgo = sArray[1];
        string sArg = sArray[2];
        char chArg = sArg[0];
        DateTime dt;
        ulong  cbSx;
        ulong  cbItem;

        // Both minimum dates are read together under mDcInfo. When sArg is the all-drive tag,
        // dcInfo is not indexed at all.
        mDcInfo.WaitOne();
        DateTime oBinAllDateMin = oBinAll.DateMin;
        DateTime dcInfoDateMin = sArg == csTagAllDrive ? DateTime.MinValue
                                                       : dcInfo[chArg].DateMin;
        mDcInfo.ReleaseMutex();

        /* "指定日"の決定 dtAgo.Date : 2017/03/16 00:00:00 */
        DateTime dtAgo = bNew ? DateTime.MinValue : DateTime.MaxValue;
        // If Util.bAgo1 rejects sAgo, an error box is shown and the method stops before any window
        // is opened.
        if (!Util.bAgo1(sAgo, DateTime.Now, ref dtAgo)) {
            MsgBoxA.MBox("Error in ClearUndeleteDateBody(): sAgo: " + sAgo);
            return;
        }
        string sWrn = null;
        // Exits early when no item can match: for bNew, a cut-off at or after the newest deletion
        // date; otherwise, a cut-off before the oldest deletion date in the chosen scope.
        if (bNew) {
            if (dtAgo >= oBinAll.DateMax)
                sWrn = "未満";
        }
        else {
            if (dtAgo < (sArg == csTagAllDrive ? oBinAllDateMin : dcInfoDateMin))
                sWrn = "間以前";
        }
        if (!(sWrn == null)) {
            MsgBoxA.MBox(sAgo + sWrn + "に削除されたものはありません。");
            return;
        }

        /* ごみ箱だけのShellBrowserWindowを作成 */
        ShellBrowserWindow sbwBin = oOpenNewRecyBinBrowser(ProcessWindowStyle.Hidden);
        if (sbwBin == null) {
            MsgBoxA.MBox("起動したごみ箱 ShellBrowserWindow を見つけられません。");
            return;
        }

        string arg = sArg;
        // The all-drive tag is expanded into one string of every dcInfo drive key so the loop can
        // test each item with IndexOf; keys C and D give "CD".
        if (arg == csTagAllDrive) {
            arg = "";
            mDcInfo.WaitOne();
            foreach (char ch in dcInfo.Keys)
                arg += ch;
            mDcInfo.ReleaseMutex();
        }

        dynamic Items = sbwBin.Document;
        int iC = 0;
        cbSx = 0;
        // Detail column 1 (original folder) supplies the upper-cased drive letter, column 2 the
        // deletion date and column 3 the size.
        foreach (dynamic item in oRecycleBin.Items()) {
            /* "元のフォルダ"のドライブが対象：sArg == csTagAllDrive || sArg.Substring(0, 1) */
            if (arg.IndexOf(oRecycleBin.GetDetailsOf(item, 1)[0].ToString().ToUpper()[0]) >= 0) {
                /* 但し、ClearUndeleteDate()は、
                 * 　「元のフォルダ」が消失していて、「元の・・・」ができないファイルも対象 */
                if (!bParseBinDate(oRecycleBin.GetDetailsOf(item, 2), out dt, "ClearUndeleteDateBody()")) {
                    // A single unparsable date aborts the whole run: the item, the document and
                    // the hidden browser are released first, and nothing is deleted or restored.
                    ReleaseComObject(item);
                    ReleaseComObject(Items);
                    sbwBin.Quit();
                    ReleaseComObject(sbwBin);
                    return;
                }
                // With a cut-off of 2017/03/16 00:00, an item deleted on 2017/03/17 is kept only
                // when bNew, and one deleted on 2017/03/15 only when not.
                if ( bNew ? dt <= dtAgo : dt > dtAgo ) {
                    ReleaseComObject(item);
                    continue;
                }
                /* サイズ集計 */
                bParseBinSize(oRecycleBin.GetDetailsOf(item, 3), out cbItem);
                // cbSx totals only the matching items and feeds the confirmation text.
                cbSx += cbItem;
                /* 最初の1個だけ選択 */
                if (iC == 0)
                    Items.SelectItem(item, 4); /* Selected = 4 = 0x0004  先頭要素のみを選択し、カーソルをアイテムに(最初の１つに)設定する */
                /* 後は、追加選択 */
                Items.SelectItem(item, 1);     /* Selected = 1 = 0x0001  アイテムを選択する */
                // The first match is selected with flag 4 and then flag 1; later matches get only
                // flag 1, which adds them to the selection.
                iC += 1;
                ReleaseComObject(item);
            }
            else
                ReleaseComObject(item);
        }
        if (iC > 0) {
            /* ごみ箱から完全削除 */
            if (bClear)
                Items.SelectedItems().InvokeVerbEx("Delete");
            /* ごみ箱にあるファイルを元に戻す */
            else {
                bool bYes = true;
                // Only the restore path asks for confirmation, and only when
                // Param.bUndelNewConfirm is set.
                if (Param.bUndelNewConfirm)
                    bYes = MsgBoxA.MBox(string.Format("{0}に削除した {1:#,0}{2}、{3} を戻します。",
                                            sAgo + (bNew ? "間未満" : "以上前"),
                                            iC,
                                            Param.clText.BinItems,
                                            sSizeString(cbSx, SizeFmt.Lucid, iMenuLucidDigit, Param.bSizeUnitB))
                                       , MsgBoxA.MBBtns.OKCancel) == DialogResult.OK;
                if (bYes)
                    Items.SelectedItems().InvokeVerbEx("Undelete");
            }
        }
        else
            MsgBoxA.MBox("消去対象がなくなりました。\n対象： " + sAgo + (bNew ? "間未満" : "以上前") + "に削除");

        /* 対象項目があるなしに拘わらず 必ず実行：再表示の為に sbwBin.Refresh() しても駄目 */
        if (!bWaitReadyComplete(sbwBin, Param.iSleepMillisec, Param.dTimeoutSec, Param.iReadyComplete))
            MsgBoxA.MBox("ClearUndeleteDateBody(): bWaitReadyComplete() Timeout.");

        // The hidden browser is closed only after the ready-state wait, whether or not anything
        // was selected.
        ReleaseComObject(Items);
        sbwBin.Quit();
        ReleaseComObject(sbwBin);
    }
}
}
