using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Model.Event;
using Model.Event.Enum;
using Model.Game.Data;
using Model.Game.Enum;
using Tests.Start;
using Xunit;

namespace Tests.Jobs.Match
{
    // The match jobs from the README's start command: a career left at the summer preliminary is
    // opened, 試合へ leads through the match-up card and the starting line-up into the match.
    public class MatchJobsTests
    {
        private static void Run(Action<string> job)
        {
            var home = Path.Combine(Path.GetTempPath(), "brivivel-match-" + Guid.NewGuid().ToString("N"));
            try
            {
                job(home);
            }
            finally
            {
                if (Directory.Exists(home)) Directory.Delete(home, true);
            }
        }

        // Runs the job in a new career until its match brings what the job looks for (the job
        // returns true); by chance, a match may bring none.
        private static void RunUntilTheMatchBringsIt(Func<string, bool> job)
        {
            for (var attempt = 0; attempt < 4; attempt++)
            {
                var brought = false;
                Run(home => brought = job(home));
                if (brought) return;
            }
            Assert.Fail("four matches in new careers did not bring it");
        }

        // A team far above the first round's opponent: every fielder at the top of the scale and
        // a starting pitcher who lasts the match.
        private static void StrongTeam(EVManager manager)
        {
            foreach (var member in manager.TeamSetting.AllDefaultTeamMembers)
            {
                var ability = member.Player.FielderAbility;
                ability.Meet = ability.Power = ability.Run = ability.Defense = ability.Wisdom = 20;
            }
            var starter = manager.TeamSetting.DefaultGameMembers.Take(9).Single(m => m.DefensePosition == DefensePosition.Pitcher);
            var pitching = starter.Player.PitcherAbility;
            pitching.Fastball = pitching.Breakingball = pitching.Control = pitching.Stamina = 20;
            starter.ClearRemainingStamina();
        }

        // The strong team, its first win behind it: a win in high speed brings no tweet over the result.
        private static void StrongTeamPastItsFirstWin(EVManager manager)
        {
            StrongTeam(manager);
            manager.Win = 1;
        }

        // The strong team's match in high speed (高 tapped on the season screen), to its result screen.
        private static string PlayToTheResult(RunningProgram program)
        {
            program.Wait("SoundButton \"試合へ\"");
            program.Send("tap 高");
            program.GoToMatch(out _);
            return program.WaitForScreen(s => s.Contains("Label \"勝利\"") || s.Contains("おめでとうございます！"), TimeSpan.FromMinutes(3));
        }

        [Fact]
        public void J30_HighSpeedComesByItselfWhenNothingIsAtStakeAndTheButtonKeepsItToTheEnd()
        {
            Run(home =>
            {
                RunningProgram.SaveCareerAtSummerPreliminary(home, StrongTeamPastItsFirstWin);
                using (var program = new RunningProgram(home))
                {
                    program.GoToMatch(out _);
                    // The first inning at bat is played by the user; left to itself, the match goes on
                    // to the high-speed board once nothing is at stake.
                    var screen = program.Wait("SoundButton \"待て\"");
                    while (!screen.Contains("Label \"攻撃中\""))
                    {
                        if (screen.Contains("SoundButton \"おまかせ\"")) program.Send("tap おまかせ");
                        screen = program.WaitForScreen(s => s.Contains("SoundButton \"おまかせ\"") || s.Contains("Label \"攻撃中\""), TimeSpan.FromMinutes(2));
                    }

                    // 高 keeps it there: no decision is asked again before the result.
                    program.Send("tap 高");
                    var end = program.WaitForScreen(s => s.Contains("Label \"勝利\"") || s.Contains("SoundButton \"おまかせ\""), TimeSpan.FromMinutes(3));
                    Assert.Contains("Label \"勝利\"", end);
                }
            });
        }

        [Fact]
        public void J31_TheResultShowsEachTeamsRecordsInBattingOrderAndGoesIntoTheSeason()
        {
            Run(home =>
            {
                var career = RunningProgram.SaveCareerAtSummerPreliminary(home, StrongTeamPastItsFirstWin);
                using (var program = new RunningProgram(home))
                {
                    var result = PlayToTheResult(program);
                    Assert.Contains($"Label \"{career.TeamName}\"", result);

                    // Both teams' records page by page, the batters by their place in the order.
                    var fielders = program.Do("tap 進む", "Label \"野手成績\"");
                    Assert.Contains($"Label \"{career.TeamName}\"", fielders);
                    for (var order = 1; order <= 9; order++) Assert.Contains($"GradientLabel \"{order}\" (45,{82 + 28 * order} ", fielders);
                    program.Do("tap 進む", "Label \"投手成績\"");
                    var report = program.Do("tap OK", "GradientLabel \"成長レポート\"");
                    Assert.Contains("獲得経験値（1ヶ月の練習を100%とした場合の比率）", report);
                    var season = report;
                    while (!season.Contains("Label \"夏の予選 2回戦\"")) season = program.Do("tap 440 250", "SoundButton \"試合へ\"");
                    program.Send("quit");
                    Assert.True(program.WaitForExit());
                }

                Assert.Equal(2, RunningProgram.SavedCareer(home).Win);
            });
        }

