/*
 * Adjusts one requested pitch according to a single mission kind. It can change the pitch's
 * course, its fastball-or-breaking choice, or both, reading the count, runners, score and pitcher
 * and batter abilities from GameData. PitchingMissionManager calls GetRequestBall once for each
 * active mission in ascending Priority and passes each result into the next call, so a later
 * mission can overwrite an earlier one's choice. Most branches pick a percent threshold from the
 * ball-strike count and compare a random percent roll against it. After the mission-specific
 * switch, a global Constants.FastBallPercent that differs from 50 replaces whatever fastball
 * choice the mission made.
 */
using Model.Game.Enum;

namespace Model.Game.Data
{
    /// <summary>
    /// 投球のミッションを管理するクラス
    /// </summary>
    public class PitchingMission
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="kind"></param>
        public PitchingMission(PitchingMissionKind kind)
        {
            PitchingMissionKind = kind;
        }

        /// <summary>
        /// 投球のミッション種別へのプロパティ
        /// </summary>
        public PitchingMissionKind PitchingMissionKind { get; set; }

        /// <summary>
        /// 投球のミッションの種類に基づいた投球情報を返す
        /// </summary>
        /// <param name="gameData"></param>
        /// <param name="requestBall"></param>
        /// <returns></returns>
        public PitchingBallData GetRequestBall(GameData gameData, PitchingBallData requestBall)
        {
            // Each mission kind has its own case, and a kind with no case reaches the default and
            // throws, so adding an enum member needs a case here.
            switch (PitchingMissionKind)
            {
                case PitchingMissionKind.Random:
                    // Rolls below 30 give Sweet, rolls from 30 to 59 give Severe, and anything
                    // higher gives ScantBall. For example, a roll of 45 yields Severe.
                    var rand = Common.RandomCreator.GetPercentValue();
                    if (rand < 30)
                    {
                        requestBall.PitchingCourse = PitchingCourse.Sweet;
                    }
                    else if (rand < 60)
                    {
                        requestBall.PitchingCourse = PitchingCourse.Severe;
                    }
                    else
                    {
                        requestBall.PitchingCourse = PitchingCourse.ScantBall;
                    }
                    break;

                case PitchingMissionKind.StrikeFirst:
                    int severePercent;
                    // The thresholds are checked in order, so 2 strikes and 2 balls gets 80 before
                    // the BallCount >= 2 rule can give it 100. Counts of 0–2, 1–2 and any 3-ball
                    // count get 100, and 2 strikes with 1 ball gets 25. A count matching no rule,
                    // such as 3 strikes, throws.
                    if (gameData.StrikeCount + gameData.BallCount == 0)
                    {
                        severePercent = 75;
                    }
                    else if (gameData.StrikeCount == 1 && gameData.BallCount == 0)
                    {
                        severePercent = 25;
                    }
                    else if (gameData.StrikeCount == 0 && gameData.BallCount == 1)
                    {
                        severePercent = 90;
                    }
                    else if (gameData.StrikeCount == 1 && gameData.BallCount == 1)
                    {
                        severePercent = 75;
                    }
                    else if (gameData.StrikeCount == 2 && gameData.BallCount == 0)
                    {
                        severePercent = 0;
                    }
                    else if (gameData.StrikeCount == 2 && gameData.BallCount == 2)
                    {
                        severePercent = 80;
                    }
                    else if (gameData.BallCount >= 2)
                    {
                        severePercent = 100;
                    }
                    else if (gameData.StrikeCount == 2 && gameData.BallCount == 1)
                    {
                        severePercent = 25;
                    }
                    else
                    {
                        throw new System.Exception("Invalid Count");
                    }

                    // A roll below the threshold gives Severe, otherwise ScantBall. For example,
                    // at 0 strikes and 1 ball the threshold is 90, so a roll of 50 gives Severe.
                    if (Common.RandomCreator.GetPercentValue() < severePercent)
                    {
                        requestBall.PitchingCourse = PitchingCourse.Severe;
                    }
                    else
                    {
                        requestBall.PitchingCourse = PitchingCourse.ScantBall;
                    }
                    break;

                case PitchingMissionKind.AvoidFourBall:
                    //特に何もしない
                    break;

                case PitchingMissionKind.UtilizeBall:
                case PitchingMissionKind.UtilizeBallByUser:
                    // && binds tighter than ||, so the case is skipped when the plain UtilizeBall
                    // kind has no runner in scoring position, or when fastball and breaking-ball
                    // abilities differ by 14 or more. UtilizeBallByUser is only stopped by the
                    // ability gap.
                    if (PitchingMissionKind == PitchingMissionKind.UtilizeBall && gameData.IsScoringPosition == false ||
                        System.Math.Abs(gameData.CurrentPitcherAbirity.Fastball - gameData.CurrentPitcherAbirity.Breakingball) >= 14)
                    {
                        //球威やキレが違いすぎるためランナーモチベーションを使う場面ではない、もしくはランナーがいない
                    }
                    else
                    {
                        int severePercent2;

                        // The order matters here. 2 strikes and 0 or 1 balls give 0, fewer than 2
                        // strikes with 2 or more balls give 100, 2 strikes and 2 balls give 25,
                        // and the last rule catches 2 strikes and 3 balls with 100. Any other
                        // count, such as 3 strikes or 4 balls, throws.
                        if (gameData.StrikeCount + gameData.BallCount == 0)
                        {
                            severePercent2 = 25;
                        }
                        else if (gameData.StrikeCount == 1 && gameData.BallCount == 0)
                        {
                            severePercent2 = 10;
                        }
                        else if (gameData.StrikeCount == 0 && gameData.BallCount == 1)
                        {
                            severePercent2 = 75;
                        }
                        else if (gameData.StrikeCount == 1 && gameData.BallCount == 1)
                        {
                            severePercent2 = 25;
                        }
                        else if (gameData.StrikeCount == 2 && gameData.BallCount == 0)
                        {
                            severePercent2 = 0;
                        }
                        else if (gameData.StrikeCount < 2 && gameData.BallCount >= 2)
                        {
                            severePercent2 = 100;
                        }
                        else if (gameData.StrikeCount == 2 && gameData.BallCount == 1)
                        {
                            severePercent2 = 0;
                        }
                        else if (gameData.StrikeCount == 2 && gameData.BallCount == 2)
                        {
                            severePercent2 = 25;
                        }
                        else if (gameData.BallCount == 3)
                        {
                            severePercent2 = 100;
                        }
                        else
                        {
                            throw new System.Exception("Invalid Count");
                        }

                        // Uses the same roll-below-threshold rule as StrikeFirst. For example, at
                        // 1 strike and 0 balls only rolls below 10 give Severe.
                        if (Common.RandomCreator.GetPercentValue() < severePercent2)
                        {
                            requestBall.PitchingCourse = PitchingCourse.Severe;
                        }
                        else
                        {
                            requestBall.PitchingCourse = PitchingCourse.ScantBall;
                        }
                    }

                    break;

                case PitchingMissionKind.UtilizePitchOut:
                    // Runs only when the course is not already PitchOut and at least one runner is
                    // on base. runnerInfo is the actual runner's steal judgment, and batterInfo is
                    // GetStealJudgeType called with -1.
                    if (requestBall.PitchingCourse != PitchingCourse.PitchOut && gameData.AllRunnerMembers.Count > 0)
                    {
                        var runnerInfo = RunnerTactics.GetRealStealJudgeType(gameData);
                        var batterInfo = RunnerTactics.GetStealJudgeType(gameData, -1);
                        // Percent starts at 0, so a count that matches no rule in the branches
                        // below leaves no chance of a pitch-out.
                        int Percent = 0;
                        switch (batterInfo)
                        {
                            case RunnerTactics.StealJudgeType.SuccessIfBreakingBall:
                                // Considers a pitch-out only when the actual runner is not already
                                // judged Success or SuccessIfBreakingBall, there are two or more
                                // outs, and the only runner is on first. The chance is 20 at 0–0
                                // and 1–0, 10 at 0 strikes and 1 ball, and otherwise 0.
                                if (runnerInfo != RunnerTactics.StealJudgeType.Success &&
                                    runnerInfo != RunnerTactics.StealJudgeType.SuccessIfBreakingBall)
                                {
                                    if (gameData.OutCount >= 2 && gameData.FirstRunnerMember != null &&
                                        gameData.SecondRunnerMember == null && gameData.ThirdRunnerMember == null)
                                    {
                                        if (gameData.StrikeCount + gameData.BallCount == 0)
                                        {
                                            Percent = 20;
                                        }
                                        else if (gameData.StrikeCount == 1 && gameData.BallCount == 0)
                                        {
                                            Percent = 20;
                                        }
                                        else if (gameData.StrikeCount == 0 && gameData.BallCount == 1)
                                        {
                                            Percent = 10;
                                        }

                                        if (Common.RandomCreator.GetPercentValue() < Percent)
                                        {
                                            requestBall.PitchingCourse = PitchingCourse.PitchOut;
                                        }
                                    }
                                }
                                break;

                            case RunnerTactics.StealJudgeType.SuccessIfFastBall:
                                // If the runner is already judged Success, the pitch is simply
                                // made Severe. Otherwise the pitch-out chance falls as the count
                                // fills. The 2-strike rule comes before BallCount >= 2, so 2
                                // strikes and 2 balls with a non-strike request gets 33.
                                if (runnerInfo == RunnerTactics.StealJudgeType.Success)
                                {
                                    requestBall.PitchingCourse = PitchingCourse.Severe;
                                }
                                else
                                {
                                    if (gameData.StrikeCount + gameData.BallCount == 0)
                                    {
                                        Percent = 33;
                                    }
                                    else if (gameData.StrikeCount == 1 && gameData.BallCount == 0)
                                    {
                                        Percent = 25;
                                    }
                                    else if (gameData.StrikeCount == 0 && gameData.BallCount == 1)
                                    {
                                        Percent = 20;
                                    }
                                    else if (gameData.StrikeCount == 1 && gameData.BallCount == 1)
                                    {
                                        Percent = 15;
                                    }
                                    else if (gameData.StrikeCount == 2 && !requestBall.IsStrike)
                                    {
                                        Percent = 33;
                                    }
                                    else if (gameData.BallCount >= 2)
                                    {
                                        Percent = 0;
                                    }

                                    // Integer division halves the chance when the steal target is
                                    // runner number 2, so 33 becomes 16.
                                    if (gameData.StealTargetRunnerNumber == 2)
                                    {
                                        Percent /= 2;
                                    }

                                    if (Common.RandomCreator.GetPercentValue() < Percent)
                                    {
                                        requestBall.PitchingCourse = PitchingCourse.PitchOut;
                                    }
                                    else if (gameData.StrikeCount + gameData.BallCount <= 3)
                                    {
                                        requestBall.PitchingCourse = PitchingCourse.Severe;
                                    }
                                }
                                break;

                            case RunnerTactics.StealJudgeType.Success:
                                // When batterInfo is Success, the pitch is simply made Sweet.
                                requestBall.PitchingCourse = PitchingCourse.Sweet;
                                break;

                            case RunnerTactics.StealJudgeType.Invalid:
                                break;
                            case RunnerTactics.StealJudgeType.Impossible:
                                break;

                            default:
                                break;
                        }

                        // This squeeze check runs after the steal switch whatever that switch
                        // chose, so it can overwrite a Sweet, Severe or PitchOut set just above.
                        // The chance is 33 at 0–0 and 1–0, 25 at 0–1, 20 at 1–1, and 0 with 2
                        // strikes or 2 or more balls.
                        if (gameData.UnableSqueeze == false)
                        {
                            if (gameData.StrikeCount + gameData.BallCount == 0)
                            {
                                Percent = 33;
                            }
                            else if (gameData.StrikeCount == 1 && gameData.BallCount == 0)
                            {
                                Percent = 33;
                            }
                            else if (gameData.StrikeCount == 0 && gameData.BallCount == 1)
                            {
                                Percent = 25;
                            }
                            else if (gameData.StrikeCount == 1 && gameData.BallCount == 1)
                            {
                                Percent = 20;
                            }
                            else if (gameData.StrikeCount == 2)
                            {
                                Percent = 0;
                            }
                            else if (gameData.BallCount >= 2)
                            {
                                Percent = 0;
                            }

                            if (Common.RandomCreator.GetPercentValue() < Percent)
                            {
                                requestBall.PitchingCourse = PitchingCourse.PitchOut;
                            }
                            else
                            {
                                // On a missed roll, only counts with at most one strike and one
                                // ball force Severe. Deeper counts keep the course already set.
                                if (gameData.StrikeCount <= 1 && gameData.BallCount <= 1)
                                {
                                    requestBall.PitchingCourse = PitchingCourse.Severe;
                                }
                            }
                        }
                    }
                    break;

                case PitchingMissionKind.SavingPower:
                    // The first rule applies when the game is in inning 3 or earlier with the
                    // attacking team not ahead, or at any inning with the attacking team trailing
                    // by 2 or more. It then needs at least one out, empty bases, no bunt shift,
                    // and a stamina-adjusted pitcher total at least 4 above the batter's
                    // MeetAndPower. For example, inning 6 with a delta of -2, 1 out and a 4-point
                    // edge gives Severe.
                    if (gameData.CurrentInning <= 3 && gameData.RunScoreDeltaForAttackTeam <= 0 ||
                        gameData.RunScoreDeltaForAttackTeam <= -2)
                    {
                        if (gameData.OutCount > 0 &&
                            gameData.AllRunnerMembers.Count == 0 &&
                            gameData.CurrentPitcherAbirity.PitcherTotalConsideringStamina -
                            gameData.CurrentBatterAbility.MeetAndPower >= 4 &&
                            gameData.BuntShift == false)
                        {
                            requestBall.PitchingCourse = PitchingCourse.Severe;
                        }
                    }

                    // This rule is independent of the one above and can also set Severe. It
                    // applies when the ace is pitching, the attacking team trails by 3 or more,
                    // the bases are empty, and the pitcher total is not below the batter's
                    // MeetAndPower.
                    if (gameData.CurrentDefenseTeam.IsAce(gameData.CurrentPitcher) &&
                        gameData.RunScoreDeltaForAttackTeam <= -3 &&
                        gameData.AllRunnerMembers.Count == 0 &&
                        gameData.CurrentPitcherAbirity.PitcherTotalConsideringStamina -
                        gameData.CurrentBatterAbility.MeetAndPower >= 0)
                    {
                        requestBall.PitchingCourse = PitchingCourse.Severe;
                    }
                    break;

                case PitchingMissionKind.StrongBall:
                    double pitcherAbi = gameData.CurrentPitcherAbirity.Fastball;
                    double pitcherAbi2 = gameData.CurrentPitcherAbirity.Breakingball;
                    double abilityDiff = pitcherAbi - pitcherAbi2;
                    // The fastball chance is 50 plus 4 points per point of fastball ability over
                    // breaking ball. For example, 12 against 10 gives 58. A gap of 12.5 or more in
                    // either direction takes the rate past 100 or below 0.
                    double fastRate = 50 + abilityDiff * 4;
                    requestBall.IsFastBall = Common.RandomCreator.GetPercentValue() < fastRate;
                    break;

                case PitchingMissionKind.StrongBallByChangeBallKind:
                    double pitcherAbi3 = gameData.CurrentPitcherAbirity.Fastball;
                    double pitcherAbi4 = gameData.CurrentPitcherAbirity.Breakingball;

                    // Offsets from GameManager are added to the fastball ability (call with true)
                    // and to the breaking-ball ability (call with false). The fastball rate then
                    // uses 6 points per point of the adjusted gap. For example, adjusted 11
                    // against 10 gives 56.
                    double offsetValue = GameManager.GetOffsetValueByChabgeBallKind(gameData, true);
                    double offsetValue2 = GameManager.GetOffsetValueByChabgeBallKind(gameData, false);

                    double pitcherAbi33 = pitcherAbi3 + offsetValue;
                    double pitcherAbi44 = pitcherAbi4 + offsetValue2;

                    double abilityDiff2 = pitcherAbi33 - pitcherAbi44;

                    double fastRate2 = 50 + abilityDiff2 * 6;
                    requestBall.IsFastBall = Common.RandomCreator.GetPercentValue() < fastRate2;

                    // After 3 or more consecutive pitches of the same kind with a strike-course
                    // request, the offsets decide the pitch only if they flip the ranking of the
                    // raw abilities. For example, raw 10 against 12 adjusted to 13 against 12
                    // forces a fastball.
                    if (gameData.ContinueingSameBallCount >= 3 && requestBall.PitchingCourse.IsStrike())
                    {
                        if (pitcherAbi3 <= pitcherAbi4 && pitcherAbi33 > pitcherAbi44)
                        {
                            requestBall.IsFastBall = true;
                        }
                        else if (pitcherAbi3 >= pitcherAbi4 && pitcherAbi33 < pitcherAbi44)
                        {
                            requestBall.IsFastBall = false;
                        }
                    }

                    // With a raw ability gap of 14 or more and fewer than 3 balls, the longer a
                    // run of same-kind pitches, the likelier a pitch-out. A run of 4 or more
                    // always gets one. A run of exactly 3 with strikes at least equal to balls
                    // gets a 66 roll, and a run of exactly 2 with strikes ahead gets a 33 roll.
                    if (System.Math.Abs(pitcherAbi3 - pitcherAbi4) >= 14 && gameData.BallCount < 3)
                    {
                        if (gameData.ContinueingSameBallCount >= 4)
                        {
                            requestBall.PitchingCourse = PitchingCourse.PitchOut;
                        }
                        else if (gameData.ContinueingSameBallCount == 3 && gameData.StrikeCount >= gameData.BallCount &&
                                 Common.RandomCreator.GetPercentValue() < 66)
                        {
                            requestBall.PitchingCourse = PitchingCourse.PitchOut;
                        }
                        else if (gameData.ContinueingSameBallCount == 2 && gameData.StrikeCount > gameData.BallCount &&
                                 Common.RandomCreator.GetPercentValue() < 33)
                        {
                            requestBall.PitchingCourse = PitchingCourse.PitchOut;
                        }
                    }

                    break;

                case PitchingMissionKind.AllSevere:
                    requestBall.PitchingCourse = PitchingCourse.Severe;
                    break;

                default:
                    throw new System.Exception("Invalid PitchingMissionKind");
            }

            // This runs after every mission kind. So whenever FastBallPercent is not 50, each
            // mission's fastball decision is discarded in favour of a roll against that constant.
            if (Constants.FastBallPercent != 50)
            {
                requestBall.IsFastBall = Common.RandomCreator.GetPercentValue() < Constants.FastBallPercent;
            }

            return requestBall;
        }

        /// <summary>
        /// 優先度取得
        /// </summary>
        public int Priority => (int)this.PitchingMissionKind;
    }
}
