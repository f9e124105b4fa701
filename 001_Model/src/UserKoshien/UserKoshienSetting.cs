/*
 * Runs an elimination bracket whose round names and final detection recognise 2, 8, 16, 32 and 64
 * teams. User teams are added from an EVManager, computer teams then fill up to TeamCount, and
 * InitializeTournament draws each team's slot. After the draw a team's list index is its bracket
 * slot, and GameRound/GameNumber point at the current game. CurrentTopTeam and CurrentBottomTeam
 * work out that game's two teams from the counters and each team's Lost flag. ApplyGameResult
 * marks the loser, shifts the per-round line kinds stored on the teams, advances the counters and
 * plays out any game that involves a blank team. InitializeTournament must run before
 * ApplyGameResult, because GameRound is 0 until then and the team lookups throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model.Event;
using Model.Game;
using Model.Game.Data;
using Model.Game.Enum;
using Model.UserKoshien.Enum;
using Common;

namespace Model.UserKoshien
{
    /// <summary>
    /// Only the constructor assigns UserKoshienTeams, so the same list instance is kept for the
    /// object's lifetime; the draw reorders it in place.
    /// </summary>
    public class UserKoshienSetting
    {
        public UserKoshienSetting()
        {
            // Two teams means a single game, which IsFinalMatch treats as the final in round 1.
            TeamCount = 2; // 初期値

            UserKoshienTeams = new List<UserKoshienTeam>();
        }

        /// <summary>
        /// UserKoshienが有効か
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// チーム数
        /// </summary>
        public int TeamCount { get; set; }

        /// <summary>
        /// UserKoshienに出場するチーム
        /// </summary>
        public List<UserKoshienTeam> UserKoshienTeams { get; private set; }

        /// <summary>
        /// 正式な乱数かどうか
        /// </summary>
        public bool IsOfficialRandomNumber { get; set; }

        /// <summary>
        /// 現在の回戦
        /// </summary>
        public int GameRound { get; private set; }

        /// <summary>
        /// 現在の試合数
        /// </summary>
        public int GameNumber { get; private set; }

        /// <summary>
        /// 現在の試合情報
        /// </summary>
        public string CurrentGameInfo
        {
            // Builds the label from GameRound and GameNumber, then swaps in a special round name.
            // Example: TeamCount 16, GameRound 3, GameNumber 2 gives "準決勝 第2試合". Round 4 of 16
            // teams is the final, so it gives "決勝戦" with an empty game-number part.
            get
            {
                string gameRoundString = string.Format("{0}回戦", GameRound);
                string gameNumberString = string.Format("第{0}試合", GameNumber);

                // The final is tested first so it never gets a semifinal or quarterfinal label.
                // The semifinal is the round before the final and the quarterfinal the round
                // before that; for 8 teams these are rounds 3, 2 and 1.
                if (IsFinalMatch)
                {
                    gameRoundString = "決勝戦";
                    gameNumberString = string.Empty;
                }
                else if (
                    (TeamCount == 8 && GameRound == 2) ||
                    (TeamCount == 16 && GameRound == 3) ||
                    (TeamCount == 32 && GameRound == 4) ||
                    (TeamCount == 64 && GameRound == 5))
                {
                    gameRoundString = "準決勝";
                }
                else if (
                    (TeamCount == 8 && GameRound == 1) ||
                    (TeamCount == 16 && GameRound == 2) ||
                    (TeamCount == 32 && GameRound == 3) ||
                    (TeamCount == 64 && GameRound == 4))
                {
                    gameRoundString = "準々決勝";
                }

                return string.Format("{0} {1}", gameRoundString, gameNumberString);
            }
        }

        /// <summary>
        /// 決勝戦かどうか
        /// </summary>
        public bool IsFinalMatch
        {
            get
            {
                // The final is round log2(TeamCount): 1 for 2 teams, 3 for 8, 4 for 16, 5 for 32
                // and 6 for 64.
                if (TeamCount == 2 && GameRound == 1
                    || TeamCount == 8 && GameRound == 3
                    || TeamCount == 16 && GameRound == 4
                    || TeamCount == 32 && GameRound == 5
                    || TeamCount == 64 && GameRound == 6)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// 現在の表チーム
        /// </summary>
        public UserKoshienTeam CurrentTopTeam
        {
            get
            {
                // Each game in round r covers a block of 2^r consecutive slots, and the top team
                // is the one unbeaten team in the first half of that block. Example: round 3, game
                // 2 covers slots 8..15, so the top team is the team in 8..11 whose Lost is false.
                switch (GameRound)
                {
                    // Round 1 indexes the list directly and ignores Lost, so it relies on list
                    // order matching LoadNumber. Game 3 pairs indices 4 and 5.
                    case 1:
                        return UserKoshienTeams[(GameNumber * 2) - 2];
                    // From round 2 on, First throws InvalidOperationException if no unbeaten team
                    // lies in the range. Every earlier game in that half must therefore already
                    // have had its result applied.
                    case 2:
                        return UserKoshienTeams.First(t =>
                            t.LoadNumber >= (GameNumber * 4) - 4 &&
                            t.LoadNumber <= (GameNumber * 4) - 3 &&
                            !t.Lost);
                    case 3:
                        return UserKoshienTeams.First(t =>
                            t.LoadNumber >= (GameNumber * 8) - 8 &&
                            t.LoadNumber <= (GameNumber * 8) - 5 &&
                            !t.Lost);
                    case 4:
                        return UserKoshienTeams.First(t =>
                            t.LoadNumber >= (GameNumber * 16) - 16 &&
                            t.LoadNumber <= (GameNumber * 16) - 9 &&
                            !t.Lost);
                    case 5:
                        return UserKoshienTeams.First(t =>
                            t.LoadNumber >= (GameNumber * 32) - 32 &&
                            t.LoadNumber <= (GameNumber * 32) - 17 &&
                            !t.Lost);
                    case 6:
                        return UserKoshienTeams.First(t =>
                            t.LoadNumber >= (GameNumber * 64) - 64 &&
                            t.LoadNumber <= (GameNumber * 64) - 33 &&
                            !t.Lost);
                    default:
                        // Reached when GameRound is 0 before InitializeTournament, or when it is
                        // above 6.
                        throw new Exception("Invalid GameRound");
                }
            }
        }

        /// <summary>
        /// 現在の裏チーム
        /// </summary>
        public UserKoshienTeam CurrentBottomTeam
        {
            get
            {
                // Mirrors CurrentTopTeam over the second half of the block; round 3, game 2 looks
                // at slots 12..15.
                switch (GameRound)
                {
                    case 1:
                        // The odd index of the round-1 pair, e.g. index 5 for game 3.
                        return UserKoshienTeams[(GameNumber * 2) - 1];
                    case 2:
                        return UserKoshienTeams.First(t =>
                            t.LoadNumber >= (GameNumber * 4) - 2 &&
                            t.LoadNumber <= (GameNumber * 4) - 1 &&
                            !t.Lost);
                    case 3:
                        return UserKoshienTeams.First(t =>
                            t.LoadNumber >= (GameNumber * 8) - 4 &&
                            t.LoadNumber <= (GameNumber * 8) - 1 &&
                            !t.Lost);
                    case 4:
                        return UserKoshienTeams.First(t =>
                            t.LoadNumber >= (GameNumber * 16) - 8 &&
                            t.LoadNumber <= (GameNumber * 16) - 1 &&
                            !t.Lost);
                    case 5:
                        return UserKoshienTeams.First(t =>
                            t.LoadNumber >= (GameNumber * 32) - 16 &&
                            t.LoadNumber <= (GameNumber * 32) - 1 &&
                            !t.Lost);
                    case 6:
                        return UserKoshienTeams.First(t =>
                            t.LoadNumber >= (GameNumber * 64) - 32 &&
                            t.LoadNumber <= (GameNumber * 64) - 1 &&
                            !t.Lost);
                    default:
                        throw new Exception("Invalid GameRound");
                }
            }
        }

        /// <summary>
        /// UserKoshienが終了したかどうか
        /// </summary>
        public bool UserKoshienEnd
        {
            get
            {
                // Becomes true once GameRound has moved past the final round. ApplyGameResult
                // moves it there after the final, because the final round has exactly one game.
                if (TeamCount == 2 && GameRound > 1
                    || TeamCount == 8 && GameRound > 3
                    || TeamCount == 16 && GameRound > 4
                    || TeamCount == 32 && GameRound > 5
                    || TeamCount == 64 && GameRound > 6)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// チームを追加する(ユーザーチーム)
        /// </summary>
        /// <param name="evManager">イベントマネージャー</param>
        public void AddTeamSetting(EVManager evManager)
        {
            TeamSetting teamSetting = evManager.TeamSetting;

            // LoadNumber here is only a 1-based entry order; InitializeTournament overwrites it
            // with the drawn slot. The event manager itself is kept on the team alongside its
            // TeamSetting.
            UserKoshienTeam userKoshienTeam = new UserKoshienTeam(teamSetting)
            {
                LoadNumber = UserKoshienTeams.Count + 1,
                IsEasyModeTeam = evManager.IsEasyMode,
                EVManager = evManager
            };
            UserKoshienTeams.Add(userKoshienTeam);

            // Stamina is cleared on the event manager's TeamSetting after that setting has been
            // handed to the new team.
            teamSetting.ClearStamina(); // スタミナリセット
        }

        /// <summary>
        /// チームを追加する(コンピュータチーム)
        /// </summary>
        public void AddComTeamSettings()
        {

            // The first computer team uses sk041, the second sk029 and every later one sk028,
            // following the toggle at the end of the loop.
            TeamNumber teamNumber = TeamNumber.sk041;

            // Adds teams until Count reaches TeamCount; if the list already holds that many or
            // more, nothing is added.
            while (UserKoshienTeams.Count < TeamCount)
            {
                UserKoshienTeam userKoshienTeam;

                // For 64 teams, every entry from the 49th on is created with the parameterless
                // constructor instead of from a TeamSetting. The team-number toggle does not
                // advance for these entries. When 48 or fewer teams exist beforehand, exactly 16
                // entries are made this way.
                if (TeamCount == 64 && UserKoshienTeams.Count >= 48)
                {
                    userKoshienTeam = new UserKoshienTeam() { LoadNumber = UserKoshienTeams.Count + 1 };
                    UserKoshienTeams.Add(userKoshienTeam);
                    continue;
                }

                TeamSettingBuilder teamSettingBuilder = new TeamSettingBuilder();
                // A new builder is created for each computer team.
                userKoshienTeam = new UserKoshienTeam(teamSettingBuilder.CreateTeamSetting(teamNumber)) { LoadNumber = UserKoshienTeams.Count + 1 };
                UserKoshienTeams.Add(userKoshienTeam);

                // Trace: sk041 becomes sk029, and sk029 becomes sk028. Any value other than sk041
                // becomes sk028, so sk028 repeats from then on.
                teamNumber = teamNumber == TeamNumber.sk041 ? TeamNumber.sk029 : TeamNumber.sk028;
            }
   
        }

        /// <summary>
        /// UserKoshienの抽選を行う
        /// </summary>
        public void InitializeTournament()
        {

            // Official draws seed RandomCreator from team strength: each TeamSetting.Total is
            // multiplied by 100 and truncated, the results are summed and the sum is taken modulo
            // 1000. Example: totals 1.234 and 2.5 give 123 + 250 = 373, so the seed is 373. The
            // same set of totals therefore reseeds with the same value.
            if (IsOfficialRandomNumber)
                RandomCreator.SetSeed(UserKoshienTeams.Sum(team => (int)(team.TeamSetting.Total * 100d)) % 1000);

            // Only the 64-team draw has seeds and byes; the other sizes are shuffled freely.
            if (TeamCount == 64)
            {
                // Setting every team to -1 lets the free-slot search below tell placed teams from
                // unplaced ones.
                foreach (UserKoshienTeam team in UserKoshienTeams)
                    team.LoadNumber = -1;

                // シードの決定
                List<UserKoshienTeam> seedTeams = UserKoshienTeams.OrderByDescending(t => t.Total).Take(16).ToList();
                // The 16 highest Totals take fixed slots, strongest first; OrderByDescending is
                // stable, so ties keep list order. Each seed slot is one half of a first-round
                // pair (2k, 2k+1). Seed 1 at 63 and seed 2 at 0 sit in opposite halves, so they
                // can meet only in the final.
                seedTeams[0].LoadNumber = 63;
                seedTeams[1].LoadNumber = 0;
                seedTeams[2].LoadNumber = 31;
                seedTeams[3].LoadNumber = 32;
                seedTeams[4].LoadNumber = 47;
                seedTeams[5].LoadNumber = 16;
                seedTeams[6].LoadNumber = 15;
                seedTeams[7].LoadNumber = 48;                
                seedTeams[8].LoadNumber = 55;
                seedTeams[9].LoadNumber = 8;
                seedTeams[10].LoadNumber = 23;
                seedTeams[11].LoadNumber = 40;
                seedTeams[12].LoadNumber = 39;
                seedTeams[13].LoadNumber = 24;
                seedTeams[14].LoadNumber = 7;
                seedTeams[15].LoadNumber = 56;

                // SeedNumber runs 1..16 in the same Total order.
                for(int i = 0; i < seedTeams.Count; i++)
                    seedTeams[i].SeedNumber = i + 1;

                // 不戦勝の決定
                List<UserKoshienTeam> blankTeams = UserKoshienTeams.Where(t => t.IsBlankTeam).ToList();
                // Blank team n takes the other slot of seed n's first-round pair: 62 with 63, 1
                // with 0, 30 with 31, and so on. Each seed therefore opens against a blank team, a
                // game that ApplyGameResultForBlankTeam settles. Blank teams past the sixteenth
                // keep -1 and are drawn normally.
                int blankTeamCount = blankTeams.Count;

                if (blankTeamCount > 0) blankTeams[0].LoadNumber = 62;
                if (blankTeamCount > 1) blankTeams[1].LoadNumber = 1;
                if (blankTeamCount > 2) blankTeams[2].LoadNumber = 30;
                if (blankTeamCount > 3) blankTeams[3].LoadNumber = 33;
                if (blankTeamCount > 4) blankTeams[4].LoadNumber = 46;
                if (blankTeamCount > 5) blankTeams[5].LoadNumber = 17;
                if (blankTeamCount > 6) blankTeams[6].LoadNumber = 14;
                if (blankTeamCount > 7) blankTeams[7].LoadNumber = 49;
                if (blankTeamCount > 8) blankTeams[8].LoadNumber = 54;
                if (blankTeamCount > 9) blankTeams[9].LoadNumber = 9;
                if (blankTeamCount > 10) blankTeams[10].LoadNumber = 22;
                if (blankTeamCount > 11) blankTeams[11].LoadNumber = 41;
                if (blankTeamCount > 12) blankTeams[12].LoadNumber = 38;
                if (blankTeamCount > 13) blankTeams[13].LoadNumber = 25;
                if (blankTeamCount > 14) blankTeams[14].LoadNumber = 6;
                if (blankTeamCount > 15) blankTeams[15].LoadNumber = 57;

                // 通常の抽選
                foreach (UserKoshienTeam team in UserKoshienTeams.Where(t => t.LoadNumber < 0).OrderBy(t => RandomCreator.GetRandomValue(0, int.MaxValue - 1)).ToList())
                {
                    // Unplaced teams, in random order, each take the lowest free slot counting up
                    // from 0. ToList snapshots the unplaced set before any slot is written. With
                    // 16 seeds and 16 blanks placed, 32 teams fill the remaining 32 slots.
                    for (int number = 0; number < TeamCount; number++)
                    {
                        // Any rescans every team, so each placement costs one pass over the list
                        // per candidate slot.
                        if (!UserKoshienTeams.Any(t => t.LoadNumber == number))
                        {
                            team.LoadNumber = number;
                            break;
                        }
                    }
                }

            }
            else
            {
                // Each team gets a random key, and the sort below turns those keys into a random
                // bracket order.
                foreach (UserKoshienTeam team in UserKoshienTeams)
                    team.LoadNumber = RandomCreator.GetRandomValue(0, int.MaxValue - 1);
            }

            // The copy is needed because OrderBy is deferred. Sorting UserKoshienTeams directly
            // would be enumerated after Clear and add nothing.
            List<UserKoshienTeam> l = new List<UserKoshienTeam>();
            l.AddRange(UserKoshienTeams);
            UserKoshienTeams.Clear();
            UserKoshienTeams.AddRange(l.OrderBy(t => t.LoadNumber));

            for (int i = 0; i < UserKoshienTeams.Count; i++)
            {
                UserKoshienTeam team = UserKoshienTeams[i];

                // Renumbering makes LoadNumber equal to the list index, turning random keys into
                // slots 0..Count-1. The round-1 index lookups and all the row arithmetic in
                // ApplyGameResult depend on this.
                team.LoadNumber = i;
                // Round-1 lines: even rows get NextTopLine and odd rows NextBottomLine, matching
                // the top and bottom sides in CurrentTopTeam and CurrentBottomTeam.
                team.TournamentVisualFirst = (i % 2 == 0 ? TournamentVisualKind.NextTopLine : TournamentVisualKind.NextBottomLine);

                // For round k the block has 2^k rows, and its two middle rows get NextTopLine and
                // NextBottomLine. From round 3 on, the other rows between the quarter points get
                // VerticalLine. All remaining rows keep their existing value. For round 2 this
                // means rows 1 and 2 of each four.
                switch (i % 4)
                {
                    case 1:
                        team.TournamentVisualSecond = TournamentVisualKind.NextTopLine; break;
                    case 2:
                        team.TournamentVisualSecond = TournamentVisualKind.NextBottomLine; break;
                }

                // In an 8-row block the middle rows are 3 and 4, and rows 2 and 5 are vertical.
                switch (i % 8)
                {
                    case 2:
                        team.TournamentVisualThird = TournamentVisualKind.VerticalLine; break;
                    case 3:
                        team.TournamentVisualThird = TournamentVisualKind.NextTopLine; break;
                    case 4:
                        team.TournamentVisualThird = TournamentVisualKind.NextBottomLine; break;
                    case 5:
                        team.TournamentVisualThird = TournamentVisualKind.VerticalLine; break;
                }

                // In a 16-row block the middle rows are 7 and 8, and rows 4..11 are otherwise
                // vertical.
                switch (i % 16)
                {
                    case 4:
                        team.TournamentVisualFourth = TournamentVisualKind.VerticalLine; break;
                    case 5:
                        team.TournamentVisualFourth = TournamentVisualKind.VerticalLine; break;
                    case 6:
                        team.TournamentVisualFourth = TournamentVisualKind.VerticalLine; break;
                    case 7:
                        team.TournamentVisualFourth = TournamentVisualKind.NextTopLine; break;
                    case 8:
                        team.TournamentVisualFourth = TournamentVisualKind.NextBottomLine; break;
                    case 9:
                        team.TournamentVisualFourth = TournamentVisualKind.VerticalLine; break;
                    case 10:
                        team.TournamentVisualFourth = TournamentVisualKind.VerticalLine; break;
                    case 11:
                        team.TournamentVisualFourth = TournamentVisualKind.VerticalLine; break;
                }

                // In a 32-row block the middle rows are 15 and 16, and rows 8..23 are otherwise
                // vertical.
                switch (i % 32)
                {
                    case 8:
                        team.TournamentVisualFifth = TournamentVisualKind.VerticalLine; break;
                    case 9:
                        team.TournamentVisualFifth = TournamentVisualKind.VerticalLine; break;
                    case 10:
                        team.TournamentVisualFifth = TournamentVisualKind.VerticalLine; break;
                    case 11:
                        team.TournamentVisualFifth = TournamentVisualKind.VerticalLine; break;
                    case 12:
                        team.TournamentVisualFifth = TournamentVisualKind.VerticalLine; break;
                    case 13:
                        team.TournamentVisualFifth = TournamentVisualKind.VerticalLine; break;
                    case 14:
                        team.TournamentVisualFifth = TournamentVisualKind.VerticalLine; break;
                    case 15:
                        team.TournamentVisualFifth = TournamentVisualKind.NextTopLine; break;
                    case 16:
                        team.TournamentVisualFifth = TournamentVisualKind.NextBottomLine; break;
                    case 17:
                        team.TournamentVisualFifth = TournamentVisualKind.VerticalLine; break;
                    case 18:
                        team.TournamentVisualFifth = TournamentVisualKind.VerticalLine; break;
                    case 19:
                        team.TournamentVisualFifth = TournamentVisualKind.VerticalLine; break;
                    case 20:
                        team.TournamentVisualFifth = TournamentVisualKind.VerticalLine; break;
                    case 21:
                        team.TournamentVisualFifth = TournamentVisualKind.VerticalLine; break;
                    case 22:
                        team.TournamentVisualFifth = TournamentVisualKind.VerticalLine; break;
                    case 23:
                        team.TournamentVisualFifth = TournamentVisualKind.VerticalLine; break;
                }

                // The 31 and 32 tests must come before the range test; otherwise the middle pair
                // would fall inside 16..47 and be marked vertical.
                if (i % 64 == 31)
                    team.TournamentVisualSixth = TournamentVisualKind.NextTopLine;
                else if (i % 64 == 32)
                    team.TournamentVisualSixth = TournamentVisualKind.NextBottomLine;
                else if (i % 64 >= 16 && i % 64 <= 47)
                    team.TournamentVisualSixth = TournamentVisualKind.VerticalLine;

            }

            // The bracket starts at round 1, game 1, and any pairs involving blank teams are then
            // played out at once.
            GameRound = 1;
            GameNumber = 1;

            ApplyGameResultForBlankTeam();
        }

        /// <summary>
        /// 不戦勝のゲーム結果を適用する
        /// </summary>
        private void ApplyGameResultForBlankTeam()
        {
            // Once the final has been recorded there is no current game to inspect.
            if (UserKoshienEnd)
                return;

            // A game between two real teams is left for a caller to report through
            // ApplyGameResult.
            if (!CurrentTopTeam.IsBlankTeam && !CurrentBottomTeam.IsBlankTeam)
                return;

            // If the bottom team is blank the top wins (true); otherwise the top is blank and the
            // bottom wins. When both are blank the top advances, so a blank team can reach the
            // next round.
            ApplyGameResult(CurrentBottomTeam.IsBlankTeam);

            // ApplyGameResult already ends by calling this method, so this call finds the same
            // stopping state and returns. Chains of byes are handled by that mutual recursion, one
            // level per bye.
            ApplyGameResultForBlankTeam();
        }

        /// <summary>
        /// ゲーム結果の適用
        /// </summary>
        /// <param name="topOrBottomWin">表チームが勝ったかどうか</param>
        public void ApplyGameResult(bool topOrBottomWin) // true:表, false:裏
        {

            // The loser is looked up before its Lost flag changes. Marking the bottom team does
            // not move the top lookup, because the top lookup's range excludes the bottom half.
            if (topOrBottomWin)
            {
                CurrentBottomTeam.Lost = true;
            }
            else
            {
                CurrentTopTeam.Lost = true;
            }

            // Line kinds are shifted as enum offsets: rows on the winner's side get +1 and rows on
            // the loser's side get +2. If the top team won, top rows get +1 and bottom rows +2; if
            // the bottom team won, the reverse. What the shifted values draw depends on
            // TournamentVisualKind's member order.
            int existsEvent = topOrBottomWin ? 1 : 2;
            int nonEvent = !topOrBottomWin ? 1 : 2;

            switch (GameRound)
            {
                case 1:
                    // Round 1 shifts both rows of the game, the same indices CurrentTopTeam and
                    // CurrentBottomTeam read.
                    UserKoshienTeams[((GameNumber * 2) - 2)].TournamentVisualFirst += existsEvent; // 表
                    UserKoshienTeams[((GameNumber * 2) - 1)].TournamentVisualFirst += nonEvent; // 裏
                    break;
                case 2:
                    // Each later round shifts the rows that InitializeTournament gave lines for
                    // that round, here the middle 2 of each 4. Game 2 shifts rows 5 and 6.
                    UserKoshienTeams[((GameNumber * 4) - 3)].TournamentVisualSecond += existsEvent;
                    UserKoshienTeams[((GameNumber * 4) - 2)].TournamentVisualSecond += nonEvent;
                    break;
                case 3:
                    // These are the middle four rows of the 8-row block: for game 1, rows 2 and 3
                    // are on the top side and rows 4 and 5 on the bottom side.
                    UserKoshienTeams[((GameNumber * 8) - 6)].TournamentVisualThird += existsEvent;
                    UserKoshienTeams[((GameNumber * 8) - 5)].TournamentVisualThird += existsEvent;
                    UserKoshienTeams[((GameNumber * 8) - 4)].TournamentVisualThird += nonEvent;
                    UserKoshienTeams[((GameNumber * 8) - 3)].TournamentVisualThird += nonEvent;
                    break;
                case 4:
                    // Rows 4..11 of each 16-row block, split 4/4 between the top and bottom sides.
                    UserKoshienTeams[((GameNumber * 16) - 12)].TournamentVisualFourth += existsEvent;
                    UserKoshienTeams[((GameNumber * 16) - 11)].TournamentVisualFourth += existsEvent;
                    UserKoshienTeams[((GameNumber * 16) - 10)].TournamentVisualFourth += existsEvent;
                    UserKoshienTeams[((GameNumber * 16) - 9)].TournamentVisualFourth += existsEvent;
                    UserKoshienTeams[((GameNumber * 16) - 8)].TournamentVisualFourth += nonEvent;
                    UserKoshienTeams[((GameNumber * 16) - 7)].TournamentVisualFourth += nonEvent;
                    UserKoshienTeams[((GameNumber * 16) - 6)].TournamentVisualFourth += nonEvent;
                    UserKoshienTeams[((GameNumber * 16) - 5)].TournamentVisualFourth += nonEvent;
                    break;
                case 5:
                    // Rows 8..23 of each 32-row block, split 8/8 between the sides.
                    UserKoshienTeams[((GameNumber * 32) - 24)].TournamentVisualFifth += existsEvent;
                    UserKoshienTeams[((GameNumber * 32) - 23)].TournamentVisualFifth += existsEvent;
                    UserKoshienTeams[((GameNumber * 32) - 22)].TournamentVisualFifth += existsEvent;
                    UserKoshienTeams[((GameNumber * 32) - 21)].TournamentVisualFifth += existsEvent;
                    UserKoshienTeams[((GameNumber * 32) - 20)].TournamentVisualFifth += existsEvent;
                    UserKoshienTeams[((GameNumber * 32) - 19)].TournamentVisualFifth += existsEvent;
                    UserKoshienTeams[((GameNumber * 32) - 18)].TournamentVisualFifth += existsEvent;
                    UserKoshienTeams[((GameNumber * 32) - 17)].TournamentVisualFifth += existsEvent;
                    UserKoshienTeams[((GameNumber * 32) - 16)].TournamentVisualFifth += nonEvent;
                    UserKoshienTeams[((GameNumber * 32) - 15)].TournamentVisualFifth += nonEvent;
                    UserKoshienTeams[((GameNumber * 32) - 14)].TournamentVisualFifth += nonEvent;
                    UserKoshienTeams[((GameNumber * 32) - 13)].TournamentVisualFifth += nonEvent;
                    UserKoshienTeams[((GameNumber * 32) - 12)].TournamentVisualFifth += nonEvent;
                    UserKoshienTeams[((GameNumber * 32) - 11)].TournamentVisualFifth += nonEvent;
                    UserKoshienTeams[((GameNumber * 32) - 10)].TournamentVisualFifth += nonEvent;
                    UserKoshienTeams[((GameNumber * 32) - 9)].TournamentVisualFifth += nonEvent;
                    break;
                case 6:
                    // Rows 16..47 of the 64-row block, split 16/16; round 6 has only game 1.
                    UserKoshienTeams[((GameNumber * 64) - 48)].TournamentVisualSixth += existsEvent;
                    UserKoshienTeams[((GameNumber * 64) - 47)].TournamentVisualSixth += existsEvent;
                    UserKoshienTeams[((GameNumber * 64) - 46)].TournamentVisualSixth += existsEvent;
                    UserKoshienTeams[((GameNumber * 64) - 45)].TournamentVisualSixth += existsEvent;
                    UserKoshienTeams[((GameNumber * 64) - 44)].TournamentVisualSixth += existsEvent;
                    UserKoshienTeams[((GameNumber * 64) - 43)].TournamentVisualSixth += existsEvent;
                    UserKoshienTeams[((GameNumber * 64) - 42)].TournamentVisualSixth += existsEvent;
                    UserKoshienTeams[((GameNumber * 64) - 41)].TournamentVisualSixth += existsEvent;
                    UserKoshienTeams[((GameNumber * 64) - 40)].TournamentVisualSixth += existsEvent;
                    UserKoshienTeams[((GameNumber * 64) - 39)].TournamentVisualSixth += existsEvent;
                    UserKoshienTeams[((GameNumber * 64) - 38)].TournamentVisualSixth += existsEvent;
                    UserKoshienTeams[((GameNumber * 64) - 37)].TournamentVisualSixth += existsEvent;
                    UserKoshienTeams[((GameNumber * 64) - 36)].TournamentVisualSixth += existsEvent;
                    UserKoshienTeams[((GameNumber * 64) - 35)].TournamentVisualSixth += existsEvent;
                    UserKoshienTeams[((GameNumber * 64) - 34)].TournamentVisualSixth += existsEvent;
                    UserKoshienTeams[((GameNumber * 64) - 33)].TournamentVisualSixth += existsEvent;
                    UserKoshienTeams[((GameNumber * 64) - 32)].TournamentVisualSixth += nonEvent;
                    UserKoshienTeams[((GameNumber * 64) - 31)].TournamentVisualSixth += nonEvent;
                    UserKoshienTeams[((GameNumber * 64) - 30)].TournamentVisualSixth += nonEvent;
                    UserKoshienTeams[((GameNumber * 64) - 29)].TournamentVisualSixth += nonEvent;
                    UserKoshienTeams[((GameNumber * 64) - 28)].TournamentVisualSixth += nonEvent;
                    UserKoshienTeams[((GameNumber * 64) - 27)].TournamentVisualSixth += nonEvent;
                    UserKoshienTeams[((GameNumber * 64) - 26)].TournamentVisualSixth += nonEvent;
                    UserKoshienTeams[((GameNumber * 64) - 25)].TournamentVisualSixth += nonEvent;
                    UserKoshienTeams[((GameNumber * 64) - 24)].TournamentVisualSixth += nonEvent;
                    UserKoshienTeams[((GameNumber * 64) - 23)].TournamentVisualSixth += nonEvent;
                    UserKoshienTeams[((GameNumber * 64) - 22)].TournamentVisualSixth += nonEvent;
                    UserKoshienTeams[((GameNumber * 64) - 21)].TournamentVisualSixth += nonEvent;
                    UserKoshienTeams[((GameNumber * 64) - 20)].TournamentVisualSixth += nonEvent;
                    UserKoshienTeams[((GameNumber * 64) - 19)].TournamentVisualSixth += nonEvent;
                    UserKoshienTeams[((GameNumber * 64) - 18)].TournamentVisualSixth += nonEvent;
                    UserKoshienTeams[((GameNumber * 64) - 17)].TournamentVisualSixth += nonEvent;
                    break;
            }

            // GameNumber moves to the next game, and the round advances once GameNumber exceeds
            // that round's game count, TeamCount / 2^round.
            GameNumber++;

            // Example with TeamCount 8: after round 1 game 4, GameNumber becomes 5, which exceeds
            // 8/2, so round 2 starts at game 1. After the final (round 3, game 1), GameNumber 2
            // exceeds 8/8 and GameRound becomes 4, which makes UserKoshienEnd true.
            if (GameRound == 1 && GameNumber > TeamCount / 2 ||
                GameRound == 2 && GameNumber > TeamCount / 4 ||
                GameRound == 3 && GameNumber > TeamCount / 8 ||
                GameRound == 4 && GameNumber > TeamCount / 16 ||
                GameRound == 5 && GameNumber > TeamCount / 32 ||
                GameRound == 6 && GameNumber > TeamCount / 64)
            {
                GameRound++;
                GameNumber = 1;
            }

            // Advancing may land on a game that involves a blank team, so those games are played
            // out before control returns to the caller.
            ApplyGameResultForBlankTeam();
        }
    }

}
