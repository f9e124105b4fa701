/*
 * Picks the computer opponent and the batting order for the user's next game, using the cup,
 * round, season and past opponents stored on EVManager.Instance. GetTeamSetting either reuses the
 * last recorded opponent on a rematch or asks GetTeamNumber for a new one, then hands that
 * TeamNumber to TeamSettingBuilder to load the roster. GetTeamNumber maps each cup and round to a
 * pool of team numbers. The pool helpers pass a range to the shared picker, which avoids the two
 * most recent opponents and favours teams met least often. Any cup or round outside the handled
 * cases throws.
 */
using Common;

using Model.Event.Enum;
using Model.Game.Data;
using Model.Game.Enum;
using System;
using System.Linq;
using System.Collections.Generic;

namespace Model.Event
{
    /// <summary>
    /// 対戦相手決定クラス
    /// </summary>
    public static class ComTeamSelector
    {
        /// <summary>
        /// ユーザが先攻かどうか
        /// </summary>
        /// <returns></returns>
        public static bool GetUserTeamTopOrBottom()
        {
            // The tutorial game always returns true, whatever the round or season.
            if (EVManager.Instance.CurrentCup == CupKind.TutorialGame)
            {
                return true;
            }

            int turn = EVManager.Instance.GameRound;
            int season = EVManager.Instance.SeasonCount;

            // The result alternates by round and shifts by one each season: round 3 in season 1
            // gives 4, which is even, so true; round 2 in season 1 gives 3, so false.
            return (turn + season) % 2 == 0 ? true : false;
        }

        /// <summary>
        /// チーム設定作成
        /// </summary>
        /// <returns></returns>
        public static TeamSetting GetTeamSetting()
        {
            TeamNumber teamNumber;

            // A rematch replays the opponent already recorded, so the last entry of
            // MatchUpTeamNumbers must exist; the assertion guards that precondition.
            if (EVManager.Instance.IsReMatch)
            {
                Assertion.Assert(EVManager.Instance.MatchUpTeamNumbers.Count > 0, "EVManager.Instance.MatchUpTeamNumbers.Count > 0");
                teamNumber = EVManager.Instance.MatchUpTeamNumbers.Last();
            }
            else
            {
                teamNumber = GetTeamNumber();
            }
            // The builder loads the chosen team's roster from the text resource named after the
            // TeamNumber and validates it before returning.
            TeamSettingBuilder teamSettingBuilder = new TeamSettingBuilder();

            return teamSettingBuilder.CreateTeamSetting(teamNumber);
        }

