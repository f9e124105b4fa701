/*
 * Shows a fielding play on a field drawing larger than the screen. Fielders, runners, the ball,
 * its shadow and a judgement label sit on two SkiaSharp canvases inside a grid, and the grid is
 * shifted so the ball stays near the screen centre. Initialize must run first, because every other
 * member reads game state through the stored GameManager; it sizes the canvases, takes the ball's
 * UI margin and then calls UpdateControl, which places every control at once. ExecuteAnimation is
 * then called each turn: it moves the controls to the new GameData points, fills the ball holder's
 * labels, consumes the SafeOrOut, OccurFoul, OccerError and ReflectedFence flags set by the
 * caller, and plays sounds. The static canvas paints the field, and the frame canvas paints a band
 * that covers everything outside the visible area.
 */
using AudioLibrary;
using Common;
using Brivivel.UI.Controls;
using Brivivel.UI.ViewManagement;
using Brivivel.UI.Control;
using Brivivel.Utilities;
using Model;
using Model.Game;
using Model.Game.Data;
using Model.Game.Enum;
using Model.PlayerData;
using Model.PlayerData.Enum;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brivivel.UI.Views
{
    /// <summary>
    /// 守備演出画面
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DefenseActionView : ContentView, IView, IDisposable
    {
        /// <summary>
        /// ボールのUI上の移動オフセット
        /// </summary>
        private const double BallPositionOffset = 0.5;
        /// <summary>
        /// 画面外枠の余白幅
        /// </summary>
        private const float OutsideMargin = 400f;

        /// <summary>
        /// 画面外に飛ばす位置
        /// </summary>
        private static readonly MPoint s_HiddenPoint = new MPoint(-500, -500);
        /// <summary>
        /// 走者オフセット
        /// </summary>
        private static readonly Vector s_RunnerPositionOffset = new Vector(0.4, -0.7);

        /// <summary>
        /// ゲームデータ
        /// </summary>
        private GameData GameData => _GameManager.GameData;
        /// <summary>
        /// ゲームマネージャ
        /// </summary>
        private GameManager _GameManager = null;

        /// <summary>
        /// 1ターンにかかる時間
        /// </summary>
        private double MillSecondPerTurn => UIConstants.TurnInterval.TotalMilliseconds;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DefenseActionView()
        {
            // Builds the controls declared in the XAML, including both canvases, _MovingGrid and
            // every fielder, runner, ball and label field used below; none of them exists before
            // this call.
            InitializeComponent();
        }

        /// <summary>
        /// 破棄処理（IDisposableを継承している場合はUsingStatementと共に必ず実行される）
        /// </summary>
        public void Dispose()
        {
            // Drops the manager reference, so every member that reads GameData fails until
            // Initialize stores a manager again.
            _GameManager = null;
        }

        /// <summary>
        /// ビューを閉じる際のイベント
        /// </summary>
        public event CloseViewDelegate Close;

        /// <summary>
        /// ビュー種別の取得
        /// </summary>
        public ViewType GetViewType => ViewType.DefenseActionView;

        /// <summary>
        /// 表示状態
        /// </summary>
        bool IView.IsVisible
        {
            // Forwards the interface's visibility to the element's own IsVisible, so the view
            // manager and the element share one flag.
            get => base.IsVisible;
            set => base.IsVisible = value;
        }
        
        /// <summary>
        /// ビューを閉じる
        /// </summary>
        private void CloseView(bool result = true)
        {
            // Hides the view before raising Close, so handlers already see it hidden; the result
            // passed defaults to true.
            IsVisible = false;
            Close?.Invoke(result);
        }

        /// <summary>
        /// セーフアウトのフラグ
        /// </summary>
        public bool? SafeOrOut
        {
            // Tri-state request read by ExecuteAnimationInternal: null shows nothing, true shows
            // the safe label, and false shows the out or change label. It is reset to null once
            // shown, so each value is shown only once.
            get; set;
        }
        /// <summary>
        /// ファウルフラグ
        /// </summary>
        public bool OccurFoul
        {
            // Set by the caller before ExecuteAnimation; that call shows the foul label and clears
            // the flag.
            get; set;
        }
        /// <summary>
        /// エラーフラグ
        /// </summary>
        public bool OccerError
        {
            // Shows the error mark at the ball once, after which ExecuteAnimationInternal clears
            // it.
            get; set;
        }
        /// <summary>
        /// フェンス直撃フラグ
        /// </summary>
        public bool ReflectedFence
        {
            // Shows the fence label unless the foul label is already showing, and is cleared
            // whether or not the label was shown.
            get; set;
        }
        /// <summary>
        /// ボールのUI上の位置
        /// </summary>
        public Thickness BallUIPoint
        {
            // Margin of the ball's ground point, measured against the shadow control. Initialize
            // and each animation step refresh it, and MoveDefenseActionView reads it to centre the
            // field on the ball.
            get; set;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize(GameManager manager)
        {
            // Must come first: GameData and every later step read through this manager.
            _GameManager = manager;

            // Both canvases get the full field size, so the painted field and the frame match the
            // grid that MoveDefenseActionView shifts.
            WidthRequest = UIConstants.DefenseActionViewWidth;
            HeightRequest = UIConstants.DefenseActionViewHeight;
            _StaticCanvasView.WidthRequest = UIConstants.DefenseActionViewWidth;
            _StaticCanvasView.HeightRequest = UIConstants.DefenseActionViewHeight;
            _FrameCanvasView.WidthRequest = UIConstants.DefenseActionViewWidth;
            _FrameCanvasView.HeightRequest = UIConstants.DefenseActionViewHeight;

            // Requests a repaint of the field canvas, so StaticCanvasView_OnPaintSurface draws at
            // the size just set.
            _StaticCanvasView.InvalidateSurface();
            // Taken before UpdateControl because MoveDefenseActionView, which runs at the end of
            // it, centres on this margin.
            BallUIPoint = UIUtility.GetMargin(GameData.BallPoint, _BallShadow);

            UpdateControl();
            IsVisible = true;
        }

        /// <summary>
        /// コントロールを更新する
        /// </summary>
        public void UpdateControl()
        {
            // Snaps every control straight to its current GameData point and re-centres the field,
            // without going through MoveControl.
            UpdateControlInternal();
        }

        /// <summary>
        /// 演出を実行
        /// </summary>
        public void ExecuteAnimation()
        {
            // The sound check runs after the internal step, even when that step returns early or
            // catches an exception.
            ExecuteAnimationInternal();
            PlaySound();
        }

        /// <summary>
        /// ボールキャッチシーン演出を実行する
        /// </summary>
        public bool ExecuteBallCatchAnimation(MPoint beforeDefensePoint)
        {
            // A fielder who started less than one field unit from the ball gets no dash effect,
            // and false tells the caller that nothing was played.
            if ((beforeDefensePoint - GameData.BallPoint).Length < 1)
            {
                return false;
            }

            // The dash image is placed at the fielder's previous point and fades out over
            // ShowCatchAnimeDuration; the fielder control itself is left as it is.
            _DashImage.SetGroundPictureMargin(beforeDefensePoint);
            _DashImage.FadeOutControl(UIConstants.ShowCatchAnimeDuration);

            return true;
        }

        /// <summary>
        /// スローイングシーンのターン演出を開始する
        /// </summary>
        public void ExecuteTurnForThrowAnimation()
        {
            // Turns the fielder holding the ball. GetDefenseControl throws for a position outside
            // its nine cases, and here that exception reaches the caller.
            RotateControl(GetDefenseControl(GameData.BallKeepingPosition)
                , UIConstants.TurnForThrowAnimeDuration);
        }

        /// <summary>
        /// ゲーム終了位置にする
        /// </summary>
        public void SetGameEndPosition()
        {
        }

        /// <summary>
        /// 効果音を鳴らす
        /// </summary>
        private void PlaySound()
        {
            // Announces a batted ball only on the first second of the defensive play. A
            // RemainingDropTime above 80 gives the high announcement, 20 to 80 the low one, and
            // below 20 none; for example, 50 plays the low sound.
            if (GameData.AllDefensePassedSecond == 1)
            {
                if (GameData.RemainingDropTime > 80)
                {
                    SoundManager.PlayEffect(SoundEffectKind.HighFlyAnnounce);
                }
                else if (GameData.RemainingDropTime >= 20)
                {
                    SoundManager.PlayEffect(SoundEffectKind.LowFlyAnnounce);
                }
            }
        }

        /// <summary>
        /// コントロールを更新
        /// </summary>
        private void UpdateControlInternal()
        {
            // Binds each fielder figure to the member at its position; _Defense1 to _Defense9
            // follow the same order as GetDefenseControl.
            _Defense1.BindingContext = GameData.GetDefenseMember(DefensePosition.Pitcher);
            _Defense2.BindingContext = GameData.GetDefenseMember(DefensePosition.Catcher);
            _Defense3.BindingContext = GameData.GetDefenseMember(DefensePosition.First);
            _Defense4.BindingContext = GameData.GetDefenseMember(DefensePosition.Second);
            _Defense5.BindingContext = GameData.GetDefenseMember(DefensePosition.Third);
            _Defense6.BindingContext = GameData.GetDefenseMember(DefensePosition.Short);
            _Defense7.BindingContext = GameData.GetDefenseMember(DefensePosition.Left);
            _Defense8.BindingContext = GameData.GetDefenseMember(DefensePosition.Center);
            _Defense9.BindingContext = GameData.GetDefenseMember(DefensePosition.Right);

            // Places the figures directly at their ground points without MoveControl, which makes
            // this the path for an initial or reset layout.
            _Defense1.SetGroundPictureMargin(GameData.Defense1Point);
            _Defense2.SetGroundPictureMargin(GameData.Defense2Point);
            _Defense3.SetGroundPictureMargin(GameData.Defense3Point);
            _Defense4.SetGroundPictureMargin(GameData.Defense4Point);
            _Defense5.SetGroundPictureMargin(GameData.Defense5Point);
            _Defense6.SetGroundPictureMargin(GameData.Defense6Point);
            _Defense7.SetGroundPictureMargin(GameData.Defense7Point);
            _Defense8.SetGroundPictureMargin(GameData.Defense8Point);
            _Defense9.SetGroundPictureMargin(GameData.Defense9Point);

            // An absent runner keeps its old binding but is parked at s_HiddenPoint, off the
            // field. A present runner is drawn at its point plus s_RunnerPositionOffset, the same
            // offset ExecuteAnimationInternal adds, so the two paths agree.
            if (GameData.BatterRunnerStatus != null)
            {
                _Butter.BindingContext = GameData.CurrentBatter;
                _Butter.SetGroundPictureMargin(GameData.BatterRunnerStatus.Point + s_RunnerPositionOffset);
            }
            else
            {
                _Butter.SetGroundPictureMargin(s_HiddenPoint);
            }
            if (GameData.FirstRunnerStatus != null)
            {
                _Runner1.BindingContext = GameData.FirstRunnerMember;
                _Runner1.SetGroundPictureMargin(GameData.FirstRunnerStatus.Point + s_RunnerPositionOffset);
            }
            else
            {
                _Runner1.SetGroundPictureMargin(s_HiddenPoint);
            }
            if (GameData.SecondRunnerStatus != null)
            {
                _Runner2.BindingContext = GameData.SecondRunnerMember;
                _Runner2.SetGroundPictureMargin(GameData.SecondRunnerStatus.Point + s_RunnerPositionOffset);
            }
            else
            {
                _Runner2.SetGroundPictureMargin(s_HiddenPoint);
            }
            if (GameData.ThirdRunnerStatus != null)
            {
                _Runner3.BindingContext = GameData.ThirdRunnerMember;
                _Runner3.SetGroundPictureMargin(GameData.ThirdRunnerStatus.Point + s_RunnerPositionOffset);
            }
            else
            {
                _Runner3.SetGroundPictureMargin(s_HiddenPoint);
            }

            // Ball and shadow start on the same ground point; the height from GetBallControlPoint
            // is added only while animating.
            _Ball.SetGroundPictureMargin(GameData.BallPoint);
            _BallShadow.SetGroundPictureMargin(GameData.BallPoint);

            // The judgement label stays visible but is parked off screen until ShowControl places
            // it in ExecuteAnimationInternal.
            _JudgeText.IsVisible = true;
            _JudgeText.SetGroundPictureMargin(Constants.OutOfScreenPoint);

            // Centres the field on BallUIPoint as it stands. This path does not recompute it, so a
            // call made outside Initialize uses the value left by the last animation step.
            MoveDefenseActionView();
        }

        /// <summary>
        /// 内部演出処理
        /// </summary>
        private void ExecuteAnimationInternal()
        {
            try
            {
                // With a turn interval under 0.1 ms nothing is moved and no flag is consumed, so
                // any SafeOrOut, foul, error or fence request stays set for a later call.
                if (MillSecondPerTurn < 0.1)
                {
                    return;
                }

                // Each fielder moves to its new point through GetMargin and MoveControlByMargin,
                // unlike the direct placement in UpdateControlInternal.
                MoveControl(GameData.Defense1Point, _Defense1);
                MoveControl(GameData.Defense2Point, _Defense2);
                MoveControl(GameData.Defense3Point, _Defense3);
                MoveControl(GameData.Defense4Point, _Defense4);
                MoveControl(GameData.Defense5Point, _Defense5);
                MoveControl(GameData.Defense6Point, _Defense6);
                MoveControl(GameData.Defense7Point, _Defense7);
                MoveControl(GameData.Defense8Point, _Defense8);
                MoveControl(GameData.Defense9Point, _Defense9);

                // The holder's name and ability lines are shown only outside the ChasingBall term, and
                // only when DefensePositionHelper.IsSub is false for the holding position.
                // Otherwise both labels are moved off screen.
                if (GameData.DefenseTermKind == DefenseTermKind.ChasingBall
                    || DefensePositionHelper.IsSub(GameData.BallKeepingPosition))
                {
                    MoveControl(s_HiddenPoint, _MemberName);
                    MoveControl(s_HiddenPoint, _SpecialAbilityName);
                }
                else
                {
                    // The name and ability labels are both placed at the holder's ground point
                    // further below.
                    _MemberName.Text = GameData.BallKeepMember.Name;

                    var specialAbilityName = string.Empty;
                    // Only these four fielding abilities are named. Any other ability leaves the
                    // line empty unless the dream offset below applies.
                    switch (GameData.BallKeepMemberAbirity.MemberFielderAbility.SpecialFielderAbility)
                    {
                        case SpecialFielderAbility.Throwing:
                        case SpecialFielderAbility.LaserBeam:
                        case SpecialFielderAbility.DefenseLength:
                        case SpecialFielderAbility.DefenseArtisan:
                            specialAbilityName = "(" + GameData.BallKeepMemberAbirity.MemberFielderAbility.SpecialFielderAbilityString + ")";
                            break;
                    }

                    // Worked case: a Throwing holder who also has the dream offset gets the
                    // ability string in parentheses, then "/", then the bonus text. A holder with
                    // no named ability gets the bonus text alone, with no separator.
                    if (GameData.IsDreamOffsetDefenseMember(GameData.BallKeepMember))
                    {
                        var separator = string.Empty;
                        if (!string.IsNullOrEmpty(specialAbilityName))
                        {
                            separator = "/";
                        }

                        specialAbilityName += $"{separator}(守備力＋6)";
                    }

                    _SpecialAbilityName.Text = specialAbilityName;

                    // Both labels use the holder's position point; a non-empty ability line also
                    // raises the safe or out label further down.
                    var columnBasePosition = GameData.GetDefensePoint(GameData.BallKeepingPosition);
                    MoveControl(columnBasePosition, _MemberName);
                    MoveControl(columnBasePosition, _SpecialAbilityName);
                }

                // During KeepingBall the ball and shadow stay where they are for this turn.
                if (GameData.DefenseTermKind != DefenseTermKind.KeepingBall)
                {
                    // The ball is drawn at its lifted point while the shadow stays on the ground
                    // point, so the gap between them shows the ball's height.
                    MoveControl(GetBallControlPoint(), _Ball);
                    MoveControl(GameData.BallPoint, _BallShadow);
                }

                // Recomputed from the ground point even during KeepingBall, and before
                // MoveDefenseActionView, which needs the current value.
                BallUIPoint = UIUtility.GetMargin(GameData.BallPoint, _BallShadow);

                // Same rule as UpdateControlInternal, but through MoveControl: present runners go
                // to their point plus the offset, and absent ones go to the hidden point.
                if (GameData.BatterRunnerStatus != null)
                {
                    MoveControl(GameData.BatterRunnerStatus.Point + s_RunnerPositionOffset, _Butter);
                }
                else
                {
                    MoveControl(s_HiddenPoint, _Butter);
                }
                if (GameData.FirstRunnerStatus != null)
                {
                    MoveControl(GameData.FirstRunnerStatus.Point + s_RunnerPositionOffset, _Runner1);
                }
                else
                {
                    MoveControl(s_HiddenPoint, _Runner1);
                }
                if (GameData.SecondRunnerStatus != null)
                {
                    MoveControl(GameData.SecondRunnerStatus.Point + s_RunnerPositionOffset, _Runner2);
                }
                else
                {
                    MoveControl(s_HiddenPoint, _Runner2);
                }
                if (GameData.ThirdRunnerStatus != null)
                {
                    MoveControl(GameData.ThirdRunnerStatus.Point + s_RunnerPositionOffset, _Runner3);
                }
                else
                {
                    MoveControl(s_HiddenPoint, _Runner3);
                }

                // Re-centres the field after this turn's moves have been issued.
                MoveDefenseActionView();

                if (SafeOrOut != null)
                {
                    // An OutCount below 3 shows the out label; 3 or more shows the change label
                    // instead, so an OutCount of 3 plays the change sound.
                    if (SafeOrOut == true)
                    {
                        _JudgeText.Text = "セーフ";
                        SoundManager.PlayEffect(SoundEffectKind.Safe);
                    }
                    else if (GameData.OutCount < 3)
                    {
                        _JudgeText.Text = "アウト";
                        SoundManager.PlayEffect(SoundEffectKind.Out);
                    }
                    else
                    {
                        _JudgeText.Text = "チェンジ";
                        SoundManager.PlayEffect(SoundEffectKind.Change);
                    }

                    // The label goes 7 units from the ball, or 10 when the ability line has text.
                    if (string.IsNullOrEmpty(_SpecialAbilityName.Text))
                    {
                        _JudgeText.ShowControl(GameData.BallPoint + new Vector(0, 7));
                    }
                    else
                    {
                        _JudgeText.ShowControl(GameData.BallPoint + new Vector(0, 10));
                    }

                    // Cleared here so the same judgement is not shown again on the next turn.
                    SafeOrOut = null;
                }

                if (OccurFoul)
                {
                    _JudgeText.Text = "ファウル";
                    SoundManager.PlayEffect(SoundEffectKind.Foul);

                    // Keeps the foul label at least 9.2 units inside MinScreenPoint and
                    // MaxScreenPoint on each axis. For example, an X of MinScreenPoint.X + 3 is
                    // raised to MinScreenPoint.X + 9.2, and points already inside are unchanged.
                    var modifiedPointX = GameData.BallPoint.X;
                    var modifiedPointY = GameData.BallPoint.Y;
                    if (modifiedPointX < (Constants.MinScreenPoint.X + 9.2))
                    {
                        modifiedPointX = Constants.MinScreenPoint.X + 9.2;
                    }
                    if (modifiedPointX > (Constants.MaxScreenPoint.X - 9.2))
                    {
                        modifiedPointX = Constants.MaxScreenPoint.X - 9.2;
                    }
                    if (modifiedPointY < (Constants.MinScreenPoint.Y + 9.2))
                    {
                        modifiedPointY = Constants.MinScreenPoint.Y + 9.2;
                    }
                    if (modifiedPointY > (Constants.MaxScreenPoint.Y - 9.2))
                    {
                        modifiedPointY = Constants.MaxScreenPoint.Y - 9.2;
                    }
                    _JudgeText.ShowControl(new MPoint(modifiedPointX, modifiedPointY));
                    OccurFoul = false;
                }

                // Runs after the foul check, so with both flags set in one call the error mark
                // replaces the foul text.
                if (OccerError)
                {
                    _JudgeText.Text = "！？";
                    _JudgeText.ShowControl(GameData.BallPoint);
                    OccerError = false;
                }

                if (ReflectedFence)
                {
                    // The fence label gives way only to a visible foul label. If the error check
                    // above has already replaced the foul text, the fence label overwrites it.
                    if (!_JudgeText.IsVisible || _JudgeText.Text != "ファウル")
                    {
                        _JudgeText.Text = "フェンス直撃";
                        _JudgeText.ShowControl(GameData.BallPoint);
                    }
                    ReflectedFence = false;
                }

                // For the outfielder's start, the turn lasts the remaining prepare turns times the
                // turn interval; with a 500 ms interval and 3 turns, the holding fielder rotates
                // over 1500 ms.
                if (_GameManager.IsMotionStartingTimeForOutFielder())
                {
                    var remainingTurn = _GameManager.GetRemainingPrepareTime();
                    var showSpan = TimeSpan.FromMilliseconds(UIConstants.TurnInterval.TotalMilliseconds * remainingTurn);
                    RotateControl(GetDefenseControl(GameData.BallKeepingPosition), showSpan);
                }
            }
            catch (Exception e)
            {
                // Any failure in this step, including an invalid position from GetDefenseControl,
                // goes to an error window instead of reaching ExecuteAnimation, so PlaySound still
                // runs.
                UIUtility.ShowErrorWindow(e);
            }
        }

        /// <summary>
        /// 守備演出ビューの移動
        /// </summary>
        private void MoveDefenseActionView()
        {
            // Offset that puts the ball's UI point at the screen centre, which is then clamped.
            // With OutsideMargin at 400 the left margin is never above -200, and the lower bound
            // ViewWidth - DefenseActionViewWidth + 200 keeps the right margin at most -200, so a
            // band at least 200 wide stays off screen on each side.
            var adjustedLeft = UIConstants.ViewWidth / 2 - BallUIPoint.Left;
            if(adjustedLeft < UIConstants.ViewWidth - UIConstants.DefenseActionViewWidth + OutsideMargin / 2)
            {
                adjustedLeft = UIConstants.ViewWidth - UIConstants.DefenseActionViewWidth + OutsideMargin / 2;
            }
            // This upper bound is applied last, so if the two bounds cross, it wins.
            if(adjustedLeft > -OutsideMargin / 2)
            {
                adjustedLeft = -OutsideMargin / 2;
            }

            // The vertical clamp is uneven: top is at most -400/3, about -133.3, while the lower
            // bound keeps the bottom margin at most -200.
            var adjustedTop = UIConstants.ViewHeight / 2 - BallUIPoint.Top;
            if (adjustedTop < UIConstants.ViewHeight - UIConstants.DefenseActionViewHeight + OutsideMargin / 2)
            {
                adjustedTop = UIConstants.ViewHeight - UIConstants.DefenseActionViewHeight + OutsideMargin / 2;
            }
            if (adjustedTop > -OutsideMargin / 3)
            {
                adjustedTop = -OutsideMargin / 3;
            }

            // Right and bottom are derived so that the grid keeps its full size: left plus width
            // plus right equals ViewWidth, and likewise vertically.
            var adjustedRight = UIConstants.ViewWidth - (adjustedLeft + UIConstants.DefenseActionViewWidth);
            var adjustedBottom = UIConstants.ViewHeight - (adjustedTop + UIConstants.DefenseActionViewHeight);

            var toMargin = new Thickness(adjustedLeft, adjustedTop, adjustedRight, adjustedBottom);

            // An unchanged target margin skips the move, so a ball that has not moved on screen
            // causes no re-centring.
            if(_MovingGrid.Margin.Equals(toMargin))
            {
                return;
            }

            UIUtility.MoveControlByMargin(toMargin, _MovingGrid);
        }

        /// <summary>
        /// 守備位置にあるコントロールを取得する
        /// </summary>
        private View GetDefenseControl(DefensePosition position)
        {
            // Maps a position to the figure bound to it in UpdateControlInternal; any other value
            // throws.
            switch (position)
            {
                case DefensePosition.Pitcher:
                    return _Defense1;
                case DefensePosition.Catcher:
                    return _Defense2;
                case DefensePosition.First:
                    return _Defense3;
                case DefensePosition.Second:
                    return _Defense4;
                case DefensePosition.Third:
                    return _Defense5;
                case DefensePosition.Short:
                    return _Defense6;
                case DefensePosition.Left:
                    return _Defense7;
                case DefensePosition.Center:
                    return _Defense8;
                case DefensePosition.Right:
                    return _Defense9;
                default:
                    throw new Exception("Invalid DefensePosition");
            }
        }

        /// <summary>
        /// コントロールを移動する
        /// </summary>
        private void MoveControl(MPoint toPoint, View control)
        {
            // GetMargin turns the ground point into a margin for this control, and
            // MoveControlByMargin applies it; every move in the animation step goes through here.
            var toMargin = UIUtility.GetMargin(toPoint, control);
            UIUtility.MoveControlByMargin(toMargin, control);
        }

        /// <summary>
        /// コントロールを回転させる
        /// </summary>
        private static void RotateControl(View targetElement, TimeSpan showSpan)
        {
            // The span is the time allowed for the turn, from UIConstants or from the remaining
            // prepare turns.
            UIUtility.RotateControl(targetElement, showSpan);
        }

        /// <summary>
        /// ボールのコントロール用位置を取得する
        /// </summary>
        private MPoint GetBallControlPoint()
        {
            // The returned point differs from the ground point only in Y.
            var ballPoint = GameData.BallPoint;
            if (GameData.DefenseTermKind == DefenseTermKind.ChasingBall)
            {
                if (GameData.IsBattedBallFlying)
                {
                    // The flight height is a half sine over the drop time, 0.3 × dropTime × sin(π
                    // × passed / dropTime). It is zero at launch and at landing and peaks at the
                    // midpoint. For dropTime 20 at 10 seconds passed this gives 6, which becomes 3
                    // for LowLiner and 4.2 for Liner.
                    var dropTime = GameData.LatestPitchingBallResult.BattedBall.DropTime;
                    // The height scales with the drop time, so longer flights rise higher, and the
                    // angle runs from 0 to π as the passed time goes from 0 to dropTime.
                    var peakHeight = UIConstants.FlyHeightOffSet * dropTime;
                    var ratio = GameData.DefenseTermPassedSecond / (double)dropTime;
                    var theta = Math.PI * ratio;
                    var height = peakHeight * Math.Sin(theta);
                    // Any fly kind other than LowLiner or Liner keeps the full arc height.
                    if (GameData.LatestPitchingBallResult.BattedBall.FlyKind == FlyKind.LowLiner)
                    {
                        height = height * 0.5;
                    }
                    else if (GameData.LatestPitchingBallResult.BattedBall.FlyKind == FlyKind.Liner)
                    {
                        height = height * 0.7;
                    }

                    // The height is added to Y, the axis on which the ball separates from its
                    // shadow on screen.
                    return new MPoint(ballPoint.X, ballPoint.Y + height);
                }
                else
                {
                    // A ball still on the ground during the chase is drawn BallPositionOffset
                    // units from its shadow in Y, with no arc.
                    return new MPoint(ballPoint.X, ballPoint.Y + BallPositionOffset);
                }
            }
            // Outside the ChasingBall term the ball is drawn exactly on its ground point, with no
            // height.
            return ballPoint;
        }

        /// <summary>
        /// 静的キャンバスビュー描画時
        /// </summary>
        void StaticCanvasView_OnPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            var info = e.Info;
            var canvas = e.Surface.Canvas;

            // The whole field area is filled first, so everything outside the arcs takes this
            // colour.
            using (var paint = SkiaSharpHelper.CreateSKPaint(Color.YellowGreen.ToSKColor()))
            {
                canvas.DrawRect(
                    0, 0
                    , (float)UIConstants.DefenseActionViewWidth, (float)UIConstants.DefenseActionViewHeight
                    , paint);
            }

            using (var strokePaint = SkiaSharpHelper.CreateSKPaint(Color.Black.ToSKColor(), SKPaintStyle.Stroke))
            {
                // The arcs centre on home plate with a radius of the fence distance, converted
                // from field units to control units.
                var infieldCircleCenterPoint = UIUtility.GetControlPoint(Constants.PointHomeBase);
                var fenceOverDistance = UIUtility.GetControlLength(Constants.FenceOverDistance);
                var infieldCircleWidth = (float)(fenceOverDistance * 2);
                var infieldCircleHeight = (float)(fenceOverDistance * 2);
                var infieldCircleX = (float)(infieldCircleCenterPoint.X - infieldCircleWidth / 2);
                var infieldCircleY = (float)(infieldCircleCenterPoint.Y - infieldCircleHeight / 2);

                // Vertical shift of 5 field units, in control units, between the two half-discs
                // drawn next.
                var fieldOffset = (float)UIUtility.GetControlLength(5);

                // 内野
                using (var paintSoil = SkiaSharpHelper.CreateSKPaint(Color.FromHex("#1C4527").ToSKColor()))
                {
                    SKPath infieldSoilPath = new SKPath();
                    var soilRect = new SKRect(
                        infieldCircleX, infieldCircleY,
                        infieldCircleX + infieldCircleWidth, infieldCircleY + infieldCircleHeight);
                    // Sweeping -180 degrees from 0 traces the upper half of the circle, so the
                    // filled path is a half-disc above home plate with a black outline.
                    infieldSoilPath.AddArc(soilRect, 0, -180);
                    canvas.DrawPath(infieldSoilPath, paintSoil);
                    canvas.DrawPath(infieldSoilPath, strokePaint);
                }

                // 外野
                using (var paintGrass = SkiaSharpHelper.CreateSKPaint(Color.YellowGreen.ToSKColor()))
                {
                    // The same half-disc moved down by fieldOffset covers the first one except for
                    // a crescent along its upper edge, which keeps the darker fill.
                    SKPath infieldGrassPath = new SKPath();
                    var grassRect = new SKRect(
                        infieldCircleX, infieldCircleY + fieldOffset,
                        infieldCircleX + infieldCircleWidth, infieldCircleY + infieldCircleHeight + fieldOffset);
                    infieldGrassPath.AddArc(grassRect, 0, -180);
                    canvas.DrawPath(infieldGrassPath, paintGrass);
                    canvas.DrawPath(infieldGrassPath, strokePaint);
                }
            }

            // マウンド
            using (var paint = SkiaSharpHelper.CreateSKPaint(Color.FromRgb(161, 107, 45).ToSKColor()))
            {
                // A full circle with a radius of 4 field units around the mound point.
                var pitcherMoundCenterPoint = UIUtility.GetControlPoint(Constants.PointPitcherMound);
                var pitcherMoundRadius = UIUtility.GetControlLength(4);
                var pitcherMoundWidth = (float)(pitcherMoundRadius * 2);
                var pitcherMoundHeight = (float)(pitcherMoundRadius * 2);
                var pitcherMoundX = (float)(pitcherMoundCenterPoint.X - pitcherMoundWidth / 2);
                var pitcherMoundY = (float)(pitcherMoundCenterPoint.Y - pitcherMoundHeight / 2);
                var pitcherMoundPath = new SKPath();
                var pitcherMoundRect = new SKRect(
                    pitcherMoundX, pitcherMoundY,
                    pitcherMoundX + pitcherMoundWidth, pitcherMoundY + pitcherMoundHeight);
                pitcherMoundPath.AddArc(pitcherMoundRect, 0, 360);

                canvas.DrawPath(pitcherMoundPath, paint);
            }

            // ピッチャープレート
            using (var paint = SkiaSharpHelper.CreateSKPaint(SKColors.White))
            using (var strokePaint = SkiaSharpHelper.CreateSKPaint(Color.Black.ToSKColor(), SKPaintStyle.Stroke))
            {
                var pitcherPlateCenterPoint = UIUtility.GetControlPoint(Constants.PointPitcherMound);
                // The plate is a fixed 20 by 10 pixels, not scaled through GetControlLength,
                // centred on the mound point, white with a black outline.
                var pitcherPlateWidth = (float)20;
                var pitcherPlateHeight = (float)10;
                var pitcherPlateX = (float)(pitcherPlateCenterPoint.X - pitcherPlateWidth / 2);
                var pitcherPlateY = (float)(pitcherPlateCenterPoint.Y - pitcherPlateHeight / 2);

                canvas.DrawRect(pitcherPlateX, pitcherPlateY, pitcherPlateWidth, pitcherPlateHeight, paint);
                canvas.DrawRect(pitcherPlateX, pitcherPlateY, pitcherPlateWidth, pitcherPlateHeight, strokePaint);
            }

            // ベース
            using (var paint = SkiaSharpHelper.CreateSKPaint(SKColors.White))
            using (var strokePaint = SkiaSharpHelper.CreateSKPaint(Color.Black.ToSKColor(), SKPaintStyle.Stroke))
            {
                // Each base is a diamond 16 pixels across with one corner on its control point:
                // home extends upward, first to the left, second downward and third to the right.
                var homeBase = UIUtility.GetControlPoint(Constants.PointHomeBase).ToSKPoint();
                var homeBasePath = new SKPath();
                homeBasePath.MoveTo(homeBase);
                homeBasePath.LineTo(homeBase.X + 8, homeBase.Y - 8);
                homeBasePath.LineTo(homeBase.X, homeBase.Y - 16);
                homeBasePath.LineTo(homeBase.X - 8, homeBase.Y - 8);
                homeBasePath.LineTo(homeBase);
                canvas.DrawPath(homeBasePath, paint);
                canvas.DrawPath(homeBasePath, strokePaint);

                var firstBase = UIUtility.GetControlPoint(Constants.PointFirstBase).ToSKPoint();
                var firstBasePath = new SKPath();
                firstBasePath.MoveTo(firstBase);
                firstBasePath.LineTo(firstBase.X - 8, firstBase.Y - 8);
                firstBasePath.LineTo(firstBase.X - 16, firstBase.Y);
                firstBasePath.LineTo(firstBase.X - 8, firstBase.Y + 8);
                firstBasePath.LineTo(firstBase);
                canvas.DrawPath(firstBasePath, paint);
                canvas.DrawPath(firstBasePath, strokePaint);

                var secondBase = UIUtility.GetControlPoint(Constants.PointSecondBase).ToSKPoint();
                var secondBasePath = new SKPath();
                secondBasePath.MoveTo(secondBase);
                secondBasePath.LineTo(secondBase.X - 8, secondBase.Y + 8);
                secondBasePath.LineTo(secondBase.X, secondBase.Y + 16);
                secondBasePath.LineTo(secondBase.X + 8, secondBase.Y + 8);
                secondBasePath.LineTo(secondBase);
                canvas.DrawPath(secondBasePath, paint);
                canvas.DrawPath(secondBasePath, strokePaint);

                var thirdBase = UIUtility.GetControlPoint(Constants.PointThirdBase).ToSKPoint();
                var thirdBasePath = new SKPath();
                thirdBasePath.MoveTo(thirdBase);
                thirdBasePath.LineTo(thirdBase.X + 8, thirdBase.Y + 8);
                thirdBasePath.LineTo(thirdBase.X + 16, thirdBase.Y);
                thirdBasePath.LineTo(thirdBase.X + 8, thirdBase.Y - 8);
                thirdBasePath.LineTo(thirdBase);
                canvas.DrawPath(thirdBasePath, paint);
                canvas.DrawPath(thirdBasePath, strokePaint);
            }

            // ベースから外野フェンスへの線
            using (var paint = SkiaSharpHelper.CreateSKPaint(SKColors.White, SKPaintStyle.Stroke, 2))
            {
                // Two-pixel white lines run from home plate to the right and left fence points.
                canvas.DrawLine(
                    UIUtility.GetControlPoint(Constants.PointHomeBase).ToSKPoint(),
                    UIUtility.GetControlPoint(Constants.RightFencePoint).ToSKPoint(),
                    paint);
                canvas.DrawLine(
                    UIUtility.GetControlPoint(Constants.PointHomeBase).ToSKPoint(),
                    UIUtility.GetControlPoint(Constants.LeftFencePoint).ToSKPoint(),
                    paint);
            }
        }

        /// <summary>
        /// 枠キャンバスビュー描画時
        /// </summary>
        void FrameCanvasView_OnPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            var info = e.Info;
            var canvas = e.Surface.Canvas;
            // Fills with the colour of the application resource DefaultBackgroundColor.
            using (var paint = SkiaSharpHelper.CreateSKPaint(((Color)Application.Current.Resources["DefaultBackgroundColor"]).ToSKColor()))
            {
                var path = new SKPath();
                // EvenOdd fills only the area inside one rectangle and outside the other, so the
                // inner rectangle becomes a hole and the paint forms a frame.
                path.FillType = SKPathFillType.EvenOdd;
                
                // Outer rectangle: the screen size plus OutsideMargin on every side.
                var rect1 = new SKRect(0, 0, (float)(UIConstants.ViewWidth + (OutsideMargin * 2)), (float)(UIConstants.ViewHeight + (OutsideMargin * 2)));
                path.AddRect(rect1);

                // The hole starts at OutsideMargin minus half the screen size; if ViewWidth were
                // 360, its left edge would be at 400 - 180 = 220. Its size comes from
                // OriginalViewWidth and OriginalViewHeight, not from the current view size.
                var leftTopX = OutsideMargin - (float)UIConstants.ViewWidth / 2;
                var leftTopY = OutsideMargin - (float)UIConstants.ViewHeight / 2;
                var w = (float)UIConstants.OriginalViewWidth;
                var h = (float)UIConstants.OriginalViewHeight;
                var rect2 = new SKRect(leftTopX, leftTopY, leftTopX + w, leftTopY + h);
                path.AddRect(rect2);

                canvas.DrawPath(path, paint);
            }
        }
    }
}
