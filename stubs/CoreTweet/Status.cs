// Part of the CoreTweet replacement (stubs/CoreTweet): the objects its calls return.
using System;
using System.Collections;
using System.Collections.Generic;

namespace CoreTweet
{
    /// <summary>
    /// Only ID, time, text and media IDs are kept here, whereas CoreTweet's Status also carries the
    /// user, entities and counts.
    /// </summary>
    public class Status
    {
        public long Id { get; set; }
        public DateTimeOffset CreatedAt { get; set; }
        public string Text { get; set; }
        public long[] MediaIds { get; set; }
    }

    public class DirectMessage
    {
        public long Id { get; set; }
        public DateTimeOffset CreatedAt { get; set; }
        public long RecipientId { get; set; }
        public string Text { get; set; }
        public long? MediaId { get; set; }
    }

    public class MediaUploadResult
    {
        public long MediaId { get; set; }
    }

    public class SearchResult : IEnumerable<Status>
    {
        private readonly IReadOnlyList<Status> _Statuses;

        internal SearchResult(IReadOnlyList<Status> statuses)
        {
            _Statuses = statuses;
        }

        public IEnumerator<Status> GetEnumerator() => _Statuses.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class TwitterException : Exception
    {
        public TwitterException(string message) : base(message)
        {
        }
    }
}
