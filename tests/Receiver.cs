using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Starts the KRR-5FH receiver stand-in (stubs/krr_receiver.py) on Port for one test.
	/// </summary>
	public sealed class Receiver : IDisposable
	{
		public const string Port = "/dev/ttyUSB0";
		public readonly string StateFile = Path.GetTempFileName();
		readonly Process process;

		public Receiver(string state = "buttons=0x0000\npa1=0\npa2=0\npa3=0\npa4=0\n")
		{
			State(state);
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "KRR5Maneger.sln")))
				dir = Path.GetDirectoryName(dir.TrimEnd('/'));
			ProcessStartInfo psi = new ProcessStartInfo("python3",
				"\"" + Path.Combine(dir, "stubs", "krr_receiver.py") + "\" \"" + StateFile + "\" --port " + Port);
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			psi.EnvironmentVariables.Remove("LD_PRELOAD");
			process = Process.Start(psi);
			process.StandardOutput.ReadLine();
		}

		public void State(string state)
		{
			File.WriteAllText(StateFile, state);
		}

		/// <summary>STOP switches the receiver off with its port open, CONT back on.</summary>
		public void Signal(string name)
		{
			Process.Start("kill", "-" + name + " " + process.Id).WaitForExit();
		}

		public void Dispose()
		{
			Signal("CONT");
			Signal("TERM");
			process.WaitForExit();
			File.Delete(StateFile);
		}
	}

	public static class UI
	{
		/// <summary>Runs the message loop until the condition holds; false after the timeout.</summary>
		public static bool Pump(Func<bool> until, int timeoutMs = 8000)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!until())
			{
				if (watch.ElapsedMilliseconds > timeoutMs)
					return false;
				Application.DoEvents();
				Thread.Sleep(10);
			}
			return true;
		}

		/// <summary>Runs the action, closing every modal box it opens; returns their titles.</summary>
		public static string CloseModal(Action action, Form owner = null)
		{
			string titles = "";
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
			timer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
					if (f.Modal && f != owner)
					{
						titles += f.Text + ";";
						f.Close();
						break;
					}
			};
			timer.Start();
			try { action(); }
			finally { timer.Stop(); timer.Dispose(); }
			return titles;
		}

		public static T Get<T>(object o, string field)
		{
			Type t = o.GetType();
			FieldInfo fi = null;
			for (; fi == null && t != null; t = t.BaseType)
				fi = t.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
			return (T)fi.GetValue(o);
		}

		/// <summary>Calls a protected On... method, as the control's own event would.</summary>
		public static void Raise(object o, string method, EventArgs e)
		{
			Type t = o.GetType();
			MethodInfo mi = null;
			for (; mi == null && t != null; t = t.BaseType)
				mi = t.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null);
			mi.Invoke(o, new object[] { e });
		}
	}
}
