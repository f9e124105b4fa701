/*
 * Decides whether a base runner attempts a steal and grades how likely that steal is to beat the
 * catcher's throw. A steal time in whole units comes from how far the runner is from the next base
 * and how fast he runs. The runner's distance comes from the runner's lead, built from wisdom,
 * game situation, pitch type and how many pitches have been thrown. GetStealInfo compares three
 * steal times (fast ball, breaking ball, pitch-out) against the catcher's throw time and sorts the
 * result into a StealJudgeType. TrySteal uses that comparison plus random rolls to decide an
 * actual attempt, while the judge-type and label methods only report the grade.
 */
namespace Model.Game.Data
{
    using System;
    using Common;
    using Model.Game.Enum;
    using Model.PlayerData;
    using Model.PlayerData.Enum;

    public class RunnerTactics
    {
        /// <summary>
        /// Invalid means no grade, because the bases are empty or full or there is no steal target.
        /// The other four values run from the steal never beating the throw to it beating the throw
        /// even on a pitch-out.
        /// </summary>
        public enum StealJudgeType
        {
            Invalid,
            Impossible,
            SuccessIfBreakingBall,
            SuccessIfFastBall,
            Success
        }

        /// <summary>
        /// Only two base states are tried: a runner on second with third open, or a runner on first
        /// with second open. Runners on second and third, or a lone runner on third, return false.
        /// </summary>
        public static bool TrySteal(GameData gameData)
        {
            if (Constants.IsDebugValidationMode)
            {
                return false;
            }

            // With empty bases there is nobody to send, and with loaded bases no runner has an
            // open base ahead.
            if (gameData.AllRunnerMembers.Count == 0 ||
                gameData.AllRunnerMembers.Count == 3)
            {
                return false;
            }

            RunnerTactics.StealJudgeType judgeType;

            // The runner on second is checked first, so with runners on first and second only the
            // runner on second is sent.
            if (gameData.ThirdRunnerMember == null && gameData.SecondRunnerMember != null)
            {
                return TryStealPerRunner(2, gameData, out judgeType, gameData.ThrowBallCountForSteal);
            }

            // This also covers runners on first and third, where the runner on first is the one
            // tried. The judge type that TryStealPerRunner writes is not used here.
            return gameData.SecondRunnerMember == null && gameData.FirstRunnerMember != null &&
                   TryStealPerRunner(1, gameData, out judgeType, gameData.ThrowBallCountForSteal);
        }

        /// <summary>
        /// Turns the grade for the coming pitch into a short display label, with Invalid giving an
        /// empty string.
        /// </summary>
        public static string GetStealJudgeString(GameData gameData)
        {
            // One is added to the pitch count so the label describes the next pitch rather than
            // the one already thrown.
            var judgeType = RunnerTactics.GetStealJudgeTypeForUI(gameData, gameData.ThrowBallCountForSteal + 1);

            switch (judgeType)
            {
                case StealJudgeType.Invalid:
                    return string.Empty;
                case StealJudgeType.Success:
                    return "(絶対成功)";
                case StealJudgeType.SuccessIfFastBall:
                    return "(直球でも成功)";
                case StealJudgeType.SuccessIfBreakingBall:
                    return "(変化球は成功)";
                case StealJudgeType.Impossible:
                    return "(無理)";
                default:
                    // Only reached for an integer cast to StealJudgeType that is outside the five
                    // named values.
                    throw new Exception("Invalid StealJudgeType");
            }
        }

        /// <summary>
        /// A negative throwBallCountForSteal, including the default of -1, falls back to the count
        /// stored in gameData.
        /// </summary>
        public static StealJudgeType GetStealJudgeType(GameData gameData, int throwBallCountForSteal = -1)
        {
            var judgeType = RunnerTactics.StealJudgeType.Invalid;

            if ((gameData.AllRunnerMembers.Count == 0) ||
                (gameData.AllRunnerMembers.Count == 3))
            {
                return judgeType;
            }

            int stealTargetRunnerNumber = gameData.StealTargetRunnerNumber;
            if (stealTargetRunnerNumber == 0)
            {
                return judgeType;
            }

            if (throwBallCountForSteal < 0)
            {
                throwBallCountForSteal = gameData.ThrowBallCountForSteal;
            }

            // The returned bool is dropped and only the out grade is used. That grade is set by
            // GetStealInfo before TryStealPerRunner makes any random draw, but the draws still run
            // when its time checks reach them.
            RunnerTactics.TryStealPerRunner(stealTargetRunnerNumber, gameData, out judgeType, throwBallCountForSteal);
            return judgeType;
        }

