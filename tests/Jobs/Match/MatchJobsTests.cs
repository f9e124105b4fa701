using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Model.Event;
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

        [Fact]
        public void J30_J31_J32_TheHighSpeedModeKeptAcrossARestartPlaysTheMatchToItsResultTheFirstWinIsTweetedAndRecorded()
        {
            Run(home =>
            {
                var career = RunningProgram.SaveCareerAtSummerPreliminary(home, StrongTeam);
                using (var program = new RunningProgram(home))
                {
                    program.Wait("SoundButton \"試合へ\"");
                    program.Send("tap 高");
                    program.Send("quit");
                    Assert.True(program.WaitForExit());
                }

                using (var program = new RunningProgram(home))
                {
                    program.GoToMatch(out var card);
                    Assert.Contains("GradientLabel \"夏の予選 1回戦\"", card);
                    // The two line-ups of the high-speed board, the batting side marked.
                    program.Wait("Label \"攻撃中\"");
                    // The strong team wins. When a hit of its took the lead (as mostly), the first win
                    // is offered as a tweet over the result screen; a lead taken otherwise (a wild
                    // pitch...) gives none.
                    var result = program.WaitForScreen(s => s.Contains("Label \"勝利\"") || s.Contains("初勝利おめでとうございます！"), TimeSpan.FromMinutes(3));
                    string tweet = null;
                    try
                    {
                        tweet = result.Contains("初勝利") ? result : program.WaitForScreen(s => s.Contains("初勝利おめでとうございます！"), TimeSpan.FromSeconds(5));
                    }
                    catch (TimeoutException)
                    {
                    }
                    if (tweet != null)
                    {
                        Assert.Contains($"{career.TeamName}\\n1年目 夏の予選 1回戦", tweet);
                        result = program.Do("tap OK(送信)", "Label \"勝利\"");
                        var np = Path.Combine(home, "Brivivel", "SystemSetting.xml");
                        for (var i = 0; i < 100 && !File.ReadAllText(np).Contains("<NP>2</NP>"); i++) System.Threading.Thread.Sleep(100);
                        Assert.Contains("<NP>2</NP>", File.ReadAllText(np));
                        var twitter = Path.Combine(home, "Brivivel", "Twitter");
                        Assert.Contains("初勝利！", File.ReadAllText(Directory.GetFiles(Path.Combine(twitter, "statuses")).Single()));
                        Assert.NotEmpty(Directory.GetFiles(Path.Combine(twitter, "media")));
                    }
                    Assert.Contains($"Label \"{career.TeamName}\"", result);

                    // Both teams' records page by page, then the result goes into the season.
                    var fielders = program.Do("tap 進む", "Label \"野手成績\"");
                    Assert.Contains($"Label \"{career.TeamName}\"", fielders);
                    program.Do("tap 進む", "Label \"投手成績\"");
                    var report = program.Do("tap OK", "GradientLabel \"成長レポート\"");
                    Assert.Contains("獲得経験値（1ヶ月の練習を100%とした場合の比率）", report);
                    var season = report;
                    while (!season.Contains("Label \"夏の予選 2回戦\"")) season = program.Do("tap 440 250", "SoundButton \"試合へ\"");
                    program.Send("quit");
                    Assert.True(program.WaitForExit());
                }

                Assert.Equal(1, EVManager.Instance.GetEVManager(File.ReadAllBytes(Path.Combine(home, "Brivivel", "SaveData1.xml"))).Win);
            });
        }

        // The count lamps of the pitching screen: balls, strikes, outs.
        private static string Count(string screen) => string.Join(" ", new[] { 149, 179, 209 }.Select(y => Regex.Match(screen, $"Label \"(\\d+)\" \\(99,{y} ").Groups[1].Value));

        [Fact]
        public void J25_J27_J28_J29_FromTheMatchUpCardToBattingInstructionsTheCaptainsCutInAPinchHitterAndTheSkipTap()
        {
            Run(home =>
            {
                // The captain leads off, so he plays.
                var career = RunningProgram.SaveCareerAtSummerPreliminary(home, manager =>
                {
                    foreach (var member in manager.TeamSetting.AllDefaultTeamMembers) member.Player.IsCaptain = member == manager.TeamSetting.DefaultGameMembers[0];
                });
                var names = career.TeamSetting.AllDefaultTeamMembers.Select(m => m.Name).ToList();
                using (var program = new RunningProgram(home))
                {
                    // J25: the first round's card, the user's school batting first on the left.
                    program.GoToMatch(out var card);
                    Assert.Contains("GradientLabel \"夏の予選 1回戦\"", card);
                    Assert.Contains($"GradientLabel \"{career.TeamName}\" (40,44", card);
                    Assert.Contains("GradientLabel \"先攻\" (40,0", card);
                    var batting = program.Wait("SoundButton \"待て\"");
                    Assert.Contains("Label \"1表\"", batting);
                    Assert.Equal("0 0 0", Count(batting));

                    // J27: 待て lets one pitch go by: a ball or a strike (or a dead ball, the next batter).
                    program.Send("tap 待て");
                    var next = program.WaitForScreen(s => s.Contains("SoundButton \"待て\"") && (Count(s) != "0 0 0" || s.Contains("Label \"2番")), TimeSpan.FromMinutes(1));
                    Assert.Contains(Count(next), new[] { "1 0 0", "0 1 0", "0 0 0" });
                    // With no runner the steal button carries no judgement (it is off).
                    Assert.Contains("SoundButton \"盗塁\" (", next);

                    // J29: the captain's power-up shows him in a cut-in and lifts the batter.
                    var captain = career.TeamSetting.CaptainMember.Name;
                    program.Send("tap キャプテン");
                    var lifted = program.WaitForScreen(s => s.Contains("SoundButton \"待て\"") && !s.Contains("SoundButton \"キャプテン\""), TimeSpan.FromMinutes(1));
                    Assert.True(program.Saw(s => s.Contains($"Label \"{captain}\\n「")), "the captain's cut-in");
                    Assert.Matches("Label \"(ミート|パワー|走力|守備力|智力)\\+\\d", lifted);

                    // J28: time, a pinch hitter from the bench onto the current batter.
                    program.Do("tap タイム", "SoundButton \"代打\"");
                    program.Do("tap 代打", "GradientLabel \"現在の打者\"");
                    // The first touch on a member list explains it (once on a device).
                    program.Do("tap 160 54", "[オーダー設定]の画面です。");
                    program.Do("tap OK", "GradientLabel \"現在の打者\"");
                    foreach (var point in new[] { "160 54", "160 54", "430 54", "430 54" }) program.Send("tap " + point);
                    var banner = program.Do("tap OK", "Label \"代打\"");
                    var hitter = Regex.Match(banner, "Label \"代打\" [^\n]*\nLabel \"([^\"]+)\"").Groups[1].Value;
                    Assert.Contains(hitter, names);
                    Assert.NotEqual(captain, hitter);

                    // J29: おまかせ plays on by itself; a tap on the field during the play gives the
                    // decision back (when the at-bat ends first, the next one asks anyway).
                    program.Wait("SoundButton \"おまかせ\"");
                    program.Send("tap おまかせ");
                    var play = program.WaitForScreen(s => s.Contains("画面をタップすると次の指示までとばします") || s.Contains("SoundButton \"おまかせ\""), TimeSpan.FromMinutes(2));
                    if (!play.Contains("SoundButton \"おまかせ\""))
                    {
                        program.Send("tap 440 150");
                        program.Wait("SoundButton \"おまかせ\"");
                    }
                    // The pitches were called over the plate.
                    Assert.True(program.Saw(s => Regex.IsMatch(s, "GradientText \"(ストライク|ボール|ファウル)[^\"]*\" \\(240,180 ")), "the calls");
                }
            });
        }

        [Fact]
        public void J26_InAPinchTheDefensiveShiftAndAPitchAreGiven()
        {
            Run(home =>
            {
                // In the second round of the first season the user's school bats last; its starter
                // is wild but tireless, so the first inning soon brings a pinch, which the match lets the user
                // play (the rest runs in high speed).
                RunningProgram.SaveCareerAtSummerPreliminary(home, manager =>
                {
                    manager.GameRound = 2;
                    var starter = manager.TeamSetting.DefaultGameMembers.Take(9).Single(m => m.DefensePosition == DefensePosition.Pitcher);
                    var pitching = starter.Player.PitcherAbility;
                    pitching.Control = pitching.Fastball = pitching.Breakingball = 1;
                    // He is not worn out (and replaced) before the pinch comes.
                    pitching.Stamina = 20;
                    starter.ClearRemainingStamina();
                });
                using (var program = new RunningProgram(home))
                {
                    program.GoToMatch(out var card);
                    Assert.Contains("GradientLabel \"後攻\" (40,0", card);
                    string fielding = null;
                    while (fielding == null)
                    {
                        var screen = program.WaitForScreen(s => s.Contains("SoundButton \"直球\\n厳しいコース\"") || s.Contains("SoundButton \"待て\""), TimeSpan.FromMinutes(2));
                        if (screen.Contains("SoundButton \"待て\""))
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
                    var next = program.WaitForScreen(s => s.Contains("SoundButton \"直球\\n厳しいコース\"") || s.Contains("SoundButton \"待て\""), TimeSpan.FromMinutes(2));
                    // The count moved on, or the pitch ended the at-bat.
                    Assert.True(Count(next) != Count(fielding) || Regex.Match(next, "Label \"\\d番").Value != Regex.Match(fielding, "Label \"\\d番").Value, next);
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
