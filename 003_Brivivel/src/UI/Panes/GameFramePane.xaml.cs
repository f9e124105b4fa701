/*
 * Runs the on-screen baseball game: it subscribes to a GameManager's events, lets the manager
 * advance the game, and turns the result into the pitching view, the defense animation view or the
 * high-speed summary view, plus score, home run, out count and cheering overlays. GameManager
 * events only set flags or feed child views. ContinueGameByUserOperation advances the manager step
 * by step and drains those flags in a fixed order, pacing each step against stored timestamps. The
 * loop stops when user input is needed, when a member selection screen must open or when the game
 * ends. A one-shot timer restarts it after a member selection closes or a saved game loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using AudioLibrary;
using TwitterSync;
using Common;
using Brivivel.UI.ViewManagement;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Model.Event;
using Model.Game;
using Model.Game.Data;
using Model.Game.Enum;
using Model.PlayerData;
using Model.PlayerData.Enum;
using Brivivel.Resources.Strings;
using Brivivel.Services;
using Brivivel.Setting;
using Brivivel.UI.Controls;
using Brivivel.UI.Views;
using Brivivel.Utilities;

namespace Brivivel.UI.Panes
{
    /// <summary>
    /// ゲーム画面を表します。
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GameFramePane : IPane
    {
        /// <summary>
        /// Milliseconds between successive cheering messages. The same value is the blocking pause
        /// before a forced member selection in high-speed mode.
        /// </summary>
        private const int CheeringInterval = 1000;
        /// <summary>
        /// Optional second selection view that shows the top team's batters when no user team
        /// exists. Every use is null-guarded.
        /// </summary>
        private MemberSelectView _AnotherMemberSelectView;
        private GameManager _GameManager;
        private CheeringManager _CheeringManager = new CheeringManager();
        /// <summary>
        /// The next six bool fields are set by GameManager event handlers and read, then cleared,
        /// by the animation and loop code. They carry state from a synchronous manager step to the
        /// async UI code that follows it.
        /// </summary>
        private bool _ShowRunScore;
        private bool _ShowHomeRun;
        private bool _ShowCatchBall;
        /// <summary>
        /// Fielder position handed over with the CatchBall event. ExecuteDefenseAnimation compares
        /// it with the current ball point to decide on a face cut-in.
        /// </summary>
        private MPoint _BeforeDefensePointForCatch;
        /// <summary>
        /// When true, the pitch animation is skipped and end-of-batter pacing uses the high-speed
        /// timing path.
        /// </summary>
        public bool OmitPitchingAnimation;
        /// <summary>
        /// Time at which the last after-pitching cheer is scheduled to start. It can lie in the
        /// future, and before-pitching cheers are delayed relative to it.
        /// </summary>
        private DateTime _PreviousCheeredDateTime;
        private bool _ShowCheeringBeforePitching;
        /// <summary>
        /// Raised by AfterPitchAndBat in normal mode only; the loop then plays the pitching
        /// animation once.
        /// </summary>
        private bool _GameManagerAfterPitchAndBatForNormalGameMode;
        /// <summary>
        /// Raised for every finished batter in both modes. The loop uses it to pace high-speed play
        /// or to stop the turning-point music at three outs.
        /// </summary>
        private bool _GameManagerAfterEndBatter;
        /// <summary>
        /// Set only in high-speed mode when the last batter added runs. It lengthens the next pause
        /// by the add-score span.
        /// </summary>
        private bool _GameManagerAfterAddScoreForHighSpeedGameMode;
        /// <summary>
        /// Set by PassedDefenseTerm in normal mode; the loop then redraws the defense frame.
        /// </summary>
        private bool _GameManagerPassedDefenseTermForNormalGameMode;
        /// <summary>
        /// Moment the score grid was last shown. A finished defense play waits until the text
        /// animation span has passed since then.
        /// </summary>
        private DateTime _ScoreVisibleStartTime = DateTime.Now;
        /// <summary>
        /// Moment the last defense frame was drawn, used to space frames by DefenseActionSpan.
        /// </summary>
        private DateTime _DefenseActionPreviousTimeForNormalGameMode;
        /// <summary>
        /// Moment the last high-speed batter was shown, used to space batters by
        /// HighSpeedGameSpanByOneBat.
        /// </summary>
        private DateTime _HighSpeedGameViewPreviousTime;
        /// <summary>
        /// Players whose dream cut-in has already played. The list is never cleared in this class,
        /// so each player's cut-in plays at most once per pane instance.
        /// </summary>
        private readonly List<Player> _ShownFaceCutInPlayers = new List<Player>();
        /// <summary>
        /// One-shot trigger for the game loop. Its Interval is not set here, so the System.Timers
        /// default of 100 ms applies. The Elapsed handler stops it, so it fires once per Start.
        /// </summary>
        private readonly System.Timers.Timer _Timer = new System.Timers.Timer();

        /// <summary>
        /// Wires the timer and the pitching view's callbacks once. GameManager events are attached
        /// later, in Initialize.
        /// </summary>
        public GameFramePane()
        {
            InitializeComponent();
            this._Timer.Elapsed += this.TimerOnElapsed;
            this._PitchingView.ExecutingTime += this.PitchingView_ExecutingTime;
            this._PitchingView.ContinuingGame += this.PitchingView_ContinuingGame;
            this._PitchingView.ShowCheeringMessageForDebug += this.PitchingViewOnShowCheeringMessageForDebug;
        }

        /// <summary>
        /// 使用しているリソースを開放します。
        /// </summary>
        public void Dispose()
        {
            // Unhooks the timer first so a pending tick cannot resume the loop against views that
            // are being disposed.
            this._Timer.Elapsed -= this.TimerOnElapsed;
            if (this._MemberSelectView != null)
            {
                this._MemberSelectView.Dispose();
                this._MemberSelectView = null;
            }
            if (this._AnotherMemberSelectView != null)
            {
                this._AnotherMemberSelectView.Dispose();
                this._AnotherMemberSelectView = null;
            }
            if (this._PitchingView != null)
            {
                // Handlers are removed before disposal so the pitching view keeps no reference to
                // this pane.
                this._PitchingView.ExecutingTime -= this.PitchingView_ExecutingTime;
                this._PitchingView.ContinuingGame -= this.PitchingView_ContinuingGame;
                this._PitchingView.ShowCheeringMessageForDebug -= this.PitchingViewOnShowCheeringMessageForDebug;
                this._PitchingView.Dispose();
                this._PitchingView = null;
            }
            if (this._DefenseActionView != null)
            {
                this._DefenseActionView.Dispose();
                this._DefenseActionView = null;
            }
            if (this._HighSpeedGameView != null)
            {
                this._HighSpeedGameView.Dispose();
                this._HighSpeedGameView = null;
            }
            if (this._GameResultView != null)
            {
                this._GameResultView.Dispose();
                this._GameResultView = null;
            }
            if (this._RunnerControl != null)
            {
                this._RunnerControl.Dispose();
                this._RunnerControl = null;
            }
            // The twenty cheering text blocks are the slots ShowCheering fills: 01–10 before a
            // pitch and 11–20 after it.
            _CheeringMessage01?.Dispose();
            _CheeringMessage02?.Dispose();
            _CheeringMessage03?.Dispose();
            _CheeringMessage04?.Dispose();
            _CheeringMessage05?.Dispose();
            _CheeringMessage06?.Dispose();
            _CheeringMessage07?.Dispose();
            _CheeringMessage08?.Dispose();
            _CheeringMessage09?.Dispose();
            _CheeringMessage10?.Dispose();
            _CheeringMessage11?.Dispose();
            _CheeringMessage12?.Dispose();
            _CheeringMessage13?.Dispose();
            _CheeringMessage14?.Dispose();
            _CheeringMessage15?.Dispose();
            _CheeringMessage16?.Dispose();
            _CheeringMessage17?.Dispose();
            _CheeringMessage18?.Dispose();
            _CheeringMessage19?.Dispose();
            _CheeringMessage20?.Dispose();
            // Detaching last unhooks every GameManager event and disposes the manager, so no
            // manager callback can reach views that are already disposed.
            DetachGameManager();
        }

        /// <summary>
        /// Mirrors the subscriptions made in Initialize. It disposes and forgets the current
        /// manager, so calling it twice or with no manager does nothing.
        /// </summary>
        private void DetachGameManager()
        {
            if (_GameManager != null)
            {
                _GameManager.Preparated -= GameManager_Preparated;
                _GameManager.AfterPitchAndBat -= GameManager_AfterPitchAndBat;
                _GameManager.AfterEndBatter -= GameManager_AfterEndBatter;

                _GameManager.PassedDefenseTerm -= GameManager_PassedDefenseTerm;
                _GameManager.JudgedSafeOrOut -= GameManager_JudgedSafeOrOut;
                _GameManager.OccurFoul -= GameManager_OccurFoul;
                _GameManager.OccurError -= GameManager_OccurError;
                _GameManager.ReflectedFence -= GameManager_ReflectedFence;
                _GameManager.AddedRunScore -= GameManager_AddedRunScore;
                _GameManager.CatchBall -= GameManager_CatchBall;
                _GameManager.ThrowBall -= GameManager_ThrowBall;
                _GameManager.TurnForThrow -= GameManager_TurnForThrow;
                _GameManager.OccurHomeRun -= GameManagerOccurHomeRun;
                _GameManager.ShowCheeringBeforePitching -= GameManager_ShowCheeringBeforePitching;
                _GameManager.ShowCheeringAfterPitching -= GameManager_ShowCheeringAfterPitching;
                _GameManager.Dispose();
                _GameManager = null;
            }
        }

        /// <summary>
        /// 指定されたゲーム情報で初期化します。
        /// </summary>
        /// <param name="manager">ゲーム情報。</param>
        public void Initialize(GameManager manager)
        {
            // Stores whether tweets go out as the user or as the bot, depending on whether the
            // tweet service currently holds user authorization.
            var ts = TweetService.Instance;
            SystemSetting.Instance.TweetNP = ts.Authorizes() ? SystemSetting.TweetNPByUser : SystemSetting.TweetNPByBot;

            // Releases any previous manager first, so re-initializing never leaves handlers
            // attached twice or an old manager alive.
            DetachGameManager();
            this._GameManager = manager;

            this._GameManager.Preparated += this.GameManager_Preparated;
            this._GameManager.AfterPitchAndBat += this.GameManager_AfterPitchAndBat;
            this._GameManager.AfterEndBatter += this.GameManager_AfterEndBatter;
            this._GameManager.PassedDefenseTerm += this.GameManager_PassedDefenseTerm;
            this._GameManager.JudgedSafeOrOut += this.GameManager_JudgedSafeOrOut;
            this._GameManager.OccurFoul += this.GameManager_OccurFoul;
            this._GameManager.OccurError += this.GameManager_OccurError;
            this._GameManager.ReflectedFence += this.GameManager_ReflectedFence;
            this._GameManager.AddedRunScore += this.GameManager_AddedRunScore;
            this._GameManager.CatchBall += this.GameManager_CatchBall;
            this._GameManager.ThrowBall += this.GameManager_ThrowBall;
            this._GameManager.TurnForThrow += this.GameManager_TurnForThrow;
            this._GameManager.OccurHomeRun += this.GameManagerOccurHomeRun;
            this._GameManager.ShowCheeringBeforePitching += this.GameManager_ShowCheeringBeforePitching;
            this._GameManager.ShowCheeringAfterPitching += this.GameManager_ShowCheeringAfterPitching;
            // A fresh cheering manager per game keeps no cheer state from an earlier game.
            this._CheeringManager = new CheeringManager();

            // Overlays start fully transparent and are faded in later through their ShowControl
            // animations.
            _ScoreGrid.Opacity = 0;
            _HomeRunText.Opacity = 0;
            _DefensePassedTime.Opacity = 0;
            _BallInfo1.Opacity = 0;
            _BallInfo2.Opacity = 0;

            _TopTeamName.Text = this.GameData.TopTeamSetting.Name;
            _BottomTeamName.Text = this.GameData.BottomTeamSetting.Name;
            this._PitchingView.Initialize(this._GameManager);
            this._DefenseActionView.Initialize(this._GameManager);
            this._HighSpeedGameView.Initialize(this.GameData);
            this._RunnerControl.Initialize(_GameManager);
            // A new game begins in a member selection view, and its close handler starts the
            // timer. A loaded game skips selection and starts the loop right away through the
            // timer.
            if (!_GameManager.LoadedGameData)
            {
                if (this.GameData.ExistUserTeam)
                {
                    this._MemberSelectView.Initialize(this.GameData.UserTeamSetting, this.GameData,
                        MemberSelectView.ModeType.OrderSetting);
                }
                else
                {
                    // With no user team, both lineups are only browsed: the bottom team in the
                    // main view and the top team in the optional second view.
                    _MemberSelectView.Initialize(this.GameData.BottomTeamSetting, this.GameData,
                        MemberSelectView.ModeType.BrowseBatter);
                    _AnotherMemberSelectView?.Initialize(this.GameData.TopTeamSetting, this.GameData,
                        MemberSelectView.ModeType.BrowseBatter);
                }
            }
            else
            {
                this._Timer.Start();
            }

            this.IsVisible = true;
        }

        public event CloseViewDelegate Close;

        public event AsyncCloseViewDelegate CloseAsync;

        /// <summary>
        /// ビューの種類を取得します。
        /// </summary>
        public ViewType GetViewType => ViewType.GameFramePane;

        /// <summary>
        /// Returns the topmost visible child view, checked in priority order: second selection,
        /// selection, result, high-speed, pitching, defense. Returns null when none is visible.
        /// </summary>
        public IView CurrentView
        {
            get
            {
                if (this._AnotherMemberSelectView?.IsVisible ?? false)
                {
                    return this._AnotherMemberSelectView;
                }
                if (this._MemberSelectView.IsVisible)
                {
                    return this._MemberSelectView;
                }
                if (this._GameResultView.IsVisible)
                {
                    return this._GameResultView;
                }
                if (this._HighSpeedGameView.IsVisible)
                {
                    return this._HighSpeedGameView;
                }
                if (this._PitchingView.IsVisible)
                {
                    return this._PitchingView;
                }
                if (this._DefenseActionView.IsVisible)
                {
                    return this._DefenseActionView;
                }
                return null;
            }
        }

        /// <summary>
        /// Hides the pane and raises Close. It then calls every CloseAsync subscriber and awaits
        /// them all together, since a plain invoke of a multicast async delegate would await only
        /// the last one.
        /// </summary>
        private async Task ClosePane()
        {
            this.IsVisible = false;
            this.Close?.Invoke(true);
            if (this.CloseAsync != null)
            {
                await Task.WhenAll(this.CloseAsync.GetInvocationList().OfType<AsyncCloseViewDelegate>()
                    .Select(async x => await x(true)));
            }
        }

        private GameData GameData => this._GameManager?.GameData;

        /// <summary>
        /// Ends the game at once by writing a 20–0 score into the first inning entry of each team's
        /// per-inning array. When winOrLose is true the user's side gets 20, otherwise the opponent
        /// does. Other innings are left unchanged, then the result view opens.
        /// </summary>
        public void EndGame(bool winOrLose)
        {
            if (winOrLose)
            {
                // UserTeamTopOrBottom picks the top team as the user's side when true. With it
                // true and winOrLose true, the top team gets 20 and the bottom team 0.
                this._GameManager.GameData.TopTeamRunScorePerInning[0] = this.GameData.UserTeamTopOrBottom ? 20 : 0;
                this._GameManager.GameData.BottomTeamRunScorePerInning[0] =
                    !this.GameData.UserTeamTopOrBottom ? 20 : 0;
            }
            else
            {
                this._GameManager.GameData.TopTeamRunScorePerInning[0] = this.GameData.UserTeamTopOrBottom ? 0 : 20;
                this._GameManager.GameData.BottomTeamRunScorePerInning[0] = !this.GameData.UserTeamTopOrBottom ? 0 : 20;
            }
            this._GameManager.GameData.IsEnd = true;

            this._GameResultView.Initialize(this.GameData);
        }

        /// <summary>
        /// Elapsed runs on a thread-pool thread, so the timer stops itself and hands the game loop
        /// to the UI thread.
        /// </summary>
        private void TimerOnElapsed(object sender, ElapsedEventArgs e)
        {
            this._Timer.Stop();
            Device.BeginInvokeOnMainThread(async () => { await this.ContinueGameByUserOperation(); });
        }

        /// <summary>
        /// Runs when member selection finishes. A confirmed change by the user team recalculates
        /// the defense shift, clears the manager's request for selection, saves the lineup before
        /// the first pitch, and restarts the loop through the timer.
        /// </summary>
        private void MemberSelectView_Close(bool result)
        {
            if (result && this.GameData.ExistUserTeam)
            {
                this._GameManager.UpdateDefenseShift(true);
            }
            if (this._GameManager.NeedMemberSelectView)
            {
                this._GameManager.NeedMemberSelectView = false;
            }
            if (!this._GameManager.GameStarted)
            {
                SaveManager.SaveGameData(this.GameData);
            }
            this._Timer.Start();
        }

        private void MatchUpViewOnClose(bool result)
        {
        }

        /// <summary>
        /// The result view is also opened mid-game from the score button. The pane closes only when
        /// the game has actually ended.
        /// </summary>
        private async Task GameResultView_Close(bool result)
        {
            if (!this.GameData.IsEnd)
            {
                return;
            }
            await ClosePane();
        }

        /// <summary>
        /// The transparent cancel button is shown while the loop runs so the user can tap to
        /// request a shortcut, which CancelTransparentButton_OnClicked handles.
        /// </summary>
        private async Task PitchingView_ContinuingGame()
        {
            this._CancelTransparentButton.IsVisible = true;
            await this.ContinueGameByUserOperation();
        }

        /// <summary>
        /// Opens the time-out panel. The two change buttons are relabelled to match the modes their
        /// click handlers pick: substitutes for batter and runner on offense, pitcher and fielder
        /// changes on defense.
        /// </summary>
        private void PitchingView_ExecutingTime()
        {
            Assertion.Assert(this.GameData.ExistUserTeam, "GameData.ExistUserTeam");
            if (this.GameData.UserTeamOffenseOrDefense)
            {
                this._BatterChangeButton.Text = "代打";
                this._RunnerChangeDataButton.Text = "代走";
            }
            else
            {
                this._BatterChangeButton.Text = "投手変更";
                this._RunnerChangeDataButton.Text = "守備変更";
            }
            this._TimeBorder.IsVisible = true;
        }

        /// <summary>
        /// Shows the before-pitching cheer at once and clears the deferred flag so
        /// UpdateControlForPitching does not show it a second time.
        /// </summary>
        private void PitchingViewOnShowCheeringMessageForDebug()
        {
            _ShowCheeringBeforePitching = false;
            ShowCheering(false);
        }

        /// <summary>
        /// Offense opens batter change and defense opens pitcher change, both for the user's team.
        /// Closing the time-out panel hands control to the selection view.
        /// </summary>
        private void BatterChangeButton_Click(object sender, EventArgs e)
        {
            Assertion.Assert(this.GameData.ExistUserTeam, "GameData.ExistUserTeam");
            var mode = this.GameData.UserTeamOffenseOrDefense
                ? MemberSelectView.ModeType.BatterChange
                : MemberSelectView.ModeType.PitcherChange;
            this._MemberSelectView.Initialize(this.GameData.UserTeamSetting, this.GameData, mode);
            this._TimeBorder.IsVisible = false;
        }

        /// <summary>
        /// Offense opens runner change and defense opens defense change.
        /// </summary>
        private void RunnerChangeDataButton_Click(object sender, EventArgs e)
        {
            Assertion.Assert(this.GameData.ExistUserTeam, "GameData.ExistUserTeam");
            var mode = this.GameData.UserTeamOffenseOrDefense
                ? MemberSelectView.ModeType.RunnerChange
                : MemberSelectView.ModeType.DefenseChange;
            this._MemberSelectView.Initialize(this.GameData.UserTeamSetting, this.GameData, mode);
            this._TimeBorder.IsVisible = false;
        }

        /// <summary>
        /// Opens the result view as a score display during play. GameResultView_Close leaves the
        /// pane open because the game has not ended.
        /// </summary>
        private async Task ScoreButton_Click(object sender, EventArgs e)
        {
            using (var scope = new BusyIndicatorScope("ScoreButton"))
            {
                await scope.ShowIndicator();
                this._GameResultView.Initialize(this.GameData);
                this._TimeBorder.IsVisible = false;
                await scope.ShowIndicator();
            }
        }

        private void TeamDataButton_Click(object sender, EventArgs e)
        {
            Assertion.Assert(this.GameData.ExistUserTeam, "GameData.ExistUserTeam");
            this._MemberSelectView.Initialize(this.GameData.UserTeamSetting, this.GameData,
                MemberSelectView.ModeType.BrowseBatter);
            this._TimeBorder.IsVisible = false;
        }

        /// <summary>
        /// Opens the computer team's lineup read-only.
        /// </summary>
        private void ComTeamDataButton_Click(object sender, EventArgs e)
        {
            Assertion.Assert(this.GameData.ExistUserTeam, "GameData.ExistUserTeam");
            this._MemberSelectView.Initialize(this.GameData.ComTeamSetting, this.GameData,
                MemberSelectView.ModeType.BrowseBatter);
            this._TimeBorder.IsVisible = false;
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            this._TimeBorder.IsVisible = false;
        }

        /// <summary>
        /// A tap anywhere during the loop acts in one of two ways. In high-speed mode while the
        /// summary view shows, it asks the manager for a member selection. In normal mode during
        /// pitching or defense, it sets the manager's IsClearMissionsByOnePitching flag. Each
        /// accepted tap plays the decision sound once.
        /// </summary>
        private void CancelTransparentButton_OnClicked(object sender, EventArgs e)
        {
            this._CancelTransparentButton.IsVisible = false;

            // Before the first pitch, after the end, or with no game data, a tap only hides the
            // button.
            if ((this.GameData == null) || (this.GameData.IsEnd) || (!this._GameManager.GameStarted))
            {
                return;
            }

            if (!this.GameData.ExistUserTeam)
            {
                return;
            }

            // Only the first tap counts; once NeedMemberSelectView is set, later taps fall through
            // to the normal-mode checks, which return for high-speed games.
            if ((!this._GameManager.NeedMemberSelectView) && (this._GameManager.HighSpeedGameMode) &&
                (this._HighSpeedGameView.IsVisible))
            {
                this._GameManager.NeedMemberSelectView = true;
                SoundManager.PlayEffect(SoundEffectKind.SystemDecisionSound);
                return;
            }

            if ((!this._DefenseActionView.IsVisible) && (!this._PitchingView.IsVisible))
            {
                return;
            }

            // The flag is set once per request; repeated taps and high-speed games get no sound.
            if (this._GameManager.HighSpeedGameMode || this._GameManager.IsClearMissionsByOnePitching)
            {
                return;
            }

            this._GameManager.IsClearMissionsByOnePitching = true;
            SoundManager.PlayEffect(SoundEffectKind.SystemDecisionSound);
        }

        private void GameManager_Preparated()
        {
        }

        /// <summary>
        /// Handlers from here on run inside the manager's synchronous Continue calls. Most ignore
        /// high-speed mode, where no per-play animation is drawn.
        /// </summary>
        private void GameManager_AfterPitchAndBat(PitchingBallResult obj)
        {
            if (!this._GameManager.HighSpeedGameMode)
            {
                this._GameManagerAfterPitchAndBatForNormalGameMode = true;
            }
        }

        private void GameManager_AfterEndBatter()
        {
            this._GameManagerAfterEndBatter = true;

            // In high-speed mode the summary view is refreshed per batter. A positive
            // LatestAddScore marks that an extra pause is due.
            if (this._GameManager.HighSpeedGameMode)
            {
                if (this.GameData.LatestAddScore > 0)
                {
                    this._GameManagerAfterAddScoreForHighSpeedGameMode = true;
                }
                this._HighSpeedGameView.UpdateControlAfterEndBatter();
            }
        }

        private void GameManager_PassedDefenseTerm()
        {
            if (!this._GameManager.HighSpeedGameMode)
            {
                this._GameManagerPassedDefenseTermForNormalGameMode = true;
            }
        }

        /// <summary>
        /// The out count is drawn at once, and music changes on an out: the cut-in music stops, and
        /// the turning-point music stops at the third out.
        /// </summary>
        private void GameManager_JudgedSafeOrOut(bool isSafe)
        {
            if (this._GameManager.HighSpeedGameMode)
            {
                return;
            }

            this._DefenseActionView.SafeOrOut = isSafe;
            if (isSafe == false)
            {
                this.UpdateOutCount();
                SoundManager.StopCutInBGM();
                if (this.GameData.OutCount == 3)
                {
                    SoundManager.StopTurningPointBGM();
                }
            }
        }

        private void GameManager_OccurFoul()
        {
            if (this._GameManager.HighSpeedGameMode)
            {
                return;
            }

            // A foul bunt with two strikes is shown as an out rather than as a foul marker.
            if (this.GameData.CurrentBattingBunt && this.GameData.StrikeCount == 2)
            {
                this._DefenseActionView.SafeOrOut = false;
                return;
            }

            this._DefenseActionView.OccurFoul = true;
        }

        private void GameManager_OccurError()
        {
            if (this._GameManager.HighSpeedGameMode)
            {
                return;
            }

            // Sets the defense view's error marker and plays the error sound at once, not on the
            // next frame.
            this._DefenseActionView.OccerError = true;
            SoundManager.PlayEffect(SoundEffectKind.SystemErrorSound);
        }

        private void GameManager_ReflectedFence()
        {
            if (this._GameManager.HighSpeedGameMode)
            {
                return;
            }

            this._DefenseActionView.ReflectedFence = true;
        }

        private void GameManager_AddedRunScore()
        {
            if (this._GameManager.HighSpeedGameMode)
            {
                return;
            }

            this._ShowRunScore = true;
        }

        /// <summary>
        /// Defers the catch animation to the next drawn defense frame and keeps the fielder's prior
        /// position for the distance check there.
        /// </summary>
        private void GameManager_CatchBall(MPoint beforeDefensePoint)
        {
            if (this._GameManager.HighSpeedGameMode)
            {
                return;
            }
            this._ShowCatchBall = true;
            this._BeforeDefensePointForCatch = beforeDefensePoint;
        }

        /// <summary>
        /// Plays a dream cut-in for a fielder the game data marks through
        /// IsDreamOffsetDefenseMember, at most once per player. It waits the duration the cut-in
        /// control returns.
        /// </summary>
        private async Task ExecuteFaceCutInAnimation(GameMember member)
        {
            if ((!this.GameData.IsDreamOffsetDefenseMember(member)) ||
                (this._ShownFaceCutInPlayers.Any(p => p == member.Player)))
            {
                return;
            }
            this._ShownFaceCutInPlayers.Add(member.Player);
            var ms = this._FaceCutInControl.Execute(member, FaceCutInControl.CutInKind.Dream);
            await Task.Delay(ms);
        }

        private void GameManager_ThrowBall()
        {
            if (this._GameManager.HighSpeedGameMode)
            {
                return;
            }
        }

        /// <summary>
        /// The turn-before-throw animation is started at once rather than on the next drawn frame.
        /// </summary>
        private void GameManager_TurnForThrow()
        {
            if (this._GameManager.HighSpeedGameMode)
            {
                return;
            }
            this._DefenseActionView.ExecuteTurnForThrowAnimation();
        }

        /// <summary>
        /// Marks a home run for the next defense frame and builds its three-line caption: situation
        /// label, runner count label and batted distance in metres.
        /// </summary>
        private void GameManagerOccurHomeRun()
        {
            if (this._GameManager.HighSpeedGameMode)
            {
                return;
            }
            this._ShowHomeRun = true;
            var result = string.Empty;
            // Each later matching check overwrites the label, so the last match wins. Example:
            // RunScoreDeltaForAttackTeam −2 with 2 runners gives −2 + 2 + 1 = 1 > 0, so the label
            // from the check at 609 applies, or the one at 618 when IsGoodByInning is also true.
            // If the delta plus runners plus one is 0, the first label is used unless a later
            // check also matches.
            if (this.GameData.RunScoreDeltaForAttackTeam + this.GameData.AllRunnerMembers.Count + 1 == 0)
            {
                result = "同点";
            }
            if (this.GameData.RunScoreDeltaForAttackTeam == 0)
            {
                result = "勝ち越し";
            }
            if (this.GameData.TopTeamRunScore == 0 && this.GameData.BottomTeamRunScore == 0 &&
                this.GameData.CurrentInning <= 6)
            {
                result = "先制";
            }
            if (this.GameData.RunScoreDeltaForAttackTeam > 0 && this.GameData.CurrentInning >= 7)
            {
                result = "駄目押し";
            }
            if (this.GameData.RunScoreDeltaForAttackTeam < 0 &&
                this.GameData.RunScoreDeltaForAttackTeam + this.GameData.AllRunnerMembers.Count + 1 > 0)
            {
                result = "逆転";
            }
            if (this.GameData.RunScoreDeltaForAttackTeam == 0 && this.GameData.IsGoodByInning)
            {
                result = "サヨナラ";
            }
            if (this.GameData.RunScoreDeltaForAttackTeam < 0 && this.GameData.IsGoodByInning &&
                this.GameData.RunScoreDeltaForAttackTeam + this.GameData.AllRunnerMembers.Count + 1 > 0)
            {
                result = "逆転サヨナラ";
            }

            var rbi = "";
            // The label follows AllRunnerMembers.Count: 0, 1 or 2 map to their own labels, and any
            // count from 3 up maps to the last one.
            if (this.GameData.AllRunnerMembers.Count == 0)
            {
                rbi = "ソロホームラン";
            }
            else if (this.GameData.AllRunnerMembers.Count == 1)
            {
                rbi = "ツーランホームラン";
            }
            else if (this.GameData.AllRunnerMembers.Count == 2)
            {
                rbi = "スリーランホームラン";
            }
            else
            {
                rbi = "満塁ホームラン";
            }

            var distance = this.GameData.LatestPitchingBallResult.BattedBall.BattedBallDistance + "m";
            _HomeRunText.Text = result + Environment.NewLine + rbi + Environment.NewLine + distance;
        }

        /// <summary>
        /// Before-pitching cheers wait until the pitching view has been refreshed in
        /// UpdateControlForPitching.
        /// </summary>
        private void GameManager_ShowCheeringBeforePitching()
        {
            this._ShowCheeringBeforePitching = true;
        }

        /// <summary>
        /// After-pitching cheers are shown immediately.
        /// </summary>
        private void GameManager_ShowCheeringAfterPitching()
        {
            ShowCheering(true);
        }

        /// <summary>
        /// The central game loop. It runs from the timer, from the pitching view's continue
        /// callback and after an error. It returns early to wait for a member selection or to show
        /// the end result. Otherwise it stops once the manager needs a user mission for a pitch,
        /// then saves and shows the pitching or high-speed controls.
        /// </summary>
        private async Task ContinueGameByUserOperation()
        {
            try
            {
                // Setup that runs only before the first pitch: high-speed mode is forced in
                // always-high-speed or debug runs, and the game music starts. In high-speed mode
                // the current music is stopped first and 100 ms pass before the game music starts.
                if (!this._GameManager.GameStarted)
                {
                    if (GameManager.AlwaysHighSpeedGameMode || EVManager.Instance.IsDebugMode)
                    {
                        this._GameManager.HighSpeedGameMode = true;
                    }
                    if (this._GameManager.HighSpeedGameMode)
                    {
                        SoundManager.StopBGM();
                        await Task.Delay(100);
                    }
                    SoundManager.PlayGameBGM(this._GameManager);
                }

                // Resuming a save made at a pitch: the stored mission kind is replayed once, then
                // the manager plays that pitch, and the stored kind is reset after the loop.
                if (this._GameManager.GameData.LoadBySavePoint)
                {
                    this._GameManager.GameData.LoadBySavePoint = false;
                    var missionKind = AppSettings.GameDataMissionKind;
                    if ((missionKind != AppSettings.InvalidMissionKind) && this.GameData.ExistUserTeam)
                    {
                        if (this.GameData.UserTeamOffenseOrDefense)
                        {
                            try
                            {
                                // The stored value is cast to a batting mission kind only on
                                // offense. If adding that mission throws, the exception is ignored
                                // so the restore still continues.
                                var kind = (BattingMissionKind) missionKind;
                                this._GameManager.AddRequestedBattingMissions(kind);
                            }
                            catch
                            {
                            }
                        }
                        this._GameManager.IsClearMissionsByOnePitching = true;
                        this._GameManager.ContinueGameByOnePitchingBall();
                    }
                }

                // Loops until the game asks the user for a mission with progress PitchingBall; the
                // flags set by GameManager events during each step are drained below in a fixed
                // order: pitch animation, end of batter, defense frame.
                while (this._GameManager.GameProgressKind != GameProgressKind.PitchingBall ||
                       !this._GameManager.NeedSettingMission)
                {
                    if (this._GameManager.HighSpeedGameMode)
                    {
                        this._CancelTransparentButton.IsVisible = true;
                        // One whole batter per iteration; the cancel button stays visible so a tap
                        // can request member selection.
                        this._GameManager.ContinueGameByOneBatter(true);

                        // In always-high-speed games with a user team, the game is saved at one
                        // specific state: top of the 7th, no outs, no runners, no top-team runs in
                        // that inning (index 6) and the user not ahead.
                        if (GameManager.AlwaysHighSpeedGameMode && this.GameData.ExistUserTeam &&
                            this.GameData.CurrentInning == 7 && this.GameData.IsCurrentInningTop &&
                            this.GameData.OutCount == 0 && this.GameData.AllRunnerMembers.Count == 0 &&
                            this.GameData.TopTeamRunScorePerInning[6] == 0 &&
                            this.GameData.RunScoreDeltaForUser <= 0)
                        {
                            SaveManager.SaveGameData(this.GameData);
                        }
                    }
                    else
                    {
                        this._GameManager.ContinueGame();
                    }

                    // Reaching a pitch refreshes the music and the controls before any pending
                    // animation is drained.
                    if (this._GameManager.GameProgressKind == GameProgressKind.PitchingBall)
                    {
                        SoundManager.PlayGameBGM(this._GameManager);
                        await PrepareUserOperation();
                    }

                    if (this._GameManagerAfterPitchAndBatForNormalGameMode)
                    {
                        this._GameManagerAfterPitchAndBatForNormalGameMode = false;
                        if (!this.OmitPitchingAnimation)
                        {
                            await _PitchingView.ExecuteAnimation();
                        }
                    }

                    if (_GameManagerAfterEndBatter)
                    {
                        _GameManagerAfterEndBatter = false;
                        // High-speed pacing. Each batter takes at least HighSpeedGameSpanByOneBat
                        // counted from the previous one, lengthened by the add-score span outside
                        // debug mode. With a 500 ms span and 200 ms already spent, it waits 300
                        // ms. Waits of 1 ms or less are skipped.
                        if (this._GameManager.HighSpeedGameMode || this.OmitPitchingAnimation)
                        {
                            // A 1 ms delay lets the UI render the updated view before the
                            // remaining time is measured.
                            await Task.Delay(1);
                            var ts = UIConstants.HighSpeedGameSpanByOneBat -
                                     (DateTime.Now - this._HighSpeedGameViewPreviousTime);
                            if (this._GameManagerAfterAddScoreForHighSpeedGameMode)
                            {
                                this._GameManagerAfterAddScoreForHighSpeedGameMode = false;
                                if (!EVManager.Instance.IsDebugMode)
                                {
                                    ts = ts + UIConstants.HighSpeedGameSpanByAddScore;
                                }
                            }
                            if (ts.TotalMilliseconds > 1)
                            {
                                await Task.Delay(ts);
                            }

                            this._HighSpeedGameViewPreviousTime = DateTime.Now;
                        }
                        else
                        {
                            if (this.GameData.OutCount == 3)
                            {
                                SoundManager.StopTurningPointBGM();
                            }
                        }
                    }

                    if (this._GameManagerPassedDefenseTermForNormalGameMode)
                    {
                        this._GameManagerPassedDefenseTermForNormalGameMode = false;
                        // Second 0 switches the view to defense; after that only even seconds, and
                        // the final Finished term, are animated, which halves the redraws.
                        if (this.GameData.AllDefensePassedSecond == 0)
                        {
                            UpdateControlForDefenseAction();
                            await Task.Delay(1);
                            this._DefenseActionPreviousTimeForNormalGameMode = DateTime.Now;
                        }
                        else if ((this.GameData.AllDefensePassedSecond % 2 == 0) ||
                                 (this.GameData.DefenseTermKind == DefenseTermKind.Finished))
                        {
                            await ExecuteDefenseAnimation();
                            this._DefenseActionPreviousTimeForNormalGameMode = DateTime.Now;
                        }
                    }

                    // A finished game ends the loop with the result screen and any pending tweet.
                    if (this.GameData.IsEnd)
                    {
                        await ShowEndGameResult();
                        return;
                    }

                    // When a selection view opens, the loop exits. The view's close handler
                    // restarts it through the timer.
                    if (ShowMemberSelectViewForNecessity())
                    {
                        return;
                    }
                }

                if (this.GameData.IsEnd)
                {
                    await ShowEndGameResult();
                    return;
                }
                // Saving happens once the loop has stopped at a pitch that needs user input. The
                // save point then restores to this pitch and the stored mission kind no longer
                // applies.
                SaveManager.SaveGameDataByBackground(this.GameData);
                AppSettings.GameDataMissionKind = AppSettings.InvalidMissionKind;
                this._CancelTransparentButton.IsVisible = false;
                await PrepareUserOperation();
            }
            catch (Exception x)
            {
                UIUtility.ShowErrorWindow(x);
                this._Timer.Start();
            }
        }

        /// <summary>
        /// Shows the final state and result view and saves. It clears the stored mission kind and
        /// offers the tweet last so the screenshot captures the result view.
        /// </summary>
        private async Task ShowEndGameResult()
        {
            if (this._GameManager.HighSpeedGameMode)
            {
                this._HighSpeedGameView.UpdateControl();
            }
            this._GameResultView.Initialize(this.GameData);
            this._CancelTransparentButton.IsVisible = false;
            SaveManager.SaveGameDataByBackground(this.GameData);
            AppSettings.GameDataMissionKind = AppSettings.InvalidMissionKind;

            await TweetAsync();
        }

        /// <summary>
        /// Offers the game's tweet once: after a 100 ms wait so the screen is drawn, it captures a
        /// screenshot and opens the tweet window. It then clears the message and saves, so a reload
        /// does not offer it again.
        /// </summary>
        private async Task TweetAsync()
        {
            if (string.IsNullOrEmpty(this.GameData.TweetMessage))
            {
                return;
            }

            await Task.Delay(100);
            var imageBytes = DependencyService.Get<IScreenShotService>().GetScreenShotBytes();
            UIUtility.ShowTweetWindow(this.GameData.TweetMessage ?? "", imageBytes, null);

            this.GameData.TweetMessage = string.Empty;
            SaveManager.SaveGameDataByBackground(this.GameData);
        }

        /// <summary>
        /// Opens a pitcher or defense change for the user team when the manager asks for one while
        /// the user fields. It returns true so the loop can stop and wait. Before opening, it marks
        /// a forced pitcher, clears every current member's ChangedOffense flag, and shows a
        /// tutorial hint the first time a pitcher change is forced in the tutorial game.
        /// </summary>
        private bool ShowMemberSelectViewForNecessity()
        {
            if (this._GameManager.GameData.ExistUserTeam && !this._GameManager.GameData.UserTeamOffenseOrDefense &&
                this._GameManager.NeedMemberSelectView)
            {
                // The pause blocks the calling thread for CheeringInterval (1000 ms), so the last
                // high-speed batter stays visible before the view opens.
                if (this._GameManager.HighSpeedGameMode)
                {
                    Thread.Sleep(GameFramePane.CheeringInterval);
                }

                var mode = MemberSelectView.ModeType.PitcherChange;
                // Pitcher change is chosen when the current pitcher is not a pitcher by position
                // or the manager requires a change; otherwise defense change.
                if (!this.GameData.CurrentPitcher.IsPitcher || this._GameManager.NeedChangingPitcher)
                {
                    mode = MemberSelectView.ModeType.PitcherChange;
                }
                else
                {
                    mode = MemberSelectView.ModeType.DefenseChange;
                }

                var changedPitcher = this._GameManager.NeedChangingPitcher;

                if (changedPitcher)
                {
                    this.GameData.CurrentPitcher.UseKind = UseKind.NoChangeForPitcher;
                }

                foreach (var m in this.GameData.UserTeamSetting.CurrentPlayingMembers.Where(m => m.ChangedOffense))
                {
                    m.ChangedOffense = false;
                }

                this._MemberSelectView.Initialize(this.GameData.UserTeamSetting, this.GameData, mode);
                // The hint is shown once: TutorialDefenseIndex moves from 0 to 1.
                if ((this.GameData.IsTutorialGame && mode == MemberSelectView.ModeType.PitcherChange) &&
                    (changedPitcher && this.GameData.TutorialDefenseIndex == 0))
                {
                    this.GameData.TutorialDefenseIndex = 1;
                    UIUtility.ShowMessageWindow(AppResources.GameFramePane_ChangePitcherTutorial);
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Hides every play overlay before a pitch, then shows either the high-speed summary or the
        /// pitching view, depending on the manager's mode.
        /// </summary>
        private async Task PrepareUserOperation()
        {
            _ScoreGrid.IsVisible = false;
            _HomeRunText.IsVisible = false;
            _DefensePassedTime.IsVisible = false;
            _BallInfo1.IsVisible = false;
            _BallInfo2.IsVisible = false;

            if (this._GameManager.HighSpeedGameMode)
            {
                await UpdateControlForHighSpeedGameMode();
            }
            else
            {
                await UpdateControlForPitching();
            }
        }

        /// <summary>
        /// Does its work only on the first switch into high-speed mode. It waits one batter span
        /// after the first draw and stamps the time the loop's pacing counts from.
        /// </summary>
        private async Task UpdateControlForHighSpeedGameMode()
        {
            if (!this._HighSpeedGameView.IsVisible)
            {
                this._HighSpeedGameView.IsVisible = true;
                this._PitchingView.IsVisible = false;
                this._DefenseActionView.IsVisible = false;
                this._RunnerControl.IsVisible = false;
                this._DefensePassedTime.Opacity = 0;
                this._OutCountGrid.IsVisible = false;

                this._HighSpeedGameView.UpdateControl();
                await Task.Delay(UIConstants.HighSpeedGameSpanByOneBat);
                _HighSpeedGameViewPreviousTime = DateTime.Now;
            }
        }

        private async Task UpdateControlForPitching()
        {
            // When coming back from high-speed mode the pitching view is first told so, before it
            // becomes visible.
            if (this._HighSpeedGameView.IsVisible)
            {
                this._PitchingView.ShowTextByHighSpeedMode();
            }
            this._PitchingView.IsVisible = true;
            this._HighSpeedGameView.IsVisible = false;
            this._DefenseActionView.IsVisible = false;
            this._RunnerControl.IsVisible = false;
            this._DefensePassedTime.Opacity = 0;
            this._OutCountGrid.IsVisible = false;

            await this._PitchingView.UpdateControl();

            // A cheer deferred by ShowCheeringBeforePitching is shown now, after the pitching view
            // has been refreshed.
            if (this._ShowCheeringBeforePitching)
            {
                this._ShowCheeringBeforePitching = false;
                ShowCheering(false);
            }
        }

        /// <summary>
        /// Switches from pitching to the defense play at second 0. It shows the field, runners, an
        /// empty timer text, the out count, and the pitch's two info texts, which fade in.
        /// </summary>
        private void UpdateControlForDefenseAction()
        {
            this._HighSpeedGameView.IsVisible = false;
            this._PitchingView.IsVisible = false;
            this._DefenseActionView.IsVisible = true;
            this._RunnerControl.IsVisible = true;
            this._DefenseActionView.UpdateControl();
            this._DefensePassedTime.IsVisible = true;
            this._DefensePassedTime.Opacity = 1;
            this._DefensePassedTime.Text = string.Empty;
            this.UpdateOutCount();
            this._BallInfo1.IsVisible = true;
            this._BallInfo2.IsVisible = true;
#pragma warning disable 4014
            this._BallInfo1.Text = this.GameData.LatestPitchingBallResult.PitchingBallData.PitchingBallInfo;
            this._BallInfo2.Text = this.GameData.LatestPitchingBallResult.PitchingBallData.PitchingCourseInfo;
            this._BallInfo1.ShowControl(UIConstants.ShowTextAnimationSpan);
            this._BallInfo2.ShowControl(UIConstants.ShowTextAnimationSpan);
#pragma warning restore 4014
        }

        /// <summary>
        /// Two lamps show outs. 0 hides both, 1 shows the first, and 2 or more, including the third
        /// out, shows both.
        /// </summary>
        private void UpdateOutCount()
        {
            this._OutCountGrid.IsVisible = true;
            if (this.GameData.OutCount == 0)
            {
                this._OutCount1.IsVisible = false;
                this._OutCount2.IsVisible = false;
            }
            else if (this.GameData.OutCount == 1)
            {
                this._OutCount1.IsVisible = true;
                this._OutCount2.IsVisible = false;
            }
            else
            {
                this._OutCount1.IsVisible = true;
                this._OutCount2.IsVisible = true;
            }
        }

        /// <summary>
        /// Draws one defense frame. It animates the fielders and a pending catch with its cut-in,
        /// updates the runners, and pads the frame to DefenseActionSpan. It then shows a pending
        /// home run or score. When the play has finished, it holds the screen for the closing
        /// intervals.
        /// </summary>
        private async Task ExecuteDefenseAnimation()
        {
            this._DefenseActionView.ExecuteAnimation();

            if (this._ShowCatchBall)
            {
                this._ShowCatchBall = false;
                SoundManager.PlayEffect(AudioLibrary.SoundEffectKind.SystemTobanSound);
                this._DefenseActionView.ExecuteBallCatchAnimation(this._BeforeDefensePointForCatch);

                // The cut-in plays only when the catch happened more than 0.5 units from the
                // fielder's prior position and the ball was not hit toward foul territory.
                if ((this._BeforeDefensePointForCatch - this.GameData.BallPoint).Length > 0.5 &&
                    !this.GameData.LatestPitchingBallResult.BattedBall.IsFoulDirection)
                {
                    await this.ExecuteFaceCutInAnimation(this.GameData.BallKeepMember);
                }
            }

            this._RunnerControl.UpdateControl();
            if (EVManager.Instance.IsDebugMode)
            {
                // In debug mode the elapsed defense second is printed every 10 seconds.
                if (this.GameData.AllDefensePassedSecond % 10 == 0)
                {
                    this._DefensePassedTime.Text = this.GameData.AllDefensePassedSecond.ToString();
                }
            }

            // Frame pacing: the remaining time is measured, a 1 ms yield lets the frame render,
            // and it is measured again. It waits only if more than 2 ms still remain of
            // DefenseActionSpan since the previous frame.
            var ts = UIConstants.DefenseActionSpan -
                     (DateTime.Now - this._DefenseActionPreviousTimeForNormalGameMode);
            if (ts.TotalMilliseconds > 2)
            {
                await Task.Delay(1);
                ts = UIConstants.DefenseActionSpan -
                     (DateTime.Now - this._DefenseActionPreviousTimeForNormalGameMode);
                if (ts.TotalMilliseconds > 2)
                {
                    await Task.Delay(ts);
                }
            }

            // A home run waits for its caption and then for the score grid's animation time. A
            // plain score shows the grid without waiting. Both clear the run flag, so a home run
            // never shows the grid twice.
            if (this._ShowHomeRun)
            {
                SoundManager.PlayEffect(SoundEffectKind.SystemHomeRunSound);
                SoundManager.PlayEffect(SoundEffectKind.SystemHitSound3);
                await _HomeRunText.ShowControlAsync(UIConstants.ShowLongTextAnimationSpan);
                await Task.Delay(this.ShowScoreGrid());
                this._ShowRunScore = false;
                this._ShowHomeRun = false;
            }
            else if (this._ShowRunScore)
            {
                SoundManager.PlayEffect(SoundEffectKind.SystemCutInSound);
                this.ShowScoreGrid();
                this._ShowRunScore = false;
            }

            if (this.GameData.DefenseTermKind == DefenseTermKind.Finished)
            {
                // When the play finishes, the score grid stays until ShowTextAnimationSpan has
                // passed since it appeared. Then a hold follows: RemainingFrameTime normally,
                // ChangeFrameInterval when the play ended immediately. Three outs add
                // RemainingChangeDefenseAction.
                if (this._ScoreGrid.IsVisible)
                {
                    ts = UIConstants.ShowTextAnimationSpan - (DateTime.Now - this._ScoreVisibleStartTime);
                    if (ts.TotalMilliseconds > 0)
                    {
                        await Task.Delay(ts);
                    }
                }

                if (!this.GameData.DefenseActionFinishedImmediately)
                {
                    await Task.Delay(UIConstants.RemainingFrameTime);
                }
                else
                {
                    await Task.Delay(UIConstants.ChangeFrameInterval);
                }

                if (this.GameData.OutCount == 3)
                {
                    await Task.Delay(UIConstants.RemainingChangeDefenseAction);
                }
            }
        }

        /// <summary>
        /// Writes both totals and restarts the visibility clock used by the finished-play hold. It
        /// returns the grid's animation duration so a caller may wait for it.
        /// </summary>
        private TimeSpan ShowScoreGrid()
        {
            this._ScoreVisibleStartTime = DateTime.Now;
            this._TopTeamScore.Text = this.GameData.TopTeamRunScore.ToString();
            this._BottomTeamScore.Text = this.GameData.BottomTeamRunScore.ToString();
            return this._ScoreGrid.ShowControl(UIConstants.ShowTextAnimationSpan);
        }

        /// <summary>
        /// Runs cheering messages across the screen. Before and after the pitch use separate banks
        /// of ten text blocks. Messages in one call are spaced CheeringInterval apart, and
        /// before-pitch messages are pushed back to stay clear of the last after-pitch message.
        /// Unused blocks are cleared.
        /// </summary>
        private void ShowCheering(bool afterPitching)
        {
            CheeringKind kind = CheeringKind.Invalid;
            if (afterPitching)
            {
                kind = this._GameManager.CheeringKindAfterPitching;
            }
            else
            {
                kind = this._GameManager.CheeringKindBeforePitching;
            }
            var messageList = this._CheeringManager.GetCheeringMessageList(kind, afterPitching, this.GameData);
            // An empty message list leaves the current blocks untouched.
            if (messageList.Count == 0)
            {
                return;
            }

            List<ShadowTextBlock> cheeringMessageList;
            if (!afterPitching)
            {
                cheeringMessageList = new List<ShadowTextBlock>()
                {
                    _CheeringMessage01,
                    _CheeringMessage02,
                    _CheeringMessage03,
                    _CheeringMessage04,
                    _CheeringMessage05,
                    _CheeringMessage06,
                    _CheeringMessage07,
                    _CheeringMessage08,
                    _CheeringMessage09,
                    _CheeringMessage10,
                };
            }
            else
            {
                cheeringMessageList = new List<ShadowTextBlock>()
                {
                    _CheeringMessage11,
                    _CheeringMessage12,
                    _CheeringMessage13,
                    _CheeringMessage14,
                    _CheeringMessage15,
                    _CheeringMessage16,
                    _CheeringMessage17,
                    _CheeringMessage18,
                    _CheeringMessage19,
                    _CheeringMessage20,
                };
            }

            // A silent after-pitch cheer clears the after-pitch bank and shows nothing.
            if (afterPitching && this._GameManager.CheeringKindAfterPitching == CheeringKind.Silent)
            {
                foreach (var messageBlock in cheeringMessageList)
                {
                    messageBlock.Clear();
                }
                return;
            }

            // Blocks with empty text sort first and ties are shuffled with random GUID keys, so
            // messages go to idle blocks before busy ones, in random order.
            cheeringMessageList = cheeringMessageList.OrderBy(text => text.Text != string.Empty)
                .ThenBy(text => Guid.NewGuid()).ToList();
            for (var i = 0; i < cheeringMessageList.Count; i++)
            {
                var messageBlock = cheeringMessageList[i];
                // Only the first messageList.Count blocks get a message; extra messages beyond ten
                // are dropped, and remaining blocks are cleared.
                if (i < messageList.Count)
                {
                    messageBlock.SetData(messageList[i]);
                    var bDefaultPosition = messageBlock.Bounds;
                    // fromPosition only feeds the speed below; the move itself runs from the
                    // block's current layout position to a point past the left edge.
                    var fromPosition =
                        new Point(UIConstants.ViewWidth + 5, bDefaultPosition.Y);
                    var toPosition = new Point(
                        -UIConstants.ViewWidth - 205,
                        bDefaultPosition.Y);
                    messageBlock.TranslationX = 0;
                    messageBlock.TranslationY = 0;
                    // Message i starts i × 1000 ms after the call: 0, 1000, 2000 ms and so on.
                    var message1ExecuteAfterSpan =
                        new TimeSpan(0, 0, 0, 0, GameFramePane.CheeringInterval * i);
                    if (afterPitching)
                    {
                        // Overwritten on each iteration, so it ends as the start time of the last
                        // after-pitch message.
                        this._PreviousCheeredDateTime = DateTime.Now + message1ExecuteAfterSpan;
                    }
                    else
                    {
                        // If the last after-pitch message starts at now + 2000 ms, delta is −2000
                        // and the first before-pitch message is delayed by 1000 − (−2000) = 3000
                        // ms, which is 1000 ms after it. A delta of 1000 ms or more adds nothing.
                        var delta = DateTime.Now - this._PreviousCheeredDateTime;
                        if (delta.TotalMilliseconds < CheeringInterval)
                        {
                            message1ExecuteAfterSpan = message1ExecuteAfterSpan +
                                                       new TimeSpan(0, 0, 0, 0,
                                                           GameFramePane.CheeringInterval) - delta;
                        }
                    }
                    if (message1ExecuteAfterSpan.TotalMilliseconds > 0)
                    {
                        // Speed is negative, since the target lies left of the start. A delayed
                        // block is offset right by the distance it would cover during its delay.
                        // The animation time is then extended by that delay, so all messages move
                        // at the same speed and start from staggered points.
                        var speed = (toPosition.X - fromPosition.X) /
                                    UIConstants.CheeringAnimeDuration.TotalMilliseconds;
                        messageBlock.TranslationX = -speed * message1ExecuteAfterSpan.TotalMilliseconds;
                    }

                    UIUtility.MoveControlInCanvasByTopLeft(toPosition, messageBlock,
                        UIConstants.CheeringAnimeDuration + message1ExecuteAfterSpan);
                }
                else
                {
                    messageBlock.Clear();
                }
            }
        }
    }
}
