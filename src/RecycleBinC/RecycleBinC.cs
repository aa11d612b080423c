using System;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using System.Diagnostics;
using Library;

namespace RecycleBinC
{
    public partial class ufRecycleBinC : Form
    {
        internal delegate bool dlgBool();

        internal delegate void dlgVoid();
    }
}
namespace RecycleBinC
{
    internal static class AppInfo
    {
        #region アセンブリ・アトリビュート情報等
        internal const string Title = "きれい好きのごみ箱";
        internal const string Description = "きれい好きな人のためのごみ箱";
        internal const string Configuration = "Release";
        internal const string Company = "Example Works";
        internal const string Product = "RecycleBinC";
        internal const string Copyright = "(c) Copyright 2011-2020 Example Works";
        internal const string Trademark = "";
        internal const string Culture = "";
        internal const string Guid = "1f8b5b9b-c394-4b17-871f-5bdc16000cf1";
        internal const string Version = "2.12.0.0";
        internal const string FileVersion = "2.12.0.0";
        internal static readonly DateTime BuildDate = Util.dtBuildDateTime(null);
        internal static readonly Process Process = Process.GetCurrentProcess();
        #endregion
    }
}
namespace RecycleBinC
{
    static class RecycleBinC
    {
        /// <summary>
        /// ショートカットの拡張子
        /// </summary>
        internal const string csExtLink = ".lnk";

        /// <summary>
        /// アプリケーション名（メッセージボックスなどで利用する）
        /// </summary>
        internal static string sAppName = Path.GetFileNameWithoutExtension(Application.ExecutablePath);

        /// <summary>
        /// ユーザーフォルダ用フォルダ名（ %APPDATA%\... ）
        /// </summary>
        internal static string sAppData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Application.ProductName);

        /// <summary>
        /// アプリケーションが開始された日時
        /// </summary>
        internal static DateTime dStart = System.DateTime.Now;

        /// <summary>
        /// ショートカットからターゲットを取り出し
        /// </summary>
        internal static GetShortcutTarget oGetShortcutTarget = null;

        /// <summary>
        /// 開発環境配下かどうか
        /// </summary>
#if DEBUG
        static bool bDevEnv_ = true;
#else
        static bool bDevEnv_ = false;
#endif

        internal static bool bDevEnv
        {
            get
            {
                return bDevEnv_;
            }
            set
            {
                bDevEnv_ = value;

                // Switching this flag refreshes the settings screen's position info. Turning it
                // off also hides the debug window and resizes the context menu.
                if (ufRecycleBinC.oUfSettings != null)
                {
                    ufRecycleBinC.oUfSettings.IndicateInfoPosSpec();
                }

                if (!value)
                {
                    if (ufDebug.oUfDebug != null)
                    {
                        if (ufDebug.oUfDebug.Visible)
                            ufDebug.oUfDebug.Hide();
                    }

                    if (ufRecycleBinC.oUfRecycleBinC != null)
                    {
                        ufRecycleBinC.oUfRecycleBinC.SetCtMenuStripSize();
                    }
                }
            }
        }

        /// <summary>
        /// Windows7 以降かどうか
        /// </summary>
        internal static bool bLeastWindows7 = false;

        /// <summary>
        /// ini ファイルを再作成する
        /// </summary>
        internal static bool bInitialize = false;

        /// <summary>
        /// デバッグ表示
        /// </summary>
        internal static bool bDebug = false;

        /// <summary>
        /// ビルド日時
        /// </summary>
        internal static DateTime dtBuild = Util.dtBuildDateTime(null);

        #region "main"

        [STAThread]
        static int Main(string[] sArgs)
        {
            int iReturn = MainBody(sArgs);

            AppInfo.Process.Dispose();

            AboutC.ReleaseResource();

            MsgBoxA.ClearResource();

            return iReturn;
        }

        #endregion

        #region "main body"

