// Replacement for the FirebaseDatabase.net client: the database is one JSON tree kept in a local
// folder (BRIVIVEL_FIREBASE_DIR, by default "Brivivel/Firebase" under the local application data
// folder). The database URL given to the client is not contacted.
using System;
using System.IO;
using System.Linq;
using Firebase.Database.Query;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
    public class FirebaseClient : IDisposable
    {
        private static readonly object _Lock = new object();
        private static long _LastKey;

        public FirebaseClient(string baseUrl)
        {
            BaseUrl = baseUrl;
        }

        public string BaseUrl { get; }

        public ChildQuery Child(string resourceName)
        {
            return new ChildQuery(this, resourceName.Split('/'));
        }

        public void Dispose()
        {
        }

        private static string FilePath
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("BRIVIVEL_FIREBASE_DIR");
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Brivivel", "Firebase");
                }
                return Path.Combine(folder, "database.json");
            }
        }

        /// <summary>時刻順に並ぶキー</summary>
        internal static string NewKey()
        {
            lock (_Lock)
            {
                _LastKey = Math.Max(_LastKey + 1, DateTime.UtcNow.Ticks);
                return "-" + _LastKey.ToString("x16");
            }
        }

        /// <summary>path の値 (なければ null)</summary>
        internal JToken Read(string[] path)
        {
            lock (_Lock)
            {
                JToken node = Load();
                foreach (var name in path)
                {
                    node = (node as JObject)?[name];
                }
                return node?.DeepClone();
            }
        }

        /// <summary>path に value を置く (null は削除)</summary>
        internal void Write(string[] path, JToken value)
        {
            lock (_Lock)
            {
                var root = Load();
                var node = root;
                foreach (var name in path.Take(path.Length - 1))
                {
                    if (!(node[name] is JObject child))
                    {
                        if (value == null) return;
                        child = new JObject();
                        node[name] = child;
                    }
                    node = child;
                }
                if (value == null)
                {
                    // Parents emptied by this removal stay as empty objects in this stub. The
                    // Realtime Database keeps no empty nodes, so a later read of such a parent
                    // gives an empty object here where the service gives null.
                    node.Remove(path.Last());
                }
                else
                {
                    node[path.Last()] = value;
                }

                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllText(FilePath, root.ToString());
            }
        }

        private static JObject Load()
        {
            return File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();
        }
    }

    public class FirebaseObject<T>
    {
        internal FirebaseObject(string key, T obj)
        {
            Key = key;
            Object = obj;
        }

        public string Key { get; }

        public T Object { get; }
    }
}
