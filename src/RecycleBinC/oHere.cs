/*
 * Animates the recycle bin form from a large centered icon back to the free icon's size and
 * location. Here sets up the start frame and the timer, and tmHere_Tick steps eState through
 * StartPause, Moving and StopPause back to Idle. Both share the static fields, and mUfRecyBin
 * stays held from Here until the StopPause tick releases it.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace RecycleBinC {
internal static class oHere {
internal static ufRecycleBinC oUfRecyBin;
internal enum EState {
    Idle, StartPause, Moving, StopPause
}
internal static EState eState = EState.Idle;
internal static readonly Size oIconSize = new Size(256, 256);
internal static int iPauseTime = 1000;	// Pause duration at start and stop.
internal static int iDuration = 1500;	// Duration of icon shrink or grow
internal static int iStepTime = 15;		// Time interval between moves
internal static double dMaxSizePer = 0.3;	// 30% of the shorter side of the screen area
internal static bool bStart = false;
internal static DateTime dtStart = DateTime.MinValue;
internal static Size oSizeMax = new Size();
internal static Point oThisLoc = new Point();
internal static Size oThisSize = new Size();
internal static Point InitialLocation = new Point();

internal static void Here() {
    // Calls made during an animation return at once, so the mutex is not taken twice.
    if (eState != EState.Idle) {
        return;
    }
    oUfRecyBin.mUfRecyBin.WaitOne();
    oUfRecyBin.FreeIcon(bFree: true);
    oUfRecyBin.SetFreeIconZOrder(true);
    oUfRecyBin.FreeIcon(bFree: false);  // Extract original pbIcon image
    eState = EState.StartPause;
    oUfRecyBin.PrepareIcon();
    oUfRecyBin.UpdateIcon(bForce: true);
    // Set pbIcon parameters

    oFreeIcon.Location = oUfRecyBin.Location;
    Screen oScreen = Screen.FromControl(oUfRecyBin);
    Rectangle rClient = (oFreeIcon.eZOrder == EZOrder.Top) ? oScreen.Bounds : oScreen.WorkingArea;
    Size sClient = rClient.Size;
    // The shorter side sets the square size; with a 1920x1040 area, oSizeMax is 312x312.
    int iLen = (sClient.Width > sClient.Height) ? sClient.Height : sClient.Width;
    oSizeMax.Width = (int)(iLen * dMaxSizePer);
    oSizeMax.Height = oSizeMax.Width;
    oUfRecyBin.pbIcon.Size = oSizeMax;
    // Place icon at client center, in screen coordinates as the moves below are
    oThisLoc.X = rClient.X + (rClient.Width - oSizeMax.Width) / 2;
    oThisLoc.Y = rClient.Y + (rClient.Height - oSizeMax.Height) / 2;
    oUfRecyBin.Location = oThisLoc;
    oUfRecyBin.FreeIcon(bFree: true);
    InitialLocation = oThisLoc;    // Initial pbIcon location
    // The Moving step subtracts iPauseTime from the time since dtStart, so movement starts at zero
    // after the opening pause.
    dtStart = DateTime.Now;
    // Give screen space to user before start moving.
    oUfRecyBin.tmHere.Interval = iPauseTime;
    oUfRecyBin.tmHere.Start();
}

internal static void tmHere_Tick(object sender, EventArgs e) {
    // Every state but Moving stops the timer here; the restart at the end then applies any new
    // interval.
    if (eState != EState.Moving) {
        oUfRecyBin.tmHere.Stop();   // Pause between moves
    }
    switch (eState) {
        case EState.StartPause:
            eState = EState.Moving;
            oUfRecyBin.tmHere.Interval = iStepTime;
            break;
        case EState.Moving:
            int iMSecs = (int)(DateTime.Now - dtStart).TotalMilliseconds - iPauseTime;
            if (iMSecs < iDuration) {
                // Linear progress from 0 toward 1; at 750 ms of 1500, a 312 width shrinking to 64
                // becomes 312 - (int)(248*0.5) = 188.
                double fStep = (double)iMSecs / iDuration;
                oThisSize.Width = oSizeMax.Width - (int)((oSizeMax.Width - oFreeIcon.Size.Width) * fStep);
                oThisSize.Height = oThisSize.Width;
                oUfRecyBin.pbIcon.Size = oThisSize;
                oThisLoc.X = InitialLocation.X - (int)((InitialLocation.X - oFreeIcon.Location.X) * fStep);
                oThisLoc.Y = InitialLocation.Y - (int)((InitialLocation.Y - oFreeIcon.Location.Y) * fStep);
                oUfRecyBin.Location = oThisLoc;
            } else {
                // Snaps to the exact final size and location, since the last step can fall short
                // of them.
                oUfRecyBin.tmHere.Stop();   // Reset timer
                eState = EState.StopPause;
                oUfRecyBin.pbIcon.Size = oFreeIcon.Size;
                oUfRecyBin.Location = oFreeIcon.Location;
                oUfRecyBin.tmHere.Interval = iPauseTime;
            }
            break;
        case EState.StopPause:
            if (oFreeIcon.eZOrder != EZOrder.Top) {
                oUfRecyBin.SetFreeIconZOrder(false);
            }
            eState = EState.Idle;
            // Rebuilds the icon image for the idle state before the mutex is released.
            oUfRecyBin.PrepareIcon();
            oUfRecyBin.UpdateIcon(bForce: true);
            oUfRecyBin.mUfRecyBin.ReleaseMutex();
            return;  // Do not restart timer, as state remains in EState.Idle
    }
    oUfRecyBin.tmHere.Start();
}
}
}
