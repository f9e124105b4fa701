/*
 * Drives the season and match engine through a fresh scenario-mode career and checks what each
 * step leaves behind: roster legality, the calendar reaching the July preliminary, save and load
 * round trips, a match played to its end and recorded, substitutions, and roster changes after a
 * loss or a new intake. NewCareer, RunToJuly and PlayToEnd are internal so that MatchDataTests and
 * StoryTextTests can build on the same setup. Every test starts from ChangeNewInstance on the
 * process-wide EVManager, which is why the assembly attribute below turns off parallel runs.
 */
using System;
using System.Linq;
using Common;
using Model.Event;
using Model.Event.Enum;
using Model.Game;
using Model.Game.Data;
using Model.Game.Enum;
using Model.PlayerData.Enum;
using Xunit;

// EVManager.Instance, RandomCreator and the resource caches are process-wide, so tests that
// touch them must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests.Model
{
    /// <summary>
    /// The season and match engine, driven as the app drives it: a new career, the calendar,
    /// a match, the result and saving.
    /// </summary>
    public class EngineTests
    {
        internal static EVManager NewCareer()
        {
            // StoryTextTests call EVManager.Instance after this and expect the same career, for
            // example reading its captain through the returned manager.
            var manager = EVManager.Instance.ChangeNewInstance();
            manager.IsScenarioMode = true;
            return manager;
        }

        internal static void RunToJuly(EVManager manager)
        {
            // This loop has no cap and relies on Run advancing the month. From the starting April
            // it takes three calls, through May and June to July. Once the July cup is active, Run
            // stops moving the month, so the loop cannot overshoot.
            while (manager.Month != 7)
            {
                manager.Run();
            }
        }

        internal static GameManager PlayToEnd(GameManager gameManager)
        {
            gameManager.HighSpeedGameMode = true;
            // The 2000-batter cap keeps a game that never ends from hanging the run. The assertion
            // below then fails in its place.
            for (int i = 0; i < 2000 && !gameManager.GameData.IsEnd; i++)
            {
                gameManager.ContinueGameByOneBatter(false);
            }

            Assert.True(gameManager.GameData.IsEnd);
            return gameManager;
        }

        [Fact]
        public void NewCareerHasALegalRoster()
        {
            var team = NewCareer().TeamSetting;

            TeamSettingBuilder.CheckTeamSetting(team);
            // Distinct positions must number nine, so no two playing members share a defense
            // position.
            Assert.Equal(9, team.CurrentPlayingMembers.Select(m => m.DefensePosition).Distinct().Count());
            Assert.Contains(team.AllDefaultTeamMembers, m => m.Player.Grade == 3);
        }

        [Fact]
        public void RunMovesTheCalendarAndStartsTheSummerPreliminaryInJuly()
        {
            var manager = NewCareer();
            Assert.Equal(4, manager.Month);

            manager.Run();
            Assert.Equal(5, manager.Month);
            Assert.False(manager.IsActiveCup);

            RunToJuly(manager);
            Assert.Equal(CupKind.SummerPreliminary, manager.CurrentCup);
            Assert.Equal(1, manager.GameRound);

            // No month passes while the cup is on.
            manager.Run();
            Assert.Equal(7, manager.Month);
        }

        [Fact]
        public void SaveAndLoadKeepTheTeamItsPlayersAndTheRandomState()
        {
            var manager = NewCareer();
            manager.Run();
            var before = manager.TeamSetting.AllDefaultTeamMembers;

            var bytes = manager.Save();
            // These five draws come after Save and before loading. The check below only holds if
            // loading puts the random state back to where Save captured it, so the draws repeat
            // exactly.
            var expected = Enumerable.Range(0, 5).Select(_ => RandomCreator.GetRandomValue(0, 1000)).ToList();
            var loaded = manager.GetEVManager(bytes);

            Assert.Equal(expected, Enumerable.Range(0, 5).Select(_ => RandomCreator.GetRandomValue(0, 1000)).ToList());
            var after = loaded.TeamSetting.AllDefaultTeamMembers;
            Assert.Equal(manager.TeamSetting.Name, loaded.TeamSetting.Name);
            // The tuples are compared in order, so the loaded roster must match member by member,
            // including each player's self-practice count.
            Assert.Equal(before.Select(m => (m.Player.PlayerId, m.Name, m.DefensePosition, m.Meet, m.Player.SelfPractices.Count)),
                         after.Select(m => (m.Player.PlayerId, m.Name, m.DefensePosition, m.Meet, m.Player.SelfPractices.Count)));

            // A loaded team plays: its game copies share the loaded players.
            loaded.TeamSetting.CreateCurrentMembersFromDefault();
            TeamSettingBuilder.CheckTeamSetting(loaded.TeamSetting);
            // Assert.Same checks reference identity: the game member must hold the loaded Player
            // object itself, not a copy.
            Assert.Same(after[0].Player, loaded.TeamSetting.CurrentGameMembers[0].Player);
        }

        [Fact]
        public void AMatchIsPlayedToItsEndAndItsResultIsRecorded()
        {
            var manager = NewCareer();
            RunToJuly(manager);

            var game = PlayToEnd(manager.CreateGameManager(null)).GameData;
            var user = game.UserTeamSetting;
            var atBats = user.AllCurrentGameMembers.Sum(m => m.BatCount);
            Assert.True(atBats > 0);
            // The game members' at-bats must equal the career players' BatCount, which shows the
            // match wrote its counts through to the roster's players.
            Assert.Equal(atBats, manager.TeamSetting.AllDefaultTeamMembers.Sum(m => m.Player.BatCount));
            Assert.True(user.CurrentPitchedMembers.Any());

            // The sign of the run delta picks the result. A delta of 3 gives Win, -1 gives Lose
            // and 0 gives Draw.
            var kind = game.RunScoreDeltaForUser > 0 ? GameResultKind.Win
                : game.RunScoreDeltaForUser < 0 ? GameResultKind.Lose : GameResultKind.Draw;
            manager.ApplyGameResult(kind, game.ComTeamSetting.SchoolGradeKindByTotal, game.ComTeamSetting.TeamNumber);

            // One result recorded means the three counters sum to exactly one, whichever kind it
            // was.
            Assert.Equal(1, manager.Win + manager.Lose + manager.Draw);
            Assert.Equal(kind, manager.LatestGameResult);
            Assert.Contains(game.ComTeamSetting.TeamNumber, manager.MatchUpTeamNumbers);
            // The game's exp has been turned into practice and spent.
            Assert.All(manager.TeamSetting.AllDefaultTeamMembers, m => Assert.Equal(0, m.Player.GameExp));
        }

        [Fact]
        public void ASubstituteTakesTheSlotHeReplacesAndOnlyOneOnTheMoundIsARelief()
        {
            var manager = NewCareer();
            RunToJuly(manager);
            var user = manager.CreateGameManager(null).GameData.UserTeamSetting;
            var pitcher = user.CurrentPlayingPitcher;
            var batter = user.CurrentPlayingMembers.First(m => m != pitcher);
            var hitter = user.CurrentSubMembers.First(m => !m.IsPitcher);
            var relief = user.CurrentSubMembers.First(m => m.IsPitcher);

            // As the time menu's changes are replayed: a pinch hitter, then a pitcher for the one on the mound.
            user.ChangeMember(batter, hitter, true, 1);
            user.ChangeMember(pitcher, relief, false, 1);

            Assert.False(hitter.IsRelief);
            Assert.True(relief.IsRelief);
            Assert.Same(relief, user.CurrentPlayingPitcher);
            // The members who left keep their place in the order for the result's order column.
            Assert.Equal(user.CurrentPlayingMembers.IndexOf(hitter) + 1, batter.OrderNumber);
            Assert.Equal(user.CurrentPlayingMembers.IndexOf(relief) + 1, pitcher.OrderNumber);
        }

        [Fact]
        public void AGameSavedMidwayGoesOnAfterLoading()
        {
            var manager = NewCareer();
            RunToJuly(manager);
            var gameManager = manager.CreateGameManager(null);
            gameManager.HighSpeedGameMode = true;
            // Ten batters leave the game somewhere mid-inning with a live batter and pitcher to
            // compare after loading.
            for (int i = 0; i < 10; i++)
            {
                gameManager.ContinueGameByOneBatter(false);
            }

            var saved = gameManager.GameData;
            var loaded = GameData.Load(saved.Save());

            Assert.Equal(saved.CurrentBatter.Player.PlayerId, loaded.CurrentBatter.Player.PlayerId);
            Assert.Equal(saved.CurrentPitcher.PitchingResult.ThrowBallCount, loaded.CurrentPitcher.PitchingResult.ThrowBallCount);
            // Both the game member's pitching result and its player's are compared, since each
            // holds its own ball count.
            Assert.Equal(saved.CurrentPitcher.Player.PitchingResult.ThrowBallCount, loaded.CurrentPitcher.Player.PitchingResult.ThrowBallCount);
            // Here the loaded GameData is passed where the other tests pass null, and the resumed
            // game must still reach its end.
            PlayToEnd(manager.CreateGameManager(loaded));
        }

        [Fact]
        public void LosingTheSummerPreliminarySendsTheThirdYearsAwayAndLeavesALegalRoster()
        {
            var manager = NewCareer();
            RunToJuly(manager);

            // Losing the first preliminary round ends the cup. The third-years then leave, and the
            // remaining roster must still pass CheckTeamSetting.
            manager.ApplyGameResult(GameResultKind.Lose, SchoolGradeKind.Week, TeamNumber.s003);

            Assert.False(manager.IsActiveCup);
            Assert.DoesNotContain(manager.TeamSetting.AllDefaultTeamMembers, m => m.Player.Grade == 3);
            TeamSettingBuilder.CheckTeamSetting(manager.TeamSetting);
        }

        [Fact]
        public void AWhiteCatSeasonAtMiddleRankBringsACatFreshmanWithoutAnEpisodeRecruit()
        {
            var manager = NewCareer();
            manager.SeasonCount = 4;
            manager.SchoolGradeKindForThisYear = SchoolGradeKind.MiddleRank;

            // SeasonCount 4 and the middle rank are set before the intake is drawn, since
            // ResetFreshMen reads the career as it stands.
            manager.ResetFreshMen();

            // Exactly one first-year with InitialAbility G must arrive, with no second one from an
            // episode.
            Assert.Single(manager.TeamSetting.AllDefaultTeamMembers, m => m.Player.Grade == 1 && m.Player.InitialAbility == InitialAbility.G);
        }
    }
}
