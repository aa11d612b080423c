// Stand-in for the Windows Shell's "Shell.Application" COM object (shell32), for RecycleBinC on a
// host without Windows. Only the members RecycleBinC calls: NameSpace(10) is the recycle bin,
// Folder.Title/Items()/GetDetailsOf(), FolderItem.InvokeVerbEx("Undelete"). The bin is the
// folder "<drive root>$RECYCLE.BIN" of every fixed drive; one deleted item is a pair "$R<id><ext>"
// (the file or folder itself) and "$I<id><ext>" (its record, Windows' version 2 layout:
// int64 2, int64 size, int64 FILETIME of deletion, int32 length, UTF-16 original path + NUL).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Shell32Stub
{
	[ComVisible(true), ProgId("Shell.Application")]
	public class Shell
	{
		public Folder NameSpace(object vDir)
		{
			// ssfBITBUCKET (10) is the only namespace the stand-in knows.
			return Convert.ToInt32(vDir) == 10 ? new Folder() : null;
		}
	}

	public class Folder
	{
		public string Title { get { return RecycleBin.Title; } }

		public FolderItems Items()
		{
			return new FolderItems(RecycleBin.List());
		}

		public string GetDetailsOf(object vItem, int iColumn)
		{
			var item = (FolderItem)vItem;
			switch (iColumn) {
			case 0: return item.Name;
			case 1: return Path.GetDirectoryName(item.OriginalPath) ?? item.OriginalPath;
			case 2: return RecycleBin.DateText(item.DateDeleted);
			case 3: return RecycleBin.SizeText(item.Size);
			case 5: return RecycleBin.DateText(item.Modified);
			default: return "";
			}
		}
	}

	public class FolderItems : IEnumerable
	{
		private readonly List<FolderItem> items;

		public FolderItems(List<FolderItem> items) { this.items = items; }

		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }

		public void InvokeVerbEx(object vVerb = null, object vArgs = null)
		{
			foreach (var item in items) item.InvokeVerbEx(vVerb, vArgs);
		}
	}

	public class FolderItem
	{
		internal string Name { get { return System.IO.Path.GetFileName(OriginalPath); } }
		/// <summary>The "$R" file or folder inside the bin.</summary>
		internal string Path;
		internal string RecordPath;
		internal string OriginalPath;
		internal DateTime DateDeleted;
		internal long Size;
		internal DateTime Modified;

		public void InvokeVerbEx(object vVerb = null, object vArgs = null)
		{
			switch (Convert.ToString(vVerb)) {
			case "Undelete": RecycleBin.Restore(this); break;
			case "Delete": RecycleBin.Delete(this); break;
			default: throw new ArgumentException("Verb not supported: " + vVerb);
			}
		}

		public override bool Equals(object obj)
		{
			var o = obj as FolderItem;
			return o != null && o.Path == Path;
		}

		public override int GetHashCode() { return Path.GetHashCode(); }
	}

	/// <summary>The bin folders and their records, shared with the SHDocVw stand-in.</summary>
	public static class RecycleBin
	{
		public const string Title = "ごみ箱";

		public static IEnumerable<string> BinFolders()
		{
			foreach (var d in DriveInfo.GetDrives()) {
				string sDir;
				try {
					if (d.DriveType != DriveType.Fixed) continue;
					sDir = System.IO.Path.Combine(d.RootDirectory.FullName, "$RECYCLE.BIN");
				} catch (IOException) {
					continue;
				}
				if (Directory.Exists(sDir)) yield return sDir;
			}
		}

		public static List<FolderItem> List()
		{
			var list = new List<FolderItem>();
			foreach (var sDir in BinFolders()) {
				foreach (var sRec in Directory.GetFiles(sDir, "$I*")) {
					string sData = System.IO.Path.Combine(sDir, "$R" + System.IO.Path.GetFileName(sRec).Substring(2));
					bool bDir = Directory.Exists(sData);
					if (!bDir && !File.Exists(sData)) continue;
					var item = ReadRecord(sRec);
					if (item == null) continue;
					item.Path = sData;
					item.Modified = bDir ? Directory.GetLastWriteTime(sData) : File.GetLastWriteTime(sData);
					list.Add(item);
				}
			}
			return list;
		}

		private static FolderItem ReadRecord(string sRec)
		{
			try {
				using (var r = new BinaryReader(File.OpenRead(sRec), Encoding.Unicode)) {
					long lVersion = r.ReadInt64();
					long lSize = r.ReadInt64();
					long lTime = r.ReadInt64();
					string sPath;
					if (lVersion == 2) {
						int iLen = r.ReadInt32();
						sPath = new string(r.ReadChars(iLen)).TrimEnd('\0');
					} else {
						sPath = new string(r.ReadChars(260)).Split('\0')[0];
					}
					return new FolderItem {
						RecordPath = sRec, OriginalPath = sPath, Size = lSize,
						DateDeleted = DateTime.FromFileTime(lTime)
					};
				}
			} catch (Exception) {
				return null;
			}
		}

		/// <summary>The shell shows dates to the minute.</summary>
		public static string DateText(DateTime dt)
		{
			return dt.ToString("yyyy/MM/dd H:mm", CultureInfo.InvariantCulture);
		}

		/// <summary>Three significant digits, as Explorer shows sizes: "512 バイト", "1.50 KB", "15.0 MB".</summary>
		public static string SizeText(long lSize)
		{
			if (lSize < 1024) return lSize.ToString(CultureInfo.InvariantCulture) + " バイト";
			string[] units = { "KB", "MB", "GB", "TB", "PB", "EB" };
			double d = lSize;
			int i = -1;
			do { d /= 1024; i++; } while (d >= 1000 && i < units.Length - 1);
			string sFmt = d < 10 ? "0.00" : d < 100 ? "0.0" : "0";
			double dScale = d < 10 ? 100 : d < 100 ? 10 : 1;
			return (Math.Floor(d * dScale) / dScale).ToString(sFmt, CultureInfo.InvariantCulture) + " " + units[i];
		}

		public static void Restore(FolderItem item)
		{
			string sDir = System.IO.Path.GetDirectoryName(item.OriginalPath);
			if (sDir != null) Directory.CreateDirectory(sDir);
			if (Directory.Exists(item.Path))
				Directory.Move(item.Path, item.OriginalPath);
			else
				File.Move(item.Path, item.OriginalPath);
			File.Delete(item.RecordPath);
		}

		public static void Delete(FolderItem item)
		{
			if (Directory.Exists(item.Path))
				Directory.Delete(item.Path, true);
			else
				File.Delete(item.Path);
			File.Delete(item.RecordPath);
		}
	}
}
