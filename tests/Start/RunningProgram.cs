using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Tests.Start
{
    // The program as the README starts it: the stand-in device launches MainActivity, prints
    // the screen and takes input lines. It runs in its own process, on its own app data.
    internal sealed partial class RunningProgram : IDisposable
    {
        private readonly Process _Process;
        private readonly BlockingCollection<string> _Lines = new BlockingCollection<string>();
        private readonly StreamWriter _Input;

        public RunningProgram(string dataHome)
        {
            // CodeBase: the test runner may run shadow copies, without the launcher beside them.
            var app = new Uri(typeof(Brivivel.Droid.MainActivity).Assembly.CodeBase).LocalPath;
            var folder = Path.GetDirectoryName(app);
            var info = new ProcessStartInfo("mono", $"\"{Path.Combine(folder, "AndroidLauncher.exe")}\" \"{app}\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.UTF8,
            };
            info.EnvironmentVariables["XDG_DATA_HOME"] = dataHome;
            // No run reaches the version URL the code names: offline, unless a test points it at a server of its own.
            if (info.EnvironmentVariables["BRIVIVEL_VERSION_URL"] == null)
                info.EnvironmentVariables["BRIVIVEL_VERSION_URL"] = "http://127.0.0.1:9/androidversion.txt";
            _Process = Process.Start(info);
            _Input = new StreamWriter(_Process.StandardInput.BaseStream, new UTF8Encoding(false)) { AutoFlush = true };
            _Process.OutputDataReceived += (s, e) => { if (e.Data != null) _Lines.Add(e.Data); };
            _Process.BeginOutputReadLine();
        }

        /// <summary>The first screen printed (a "--- screen ---" line, then one line a text, then an empty line) that shows the text.</summary>
        public string WaitForScreen(string text)
        {
            var screen = new StringBuilder();
            var end = DateTime.UtcNow.AddMinutes(2);
            while (_Lines.TryTake(out var line, end - DateTime.UtcNow < TimeSpan.Zero ? TimeSpan.Zero : end - DateTime.UtcNow))
            {
                if (line == "--- screen ---") screen.Clear();
                else if (line.Length > 0) screen.AppendLine(line);
                else if (screen.ToString().Contains(text)) return screen.ToString();
            }
            throw new TimeoutException($"no screen showed {text}; last: {screen}");
        }

        public void Send(string line) => _Input.WriteLine(line);

        public bool WaitForExit() => _Process.WaitForExit(60000);

        public void Dispose()
        {
            if (!_Process.HasExited) _Process.Kill();
            _Process.Dispose();
        }
    }
}
