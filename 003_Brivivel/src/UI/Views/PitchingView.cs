/*
 * Runs the on-screen sequence for each pitch in the pitching view. ExecuteBeforePitchingAnimation
 * shows, in order, the high-speed-mode banner, the turning-point banner, substitution notices and
 * the dream face cut-in, and finally calls ShowMissionControl to set up the batting or pitching
 * mission buttons for the user. ExecuteAnimationInternal then plays the pitch itself: it works out
 * target points from the batter's box and the pitcher's throwing hand, moves the ball and catcher,
 * shows the swing or bunt pose, then the impact effect or the count call, and any cut-in.
 * WaitAsync shares the _CancelAnimation flag, so setting that flag cuts the banner waits short.
 * _PreviousBatter and _PreviousPitcherForUser carry over from one pitch to the next so that
 * changes of batter or pitcher can be detected.
 */
using AudioLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

using Common;

using Brivivel.Resources.Strings;
using Brivivel.UI.Controls;
using Brivivel.UI.ViewManagement;
using Brivivel.Utilities;

using Model;
using Model.Game.Data;
using Model.Game.Enum;
using Model.PlayerData;
using Model.PlayerData.Enum;

using OGUtility = Brivivel.Utilities.UIUtility;

namespace Brivivel.UI.Views
{
    public partial class PitchingView : IView
    {
        #region private methods

