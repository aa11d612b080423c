using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace RecycleBinC.Tests
{
	/// <summary>
	/// This assembly run as an exe is the program's host for App.RunProcess: it runs RecycleBinC's
	/// Main with its own command line (which Param.bReadArgument reads too), answers the message
	/// boxes from RBC_HOST_ANSWERS, logs them to RBC_HOST_LOG and takes the step RBC_HOST_STEP once it
	/// has started: end (終了), restart (再起動), help (the settings' help), customize (カスタマイズ), reset (リセット), or
	/// wait (ends after 8 s).
	/// </summary>
	public static class Host
	{
		public static int Main(string[] args)
		{
			string log = Environment.GetEnvironmentVariable("RBC_HOST_LOG");
			string step = Environment.GetEnvironmentVariable("RBC_HOST_STEP") ?? "none";
			var answers = (Environment.GetEnvironmentVariable("RBC_HOST_ANSWERS") ?? "")
				.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(a => (DialogResult)Enum.Parse(typeof(DialogResult), a)).ToArray();
			App.Answer(answers);
			Action<string> write = s => File.AppendAllText(log, s + "\n");
			write("start " + string.Join(" ", args));
			bool done = false;
			App.InstallAnswerer(() => {
				foreach (var m in App.Messages.ToArray()) write("message " + m.Replace("\n", "\\n").Replace("\r", ""));
				lock (App.Messages) App.Messages.Clear();
				var form = App.Form;
				if (done || form == null || !form.IsHandleCreated) return;
				done = true;
				write("ini " + Param.sPathIni);
				// A program that this one starts (再起動) ends once it has started, and writes a log
				// of its own: appends from two processes to one file can overwrite each other.
				Environment.SetEnvironmentVariable("RBC_HOST_STEP", "end");
				Environment.SetEnvironmentVariable("RBC_HOST_LOG", log + ".restarted");
				// Taken from the message loop, so that this timer answers the step's message boxes.
				form.BeginInvoke((Action)(() => {
				switch (step) {
				case "end":
				case "restart":
					App.Call(form, "ExitRestart", true, step == "restart");
					break;
				case "help":
					write("help " + RecycleBinC.bShowHelpSettings());
					App.Call(form, "ExitRestart", false, false);
					break;
				case "customize":
					ufRecycleBinC.oUfSettings.Customize();
					break;
				case "reset":
					App.Call(ufRecycleBinC.oUfSettings, "btReset_Click", null, EventArgs.Empty);
					break;
				case "wait":
					var timer = new Timer { Interval = 8000 };
					timer.Tick += (s, e) => App.Call(form, "ExitRestart", false, false);
					timer.Start();
					break;
				}
				}));
			});
			int code = App.RunMain(args);
			foreach (var m in App.Messages.ToArray()) write("message " + m.Replace("\n", "\\n").Replace("\r", ""));
			write("exit " + code);
			return code;
		}
	}
}
