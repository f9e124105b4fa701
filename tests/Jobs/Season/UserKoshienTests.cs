/*
 * Drives the tournament through its public calls, with no screen. An official eight-team draw is
 * made of the new career's team plus computer teams, and every game is played in order until one
 * team is left unbeaten.
 */
using System.Collections.Generic;
using System.Linq;
using Model.UserKoshien;
using Tests.Model;
using Xunit;

namespace Tests.Jobs.Season
{
    /// <summary>E11: User Koshien has no screen; a caller drives its public calls.</summary>
    public class UserKoshienTests
    {
        private static UserKoshienSetting Draw()
        {
            // The teams are added first; InitializeTournament then makes the draw from them.
            var setting = new UserKoshienSetting { TeamCount = 8, IsOfficialRandomNumber = true };
            // The career's own team, made by NewCareer in the test.
            setting.AddTeamSetting(global::Model.Event.EVManager.Instance);
            setting.AddComTeamSettings();
            setting.InitializeTournament();
            return setting;
        }

        [Fact]
        public void AnOfficialEightTeamDrawIsPlayedRoundByRoundToOneChampion()
        {
            EngineTests.NewCareer();
            var setting = Draw();
            Assert.Equal(8, setting.UserKoshienTeams.Count);
            // An official draw depends on the teams alone.
            Assert.Equal(setting.UserKoshienTeams.OrderBy(t => t.LoadNumber).Select(t => t.Name),
                Draw().UserKoshienTeams.OrderBy(t => t.LoadNumber).Select(t => t.Name));

            var games = new List<string>();
            // Even-numbered games pass true and odd ones false. So the top team loses game 1, the
            // bottom team loses game 2, and so on, which the next assertion checks.
            while (!setting.UserKoshienEnd)
            {
                games.Add(setting.CurrentGameInfo);
                var top = setting.CurrentTopTeam;
                var bottom = setting.CurrentBottomTeam;
                Assert.False(top.Lost || bottom.Lost);
                setting.ApplyGameResult(games.Count % 2 == 0);
                Assert.True(games.Count % 2 == 0 ? bottom.Lost : top.Lost);
            }

            // Eight teams give four quarter-finals, two semi-finals and one final, seven games in
            // all.
            Assert.Equal(new[]
            {
                "準々決勝 第1試合", "準々決勝 第2試合", "準々決勝 第3試合", "準々決勝 第4試合",
                "準決勝 第1試合", "準決勝 第2試合", "決勝戦 ",
            }, games);
            // Seven losses among eight teams leave exactly one team that never lost.
            Assert.Single(setting.UserKoshienTeams, t => !t.Lost);
        }
    }
}
