/*
 * Drives the pitching screen of a baseball game, binding its controls to the GameData held by a
 * GameManager. The constructor computes fixed animation points from control sizes and tilts the
 * runner markers. Initialize must run first, because the GameData property reads the manager it
 * stores. UpdateControl and ExecuteAnimation pass straight to internal methods, and the button
 * handlers either change game state through the manager or raise events such as ExecutingTime and
 * ShowCheeringMessageForDebug for the owner to handle. Dispose drops the manager and the
 * remembered players, after which GameData can no longer be read.
 */
using Common;
using Model;
using Model.Event;
using Model.Game;
using Model.Game.Data;
using Model.Game.Enum;
using Model.PlayerData;
using Model.PlayerData.Enum;
using Brivivel.UI.ViewManagement;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XControl = Brivivel.UI.Controls;

namespace Brivivel.UI.Views
{
    /// <summary>
    /// PitchingView.xaml に対する相互作用ロジック
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PitchingView : ContentView, Brivivel.UI.ViewManagement.IView, IDisposable
    {
        /// <summary>
        /// Ball start points, set once in the constructor. The right-hand point is the centre of
        /// the ball image placed at (352, 258), and the left-hand point is 64 units further left at
        /// the same height. For a 32 by 32 image these come out as (368, 274) and (304, 274).
        /// </summary>
        private readonly Point _BallInitialPointForRight;
        private readonly Point _BallInitialPointForLeft;
        private readonly Point _ImpactPointForStrike; //ストライク時着弾点
        /// <summary>
        /// Unlike the strike impact point, these fields are not readonly, so they can be assigned
        /// after construction.
        /// </summary>
        private Point _ImpactPointForBall; //ボール時着弾点
        private Point _ImpactPointForPitchOut; //敬遠時着弾点
        private Point _CatchPointForStrike; //ストライク時着弾点
        private Point _CatchPointForBall; //ボール時着弾点
        private Point _CatchPointForPitchOut; //敬遠時着弾点
        private Point _CatchPointForDeadBall; //デッドボール時着弾点
        /// <summary>
        /// Centre of the catcher control placed at (370, 27), computed in the constructor.
        /// </summary>
        private readonly Point _CatcherPoint;

        /// <summary>
        /// ゲーム進行マネージャを取得および設定します。
        /// </summary>
        private Model.Game.GameManager _GameManager;

        /// <summary>
        /// 前回打席を取得および設定します。
        /// </summary>
        private GameMember _PreviousBatter;
        /// <summary>
        /// 操作側の前回投手を取得および設定します。
        /// </summary>
        private GameMember _PreviousPitcherForUser;
        /// <summary>
        ///野手の配置・ギャンブルモードの更新中であるかどうかを示します。
        /// </summary>
        private bool _InFielderPositionUpdating;
        /// <summary>
        /// 勝負どころ判定であるかどうかを取得および設定します。
        /// </summary>
        private bool _IsTurningPointMode;
        /// <summary>
        /// 現在打者の際にフェイスカットインを表示したかどうかを取得および設定します。
        /// </summary>
        private bool _ShownFaceCutInWhenCurrentBatter;
        /// <summary>
        /// バグ防止のためのハイスピードモード時にテキストに回想などを表示することを許可するかどうかを示します。
        /// </summary>
        private bool _ShowTextByHighSpeedMode;
        /// <summary>
        /// アニメ待ちをキャンセルするかどうかを示します。
        /// </summary>
        private bool _CancelAnimation;

        /// <summary>
        /// Reads straight through _GameManager, so it throws NullReferenceException before
        /// Initialize or after Dispose; every handler below depends on it.
        /// </summary>
        private GameData GameData
        {
            get { return _GameManager.GameData; }
        }

        /// <summary>
        /// 時間経過を実行する事を伝えるイベントです。
        /// </summary>
        public event NoParameterVoidDelegate ExecutingTime;

        /// <summary>
        /// ゲームを続行する事を伝えるイベントです。
        /// </summary>
        public event Utilities.AsyncNoParameterVoidDelegate ContinuingGame;

        /// <summary>
        /// デバッグ用の応援メッセージを表示する事を伝えるイベントです。
        /// </summary>
        public event Action ShowCheeringMessageForDebug;

        private string _PreviousInningInfo = string.Empty;

        public PitchingView()
        {
            this.InitializeComponent();

            // Each point adds half of a control's requested width and height to a fixed top-left
            // offset, which gives that control's centre. The constructor has to run
            // InitializeComponent first so that _Ball, _ImpactEffect and _Catcher exist.
            _BallInitialPointForRight = new Point(352 + (_Ball.ImageWidthRequest / 2), 258 + (_Ball.ImageHeightRequest / 2));
            _BallInitialPointForLeft = new Point(_BallInitialPointForRight.X - 64d, _BallInitialPointForRight.Y);
            _ImpactPointForStrike = new Point(382 + (_ImpactEffect.WidthRequest / 2), 112 + (_ImpactEffect.HeightRequest / 2));
            _CatcherPoint = new Point(370 + _Catcher.WidthRequest / 2, 27 + _Catcher.HeightRequest / 2);

            // An anchor of (0, 0) makes the marker turn about its top-left corner. RelRotateTo
            // adds 45 degrees to the current rotation and is not awaited, so the constructor does
            // not wait for it to finish. The same steps are repeated for each of the four runner
            // markers.
            _FirstRunner.AnchorX = 0;
            _FirstRunner.AnchorY = 0;
            _FirstRunner.RelRotateTo(45);

            _SecondRunner.AnchorX = 0;
            _SecondRunner.AnchorY = 0;
            _SecondRunner.RelRotateTo(45);

            _ThirdRunner.AnchorX = 0;
            _ThirdRunner.AnchorY = 0;
            _ThirdRunner.RelRotateTo(45);

            _HomeRunner.AnchorX = 0;
            _HomeRunner.AnchorY = 0;
            _HomeRunner.RelRotateTo(45);
        }

        /// <summary>
        /// Only clears references; it hides no controls and raises no events.
        /// </summary>
        public void Dispose()
        {
            _GameManager = null;
            _PreviousBatter = null;
            _PreviousPitcherForUser = null;
        }

        #region IView 実装

        public event CloseViewDelegate Close;

        public ViewType GetViewType
        {
            get { return ViewType.PitchingView; }
        }

        /// <summary>
        /// Hides the view before raising Close, so listeners see it already hidden. The result
        /// defaults to true.
        /// </summary>
        private void CloseView(bool result = true)
        {
            this.IsVisible = false;

            this.Close?.Invoke(result);
        }

        public void Initialize(Model.Game.GameManager manager)
        {
            // Must be assigned before the next lines, which read team names through the GameData
            // property.
            _GameManager = manager;
            _TopTeamName.Text = this.GameData.TopTeamSetting.InitialName;
            _BottomTeamName.Text = this.GameData.BottomTeamSetting.InitialName;

            // These overlays start fully transparent, not hidden through IsVisible, so they keep
            // their place in the layout.
            _PitcherMistakeInfo.Opacity = 0;
            _CatcherMistakeInfo.Opacity = 0;
            _CatcherMistakeInfoImage.Opacity = 0;
            _RunnerStartInfo.Opacity = 0;
            _RunnerStartInfoImage.Opacity = 0;
            _CountCall.Opacity = 0;
            _CountCallBack.Opacity = 0;
            _BallInfo1.Opacity = 0;
            _BallInfo2.Opacity = 0;
            _LeftSwing.Opacity = 0;
            _LeftBunt.Opacity = 0;
            _RightSwing.Opacity = 0;
            _RightBunt.Opacity = 0;
            _ImpactEffect.Opacity = 0;
            _TurningPointInfo.Opacity = 0;
            _TurningPointInfoBack.Opacity = 0;
            _CutInControl.Opacity = 0;

            // Each pitch button gets two lines, the pitch type and then the target course.
            _FastBallButton1.Text = "直球" + Environment.NewLine + "甘いコース";
            _FastBallButton2.Text = "直球" + Environment.NewLine + "厳しいコース";
            _FastBallButton3.Text = "直球" + Environment.NewLine + "わずかにボール";
            _BreakingButton1.Text = "変化球" + Environment.NewLine + "甘いコース";
            _BreakingButton2.Text = "変化球" + Environment.NewLine + "厳しいコース";
            _BreakingButton3.Text = "変化球" + Environment.NewLine + "わずかにボール";
            _GambleStartButton.Text = "ギャンブル" + Environment.NewLine + "スタート";

            this.IsVisible = true;
        }

        public async Task UpdateControl()
        {
            await this.UpdateControlInternal();
        }

        /// <summary>
        /// In debug mode it returns early and leaves both flags as they were. Otherwise it allows
        /// text display in high-speed mode, turns off turning-point mode, and shows the inning
        /// status produced by GetCurrentInningStatus(true).
        /// </summary>
        public void ShowTextByHighSpeedMode()
        {
            if (EVManager.Instance.IsDebugMode)
            {
                return;
            }

            _ShowTextByHighSpeedMode = true;
            _IsTurningPointMode = false;

            _HighSpeedModeText.Text = this._GameManager.GameData.GetCurrentInningStatus(true);
        }

        public async Task ExecuteAnimation()
        {
            await this.ExecuteAnimationInternal();
        }
        #endregion

        /// <summary>
        /// Builds a fixed debug situation: the ninth playing member (index 8) on first, second base
        /// empty, the eighth member (index 7) on third, every count at zero, and the last inning.
        /// This needs at least nine members in CurrentPlayingMembers. The loop zeroes both teams'
        /// runs for indices 0 through LastInning - 1.
        /// </summary>
        private async Task DebugButton_Click(object sender, EventArgs e)
        {
            _GameManager.NormalGameModeForDebug = true;
            this.GameData.SetRunnerMember(BaseKind.FirstBase, this.GameData.CurrentAttackTeam.CurrentPlayingMembers[8]); //一塁ランナー
            this.GameData.SetRunnerMember(BaseKind.SecondBase, null); //2塁ランナー
            this.GameData.SetRunnerMember(BaseKind.ThirdBase, this.GameData.CurrentAttackTeam.CurrentPlayingMembers[7]); //3塁ランナー
            this.GameData.OutCount = 0; //アウトカウント
            this.GameData.StrikeCount = 0; //ストライクカウント
            this.GameData.BallCount = 0; //ボールカウント
            this.GameData.ThrowBallCountForCurretBatter = 0; //現在打者が対峙した投球数
            this.GameData.ThrowBallCountForSteal = 0; //盗塁チェックのための投球回数
            this.GameData.ContinueingSameBallCount = 0;
            this.GameData.CurrentFastBallCount = 0;
            this.GameData.CurrentBrakingBallCount = 0;
            this.GameData.CurrentInning = Constants.LastInning;
            for (int i = 0; i < Constants.LastInning; i++)
            {
                this.GameData.TopTeamRunScorePerInning[i] = 0;
                this.GameData.BottomTeamRunScorePerInning[i] = 0;
            }
            _GameManager.GameData.CurrentBatter.Player.DreamKind = DreamKind.Loved_Simple;
            // Clears the manager's per-inning and per-batter records before Prepare, so the new
            // situation starts fresh.
            _GameManager.CurrentInningMidwayShowMember.Clear();
            _GameManager.ClearBatterInfo();
            _GameManager.Prepare();
            _DebugButton.IsVisible = false;
            // The button is hidden before and after the short wait and the UpdateControl call, and
            // the per-batter flags are reset before the refresh so that it runs without
            // turning-point mode.
            await Task.Delay(100);
            _IsTurningPointMode = false;
            _ShownFaceCutInWhenCurrentBatter = false;
            await this.UpdateControl();
            _DebugButton.IsVisible = false;
            this.ShowCheeringMessageForDebug?.Invoke();
        }

        private void TimeButton_Click(object sender, EventArgs e)
        {
            this.ExecutingTime?.Invoke();
        }

        /// <summary>
        /// Toggles the steal information panel. When the panel is hidden, it builds the catcher
        /// line every time and then adds one line for each occupied base, with abilities turned
        /// into letter grades by AbilityValueHelper. A runner on first alone gives two lines. When
        /// the panel is showing, a tap just hides it.
        /// </summary>
        private void StealCheckButton_OnClick(object sender, EventArgs e)
        {
            if (!_StealCheckInfo.IsVisible)
            {
                StringBuilder builder = new StringBuilder();
                builder.AppendFormat("キャッチャー（{0}）：守備力{1}　智力{2}", this.GameData.CurrentCatcher.Name, AbilityValueHelper.ConvertAbilityValueToAlphabet(this.GameData.CurrentCatcher.Defense), AbilityValueHelper.ConvertAbilityValueToAlphabet(this.GameData.CurrentCatcher.Wisdom));

                if (this.GameData.FirstRunnerMember != null)
                {
                    builder.AppendLine();
                    GameMember runner = this.GameData.FirstRunnerMember;
                    builder.AppendFormat("一塁ランナー（{0}）：走力{1}　智力{2}", runner.Name, AbilityValueHelper.ConvertAbilityValueToAlphabet(runner.Run), AbilityValueHelper.ConvertAbilityValueToAlphabet(runner.Wisdom));
                }

                if (this.GameData.SecondRunnerMember != null)
                {
                    builder.AppendLine();
                    GameMember runner = this.GameData.SecondRunnerMember;
                    builder.AppendFormat("二塁ランナー（{0}）：走力{1}　智力{2}", runner.Name, AbilityValueHelper.ConvertAbilityValueToAlphabet(runner.Run), AbilityValueHelper.ConvertAbilityValueToAlphabet(runner.Wisdom));
                }

                if (this.GameData.ThirdRunnerMember != null)
                {
                    builder.AppendLine();
                    GameMember runner = this.GameData.ThirdRunnerMember;
                    builder.AppendFormat("三塁ランナー（{0}）：走力{1}　智力{2}", runner.Name, AbilityValueHelper.ConvertAbilityValueToAlphabet(runner.Run), AbilityValueHelper.ConvertAbilityValueToAlphabet(runner.Wisdom));
                }

                _StealCheckInfo.Text = builder.ToString();
                _StealCheckInfo.IsVisible = true;
            }
            else
            { _StealCheckInfo.IsVisible = false; }
        }

        /// <summary>
        /// Tapping the panel itself also closes it.
        /// </summary>
        private void StealCheckInfo_OnClicked(object sender, EventArgs e)
        {
            _StealCheckInfo.IsVisible = false;
        }

        /// <summary>
        /// Hides the button first, so it cannot be pressed again while the cut-in is being awaited.
        /// </summary>
        private async Task CaptainPowerUpButton_Click(object sender, EventArgs e)
        {
            _CaptainPowerUpButton.IsVisible = false;

            // UserTeamOffenseOrDefense picks the side that is powered up. True applies it to the
            // offence and refreshes the batter offset text; false applies it to the defence and
            // refreshes the pitcher offset text. The same flag is then passed to the cut-in.
            if (this.GameData.UserTeamOffenseOrDefense)
            {
                _GameManager.SetCaptainPowerUpForOffenseTeam();
                _BatterOffset.Text = this.GameData.CurrentBatter.GetCurrentBatterOffsetInfo(this.GameData);
            }
            else
            {
                _GameManager.SetCaptainPowerUpForDefenseTeam();
                _PitcherOffset.Text = this.GameData.CurrentPitcher.GetCurrentPitcherOffsetInfo(this.GameData);
            }

            await this.ShowFaceCutInForCaptain(this.GameData.UserTeamOffenseOrDefense);
        }

        /// <summary>
        /// Marks the mission as free and clears the one-pitch clear flag before continuing the
        /// game, so ContinueGame sees both values.
        /// </summary>
        private async Task FreeButton_Click(object sender, EventArgs e)
        {
            _GameManager.IsFreeMission = true;
            _GameManager.IsClearMissionsByOnePitching = false;
            await this.ContinueGame();
        }
    }
}
