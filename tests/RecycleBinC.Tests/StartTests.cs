/*
 * Runs the program in separate processes through App.RunProcess or App.StartProcess, each time
 * with a step name, the answers its dialogs get and its command-line options, then checks the log
 * those calls hand back. Ini takes the ini path from the log's "ini " line and reads that file,
 * and Value pulls one key's value out of the text. RunTwice waits until both the program and the
 * copy it starts again have written "exit 0". The same-ini test instead sets static fields of the
 * nested EnumWinData type by reflection and runs EnumWinFindIni over all windows through
 * EnumWindows.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace RecycleBinC.Tests
{
	/// <summary>The program in processes of its own: start, options, ini, help, restart, customize.</summary>
	public class StartTests
	{
		/// <summary>
		/// Returns an empty string when the log has no "ini " line (the path is then "") or the
		/// file is missing, so every later Value call on it yields "".
		/// </summary>
		private static string Ini(string log)
		{
			string path = Regex.Match(log, "^ini (.*)$", RegexOptions.Multiline).Groups[1].Value;
			return File.Exists(path) ? File.ReadAllText(path) : "";
		}

		private static string Value(string ini, string key)
		{
			// The key goes into the pattern unescaped, so it must hold no regex metacharacters;
			// with Multiline, $ matches only before \n, so a trailing \r from CRLF line ends is
			// trimmed off.
			return Regex.Match(ini, "^" + key + "=(.*)$", RegexOptions.Multiline).Groups[1].Value.TrimEnd('\r');
		}

		[Fact]
		public void StartsAndEndsWritingTheIni()
		{
			// Every test starts with -reset so settings saved by an earlier run do not leak into
			// the expected values.
			Assert.Equal(0, App.RunProcess("end", "", out string log, "-reset"));
			string ini = Ini(log);
			Assert.Contains("[General]", ini);
			Assert.Equal("False,False,False,False,Indeterminate,False,True", Value(ini, "General"));
		}

		[Fact]
		public void OptionsChangeTheSettingsAndAreSavedAndReadBack()
		{
			// Compared with the defaults, -each turns the first General field True and +confirm
			// the fourth.
			Assert.Equal(0, App.RunProcess("end", "", out string log, "-reset", "-each", "+confirm", "-freeicon:48,10,20", "-format:Byte,3", "-clearold:3日,1週"));
			string ini = Ini(log);
			Assert.Equal("True,False,False,True,Indeterminate,False,True", Value(ini, "General"));
			Assert.StartsWith("True,48,10,20,", Value(ini, "FreeIconS"));
			Assert.Equal("3日,1週", Value(ini, "MenuObject"));
			Assert.StartsWith("True,True,Byte,3", Value(ini, "SizeFormat"));
			// Read back at the next start (and written again at its end).
			Assert.Equal(0, App.RunProcess("end", "", out log, "-confirm"));
			// The second run has no -reset, so it reads the saved ini: the first field stays True
			// from -each, while -confirm turns the fourth back to False ("True,False,False,True"
			// becomes "True,False,False,False").
			ini = Ini(log);
			Assert.Equal("True,False,False,False,Indeterminate,False,True", Value(ini, "General"));
			Assert.Equal("3日,1週", Value(ini, "MenuObject"));
		}

		[Fact]
		public void MoreOptionsAndTheEndOfTheOptions()
		{
			// The library path is absolute, so IconExternalA can be compared with the exact text
			// passed in.
			string lib = Path.Combine(Path.GetDirectoryName(typeof(App).Assembly.Location), "shell32.dll");
			// Exit code 0 even with -nosuch, which on its own ends with code 1: "//embedded" ends
			// the options, so what follows is not checked.
			Assert.Equal(0, App.RunProcess("end", "", out string log, "-reset", "-mode:DriveExcl,d", "-fail", "-flat",
				"-dateformat:AgoDay,3", "-infodesk", "-priority", "-sys", "-exta:1," + lib, "-icon:Red,Blue,Size1M",
				"//embedded", "-nosuch"));
			string ini = Ini(log);
			Assert.Equal("DriveExcl", Value(ini, "DriveMode"));
			// The drive letter given as "d" is saved in upper case.
			Assert.Equal("D", Value(ini, "DriveSpec"));
			Assert.Equal("False,True,True,False,Indeterminate,False,True", Value(ini, "General"));
			Assert.StartsWith("True,True,", Value(ini, "MenuGeneral"));
			Assert.Equal("AgoDay,3", Value(ini, "DateFormat"));
			Assert.Contains("Desktop", Value(ini, "InfoGeneral"));
			Assert.StartsWith("True,", Value(ini, "DefectRecover"));
			Assert.Equal("1," + lib, Value(ini, "IconExternalA"));
			Assert.StartsWith("True,Red,Blue,Size1M,", Value(ini, "Icon"));
		}

		[Fact]
		public void BadOptionsEndWithExitCodeOne()
		{
			Assert.Equal(1, App.RunProcess("end", "No", out string log, "-reset", "-nosuch"));
			Assert.Contains("message 未定義のオプションが指定されました。\\n-nosuch\\n\\n説明書を開きますか。", log);
			// Like 48 in the earlier test, 8 is a size for -freeicon, but this one is rejected.
			Assert.Equal(1, App.RunProcess("end", "No", out log, "-reset", "-freeicon:8"));
			Assert.Contains("message 起動時のオプション指定に誤りがあります。\\n-freeicon:8", log);
			// An -ini name holding a slash is rejected.
			Assert.Equal(1, App.RunProcess("end", "", out log, "-ini:a/b"));
			Assert.Contains("ではフォルダは指定はできません。", log);
		}

		[Fact]
		public void BrokenIniAsksToReset()
		{
			string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RecycleBinC");
			Directory.CreateDirectory(dir);
			// The broken ini goes into the program's folder under ApplicationData, where
			// -ini:broken looks for it; the log names QueryDelay as the failing key, and the "No"
			// answer to the reset question ends with exit code 1.
			File.WriteAllText(Path.Combine(dir, "broken.ini"), "[General]\nQueryDelay=5\n");
			Assert.Equal(1, App.RunProcess("end", "No", out string log, "-ini:broken"));
			Assert.Contains("初期化して再起動しますか。", log);
			Assert.Contains("Key: QueryDelay", log);
		}

		[Fact]
		public void HelpOfTheSettingsOpensThePdfAtItsPage()
		{
			// WINSTUB_LOG names the file where the request to open the PDF viewer is recorded; the
			// settings help opens at page 14.
			string stub = Environment.GetEnvironmentVariable("WINSTUB_LOG");
			Assert.Equal(0, App.RunProcess("help", "", out string log, "-reset"));
			Assert.Contains("help True", log);
			Assert.Matches("pdfviewer: .*/RecycleBinC.pdf page=14", File.ReadAllText(stub));
		}

		[Fact]
		public void SameIniSearchFindsTheFreeIconWindowOfTheOtherProcess()
		{
			// (bSameIni itself passes over other mono processes, see README.)
			string logFile = App.NewLogFile();
			using (var p = App.StartProcess("wait", "", logFile, "-reset", "-ini:same", "-freeicon:48")) {
				// EnumWinData's fields are static, so each round sets them before EnumWindows and
				// reads bExist after it.
				var data = typeof(RecycleBinC).GetNestedType("EnumWinData", System.Reflection.BindingFlags.NonPublic);
				Action<string, object> set = (name, value) => data.GetField(name, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, value);
				Func<bool> found = () => (bool)data.GetField("bExist", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
				set("iPid", p.Id);
				set("sDefIniLower", "recyclebinc.tests.ini");
				// The other process may not have made its window yet, so the search is repeated
				// every 300 ms for up to 30 s.
				var end = DateTime.Now.AddSeconds(30);
				bool other = false, same = false;
				while (!same && DateTime.Now < end) {
					System.Threading.Thread.Sleep(300);
					set("bExist", false);
					set("sIniLower", "other.ini");
					Library.NativeMethods.EnumWindows(RecycleBinC.EnumWinFindIni, 0);
					// other is OR-ed over all rounds, so a single match on a different ini name
					// fails the test.
					other |= found();
					set("bExist", false);
					set("sIniLower", "same.ini");
					Library.NativeMethods.EnumWindows(RecycleBinC.EnumWinFindIni, 0);
					same = found();
				}
				Assert.True(same);
				Assert.False(other);
				p.WaitForExit(30000);
			}
		}

		/// <summary>
		/// Runs the program, and waits for the one it starts again to end too. Returns both logs
		/// (the restarted program writes its own, see Host).
		/// </summary>
		private static string RunTwice(string step, string answers, params string[] args)
		{
			// The restarted program writes its log next to the first one, under the same name plus
			// ".restarted".
			string logFile = App.NewLogFile(), restarted = logFile + ".restarted", log;
			using (var p = App.StartProcess(step, answers, logFile, args)) {
				Assert.True(p.WaitForExit(90000), "the program did not end");
				Assert.Equal(0, p.ExitCode);
			}
			var end = DateTime.Now.AddSeconds(60);
			// Both logs are read again on each pass until two "exit 0" lines appear, with 60 s for
			// the restarted program after the first has ended.
			while (Regex.Matches(log = File.ReadAllText(logFile) + (File.Exists(restarted) ? File.ReadAllText(restarted) : ""),
				"^exit 0$", RegexOptions.Multiline).Count < 2) {
				Assert.True(DateTime.Now < end, "the restarted program did not end");
				System.Threading.Thread.Sleep(500);
			}
			return log;
		}

		[Fact]
		public void RestartStartsTheProgramAgainWithItsIni()
		{
			string log = RunTwice("restart", "", "-reset", "-ini:restart");
			// Quotes are stripped because the argument may be quoted; -ini:restart is passed on as
			// restart.ini.
			Assert.Contains("start -ini:restart.ini\n", log.Replace("\"", ""));
		}

		[Fact]
		public void ResetRestartsFromTheDefaults()
		{
			string log = RunTwice("reset", "No", "-ini:reset");
			Assert.Contains("message 全ての設定値をリセットして設定画面を開き直します。", log);
			Assert.Contains("start -ini:reset.ini -reset\n", log.Replace("\"", ""));
		}

		[Fact]
		public void CustomizeEditsTheIniAndRestarts()
		{
			string editor = Path.Combine(Path.GetTempPath(), "rbc-editor.sh");
			// The editor script turns the first General field to True in the file it is given as
			// $1; VISUAL makes the program run it on the ini.
			File.WriteAllText(editor, "#!/bin/sh\nsed -i 's/^General=False/General=True/' \"$1\"\n");
			Environment.SetEnvironmentVariable("VISUAL", "sh " + editor);
			try {
				string log = RunTwice("customize", "OK", "-reset", "-ini:custom");
				Assert.Contains("message カスタマイズ（iniファイルの編集）を開始します。", log);
				// The restarted program read the edited ini and wrote it again at its end.
				Assert.StartsWith("True,", Value(Ini(log), "General"));
			} finally {
				// VISUAL is cleared even when an assertion fails, so other tests in this process
				// do not pick up the editor.
				Environment.SetEnvironmentVariable("VISUAL", null);
			}
		}
	}
}