        /// <summary>
        /// Gives the same grade as GetStealJudgeType but calls GetStealInfo directly, so no random
        /// draws are made.
        /// </summary>
        public static StealJudgeType GetStealJudgeTypeForUI(GameData gameData, int throwBallCountForSteal = -1)
        {
            var judgeType = RunnerTactics.StealJudgeType.Invalid;

            if (gameData.AllRunnerMembers.Count == 0 ||
                gameData.AllRunnerMembers.Count == 3)
            {
                return judgeType;
            }

            int stealTargetRunnerNumber = gameData.StealTargetRunnerNumber;
            if (stealTargetRunnerNumber == 0)
            {
                return judgeType;
            }

            if (throwBallCountForSteal < 0)
            {
                throwBallCountForSteal = gameData.ThrowBallCountForSteal;
            }

            var runnerAbility = GetRunnerAbility(stealTargetRunnerNumber, gameData);

            int throwTime;
            int stealTimeByFastBall;
            int stealTimeByBreakingBall;
            int stealTimeByPitchOut;
            int judgeTime;
            judgeType = GetStealInfo(
                stealTargetRunnerNumber,
                gameData,
                throwBallCountForSteal,
                runnerAbility,
                out throwTime,
                out stealTimeByFastBall,
                out stealTimeByBreakingBall,
                out stealTimeByPitchOut,
                out judgeTime);
            return judgeType;
        }

        /// <summary>
        /// True only when the grade at a fixed count of 4 pitches differs from the next pitch's
        /// grade and is Success or SuccessIfFastBall. The lead bonus from
        /// GetStealLeadDistanceForThrowBall grows with the count, so a later pitch can lift the
        /// grade.
        /// </summary>
        public static bool GetStealJudgeTypeChangeNearFuture(GameData gameData)
        {
            var judgeType1 = GetStealJudgeTypeForUI(gameData, gameData.ThrowBallCountForSteal + 1);
            var judgeType2 = GetStealJudgeTypeForUI(gameData, 4);
            if (judgeType1 == judgeType2)
            {
                return false;
            }

            return judgeType2 == StealJudgeType.Success || judgeType2 == StealJudgeType.SuccessIfFastBall;
        }

        /// <summary>
        /// Grades like GetStealInfo but without the runner's judgement time, and a time must be
        /// strictly less than the throw time rather than equal or less. A time equal to the throw
        /// time therefore counts as a miss here but as a success in GetStealInfo when judgeTime is
        /// 0.
        /// </summary>
        public static StealJudgeType GetRealStealJudgeType(GameData gameData)
        {
            var judgeType = StealJudgeType.Invalid;

            if (gameData.AllRunnerMembers.Count == 0 ||
                gameData.AllRunnerMembers.Count == 3)
            {
                return judgeType;
            }

            int stealTargetRunnerNumber = gameData.StealTargetRunnerNumber;
            if (stealTargetRunnerNumber == 0)
            {
                return judgeType;
            }

            var memberAbility = new GameMemberAbility(
                gameData.CurrentDefenseTeam.GetMember(DefensePosition.Catcher), gameData);

            // The throw goes to the base ahead of the runner, so a runner on first makes the
            // catcher throw to base 2.
            var throwTime = RunnerTactics.GetThrowTimeForSteal(stealTargetRunnerNumber + 1, memberAbility, gameData);

            var stealTimeByFastBall = RunnerTactics.GetStealTimeByFastBall(
                stealTargetRunnerNumber, gameData, gameData.ThrowBallCountForSteal);

            var stealTimeByBreakingBall = RunnerTactics.GetStealTimeByBreakingBall(
                stealTargetRunnerNumber, gameData, gameData.ThrowBallCountForSteal);

            var stealTimeByPitchOut = RunnerTactics.GetStealTimeByPitchOut(
                stealTargetRunnerNumber, gameData, gameData.ThrowBallCountForSteal);

            if (stealTimeByPitchOut < throwTime)
            {
                judgeType = StealJudgeType.Success;
            }
            else if (stealTimeByFastBall < throwTime)
            {
                judgeType = StealJudgeType.SuccessIfFastBall;
            }
            else if (stealTimeByBreakingBall < throwTime)
            {
                judgeType = StealJudgeType.SuccessIfBreakingBall;
            }
            else
            {
                judgeType = StealJudgeType.Impossible;
            }

            return judgeType;
        }

