/*
 * Hosts the main between-games screen of the season: it advances the in-game month, opens team,
 * order, practice, player and system views over itself, shows practice reports, and cycles the
 * manager's costume image. At most one subview is tracked in CurrentView, and SetCurrentView ties
 * the background timer to it: the timer runs only while no subview is open. Each timer tick does
 * one of three things, in this order: it checks the app version, fetches a pending notification,
 * or shows the latest hashtag tweet. UI changes from the tick are marshalled with
 * Device.BeginInvokeOnMainThread, because System.Timers.Timer raises Elapsed off the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using AudioLibrary;
using CoreTweet;
using Common;
using Model.Event;
using Model.Event.Enum;
using Model.Game.Data;
using Brivivel.UI.Controls;
using Brivivel.UI.ViewManagement;
using Brivivel.UI.Views;
using Brivivel.Services;
using Brivivel.Setting;
using Brivivel.Utilities;
using TwitterSync;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;
using Label = Xamarin.Forms.Label;
using UIUtility = Brivivel.Utilities.UIUtility;
using View = Xamarin.Forms.View;
using Timer = System.Timers.Timer;
using ElapsedEventArgs = System.Timers.ElapsedEventArgs;

namespace Brivivel.UI.Panes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventPane : ContentView, IPane, IView, IDisposable
    {
        /// <summary>
        /// Short delay used whenever the pane becomes uncovered, so the first background check runs
        /// about half a second later instead of a full minute later.
        /// </summary>
        private const double TimerImmediateInterval = 500D;
        /// <summary>
        /// Regular gap between background checks, in milliseconds; TimerOnElapsed restores it after
        /// each immediate tick.
        /// </summary>
        private const double TimerInterval = 60000D;
        /// <summary>
        /// Minimum gap in seconds between two fetches of the same notification source, checked
        /// against the stored fetch times.
        /// </summary>
        private const double GetNotificationInterval = 60D;
        /// <summary>
        /// Used both as the tweet search query and as the cut point that trims the hashtag and
        /// anything after it from the displayed tweet.
        /// </summary>
        private const string HashTag = "#栄冠にゃいん";

        private PlayerBrowseView _PlayerBrowseView;
        private SystemView _SystemView;
        /// <summary>
        /// Pending practice report text set by EVManager_AfterAddExp; ReportPanel_OnClicked keeps
        /// the panel open while it is non-empty.
        /// </summary>
        private string _PracticeReportText = string.Empty;
        /// <summary>
        /// Position in this list is the costume index: entry 0 is the plain manager image and the
        /// six costume images follow in order.
        /// </summary>
        private readonly List<ImageControl> _CosImageList;
        private int _CostumeIndex;
        /// <summary>
        /// Re-entrancy flag for NextButton_Click, so a double tap cannot run the month advance
        /// twice while the first call is still awaiting.
        /// </summary>
        private bool _NextButtonExecuting;
        /// <summary>
        /// Distinguishes the first Initialize call, which subscribes events and may open the player
        /// view, from later calls that only refresh the controls.
        /// </summary>
        private bool _Initialized;
        private Timer _Timer = new Timer(TimerInterval);
        /// <summary>
        /// Guards TimerOnElapsed against overlapping ticks while a previous tick is still awaiting
        /// network calls.
        /// </summary>
        private bool _TimerExecuting;

        public EventPane()
        {
            this.InitializeComponent();
            // The order here defines which image each _CostumeIndex value shows in
            // SetCostumeImage.
            _CosImageList = new List<ImageControl>()
            {
                _ManagerImage, _Cos01, _Cos02, _Cos03, _Cos04, _Cos05, _Cos06,
            };
            _Timer.Elapsed += this.TimerOnElapsed;
        }

        /// <summary>
        /// Disposes the current subview first, because DisposeCurrentView goes through
        /// SetCurrentView, which still uses _Timer. Only then is the timer disposed and set to
        /// null; the timer handler's catch and finally blocks tolerate the null field.
        /// </summary>
        public void Dispose()
        {
            this.DisposeCurrentView();
            // Removing a handler that was never added is a no-op in C#, so this is harmless when
            // Initialize skipped the subscription.
            EVManager.Instance.AfterAddExp -= EVManager_AfterAddExp;
            if (_CurrentCobwebChart != null)
            {
                _CurrentCobwebChart.Dispose();
                _CurrentCobwebChart = null;
            }
            if (_Timer != null)
            {
                _Timer.Dispose();
                _Timer = null;
            }
        }

        public event CloseViewDelegate Close;
        public event AsyncCloseViewDelegate CloseAsync;

        public ViewType GetViewType
        {
            get
            {
                return ViewType.EventPane;
            }
        }

        public IView CurrentView { get; private set; }
        
        /// <summary>
        /// The typed accessors that follow return null unless the current view is of that exact
        /// type, so their callers use the null-conditional operator.
        /// </summary>
        private TeamDataView CurrentTeamDataView
        {
            get
            {
                return CurrentView as TeamDataView;
            }
        }

        private PracticeSettingView CurrentPracticeSettingView
        {
            get
            {
                return CurrentView as PracticeSettingView;
            }
        }

        private MemberSelectView CurrentMemberSelectView
        {
            get
            {
                return CurrentView as MemberSelectView;
            }
        }

        private StoryTextView CurrentStoryTextView
        {
            get
            {
                return CurrentView as StoryTextView;
            }
        }

        private PlayerBrowseView CurrentPlayerBrowseView
        {
            get
            {
                return CurrentView as PlayerBrowseView;
            }
        }

        private SystemView CurrentSystemView
        {
            get
            {
                return CurrentView as SystemView;
            }
        }

        /// <summary>
        /// The view type is read before SetCurrentView(null) clears CurrentView. Clearing it also
        /// restarts the background timer on the short interval.
        /// </summary>
        private async void CurrentView_Close(bool result)
        {
            var viewType = ViewType.Nothing;
            if (this.CurrentView != null)
            {
                viewType = this.CurrentView.GetViewType;
            }
            this.SetCurrentView(null);
            switch (viewType)
            {
                case ViewType.Nothing:
                case ViewType.PracticeSettingView:
                case ViewType.TeamDataView:
                    break;
                case ViewType.MemberSelectView:
                    // A cancelled member selection leaves the default members and the chart
                    // untouched; only a confirmed result copies the chosen members back.
                    if(!result) return;
                    this.UserTeamSetting.SetDefaultMembersFromGameMember();
                    _CurrentCobwebChart.Initialize(EVManager.Instance.TeamSetting, false, false);
                    break;
                case ViewType.StoryTextView:
                    this.UpdateButton();
                    break;
                case ViewType.PlayerBrowseView:
                    SoundManager.PlayEventPartBGM();
                    this.UpdateControlInternal(true);
                    break;
                case ViewType.SystemView:
                    // For the system view a true result means stay in the game, and false means
                    // return to the title screen.
                    if(result) return;
                    await this.BackTitle();
                    break;
                default:
                    throw new Exception("Invalid type");
            }
        }

        /// <summary>
        /// Keeps the invariant that the timer runs only while no subview covers the pane.
        /// Uncovering schedules an immediate tick; covering stops the timer.
        /// </summary>
        private void SetCurrentView(IView view)
        {
            this.CurrentView = view;
            if (this.CurrentView == null)
            {
                _Timer.Interval = TimerImmediateInterval;
                _Timer.Start();
            }
            else
            {
                _Timer.Stop();
            }
        }

        /// <summary>
        /// Dynamically shown views go through here. The previous view is detached from _LayoutRoot
        /// along with its close handler before the new one is attached, so only one subview at a
        /// time fires CurrentView_Close.
        /// </summary>
        private void CreateView(IView view)
        {
            this.DisposeCurrentView();
            UIUtility.CreateView(_LayoutRoot, this.CurrentView_Close, view);
            this.SetCurrentView(view);
        }

        private void DisposeCurrentView()
        {
            UIUtility.DisposeView(_LayoutRoot, this.CurrentView_Close, this.CurrentView);
            this.SetCurrentView(null);
        }

        /// <summary>
        /// The timer is stopped before the pane hides, so no background tick runs against a pane
        /// that is no longer visible.
        /// </summary>
        private async Task ClosePane(bool result = true)
        {
            _Timer.Stop();
            this.IsVisible = false;
#pragma warning disable RECS0165 // Asynchronous methods should return a Task instead of void
            this.Close?.Invoke(result);
            if (this.CloseAsync != null)
            {
                // GetInvocationList splits the multicast delegate so every async handler's task is
                // awaited together; invoking the delegate directly would await only the last
                // handler's task.
                await Task.WhenAll(this.CloseAsync.GetInvocationList().OfType<AsyncCloseViewDelegate>().Select(async x =>
                {
                    await x(result);
                }));
            }
#pragma warning restore RECS0165 // Asynchronous methods should return a Task instead of void
        }

        /// <summary>
        /// Only the first call subscribes to AfterAddExp and decides between the player browse view
        /// and a full control refresh. A fresh game in month 4 that was not loaded from a save
        /// point opens the player view; otherwise the controls are rebuilt.
        /// </summary>
        public void Initialize()
        {
            if (!_Initialized)
            {
                if (EVManager.Instance.CanHandleAfterAddExp)
                {
                    EVManager.Instance.AfterAddExp += this.EVManager_AfterAddExp;
                }
                if(!EVManager.Instance.LoadBySavePoint && EVManager.Instance.Month == 4)
                    this.ShowPlayerBrowseView();
                else
                    this.UpdateControlInternal(true);
                // Reset after use so the save-point flag affects only this first initialization
                // and the later month-4 check in ReportPanel_OnClicked.
                EVManager.Instance.LoadBySavePoint = false;
                _TeamDataView.ClearItemSource();
                _PracticeSettingView.ClearItemSource();
                _Initialized = true;
            }
            else
            {
                this.UpdateControlInternal(false);
            }
            // Only schedules a quick background tick when no subview was opened above; opening the
            // player view leaves the timer stopped.
            if (this.CurrentView == null)
            {
                _Timer.Interval = TimerImmediateInterval;
                _Timer.Start();
            }
            this.IsVisible = true;
        }

        public void UpdateControlByEndGame()
        {
            this.UpdateControlInternal(false);
            // Saving is re-enabled here because NextButton_Click turns it off before closing the
            // pane for a cup.
            EVManager.Instance.CanSave = true;
        }

        public void UpdateManagerVisible()
        {
            // Resets to the plain manager image (index 0) before applying the global visibility
            // setting, so a hidden manager also hides any costume shown at index 0.
            _CostumeIndex = 0;
            this.SetCostumeImage();
            if (MainPage.IsManagerVisible)
            {
                _ManagerImage.IsVisible = true;
            }
            else
            {
                _ManagerImage.IsVisible = false;
            }
        }

        private TeamSetting UserTeamSetting
        {
            get
            {
                return EVManager.Instance.TeamSetting;
            }
        }

        /// <summary>
        /// An empty message still opens the report panel, with a fixed no-ability-increase text, so
        /// every experience update is acknowledged by the player.
        /// </summary>
        private void EVManager_AfterAddExp(string message)
        {
            _PracticeReportText = message;
            if (message != string.Empty)
            {
                this.SetPracticeReport();
            }
            else
            {
                _PracticeReport.Text = "能力アップなし";
            }
            _ReportBorder.IsVisible = true;
            _ReportPanel.IsVisible = true;
        }

        private async Task NextButton_Click(object sender, EventArgs e)
        {
            if(_NextButtonExecuting)
                return;
            _NextButtonExecuting = true;
            try
            {
                // While the report panel or a subview is open the click is ignored; the finally
                // block still clears the re-entrancy flag.
                if (_ReportPanel.IsVisible || this.CurrentView != null)
                    return;
                // Easy mode stops advancing once SumKoshienCount is above zero.
                if (EVManager.Instance.IsEasyMode && EVManager.Instance.SumKoshienCount > 0)
                {
                    UIUtility.ShowMessageWindow("申し訳ありませんがイージーモードはここまでです。" + Environment.NewLine + 
                                                "甲子園優勝を目指してプレイするためには、[システム設定]からタイトルに戻って、ノーマルモードでゲームを開始してください。", "");
                    return;
                }
                // Play is blocked from SeasonCount 16 onward in month 8 or later, unless a cup is
                // active.
                if (EVManager.Instance.SeasonCount >= 16 && EVManager.Instance.Month >= 8 && !EVManager.Instance.IsActiveCup)
                {
                    UIUtility.ShowMessageWindow("申し訳ありませんが現在のバージョンはここまでしかプレイできません。正式版リリースをお待ちください。\r\n" +
                                                "左側の[報]ボタンから、要望や不具合を報告していただけると、とても嬉しいです。", "");
                    return;
                }
                // The PlayedSeveralYears flag is written and saved only once, the first time
                // season 5 is reached.
                if (EVManager.Instance.SeasonCount >= 5 && !SystemSetting.Instance.PlayedSeveralYears)
                {
                    SystemSetting.Instance.PlayedSeveralYears = true;
                    SaveManager.SaveSystemSetting();
                }
                using (var scope = new BusyIndicatorScope(nameof(this.NextButton_Click)))
                {
                    await scope.ShowIndicator();
                    // Outside a cup the month advances through EVManager.Run and is auto-saved.
                    // During a cup, saving is disabled and the pane closes, so the caller takes
                    // over until UpdateControlByEndGame re-enables saving.
                    if (!EVManager.Instance.IsActiveCup)
                    {
                        EVManager.Instance.Run();
                        SaveManager.AutoSaveEVManager();
                    }
                    else
                    {
                        EVManager.Instance.CanSave = false;
                        await this.ClosePane();
                    }
                }
            }
            finally
            {
                _NextButtonExecuting = false;
            }
        }

        private async Task TeamDataButton_OnClick(object sender, EventArgs e)
        {
            using (var scope = new BusyIndicatorScope(nameof(this.TeamDataButton_OnClick)))
            {
                await scope.ShowIndicator();
                // Team, order and practice reuse view instances held in fields and set them as
                // current directly, without CreateView. Setting the view also stops the background
                // timer.
                this.SetCurrentView(_TeamDataView);
                this.CurrentTeamDataView?.Initialize(this.UserTeamSetting);
                await scope.ShowIndicator();
            }
        }

        private async Task OrderButton_Click(object sender, EventArgs e)
        {
            using (var scope = new BusyIndicatorScope(nameof(this.OrderButton_Click)))
            {
                await scope.ShowIndicator();
                // The current members are rebuilt from the defaults before the order screen opens,
                // so it starts from the saved default lineup.
                this.UserTeamSetting.CreateCurrentMembersFromDefault();
                var gameData = new GameData(this.UserTeamSetting, null, true, true);
                this.SetCurrentView(_MemberSelectView);
                this.CurrentMemberSelectView?.Initialize(gameData.UserTeamSetting, gameData, MemberSelectView.ModeType.OrderSetting);
                await scope.ShowIndicator();
            }
        }

        private async Task PracticeButton_Click(object sender, EventArgs e)
        {
            using (var scope = new BusyIndicatorScope(nameof(this.PracticeButton_Click)))
            {
                await scope.ShowIndicator();
                this.SetCurrentView(_PracticeSettingView);
                this.CurrentPracticeSettingView?.Initialize(this.UserTeamSetting);
                await scope.ShowIndicator();
            }
        }

        private void SaveButton_OnClick(object sender, EventArgs e)
        {
            SaveManager.SaveEVManager();
            UIUtility.ShowMessageWindow("セーブしました。\r\n" + 
                                        "また、このゲームは[翌月へ]ボタンを押すたびに自動でセーブしています。", "");
        }

        /// <summary>
        /// The costume cycle is locked until SumKoshienCount is above zero, and it is never
        /// available in easy mode.
        /// </summary>
        private void CostumeButton_OnClick(object sender, EventArgs e)
        {
            if (EVManager.Instance.SumKoshienCount == 0)
            {
                if(!EVManager.Instance.IsEasyMode)
                {
                    UIUtility.ShowMessageWindow("県大会優勝すると、マネージャが巫女装束を着たりします。", "");
                }
                else
                {
                    UIUtility.ShowMessageWindow("県大会優勝すると、マネージャが巫女装束を着たりします(ただし、イージーモードの場合は無し)。", "");
                }
                return;
            }
            if (EVManager.Instance.IsEasyMode)
            {
                UIUtility.ShowMessageWindow("申し訳ありませんがイージーモードの場合はコスプレはありません。" +
                                  "ぜひノーマルモードで県大会の優勝までプレイしてみてください。", "");
                return;
            }
            _CostumeIndex++;
            SetCostumeImage();
        }

        /// <summary>
        /// The highest usable index is 1 plus SpringKoshienVictoryCount, capped at the last list
        /// entry. For example, with one spring victory max is 2, so the index cycles through 0, 1,
        /// 2 and then wraps to 0. Only entries 0..max are updated; any images above max keep their
        /// current visibility.
        /// </summary>
        private void SetCostumeImage()
        {
            var max = 1 + EVManager.Instance.SpringKoshienVictoryCount;
            if (max >= _CosImageList.Count)
            {
                max = _CosImageList.Count - 1;
            }
            if (_CostumeIndex > max)
            {
                _CostumeIndex = 0;
            }
            for (var i = 0; i <= max; i++)
            {
                _CosImageList[i].IsVisible = i == _CostumeIndex;
            }
        }

        private void SpecialButton_Click(object sender, EventArgs e)
        {
            
        }

        private void SystemButton_OnClicked(object sender, EventArgs e)
        {
            ShowSystemView();
        }

        /// <summary>
        /// Whichever view raised the click hides itself.
        /// </summary>
        private void SpecialImage_OnClicked(object sender, EventArgs e)
        {
            ((View)sender).IsVisible = false;
        }

        /// <summary>
        /// While report text remains, each tap calls SetPracticeReport again. Once the text is
        /// empty the panel closes. On a fresh game in April with no game result yet, the player
        /// view opens; otherwise the controls are rebuilt.
        /// </summary>
        private async void ReportPanel_OnClicked(object sender, EventArgs e)
        {
            SoundManager.PlayEffect(SoundEffectKind.Cursor, false);
            if (_PracticeReportText.Length > 0)
            {
                this.SetPracticeReport();
            }
            else
            {
                _ReportBorder.IsVisible = false;
                _ReportPanel.IsVisible = false;
                if (false == EVManager.Instance.LoadBySavePoint &&
                    EVManager.Instance.Month == 4 &&
                    EVManager.Instance.LatestGameResult == GameResultKind.Nothing)
                {
                    //4月の最初だったら名前入力画面
                    using (var scope = new BusyIndicatorScope(nameof(this.ShowPlayerBrowseView)))
                    {
                        await scope.ShowIndicator();
                        this.ShowPlayerBrowseView();
                        await scope.ShowIndicator();
                    }
                    return;
                }
                this.UpdateControlInternal(true);
            }
        }

        private void TweetInfoButton_OnClicked(object sender, EventArgs e)
        {
            // Opens the update page when a newer version was detected, and otherwise a live search
            // for the hashtag.
            Device.OpenUri(_NeedsVersionUp
                ? new Uri("https://play.google.com/store/apps/details?id=com.companyname.Brivivel2019")
                : new Uri("https://twitter.com/hashtag/%E6%A0%84%E5%86%A0%E3%81%AB%E3%82%83%E3%81%84%E3%82%93?&f=live"));
        }

        private async void NotificationButton_OnClicked(object sender, EventArgs e)
        {
            // The button is shown only after _Notification has been set, so a null value here
            // means the button and the field are out of step.
            if (_Notification == null)
            {
                throw new Exception("_Notification == null");
            }
            using (var scope = new BusyIndicatorScope(nameof(this.NotificationButton_OnClicked)))
            {
                await scope.ShowIndicator();
                // A per-user notification is deleted on the server before its NP is credited. If
                // the delete fails, an error is shown and _Notification is kept, so the button
                // stays visible and can be tapped again.
                if (_Notification.UserIdString != EventConstants.AllUserIdString)
                {
                    var result = await FirebaseService.Instance.DeleteNotification(SystemSetting.Instance.UserIdString);
                    if (!result)
                    {
                        UIUtility.ShowUserErrorMessageWindow("ネットワーク接続時にエラーが発生しました。お手数ですが、インターネットに接続されていることを確認して再実行をお願いします。");
                        return;
                    }
                    // The NP total is saved locally first, then synced to Firebase.
                    SystemSetting.Instance.NP += _Notification.AddedNP;
                    SaveManager.SaveSystemSetting();
                    await FirebaseService.Instance.UpdateSystemSetting();
                }
                else
                {
                    // All-user notifications are not deleted on the server. Recording the Id
                    // locally makes TimerOnElapsed discard this notification on later fetches.
                    AppSettings.SetGotAllUserNotification(_Notification.Id, true);
                }
                // The notification is copied to a local before the field is cleared, because the
                // URL button's callback runs later and needs it.
                var noti = _Notification;
                _Notification = null;
                this._NotificationButton.IsVisible = false;
                this.UpdateNPText();
                var message = noti.GetFullMessage();
                if (string.IsNullOrEmpty(noti.Url))
                {
                    UIUtility.ShowMessageWindow(message, @"作者から通知");
                }
                else
                {
                    UIUtility.ShowMessageWindowWithAnotherButton(message, @"作者から通知",
                        "OK", () =>
                        {
                            Device.OpenUri(new Uri(noti.Url));
                        },
                        "拒否", null);
                }
            }
        }

        private void InfoButton_OnClicked(object sender, EventArgs e)
        {
            UIUtility.ShowMessageWindow("今回のバージョン(0.9.11)で、[始めから]プレイしたデータで、夏の甲子園の準決勝に勝利した場合、そのセーブデータを作者に送信できるイベントが発生します。\r\n" +
                                        "(前のバージョンの続きでプレイしたデータではそのイベントは発生しません)\r\n" +
                                        "ゲームバランス調整のためにデータをいただきたいので、ご協力いただける方はよろしくお願いします。\r\n" +
                                        "始めからプレイする場合は、[システム設定]画面の[タイトルへ戻る]ボタンを押してください。", "");
            AppSettings.ShowInfo = true;
            _InfoButton.IsVisible = false;
        }

        /// <summary>
        /// Each tick stops the timer and resets the interval to the regular minute; the finally
        /// block restarts it, so ticks never overlap during awaits. Any exception lengthens the
        /// next wait to three minutes.
        /// </summary>
        private async void TimerOnElapsed(object sender, ElapsedEventArgs e)
        {
            if(_TimerExecuting)
                return;
            _TimerExecuting = true;
            try
            {
                _Timer.Interval = TimerInterval;
                _Timer.Stop();
                // A hidden pane skips all network work, but the timer is still restarted in
                // finally.
                if (!this.IsVisible)
                {
                    return;
                }
                // Once an update is known to be needed, every tick ends here, so notifications and
                // tweets stop being fetched.
                if (await this.CheckVersion())
                {
                    return;
                }
                // The all-user notification is fetched at most once per GetNotificationInterval.
                // It is dropped if it has expired or was already collected on this device.
                if (_Notification == null && (DateTime.Now - _GotAllUserNotificationTime).TotalSeconds >= GetNotificationInterval)
                {
                    _GotAllUserNotificationTime = DateTime.Now;
                    _Notification = await FirebaseService.Instance.GetAllUserNotification();
                    if (_Notification != null)
                    {
                        if (_Notification.EndDate < DateTime.Today || AppSettings.GotAllUserNotification(_Notification.Id))
                        {
                            _Notification = null;
                        }
                    }
                    if (_Notification != null)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            this._NotificationButton.IsVisible = true;
                        });
                        return;
                    }
                }
                // While any notification is pending, no further fetches or tweet updates happen
                // until the button is tapped.
                if (_Notification != null)
                {
                    return;
                }
                // The per-user notification is fetched only if no all-user notification is
                // pending, and it is throttled separately by its own timestamp.
                if ((DateTime.Now - _GotNotificationTime).TotalSeconds >= GetNotificationInterval)
                {
                    _GotNotificationTime = DateTime.Now;
                    _Notification = await FirebaseService.Instance.GetNotification();
                    if (_Notification != null)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            this._NotificationButton.IsVisible = true;
                        });
                        return;
                    }
                }
                if (_Notification != null)
                {
                    return;
                }
                // Only the newest of up to ten tweets is shown.
                var first = (await TweetService.Instance.SearchTweets(HashTag, 10)).FirstOrDefault();
                if (first == null)
                {
                    return;
                }
                // Line breaks in the tweet are flattened to spaces so the label shows a single
                // block of text after the header and timestamp.
                var message = "【Twitter情報】" + Environment.NewLine +
                              first.CreatedAt.AddHours(9D).ToString("yyyy/MM/dd HH:mm") + Environment.NewLine +
                              first.Text.Replace("\n", " ");
                // The header always comes first, so a match is never at index 0. The first hashtag
                // occurrence and everything after it are cut off.
                var index = message.IndexOf(HashTag, StringComparison.Ordinal);
                if (index > 0)
                {
                    message = message.Substring(0, index);
                }
                // The main-thread update is skipped when the label already shows this exact text.
                if (_TweetLabel.Text == message)
                {
                    return;
                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.UpdateTweetLabel(message);
                });
            }
            catch
            {
                var timer = _Timer;
                if (timer != null)
                {
                    timer.Interval = 180000D;
                }
            }
            finally
            {
                _TimerExecuting = false;
                _Timer?.Start();
            }
        }

        private void UpdateTweetLabel(string message)
        {
            _TweetLabel.Text = message;
            if (!_TweetInfoButton.IsVisible)
            {
                _TweetInfoButton.IsVisible = true;
            }
        }

        /// <summary>
        /// A non-empty _LatestVersion means a check already ran, so the cached result is returned
        /// without a network call. The URL can be overridden with the BRIVIVEL_VERSION_URL
        /// environment variable.
        /// </summary>
        private async Task<bool> CheckVersion()
        {
            if (!string.IsNullOrEmpty(_LatestVersion))   // 取得済み
            {
                return _NeedsVersionUp;
            }
            try
            {
                var httpClient = new HttpClient();
                _LatestVersion = await httpClient.GetStringAsync(Environment.GetEnvironmentVariable("BRIVIVEL_VERSION_URL") ?? "https://updates.example/androidversion.txt");
                if (!VersionUtility.IsLatestVersion(_LatestVersion))
                {
                    _NeedsVersionUp = true;
                    Device.BeginInvokeOnMainThread(this.ShowVersionUpButton);
                }
            }
            catch
            {
                // On any failure a fixed version string is stored. This marks the check as done,
                // so it is not retried, and _NeedsVersionUp stays false.
                _LatestVersion = "0.9.16";
            }
            return _NeedsVersionUp;
        }
    }
}
