// Runs the AP stand-in (stubs/ap_standin.py) for a test; its lines of output are kept.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace WinAC.Tests
{
	public sealed class Ap : IDisposable
	{
		readonly Process process;
		readonly List<string> lines = new List<string>();
		public readonly string Mac;

		public Ap(string mac, string alias, params string[] options)
		{
			Mac = mac;
			string args = "-u " + Quote(Script) + " --mac " + mac + " --alias " + Quote(alias) + " --interval 1 "
				+ string.Join(" ", options.Select(Quote));
			var start = new ProcessStartInfo("python3", args) { UseShellExecute = false, RedirectStandardOutput = true };
			start.EnvironmentVariables["BROADCAST_ADDRESS"] = "127.255.255.255";
			process = Process.Start(start);
			// Output arrives on another thread and a null line marks the end of the stream, so
			// only non-null lines are added, under the same lock that WaitLine reads.
			process.OutputDataReceived += (s, e) => { if(e.Data != null) lock(lines) lines.Add(e.Data); };
			process.BeginOutputReadLine();
			// The constructor returns only once the process has printed a line containing
			// "listening", or throws TimeoutException after 10 seconds.
			WaitLine("listening");
		}

		/// <summary>
		/// Wraps in double quotes and escapes inner quotes with a backslash, so a"b becomes "a\"b".
		/// </summary>
		static string Quote(string arg) { return "\"" + arg.Replace("\"", "\\\"") + "\""; }

		public static string Root
		{
			get
			{
				string dir = AppDomain.CurrentDomain.BaseDirectory;
				// Climbs parent directories from the base directory; trimming '/' makes
				// GetDirectoryName drop a whole segment, not just a trailing slash.
				while(!File.Exists(Path.Combine(dir, "stubs", "ap_standin.py")))
					dir = Path.GetDirectoryName(dir.TrimEnd('/'));
				return dir;
			}
		}

		static string Script { get { return Path.Combine(Root, "stubs", "ap_standin.py"); } }

		public void WaitLine(string text, int ms = 10000)
		{
			// Any earlier line counts, not only new ones.
			Ui.WaitUntil(() => { lock(lines) return lines.Any(l => l.Contains(text)); }, ms, Mac + " printing: " + text);
		}

		public void Dispose()
		{
			if(!process.HasExited)
				process.Kill();
			//with a timeout: Mono's WaitForExit() also waits for the end of the redirected output, and may hang there
			process.WaitForExit(5000);
		}
	}
}
