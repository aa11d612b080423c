/*
 * Pins the parsing and formatting rules with fixed inputs and expected outputs, with no bin
 * contents involved. Most tests call static Param and Util methods, or the settings window's drive
 * check, directly. The form's private parsers go through App.Call with an object array, and their
 * out and ref results are read back from that array after the call.
 */
using System;
using System.Drawing;
using Library;
using Xunit;

namespace RecycleBinC.Tests
{
	/// <summary>The rules the jobs rest on: sizes, ages, ini values, drive letters, the bin's texts.</summary>
	[Collection("App")]
	public class RuleTests
	{
		[Fact]
		public void ParseSizeGivesBytesOrANegativeFraction()
		{
			// A percentage comes back negative, as a share: 10 % gives -0.1, while byte units give
			// positive sizes.
			Assert.True(Param.ParseSize("10 %", out string unit, out double value));
			Assert.Equal("%", unit);
			Assert.Equal(-0.1, value, 10);
			// KB counts 1024 bytes: 2 KB is 2048, and 3MiB without a space is 3 x 1048576.
			Assert.True(Param.ParseSize("2 KB", out unit, out value));
			Assert.Equal(2048, value);
			Assert.True(Param.ParseSize("3MiB", out unit, out value));
			Assert.Equal(3 * 1048576, value);
			Assert.True(Param.ParseSize("5 B", out unit, out value));
			Assert.Equal(5, value);
			// A zero size and an unknown unit are both refused.
			Assert.False(Param.ParseSize("0 KB", out unit, out value));
			Assert.False(Param.ParseSize("5 XB", out unit, out value));
		}

		[Fact]
		public void AgesCountBackFromTheOrigin()
		{
			var origin = new DateTime(2026, 3, 31, 12, 0, 0);
			var dt = DateTime.MinValue;
			Assert.True(Util.bAgo1("5日", origin, ref dt));
			Assert.Equal(origin.AddDays(-5), dt);
			// A month back from a month's last day lands on the last day of the shorter month
			// before it.
			Assert.True(Util.bAgo1("1月", origin, ref dt));
			Assert.Equal(new DateTime(2026, 2, 28, 12, 0, 0), dt);
			// Half a year is taken as 182.5 days, on top of one whole year.
			Assert.True(Util.bAgo1("1.5年", origin, ref dt));
			Assert.Equal(origin.AddYears(-1).AddDays(-182.5), dt);
			Assert.True(Util.bAgo1("2週", origin, ref dt));
			Assert.Equal(origin.AddDays(-14), dt);
			Assert.False(Util.bAgo1("x日", origin, ref dt));
			Assert.False(Util.bAgo1("5x", origin, ref dt));
			// bAgo adds its parts: 1 day and 2 hours make 26 hours.
			Assert.True(Util.bAgo("1日2時", origin, ref dt));
			Assert.Equal(origin.AddHours(-26), dt);
		}

		[Fact]
		public void AgeAndSizeListsAreNormalized()
		{
			string s = "５ days";
			// Full-width digits and English unit words are turned into the program's form, here "5
			// 日".
			Assert.True(Param.bMenuTestAndNormalize(true, ref s, true));
			Assert.Equal("5 日", s);
			s = "1月, 1 week,3日";
			// The first argument picks ages (true) or sizes (false), as the inputs show. With true
			// as the last argument a two-entry list is refused, while with false a list is
			// accepted, its spaces are dropped and "week" becomes 週.
			Assert.True(Param.bMenuTestAndNormalize(true, ref s, false));
			Assert.Equal("1月,1週,3日", s);
			s = "10 percent";
			Assert.True(Param.bMenuTestAndNormalize(false, ref s, true));
			Assert.Equal("10 %", s);
			s = "5日,6日";
			Assert.False(Param.bMenuTestAndNormalize(true, ref s, true));
			s = "5 x";
			Assert.False(Param.bMenuTestAndNormalize(true, ref s, false));
			// A voiced kana takes two half-width characters, and two of them make one again.
			Assert.Equal("ｶﾞ1", Util.sZenToHan("ガ１"));
			Assert.Equal("ガ", Util.sHanToZen("ｶﾞ"));
		}