        [Fact]
        public void J32_TheFirstWinIsOfferedAsATweetThatBringsNP()
        {
            RunUntilTheMatchBringsIt(home =>
            {
                var career = RunningProgram.SaveCareerAtSummerPreliminary(home, StrongTeam);
                using (var program = new RunningProgram(home))
                {
                    var tweet = PlayToTheResult(program);
                    // The tweet tells of the batter whose play took the lead. A lead taken on a pitch
                    // that ends no at-bat, a wild pitch say, tells of none (about one first win in eight).
                    try
                    {
                        if (!tweet.Contains("おめでとうございます！")) tweet = program.WaitForScreen(s => s.Contains("おめでとうございます！"), TimeSpan.FromSeconds(10));
                    }
                    catch (TimeoutException)
                    {
                        return false;
                    }
                    Assert.Contains("初勝利おめでとうございます！", tweet);
                    Assert.Contains($"{career.TeamName}\\n1年目 夏の予選 1回戦", tweet);
                    program.Do("tap OK(送信)", "Label \"勝利\"");
                    var np = Path.Combine(home, "Brivivel", "SystemSetting.xml");
                    for (var i = 0; i < 100 && !File.ReadAllText(np).Contains("<NP>2</NP>"); i++) System.Threading.Thread.Sleep(100);
                    Assert.Contains("<NP>2</NP>", File.ReadAllText(np));
                    var twitter = Path.Combine(home, "Brivivel", "Twitter");
                    Assert.Contains("初勝利！", File.ReadAllText(Directory.GetFiles(Path.Combine(twitter, "statuses")).Single()));
                    Assert.NotEmpty(Directory.GetFiles(Path.Combine(twitter, "media")));
                    return true;
                }
            });
        }

        [Fact]
        public void J33_ASummerKoshienSemiFinalWonTodayOffersNoSending()
        {
            Run(home =>
            {
                // The offer is gated to EventConstants.SendSaveDataLimit (2020-03-31); the gate stays.
                RunningProgram.SaveCareerAtSummerPreliminary(home, manager =>
                {
                    StrongTeamPastItsFirstWin(manager);
                    manager.Month = 8;
                    manager.CurrentCup = CupKind.SummerKoshien;
                    manager.GameRound = 4;
                    // Replayed after a draw against a first-round school, so that the strong team wins it.
                    manager.IsReMatch = true;
                    manager.MatchUpTeamNumbers.Add(TeamNumber.s003);
                });
                using (var program = new RunningProgram(home))
                {
                    Assert.Contains("Label \"1年目 夏の甲子園 準決勝\"", PlayToTheResult(program));
                    program.Do("tap OK", "GradientLabel \"成長レポート\"");
                    Assert.False(program.Saw(s => s.Contains("なんと素晴らしいプレイ！")));
                    program.Send("quit");
                    Assert.True(program.WaitForExit());
                }

                Assert.Contains("<NP>0</NP>", File.ReadAllText(Path.Combine(home, "Brivivel", "SystemSetting.xml")));
                Assert.False(File.Exists(Path.Combine(home, "Brivivel", "Firebase", "database.json"))
                             && File.ReadAllText(Path.Combine(home, "Brivivel", "Firebase", "database.json")).Contains("EVRecords"));
            });
        }

        // The count lamps of the pitching screen: balls, strikes, outs.
        private static string Count(string screen) => string.Join(" ", new[] { 149, 179, 209 }.Select(y => Regex.Match(screen, $"Label \"(\\d+)\" \\(99,{y} ").Groups[1].Value));

        // The batter of the pitching screen: his place in the order and his position.
        private static string Batter(string screen) => Regex.Match(screen, "Label \"\\d番 [^\"]*\"").Value;

        [Fact]
        public void J25_TheMatchUpCardShowsTheRoundAndTheUserSchoolBattingFirst()
        {
            Run(home =>
            {
                var career = RunningProgram.SaveCareerAtSummerPreliminary(home);
                using (var program = new RunningProgram(home))
                {
                    program.GoToMatch(out var card);
                    Assert.Contains("GradientLabel \"夏の予選 1回戦\"", card);
                    Assert.Contains($"GradientLabel \"{career.TeamName}\" (40,44", card);
                    Assert.Contains("GradientLabel \"先攻\" (40,0", card);
                    var batting = program.Wait("SoundButton \"待て\"");
                    Assert.Contains("Label \"1表\"", batting);
                    Assert.Equal("0 0 0", Count(batting));
                }
            });
        }

