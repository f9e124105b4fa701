using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Tests.Start
{
    // What the title jobs need from the running program: the outside settings it reads, and its output read in order,
    // screens and the lines printed between them ("[open] ...", "[music] ...") kept apart.
    internal sealed partial class RunningProgram
    {
        private readonly List<string> _Screens = new List<string>();
        private readonly List<string> _Said = new List<string>();
        private int _ScreensRead;
        private int _SaidRead;
        private StringBuilder _Reading;

        /// <summary>
        /// Starts the program with its version check pointed at versionUrl (by default a closed port on this machine:
        /// offline), so no run reaches the URL the code names, and the local Twitter and Firebase replacements in its
        /// data folder (whatever folders the test process has set for them).
        /// </summary>
        public static RunningProgram Start(string dataHome, string versionUrl = "http://127.0.0.1:9/androidversion.txt")
        {
            var settings = new Dictionary<string, string>
            {
                ["BRIVIVEL_VERSION_URL"] = versionUrl,
                ["BRIVIVEL_TWITTER_DIR"] = null,
                ["BRIVIVEL_FIREBASE_DIR"] = null,
            };
            var old = settings.Keys.ToDictionary(k => k, Environment.GetEnvironmentVariable);
            foreach (var setting in settings) Environment.SetEnvironmentVariable(setting.Key, setting.Value);
            try
            {
                return new RunningProgram(dataHome);
            }
            finally
            {
                foreach (var setting in old) Environment.SetEnvironmentVariable(setting.Key, setting.Value);
            }
        }

        /// <summary>The next screen not yet read that shows the text (and not the text absent, when given).</summary>
        public string Screen(string text, string absent = null) =>
            this.Next(_Screens, ref _ScreensRead, s => s.Contains(text) && ( absent == null || !s.Contains(absent) ), "screen showing " + text);

        /// <summary>The next line printed outside a screen, not yet read, that starts with the text.</summary>
        public string Said(string start) => this.Next(_Said, ref _SaidRead, l => l.StartsWith(start), "line " + start);

        private string Next(List<string> read, ref int index, Func<string, bool> match, string what)
        {
            var end = DateTime.UtcNow.AddMinutes(1);
            while (true)
            {
                for (; index < read.Count; index++)
                {
                    if (match(read[index])) return read[index++];
                }
                var left = end - DateTime.UtcNow;
                if (left <= TimeSpan.Zero || !_Lines.TryTake(out var line, left))
                {
                    throw new TimeoutException($"no {what}; last screen:\n{_Screens.LastOrDefault()}");
                }
                if (line == "--- screen ---") _Reading = new StringBuilder();
                else if (_Reading == null) _Said.Add(line);
                else if (line.Length > 0) _Reading.AppendLine(line);
                else
                {
                    _Screens.Add(_Reading.ToString());
                    _Reading = null;
                }
            }
        }
    }
}
