using System;
using System.IO;
using Library;

namespace RecycleBinC
{
	/// <summary>
	/// One drive's recycle bin (or the total of all of them): the shell's count and size, the
	/// drive's space, the range of deletion dates and the counts per menu age.
	/// </summary>
	internal class RecycleBinInfo
	{
		internal NativeMethods.SHQUERYRBINFO Info;
		internal uint hResult;
		internal long FreeSpace;
		internal long DriveSize;
		internal DriveType DrvType;
		// With no dated item, DateMin stays MaxValue and DateMax MinValue.
		internal DateTime DateMin = DateTime.MaxValue;
		internal DateTime DateMax = DateTime.MinValue;
		internal ulong[] ItemOld = new ulong[ufRecycleBinC.ciClearDateMax];
		internal ulong[] ItemNew = new ulong[ufRecycleBinC.ciClearDateMax];
		internal ulong[] SizeOld = new ulong[ufRecycleBinC.ciClearDateMax];
		internal ulong[] SizeNew = new ulong[ufRecycleBinC.ciClearDateMax];
		internal IntPtr hDevNotify;
		internal IntPtr hFile;
	}

	/// <summary>Deletion date and size of one item in the bin.</summary>
	internal class BinItem
	{
		internal DateTime dtDate;
		internal ulong uSize;
	}

	internal class DateMinMax
	{
		internal DateTime DateMin;
		internal DateTime DateMax;
	}

	/// <summary>A file to restore or to remove, as the bin shows it.</summary>
	internal class UndelOrClear
	{
		internal DateTime Delete;
		internal string PathUndelete;
		internal string Size;
		internal string LastWrite;
		internal bool Selected;
	}
}
