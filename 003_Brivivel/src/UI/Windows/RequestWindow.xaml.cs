/*
 * Shows a popup that either tweets a message with up to two screen captures or sends a bug report
 * or feature request to a bot by direct message. A caller first picks the mode with
 * InitializeForTweet or InitializeForBugReport, which sets the title, editor text and stored image
 * bytes, and then calls ShowAnimation. The OK handler dispatches on the stored mode. The tweet
 * path adds NP and syncs settings only after a successful post. The notification button parses the
 * editor text into a notification and then also submits it as a bug report.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Brivivel.UI.Controls;
using Brivivel.Setting;
using Brivivel.Services;
using Brivivel.Utilities;

using Common;
using Model.Event;
using TwitterSync;

namespace Brivivel.UI.Windows
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestWindow : ContentView
    {
        /// <summary>
        /// HTTPクライアント
        /// </summary>
        /// <remarks>
        /// シングルトンが良いようだ(Visual Studioの警告参照)
        /// </remarks>
        private static readonly HttpClient _HttpClient = new HttpClient();

        /// <summary>
        /// モード種別
        /// </summary>
        private enum ModeKind
        {
            /// <summary>
            /// ツイート
            /// </summary>
            Tweet,

            /// <summary>
            /// バグ報告、機能要望
            /// </summary>
            BugReport
        }


        /// <summary>
        /// モード種別
        /// </summary>
        private ModeKind _ModeKind;

        /// <summary>
        /// ページ画像データその1
        /// </summary>
        private byte[] _Bytes1;

        /// <summary>
        /// ページ画像データその2
        /// </summary>
        private byte[] _Bytes2;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RequestWindow()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Twitter用として初期化
        /// </summary>
        /// <param name="message">ページメッセージ</param>
        /// <param name="bytes1">ページ画像データ1</param>
        /// <param name="bytes2">ページ画像データ2</param>
        public void InitializeForTweet(string message, byte[] bytes1, byte[] bytes2)
        {
            this._ModeKind = ModeKind.Tweet;

            // When EVManager.Instance.Win is 0 the first-victory greeting is used; any other value
            // gives the dramatic-victory greeting.
            var winOrLose = EVManager.Instance.Win == 0 ? "初勝利おめでとうございます！" : "劇的勝利おめでとうございます！";
            // The confirmation wording depends on whether TweetService.Instance.Authorizes()
            // returns true: posting directly, or sending to the author to be tweeted.
            if(TweetService.Instance.Authorizes()){
                this._TitleLabel.Text = winOrLose + Environment.NewLine +
                                        "次のメッセージと画面キャプチャでツイートしてよろしいですか？" + Environment.NewLine +
                                        "ツイートするとNPが加算されます(NPはアイテム入手用のポイント)。";
            }else{
                this._TitleLabel.Text = winOrLose + Environment.NewLine +
                                        "次のメッセージと画面キャプチャを作者に送信してよろしいですか？" + Environment.NewLine+ 
                                        "送信すると作者のTwitterからツイートされ、アイテム入手に使うNPが加算されます。";
            }
            this._MessageEditor.Text = message;

            // These bytes are kept until OK is pressed, when ApplyForTweet passes both images to
            // the post.
            this._Bytes1 = bytes1;
            this._Bytes2 = bytes2;
        }

        /// <summary>
        /// バグ報告、機能要望用として初期化
        /// </summary>
        public void InitializeForBugReport(byte[] bytes1 = null)
        {
            this._ModeKind = ModeKind.BugReport;

            this._TitleLabel.Text = "アプリの不具合や要望を以下に書いてOKボタンを押してください。" + Environment.NewLine + 
                                    string.Format("画面キャプチャとユーザーId({0})と一緒に", SystemSetting.Instance.UserId) + Environment.NewLine +
                                    "作者に送信します。有益な情報の場合、NPが加算される場合があります。";
            this._MessageEditor.Text = string.Empty;

            this._Bytes1 = bytes1;
            // _Bytes2 is cleared so an image kept from an earlier tweet setup is not carried over;
            // the bug report only sends _Bytes1.
            this._Bytes2 = null;
        }

        /// <summary>
        /// アニメーションで表示
        /// </summary>
        public void ShowAnimation()
        {
            // 表示
            this.IsVisible = true;

            // メイングリッドの表示にアニメーション効果を追加
            this._MainGrid.Scale = 0.0;
            // The scale starts at 0.0, and RelScaleTo adds 1.0 to it, so the grid grows to full
            // size over WindowAnimationSpan.
            this._MainGrid.RelScaleTo(1.0, UIConstants.WindowAnimationSpan);
        }

        /// <summary>
        /// OKボタンのクリック処理
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private async void OKButton_OnClicked(object sender, EventArgs e)
        {
            // Empty or null text stops both modes before any network call, and the window stays
            // open.
            if (string.IsNullOrEmpty(this._MessageEditor.Text))
            {
                UIUtility.ShowUserErrorMessageWindow("アプリの不具合か要望を書いてから送信をお願いします。");

                return;
            }

            switch (this._ModeKind)
            {
                case ModeKind.Tweet:
                    await this.ApplyForTweet();
                    break;

                case ModeKind.BugReport:
                    await this.ApplyForBugReport();
                    break;

                default:
                    // This branch is reached only if _ModeKind holds a value cast from outside the
                    // two enum members.
                    throw new Exception("Invalid ModeKind");
            }
        }

        /// <summary>
        /// ツイート申請
        /// </summary>
        private async Task ApplyForTweet()
        {
            // 非表示
            this.IsVisible = false;

            // 文言制限
            string message = this._MessageEditor.Text;
            // '@' and '.' are stripped before posting, so "hi @user." is posted as "hi user".
            message = message.Replace("@", string.Empty);
            message = message.Replace(".", string.Empty);
            // Lone carriage returns become Environment.NewLine, for example "a\rb" becomes "a",
            // NewLine, "b". If any "\r\n" is present, nothing is replaced, so existing CRLF pairs
            // are not given an extra break.
            if (message.Contains("\r") && !message.Contains("\r\n"))
            {
                message = message.Replace("\r", Environment.NewLine);
            }

            // NP is added only when the post reports success. The setting is saved locally before
            // it is pushed to Firebase.
            if (await TweetService.Instance.PostMultiImageByApp(message, this._Bytes1, this._Bytes2))
            {
                // ツイートに成功したら加算
                SystemSetting.Instance.NP += SystemSetting.Instance.TweetNP;

                // セーブ
                SaveManager.SaveSystemSetting();

                // システム設定更新
                await FirebaseService.Instance.UpdateSystemSetting();
            }
        }

        /// <summary>
        /// バグ報告、機能要望申請
        /// </summary>
        private async Task ApplyForBugReport()
        {
            try
            {
                // Disposing the scope at the end of the using block ends the busy indicator on
                // both success and failure.
                using (var busy = new BusyIndicatorScope("ApplyForBugReport"))
                {
                    await busy.ShowIndicator();

                    string message = this._MessageEditor.Text;
                    if (message.Contains("\r") && !message.Contains("\r\n"))
                    {
                        message = message.Replace("\r", Environment.NewLine);
                    }
                    // The bot receives BossName on the first line, UserId on the second and the
                    // user's text after that.
                    message = SystemSetting.Instance.BossName + Environment.NewLine +
                              SystemSetting.Instance.UserId.ToString() + Environment.NewLine +
                              message;

                    // A false result is turned into an exception, so the window is hidden only
                    // after a successful send.
                    if (!await TweetService.Instance.SendDirectMessageForBot(message, this._Bytes1))
                    {
                        throw new CustomNetworkException("");
                    }

                    // 非表示
                    this.IsVisible = false;
                }
            }
            catch (Exception e)
            {
                // Every failure, including the one thrown just above, is rethrown as
                // CustomNetworkException with the original exception as the inner exception.
                throw new CustomNetworkException(e.Message, e);
            }
        }

        /// <summary>
        /// NGボタンのクリック処理
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void AnotherButton_OnClicked(object sender, EventArgs e)
        {
            // 非表示
            this.IsVisible = false;
        }

        /// <summary>
        /// 通知作成ボタン
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private async void NotificationButton_OnClicked(object sender, EventArgs e)
        {
            // The text must be a title line, a number line and a body, separated by '\r'. For
            // example, "\"News\"\r3\rA\rB" gives the title News, the number 3 and the body "A",
            // NewLine, "B". Without two '\r' characters, IndexOf returns -1 and Substring throws.
            string text = this._MessageEditor.Text;
            int index = text.IndexOf('\r');
            string title = text.Substring(0, index);
            title = title.Replace("\"", string.Empty);
            string rest = text.Substring(index + 1);
            index = rest.IndexOf('\r');
            int number = int.Parse(rest.Substring(0, index));
            string body = rest.Substring(index + 1);
            body = body.Replace("\r", Environment.NewLine);

            // The notification is written first. ApplyForBugReport then also sends the unparsed
            // editor text to the bot, and any exception from it escapes this async void handler.
            await FirebaseService.Instance.UpdateNotification(title, body, number, string.Empty, DateTime.MaxValue);
            await this.ApplyForBugReport();

            // 非表示
            this.IsVisible = false;
        }
    }
}
