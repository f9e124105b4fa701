/*
 * Runs the season screen's jobs end to end. Each test gets its own data folder from Run and
 * prepares a career there, either a played tutorial or a saved career edited by a callback. It
 * then starts the program, drives it, and asserts on the screen text and on the saved files.
 * StartNewCareer wraps the path from the title to the customize screen, and AnswerStory wraps the
 * story box. Option and Row pull values out of the screen text by the coordinates the layout puts
 * them at. Tests that need a second career delete the folder and save a new career into the same
 * path before starting the next program.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Common;
using Model.Event;
using Model.Event.Enum;
using Model.Game.Enum;
using Model.PlayerData.Enum;
using Tests.Start;
using Xunit;

namespace Tests.Jobs.Season
{
    /// <summary>
    /// The season screen's jobs, run as a player runs them: the program started on the stand-in
    /// device, driven by taps and typed text, read from the screen it prints.
    /// </summary>
    public class SeasonJobsTests
    {
        /// <summary>
        /// Tap targets given as "x y" points: the story box, tapped to advance the story, and the
        /// growth-report panel, tapped to page through the report.
        /// </summary>
        private const string StoryBox = "300 400";
        private const string ReportPanel = "300 200";

        /// <summary>
        /// Deletes the folder even when an assertion fails. The existence check covers a job that
        /// deleted the folder itself and failed before saving a career into it again.
        /// </summary>
        private static void Run(Action<string> job)
        {
            var dataHome = RunningProgram.NewDataHome();
            try
            {
                job(dataHome);
            }
            finally
            {
                if (Directory.Exists(dataHome)) Directory.Delete(dataHome, true);
            }
        }

        // Title → 始めから → slot 1 → normal mode: the team customize screen of a new career.
        private static string StartNewCareer(RunningProgram program, bool firstTime)
        {
            // When firstTime is true the folder has no played tutorial, so a notice comes over the
            // slot list and its OK has to be tapped before the slots can be used.
            program.WaitForScreen("SoundButton \"始めから\"");
            var slots = program.Tap("始めから", "ノーマルモードで開始");
            if (firstTime)
            {
                Assert.Contains("お知らせ", slots);
                program.Tap("OK", "データがありません。");
            }

            // Returns the customize screen's text, which J11 checks for its fields and for the
            // missing キャンセル.
            return program.Tap("ノーマルモードで開始", "Label \"チーム設定\"");
        }

        // The season screen's story box: taps through it, answering a choice with the option given.
        private static string AnswerStory(RunningProgram program, Func<string, string> option, string after)
        {
            // Taps the story box until a choice shows, then taps the option picked from that
            // screen and waits for the given reply line. It then taps on until the story closes
            // and returns the season screen that follows.
            var choice = program.TapUntil(StoryBox, RunningProgram.ShowsChoice);
            program.Tap(option(choice), after);
            return program.TapUntil(StoryBox, RunningProgram.StoryClosed);
        }

        /// <summary>
        /// Options are the SoundButtons whose x is 240, counted in the order the screen text lists
        /// them. An index past the last one makes ElementAt throw.
        /// </summary>
        private static string Option(string screen, int index) =>
            Regex.Matches(screen, "SoundButton \"([^\"]+)\" \\(240,").Cast<System.Text.RegularExpressions.Match>().ElementAt(index).Groups[1].Value;

        // The freshmen list and the abilities of the one selected.
        private static string Freshmen(string screen) =>
            string.Join("\n", screen.Split('\n').Where(l => Regex.IsMatch(l, "\\((64|264|665),")));

        /// <summary>
        /// Reads the name label at x 190 with exactly this y. When no row matches, the result is an
        /// empty string, because a failed Match gives an empty group value.
        /// </summary>
        private static string Row(string screen, int y) => Regex.Match(screen, $"Label \"([^\"]+)\" \\(190,{y} ").Groups[1].Value;

        /// <summary>
        /// A new career's customize screen during the game start has no キャンセル and refuses three
        /// kinds of bad school name. It stores the manager name once the consent dialog's OK is
        /// tapped, and when reopened later it shows every value kept. After each refusal, OK has to
        /// be tapped before the next name is typed.
        /// </summary>
        [Fact]
        public void J11_TeamCustomizeRefusesBadNamesAsksConsentOnceAndKeepsNamesAndColours()
        {
            Run(home =>
            {
                // A played tutorial means StartNewCareer is called with firstTime false, so no
                // first-start notice appears.
                RunningProgram.PlayedTutorial(home);
                using (var program = new RunningProgram(home))
                {
                    var customize = StartNewCareer(program, false);
                    Assert.Contains("Label \"ﾕﾆﾌｫｰﾑ\"", customize);
                    // No cancel during the game start, unlike the reopened view at the end of the
                    // test.
                    Assert.DoesNotContain("キャンセル", customize);

                    // School name: empty, too long and emoji are refused by the string window.
                    program.Tap("430 75", "GradientLabel \"名前の設定\"");
                    // Focuses the string window's field, so the next typed text goes into it.
                    program.Tap("290 120", "focused");
                    // Nothing after the space types an empty name, the first one refused.
                    program.Send("type ");
                    Assert.Contains("GradientLabel \"エラー\"", program.Tap("750 115", "文字を入力してください。"));
                    program.Send("tap OK");
                    program.Send("type とても長い名前のテスト高校");
                    program.Tap("750 115", "10文字以内で入力してください。");
                    program.Send("tap OK");
                    program.Send("type 😀高校");
                    program.Tap("750 115", "絵文字などの特殊な文字は設定できません。");
                    program.Send("tap OK");
                    program.Send("type テスト高校");
                    // The accepted name appears on the school row at (150,61. The manager name
                    // goes one row below, at y 111.
                    program.Tap("750 115", "Label \"テスト高校\" (150,61");

                    program.Tap("430 125", "GradientLabel \"名前の設定\"");
                    program.Tap("290 120", "focused");
                    program.Send("type 田中");
                    program.Tap("750 115", "Label \"田中\" (150,111");

                    // Uniform colour from its combo box.
                    program.Tap("240 208", "Label \"Red\"");
                    // The colour picked shows on the uniform row.
                    program.Tap("Red", "Label \"Red\" (150,");

                    // The consent dialog: NG stays, OK goes on to the freshmen.
                    program.Tap("OK", "個人情報について");
                    // NG only closes the dialog: the customize screen with its 変更 button is back,
                    // and OK must be tapped again.
                    program.Tap("NG", "SoundButton \"変更\"");
                    program.Tap("OK", "個人情報について");
                    program.Tap("OK", "新入生(野手)");
                    // The manager name is already in the system setting file once the freshmen
                    // list shows.
                    Assert.Contains("<BossName>田中</BossName>", File.ReadAllText(Path.Combine(home, "Brivivel", "SystemSetting.xml")));

                    // Outside the game start the view can be cancelled; it shows what was kept.
                    var again = program.Tap("チーム設定", "SoundButton \"キャンセル\"");
                    // All three values survived the consent dialog and the freshmen screen.
                    Assert.Contains("Label \"テスト高校\" (150,61", again);
                    Assert.Contains("Label \"田中\" (150,111", again);
                    Assert.Contains("Label \"Red\" (150,", again);
                    program.Tap("キャンセル", "新入生(野手)");
                }
            });
        }

        /// <summary>
        /// Selecting a freshman shows his abilities, and a double tap opens his rename window. The
        /// new name is the one the team uses after the story, as read on the practice grid.
        /// </summary>
        [Fact]
        public void J12_AFreshmanSelectedShowsAbilitiesAndADoubleTapRenamesHimInTheTeam()
        {
            Run(home =>
            {
                RunningProgram.PlayedTutorial(home);
                using (var program = new RunningProgram(home))
                {
                    StartNewCareer(program, false);
                    program.Tap("OK", "個人情報について");
                    program.Tap("OK", "新入生(野手)");

                    // The row at 150 52 is the first freshman. The panel shows both a batting
                    // label (ミート) and a pitching label (直球).
                    var selected = program.Tap("150 52", "Label \"ミート\"");
                    Assert.Contains("Label \"直球\"", selected);
                    // Sent directly and then awaited, the double tap opens the rename window.
                    program.Send("doubletap 150 52");
                    program.WaitForScreen("の名前を変更");
                    program.Tap("290 120", "focused");
                    program.Send("type 山田");
                    // Closing this window takes a tap at x 685, not the 750 used by the team-name
                    // window. The new name shows on the first list row at (64,34.
                    program.Tap("685 115", "Label \"山田\" (64,34");

                    program.Tap("OK", "監督に就任した。");
                    // Any captain will do here, so the first option is taken.
                    AnswerStory(program, s => Option(s, 0), "が主将に決まった！");
                    var practice = program.Tap("練習設定", "SoundButton \"野手\"");
                    // The practice grid's name column at x 190 lists the renamed freshman.
                    Assert.Contains("Label \"山田\" (190,", practice);
                }
            });
        }

        /// <summary>
        /// Two ways to reset the freshmen. In a normal career, ten taps reveal a hidden button and
        /// three ad views then reset them. In debug mode the first tap resets at once, and from the
        /// second year on the older members stay as they were.
        /// </summary>
        [Fact]
        public void J13_ThreeRewardedVideosOrTheHiddenButtonInDebugModeResetTheFreshmen()
        {
            Run(home =>
            {
                RunningProgram.PlayedTutorial(home);
                using (var program = new RunningProgram(home))
                {
                    StartNewCareer(program, false);
                    program.Tap("OK", "個人情報について");
                    program.Tap("OK", "新入生(野手)");
                    var before = program.Tap("150 52", "Label \"ミート\"");

                    // More than ten taps on the hidden button show the reset button.
                    for (var i = 0; i < 10; i++) program.Send("tap 85 415");
                    // The eleventh tap shows the 広告表示 button at (45,400, and the twelfth opens the
                    // explanation.
                    program.Tap("85 415", "SoundButton \"広告表示\" (45,400");
                    program.Tap("85 415", "新入生リセットの説明");
                    // Each view counts down the views left, and the third one resets.
                    program.Tap("広告表示", "あと2回");
                    program.Tap("広告表示", "あと1回");
                    program.Tap("広告表示", "新入生リセット成功です！");
                    // OK after the reset goes back to the customize screen, so the team settings
                    // and freshmen screens are passed again.
                    program.Tap("OK", "Label \"チーム設定\"");
                    program.Tap("OK", "新入生(野手)");
                    var after = program.Tap("150 52", "Label \"ミート\"");
                    // Compared on the list and ability-panel lines only, the freshmen before and
                    // after differ.
                    Assert.NotEqual(Freshmen(before), Freshmen(after));
                }

                // In debug mode each tap on the hidden button resets at once; from the second year on only the
                // freshmen are made again.
                Directory.Delete(home, true);
                // Month 3 is March, so 翌月へ moves into April of the second year and its new
                // freshmen. The dictionary turns debug mode on for this career.
                RunningProgram.SaveCareer(home, ev => ev.Month = 3, new Dictionary<string, object> { ["IsDebugMode"] = true });
                using (var program = new RunningProgram(home))
                {
                    program.Tap("翌月へ", "成長レポート");
                    // The report pages until the new year's freshmen list.
                    program.TapUntil(ReportPanel, "新入生(野手)");
                    var before = program.Tap("150 52", "Label \"ミート\"");
                    // Names of members above grade 1, read from the save before the reset, to
                    // compare with the names after the year's story.
                    var seniors = RunningProgram.SavedCareer(home).TeamSetting.AllDefaultTeamMembers.Where(m => m.Player.Grade > 1).Select(m => m.Name).ToList();
                    // In debug mode the first tap on the hidden spot resets at once, without the
                    // ten taps or the ad views.
                    program.Tap("85 415", "新入生リセット成功です！");
                    program.Tap("OK", "新入生(野手)");
                    var after = program.Tap("150 52", "Label \"ミート\"");
                    Assert.NotEqual(Freshmen(before), Freshmen(after));
                    program.Tap("OK", "2年目の春が来た。");
                    AnswerStory(program, s => Option(s, 0), "が主将に決まった！");
                    // After the new year's story has saved, the older members are the same names
                    // in the same order: only the freshmen were drawn again.
                    Assert.Equal(seniors, RunningProgram.SavedCareer(home).TeamSetting.AllDefaultTeamMembers.Where(m => m.Player.Grade > 1).Select(m => m.Name).ToList());
                }
            });
        }

        /// <summary>
        /// Story lines and choices write to the career. The chosen captain is saved, an accepted
        /// talent offer becomes the player's special ability, a second-year's offer changes his
        /// ability, and a month's story is not told again after its match.
        /// </summary>
        [Fact]
        public void J14_StoryLinesAndChoicesChangeTheCareerAndTheLastTapAutosaves()
        {
            Run(home =>
            {
                // First April on a first start: the story offers the captain and starts the tutorial match.
                using (var program = new RunningProgram(home))
                {
                    // No tutorial in this folder, so the first-start notice appears.
                    StartNewCareer(program, true);
                    program.Tap("OK", "個人情報について");
                    program.Tap("OK", "新入生(野手)");
                    program.Tap("OK", "監督に就任した。");
                    program.TapUntil(StoryBox, "まずは練習試合で、チームの力を確かめよう。");
                    var choice = program.TapUntil(StoryBox, RunningProgram.ShowsChoice);
                    // The second candidate is taken, so the saved captain is shown to follow the
                    // choice.
                    var captain = Option(choice, 1);
                    program.Tap(captain, captain + "が主将に決まった！");
                    var season = program.TapUntil(StoryBox, RunningProgram.StoryClosed);
                    Assert.Contains("SoundButton \"試合へ\"", season);
                    Assert.Contains("Label \"練習試合", season);
                    // The story's end has saved the career, so the file already holds the captain.
                    Assert.Equal(captain, RunningProgram.SavedCareer(home).CaptainPlayer.Name);
                }

                // December and February offer a player a new ability.
                Directory.Delete(home, true);
                // Month 11 is November, so the next month is December. One fielder is given
                // PowerHitter and Power 8 first; which player is offered is read from the screen,
                // not assumed.
                RunningProgram.SaveCareer(home, ev =>
                {
                    ev.Month = 11;
                    var member = ev.TeamSetting.AllDefaultTeamMembers.First(m => !m.IsPitcher);
                    member.Player.FielderAbility.SpecialFielderAbility = SpecialFielderAbility.PowerHitter;
                    member.Player.FielderAbility.Power = 8;
                });
                using (var program = new RunningProgram(home))
                {
                    program.Tap("翌月へ", "成長レポート");
                    var offer = program.TapUntil(ReportPanel, "の才能が眠っているかもしれない。");
                    // Group 1 is the player's name and group 2 the quoted talent, both taken from
                    // the offer line.
                    var talent = Regex.Match(offer, "年の(.+?)には「(.+?)」の才能");
                    AnswerStory(program, s => "試してみる", talent.Groups[1].Value + "は新しい才能に目覚めた！");
                    // The saved special ability, turned to its display text, must equal the talent
                    // that was offered.
                    Assert.Equal(talent.Groups[2].Value, RunningProgram.SavedCareer(home).TeamSetting.AllDefaultTeamMembers
                        .Single(m => m.Name == talent.Groups[1].Value).Player.FielderAbility.SpecialFielderAbility.GetStringValue());

                    program.Tap("翌月へ", "成長レポート");
                    // January's story is tapped to its end before the next month.
                    program.TapUntil(ReportPanel, "新しい年が明けた。");
                    program.TapUntil(StoryBox, RunningProgram.StoryClosed);
                    program.Tap("翌月へ", "成長レポート");
                    offer = program.TapUntil(ReportPanel, "まだ試合");
                    // The February offer names a second-year player, whose name is taken from the
                    // line.
                    var sub = Regex.Match(offer, "2年の(.+?)は、まだ試合").Groups[1].Value;
                    AnswerStory(program, s => Option(s, 0), sub + "の特殊能力が「");
                    var player = RunningProgram.SavedCareer(home).TeamSetting.AllDefaultTeamMembers.Single(m => m.Name == sub).Player;
                    // Either outcome passes, whether the player is a fielder or a pitcher.
                    Assert.True(player.FielderAbility.SpecialFielderAbility == SpecialFielderAbility.PinchHitter
                                || player.PitcherAbility.SpecialPitcherAbility == SpecialPitcherAbility.SoulPitch);
                }

                // A month's lines are told once: July's not again after the match's report (the
                // match ended at once by the debug tools' 終, tapped on the line-up).
                Directory.Delete(home, true);
                // Month 6 with debug mode: the next month is July and its qualifier, and the debug
                // tool 終 is available on the line-up.
                RunningProgram.SaveCareer(home, ev => ev.Month = 6, new Dictionary<string, object> { ["IsDebugMode"] = true });
                using (var program = new RunningProgram(home))
                {
                    program.Tap("翌月へ", "成長レポート");
                    program.TapUntil(ReportPanel, "夏の予選が始まった。");
                    program.TapUntil(StoryBox, RunningProgram.StoryClosed);
                    program.Tap("試合へ", "GradientText \"VS\"");
                    program.Tap("440 300", "スタメン");
                    // Sent directly because the next screen awaited is the OK that starts the
                    // match.
                    program.Send("tap 終");
                    program.Tap("OK", "Label \"敗北\"");
                    program.Tap("OK", "成長レポート");
                    // Pages the report until it is gone. The season screen that follows must show
                    // the July story already closed, not told a second time.
                    var season = program.TapUntil(ReportPanel, s => !s.Contains("成長レポート"));
                    Assert.True(RunningProgram.StoryClosed(season), season);
                }
            });
        }

        /// <summary>
        /// 翌月へ shows the growth report and then the month's story. May asks for a training policy,
        /// and July opens the summer qualifier with a match. Two more saves test the guards: an
        /// easy-mode career after one summer Koshien, and season 16 in August. Both refuse the next
        /// month with a message.
        /// </summary>
        [Fact]
        public void J15_NextMonthReportsGrowthStartsTheSummerInJulyAndStopsAtItsGuards()
        {
            Run(home =>
            {
                // With no edit callback, the saved career opens on 1年目 4月.
                RunningProgram.SaveCareer(home, null);
                using (var program = new RunningProgram(home))
                {
                    var report = program.Tap("翌月へ", "成長レポート");
                    // The report names the month it closes, April; the story that follows belongs
                    // to May.
                    Assert.Contains("1年目 4月", report);
                    var may = program.TapUntil(ReportPanel, "チームの育成方針を決めよう。");
                    Assert.Contains("Label \"1年目 5月\"", may);
                    AnswerStory(program, s => "守備力重視タイプ", "育成方針を「守備力重視タイプ」にした。");
                    // The team data shows the policy just chosen.
                    program.Tap("チームデータ", "Label \"守備力重視タイプ\"");
                    // The button closes the side bar's column, clear of the chart.
                    Assert.Contains("SoundButton \"翌月へ\" (580,366 ", program.Tap("OK", "SoundButton \"翌月へ\""));

                    program.Tap("翌月へ", "成長レポート");
                    program.TapUntil(ReportPanel, "Label \"1年目 6月\"");
                    program.Tap("翌月へ", "成長レポート");
                    var july = program.TapUntil(ReportPanel, "夏の予選が始まった。");
                    Assert.Contains("Label \"1年目 7月\"", july);
                    Assert.Contains("Label \"夏の予選 1回戦\"", july);
                    Assert.Contains("SoundButton \"試合へ\"", july);
                }

                // A new career for each guard, saved into the same folder.
                Directory.Delete(home, true);
                RunningProgram.SaveCareer(home, ev =>
                {
                    // Easy mode with one summer Koshien already played: the next month is refused.
                    ev.IsEasyMode = true;
                    ev.SummerKoshienCount = 1;
                });
                using (var program = new RunningProgram(home))
                {
                    program.WaitForScreen("1年目 4月(EasyMode)");
                    program.Tap("翌月へ", "申し訳ありませんがイージーモードはここまでです。");
                }

                Directory.Delete(home, true);
                RunningProgram.SaveCareer(home, ev =>
                {
                    // Season 16 in August: the next month is refused with the version message.
                    ev.SeasonCount = 16;
                    ev.Month = 8;
                });
                using (var program = new RunningProgram(home))
                {
                    program.WaitForScreen("16年目 8月");
                    program.Tap("翌月へ", "現在のバージョンはここまでしかプレイできません。");
                }
            });
        }

        [Fact]
        public void J16_TeamDataShowsTheTeamAndPagesItsRecordsBothWays()
        {
            Run(home =>
            {
                // The returned career gives the names the team data must show.
                var career = RunningProgram.SaveCareer(home, null);
                using (var program = new RunningProgram(home))
                {
                    var team = program.Tap("チームデータ", "＜基本データ＞");
                    Assert.Contains($"Label \"{career.TeamName}\"", team);
                    Assert.Contains($"Label \"{career.BossName}監督\"", team);
                    Assert.Contains($"Label \"{career.CaptainPlayer.Name} (", team);
                    Assert.Contains("Label \"0勝\"", team);
                    // The cobweb chart rates the team in letters.
                    Assert.Matches("Label \"打撃力\"[^\n]*\n(.*\n)*Label \"[A-G]\"", team);

                    program.Tap("進む", "Label \"野手成績\"");
                    // Fielder records span six pages: → goes to 2, ← back to 1, and another ←
                    // wraps to 6.
                    program.Tap("→", "(2 / 6)");
                    program.Tap("←", "(1 / 6)");
                    program.Tap("←", "(6 / 6)");
                    program.Tap("進む", "Label \"投手成績\"");
                    // Pitcher records have three pages, and ← from page 1 wraps to 3.
                    program.Tap("←", "(3 / 3)");
                    program.Tap("進む", "Label \"歴代野手(30人)\"");
                    program.Tap("進む", "Label \"歴代投手(30人)\"");
                    // After both history lists, 進む wraps to the basic data, and 戻る steps back to
                    // the last page.
                    program.Tap("進む", "＜基本データ＞");
                    program.Tap("戻る", "Label \"歴代投手(30人)\"");
                    program.Tap("OK", "SoundButton \"翌月へ\"");
                }
            });
        }

        /// <summary>
        /// A fielder's practice on the practice grid. The practice window sets it, キャンセル restores
        /// what was there, and a tap in a drill column sets that drill. OK keeps the choice, and
        /// the next month's growth follows it.
        /// </summary>
        [Fact]
        public void J17_PracticeIsChosenKeptOrRestoredAndTheNextMonthGrowsIt()
        {
            Run(home =>
            {
                string name = null, description = null;
                // The row's top y, set inside the callback and used after it to aim taps at his
                // row.
                var y = 0;
                RunningProgram.SaveCareer(home, ev =>
                {
                    ev.DescribedForGeniusChangeDefense = true;
                    var members = ev.TeamSetting.AllDefaultTeamMembers;
                    // Only a fielder who may practise Power, so the パワー choices below are open to
                    // him.
                    var member = members.First(m => !m.IsPitcher && m.Player.EnablePracticeList.Contains(PracticeKind.Power));
                    // Rows start at y 80 and are 40 apart in member order. For example, the member
                    // at index 2 sits at 80 + 40 × 2 = 160.
                    y = 80 + 40 * members.IndexOf(member);
                    // His most practised ability is ミート: left to itself (おまかせ) his practice goes there.
                    member.Player.SelfPractices.Clear();
                    member.Player.FielderAbility.Power = 6;
                    member.Player.FielderAbility.SpecialFielderAbility = SpecialFielderAbility.PullHitter;
                    member.Player.PracticeExp[PracticeKind.Meet] = 70;
                    member.Player.PracticeExp[PracticeKind.Power] = 65;
                    name = member.Name;
                    // His special ability's description is kept, to recognise the window the
                    // special ability column opens.
                    description = member.SpecialAbilityDescription;
                });
                // His practice cell. The trailing space stops y 80 from also matching 800.
                var practice = $"(315,{y} ";
                using (var program = new RunningProgram(home))
                {
                    var grid = program.Tap("練習設定", "SoundButton \"野手\"");
                    Assert.Equal(name, Row(grid, y));
                    Assert.Contains("GradientLabel \"おまかせ\" " + practice, grid);

                    // The practice window; キャンセル restores what was set.
                    program.Tap($"365 {y + 20}", "GradientLabel \"練習設定\"");
                    // Taps at y + 20 hit the middle of the row whose top is y. The window opened
                    // at x 365 sets パワー here.
                    program.Tap("パワー", "練習を設定しました。");
                    program.Send("tap OK");
                    program.WaitForScreen("GradientLabel \"パワー\" " + practice);
                    // キャンセル leaves the grid, and reopening it shows おまかせ again.
                    program.Tap("キャンセル", "SoundButton \"翌月へ\"");
                    program.Tap("練習設定", "GradientLabel \"おまかせ\" " + practice);

                    // A drill tapped in its column; a pitching drill is refused for a fielder.
                    program.Tap($"455 {y + 20}", "GradientLabel \"ミート\" " + practice);
                    // 400 25 switches to the pitching page. The same cell tap is refused for a
                    // fielder, so ミート is still set when 160 25 switches back.
                    program.Tap("400 25", "Label \"直球\"");
                    program.Send($"tap 455 {y + 20}");
                    Assert.Contains("GradientLabel \"ミート\" " + practice, program.Tap("160 25", "Label \"ミート\" (434,56"));
                    // x 535 on the batting page is the パワー column.
                    program.Tap($"535 {y + 20}", "GradientLabel \"パワー\" " + practice);

                    // The special ability column opens its description.
                    program.Tap("640 25", "Label \"性格\"");
                    // 640 25 opens the page whose special ability column is at x 510.
                    program.Tap($"510 {y + 20}", description);
                    // Taps 445 455 until the season screen is back, closing the description and
                    // then the grid.
                    program.TapUntil("445 455", "SoundButton \"翌月へ\"", 2);

                    // OK kept it, and the month's growth follows it.
                    program.Tap("練習設定", "GradientLabel \"パワー\" " + practice);
                    // This time 445 455 closes the grid with パワー kept.
                    program.Tap("445 455", "SoundButton \"翌月へ\"");
                    // The month's report shows his Power up by one, from the kept practice.
                    program.Tap("翌月へ", $"{name}：パワー+1");
                }
            });
        }

        /// <summary>
        /// The order set on the order screen carries over to the practice grid. Swapping the first
        /// and fourth rows swaps the names at y 80 and y 200.
        /// </summary>
        [Fact]
        public void J18_TheOrderSwappedOnTheCanvasesIsKept()
        {
            Run(home =>
            {
                RunningProgram.SaveCareer(home, null);
                using (var program = new RunningProgram(home))
                {
                    var grid = program.Tap("練習設定", "SoundButton \"野手\"");
                    // y 80 and y 200 are the first and fourth rows, 40 apart.
                    var first = Row(grid, 80);
                    var fourth = Row(grid, 200);
                    // Leaving with キャンセル changes nothing before the order is set.
                    program.Tap("キャンセル", "SoundButton \"翌月へ\"");

                    program.Tap("オーダー設定", "GradientLabel \"スタメン\"");
                    // The first touch explains the screen.
                    program.Tap("160 54", "[オーダー設定]の画面です。");
                    // The explanation shows on the first touch only; after its OK the same row is
                    // tapped again for real.
                    program.Send("tap OK");
                    // 投手変更 and 守備変更 each replace the other's button; the second tap ends on the
                    // view the swap is made in.
                    program.Tap("投手変更", "SoundButton \"守備変更\"");
                    program.Tap("守備変更", "SoundButton \"投手変更\"");

                    // Two taps on a row assign it; two on another swap the two.
                    program.Send("tap 160 54");
                    // On this screen the rows are 44 apart: y 54 is the first row and y 186 the
                    // fourth.
                    program.Send("tap 160 54");
                    program.Send("tap 160 186");
                    program.Send("tap 160 186");
                    // The swap's explanation appears once the two rows have changed places.
                    program.WaitForScreen("選手を入れ替えると、守備位置もそのまま引き継ぎます。");
                    program.Tap("OK", "GradientLabel \"スタメン\"");
                    program.Tap("OK", "SoundButton \"翌月へ\"");

                    grid = program.Tap("練習設定", "SoundButton \"野手\"");
                    Assert.Equal(fourth, Row(grid, 80));
                    Assert.Equal(first, Row(grid, 200));
                }
            });
        }

        /// <summary>
        /// The costume button only explains itself until a summer Koshien appearance is saved.
        /// After that, a tap shows no message.
        /// </summary>
        [Fact]
        public void J20_CostumesWaitForAKoshienAppearance()
        {
            Run(home =>
            {
                RunningProgram.SaveCareer(home, null);
                using (var program = new RunningProgram(home))
                {
                    program.Tap("コスプレ", "県大会優勝すると、マネージャが巫女装束を着たりします。");
                }

                // After one, the costume changes with no message: the next menu opens at once.
                Directory.Delete(home, true);
                // One summer Koshien played, saved into the same folder.
                RunningProgram.SaveCareer(home, ev => ev.SummerKoshienCount = 1);
                using (var program = new RunningProgram(home))
                {
                    program.WaitForScreen("SoundButton \"コスプレ\"");
                    program.Send("tap コスプレ");
                    // The team data opens straight after, so no message was in the way.
                    var next = program.Tap("チームデータ", "＜基本データ＞");
                    Assert.DoesNotContain("巫女装束", next);
                }
            });
        }
    }
}