        /// <summary>
        /// All three steal-time helpers differ only in the pitch they model: fast ball and breaking
        /// ball on a Severe course, or a pitch-out.
        /// </summary>
        public static int GetStealTimeByFastBall(int baseNumber, GameData gameData, int throwBallCountForSteal)
        {
            var pitchingBallData = new PitchingBallData
            {
                IsFastBall = true,
                PitchingCourse = PitchingCourse.Severe
            };

            return GetStealTime(baseNumber, gameData, pitchingBallData, throwBallCountForSteal);
        }

        public static int GetStealTimeByBreakingBall(int baseNumber, GameData gameData, int throwBallCountForSteal)
        {
            var pitchingBallData = new PitchingBallData
            {
                IsFastBall = false,
                PitchingCourse = PitchingCourse.Severe
            };

            return GetStealTime(baseNumber, gameData, pitchingBallData, throwBallCountForSteal);
        }

        /// <summary>
        /// In GetLeadDistance a pitch-out adds no run-speed or pitch-count lead, so this time is
        /// normally the longest of the three.
        /// </summary>
        public static int GetStealTimeByPitchOut(int baseNumber, GameData gameData, int throwBallCountForSteal)
        {
            var pitchingBallData = new PitchingBallData
            {
                IsFastBall = true,
                PitchingCourse = PitchingCourse.PitchOut
            };

            return GetStealTime(baseNumber, gameData, pitchingBallData, throwBallCountForSteal);
        }

        /// <summary>
        /// Throw time is the catcher's preparation time plus the flight time from the default
        /// catcher position to targetBase.
        /// </summary>
        public static int GetThrowTimeForSteal(int targetBase, GameMemberAbility memberAbility, GameData gameData)
        {
            int throwPrepareTime = DefenseActionManager.GetThrowPrepareTime(memberAbility, gameData);

            // ポジション2からのスロー
            var throwStartPosition = Constants.Defense2PointDefault;
            int throwReachTime = DefenseActionManager.GetThrowBallReachTime(
                targetBase, memberAbility, throwStartPosition, false);

            // The fixed 5 is added on top of the prepare and reach times.
            return throwPrepareTime + throwReachTime + 5;
        }