        /// <summary>
        /// 各アニメーション開始前の表示を行う
        /// </summary>
        private async Task ShowMissionControl()
        {
            // The mission controls are set up only when the game manager asks for a mission.
            // Otherwise the view just shows the cancel hint and waits one pitching interval.
            if (_GameManager.NeedSettingMission)
            {
                // The true branch is the user team batting: it shows the batter mission and
                // target-ball grids. The false branch is the user team fielding: it shows the
                // pitcher mission and defense shift grids.
                if (GameData.UserTeamOffenseOrDefense)
                {
                    _BatterMissionGrid.IsVisible = true;
                    _TargetBallGrid.IsVisible = true;
                    _PitcherMissionGrid.IsVisible = false;
                    _DefenseShiftGrid.IsVisible = false;

                    // && binds tighter than ||, so a steal is offered when the lead runner has an
                    // empty base ahead. With runners on first and second and third empty, the
                    // first clause holds. With the bases loaded, or a lone runner on third, both
                    // clauses fail.
                    _StealButton.IsEnabledForUserControl = GameData.ThirdRunnerMember == null && GameData.SecondRunnerMember != null ||
                                                           GameData.SecondRunnerMember == null && GameData.FirstRunnerMember != null;

                    if (_StealButton.IsEnabledForUserControl)
                    {
                        // The judge text from RunnerTactics is appended straight after the steal
                        // label, with no separator.
                        var judeBalls = Model.Game.Data.RunnerTactics.GetStealJudgeString(GameData);
                        _StealButton.Text = "盗塁" + judeBalls;

                        // A second line is added when RunnerTactics reports that the steal
                        // judgment is about to change within a few pitches.
                        if (Model.Game.Data.RunnerTactics.GetStealJudgeTypeChangeNearFuture(GameData))
                        {
                            _StealButton.Text = _StealButton.Text + Environment.NewLine + "[数球後に確率アップ]";
                        }
                    }
                    else
                    {
                        _StealButton.Text = "盗塁";
                    }

                    // The same button is relabelled "right-side hitting" when GameData allows it,
                    // and the roll-it label is used otherwise.
                    if (GameData.EnableRightBatting)
                    {
                        _RollBallButton.Text = "右打ち";
                    }
                    else
                    {
                        _RollBallButton.Text = "転がせ";
                    }

                    // Bunt and hit-and-run stay visible but are disabled when unavailable, while
                    // squeeze and gamble start are hidden instead. Hit-and-run needs at least one
                    // runner. Gamble start needs a runner on third with fewer than two outs.
                    _BuntButton.IsEnabledForUserControl = GameData.CanBunt;
                    _SqueezeButton.IsVisible = GameData.CanSqueeze;
                    _HitAndRunButton.IsEnabledForUserControl = GameData.AllRunnerMembers.Count > 0;
                    _GambleStartButton.IsVisible = GameData.ThirdRunnerMember != null && GameData.OutCount < 2;

                    if (GameData.CurrentBatter.Wisdom >= 14)
                    {
                        if (GameData.CanBunt)
                        {
                            if (!GameData.UnableBuntBySimulation) { _BuntButton.Text = "送りバント" + Environment.NewLine + "(たぶん成功)"; }
                            else { _BuntButton.Text = "送りバント" + Environment.NewLine + "(たぶん失敗)"; }
                        }
                        else
                        {
                            _BuntButton.Text = "送りバント";
                        }
                        if (GameData.CanSqueeze)
                        {
                            if (!GameData.UnableSqueezeBySimulation) { _SqueezeButton.Text = "スクイズ" + Environment.NewLine + "(たぶん成功)"; }
                            else { _SqueezeButton.Text = "スクイズ" + Environment.NewLine + "(たぶん失敗)"; }
                        }
                        if (!GameData.UnableSafetyBuntBySimulation) { _SafetyBuntButton.Text = "セーフティバント" + Environment.NewLine + "(たぶん成功)"; }
                        else { _SafetyBuntButton.Text = "セーフティバント" + Environment.NewLine + "(たぶん失敗)"; }
                    }
                    else
                    {
                        _BuntButton.Text = "送りバント";
                        _SqueezeButton.Text = "スクイズ";
                        _SafetyBuntButton.Text = "セーフティバント";
                    }

                    // ピッチャーが切り替わっていたらボールの狙い球をリセットする
                    if (GameData.CurrentPitcher != _PreviousPitcherForUser)
                    {
                        // The pitcher is stored here so that the target-ball checkboxes are
                        // cleared once per pitcher change, not on every pitch.
                        _PreviousPitcherForUser = GameData.CurrentPitcher;
                        _TargetSweetCourse.IsChecked = false;
                        _TargetFastBall.IsChecked = false;
                        _TargetBreakingBall.IsChecked = false;
                    }

                    UpdateDefenseShiftInfo();
                }
                else
                {
                    _BatterMissionGrid.IsVisible = false;
                    _TargetBallGrid.IsVisible = false;
                    _PitcherMissionGrid.IsVisible = true;
                    _DefenseShiftGrid.IsVisible = true;

                    // The shift is recomputed only when a new batter comes up. The three
                    // checkboxes are then copied from the game data that UpdateDefenseShift has
                    // just written.
                    if (GameData.CurrentBatter != _PreviousBatter)
                    {
                        _GameManager.UpdateDefenseShift(true);
                        // The flag is raised only while these checkboxes are being set from code.
                        // The finally block lowers it even if a setter throws.
                        _InFielderPositionUpdating = true;
                        try
                        {
                            _OutFielderDrawInCheck.IsChecked = _GameManager.GameData.OutFielderDrawIn;
                            // The infield draw-in box stays unchecked while bunt shift is on,
                            // because bunt shift has its own checkbox.
                            _InFielderDrawInCheck.IsChecked = _GameManager.GameData.InFielderDrawIn && !_GameManager.GameData.BuntShift;
                            _BuntShiftCheck.IsChecked = _GameManager.GameData.BuntShift;
                        }
                        finally
                        {
                            _InFielderPositionUpdating = false;
                        }
                    }

                    // The plain label is set first and the wisdom branch may overwrite it. Because
                    // the steal texts are assigned after the squeeze warning, a steal text
                    // replaces the squeeze warning when both apply.
                    _PitchOutButton.Text = "一球外す";

                    if (GameData.CurrentBatteryWisdom >= 10) // 智力10相当
                    {
                        if (!GameData.UnableSqueeze) { _PitchOutButton.Text = "一球外す" + Environment.NewLine + "(スクイズ警戒)"; }

                        // Both steal judges are read. The UI judge is what the user is meant to
                        // see, and the real judge refines the hint only in the SuccessIfFastBall
                        // case.
                        var realJuge = Model.Game.Data.RunnerTactics.GetRealStealJudgeType(GameData);
                        var uiJuge = Model.Game.Data.RunnerTactics.GetStealJudgeTypeForUI(GameData);

                        // When the UI judge is SuccessIfFastBall, the real judge decides between
                        // "can't stop it" and "watch for the steal". A UI judge of Success always
                        // reads "can't stop it".
                        if (uiJuge == Model.Game.Data.RunnerTactics.StealJudgeType.SuccessIfFastBall)
                        {
                            if (realJuge == Model.Game.Data.RunnerTactics.StealJudgeType.Success)
                            {
                                _PitchOutButton.Text = "一球外す" + Environment.NewLine + "(盗塁阻止は無理)";
                            }
                            else
                            {
                                _PitchOutButton.Text = "一球外す" + Environment.NewLine + "(盗塁を警戒)";
                            }
                        }
                        else if(uiJuge == Model.Game.Data.RunnerTactics.StealJudgeType.Success)
                        {
                            _PitchOutButton.Text = "一球外す" + Environment.NewLine + "(盗塁阻止は無理)";
                        }
                    }

                    // The gear change button appears once the pitcher's innings thrown reach the
                    // required constant. It is enabled only while uses remain and no gear change
                    // is already running. For example, with 2 uses left and no change in progress,
                    // it reads "(残り2回)" and can be pressed.
                    if (GameData.CurrentPitcher.Player.PitchingResult.ThrowInningForInning < Constants.GearChangeFirstRequiredInning) // 10回未満
                    {
                        _GearChangeButton.IsVisible = false;
                    }
                    else
                    {
                        _GearChangeButton.IsVisible = true;
                        _GearChangeButton.Text = $"ギアチェンジ{Environment.NewLine}(残り{GameData.CurrentPitcher.GearChangeRemainingCount}回)";
                        _GearChangeButton.IsEnabledForUserControl = GameData.CurrentPitcher.GearChangeRemainingCount > 0 && !GameData.IsGearChanging;
                    }
                }

                // This runs after both branches, so the shift labels match the data that may have
                // just been updated for a new batter.
                UpdateDefenseShiftInfo();

                // While waiting for the user's choice, the time button is shown and the cancel
                // hint is hidden. The steal-check button appears only when runners are on base.
                _TimeButton.IsVisible = true;
                _CancelInfo.IsVisible = false;
                _StealCheckButton.IsVisible = GameData.AllRunnerMembers.Count > 0;

                // The captain power-up is offered only when the user team has a captain and the
                // side now playing has not used it yet this game.
                if (GameData.UserTeamSetting.CurrentCaptainMember != null)
                {
                    if (GameData.UserTeamOffenseOrDefense)
                    {
                        _CaptainPowerUpButton.IsVisible = !GameData.UseCaptainPowerUpByOffenseTeam;
                    }
                    else
                    {
                        _CaptainPowerUpButton.IsVisible = !GameData.UseCaptainPowerUpByDefenseTeam;
                    }
                }
                else
                {
                    _CaptainPowerUpButton.IsVisible = false;
                }

                // The tutorial start message fires only for the first batter in the top of the
                // first inning. It moves TutorialOffenseIndex from 0 to 1, so it cannot show
                // again.
                if (GameData.IsTutorialGame && GameData.TutorialOffenseIndex == 0 && GameData.CurrentInning == 1 && GameData.IsCurrentInningTop && GameData.CurrentBattingOrder == 1)
                {
                    await Task.Delay(100);
                    GameData.TutorialOffenseIndex = 1;
                    UIUtility.ShowMessageWindow(AppResources.PitchingView_StartTutorial, "");
                }
            }
            else
            {
                // Without a mission, only the shift labels and cancel hint are refreshed, and the
                // pitch proceeds after the fixed interval.
                UpdateDefenseShiftInfo();
                _CancelInfo.IsVisible = true;
                await Task.Delay(UIConstants.PitchingIntervalSpan);
            }

            // When the game has no user team, every user-facing control is hidden, whatever the
            // branches above set.
            if (!GameData.ExistUserTeam)
            {
                _TimeButton.IsVisible = false;
                _CancelInfo.IsVisible = false;
                _StealCheckButton.IsVisible = false;
                _CaptainPowerUpButton.IsVisible = false;
                _DebugButton.IsVisible = false;
            }

            // These are stored after the comparisons above, so the next call can detect a change
            // of batter or inning.
            _PreviousBatter = GameData.CurrentBatter;
            _PreviousInningInfo = GameData.CurrentInningInfo;
        }