		[Fact]
		public void IniColoursAreNamesOrHex()
		{
			var c = Color.Empty;
			// Colours are compared by ToArgb because Color equality also looks at the name, which
			// a parsed hex value does not have.
			Assert.True(Param.bCnvFromStrColor("0x336699", ref c));
			Assert.Equal(Color.FromArgb(0x33, 0x66, 0x99).ToArgb(), c.ToArgb());
			Assert.True(Param.bCnvFromStrColor("Red", ref c));
			Assert.Equal(Color.Red, c);
			// An empty text is accepted and leaves the colour as it was, here Red.
			Assert.True(Param.bCnvFromStrColor("", ref c));
			Assert.Equal(Color.Red, c);
			Assert.False(Param.bCnvFromStrColor("0xZZ", ref c));
			Assert.False(Param.bCnvFromStrColor("NoSuchColour", ref c));
		}

		[Fact]
		public void SizeAndTimeTexts()
		{
			// 1536000 bytes in steps of 1024 is 1500 K, about 1.46 M: with 1 as the last argument
			// it shows "1 M", with 3 it shows "1,500 K".
			Assert.Equal("1 M", Util.sLucidSize(1536000, 1024, 1));
			Assert.Equal("1,500 K", Util.sLucidSize(1536000, 1024, 3));
			// Below one step of 1024 no unit is added.
			Assert.Equal("999", Util.sLucidSize(999, 1024, 1));
			var now = new DateTime(2026, 12, 13, 12, 0, 0);
			// With 2 parts, 3 days 4 hours 5 minutes shows only the days and hours.
			Assert.Equal("3 日 4 時間", Util.sTimeSpan(now.AddDays(-3).AddHours(-4).AddMinutes(-5), now, 2, '分'));
			Assert.Equal("5 分", Util.sTimeSpan(now.AddMinutes(-5), now, 2, '分'));
			// 1536 bytes is 1.5 KB, shown as "2 KB" with one digit.
			Assert.Equal("2 KB", App.Get(() => (string)App.Call(App.Form, "sSizeString", 1536UL, SizeFmt.Lucid, 1, true)));
			Assert.Equal("1,536 バイト", App.Get(() => (string)App.Call(App.Form, "sSizeString", 1536UL, SizeFmt.Byte, 1, false)));
		}

		[Fact]
		public void TheBinsSizeAndDateTextsAreParsed()
		{
			var args = new object[] { "1.50 KB", 0UL };
			// 1.50 x 1024 = 1536 bytes.
			Assert.True((bool)App.Call(App.Form, "bParseBinSize", args));
			Assert.Equal(1536UL, (ulong)args[1]);
			args = new object[] { "512 バイト", 0UL };
			Assert.True((bool)App.Call(App.Form, "bParseBinSize", args));
			Assert.Equal(512UL, (ulong)args[1]);
			// Without a space between number and unit the text is refused.
			Assert.False((bool)App.Call(App.Form, "bParseBinSize", "12KB", 0UL));
			// The shell puts direction marks into its dates.
			args = new object[] { "\u200e2026/\u200e12/\u200e13 \u200f\u200e9:05", DateTime.MinValue, "test" };
			Assert.True((bool)App.Call(App.Form, "bParseBinDate", args));
			// Once the marks are stripped, the date is read to the minute.
			Assert.Equal(new DateTime(2026, 12, 13, 9, 5, 0), (DateTime)args[1]);
		}

		[Fact]
		public void DriveLettersAreNormalizedAndChecked()
		{
			string drives = "ｃ, d:\\ c";
			// A null result means no error: the full-width letter, the colon, the backslash and
			// the repeated C are all normalized away, leaving "C,D".
			Assert.Null(App.Get(() => ufRecycleBinC.oUfSettings.sTestDriveSpecAndNormalize(DriveMode.DriveSpec, ref drives)));
			Assert.Equal("C,D", drives);
			drives = "C1";
			Assert.StartsWith("誤ったドライブ指定文字 \"1\"", App.Get(() => ufRecycleBinC.oUfSettings.sTestDriveSpecAndNormalize(DriveMode.DriveSpec, ref drives)));
			drives = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
			// Excluding all 26 letters leaves no drive, which is reported as an error.
			Assert.Equal("全ドライブが除外されています。", App.Get(() => ufRecycleBinC.oUfSettings.sTestDriveSpecAndNormalize(DriveMode.DriveExcl, ref drives)));
		}
	}
}
