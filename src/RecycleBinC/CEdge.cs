using System.Drawing;
using System.Windows.Forms;

namespace RecycleBinC {
/// <summary>
/// Screen-edge snapping settings.
/// </summary>
internal class CEdge {
internal CheckState eEdge;
internal float fDistance;		    // Snap distance
internal float fSoftness;
internal bool bFixColor;
internal Color oColor;
}
}