        /// <summary>
        /// The infield label text picks bunt shift over draw-in, but its visibility depends only on
        /// InFielderDrawIn. So the bunt-shift text shows only when InFielderDrawIn is also true.
        /// </summary>
        private void UpdateDefenseShiftInfo()
        {
            _InFielderShiftInfo.Text = _GameManager.GameData.BuntShift ? "ﾊﾞﾝﾄｼﾌﾄ" : "内野前進";
            _InFielderShiftInfo.IsVisible = _GameManager.GameData.InFielderDrawIn;
            _OutFielderShiftInfo.IsVisible = _GameManager.GameData.OutFielderDrawIn;
        }

        /// <summary>
        /// アニメーション的要素だけ、解放＆新動的インスタンス作成
        /// </summary>
        private void InitializeAnimationElements()
        {
            {
                // The index is taken before removal, and the new ball is inserted at that same
                // index. This keeps its drawing order among the canvas children, and the fixed
                // bounds put it back at the pitching start position.
                var index = _MainCanvas.Children.IndexOf(_Ball);
                _MainCanvas.Children.Remove(_Ball);
                _Ball = new ImageControl
                {
                    Source = "ball.png",
                    ImageWidthRequest = 40,
                    ImageHeightRequest = 40
                };
                _MainCanvas.Children.Insert(index, _Ball);
                AbsoluteLayout.SetLayoutBounds(_Ball, new Rectangle(352, 258, 40, 40));
            }
            {
                // The catcher is rebuilt the same way, because a pitch-out moves it with
                // MoveControl during the animation. It returns to its home bounds here.
                var index = _MainCanvas.Children.IndexOf(_Catcher);
                _MainCanvas.Children.Remove(_Catcher);
                _Catcher = new PlayerImage
                {
                    Magnification = 2,
                };
                _MainCanvas.Children.Insert(index, _Catcher);
                AbsoluteLayout.SetLayoutBounds(_Catcher, new Rectangle(370, 27, 96, 96));
            }
        }

