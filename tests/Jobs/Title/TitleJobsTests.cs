/*
 * Runs the title screen and the side bar end to end. Each test starts the program on a data folder
 * and drives it with sent taps and typed text. It asserts on the screens, on the lines the program
 * says (links opened, music), and on files its local services write. CareerFixture plays one
 * easy-mode career into slot 3 once for the class. Career copies that folder so each test changes
 * its own copy, and Fresh makes empty folders; every folder made is deleted on Dispose.
 * PlayNewGame and ReadStory play a new game up to the end of its story, and SendReport and IsLit
 * check the screenshots sent with a report.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Brivivel.Services;
using Newtonsoft.Json.Linq;
using SkiaSharp;
using Tests.Start;
using TwitterSync;
using Xunit;

namespace Tests.Jobs.Title
{
    /// <summary>
    /// A career begun by the program as a player begins one: a new game in easy mode in slot 3, through the team
    /// settings, the freshmen and the story up to the practice match (the story's end saves it).
    /// </summary>
    public sealed class CareerFixture : IDisposable
    {
        public CareerFixture()
        {
            // Through IClassFixture this runs once for all tests of the class; tests only ever use
            // copies of the folder.
            this.Folder = TitleJobsTests.NewFolder();
            using (var program = RunningProgram.Start(this.Folder))
            {
                // 140 is the y of the third slot. Slots lie 40 apart from y 60: slot 1 at 60, slot
                // 2 at 100, slot 3 at 140.
                TitleJobsTests.PlayNewGame(program, 140, "イージーモードで開始");
                // The exit is awaited before any test copies the folder.
                program.Send("quit");
                program.WaitForExit();
            }
        }

        public string Folder { get; }

        /// <summary>
        /// Deletes the played career when the class is done.
        /// </summary>
        public void Dispose() => Directory.Delete(this.Folder, true);
    }

    public class TitleJobsTests : IClassFixture<CareerFixture>, IDisposable
    {
        /// <summary>
        /// The version label the title shows; J21 waits on it to know the title is back.
        /// </summary>
        private const string Version = "Label \"Version 0.9.16 (ベータ版)\"";
        private readonly CareerFixture _Career;
        /// <summary>
        /// Every folder made by this test, deleted in Dispose. xUnit makes a new instance for each
        /// test, so the list belongs to one test.
        /// </summary>
        private readonly List<string> _Folders = new List<string>();

        public TitleJobsTests(CareerFixture career)
        {
            _Career = career;
        }

        public void Dispose()
        {
            foreach (var folder in _Folders) Directory.Delete(folder, true);
        }

        internal static string NewFolder()
        {
            // The GUID keeps folders of different tests and runs apart.
            var folder = Path.Combine(Path.GetTempPath(), "brivivel-title-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        private string Fresh()
        {
            var folder = NewFolder();
            _Folders.Add(folder);
            return folder;
        }

        /// <summary>A copy of the career's app data: the program opens on its slot.</summary>
        private string Career(bool debugMode = false)
        {
            var folder = this.Fresh();
            foreach (var file in Directory.GetFiles(_Career.Folder, "*", SearchOption.AllDirectories))
            {
                // Keeps the relative path: the part after the fixture folder is appended to the
                // new folder, so <fixture>\x\y becomes <new>\x\y.
                var copy = folder + file.Substring(_Career.Folder.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            // Debug mode is set on the copy only, never on the fixture.
            if (debugMode) SetDebugMode(folder);
            return folder;
        }

        /// <summary>Debug mode as the app keeps it: AppSettings.IsDebugMode in the device's Application.Properties.</summary>
        private static void SetDebugMode(string folder)
        {
            var store = Path.Combine(folder, "BrivivelDroid", "PropertyStore.forms");
            // The key in the serialized dictionary form the store is written in.
            var entry = "<KeyValueOfstringanyType><Key>IsDebugMode</Key><Value i:type=\"a:boolean\" xmlns:a=\"http://www.w3.org/2001/XMLSchema\">true</Value></KeyValueOfstringanyType>";
            Directory.CreateDirectory(Path.GetDirectoryName(store));
            // A missing store starts as an empty array. The entry goes just before its closing
            // tag, so an existing store keeps its other keys.
            var xml = File.Exists(store)
                ? File.ReadAllText(store)
                : "<ArrayOfKeyValueOfstringanyType xmlns=\"http://schemas.microsoft.com/2003/10/Serialization/Arrays\" xmlns:i=\"http://www.w3.org/2001/XMLSchema-instance\"></ArrayOfKeyValueOfstringanyType>";
            File.WriteAllText(store, xml.Replace("</ArrayOfKeyValueOfstringanyType>", entry + "</ArrayOfKeyValueOfstringanyType>"));
        }

        /// <summary>
        /// Reads the same store, to check keys the app has set.
        /// </summary>
        private static string Properties(string folder) => File.ReadAllText(Path.Combine(folder, "BrivivelDroid", "PropertyStore.forms"));

        private static void Quit(RunningProgram program)
        {
            program.Send("quit");
            // A program that does not exit after quit fails the test.
            Assert.True(program.WaitForExit());
        }

        /// <summary>
        /// 始めから, a slot (tapped at y), a mode, then OK through the team settings, the personal-information notice and
        /// the freshmen, and the story to its end (the first captain candidate), which saves the career; returns the
        /// team-settings screen.
        /// </summary>
        internal static string PlayNewGame(RunningProgram program, int slotY, string mode)
        {
            program.Screen("始めから");
            program.Send("tap 始めから");
            program.Screen("ダウンロードしていただき、ありがとうございます。");
            program.Send("tap OK");
            // The notice after 始めから is dismissed first; the mode button is awaited with that
            // notice gone.
            program.Screen(mode, "ダウンロードしていただき");
            // The slot at slotY is chosen before the mode. The customize screen is returned as it
            // first appears, before its OK.
            program.Send($"tap 400 {slotY}");
            program.Send("tap " + mode);
            var team = program.Screen("チーム設定");
            program.Send("tap OK");
            program.Screen("個人情報について");
            program.Send("tap OK");
            program.Screen("新入生(野手)");
            program.Send("tap OK");
            program.Screen("野球部の監督に就任した。");
            ReadStory(program);
            return team;
        }

        /// <summary>
        /// Taps through the story on the season screen, choosing the first candidate where it asks, until the story is
        /// over (its end saves the career).
        /// </summary>
        private static void ReadStory(RunningProgram program)
        {
            // At most 30 taps. A longer story throws instead of looping forever.
            for (var i = 0; i < 30; i++)
            {
                program.Send("tap 400 400");
                var screen = program.Screen("年目");
                // (50,330 780x140) is the story box's frame; once the screen lacks it, the story
                // is over.
                if (!screen.Contains("(50,330 780x140)")) return;
                // A SoundButton at x 240 is a captain candidate. The first one is taken and its
                // reply awaited before tapping on.
                var candidate = Regex.Match(screen, "SoundButton \"([^\"]+)\" \\(240,");
                if (candidate.Success)
                {
                    program.Send("tap " + candidate.Groups[1].Value);
                    program.Screen("が主将に決まった！");
                }
            }
            throw new InvalidOperationException("the story does not end");
        }

        /// <summary>報 with a text, sent: the screenshot the local Twitter replacement got with the direct message.</summary>
        private static SKBitmap SendReport(RunningProgram program, string home, string text)
        {
            var media = Path.Combine(home, "Brivivel", "Twitter", "media");
            // Counts the media files before sending, so exactly one file more proves a screenshot
            // came with the message.
            var count = Directory.Exists(media) ? Directory.GetFiles(media).Length : 0;
            program.Send("tap 報");
            program.Screen("SoundButton \"OK(送信)\"");
            // 400 250 focuses the report's text box before typing.
            program.Send("tap 400 250");
            program.Send("type " + text);
            program.Screen($"Editor \"{text}\"");
            program.Send("tap OK(送信)");
            // Waits for the side bar with the send button gone, meaning the window closed.
            program.Screen("報", "OK(送信)");
            var files = Directory.GetFiles(media).OrderBy(f => f).ToList();
            Assert.Equal(count + 1, files.Count);
            return SKBitmap.Decode(files.Last());
        }

        // A side-bar button drawn highlighted (teal) rather than white.
        private static bool IsLit(SKBitmap screen, int y)
        {
            // Samples x 20 at the button's y. White has equal green and red, while teal, such as
            // (0,128,128), has green 128 above red, so a gap over 40 tells them apart.
            var color = screen.GetPixel(20, y);
            return color.Green - color.Red > 40;
        }

        /// <summary>
        /// The single key under SystemSettings in the local database file is this install's user
        /// id. Single throws if there is none or there are several.
        /// </summary>
        private static string UserId(string home) =>
            ((JObject)JObject.Parse(File.ReadAllText(Path.Combine(home, "Brivivel", "Firebase", "database.json")))["SystemSettings"])
            .Properties().Single().Name;

        /// <summary>
        /// On a first start the title shows the version and the clock, and 続きから opens no load list.
        /// A later start on the career copy opens the season screen straight away.
        /// </summary>
        [Fact]
        public void J01_AFirstStartShowsTheTitleAndALaterStartOpensTheLastSlot()
        {
            using (var program = RunningProgram.Start(this.Fresh()))
            {
                var title = program.Screen("SoundButton \"始めから\"");
                var now = DateTime.Now;
                Assert.Contains(Version, title);
                Assert.Contains("Label \"0.9.16\"", title);
                // The clock is accepted at this minute or the one before, since the screen may
                // have been read just before the minute turned.
                Assert.True(title.Contains($"Label \"{now:HH:mm}\"") || title.Contains($"Label \"{now.AddMinutes(-1):HH:mm}\""), title);
                // No save yet: 続きから takes no tap.
                program.Send("tap 続きから");
                // Had 続きから opened the load list, the Readme screen would still show it.
                program.Send("tap ReadMe");
                Assert.DoesNotContain("ロードするセーブデータ", program.Screen("Readme"));
                Quit(program);
            }
            using (var program = RunningProgram.Start(this.Career()))
            {
                // The last slot played opens without the title.
                var home = program.Screen("年目");
                Assert.Contains("Label \"1年目 4月(EasyMode)\"", home);
                Assert.Contains("SoundButton \"試合へ\"", home);
                Assert.DoesNotContain("始めから", home);
                Quit(program);
            }
        }

        /// <summary>
        /// A local HTTP server answers the version request with latest. A newer version shows a
        /// notice on the season screen and on the title, and 始めから tells it once before going on.
        /// The same version shows nothing.
        /// </summary>
        [Fact]
        public void J02_ANewerVersionOnTheVersionServerIsNoticedOnTheSeasonScreenAndTheTitle()
        {
            // The version server: a free port on this machine.
            var free = new TcpListener(IPAddress.Loopback, 0);
            // Port 0 lets the system pick a free port, which is read back and released for
            // HttpListener.
            free.Start();
            var port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            var latest = "0.9.17";
            // Counts the requests answered, so the second start can wait for its own check.
            var asked = new SemaphoreSlim(0);
            using (var server = new HttpListener())
            {
                server.Prefixes.Add($"http://127.0.0.1:{port}/");
                server.Start();
                // Answers every request with the current latest and releases asked. Stop or
                // disposal ends GetContext with one of the caught exceptions, which ends the
                // thread.
                new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            var context = server.GetContext();
                            var body = Encoding.UTF8.GetBytes(latest);
                            context.Response.OutputStream.Write(body, 0, body.Length);
                            context.Response.Close();
                            asked.Release();
                        }
                    }
                    catch (HttpListenerException) { }
                    catch (ObjectDisposedException) { }
                }) { IsBackground = true }.Start();
                var url = $"http://127.0.0.1:{port}/androidversion.txt";

                using (var program = RunningProgram.Start(this.Career(), url))
                {
                    program.Screen("アプリの最新版が公開されました。");
                    program.Send("tap 最新版に");
                    // 最新版に makes the program report an [open] of the store page.
                    Assert.Equal("[open] https://play.google.com/store/apps/details?id=com.companyname.Brivivel2019", program.Said("[open]"));
                    program.Send("tap システム設定");
                    program.Screen("タイトルへ戻る");
                    program.Send("tap タイトルへ戻る");
                    program.Screen("SoundButton \"最新版に更新\"");
                    program.Send("tap 始めから");
                    program.Screen("最新バージョンの 0.9.17 が公開されています。");
                    program.Send("tap OK");
                    // Once told, 始めから goes on.
                    program.Send("tap 始めから");
                    program.Screen("ダウンロードしていただき");
                    Quit(program);
                }

                // The same version as the app's, so no notice is expected.
                latest = "0.9.16";
                // Drains the counts left by the first program, so the next Wait counts only this
                // start's request.
                while (asked.Wait(0)) { }
                using (var program = RunningProgram.Start(this.Fresh(), url))
                {
                    program.Screen("始めから");
                    // Waits up to 30 s for the request, then 300 ms for its answer to be applied,
                    // before 始めから.
                    Assert.True(asked.Wait(30000));
                    Thread.Sleep(300);
                    program.Send("tap 始めから");
                    var next = program.Screen("ダウンロードしていただき");
                    Assert.DoesNotContain("最新版に更新", next);
                    Quit(program);
                }
                server.Stop();
            }
        }

        /// <summary>
        /// ReadMe shows its text and LICENSE the licence list. After OK, POLICY reports an [open]
        /// of the policy page.
        /// </summary>
        [Fact]
        public void J03_ReadMeShowsTheTextTheLicenceAndOpensThePolicy()
        {
            using (var program = RunningProgram.Start(this.Fresh()))
            {
                program.Screen("始めから");
                program.Send("tap ReadMe");
                Assert.Contains("Label \"【このゲームについて】", program.Screen("GradientLabel \"Readme\""));
                program.Send("tap LICENSE");
                Assert.Contains("■ Xamarin.Forms", program.Screen("GradientLabel \"License\""));
                program.Send("tap OK");
                // Waits for the Readme screen with the License window closed.
                program.Screen("POLICY", "License");
                program.Send("tap POLICY");
                Assert.Equal("[open] https://gameblog.example/p/privacy-policy.html", program.Said("[open]"));
                Quit(program);
            }
        }

        /// <summary>
        /// A normal game played in slot 2 appears in the load list as [No.2] at y 80, and the four
        /// other slots are empty. A new game on that slot asks first, and いいえ keeps the game there.
        /// </summary>
        [Fact]
        public void J04_ANormalGameInSlot2IsListedThereAfterReturningToTheTitle()
        {
            using (var program = RunningProgram.Start(this.Fresh()))
            {
                PlayNewGame(program, 100, "ノーマルモードで開始");
                program.Send("tap システム設定");
                program.Screen("タイトルへ戻る");
                program.Send("tap タイトルへ戻る");
                program.Screen("SoundButton \"続きから\"");
                program.Send("tap 続きから");
                var slots = program.Screen("ロードするセーブデータ").Split('\n');
                // The one slot line gives number, school, year, month and rank, at (45,80.
                Assert.Matches("^GradientLabel \"\\[No.2\\]  \\S+高校 1年目 4月 弱小 \" \\(45,80 ", slots.Single(l => l.Contains("[No.")));
                Assert.Equal(4, slots.Count(l => l.StartsWith("GradientLabel \"データがありません。\"")));
                // A new game on the slot asks first, and いいえ keeps the game there.
                program.Send("tap キャンセル");
                program.Screen("始めから", "ロードするセーブデータ");
                program.Send("tap 始めから");
                program.Screen("ダウンロードしていただき、ありがとうございます。");
                program.Send("tap OK");
                program.Screen("[No.2]", "ダウンロードしていただき");
                // y 100 picks slot 2 again.
                program.Send("tap 400 100");
                program.Send("tap ノーマルモードで開始");
                program.Screen("Alert \"始めからプレイすると選択しているセーブデータは消えてしまいます。");
                program.Send("tap いいえ");
                // After いいえ the slot screen is back and the team settings never open.
                Assert.DoesNotContain("チーム設定", program.Screen("[No.2]", "Alert"));
                Quit(program);
            }
        }

        /// <summary>
        /// The easy career is listed in slot 3 with (Easy) at y 120. Slot 1 is selected at first,
        /// and loading it shows it empty; two taps on slot 3 load the career.
        /// </summary>
        [Fact]
        public void J05_ContinueListsTheSlotsAndLoadsTheChosenOne()
        {
            using (var program = RunningProgram.Start(this.Career()))
            {
                program.Screen("システム設定");
                program.Send("tap システム設定");
                program.Screen("タイトルへ戻る");
                program.Send("tap タイトルへ戻る");
                program.Screen("SoundButton \"続きから\"");
                program.Send("tap 続きから");
                var slots = program.Screen("ロードするセーブデータ").Split('\n');
                Assert.Matches("^GradientLabel \"\\[No.3\\]  \\S+高校 1年目 4月 弱小 \\(Easy\\)\" \\(45,120 ", slots.Single(l => l.Contains("[No.")));
                // Slot 1 is chosen at first: a tap on it loads it, and it is empty.
                program.Send("tap 400 60");
                // The empty slot shows its message at (85,85, and its OK closes it.
                program.Screen("Label \"データがありません。\" (85,85");
                program.Send("tap OK");
                // Labels start 20 above the row's middle, so y 140 hits slot 3's label at 120. The
                // first tap selects and the second loads.
                program.Send("tap 400 140");
                program.Send("tap 400 140");
                Assert.Contains("Label \"1年目 4月(EasyMode)\"", program.Screen("SoundButton \"試合へ\""));
                Quit(program);
            }
        }

        /// <summary>
        /// ユーザー甲子園 on the title only shows a message that the mode is still being made.
        /// </summary>
        [Fact]
        public void J06_UserKoshienIsStillBeingMade()
        {
            using (var program = RunningProgram.Start(this.Fresh()))
            {
                program.Screen("始めから");
                program.Send("tap ユーザー甲子園");
                program.Screen("現在、このモードは開発中です。");
                Quit(program);
            }
        }

        /// <summary>
        /// Read from the music line the program says. ♪ turns the music off (none), and a restart
        /// keeps it off until ♪ brings back the same track. Sleep pauses it, and resume plays it
        /// again.
        /// </summary>
        [Fact]
        public void J07_TheMusicFollowsTheSoundButtonAcrossARestartAndSleep()
        {
            var home = this.Career();
            string music;
            using (var program = RunningProgram.Start(home))
            {
                program.Screen("試合へ");
                music = program.Said("[music] ");
                Assert.NotEqual("[music] none", music);
                program.Send("tap ♪");
                Assert.Equal("[music] none", program.Said("[music] "));
                Quit(program);
            }
            using (var program = RunningProgram.Start(home))
            {
                program.Screen("試合へ");
                program.Send("tap ♪");
                Assert.Equal(music, program.Said("[music] "));
                program.Send("sleep");
                Assert.Equal(music + " (paused)", program.Said("[music] "));
                program.Send("resume");
                Assert.Equal(music, program.Said("[music] "));
                Quit(program);
            }
        }

        /// <summary>
        /// The マ button's lit state, read from screenshots sent with reports: lit at first, unlit
        /// after a tap, and still unlit after a restart.
        /// </summary>
        [Fact]
        public void J08_TheManagerButtonIsKeptAcrossARestart()
        {
            var home = this.Career();
            using (var program = RunningProgram.Start(home))
            {
                program.Screen("試合へ");
                // y 125 is the マ button's row on the side bar.
                Assert.True(IsLit(SendReport(program, home, "a"), 125));
                program.Send("tap マ");
                Assert.False(IsLit(SendReport(program, home, "b"), 125));
                Quit(program);
            }
            using (var program = RunningProgram.Start(home))
            {
                program.Screen("試合へ");
                Assert.False(IsLit(SendReport(program, home, "c"), 125));
                Quit(program);
            }
        }

        /// <summary>
        /// ？ explains the side bar, and after its OK 攻 reports an [open] of the strategy page.
        /// </summary>
        [Fact]
        public void J09_HelpExplainsTheSideBarAndTheStrategyButtonOpensTheSite()
        {
            using (var program = RunningProgram.Start(this.Fresh()))
            {
                program.Screen("始めから");
                program.Send("tap ？");
                program.Screen("左端のナビゲーション部分のボタンについて説明します。");
                program.Send("tap OK");
                program.Send("tap 攻");
                Assert.Equal("[open] https://strategy-guide.example/p/blog-page_23.html", program.Said("[open]"));
                Quit(program);
            }
        }

        /// <summary>
        /// A report needs text. Once sent, it is stored as a direct message with the default
        /// manager name, the user id and the text on three lines, plus an 840x480 screenshot. When
        /// the Twitter folder can't be made, the send shows the network error.
        /// </summary>
        [Fact]
        public void J10_ABugReportReachesTheAuthorAsADirectMessageWithTheScreenOrShowsTheNetworkError()
        {
            var home = this.Fresh();
            using (var program = RunningProgram.Start(home))
            {
                program.Screen("始めから");
                program.Send("tap 報");
                var window = program.Screen("アプリの不具合や要望を以下に書いてOKボタンを押してください。");
                // The id shown in the window is the one the message must carry.
                var userId = Regex.Match(window, "ユーザーId\\(([-0-9a-f]+)\\)").Groups[1].Value;
                program.Send("tap OK(送信)");
                // Sending with no text is refused.
                program.Screen("アプリの不具合か要望を書いてから送信をお願いします。");
                program.Send("tap OK");
                program.Send("tap 400 250");
                program.Send("type ボタンが反応しません");
                program.Screen("Editor \"ボタンが反応しません\"");
                program.Send("tap OK(送信)");
                program.Screen("始めから", "OK(送信)");
                Quit(program);
                // Single: exactly one message was written.
                var message = JObject.Parse(File.ReadAllText(Directory.GetFiles(Path.Combine(home, "Brivivel", "Twitter", "direct_messages")).Single()));
                Assert.Equal($"好きです\n{userId}\nボタンが反応しません", (string)message["Text"]);
                var screen = SKBitmap.Decode(Path.Combine(home, "Brivivel", "Twitter", "media", (string)message["MediaId"]));
                Assert.Equal(840, screen.Width);
                Assert.Equal(480, screen.Height);
            }

            // The local Twitter replacement can't write its folder: the send fails.
            var broken = this.Fresh();
            Directory.CreateDirectory(Path.Combine(broken, "Brivivel"));
            // A plain file takes the path of the Twitter folder.
            File.WriteAllText(Path.Combine(broken, "Brivivel", "Twitter"), string.Empty);
            using (var program = RunningProgram.Start(broken))
            {
                program.Screen("始めから");
                program.Send("tap 報");
                program.Screen("SoundButton \"OK(送信)\"");
                program.Send("tap 400 250");
                program.Send("type x");
                program.Screen("Editor \"x\"");
                program.Send("tap OK(送信)");
                Assert.Contains("GradientLabel \"エラー\"", program.Screen("ネットワーク接続時にエラーが発生しました。"));
                Quit(program);
            }
        }

        /// <summary>
        /// Debug mode's 終, tapped on the line-up, ends the practice match (a loss) as soon as OK starts it; in the running
        /// match it would race the high-speed play to its end. The result's OK goes back to the season screen and its
        /// growth report.
        /// </summary>
        private static void EndThePracticeMatch(RunningProgram program)
        {
            // The match is entered from the season screen, and the VS screen's tap at 400 300
            // opens the line-up.
            program.Screen("試合へ");
            program.Send("tap 試合へ");
            program.Screen("GradientText \"VS\"");
            program.Send("tap 400 300");
            program.Screen("スタメン");
            // 終 goes in before OK, so the loss is set before the match runs.
            program.Send("tap 終");
            program.Send("tap OK");
            program.Screen("Label \"敗北\"");
            program.Send("tap OK");
            program.Screen("GradientLabel \"成長レポート\"");
        }

        /// <summary>
        /// After the match the save button writes the career. The next start opens on the season
        /// screen with 翌月へ and without 試合へ.
        /// </summary>
        [Fact]
        public void J19_AfterTheMatchTheSaveButtonSavesAndTheNextStartGoesOnFromThere()
        {
            var home = this.Career(debugMode: true);
            using (var program = RunningProgram.Start(home))
            {
                EndThePracticeMatch(program);
                // The growth report, a tap a page (a rise in ability adds one); the month's story, told before the match,
                // is not told again.
                var season = program.TapUntil("400 200", s => !s.Contains("成長レポート"));
                // No story box frame means the story was not told again.
                Assert.DoesNotContain("(50,330 780x140)", season);
                program.Send("tap セーブ");
                program.Screen("セーブしました。");
                program.Send("tap OK");
                Quit(program);
            }
            using (var program = RunningProgram.Start(home))
            {
                var home2 = program.Screen("年目");
                // The saved point is after the match, so the next month is offered and the match
                // is not.
                Assert.Contains("SoundButton \"翌月へ\"", home2);
                Assert.DoesNotContain("試合へ", home2);
                Quit(program);
            }
        }

        /// <summary>
        /// Manager name: an empty name and an eleven-character name are refused, and 田中 is accepted
        /// and shows again after a restart.
        /// </summary>
        [Fact]
        public void J21_TheManagerNameTakesOneToTenCharactersAndIsKept()
        {
            var home = this.Career();
            using (var program = RunningProgram.Start(home))
            {
                program.Screen("システム設定");
                program.Send("tap システム設定");
                program.Screen("タイトルへ戻る");
                program.Send("tap 変更");
                program.Screen("GradientLabel \"名前の設定\"");
                // Tapping the current name focuses the field.
                program.Send("tap 好きです");
                program.Send("type ");
                program.Send("tap OK");
                Assert.Contains("GradientLabel \"エラー\"", program.Screen("文字を入力してください。"));
                program.Send("tap OK");
                // Eleven characters, one more than allowed.
                program.Send("type 12345678901");
                program.Send("tap OK");
                program.Screen("10文字以内で入力してください。");
                program.Send("tap OK");
                program.Send("type 田中");
                program.Send("tap OK");
                program.Screen("Label \"田中\"", "名前の設定");
                program.Send("tap タイトルへ戻る");
                // Returning to the title shows its version label.
                program.Screen(Version);
                Quit(program);
            }
            using (var program = RunningProgram.Start(home))
            {
                program.Screen("システム設定");
                program.Send("tap システム設定");
                Assert.Contains("Label \"田中\"", program.Screen("タイトルへ戻る"));
                Quit(program);
            }
        }

        /// <summary>
        /// Linking Twitter: the PIN read from the auth page and typed in links the account. The box
        /// is ticked after a restart, and unticking it is kept for the next start.
        /// </summary>
        [Fact]
        public void J22_ThePinLinksTwitterUntilTheBoxIsUnticked()
        {
            var home = this.Career();
            using (var program = RunningProgram.Start(home))
            {
                program.Screen("システム設定");
                program.Send("tap システム設定");
                program.Screen("Twitterと連携する");
                program.Send("tap Twitterと連携する");
                program.Screen("SoundButton \"認証画面へ\"");
                program.Send("tap 認証画面へ");
                // The opened link is a local file, whose path is taken from the file URI.
                var page = new Uri(program.Said("[open] ").Substring("[open] ".Length)).LocalPath;
                // The PIN is the text after the first colon in that file.
                var pin = File.ReadAllText(page).Split(':')[1].Trim();
                program.Screen("PINコードをここに入力してください");
                program.Send("tap 400 150");
                program.Send("type " + pin);
                program.Screen($"Entry \"{pin}\"");
                program.Send("tap OK");
                program.Screen("認証成功しました。");
                Quit(program);
            }
            using (var program = RunningProgram.Start(home))
            {
                program.Screen("システム設定");
                program.Send("tap システム設定");
                // The only checkbox line ends in checked.
                Assert.EndsWith(" checked", program.Screen("タイトルへ戻る").Split('\n').Single(l => l.StartsWith("SfCheckBox")));
                // Unticks the box; the third start checks that this was kept.
                program.Send("tap Twitterと連携する");
                Quit(program);
            }
            using (var program = RunningProgram.Start(home))
            {
                program.Screen("システム設定");
                program.Send("tap システム設定");
                Assert.DoesNotContain(" checked", program.Screen("タイトルへ戻る"));
                Quit(program);
            }
        }

        /// <summary>
        /// A notification saved for this user in the local database shows a button once. Its OK
        /// adds 5 NP, removes the notification, and keeps the NP across a restart.
        /// </summary>
        [Fact]
        public void J23_ANotificationForThePlayerIsShownOnceAndGrantsItsNP()
        {
            var home = this.Career();
            var database = Path.Combine(home, "Brivivel", "Firebase");
            var old = Environment.GetEnvironmentVariable("BRIVIVEL_FIREBASE_DIR");
            // Points the in-process service at this copy's database for the call, then restores
            // the variable so other tests see their own setting.
            Environment.SetEnvironmentVariable("BRIVIVEL_FIREBASE_DIR", database);
            try
            {
                // The notification grants 5 NP and expires a week from today.
                FirebaseService.Instance.UpdateNotification(UserId(home), "いつも遊んでいただきありがとうございます。", 5, null, DateTime.Today.AddDays(7)).Wait();
            }
            finally
            {
                Environment.SetEnvironmentVariable("BRIVIVEL_FIREBASE_DIR", old);
            }
            using (var program = RunningProgram.Start(home))
            {
                program.Screen("SoundButton \"作者から通知\"");
                program.Send("tap 作者から通知");
                var message = program.Screen("GradientLabel \"作者から通知\"");
                // \\n matches a backslash followed by n, because the printed label shows its
                // newlines escaped.
                Assert.Contains("いつも遊んでいただきありがとうございます。\\n", message);
                Assert.Contains("(NP)を 5 加算させていただきました。", message);
                program.Send("tap OK");
                // (225,280 is where the NP count shows. The button is gone after OK.
                Assert.DoesNotContain("SoundButton \"作者から通知\"", program.Screen("Label \"5\" (225,280"));
                Quit(program);
            }
            // Read after exit: no notifications are left, and NP 5 is stored under this user.
            var tree = JObject.Parse(File.ReadAllText(Path.Combine(database, "database.json")));
            Assert.Empty((JObject)tree["Notifications"]);
            Assert.Equal(5, (int)tree["SystemSettings"][UserId(home)]["NP"]);
            using (var program = RunningProgram.Start(home))
            {
                program.Screen("Label \"5\" (225,280");
                Quit(program);
            }
        }

        /// <summary>
        /// A tweet posted with the app's hashtag shows on the title's ticker. It shows with its
        /// time in UTC+9 and its text cut just before the hashtag. 詳細表示 opens the hashtag's live
        /// search.
        /// </summary>
        [Fact]
        public void J24_TheTickerShowsTheLatestTweetWithTheHashtag()
        {
            var home = this.Career();
            // The app's own hashtag, as the season screen searches and cuts it.
            var hashTag = (string)typeof(Brivivel.UI.Panes.EventPane).GetField("HashTag", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            // Points the in-process service at this copy's Twitter folder for the post, then
            // restores the variable.
            var old = Environment.GetEnvironmentVariable("BRIVIVEL_TWITTER_DIR");
            Environment.SetEnvironmentVariable("BRIVIVEL_TWITTER_DIR", Path.Combine(home, "Brivivel", "Twitter"));
            DateTime posted;
            try
            {
                // Taken just before posting. The ticker's minute is this time plus nine hours, or
                // the next minute if the post lands after it turns; for example 03:59:59 UTC gives
                // 12:59 or 13:00.
                posted = DateTime.UtcNow;
                Assert.True(TweetService.Instance.PostMultiImageByApp($"初めて県大会で優勝しました！ {hashTag} #野球", null, null).Result);
            }
            finally
            {
                Environment.SetEnvironmentVariable("BRIVIVEL_TWITTER_DIR", old);
            }
            using (var program = RunningProgram.Start(home))
            {
                var ticker = program.Screen("【Twitter情報】");
                // The closing quote right after the space shows the text ends before the hashtag.
                Assert.True(ticker.Contains($"【Twitter情報】\\n{posted.AddHours(9):yyyy/MM/dd HH:mm}\\n初めて県大会で優勝しました！ \"")
                    || ticker.Contains($"【Twitter情報】\\n{posted.AddHours(9).AddMinutes(1):yyyy/MM/dd HH:mm}\\n初めて県大会で優勝しました！ \""), ticker);
                program.Send("tap 詳細表示");
                Assert.Equal($"[open] https://twitter.com/hashtag/{hashTag.TrimStart('#')}?&f=live", program.Said("[open]"));
                Quit(program);
            }
        }

        /// <summary>
        /// A cloud record is loaded by its key through the hidden key input, opened by six taps
        /// right of POLICY, into slot 4. After a restart it is listed there at y 160.
        /// </summary>
        [Fact]
        public void J35_ACloudSaveLoadedByItsKeyGoesIntoTheSlotGiven()
        {
            var home = this.Fresh();
            var database = Path.Combine(home, "Brivivel", "Firebase");
            Directory.CreateDirectory(database);
            // The record carries the fixture's slot-3 save file as its text.
            var record = new JObject
            {
                ["UserIdString"] = "author",
                ["BossName"] = "作者",
                ["SaveData"] = File.ReadAllText(Path.Combine(_Career.Folder, "Brivivel", "SaveData3.xml")),
            };
            // The record goes under EVRecords with its key as the property name, which is the text
            // typed into the key input.
            File.WriteAllText(Path.Combine(database, "database.json"), new JObject { ["EVRecords"] = new JObject { ["2019-12-01-10:00:00"] = record } }.ToString());
            using (var program = RunningProgram.Start(home))
            {
                program.Screen("始めから");
                program.Send("tap ReadMe");
                program.Screen("POLICY");
                // The blank right of POLICY, six times.
                for (var i = 0; i < 6; i++) program.Send("tap 235 440");
                // The six taps open the key input.
                program.Screen("GradientLabel \"キー入力\"");
                program.Send("tap 300 120");
                program.Send("type 2019-12-01-10:00:00");
                program.Screen("Entry \"2019-12-01-10:00:00\"");
                program.Send("tap OK");
                program.Screen("GradientLabel \"セーブデータ番号入力\"");
                program.Send("tap 300 120");
                // The slot number; the load list shows slot 4 at y 160.
                program.Send("type 4");
                program.Screen("Entry \"4\"");
                program.Send("tap OK");
                program.Screen("POLICY", "番号入力");
                Quit(program);
            }
            using (var program = RunningProgram.Start(home))
            {
                program.Screen("始めから");
                program.Send("tap 続きから");
                var slots = program.Screen("ロードするセーブデータ").Split('\n');
                Assert.Matches("^GradientLabel \"\\[No.4\\]  \\S+高校 1年目 4月 弱小 \\(Easy\\)\" \\(45,160 ", slots.Single(l => l.Contains("[No.")));
                Quit(program);
            }
        }

        /// <summary>
        /// The first match in debug mode writes one play log with the user id and the app version,
        /// and marks PlayLog0916 in the property store.
        /// </summary>
        [Fact]
        public void J36_TheFirstMatchAddsOnePlayLogAndTheSeasonScreenTheSettings()
        {
            var home = this.Career(debugMode: true);
            using (var program = RunningProgram.Start(home))
            {
                EndThePracticeMatch(program);
                Quit(program);
            }
            var tree = JObject.Parse(File.ReadAllText(Path.Combine(home, "Brivivel", "Firebase", "database.json")));
            // Single: exactly one log was written.
            var log = ((JObject)tree["PlayLogs"]).Properties().Single().Value;
            Assert.Equal(UserId(home), (string)log["UserIdString"]);
            Assert.Equal("0.9.16", (string)log["Version"]);
            Assert.Contains("<Key>PlayLog0916</Key><Value i:type=\"a:boolean\" xmlns:a=\"http://www.w3.org/2001/XMLSchema\">true</Value>", Properties(home));
        }

        [Fact]
        public void J37_DebugModeShowsTheDebugToolsOfTheSideBar()
        {
            var home = this.Fresh();
            SetDebugMode(home);
            using (var program = RunningProgram.Start(home))
            {
                var title = program.Screen("始めから");
                // Every debug tool is a SoundButton on the side bar at x 0.
                foreach (var tool in new[] { "声", "De", "Me", "1", "計", "終", "T", "T2" })
                {
                    Assert.Contains($"SoundButton \"{tool}\" (0,", title);
                }
                program.Send("tap Me");
                Assert.Contains("Alert \"メモリ使用量：", program.Screen("Alert \"Info\""));
                program.Send("tap OK");
                program.Send("tap 計");
                Assert.Contains("Show TitlePane : ", program.Screen("Alert \"Info\""));
                program.Send("tap OK");
                // 1: the view at its design size, 1:1.
                program.Send("tap 1");
                // At 1:1 the button sits at (375,255 110x25), and the awaited screen has lost the
                // fitted position (330,270.
                Assert.Contains("SoundButton \"始めから\" (375,255 110x25)", program.Screen("始めから", "(330,270"));
                // A second tap on 1 returns to the fitted layout.
                program.Send("tap 1");
                program.Screen("SoundButton \"始めから\" (330,270");
                program.Send("tap T2");
                program.Screen("SaveDataのキー入力");
                program.Send("tap キャンセル");
                // Debug mode starts a new game in slot 1 at once.
                program.Send("tap 始めから");
                // 始めから goes straight to the team settings, without the notice or the slot list.
                program.Screen("チーム設定");
                program.Send("tap De");
                Quit(program);
            }
            using (var program = RunningProgram.Start(home))
            {
                // De turned debug mode off, so its tools are gone after the restart.
                Assert.DoesNotContain("SoundButton \"De\"", program.Screen("始めから"));
                Quit(program);
            }
        }
    }
}
