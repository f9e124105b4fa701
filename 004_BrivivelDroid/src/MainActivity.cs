/*
 * Entry activity that initializes the ad SDK, Xamarin.Forms, the popup renderer, culture and
 * device info, and registers the screenshot service before loading the shared Forms App. It also
 * catches unhandled Android exceptions and shows them in message windows instead of letting the
 * process crash.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Gms.Ads;
using Common;
using Brivivel.Setting;
using Brivivel.Utilities;
using Syncfusion.XForms.Android.PopupLayout;
using Xamarin.Forms;

namespace Brivivel.Droid
{
    /// <summary>
    /// Size and orientation changes are declared as handled here, so rotating within sensor
    /// landscape does not recreate the activity.
    /// </summary>
    [Activity(Label = "栄冠にゃいん2020", Icon = "@mipmap/ic_launcher", Theme = "@style/MainTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.SensorLandscape)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Layout resources must be set before base.OnCreate, which uses them.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(savedInstanceState);
            MobileAds.Initialize(ApplicationContext, "ca-app-pub-0000000000000000~0000000000");
            // Forms.Init has to run before the Forms calls below, including SetTitleBarVisibility
            // and LoadApplication.
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);

            AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironmentOnUnhandledExceptionRaiser;
            SfPopupLayoutRenderer.Init();

            UIUtility.SetCulture(false);
            Forms.SetTitleBarVisibility(this, AndroidTitleBarVisibility.Never);

            SetUserInfo();
            // The static Activity is assigned before registration so the service can reach this
            // activity when resolved.
            ScreenShotService.Activity = this;
            DependencyService.Register<ScreenShotService>();

            LoadApplication(new App());
        }

        private void SetUserInfo()
        {
            // No separator is added, so a release of "10" yields "Android10".
            UserInfo.Instance.OS = "Android" + Build.VERSION.Release;
            UserInfo.Instance.Device = Build.Manufacturer + " " + Build.Model;
        }

        private void AndroidEnvironmentOnUnhandledExceptionRaiser(object sender, RaiseThrowableEventArgs e)
        {
            // Marking the exception handled suppresses the crash for every unhandled exception, so
            // the app keeps running.
            e.Handled = true;

            // Network failures get a fixed Japanese message asking the user to check the internet
            // connection and retry; anything else goes to ShowErrorWindow.
            if (e.Exception is CustomNetworkException)
            {
                UIUtility.ShowMessageWindow("ネットワーク接続時にエラーが発生しました。お手数ですが、インターネットに接続されていることを確認して再実行をお願いします。", "エラー");
            }
            else
            {
                UIUtility.ShowErrorWindow(e.Exception);
            }
        }
    }
}
