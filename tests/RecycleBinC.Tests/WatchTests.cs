/*
 * Drives the program inside the test process through the shared form App.Form: bin contents are
 * set with Bin.Clear and Bin.Add, members are reached by name with App.Field and App.Call, and
 * power events come from winstub_power_broadcast. The tests check the timers that keep the view
 * current, the bin size watch, the transparent colour taken from the screen under the free icon,
 * and the DPI and power handling. They share static state (App.Form, ufRecycleBinC.oUfInfo, the
 * wallpaper file, Param, RecycleBinC.DpiRaw), so several hide or restore what they changed before
 * they end.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

namespace RecycleBinC.Tests
{
	/// <summary>
	/// xUnit runs the tests of one collection one after another, which the shared form and static
	/// state need.
	/// </summary>
	[Collection("App")]
	public class WatchTests
	{
		/// <summary>
		/// Sends a power broadcast of the given type to the program; the tests expect 0 back.
		/// </summary>
		[DllImport("libwinstub.so")]
		private static extern int winstub_power_broadcast(int type);

		private static string Wallpaper { get { return ufRecycleBinC.sWallPaper; } }

		[Fact]
		public void AgoTimerRefreshesAtTheNextMinute()
		{
			Bin.Clear();
			// An item deleted three minutes ago makes the info show a relative time, which the
			// tmAgo timer refreshes within a minute (interval 100 to 60000 ms).
			Bin.Add("/tmp/rbc-test/a.txt", 10, DateTime.Now.AddMinutes(-3));
			App.Do(() => { App.Form.ShowInfoResetHideTimer(); });
			var timer = App.Field<System.Windows.Forms.Timer>(App.Form, "tmAgo");
			Assert.True(App.Get(() => timer.Enabled));
			Assert.InRange(App.Get(() => timer.Interval), 100, 60000);
			// The info window is hidden again so later tests start without it.
			App.Do(() => ufRecycleBinC.oUfInfo.Hide());
		}

		[Fact]
		public void UpdateRequeriesTheBin()
		{
			Bin.Clear();
			// The first query sees an empty bin; the item added afterwards only shows as "1 項目"
			// and icon number "1" if UpdateUfInfo queries again.
			App.Do(() => App.Form.QueryAndSetNotify());
			Bin.Add("/tmp/rbc-test/a.txt", 10, DateTime.Now);
			App.Do(() => App.Call(App.Form, "UpdateUfInfo"));
			Assert.Contains("1 項目", App.Field<string>(ufRecycleBinC.oUfInfo, "sInfo"));
			Assert.Equal("1", App.Field<string>(App.Form, "sIconNum"));
		}

		[Fact]
		public void BinSizeReadsTheMountedDrivesAndTheirCapacity()
		{
			var sizes = new Dictionary<char, RecycleBinSize.CBitBucketVolume>();
			RecycleBinSize.GetBinSize(false, null, sizes);
			Assert.True(sizes.ContainsKey('C'));
			Assert.Equal("{5f1e7c3a-9b2d-11e0-a1b2-806e6f6e6963}", sizes['C'].sGuid);
			Assert.True(sizes['C'].MaxCapacity > 0);
			Assert.Equal(0, sizes['C'].NukeOnDelete);
			// Excluding C leaves nothing.
			RecycleBinSize.GetBinSize(true, "C", sizes);
			Assert.Empty(sizes);
			// The watch of the sizes starts again after it was stopped.
			var watcher = typeof(RecycleBinSize).GetField("oThread", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
			App.Do(() => App.Form.QuerySizeAndSetNotify());
			RecycleBinSize.StopUpdateWhenChanged();
			Assert.True(((System.Threading.Thread)watcher.GetValue(null)).Join(10000));
			App.Do(() => App.Form.QuerySizeAndSetNotify());
			Assert.True(((System.Threading.Thread)watcher.GetValue(null)).IsAlive);
		}

		[Fact]
		public void TransparentColourIsTakenFromTheScreenUnderTheIcon()
		{
			Assert.NotNull(Wallpaper);
			// The screen's background shows the wallpaper (Mono paints it over when it starts).
			using (var display = Process.Start(new ProcessStartInfo("display", "-window root \"" + Wallpaper + "\"") { UseShellExecute = false }))
				display.WaitForExit();
			// A 32-pixel free icon at 600,500 on screen, where the wallpaper drawn by display lies
			// under it.
			App.Do(() => App.ShowFreeIcon(32, 600, 500));
			App.Do(() => App.Call(App.Form, "SetTranspColor", true));
			Color key = App.Get(() => App.Form.TransparencyKey);
			// The seeded wallpaper on the screen's background: a vertical gradient from #4a7fb0 to
			// #20405f, here about halfway down (#355f87).
			Assert.InRange(key.R, 0x35 - 4, 0x35 + 4);
			Assert.InRange(key.G, 0x5f - 4, 0x5f + 4);
			Assert.InRange(key.B, 0x87 - 4, 0x87 + 4);
			// The colour taken is used both as the form's BackColor and as oFreeIcon.oTranspKey.
			Assert.Equal(key, App.Get(() => App.Form.BackColor));
			Assert.Equal(key, oFreeIcon.oTranspKey);
			App.HideFreeIcon();
			// With the cursor asked for while it is hidden, the screen is still captured.
			using (var shot = Library.Util.CaptureWindow(new Rectangle(600, 500, 32, 32), true, out string error))
				Assert.NotNull(shot);
			// Icon pixels in the top rows of the sample are left out of the background colour.
			using (var sample = new Bitmap(32, 32)) {
				// The top 10 rows are red and the rest blue, so oGetBackColor must return blue.
				using (var g = Graphics.FromImage(sample)) {
					g.Clear(Color.Blue);
					g.FillRectangle(Brushes.Red, 0, 0, 32, 10);
				}
				Assert.Equal(Color.Blue.ToArgb(), App.Get(() => (Color)App.Call(App.Form, "oGetBackColor", sample)).ToArgb());
			}
		}

		[Fact]
		public void WindowOverTheIconIsAskedAbout()
		{
			App.Do(() => App.ShowFreeIcon(32, 0, 0));
			using (var other = Process.Start(new ProcessStartInfo("xmessage", "-geometry +0+0 window-in-the-way") { UseShellExecute = false })) {
				// Until the other program's window is there.
				for (int i = 0; i < 40 && !(App.LastMessage ?? "").Contains("xmessage"); i++) {
					// Each round cancels the previous dialog and asks again, up to 40 rounds of
					// 250 ms, until the message names the xmessage window.
					System.Threading.Thread.Sleep(250);
					App.Answer(DialogResult.Cancel);
					App.Do(() => App.Call(App.Form, "SetTranspColor", true));
				}
				other.Kill();
			}
			Assert.Contains("背景色取得範囲内にウインドウがあります。", App.LastMessage);
			Assert.Contains("xmessage", App.LastMessage);
			App.HideFreeIcon();
		}

		[Fact]
		public void ChangedWallpaperFileRestartsTheWallpaperTimer()
		{
			var timer = App.Field<System.Windows.Forms.Timer>(App.Form, "tmWallPaper");
			App.Do(() => timer.Stop());
			// The wallpaper file is changed in three ways, and the stopped timer must be running
			// again within the wait App.WaitFor is given.
			File.SetLastWriteTime(Wallpaper, DateTime.Now);
			File.AppendAllText(Wallpaper, "");
			using (var s = File.OpenWrite(Wallpaper)) s.SetLength(s.Length);
			App.WaitFor(() => timer.Enabled, 10);
		}

		[Fact]
		public void SuspendWritesTheIniAndResumeQueriesAgain()
		{
			string ini = Param.sPathIni;
			// The ini is deleted and the query timer stopped first, so the ini appearing shows the
			// write on suspend and the running timer shows the query on resume.
			if (File.Exists(ini)) File.Delete(ini);
			var query = App.Field<System.Windows.Forms.Timer>(App.Form, "tmQuery");
			App.Do(() => query.Stop());
			Assert.Equal(0, winstub_power_broadcast(4));   // PBT_APMSUSPEND
			App.WaitFor(() => File.Exists(ini));
			Assert.Equal(0, winstub_power_broadcast(0x12));   // PBT_APMRESUMEAUTOMATIC
			App.WaitFor(() => query.Enabled);
		}

		[Fact]
		public void DpiChangeAsksToRestart()
		{
			int raw = RecycleBinC.DpiRaw;
			var desktop = Param.eInfoDesktop;
			// A DPI value different from the program's own, with the info on the desktop, triggers
			// the restart question; Cancel is queued before the call that shows it.
			RecycleBinC.DpiRaw = 120;
			Param.eInfoDesktop = EInfo.Desktop;
			App.Answer(DialogResult.Cancel);
			App.Do(() => App.Form.UpdateUfInfoView(false));
			// Both values are put back right after the call so later tests see the original DPI
			// and info placement.
			RecycleBinC.DpiRaw = raw;
			Param.eInfoDesktop = desktop;
			Assert.StartsWith("ディスプレーの DPI（設定）変更を検知しました。", App.LastMessage);
			// Without the restart, the info is still updated afterwards.
			Bin.Clear();
			Bin.Add("/tmp/rbc-test/a.txt", 10, DateTime.Now);
			// sInfo is cleared so the check below only passes if the info was written again after
			// the cancelled restart.
			typeof(ufInfo).GetField("sInfo", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(ufRecycleBinC.oUfInfo, "");
			App.Do(() => { App.Form.QueryAndSetNotify(); App.Form.UpdateUfInfoView(false); });
			Assert.Contains("1 項目", App.Field<string>(ufRecycleBinC.oUfInfo, "sInfo"));
		}

		[Fact]
		public void ExplorerWatchPollsForTheDesktop()
		{
			// There is no Explorer desktop window here, so the watch keeps polling for one.
			Assert.True(App.Get(() => App.Field<System.Windows.Forms.Timer>(App.Form, "tmProcDt").Enabled));
		}
	}
}
