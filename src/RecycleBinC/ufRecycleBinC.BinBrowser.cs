/*
 * Finds, opens and waits on Explorer windows that show the Recycle Bin, working through the
 * shell's COM list of open windows. oOpenNewRecyBinBrowser records the bin windows already open,
 * asks OpenRecycleBin for another one, then polls oFindBinBrowser until a window not in that
 * record appears. bWaitReadyComplete polls a window until it is idle and complete several times in
 * a row. UndeleteOrClear raises bRecyBinDisabled while UndeleteOrClearBody runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using Library;

namespace RecycleBinC
{
    public partial class ufRecycleBinC: Form
    {
        //system.diagnostics.processwindowstyle  { normal, maximized, minimized, hidden }
        private SHDocVw.ShellBrowserWindow oOpenNewRecyBinBrowser(ProcessWindowStyle oWinStyle)
        {
            // The record is taken before opening, so that the new window is whichever one later
            // fails the Contains check against it.
            List<SHDocVw.ShellBrowserWindow> oBrwOld = oFindBinBrowser();

            OpenRecycleBin(true, oWinStyle, true);   //to make sure always one is there

            SHDocVw.ShellBrowserWindow oBrwNew = null;
            DateTime dtTimeout;

            // for...endfor:
            dtTimeout = DateTime.Now.Add(TimeSpan.FromSeconds(Param.dTimeoutSec));
            do
            {   //for
                foreach (SHDocVw.ShellBrowserWindow oBrw in oFindBinBrowser())
                {   //foreach
                    // Windows already in the record are found again on every pass, so these extra
                    // references are released at once.
                    if (oBrwOld.Contains(oBrw))
                        ReleaseComObject(oBrw);
                    else
                        oBrwNew = oBrw;
                }   //endforeach
                // If one pass finds more than one new window, the last one found is kept; after
                // the timeout this stays null.
                if (oBrwNew != null) break;

                Thread.Sleep(Param.iSleepMillisec);
                Application.DoEvents();
            }   //endfor
            while (DateTime.Now < dtTimeout);

            // Releases the recorded references; the returned window is left alone because the
            // caller owns it.
            foreach (SHDocVw.ShellBrowserWindow oBrw in oBrwOld)
                if (oBrw != oBrwNew)
                    ReleaseComObject(oBrw);

            return oBrwNew;
        }


        private bool bWaitReadyComplete(SHDocVw.ShellBrowserWindow oShlBrwWin)
        {
            return bWaitReadyComplete(oShlBrwWin, 50, 15, 3);
        }

        private bool bWaitReadyComplete(SHDocVw.ShellBrowserWindow oShlBrwWin,
            int iSleepMillisec, double dTimeoutSec, int iReadyComplete)
        {   //bWaitReadyComplete
            DateTime dtTimeout;
            int iCount;


            dtTimeout = DateTime.Now.AddSeconds(dTimeoutSec);
            iCount = 0;
            do
            {   //for
                // Any poll that is not ready resets the count. With the defaults (50 ms, 15 s, 3),
                // three ready polls in a row are needed, about 100 ms apart in total, before this
                // returns true.
                if ((!oShlBrwWin.Busy) &&
                   (oShlBrwWin.ReadyState == SHDocVw.tagREADYSTATE.READYSTATE_COMPLETE))
                {   //if
                    iCount += 1; //and loop
                }   //if
                else
                {   //else
                    iCount = 0; //and loop
                }   //endelse

                if (iCount >= iReadyComplete) return true;

                Thread.Sleep(iSleepMillisec);
                Application.DoEvents();
            }   //for
            while (DateTime.Now < dtTimeout);

            // Reached only when the timeout passes without enough ready polls in a row.
            return false;
        }   //bWaitReadyComplete


        private List<SHDocVw.ShellBrowserWindow> oFindBinBrowser(int iProcId=0)
        {   //oFindBinBrowser
            List<SHDocVw.ShellBrowserWindow> oResult = new List<SHDocVw.ShellBrowserWindow>();

            if ((object)oShell==null) //just once enough
                GetShellAndRecycleBin();


            string sRecyclName = oRecycleBin.Title;

            SHDocVw.ShellWindows oShlWins = new SHDocVw.ShellWindows();
            foreach (SHDocVw.ShellBrowserWindow oBrw in oShlWins)
            {   //foreach

                dynamic b;
                // A bin window has an empty URL and a location name equal to the bin's title; an
                // iProcId of 0 accepts windows of any process.
                if ((oBrw.LocationURL == "") &&
                   (oBrw.LocationName == sRecyclName))
                    b = true;
                else
                    b = false;

                if (b && ((bool)(iProcId != 0)))
                {   //if
                    uint dwProcessId;
                    Library.NativeMethods.GetWindowThreadProcessId((IntPtr)oBrw.HWND, out dwProcessId);
                    b = ((int)dwProcessId == iProcId);
                }   //if

                // Windows that do not match are released here, so the caller gets only the
                // references it must release itself.
                if (b)
                    oResult.Add(oBrw);
                else
                    ReleaseComObject(oBrw);
            }   //foreach
            ReleaseComObject(oShlWins);


            return oResult;
        }   //oFindBinBrowser


        private void UndeleteOrClear(bool bUndelete, string sDriveLetters, bool bFirst)
        {   //UndelClear
            bRecyBinDisabled = true;
            UndeleteOrClearBody(bUndelete, sDriveLetters, bFirst);
            bRecyBinDisabled = false;
        }   //UndelClear
    }   //ufRecycleBinC
}   //namespace