        /// <summary>
        /// Adds lead terms to a base of 3, then clamps to the range 0 to BaseDistance.
        /// isStealRunner switches off the two-out and bunt terms and switches on the steal terms.
        /// pitchingBallData and throwBallCountForSteal only matter when isStealRunner is true.
        /// </summary>
        public static double GetLeadDistance(
            int baseNumber, bool isStealRunner, GameData gameData, PitchingBallData pitchingBallData, int throwBallCountForSteal)
        {
            var runnerAbility = GetRunnerAbility(baseNumber, gameData);

            double distance = 3;

            // The wisdom bonus is capped at 6 no matter how high wisdom is.
            double distanceByWisdom = System.Math.Min(
                GameMemberAbility.GetHigherValueOverBaseline(runnerAbility.Wisdom, 4), 6);
            distance += distanceByWisdom;

            // ２アウト・かつ盗塁時でない場合
            if (gameData.OutCount == 2 && !isStealRunner)
            {
                // リードが大きい
                distance += GameMemberAbility.GetHigherValueOverBaseline(runnerAbility.Wisdom, 2);
            }

            // セカンドランナーの場合
            if (baseNumber == 2)
            {
                // A runner on second gets one more wisdom bonus, capped at 2.
                double distanceByWisdomSecondRunner = GameMemberAbility.GetHigherValueOverBaseline(runnerAbility.Wisdom, 2);
                distance += System.Math.Min(distanceByWisdomSecondRunner, 2);
            }

            // バントの場合
            if (gameData.CurrentBattingBunt && !isStealRunner)
            {
                // リードが大きい
                distance += 2;
            }

            // セカンドランナー・右打者の場合
            if (baseNumber == 2 && gameData.CurrentBattingRightBatting)
            {
                // リードが大きい
                distance += 1;
            }

            // セカンドランナー・ギャンブルスタート
            if (baseNumber == 2 && gameData.CurrentBattingGambleStart)
            {
                // リードが大きい
                distance += 1;
            }

            // ファーストランナー・クイックを嫌う投手
            if (baseNumber == 1 && gameData.CurrentPitcher.Player.PitcherAbility.SpecialPitcherAbility == SpecialPitcherAbility.CheckRunnerYips)
            {
                // リードが大きい
                distance += 4;
            }

            // ファーストランナー・クラッチ投手
            if (baseNumber == 1 && gameData.CurrentPitcher.Player.PitcherAbility.SpecialPitcherAbility == SpecialPitcherAbility.ClutchPitcher)
            {
                // リードが大きい
                distance += 2;
            }

            // 盗塁の場合
            if (isStealRunner)
            {
                // 盗塁はファーストから
                if (baseNumber == 1)
                {
                    // When stealing from first, wisdom adds a further uncapped bonus on top of the
                    // earlier ones.
                    double distanceByWisdomStealRunner = GameMemberAbility.GetHigherValueOverBaseline(runnerAbility.Wisdom, 1);
                    distance += distanceByWisdomStealRunner;

                    // １・３塁の場合
                    if (gameData.RunnerFirstAndThird)
                    {
                        // ２塁手はバッターに対応する動きをするので、リードが大きいとする
                        distance += 1.5;
                    }
                }

                // 歩いていない場合
                if (pitchingBallData.PitchingCourse != PitchingCourse.PitchOut)
                {
                    // ストレート
                    if (pitchingBallData.IsFastBall)
                    {
                        // On a fast ball the runner gains 10 times RunSpeed before the throw.
                        distance += 10 * runnerAbility.RunSpeed;
                    }
                    // 変化球
                    else
                    {
                        // A breaking ball gives more time to run, so the runner gains 17 times
                        // RunSpeed instead of 10.
                        distance += 17 * runnerAbility.RunSpeed;
                    }

                    // 踏み出している場合
                    distance += GetStealLeadDistanceForThrowBall(throwBallCountForSteal, runnerAbility);
                }
                // 歩いている場合
                else
                {
                    // 動かない
                    distance -= 0 * runnerAbility.RunSpeed;
                }
            }

            // 盗塁のスペシャル能力
            if (isStealRunner && (runnerAbility.MemberFielderAbility.SpecialFielderAbility == SpecialFielderAbility.StolenBase))
            {
                // ７ｍ動く
                distance += 7;
            }

            // クイック牽制のスペシャル能力
            if (isStealRunner && gameData.CurrentPitcher.Player.PitcherAbility.SpecialPitcherAbility == SpecialPitcherAbility.QuickThrow)
            {
                // The 2 is taken off only for steal runners. The floor at 0 here is the only lower
                // clamp in this method.
                distance -= 2;
                if (distance < 0)
                {
                    distance = 0;
                }
            }

            // The lead is capped at BaseDistance, which keeps the time in GetStealTime from going
            // negative.
            if (distance > Constants.BaseDistance)
            {
                distance = Constants.BaseDistance;
            }
            return distance;
        }

        /// <summary>
        /// Bonus lead in RunSpeed units by pitch count: 0 for counts 0 and 1, 2 for count 2, 6 for
        /// count 3 (2 + 2*2), 8 for count 4, and 10 for count 5 or more.
        /// </summary>
        private static double GetStealLeadDistanceForThrowBall(int throwBallCountForSteal, GameMemberAbility memberAbility)
        {
            double distanceSum = 0;
            if (throwBallCountForSteal >= 2)
            {
                distanceSum += 2 * memberAbility.RunSpeed;
                if (throwBallCountForSteal >= 3)
                {
                    // The added multiplier is capped at 4. Count 9 gives min(8, 4) = 4, the same
                    // as count 5.
                    int throwBallCountRunnerDelta = System.Math.Min(throwBallCountForSteal - 1, 4);
                    distanceSum += (throwBallCountRunnerDelta * 2 * memberAbility.RunSpeed);
                }
            }

            return distanceSum;
        }

        /// <summary>
        /// Maps base number 1 to 3 to the stored runner ability. Any other number, including 0,
        /// throws.
        /// </summary>
        public static GameMemberAbility GetRunnerAbility(int baseNumber, GameData gameData)
        {
            GameMemberAbility ability;

            // ランナー能力
            switch (baseNumber)
            {
                case 1:
                    ability = gameData.FirstRunnerAbirity;
                    break;
                case 2:
                    ability = gameData.SecondRunnerAbirity;
                    break;
                case 3:
                    ability = gameData.ThirdRunnerAbirity;
                    break;
                default:
                    throw new Exception("Invalid baseNumber");
            }

            return ability;
        }

