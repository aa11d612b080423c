using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace RecycleBinC.Tests
{
	/// <summary>
	/// This assembly run as an exe is the program's host for App.RunProcess: it runs RecycleBinC's
	/// Main with its own command line (which Param.bReadArgument reads too), answers the message
	/// boxes from RBC_HOST_ANSWERS, logs them to RBC_HOST_LOG and takes the step RBC_HOST_STEP.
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
				if (step == "end" || step == "restart") App.Call(form, "ExitRestart", true, step == "restart");
			});
			int code = App.RunMain(args);
			foreach (var m in App.Messages.ToArray()) write("message " + m.Replace("\n", "\\n").Replace("\r", ""));
			write("exit " + code);
			return code;
		}
	}
}
