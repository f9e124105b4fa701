/*
 * Keeps one shared Twitter client for the app, built on CoreTweet, that posts and searches with
 * the user's tokens when they exist and with the app's own tokens otherwise. User tokens come from
 * one of two places. Stored strings can be passed to CreateUserTokens(accessToken, secret). A PIN
 * login can also supply them: GetAuthorizeUriAsync opens a session whose page shows a PIN, and
 * CreateUserTokens(pin) trades that PIN for tokens, so these two calls must come in that order.
 * GetUserTokenInfo hands the tokens back as strings for saving. The posting methods return false
 * instead of throwing, while SearchTweets lets errors reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CoreTweet;

namespace TwitterSync
{
    /// <summary>
    /// アプリのTwitter連携
    /// ユーザーが認証していればユーザーのアカウントで、していなければアプリのアカウントでツイートする
    /// </summary>
    public class TweetService
    {
        // アプリのアカウントの情報はリポジトリに含めない
        private const string ConsumerKey = "YOUR_TWITTER_CONSUMER_KEY";
        private const string ConsumerSecret = "YOUR_TWITTER_CONSUMER_SECRET";
        private const string AppAccessToken = "YOUR_TWITTER_APP_ACCESS_TOKEN";
        private const string AppAccessTokenSecret = "YOUR_TWITTER_APP_ACCESS_TOKEN_SECRET";
        // ダイレクトメッセージを受け取る作者のアカウント
        private const long AuthorUserId = 0;

        private readonly Tokens _AppTokens = Tokens.Create(ConsumerKey, ConsumerSecret, AppAccessToken, AppAccessTokenSecret);
        private Tokens _UserTokens;
        private OAuth.OAuthSession _Session;

        public static TweetService Instance { get; } = new TweetService();

        private TweetService()
        {
        }

        /// <summary>
        /// 保存してあるユーザーのトークンを設定する (空なら未認証)
        /// </summary>
        public void CreateUserTokens(string accessToken, string accessTokenSecret)
        {
            // A null or empty value in either part means signed out, and a half-filled pair counts
            // the same, so later calls fall back to the app's tokens.
            _UserTokens = string.IsNullOrEmpty(accessToken) || string.IsNullOrEmpty(accessTokenSecret)
                ? null
                : Tokens.Create(ConsumerKey, ConsumerSecret, accessToken, accessTokenSecret);
        }

        /// <summary>
        /// 認証ページのURLを取得する (PIN認証の開始)
        /// </summary>
        public async Task<Uri> GetAuthorizeUriAsync()
        {
            // Replaces any earlier session, so only the PIN from the most recent authorize page
            // can be exchanged.
            _Session = await OAuth.AuthorizeAsync(ConsumerKey, ConsumerSecret);
            return _Session.AuthorizeUri;
        }

        /// <summary>
        /// 認証ページで得たPINからユーザーのトークンを作成する
        /// </summary>
        public async Task<bool> CreateUserTokens(string pin)
        {
            // With no prior GetAuthorizeUriAsync there is no session to trade the PIN with, so
            // this returns false without a network call.
            if (_Session == null || string.IsNullOrWhiteSpace(pin))
            {
                return false;
            }
            try
            {
                _UserTokens = await _Session.GetTokensAsync(pin.Trim());
                // A session is used once: after success, a second call returns false until a new
                // authorize page is requested. On failure the session is kept, so a mistyped PIN
                // can be tried again.
                _Session = null;
                return true;
            }
            catch
            {
                return false;
            }
        }

        public (string accessToken, string accessTokenSecret) GetUserTokenInfo()
        {
            // Signed out gives two empty strings, which is the same pair
            // CreateUserTokens(accessToken, secret) reads as signed out, so saved values
            // round-trip.
            return _UserTokens == null ? (string.Empty, string.Empty) : (_UserTokens.AccessToken, _UserTokens.AccessTokenSecret);
        }

        /// <summary>
        /// ユーザーが認証済みか
        /// </summary>
        public bool Authorizes()
        {
            return _UserTokens != null;
        }

        public void ClearUserTokens()
        {
            _UserTokens = null;
            // Also drops a pending PIN session, so a PIN from an earlier authorize page no longer
            // works.
            _Session = null;
        }

        /// <summary>
        /// 画像(2枚まで)付きでツイートする
        /// </summary>
        public async Task<bool> PostMultiImageByApp(string message, byte[] image1, byte[] image2)
        {
            try
            {
                // The user's tokens win when present, so the post goes out from the user's account
                // and from the app's account only when signed out.
                var tokens = _UserTokens ?? _AppTokens;
                var mediaIds = new List<long>();
                // Null images are skipped, so zero, one or two media ids go with the text. Every
                // upload finishes before the status update, which cites their ids.
                foreach (var image in new[] { image1, image2 })
                {
                    if (image != null)
                    {
                        mediaIds.Add((await tokens.Media.UploadAsync(media: image)).MediaId);
                    }
                }
                await tokens.Statuses.UpdateAsync(status: message, media_ids: mediaIds);
                return true;
            }
            catch
            {
                // Any failure, in an upload or in the post, gives false with no detail.
                return false;
            }
        }

        /// <summary>
        /// アプリのアカウントから作者にダイレクトメッセージを送る
        /// </summary>
        public async Task<bool> SendDirectMessageForBot(string text, byte[] image = null)
        {
            try
            {
                long? mediaId = null;
                if (image != null)
                {
                    mediaId = (await _AppTokens.Media.UploadAsync(media: image)).MediaId;
                }
                // Always sent with the app's tokens to AuthorUserId, whether or not a user is
                // signed in.
                await _AppTokens.DirectMessages.Events.NewAsync(recipient_id: AuthorUserId, text: text, media_id: mediaId);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// ハッシュタグの付いたツイートを新しい順に取得する
        /// </summary>
        public async Task<IEnumerable<Status>> SearchTweets(string hashTag, int count)
        {
            // Unlike the posting methods, this catches nothing, so network or API errors reach the
            // caller.
            return await (_UserTokens ?? _AppTokens).Search.TweetsAsync(q: hashTag, count: count);
        }
    }
}
