/*
 * Drives the context menu the way a user would: each helper rebuilds the items through
 * ctMenuStrip_Opening, then clicks one by the start of its text through ctMenuStrip_ItemClicked,
 * on the form's UI thread. Before a click, tests fill the bin with Bin.Add and queue message-box
 * answers with App.Answer. After it, they check the bin's remaining originals, restored files,
 * App.LastMessage or the stub's log. ufRecycleBinC.bMenuAll and the Param settings are shared by
 * all tests, so each test sets them back once it has used them.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace RecycleBinC.Tests
{
	[Collection("App")]
	public class MenuTests
	{
		/// <summary>
		/// Opening must run first because it builds the items from the current flags; OfType drops
		/// separators and anything else that is not a menu item.
		/// </summary>
		private static string[] Items()
		{
			return App.Get(() => {
				App.Form.ctMenuStrip_Opening(null, null);
				return App.Form.ctMenuStrip.Items.OfType<ToolStripMenuItem>().Select(i => i.Text).ToArray();
			});
		}

		/// <summary>Clicks the menu item with this text (its submenu item with that text when given).</summary>
		private static void Click(string text, string sub = null)
		{
			App.Do(() => {
				App.Form.ctMenuStrip_Opening(null, null);
				// Matching on the start of the text lets callers leave off the access key such as
				// "(&O)"; First throws if no item matches, which fails the test.
				var item = App.Form.ctMenuStrip.Items.OfType<ToolStripMenuItem>().First(i => i.Text.StartsWith(text));
				if (sub == null) {
					App.Form.ctMenuStrip_ItemClicked(App.Form.ctMenuStrip, new ToolStripItemClickedEventArgs(item));
				} else {
					var subItem = item.DropDownItems.OfType<ToolStripMenuItem>().First(i => i.Text.StartsWith(sub));
					// For a submenu item the sender is its parent item, not the strip.
					App.Form.ctMenuStrip_ItemClicked(item, new ToolStripItemClickedEventArgs(subItem));
				}
			});
		}

		private static string Log
		{
			// An unset WINSTUB_LOG or a missing file gives "", so a Contains check just stays
			// false until the stub has written its line.
			get { string f = Environment.GetEnvironmentVariable("WINSTUB_LOG"); return File.Exists(f) ? File.ReadAllText(f) : ""; }
		}

		[Fact]
		public void MenuShowsTheDefaultItemsOrAll()
		{
			Bin.Clear();
			Bin.Add("/tmp/rbc-test/a.txt", 10, DateTime.Now);
			// Opened from nothing, so without the transparent colour item of the free icon.
			typeof(ufRecycleBinC).GetField("oSourceControl", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(App.Form, null);
			var items = Items();
			Assert.Equal(new[] {
				"ごみ箱を開く(&O)", "古い削除を消す(&D)", "新しい削除を消す(&N)", "新しい削除を戻す(&W)", "最近の削除を戻す(&Z)",
				"ごみ箱を空にする(&E)", "ごみ箱のプロパティ(&P)", "ごみ箱情報を更新する(&U)",
				"全メニューを表示する(&A)", "設定画面を開く(&S)", "ヘルプ(&H)", "終了(&X)" }, items);
			// bMenuAll is cleared again before the asserts, so a failing assert does not leave the
			// full menu on for the next tests.
			ufRecycleBinC.bMenuAll = true;
			items = Items();
			ufRecycleBinC.bMenuAll = false;
			Assert.Contains("カスタマイズ(&C)", items);
			Assert.Contains("再起動(&R)", items);
			Assert.Contains("最古の削除を戻す(&G)", items);
			Assert.Contains("ごみ箱を個別に扱う(&I)", items);
		}

		[Fact]
		public void HelpItemsFollowTheirOwnFlags()
		{
			// With the version item off, the manual item shows at the top level under its own
			// text, and no help item is made.
			Param.baMenu[(int)CtMenu.Version] = false;
			var items = Items();
			Param.baMenu[(int)CtMenu.Version] = true;
			Assert.Contains("説明書を開く(&H)", items);
			Assert.DoesNotContain("このアプリについて(&V)", items);
			Assert.DoesNotContain("ヘルプ(&H)", items);
		}

		[Fact]
		public void OpenBinStartsExplorerOnTheBin()
		{
			Click("ごみ箱を開く");
			// WaitFor polls because the stub's log line may come after the click has returned.
			App.WaitFor(() => Log.Contains("explorer: window"));
		}

		[Fact]
		public void PropertiesGoThroughShellExecute()
		{
			Click("ごみ箱のプロパティ");
			App.WaitFor(() => Log.Contains("explorer: ごみ箱のプロパティ"));
		}

		[Fact]
		public void EmptyAsksAndEmptiesTheBin()
		{
			Bin.Clear();
			Bin.Add("/tmp/rbc-test/a.txt", 10, DateTime.Now);
			Bin.Add("/tmp/rbc-test/b.txt", 10, DateTime.Now);
			// Cancel first: the question is asked and both items stay; OK then empties the bin.
			App.Answer(DialogResult.Cancel);
			Click("ごみ箱を空にする");
			Assert.StartsWith("ごみ箱を空にします。", App.LastMessage);
			Assert.Equal(2, Bin.Count);
			App.Answer(DialogResult.OK);
			Click("ごみ箱を空にする");
			Assert.Equal(0, Bin.Count);
		}

		[Fact]
		public void ClearOldRemovesOnlyItemsDeletedBeforeTheAge()
		{
			Bin.Clear();
			Bin.Add("/tmp/rbc-test/old.txt", 10, DateTime.Now.AddDays(-3));
			Bin.Add("/tmp/rbc-test/new.txt", 10, DateTime.Now.AddHours(-5));
			// With 2 days as the age, the 3-day-old item goes and the 5-hour-old one stays.
			Click("古い削除を消す", "2 日間以上前");
			Assert.Equal(new[] { "/tmp/rbc-test/new.txt" }, Bin.Originals);
			// Nothing is older than a month.
			App.Answer();
			// Nothing is a month old, so nothing goes and the message says so.
			Click("古い削除を消す", "1 月間以上前");
			Assert.Equal("1月間以前に削除されたものはありません。", App.LastMessage);
		}

		[Fact]
		public void UndeleteNewRestoresItemsDeletedWithinTheAge()
		{
			// Bin.Folder gives a folder on disk, so File.Exists can find the restored file.
			string dir = Bin.Folder("undel");
			Bin.Clear();
			Bin.Add(dir + "/old.txt", 10, DateTime.Now.AddDays(-3));
			Bin.Add(dir + "/new.txt", 10, DateTime.Now.AddMinutes(-30));
			App.Answer(DialogResult.OK);
			// Only the item deleted 30 minutes ago is under the hour, so the message counts 1 item
			// and old.txt stays in the bin.
			Click("新しい削除を戻す", "1 時間未満");
			Assert.StartsWith("1時間未満に削除した 1 項目", App.LastMessage);
			Assert.True(File.Exists(dir + "/new.txt"));
			Assert.Equal(new[] { dir + "/old.txt" }, Bin.Originals);
		}

		[Fact]
		public void ClearNewAndUndeleteOldTakeTheOtherSide()
		{
			string dir = Bin.Folder("sides");
			Bin.Clear();
			Bin.Add(dir + "/old.txt", 10, DateTime.Now.AddDays(-3));
			Bin.Add(dir + "/new.txt", 10, DateTime.Now.AddMinutes(-30));
			// Clearing under 1 hour removes the 30-minute-old item and keeps the 3-day-old one.
			Click("新しい削除を消す", "1 時間未満");
			Assert.Equal(new[] { dir + "/old.txt" }, Bin.Originals);
			ufRecycleBinC.bMenuAll = true;
			App.Answer(DialogResult.OK);
			// This item is in the full menu only, hence bMenuAll; restoring the 3-day-old item
			// leaves the bin empty.
			Click("古い削除を戻す", "2 日間以上前");
			ufRecycleBinC.bMenuAll = false;
			Assert.Equal(0, Bin.Count);
			Assert.True(File.Exists(dir + "/old.txt"));
		}

		[Fact]
		public void UndeleteLastAsksForTheNewestAndRestoresIt()
		{
			string dir = Bin.Folder("last");
			Bin.Clear();
			Bin.Add(dir + "/old.txt", 10, DateTime.Now.AddDays(-3));
			Bin.Add(dir + "/new.txt", 10, DateTime.Now.AddMinutes(-30));
			// Cancel leaves the bin as it was.
			App.Answer(DialogResult.Cancel);
			Click("最近の削除を戻す");
			// The question names the newest item, new.txt, deleted 30 minutes ago.
			Assert.Contains(dir + "/new.txt", App.LastMessage);
			Assert.Equal(2, Bin.Count);
			App.Answer(DialogResult.Yes);
			Click("最近の削除を戻す");
			Assert.True(File.Exists(dir + "/new.txt"));
			Assert.Equal(new[] { dir + "/old.txt" }, Bin.Originals);
		}

		[Fact]
		public void ClearFirstRemovesTheOldest()
		{
			Bin.Clear();
			Bin.Add("/tmp/rbc-test/old.txt", 10, DateTime.Now.AddDays(-3));
			Bin.Add("/tmp/rbc-test/new.txt", 10, DateTime.Now.AddMinutes(-30));
			ufRecycleBinC.bMenuAll = true;
			// Yes answers the first question and Cancel any second one; only the oldest item goes.
			App.Answer(DialogResult.Yes, DialogResult.Cancel);
			Click("最古の削除を消す");
			ufRecycleBinC.bMenuAll = false;
			Assert.Equal(new[] { "/tmp/rbc-test/new.txt" }, Bin.Originals);
		}

		[Fact]
		public void EachBinSwitchesTheInfoToPerDriveLines()
		{
			Bin.Clear();
			Bin.Add("/tmp/rbc-test/a.txt", 10, DateTime.Now);
			ufRecycleBinC.bMenuAll = true;
			// The test paths sit under "/", so with bins taken separately the info has a line
			// headed "/".
			Click("ごみ箱を個別に扱う");
			ufRecycleBinC.bMenuAll = false;
			Assert.True(Param.bBinEach);
			App.Do(() => App.Form.UpdateUfInfoView(false));
			Assert.Contains("/: 1 項目", App.Field<string>(ufRecycleBinC.oUfInfo, "sInfo"));
			// Put back so the next tests see the bins taken together again.
			Param.bBinEach = false;
		}

		[Fact]
		public void ShowAllMenuFlipsItsSetting()
		{
			var before = Param.eMenuAll;
			Param.eMenuAll = CheckState.Unchecked;
			Click("全メニューを表示する");
			Assert.Equal(CheckState.Checked, Param.eMenuAll);
			// The items are read without calling Opening again, so after the click the strip must
			// already hold the full menu.
			Assert.Contains("カスタマイズ(&C)", App.Get(() => App.Form.ctMenuStrip.Items.OfType<ToolStripMenuItem>().Select(i => i.Text).ToArray()));
			Param.eMenuAll = before;
			// The click also turned bMenuAll on, so it is cleared along with the setting.
			ufRecycleBinC.bMenuAll = false;
		}
	}
}