        [Fact]
        public void J27_WaitLetsOnePitchGoBy()
        {
            Run(home =>
            {
                RunningProgram.SaveCareerAtSummerPreliminary(home);
                using (var program = new RunningProgram(home))
                {
                    program.GoToMatch(out _);
                    program.Wait("SoundButton \"待て\"");
                    program.Send("tap 待て");
                    // A ball or a strike (or a dead ball, the next batter).
                    var next = program.WaitForScreen(s => s.Contains("SoundButton \"待て\"") && (Count(s) != "0 0 0" || s.Contains("Label \"2番")), TimeSpan.FromMinutes(1));
                    Assert.Contains(Count(next), new[] { "1 0 0", "0 1 0", "0 0 0" });
                    // With no runner the steal button carries no judgement (it is off); a dead ball puts one on first.
                    if (!next.Contains("Label \"2番")) Assert.Contains("SoundButton \"盗塁\" (", next);
                    // The pitch was called over the plate as the count shows (a dead ball is called a ball); the
                    // call can also come and go between two printed screens.
                    Assert.False(program.Saw(s => s.Contains($"GradientText \"{(Count(next) == "0 1 0" ? "ボール" : "ストライク")}\" (240,180 ")), "the call");
                }
            });
        }

        [Fact]
        public void J28_TimeBringsInAPinchHitter()
        {
            Run(home =>
            {
                var career = RunningProgram.SaveCareerAtSummerPreliminary(home);
                var names = career.TeamSetting.AllDefaultTeamMembers.Select(m => m.Name).ToList();
                using (var program = new RunningProgram(home))
                {
                    program.GoToMatch(out _);
                    program.Wait("SoundButton \"待て\"");
                    program.Do("tap タイム", "SoundButton \"代打\"");
                    program.Do("tap 代打", "GradientLabel \"現在の打者\"");
                    // The first touch on a member list explains it (once on a device).
                    program.Do("tap 160 54", "[オーダー設定]の画面です。");
                    program.Do("tap OK", "GradientLabel \"現在の打者\"");
                    // The current batter (the first of the list) changes places with the bench's first.
                    foreach (var point in new[] { "160 54", "160 54", "430 54", "430 54" }) program.Send("tap " + point);
                    var banner = program.Do("tap OK", "Label \"代打\"");
                    Assert.Contains(Regex.Match(banner, "Label \"代打\" [^\n]*\nLabel \"([^\"]+)\"").Groups[1].Value, names);
                }
            });
        }

        [Fact]
        public void J29_TheCaptainsCutInAndATapThatSkipsToTheNextDecision()
        {
            Run(home =>
            {
                // The captain leads off, so he plays.
                var career = RunningProgram.SaveCareerAtSummerPreliminary(home, manager =>
                {
                    foreach (var member in manager.TeamSetting.AllDefaultTeamMembers) member.Player.IsCaptain = member == manager.TeamSetting.DefaultGameMembers[0];
                });
                using (var program = new RunningProgram(home))
                {
                    program.GoToMatch(out _);
                    program.Wait("SoundButton \"待て\"");

                    // The captain's power-up shows him in a cut-in and lifts the batter.
                    var captain = career.TeamSetting.CaptainMember.Name;
                    program.Send("tap キャプテン");
                    var lifted = program.WaitForScreen(s => s.Contains("SoundButton \"待て\"") && !s.Contains("SoundButton \"キャプテン\""), TimeSpan.FromMinutes(1));
                    Assert.True(program.Saw(s => s.Contains($"Label \"{captain}\\n「")), "the captain's cut-in");
                    Assert.Matches("Label \"(ミート|パワー|走力|守備力|智力)\\+\\d", lifted);

                    // おまかせ plays the at-bat on by itself; a tap on the field during a pitch gives the
                    // decision back after it, to the same batter unless the pitch ended his at-bat.
                    for (var tries = 0; ; tries++)
                    {
                        Assert.True(tries < 8, "no tap gave the decision back within an at-bat");
                        var before = program.Wait("SoundButton \"おまかせ\"");
                        program.Send("tap おまかせ");
                        program.Wait("画面をタップすると次の指示までとばします");
                        program.Send("tap 440 150");
                        if (Batter(program.Wait("SoundButton \"おまかせ\"")) == Batter(before)) break;
                    }
                }
            });
        }

        // In the second round of the first season the user's school bats last; its starter is wild
        // but tireless, so a pinch soon comes, which the match lets the user play.
        private static void WildStarter(EVManager manager)
        {
            manager.GameRound = 2;
            var starter = manager.TeamSetting.DefaultGameMembers.Take(9).Single(m => m.DefensePosition == DefensePosition.Pitcher);
            var pitching = starter.Player.PitcherAbility;
            pitching.Control = pitching.Fastball = pitching.Breakingball = 1;
            pitching.Stamina = 20;
            starter.ClearRemainingStamina();
        }

