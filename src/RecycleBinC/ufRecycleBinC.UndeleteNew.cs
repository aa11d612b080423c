/*
 * Runs UndeleteNewBody on the given array while bRecyBinDisabled is held true.
 */
#region Using Directives

using System.Windows.Forms;

#endregion Using Directives

namespace RecycleBinC
  {
  public partial class ufRecycleBinC : Form
    {
    //UNDELETE
    void UndeleteNew(string[] sArray)
      {
      bRecyBinDisabled = true;
      UndeleteNewBody(sArray);
      // Skipped if UndeleteNewBody throws, leaving the flag true.
      bRecyBinDisabled = false;
      }
    }
  }
