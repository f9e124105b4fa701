/*
 * Sets up the Xamarin.Forms app. The constructor turns on scenario mode, builds the XAML
 * components, gives the saved access tokens to the tweet service and loads the system settings
 * before it creates the main page. Sleep and resume pause and restart the background music, and
 * GetString formats localized text.
 */
using AudioLibrary;
using Firebase.Database.Query;
using Model.Event;
using Brivivel.Resources.Strings;
using Brivivel.Setting;
using Brivivel.UI;
using Brivivel.UI.Controls;
using TwitterSync;
using Xamarin.Forms;

namespace Brivivel
{
    /// <summary>
    /// App.xaml全体的な処理の記述が書かれた基本クラス
    /// </summary>
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class App : Xamarin.Forms.Application
	{
		/// <summary>
        /// 初期化処理
        /// </summary>
		public App()
		{
			//ライセンス登録
		    Syncfusion.Licensing.SyncfusionLicenseProvider.RegisterLicense(
		        "YOUR_SYNCFUSION_LICENSE_KEY");


			EVManager.Instance.IsScenarioMode = true;

		    InitializeComponent();

		    // 各種アプリ設定
		    var accessToken = AppSettings.AccessToken;
		    var accessTokenSecret = AppSettings.AccessTokenSecret;
		    TweetService.Instance.CreateUserTokens(accessToken, accessTokenSecret);
            // 保存してあるシステム設定を読み込み
		    SaveManager.LoadSystemSetting();

            using (Common.Profiler.Start("new MainPage"))
			{
				// The page is built only after the tokens and settings are in place, and the using
				// block closes the profiler scope once construction ends.
				MainPage = new UI.MainPage();
			}
		}

		/// <summary>
		/// スタート時に行われる処理
		/// </summary>
		protected override void OnStart()
		{
		}

		/// <summary>
		/// アプリがスリープ状態になったときに行われる処理
		/// </summary>
		protected override void OnSleep()
		{
			SoundManager.PauseBGM();
		}

		/// <summary>
		/// OnSleepにより中断されたアプリが処理を再開するときに行われる処理
		/// </summary>
		protected override void OnResume()
		{
		    // This matches the pause in OnSleep.
		    SoundManager.ResumeBGM();
		}

		/// <summary>
		/// languageは変更できないようにしておく
		/// </summary>
		/// <param name="resourceId"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		public static string GetString(string resourceId, params object[] args)
		{
			// The lookup always uses AppResources.Culture, so the text never follows the device's
			// culture.
			var result = AppResources.ResourceManager.GetString(resourceId, AppResources.Culture);
			if (result == null)
			{
				return string.Empty;
			}

			// For example, a resource "{0} pts" with the argument 5 gives "5 pts".
			return string.Format(result, args);
		}
	}
}
