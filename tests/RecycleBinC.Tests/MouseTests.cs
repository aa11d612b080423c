/*
 * Calls the form's mouse and drop handlers directly on its UI thread and checks what each button
 * does on the free icon, the tray icon and the info window. Each toggle test presses the same
 * button twice and expects the setting back at its starting value, so the shared settings end as
 * they began. The drop test checks both the files on disk and the records the bin keeps.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace RecycleBinC.Tests
{
	[Collection("App")]
	public class MouseTests
	{
		/// <summary>
		/// The sender decides which control the click is taken for: pbIcon, niIcon or the info
		/// window's pbInfo.
		/// </summary>
		private static void Up(object sender, MouseButtons button)
		{
			App.Do(() => App.Form.MouseButtonUpProc(sender, new MouseEventArgs(button, 1, 0, 0, 0)));
		}

		[Fact]
		public void IconClicksRunTheirActions()
		{
			// Middle: settings, again: closed.
			App.Do(() => ufRecycleBinC.oUfInfo.Hide());
			Up(App.Form.pbIcon, MouseButtons.Middle);
			Assert.True(App.Get(() => ufRecycleBinC.oUfSettings.Visible));
			Up(App.Form.pbIcon, MouseButtons.Middle);
			Assert.False(App.Get(() => ufRecycleBinC.oUfSettings.Visible));
			// X1: each bin separately, and back.
			bool each = Param.bBinEach;
			Up(App.Form.pbIcon, MouseButtons.XButton1);
			Assert.Equal(!each, Param.bBinEach);
			Up(App.Form.pbIcon, MouseButtons.XButton1);
			Assert.Equal(each, Param.bBinEach);
			// X2 on the free icon: the tray icon off and on.
			bool tray = Param.bNotifyIcon;
			Up(App.Form.pbIcon, MouseButtons.XButton2);
			Assert.Equal(!tray, Param.bNotifyIcon);
			Up(App.Form.pbIcon, MouseButtons.XButton2);
			Assert.Equal(tray, Param.bNotifyIcon);
		}

		[Fact]
		public void TrayRightClickOpensTheMenu()
		{
			Up(App.Form.niIcon, MouseButtons.Right);
			Assert.True(App.Get(() => App.Form.ctMenuStrip.Visible));
			// Closed so the menu does not stay open into later tests.
			App.Do(() => App.Form.ctMenuStrip.Close());
		}

		[Fact]
		public void MouseOverTheFreeIconShowsTheInfoUntilItLeaves()
		{
			var info = ufRecycleBinC.oUfInfo;
			// At a fixed place away from the mouse.
			Param.eInfoPos = InfoPos.Fixed;
			Param.iInfoPosX = Param.iInfoPosY = 100;
			App.Do(() => { info.Hide(); App.Call(App.Form, "pbIcon_MouseEnter", App.Form.pbIcon, EventArgs.Empty); });
			// Put back right after the show, since the place has already been taken.
			Param.eInfoPos = InfoPos.TopLeft;
			Assert.True(App.Get(() => info.Visible));
			// While the mouse is over the icon the hide timer is off; leaving starts it, and the
			// window then hides.
			Assert.False(App.Get(() => info.tmHide.Enabled));
			App.Do(() => App.Call(App.Form, "pbIcon_MouseLeave", App.Form.pbIcon, EventArgs.Empty));
			Assert.True(App.Get(() => info.tmHide.Enabled));
			App.WaitFor(() => !info.Visible);
		}

		[Fact]
		public void InfoClickPinsTheInfoWindow()
		{
			App.Do(() => App.Form.ShowInfoResetHideTimer());
			// A left click on the info picture pins the window: bInfoKeep is turned on and the
			// window gets a title bar.
			Up(ufRecycleBinC.oUfInfo.pbInfo, MouseButtons.Left);
			Assert.True(Param.bInfoKeep);
			Assert.True(App.Get(() => ufRecycleBinC.oUfInfo.bTitleBar));
			App.Do(() => {
				Param.bInfoKeep = false;
				ufRecycleBinC.oUfInfo.Hide();
				ufRecycleBinC.oUfInfo.SetFormAndTitleBar();
			});
			Assert.False(App.Get(() => ufRecycleBinC.oUfInfo.bTitleBar));
		}

		[Fact]
		public void DroppedFilesGoToTheBinWithTheirRecords()
		{
			Bin.Clear();
			string dir = Bin.Folder("drop");
			File.WriteAllText(dir + "/a.txt", "abc");
			Directory.CreateDirectory(dir + "/sub");
			File.WriteAllText(dir + "/sub/b.txt", "12345");
			// One file and one folder are dropped, the folder holding a file of its own.
			var data = new DataObject(DataFormats.FileDrop, new[] { dir + "/a.txt", dir + "/sub" });
			// A path without a drive letter is taken for a drive without a bin, so the program asks
			// first (see README).
			App.Answer(DialogResult.Yes);
			App.Do(() => App.Form.DragDropBin(App.Form, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move)));
			Assert.StartsWith("固定ディスク以外では、ごみ箱がないため", App.LastMessage);
			Assert.False(File.Exists(dir + "/a.txt"));
			Assert.False(Directory.Exists(dir + "/sub"));
			// The folder is recorded as one entry, under its own path.
			Assert.Equal(new[] { dir + "/a.txt", dir + "/sub" }, Bin.Originals);
			// Read on the UI thread (see MonitorTests).
			var info = App.Get(() => { App.Form.QueryAndSetNotify(); return App.Field<RecycleBinInfo>(App.Form, "oBinAll").Info; });
			Assert.Equal(2UL, info.uItems);
			// The 3 bytes of "abc" and the 5 of "12345" give 8; the folder counts as one of the 2
			// items.
			Assert.Equal(8UL, info.uSize);
		}
	}
}
