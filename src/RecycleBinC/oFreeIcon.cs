/*
 * Static settings shared by the free-floating bin icon: its fonts, size and position, the count or
 * size shown when the bin holds many items, its z-order, the empty and non-empty bitmaps and their
 * icon IDs, edge drawing options and the transparency key. All members are static and mutable, so
 * whatever code reads them sees the values last written by any other code.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using static RecycleBinC.ufRecycleBinC;

namespace RecycleBinC
{
    internal static class oFreeIcon { 
        internal static Param.clFont clFont;                              // Font, Location
        internal static Param.clFont clFontMany;                          // FontMany
        internal static Font Font, FontDiv, FontMany, FontManyDiv;
        /// <summary>
        /// Default icon size, 128 by 128 pixels, placed at the origin.
        /// </summary>
        internal static Size Size = new Size(128, 128);                   // Size
        internal static Point Location = new Point(0, 0);                 // Location

        // Many
        internal static int iMany = 100;                                  // iMany_Items
        internal static string sMany = "M";                               // iMany_Megabytes
        internal static EZOrder eZOrder = EZOrder.Top;                    // EZOrder
        internal static bool bShowHere = true;                            // bShowHere

        // Icon
        internal static Bitmap oBmpEmpty = null;                          // oIconEmpty
        /// <summary>
        /// Both bitmaps start as null until they are assigned.
        /// </summary>
        internal static Bitmap oBmpNotEmpty = null;                       // oIconNotEmpty
        internal static ResIcon eEmpty = ResIcon.ExtA;                    // eIconEmptyID
        internal static ResIcon eNotEmpty = ResIcon.ExtB;                 // eIconNotEmptyID

        internal static bool bDivTen = true;                              // bDivTen
        internal static IconNum eIconNum = IconNum.Items;                 // eIconNum
        /// <summary>
        /// Edge defaults: an indeterminate check state, distance 1, softness 5, and gray used only
        /// when a fixed color is turned on.
        /// </summary>
        internal static CEdge oEdge = new CEdge{eEdge = CheckState.Indeterminate,
            fDistance = 1f, fSoftness = 5f,bFixColor = false, oColor = Color.Gray
        };                                                                // oEdge                            

        // 透過色 1). Magenta: If at least one bitmap has Magenta, result in FontDiv, FontMany invisible.
        //  2) Gray.
        internal static Color oTranspKey = System.Drawing.Color.Gray;     // Color
    }
}
