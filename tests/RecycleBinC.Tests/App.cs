using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Library;
using Xunit;

namespace RecycleBinC.Tests
{
	/// <summary>
	/// The program, started once in the test process the way its Main starts it, on a UI thread of its
	/// own; the user's answers to its message boxes; and the program run in a process of its own
	/// (this assembly as its host, see Host).
	/// </summary>
	internal static class App
	{
		private static Thread ui;
		private static readonly Queue<DialogResult> answers = new Queue<DialogResult>();
		private static readonly HashSet<MsgBoxA> seen = new HashSet<MsgBoxA>();
		private static Func<Form, bool> formHandler;
		private static Action<MsgBoxA> boxHandler;
		/// <summary>The texts of the message boxes shown, in order.</summary>
		internal static readonly List<string> Messages = new List<string>();

		internal static ufRecycleBinC Form { get { return ufRecycleBinC.oUfRecycleBinC; } }

		internal static void Start()
		{
			if (ui != null) return;
			var ready = new ManualResetEventSlim();
			ui = new Thread(() => {
				InstallAnswerer(() => { if (Form != null && Form.IsHandleCreated) ready.Set(); });
				RunMain(new[] { "-reset" });
				ready.Set();
			});
			ui.SetApartmentState(ApartmentState.STA);
			ui.IsBackground = true;
			ui.Start();
			Assert.True(ready.Wait(TimeSpan.FromSeconds(60)), "the program did not start");
			Assert.NotNull(Form);
		}

		internal static void End()
		{
			App.Answer();
			Form.BeginInvoke((Action)(() => Call(Form, "ExitRestart", true, false)));
			Assert.True(ui.Join(30000), "the program did not end");
		}

		internal static int RunMain(string[] args)
		{
			return (int)typeof(RecycleBinC).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args });
		}

		/// <summary>Every 50 ms on this thread (also inside modal loops): answers new message boxes.</summary>
		internal static void InstallAnswerer(Action onTick)
		{
			var timer = new System.Windows.Forms.Timer { Interval = 50 };
			timer.Tick += (s, e) => {
				foreach (var box in MsgBoxA.MBloMsgBox.ToArray()) {
					if (!box.Visible || seen.Contains(box)) continue;
					seen.Add(box);
					lock (Messages) Messages.Add(box.MBMsg);
					if (boxHandler != null) {
						var handler = boxHandler;
						boxHandler = null;
						handler(box);
						continue;
					}
					DialogResult answer;
					lock (answers) answer = answers.Count > 0 ? answers.Dequeue() : DialogResult.Cancel;
					box.DialogResult = answer;
				}
				if (formHandler != null) {
					foreach (Form f in Application.OpenForms) {
						bool done = true;
						try {
							done = f.Visible && !(f is MsgBoxA) && formHandler(f);
						} catch (Exception x) {
							lock (Messages) Messages.Add("handler failed: " + x);
						}
						if (done) { formHandler = null; break; }
					}
				}
				onTick?.Invoke();
			};
			timer.Start();
		}

		/// <summary>The answers to the next message boxes (Cancel when none is left).</summary>
		internal static void Answer(params DialogResult[] results)
		{
			lock (answers) {
				answers.Clear();
				foreach (var r in results) answers.Enqueue(r);
			}
			lock (Messages) Messages.Clear();
		}

		/// <summary>What the user does in the next dialog form for which the handler returns true.</summary>
		internal static void OnForm(Func<Form, bool> handler) { formHandler = handler; }

		/// <summary>What the user does in the next message box (instead of an answer).</summary>
		internal static void OnBox(Action<MsgBoxA> handler) { boxHandler = handler; }

		internal static string LastMessage
		{
			get { lock (Messages) return Messages.LastOrDefault(); }
		}

		internal static void Do(Action action)
		{
			Form.Invoke(action);
		}

		internal static T Get<T>(Func<T> func)
		{
			return (T)Form.Invoke(func);
		}

		/// <summary>The free icon on, at this size and place (as StartIcon shows it).</summary>
		internal static void ShowFreeIcon(int size, int x, int y)
		{
			Param.bFreeIcon = true;
			oFreeIcon.Size = new System.Drawing.Size(size, size);
			Form.Location = new System.Drawing.Point(x, y);
			Form.StartIcon(true, false, false);
		}

		internal static void HideFreeIcon()
		{
			Do(() => { Param.bFreeIcon = false; Form.FreeIcon(false); });
		}

		internal static string NewLogFile()
		{
			return Path.Combine(Path.GetTempPath(), "rbc-host-" + Guid.NewGuid().ToString("N") + ".log");
		}

		internal static void WaitFor(Func<bool> condition, int seconds = 20)
		{
			var end = DateTime.Now.AddSeconds(seconds);
			while (!Get(condition)) {
				Assert.True(DateTime.Now < end, "timed out waiting");
				Thread.Sleep(50);
			}
		}

		internal static T Field<T>(object target, string name)
		{
			var type = target as Type ?? target.GetType();
			FieldInfo f = null;
			for (var t = type; f == null; t = t.BaseType)
				f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			return (T)f.GetValue(target is Type ? null : target);
		}

		internal static object Call(object target, string name, params object[] args)
		{
			var type = target as Type ?? target.GetType();
			var m = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
				.First(x => x.Name == name && x.GetParameters().Length == args.Length);
			try {
				return m.Invoke(target is Type ? null : target, args);
			} catch (TargetInvocationException e) {
				throw e.InnerException;
			}
		}

		/// <summary>
		/// Runs the program in a process of its own with these options and the host's step (see Host).
		/// Returns the exit code and the host's log: the message boxes it showed and what it wrote.
		/// </summary>
		internal static int RunProcess(string step, string answers, out string log, params string[] args)
		{
			string logFile = NewLogFile();
			using (var p = StartProcess(step, answers, logFile, args)) {
				Assert.True(p.WaitForExit(90000), "the program did not end");
				log = File.Exists(logFile) ? File.ReadAllText(logFile) : "";
				return p.ExitCode;
			}
		}

		internal static Process StartProcess(string step, string answers, string logFile, params string[] args)
		{
			string dir = Path.GetDirectoryName(typeof(App).Assembly.Location);
			var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(dir, "RecycleBinC.Tests.exe") + "\" " + string.Join(" ", args)) {
				UseShellExecute = false,
			};
			psi.EnvironmentVariables["RBC_HOST_LOG"] = logFile;
			psi.EnvironmentVariables["RBC_HOST_STEP"] = step;
			psi.EnvironmentVariables["RBC_HOST_ANSWERS"] = answers;
			return Process.Start(psi);
		}
	}

	[CollectionDefinition("App")]
	public class AppCollection : ICollectionFixture<AppFixture> { }

	public class AppFixture : IDisposable
	{
		public AppFixture() { App.Start(); }

		/// <summary>The program ends as the user ends it (終了).</summary>
		public void Dispose() { App.End(); }
	}
}
