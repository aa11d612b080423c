/*
 * Groups Recycle Bin items by the upper-cased first character of detail column 1, stores each
 * parsed deletion date and size in dcBinDate, and tracks each drive's earliest and latest date.
 * Those ranges then update existing dcInfo entries and oBinAll's overall range.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RecycleBinC
{
	public partial class ufRecycleBinC : Form
	{
		#region DateFromItem

		private void QueryDateDelete()
		{
			if (oShell == null)
			{
				GetShellAndRecycleBin();
			}
			List<char> vDrvLetter = new List<char>();
			List<DateMinMax> vDateMinMax = new List<DateMinMax>();
			dcBinDate.Clear();
			dynamic key;
			DateTime date;
			ulong size;
			foreach (object oItem in oRecycleBin.Items())
			{
				// Example: a column 1 value of "d:\Temp" yields key 'D'.
				key = oRecycleBin.GetDetailsOf(oItem, 1)[0].ToString().ToUpper()[0];
				dynamic sDateDelete = oRecycleBin.GetDetailsOf(oItem, 2);
				dynamic sSize = oRecycleBin.GetDetailsOf(oItem, 3);
				if (!bParseBinDate(sDateDelete, out date, "QueryDateDelete()"))
				{
					// A parse failure stops the whole query, leaving dcBinDate partly filled and
					// dcInfo and oBinAll unchanged.
					return;
				}
				if (!bParseBinSize(sSize, out size))
				{
					return;
				}
				//Update Drive Date Min Max
				//Add new Drive letter
				if (vDrvLetter.IndexOf(key) < 0 )
				{
					vDrvLetter.Add(key);
					vDateMinMax.Add(new DateMinMax{	DateMin = date, DateMax = date });
					dcBinDate.Add(key, new List<BinItem>());
				} else {
					// vDrvLetter and vDateMinMax share indexes; else-if suffices since a drive's
					// first item sets min equal to max.
					if (date < vDateMinMax[vDrvLetter.IndexOf(key)].DateMin) 
					{
						vDateMinMax[vDrvLetter.IndexOf(key)].DateMin = date;
					}
					else if (date > vDateMinMax[vDrvLetter.IndexOf(key)].DateMax) 
					{
						vDateMinMax[vDrvLetter.IndexOf(key)].DateMax = date;
					}
				}
				dcBinDate[key].Add(new BinItem{ dtDate = date, uSize = size });
			}
			//Recycle Bin Info(0): Date Min Max
			oBinAll.DateMin = DateTime.MaxValue;
			oBinAll.DateMax = DateTime.MinValue;
			for (int i = 0; i < vDrvLetter.Count; i ++)
			{
				char cDrv = vDrvLetter[i];
				if (dcInfo.ContainsKey(vDrvLetter[i]))
				{
					RecycleBinInfo pInfo = dcInfo[cDrv];
					pInfo.DateMin = vDateMinMax[i].DateMin;
					pInfo.DateMax = vDateMinMax[i].DateMax;
					dcInfo[cDrv] = pInfo;
					if (pInfo.DateMin < oBinAll.DateMin)
					{
						oBinAll.DateMin = pInfo.DateMin;
					}
					if (pInfo.DateMax > oBinAll.DateMax)
					{
						oBinAll.DateMax = pInfo.DateMax;
					}
				}
			}
		}
		#endregion
	}
}
