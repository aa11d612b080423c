/*
 * Restores recycle-bin items deleted more recently than a relative time span, either for one drive
 * letter or for every drive known to dcInfo. The span is turned into a cutoff time. A hidden
 * recycle-bin browser window is then opened, and the bin is walked item by item. Items on the
 * target drives deleted after the cutoff are selected in the window, and their sizes are totalled.
 * After an optional confirmation, the Undelete verb is run on the whole selection, and the code
 * waits for the window before closing it. Reads of dcInfo are bracketed by the mDcInfo mutex.
 */
namespace RecycleBinC {
    using System;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using System.Security.Principal;
    using System.Threading;
    using System.Windows.Forms;
    using System.Media;

    using Microsoft.Win32;
    using SHDocVw;
    using Library;

    public partial class ufRecycleBinC :Form {
        // Undel New
        private void UndeleteNewBody(string[] sArray) {

            // Element 1 is the time-span text and element 2 is the target, either a drive letter
            // or csTagAllDrive. Element 0 is not read, and shorter arrays return silently.
            if (sArray.Length < 3) {
                return;
            }
            string sAgo = sArray[1];
            string sTarget = sArray[2];
            char drv = sTarget[0];

            mDcInfo.WaitOne();
            DateTime min0 = oBinAll.DateMin;
            if (sTarget != csTagAllDrive) {// e.g. "C"
                DateTime min = dcInfo[drv].DateMin;
            }
            mDcInfo.ReleaseMutex();

            // string -> DateTime
            DateTime dtAgo  = DateTime.MinValue;
            if (!Util.bAgo1(sAgo, DateTime.Now, ref dtAgo)) {
                MsgBoxA.MBox("Error in UndeleteNewBody(): sAgo: " + sAgo);
                return;
            }
            // If the cutoff is at or after the newest deletion time in the bin, no item can
            // qualify, so the code returns before opening any window.
            if (dtAgo >= oBinAll.DateMax) {
                MsgBoxA.MBox(sAgo + "未満に削除されたものはありません。");
                return;
            }

            SHDocVw.ShellBrowserWindow oSB = oOpenNewRecyBinBrowser(ProcessWindowStyle.Hidden);
            if (oSB == null) {
                MsgBoxA.MBox("起動したごみ箱 ShellBrowserWindow を見つけられません。");
                return;
            }

            string sTarget4RecyBin = sTarget; // e.g. "C"

            // For all drives, the letters of every dcInfo key are concatenated, so keys C and D
            // give "CD" and IndexOf matches either.
            if (sTarget4RecyBin == csTagAllDrive) {
                sTarget4RecyBin = "";
                mDcInfo.WaitOne();
                foreach (char c in dcInfo.Keys) {
                    sTarget4RecyBin += c.ToString();
                }
                mDcInfo.ReleaseMutex();
            }

            dynamic sh = oSB.Document;
            var iCountUndelete = 0;
            ulong ulBytesUndelete = 0;
            foreach (dynamic oFolderItem in oRecycleBin.Items()) {
                var sLocationR = oRecycleBin.GetDetailsOf(oFolderItem, 1);   // e.g. c:\folder\driver\file.e.d.c.b.a
                var sLoc = sLocationR[0].ToString().ToUpper()[0];     // e.g. 'C'
                // A location that does not start with a drive letter, such as a volume path,
                // yields a character absent from the letter string, so the item is skipped.
                if (sTarget4RecyBin.IndexOf(sLoc) < 0) { // C: or \\?\Volume{UUID}
                    ReleaseComObject(oFolderItem);
                    continue;
                }

                var sDate = oRecycleBin.GetDetailsOf(oFolderItem, 2);
                var fName = oRecycleBin.GetDetailsOf(oFolderItem, 3);

                DateTime dtDelete;
                // One unreadable date ends the whole run before anything is restored; the browser
                // window is closed.
                if (!bParseBinDate(sDate, out dtDelete, "UndeleteNewBody()")) {
                    ReleaseComObject(oFolderItem);
                    ReleaseComObject(sh);
                    oSB.Quit();
                    ReleaseComObject(oSB);
                    return;   // Error
                }
                // Only items deleted strictly after the cutoff are restored; an item at exactly
                // the cutoff is skipped.
                if (dtDelete <= dtAgo) { // Ok to Restore if dtDelete > dtAgo
                    ReleaseComObject(oFolderItem);
                    continue;
                }

                // The first match uses flag 4, which deselects everything else and clears any
                // earlier selection. Each match, the first included, then uses flag 1 to add
                // itself to the selection.
                if (iCountUndelete == 0) {
                    sh.SelectItem(oFolderItem, 4);
                }
                sh.SelectItem(oFolderItem, 1);
                iCountUndelete++;

                ulong ul;
                // Column 3 holds the size text, and the return value of the parse is not checked.
                bParseBinSize(fName, out ul);
                ulBytesUndelete += ul;

                ReleaseComObject(oFolderItem);
            }

            if (iCountUndelete == 0) {
                MsgBoxA.MBox("戻す対象がなくなりました。\n対象： " + sAgo + "間未満前に削除");

            } else {
                var mdYN = DialogResult.OK;
                // Without the confirmation setting, mdYN stays OK and the restore goes ahead
                // unasked.
                if (Param.bUndelNewConfirm) {
                    mdYN = MsgBoxA.MBox(
                        string.Format("{0}間未満前に削除した {1:#,0}{2}、{3} を戻します。",
                            sAgo, iCountUndelete, Param.clText.BinItems,
                            sSizeString(ulBytesUndelete, SizeFmt.Lucid, iMenuLucidDigit, Param.bSizeUnitB)),
                        MsgBoxA.MBBtns.OKCancel);
                }
                if (mdYN == DialogResult.OK) {
                    // One verb call restores every selected item together.
                    sh.SelectedItems().InvokeVerbEx("Undelete");
                }
            }

            // A timeout is only reported, and the window is still released and closed afterwards.
            if (!bWaitReadyComplete(oSB, Param.iSleepMillisec, Param.dTimeoutSec, Param.iReadyComplete)) {
                MsgBoxA.MBox("UndeleteNewBody(): bWaitReadyComplete() Timeout.");
            }
            ReleaseComObject(sh);
            oSB.Quit();
            ReleaseComObject(oSB);
        } // UndeleteNewBody
    } // class ufRecycleBinC
} // namespace RecycleBinC