        /// <summary>
        /// The remaining distance is divided by RunSpeed and rounded up. For example, a remaining
        /// distance of 10 and a RunSpeed of 3 gives ceil(3.33) = 4.
        /// </summary>
        private static int GetStealTime(int baseNumber, GameData gameData, PitchingBallData pitchingBallData, int throwBallCountForSteal)
        {
            double distance = GetLeadDistance(baseNumber, true, gameData, pitchingBallData, throwBallCountForSteal);
            var time = Constants.BaseDistance - distance;

            // 俊足ならタッチが早い
            var memberAbility = GetRunnerAbility(baseNumber, gameData);

            // Rounding up means even a tiny leftover distance costs a whole time unit.
            return (int) System.Math.Ceiling(time / memberAbility.RunSpeed);
        }

        /// <summary>
        /// Checks the steal-time cases from most to least favourable, and the first one that fits
        /// decides. A runner who beats a pitch-out always goes. When only a fast ball would be
        /// beaten, a percentage roll decides. Otherwise only a lone runner on first with two outs
        /// gets further chances.
        /// </summary>
        private static bool TryStealPerRunner(
            int baseNumber,
            GameData gameData,
            out StealJudgeType stealJudgeType,
            int throwBallCountForSteal)
        {
            int throwTime;
            int stealTimeByFastBall;
            int stealTimeByBreakingBall;
            int stealTimeByPitchOut;
            int judgeTime;
            var runnerAbility = GetRunnerAbility(baseNumber, gameData);

            stealJudgeType = GetStealInfo(
                baseNumber,
                gameData,
                throwBallCountForSteal,
                runnerAbility,
                out throwTime,
                out stealTimeByFastBall,
                out stealTimeByBreakingBall,
                out stealTimeByPitchOut,
                out judgeTime);
            // The runner's judgement time is added, so a slow-thinking runner needs a bigger
            // margin than the raw time.
            if (stealTimeByPitchOut + judgeTime <= throwTime)
            {
                return true;
            }

            // When the runner beats a fast ball but not a pitch-out, the steal is first ruled out
            // in two late-game deficit situations and one team-state situation. Only then is it
            // rolled.
            if (stealTimeByFastBall + judgeTime <= throwTime)
            {
                // ピンチで走らない
                if ((gameData.CurrentInning >= 9 && gameData.RunScoreDeltaForAttackTeam <= -2) ||
                    (gameData.CurrentInning >= 9 && gameData.RunScoreDeltaForAttackTeam == -1 && gameData.RunnerFirstAndThird))
                {
                    return false;
                }

                // オーダーがない場合
                if (gameData.ExistUserTeam && !gameData.UserTeamOffenseOrDefense &&
                    gameData.CurrentAttackTeam.StealOutCount > 0 && gameData.ContinueingSameBallCount == 0)
                {
                    return false;
                }

                // Base chance by outs: 33, 50 or 66 for a runner on first, and 10, 33 or 10 for a
                // runner on second.
                int percent;

                // ランナーが１塁の場合
                if (baseNumber == 1)
                {
                    if (gameData.OutCount == 0)
                    {
                        percent = 33;
                    }
                    else if (gameData.OutCount == 1)
                    {
                        percent = 50;
                    }
                    else
                    {
                        percent = 66;
                    }

                    // On a count of 3 balls, the runner on first is set to 100 after the outs
                    // table.
                    if (gameData.BallCount == 3)
                    {
                        percent = 100;
                    }
                }
                else
                {
                    if (gameData.OutCount == 0)
                    {
                        percent = 10;
                    }
                    else if (gameData.OutCount == 1)
                    {
                        percent = 33;
                    }
                    else
                    {
                        percent = 10;
                    }
                }

                // 真っすぐが確定している場合、走りにくい
                if (gameData.StrikeCount + gameData.BallCount <= 1)
                {
                    // Halving uses integer division, so 33 becomes 16 and 100 becomes 50. This
                    // happens when strikes plus balls is 0 or 1.
                    percent /= 2;
                }

                // The steal is attempted when the draw is below the percent, so a percent of 0
                // never passes.
                return RandomCreator.GetPercentValue() < percent;
            }

            // ２アウト・ランナー１塁のみの場合
            if (gameData.OutCount == 2 && (baseNumber == 1) && gameData.AllRunnerMembers.Count == 1)
            {
                if (gameData.IsClosingInning)
                {
                    return false;
                }

                // Each steal out the attacking team already has takes 20 off every threshold
                // below. For example, 2 steal outs turn the 80 check into 60.
                int penaltyByOn = gameData.CurrentAttackTeam.StealOutCount * 20;
                // Wisdom-based time is subtracted from the steal time here instead of added, so
                // this two-out fallback takes more chances than the checks above.
                int reduceTime = (int)GameMemberAbility.GetLowerValue(runnerAbility.Wisdom, 15);

                // 絶対成功の場合
                if (stealTimeByPitchOut - reduceTime <= throwTime)
                {
                    // The threshold order is 80 for beating a pitch-out, 50 for a fast ball, and
                    // 30 or 10 for a breaking ball.
                    return RandomCreator.GetPercentValue() < 80 - penaltyByOn;
                }

                // 直球が成功の場合
                if (stealTimeByFastBall - reduceTime <= throwTime)
                {
                    return RandomCreator.GetPercentValue() < 50 - penaltyByOn;
                }

                // 微妙な場合
                if (stealTimeByBreakingBall - reduceTime <= throwTime)
                {
                    // 配球が真っすぐ中心の場合
                    if (gameData.CurrentPitcherAbirity.Fastball - gameData.CurrentPitcherAbirity.Breakingball > 4)
                    {
                        // When the pitcher's Fastball exceeds Breakingball by more than 4, a
                        // breaking-ball-only chance is rolled at 10 instead of 30.
                        return RandomCreator.GetPercentValue() < 10 - penaltyByOn;
                    }

                    return RandomCreator.GetPercentValue() < 30 - penaltyByOn;
                }
            }

            // Reached when no time check passes, or when the two-out case does not apply.
            return false;
        }

