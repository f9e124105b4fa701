/*
 * Turns one batting mission kind into changes on a shared BattingSwingData for the current pitch.
 * GetSwingData reads several inputs: the batter's perceived course, the pitch kind and value from
 * PitchingBallData, and the count, outs, runners and abilities from GameData. From these it sets
 * the swing flag, swing kind, target flags and runner starts. Each case writes only some fields
 * and leaves the rest as earlier missions set them. So the caller passes one object through a list
 * of missions, and the result depends on the order they run in, which Priority supplies from the
 * kind's enum value.
 */
using Common;
using Model.Game.Enum;

using System;
namespace Model.Game.Data
{
    /// <summary>
    /// 打撃ミッション
    /// </summary>
    public class BattingMission
    {
        /// <summary>
        /// The kind is fixed once constructed because its setter is private, so Priority cannot
        /// change for a mission after it is created.
        /// </summary>
        public BattingMission(BattingMissionKind battingMissionKind)
        {
            BattingMissionKind = battingMissionKind;
        }

        /// <summary>
        /// 打撃ミッション種別
        /// </summary>
        public BattingMissionKind BattingMissionKind { get; private set; }

        /// <summary>
        /// 優先度
        /// </summary>
        public int Priority { get { return (int)BattingMissionKind; } }

        /// <summary>
        /// 打撃ミッションに合わせてスイングデータを取得する
        /// </summary>
        /// <param name="ballData"></param>
        /// <param name="gameData"></param>
        /// <param name="swingData"></param>
        /// <returns></returns>
        public BattingSwingData GetSwingData(PitchingBallData ballData, GameData gameData, BattingSwingData swingData)
        {
            // A case whose condition is unmet reaches break without touching swingData, so the
            // decision made by earlier missions stays. Most checks test
            // PitchingCourseByBattingEye, the course as the batter sees it; only CutScantBall also
            // looks at the actual PitchingCourse.
            switch (BattingMissionKind)
            {
                // トライ＆フォローミッション
                case BattingMissionKind.SwingStrike:
                    // Sets IsSwing to false as well as true, so any swing choice made before this
                    // mission is replaced: swing exactly when the batter judges the pitch a
                    // strike, with a normal swing.
                    swingData.IsSwing = PitchingCourseHelper.IsStrike(ballData.PitchingCourseByBattingEye);
                    swingData.BattingSwingKind = BattingSwingKind.Normal;
                    break;
                case BattingMissionKind.RollBallByAbility:
                    // The ability-based swing kinds below are each gated by their own Unable flag
                    // on GameData; when the flag is set the swing kind is left as it was, and
                    // IsSwing is never touched by these cases.
                    if (!gameData.UnableRollBall)
                    {
                        swingData.BattingSwingKind = BattingSwingKind.RollBall;
                    }
                    break;
                case BattingMissionKind.RightBatting:
                    // Chosen only for a batter not in the left box, with no outs, exactly one
                    // runner and that runner on second, and Meet above Power; for example Meet 12
                    // and Power 10 qualifies, while Meet 10 and Power 10 does not.
                    if (!gameData.CurrentBatter.Player.IsLeftBox && gameData.OutCount == 0 &&
                        gameData.AllRunnerMembers.Count == 1 && gameData.SecondRunnerMember != null &&
                        gameData.CurrentBatter.Meet > gameData.CurrentBatter.Power)
                    {
                        swingData.BattingSwingKind = BattingSwingKind.RightBatting;
                    }
                    break;
                case BattingMissionKind.FullSwingByAbility:
                    if (!gameData.UnableFullSwing)
                    {
                        swingData.BattingSwingKind = BattingSwingKind.FullSwing;
                    }
                    break;
                case BattingMissionKind.SacrificeFly:
                    // A sacrifice fly is attempted by switching to a full swing; there is no
                    // separate sacrifice fly swing kind here.
                    if (!gameData.UnableSacrificeFly)
                    {
                        swingData.BattingSwingKind = BattingSwingKind.FullSwing;
                    }
                    break;
                case BattingMissionKind.GambleStart:
                    // Sets RollBall and GambleStart together; whether the batter swings still
                    // comes from other missions.
                    if (!gameData.UnableGamleStart)
                    {
                        swingData.BattingSwingKind = BattingSwingKind.RollBall;
                        swingData.GambleStart = true;
                    }
                    break;
                // オペレーションミッション
                case BattingMissionKind.NormalSwingByUser:
                    // User-chosen swing kinds override unconditionally and clear GambleStart so a
                    // gamble start left by an earlier mission does not carry over; they leave
                    // IsSwing to other missions.
                    swingData.BattingSwingKind = BattingSwingKind.Normal;
                    swingData.GambleStart = false;
                    break;
                case BattingMissionKind.FullSwingByUser:
                    swingData.BattingSwingKind = BattingSwingKind.FullSwing;
                    swingData.GambleStart = false;
                    break;
                case BattingMissionKind.RollBallByUser:
                    swingData.BattingSwingKind = BattingSwingKind.RollBall;
                    swingData.GambleStart = false;
                    // When right-side batting is available, the user's roll-ball choice is turned
                    // into RightBatting instead.
                    if (gameData.EnableRightBatting)
                    {
                        swingData.BattingSwingKind = BattingSwingKind.RightBatting;
                    }
                    break;
                case BattingMissionKind.GambleStartByUser:
                    swingData.BattingSwingKind = BattingSwingKind.RollBall;
                    swingData.GambleStart = true;
                    break;
                case BattingMissionKind.TargetSweetCourseByTwoStrike:
                    // Acts only on perceived strikes with fewer than two strikes: swings at Center
                    // or Sweet and takes the other strike courses. At two strikes or on a
                    // perceived ball nothing changes, so the earlier decision holds.
                    if (PitchingCourseHelper.IsStrike(ballData.PitchingCourseByBattingEye) && gameData.StrikeCount < 2)
                    {
                        if (ballData.PitchingCourseByBattingEye == PitchingCourse.Center ||
                            ballData.PitchingCourseByBattingEye == PitchingCourse.Sweet)
                        {
                            swingData.IsSwing = true;
                            swingData.IsTargetCourse = true;
                        }
                        else
                        {
                            swingData.IsSwing = false;
                        }
                    }
                    break;
                case BattingMissionKind.TargetStrongBall:
                    if (PitchingCourseHelper.IsStrike(ballData.PitchingCourseByBattingEye))
                    {
                        // The larger of these two ratings is treated as the pitcher's best pitch,
                        // both for the guess and for the weak-pitch margin below.
                        var fastValue = gameData.CurrentPitcherAbirity.Fastball;
                        var breakingValue = gameData.CurrentPitcherAbirity.Breakingball;
                        //速球と変化球の能力差が小さい場合は配球を読まないようにする
                        if (Math.Abs(fastValue - breakingValue) >= 4)
                        {
                            //相手投手の決め球を速球と予測する判定　(ここではTrueは速球を読んでいること)
                            var isDecideFastBall = fastValue > breakingValue;


                            // A battery wisdom under 6 flips the guess. Example: Fastball 12 and
                            // Breakingball 7 differ by 5, so the batter reads a fastball; with
                            // battery wisdom 5 the read becomes a breaking ball.
                            if (gameData.CurrentBatteryWisdom < 6)
                            {
                                isDecideFastBall = !isDecideFastBall;
                            }

                            // A pitch matching the read is swung at as the target kind. Otherwise
                            // it is still hit when its BallValue is at least 6 below the best
                            // rating, for example value 6 or less against a best of 12.
                            if (isDecideFastBall == ballData.IsFastBall)
                            {
                                swingData.IsSwing = true;
                                swingData.IsTargetBallKind = true;
                            }
                            else
                            {
                                // 投球力の高い方の球種
                                var bestValue = fastValue > breakingValue ? fastValue : breakingValue;

                                //狙い球でなくても決め球より大きく劣る球なら打ちにいく
                                if (ballData.BallValue <= bestValue - 6)
                                {
                                    swingData.IsSwing = true;
                                    swingData.IsTargetBallKind = false;
                                }
                                else
                                {
                                    // Against a pitch that is neither the read kind nor clearly
                                    // weaker, the batter waits until two strikes and then protects
                                    // with a cut swing; the same pattern recurs in the user target
                                    // cases below.
                                    if (gameData.StrikeCount < 2)
                                    {
                                        swingData.IsSwing = false;
                                    }
                                    else
                                    {
                                        swingData.IsSwing = true;
                                        swingData.BattingSwingKind = BattingSwingKind.Cut;
                                    }
                                }
                            }
                        }
                    }
                    break;
                case BattingMissionKind.TargetSweetAndFastOrBreakingBall:
                    // Applies only on a perceived strike and only when the batter's Wisdom exceeds
                    // MeetAndPower by 8 or more; for example Wisdom 18 with MeetAndPower 10
                    // qualifies. The ratings here come from CurrentPitcher.
                    if (PitchingCourseHelper.IsStrike(ballData.PitchingCourseByBattingEye) &&
                        gameData.CurrentBatter.Wisdom - gameData.CurrentBatter.MeetAndPower >= 8)
                    {
                        // 投球力の高い方の球種
                        var bestBallKind = gameData.CurrentPitcher.Fastball > gameData.CurrentPitcher.Breakingball;
                        // bestBallKind is true only when the fastball rating is strictly higher,
                        // so a tie reads as breaking ball; it is then flipped when battery wisdom
                        // is under 6. There is no minimum gap between the ratings in this case.
                        if (gameData.CurrentBatteryWisdom < 6)
                        {
                            bestBallKind = !bestBallKind;
                        }
                        // The checks run as a ladder, each leaving the switch with break on
                        // success: first a center or sweet pitch of the read kind, then a center
                        // or sweet pitch after the same kind has come two or more times in a row.
                        if (ballData.PitchingCourseByBattingEye == PitchingCourse.Center ||
                            ballData.PitchingCourseByBattingEye == PitchingCourse.Sweet)
                        {
                            if (ballData.IsFastBall == bestBallKind)
                            {
                                swingData.IsSwing = true;
                                swingData.IsTargetBallKind = true;
                                swingData.IsTargetCourse = true;
                                break;
                            }
                        }
                        // 同じ球種が続いている場合は甘いコースなら打ちにいく
                        if (ballData.PitchingCourseByBattingEye == PitchingCourse.Center ||
                            ballData.PitchingCourseByBattingEye == PitchingCourse.Sweet)
                        {
                            // Swings at a sweet pitch of the other kind once the pitcher has
                            // repeated a kind at least twice, marking the course but not the ball
                            // kind as targeted.
                            if (gameData.ContinueingSameBallCount >= 2)
                            {
                                swingData.IsSwing = true;
                                swingData.IsTargetBallKind = false;
                                swingData.IsTargetCourse = true;
                                break;
                            }
                        }
                        // At two strikes a pitch of the read kind is swung at even off the sweet
                        // spot; anything reaching the else branch is taken before two strikes and
                        // cut at two strikes.
                        if (gameData.StrikeCount == 2 && ballData.IsFastBall == bestBallKind)
                        {
                            swingData.IsSwing = true;
                            swingData.IsTargetBallKind = true;
                            swingData.IsTargetCourse = false;
                        }
                        else
                        {
                            if (gameData.StrikeCount < 2)
                            {
                                swingData.IsSwing = false;
                            }
                            else
                            {
                                swingData.IsSwing = true;
                                swingData.BattingSwingKind = BattingSwingKind.Cut;
                            }
                        }
                    }
                    break;
                // User狙い球
                case BattingMissionKind.TargetFastBallByUser:
                    // Any fastball in the perceived zone is swung at as the target. A breaking
                    // ball is still hit when its BallValue is at least 6 below the pitcher's
                    // Fastball rating, for example value 8 against Fastball 14; otherwise it is
                    // taken before two strikes and cut at two strikes.
                    if (PitchingCourseHelper.IsStrike(ballData.PitchingCourseByBattingEye))
                    {
                        if (ballData.IsFastBall)
                        {
                            swingData.IsSwing = true;
                            swingData.IsTargetBallKind = true;
                        }
                        else
                        {
                            //配球を読む判定
                            var fastValue = gameData.CurrentPitcherAbirity.Fastball;
                            if (ballData.BallValue <= fastValue - 6)
                            {
                                swingData.IsSwing = true;
                                swingData.IsTargetBallKind = false;
                            }
                            else
                            {
                                if (gameData.StrikeCount < 2)
                                {
                                    swingData.IsSwing = false;
                                }
                                else
                                {
                                    swingData.IsSwing = true;
                                    swingData.BattingSwingKind = BattingSwingKind.Cut;
                                }
                            }
                        }
                    }
                    break;
                case BattingMissionKind.TargetBreakingBallByUser:
                    // Mirrors TargetFastBallByUser with the ball kinds swapped, using the
                    // Breakingball rating as the reference for the 6-point margin.
                    if (PitchingCourseHelper.IsStrike(ballData.PitchingCourseByBattingEye))
                    {
                        if (!ballData.IsFastBall)
                        {
                            swingData.IsSwing = true;
                            swingData.IsTargetBallKind = true;
                        }
                        else
                        {
                            //配球を読む判定
                            var breakingValue = gameData.CurrentPitcherAbirity.Breakingball;
                            if (ballData.BallValue <= breakingValue - 6)
                            {
                                swingData.IsSwing = true;
                                swingData.IsTargetBallKind = false;
                            }
                            else
                            {
                                if (gameData.StrikeCount < 2)
                                {
                                    swingData.IsSwing = false;
                                }
                                else
                                {
                                    swingData.IsSwing = true;
                                    swingData.BattingSwingKind = BattingSwingKind.Cut;
                                }
                            }
                        }
                    }
                    break;
                case BattingMissionKind.TargetSweetCourseByUser:
                    // Swings only at Center or Sweet as the target course; other strike courses
                    // are taken before two strikes and cut at two strikes. Perceived balls leave
                    // swingData unchanged.
                    if (PitchingCourseHelper.IsStrike(ballData.PitchingCourseByBattingEye))
                    {
                        if (ballData.PitchingCourseByBattingEye == PitchingCourse.Center ||
                            ballData.PitchingCourseByBattingEye == PitchingCourse.Sweet)
                        {
                            swingData.IsSwing = true;
                            swingData.IsTargetCourse = true;
                        }
                        else
                        {
                            if (gameData.StrikeCount < 2)
                            {
                                swingData.IsSwing = false;
                            }
                            else
                            {
                                swingData.IsSwing = true;
                                swingData.BattingSwingKind = BattingSwingKind.Cut;
                            }
                        }
                    }
                    break;
                case BattingMissionKind.TargetSweetFastBallByUser:
                    if (PitchingCourseHelper.IsStrike(ballData.PitchingCourseByBattingEye))
                    {
                        // A center or sweet fastball is the only pitch swung at as the full
                        // target; the break skips the two-strike fallback below.
                        if (ballData.PitchingCourseByBattingEye == PitchingCourse.Center ||
                            ballData.PitchingCourseByBattingEye == PitchingCourse.Sweet)
                        {
                            if (ballData.IsFastBall)
                            {
                                swingData.IsSwing = true;
                                swingData.IsTargetBallKind = true;
                                swingData.IsTargetCourse = true;
                                break;
                            }
                        }
                        // Reached by strike-zone pitches that are off the sweet spot or are not
                        // fastballs: take before two strikes, cut at two strikes.
                        if (gameData.StrikeCount < 2)
                        {
                            swingData.IsSwing = false;
                        }
                        else
                        {
                            swingData.IsSwing = true;
                            swingData.BattingSwingKind = BattingSwingKind.Cut;
                        }
                    }
                    break;

                case BattingMissionKind.TargetSweetBreakingBallByUser:
                    if (PitchingCourseHelper.IsStrike(ballData.PitchingCourseByBattingEye))
                    {
                        // Same flow as TargetSweetFastBallByUser, but only a center or sweet
                        // breaking ball is the full target.
                        if (ballData.PitchingCourseByBattingEye == PitchingCourse.Center ||
                            ballData.PitchingCourseByBattingEye == PitchingCourse.Sweet)
                        {
                            if (!ballData.IsFastBall)
                            {
                                swingData.IsSwing = true;
                                swingData.IsTargetBallKind = true;
                                swingData.IsTargetCourse = true;
                                break;
                            }
                        }
                        if (gameData.StrikeCount < 2)
                        {
                            swingData.IsSwing = false;
                        }
                        else
                        {
                            swingData.IsSwing = true;
                            swingData.BattingSwingKind = BattingSwingKind.Cut;
                        }
                    }
                    break;
                // フォローミッション
                case BattingMissionKind.CutScantBall:
                    // Covers a two-strike pitch whose actual course is Severe or Corner but which
                    // the batter perceives as ScantBall. IsStrike returns false for ScantBall, so
                    // SwingStrike alone would not swing at it.
                    if (gameData.StrikeCount == 2)
                    {
                        if (ballData.PitchingCourse == PitchingCourse.Severe || ballData.PitchingCourse == PitchingCourse.Corner)
                        {
                            if (ballData.PitchingCourseByBattingEye == PitchingCourse.ScantBall)
                            {
                                // 知力が70を超える分に応じた確率でカット
                                var percentValue = GameMemberAbility.GetHigherValueOverBaseline(gameData.CurrentBatterAbility.Wisdom ,70);
                                // The cut chance is the value
                                // GameMemberAbility.GetHigherValueOverBaseline returns for the
                                // batter's wisdom with baseline 70. The cut happens only when
                                // RandomCreator.GetPercentValue() is below it; otherwise swingData
                                // is untouched.
                                if (RandomCreator.GetPercentValue() < percentValue)
                                {
                                    swingData.IsSwing = true;
                                    swingData.BattingSwingKind = BattingSwingKind.Cut;
                                }
                            }
                        }
                    }
                    break;
                // 通常戦術
                case BattingMissionKind.Bunt:
                    // ランナーなしでは作戦不可
                    if (!gameData.UnableBunt)
                    {
                        // 知力14以上ならシミュレーション不可能の場合送りバントしない
                        if (gameData.CurrentBatter.Wisdom < 14 || !gameData.UnableBuntBySimulation)
                        {
                            // The wisdom check lets batters under 14 bunt even when
                            // UnableBuntBySimulation is set; at 14 or more the bunt needs that
                            // flag clear. The swing kind becomes Bunt on every pitch, but IsSwing
                            // is only set true on a perceived strike and is otherwise left as
                            // before.
                            swingData.BattingSwingKind = BattingSwingKind.Bunt;
                            // バットを振るかどうかはストライクゾーンかどうか
                            if (PitchingCourseHelper.IsStrike(ballData.PitchingCourseByBattingEye))
                            {
                                swingData.IsSwing = true;
                            }
                        }
                    }
                    break;
                case BattingMissionKind.TargetFourBall:
                    // Works toward a walk only for a batter with CanFourBallBatting and
                    // MeetOffsetByCut of at least 10. Perceived strikes are taken before two
                    // strikes and cut at two strikes; perceived balls are not touched here.
                    if (gameData.CurrentBatter.CanFourBallBatting)
                    {
                        if (gameData.CurrentBatterAbility.MeetOffsetByCut >= 10)
                        {
                            if (PitchingCourseHelper.IsStrike(ballData.PitchingCourseByBattingEye))
                            {
                                if (gameData.StrikeCount < 2)
                                {
                                    swingData.IsSwing = false;
                                }
                                else
                                {
                                    swingData.IsSwing = true;
                                    swingData.BattingSwingKind = BattingSwingKind.Cut;
                                }
                            }
                        }
                    }
                    break;
                case BattingMissionKind.SafetyBunt:
                    if (!gameData.UnableSafetyBunt)
                    {
                        if (gameData.CurrentBatter.Wisdom < 14 || !gameData.UnableSafetyBuntBySimulation)
                        {
                            // Follows the same wisdom-14 and simulation rule as Bunt, using the
                            // safety bunt flags.
                            swingData.BattingSwingKind = BattingSwingKind.SafetyBunt;
                            if (PitchingCourseHelper.IsStrike(ballData.PitchingCourseByBattingEye))
                            {
                                swingData.IsSwing = true;
                            }
                        }
                    }
                    break;
                // 盗塁系
                case BattingMissionKind.Steal:
                    // RunnerTactics.TrySteal decides whether a steal is attempted on this pitch.
                    // With fewer than two strikes the batter takes and the swing kind is set to
                    // Bunt; at two strikes the swing fields are left to other missions.
                    if (RunnerTactics.TrySteal(gameData))
                    {
                        swingData.IsSteal = true;
                        if (gameData.StrikeCount < 2)
                        {
                            swingData.IsSwing = false;
                            swingData.BattingSwingKind = BattingSwingKind.Bunt;
                        }
                    }
                    break;
                case BattingMissionKind.Squeeze:
                    // ランナーなしでは作戦不可
                    if (!gameData.UnableSqueeze)
                    {
                        // 知力14以上ならシミュレーション不可能の場合スクイズしない
                        if (gameData.CurrentBatter.Wisdom < 14 || !gameData.UnableSqueezeBySimulation)
                        { 
                        // カウントに応じた実行確率
                        int percentValue = 0;
                        // Chance by count (strikes-balls): 0-0 and 1-0 give 10, 0-1 and 1-1 give
                        // 20, any two-strike count gives 0, 0-2 and 0-3 give 10, 1-2 and 1-3 give
                        // 20, and any other count keeps 0. Example: one strike and three balls
                        // gives 20.
                        if (gameData.StrikeCount + gameData.BallCount == 0)
                        {
                            //0-0
                            percentValue = 10;
                        }
                        else if (gameData.StrikeCount == 1 && gameData.BallCount == 0)
                        {
                            //1-0
                            percentValue = 10;
                        }
                        else if (gameData.StrikeCount == 0 && gameData.BallCount == 1)
                        {
                            //0-1
                            percentValue = 20;
                        }
                        else if (gameData.StrikeCount == 1 && gameData.BallCount == 1)
                        {
                            //1-1
                            percentValue = 20;
                        }
                        else if (gameData.StrikeCount == 2)
                        {
                            //2ストライク
                            percentValue = 0;
                        }
                        else if (gameData.StrikeCount == 0 && gameData.BallCount >= 2)
                        {
                            //0-2,0-3
                            percentValue = 10;
                        }
                        else if (gameData.StrikeCount == 1 && gameData.BallCount >= 2)
                        {
                            //1-2,1-3
                            percentValue = 20;
                        }
                        // A squeeze sends every runner, forces a swing and sets the Squeeze kind;
                        // a HitAndRun mission processed after this one sees that kind and skips
                        // itself.
                        if (RandomCreator.GetPercentValue() < percentValue)
                        {
                            swingData.AllRunnerStart = true;
                            swingData.IsSwing = true;
                            swingData.BattingSwingKind = BattingSwingKind.Squeeze;
                            }
                        }
                    }
                    break;
                case BattingMissionKind.HitAndRun:
                    // Skips when a mission processed earlier already chose Squeeze. The count gate
                    // then requires the squeeze to be unavailable, or two or more strikes, or two
                    // or more balls.
                    if (!gameData.UnableHitAndRun && swingData.BattingSwingKind != BattingSwingKind.Squeeze)
                    {
                        //スクイズ不可、または2ストライク以上か2ボール以上の場合に実行
                        if ((gameData.UnableSqueeze ||
                            gameData.StrikeCount >= 2 || gameData.BallCount >= 2))
                        {
                            // percentValue stays 0 unless one of the runner situations below sets
                            // it; when neither RunnerFirst nor RunnerFirstAndThird is true,
                            // nothing raises it.
                            int percentValue = 0;
                            //ファーストランナーのみ
                            if (gameData.RunnerFirst)
                            {
                                // With only a first-base runner, a hit-and-run is considered only
                                // when GetStealJudgeType reports SuccessIfBreakingBall.
                                if (RunnerTactics.GetStealJudgeType(gameData, -1) == RunnerTactics.StealJudgeType.SuccessIfBreakingBall)
                                {
                                    // A strike-ahead count gets 0 here, and none of the branches
                                    // below matches such a count, so it stays 0; for example 2-1
                                    // keeps 0.
                                    if (gameData.StrikeCount > gameData.BallCount)
                                    {
                                        percentValue = 0;
                                    }

                                    // Chances by count: 0-0 gives 16, 0-1 gives 33, ball-ahead
                                    // counts of two or more pitches give 33, and even counts of
                                    // 1-1 or 2-2 give 16. Because of the count gate, 0-0, 0-1 and
                                    // 1-1 are reached only when the squeeze is unavailable.
                                    if(gameData.StrikeCount+gameData.BallCount == 0)
                                    {
                                        //0-0
                                        percentValue = 16;
                                    }
                                    else if(gameData.StrikeCount == 0 && gameData.BallCount == 1)
                                    {
                                        //0-1
                                        percentValue = 33;
                                    }
                                    else if(gameData.StrikeCount < gameData.BallCount && gameData.StrikeCount+gameData.BallCount >= 2)
                                    {
                                        //ボール先行
                                        percentValue = 33;
                                    }
                                    else if(gameData.StrikeCount == gameData.BallCount 
                                        && gameData.StrikeCount + gameData.BallCount >= 2)
                                    {
                                        //1-1,2-2
                                        percentValue = 16;
                                    }

                                    // Two outs take 16 off, so 0-1 and ball-ahead counts drop to
                                    // 17, 0-0 and even counts to 0, and a strike-ahead count
                                    // becomes -16.
                                    if(gameData.OutCount == 2)
                                    {
                                        percentValue -= 16;
                                    }
                                }
                            }
                            else if (gameData.RunnerFirstAndThird)
                            {
                                // The steal judgement is read once and drives two separate blocks;
                                // only one of them can apply because the judgement holds a single
                                // value.
                                var stealJudgeType = RunnerTactics.GetStealJudgeType(gameData, -1);
                                //盗塁成功が見込める場合
                                if (stealJudgeType == RunnerTactics.StealJudgeType.Success)
                                {
                                    //2死未満,カウント0-0
                                    if (gameData.OutCount < 2 && (gameData.StrikeCount + gameData.BallCount == 0))
                                    {
                                        // A reliable steal gives a flat 50 at 0-0 with fewer than
                                        // two outs; the count gate admits 0-0 only when the
                                        // squeeze is unavailable.
                                        percentValue = 50;
                                    }
                                }

                                //変化球なら盗塁成功が見込める場合
                                if (stealJudgeType == RunnerTactics.StealJudgeType.SuccessIfBreakingBall)
                                {
                                    //2死未満
                                    if (gameData.OutCount < 2)
                                    {
                                        //ストライク先行
                                        if (gameData.StrikeCount > gameData.BallCount)
                                        {
                                            percentValue = 0;
                                        }

                                        // Same count table as the first-base-only case, but
                                        // limited to fewer than two outs and with no two-out
                                        // reduction, since at two outs this block sets nothing.
                                        if (gameData.StrikeCount + gameData.BallCount == 0)
                                        {
                                            //0-0
                                            percentValue = 16;
                                        }
                                        else if (gameData.StrikeCount == 0 && gameData.BallCount == 1)
                                        {
                                            //0-1
                                            percentValue = 33;
                                        }
                                        else if (gameData.StrikeCount < gameData.BallCount && gameData.StrikeCount + gameData.BallCount >= 2)
                                        {
                                            //ボール先行
                                            percentValue = 33;
                                        }
                                        else if (gameData.StrikeCount == gameData.BallCount
                                            && gameData.StrikeCount + gameData.BallCount >= 2)
                                        {
                                            //1-1,2-2
                                            percentValue = 16;
                                        }
                                    }
                                }
                            }

                            // One random draw decides the hit-and-run. With first and third it
                            // marks a steal and a gamble start instead of starting all runners;
                            // with only a first-base runner, all runners start.
                            if (RandomCreator.GetPercentValue() < percentValue)
                            {
                                if (gameData.RunnerFirstAndThird)
                                {
                                    swingData.IsSteal = true;
                                    swingData.GambleStart = true;
                                    swingData.IsSwing = true;
                                    swingData.BattingSwingKind = BattingSwingKind.HitAndRun;
                                }
                                else
                            {
                                swingData.AllRunnerStart = true;
                                swingData.IsSwing = true;
                                swingData.BattingSwingKind = BattingSwingKind.HitAndRun;
                            }
                        }
                        }
                    }
                    break;
                // 通常戦術のユーザー打撃操作
                case BattingMissionKind.SafetyBuntByUser:
                    // The user's bunt commands clear an AllRunnerStart left by an earlier mission
                    // and set the bunt kind. They swing only on a perceived strike and leave
                    // IsSwing as it was on a perceived ball.
                    swingData.AllRunnerStart = false;
                    swingData.BattingSwingKind = BattingSwingKind.SafetyBunt;
                    if (PitchingCourseHelper.IsStrike(ballData.PitchingCourseByBattingEye))
                    {
                        swingData.IsSwing = true;
                    }
                    break;
                case BattingMissionKind.BuntByUser:
                    swingData.AllRunnerStart = false;
                    swingData.BattingSwingKind = BattingSwingKind.Bunt;
                    if (PitchingCourseHelper.IsStrike(ballData.PitchingCourseByBattingEye))
                    {
                        swingData.IsSwing = true;
                    }
                    break;
                case BattingMissionKind.SqueezeByUser:
                    // The user's squeeze always starts all runners and swings, whatever the count
                    // or pitch.
                    swingData.AllRunnerStart = true;
                    swingData.IsSwing = true;
                    swingData.BattingSwingKind = BattingSwingKind.Squeeze;
                    break;
                // 盗塁のユーザー打撃操作
                case BattingMissionKind.StealByUser:
                    // Before two strikes the batter takes with the Bunt kind. At two strikes Cut
                    // is set but IsSwing is not, so the swing choice still comes from other
                    // missions.
                    swingData.AllRunnerStart = false;
                    swingData.IsSteal = true;
                    if (gameData.StrikeCount < 2)
                    {
                        swingData.IsSwing = false;
                        swingData.BattingSwingKind = BattingSwingKind.Bunt;
                    }
                    else
                    {
                        swingData.BattingSwingKind = BattingSwingKind.Cut;
                    }
                    break;
                case BattingMissionKind.HitAndRunByUser:
                    // Same outcome split as the automatic HitAndRun after a successful draw, but
                    // applied without any chance, count or runner-judgement checks.
                    if (gameData.RunnerFirstAndThird)
                    {
                        swingData.IsSteal = true;
                        swingData.GambleStart = true;
                        swingData.IsSwing = true;
                        swingData.BattingSwingKind = BattingSwingKind.HitAndRun;
                    }
                    else
                    {
                        swingData.AllRunnerStart = true;
                        swingData.IsSwing = true;
                        swingData.BattingSwingKind = BattingSwingKind.HitAndRun;
                    }
                    break;
                case BattingMissionKind.WaitByUser:
                    // Waiting clears the runner start and the swing flag, but leaves the swing
                    // kind and steal flag as they were.
                    swingData.AllRunnerStart = false;
                    swingData.IsSwing = false;
                    break;
                // Any kind without its own case throws, so a new BattingMissionKind needs a case
                // here before it is used.
                default:
                    throw new Exception("Invalid BattingMissinKind");
            }
            // Returns swingData with this mission's changes; the manager passes the result on to
            // the next mission.
            return swingData;
        }
    }
}
