using System.Drawing;
using System.Windows.Forms;

namespace RecycleBinC {
/// <summary>
/// The outline drawn around the number on the free icon.
/// </summary>
internal class CEdge {
internal CheckState eEdge;
internal float fDistance;		    // Outline distance, in % of the font height
internal float fSoftness;
internal bool bFixColor;
internal Color oColor;
}
}
