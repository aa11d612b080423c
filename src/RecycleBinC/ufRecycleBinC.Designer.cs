using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Res = RecycleBinC.Properties.Resources;

namespace RecycleBinC
{
	public partial class ufRecycleBinC : Form
	{
		internal static ufRecycleBinC oUfRecycleBinC = null;
		internal static ufSettings oUfSettings = null;
		internal static string sMyName = RecycleBinC.sAppName;
		internal static bool bTerminate = false;
		private static object oShell = null;

		// ResIcon の順。ExtA, ExtB は外部アイコン。
		internal static Icon[] oaResIcon = {
			Res.Black, Res.Green, Res.Cyan, Res.Blue, Res.Violet, Res.Red, Res.Yellow, Res.White, null, null };
		internal static string[] saResIconColor = { "黒", "緑", "シアン", "青", "紫", "赤", "黄", "白" };

		// CtMenu の順に、表示文字列とアクセスキーの組。
		internal static string[] saMenu = {
			csMenuOpen, "O", csMenuClearOld, "D", csMenuClearFirst, "F", csMenuClearNew, "N",
			csMenuClearLast, "L", csMenuUndelNew, "W", csMenuUndelLast, "Z", csMenuEmpty, "E",
			csMenuProperty, "P", csMenuUpdate, "U", csMenuBinEach, "I", csMenuTransp, "T",
			csMenuAll, "A", csMenuSet, "S", csMenuCustomize, "C", csMenuShowHelp, "H",
			csMenuAbout, "V", csMenuEnd, "X", csMenuRestart, "R",
			"――――", "", "――――", "", "――――", "", "――――", "",
			"――――", "", "――――", "", "――――", "", "――――", "",
			csMenuUndelOld, "K", csMenuUndelFirst, "G" };

		internal static string sWallPaper = null;
		private static FileSystemWatcher oFswWallPaper;
		internal static bool bMenuAll = false;
		internal static bool bForSizeOnly = false;
		private readonly object oLock = new object();
		private Dictionary<char, RecycleBinSize.CBitBucketVolume> dcBinSize = new Dictionary<char, RecycleBinSize.CBitBucketVolume>();
		private StringFormat oStrFormat = new StringFormat();
		private int iQueryAndSetNotify = 0;
		private int iUpdateInfo = 0;
		private int iUpdateIcon = 0;
		private bool bIgnoreNiFirstTime = false;
		private DateTime dtCtMenuIgnoreClose = DateTime.MinValue;
		private ToolStripDropDownCloseReason[] eaIgnoreReason = null;
		private static MethodInfo oMiNiShowCtm = null;
		private bool bReadAndSetTranspColorBusy = false;

		// Shell の COM オブジェクトでないもの（代替）は解放しない。
		private static int ReleaseComObject(object o)
		{
			return System.Runtime.InteropServices.Marshal.IsComObject(o) ? System.Runtime.InteropServices.Marshal.ReleaseComObject(o) : 0;
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			tmQuery = new System.Windows.Forms.Timer(components);
			ctMenuStrip = new ContextMenuStrip(components);
			dummyToolStripMenuItem = new ToolStripMenuItem();
			niIcon = new NotifyIcon(components);
			tmHere = new System.Windows.Forms.Timer(components);
			pbIcon = new PictureBox();
			tmRecover = new System.Windows.Forms.Timer(components);
			tmExistOld = new System.Windows.Forms.Timer(components);
			tmAgo = new System.Windows.Forms.Timer(components);
			tmWallPaper = new System.Windows.Forms.Timer(components);
			tmTransp = new System.Windows.Forms.Timer(components);
			tmProcDt = new System.Windows.Forms.Timer(components);
			ctMenuStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)pbIcon).BeginInit();
			SuspendLayout();
			//
			// tmQuery
			//
			tmQuery.Tick += tmQuery_Tick;
			//
			// ctMenuStrip
			//
			ctMenuStrip.Items.AddRange(new ToolStripItem[] { dummyToolStripMenuItem });
			ctMenuStrip.Name = "ctMenuStrip";
			ctMenuStrip.Closed += ctMenuStrip_Closed;
			ctMenuStrip.Closing += ctMenuStrip_Closing;
			ctMenuStrip.Opening += ctMenuStrip_Opening;
			ctMenuStrip.ItemClicked += ctMenuStrip_ItemClicked;
			//
			// dummyToolStripMenuItem
			//
			dummyToolStripMenuItem.Name = "dummyToolStripMenuItem";
			dummyToolStripMenuItem.Text = "dummy";
			//
			// niIcon
			//
			niIcon.Text = RecycleBinC.sAppName;
			niIcon.MouseMove += niIcon_MouseMove;
			niIcon.MouseUp += niIcon_MouseUp;
			//
			// tmHere
			//
			tmHere.Tick += tmHere_Tick;
			//
			// pbIcon
			//
			pbIcon.Location = new Point(0, 0);
			pbIcon.Margin = new Padding(0);
			pbIcon.Name = "pbIcon";
			pbIcon.Size = new Size(ciSmallIcon, ciSmallIcon);
			pbIcon.SizeMode = PictureBoxSizeMode.StretchImage;
			pbIcon.TabStop = false;
			pbIcon.AllowDrop = true;
			pbIcon.DragDrop += ufRecycleBinC_DragDrop;
			pbIcon.DragEnter += ufRecycleBinC_DragEnter;
			pbIcon.MouseDown += pbIcon_MouseDown;
			pbIcon.MouseEnter += pbIcon_MouseEnter;
			pbIcon.MouseLeave += pbIcon_MouseLeave;
			pbIcon.MouseMove += pbIcon_MouseMove;
			pbIcon.MouseUp += pbIcon_MouseUp;
			//
			// tmRecover, tmExistOld, tmAgo, tmWallPaper, tmTransp, tmProcDt
			//
			tmRecover.Tick += tmRecover_Tick;
			tmExistOld.Tick += tmExistOld_Tick;
			tmAgo.Tick += tmAgo_Tick;
			tmWallPaper.Tick += tmWallPaper_Tick;
			tmTransp.Tick += tmTransp_Tick;
			tmProcDt.Interval = 3000;
			tmProcDt.Tick += TmProcDtTick;
			//
			// ufRecycleBinC（自由配置アイコン）
			//
			AllowDrop = true;
			AutoScaleMode = AutoScaleMode.None;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			ClientSize = new Size(ciSmallIcon, ciSmallIcon);
			Controls.Add(pbIcon);
			FormBorderStyle = FormBorderStyle.None;
			KeyPreview = true;
			Name = "ufRecycleBinC";
			Opacity = 0;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			Text = csFreeIconText;
			HelpButtonClicked += ufRecycleBinC_HelpButtonClicked;
			FormClosing += ufRecycleBinC_FormClosing;
			Load += ufRecycleBinC_Load;
			Shown += ufRecycleBinC_Shown;
			DragDrop += ufRecycleBinC_DragDrop;
			DragEnter += ufRecycleBinC_DragEnter;
			KeyDown += ufRecycleBinC_KeyDown;
			ctMenuStrip.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)pbIcon).EndInit();
			ResumeLayout(false);
		}
	}
}