        static int MainBody(string[] sArgs)
        {
            #region "まえもっての設定"

            // MsgBoxA

            MsgBoxA.MBIconTitle = global::RecycleBinC.Properties.Resources.RecycleBinC01;    // タイトルバー
            MsgBoxA.MBTitleDefault = RecycleBinC.sAppName;
            MsgBoxA.MBIconDefault = MsgBoxA.MBIcon.Information;

            // Windows7 以降かどうか

            Version oWinVer = Environment.OSVersion.Version;

            // Windows 7 is version 6.1, so for major 6 the minor must be at least 1; any major
            // above 6 also counts.
            bLeastWindows7 = oWinVer.Major == 6 ? (oWinVer.Minor >= 1) : (oWinVer.Major > 6);

            // Interop.SHDocVw をリソースから読み込む

            AppDomain.CurrentDomain.AssemblyResolve += (object sender, ResolveEventArgs args) =>
            {
                // Only Interop.SHDocVw is served from embedded resources; any other unresolved
                // assembly shows an error and ends the application, and null is returned.
                if (args.Name.ToUpper().StartsWith("INTEROP.SHDOCVW,"))
                {
                    byte[] oAsmBytes = global::RecycleBinC.Properties.Resources.Interop_SHDocVw;

                    // With per-version interop on, XP, Vista, 7 and 8/8.1 (6.2 and 6.3) each get
                    // their own assembly. Any other 6.x keeps the generic resource, and so does
                    // any version of 7 or above.
                    if (Param.bSysIfEachVersion)
                    {
                        if (oWinVer.Major < 6)
                        {
                            // XP

                            oAsmBytes = global::RecycleBinC.Properties.Resources.Interop_SHDocVwXP;
                        }
                        else if (oWinVer.Major == 6)
                        {
                            oAsmBytes =
                                oWinVer.Minor == 0 ? global::RecycleBinC.Properties.Resources.Interop_SHDocVwVista :
                                oWinVer.Minor == 1 ? global::RecycleBinC.Properties.Resources.Interop_SHDocVw7 :
                                (oWinVer.Minor == 2 || oWinVer.Minor == 3) ? global::RecycleBinC.Properties.Resources.Interop_SHDocVw8 :
                                oAsmBytes;
                        }
                    }
                    else
                    {
                        // With per-version interop off, only two builds are used: the XP one for
                        // major version below 6, the Vista one otherwise.
                        oAsmBytes = (oWinVer.Major < 6) ? global::RecycleBinC.Properties.Resources.Interop_SHDocVwXP : global::RecycleBinC.Properties.Resources.Interop_SHDocVwVista;
                    }

                    return Assembly.Load(oAsmBytes);
                }
                else
                {
                    MsgBoxA.MBox("Error in AssemblyResolve." + "\n" + args.Name);

                    Application.Exit();
                    return null;
                }
            };

            ufSettings.SaveTextDefault();

            // デフォルト値の初期化

            Param.SetDefault();

            #endregion

            #region "引数解析"

            string sError = "";
            string sIniFile = "";
            bool bEmbedding = false;

            foreach (string sArg in sArgs)
            {
                // Options are split at the first colon only, so "-ini:a:b" gives the value "a:b".
                string[] sArgSplit = sArg.Split(":".ToCharArray(), 2);
                string sKey = sArgSplit[0].ToLower();
                string sVal = "";

                // The error is set before the switch, and each recognised option clears it. "-ini"
                // with an empty value leaves it set and is reported as a bad option.
                sError = string.Format("起動時のオプション指定に誤りがあります。" + "\n" + "オプション: {0}", sArg);

                if (sArgSplit.Length > 1)
                {
                    sVal = sArgSplit[1];
                }

                switch (sKey)
                {
                    case "-ini":
                    case "-in":
                        if (sVal.Length == 0)
                            break;
                        sIniFile = sVal;
                        sError = "";
                        break;

                    case "-reset":
                    case "-re":
                        bInitialize = true;
                        sError = "";
                        break;

                    case "-help":
                    case "-h":
                    case "/help":
                    case "/h":
                    case "/?":

                        return bShowHelp() == true ? 0 : 1;

                    default:

                        // 埋め込まれる場合は、"//" で始まる

                        bEmbedding = sKey.StartsWith("//");

                        sError = "";

                        break;
                }

                // Parsing stops at the first bad option, so only that one is reported.
                if (sError != "" | bEmbedding == true)
                {
                    break;
                }
            }

            if (sError != "")
            {
                MsgBoxA.MBox(sError);
                return 1;
            }

            #endregion

            #region "引き渡された制御ファイルのチェック"

            if (sIniFile.Length != 0)
            {
                // Only a bare file name is allowed, because the ini is always looked up under the
                // %APPDATA% folder.
                if (sIniFile.IndexOfAny(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar }) >= 0)
                {
                    MsgBoxA.MBox("起動時のオプション " + "\"-ini\"" + " ではフォルダは指定はできません。");
                    return 1;
                }

                if (!sIniFile.ToLower().EndsWith(".ini"))
                {
                    sIniFile = sIniFile + ".ini";
                }

                Param.sIniFile = sIniFile;
            }