        /// <summary>
        /// チーム番号取得
        /// </summary>
        /// <returns></returns>
        private static TeamNumber GetTeamNumber()
        {
            TeamNumber teamNumber;
            // GameRound is the round within the current cup; each cup below accepts only the
            // rounds it lists and throws on any other.
            int turn = EVManager.Instance.GameRound;
            switch (EVManager.Instance.CurrentCup)
            {
                case CupKind.TutorialGame:
                    // Easy mode faces s010 in the tutorial; otherwise the opponent is s003.
                    teamNumber = EVManager.Instance.IsEasyMode == true ? TeamNumber.s010 : TeamNumber.s003;
                    break;
                case CupKind.SummerPreliminary:
                    switch (turn)
                    {
                        case 1:
                            teamNumber = GetTeamNumberIn_s00();
                            break;
                        case 2:
                            //1年の夏は1回戦同じの可能性がでる
                            if (EVManager.Instance.SchoolGradeKind < SchoolGradeKind.Modestly)
                            {
                                // Grades below Modestly draw round 2 from the same s003–s008 pool
                                // as round 1; the picker still skips the opponent just played.
                                teamNumber = GetTeamNumberIn_s00();
                            }
                            else
                            {
                                teamNumber = GetTeamNumberIn_s01();
                            }
                            break;
                        case 3:
                            teamNumber = GetTeamNumberIn_s01();
                            break;
                        case 4:
                            teamNumber = GetTeamNumberIn_sk02();
                            break;
                        case 5:
                            teamNumber = GetTeamNumberIn_s02();
                            break;
                        default:
                            throw new Exception("Invalid SummerPreliminary round");
                    }
                    break;
                case CupKind.AutumnPreliminary:
                    switch (turn)
                    {
                        case 1:
                            teamNumber = GetTeamNumberIn_v00();
                            break;
                        // With no league win yet (LeagueWin is 0), round 2 stays in the v001–v006
                        // pool; after any win it moves up to the v011–v016 pool.
                        case 2:
                            //初戦勝利
                            if (EVManager.Instance.LeagueWin == 0)
                            teamNumber = GetTeamNumberIn_v00();                            
                            else
                                teamNumber = GetTeamNumberIn_v01();
                            break;
                        case 3:
                            teamNumber = GetTeamNumberIn_v01();
                            break;
                        default:
                            throw new Exception("Invalid AutumnPreliminary round");
                    }
                    break;
                case CupKind.AutumnCup:
                    switch (turn)
                    {
                        case 1:
                            teamNumber = GetTeamNumberIn_v01();
                            break;
                        case 2:
                            teamNumber = GetTeamNumberIn_v02();
                            break;
                        default:
                            throw new Exception("Invalid AutumnCup round");
                    }
                    break;
                case CupKind.SpringKoshien:
                    switch (turn)
                    {
                        // Rounds 1 and 2 share one pool, and so do rounds 3 and 4, so the repeat
                        // check in the picker keeps the paired rounds from reusing the same team
                        // back to back.
                        case 1:
                        case 2:
                            teamNumber = GetTeamNumberIn_vk02();
                            break;
                        case 3:
                        case 4:
                            teamNumber = GetTeamNumberIn_vk03();
                            break;
                        default:
                            throw new Exception("Invalid SummerPreliminary round");
                    }
                    break;
                case CupKind.SummerKoshien:
                    switch (turn)
                    {
                        case 1:
                            teamNumber = GetTeamNumberIn_sk02();
                            break;
                        case 2:
                        case 3:
                            teamNumber = GetTeamNumberIn_sk03();
                            break;
                        case 4:
                            // Rounds 4 and 5 bypass the picker and always return these fixed
                            // teams.
                            teamNumber = TeamNumber.sk041;
                            break;
                        case 5:
                            teamNumber = TeamNumber.sk042;
                            break;
                        default:
                            throw new Exception("Invalid SummerPreliminary round");
                    }
                    break;
                // CupKind.Nothing and any value not listed end in an exception, so callers must
                // set a real cup before asking for an opponent.
                case CupKind.Nothing:
                default:
                    throw new Exception("Invalid CupKind");
            }
            return teamNumber;
        }