        [Fact]
        public void J26_InAPinchTheDefensiveShiftAndAPitchAreGiven()
        {
            RunUntilTheMatchBringsIt(home =>
            {
                RunningProgram.SaveCareerAtSummerPreliminary(home, WildStarter);
                using (var program = new RunningProgram(home))
                {
                    program.GoToMatch(out var card);
                    Assert.Contains("GradientLabel \"後攻\" (40,0", card);
                    // What the match asks of the user next: a pitch, a batter's play, the tired starter's menu, or its result.
                    bool Asks(string s) => s.Contains("SoundButton \"直球\\n厳しいコース\"") || s.Contains("SoundButton \"待て\"") || s.Contains("GradientLabel \"出場選手\"") || s.Contains("SoundButton \"進む\"");
                    string fielding = null;
                    while (fielding == null)
                    {
                        var screen = program.WaitForScreen(Asks, TimeSpan.FromMinutes(2));
                        // The pinch rules weigh the runners against the lead: about one match in ten ends with none.
                        if (screen.Contains("SoundButton \"進む\"")) return false;
                        if (screen.Contains("GradientLabel \"出場選手\""))
                        {
                            // The starter tired: the match opens the member menu by itself, and the user keeps him.
                            program.Send("tap キャンセル");
                            program.WaitForScreen(s => !s.Contains("GradientLabel \"出場選手\""), TimeSpan.FromMinutes(1));
                        }
                        else if (screen.Contains("SoundButton \"待て\""))
                        {
                            // Batting: the batter is left to himself.
                            program.Send("tap おまかせ");
                            program.WaitForScreen(s => !s.Contains("SoundButton \"待て\""), TimeSpan.FromMinutes(1));
                        }
                        else fielding = screen;
                    }
                    Assert.DoesNotContain("Label \"外野前進\"", fielding);

                    program.TapItem(fielding, "SfCheckBox \"外野前進\"", 20);
                    var shifted = program.Wait("Label \"外野前進\"");
                    program.TapItem(shifted, "SoundButton \"直球\\n厳しいコース\"");
                    var next = program.WaitForScreen(Asks, TimeSpan.FromMinutes(2));
                    // The count moved on, or the pitch ended the at-bat (the tired starter's menu comes only then) or the match.
                    Assert.True(Count(next) != Count(fielding) || Regex.Match(next, "Label \"\\d番").Value != Regex.Match(fielding, "Label \"\\d番").Value, next);
                    return true;
                }
            });
        }

        [Fact]
        public void J34_AMatchQuitMidwayIsResumedAfterARestartAtTheSameInningAndCount()
        {
            Run(home =>
            {
                RunningProgram.SaveCareerAtSummerPreliminary(home);
                string before;
                using (var program = new RunningProgram(home))
                {
                    program.GoToMatch(out _);
                    program.Wait("SoundButton \"待て\"");
                    program.Send("tap 待て");
                    before = program.WaitForScreen(s => s.Contains("SoundButton \"待て\"") && (Count(s) != "0 0 0" || s.Contains("Label \"2番")), TimeSpan.FromMinutes(1));
                    program.Send("quit");
                    Assert.True(program.WaitForExit());
                }

                using (var program = new RunningProgram(home))
                {
                    program.Wait("SoundButton \"試合へ\"");
                    program.Send("tap 試合へ");
                    // No match-up card and no line-up: straight back to the decision left.
                    var after = program.WaitForScreen(s => s.Contains("GradientText \"VS\"") || s.Contains("SoundButton \"待て\""), TimeSpan.FromMinutes(1));
                    Assert.DoesNotContain("GradientText \"VS\"", after);
                    foreach (var item in new[] { "Label \"1表\"", Regex.Match(before, "Label \"\\d番 [^\"]*\"").Value })
                    {
                        Assert.Contains(item, after);
                    }
                    Assert.Equal(Count(before), Count(after));
                }
            });
        }

        [Fact]
        public void AMatchResumedFromItsSavePointPlaysOnTheCareersTeamSoItsExpReachesTheSeason()
        {
            var manager = EVManager.Instance.ChangeNewInstance();
            manager.IsScenarioMode = true;
            while (!manager.IsActiveCup) manager.Run();
            var saved = manager.CreateGameManager(null).GameData.Save();

            var resumed = manager.CreateGameManager(GameData.Load(saved));
            resumed.HighSpeedGameMode = true;
            resumed.ContinueGameByOneBatter(false);

            Assert.Contains(manager.TeamSetting.AllDefaultTeamMembers, m => m.Player.GameExp > 0);
        }
    }
}
