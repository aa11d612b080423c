/*
 * Exercises the settings dialog and its font and colour dialogs, the About window, the message
 * boxes and the debug window of the one program that the App collection fixture starts. Every read
 * or change of a form goes through App.Do or App.Get, which run it on the program's UI thread.
 * Answers to message boxes (App.Answer) and handlers for dialogs (App.OnForm, App.OnBox) must be
 * set before the call that shows them, because the answerer timer handles them inside the modal
 * loop. Each test puts back the Param values it changed, so later tests in the shared collection
 * start from the same settings.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Library;
using Xunit;

namespace RecycleBinC.Tests
{
	/// <summary>
	/// All tests in this collection share one running program through AppFixture, and xUnit runs
	/// them one after another, not in parallel.
	/// </summary>
	[Collection("App")]
	public class DialogTests
	{
		private static ufSettings Settings { get { return ufRecycleBinC.oUfSettings; } }

		/// <summary>
		/// Reads a private control field of the settings form by reflection.
		/// </summary>
		private static T Control<T>(string name) { return App.Field<T>(Settings, name); }

		/// <summary>
		/// App.Do waits until the click handler returns, including any message box it shows, so
		/// App.LastMessage can be checked right after.
		/// </summary>
		private static void Ok() { App.Do(() => App.Call(Settings, "btOK_Click", null, EventArgs.Empty)); }

		[Fact]
		public void SettingsOpenOnATabWithTheCurrentSettingsAndOkAppliesThem()
		{
			// Set before opening, so the check box starts unchecked as the next lines assert.
			Param.bBinEach = false;
			// Hiding first makes OpenSettings show the form again on the named tab.
			App.Do(() => { Settings.Hide(); Settings.OpenSettings("表示詳細"); });
			Assert.True(App.Get(() => Settings.Visible));
			Assert.Equal("表示詳細", App.Get(() => Settings.tcSettings.SelectedTab.Text));
			Assert.Equal(new[] { "一般", "アイコン詳細", "表示詳細", "メニュー詳細" },
				App.Get(() => Settings.tcSettings.TabPages.Cast<TabPage>().Select(t => t.Text).ToArray()));
			Assert.False(App.Get(() => Settings.cxBinEach.Checked));
			App.Do(() => Settings.cxBinEach.Checked = true);
			Ok();
			Assert.True(Param.bBinEach);
			Assert.False(App.Get(() => Settings.Visible));
			Param.bBinEach = false;
		}

		[Fact]
		public void MiddleClickOnOkAppliesAndStaysOpenAndCancelHides()
		{
			App.Do(() => Settings.OpenSettings(null));
			App.Do(() => Settings.cxBinEach.Checked = true);
			// A middle-button release on OK applies the settings but, unlike a click, leaves the
			// form open.
			App.Do(() => App.Call(Settings, "btOK_MouseUp", null, new MouseEventArgs(MouseButtons.Middle, 1, 0, 0, 0)));
			Assert.True(Param.bBinEach);
			Assert.True(App.Get(() => Settings.Visible));
			App.Do(() => Settings.btCancel_Click(null, EventArgs.Empty));
			Assert.False(App.Get(() => Settings.Visible));
			Param.bBinEach = false;
		}

		[Fact]
		public void OkChecksTheDriveLettersTheMenuButtonAndTheAges()
		{
			App.Do(() => Settings.OpenSettings(null));
			// "1" is not a drive letter, so Ok stops with the error message; App.Answer() with no
			// results clears the messages and closes that box with Cancel.
			App.Do(() => { Control<RadioButton>("rbDriveSpec").Checked = true; Control<TextBox>("tbDrive").Text = "C, 1"; });
			App.Answer();
			Ok();
			Assert.StartsWith("誤ったドライブ指定文字 \"1\" が入力されています。", App.LastMessage);
			// Switched back to all drives so that the later Ok calls get past the drive check.
			App.Do(() => Control<RadioButton>("rbDriveAll").Checked = true);

			// No mouse button shows the menu.
			App.Do(() => {
				// Each Tag array holds one action per mouse button; with all of them Nop, no
				// button shows the menu.
				var tags = new[] { (object[])Settings.cmClickButton.Tag, (object[])Settings.cmInfoClickBt.Tag };
				foreach (var tag in tags) for (int i = 0; i < tag.Length; i++) tag[i] = EClick.Nop;
			});
			Ok();
			Assert.StartsWith("マウスのクリック時に「メニューを表示する」が割り当てられていません。", App.LastMessage);
			App.Do(() => {
				foreach (var tag in new[] { (object[])Settings.cmClickButton.Tag, (object[])Settings.cmInfoClickBt.Tag })
					for (int i = 0; i < tag.Length; i++) tag[i] = null;
			});

			// A repeated age: Yes goes back to fix it, No saves it as it is.
			string ages = Param.sMenuObject;
			// 1日 and 24時 are the same age, so the 1st and 3rd values count as a repeat; Yes keeps
			// the old value, and No saves it without the spaces.
			App.Do(() => Control<TextBox>("tbMenuObject").Text = "1日, 2時, 24時");
			App.Answer(DialogResult.Yes);
			Ok();
			Assert.StartsWith("「", App.LastMessage);
			Assert.Contains("の 1 番目と 3 番目の値が重複しています。", App.LastMessage);
			Assert.Equal(ages, Param.sMenuObject);
			App.Answer(DialogResult.No);
			Ok();
			Assert.Equal("1日,2時,24時", Param.sMenuObject);
			Param.sMenuObject = ages;
			// Called again after the original ages are back in Param.
			App.Do(() => App.Form.SetExist());
		}

		[Fact]
		public void FontDialogSetsTheFontButton()
		{
			App.Do(() => Settings.OpenSettings(null));
			var button = Control<Button>("btInfoFont");
			// The handler runs from the answerer timer while the font dialog is modal, and it
			// returns false for other forms so that it stays installed.
			App.OnForm(f => {
				if (!(f is ufFontDialog)) return false;
				App.Field<NumericUpDown>(f, "nudSize").Value = 20;
				App.Field<CheckBox>(f, "cxBold").Checked = true;
				App.Call(f, "btOK_Click", null, EventArgs.Empty);
				return true;
			});
			App.Do(() => App.Call(Settings, "btFont_Click", button, EventArgs.Empty));
			Assert.Contains("、20、太字", App.Get(() => button.Text));
			// The button's Tag keeps the chosen size as a float in slot 1.
			Assert.Equal(20f, (float)((object[])App.Get(() => button.Tag))[1]);
			App.Do(() => Settings.btCancel_Click(null, EventArgs.Empty));
		}

		[Fact]
		public void ColourDialogSetsTheColourButton()
		{
			App.Do(() => Settings.OpenSettings(null));
			var button = Control<Button>("btExistOld");
			App.OnForm(f => {
				// The colour dialog is recognised by its title.
				if (f.Text != ufRecycleBinC.sMyName + ": 古い削除がある時の色") return false;
				var dialog = ufSettings.oColorDialog;
				App.Field<Panel>(dialog, "selectedColorPanel").BackColor = Color.Blue;
				App.Field<Button>(dialog, "okButton").PerformClick();
				return true;
			});
			App.Do(() => App.Call(Settings, "btColor_Click", button, EventArgs.Empty));
			Assert.Equal(Color.Blue.ToArgb(), App.Get(() => button.ForeColor.ToArgb()));
			// The info colour of the window mode comes back after the desktop mode was chosen.
			var info = Control<Button>("btInfoColor");
			// Turning desktop mode on and off again must bring back the window-mode colour set
			// while it was off.
			App.Do(() => {
				Settings.cxInfoDesktop.CheckState = CheckState.Unchecked;
				info.ForeColor = Color.Red;
				Settings.cxInfoDesktop.CheckState = CheckState.Checked;
				Settings.cxInfoDesktop.CheckState = CheckState.Unchecked;
			});
			Assert.Equal(Color.Red.ToArgb(), App.Get(() => info.ForeColor.ToArgb()));
			App.Do(() => Settings.btCancel_Click(null, EventArgs.Empty));
		}

		[Fact]
		public void AboutShowsTheProgramsFigures()
		{
			App.Do(() => {
				// Opening is called directly so that the menu items exist before tsmiAbout is
				// clicked.
				App.Form.ctMenuStrip_Opening(null, null);
				var about = App.Field<ToolStripMenuItem>(App.Form, "tsmiAbout");
				App.Form.ctMenuStrip_ItemClicked(App.Form.ctMenuStrip, new ToolStripItemClickedEventArgs(about));
			});
			Assert.True(AboutC.Visible);
			Assert.Contains("Version: 2.12.0.0, Configuration: Release", App.Get(() => AboutC.About.laFixed.Text));
			Assert.Contains("Process ID: ", App.Get(() => AboutC.About.laVar.Text));
			// An update reads the process's figures again.
			Func<int> threads = () => int.Parse(System.Text.RegularExpressions.Regex.Match(App.Get(() => AboutC.About.laVar.Text), @"Threads: ([\d,]+)").Groups[1].Value.Replace(",", ""));
			int before = threads();
			var release = new System.Threading.ManualResetEvent(false);
			// Five threads that wait on release keep the process's thread count raised while
			// UpdateValue reads it.
			for (int i = 0; i < 5; i++) new System.Threading.Thread(() => release.WaitOne()) { IsBackground = true }.Start();
			App.Do(() => AboutC.About.UpdateValue());
			release.Set();
			Assert.True(threads() > before);
			// Its menu: periodic update on and off.
			int interval = AboutC.Interval;
			App.Do(() => {
				var menu = AboutC.About.ContextMenuStrip;
				var periodic = menu.Items.OfType<ToolStripItem>().First(i => i.Text.StartsWith("周期的に値更新"));
				App.Call(menu, "OnItemClicked", new ToolStripItemClickedEventArgs(periodic));
			});
			// Turning periodic updates off negates Interval, and the original value is put back
			// afterwards.
			Assert.Equal(-interval, AboutC.Interval);
			AboutC.Interval = interval;
			App.Do(() => AboutC.About.Close());
			Assert.False(AboutC.Visible);
		}

		[Fact]
		public void MessageBoxKeysAndDefaultButton()
		{
			// Esc is Cancel only where there is a Cancel button, Enter OK only where there is OK.
			Action<MsgBoxA, Keys> key = (box, k) => {
				App.Call(box, "MsgBoxA_KeyUp", box, new KeyEventArgs(k));
				// A key that does not close the box leaves DialogResult at None; Abort then closes
				// it, so MBox returns Abort.
				if (box.DialogResult == DialogResult.None) box.DialogResult = DialogResult.Abort;
			};
			App.OnBox(box => key(box, Keys.Escape));
			Assert.Equal(DialogResult.Cancel, App.Get(() => MsgBoxA.MBox("x", MsgBoxA.MBBtns.OKCancel)));
			App.OnBox(box => key(box, Keys.Escape));
			Assert.Equal(DialogResult.Abort, App.Get(() => MsgBoxA.MBox("x", MsgBoxA.MBBtns.YesNo)));
			App.OnBox(box => key(box, Keys.Return));
			Assert.Equal(DialogResult.OK, App.Get(() => MsgBoxA.MBox("x", MsgBoxA.MBBtns.OKCancel)));
			App.OnBox(box => key(box, Keys.Return));
			Assert.Equal(DialogResult.Abort, App.Get(() => MsgBoxA.MBox("x", MsgBoxA.MBBtns.YesNo)));
			// Ctrl+C copies the title and the message.
			App.OnBox(box => {
				App.Call(box, "MsgBoxA_KeyUp", box, new KeyEventArgs(Keys.C | Keys.Control));
				box.DialogResult = DialogResult.OK;
			});
			App.Do(() => MsgBoxA.MBox("the message", "the title"));
			// The copied text is the title and the message, separated by CRLF.
			Assert.Equal("the title\r\nthe message", App.Get(() => Clipboard.GetText()));
			// The default button gets the focus.
			App.OnBox(box => ((Button)box.ActiveControl).PerformClick());
			// With Bt2 as default in YesNo, the focused button is No.
			Assert.Equal(DialogResult.No, App.Get(() => MsgBoxA.MBox("x", MsgBoxA.MBBtns.YesNo, MsgBoxA.MBDBtn.Bt2)));
		}

		[Fact]
		public void DebugWindowAndDeveloperMenuInTheDevelopmentEnvironment()
		{
			// Clicking btDebug clears bDevEnv and hides the window, so the test needs no restore
			// step.
			RecycleBinC.bDevEnv = true;
			App.Do(() => ufDebug.Write("hello"));
			Assert.True(App.Get(() => ufDebug.oUfDebug.Visible));
			Assert.Contains("hello", App.Get(() => App.Field<RichTextBox>(ufDebug.oUfDebug, "rtLog").Text));
			Assert.Contains("Disable bDevEnv(&1)", App.Get(() => {
				App.Form.ctMenuStrip_Opening(null, null);
				return App.Form.ctMenuStrip.Items.OfType<ToolStripMenuItem>().Select(i => i.Text).ToArray();
			}));
			App.Do(() => App.Field<Button>(ufDebug.oUfDebug, "btDebug").PerformClick());
			Assert.False(RecycleBinC.bDevEnv);
			Assert.False(App.Get(() => ufDebug.oUfDebug.Visible));
		}
	}
}
