using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Model.Event;

namespace Tests.Start
{
    // What the match jobs need from the running program: a career left at the summer preliminary,
    // and screens waited for by what they show.
    internal sealed partial class RunningProgram
    {
        /// <summary>
        /// A career in slot 1 that the app opens at start: a new career (its tutorial match played on
        /// this device before) whose first captain is chosen, run to July's summer preliminary, then
        /// changed by <paramref name="change"/>.
        /// </summary>
        public static EVManager SaveCareerAtSummerPreliminary(string dataHome, Action<EVManager> change = null) =>
            SaveCareer(dataHome, manager =>
            {
                while (!manager.IsActiveCup) manager.Run();
                change?.Invoke(manager);
            });

        public string WaitForScreen(Func<string, bool> shows, TimeSpan wait)
        {
            var screen = new StringBuilder();
            var end = DateTime.UtcNow + wait;
            while (_Lines.TryTake(out var line, end - DateTime.UtcNow < TimeSpan.Zero ? TimeSpan.Zero : end - DateTime.UtcNow))
            {
                if (line == "--- screen ---") screen.Clear();
                else if (line.Length > 0) screen.AppendLine(line);
                else
                {
                    _Seen.Add(screen.ToString());
                    if (shows(screen.ToString())) return screen.ToString();
                }
            }
            throw new TimeoutException($"no such screen; last: {screen}");
        }

        // The screens passed by the waits above: what showed for a moment on the way.
        private readonly List<string> _Seen = new List<string>();

        public bool Saw(Func<string, bool> shows) => _Seen.Any(shows);

        public string Wait(string shows) => this.WaitForScreen(s => s.Contains(shows), TimeSpan.FromMinutes(2));

        /// <summary>Sends the line and waits for the screen that shows the text.</summary>
        public string Do(string line, string shows)
        {
            this.Send(line);
            return this.Wait(shows);
        }

        /// <summary>
        /// Taps the screen's item that begins with the text (as "Kind \"text"), in its middle or
        /// <paramref name="left"/> dp from its left edge (a check box's caption sits at its left).
        /// </summary>
        public void TapItem(string screen, string item, int? left = null)
        {
            var m = Regex.Match(screen.Split('\n').First(l => l.StartsWith(item)), @"\((-?\d+),(-?\d+) (\d+)x(\d+)\)");
            int Value(int group) => int.Parse(m.Groups[group].Value);
            this.Send($"tap {Value(1) + (left ?? Value(3) / 2)} {Value(2) + Value(4) / 2}");
        }

        /// <summary>From the season screen at a cup: 試合へ, the match-up card, the starting line-up's OK.</summary>
        public string GoToMatch(out string card)
        {
            // The month's story comes first; a tap on its box shows the next line, the last tap closes it.
            var screen = this.WaitForScreen(s => s.Contains("SoundButton \"試合へ\""), TimeSpan.FromMinutes(2));
            while (screen.Contains("(50,330 780x140)")) screen = this.Do("tap 440 400", "SoundButton \"試合へ\"");
            card = this.Do("tap 試合へ", "GradientText \"VS\"");
            this.Do("tap 440 300", "GradientLabel \"スタメン\"");
            this.Send("tap OK");
            return this.WaitForScreen(s => !s.Contains("GradientLabel \"スタメン\""), TimeSpan.FromMinutes(2));
        }
    }
}
