/*
 * Checks the number on the bin's icon, the free icon's size and place, the old-deletion and
 * free-space flags and the free icon's keys. Each test fills the shared fake bin through Bin, then
 * runs the form's code on its UI thread through App.Do and App.Get and reads private fields
 * through App.Field. Settings a test changes are put back inside the same UI-thread step.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace RecycleBinC.Tests
{
	/// <summary>
	/// Classes in one xUnit collection never run in parallel, which these need because they all
	/// drive one form and one bin.
	/// </summary>
	[Collection("App")]
	public class IconTests
	{
		/// <summary>
		/// Runs a fresh query first, so the number reflects what Bin holds now, then passes "M" as
		/// the text for "many" and iMany as its limit.
		/// </summary>
		private static string Number(IconNum eNum, int iMany = 1000, bool bDiv = false)
		{
			return App.Get(() => {
				App.Form.QueryAndSetNotify();
				var args = new object[] { eNum, iMany, "M", bDiv, false, false };
				// The method is a private instance one, hence these binding flags; if it were
				// renamed, GetMethod would return null and Invoke would throw.
				return (string)typeof(ufRecycleBinC).GetMethod("sIconNumber", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
					.Invoke(App.Form, args);
			});
		}

		[Fact]
		public void IconNumberModes()
		{
			Bin.Clear();
			// With 3 MiB deleted 9 days ago and 2 MiB 3 hours ago, the expected texts are 2 items,
			// 3 + 2 = 5 MiB, 9 days since the oldest deletion and 3 hours since the newest.
			Bin.Add("/tmp/rbc-test/a.bin", 3 * 1048576, DateTime.Now.AddDays(-9));
			Bin.Add("/tmp/rbc-test/b.bin", 2 * 1048576, DateTime.Now.AddHours(-3));
			Assert.Equal("2", Number(IconNum.Items));
			Assert.Equal("5", Number(IconNum.Size1M));
			Assert.Equal("9", Number(IconNum.PastDay));
			Assert.Equal("3", Number(IconNum.PastLastHour));
			// At or above the "many" limit the text is the many text, unless dividing by ten brings
			// it below.
			Assert.Equal("M", Number(IconNum.Size1M, 5));
			// With the limit at 5, the 5 MiB must come out as 1, not 0, once divided.
			Assert.Equal("1", Number(IconNum.Size1M, 5, true));
			// The first drive's capacity is not known (see README).
			Assert.Null(Number(IconNum.SizePer));
		}

		[Fact]
		public void EmptyBinShowsNoNumber()
		{
			Bin.Clear();
			App.Do(() => { App.Form.QueryAndSetNotify(); App.Form.UpdateIcon(true); });
			// A null sIconNum means no number is drawn on an empty bin.
			Assert.Null(App.Field<string>(App.Form, "sIconNum"));
		}

		[Fact]
		public void FreeIconShowsTheBinAtItsSize()
		{
			Bin.Clear();
			Bin.Add("/tmp/rbc-test/a.txt", 10, DateTime.Now);
			App.Do(() => { App.Form.QueryAndSetNotify(); App.ShowFreeIcon(64, 200, 200); });
			Assert.True(App.Get(() => App.Form.Visible));
			Assert.Equal(new Size(64, 64), App.Get(() => App.Form.pbIcon.Size));
			Assert.Equal(new Point(200, 200), App.Get(() => App.Form.Location));
			// The free icon keeps a number of its own, apart from the tray icon's sIconNum.
			Assert.Equal("1", App.Field<string>(App.Form, "sIconNumFree"));
			App.HideFreeIcon();
			Assert.False(App.Get(() => App.Form.Visible));
		}

		[Fact]
		public void HereShowsTheIconLargeAndBringsItBack()
		{
			App.Do(() => { App.ShowFreeIcon(64, 100, 100); oHere.Here(); });
			// Right after Here the state is StartPause, so the large size is read before it
			// shrinks back.
			Assert.Equal(oHere.EState.StartPause, oHere.eState);
			// 30 % of the shorter side of the 1280 x 1024 screen, in the middle.
			Assert.Equal(new Size(307, 307), App.Get(() => App.Form.pbIcon.Size));
			// Once Here is back at Idle, the icon must have its 64 pixel size and its place at
			// 100, 100 again.
			App.WaitFor(() => oHere.eState == oHere.EState.Idle, 10);
			Assert.Equal(new Size(64, 64), App.Get(() => App.Form.pbIcon.Size));
			Assert.Equal(new Point(100, 100), App.Get(() => App.Form.Location));
			App.HideFreeIcon();
		}

		[Fact]
		public void WarningColoursFollowOldDeletionsAndFreeSpace()
		{
			Bin.Clear();
			// Six days old is enough to set bExistOld, and four days old is not, under the
			// settings these tests run with.
			Bin.Add("/tmp/rbc-test/a.txt", 10, DateTime.Now.AddDays(-6));
			App.Do(() => App.Form.QueryAndSetNotify());
			Assert.True(App.Form.bExistOld);
			Assert.False(App.Form.bExistFree);

			Bin.Clear();
			Bin.Add("/tmp/rbc-test/a.txt", 10, DateTime.Now.AddDays(-4));
			string sFree = Param.sExistFree;
			App.Do(() => {
				// Less than a thousand terabytes free on the drive.
				Param.sExistFree = "1000000 GB";
				App.Form.SetExist();
				App.Form.QueryAndSetNotify();
				// The free-space rule is put back and applied in the same UI-thread step, so no
				// query started by a timer sees the changed setting.
				Param.sExistFree = sFree;
				App.Form.SetExist();
			});
			// The flags keep the values the query computed, even after the setting is put back.
			Assert.False(App.Form.bExistOld);
			Assert.True(App.Form.bExistFree);
		}

		[Fact]
		public void KeysOnTheFreeIcon()
		{
			App.Do(() => App.Call(App.Form, "ufRecycleBinC_KeyDown", App.Form, new KeyEventArgs(Keys.I)));
			Assert.True(App.Get(() => ufRecycleBinC.oUfInfo.Visible));
			// Hidden again so that later tests start without the info window shown.
			App.Do(() => ufRecycleBinC.oUfInfo.Hide());
			App.Do(() => App.Call(App.Form, "ufRecycleBinC_KeyDown", App.Form, new KeyEventArgs(Keys.R)));
			Assert.True(App.Get(() => ufRecycleBinC.oUfSettings.Visible));
			App.Do(() => ufRecycleBinC.oUfSettings.Hide());
		}
	}
}
