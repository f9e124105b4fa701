/*
 * Times a using-block scope: Start records the start time and raises a shared nesting depth, and
 * Dispose lowers it and stores an indented timing line in static lists that GetProfileResults
 * joins.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Common
{
    public class Profiler : IDisposable
    {
        public static List<string> ProfileList { get; } = new List<string>();
        public static IDictionary<string, string> ProfileUniqueList { get; } = new SortedDictionary<string, string>();
        private const string NestSpace = "    ";
        private static int _NestCount = 0;

        private readonly string _Name;
        private readonly DateTime _StartTime;

        private Profiler(string name)
        {
            ++_NestCount;
            _Name = name;
            _StartTime = DateTime.Now;
        }

        public void Dispose()
        {
            var now = DateTime.Now;
            // Decrementing before the indent is built leaves the outermost scope unindented; if
            // Outer wraps Inner, Inner ends at depth 1 and is inserted with four spaces, then
            // Outer is inserted above it at depth 0, so the newest-first list reads as a tree.
            --_NestCount;
            var elapsed = now - _StartTime;
            string nest = string.Empty;
            for (int i = 0; i < _NestCount; ++i)
                nest += NestSpace;
            var info = $"{nest}{_Name} : {elapsed.TotalMilliseconds:#,0} ms{Environment.NewLine}";
            ProfileList.Insert(0, info);
            // Keeps only the 30 newest lines by dropping the oldest from the end.
            if (ProfileList.Count > 30)
                ProfileList.RemoveAt(ProfileList.Count - 1);
            // Only the first timing per name is kept, sorted by name; "#,0" rounds to whole
            // milliseconds with group separators, e.g. 1234.6 becomes "1,235".
            if (!ProfileUniqueList.ContainsKey(_Name))
                ProfileUniqueList.Add(_Name, elapsed.TotalMilliseconds.ToString("#,0"));
        }

        public static Profiler Start(
            [CallerMemberName] string name = "")
            => new Profiler(name);

        public static string GetProfileResults()
        {
            string results = string.Empty;
            foreach (var info in ProfileList)
                results += info;
            return results;
        }

        /// <summary>
        /// Clears only the recent list; ProfileUniqueList keeps its entries.
        /// </summary>
        public void ClearProfileList()
            => ProfileList.Clear();
    }
}
