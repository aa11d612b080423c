/*
 * Shows a single shared About dialog with fixed application and OS details above live process
 * statistics such as uptime, CPU share, memory and handles, plus optional settings-file status and
 * an optional extra CPU-time measurement. Static fields hold every option and the one instance in
 * About. Callers set options, call Prepare early with a first-period length, then call Show or
 * ShowDialog, which create the form on first use and refresh through UpdateValue. MakeFixed builds
 * the unchanging top text once. UpdateValueBody rebuilds the lower labels on every refresh,
 * button, menu command or tmUpdate tick, and SetSizeAndBtLocation then fits the form around them.
 * A user close only hides the form; ReleaseResource is the path that really closes and disposes
 * it.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;
using Mcy = System.Drawing;
using Ex = System.Exception;
using St = System.String;
using I4 = System.Int32;
using U4 = System.UInt32;
using I8 = System.Int64;
using U8 = System.UInt64;
using R8 = System.Double;
using Bo = System.Boolean;
using Uty = System.Type;
using Ts = System.TimeSpan;
using Dt = System.DateTime;
using Dp = System.IntPtr;
using St_a = System.String[];
using Env = System.Environment;
using Regex = System.Text.RegularExpressions.Regex;
using DrawPnt = System.Drawing.Point;

namespace Library
{
	//-------------------------------------------------------------------------

	/// <summary>
	/// このアプリケーションについて ダイアログ
	/// </summary>
	internal class AboutC: Form
	{
		//---------------------------------------------------------------------
		// ﾌｨｰﾙﾄﾞ
		//---------------------------------------------------------------------

		internal static int SuspendCount=0;	// サスペンド・レジューム回数

		/// <summary>
		/// Set on the Prepare timer's thread when the first period ends; with CpuTimeFirst it
		/// yields the CPU share excluding that period.
		/// </summary>
		internal static DateTime CpuTimeFirstDate;	// 最初の更新周期が来た時刻
		internal static TimeSpan CpuTimeFirst=TimeSpan.Zero;	// 最初の更新周期が来た時の CPU 時間

		internal static System.Timers.Timer Timer;	// 最初の更新周期処理用のタイマー

		internal static AboutC About=null;	// オブジェクト

		internal static string Title=null;	// ダイアログのタイトル

		//
		private static Icon Icon_=null;		// アイコン
		internal static Bo MenuMargin=true;	// メニューマージン表示
		internal static Bo EscapeClose=true;	// Esc キーで閉じる
		internal static Action OnHelp=null;	// ヘルプで呼ぶメソッド

		//
		private static Bo Menu_=true;				// コンテキストメニュー 表示
		internal static Bo AccKeyNumber=false;		// メニュー項目のｱｸｾｽｷｰを番号にする
		internal static St HelpText=null;			// ヘルプ メニューの項目名
		private static Bo HelpButton_=false;		// ヘルプボタン

		/// <summary>
		/// The sign is the on/off switch and the magnitude the period, so -10000 means a 10 s
		/// period that is currently off; the menu toggle just negates it, and zero also leaves the
		/// timer stopped.
		/// </summary>
		private static I4 Interval_=-10000;	// 値更新の周期(ms)。負値で周期的。
		private static St partFixed=null;		// 固定部とその次の改行まで
		private static St partFixedStgs;		// 固定する設定ファイル情報
		private static Process thisProcess=null;	// とりあえずプロセス

		//
		internal delegate Bo DlgWndProc(ref Message oMsg);
		internal static DlgWndProc WndProcPre=null;
		internal static DlgWndProc WndProcPost=null;

		private static Nullable<Bo> UpdateButton_=null;	// null は、Interval nagative で true

		private static bool thisProcessRelease;
		private static bool busy=false;	// 値更新中を表す
		/// <summary>
		/// Estimated by Prepare in 100 ns units; after any resume, run time is measured from it so
		/// that sleep is excluded.
		/// </summary>
		private static U8 ubitStart;	// ｼｽﾃﾑ起動からﾌﾟﾛｾｽ起動までの時間のｳｨ
		private static Dt aboutDate;	// 値表示ﾃﾞｰﾀを読んだ日時

		private static System.Windows.Forms.ContextMenuStrip cms;

		internal static SettingsSet Stgs=null;

		private static int coreCount;		// CPU コア数
		/// <summary>
		/// Without this flag FormClosing turns every user close into a hide.
		/// </summary>
		private Bo closeReq=false;			// コンストラクタで ReleaseResource を呼ぶ前に true

		//---------------------------------------------------------------------
		// プロパティ
		//---------------------------------------------------------------------

		/// <summary>
		/// ダイアログが表示されているか。</summary>
		internal static Bo Visible
		{
			// Reading gives false while no instance exists, but setting needs an instance.
			get { return About!=null && ((Form)About).Visible; }
			set { ((Form)About).Visible=value; }
		}

		/// <summary>値更新の周期(ms)。負値で周期的。
		/// 設定すると即座に反映される。</summary>
		internal static I4 Interval
		{
			get { return Interval_; }
			set
			{
				if(value==Interval_) return;
				Interval_=value;
				if(About==null) return;

				// Any running period is stopped first; the timer restarts only while the dialog is
				// shown and the value is positive, e.g. 5000 restarts it at 5 s while -5000 leaves
				// it stopped.
				Timer tm=About.tmUpdate;
				tm.Stop();
				if(Visible && 0<value){
					tm.Interval=value;
					tm.Start();
				}
				// The manual update button follows the sign only while no explicit UpdateButton
				// choice was made.
				if(!UpdateButton_.HasValue)	// 未更新ﾎﾞﾀﾝ
					About.btUpdate.Visible=value<0;
			}
		}

		/// <summary>アイコン。設定すると即座に反映される。</summary>
		internal static Mcy.Icon Icon
		{
			get { return Icon_; }
			set
			{
				Icon_=value;
				if(About!=null)
					((Form)About).Icon=value;
			}
		}

		/// <summary>ヘルプボタン(左下の困ったら押すボタン)を
		/// 押したときヘルプ処理をするか。起動後は変更不可。</summary>
		internal static Bo HelpButton
		{
			get { return HelpButton_; }
			set { HelpButton_=value; }
		}

		/// <summary>値更新ボタンを表示するか。設定すると即座に反映される。
		/// null をセットすると周期 nagative の場合に真になる。
		/// nagative か null の場合、周期的更新を行った後でも表示。</summary>
		internal static Nullable<Bo> UpdateButton
		{
			get { return UpdateButton_; }
			set
			{
				if(value==UpdateButton_) return;
				UpdateButton_=value;
				if(About!=null)
					About.btUpdate.Visible=value.HasValue? value.Value: Interval_<=0;
			}
		}

		/// <summary>コンテキストメニューを利用可にします。
		/// 必要なら ContextMenuStrip オブジェクトを作成し、
		/// ダイアログに関連付けます。設定すると即座に反映される。</summary>
		internal static Bo Menu
		{
			get { return Menu_; }
			set
			{
				Menu_=value;
				if(About==null)
					return;

				// The menu strip is built on demand the first time Menu is turned on; turning it
				// off only detaches it.
				if(Menu_ && cms==null)
					About.PrepareContextMenu();
				About.ContextMenuStrip= Menu_? cms: null;
			}
		}

		//---------------------------------------------------------------------
		// コンストラクタ等
		//---------------------------------------------------------------------

		/// <summary>このアプリケーションについて ダイアログのコンストラクタ</summary>
		internal AboutC()
		{
			InitializeComponent();

			// Registers the only instance; Show and ShowDialog reuse it instead of creating
			// another.
			About=this;

			Font=SystemFonts.MessageBoxFont;
			Icon=Icon_;
			// Builds the fixed text from assembly attributes if the caller never called MakeFixed;
			// laVar then goes right below laFixed, which autosizes to that text.
			if(partFixed==null) MakeFixed(null,null,null,null);
			laFixed.Text=partFixed;
			laVar.Top=laFixed.Bottom;
			btUpdate.Visible
				= UpdateButton_.HasValue? UpdateButton_.Value: Interval<0;

			Text= Title==null? "このアプリについて": Title;

			// ヘルプｲﾍﾞﾝﾄ
			if(HelpButton_ && OnHelp!=null){
				base.HelpButton=true;
				// Cancel suppresses the normal help-button behaviour so only OnHelp runs.
				HelpButtonClicked += (sender,e)=>{
					OnHelp.Invoke();
					e.Cancel=true;}; 
			}

			if(Menu_) PrepareContextMenu();
		}

		private void AboutC_Load(object sender,EventArgs e)
		{
		}

		private void AboutC_FormClosing(object sender,FormClosingEventArgs e)
		{
			tmUpdate.Stop();

			// Only a user close is turned into a hide; ReleaseResource sets closeReq so its own
			// Close goes through, and closes for other reasons are not cancelled.
			bool cancel=!closeReq && e.CloseReason==CloseReason.UserClosing;
			e.Cancel=cancel;
			if(cancel)
				Hide();
			DialogResult=DialogResult.None;
		}

		private void AboutC_KeyDown(object sender,KeyEventArgs e)
		{
			// KeyPreview is on, so these keys work whatever control has focus.
			switch(e.KeyData){
			case Keys.C | Keys.Control:
				CopyText(); e.Handled=true; break;
			case Keys.C | Keys.Control | Keys.Shift:
				CopyImage(); e.Handled=true; break;
			case Keys.Escape:
				if(EscapeClose){ Close(); } break;
			case Keys.F1:
				if(OnHelp!=null){ OnHelp.Invoke(); e.Handled=true; } break;
			}
		}

		//---------------------------------------------------------------------
		// 固定値処理
		//---------------------------------------------------------------------

		/// <summary>初回に呼ぶべき処理。</summary>
		internal static void Prepare(Process thisProc,R8 exceptTime)
		{
			// A Process passed in is borrowed; only one fetched here is marked for disposal by
			// ReleaseResource.
			thisProcessRelease= thisProc==null;
			thisProcess= thisProcessRelease? Process.GetCurrentProcess(): thisProc;

			//
			U8 ubitSys;
			NativeMethods.QueryUnbiasedInterruptTime(out ubitSys);
			// Subtracts the process age in 100 ns units from the current unbiased interrupt time
			// to estimate that counter at process start.
			U8 ubitNow= ubitSys - (U4)((Dt.Now-thisProcess.StartTime).TotalSeconds*1e7);
			ubitStart= ubitNow;

			I4 timeTill1;
			// Finds the first multiple of exceptTime after process start that is still in the
			// future, e.g. exceptTime 60 and a process started 150 s ago gives -90 s, -30 s, then
			// 30,000 ms at cnt 3; exceptTime must be positive.
			for(I4 cnt=1;;cnt++){
				timeTill1= (I4)(thisProcess.StartTime.AddSeconds(exceptTime*cnt) - Dt.Now).TotalMilliseconds;
				if(timeTill1>0) break;
			}
			// One-shot timer: when it fires it stores the CPU time used so far for the
			// except-first figure, then releases itself.
			Timer=new System.Timers.Timer{Interval=timeTill1,AutoReset=false};
			Timer.Elapsed += (sender,e)=>{
				CpuTimeFirstDate=Dt.Now;
				CpuTimeFirst=thisProcess.TotalProcessorTime;
				ReleaseTimer(); };
			Timer.Start();
		}

		/// <summary>最初の CPU 時間表示経過を使わないとき</summary>
		internal static void CancelExceptFirstIf()
		{
			// If the timer has not fired yet, CpuTimeFirst stays zero and the except-first part is
			// never shown.
			ReleaseTimer();
		}

		/// <summary>設定ファイル群情報を「このアプリについて」に設定する
		/// 各ファイルの状態は下欄に表示される 設定ファイル (&S) ﾒﾆｭｰから
		/// クリップボードに名前をコピーして貼り付けできる。</summary>
		internal static void SetSettings(St dir,CStgsFile[] files,Bo fix)
		{
			// Replaces earlier settings info; fixed text is captured only if MakeFixed runs
			// afterwards, otherwise the first refresh builds it.
			Stgs=new SettingsSet{
				Directory=dir,
				Files=files,
				Fixed=fix,
			};
		}

		/// <summary>設定ファイルを「このアプリについて」に設定する 設定ファイル (&S)
		/// ﾒﾆｭｰからクリップボードに名前をコピーして貼り付けできる。</summary>
		internal static void SetSettings(St path,Bo read,Bo fix)
		{
			// The path is split into folder and file name, so a bare file name leaves an empty
			// folder.
			CStgsFile[] files={new CStgsFile{Name=Path.GetFileName(path),Read=read}};
			Stgs=new SettingsSet{
				Directory=Path.GetDirectoryName(path),
				Files=files,
				Fixed=fix,
			};
		}

		/// <summary>設定ファイルに関する文字列を作る。</summary>
		private static St StgsStr()
		{
			// Returns null when nothing is registered; otherwise returns a header line plus one
			// indented line per file.
			if(Stgs==null || Stgs.Files==null) return null;
			St r="Settings: "+Stgs.Directory+"\\\r\n";
			foreach(CStgsFile stf in Stgs.Files){
				St msg;
				St path=Path.Combine(Stgs.Directory,stf.Name);
				try {
					FileInfo fi=new FileInfo(path);
					// Each file gets one of four tails: last write time and size when read (2048
					// bytes shows 2.00 KB), a pending-update note when unread, a to-be-created
					// note when absent, or the exception message if inspecting it fails.
					if(fi.Exists) {
						if(stf.Read){
							float size=fi.Length/1024f;
							msg=St.Format(", Last write: {0:yyyy/MM/dd HH:mm}, Size: {1:#,0.00} KB",
															fi.LastWriteTime,size);
						}
						else
							msg="（未読み込み、内容更新予定）";
					} else
						msg="（作成予定）";
				} catch(Ex ex) {
					msg=" "+ex.Message;
				}

				r+="    "+Path.GetFileName(path)+msg+"\r\n";
			}
			return r;
		}

		/// <summary>変更されない「このアプリについて」ダイアログ フォーム
		/// 横幅を決める laFixed.Text に文字列を与えて固定する。</summary>
		internal static void MakeFixed(St title,St desc,St conf,Nullable<Dt> build)
		{
			Version os=Env.OSVersion.Version;

			// Loads the assembly only when at least one value must come from its attributes.
			Assembly assem=title==null || desc==null || conf==null || !build.HasValue?
							 Assembly.GetExecutingAssembly(): null;
			if(title==null)
				title=((AssemblyTitleAttribute) Attribute.GetCustomAttribute(
									assem,typeof(AssemblyTitleAttribute))).Title;
			if(desc==null)
				desc= ((AssemblyDescriptionAttribute) Attribute.GetCustomAttribute(
								 assem,typeof(AssemblyDescriptionAttribute))).Description;
			if(conf==null)
				conf= ((AssemblyConfigurationAttribute) Attribute.GetCustomAttribute(
						 assem,typeof(AssemblyConfigurationAttribute))).Configuration;
			if(!build.HasValue)
				build= Util.dtBuildDateTime(assem);

			//
			long[] ts=GetSystemProcessorCycleTimeInfo();
			coreCount= ts!=null? ts.Length: Env.ProcessorCount;
			if(coreCount==0) coreCount=1;

			// Leaves out the description and its blank line when desc is null or empty.
			partFixed=
				Application.ProductName+" "+title+"\r\n\r\n"+
				(desc==null || desc==""? null: desc+"\r\n\r\n")+
				"Version: "+Application.ProductVersion+
				", Configuration: "+conf+", "+
				St.Format("Build: {0:yyyy/MM/dd HH:mm}\r\n",build.Value)+
				St.Format("Windows: {0}.{1} {2} {3}\r\n",os.Major,os.Minor,os.Build,os.MajorRevision)+
				St.Format("Logical processors: {0}",coreCount);

			// Freezes the settings text here only when settings with at least one file are
			// registered and marked Fixed.
			partFixedStgs=Stgs!=null && Stgs.Files!=null && 0<Stgs.Files.Length && Stgs.Fixed?
									 StgsStr(): null;
		}

		//---------------------------------------------------------------------
		// other 大域  (オブジェクト生成・表示系が多い)
		//---------------------------------------------------------------------

		/// <summary>このアプリケーションについて ダイアログの表示</summary>
		internal static void Show(IWin32Window owner)
		{
			// Creates the instance on first use; the constructor stores it in About.
			if(About==null) new AboutC();
			About.ShowBody(owner);
		}

		/// <summary>値を更新してダイアログを表示する本体。
		/// 表示中ならフォーカスを戻す。</summary>
		internal void ShowBody(IWin32Window owner)
		{
			// If the dialog is already visible it is brought forward and the timer restarted;
			// otherwise VisibleChanged does that after Show.
			tmUpdate.Stop();	// 周期的更新のクリア
			UpdateValue();
			if(Visible){
				RaiseFocusStartUpdateTimerIf();
				return;
			}
			((Form)About).Show(owner);
		}

		/// <summary>このアプリケーションについて ダイアログの値更新</summary>
		internal void UpdateValue()
		{
			// busy blocks a nested refresh, e.g. a tick arriving while one runs.
			if(busy) return;

			//
			Bo addBusy=CpuTimeAdd.On && CpuTimeAdd.ShowExceptOverHead;

			// Stamped just before the body so that OverHeadProc can subtract it and record the
			// refresh cost; this happens only when the extra measurement is on and excludes
			// overhead.
			CpuTimeAdd.CpuTime=thisProcess.TotalProcessorTime;	// 追加測定用

			busy=true;
			UpdateValueBody();
			busy=false;

			if(addBusy) CpuTimeAdd.OverHeadProc();
		}

		/// <summary>値を取得して表示を更新する本体。</summary>
		private void UpdateValueBody()
		{
			// Lets a refresh work even when Prepare was never called; the fetched process is then
			// owned and disposed on release.
			if(thisProcess==null) {
				thisProcess=Process.GetCurrentProcess();
				thisProcessRelease=true;
			}

			Process proc=thisProcess;
			proc.Refresh();	// Process keeps its first readings until Refresh

			//
			St Byte(I8 val)
			{const R8 GB=1073741824D,MB=1048576D,KB=1024D;
				// Picks the largest unit below the value in steps of 1024, e.g. 1,536 gives 1.50
				// KB and 3,221,225,472 gives 3.00 GB.
				R8 by=val;
				return	by<KB?  St.Format("{0:#,0} B",by):
								by<MB?  (by/KB).ToString("#,0.00")+" KB":
								by<GB?  (by/MB).ToString("#,0.00")+" MB":
												(val/GB).ToString("#,0.00")+" GB";
			}

			// CPU 使用率
			St CpuPer(TimeSpan iz,TimeSpan ja){
				// CPU seconds divided by wall seconds and core count, e.g. 2 s over 100 s on 4
				// cores gives 0.50 %; values under 0.1 use two significant digits.
				R8 rt=iz.TotalSeconds/ja.TotalSeconds/coreCount*100;
				return rt<0.1? St.Format("{0:G2} %",rt): St.Format("{0:#,0.00} %",rt);
			}

			// 時刻
			DateTime dtNow=DateTime.Now;
			U8 ubitSys;
			NativeMethods.QueryUnbiasedInterruptTime(out ubitSys);

			// 時間 (起動後から実時間処理で使った時間)
			TimeSpan elap= dtNow-proc.StartTime;
			// Until a resume is counted, run time equals wall time; after one it comes from the
			// unbiased counter, and the difference is reported as suspended time.
			TimeSpan rtime= SuspendCount==0? elap: TimeSpan.FromSeconds((ubitSys-ubitStart)*1e-7);
			TimeSpan susp= elap-rtime;

			//
			TimeSpan fxtm=CpuTimeFirstDate-proc.StartTime;
			// Present only after the first-period timer has fired; it compares CPU time since that
			// point with run time since that point.
			St static1=
				CpuTimeFirst==TimeSpan.Zero? null:
				St.Format(", except first {0:#,0} s: ",fxtm.TotalSeconds)+
					CpuPer(CpuTimeAdd.CpuTime-CpuTimeFirst,rtime-fxtm);

			// Suspend info appears only after a resume; the count is added from the second resume
			// on.
			St suspInfo=SuspendCount==0? null:
					"Run time: "+Util.SpanStr(rtime,null,2)+
					", Suspend: "+Util.SpanStr(susp,null,2)+
					(SuspendCount!=1? St.Format(" ({0:#,0} times)",SuspendCount): null)+"\r\n";

			// Main Wnd Hwnd
			Dp dph=proc.MainWindowHandle;
			// Left out when the process has no main window.
			St hwnd= dph==Dp.Zero? null: ", Main hwnd: 0x"+dph.ToString("X");

			// GUI リソース数
			{U4[] counts={0,0};
				// The GUI object total adds both counters only when the query reports success;
				// otherwise it is left out.
				Bo comma2=Util.GetGuiResourcesCount(ref counts);
				St gui_res=comma2?  St.Format(", GUI objects: {0:#,0}",counts[0]+counts[1]): "";
				//
				string proc_id=St.Format("Process ID: 0x{0:X} ({1:#,0})",proc.Id,proc.Id);

				// CopyText stamps the copied text with this read time.
				aboutDate=DateTime.Now;

				laVar.Text= St.Format("\r\nStarted: {0:yyyy/MM/dd HH:mm:ss} ({1} ago)\r\n",
																			proc.StartTime,Util.SpanStr(elap,null,2))
					+suspInfo
					+"CPU time: "+Util.SpanStr(proc.TotalProcessorTime,null,2)
					+", average: "+CpuPer(CpuTimeAdd.CpuTime,rtime)
					+static1+"\r\n"
					+"Private: "+Byte(proc.PrivateMemorySize64)
					+", Virtual: "+Byte(proc.VirtualMemorySize64)
					+", WS: "+Byte(proc.WorkingSet64)+"\r\n"
					+St.Format("Modules: {0:#,0}, Threads: {1:#,0}, ",
										 proc.Modules.Count,proc.Threads.Count)
									+St.Format("Handles: {0:#,0}",proc.HandleCount)
									+gui_res+"\r\n"
									+proc_id+hwnd;
			}

			// CPU 時間追加測定の情報
			laCpuAdd.Visible=CpuTimeAdd.On;
			// The extra-measurement label goes below laVar and reports CPU use since
			// CpuTimeAdd.Start.
			if(CpuTimeAdd.On) {
				laCpuAdd.Top=laVar.Bottom;
				Ts inUp=dtNow-CpuTimeAdd.DateStart;
				Ts addCpu=proc.TotalProcessorTime-CpuTimeAdd.CpuTimeStart,
					 nOver; // 値更新分を引いたCPU時間
				St static2=null;
				// Overhead details need at least one recorded refresh; when more refreshes ran
				// than are kept, an ellipsis marks the dropped older ones.
				if(CpuTimeAdd.ShowExceptOverHead && 0<CpuTimeAdd.OverHeadCount){
					St overs=null;
					if(0<CpuTimeAdd.OverHeads.Count) {
						overs= St.Format("count {0}: ",CpuTimeAdd.OverHeadCount)+
									(CpuTimeAdd.OverHeadCount>CpuTimeAdd.NumShowOverHeads?" ..., ":null);
						for(I4 i1=0;i1<CpuTimeAdd.OverHeads.Count;i1++) {
							// Ticks divided by 1e4 give milliseconds, e.g. 25,000 ticks shows
							// 2.50.
							overs+= (i1==0? null: ", ")+St.Format("{0:0.00}",CpuTimeAdd.OverHeads[i1]/1e4);
						} // end of for i1
						overs+=" ms";	// 長さ 10_000_000/秒 の単位
					}
					// Removes the summed refresh cost from the CPU time added since the start.
					nOver=addCpu.Subtract(TimeSpan.FromTicks(CpuTimeAdd.OverHeadSum));
					static2=", except over head: "+Util.SpanStr(nOver,null,2)+", "+CpuPer(nOver,inUp)+"\r\n"+overs;
				} // end of if ShowExceptOverHead
				laCpuAdd.Text=St.Format("\r\nCPU 時間追加測定開始: {0:yyyy/MM/dd HH:mm:ss} ",CpuTimeAdd.DateStart)+
											"("+Util.SpanStr(inUp,null,2)+" ago)\r\n"+
											"CPU time: "+Util.SpanStr(addCpu,null,2)+
											", average: "+CpuPer(addCpu,inUp)+
											static2;
			} // end of if CpuTimeAdd.On

			Bo si;	// Stgs!=null && 0<Stgs.Files.Length
			laStgs.Visible= si=IsStgs;
			if(si){
				// The settings label goes below whichever label is last.
				laStgs.Top= CpuTimeAdd.On?  laCpuAdd.Bottom: laVar.Bottom;
				// Unfixed settings text is rebuilt on every refresh; fixed text is filled only
				// once, while the label is still empty, preferring the copy frozen by MakeFixed.
				if(!Stgs.Fixed || laStgs.Text==""){
					St stgsText=Stgs.Fixed && partFixedStgs!=null?
															partFixedStgs: StgsStr();
					if(Stgs.Fixed && partFixed==null) partFixedStgs=stgsText;
					laStgs.Text="\r\n"+stgsText;
				}
			}
			// Must run after all label texts are set, because layout uses their autosized edges.
			SetSizeAndBtLocation();
		}

		//---------------------------------------------------------------------
		// 解放系
		//---------------------------------------------------------------------

		/// <summary>Timer オブジェクトの解放</summary>
		private static void ReleaseTimer()
		{
			// Taken once, so the timer's own thread and the UI thread never release it both.
			var timer=System.Threading.Interlocked.Exchange(ref Timer,null);
			// A second call, or a call after the timer fired, finds null and does nothing.
			if(timer==null) return;
			timer.Stop();
			timer.Dispose();
		}

		/// <summary>オブジェクトの解放を行う</summary>
		internal static void ReleaseResource()
		{
			// Hooks are cleared so the disposed form keeps no caller delegates.
			if(About!=null){
				OnHelp=null;
				WndProcPre=null;
				WndProcPost=null;
				//
				About.closeReq=true;
				// closeReq is set first so FormClosing lets this close through instead of hiding.
				About.Close();
				About.Dispose();
				About=null;
			}

			if(Timer!=null)
				ReleaseTimer();

			// Disposes the process only when this class fetched it itself.
			if(thisProcessRelease && thisProcess!=null){
				thisProcess.Dispose();
				thisProcess=null;
			}
		}

		/// <summary>
		/// Queries the cpu cycle time used on each core.
		/// </summary>
		/// <returns>An array of longs, one position for each core, or null if the operation failed.</returns>
		internal static long[] GetSystemProcessorCycleTimeInfo()
		{
			// Starts with one SizeOfLong slot per logical processor.
			I4 arraySize = Env.ProcessorCount * NativeMethods.SizeOfLong;
			I4 limiter = 0;
			I4 totalBytesWritten;
			Dp buffer;
			NativeMethods.NTSTATUS result;

			while (true)
			{

				// Each pass allocates a fresh buffer, which finally frees on retry as well as on
				// return.
				buffer = Marshal.AllocHGlobal(arraySize);
				try
				{
					// Asks for information class 108; on a size error the needed length comes back
					// in totalBytesWritten.
					result = NativeMethods.NtQuerySystemInformation(
						108, buffer,
						arraySize, out totalBytesWritten);

					if (result == NativeMethods.NTSTATUS.InfoLengthMismatch ||
					    result == NativeMethods.NTSTATUS.BufferTooSmall)
					{
						// A length mismatch retries with the reported size and gives up with null
						// after 1000 tries.
						if(++limiter>1000)
							return null;
						// resize the array and prepare to retry
						arraySize = totalBytesWritten;
						continue;
					}

					// Any other status with the high bit set is an NTSTATUS error and yields null.
					if ((uint)result >= 0x80000000u)
					{
						return null;
					}

					// The entry count comes from the buffer size, so a resized buffer gives as
					// many entries as were reported.
					I4 numberOfCores = arraySize / NativeMethods.SizeOfLong;
					long[] cpuTimeInfo=new long[numberOfCores];
					for (limiter = 0; limiter < numberOfCores; limiter++)
					{
						cpuTimeInfo[limiter]=Marshal.ReadInt64(buffer, NativeMethods.SizeOfLong*limiter);
					}
					return cpuTimeInfo;
				}
				finally
				{
					Marshal.FreeHGlobal(buffer);
				}
			}
		}

		//---------------------------------------------------------------------
		// イベント処理系
		//---------------------------------------------------------------------

		/// <summary>値自動更新周期ﾀｲﾏｰﾀｲﾑｱｳﾄ</summary>
		private void TmUpdateTick(object sender,EventArgs e)
		{
			// Runs on the UI thread, so it cannot overlap a menu or button refresh.
			UpdateValue();
		}

		/// <summary>設定ファイル情報を表示する必要があるか。</summary>
		private static Bo IsStgs {get {return Stgs!=null && Stgs.Files!=null && 0<Stgs.Files.Length;}}

		/// <summary>このアプリケーションについて ダイアログ
		/// フォームの大きさと [OK]ボタンの位置を再設定する。</summary>
		private void SetSizeAndBtLocation()
		{
			// Width is the widest visible label and height reaches below the lowest one.
			Bo si2= IsStgs;	// Stgs!=null && 0<Stgs.Files.Length;

			I4 right= Math.Max(laFixed.Right,laVar.Right);
			if(si2) right= Math.Max(right,laStgs.Right);
			if(CpuTimeAdd.On) right= Math.Max(right,laCpuAdd.Right);

			// Close sits 10 px in from the right edge and update 20 px left of it, e.g. right 300
			// with 75 px buttons gives x 215 and 120 and a client width of 310.
			I4 x=right-btClose.Width-10;
			I4 y=(si2? laStgs: CpuTimeAdd.On? laCpuAdd: laVar).Bottom+10+5;

			btClose.Location=new DrawPnt(x,y);
			btUpdate.Location=new DrawPnt(x - btUpdate.Width - 10 - 10, y);

			ClientSize=new Size(right+10,btClose.Bottom+10);
		}

		private void BtOkClick(object sender,EventArgs e)
		{
			this.Close();	// OK も閉じるにしている。
		}

		/// <summary>コンテキストメニュー関連の ContextMenuStrip やそれに
		///  付属するｲﾍﾞﾝﾄ のインスタンス化・構成</summary>
		private void PrepareContextMenu()
		{
			// Giving the strip to components lets Dispose free it with the form.
			if(components==null)
				components= new System.ComponentModel.Container();
			cms=new System.Windows.Forms.ContextMenuStrip(components);

			ContextMenuStrip=cms;

			cms.SuspendLayout();

			//
			var tCopy=new ToolStripMenuItem("コピー (&C)");
			tCopy.ToolTipText="文字列をクリップボードにコピー\r\n"+
												"します。Shift を押しながらでは\r\n"+
												"画像をコピーします。";

			var tPeriodic=new ToolStripMenuItem("周期的に値更新 (&P)");
			var tb=new ToolStripTextBox {AutoSize=false,Width=130};	// "更新周期(秒)：xxxx"
			tb.ToolTipText="値を変更して Enter を押すと値を\r\n"+
										 "読み取り、周期更新します。";
			// Enter closes the menu and applies the typed period; other keys pass through.
			tb.KeyPress += (sndr,ea)=>{
				if(ea.KeyChar!=0x0D) return;
				//
				cms.Close();
				ea.Handled=true;
				// Reads the number after the fixed prefix; the space FormatIntervalLabel adds is
				// accepted as leading white space and commas are allowed, so a 1,200 entry sets
				// 1,200,000 ms.
				string ih=tb.Text.Substring("更新周期(秒)：".Length);
				string iv="値が不正です。";
				I4 set_i;
				if(I4.TryParse(ih,System.Globalization.NumberStyles.Integer|System.Globalization.NumberStyles.AllowThousands,null,out set_i)){
					if(1<=set_i && set_i<=3600){
						Interval=	set_i*1000;
						return;
					}
					// Parsed values outside 1 to 3600 seconds get a range message, and unparsable
					// text gets the invalid-value message.
					iv=St.Format("値が範囲外です。\r\n範囲 {0:#,0} ～ {1:#,0}",1,3600);
				}
				MessageBox.Show(About,iv,Title,
													MessageBoxButtons.OK,MessageBoxIcon.Asterisk);}; 
			// If the prefix was damaged, the whole text is reset to the current period and the
			// caret moved to the end.
			tb.KeyUp += (sndr,ea)=>{
				if(tb.Text.StartsWith("更新周期(秒)：")) return;
				//
				void extracted()
				{
					string estr=FormatIntervalLabel();
					tb.Text=estr;
					tb.SelectionStart=estr.Length;
				} // end of local function extracted
				extracted();
			};

			var tUpdate=new ToolStripMenuItem("直ちに値更新 (&U)");

			//
			var tStgs=new ToolStripMenuItem("設定ファイル (&S)");
			if(!MenuMargin)
				((ToolStripDropDownMenu)tStgs.DropDown).ShowImageMargin=false;

			var tStgsCopy=new ToolStripMenuItem("パスをコピー (&C)");
			if(!MenuMargin)
				((ToolStripDropDownMenu)tStgsCopy.DropDown).ShowImageMargin=false;
			// Each per-file item carries its array index in Tag, set when the menu opens.
			tStgsCopy.DropDownItemClicked += (sender,e)=>{
				I4 index=(I4) e.ClickedItem.Tag;
				CopySettingsPath(Stgs.Files[index].Name); };

			var tStgsDir=new ToolStripMenuItem("フォルダを開く (&O)");
			tStgs.DropDownItems.Add(tStgsCopy);
			tStgs.DropDownItems.Add(tStgsDir);
			// With exactly one file the copy item has no sub-items, so clicking it copies that
			// file's path directly.
			tStgs.DropDownItemClicked += (sender,e)=>{
				ToolStripItem itm=e.ClickedItem;
				if(itm==tStgsCopy){
					if(Stgs.Files!=null && Stgs.Files.Length==1)
						CopySettingsPath(Stgs.Files[0].Name);
				}
				else if(itm==tStgsDir)
					OpenStgsDir();
			};

			//
			var tCpu=new ToolStripMenuItem("CPU 時間追加測定 (&A)");
			tCpu.ToolTipText="追加で開始時刻を基点に\r\n"+"CPU 時間を表示します。";
			var tCpuStart=new ToolStripMenuItem("測定開始 (&S)");
			tCpuStart.ToolTipText="Shift を押しながらでは解除。\r\n"+"測定中の場合は再開始。";
			var tCpuExcOh=new ToolStripMenuItem("値更新分を除いた値表示 (&W)");
			var tCpuShowOh=new ToolStripMenuItem("値更新分を表示 (&V)");
			tCpu.DropDownItems.AddRange(new ToolStripItem[]{tCpuStart
																			, tCpuExcOh, tCpuShowOh});
			tCpu.DropDownItemClicked += (sender,e)=>{
				Keys modKeys=ModifierKeys;
				ToolStripItem itm=e.ClickedItem;
				if(itm==tCpuStart){
					// Shift stops the measurement; otherwise it starts or restarts from now.
					if(modKeys==Keys.Shift) CpuTimeAdd.On=false;
					else CpuTimeAdd.Start();
				}
				else if(itm==tCpuExcOh){
					// A running measurement restarts so that sums and counts match the new mode.
					CpuTimeAdd.ShowExceptOverHead=!CpuTimeAdd.ShowExceptOverHead;
					if(CpuTimeAdd.On) CpuTimeAdd.Start();
				}
				else if(itm==tCpuShowOh){
					// Negating hides or shows the list while keeping its size; zero becomes the
					// default of 8, and the kept values are cleared whenever it is off.
					CpuTimeAdd.NumShowOverHeads= CpuTimeAdd.NumShowOverHeads!=0? -CpuTimeAdd.NumShowOverHeads: CpuTimeAdd.NumShowOverHeadsDefault;
					if(CpuTimeAdd.NumShowOverHeads<=0)
						CpuTimeAdd.OverHeads.Clear();
				}
			};

		var	t1=new ToolStripSeparator();
		var	t2=new ToolStripSeparator();
		var	tHelp=new ToolStripMenuItem(HelpText??"説明書を開く (&H)");
		cms.Items.AddRange(new ToolStripItem[]{tCopy
																				,t1
																				,tPeriodic,tb
																				,tUpdate
																				,t2
																				,tCpu,tStgs
																				,tHelp});

		cms.Opening += (sender,e)=>{
			// Cancel follows Menu_, and the items below are refreshed only when the menu really
			// opens.
			if(!(e.Cancel=!Menu_)){
				Bo si2=Stgs!=null && Stgs.Directory!=null;
				tStgs.Visible=si2;
				if(si2){
					CStgsFile[] fls=Stgs.Files;
					tStgsCopy.Enabled=fls!=null && 0<fls.Length;
					if(tStgsCopy.Enabled){
						tStgsCopy.DropDownItems.Clear();
						// Sub-items are rebuilt on every opening, and only when there are several
						// files.
						if(1<fls.Length){
							for(I4 i=0;i<fls.Length;i++){
								// The access key is the upper-cased first letter, or the 1-based
								// index when AccKeyNumber is set or the name is empty; only its
								// last character is used, so the 12th file gets 2.
								St name=fls[i].Name,
										 acckey= !AccKeyNumber && name!=null && 0<name.Length?
												name[0].ToString().ToUpper(): (i+1).ToString();
								tStgsCopy.DropDownItems.Add(
									St.Format("{0} (&{1})",name,acckey.Substring(acckey.Length-1,1)))
										.Tag=i;
							}
						} // end of if 1<fls.Length
					} // end of if tStgsCopy.Enabled

					tStgsDir.Enabled=Directory.Exists(Stgs.Directory);
				}

				tCpu.Visible=CpuTimeAdd.ShowMenu;
				if(CpuTimeAdd.ShowMenu){
					// Unchecked when off, checked when measuring with overhead removed,
					// indeterminate when measuring with overhead included.
					tCpu.CheckState= !CpuTimeAdd.On? CheckState.Unchecked:
													 CpuTimeAdd.ShowExceptOverHead? CheckState.Checked:
																															CheckState.Indeterminate;
					tCpuStart.Checked=CpuTimeAdd.On;
					tCpuExcOh.Checked=CpuTimeAdd.ShowExceptOverHead;
					tCpuShowOh.Checked=CpuTimeAdd.NumShowOverHeads>0;
				}

				// Checked means the period is positive, i.e. periodic refresh is on.
				Bo st2=0<Interval_;
				tPeriodic.Checked=st2;				
				tb.Text=FormatIntervalLabel();

				Bo so2=OnHelp!=null;
				tHelp.Visible=so2;
			}} ;

		//----------
		cms.ItemClicked += (sender,e)=>{
			// The periodic item negates Interval to switch refresh on or off with the same period;
			// the immediate item restarts the timer so the next tick is a full period away.
			Keys modKeys=ModifierKeys;
			ToolStripItem itm=e.ClickedItem;
			if(itm==tCopy){
				if(modKeys==Keys.Shift){ cms.Close(); CopyImage(); }
				else CopyText();
			}
			else if(itm==tPeriodic)
				Interval=-Interval_;
			else if(itm==tUpdate){
				tmUpdate.Stop();
				UpdateValue();
				if(0 < Interval_)
					tmUpdate.Start();
			}
			else if(itm==tHelp)
				OnHelp.Invoke();
		}; // end of ItemClicked

		cms.ResumeLayout();
		}

		private void CopyText()
		{
			// Builds a header of the title and read time, a dash line, then the fixed, variable
			// and, if shown, settings texts.
			St	sbl=this.Text.TrimStart(),
					pf=laFixed.Text,vs=laVar.Text,
					sbr=St.Format("{0} ({1:yyyy/MM/dd HH:mm:ss})",sbl,aboutDate),
					vl=pf+"\r\n"+vs+"\r\n"+
						(!IsStgs? null: laStgs.Text??"");

			// The dash line is as wide as the wider of header and body as measured by
			// Util.StringWidth.MaxCount.
			int w=Math.Max(
						Util.StringWidth.MaxCount(sbr),
						Util.StringWidth.MaxCount(vl));

			string result=sbr+"\r\n"+new string(
					'-',w)+"\r\n"+vl;
			try{
				// Clipboard failures are ignored, e.g. when another program holds it.
				Clipboard.SetText(result);
			} catch {
			}
		}

		private void CopyImage()
		{
			// Sends Alt+PrintScreen, which puts an image of the active window on the clipboard.
			SendKeys.Send("%{PRTSC}");
		}

		private void BtUpdateClick(object sender,EventArgs e)
		{
			UpdateValue();
		}

		/// <summary>このアプリのメッセージを処理するイベントハンドラ
		///  WndProcPre, WndProcPost 呼び出し処理</summary>
		[PermissionSet(SecurityAction.Demand,Name="FullTrust")]
		protected override void WndProc(ref Message msg)
		{
			// A Pre hook returning true swallows the message before the form handles it; the Post
			// hook sees each message that was not swallowed.
			if(WndProcPre!=null && WndProcPre.Invoke(ref msg))
				return;

			base.WndProc(ref msg);

			if(WndProcPost!=null)
				WndProcPost.Invoke(ref msg);
		}

		private void AboutC_VisibleChanged(object sender,EventArgs e)
		{
			// Focus and the periodic timer are resumed every time the form becomes visible,
			// including on a modal show.
			if(Visible){
				RaiseFocusStartUpdateTimerIf();
			}
		}

		/// <summary>モーダルで開く</summary>
		internal static DialogResult ShowDialog(IWin32Window owner)
		{
			if(About==null) new AboutC();
			return About.ShowDialogBody(owner);
		}

		internal DialogResult ShowDialogBody(IWin32Window owner)
		{
			tmUpdate.Stop();	// 周期的更新のクリア
			// WinForms refuses ShowDialog on an already visible form, so a modeless instance is
			// hidden first.
			if(Visible) Hide();
			UpdateValue();
			return base.ShowDialog(owner);
		}

		/// <summary>画面が開き自動更新が使われているときは周期設定
		/// 他画面に戻っていることがあるのでフォーカスを戻す</summary>
		private void RaiseFocusStartUpdateTimerIf()
		{
			// want to return focus
			Bo topMost=TopMost;
			// Flipping TopMost and back raises the window above others without leaving it topmost.
			TopMost=!topMost;
			TopMost=topMost;

			btClose.Focus();

			if(0<Interval_){
				tmUpdate.Interval=Interval_;
				tmUpdate.Start();
			}
		}

		internal static void SuspendResume(Bo suspend)
		{
			// On suspend only the pending first-period timer is dropped.
			if(suspend){
				CancelExceptFirstIf();
				return;
			}

			//
			if(CpuTimeAdd.On)
				CpuTimeAdd.Start();

			// A nonzero count makes later refreshes measure run time from the unbiased counter.
			SuspendCount++;
		}

		/// <summary>設定ファイルのフォルダを開く。</summary>
		private static bool OpenStgsDir()
		{
			// Returns false when no existing folder is known or Explorer cannot be started.
			if(Stgs==null || Stgs.Directory==null || !Directory.Exists(Stgs.Directory))
				return false;

			St args=Stgs.Directory;
			if(Stgs.Files!=null && 0<Stgs.Files.Length){
				// If the first file exists, Explorer opens with it selected; otherwise it just
				// opens the folder.
				St path=Path.Combine(Stgs.Directory,Stgs.Files[0].Name);
				if(File.Exists(path))
					args="/select,\""+path+"\"";
			}

			string exe=Path.Combine(Env.GetFolderPath(Env.SpecialFolder.Windows),"explorer.exe");
			try{
				Process.Start(exe,args).Dispose();
			} catch
			{
				return false;
			}
			return true;
		}

		/// <summary>更新周期メニュー欄の文字列を作る。</summary>
		internal static string FormatIntervalLabel()
		{
			// Shows the period in whole seconds without sign, e.g. -10000 gives 10 and 1500 gives
			// 1.
			return St.Format("{0} {1:#,0}","更新周期(秒)：",Math.Abs(Interval_/1000));
		}

		internal static void CopySettingsPath(string name)
		{
			St path=Path.Combine(Stgs.Directory,name);
			// Paths with a space are quoted so they paste as one argument.
			if(-1!=path.IndexOf(' '))
				path="\""+path+"\"";

			try{
				Clipboard.SetText(path);
			} catch
			{
			}
		}

		/// <summary>ﾘｿｰｽを使っているオブジェクトは Dispose させます</summary>
		protected override void Dispose(bool disposing )
		{
			// components holds tmUpdate and the context menu strip.
			if(disposing && components!=null ){
				components.Dispose(); // コンテキストメニュー
			}

			base.Dispose( disposing );
		}

		//---------------------------------------------------------------------
		// 入れ子の型
		//---------------------------------------------------------------------

		/// <summary>設定ファイル 1 つの情報</summary>
		internal class CStgsFile
		{
			internal string Name;	// ファイル名
			internal bool Read;		// 読み込んだか
		}

		/// <summary>設定ファイル群の情報</summary>
		internal class SettingsSet
		{
			internal string Directory;		// フォルダ
			internal CStgsFile[] Files;		// ファイル群
			internal bool Fixed;			// 表示を固定するか
		}

		/// <summary>CPU 時間追加測定</summary>
		internal static class CpuTimeAdd
		{
			internal static Bo On;					// 測定中
			internal static Dt DateStart;			// 測定開始時刻
			internal static Ts CpuTime;				// 値更新開始時の CPU 時間
			internal static I8 OverHeadSum;			// 値更新分の合計 (ticks)
			internal static I4 OverHeadCount;		// 値更新分の回数
			internal const int NumShowOverHeadsDefault=8;// 追加測定で過負荷分の数の既定値

			internal static Bo ShowMenu=true;							// メニュー表示
			internal static Ts CpuTimeStart=Ts.Zero;					// 測定開始時の CPU 時間
			internal static Bo ShowExceptOverHead=true;					// 値更新分を除いた値表示
			internal static I4 NumShowOverHeads=NumShowOverHeadsDefault;	// 表示する値更新分の数
			internal static List<long> OverHeads=new List<long>();		// 値更新分 (ticks)

			/// <summary>測定を (再) 開始する。</summary>
			internal static void Start()
			{
				On=true;
				DateStart=Dt.Now;
				CpuTimeStart=thisProcess.TotalProcessorTime;
				OverHeadSum=0;
				OverHeadCount=0;
				OverHeads.Clear();
			}

			/// <summary>値更新で使った CPU 時間を記録する。</summary>
			internal static void OverHeadProc()
			{
				// Records CPU time used since the stamp taken in UpdateValue and keeps only the
				// latest NumShowOverHeads values, e.g. a 9th entry with a limit of 8 drops the
				// oldest one.
				I8 over=(thisProcess.TotalProcessorTime-CpuTime).Ticks;
				OverHeadSum+=over;
				OverHeadCount++;
				if(0<NumShowOverHeads){
					OverHeads.Add(over);
					I4 excess=OverHeads.Count-NumShowOverHeads;
					if(0<excess)
						OverHeads.RemoveRange(0,excess);
				}
			}
		}

		//---------------------------------------------------------------------
		// ここから：コンポーネント デザイナで生成されたコード（変更禁止）
		//---------------------------------------------------------------------

		// (Initialize Component) フォームの起動時に Windows フォーム デザイナが必要としているメソッド
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer tmUpdate;
		internal System.Windows.Forms.Button btClose;
		internal System.Windows.Forms.Label laFixed;
					// あらかじめ変数として決まっている文字
		internal System.Windows.Forms.Label laVar;
		internal System.Windows.Forms.Label laStgs;
		internal System.Windows.Forms.Button btUpdate;
		internal System.Windows.Forms.Label laCpuAdd;

		/// <summary>
		/// The positions set here are only starting values; the constructor and
		/// SetSizeAndBtLocation move labels and buttons at runtime.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.btClose = new System.Windows.Forms.Button();
			this.laFixed = new System.Windows.Forms.Label();
			this.tmUpdate = new System.Windows.Forms.Timer(this.components);
			this.laVar = new System.Windows.Forms.Label();
			this.laStgs = new System.Windows.Forms.Label();
			this.btUpdate = new System.Windows.Forms.Button();
			this.laCpuAdd = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btClose
			// 
			this.btClose.AutoSize = true;
			this.btClose.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.btClose.Location = new System.Drawing.Point(190, 97);
			this.btClose.MinimumSize = new System.Drawing.Size(75, 25);
			this.btClose.Name = "btClose";
			this.btClose.Size = new System.Drawing.Size(75, 25);
			this.btClose.TabIndex = 3;
			this.btClose.Text = "閉じる(&C)";
			this.btClose.UseVisualStyleBackColor = true;
			this.btClose.Click += new System.EventHandler(this.BtOkClick);
			// 
			// laFixed
			// 
			this.laFixed.AutoSize = true;
			this.laFixed.Location = new System.Drawing.Point(10, 20);
			this.laFixed.Name = "laFixed";
			this.laFixed.Size = new System.Drawing.Size(0, 12);
			this.laFixed.TabIndex = 0;
			// 
			// tmUpdate
			// 
			this.tmUpdate.Tick += new System.EventHandler(this.TmUpdateTick);
			// 
			// laVar
			// 
			this.laVar.AutoSize = true;
			this.laVar.Location = new System.Drawing.Point(10, 32);
			this.laVar.Name = "laVar";
			this.laVar.Size = new System.Drawing.Size(0, 12);
			this.laVar.TabIndex = 1;
			// 
			// laStgs
			// 
			this.laStgs.AutoSize = true;
			this.laStgs.Location = new System.Drawing.Point(10, 44);
			this.laStgs.Name = "laStgs";
			this.laStgs.Size = new System.Drawing.Size(0, 12);
			this.laStgs.TabIndex = 2;
			// 
			// btUpdate
			// 
			this.btUpdate.AutoSize = true;
			this.btUpdate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.btUpdate.Location = new System.Drawing.Point(100, 97);
			this.btUpdate.MinimumSize = new System.Drawing.Size(75, 25);
			this.btUpdate.Name = "btUpdate";
			this.btUpdate.Size = new System.Drawing.Size(75, 25);
			this.btUpdate.TabIndex = 4;
			this.btUpdate.Text = "値更新(&R)";
			this.btUpdate.UseVisualStyleBackColor = true;
			this.btUpdate.Click += new System.EventHandler(this.BtUpdateClick);
			// 
			// laCpuAdd
			// 
			this.laCpuAdd.AutoSize = true;
			this.laCpuAdd.Location = new System.Drawing.Point(10, 66);
			this.laCpuAdd.Name = "laCpuAdd";
			this.laCpuAdd.Size = new System.Drawing.Size(0, 12);
			this.laCpuAdd.TabIndex = 5;
			// 
			// AboutC
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(280, 130);
			this.Controls.Add(this.laCpuAdd);
			this.Controls.Add(this.btUpdate);
			this.Controls.Add(this.laStgs);
			this.Controls.Add(this.laVar);
			this.Controls.Add(this.laFixed);
			this.Controls.Add(this.btClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutC";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "AboutC";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AboutC_FormClosing);
			this.Load += new System.EventHandler(this.AboutC_Load);
			this.VisibleChanged += new System.EventHandler(this.AboutC_VisibleChanged);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AboutC_KeyDown);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	} // end of class AboutC
	//-------------------------------------------------------------------------
}
