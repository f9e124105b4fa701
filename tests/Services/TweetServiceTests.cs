using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using TwitterSync;
using Xunit;

namespace Tests.Services
{
    public class TweetServiceTests : IDisposable
    {
        private readonly string _Folder = Path.Combine(Path.GetTempPath(), "brivivel-twitter-" + Guid.NewGuid().ToString("N"));

        public TweetServiceTests()
        {
            Environment.SetEnvironmentVariable("BRIVIVEL_TWITTER_DIR", _Folder);
            TweetService.Instance.ClearUserTokes();
        }

        public void Dispose()
        {
            TweetService.Instance.ClearUserTokes();
            Environment.SetEnvironmentVariable("BRIVIVEL_TWITTER_DIR", null);
            if (Directory.Exists(_Folder)) Directory.Delete(_Folder, true);
        }

        [Fact]
        public async Task SearchAnswersNewestTaggedPostsFirst()
        {
            var service = TweetService.Instance;
            Assert.True(await service.PostMultiImageByApp("一勝目\r\n#テスト (a)", new byte[] { 1 }, null));
            Assert.True(await service.PostMultiImageByApp("タグなし", null, null));
            Assert.True(await service.PostMultiImageByApp("二勝目\r\n#テスト (b)", new byte[] { 2 }, new byte[] { 3 }));

            var found = (await service.SearchTweets("#テスト", 10)).ToList();

            Assert.Equal(new[] { "二勝目", "一勝目" }, found.Select(s => s.Text.Substring(0, 3)));
            Assert.Equal(3, Directory.GetFiles(Path.Combine(_Folder, "media")).Length);
        }

        [Fact]
        public async Task BugReportReachesTheAuthorWithItsScreenshot()
        {
            var png = new byte[] { 0x89, 0x50, 0x4E, 0x47 };
            Assert.True(await TweetService.Instance.SendDirectMessageForBot("監督\r\n不具合です", png));

            var media = Directory.GetFiles(Path.Combine(_Folder, "media")).Single();
            Assert.Equal(png, File.ReadAllBytes(media));
            var message = File.ReadAllText(Directory.GetFiles(Path.Combine(_Folder, "direct_messages")).Single());
            Assert.Contains("不具合です", message);
            Assert.Contains("\"MediaId\": " + Path.GetFileName(media), message);
        }

        [Fact]
        public async Task PinSignInAuthorizesOnlyWithTheIssuedPin()
        {
            var service = TweetService.Instance;
            Assert.False(await service.CreateUserTokens("1234567"));

            var uri = await service.GetAuthorizeUriAsync();
            var pin = File.ReadAllText(uri.LocalPath).Replace("PIN:", string.Empty).Trim();

            Assert.False(await service.CreateUserTokens(pin == "0000000" ? "1111111" : "0000000"));
            Assert.False(service.Authorizes());
            Assert.True(await service.CreateUserTokens(pin));
            Assert.True(service.Authorizes());
            var (token, secret) = service.GetUserTokenInfo();
            Assert.NotEmpty(token);

            service.ClearUserTokes();
            service.CreateUserTokens(token, secret);
            Assert.True(service.Authorizes());
            service.CreateUserTokens(string.Empty, string.Empty);
            Assert.False(service.Authorizes());
        }
    }
}