            #endregion

            #region "実行チェック"

            Param.sPathIni = Path.Combine(sAppData, Param.sIniFile);

            int iProcId = 0;

            // Another copy using the same ini only gets a warning; answering No ends with code 0,
            // not an error.
            if (bSameIni(ref iProcId) == true)
            {
                if (MsgBoxA.MBox("同じ ini ファイルで既に起動中です。継続しますか。" + "\n" +
                    "ini ファイル： " + Param.sIniFile + "、プロセスID： " + iProcId.ToString() + "\n\n" +
                    "継続した場合、ini ファイルの内容は、結果的に最後に終了" + "\n" +
                    "させた方の値となります。", MsgBoxA.MBBtns.YesNo, MsgBoxA.MBDBtn.Bt2) != System.Windows.Forms.DialogResult.Yes)
                {
                    return 0;
                }
            }

            // With -reset, reading the ini is skipped, so the defaults from Param.SetDefault stay
            // in effect.
            if (bInitialize == false)
            {
                if (Param.bReadIniFile(out sError) == false)
                {
                    if (MsgBoxA.MBox(sError + "\r\n" + "ini" + "ファイル: " + Param.sPathIni + "\r\n\r\n" + "初期化して再起動しますか。", MsgBoxA.MBBtns.YesNo) != System.Windows.Forms.DialogResult.Yes)
                    {
                        return 1;
                    }
                    else
                    {
                        // After a failed read, the restart is done by a new instance; this one
                        // returns 0 right away.
                        ufRecycleBinC.Restart(false, false, true);
                        return 0;
                    }
                }
            }

            // The run count is raised only after the ini has been read or skipped, so a reset
            // starts counting from the default value.
            Param.uRunCount++;

