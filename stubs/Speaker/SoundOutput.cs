// Stand-in for the device's speaker (the platform's sound output): it takes the sound to play and
// makes no noise; it keeps what it was last asked to play so a test can see it, and prints each change of the music
// as the device's output: "[music] NAME", "[music] NAME (paused)", "[music] none".
using System.Collections.Generic;

namespace Speaker
{
    public static class SoundOutput
    {
        private const int KeptEffectCount = 32;
        private static readonly object _Lock = new object();
        private static readonly List<string> _Effects = new List<string>();

        /// <summary>鳴らしている曲 (なければ null)</summary>
        public static string Music { get; private set; }

        /// <summary>曲が一時停止中か</summary>
        public static bool MusicPaused { get; private set; }

        /// <summary>鳴らした効果音 (古い順、直近のものだけ)</summary>
        public static IReadOnlyList<string> Effects
        {
            get { lock (_Lock) return _Effects.ToArray(); }
        }

        public static void PlayEffect(string name)
        {
            lock (_Lock)
            {
                _Effects.Add(name);
                if (_Effects.Count > KeptEffectCount) _Effects.RemoveAt(0);
            }
        }

        /// <summary>曲を頭から繰り返し鳴らす</summary>
        public static void PlayMusic(string name)
        {
            lock (_Lock) { Music = name; MusicPaused = false; Print(); }
        }

        public static void PauseMusic()
        {
            lock (_Lock) { MusicPaused = Music != null; Print(); }
        }

        /// <summary>一時停止した位置から続ける</summary>
        public static void ResumeMusic()
        {
            lock (_Lock) { MusicPaused = false; Print(); }
        }

        public static void StopMusic()
        {
            lock (_Lock) { Music = null; MusicPaused = false; Print(); }
        }

        private static string _Printed = "none";

        private static void Print()
        {
            var state = Music == null ? "none" : MusicPaused ? Music + " (paused)" : Music;
            if (state == _Printed) return;
            _Printed = state;
            System.Console.WriteLine("[music] " + state);
        }
    }
}
