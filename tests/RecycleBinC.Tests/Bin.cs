using System;
using System.IO;
using System.Linq;
using System.Text;

namespace RecycleBinC.Tests
{
	/// <summary>
	/// Test data in the bin folder of the only drive: items deleted at given times, put there as
	/// Windows keeps them ("$R" item, "$I" record).
	/// </summary>
	internal static class Bin
	{
		internal const string Dir = "/$RECYCLE.BIN";
		private static int counter;

		internal static string Folder(string name)
		{
			string dir = Path.Combine(Path.GetTempPath(), "rbc-test", name);
			if (Directory.Exists(dir)) Directory.Delete(dir, true);
			Directory.CreateDirectory(dir);
			return dir;
		}

		internal static void Clear()
		{
			Directory.CreateDirectory(Dir);
			foreach (var f in Directory.GetFiles(Dir)) File.Delete(f);
			foreach (var d in Directory.GetDirectories(Dir)) Directory.Delete(d, true);
		}

		/// <summary>A file of this size at <paramref name="original"/>, deleted at that time.</summary>
		internal static string Add(string original, int size, DateTime deleted)
		{
			string id = "T" + (++counter).ToString("00000") + Path.GetExtension(original);
			File.WriteAllBytes(Path.Combine(Dir, "$R" + id), new byte[size]);
			using (var w = new BinaryWriter(File.Create(Path.Combine(Dir, "$I" + id)), Encoding.Unicode)) {
				w.Write(2L);
				w.Write((long)size);
				w.Write(deleted.ToFileTime());
				w.Write(original.Length + 1);
				w.Write((original + "\0").ToCharArray());
			}
			return original;
		}

		internal static int Count { get { return Directory.GetFiles(Dir, "$I*").Length; } }

		internal static string[] Originals
		{
			get {
				return Directory.GetFiles(Dir, "$I*").Select(f => {
					var b = File.ReadAllBytes(f);
					return Encoding.Unicode.GetString(b, 28, BitConverter.ToInt32(b, 24) * 2 - 2);
				}).OrderBy(s => s).ToArray();
			}
		}
	}
}