        /// <summary>
        /// A highlighted button gets a blue border of width 2. UpdateDefaultButton restores a gray
        /// border of width 1.
        /// </summary>
        private void UpdateEffectiveButton(Button button)
        {
            button.BorderColor = Color.Blue;
            button.BorderWidth = 2;
        }

        private void UpdateDefaultButton(Button button)
        {
            button.BorderColor = Color.Gray;
            button.BorderWidth = 1;
        }

        /// <summary>
        /// 投球アニメーション直前の演出を実行
        /// </summary>
        private async Task ExecuteBeforePitchingAnimation()
        {
            // The flag is cleared at once, so the banner shows only once per request. The fade
            // runs only if the banner is still visible after the wait, and the banner is hidden
            // afterwards either way.
            if (_ShowTextByHighSpeedMode)
            {
                _ShowTextByHighSpeedMode = false;
                _HighSpeedModeBorder.IsVisible = true;
                _HighSpeedModeBorder.Opacity = 1;
                await WaitAsync(UIConstants.ShowHighSpeedModeChangeTextAnimationSpan);
                if (_HighSpeedModeBorder.IsVisible)
                {
                    var duration = OGUtility.FadeOutControl(_HighSpeedModeBorder, UIConstants.FadeOutAnimationSpan);
                    await WaitAsync(duration);
                }
                _HighSpeedModeBorder.IsVisible = false;
                // Games with no user team wait an extra span after the banner.
                if (!GameData.ExistUserTeam) { await Task.Delay(UIConstants.UserKoshienViewChangeWaitSpan); }
            }
            // The turning-point banner is hidden before each pitch. _IsTurningPointMode makes it
            // appear only on entering a turning point, not on every pitch while one lasts, and the
            // flag resets once the turning point ends.
            _TurningPointInfo.IsVisible = false;
            _TurningPointInfoBack.IsVisible = false;
            if (_GameManager.IsTurningPoint)
            {
                if (!_IsTurningPointMode)
                {
                    _IsTurningPointMode = true;
                    // With a score delta of 0 the first word is "勝ち越しの", otherwise "逆転の". The
                    // second word is "チャンス" when the user bats or there is no user team, and "ピンチ"
                    // when the user fields.
                    var positiveText = GameData.RunScoreDeltaForAttackTeam == 0 ? "勝ち越しの" : "逆転の";
                    var negativeText = GameData.ExistUserTeam ? GameData.UserTeamOffenseOrDefense ? "チャンス" : "ピンチ" : "チャンス";
                    _TurningPointInfo.Text = positiveText + negativeText;
                    _TurningPointInfo.IsVisible = true;
                    _TurningPointInfoBack.IsVisible = true;
                    SoundManager.PlayEffect(SoundEffectKind.TurningPoint);
                    SoundManager.PlayBGM(SoundBGMKind.Tension);

                    var duration = UIConstants.ShowLongTextAnimationSpan;
                    OGUtility.ShowControl(_TurningPointInfoBack, duration, 0.8);
                    OGUtility.ShowControl(_TurningPointInfo, duration);
                    await WaitAsync(duration);
                }
            }
            else
            {
                _IsTurningPointMode = false;
            }

            // 代打の表示
            if (GameData.CurrentBatter.ChangedOffense)
            {
                // Notices appear in a fixed order: pinch hitter, pinch runners from first to third
                // base, relief pitcher, then other defensive changes. ShowTextForMidWay skips
                // anyone already announced this inning.
                await ShowTextForMidWay(GameData.CurrentBatter, ChangeKind.PinchHitter);
            }

            // 代走の表示
            if (GameData.FirstRunnerMember != null && GameData.FirstRunnerMember.ChangedOffense)
            {
                await ShowTextForMidWay(GameData.FirstRunnerMember, ChangeKind.PinchRunner);
            }
            if (GameData.SecondRunnerMember != null && GameData.SecondRunnerMember.ChangedOffense)
            {
                await ShowTextForMidWay(GameData.SecondRunnerMember, ChangeKind.PinchRunner);
            }
            if (GameData.ThirdRunnerMember != null && GameData.ThirdRunnerMember.ChangedOffense)
            {
                await ShowTextForMidWay(GameData.ThirdRunnerMember, ChangeKind.PinchRunner);
            }

            if (GameData.CurrentPitcher.IsRelief)
            {
                await ShowTextForMidWay(GameData.CurrentPitcher, ChangeKind.Relief);
            }

            // 代守備（投手以外）の表示
            if (GameData.CurrentDefenseTeam.CurrentPlayingMembers.Any(m => m.ChangedDefense && !m.IsCurrentPitcher))
            {
                foreach (var member in GameData.CurrentDefenseTeam.CurrentPlayingMembers.Where(m => m.ChangedDefense && !m.IsCurrentPitcher))
                {
                    await ShowTextForMidWay(member, ChangeKind.PinchDefender);
                }
            }

            // The mission controls come last, after every banner and cut-in has finished.
            await ShowFaceCutInForBatter();

            await ShowMissionControl();
        }

