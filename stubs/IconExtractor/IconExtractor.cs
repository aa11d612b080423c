// Stand-in for the icon-extraction library TKageyu.Utils.IconExtractor (not served by NuGet), for
// RecycleBinC: GetIcon(index) gives the index-th icon group of an .ico, .exe or .dll file (read
// from the file itself: the .ico is one group, a PE file's RT_GROUP_ICON resources in order), and
// SplitIcon gives one icon per image of a group. Images that System.Drawing.Icon of the host cannot
// read (PNG-compressed entries under Mono) are left out of the split.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace TKageyu.Utils
{
	public class IconExtractor : IDisposable
	{
		private const int RT_ICON = 3, RT_GROUP_ICON = 14;
		private readonly List<byte[]> groups = new List<byte[]>();

		public IconExtractor(string fileName)
		{
			byte[] data = File.ReadAllBytes(fileName);
			if (data.Length > 4 && BitConverter.ToInt32(data, 0) == 0x00010000) {
				groups.Add(data);
			} else {
				ReadPeGroups(data);
			}
		}

		public Icon GetIcon(int index)
		{
			if (index < 0 || index >= groups.Count) throw new ArgumentOutOfRangeException("index");
			return new Icon(new MemoryStream(groups[index]));
		}

		public static Icon[] SplitIcon(Icon icon)
		{
			byte[] data;
			using (var ms = new MemoryStream()) {
				icon.Save(ms);
				data = ms.ToArray();
			}
			int count = BitConverter.ToInt16(data, 4);
			var list = new List<Icon>();
			for (int i = 0; i < count; i++) {
				int entry = 6 + 16 * i;
				int size = BitConverter.ToInt32(data, entry + 8);
				int offset = BitConverter.ToInt32(data, entry + 12);
				using (var ms = new MemoryStream()) {
					var w = new BinaryWriter(ms);
					w.Write((short)0); w.Write((short)1); w.Write((short)1);
					w.Write(data, entry, 12);
					w.Write(22);
					w.Write(data, offset, size);
					w.Flush();
					ms.Position = 0;
					try {
						list.Add(new Icon(ms));
					} catch (Exception) {
						// not readable by this host's Icon
					}
				}
			}
			return list.ToArray();
		}

		public void Dispose() { }

		private void ReadPeGroups(byte[] d)
		{
			int pe = BitConverter.ToInt32(d, 0x3C);
			if (BitConverter.ToInt32(d, pe) != 0x4550) throw new ArgumentException("Not an .ico, .exe or .dll file.");
			int sections = BitConverter.ToInt16(d, pe + 6);
			int optSize = BitConverter.ToInt16(d, pe + 20);
			int opt = pe + 24;
			bool pe32Plus = BitConverter.ToInt16(d, opt) == 0x20b;
			int rsrcRva = BitConverter.ToInt32(d, opt + (pe32Plus ? 112 : 96) + 2 * 8);
			if (rsrcRva == 0) return;
			var secVa = new List<int[]>();
			for (int s = 0; s < sections; s++) {
				int sh = opt + optSize + 40 * s;
				secVa.Add(new[] { BitConverter.ToInt32(d, sh + 12), BitConverter.ToInt32(d, sh + 8), BitConverter.ToInt32(d, sh + 20) });
			}
			Func<int, int> rvaToOff = rva => {
				foreach (var v in secVa)
					if (rva >= v[0] && rva < v[0] + v[1]) return rva - v[0] + v[2];
				throw new ArgumentException("Bad resource address.");
			};
			int root = rvaToOff(rsrcRva);
			var icons = new Dictionary<int, byte[]>();
			var groupData = new List<byte[]>();
			foreach (var type in Entries(d, root, root)) {
				if (type.Key != RT_ICON && type.Key != RT_GROUP_ICON) continue;
				foreach (var name in Entries(d, root, type.Value)) {
					foreach (var lang in Entries(d, root, name.Value)) {
						int dataEntry = lang.Value;
						int off = rvaToOff(BitConverter.ToInt32(d, dataEntry));
						var bytes = new byte[BitConverter.ToInt32(d, dataEntry + 4)];
						Array.Copy(d, off, bytes, 0, bytes.Length);
						if (type.Key == RT_ICON) icons[name.Key] = bytes; else groupData.Add(bytes);
						break;
					}
				}
			}
			foreach (var g in groupData) {
				// GRPICONDIR: 6-byte header, then 14-byte entries whose last field is the RT_ICON id.
				int count = BitConverter.ToInt16(g, 4);
				using (var ms = new MemoryStream()) {
					var w = new BinaryWriter(ms);
					w.Write(g, 0, 6);
					int offset = 6 + 16 * count;
					for (int i = 0; i < count; i++) {
						byte[] img = icons[BitConverter.ToUInt16(g, 6 + 14 * i + 12)];
						w.Write(g, 6 + 14 * i, 8);
						w.Write(img.Length);
						w.Write(offset);
						offset += img.Length;
					}
					for (int i = 0; i < count; i++)
						w.Write(icons[BitConverter.ToUInt16(g, 6 + 14 * i + 12)]);
					w.Flush();
					groups.Add(ms.ToArray());
				}
			}
		}

		/// <summary>(id, file offset) of a resource directory's entries.</summary>
		private static IEnumerable<KeyValuePair<int, int>> Entries(byte[] d, int root, int dir)
		{
			int n = BitConverter.ToInt16(d, dir + 12) + BitConverter.ToInt16(d, dir + 14);
			for (int i = 0; i < n; i++) {
				int e = dir + 16 + 8 * i;
				int target = BitConverter.ToInt32(d, e + 4) & 0x7fffffff;
				yield return new KeyValuePair<int, int>(BitConverter.ToInt32(d, e), root + target);
			}
		}
	}
}
