// Part of the CoreTweet replacement (stubs/CoreTweet): the calls made with a pair of tokens, kept in
// the local folder (see LocalTwitter).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CoreTweet
{
    public class Tokens
    {
        private Tokens()
        {
            Media = new MediaApi();
            Statuses = new StatusesApi();
            DirectMessages = new DirectMessagesApi();
            Search = new SearchApi();
        }

        public string ConsumerKey { get; private set; }
        public string ConsumerSecret { get; private set; }
        public string AccessToken { get; private set; }
        public string AccessTokenSecret { get; private set; }

        public MediaApi Media { get; }
        public StatusesApi Statuses { get; }
        public DirectMessagesApi DirectMessages { get; }
        public SearchApi Search { get; }

        public static Tokens Create(string consumerKey, string consumerSecret, string accessToken, string accessSecret)
        {
            return new Tokens { ConsumerKey = consumerKey, ConsumerSecret = consumerSecret, AccessToken = accessToken, AccessTokenSecret = accessSecret };
        }

        public class MediaApi
        {
            /// <summary>
            /// Bytes are stored in the local media folder under a new local ID, and nothing is
            /// uploaded.
            /// </summary>
            public Task<MediaUploadResult> UploadAsync(byte[] media)
            {
                var id = LocalTwitter.NewId();
                LocalTwitter.Write("media", id.ToString(), media);
                return Task.FromResult(new MediaUploadResult { MediaId = id });
            }
        }

        public class StatusesApi
        {
            /// <summary>
            /// The post is only saved as a JSON file in the local folder. Empty text with no media
            /// is rejected, and so are media IDs not stored locally.
            /// </summary>
            public Task<Status> UpdateAsync(string status, IEnumerable<long> media_ids = null)
            {
                var ids = media_ids?.ToArray() ?? new long[0];
                if (string.IsNullOrEmpty(status) && ids.Length == 0) throw new TwitterException("Missing required parameter: status.");
                if (ids.Any(i => !LocalTwitter.MediaExists(i))) throw new TwitterException("Invalid media_ids.");

                var posted = new Status { Id = LocalTwitter.NewId(), CreatedAt = DateTimeOffset.UtcNow, Text = status ?? string.Empty, MediaIds = ids };
                LocalTwitter.WriteJson("statuses", posted.Id, posted);
                return Task.FromResult(posted);
            }
        }

        public class DirectMessagesApi
        {
            public DirectMessagesApi()
            {
                Events = new EventsApi();
            }

            public EventsApi Events { get; }

            public class EventsApi
            {
                public Task<DirectMessage> NewAsync(long recipient_id, string text, long? media_id = null)
                {
                    if (string.IsNullOrEmpty(text)) throw new TwitterException("Missing required parameter: text.");
                    if (media_id != null && !LocalTwitter.MediaExists(media_id.Value)) throw new TwitterException("Invalid media_id.");

                    var message = new DirectMessage { Id = LocalTwitter.NewId(), CreatedAt = DateTimeOffset.UtcNow, RecipientId = recipient_id, Text = text, MediaId = media_id };
                    LocalTwitter.WriteJson("direct_messages", message.Id, message);
                    return Task.FromResult(message);
                }
            }
        }

        public class SearchApi
        {
            /// <summary>q の語をすべて含む投稿を新しい順に</summary>
            public Task<SearchResult> TweetsAsync(string q, int count = 15)
            {
                var words = (q ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                var found = LocalTwitter.ReadAll<Status>("statuses")
                    .Where(s => words.All(w => s.Text.IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0))
                    .OrderByDescending(s => s.Id)
                    .Take(count)
                    .ToList();
                return Task.FromResult(new SearchResult(found));
            }
        }
    }
}
