/*
 * Routes clicks on context-menu items whose Tag is a string of the form "command parameter" to the
 * recycle-bin actions: undelete or clear by first/last item, clear or undelete by newest/oldest
 * date, empty a bin, show help, or set the transparent colour. The empty-bin path reads the shared
 * per-drive table dcInfo only while holding the mutex mDcInfo. Date-based actions go through
 * ClearUndeleteDate, which raises bRecyBinDisabled while the work runs.
 */
using Library;
using System;
using System.Text;
using System.Windows.Forms;

namespace RecycleBinC {

  public partial class ufRecycleBinC : Form {
    #region Event
    // ----------------------------------------------------------------------
    private void ctMenuStrip_ItemClickedTag(object sender, ToolStripItemClickedEventArgs oEa) {
      object oTag = oEa.ClickedItem.Tag;
      // Items without a string tag are ignored silently.
      if (oTag is string == false) {
        return;
      }
      string sTag = (string)oTag;

      StringBuilder sbText = new StringBuilder();

      string[] sArray = sTag.Split(' ');
      // A tag with no space, such as "Help", splits into one part and is ignored; any parts after
      // the second are kept in sArray for ClearUndeleteDate.
      if (sArray.Length < 2) {
        return;
      }
      string sCmd   = sArray[0];
      string sParam = sArray[1];

      switch (sCmd) {
        //  ----------------------------------------
        case csTagClearLast:
        case csTagClearFirst: {
          ctMenuStrip.Close();
          UndeleteOrClear(false, sParam, sCmd == csTagClearFirst);
          break;
        }

        //  ----------------------------------------
        case csTagClearNew:
        case csTagClearOld:
        case csTagUndelNew:
        case csTagUndelOld: {
          // For example, csTagUndelOld gives bClear false and bUndelN false, while csTagClearNew
          // gives both true.
          bool bClear = sCmd == csTagClearNew || sCmd == csTagClearOld;
          bool bUndelN = sCmd == csTagClearNew || sCmd == csTagUndelNew;

          ctMenuStrip.Close();
          ClearUndeleteDate(bClear, bUndelN, sArray);
          break;
        }

        //  ----------------------------------------
        case csTagEmpty: {
          ctMenuStrip.Close();

          if (sParam == csTagAllDrive) {   // *All
            // * ⇒ すべてのドライブ   
            EmptyAllDrive("ごみ箱を空にします。");
            break;
          }

          char cDrv = sParam[0];

          // The lock guards dcInfo and is released on both branches before any dialog opens, so
          // the confirmation box never holds it.
          mDcInfo.WaitOne();
          // Nothing happens unless the drive has an entry, its hResult is zero and its bin holds
          // at least one item.
          if (dcInfo.ContainsKey(cDrv) && dcInfo[cDrv].hResult == 0 && dcInfo[cDrv].Info.uItems > 0) {
            sbText.Length = 0;
            sbText.Append("ごみ箱を空にします。").Append("\n\n");
            sbText.Append(cDrv).Append(": ").Append(sItemsAndSize(dcInfo[cDrv].Info.uItems, dcInfo[cDrv].Info.uSize, 0));
            mDcInfo.ReleaseMutex();
            ctMenuStrip.Close();
            // Param.bNotConfirm skips the prompt; otherwise the second button is the default.
            if (Param.bNotConfirm || MsgBoxA.MBox(sbText.ToString(), MsgBoxA.MBBtns.OKCancel, MsgBoxA.MBIcon.Question, MsgBoxA.MBDBtn.Bt2) == DialogResult.OK) {
              // A parameter of "D" produces the root path "D:\".
              bEmptyRecycleBin(cDrv + ":\\", true, false, false);
            }
          }
          else {
            mDcInfo.ReleaseMutex();
          }
          break;
        }

        //  ----------------------------------------
        case csTagUndelLast:
        case csTagUndelFirst: {
          ctMenuStrip.Close();
          UndeleteOrClear(true, sParam, sCmd == csTagUndelFirst);
          break;
        }

        //  ----------------------------------------
        case csTagHelp: {
          ctMenuStrip.Close();
          if (sParam == "S") {    // ShowHelpSettings
            RecycleBinC.bShowHelpSettings();
            break;
          }

          string sBody;
          string sError;
          // A true result means help was shown; otherwise sError is displayed.
          if (RecycleBinC.bShowHelp(1, -1, out sBody, out sError)) {
            break;
          }
          MsgBoxA.MBox(sError);
          break;
        }

        //  ----------------------------------------
        case csMenuTransp:
        case "透明背景色を設定する": {
          ctMenuStrip.Close();
          // Equality means Shift alone; Shift combined with Ctrl falls through to setting the
          // colour.
          if (ModifierKeys == Keys.Shift) {
            // シフト キー押下で透明背景設定を解除する
            ClearTranspColor();
            break;
          }
          // sArray[1] is the same value as sParam.
          SetTranspColor(sArray[1] == "pbIcon");
          break;
        }

        // Unknown commands are reported together with the whole tag.
        default: {
          MsgBoxA.MBox("Error in ctMenuStrip_ItemClicked(). sTag: " + sTag);
          break;
        }
      }
    }
    #endregion

    // ----------------------------------------------------------------------
    void ClearUndeleteDate(bool bClear, bool bNew, string[] sArray) {
      // The flag stays true for as long as the body runs.
      bRecyBinDisabled = true;
      ClearUndeleteDateBody(bClear, bNew, sArray);      // engine
      bRecyBinDisabled = false;
    }

  }
}
