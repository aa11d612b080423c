/*
 * Checks what a bin query counts and how the info window and the tray icon show it. Each test
 * fills the bin with Bin.Add, then runs QueryAndSetNotify on the UI thread and reads the totals in
 * the private oBinAll, or shows the info window and reads its text, place and style. The form, its
 * timers and the settings are shared by every test in the collection. So each changed setting is
 * put back in the same UI-thread step or in a finally.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace RecycleBinC.Tests
{
	[Collection("App")]
	public class MonitorTests
	{
		/// <summary>
		/// The query's dates carry no seconds, so the expected times are cut down the same way:
		/// 9:05:42.3 becomes 9:05:00.
		/// </summary>
		private static DateTime Minute(DateTime t) { return new DateTime(t.Year, t.Month, t.Day, t.Hour, t.Minute, 0); }

		[Fact]
		public void QueryCountsItemsSizeAndDeletionDates()
		{
			Bin.Clear();
			var now = DateTime.Now;
			Bin.Add("/tmp/rbc-test/a.txt", 100, now.AddDays(-3));
			Bin.Add("/tmp/rbc-test/b.txt", 2000, now.AddMinutes(-5));
			var all = App.Field<RecycleBinInfo>(App.Form, "oBinAll");
			// Read on the UI thread: a query that the program starts by itself (tmQuery's tick)
			// resets the totals there before it counts them again.
			var read = App.Get(() => { App.Form.QueryAndSetNotify(); return new { all.Info, all.DateMin, all.DateMax }; });
			// Two items of 100 and 2000 bytes give 2100; DateMin comes from the 3-day-old item and
			// DateMax from the 5-minute-old one.
			Assert.Equal(2UL, read.Info.uItems);
			Assert.Equal(2100UL, read.Info.uSize);
			Assert.Equal(Minute(now.AddDays(-3)), read.DateMin);
			Assert.Equal(Minute(now.AddMinutes(-5)), read.DateMax);
		}

		[Fact]
		public void AQueryThatFailsDoesNotStopTheNextOnes()
		{
			Bin.Clear();
			var mode = Param.eDriveMode;
			string spec = Param.sDriveSpec;
			// Set, queried and put back in one step on the UI thread, so that no query that the
			// program starts by itself (a timer tick) runs with the bad spec and ends its loop.
			Assert.NotNull(App.Get(() => {
				Param.eDriveMode = DriveMode.DriveSpec;
				// With the spec ",C" the query must throw: the returned exception has to be
				// non-null.
				Param.sDriveSpec = ",C";
				try { App.Form.QueryAndSetNotify(); return null; }
				catch (Exception x) { return x; }
				finally { Param.eDriveMode = mode; Param.sDriveSpec = spec; }
			}));
			// The next query still runs and counts the one new item, so the failure leaves nothing
			// broken behind it.
			Bin.Add("/tmp/rbc-test/a.txt", 100, DateTime.Now);
			Assert.Equal(1UL, App.Get(() => { App.Form.QueryAndSetNotify(); return App.Field<RecycleBinInfo>(App.Form, "oBinAll").Info.uItems; }));
		}

		[Fact]
		public void InfoWindowShowsTheBinAndHidesAfterItsTime()
		{
			Bin.Clear();
			Bin.Add("/tmp/rbc-test/a.txt", 100, DateTime.Now.AddHours(-2));
			// At a fixed place away from the mouse, so that nothing keeps it shown.
			Param.eInfoPos = InfoPos.Fixed;
			Param.iInfoPosX = Param.iInfoPosY = 400;
			App.Do(() => App.Form.ShowInfoResetHideTimer());
			// The place is taken when the window is shown, so the position mode can be put back
			// before the checks.
			Param.eInfoPos = InfoPos.TopLeft;
			Assert.True(App.Get(() => ufRecycleBinC.oUfInfo.Visible));
			Assert.Equal(new System.Drawing.Point(400, 400), App.Get(() => ufRecycleBinC.oUfInfo.oInfoForm.Location));
			string text = App.Field<string>(ufRecycleBinC.oUfInfo, "sInfo");
			Assert.Contains("ごみ箱 《 全ドライブ 》", text);
			Assert.Contains("1 項目", text);
			// The item was deleted 2 hours ago, so the text shows 2 hours.
			Assert.Contains("2 時間", text);
			// Nothing keeps the window shown, so its hide timer must hide it.
			App.WaitFor(() => !ufRecycleBinC.oUfInfo.Visible);
		}

		[Fact]
		public void InfoWindowOnTheDesktopStaysWhereItIsPut()
		{
			var info = ufRecycleBinC.oUfInfo;
			var desktop = Param.eInfoDesktop;
			try {
				// As the settings' OK sets the desktop mode.
				App.Do(() => { info.Hide(); Param.eInfoDesktop = EInfo.Desktop | EInfo.BottomMost; info.SetFormAndTitleBar(); });
				App.Do(() => App.Form.ShowInfoResetHideTimer());
				// Desktop mode turns on bInfoKeep and shows the info in the form without a shadow.
				Assert.True(Param.bInfoKeep);
				Assert.Same(info.oNoShadowForm, info.oInfoForm);
				// 7 pixels from the right and bottom of the working area.
				var screen = Screen.PrimaryScreen.WorkingArea;
				// For example, with a working area whose right edge is 1280 and a window 200 wide,
				// X is 1280 - 7 - 200 = 1073.
				Assert.Equal(new Point(screen.Right - 7 - info.oInfoForm.Width, screen.Bottom - 7 - info.oInfoForm.Height),
					App.Get(() => info.oInfoForm.Location));
				// The window must still be shown after a second, so no hide timer takes it away in
				// this mode.
				System.Threading.Thread.Sleep(1000);
				Assert.True(App.Get(() => info.Visible));
			} finally {
				App.Do(() => { info.Hide(); Param.bInfoKeep = false; Param.eInfoDesktop = desktop; info.SetFormAndTitleBar(); });
			}
		}

		[Fact]
		public void InfoWindowFollowsTheFontColoursAlignmentAndBorderSettings()
		{
			var info = ufRecycleBinC.oUfInfo;
			// All settings are set and applied in one UI-thread step, so nothing redraws the
			// window half changed.
			App.Do(() => {
				Param.bInfoKeep = true;
				Param.eInfoBorder = CheckState.Checked;
				Param.eAlignRight = CheckState.Checked;
				Param.oInfoBgColor = Color.LightYellow;
				info.SetFormAndTitleBar();
				info.SetPbInfoBorder();
				info.SetStringAlignment();
				info.SetFormBackAndTranspColor(true);
			});
			try {
				Assert.True(App.Get(() => info.bTitleBar));
				Assert.Equal(Param.eInfoStyle, App.Get(() => info.FormBorderStyle));
				Assert.Equal(BorderStyle.FixedSingle, App.Get(() => info.pbInfo.BorderStyle));
				// Right alignment shows up as StringAlignment.Far in the private string format.
				Assert.Equal(StringAlignment.Far, App.Field<StringFormat>(info, "oStrFormat").Alignment);
				Assert.Equal(Color.LightYellow, App.Get(() => info.pbInfo.BackColor));
			} finally {
				App.Do(() => {
				Param.bInfoKeep = false;
				Param.eAlignRight = CheckState.Unchecked;
				Param.oInfoBgColor = SystemColors.Control;
				info.SetFormAndTitleBar();
				info.SetPbInfoBorder();
				info.SetStringAlignment();
				info.SetFormBackAndTranspColor(true);
				});
			}
			// With bInfoKeep cleared and the form set up again, the title bar is gone.
			Assert.False(App.Get(() => info.bTitleBar));
		}

		[Fact]
		public void TrayIconShowsTheItemCount()
		{
			Bin.Clear();
			Bin.Add("/tmp/rbc-test/a.txt", 100, DateTime.Now);
			Bin.Add("/tmp/rbc-test/b.txt", 100, DateTime.Now);
			Bin.Add("/tmp/rbc-test/c.txt", 100, DateTime.Now);
			// UpdateIcon runs after the query, so the tray number reflects the three items just
			// added.
			App.Do(() => { App.Form.QueryAndSetNotify(); App.Form.UpdateIcon(true); });
			Assert.Equal("3", App.Field<string>(App.Form, "sIconNum"));
			Assert.True(App.Get(() => App.Form.niIcon.Visible));
		}
	}
}