            if (Param.bReadArgument(out sError) == false)
            {
                // エラーが発生した場合

                if (MsgBoxA.MBox(sError + "\n\n" + "説明書を開きますか。", MsgBoxA.MBBtns.YesNo, MsgBoxA.MBIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                    bShowHelp();

                return 1;
            }

            #endregion

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            #region "フォーム表示"

            ufRecycleBinC ufRcBC = null;

            try
            {
                bool bDispose;
                ufRcBC = new ufRecycleBinC(out bDispose);

                // The constructor can refuse to start through bDispose; the finally block still
                // disposes the form.
                if (bDispose == true)
                {
                    return 1;
                }

                AboutC.Prepare(AppInfo.Process, 60d);

                Application.Run(ufRcBC);
            }
            catch (Exception e)
            {
                MsgBoxA.MBox("m(_ _)m" + " " + "予期しないエラーが発生しました。" + "\n\n" + e.Message + "\n" + e.StackTrace);
                return 1;
            }
            finally
            {
                // Main disposes AppInfo.Process again after MainBody returns, so this runs twice
                // on every normal path.
                AppInfo.Process.Dispose();

                if (ufRcBC != null)
                {
                    ufRcBC.Dispose();
                }
            }

            #endregion

            return 0;
        }

        #endregion

        #region "ヘルプ・ファイルの場所を取得し、表示"

        /// <summary>
        /// ヘルプを表示します。
        /// </summary>
        /// <returns></returns>
        internal static bool bShowHelp()
        {
            string sViewer = "";
            string sError = "";

            if (bShowHelp(-1, -1, out sViewer, out sError) == false)
            {
                MsgBoxA.MBox(sError);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 設定画面のタブに合せたページを表示するヘルプを表示
        /// </summary>
        /// <returns></returns>
        internal static bool bShowHelpSettings()
        {
            ufSettings oUfSettings = ufRecycleBinC.oUfSettings;
            int iPageHelp = -1;

            if (oUfSettings != null)    // 設定画面を表示中？
            {
                int iTabSettings = oUfSettings.tcSettings.SelectedIndex;

                if (iTabSettings >= 0)
                {
                    // Help pages for the settings tabs in order. A fifth tab would index past this
                    // array and throw.
                    int[] iPagesHelp = { 14, 19, 22, 26 };

                    iPageHelp = iPagesHelp[iTabSettings];
                }
            }

            string sViewer = "";
            string sError = "";
            bool bResult;

            bResult = bShowHelp(iPageHelp, -1, out sViewer, out sError);

            if (bResult == false)
                MsgBoxA.MBox(sError);

            return bResult;
        }

        /// <summary>
        /// ヘルプをページ、ズーム指定付きで開く
        /// </summary>
        internal static bool bShowHelp(int iPage, int iZoom, out string sViewer, out string sError)
        {
            sError = "";
            sViewer = "";

            // ヘルプファイルを探す

            string sHelpPath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), Application.ProductName + ".pdf");
            string sHelpTgt = sHelpPath;

            if (File.Exists(sHelpTgt) == false)
            {
                // オリジナルが見つけられない場合は、ショートカットを探してみる

                if (oGetShortcutTarget == null)
                {
                    oGetShortcutTarget = new GetShortcutTarget();
                }

                // The PDF beside the exe is preferred. Otherwise the target of a ".pdf.lnk"
                // shortcut of the same name is used, and sHelpTgt is replaced with that target.
                if (oGetShortcutTarget.bGetShortcutTarget(sHelpPath + csExtLink, ref sHelpTgt ,out sError) == false)
                {
                    return false;
                }
            }

            // Without a page and zoom, the shell opens the file with its default action.
            // FindExecutable is needed only to pass open arguments to the viewer.
            if (iPage < 0 && iZoom <= 0)
            {
                // 位置指定なしでシェルのデフォルト動作で開く

                if (bShowHelpFile(sHelpTgt, out sViewer, out sError) == true)
                    return true;

                return false;
            }

            // ヘルプを指定の位置で表示

            StringBuilder sbFileName = new StringBuilder(255);
            int iResult;

            iResult = (int)NativeMethods.FindExecutable(sHelpTgt, null, sbFileName);

            // FindExecutable returns a value above 32 on success. 2 means file not found and 31
            // means no associated program.
            if (iResult > 32)
            {
                sViewer = Path.GetFileNameWithoutExtension(sbFileName.ToString());
            }
            else if (iResult == 2)
            {
                sError = "ヘルプ・ファイルが見つかりません。" + "\n" + sHelpTgt;
            }
            else if (iResult == 31)
            {
                sError = "ヘルプ・ファイルに関連付けられたプログラムがありません。" + "\n" + sHelpTgt;
            }
            else
            {
                sError = "Error in FindExecutable()." + "\n" + sHelpTgt;
            }

            if (sError.Length != 0)
                return false;

            StringBuilder sbArgs = new StringBuilder(@"/A """);

            if (iPage < 0)
            {
                sbArgs.Append(@"zoom={1}");
            }
            else if (iZoom <= 0)
            {
                sbArgs.Append(@"page={0}");
            }
            else
            {
                sbArgs.Append(@"page={0}&zoom={1}");
            }

            sbArgs.Append(@"=OpenActions"" ""{2}""");

            string sArgs = string.Format(sbArgs.ToString(), iPage, iZoom, sHelpTgt);

            try
            {
                Process.Start(sbFileName.ToString(), sArgs);
            }
            catch (Exception ex)
            {
                sError = "ヘルプ・ファイルを開けません。" + "\n" + ex.Message + "\n" + sHelpTgt;
                return false;
            }

            return true;
        }

        // ヘルプを指定なし（シェルのデフォルト動作）で開く

        internal static bool bShowHelpFile(string sHelp, out string sViewer, out string sError)
        {
            try
            {
                Process oProc = Process.Start(sHelp);

                // No process is returned when a running viewer takes the file.
                sViewer = oProc?.ProcessName ?? "";
                oProc?.Dispose();

                sError = "";
            }
            catch (Exception e)
            {
                sError = "ヘルプ・ファイルを開けません。" + "\n" + e.Message;
                sViewer = "";
                return false;
            }

            return true;
        }

        #endregion

        #region "ini ファイルで起動確認"

        // 同じ実行ファイルの別プロセスが、同じ ini で起動しているとき true

        static bool bSameIni(ref int iProcId)
        {
            string sAppPath = Application.ExecutablePath.ToLower();
            int iMyId = AppInfo.Process.Id;

            // EnumWinData carries state into the static EnumWindows callback, so it must be reset
            // before each search; a stale bExist would report a false match.
            EnumWinData.bExist = false;
            EnumWinData.sIniLower = Param.sIniFile.ToLower();
            EnumWinData.sDefIniLower = sAppName.ToLower() + ".ini";

            Process[] oProcs = Process.GetProcesses();

            foreach (Process oProc in oProcs)
            {
                try
                {
                    if (oProc.Id == iMyId)
                        continue;

                    if (oProc.ProcessName != RecycleBinC.sAppName)
                        continue;

                    // Only a process started from the same executable path counts; a copy with the
                    // same name in another folder is ignored. MainModule can throw for processes
                    // that cannot be accessed, and the catch treats those as no match.
                    if (oProc.MainModule.FileName.ToLower() == sAppPath)
                    {
                        EnumWinData.iPid = oProc.Id;

                        // EnumWinData.iPid must be set before this call, because the callback
                        // compares every window's owner against it.
                        NativeMethods.EnumWindows(EnumWinFindIni, 0);

                        if (EnumWinData.bExist == false)
                            continue;

                        iProcId = oProc.Id;

                        return true;
                    }
                }
                catch (Exception)
                {
                    continue;
                }
                finally
                {
                    // Each Process from GetProcesses is disposed here, including when the loop
                    // continues or returns early.
                    oProc.Dispose();
                }
            }
            return false;
        }

        public static bool EnumWinFindIni(IntPtr hWnd, int iPid)
        {
            uint pid;
            NativeMethods.GetWindowThreadProcessId(hWnd, out pid);

            // EnumWindows passes every top-level window of every process; windows owned by other
            // processes are skipped by continuing the enumeration.
            if ((int)pid != EnumWinData.iPid)
                return true;

            // 縦横のサイズが等しいウィンドウを探す

            NativeMethods.WINDOWINFO oInfo = new NativeMethods.WINDOWINFO();

            oInfo.cbSize = (uint)Marshal.SizeOf(typeof(NativeMethods.WINDOWINFO));

            if (NativeMethods.GetWindowInfo(hWnd, ref oInfo) == false)
                return true;

            // A window with a title bar is never the one sought; only caption-less windows are
            // checked further.
            if ((oInfo.dwStyle & 0x00C00000u) != 0)    // WS_CAPTION
                return true;

            // Only a square window (equal height and width) counts, so ordinary rectangular tool
            // windows of the same process are skipped.
            if (oInfo.rcWindow.Bottom - oInfo.rcWindow.Top != oInfo.rcWindow.Right - oInfo.rcWindow.Left)
                return true;

            // ウィンドウ・タイトルを取得

            System.Text.StringBuilder sbTitle = new System.Text.StringBuilder(1024);

            NativeMethods.GetWindowText(hWnd, sbTitle, sbTitle.Capacity);

            // The title is split at the first space only, so an ini name that itself contains
            // spaces stays whole in the second part.
            string[] sRgTag = sbTitle.ToString().Split(" ".ToCharArray(), 2);

            // フリーアイコンかどうか？

            if (sRgTag[0] != "FreeIcon")
                return true;

            // ini ファイル名は省略されている場合がある

            string sIniFile = EnumWinData.sDefIniLower;

            // A title of just "FreeIcon" means the default ini, the executable name plus ".ini",
            // so it is compared as that name.
            if (sRgTag.Length == 2)
                sIniFile = sRgTag[1].Trim().ToLower();

            // Returning false stops EnumWindows at the first match; bExist is the only result the
            // caller reads.
            if (sIniFile == EnumWinData.sIniLower)
            {
                EnumWinData.bExist = true;
                return false;
            }

            return true;
        }

        #endregion

        #region "High DPI"

        /// <summary>
        /// High DPI 対応で、フォームの大きさを縮小してある場合、その値が入る
        /// </summary>
        internal static float DpiScale;

        /// <summary>
        /// High DPI 対応で、フォームの大きさを縮小してあるかどうか
        /// </summary>
        internal static bool DpiScaling;

        /// <summary>
        /// 取得した生の DPI の値
        /// </summary>
        internal static int DpiRaw;

        /// <summary>
        /// DPI スケーリングが有効な場合、コントロールの列幅などを調整する
        /// </summary>
        /// <param name="control"></param>
        /// <param name="menu">ContextMenuStrip の処理も行うかどうか</param>
        internal static void SetForDpiScalingIf(Control control, bool menu)
        {
            if (DpiScaling == false)
                return;

            SetForDpiScaling(control);

            if (menu == false)
                return;

            // ContextMenuStrip も対象

            ContextMenuStrip oCms = control.ContextMenuStrip;

            // A disposed context menu is skipped, since its items can no longer be resized.
            if (oCms != null && oCms.IsDisposed == false)
            {
                SetForDpiScaling(oCms.Items);
            }
        }

        /// <summary>
        /// 変更が必要な Control を探す（ListView, DataGridView の列幅）
        /// </summary>
        /// <param name="control"></param>
        private static void SetForDpiScaling(Control control)
        {
            foreach (Control ctsControl in control.Controls)
            {
                // ColumnHeader

                if (ctsControl is ListView)
                {
                    ListView.ColumnHeaderCollection oChc = ((ListView)ctsControl).Columns;

                    foreach (ColumnHeader oCh in oChc)
                    {
                        // Column widths are scaled in place each time this runs, so calling it
                        // twice on the same control scales them twice.
                        oCh.Width = DpiScl(oCh.Width);
                    }
                }

                // DataGridViewColumn

                else if (ctsControl is DataGridView)
                {
                    DataGridViewColumnCollection oDgvcc = ((DataGridView)ctsControl).Columns;

                    foreach (DataGridViewColumn oDgvc in oDgvcc)
                    {
                        oDgvc.Width = DpiScl(oDgvc.Width);
                    }
                }

                // 子コントロールを調査する

                if (ctsControl.Controls.Count > 0)
                {
                    SetForDpiScaling(ctsControl);
                }
            }
        }

        /// <summary>
        /// 変更が必要な ToolStripItem を探す
        /// </summary>
        /// <param name="tsis"></param>
        private static void SetForDpiScaling(ToolStripItemCollection tsis)
        {
            foreach (ToolStripItem oTs in tsis)
            {
                // Only text box widths are scaled in menus; menu items are only searched for
                // nested submenus.
                if (oTs is ToolStripTextBox)
                {
                    ((ToolStripTextBox)oTs).Width = DpiScl(((ToolStripTextBox)oTs).Width);
                }

                // サブメニューを探す

                else if (oTs is ToolStripMenuItem)
                {
                    // 再帰に入る

                    if (((ToolStripMenuItem)oTs).DropDownItems.Count > 0)
                    {
                        SetForDpiScaling(((ToolStripMenuItem)oTs).DropDownItems);
                    }
                }
            }
        }

        /// <summary>
        /// 値に DPI のスケールを掛けた値を返す
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        internal static int DpiScl(int v)
        {
            if (DpiScaling == false)
                return v;

            // Results are rounded, not truncated; for example, 100 at scale 1.25 gives 125.
            // Scaling and then unscaling can be off by one pixel.
            return (int)Math.Round(v * DpiScale);
        }

        /// <summary>
        /// 値を DPI のスケールで割った値を返す
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        internal static int DpiUnS(int v)
        {
            if (DpiScaling == false)
                return v;

            return (int)Math.Round(v / DpiScale);
        }

        #endregion

        /// <summary>
        /// EnumWindows のコールバックで使用するデータ
        /// </summary>
        private static class EnumWinData
        {
            internal static int iPid;
            internal static string sIniLower;
            internal static string sDefIniLower;
            internal static bool bExist;
        }
    }
}
