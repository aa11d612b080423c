/*
 * Static helpers for a Windows Forms program on Win32: keeping windows inside screen areas,
 * capturing screen regions and the cursor, pulling icons out of files and icon data, building
 * context menus, formatting sizes and elapsed times, parsing "ago" strings, forcing a window to
 * the foreground, testing window overlap, locating the desktop window, watching a registry value
 * and listing windows over a rectangle. Several parts keep static state between calls:
 * StockIconInfo is reused on every stock icon request, hDesktopWin is filled by an EnumWindows
 * callback, and RectWindow keeps its search settings and results in static fields that Init resets
 * each time. Because of that, calls that share these fields should not run at the same moment on
 * different threads. RegWatcher is the only piece that starts its own thread, and it reports
 * changes through a delegate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Diagnostics;
using Microsoft.Win32;
using System.IO;
using TKageyu.Utils;

namespace Library {
	#region [Util]

	/// <summary>
	/// All members are static; nested RegWatcher is the only type that needs an instance, and the
	/// rest take their inputs as arguments or share the static fields below.
	/// </summary>
	internal static class Util {

		#region 定数

		/// <summary>
		/// Groups thousands and shows no decimals, so 1234567 formats as "1,234,567" with the
		/// current culture's separator; SpanStr appends a decimal part to it.
		/// </summary>
		internal const string csFmt = "#,0";
		private const uint GW_HWNDPREV = 3;
		private const long WS_MINIMIZE = 0x20000000;

		#endregion

		#region 変数

		/// <summary>
		/// One struct is reused by every ShStockIconBitmap call; cbSize is set once here, and each
		/// call overwrites hIcon with its result.
		/// </summary>
		private static NativeMethods.SHSTOCKICONINFO StockIconInfo
			= new NativeMethods.SHSTOCKICONINFO() {
				cbSize = Marshal.SizeOf(typeof(NativeMethods.SHSTOCKICONINFO))
			};

		//メニューショートカットの有無
		internal static bool bMenuShortCut	= true;

		/// <summary>
		/// sTimeSpan reads these by index: 0 months, 1 days, 2 hours, 3 minutes, 4 seconds, so a
		/// replacement array needs at least five entries.
		/// </summary>
		private static string[] saTimeSpanUnitDefault =
			new string[] {" か月", " 日", " 時間", " 分", " 秒"};

		/// <summary>
		/// Written by the EnumWinFindDesktop callback because EnumWindows gives no return value,
		/// and reset by hDesktopWindow before each search.
		/// </summary>
		private static IntPtr hDesktopWin;

		#endregion

		#region 矩形調整系

		//矩形が領域からはみ出していたら領域内に調整する
		internal static bool bAdjustLocation(
			Point oLoc, Size oSize, Rectangle oArea, out Point oLocAdj) {

			// Returns true when either axis had to move. The left edge is tested before the right
			// edge, so a rectangle wider than the area ends up on the left edge: with an area
			// spanning 0 to 1000, width 1200 and X = -50, X becomes 0. AdjustLoc clamps the same
			// inputs to X = -200.
			bool bAdjX = true;
			bool bAdjY = true;

			oLocAdj = oLoc;
			if(oLocAdj.X < oArea.Left) {
				oLocAdj.X = oArea.Left;
			} else if(oLocAdj.X + oSize.Width > oArea.Right) {
				oLocAdj.X = oArea.Right - oSize.Width;
			} else {
				bAdjX = false;
			}
			if(oLocAdj.Y < oArea.Top) {
				oLocAdj.Y = oArea.Top;
			} else if(oLocAdj.Y + oSize.Height > oArea.Bottom) {
				oLocAdj.Y = oArea.Bottom - oSize.Height;
			} else {
				bAdjY = false;
			}
			return bAdjX || bAdjY;
		}

		#endregion

		#region 画像取得系

		internal static Bitmap ShStockIconBitmap(int siid, bool small) {

			// A failed HRESULT or an empty icon handle gives null. A small or large image is
			// chosen by adding the small-icon flag.
			if(NativeMethods.SHGetStockIconInfo(
				siid, NativeMethods.SHGSI_ICON | (small ? NativeMethods.SHGSI_SMALLICON : 0), 
				ref StockIconInfo)
				!= NativeMethods.S_OK) {
				return null;
			}
			if(StockIconInfo.hIcon == IntPtr.Zero) {
				return null;
			}
			// ToBitmap copies the pixels, so the native icon can be destroyed right after the copy
			// and the Bitmap stays valid.
			Bitmap oRet = Icon.FromHandle(StockIconInfo.hIcon).ToBitmap();
			NativeMethods.DestroyIcon(StockIconInfo.hIcon);
			return oRet;
		}

		internal static int GetScreenDpi(Screen screen, NativeMethods.MDT_DPI dpiType,
			out int dpiX, out int dpiY) {

			// A point one pixel inside the screen's top-left corner finds the monitor, and the
			// nearest-monitor flag still gives a handle if that point falls outside every monitor.
			// The HRESULT is passed back unchanged, and dpiX and dpiY are only meaningful when it
			// indicates success.
			int iHr = NativeMethods.GetDpiForMonitor(
				NativeMethods.MonitorFromPoint(new Point(screen.Bounds.Left + 1,
				screen.Bounds.Top + 1), NativeMethods.MONITOR_DEFAULTTONEAREST),
				dpiType, out dpiX, out dpiY);
			return iHr;

		}

		//hWndが指すWindowのdesktopにおける矩形をキャプチャ
		//マウスカーソルは対象Window領域内なら描画される
		internal static Bitmap CaptureWindow(IntPtr hWnd, bool bWithCursor, out string sError) {
			NativeMethods.RECT oRect = new NativeMethods.RECT();
			NativeMethods.SetLastError(0);
			// The last error is cleared first so that GetLastWin32Error reports this call's
			// failure, and the window rectangle in screen coordinates is passed to the rectangle
			// overload.
			if(!NativeMethods.GetWindowRect(hWnd, ref oRect)) {
				sError = "GetWindowRect(): " + NativeMethods.sError(Marshal.GetLastWin32Error());
				return null;
			}
			return CaptureWindow(
				new Rectangle(
					new Point(oRect.Left, oRect.Top),
					new Size(oRect.Right - oRect.Left, oRect.Bottom - oRect.Top)),
				bWithCursor, out sError);
		}

		//画像キャプチャ
		//desktopのoRectを画像化
		internal static Bitmap CaptureWindow(
			Rectangle oRect, bool bWithCursor, out string sError) {

			// The screen DC comes from GetDC with a zero handle, and BitBlt copies from that DC
			// starting at the rectangle's left and top corner.
			var hdcSrc = NativeMethods.GetDC(IntPtr.Zero);
			var bitmap = new Bitmap(oRect.Width, oRect.Height);

			using(var graphics = Graphics.FromImage(bitmap)) {

				var hdcDest = graphics.GetHdc();
				var rop = NativeMethods.TROpe.SRCCOPY;

				// CAPTUREBLT is only added when the OS major version is above 4, which also brings
				// layered windows into the copy.
				if(Environment.OSVersion.Version.Major > 4) {
					rop |= NativeMethods.TROpe.CAPTUREBLT;
				}
				bool br = NativeMethods.BitBlt(
					hdcDest, 0, 0, bitmap.Width, bitmap.Height,
					hdcSrc, oRect.Left, oRect.Top, rop);
				// The error code is read right after BitBlt, because ReleaseHdc and ReleaseDC
				// below can change the thread's last error.
				int iErr = Marshal.GetLastWin32Error();
				graphics.ReleaseHdc(hdcDest);
				NativeMethods.ReleaseDC(IntPtr.Zero, hdcSrc);
				if(!br) {
					sError = "CaptureWindow(): BitBlt(): " + NativeMethods.sError(iErr);
					bitmap.Dispose();
					return null;
				}

				//必要ならカーソル
				if(bWithCursor) {
					using(var oCursor = CaptureCursor(out int x, out int y, out sError)) {
						// A hidden cursor returns null with an empty sError: the screen is kept
						// without it.
						if(sError != "") {
							bitmap.Dispose();
							return null;
						}
						if(oCursor != null) {
							Rectangle oCRect = new Rectangle(x, y, oCursor.Width, oCursor.Height);
							// The cursor image is drawn when it overlaps the captured rectangle at
							// all. Its position is moved into bitmap coordinates by subtracting
							// the rectangle's origin, so part of the cursor may fall outside the
							// bitmap.
							if(oRect.IntersectsWith(oCRect) || oRect.Contains(oCRect) || oCRect.Contains(oRect)) {
								graphics.DrawImage(oCursor, x - oRect.X, y - oRect.Y);
								graphics.Flush();
							}
						}
					}
				}
			}

			sError = "";
			return bitmap;
		}
		internal static Bitmap CaptureCursor(out int nX, out int nY, out string sError) {
			NativeMethods.CURSORINFO oCursorInfo = new NativeMethods.CURSORINFO();
			oCursorInfo.cbSize = Marshal.SizeOf(oCursorInfo);
			// sError is the only failure signal: a non-empty value means an API call failed, while
			// an empty value together with a null bitmap means the cursor is hidden.
			if(!NativeMethods.GetCursorInfo(out oCursorInfo)) {
				sError = "GetCursorInfo(): " + NativeMethods.sError();	//サイズが合わないと失敗する
			} else if(oCursorInfo.flags != NativeMethods.CURSOR_SHOWING) {
				sError = "";											//カーソル不可視
			} else {
				// The cursor is copied first, so the icon handle passed to GetIconInfo and later
				// destroyed belongs to this method and not to the system cursor.
				IntPtr hCurICon = NativeMethods.CopyIcon(oCursorInfo.hCursor);
				NativeMethods.ICONINFO oIconInfo;
				if(!NativeMethods.GetIconInfo(hCurICon, out oIconInfo)) {
					sError = "GetIconInfo(): " + NativeMethods.sError();
					NativeMethods.DestroyIcon(hCurICon);
				} else {
					// The screen position minus the hotspot gives the top-left corner of the
					// cursor image. For example, a hotspot of (16, 16) at (500, 300) puts the
					// image at (484, 284).
					nX = oCursorInfo.ptScreenPos.X - oIconInfo.xHotspot;
					nY = oCursorInfo.ptScreenPos.Y - oIconInfo.yHotspot;
					sError = "";
					// The copied icon and the bitmaps from GetIconInfo are released once the
					// cursor image is copied.
					Bitmap oBmp = Icon.FromHandle(hCurICon).ToBitmap();
					NativeMethods.DeleteObject(oIconInfo.hbmMask);
					NativeMethods.DeleteObject(oIconInfo.hbmColor);
					NativeMethods.DestroyIcon(hCurICon);
					return oBmp;
				}
			}
			nX = 0;
			nY = 0;
			return null;
		}

		#endregion

		#region メニュー系

		//メニュー定義
		internal static ToolStripMenuItem AddMenuItem(
			ContextMenuStrip oMenu, string sText, string sShortCut,
			bool bContinue, bool bChecked, bool bSeparate, bool bEnable) {

			return AddMenuItem(oMenu, sText, sShortCut, null, bContinue, bChecked, bSeparate, bEnable);
		}
		internal static ToolStripMenuItem AddMenuItem(
			ContextMenuStrip oMenu, string sText, string sShortCut, object oTag,
			bool bContinue, bool bChecked, bool bSeparate, bool bEnable) {

			ToolStripMenuItem oMenuItem = new ToolStripMenuItem();

			if(bSeparate) {
				oMenu.Items.Add(new ToolStripSeparator());
			}
			string sTxt = sText;
			// The last character of sShortCut, upper-cased, becomes an access key, so sText "開く"
			// with sShortCut "Ctrl+O" and bContinue set reads "開く(&O)...". An empty sShortCut, or
			// bMenuShortCut set to false, adds no suffix, and the separator is added before the
			// item.
			if(bMenuShortCut && sShortCut != "") {
				sTxt += "(&" + sShortCut.Substring(sShortCut.Length - 1, 1).ToUpper() + ")";
			}
			if(bContinue) {
				sTxt += "...";
			}
			oMenuItem.Text = sTxt;
			oMenuItem.Checked = bChecked;
			oMenuItem.Enabled = bEnable;
			if(oTag != null) {
				oMenuItem.Tag = oTag;
			}
			oMenu.Items.Add(oMenuItem);

			return oMenuItem;
		}

		//サブメニュー定義
		internal static ToolStripMenuItem AddSubMenuItem(
			ToolStripMenuItem oMenu, string sText, string sShortCut,
			bool bContinue, bool bChecked, bool bSeparate, bool bEnable) {

			return AddSubMenuItem(oMenu, sText, sShortCut, null, bContinue, bChecked, bSeparate, bEnable);
		}
		internal static ToolStripMenuItem AddSubMenuItem(
			ToolStripMenuItem oMenu, string sText, string sShortCut, object oTag,
			bool bContinue, bool bChecked, bool bSeparate, bool bEnable) {

			ToolStripMenuItem oMenuItem = new ToolStripMenuItem();

			if(bSeparate) {
				oMenu.DropDownItems.Add(new ToolStripSeparator());
			}
			string sTxt = sText;
			if(bMenuShortCut && sShortCut != "") {
				// Works like AddMenuItem but adds into the item's DropDownItems. Substring from
				// the last index also takes exactly one character here.
				sTxt += "(&" + sShortCut.Substring(sShortCut.Length - 1).ToUpper() + ")";
			}
			if(bContinue) {
				sTxt += "...";
			}
			oMenuItem.Text = sTxt;
			oMenuItem.Checked = bChecked;
			oMenuItem.Enabled = bEnable;
			if(oTag != null) {
				oMenuItem.Tag = oTag;
			}
			oMenu.DropDownItems.Add(oMenuItem);

			return oMenuItem;
		}

		#endregion

		#region 矩形調整系

		//矩形が領域からはみ出していたら領域内に調整する
		internal static void AdjustLoc(Form oForm) {
			Point oLoc = oForm.Location;
			Screen oScreen = Screen.FromControl(oForm);
			// A topmost form is kept inside the full screen bounds, and any other form inside the
			// working area, which leaves out the taskbar.
			AdjustLoc(ref oLoc, oForm.Size, (oForm.TopMost ? oScreen.Bounds : oScreen.WorkingArea) );
			oForm.Location = oLoc;
		}
		//プライマリスクリーン
		internal static void AdjustLoc(ref Point oLoc, Size oSize) {
			AdjustLoc(ref oLoc, oSize, Screen.PrimaryScreen.WorkingArea);
		}
		internal static void AdjustLoc(ref Point oLoc, Size oSize, Rectangle oArea) {
			// The left and top edges are clamped first and the right and bottom edges after them,
			// so when the size is larger than the area the right or bottom edge wins and the
			// location can end up before the area's left or top edge.
			if(oLoc.X < oArea.Left) {
				oLoc.X = oArea.Left;
			}
			if(oLoc.Y < oArea.Top) {
				oLoc.Y = oArea.Top;
			}
			if(oLoc.X + oSize.Width > oArea.Right) {
				oLoc.X = oArea.Right - oSize.Width;
			}
			if(oLoc.Y + oSize.Height > oArea.Bottom) {
				oLoc.Y = oArea.Bottom - oSize.Height;
			}
		}
		#endregion

		#region アイコン操作系

		internal static Icon ExtractIconExeDllIco(string sFile, int iIndex, int iWidth, int iDepth, out string sError) {
			Icon oIcon = null;
			sError = "";
			// The selection keeps only icons whose color depth equals iDepth. An exact width match
			// wins. Otherwise a larger width is preferred over a smaller one, and among candidates
			// the one closest to iWidth is kept. For example, with iWidth 20 and widths 16, 32 and
			// 48, the value 16 is taken first, 32 replaces it, and 48 does not, so 32 is scaled to
			// 20 by 20.
			using(var oIconExtractor = new IconExtractor(sFile)) {
				Icon oIconAll = oIconExtractor.GetIcon(iIndex);
				Icon[] aIcons = IconExtractor.SplitIcon(oIconAll);
				oIconAll.Dispose();
				Icon oIconTmp = null;
				foreach(Icon oIcon_ in aIcons) {
					if(iIconColorDepth(oIcon_) == iDepth) {
						if(oIcon_.Width == iWidth) {
							oIcon = oIcon_; break;
						} else {
							if(oIconTmp == null) {
								oIconTmp = oIcon_;
							} else if(oIconTmp.Width < iWidth && oIcon_.Width < iWidth) {	//小さい方がDPIに近ければそちらを採用(小さいのを)
								if(oIcon_.Width > oIconTmp.Width) {
									oIconTmp = oIcon_;
								}
							} else if(oIconTmp.Width < iWidth && oIcon_.Width > iWidth) {	//大小双方あればDPIに近い方を採用
								oIconTmp = oIcon_;
							} else if(oIconTmp.Width > iWidth && oIcon_.Width > iWidth) {	//大きい方があればDPIに近い方を採用
								if(oIcon_.Width < oIconTmp.Width) {
									oIconTmp = oIcon_;
								}
							}
						}
					}
				}
				// No match of the right depth leaves oIcon null and sets sError. Sizes of 256 or
				// more are returned without scaling, and every other size is scaled to a square of
				// iWidth.
				if(oIcon == null) {
					if(oIconTmp == null) {
						sError = "このマシン用色数のアイコンがありません。";
					} else if(oIconTmp.Width >= 256 || iWidth >= 256) {
						oIcon = oIconTmp;
					} else { //DPI調整
						try {
							oIcon = new Icon(oIconTmp, new Size(iWidth, iWidth));
						} catch(Exception ex) {
							sError = ex.Message;
						}
					}
				}
				// Every split icon except the returned one is disposed. When the result was
				// scaled, it is a new Icon, so all the split icons are disposed.
				foreach(Icon oIcon_ in aIcons) {
					if(!oIcon_.Equals(oIcon)) {
						oIcon_.Dispose();
					}
				}
			}

			return oIcon;
		}

		//アイコンから256x256の32ビットイメージを抽出する
		internal static Bitmap GetBmpLargeIcon(Icon oIcon, out string sError) {
			Bitmap oBmpOut = null;
			sError = "";
			try {
				//アイコンをバイナリに変換
				byte[] aBytes = null;
				using(var oMS = new MemoryStream()) {
					oIcon.Save(oMS); aBytes = oMS.ToArray();
				}
				// The saved icon data follows the ICO layout: a 6-byte header with the image count
				// at offset 4, then one 16-byte directory entry per image.
				int iColCnt = BitConverter.ToInt16(aBytes, 4); //イメージ個数
				//256x256(幅高さ0)かつ32ビットのイメージを探し出す
				for(int i = 0; i < iColCnt; i++) {
					// In an entry, byte 0 is the width and byte 1 is the height, and 0 in both
					// means 256. The bit count is at +6, the data size at +8 and the data offset
					// at +12.
					Byte bWidth	= aBytes[6 + 16 * i];
					Byte bDepth	= aBytes[6 + 16 * i + 1];
					short iBitCnt = BitConverter.ToInt16(aBytes, (6 + 16 * i + 6));    //1ピクセル当たりのビット数
					if(bWidth == 0 && bDepth == 0 && iBitCnt == 32) {
						int iLen = BitConverter.ToInt32(aBytes,	6 + 16 * i + 8);	//イメージのデータ量(byte)
						int iPos = BitConverter.ToInt32(aBytes,	6 + 16 * i + 12);	//イメージデータの位置
						using(var oMS = new MemoryStream()) {
							using(var writer = new BinaryWriter(oMS)) {
								writer.Write(aBytes, iPos, iLen);
								oMS.Seek(0, SeekOrigin.Begin);
								// The stored image for a 256x256 entry is read as a standalone
								// image stream (typically PNG) that Bitmap can decode. It is
								// copied, because a Bitmap keeps needing its stream, and that
								// stream is disposed here when the using blocks end.
								using(var oBmp = new Bitmap(oMS)) {
									oBmpOut = new Bitmap(oBmp);
								}
							}
							// The loop stops at the first entry that is 256 by 256 with 32 bits.
							// With no such entry, or when any read fails, the method returns null,
							// and only a failure sets sError.
							break;
						}
					}
				}
			} catch (Exception e) {
				sError = e.Message;
				oBmpOut = null;
			}
			return oBmpOut;
		}

		#endregion

		#region 経過日数の可読文字列への変換

		//バイトとかキロバイト
		internal static string sLucidSize(double dSize, double dKilo, int iDigitMin) {
			// The loop climbs units until the rounded value is below 1000, and the while loop then
			// steps back down while it has fewer than iDigitMin digits. With dSize 1536000, dKilo
			// 1024 and iDigitMin 3: at M the value rounds to 1, which is below 100, so the method
			// steps back to K and returns "1,500 K".
			int i;
			double dVal = 0;
			for(i = 0; i < "KMGTPEZY".Length; i++) {
				dVal = Math.Round(dSize / Math.Pow(dKilo, i), 0, MidpointRounding.AwayFromZero);
				if(dVal < 1000) { break; }
			}
			while(i > 0 && dVal < Math.Pow(10, iDigitMin - 1)) {
				i--;
				dVal = Math.Round(dSize / Math.Pow(dKilo, i), 0, MidpointRounding.AwayFromZero);
			}
			string sRet = dVal.ToString(csFmt);
			// At i = 0 the plain number is returned with no unit letter; otherwise letter i-1 is
			// used, for example i = 1 gives "K".
			if(i != 0) { sRet += " " + "KMGTPEZY"[i - 1] + ""; }
			return sRet;
		}

		//経過時間を可読文字列に変換
		//dtOrigin - dtValue
		//例： 22 か月 30 日 19 時間 32 分 45 秒
		internal static string sTimeSpan(
			DateTime dtValue, DateTime dtOrigin, int iDigitMin, char cUnitMin) {

			return sTimeSpan(dtValue, dtOrigin, iDigitMin, cUnitMin, saTimeSpanUnitDefault);
		}
		internal static string sTimeSpan(
			DateTime dtValue, DateTime dtOrigin, int iDigitMin, char cUnitMin, string[] saUnit) {

			List<string> oRetList = new List<string>();
			string sNum;
			int iVal;
			int iDigit = 0;
			TimeSpan oSpanValue;

			oSpanValue = dtOrigin - dtValue;

			//まず月
			iVal = (dtOrigin.Year - dtValue.Year) * 12 + dtOrigin.Month - dtValue.Month;
			if(dtValue.AddMonths(iVal) > dtOrigin) { iVal--; }
			// A zero month count is left out unless months are the smallest unit requested. A unit
			// given as cUnitMin is always written and ends the output.
			if(iVal > 0 || cUnitMin == '月') {
				sNum = iVal.ToString();
				oRetList.Add(sNum + saUnit[0]);
				iDigit += sNum.Length;
				if(iDigit >= iDigitMin || cUnitMin == '月') {
					return string.Join(" ", oRetList.ToArray());
				}
			}

			//残日数を算出
			oSpanValue = dtOrigin - dtValue.AddMonths(iVal);

			//日
			iVal = oSpanValue.Days;
			if(oRetList.Count != 0 || iVal != 0 || cUnitMin == '日') {
				sNum = iVal.ToString();
				oRetList.Add(sNum + saUnit[1]);
				// The first unit written counts its real number of digits, and each later unit
				// counts 2. In the example above with iDigitMin 3, "1 か月" counts 1 and the days
				// add 2, which returns "1 か月 15 日" in a non-leap year.
				iDigit += oRetList.Count == 1 ? sNum.Length : 2;
				if(iDigit >= iDigitMin || cUnitMin == '日') {
					return string.Join(" ", oRetList.ToArray());
				}
			}
			//時間
			iVal = oSpanValue.Hours;
			if(oRetList.Count != 0 || iVal != 0 || cUnitMin == '時') {
				sNum = iVal.ToString();
				oRetList.Add(sNum + saUnit[2]);
				iDigit += oRetList.Count == 1 ? sNum.Length : 2;
				if(iDigit >= iDigitMin || cUnitMin == '時') {
					return string.Join(" ", oRetList.ToArray());
				}
			}
			//分
			iVal = oSpanValue.Minutes;
			if(oRetList.Count != 0 || iVal != 0 || cUnitMin == '分') {
				sNum = iVal.ToString();
				oRetList.Add(sNum + saUnit[3]);
				iDigit += oRetList.Count == 1 ? sNum.Length : 2;
				if(iDigit >= iDigitMin || cUnitMin == '分') {
					return string.Join(" ", oRetList.ToArray());
				}
			}
			//秒
			iVal = oSpanValue.Seconds;
			// Seconds are always written when the method gets this far, even when they are zero.
			sNum = iVal.ToString();
			oRetList.Add(sNum + saUnit[4]);

			return string.Join(" ", oRetList.ToArray());
		}
		/// <summary>
		/// Ago文字列を計算する
		/// </summary>
		/// <param name="sAgo">Ago文字列</param>
		/// <param name="dtOrigin">基準日時</param>
		/// <param name="dtAgo">Ago時刻</param>
		/// <returns>解析に成功したらtrue</returns>
		internal static bool bAgo(string sAgo, DateTime dtOrigin, ref DateTime dtAgo) {
			// Units are searched in the fixed order 年月週日時分秒, and each "number plus unit" prefix
			// moves dtCalc back in turn. Units therefore have to appear in that order: "3日1年"
			// fails because the prefix up to 年 is "3日1", which does not parse as a number. A
			// string with no unit returns true with dtAgo equal to dtOrigin.
			string str = sAgo;
			DateTime dtCalc = dtOrigin;

			string n = "年月週日時分秒";
			for(int i = 0; i < n.Length; i++) {
				char unit = n[i];
				int ny = str.IndexOf(unit);
				if(ny >= 0) {
					// ny is advanced past the unit, so the prefix includes it. Text left after the
					// last recognised unit is not parsed, so "2日abc" succeeds as two days.
					string subStr = str.Substring(0, ny = ny + 1).Trim();
					if(subStr.Length == 0)
						return false;
					if(!bAgo1(subStr, dtCalc, ref dtCalc))
						return false;
					if(ny == str.Length)
						break;
					str = str.Substring(ny).Trim();
					if(str.Length == 0)
						break;
				}
			}

			dtAgo = dtCalc;
			return true;
		}
		internal static bool bAgo1(string sAgo, DateTime dtOrigin, ref DateTime dtAgo) {
			// The last character is the unit and everything before it is the number. Parsing uses
			// NumberStyles.Float with the current culture, so a lone unit such as "年" gives an
			// empty number and returns false.
			int length = sAgo.Trim().Length;
			string sNum = sAgo.Trim().Substring(0, length - 1);
			double num;
			char unit = sAgo.Trim()[length - 1];
			DateTime dtCalc = DateTime.MinValue;
			if(!double.TryParse(sNum, System.Globalization.NumberStyles.Float, null, out num)) {
				return false;
			}
			switch(unit) {
				case '年':
					// Years and months are removed as calendar steps. A fractional part is turned
					// into days at 365 per year, 30 per month and 7 per week, so "1.5年" goes back
					// one calendar year and then 182.5 days.
					int i = (int)num;
					dtCalc = dtOrigin.AddYears(-i);
					dtCalc = dtCalc.Subtract(TimeSpan.FromDays((num - i) * 365));
					break;
				case '月':
					int j = (int)num;
					dtCalc = dtOrigin.AddMonths(-j);
					dtCalc = dtCalc.Subtract(TimeSpan.FromDays((num - j) * 30));
					break;
				case '週':
					int k = (int)num;
					dtCalc = dtOrigin.AddDays(-k * 7);
					dtCalc = dtCalc.Subtract(TimeSpan.FromDays((num - k) * 7));
					break;
				case '日':
					dtCalc = dtOrigin.Subtract(TimeSpan.FromDays(num));
					break;
				case '時':
					dtCalc = dtOrigin.Subtract(TimeSpan.FromHours(num));
					break;
				case '分':
					dtCalc = dtOrigin.Subtract(TimeSpan.FromMinutes(num));
					break;
				case '秒':
					dtCalc = dtOrigin.Subtract(TimeSpan.FromSeconds(num));
					break;
				default:
					return false;
			}

			dtAgo = dtCalc;
			return true;
		}

		#endregion

		#region フォーカスセット

		//フォーカスをセットする
		//強制時は入力スレッドを一時的にアタッチして前面化する
		private static bool bForegroundForm(Form oForm, bool bForce) {
			// Without bForce only Activate is called, and the result is always true.
			if(!bForce) {

				oForm.Activate();
				return true;

			}
			return bForegroundWin(oForm.Handle);
		}

		private static bool bForegroundWin(IntPtr hWnd) {
			string s = "";
			try {
				s = "GetForegroundWindow()";
				// s always names the step in progress, so an exception or a failed call leaves s
				// holding that step for the error message. The method reports success only when s
				// ends empty.
				IntPtr hWndForeground = NativeMethods.GetForegroundWindow();
				// If the window is already in front, or no window is, BringWindowToTop alone is
				// enough; if it fails, s is left as "BringWindowToTop()".
				if(hWndForeground == hWnd || hWndForeground == IntPtr.Zero) {
					s = "BringWindowToTop()";
					if(NativeMethods.BringWindowToTop(hWnd)) {
						return true;
					}
				} else {
					s = "GetWindowThreadProcessId()";
					// Attaching this thread's input to the thread that owns the current foreground
					// window lets SetForegroundWindow take effect.
					uint uiWinTrdID = NativeMethods.GetWindowThreadProcessId(hWndForeground, IntPtr.Zero);
					if(uiWinTrdID != 0) {
						s = "GetCurrentThreadId()";
						uint uiCurTrdID = NativeMethods.GetCurrentThreadId();
						if(uiCurTrdID != 0) {
							s = "AttachThreadInput(true)";
							if(NativeMethods.AttachThreadInput(uiCurTrdID, uiWinTrdID, true)) {
								uint uiORGTIME = 0;
								s = "SystemParametersInfoGet()";
								// The foreground lock timeout is saved, set to 0 for
								// SetForegroundWindow, then put back. A failure at any step leaves
								// s naming that step, and later steps are skipped; the timeout and
								// the thread attachment are then put back below.
								if(NativeMethods.SystemParametersInfoGet(
									NativeMethods.SPI_GETFOREGROUNDLOCKTIMEOUT, 0, ref uiORGTIME, 0)) {
									s = "SetActiveWindow()";
									NativeMethods.SetActiveWindow(hWnd);
									s = "SystemParametersInfoSet(timeout 0)";
									if(NativeMethods.SystemParametersInfoSet(
										NativeMethods.SPI_SETFOREGROUNDLOCKTIMEOUT, 0, 0, 0)) {
										s = "SetForegroundWindow()";
										if(NativeMethods.SetForegroundWindow(hWnd)) {
											s = "SystemParametersInfoSet(timeout)";
											if(NativeMethods.SystemParametersInfoSet(
												NativeMethods.SPI_SETFOREGROUNDLOCKTIMEOUT, 0, uiORGTIME, 0)) {
												s = "AttachThreadInput(false)";
												if(NativeMethods.AttachThreadInput(
													uiCurTrdID, uiWinTrdID, false)) {
													s = "";
												}
											}
										}
									}
								}
								// The timeout is only restored when a non-zero value was read, and
								// the input is always detached on this failure path.
								if(s.Length > 0) {
									if(uiORGTIME != 0) {
										NativeMethods.SystemParametersInfoSet(
											NativeMethods.SPI_SETFOREGROUNDLOCKTIMEOUT, 0, uiORGTIME, 0);
									}
									NativeMethods.AttachThreadInput(uiCurTrdID, uiWinTrdID, false);
								}
							}
						}
					}
				}
			} catch(Exception ex) {
				s = s + " " + ex.Message;
			}
			if(s.Length > 0) {
				MsgBoxA.MBox("Error in bForegroundWin().\n" + s);
			}
			return s.Length == 0;
		}



		#endregion

		#region WindowsOS

		//アイコン色数取得
		private static int iIconColorDepth(Icon oIcon) {
			// Offset 12 is the 6-byte header plus the bit-count field at +6 of the first directory
			// entry, so only the first image's depth is returned.
			byte[] aBytes = null;
			using(var oMS = new MemoryStream()) {
				oIcon.Save(oMS); aBytes = oMS.ToArray();
			}
			return BitConverter.ToInt16(aBytes, 12);       //アイコンフォーマットヘッダよりビット数取得
		}

		/// <summary>
		/// 文字列の変換を行う
		/// </summary>
		/// <param name="sStr">変換する文字列</param>
		/// <param name="eFlags">変換フラグ</param>
		/// <returns>変換後の文字列</returns>
		internal static string sConvertString(
			string sStr, NativeMethods.MapFlags eFlags) {

			System.Globalization.CultureInfo oCultur = System.Globalization.CultureInfo.CurrentCulture;
			// A width conversion gives at most two characters for one (a voiced kana to half
			// width), and the result is cut to the length the conversion returns.
			string sBuf = new string(' ', sStr.Length * 2);
			// LCMapStringW works on the current culture's LCID and returns how many characters it
			// wrote; a return of 0 yields an empty string.
			int iLen = NativeMethods.LCMapStringW(oCultur.LCID, eFlags, sStr, sStr.Length, sBuf, sBuf.Length);
			return sBuf.Substring(0, iLen);
		}

		/// <summary>
		/// 半角カタカナ、英数字記号を全角に変換する
		/// </summary>
		/// <param name="sHankaku">変換する文字列</param>
		/// <param name="eFlags">変換フラグ</param>
		/// <returns>全角に変換された文字列</returns>
		internal static string sHanToZen(
			string sHankaku, NativeMethods.MapFlags eFlags = 0) {

			return sConvertString(sHankaku, NativeMethods.MapFlags.LCMAP_FULLWIDTH | eFlags);
		}

		/// <summary>
		/// 全角カタカナ、英数字記号、空白を半角に変換する
		/// </summary>
		/// <param name="sZenkaku">変換する文字列</param>
		/// <param name="eFlags">変換フラグ</param>
		/// <returns>半角に変換された文字列</returns>
		internal static string sZenToHan(
			string sZenkaku, NativeMethods.MapFlags eFlags = 0) {

			return sConvertString(sZenkaku, NativeMethods.MapFlags.LCMAP_HALFWIDTH | eFlags);
		}

		#endregion

		#region TopMost Window

		internal static bool bOverlappedWin(Control oControl) {
			bool bTopMost;
			IntPtr hWnd;
			return bOverlappedWin(oControl, out bTopMost, out hWnd);
		}
		internal static bool bOverlappedWin(Control oControl, out bool bTopMost) {
			IntPtr hWnd;
			return bOverlappedWin(oControl, out bTopMost, out hWnd);
		}
		internal static bool bOverlappedWin(Control oControl, out bool bTopMost, out IntPtr hWnd) {
			bool bRet = false;
			bTopMost = false;
			hWnd = oControl.Handle;
			NativeMethods.RECT oRectWin = new NativeMethods.RECT();
			NativeMethods.SetLastError(0);
			// The loop walks the z-order toward windows above the control. It stops at the first
			// visible, non-minimized window whose rectangle meets oControl.Bounds, at the end of
			// the chain, or on an API error. The loop count is a fixed upper bound.
			for(int iLoopCnt = 0; iLoopCnt < 99999; iLoopCnt++) {
				hWnd = NativeMethods.GetWindow(hWnd, GW_HWNDPREV);
				if(hWnd == IntPtr.Zero) { break; }
				// The last error was cleared before the loop, and a non-zero value after reading
				// the style is treated as a failure and ends the search with the current result.
				int iStyle = NativeMethods.GetWindowStyle(hWnd);
				if(Marshal.GetLastWin32Error() != 0) { break; }
				//可視かつ最小化されていないウインドウのうち
				if((iStyle & NativeMethods.WS_VISIBLE) != 0
					&& (iStyle & WS_MINIMIZE) != WS_MINIMIZE) {
					if(!NativeMethods.GetWindowRect(hWnd, ref oRectWin)) {
						break;
					}
					//矩形表示領域が重なっていればIntersectsWith:TRUE
					if(oControl.Bounds.IntersectsWith(new Rectangle(oRectWin.Left
						, oRectWin.Top, oRectWin.Right - oRectWin.Left, oRectWin.Bottom - oRectWin.Top))) {
						//TOPMOSTなら呼び出し側で再表示
						bRet = true;
						// bTopMost describes only the first overlapping window found, and hWnd is
						// left pointing at that window.
						iStyle = NativeMethods.GetWindowExStyle(hWnd);
						if(Marshal.GetLastWin32Error() != 0) { break; }
						bTopMost = (iStyle & NativeMethods.WS_EX_TOPMOST) != 0;
						break;
					}
				}
			}
			return bRet;
		}

		//アクティブの場合はForm.ActiveFormにて
		//非アクティブの場合はOverlappedWin()にて重なりが判定されたらTOPMOSTをチェックして戻す
		//双方のチェックが通らなかった場合は再表示する
		//ただしメニューの表示元の場合は再表示しない
		internal static bool bNeedShow(Form oForm, bool bActive, ContextMenuStrip ctMenu = null) {
			// A null or minimized form always needs showing, and so does a hidden one, because
			// bRet stays true. For a visible form, active mode asks whether it is not the active
			// form, while inactive mode asks whether a window that is not topmost covers it.
			bool bRet = true;
			if(oForm == null) { return true; }
			if(oForm.WindowState == FormWindowState.Minimized) { return true; }
			if(oForm.Visible) {
				//メニューの表示元
				if(ctMenu != null && oForm == ctMenu.SourceControl) {
					bRet = false;
				} else {
					//アクティブ依存の表示をする
					if(bActive) {
						bRet = oForm != Form.ActiveForm;
						//非アクティブ依存の表示をする
					} else {
						bool bTopMost;
						bRet = bOverlappedWin(oForm, out bTopMost) && !bTopMost;
					}
				}
			}
			return bRet;
		}

		#endregion

		#region DesktopWindow系

		//DesktopWindowのhWnd取得
		internal static IntPtr hDesktopWindow() {
			// The field is cleared first so that a failed search returns IntPtr.Zero and not an
			// earlier handle.
			Util.hDesktopWin = IntPtr.Zero;
			NativeMethods.EnumWindows(EnumWinFindDesktop, 0);
			return Util.hDesktopWin;
		}
		private static bool EnumWinFindDesktop(IntPtr hWnd, int lParam) {
			StringBuilder oClassName = new StringBuilder(64);
			// Windows whose class name can't be read are skipped, and the 64-character buffer
			// limits how much of the name is read.
			if(NativeMethods.GetClassName(hWnd, oClassName, 64) == 0) {
				return true;	//列挙継続
			}
			string sClassName = oClassName.ToString();
			if(sClassName != "Progman" && sClassName != "WorkerW") {
				return true;
			}
			// The window counted as the desktop is a Progman or WorkerW window that has a
			// SHELLDLL_DefView child. Returning false stops EnumWindows at the first such window.
			if(NativeMethods.FindWindowEx(hWnd, IntPtr.Zero, "SHELLDLL_DefView", "")
				== IntPtr.Zero) {
				return true;
			}
			Util.hDesktopWin = hWnd;
			return false;	//列挙終了
		}
		//指定WindowのClient相対座標を元にDesktop絶対座標で移動させる
		//bAdjustがtrueなら移動後Desktop内に移動座標を調整する
		internal static void SetClientLocationScreen(
			Form oForm, Point oLoc, bool bAdjust) {

			// The gap between the window origin and the client origin, such as the border and
			// title bar, is removed so that oLoc places the client area. With the form at (100,
			// 100), the client origin at (108, 131) and oLoc at (500, 400), the new location is
			// (492, 369).
			Point oClientPoint
				= oForm.PointToScreen(oForm.ClientRectangle.Location);
			Point oNewLoc = new Point(
				oForm.Left - oClientPoint.X + oLoc.X,
				oForm.Top - oClientPoint.Y + oLoc.Y);
			if(bAdjust) {
				Screen oScreen = Screen.FromControl(oForm);
				Util.AdjustLoc(
					ref oNewLoc, oForm.Size, (oForm.TopMost ? oScreen.Bounds : oScreen.WorkingArea) );
			}
			oForm.Location = oNewLoc;
		}

		#endregion

		#region 壁紙

		//壁紙取得
		internal static string sWallPaperSourcePath() {
			int mj = Environment.OSVersion.Version.Major;
			int mn = Environment.OSVersion.Version.Minor;
			// Major version 10 or later, 5 or earlier, and 6.0 read WallPaper under Control
			// Panel\Desktop; versions 6.1 to 6.3 read WallpaperSource under the Internet Explorer
			// desktop key. A missing key or value gives null.
			bool mode = mj >= 10 || mj <= 5 || (mj == 6 && mn == 0);
			string sub = mode ? "Control Panel\\Desktop" : "Software\\Microsoft\\Internet Explorer\\Desktop\\General";
			string val = mode ? "WallPaper" : "WallpaperSource";
			RegistryKey rk = Registry.CurrentUser.OpenSubKey(sub);
			if(rk == null) { return null; }
			object o = rk.GetValue(val);
			string r = o == null ? null : o.ToString();
			rk.Close();
			return r;
		}

		#endregion

		#region Color抽象化

		/// <summary>
		/// 知覚輝度計算メソッド
		/// </summary>
		/// <param name="color">色</param>
		/// <returns>知覚輝度の値(0～1)</returns>
		internal static double PerceivedBrightness(Color color) {
			// The weights add up to 1, so white gives 1 and black gives 0. Pure red (255, 0, 0)
			// gives sqrt(0.299), which is about 0.547.
			return Math.Sqrt(
				color.R * color.R * .299 +
				color.G * color.G * .587 +
				color.B * color.B * .114) / 255;
		}

		//0～255表記
		internal static double PerceivedBrightness255(Color color) {
			// Same weighting without the division, so the range is 0 to 255; pure red gives about
			// 139.4.
			return Math.Sqrt(
				color.R * color.R * .299 +
				color.G * color.G * .587 +
				color.B * color.B * .114);
		}
		#endregion

		#region クラス

		#region RegWatcher

		//指定レジストリキーの変更を監視する
		internal class RegWatcher : IDisposable {

			#region プロパティ定義

			/// <summary>
			/// The filter is copied into the native wait on every loop pass and is set from
			/// StartWatchReg's argument.
			/// </summary>
			private NativeMethods.REG_NOTIFY_CHANGE	eFilter_
				= NativeMethods.REG_NOTIFY_CHANGE.LAST_SET;
			private ThreadPriority	eThPriority_
				= ThreadPriority.Normal;
			internal	string		sKeyPath	{	get	{	return sKeyPath_;		}	}
			internal	string		sValueName	{	get	{	return sValueName_;		}	}
			internal	DlgChanged	dlgChanged	{	get {	return dlgChanged_;		}	}
			internal	object		oValueLatest	{	get	{	return oValueLatest_;	}	}
			internal	object		oDefault	{	get	{	return oDefault_;		}   set	{	oDefault_ = value;		}	}
			internal	NativeMethods.REG_NOTIFY_CHANGE		eFilter
			{	get	{	return eFilter_;	}	}
			/// <summary>
			/// Priority is only applied when the thread is created, so changing it while oThread is
			/// set throws.
			/// </summary>
			internal	ThreadPriority		eThPriority
			{	get	{	return eThPriority_;	}	set	{
				if(oThread != null) {
					throw new Exception("監視中はThreadPriorityを変更できません。");
				}
				eThPriority_ = value;	}	}
			internal delegate void DlgChanged(object oValue);

			#endregion

			#region プロパティ変数

			private string		sKeyPath_;
			private string		sValueName_;
			private DlgChanged	dlgChanged_;
			private object		oValueLatest_;
			private object		oDefault_;
			/// <summary>
			/// When set and the caller is on another thread, dlgChanged runs through Invoke on this
			/// object, for example a form, instead of on the watcher thread.
			/// </summary>
			internal ISynchronizeInvoke	SynchronizingObject;
			private const NativeMethods.REG_NOTIFY_CHANGE		ceFilter	= NativeMethods.REG_NOTIFY_CHANGE.LAST_SET;

			#endregion

			#region メソッド変数

			/// <summary>
			/// oThread is non-null only between StartWatchReg and CloseRegKey, and both the
			/// "already watching" check and the loop's stop test rely on that.
			/// </summary>
			private Thread			oThread;
			private RegistryKey		oRegKey;

			#endregion

			#region メソッド定義

			internal RegWatcher() { }
			/// <summary>
			/// The finalizer and Dispose both close the key and clear oThread, which lets the
			/// blocking wait in Start return.
			/// </summary>
			~RegWatcher() {
				Dispose(false);
			}

			private void Dispose(bool bDisposing) {
				if(bDisposing) { GC.SuppressFinalize(this); }
				CloseRegKey();
			}
			public void Dispose() {
				Dispose(true);
			}

			internal void StartWatchReg(string sKeyPath, string sValueName, DlgChanged dlgChanged) {
				object oDmy;
				StartWatchReg(sKeyPath, sValueName, dlgChanged, out oDmy, null, NativeMethods.REG_NOTIFY_CHANGE.LAST_SET);
			}
			internal void StartWatchReg(string sKeyPath, string sValueName, DlgChanged dlgChanged, out object oValue) {
				StartWatchReg(sKeyPath, sValueName, dlgChanged, out oValue, null, NativeMethods.REG_NOTIFY_CHANGE.LAST_SET);
			}
			internal void StartWatchReg(string sKeyPath, string sValueName, DlgChanged dlgChanged, object oDefault) {
				object oDmy;
				StartWatchReg(sKeyPath, sValueName, dlgChanged, out oDmy, oDefault, NativeMethods.REG_NOTIFY_CHANGE.LAST_SET);
			}

			//レジストリキーを監視する
			//変更があればdlgChangedに最新値を渡す
			internal void StartWatchReg(string sKeyPath, string sValueName, DlgChanged dlgChanged,
				out object oValue, object oDefault, NativeMethods.REG_NOTIFY_CHANGE eFilter) {

				// One instance watches one value at a time, and a second start before CloseRegKey
				// has run throws.
				if(oThread != null) {
					throw new Exception("StartWatchReg(): 既に監視中です。ThreadState: "
						+ oThread.ThreadState);
				}
				sKeyPath_	= sKeyPath;
				sValueName_	= sValueName;
				dlgChanged_ = dlgChanged;
				oDefault_ = oDefault;
				eFilter_ = eFilter;

				// Splitting into at most two parts keeps further backslashes in the subkey:
				// "HKEY_CURRENT_USER\Software\A\B" gives root "HKEY_CURRENT_USER" and subkey
				// "Software\A\B". The root is upper-cased, so its case does not matter.
				string[] saPath = sKeyPath_.Split(new char[] { '\\' }, 2);
				string sKey = saPath[0].ToUpper();
				string sSubKey = saPath[1];
				if(sSubKey == "") {
					throw new ArgumentException("StartWatchReg(): SubKeyが指定されていません。", "sKeyPath");
				}
				switch(sKey) {
					case "HKEY_CURRENT_USER":
						oRegKey = Registry.CurrentUser.OpenSubKey(sSubKey);
						break;
					case "HKEY_LOCAL_MACHINE":
						oRegKey = Registry.LocalMachine.OpenSubKey(sSubKey);
						break;
					case "HKEY_CLASSES_ROOT":
						oRegKey = Registry.ClassesRoot.OpenSubKey(sSubKey);
						break;
					case "HKEY_USERS":
						oRegKey = Registry.Users.OpenSubKey(sSubKey);
						break;
					case "HKEY_PERFORMANCE_DATA":
						oRegKey = Registry.PerformanceData.OpenSubKey(sSubKey);
						break;
					case "HKEY_CURRENT_CONFIG":
						oRegKey = Registry.CurrentConfig.OpenSubKey(sSubKey);
						break;
					default:
						throw new ArgumentException(
							"StartWatchReg(): Rootが不正です。", "sKeyPath");
				}

				if(oRegKey == null) {
					throw new Exception("StartWatchReg(): OpenSubKey() 失敗。");
				}
				// The current value, or oDefault when the value is missing, is read before the
				// thread starts and is also returned through oValue.
				oValueLatest_ = oRegKey.GetValue(sValueName_, oDefault_);
				oValue = oValueLatest_;

				// A background thread does not keep the process alive when the program exits.
				oThread = new Thread(Start);
				oThread.IsBackground	= true;
				oThread.Priority		= eThPriority_;
				oThread.Name			= "RegWatcher " + sValueName;
				oThread.Start();
			}
			/// <summary>
			/// Only closes the key while the thread is running, and the closed key is what ends the
			/// thread's wait.
			/// </summary>
			internal void StopWatchReg() {
				if(oThread == null) { return; }
				if(oThread.IsAlive) {
					CloseRegKey();
				}
			}

			private void Start() {
				// RegNotifyChangeKeyValue needs the native key handle, which is read from
				// RegistryKey's non-public "hkey" field by reflection. If that field is not found,
				// hKey becomes IntPtr.Zero.
				IntPtr hKey = ((SafeHandle)typeof(RegistryKey).
					GetField("hkey", BindingFlags.Instance | BindingFlags.NonPublic)?.
					GetValue(oRegKey))?.DangerousGetHandle() ?? IntPtr.Zero;
				int iRet;
				while(true) {
					// With the asynchronous flag false the call blocks until a change under the
					// key or its subkeys, because the subtree flag is true. A non-zero return is a
					// Win32 error code.
					iRet = NativeMethods.RegNotifyChangeKeyValue(
						hKey, true, eFilter_, IntPtr.Zero, false);
					// CloseRegKey clears oThread before closing the key, so a null here means a
					// stop was requested and the wait returned because of it, not because of a
					// change. The lock keeps StopWatchReg from closing the key while it is read.
					lock(this) {
						if(oThread == null) { break; }
						if(iRet != 0) {
							CloseRegKey();
							throw new Exception("RegNotifyChangeKeyValue()に失敗しました。戻値: " + iRet);
						}
						oValueLatest_ = oRegKey.GetValue(sValueName_, oDefault_);
					}
					// dlgChanged is called without a lock, so the value it receives is the one
					// read under the lock just above.
					if(SynchronizingObject != null && SynchronizingObject.InvokeRequired) {
						SynchronizingObject.Invoke(dlgChanged, new object[] { oValueLatest_ });

					} else {
						dlgChanged.Invoke(oValueLatest_); //監視スレッド上で処理される
					}
				}
				// Reached after a stop; CloseRegKey returns at once when the key is already null.
				CloseRegKey();
			}

			private void CloseRegKey() {
				lock(this) {
					if(oRegKey == null) { return; }

					// Clearing oThread under the same lock that Start uses tells the loop that the
					// next wake-up is a stop, and it allows a new StartWatchReg.
					oThread = null;						//これを消しておかないと次の起動でエラーになる
					oRegKey.Close(); oRegKey = null;
				}
			}

			internal bool IsWatching
			{
				get { return oThread != null && oThread.IsAlive; }
			}

			#endregion
		}

		#endregion

		#region RectWindow

		//指定領域に重なるウインドウのハンドルを取得する
		internal class RectWindow {

			#region プロパティ定義

			/// <summary>
			/// Number of windows the last enumeration visited, counted in the callback, including
			/// excluded and skipped ones.
			/// </summary>
			internal static int	iTotal
			{	get	{
				return iTotal_;
			}	private set	{
				iTotal_ = value;
			}	}
			internal static int	iErrorCount
			{	get	{
				return iErrorCount_;
			}	private set	{
				iErrorCount_ = value;
			}	}

			private static int	iTotal_		= 0;
			private static int	iErrorCount_	= 0;

			#endregion

			#region メソッド変数

			/// <summary>
			/// These statics carry one search's settings and results between the public methods and
			/// EnumWinList, so a new search overwrites the previous one's lists.
			/// </summary>
			private static Rectangle	oRect;
			private static List<IntPtr>	lhWindow;	
			private static List<CWinRect>	lhWinRect;
			private static bool			bExist;
			private static bool			bNotVisible;
			private static bool			bTransp;
			private static string		sLastError;
			private static IntPtr		hDesktop;
			private static List<IntPtr>	lhExcept;	//除外するWindowのハンドル

			#endregion

			#region メソッド定義

			#region Public

			/// <summary>
			/// lhExcept is cleared here, so only bExistWin, which sets it afterwards, ever excludes
			/// windows.
			/// </summary>
			private static void Init(bool bNotVisible_, bool bTransparent) {
				bNotVisible = bNotVisible_;
				bTransp		= bTransparent;
				bExist		= false;
				sLastError	= null;
				lhExcept	= null;
				// The desktop handle is looked up again for every search, and EnumWinList stops
				// when it reaches that window.
				hDesktop	= hDesktopWindow();
				iTotal		= 0;
				iErrorCount = 0;
			}

			//重なるWindowが一つでもあればtrue
			internal static bool bExistWin(
				Rectangle oRect, List<IntPtr> lhExcept,
				bool bNotVisible, bool bTransp) {

				// The mode passed as lParam decides what EnumWinList does with a match: 0 only
				// sets bExist and stops, 1 collects handles and 2 collects handles with
				// rectangles.
				Init(bNotVisible, bTransp);
				RectWindow.oRect = oRect;
				RectWindow.lhExcept = lhExcept;
				NativeMethods.EnumWindows(EnumWinList, 0);
				return bExist;
			}

			//重なったWindowがあればそのハンドルのListを返す
			internal static List<IntPtr> lhRectWindow(
				Rectangle oRect, bool bNotVisible, bool bTransp) {

				Init(bNotVisible, bTransp);
				RectWindow.oRect = oRect;
				lhWindow = new List<IntPtr>();
				NativeMethods.EnumWindows(EnumWinList, 1);
				return lhWindow;
			}
			internal static List<CWinRect> lhRectWindowRect(
				Rectangle oRect, bool bNotVisible, bool bTransp) {

				Init(bNotVisible, bTransp);
				RectWindow.oRect = oRect;
				lhWinRect = new List<CWinRect>();
				NativeMethods.EnumWindows(EnumWinList, 2);
				return lhWinRect;
			}
			#endregion

			#region Private

			/// <summary>
			/// Each window is checked in turn: excluded, zero-sized, invisible or minimized unless
			/// bNotVisible, transparent unless bTransp, and cloaked by DWM. Windows that fail a
			/// check are skipped, and failed API calls add to iErrorCount and overwrite sLastError.
			/// </summary>
			private static bool EnumWinList(IntPtr hWnd, int iMode) {
				iTotal++;

				//Desktopに到達したら終了
				if(hWnd == hDesktop) { return false; }

				//除外Window
				if(lhExcept != null && lhExcept.Contains(hWnd)) {
					return true;					//次のWindowへ
				}

				//このWindowが対象Windowと重複しているかどうかを調べる
				int iErr;
				NativeMethods.RECT oRectWin = new NativeMethods.RECT();
				if(!NativeMethods.GetWindowRect(hWnd, ref oRectWin)) {
					sLastError = "RectWindow: GetWindowRect(): " + NativeMethods.sError();
					iErrorCount++;
					return true;	//列挙継続
				}
				//領域が0ならnext
				if(oRectWin.Left == oRectWin.Right || oRectWin.Top == oRectWin.Bottom) { return true; }
				if(!bNotVisible) {
					if(!NativeMethods.IsWindowVisible(hWnd) || NativeMethods.IsIconic(hWnd)) { return true; }
				}
				//透過Windowは除外
				if(!bTransp ) {
					int iStyle = NativeMethods.GetWindowExStyle(hWnd);
					iErr = Marshal.GetLastWin32Error();
					if(iErr != 0) {
						sLastError = NativeMethods.sError(iErr);
						iErrorCount++;
						return true;	//列挙継続
					}
					if((iStyle & NativeMethods.WS_EX_TRANSPARENT) != 0) { return true; }
				}
				// If the DWM cloak query fails, the window is skipped; bDevEnv only decides
				// whether a message box reports the failure.
				int iCloaked = -1, iCloakedSize = Marshal.SizeOf(iCloaked);
				if(NativeMethods.DwmGetWindowAttribute(
					hWnd,
					NativeMethods.DWMWA.CLOAKED,
					out iCloaked,
					iCloakedSize) != 0) {
						if(RecycleBinC.RecycleBinC.bDevEnv) {
							MsgBoxA.MBox("DwmGetWindowAttribute(0x" + hWnd.ToString("X") + ", CLOAKED)");
						}
						return true;	
				}
				if(iCloaked != 0) { return true; }

				Rectangle oRectW = new Rectangle(oRectWin.Left, oRectWin.Top
					, oRectWin.Right - oRectWin.Left, oRectWin.Bottom - oRectWin.Top);
				//矩形表示領域が重なっていればIntersectsWith:TRUE
				if(oRect.IsEmpty || oRect.IntersectsWith(oRectW)
					|| oRectW.Contains(oRect) || oRect.Contains(oRectW)) {
					// An empty oRect matches every window that passed the checks above.
					bExist = true;					 

					if(iMode == 0) {				//存在確認のみならもうおしまい
						return false;

					} else if(iMode == 1) {
						lhWindow.Add(hWnd);

					} else if(iMode == 2) {
						CWinRect oWinRect = new CWinRect(){
							hWindow = hWnd, oRect = oRectW
						};						
						lhWinRect.Add(oWinRect);	
					}
				}

				return true;					//次のWindowへ
			}
			#endregion

			#endregion

			/// <summary>
			/// The handle together with its screen rectangle as GetWindowRect gave it during the
			/// enumeration.
			/// </summary>
			internal class CWinRect {
				internal IntPtr hWindow;
				internal Rectangle oRect;
			}
		}

		#endregion

		#region StringWidth

		internal static class StringWidth {
			private const int codePageSJIS = 932;
			/// <summary>
			/// Code page 932 gives 1 byte for ASCII and half-width kana and 2 for full-width
			/// characters, so the byte count is used as a display width: "abcあ" counts 5.
			/// </summary>
			private static Encoding sjis = Encoding.GetEncoding(codePageSJIS);
			internal static int Count(string str) {
				return sjis.GetByteCount(str);
			}
			internal static int MaxCount(string str) {
				// Empty lines are dropped, so an empty string, or one made only of line breaks,
				// gives 0.
				string[] lines = str.Split(new string[]{"\r\n", "\n"}, StringSplitOptions.RemoveEmptyEntries);
				int maxLength = 0;
				foreach(string line in lines) {
					maxLength = Math.Max(maxLength, Count(line));
				}
				return maxLength;
			}
		}

		#endregion

		#endregion

		#region PEヘッダ格納構造体

		/// <summary>
		/// The field order and sizes follow the PE COFF file header, 20 bytes in all, so
		/// PtrToStructure can read it directly from the buffer.
		/// </summary>
		private struct IMAGE_FILE_HEADER {
			internal UInt16 Machine;
			internal UInt16 NumberOfSections;
			internal UInt32 TimeDateStamp;
			internal UInt32 PointerToSymbolTable;
			internal UInt32 NumberOfSymbols;
			internal UInt16 SizeOfOptionalHeader;
			internal UInt16 Characteristics;
		}
		/// <summary>
		/// A null assembly means the executing assembly. A file that does not exist at Location
		/// gives default(DateTime).
		/// </summary>
		internal static DateTime dtBuildDateTime(Assembly oAsm) {
			if(oAsm == null) {
				oAsm = Assembly.GetExecutingAssembly();
			}
			const int iPEHeaderOffsetOffset			= 60;	//PEヘッダオフセットを保持しているバイト位置
			const int iPEHeaderStampOffset			= 4;	//PEシグネチャのサイズ
			const int iPEHeaderOffsetsize			= 4;
			if(!File.Exists(oAsm.Location)) { return new DateTime(); }
			// The buffer is 20 bytes, large enough for the 4-byte offset read and for the whole
			// file header.
			var bBuffer = new byte[Math.Max(Marshal.SizeOf(typeof(IMAGE_FILE_HEADER)), iPEHeaderOffsetsize)];
			using(var oAsmStream = new FileStream(oAsm.Location, FileMode.Open, FileAccess.Read)) {
					oAsmStream.Position = iPEHeaderOffsetOffset;
					oAsmStream.Read(bBuffer, 0, iPEHeaderOffsetsize);
					// The 4 bytes at offset 60 give the position of the PE signature; the
					// signature's 4 bytes are read and discarded so the next read starts at the
					// file header.
					oAsmStream.Position = BitConverter.ToUInt32(bBuffer, 0);
					oAsmStream.Read(bBuffer, 0, iPEHeaderStampOffset);
					oAsmStream.Read(bBuffer, 0, bBuffer.Length);
			}
			GCHandle oHandle = GCHandle.Alloc(bBuffer, GCHandleType.Pinned);
			try {
				var oFileHeader = (IMAGE_FILE_HEADER)Marshal.PtrToStructure(oHandle.AddrOfPinnedObject(), typeof(IMAGE_FILE_HEADER));
				var oTimeZone = TimeZone.CurrentTimeZone;
				var oDateTime = new DateTime(1970, 1, 1);
				// TimeDateStamp counts seconds since the Unix epoch in UTC, and ToLocalTime
				// converts the result to the machine's time zone.
				oDateTime = oTimeZone.ToLocalTime(oDateTime.AddSeconds(oFileHeader.TimeDateStamp));
				return oDateTime;
			} finally {
				oHandle.Free();
			}
		}

		#endregion

		#region 単位変換

		//時間間隔を適切な単位(ミリ秒,秒,分,時間,日)の文字列に変換する
		internal static string SpanStr(TimeSpan span, object unit = null, int digit = 1) {
			// unit may be a string[] of up to five names in the order ms, s, m, h, d, or one of
			// the characters 'j' and 'e' for built-in sets; anything else keeps the short names.
			var un = new string[] {"ms", "s", "m", "h", "d"};
			var u = unit as string[];
			if(u != null && u.Length > 0) {
				un = u;
			} else if(unit is char && (char)unit == 'j') {
				un = new string[] {"ミリ秒", "秒", "分", "時間", "日"};
			} else if(unit is char && (char)unit == 'e') {
				un = new string[] {"mseconds", "seconds", "minutes", "hours", "days"};
			}
			int ln = un.Length;
			// The largest unit whose total is strictly above 1 is chosen, and a shorter custom
			// array removes the larger units. 90 minutes gives "1.5 h", while exactly 1 hour is
			// not above 1 hour and gives "60.0 m".
			var dy = ln > 4 && span.TotalDays > 1;
			var hr = ln > 3 && !dy && span.TotalHours > 1;
			var mn = ln > 2 && !hr && span.TotalMinutes > 1;
			var sc = ln > 1 && !mn && span.TotalSeconds > 1;
			string f = csFmt;
			// digit adds that many fixed decimals to the grouped format, and 0 or less leaves
			// whole numbers.
			if(digit > 0) { f += "." + new string('0', digit); }
			string v = (dy ? span.TotalDays : hr ? span.TotalHours : mn ? span.TotalMinutes : sc ? span.TotalSeconds : span.TotalMilliseconds).ToString(f);
			string s = un[dy ? 4 : hr ? 3 : mn ? 2 : sc ? 1 : 0];
			return v + " " + s;

		}

		#endregion

		#region WindowsOSのGDI/User関連オブジェクトの取得

		internal static bool GetGuiResourcesCount(ref uint[] gr) {
			IntPtr hp = NativeMethods.GetCurrentProcess();
			uint[] fg = { NativeMethods.GR_GDIOBJECTS,	NativeMethods.GR_USEROBJECTS,
							NativeMethods.GR_GDIOBJECTS_PEAK, NativeMethods.GR_USEROBJECTS_PEAK };
			// gr is filled in a fixed order: GDI count, USER count, GDI peak, USER peak. A shorter
			// array gets only the first entries, while a null array or one with more than four
			// throws.
			if(gr == null || gr.Length > fg.Length) { throw new ArgumentException(); }
			bool rtn = true;
			for(int i = 0; i < gr.Length; i++) {
				uint cnt = NativeMethods.GetGuiResources(hp, fg[i]);
				// A count of 0 is treated as a failure only when the last error is non-zero, and a
				// single failure makes the result false while the loop still fills the remaining
				// entries.
				rtn &= (cnt != 0 || Marshal.GetLastWin32Error() == 0);
				gr[i] = cnt;
			}
			return rtn;
		}

		#endregion
	}

	#endregion
}