        /// <summary>
        /// 指定した時間だけ待機
        /// </summary>
        /// <param name="duration"></param>
        private async Task WaitAsync(TimeSpan duration)
        {
            // The cancel flag is cleared on entry, so a cancel set before the call does not carry
            // over. The loop checks every 50 ms, so it can overrun the duration by up to about one
            // check, and it ends early once _CancelAnimation becomes true.
            _CancelAnimation = false;
            var starTime = DateTime.Now;
            while (!_CancelAnimation && DateTime.Now - starTime < duration)
            {
                await Task.Delay(50);
            }
        }

        /// <summary>
        /// 打者の場合の表示を行う
        /// </summary>
        private async Task ShowFaceCutInForBatter(bool immediately = true)
        {
            var tutorial = false;
            // In the tutorial, the first turning point while the user bats turns the batter into a
            // Loved_Simple dream batter. The dream tutorial message then follows the cut-in.
            if (GameData.IsTutorialGame && GameData.TutorialOffenseIndex <= 1)
            {
                // In a tutorial game with TutorialOffenseIndex at 0 or 1, the first turning-point
                // condition while the user bats makes the batter a Loved_Simple dream batter. It
                // advances the index to 2 so this happens once.
                if (GameData.IsTurningPointCondition)
                {
                    if (GameData.UserTeamOffenseOrDefense)
                    {
                        GameData.CurrentBatter.Player.DreamKind = DreamKind.Loved_Simple;
                        GameData.TutorialOffenseIndex = 2;
                        tutorial = true;
                    }
                }
            }

            // No cut-in runs when the batter is not a dream-offset batter, or when the cut-in was
            // already shown for this batter.
            if (!GameData.IsDreamOffsetBatter || _ShownFaceCutInWhenCurrentBatter) { return; }

            // The cut-in control returns how long to wait. The shown flag is set only after that
            // wait.
            await Task.Delay(_FaceCutInControl.Execute(GameData.CurrentBatter, FaceCutInControl.CutInKind.Dream));
            _ShownFaceCutInWhenCurrentBatter = true;
            if (tutorial) { UIUtility.ShowMessageWindow(AppResources.PitchingView_DreamTutorial, ""); }
        }

        /// <summary>
        /// 代打などのメンバー交代の表示を行う
        /// </summary>
        private async Task ShowTextForMidWay(GameMember member, ChangeKind kind)
        {
            // The member is recorded before the notice is shown, so a later call for the same
            // member in this inning returns at once, even if this wait is cancelled.
            if (_GameManager.CurrentInningMidwayShowMember.Contains(member)) { return; }
            _GameManager.CurrentInningMidwayShowMember.Add(member);

            // The label comes from the string attribute on the ChangeKind value. The binding
            // context makes the bound controls show this member, and the ability panel switches to
            // pitcher abilities only for a relief change.
            _ChangeTextForMidWay.Text = ResourceStringEnumAttribute.GetStringValue(kind);
            _CanvasForMidWay.BindingContext = member;
            _MemberTextForMidWay.Text = member.Name;

            _MidWayAbility.IsPitcherAbility = kind == ChangeKind.Relief;
            var duration = OGUtility.ShowControl(_CanvasForMidWay, UIConstants.ShowLongTextAnimationSpan);

            await WaitAsync(duration);
        }

