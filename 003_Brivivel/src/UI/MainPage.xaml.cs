/*
 * Hosts the app's panes in one grid inside a scaled layout and moves the player between the title,
 * event and game panes. The constructor loads stored switches into static flags and their toggle
 * buttons, shows the debug-only buttons when debug mode is on, and starts a timer that keeps a
 * clock label current on the main thread. The first size allocation scales the layout, then either
 * restores a saved slot into the event pane or shows the title pane. Pane close callbacks drive
 * the flow: title to event pane in scenario mode, event pane to game frame or back to title, game
 * frame back to event pane. The settings toggles flip a static flag, mirror it on their button and
 * write it back to AppSettings.
 */
using System;
using System.Threading.Tasks;
using System.Timers;
using AudioLibrary;
using Common;
using Model.Event;
using Model.Game;
using Model.Game.Data;
using Brivivel.Services;
using Brivivel.Setting;
using Brivivel.UI.Panes;
using Brivivel.UI.Views;
using Brivivel.UI.Windows;
using Brivivel.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;

namespace Brivivel.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : IDisposable
    {
        /// <summary>
        /// Static, so one value is shared by every instance; the constructor seeds it from
        /// AppSettings and the manager toggle flips it, then asks the event pane to refresh.
        /// </summary>
        public static bool IsManagerVisible { get; set; } = true;

        /// <summary>
        /// Set only by the no-scale toggle; while true the layout is pinned at scale 1.0 instead of
        /// being fitted to the window.
        /// </summary>
        private bool _NoScaleMode;
        /// <summary>
        /// The interval is in milliseconds, so Elapsed fires every 10 seconds, on a thread-pool
        /// thread rather than the UI thread.
        /// </summary>
        private readonly Timer _Timer = new Timer( 10000 );
        private TitlePane _TitlePane;
        private EventPane _EventPane;
        private GameFramePane _GameFramePane;
        private DefenseActionView _DefenseActionView;
        private DateTime _DefenseActionPreviousTimeForNormalGameMode;
        private GameManager _GameManager;
        /// <summary>
        /// Kept so a repeated request can remove and dispose the previous window before a new one
        /// is created.
        /// </summary>
        private TwitterAuthorizationWindow _TwitterAuthorizationWindow;

        public MainPage()
        {
            // Must run first so the named XAML elements exist before the constructor reads or sets
            // them.
            this.InitializeComponent();
            NavigationPage.SetHasNavigationBar( this, false );

            //
            // SoundManager
            //
            SoundManager.PlayedLater += SoundManagerOnPlayedLater;
            // High-speed mode always starts off and cheering messages on here; unlike sound, debug
            // and manager visibility, they are not read from AppSettings.
            SoundManager.PlayingSound = AppSettings.PlayingSound;
            GameManager.AlwaysHighSpeedGameMode = false;
            GameManager.ShowCheeringMessage = true;
            EVManager.Instance.IsDebugMode = AppSettings.IsDebugMode;
            IsManagerVisible = AppSettings.IsManagerVisible;

            // Button states are set after the flags so each toggle shows the value just loaded.
            _SoundButton.State = SoundManager.PlayingSound;
            _DebugModeButton.State = EVManager.Instance.IsDebugMode;
            _ManagerVisibleButton.State = IsManagerVisible;
            // デバッグモードならデバッグ用のボタンも表示
            foreach( var button in new[] { _CheeringButton, _DebugModeButton, _MemoryButton, _NoScaleModeButton, _ProfileButton, _EndGameButton, _TestButton, _Test2Button } )
            {
                // Visibility follows the debug flag only at construction; toggling debug mode
                // later does not show or hide these buttons.
                button.IsVisible = EVManager.Instance.IsDebugMode;
            }

            //
            // Timer
            //
            var timeText = DateTime.Now.ToString( "HH:mm" );
            // Set once here so the label is not empty until the first timer tick ten seconds
            // later.
            _TimeLabel.Text = timeText;
            _VersionLabel.Text = "0.9.16";

            _Timer.Elapsed += TimerOnElapsed;
            _Timer.Start();
        }

        public void Dispose()
        {
            // The static event would otherwise keep a reference to this page after disposal.
            SoundManager.PlayedLater -= SoundManagerOnPlayedLater;

            if( _MatchUpView != null )
            {
                _MatchUpView.Dispose();
                // Nulled so a second Dispose call skips the match-up view.
                _MatchUpView = null;
            }
            if( _EventPane != null )
            {
                _EventPane.CloseAsync -= this.EventPaneOnClose;
                _EventPane.Dispose();
            }
            if( _GameFramePane != null )
            {
                _GameFramePane.Close -= this.GameFramePaneOnClose;
                _GameFramePane.Dispose();
            }
        }

        public void ShowBusyIndicator( bool animation = false )
        {
            _BusyIndicator.Show( animation );
        }

        public void CloseBusyIndicator()
        {
            _BusyIndicator.Close();
        }

        public void ShowMessageWindow( string message, string title = "", string okText = "", Action okAction = null, string anotherText = "", Action anotherAction = null )
        {
            // Reuses the single message window instance, so a new call reinitializes it rather
            // than stacking another window.
            _MessageWindow.Initialize( message, title, okText: okText, okAction: okAction, anotherText: anotherText, anotherAction: anotherAction );
            _MessageWindow.ShowAnimation();
        }

        public void ShowFrontMostWindow( View window )
        {
            // Appended last, so it draws above every other child, the match-up layout included.
            _MainGrid.Children.Add( window );
        }

        public void ShowWindow( View window )
        {
            if( _MainGrid.Children.Contains( _MatchUpViewLayout ) )
            {
                // Matchupより手前に表示
                var index = _MainGrid.Children.IndexOf( _MatchUpViewLayout );
                // Inserting at the match-up layout's index pushes that layout up one place, so it
                // stays later in the child list than the new window and keeps drawing over it.
                _MainGrid.Children.Insert( index, window );
            }
            else
            {
                _MainGrid.Children.Add( window );
            }
        }

        public void CloseWindow( View window )
        {
            // The check makes closing a window that is not in the grid a no-op.
            if( _MainGrid.Children.Contains( window ) )
            {
                _MainGrid.Children.Remove( window );
            }
        }

        public void ShowTweetWindow( string message, byte[] bytes1, byte[] bytes2 )
        {
            _RequestWindow.InitializeForTweet( message, bytes1, bytes2 );
            _RequestWindow.ShowAnimation();
        }

        public void ShowTwitterAuthorizationWindow( Action<bool> resultAction )
        {
            if( _TwitterAuthorizationWindow != null )
            {
                // At most one authorization window exists at a time; the old one leaves the grid
                // before it is disposed.
                _MainGrid.Children.Remove( _TwitterAuthorizationWindow );
                _TwitterAuthorizationWindow.Dispose();
                _TwitterAuthorizationWindow = null;
            }

            _TwitterAuthorizationWindow = new TwitterAuthorizationWindow();
            this.ShowWindow( _TwitterAuthorizationWindow );
            // Initialized after it is in the grid; resultAction receives the authorization
            // outcome.
            _TwitterAuthorizationWindow.Initialize( resultAction );
            _TwitterAuthorizationWindow.ShowAnimation();
        }

        public void ShowMatchUpView( GameManager manager )
        {
            _MatchUpView.Initialize( manager );
            // The view is initialized before its container becomes visible; MatchUpView_OnClose
            // hides the container again.
            _MatchUpViewLayout.IsVisible = true;
        }

        private void Test2Button_OnClicked( object sender, EventArgs e )
        {
            // Debug helper: asks for a key string and hands it to FirebaseService.LoadEVRecord.
            UIUtility.ShowSetStringWindow(
                string.Empty,
                0,
                "SaveDataのキー入力",
                string.Empty,
                ( resultString ) =>
                {
                    FirebaseService.Instance.LoadEVRecord( resultString );
                },
                true );
        }

        private async void TestButton_OnClicked( object sender, EventArgs e )
        {
            // チュートリアル表示
            SystemSetting.Instance.PlayedTutorialGame = false;
            // Both tutorial flags are cleared and saved so the tutorial is offered again.
            SystemSetting.Instance.PlayedSeveralYears = false;
            SaveManager.SaveSystemSetting();

            // Reseeds the random creator from the current millisecond, a value from 0 to 999, then
            // saves the manager state.
            RandomCreator.SetSeed( DateTime.Now.Millisecond );
            SaveManager.SaveEVManager();
        }

        private void SoundManagerOnPlayedLater( Action action )
        {
            // SoundManager passes deferred actions here so they run on the UI thread.
            Device.BeginInvokeOnMainThread( action );
        }

        private async void ScalingAbsoluteLayout_OnSizeAllocatedEvent( object sender, EventArgs e )
        {
            this.UpdateScale();

            // 初期セーブデータあるか
            try
            {
                // A positive slot number loads that slot and goes straight to the event pane; zero
                // or less, or any exception while loading or showing the event pane, falls through
                // to the title pane.
                var savedNumber = AppSettings.LoadDataNo;
                if( savedNumber > 0 )
                {
                    SaveManager.LoadEVManager( savedNumber );
                    await this.ShowInitialEventPane();
                    return;
                }
            }
            catch
            {
            }

            await this.ShowTitlePane();
        }

        private void LayoutRoot_OnSizeChanged( object sender, EventArgs e )
        {
            this.UpdateScale();
        }

        private void TimerOnElapsed( object sender, ElapsedEventArgs e )
        {
            var timeText = DateTime.Now.ToString( "HH:mm" );

            // Skips the main-thread dispatch when the minute is unchanged; e.g. ticks at 12:00:55
            // and 12:01:05 update the label only on the second, so it can lag by up to ten
            // seconds.
            if( timeText == _TimeLabel.Text )
            {
                return;
            }

            Device.BeginInvokeOnMainThread( () =>
            {
                _TimeLabel.Text = timeText;
            } );
        }

        private void SoundButton_OnClicked( object sender, EventArgs e )
        {
            // Flips the flag, mirrors it on the button and persists it, so the next launch starts
            // with the same sound setting.
            SoundManager.PlayingSound = !SoundManager.PlayingSound;
            _SoundButton.State = SoundManager.PlayingSound;

            AppSettings.PlayingSound = SoundManager.PlayingSound;
        }

        private void HighSpeedModeButton_OnClicked( object sender, EventArgs e )
        {
            //チュートリアル未クリアは使わせない
            if( EVManager.Instance.NeedTutorialGame )
            {
                // Returns before flipping, so neither the mode, its button nor the stored setting
                // changes.
                UIUtility.ShowUserErrorMessageWindow( "このボタンはチュートリアル完了後にご利用してもらえると嬉しいです。" );
                return;
            }

            GameManager.AlwaysHighSpeedGameMode = !GameManager.AlwaysHighSpeedGameMode;
            _HighSpeedModeButton.State = GameManager.AlwaysHighSpeedGameMode;

            AppSettings.AlwaysHighSpeedGameMode = GameManager.AlwaysHighSpeedGameMode;
        }

        private void CheeringButton_OnClicked( object sender, EventArgs e )
        {
            // Toggles cheering messages for this session and stores the choice in AppSettings.
            GameManager.ShowCheeringMessage = !GameManager.ShowCheeringMessage;
            _CheeringButton.State = GameManager.ShowCheeringMessage;

            AppSettings.ShowCheeringMessage = GameManager.ShowCheeringMessage;
        }

        private async void RequestButton_OnClicked( object sender, EventArgs e )
        {
            // A click while the request window is already showing does nothing.
            if( _RequestWindow.IsVisible )
            {
                return;
            }

            var screenShotService = DependencyService.Get<IScreenShotService>();
            // The screenshot is taken before the request window opens, so it shows the screen as
            // it was when the button was pressed.
            var bytes = screenShotService.GetScreenShotBytes();

            await Task.Delay( 1 );
            this._RequestWindow.InitializeForBugReport( bytes );
            this._RequestWindow.ShowAnimation();
        }

        private void StrategyButton_OnClicked( object sender, EventArgs e )
        {
            Device.OpenUri( new Uri( "https://strategy-guide.example/p/blog-page_23.html" ) );
        }

        private void HelpButton_OnClicked( object sender, EventArgs e )
        {
            UIUtility.ShowMessageWindow(
                "左端のナビゲーション部分のボタンについて説明します。\r\n" +
                "[♪]ボタン：ONの時、音を再生します。OFFなら無音になります。\r\n" +
                "[マ]ボタン：ONの時、女子マネを表示します。OFFなら非表示です。\r\n" +
                "[高]ボタン：ONの時、試合を全自動の高速モードで進めます。OFFならピンチ/チャンスを手動で進めます。\r\n" +
                "[報]ボタン：押すと不具合または要望を作者に報告する画面を表示します。にゃいんポイント(NP)がもらえる場合があります。\r\n" +
                "[攻]ボタン：押すと攻略情報を記した公式サイトを表示します。",
                "" );
        }

        private void DebugModeButton_OnClicked( object sender, EventArgs e )
        {
            // Changes the flag, its button and the stored setting only; the debug-only buttons
            // keep the visibility set at construction.
            EVManager.Instance.IsDebugMode = !EVManager.Instance.IsDebugMode;
            _DebugModeButton.State = EVManager.Instance.IsDebugMode;

            AppSettings.IsDebugMode = EVManager.Instance.IsDebugMode;
        }

        private async void MemoryButton_OnClicked( object sender, EventArgs e )
        {
            // Passing true forces a collection before measuring; bytes divided by 1,000,000 give
            // the shown MB, e.g. 52,340,000 becomes 52.3MB.
            var memory = GC.GetTotalMemory( true );
            // The delete and the three user counts are awaited one after another before the alert
            // appears.
            await FirebaseService.Instance.DeleteNotActiveSystemSetting( 180 ); //180日を超えるデータは削除
            var weekUserCount = await FirebaseService.Instance.GetActiveUserCountForWeek();
            var monthUserCount = await FirebaseService.Instance.GetActiveUserCountForMonth();
            var halfYear = await FirebaseService.Instance.GetActiveUserCountForHalfYear();
            UIUtility.DisplayAlert(
                $"メモリ使用量：{memory / 1000000.0:F1}MB" +
                $"{Environment.NewLine}" +
                $"rootWidth={(int)_LayoutRoot.Width}, rootHeight={(int)_LayoutRoot.Height}" +
                $"{Environment.NewLine}" +
                $"WeekUserCount={weekUserCount}" +
                $"{Environment.NewLine}" +
                $"MonthUserCount={monthUserCount}" +
                $"{Environment.NewLine}" +
                $"HalfYearUserCount={halfYear}",
                "Info" );
        }

        private void NoScaleModeButton_Clicked( object sender, EventArgs e )
        {
            // Turning the mode on pins scale 1.0; turning it off recomputes the fitted scale.
            _NoScaleMode = !_NoScaleMode;

            if( _NoScaleMode )
            {
                _ScalingAbsoluteLayout.Scale = 1.0;
            }
            else
            {
                this.UpdateScale();
            }

            this._NoScaleModeButton.State = _NoScaleMode;
        }

        public void Resize( bool resize )
        {
            if( resize )
            {
                // Each call shrinks the current scale by ten percent, compounding: 1.0, 0.9, 0.81;
                // passing false restores the fitted scale.
                _ScalingAbsoluteLayout.Scale *= 0.9;
            }
            else
            {
                this.UpdateScale();
            }
        }

        private void ManagerVisibleButton_OnClicked( object sender, EventArgs e )
        {
            IsManagerVisible = !IsManagerVisible;
            AppSettings.IsManagerVisible = IsManagerVisible;
            _ManagerVisibleButton.State = IsManagerVisible;

            // The event pane refreshes only if it has been created.
            _EventPane?.UpdateManagerVisible();
        }

        private void ProfileButton_OnClicked( object sender, EventArgs e )
        {
            UIUtility.DisplayAlert(
                Profiler.GetProfileResults(),
                "Info" );
        }

        private void EndGameButton_OnClicked( object sender, EventArgs e )
        {
            if( _GameFramePane != null && _GameFramePane.IsVisible )
            {
                // Ends the current game only while the game frame exists and is visible.
                _GameFramePane.EndGame( false );
            }
        }

        private async Task TitlePaneOnClose( bool result = true )
        {
            // The handler is passed so the helper can detach it; clearing the field makes the next
            // ShowTitlePane build a fresh pane.
            UIUtility.DisposePane( _MainGrid, this.TitlePaneOnClose, _TitlePane );
            _TitlePane = null;

            // Outside scenario mode nothing further is shown here.
            if( EVManager.Instance.IsScenarioMode )
            {
                await this.ShowInitialEventPane();
            }
        }

        private async Task EventPaneOnClose( bool result = true )
        {
            // True moves on to the game frame, false returns to the title pane; the event pane
            // itself stays in the grid.
            if( result )
            {
                await this.ShowGameFramePane();
            }
            else
            {
                await this.ShowTitlePane();
            }
        }

        private async void GameFramePaneOnClose( bool result )
        {
            // Outside scenario mode closing the game frame leads nowhere from here.
            if( !EVManager.Instance.IsScenarioMode )
            {
                return;
            }
            else
            {
                await this.ShowEventPane();
                // Runs after ShowEventPane finishes, so the pane exists and is initialized.
                _EventPane.UpdateControlByEndGame();

                if( !AppSettings.PlayLogAdded )
                {
                    // The flag is set only when AddPlayLog reports success, so a failed attempt is
                    // retried at the next game end.
                    if ( await FirebaseService.Instance.AddPlayLog() )
                    {
                        AppSettings.PlayLogAdded = true;
                    }
                }
            }
        }

        private void MatchUpView_OnClose( bool result )
        {
            _MatchUpViewLayout.IsVisible = false;
        }

        private void UpdateScale()
        {
            // Skips the update until the grid has a real size, so the layout is never scaled from
            // an unmeasured page.
            if( _MainGrid.Width <= 0 || _MainGrid.Height <= 0 ) return;

            // The width covers the view plus the navigation strip; e.g. view 1000 plus strip 100
            // in a 1650 by 900 root with view height 800 gives scaleX 1.5 and scaleY 1.125, and
            // the smaller value, 1.125, keeps the whole view visible.
            var scaleX = _LayoutRoot.Width / ( (double)Application.Current.Resources[ "ViewWidth" ] + (double)Application.Current.Resources[ "NaviWidth" ] );
            var scaleY = _LayoutRoot.Height / (double)Application.Current.Resources[ "ViewHeight" ];

            // ビュー全体が見えるざっくりした大きさ
            _ScalingAbsoluteLayout.Scale = Math.Min( scaleX, scaleY );
        }

        private async Task ShowTitlePane()
        {
            await Task.Delay( 1 );
            using( var scope = new BusyIndicatorScope( $"Show TitlePane" ) )
            {
                await scope.ShowIndicator();
                // Created once and reused while the field is set; TitlePaneOnClose clears it.
                if( _TitlePane == null )
                {
                    _TitlePane = new TitlePane();
                    _TitlePane.CloseAsync += this.TitlePaneOnClose;
                    this.ShowWindow( _TitlePane );
                }
                _TitlePane.Initialize();
                await scope.ShowIndicator();
            }
        }

        private async Task ShowInitialEventPane()
        {
            //1年目4月は強制的にデバッグで
            if( ( EVManager.Instance.SeasonCount == 1 ) &&
                ( EVManager.Instance.Month == 4 ) )
            {
                // In that month the debug flag is taken from the button; otherwise the button is
                // synced to the loaded flag.
                EVManager.Instance.IsDebugMode = _DebugModeButton.State;
            }
            else
            {
                _DebugModeButton.State = EVManager.Instance.IsDebugMode;
            }

            await this.ShowEventPane();
        }

        private async Task ShowEventPane()
        {
            await Task.Delay( 1 );
            using( var scope = new BusyIndicatorScope( $"Show EventPane" ) )
            {
                // The first call creates, initializes and adds the pane, then pushes the system
                // setting to FirebaseService; later calls reinitialize the existing pane.
                if( _EventPane == null )
                {
                    await Task.Delay( 100 ); //初回を表示が遅れる対策
                    _EventPane = new EventPane();
                    _EventPane.CloseAsync += this.EventPaneOnClose;
                    _EventPane.Initialize();
                    this.ShowWindow( _EventPane );

                    await FirebaseService.Instance.UpdateSystemSetting();
                    await scope.ShowIndicator();
                }
                else
                {
                    await scope.ShowIndicator();
                    _EventPane.Initialize();
                    await scope.ShowIndicator();
                }
            }
        }

        private async Task ShowGameFramePane()
        {
            await Task.Delay( 1 );
            using( var scope = new BusyIndicatorScope( "Show GameFramePane" ) )
            {
                await scope.ShowIndicator();

                // セーブデータがない場合は、新規にGameData作成
                GameData gameData = null;
                // With no saved game, the manager state is saved before play and a new game is
                // built from null data; otherwise the saved slot is loaded.
                if( !EVManager.Instance.IsSavingGameData )
                {
                    SaveManager.SaveEVManagerBeforeGame();
                }
                else
                {
                    gameData = SaveManager.LoadGameData( EVManager.Instance.SaveDataNumber );

                    if( gameData == null )
                    {
                        // If the saved game fails to load, the player returns to the event pane
                        // and no game frame is shown.
                        await this.ShowEventPane();
                        return;
                    }
                }

                var manager = EVManager.Instance.CreateGameManager( gameData );
                // Only a new game shows the match-up view and saves its data in the background; a
                // resumed game skips both.
                if( !manager.LoadedGameData )
                {
                    this.ShowMatchUpView( manager );

                    // DeepCopyは起動まで時間がかかるので中断
                    SaveManager.SaveGameDataByBackground( manager.GameData );
                    await Task.Delay( 100 );
                }

                // The game frame is created once and reused; each call reinitializes it with the
                // new manager.
                if( _GameFramePane == null )
                {
                    _GameFramePane = new GameFramePane();
                    _GameFramePane.Close += this.GameFramePaneOnClose;
                    this.ShowWindow( _GameFramePane );
                }
                _GameFramePane.Initialize( manager );

                await scope.ShowIndicator();
            }
        }
    }
}
