// Replacement for the Twitter service behind the CoreTweet client: posts, direct messages and
// their images are kept as files in a local folder (BRIVIVEL_TWITTER_DIR, by default
// "Brivivel/Twitter" under the local application data folder); searches answer from the posts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace CoreTweet
{
    internal static class LocalTwitter
    {
        private static readonly object _Lock = new object();
        private static long _LastId;

        internal static string Folder
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("BRIVIVEL_TWITTER_DIR");
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Brivivel", "Twitter");
                }
                return folder;
            }
        }

        /// <summary>時刻順に並ぶID</summary>
        internal static long NewId()
        {
            lock (_Lock)
            {
                _LastId = Math.Max(_LastId + 1, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() << 12);
                return _LastId;
            }
        }

        internal static void Write(string kind, string name, byte[] bytes)
        {
            var folder = Path.Combine(Folder, kind);
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, name), bytes);
        }

        internal static void WriteJson(string kind, long id, object value)
        {
            Write(kind, id + ".json", System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value, Formatting.Indented)));
        }

        internal static IEnumerable<T> ReadAll<T>(string kind)
        {
            var folder = Path.Combine(Folder, kind);
            if (!Directory.Exists(folder)) return Enumerable.Empty<T>();
            return Directory.GetFiles(folder, "*.json").Select(f => JsonConvert.DeserializeObject<T>(File.ReadAllText(f))).ToList();
        }

        internal static bool MediaExists(long mediaId)
        {
            return File.Exists(Path.Combine(Folder, "media", mediaId.ToString()));
        }
    }
}