        /// <summary>
        /// アニメーションを実行する
        /// </summary>
        private async Task ExecuteAnimationInternal()
        {
            // カットインであることを示すBGMをここで変える場合はENABLE_LOGを使用してヒット判定のログが出るかをテストすること
            if (GameData.IsCutIn) { SoundManager.PlayBGM(SoundBGMKind.CutIn); }

            TimeSpan duration;
            // These horizontal offsets are set for a right-box batter. For a left-box batter they
            // are mirrored, and a left-handed pitcher adds a further shift. With a left-box batter
            // and a left-handed pitcher, ballXFixValue becomes 30 + 10 = 40 and
            // pitchOutXFixValueForCatcher becomes 60 + 15 = 75.
            var strikeXFixValue = -23d;
            var pitchOutXFixValue = -50d;
            var leftThrowXFixValueForCatcher = GameData.CurrentPitcher.Player.IsLeftThrow ? 10 : 0;

            var ballXFixValue = -30d;
            var pitchOutXFixValueForCatcher = -60d;
            var deadBallXFixValue = 50;

            if (GameData.CurrentBatter.Player.IsLeftBox)
            {
                strikeXFixValue *= -1;
                pitchOutXFixValue *= -1;
                ballXFixValue *= -1;
                pitchOutXFixValueForCatcher *= -1;
                deadBallXFixValue *= -1;
                if (GameData.CurrentPitcher.Player.IsLeftThrow)
                {
                    ballXFixValue += 10;
                    pitchOutXFixValueForCatcher += 15;
                }
            }

            // The impact points are derived from _ImpactPointForStrike and the catch points from
            // _CatcherPoint. The dead-ball point uses the impact point, so the ball ends beside
            // the batter.
            _ImpactPointForBall = new Point(_ImpactPointForStrike.X + strikeXFixValue, _ImpactPointForStrike.Y);
            _ImpactPointForPitchOut = new Point(_ImpactPointForStrike.X + pitchOutXFixValue, _ImpactPointForStrike.Y);
            _CatchPointForStrike = new Point(_CatcherPoint.X + leftThrowXFixValueForCatcher, _CatcherPoint.Y); // 投球アニメーションにおいて、このポイントに届くようにしている
            _CatchPointForBall = new Point(_CatchPointForStrike.X + ballXFixValue, _CatchPointForStrike.Y);
            _CatchPointForPitchOut = new Point(_CatchPointForStrike.X + pitchOutXFixValueForCatcher, _CatchPointForStrike.Y);
            _CatchPointForDeadBall = new Point(_ImpactPointForStrike.X + deadBallXFixValue, _ImpactPointForStrike.Y); // 打者からX軸で遠ざかってもらうポイント

            // This span times both the mistake marks and the runner-start notice below.
            duration = GetAnimationTimeSpan();

            // 誤り表示
            if (GameData.LatestPitchingBallResult.PitchingBallData.MistakeLevel != 0)
            {
                // Only the magnitude sets the marks: 1 gives "!", 2 gives "!!", and 3 or more
                // gives "!!!". The sign picks the colour, with positive levels using
                // s_MistakeInColor and negative ones s_MistakeOutColor.
                var levelOfMistake = Math.Abs(GameData.LatestPitchingBallResult.PitchingBallData.MistakeLevel);
                switch (levelOfMistake)
                {
                    case 1:
                        _PitcherMistakeInfo.Text = "!";
                        _CatcherMistakeInfo.Text = "!";
                        break;
                    case 2:
                        _PitcherMistakeInfo.Text = "!!";
                        _CatcherMistakeInfo.Text = "!!";
                        break;
                    case 3:
                    default:
                        _PitcherMistakeInfo.Text = "!!!";
                        _CatcherMistakeInfo.Text = "!!!";
                        break;
                }
                var mistakeColor = GameData.LatestPitchingBallResult.PitchingBallData.MistakeLevel > 0 ? s_MistakeInColor : s_MistakeOutColor;
                _PitcherMistakeInfo.TextColor = mistakeColor;
                _CatcherMistakeInfo.TextColor = mistakeColor;
                OGUtility.ShowControl(_PitcherMistakeInfo, duration);
                OGUtility.ShowControl(_CatcherMistakeInfo, duration);
                OGUtility.ShowControl(_CatcherMistakeInfoImage, duration);
            }

            // 走出表示
            if (GameData.LatestPitchingBallResult.AnyRunnerSteal)
            {
                // When a runner goes, the notice names hit-and-run or squeeze from the batter's
                // swing kind, and names a steal otherwise.
                if (GameData.CurrentBattingSwingData.BattingSwingKind == BattingSwingKind.HitAndRun)
                {
                    _RunnerStartInfo.Text = $"エンドラン!?";
                }
                else if (GameData.CurrentBattingSwingData.BattingSwingKind == BattingSwingKind.Squeeze)
                {
                    _RunnerStartInfo.Text = $"スクイズ!?";
                }
                else
                {
                    _RunnerStartInfo.Text = $"盗塁!?";
                }

                OGUtility.ShowControl(_RunnerStartInfo, duration);
                OGUtility.ShowControl(_RunnerStartInfoImage, duration);
            }

            // ボールを移動
            Point ballGoalPoint;
            // A strike course aims at the strike impact point if the ball is batted, and at the
            // catch point otherwise. Scant and normal balls use the ball points. Any other course
            // uses the dead-ball point on a dead ball, and the pitch-out points otherwise.
            if (GameData.LatestPitchingBallResult.PitchingBallData.PitchingCourse.IsStrike())
            {
                ballGoalPoint = GameData.LatestPitchingBallResult.PitchingBallResultKind == PitchingBallResultKind.BattingBall ? _ImpactPointForStrike : _CatchPointForStrike;
            }
            else if (GameData.LatestPitchingBallResult.PitchingBallData.PitchingCourse == PitchingCourse.ScantBall ||
                     GameData.LatestPitchingBallResult.PitchingBallData.PitchingCourse == PitchingCourse.NormalBall)
            {
                ballGoalPoint = GameData.LatestPitchingBallResult.PitchingBallResultKind == PitchingBallResultKind.BattingBall ? _ImpactPointForBall : _CatchPointForBall;
            }
            else
            {
                if (GameData.LatestBattingResult == BattingResultKind.DeadBall)
                {
                    ballGoalPoint = _CatchPointForDeadBall;
                }
                else
                {
                    ballGoalPoint = GameData.LatestPitchingBallResult.PitchingBallResultKind == PitchingBallResultKind.BattingBall ? _ImpactPointForPitchOut : _CatchPointForPitchOut;
                }
            }

            TimeSpan ballDuration;
            // A batted ball travels over BattingStartSpan and other pitches over
            // PitchingBallAnimationSpan. MoveBall returns the span it actually used, which all
            // later timing follows.
            if (GameData.LatestPitchingBallResult.PitchingBallResultKind == PitchingBallResultKind.BattingBall)
            {
                ballDuration = MoveBall(ballGoalPoint, UIConstants.BattingStartSpan);
                SoundManager.PlayEffect(GameData.IsCutIn ? SoundEffectKind.BattingSpecial : SoundEffectKind.Batting);
            }
            else
            {
                ballDuration = MoveBall(ballGoalPoint, UIConstants.PitchingBallAnimationSpan);
            }

            // キャッチャーの位置も動かす
            if (GameData.LatestPitchingBallResult.PitchingBallData.PitchingCourse.IsPitchOutOrWildPitch() &&
                GameData.LatestBattingResult != BattingResultKind.DeadBall)
            {
                // On a pitch-out or wild pitch, except a dead ball, the catcher slides to the
                // pitch-out catch point over the same span as the ball.
                MoveControl(_CatchPointForPitchOut, _Catcher, ballDuration);
            }

            if (GameData.CurrentBattingBunt)
            {
                // 同じ時間だけ、表示
                var image = GameData.CurrentBatter.Player.IsLeftBox ? _LeftBunt : _RightBunt;
                if (GameData.LatestPitchingBallResult.PitchingBallResultKind == PitchingBallResultKind.Ball ||
                    GameData.LatestPitchingBallResult.PitchingBallResultKind == PitchingBallResultKind.NoSwingStrike)
                {
                    // When the bunt attempt misses, the pose lasts only the batter's start
                    // fraction of the flight, ballDuration × BattingStartSpan ÷
                    // PitchingBallAnimationSpan. If those were 1000 ms, 600 ms and 1000 ms, the
                    // pose would last 600 ms.
                    var realPitchingBallSpanForMiss = new TimeSpan(ballDuration.Ticks * UIConstants.BattingStartSpan.Ticks / UIConstants.PitchingBallAnimationSpan.Ticks);
                    OGUtility.ShowControl(image, realPitchingBallSpanForMiss);
                }
                else
                {
                    OGUtility.ShowControl(image, ballDuration + UIConstants.SwingAnimationSpan);
                }

                // ここで待たないと、ヒット系の結果が発生した時に、無駄に待つことになり遅く感じる
                await Task.Delay(ballDuration);
            }
            else if (GameData.LatestPitchingBallResult.PitchingBallResultKind == PitchingBallResultKind.BattingBall ||
                     GameData.LatestPitchingBallResult.PitchingBallResultKind == PitchingBallResultKind.SwingMiss)
            {
                // The swing sound plays for both batted balls and misses, except during a cut-in.
                if (!GameData.IsCutIn)
                {
                    SoundManager.PlayEffect(SoundEffectKind.SwingMiss);
                }

                // 指定した時間だけ待ってから、スイングアニメーションを行う
                var swingStartDuration = ballDuration;
                // A batted ball already flew over BattingStartSpan, so the swing starts when it
                // arrives. A miss starts the swing at the scaled fraction and then waits out the
                // rest, so both cases take ballDuration in total.
                if (GameData.LatestPitchingBallResult.PitchingBallResultKind != PitchingBallResultKind.BattingBall)
                {
                    // 打者がスイングを開始する時間だけ、待つ
                    swingStartDuration = new TimeSpan(ballDuration.Ticks * UIConstants.BattingStartSpan.Ticks / UIConstants.PitchingBallAnimationSpan.Ticks);
                }

                await Task.Delay(swingStartDuration);
                var image = !GameData.CurrentBatter.Player.IsLeftBox ? _RightSwing : _LeftSwing;
                OGUtility.FadeOutControl(image, UIConstants.SwingAnimationSpan);

                // 残りの時間（スイング開始〜投球完了までのラグ）待つ
                if (GameData.LatestPitchingBallResult.PitchingBallResultKind != PitchingBallResultKind.BattingBall)
                {
                    await Task.Delay(ballDuration - swingStartDuration);
                }
            }
            else
            {
                await Task.Delay(ballDuration);
            }

            // インパクトありの場合、インパクトエフェクトの表示
            if (GameData.LatestPitchingBallResult.PitchingBallResultKind == PitchingBallResultKind.BattingBall)
            {
                // The impact effect grows from the ball's goal point. The 100 ms pause is the only
                // wait on this path.
                OGUtility.ExpandControl(_ImpactEffect, UIConstants.FadeOutAnimationSpan, ballGoalPoint, 40, 300);
                await Task.Delay(100);
            }
            else
            {
                // For unbatted pitches, the pitch type and course texts are shown along with the
                // umpire's call. Swing miss and called strike say strike, and the sound switches
                // to Strike2 once StrikeCount reaches 3. A dead ball shows "ボール" without the ball
                // sound, and any other result kind throws.
                _BallInfo1.Text = GameData.LatestPitchingBallResult.PitchingBallData.PitchingBallInfo;
                _BallInfo2.Text = GameData.LatestPitchingBallResult.PitchingBallData.PitchingCourseInfo;
                OGUtility.ShowControl(_BallInfo1, UIConstants.ShowTextAnimationSpan);
                OGUtility.ShowControl(_BallInfo2, UIConstants.ShowTextAnimationSpan);

                if (GameData.LatestPitchingBallResult.PitchingBallResultKind == PitchingBallResultKind.SwingMiss ||
                    GameData.LatestPitchingBallResult.PitchingBallResultKind == PitchingBallResultKind.NoSwingStrike)
                {
                    ShowCountCallText("ストライク");
                    SoundManager.PlayEffect(GameData.StrikeCount < 3 ? SoundEffectKind.Strike1 : SoundEffectKind.Strike2);
                }
                else if (GameData.LatestPitchingBallResult.PitchingBallResultKind == PitchingBallResultKind.Ball)
                {
                    ShowCountCallText("ボール");
                    SoundManager.PlayEffect(SoundEffectKind.Ball);
                }
                else if (GameData.LatestPitchingBallResult.PitchingBallResultKind == PitchingBallResultKind.DeadBall)
                {
                    ShowCountCallText("ボール");
                }
                else
                {
                    throw new Exception("Invalid ResultKind");
                }

                // The catching sound plays for every unbatted pitch, including dead balls.
                SoundManager.PlayEffect(SoundEffectKind.Catching);
                await Task.Delay(UIConstants.ShowTextAnimationSpan);
            }

            // カットインの表示
            if (GameData.IsCutIn)
            {
                _CutInControl.Initialize(GameData.CurrentBatter);    // 事前に初期化する必要がある（寸劇開始前に）
                // ShowControl returns the display span, and the cut-in is reset only after that
                // span has been waited out.
                await Task.Delay(OGUtility.ShowControl(_CutInControl, UIConstants.CutInAnimationSpan));
                _CutInControl.Reset();
            }

            // 打席終了時のアニメーション処理（暫定対応。X秒が表示されている間、待たせるようにしている）
            if (_GameManager.IsEndBatter)
            {
                // When the batter's plate appearance ends, the end-of-batter animation runs and
                // its returned span is awaited before this method returns.
                await Task.Delay(ExecuteAnimationAfterEndBatter());
            }
        }
        #endregion
    }
}
