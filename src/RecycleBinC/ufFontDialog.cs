/*
 * Modal font picker for a family, size and style. The five-argument ShowDialog loads the initial
 * values into fields, and the dialog fills its controls from them and from the installed fonts. OK
 * writes the choices back into sFamily, fSize and oStyle for the caller to read. Each show creates
 * the font collection, and closing disposes it.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace RecycleBinC
{
    internal partial class ufFontDialog : Form
    {
        private float _fSize;

        internal string sTitle;
        internal string sFamily;
        internal string sInfo;
        internal float fSize {
            get { return _fSize; }
            set {
                if (value < 0) {
                    throw new ArgumentOutOfRangeException("fSize", "値が負です。");
                }
                _fSize = value;
            }
        }
        internal FontStyle oStyle;
        internal bool bShowFontInfo;

        private InstalledFontCollection oFc;

        internal ufFontDialog()
        {
            InitializeComponent();
            Icon = ufRecycleBinC.oUfRecycleBinC.Icon;
        }

        internal new DialogResult ShowDialog()
        {
            return ShowDialog(null);
        }

        internal DialogResult ShowDialog(IWin32Window oOwner, string sFamily, float fSize, FontStyle oStyle, string sTitle)
        {
            this.sFamily = sFamily;
            this._fSize = fSize;
            this.oStyle = oStyle;
            this.sTitle = sTitle;
            return ShowDialog(oOwner);
        }

        internal new DialogResult ShowDialog(IWin32Window oOwner)
        {
            Text = sTitle;
            laInfo.Text = sInfo;

            oFc = new InstalledFontCollection();
            cmName.Items.Clear();
            // Items are added in Families order with a leading space, so the combo index doubles
            // as an index into oFc.Families in the handlers below.
            foreach (FontFamily oFF in oFc.Families) {
                cmName.Items.Add(" " + oFF.Name);
            }

            int i;
            // The name must match exactly, including case; no match, such as a null sFamily,
            // leaves nothing selected.
            for (i = 0; i < oFc.Families.Length; i++) {
                if (oFc.Families[i].Name == sFamily) {
                    break;
                }
            }
            cmName.SelectedIndex = i < oFc.Families.Length ? i : -1;

            // nudSize accepts 1 to 1000, so a size outside that range makes this assignment throw.
            nudSize.Value = (decimal)fSize;

            cxBold.Checked = ((oStyle & FontStyle.Bold) == FontStyle.Bold);
            cxItalic.Checked = ((oStyle & FontStyle.Italic) == FontStyle.Italic);
            cxUnderline.Checked = ((oStyle & FontStyle.Underline) == FontStyle.Underline);
            cxStrikeout.Checked = ((oStyle & FontStyle.Strikeout) == FontStyle.Strikeout);

            // Cancel is preset and focus starts on the Cancel button, so closing without OK
            // reports Cancel.
            DialogResult = DialogResult.Cancel;
            btCancel.Select();
            DialogResult = base.ShowDialog(oOwner);
            return DialogResult;
        }

        private void cmName_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = cmName.SelectedIndex;
            if (index < 0) {
                return;
            }
            FontFamily oFF = oFc.Families[index];
            laInfo.Text = oFF.IsStyleAvailable(FontStyle.Regular) ? sInfo : "標準スタイルはありません。";
            // Only the styles the family offers stay enabled; a disabled box keeps its check, and
            // btOK_Click reads Checked regardless.
            cxBold.Enabled = oFF.IsStyleAvailable(FontStyle.Bold);
            cxItalic.Enabled = oFF.IsStyleAvailable(FontStyle.Italic);
            cxUnderline.Enabled = oFF.IsStyleAvailable(FontStyle.Underline);
            cxStrikeout.Enabled = oFF.IsStyleAvailable(FontStyle.Strikeout);
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            int i = cmName.SelectedIndex;
            sFamily = (i < 0) ? null : oFc.Families[i].Name;
            fSize = (float)nudSize.Value;

            // Regular is zero, so the flags accumulate; Bold and Underline checked give Bold |
            // Underline.
            FontStyle oFS = FontStyle.Regular;
            if (cxBold.Checked) {
                oFS |= FontStyle.Bold;
            }
            if (cxItalic.Checked) {
                oFS |= FontStyle.Italic;
            }
            if (cxUnderline.Checked) {
                oFS |= FontStyle.Underline;
            }
            if (cxStrikeout.Checked) {
                oFS |= FontStyle.Strikeout;
            }
            oStyle = oFS;

            DialogResult = DialogResult.OK;
            Close();
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ufFontDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            oFc.Dispose();
            // With a manual start position, later shows reopen where this one was instead of
            // centring on the owner.
            StartPosition = FormStartPosition.Manual;
        }
    }
}
