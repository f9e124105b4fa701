// Part of the CoreTweet replacement (stubs/CoreTweet): a plain stand-in for the PIN sign-in. The
// "authorize page" is a local text file holding the PIN; that PIN gives a new pair of user tokens.
using System;
using System.IO;
using System.Threading.Tasks;

namespace CoreTweet
{
    public static class OAuth
    {
        /// <summary>
        /// Nothing is requested from the service. A random request token and a seven-digit PIN are
        /// made locally, and the authorize URI is a local file path that holds the PIN.
        /// </summary>
        public static Task<OAuthSession> AuthorizeAsync(string consumerKey, string consumerSecret)
        {
            var requestToken = Guid.NewGuid().ToString("N");
            var pin = (Math.Abs(Guid.NewGuid().GetHashCode()) % 10000000).ToString("D7");
            LocalTwitter.Write("authorize", requestToken + ".txt", System.Text.Encoding.UTF8.GetBytes("PIN: " + pin + Environment.NewLine));
            var uri = new Uri(Path.Combine(LocalTwitter.Folder, "authorize", requestToken + ".txt"));
            return Task.FromResult(new OAuthSession(consumerKey, consumerSecret, uri, pin));
        }

        public class OAuthSession
        {
            private readonly string _ConsumerKey;
            private readonly string _ConsumerSecret;
            private readonly string _Pin;

            internal OAuthSession(string consumerKey, string consumerSecret, Uri authorizeUri, string pin)
            {
                _ConsumerKey = consumerKey;
                _ConsumerSecret = consumerSecret;
                _Pin = pin;
                AuthorizeUri = authorizeUri;
            }

            public Uri AuthorizeUri { get; }

            public Task<Tokens> GetTokensAsync(string pin)
            {
                if (pin != _Pin)
                {
                    throw new TwitterException("Invalid PIN.");
                }
                var tokens = Tokens.Create(_ConsumerKey, _ConsumerSecret, LocalTwitter.NewId() + "-" + Guid.NewGuid().ToString("N"), Guid.NewGuid().ToString("N"));
                return Task.FromResult(tokens);
            }
        }
    }
}
