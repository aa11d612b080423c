/*
 * Builds and handles the tray icon's context menu for per-drive recycle bins. Each time the menu
 * opens, ctMenuStrip_Opening disposes the old items and refreshes the bin data.
 * GetClearCountAndSize then splits every deleted item into "older" and "newer" buckets for each
 * configured period. AddMenuItems turns those counts into top-level entries or period submenus. It
 * holds mDcInfo while it reads dcInfo, and ctMenuStrip_ItemClicked routes clicks by About, by Tag
 * or by display text. File watcher events only arm a delay timer, so a burst of changes leads to
 * one later query.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Library;

namespace RecycleBinC {
  public partial class ufRecycleBinC : Form {

    // Methods

    private void GetClearCountAndSize() {
      // One timestamp is taken for all periods, so every cutoff in this pass uses the same "now".
      DateTime dtNow = DateTime.Now;

      // Old and new cutoffs are the same instant for each period, now minus tsMenuClear[iMenu].
      // For example, with a 3-day span at noon on the 10th, both are noon on the 7th.
      for (int iMenu = 0; iMenu < Param.iMenuObject; iMenu++) {
        dtClearOld[iMenu] = dtNow.Subtract(tsMenuClear[iMenu]);
        dtClearNew[iMenu] = dtNow.Subtract(tsMenuClear[iMenu]);
      }

      // 含まれないドライブがあり得るので注意。

      for (int iMenu = 0; iMenu < Param.iMenuObject; iMenu++) {
        // Totals are cleared first because the loop below only adds to them.
        oBinAll.ItemOld[iMenu] = 0;
        oBinAll.ItemNew[iMenu] = 0;
        oBinAll.SizeOld[iMenu] = 0;
        oBinAll.SizeNew[iMenu] = 0;
      }

      // Every drive's counters are zeroed, even drives with no entry in dcBinDate. Those drives
      // then show zero and add nothing to oBinAll.
      foreach(char cDrive in dcInfo.Keys) {

        for (int iMenu = 0; iMenu < Param.iMenuObject; iMenu++) {
          dcInfo[cDrive].ItemOld[iMenu] = 0;
          dcInfo[cDrive].ItemNew[iMenu] = 0;
          dcInfo[cDrive].SizeOld[iMenu] = 0;
          dcInfo[cDrive].SizeNew[iMenu] = 0;
        }

        if (dcBinDate.ContainsKey(cDrive)) {  // == else pass

          // Each deleted item goes into exactly one bucket per period. A date at or before the
          // cutoff counts as old, a later one as new. An item from the 6th against a cutoff on the
          // 7th is old; one from the 8th is new.
          for (int iInfo = 0; iInfo < dcBinDate[cDrive].Count; iInfo++) {
            DateTime dtDate = dcBinDate[cDrive][iInfo].dtDate;
            ulong uSize = dcBinDate[cDrive][iInfo].uSize;
            for (int iMenu = 0; iMenu < Param.iMenuObject; iMenu++) {
              if (dtDate <= dtClearOld[iMenu]) {
                dcInfo[cDrive].ItemOld[iMenu]++;
                dcInfo[cDrive].SizeOld[iMenu] += uSize;
              }
              if (dtDate > dtClearNew[iMenu]) {
                dcInfo[cDrive].ItemNew[iMenu]++;
                dcInfo[cDrive].SizeNew[iMenu] += uSize;
              }
            }

          }

          // Totals are summed only after the drive's counts are complete, so oBinAll is the sum
          // over drives that have date lists.
          for (int iMenu = 0; iMenu < Param.iMenuObject; iMenu++) {
            oBinAll.ItemOld[iMenu] += dcInfo[cDrive].ItemOld[iMenu];
            oBinAll.ItemNew[iMenu] += dcInfo[cDrive].ItemNew[iMenu];
            oBinAll.SizeOld[iMenu] += dcInfo[cDrive].SizeOld[iMenu];
            oBinAll.SizeNew[iMenu] += dcInfo[cDrive].SizeNew[iMenu];
          }
        }
      }
    }

    /// <summary>
    /// A watcher error is handled like a change: it schedules a fresh query instead of acting at
    /// once.
    /// </summary>
    private void oFsw_Error(object sender, ErrorEventArgs e) {
      StartQueryTimer();
    }

    private void oFsw_Changed(object sender, FileSystemEventArgs e) {
      StartQueryTimer();
    }

    /// <summary>
    /// The mutex makes the check of Enabled and the start of the timer one step across watcher
    /// threads. Events that arrive while the timer is already running don't restart it, so the
    /// delay counts from the first change of a burst.
    /// </summary>
    private void StartQueryTimer() {
      mTmQuery.WaitOne();
      if (!tmQuery.Enabled) {
        // Watcher callbacks can arrive off the form's thread, so the start is marshalled with
        // Invoke when needed.
        if (this.InvokeRequired) {
          this.Invoke(new dlgVoid(StartQueryTimerBody));
        }
        else {
          StartQueryTimerBody();
        }
      }
      mTmQuery.ReleaseMutex();
    }

    /// <summary>
    /// The interval is set again on every start, so a changed Param.iQueryDelay takes effect at the
    /// next burst.
    /// </summary>
    private void StartQueryTimerBody() {
      tmQuery.Interval = Param.iQueryDelay;
      tmQuery.Start();
    }

    /// <summary>
    /// Only this overload checks bRecyBinDisabled. The three-argument overload opens the bin
    /// whatever that flag says.
    /// </summary>
    internal void OpenRecycleBin() {
      if (bRecyBinDisabled) { return; }
      OpenRecycleBin(false, ProcessWindowStyle.Normal, false);
    }

    /// <summary>
    /// With bNew, explorer.exe is started with "/n," and the bin path, which asks for a new window.
    /// Otherwise the bin path itself is started and the shell chooses the handler. A start failure
    /// is reported with the matching message plus the exception text.
    /// </summary>
    internal void OpenRecycleBin(bool bNew, ProcessWindowStyle oWinStyle, bool bWaitForInputIdle) {

      string sMsg = "";
      ProcessStartInfo oPsi = new ProcessStartInfo();
      oPsi.WindowStyle = oWinStyle;

      Process oProcess = null;

      if (bNew) {
        // explorer.exe lives in the Windows folder.
        oPsi.FileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "explorer.exe");
        oPsi.Arguments = "/n," + ufRecycleBinC.csRecycleBin;
        sMsg = "explorer.exe を起動できません。";
      }
      else {
        oPsi.FileName = ufRecycleBinC.csRecycleBin;
        sMsg = "ごみ箱を開けません。";
      }

      try {
        // Process.Start can return null when no new process is started, so both later steps check
        // oProcess.
        oProcess = Process.Start(oPsi);
      }
      catch (Exception ex) {
        MsgBoxA.MBox(string.Format("{0}\n{1}", sMsg, ex.Message));
      }

      if (bWaitForInputIdle && oProcess != null) {
        // This waits up to 30 seconds for the started process to accept input; the result is not
        // checked.
        oProcess.WaitForInputIdle(30000);
      }
      if (oProcess != null) {
        oProcess.Dispose();
      }
    }

    // Effective

    internal void ctMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e) {

      ContextMenuStrip ctMenu = ctMenuStrip;
      Form fForm = ActiveForm;
      Keys kbState = ModifierKeys;

      // bForSizeOnly is a one-shot flag, read and cleared here. While it is set, the period
      // submenus and per-drive children are not built, and only the top-level entries are created.
      bool bForSize = ufRecycleBinC.bForSizeOnly;
      ufRecycleBinC.bForSizeOnly = false;
      // The menu shows every entry when the session toggle is on or when the setting is fully
      // checked. Indeterminate alone doesn't force it.
      bool bAll = ufRecycleBinC.bMenuAll || Param.eMenuAll == CheckState.Checked;
      // The order matters. Old items are disposed first, then the bin is queried, then the period
      // counts are rebuilt, so every label below uses current data.
      MenuDisposeItems(ctMenu);
      QueryAndSetNotify();
      GetClearCountAndSize();
      ToolStripMenuItem oMenu;
      // Entries that act on bin contents are enabled only when the bin has at least one item.
      bool bEnable = oBinAll.Info.uItems != 0;

      int iAccCnt = 1;
      int iAccCntSep = 1;
      int iAccCntMain = 0;
      string[] saIES = null;
      string sTag;
      string sBuf;
      ToolStripMenuItem oMenuItem;

      bool bSeparatorWait = false;

      foreach (CtMenu eMenu in Param.eaMenu) {

        // Help always enters here, because its case below checks both its own flag and the About
        // flag.
        if (bAll || Param.baMenu[(int)eMenu] || eMenu == CtMenu.Help) {

    #region Same Code

          // When all entries are shown, separators are held back. A held separator is added only
          // before the next entry whose value lies outside UndelOld..ClearFirst, so entries inside
          // that range stay next to what came before.
          if (bSeparatorWait) {
            if (eMenu < CtMenu.UndelOld ||
                eMenu > CtMenu.ClearFirst) {
              ctMenu.Items.Add(new ToolStripSeparator());
              bSeparatorWait = false;
            }
          }

          // saMenu holds two strings per menu entry; the second one of the pair is passed on here.
          string sPicture = saMenu[(int)eMenu * 2 + 1];

  #endregion

  #region Item

          switch (eMenu) {
            case CtMenu.Open:
              Util.AddMenuItem(ctMenu, ufRecycleBinC.csMenuOpen, sPicture, false, false, false, !bRecyBinDisabled);
              break;
            case CtMenu.ClearOld:
            case CtMenu.UndelOld:
              sBuf = (eMenu == CtMenu.ClearOld ? ufRecycleBinC.csMenuClearOld : ufRecycleBinC.csMenuUndelOld);
              oMenu = Util.AddMenuItem(ctMenu, sBuf, sPicture, ufRecycleBinC.csTagClearOld, false, false, false, bEnable);
              // With bForSize only the empty parent is added, so the menu can be measured without
              // building the period list.
              if (bForSize) { break; }

              oMenu.DropDownItemClicked += new ToolStripItemClickedEventHandler(ctMenuStrip_ItemClicked);
              iAccCntSep = 1;
              iAccCnt = 1;
              iAccCntMain = 0;
              // Each comma-separated token in sMenuObject becomes one child. Its last character is
              // split off as the unit, so a token like "12X" becomes "12 X" plus the suffix. The
              // token's position is used as the index into the per-period counters.
              foreach(string sAgo in Param.sMenuObject.Split(',')) {
                int iAgo = sAgo.Length - 1;
                sBuf = sAgo.Substring(0, iAgo) + " " + sAgo.Substring(iAgo) + "間以上前";
                string sAcc = cAccelKey(EnumAcc.NumberAlpha, ref iAccCnt).ToString();
                // AddMenuItems reads sAgo back as the second space-separated field of this tag, so
                // the tag prefix must not contain a space.
                string sTag2 = (eMenu == CtMenu.ClearOld   ? ufRecycleBinC.csTagClearOld : ufRecycleBinC.csTagUndelOld) + " " + sAgo;
                AddMenuItems(null, oMenu, sTag2, sBuf, sAcc, "から " + sBuf, ref iAccCntSep, false, iAccCntMain++, false);
              }
              break;

            case CtMenu.ClearFirst:
              AddMenuItems(ctMenu, ufRecycleBinC.csTagClearFirst, ufRecycleBinC.csMenuClearFirst, sPicture, ufRecycleBinC.csMenuClearFirstEach, ref iAccCntSep, true, -1, false);
              break;

            case CtMenu.ClearNew:
            case CtMenu.UndelNew:
              sBuf = (eMenu == CtMenu.ClearNew ? ufRecycleBinC.csMenuClearNew : ufRecycleBinC.csMenuUndelNew);
              oMenu = Util.AddMenuItem(ctMenu, sBuf, sPicture, ufRecycleBinC.csTagUndelNew, false, false, false, bEnable);
              if (bForSize) { break; }

              oMenu.DropDownItemClicked += new ToolStripItemClickedEventHandler(ctMenuStrip_ItemClicked);
              iAccCntSep = 1;
              iAccCnt = 1;
              saIES = Param.sMenuObject.Split(',');
              for (int i = 0; i < saIES.Length; i++) {
                // With bMenuNewReverse the tokens are visited from last to first. The same index
                // picks both the token and its counters, so labels and counts stay paired while
                // accelerators still run 1, 2, ... in display order.
                iAccCntMain = (Param.bMenuNewReverse ? saIES.Length - 1 - i : i);
                string sAgo = saIES[iAccCntMain];
                int iAgo = sAgo.Length - 1;
                sBuf = sAgo.Substring(0, iAgo) + " " + sAgo.Substring(iAgo) + "間未満";
                string sAcc = cAccelKey(EnumAcc.NumberAlpha, ref iAccCnt).ToString();
                string sTag2 = (eMenu == CtMenu.ClearNew ? ufRecycleBinC.csTagClearNew : ufRecycleBinC.csTagUndelNew) + " " + sAgo;
                AddMenuItems(null, oMenu, sTag2, sBuf, sAcc, "から " + sBuf, ref iAccCntSep, true, iAccCntMain, bForSize);
              }
              break;

            case CtMenu.ClearLast:
              AddMenuItems(ctMenu, ufRecycleBinC.csTagClearLast, ufRecycleBinC.csMenuClearLast, sPicture, ufRecycleBinC.csMenuClearLastEach, ref iAccCntSep, false, -1, bForSize);
              break;

            case CtMenu.UndelLast:
              AddMenuItems(ctMenu, ufRecycleBinC.csTagUndelLast, ufRecycleBinC.csMenuUndelLast, sPicture, ufRecycleBinC.csMenuUndelLastEach, ref iAccCntSep, false, -1, bForSize);
              break;

            case CtMenu.Empty:
              AddMenuItems(ctMenu, ufRecycleBinC.csTagEmpty, ufRecycleBinC.csMenuEmpty, sPicture, ufRecycleBinC.csMenuEmptyEach, ref iAccCntSep, false, -1, bForSize);
              break;

            case CtMenu.Property:
              oMenuItem = Util.AddMenuItem(ctMenu, ufRecycleBinC.csMenuProperty, sPicture, false, false, Param.bMenuShallow && Param.bBinEach, true);
              oMenuItem.ToolTipText = "ごみ箱のサイズ変更などを行います。";
              break;

            case CtMenu.Update:
              Util.AddMenuItem(ctMenu, ufRecycleBinC.csMenuUpdate, sPicture, false, false, false, true);
              break;

            case CtMenu.BinEach:
              Util.AddMenuItem(ctMenu, ufRecycleBinC.csMenuBinEach, sPicture, false, Param.bBinEach, false, true);
              break;

            case CtMenu.Transp:
              // The last non-null source control is kept in oSourceControl, so a later opening
              // without a source still refers to the earlier one.
              if (ctMenu.SourceControl != null) { oSourceControl = ctMenu.SourceControl; }
              bool bIcon = (oSourceControl == pbIcon);
              // The entry is skipped when there is no wallpaper. It is also skipped when the
              // source is not the icon and either the source is not the info picture box or the
              // Desktop flag is clear.
              if (!bIcon &&
                  (oSourceControl != oUfInfo.pbInfo ||
                   (Param.eInfoDesktop & EInfo.Desktop) == 0) ||
                  sWallPaper == null) { break; }
              sBuf = bIcon || (Param.eInfoDesktop & EInfo.Transparent) != 0 ? "透明背景色を設定する" : ufRecycleBinC.csMenuTransp;
              sTag = "背景色を設定する " + ((Control)oSourceControl).Name;
              bool bChecked = bIcon ? bTranspFree : bTranspInfo;
              ToolStripMenuItem tsTpMenu = Util.AddMenuItem(ctMenu, sBuf, sPicture, sTag, false, bChecked, false, true);
              // The tooltip naming the overlapped window is added only when the entry is checked.
              if (!bChecked) break;
               tsTpMenu.ToolTipText = "重なっていたウインドウ:" + (bIcon ? sOverWinFree : sOverWinInfo);
              break;

            case CtMenu.MenuAll:
              Util.AddMenuItem(ctMenu, ufRecycleBinC.csMenuAll, sPicture, false, false, false, true).CheckState = Param.eMenuAll;
              break;

            case CtMenu.Settings:
              // When the settings form is active and Customize is not shown separately, this slot
              // offers Customize with Customize's own picture. If Customize is shown anyway, the
              // settings entry is added with the final flag cleared that other calls take from
              // bEnable.
              if (fForm == ufRecycleBinC.oUfSettings) {
                if (bAll || Param.baMenu[(int)CtMenu.Customize]) {
                  Util.AddMenuItem(ctMenu, ufRecycleBinC.csMenuSet, sPicture, false, false, false, false);
                }
                else {
                  sPicture = saMenu[(int)CtMenu.Customize * 2 + 1];
                  Util.AddMenuItem(ctMenu, ufRecycleBinC.csMenuCustomize, sPicture, false, false, false, true);
                }
              }
              else {
                Util.AddMenuItem(ctMenu, ufRecycleBinC.csMenuSet, sPicture, false, false, false, true);
              }
              break;

            case CtMenu.Customize:
              Util.AddMenuItem(ctMenu, ufRecycleBinC.csMenuCustomize, sPicture, false, false, false, true);
              break;

            case CtMenu.Help:
              // Show-help is Help's own entry in the flag array and about is the one that follows it.
              bool bShowHelp = Param.baMenu[(int)CtMenu.Help] | bAll;
              // About uses the flag slot and the saMenu pair right after Help.
              bool bAbout = Param.baMenu[(int)CtMenu.Help + 1] | bAll;
              string sPictureAbout = saMenu[(((int)CtMenu.Help + 1) * 2) + 1];
              if (bShowHelp || bAbout) {
                bool bFormSettings = fForm == ufRecycleBinC.oUfSettings;
                // The tag ends in "S" or "N", depending on whether the settings form was the
                // active form when the menu opened.
                sTag = ufRecycleBinC.csTagHelp + " " + (bFormSettings ? "S" : "N");

                // A Help submenu is built only when the menu isn't shallow and both entries are
                // wanted. Otherwise the wanted entries go flat into the main menu.
                if (Param.bMenuShallow == false && bShowHelp && bAbout) {
                  oMenu = Util.AddMenuItem(ctMenu, ufRecycleBinC.csMenuHelp, sPicture, false, false, false, true);
                  if (bForSize) { break; }
                  oMenu.DropDownItemClicked += new ToolStripItemClickedEventHandler(ctMenuStrip_ItemClicked);
                  ((ToolStripDropDownMenu)oMenu.DropDown).ShowImageMargin = false;
                  Util.AddSubMenuItem(oMenu, ufRecycleBinC.csMenuShowHelp, sPicture, sTag, false, false, false, true);
                  this.tsmiAbout = Util.AddSubMenuItem(oMenu, ufRecycleBinC.csMenuAbout, sPictureAbout, false, false, false, true);
                }
                else {
                  if (bShowHelp) {
                    Util.AddMenuItem(ctMenu, ufRecycleBinC.csMenuShowHelp, sPicture, sTag, false, false, false, true);
                  }
                  if (bAbout) {
                    this.tsmiAbout = Util.AddMenuItem(ctMenu, ufRecycleBinC.csMenuAbout, sPictureAbout, false, false, false, true);
                  }
                }
                // The form that was active when the menu opened is stored on the About item, and
                // the click handler uses it as the About window's owner.
                if (bAbout) this.tsmiAbout.Tag = fForm;
              }
              break;

            case CtMenu.End:
              Util.AddMenuItem(ctMenu, ufRecycleBinC.csMenuEnd, sPicture, false, false, false, true);
              break;
            case CtMenu.Restart:
              Util.AddMenuItem(ctMenu, ufRecycleBinC.csMenuRestart, sPicture, false, false, false, true);
              break;

            case CtMenu.UndelFirst:
              AddMenuItems(ctMenu, ufRecycleBinC.csTagUndelFirst, ufRecycleBinC.csMenuUndelFirst, sPicture, ufRecycleBinC.csMenuUndelFirstEach, ref iAccCntSep, false, -1, bForSize);
              break;

            case CtMenu.Sep0:
            case CtMenu.Sep1:
            case CtMenu.Sep2:
            case CtMenu.Sep3:
            case CtMenu.Sep4:
            case CtMenu.Sep5:
            case CtMenu.Sep6:
            case CtMenu.Sep7:
              if (!bAll) {
                ctMenu.Items.Add(new ToolStripSeparator());
              }
              else {
                bSeparatorWait = true;
              }
              break;

            default: break;
          }

  #endregion

        }
      }

      // Extra developer entries are added at the end. The click handler matches them by their
      // literal text.
      if (RecycleBinC.bDevEnv) {
        Util.AddMenuItem(ctMenu, "Disable bDevEnv", "1", false, false, true, true);
        if (Debugger.IsAttached) {
          Util.AddMenuItem(ctMenu, "Debug", "2", false, false, false, true);
        }
        Util.AddMenuItem(ctMenu, "bShowCapture", "3", false, Param.CDebug.bShowCapture, false, true);
        Util.AddMenuItem(ctMenu, "bCaptureMsg", "4", false, Param.CDebug.bCaptureMsg, false, true);
      }
      // The check margin is needed only when an entry that shows a check state can appear.
      ctMenu.ShowCheckMargin = (Param.baMenu[(int)CtMenu.BinEach] || Param.baMenu[(int)CtMenu.Property]) | bAll;
    }

    // Methods : View

    internal static void MenuDisposeItems(ContextMenuStrip oCMenu) {
      // Top-level items are visited from last to first, so if disposal removes an item from the
      // collection, the indexes still to be visited don't shift.
      int iItemCount = oCMenu.Items.Count;
      if (iItemCount > 0) {
        for (int i = (iItemCount - 1); i >= 0; i--) {
          MenuDisposeItems(oCMenu.Items[i]);
        }
      }
    }

    /// <summary>
    /// Submenu children that are menu items are disposed depth-first before their parent, using the
    /// same backward walk.
    /// </summary>
    internal static void MenuDisposeItems(ToolStripItem oItem) {

      if (oItem is ToolStripMenuItem) {
        ToolStripMenuItem oMenu = (ToolStripMenuItem)oItem;
        int iItemCount = oMenu.DropDownItems.Count;
        if (iItemCount > 0) {
          for (int i = (iItemCount - 1); i >= 0; i--) {
            ToolStripItem oSubItem = oMenu.DropDownItems[i];
            if (oSubItem is ToolStripMenuItem) {
              MenuDisposeItems(oSubItem);
            }
          }
        }
      }
      oItem.Dispose();
    }

    /// <summary>
    /// iAcc is post-incremented, so successive calls hand out successive keys from the 36-character
    /// table. With the default mode, 1 gives '1', 10 gives '0', 11 gives 'A', and 37 wraps back to
    /// '1'. Number mode gives 0 as '1' and 9 as '0'. Alpha mode gives 0 as 'A' and wraps after 26.
    /// </summary>
    private char cAccelKey(EnumAcc eAcc, ref int iAcc) {
      int iAccTmp = iAcc;
      iAcc++;
      switch (eAcc) {
        case EnumAcc.Number:
          iAccTmp %= 10;
          break;
        case EnumAcc.Alpha:
          iAccTmp = iAccTmp % ("1234567890ABCDEFGHIJKLMNOPQRSTUVWXYZ".Length - 10) + 10;
          break;
        default:
          iAccTmp = (iAccTmp - 1) % "1234567890ABCDEFGHIJKLMNOPQRSTUVWXYZ".Length;
          break;
      }
      return "1234567890ABCDEFGHIJKLMNOPQRSTUVWXYZ"[iAccTmp];
    }

    private void AddMenuItems(ContextMenuStrip ctMenu, string sTag, string sMain, string sMainAccl, string sEach, ref int iAcc, bool bNew, int iDate, bool bForSize) {
      AddMenuItems(ctMenu, null, sTag, sMain, sMainAccl, sEach, ref iAcc, bNew, iDate, bForSize);
    }

    /// <summary>
    /// This method has two modes. With ctMenu set, it adds whole-bin entries to the top-level menu.
    /// With ctMenu null, it fills oMenu with entries for the period named in sTag. iDate indexes
    /// the period counters, and -1 means the whole bin.
    /// </summary>
    private void AddMenuItems(ContextMenuStrip ctMenu, ToolStripMenuItem oMenu, string sTag, string sMain, string sMainAccl, string sEach, ref int iAcc, bool bNew, int iDate, bool bForSize) {

      // dcInfo is read under mDcInfo, and every exit path below releases it.
      mDcInfo.WaitOne();

      bool bItemAdded = (ctMenu != null);
      bool bEnable = (oBinAll.Info.uItems != 0);
      bool bEnableChild = false;

      string sAgo = "";
      // If the period can't be parsed, the error is shown and the method returns with nothing
      // added.
      DateTime dtMax = bNew ? DateTime.MinValue : DateTime.MaxValue;
      if (!bItemAdded) {
        sAgo = sTag.Split(' ')[1];
        if (!Util.bAgo(sAgo, DateTime.Now, ref dtMax)) {
          MsgBoxA.MBox("Error in AddMenuItems(): sAgo: " + sAgo);
          mDcInfo.ReleaseMutex();
          return;
        }
      }

      if (!bItemAdded) {
        ((ToolStripDropDownMenu)oMenu.DropDown).ShowImageMargin = false;
      }

      // The " *All" suffix marks the entry that covers all drives together.
      string sMainTag = sTag + " *All";

  #region Skip
      // Without per-drive bins there is a single entry. At top level it has no children. In a
      // submenu its label carries the summed count and size for the period.
      if (!Param.bBinEach) {
        if (bItemAdded) {
          oMenu = Util.AddMenuItem(ctMenu, sMain, sMainAccl, sMainTag, false, false, false, bEnable);
          if (bForSize) {
            mDcInfo.ReleaseMutex();
            return;
          }
        }
        else {
          ulong uItems = 0;
          ulong uSize = 0;
          string sBuf;
          foreach (char cDrive in dcInfo.Keys) {
            // Only drives that were queried successfully (hResult 0) are counted.
            if (dcInfo[cDrive].hResult == 0) {
              ulong uDrvItems = (bNew ? dcInfo[cDrive].ItemNew[iDate] : dcInfo[cDrive].ItemOld[iDate]);
              uItems += uDrvItems;
              // When the period covers every item on a drive, the drive's reported bin size is
              // used instead of the summed per-item sizes.
              if (uDrvItems == dcInfo[cDrive].Info.uItems) {
                uSize += dcInfo[cDrive].Info.uSize;
              }
              else {
                uSize += (bNew ? dcInfo[cDrive].SizeNew[iDate] : dcInfo[cDrive].SizeOld[iDate]);
              }
            }
          }
          if (uItems != 0 && Param.bMenuWithSize == true) {
            string sBit = sSizeString(uSize, SizeFmt.Lucid, iMenuLucidDigit, Param.bSizeUnitB);
            sBuf = string.Format(Param.bMenuWithSize ? "{0} {1:#,0}{2}、{3}" : "{0} {1:#,0}{2}",
            sMain, uItems, Param.clText.BinItems, sBit);
          }
          else {
            sBuf = string.Format("{0} {1:#,0}{2}", sMain, uItems, Param.clText.BinItems);
          }
          // The enable state comes from the overall oldest and newest dates. A message appears if
          // that state disagrees with whether the summed count is zero.
          bEnableChild = bClearEnable(bEnable, bNew, dtMax, oBinAll.DateMin, oBinAll.DateMax);
          if (bEnableChild != (uItems != 0)) {
            MsgBoxA.MBox(string.Format("{0}, bEnable: {1}, iItems: {2}", sMain, bEnableChild, uItems));
          }
          oMenu = Util.AddSubMenuItem(oMenu, sBuf, sMainAccl, sMainTag, false, false, false, bEnableChild);
        }
      }
      else {
        // In the non-shallow layout, an intermediate submenu is created for the drive list. At top
        // level with bForSize, the method stops here, before the children are built.
        if (Param.bMenuShallow == false) {
          if (bItemAdded) {
            oMenu = Util.AddMenuItem(ctMenu, sMain, sMainAccl, sTag, false, false, false, bEnable);
            if (bForSize) {
              mDcInfo.ReleaseMutex();
              return;
            }
          }
          else {
            bEnableChild = bClearEnable(bEnable, bNew, dtMax, oBinAll.DateMin, oBinAll.DateMax);
            oMenu = Util.AddSubMenuItem(oMenu, sMain, sMainAccl, sTag, false, false, false, bEnableChild);
          }
          oMenu.DropDownItemClicked += new ToolStripItemClickedEventHandler(ctMenuStrip_ItemClicked);
          ((ToolStripDropDownMenu)oMenu.DropDown).ShowImageMargin = false;
        }
  #endregion
        // The all-drives entry is added only when more than one drive was queried successfully.
        int iDrvCount = 0;
        foreach(char cEach in dcInfo.Keys) {
          if (dcInfo[cEach].hResult == 0) { iDrvCount++; }
        }
        if (iDrvCount > 1) {
          bEnableChild = bEnable;
          if (bEnableChild && bItemAdded == false) {
            bEnableChild = bClearEnable(bEnable, bNew, dtMax, oBinAll.DateMin, oBinAll.DateMax);
          }

          if (!Param.bMenuShallow) {
            string sMainA = ufRecycleBinC.csMenuAllDrive;
            ulong uItems, uSize;
            // For a period, the count comes from the all-drive counters. The full bin size is used
            // when the period covers every item, as with single drives above.
            if (iDate >= 0) {
              uItems = (bNew ? oBinAll.ItemNew[iDate] : oBinAll.ItemOld[iDate]);
              if (uItems == oBinAll.Info.uItems) {
                uSize = oBinAll.Info.uSize;
              }
              else {
                uSize = (bNew ? oBinAll.SizeNew[iDate] : oBinAll.SizeOld[iDate]);
              }
            }
            else {
              uItems = oBinAll.Info.uItems;
              uSize = oBinAll.Info.uSize;
            }
            if (uItems != 0 && Param.bMenuWithSize) {
              string sBit = Param.bMenuWithSize ? sSizeString(uSize, SizeFmt.Lucid, iMenuLucidDigit, Param.bSizeUnitB) : null;
              sMainA = string.Format(Param.bMenuWithSize ? "{0} {1:#,0}{2}、{3}" : "{0} {1:#,0}{2}",
                ufRecycleBinC.csMenuAllDrive, uItems, Param.clText.BinItems, sBit);
            }
            else {
              sMainA = string.Format("{0} {1:#,0}{2}", ufRecycleBinC.csMenuAllDrive, uItems, Param.clText.BinItems);
            }
            Util.AddSubMenuItem(oMenu, sMainA, "0", sMainTag, false, false, false, bEnableChild);
          }
          else {
            string sAcc = "0";
            if (iDrvCount == 1 || Param.bMenuShallow) {
              sAcc = cAccelKey(EnumAcc.NumberAlpha, ref iAcc).ToString();
            }
            // bSub tells whether the target already holds items.
            bool bSub = (bItemAdded ? ctMenu.Items.Count : oMenu.DropDownItems.Count) > 0;
            if (bItemAdded) {
              Util.AddMenuItem(ctMenu, ufRecycleBinC.csMenuAllDrive + sEach, sAcc, sMainTag, false, false, bSub, bEnableChild);
            }
            else {
              Util.AddSubMenuItem(oMenu, ufRecycleBinC.csMenuAllDrive + sEach, sAcc, sMainTag, false, false, bSub, bEnableChild);
            }
          }
        }
        int iDrvCnt = 1;
        foreach(char cEach in dcInfo.Keys) {
          // Drives that failed their query are listed only with bReportFail. They are always
          // disabled, and in the non-shallow layout they show just their letter.
          if (Param.bReportFail || dcInfo[cEach].hResult == 0) {
            bEnableChild = (dcInfo[cEach].hResult == 0 && dcInfo[cEach].Info.uItems != 0);
            if (bEnableChild && bItemAdded == false) {
              bEnableChild = bClearEnable(bEnable, bNew, dtMax, dcInfo[cEach].DateMin, dcInfo[cEach].DateMax);
            }

            StringBuilder sbBuf = new StringBuilder();
            string sTagEach = sTag + " " + cEach.ToString();
            if (!Param.bMenuShallow) {
              sbBuf.Append(cEach).Append(": ");
              if (dcInfo[cEach].hResult == 0) {
                ulong uItems;
                ulong uSize;
                // At top level a drive shows its whole bin. Inside a period submenu it shows only
                // that period's count.
                if (bItemAdded) {
                  uItems = dcInfo[cEach].Info.uItems;
                  uSize = dcInfo[cEach].Info.uSize;
                }
                else {
                  uItems = (bNew ? dcInfo[cEach].ItemNew[iDate] : dcInfo[cEach].ItemOld[iDate]);
                  if (uItems == dcInfo[cEach].Info.uItems) {
                    uSize = dcInfo[cEach].Info.uSize;
                  }
                  else {
                    uSize = (bNew ? dcInfo[cEach].SizeNew[iDate] : dcInfo[cEach].SizeOld[iDate]);
                  }
                }
                if (uItems != 0 && Param.bMenuWithSize) {
                  string sBit = Param.bMenuWithSize ? sSizeString(uSize, SizeFmt.Lucid, iMenuLucidDigit, Param.bSizeUnitB) : null;
                  // The count is right-aligned in six characters so drive lines line up. For
                  // example, 1234 becomes " 1,234".
                  sbBuf.AppendFormat("{0,6:#,0}{1}、{2}", uItems, Param.clText.BinItems, sBit);
                }
                else {
                  sbBuf.AppendFormat("{0,6:#,0}{1}", uItems, Param.clText.BinItems);
                }
              }
              else {
                sbBuf.Append(" ");
              }
              Util.AddSubMenuItem(oMenu, sbBuf.ToString(), cEach.ToString(), sTagEach, false, false, false, bEnableChild);
            }
            else {
              sbBuf.AppendFormat("{0}: のごみ箱{1}", cEach, sEach);
              string sAcc2 = iDrvCnt.ToString();
              if (iDrvCount == 1 || Param.bMenuShallow) {
                sAcc2 = cAccelKey(EnumAcc.NumberAlpha, ref iAcc).ToString();
              }
              // Only the last character is kept as the accelerator, so the twelfth drive gets "2".
              sAcc2 = sAcc2.Substring(sAcc2.Length - 1);
              if (bItemAdded) {
                Util.AddMenuItem(ctMenu, sbBuf.ToString(), sAcc2, sTagEach, false, false, false, bEnableChild);
              }
              else {
                Util.AddSubMenuItem(oMenu, sbBuf.ToString(), sAcc2, sTagEach, false, false, false, bEnableChild);
              }
              iDrvCnt++;
            }
          }
        }
  #region Skip
      }
  #endregion
      mDcInfo.ReleaseMutex();
    }

    /// <summary>
    /// For newest-first clearing, the entry is enabled when the newest deletion is after the
    /// cutoff. For oldest-first, it is enabled when the oldest deletion is at or before the cutoff.
    /// These are the same comparisons GetClearCountAndSize uses. With a cutoff on the 7th and items
    /// dated the 8th to the 9th, new is enabled and old is not.
    /// </summary>
    private bool bClearEnable(bool bItem, bool bNew, DateTime dtDate, DateTime dtMin, DateTime dtMax) {
      if (bItem == false) {
        return false;
      }
      if (bNew) {
        return dtMax > dtDate;
      }
      else {
        return dtMin <= dtDate;
      }
    }

    private void niIcon_MouseUp(object sender, MouseEventArgs e) {
      MouseButtonUp(niIcon, e);
    }

    private void MouseButtonUp(object sender, MouseEventArgs e) {
      MouseButtonUpProc(sender, e);
    }

    /// <summary>
    /// About is checked first because its Tag holds a form, not a command. The About settings are
    /// set up only on the first show. Other items go to the tag handler when they have a Tag, and
    /// to the text handler otherwise.
    /// </summary>
    internal void ctMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs oEa) {

      ToolStripItem oItem = oEa.ClickedItem;
      object oTag = oItem.Tag;

      //Mainly "About"
      if (oItem == this.tsmiAbout) {
        ctMenuStrip.Close();
        if (AboutC.About == null) {
          AboutC.SetSettings(Param.sPathIni, !RecycleBinC.bInitialize, true);
          AboutC.MakeFixed("きれい好きのごみ箱", "きれい好きな人のためのごみ箱", "Release", AppInfo.BuildDate);
          AboutC.MenuMargin = false;
        }
        AboutC.Show(oEa.ClickedItem.Tag as Form);
        return;
      }

      if (oTag != null) {
        ctMenuStrip_ItemClickedTag(sender, oEa);
      }
      else {
        ctMenuStrip_ItemClickedItem(sender, oEa);
      }
    }

    private void ctMenuStrip_ItemClickedItem(object sender, ToolStripItemClickedEventArgs oEa) {
      // Text from "(&" onward is the accelerator suffix. It is cut off so the label matches the
      // menu text constants.
      string sClicked = oEa.ClickedItem.Text;
      int iAccKey = sClicked.IndexOf("(&");
      if (iAccKey >= 0) {
        sClicked = sClicked.Substring(0, iAccKey);
      }

      IntPtr hWnd;

      switch (sClicked) {
        case csMenuOpen:
          ctMenuStrip.Close();
          OpenRecycleBin();
          break;

        case csMenuUpdate:
          ctMenuStrip.Close();
          UpdateUfInfo();
          break;

        case csMenuProperty:
          ctMenuStrip.Close();
          hWnd = NativeMethods.ShellExecute(IntPtr.Zero, "properties", csRecycleBin,
            null, null, NativeMethods.ShowCommands.SW_SHOWNORMAL);
          // ShellExecute reports failure with a return value of 32 or less.
          if (hWnd.ToInt32() <= 32) {
            MsgBoxA.MBox(string.Format("Error in ShellExecute(). Result: {0}", hWnd.ToInt32()));
          }
          break;

        // The flag is toggled here, and the info view and settings checkbox are updated only if
        // those forms are visible.
        case csMenuBinEach:
          Param.bBinEach = !Param.bBinEach;
          if (oUfInfo.Visible) {
            UpdateUfInfoView(false);
          }
          if (oUfSettings.Visible) {
            oUfSettings.cxBinEach.Checked = Param.bBinEach;
          }
          break;

        case csMenuAll:
          // With the setting indeterminate, only the session flag flips and the setting is left
          // alone. Otherwise the setting flips between checked and unchecked and the session flag
          // follows it.
          if (Param.eMenuAll == CheckState.Indeterminate) {
            ufRecycleBinC.bMenuAll = !ufRecycleBinC.bMenuAll;
          }
          else {
            ufRecycleBinC.bMenuAll = (Param.eMenuAll == CheckState.Unchecked);
            Param.eMenuAll = (ufRecycleBinC.bMenuAll ? CheckState.Checked : CheckState.Unchecked);
            if (oUfSettings.Visible) {
              oUfSettings.cxMenuAll.CheckState = Param.eMenuAll;
            }
          }
          // The menu is not closed. Closing is ignored for the next two seconds, and the items are
          // rebuilt in place by calling the Opening handler, which never reads its event argument.
          dtCtMenuIgnoreClose = DateTime.Now.AddSeconds(2);
          ctMenuStrip_Opening(sender, null);
          break;

        case csMenuSet:
        case csMenuCustomize:
          ctMenuStrip.Close();
          // Shift-clicking the settings entry opens customization instead of the settings page.
          if (sClicked == csMenuCustomize
            || (sClicked == csMenuSet && (Control.ModifierKeys & Keys.Shift) == Keys.Shift)) {
            oUfSettings.Customize();
          }
          else {
            oUfSettings.OpenSettings(null);
          }
          break;

        case csMenuEnd:
        case csMenuRestart:
          ExitRestart(true, (sClicked == csMenuRestart));
          break;

        case "Disable bDevEnv":
          RecycleBinC.bDevEnv = false;
          break;

        case "Debug":
          ctMenuStrip.Close();
          break;

        case "bShowCapture":
          Param.CDebug.bShowCapture = !Param.CDebug.bShowCapture;
          break;

        case "bCaptureMsg":
          Param.CDebug.bCaptureMsg = !Param.CDebug.bCaptureMsg;
          break;

        case "Break":
          ctMenuStrip.Close();
          break;

        // The Help parent and empty text do nothing, so the menu stays open for the submenu.
        case csMenuHelp:
        case "":
          break;

        default:
          ctMenuStrip.Close();
          // Any text without a case is reported together with the clicked text.
          MsgBoxA.MBox("定義されていない項目を検出しました。 sClicked: " + sClicked);
          break;
      }
    }
  }
}
