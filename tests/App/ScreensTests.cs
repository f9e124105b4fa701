using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Brivivel.UI.Converter;
using Brivivel.UI.Views;
using Brivivel.Utilities;
using Model.Game.Enum;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace Tests.App
{
    public class ScreensTests
    {
        // The least Xamarin.Forms needs to build pages without a device: no drawing, no timers.
        private class Platform : IPlatformServices, ISystemResourcesProvider
        {
            public bool IsInvokeRequired => false;
            public string RuntimePlatform => Device.Android;
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public void BeginInvokeOnMainThread(Action action) => action();
            public Ticker CreateTicker() => null;
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => input;
            public string GetMD5Hash(string input) => input;
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
            public Color GetNamedColor(string name) => Color.Default;
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult<Stream>(null);
            public IIsolatedStorageFile GetUserStoreForApplication() => null;
            public void OpenUriAction(Uri uri) { }
            public void StartTimer(TimeSpan interval, Func<bool> callback) { }
            public void QuitApplication() { }
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        public ScreensTests()
        {
            var platform = new Platform();
            Device.PlatformServices = platform;
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(platform);
        }

        [Fact]
        public void AppBuildsItsPanesAndThePracticeGridMatchesTheColumnsTheCodeCounts()
        {
            var app = new Brivivel.App();
            Assert.IsType<Brivivel.UI.MainPage>(app.MainPage);
            ((Brivivel.UI.MainPage)app.MainPage).Dispose();

            // PracticeSettingView: 0-3 always shown, 4-8 fielder, 9-12 pitcher, 13-15 special abilities;
            // the screen opens in fielder mode.
            var grid = (SfDataGrid)new PracticeSettingView().FindByName("_MemberGrid");
            Assert.Equal(16, grid.Columns.Count);
            Assert.Equal(Enumerable.Range(9, 7), Enumerable.Range(0, 16).Where(i => grid.Columns[i].IsHidden));
            Assert.Equal(new[] { "Meet", "Power", "Run", "Defense", "Wisdom", "Fastball", "Control", "Breakingball", "Stamina" },
                Enumerable.Range(4, 9).Select(i => grid.Columns[i].MappingName));
        }

        [Fact]
        public void EveryPositionAMemberHoldsHasAColour()
        {
            var converter = new PositionToBrushConverter();
            foreach (var position in Enum.GetValues(typeof(DefensePosition)).Cast<DefensePosition>().Where(p => p != DefensePosition.Outside))
            {
                Assert.IsType<GradientColor>(converter.Convert(position, typeof(GradientColor), null, null));
            }
            Assert.Equal(GradientColor.GrayBrush, converter.Convert(DefensePosition.Sub, typeof(GradientColor), null, null));
            Assert.Throws<Exception>(() => converter.Convert(global::Model.PlayerData.Enum.DefenseType.Invalid, typeof(GradientColor), null, null));
        }
    }
}
