using System.Collections.Generic;
using System.Linq;
using Model.Event;
using Model.Event.Enum;
using Model.Game.Data;
using Model.Game.Enum;
using Xunit;

namespace Tests.Model
{
    /// <summary>
    /// The data a match reads: the opponents' rosters and the cheering table.
    /// </summary>
    public class MatchDataTests
    {
        [Fact]
        public void EveryOpponentTheSelectorCanPickIsALegalTeam()
        {
            var manager = EngineTests.NewCareer();
            // Past the first Koshien, so the final rounds draw from their whole pool.
            manager.SummerKoshienCount = 1;
            manager.SpringKoshienCount = 1;
            var cups = new[]
            {
                (CupKind.TutorialGame, 1), (CupKind.SummerPreliminary, 5), (CupKind.SummerKoshien, 5),
                (CupKind.AutumnPreliminary, 3), (CupKind.AutumnCup, 2), (CupKind.SpringKoshien, 4),
            };
            var picked = new HashSet<TeamNumber>();

            foreach (var easy in new[] { false, true })
            foreach (var (cup, rounds) in cups)
            for (int round = 1; round <= rounds; round++)
            {
                manager.IsEasyMode = easy;
                manager.CurrentCup = cup;
                manager.GameRound = round;
                manager.MatchUpTeamNumbers.Clear();

                // The selector prefers the teams met least, so it runs through its whole pool
                // before it repeats one; s000 after each pick keeps its "not the last two" rule
                // from shortening the pool.
                while (true)
                {
                    var team = ComTeamSelector.GetTeamSetting();
                    TeamSettingBuilder.CheckTeamSetting(team);
                    if (manager.MatchUpTeamNumbers.Contains(team.TeamNumber))
                    {
                        break;
                    }

                    picked.Add(team.TeamNumber);
                    manager.MatchUpTeamNumbers.AddRange(new[] { team.TeamNumber, TeamNumber.s000, TeamNumber.s000 });
                }
            }

            // s003-s008, s010, s011-s016, s021-s022, sk021-sk026, sk031-sk035, sk041-sk042,
            // v001-v006, v011-v016, v021-v022, vk021-vk025, vk031-vk035.
            Assert.Equal(52, picked.Count);
        }

        [Fact]
        public void AMatchPlaysItsCheeringLines()
        {
            var manager = EngineTests.NewCareer();
            EngineTests.RunToJuly(manager);
            var lines = new List<string>();

            // A quiet match (no runner in scoring position from the 7th on) raises no cheering,
            // so matches are played until one has lines.
            for (int match = 0; match < 5 && lines.Count == 0; match++)
            {
                var gameManager = manager.CreateGameManager(null);
                var cheering = new CheeringManager();
                // As the match screen does on each of the two events.
                gameManager.ShowCheeringBeforePitching += () => lines.AddRange(cheering
                    .GetCheeringMessageList(gameManager.CheeringKindBeforePitching, false, gameManager.GameData)
                    .Select(m => m.MessageText));
                gameManager.ShowCheeringAfterPitching += () => lines.AddRange(cheering
                    .GetCheeringMessageList(gameManager.CheeringKindAfterPitching, true, gameManager.GameData)
                    .Select(m => m.MessageText));

                for (int i = 0; i < 5000 && !gameManager.GameData.IsEnd; i++)
                {
                    gameManager.ContinueGameByOnePitchingBall();
                }

                Assert.True(gameManager.GameData.IsEnd);
            }

            Assert.NotEmpty(lines);
            Assert.All(lines, l => Assert.Matches("^.+『[^X]+』$", l));
        }
    }
}