        /// <summary>
        /// Fills all the computed times through out parameters so callers can apply their own
        /// thresholds. The grade is chosen from the same times plus the runner's judgement time.
        /// </summary>
        private static StealJudgeType GetStealInfo(
            int baseNumber,
            GameData gameData,
            int throwBallCountForSteal,
            GameMemberAbility runnerAbility,
            out int throwTime,
            out int stealTimeByFastBall,
            out int stealTimeByBreakingBall,
            out int stealTimeByPitchOut,
            out int judgeTime)
        {
            var judgeType = StealJudgeType.Invalid;
            var memberAbility = new GameMemberAbility(gameData.CurrentDefenseTeam.GetMember(DefensePosition.Catcher), gameData);
            // The catcher's ability, built fresh from the current defending team, drives the throw
            // to the base ahead of the runner.
            throwTime = GetThrowTimeForSteal(baseNumber + 1, memberAbility, gameData);

            stealTimeByFastBall = GetStealTimeByFastBall(baseNumber, gameData, throwBallCountForSteal);
            stealTimeByBreakingBall = GetStealTimeByBreakingBall(baseNumber, gameData, throwBallCountForSteal);
            stealTimeByPitchOut = GetStealTimeByPitchOut(baseNumber, gameData, throwBallCountForSteal);

            // judgeTime comes from GetLowerValue(Wisdom, 30), and TryStealPerRunner reuses it for
            // its first two checks.
            judgeTime = (int)GameMemberAbility.GetLowerValue(runnerAbility.Wisdom, 30);

            // The checks go from hardest to easiest. For a non-negative RunSpeed, the pitch-out
            // lead leaves out the run-speed and pitch-count terms, and a breaking ball adds 17
            // times RunSpeed rather than 10. That makes the pitch-out time the largest and the
            // breaking-ball time the smallest, so the first check that passes gives the strongest
            // grade.
            if (stealTimeByPitchOut + judgeTime <= throwTime)
            {
                judgeType = RunnerTactics.StealJudgeType.Success;
            }
            else if (stealTimeByFastBall + judgeTime <= throwTime)
            {
                judgeType = RunnerTactics.StealJudgeType.SuccessIfFastBall;
            }
            else if (stealTimeByBreakingBall + judgeTime <= throwTime)
            {
                judgeType = RunnerTactics.StealJudgeType.SuccessIfBreakingBall;
            }
            else
            {
                judgeType = RunnerTactics.StealJudgeType.Impossible;
            }
            return judgeType;
        }
    }
}