        /// <summary>
        /// チーム番号取得 共通関数
        /// </summary>
        /// <param name="startNumber"></param>
        /// <param name="endNumber"></param>
        /// <returns></returns>
        private static TeamNumber GetTeamNumber(TeamNumber startNumber, TeamNumber endNumber)
        {
            //前回の対戦相手を取得する。
            //試合回数の少ないチームになるように調整する
            int min = int.MaxValue;
            //ReMatch以外
            Dictionary<TeamNumber, int> firstDictionary = new Dictionary<TeamNumber, int>();
            // Treats every integer from startNumber to endNumber inclusive as a candidate, so the
            // pool is the enum members whose values lie in that range. Candidates are filtered,
            // counted against the match history, and the least-met ones are kept.
            for (int i = (int)startNumber; i <= (int)endNumber; i++)
            {
                TeamNumber number = (TeamNumber)i;
                // Skip the opponent of the previous game so the same team is not met twice in a
                // row.
                if (EVManager.Instance.MatchUpTeamNumbers.Count > 0 && number == EVManager.Instance.MatchUpTeamNumbers.Last())
                {
                    continue;
                }

                //2つ前と違うチーム
                if (EVManager.Instance.MatchUpTeamNumbers.Count > 1 && number == EVManager.Instance.MatchUpTeamNumbers[EVManager.Instance.MatchUpTeamNumbers.Count - 2])
                {
                    continue;
                }

                // Count how often this candidate appears in the whole history and track the lowest
                // count seen.
                firstDictionary[number] = EVManager.Instance.MatchUpTeamNumbers.Count(m => m == number);
                if (firstDictionary[number] < min)
                {
                    min = firstDictionary[number];
                }
            }

            // Keep only the candidates tied at the minimum. In the example above, if s003 was met
            // once and the other three never, this list holds s006, s007 and s008.
            List<TeamNumber> secondList = new List<TeamNumber>();
            foreach (var pair in firstDictionary)
            {
                if (pair.Value == min)
                {
                    secondList.Add(pair.Key);
                }
            }

            // Pick one of the tied candidates at random, using an index between 0 and Count - 1.
            int index = RandomCreator.GetRandomValue(0, secondList.Count - 1);
            return secondList[index];
        }

        /// <summary>
        /// Each helper below fixes the range of team numbers that the shared picker draws from for
        /// one stage of a cup.
        /// </summary>
        private static TeamNumber GetTeamNumberIn_s00()
        {
            return GetTeamNumber(TeamNumber.s003, TeamNumber.s008);
        }
        private static TeamNumber GetTeamNumberIn_s01()
        {
            return GetTeamNumber(TeamNumber.s011, TeamNumber.s016);
        }
        private static TeamNumber GetTeamNumberIn_s02()
        {
            // Before any Summer Koshien appearance, s021 is forced while it has been met two times
            // or fewer, so it is the opponent for the first three such games. After that, the
            // picker chooses between s021 and s022.
            if (EVManager.Instance.SummerKoshienCount == 0)
            {
                if (EVManager.Instance.MatchUpTeamNumbers.Count(t => t == TeamNumber.s021) <= 2)
                {
                    return TeamNumber.s021;
                }
            }
            return GetTeamNumber(TeamNumber.s021, TeamNumber.s022);
        }
        private static TeamNumber GetTeamNumberIn_sk02()
        {
            return GetTeamNumber(TeamNumber.sk021, TeamNumber.sk026);
        }
        private static TeamNumber GetTeamNumberIn_sk03()
        {
            return GetTeamNumber(TeamNumber.sk031, TeamNumber.sk035);
        }
        private static TeamNumber GetTeamNumberIn_sk04()
        {
            return GetTeamNumber(TeamNumber.sk041, TeamNumber.sk042);
        }

        private static TeamNumber GetTeamNumberIn_v00()
        {
            return GetTeamNumber(TeamNumber.v001, TeamNumber.v006);
        }
        private static TeamNumber GetTeamNumberIn_v01()
        {
            return GetTeamNumber(TeamNumber.v011, TeamNumber.v016);
        }
        private static TeamNumber GetTeamNumberIn_v02()
        {
            // Mirrors the s02 rule for the spring side: while SpringKoshienCount is 0, v021 is
            // forced until it has been met three times.
            if (EVManager.Instance.SpringKoshienCount == 0)
            {
                if (EVManager.Instance.MatchUpTeamNumbers.Count(t => t == TeamNumber.v021) <= 2)
                {
                    return TeamNumber.v021;
                }
            }
            return GetTeamNumber(TeamNumber.v021, TeamNumber.v022);
        }
        private static TeamNumber GetTeamNumberIn_vk02()
        {
            return GetTeamNumber(TeamNumber.vk021, TeamNumber.vk025);
        }
        private static TeamNumber GetTeamNumberIn_vk03()
        {
            return GetTeamNumber(TeamNumber.vk031, TeamNumber.vk035);
        }
    }
}
