/*
 * Runs a two-step Twitter PIN authorization in a popup view. Initialize resets it to the first
 * step and stores a result callback. The first OK click opens the authorization page in the
 * browser and switches to PIN entry. The second exchanges the entered PIN for user tokens and
 * saves them to AppSettings. Either a finished attempt or Cancel hides the view and reports the
 * outcome to the callback.
 */
using System;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TwitterSync;

using Brivivel.Setting;
using Brivivel.Utilities;


namespace Brivivel.UI.Windows
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TwitterAuthorizationWindow : ContentView, IDisposable
    {
        /// <summary>
        /// Set by Initialize and cleared by Dispose; it gets true only when user tokens were
        /// created, and false on failure or cancel.
        /// </summary>
        Action<bool> _ResultAction;


        public TwitterAuthorizationWindow()
        {
            this.InitializeComponent();

            string message =
                "Twitterアカウントと連携するために、[認証画面へ]ボタンを押してください。" + Environment.NewLine
                + "ボタンを押すとWebブラウザで、ツイート権限を要求する画面が表示されるので、アクセスを許可してください。" + Environment.NewLine
                + "なお、ツイート権限以外にも権限を要求してしまいますが、それはTwitterの仕様であるためご了承ください。このアプリではツイートする以外の操作は行いません。" + Environment.NewLine
                + "アクセスを許可するとPINコードという数字が表示されるので、その数字をコピーしてこのアプリに戻ってきてください。";
            _MessageLabel.Text = message;
        }

        public void Dispose()
        {
            _ResultAction = null;
        }


        /// <summary>
        /// Call this before each ShowAnimation, because OKButton_OnClicked uses the label's
        /// visibility to choose which step runs.
        /// </summary>
        public void Initialize(Action<bool> resultAction)
        {
            _OKButton.Text = "認証画面へ";
            _MessageLabel.IsVisible = true;
            _TextLayout.IsVisible = false;
            _ResultAction = resultAction;
        }

        public void ShowAnimation()
        {
            this.IsVisible = true;
            // Starting from scale 0 makes the grid grow to full size over the animation span.
            _MainGrid.Scale = 0;
            _MainGrid.RelScaleTo(1, UIConstants.WindowAnimationSpan);
        }


        async void OKButton_OnClicked(object sender, EventArgs e)
        {
            // A visible message label marks the first step; hiding it here makes the next click
            // take the PIN branch below.
            if (_MessageLabel.IsVisible)
            {
                Device.OpenUri(await TweetService.Instance.GetAuthorizeUriAsync());
                _OKButton.Text = "OK";
                _MessageLabel.IsVisible = false;
                _TextLayout.IsVisible = true;
                return;
            }//その前処理だから下のブロックとは別

            string message;

            using(new BusyIndicatorScope(nameof(OKButton_OnClicked)))
            {
                var tweetService = TweetService.Instance;

                // On success, the tokens are copied into AppSettings, presumably so the
                // authorization outlasts this view.
                var result = await tweetService.CreateUserTokens(_InputText.Text);
                if (result)
                {
                    (string accessToken, string accessTokenSecret) = tweetService.GetUserTokenInfo();

                    AppSettings.AccessToken = accessToken;
                    AppSettings.AccessTokenSecret = accessTokenSecret;
                }

                this.IsVisible = false;
                _ResultAction?.Invoke(result);

                message =
                    result ? "認証成功しました。劇的勝利の時などに、アプリから自動でツイートできます。そして、にゃいんポイント(NP)が多く加算されます。アプリを終了しても認証状態は維持します(たぶん)。"
                    : "認証に失敗しました。何度やっても失敗する場合は左側の[報]ボタンから作者に報告いただけると嬉しいです。";
            }

            // Shown after the busy scope is disposed, so the result message appears once the
            // indicator is gone.
            UIUtility.ShowMessageWindow(message, "");
        }

        void CancelButton_OnClicked(object sender, EventArgs e)
        {
            this.IsVisible = false;
            _ResultAction?.Invoke(false);
        }
    }
}
