// Stand-in for the SHDocVw interop assembly (Interop.SHDocVw: ShellWindows, ShellBrowserWindow),
// for RecycleBinC on a host without Windows. The open Explorer windows are the files of the folder
// "<temp>/winstub-shellwindows": the Explorer stand-in (stubs/path) writes one when it opens the
// recycle bin, and Quit() removes it. A window's Document selects bin items and runs the verbs on
// them, on the same bin as the Shell.Application stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Shell32Stub;

namespace SHDocVw
{
	public class ShellWindows : IEnumerable
	{
		internal static string Dir { get { return Path.Combine(Path.GetTempPath(), "winstub-shellwindows"); } }

		public IEnumerator GetEnumerator()
		{
			var list = new List<ShellBrowserWindow>();
			if (Directory.Exists(Dir)) {
				foreach (var sFile in Directory.GetFiles(Dir)) {
					int iId;
					if (int.TryParse(Path.GetFileName(sFile), out iId))
						list.Add(new ShellBrowserWindow(iId, File.ReadAllText(sFile).Trim()));
				}
			}
			return list.GetEnumerator();
		}
	}

	/// <summary>Compares with the caller's own tagREADYSTATE enum by value.</summary>
	public struct ReadyStateValue
	{
		private readonly int value;

		public ReadyStateValue(int value) { this.value = value; }

		public static bool operator ==(ReadyStateValue a, Enum b) { return a.value == Convert.ToInt32(b); }

		public static bool operator !=(ReadyStateValue a, Enum b) { return !(a == b); }

		public override bool Equals(object obj) { return obj is Enum && this == (Enum)obj; }

		public override int GetHashCode() { return value; }
	}

	public class ShellBrowserWindow
	{
		private const string csBin = "::{645FF040-5081-101B-9F08-00AA002F954E}";
		private readonly string sLocation;

		internal ShellBrowserWindow(int iId, string sLocation)
		{
			HWND = iId;
			this.sLocation = sLocation;
			Document = new ShellFolderView();
		}

		public int HWND { get; private set; }

		/// <summary>A shell namespace such as the bin has no URL; its name is the folder's title.</summary>
		public string LocationURL { get { return sLocation.Contains(csBin) ? "" : "file://" + sLocation; } }

		public string LocationName { get { return sLocation.Contains(csBin) ? RecycleBin.Title : Path.GetFileName(sLocation); } }

		public bool Busy { get { return false; } }

		public ReadyStateValue ReadyState { get { return new ReadyStateValue(4); } }  // READYSTATE_COMPLETE

		public object Document { get; private set; }

		public void Quit()
		{
			File.Delete(Path.Combine(ShellWindows.Dir, HWND.ToString()));
		}

		public override bool Equals(object obj)
		{
			var o = obj as ShellBrowserWindow;
			return o != null && o.HWND == HWND;
		}

		public override int GetHashCode() { return HWND; }
	}

	public class ShellFolderView
	{
		private const int SVSI_SELECT = 0x1, SVSI_DESELECTOTHERS = 0x4;
		private readonly List<FolderItem> selected = new List<FolderItem>();

		public void SelectItem(object pvfi, int dwFlags)
		{
			if ((dwFlags & SVSI_DESELECTOTHERS) != 0) selected.Clear();
			var item = (FolderItem)pvfi;
			if ((dwFlags & SVSI_SELECT) != 0 && !selected.Contains(item)) selected.Add(item);
		}

		public FolderItems SelectedItems()
		{
			return new FolderItems(new List<FolderItem>(selected));
		}
	}
}
