// Part of the FirebaseDatabase.net replacement (stubs/Firebase): queries on a path of the local
// JSON database.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Firebase.Database.Query
{
    public class ChildQuery
    {
        internal ChildQuery(FirebaseClient client, string[] path)
        {
            Client = client;
            Path = path;
        }

        internal FirebaseClient Client { get; }

        internal string[] Path { get; }

        /// <summary>値を取得する (なければ default)</summary>
        public Task<T> OnceSingleAsync<T>()
        {
            var node = Client.Read(Path);
            return Task.FromResult(node == null || node.Type == JTokenType.Null ? default(T) : node.ToObject<T>());
        }

        /// <summary>子をすべて取得する</summary>
        public Task<IReadOnlyCollection<FirebaseObject<T>>> OnceAsync<T>()
        {
            var children = (Client.Read(Path) as JObject)?.Properties()
                .Select(p => new FirebaseObject<T>(p.Name, p.Value.ToObject<T>()))
                .ToList() ?? new List<FirebaseObject<T>>();
            return Task.FromResult<IReadOnlyCollection<FirebaseObject<T>>>(children);
        }
    }

    public static class QueryExtensions
    {
        public static ChildQuery Child(this ChildQuery query, string path)
        {
            return new ChildQuery(query.Client, query.Path.Concat(path.Split('/')).ToArray());
        }

        public static Task PutAsync<T>(this ChildQuery query, T obj)
        {
            // The returned task is already complete in this stub, whereas the library's task
            // finishes only when its HTTP request to the database returns.
            query.Client.Write(query.Path, JToken.FromObject(obj));
            return Task.CompletedTask;
        }

        /// <summary>新しいキーの子として追加する</summary>
        public static Task<FirebaseObject<T>> PostAsync<T>(this ChildQuery query, T obj)
        {
            var key = FirebaseClient.NewKey();
            query.Client.Write(query.Path.Concat(new[] { key }).ToArray(), JToken.FromObject(obj));
            return Task.FromResult(new FirebaseObject<T>(key, obj));
        }

        public static Task DeleteAsync(this ChildQuery query)
        {
            query.Client.Write(query.Path, null);
            return Task.CompletedTask;
        }
    }
}
