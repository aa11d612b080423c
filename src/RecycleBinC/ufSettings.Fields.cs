/*
 * Holds static state shared by every instance of the settings form, so the labels, flags and
 * dialog objects outlive any single opening of the form.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Microsoft.Win32;
using Library;


// ==========================================================================
// ゴミ箱カスタマイズ設定
// ==========================================================================
namespace RecycleBinC {
    public partial class ufSettings : Form {
        private static readonly string sMyName = ufRecycleBinC.sMyName;

        /// <summary>
        /// Five labels in a fixed order; any code that indexes this array must keep that order and
        /// stay within 0 to 4.
        /// </summary>
        internal static string[] saMouseButton = new string[] {
            " 左クリック時",
            " 右クリック時",
            " 中クリック時",
            " 拡張 1 クリック時",
            " 拡張 2 クリック時",
        };
        /// <summary>
        /// Read once from the system Control colour when the type is first used.
        /// </summary>
        private static readonly Color oColorControl = Color.FromKnownColor(KnownColor.Control);
        // フォームのスクロール動作時のサムネイル更新抑止
        private static DateTime dtScroll = DateTime.MinValue;
        // 設定ダイアログの OK ボタン操作時の設定反映
        private static bool bSettingsApply = false;
        // カスタマイズダイアログ集
        internal static Library.ColorDialogWithTitle oColorDialog = null;
        internal static ufFontDialog oFontDialog = null;
        internal static Button oBtColor = null;

        /// <summary>
        /// Wraps the static methods as delegates so this partial class can call them by a short
        /// name.
        /// </summary>
        private static readonly Func<int, int> DpiScl = new Func<int, int>(RecycleBinC.DpiScl);
        private static readonly Func<int, int> DpiUnS = new Func<int, int>(RecycleBinC.DpiUnS);
    }
}
