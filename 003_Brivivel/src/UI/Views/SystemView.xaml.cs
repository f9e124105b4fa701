/*
 * Settings panel that shows the boss name and NP from the system settings and a checkbox for
 * Twitter authorization. Initialize must run first: it fills the fields, sets the checkbox and
 * makes the view visible. Renaming updates the label, the saved system setting and the event
 * manager. Ticking the checkbox starts authorization and unticking it clears the tokens. The OK
 * and title buttons hide the view and raise Close with true or false.
 */
using Brivivel.UI.Controls;
using Brivivel.UI.ViewManagement;
using Brivivel.Utilities;
using System;
using System.Text;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brivivel.UI.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SystemView : ContentView, IView, IDisposable
	{
		/// <summary>
		/// Set while code changes the checkbox, so the state-changed handler does not start
		/// authorization or clear tokens.
		/// </summary>
		bool _TwitterSyncUpdating = false;
		public SystemView()
		{
			InitializeComponent();
		}

		public void Dispose()
		{

		}

		public event CloseViewDelegate Close;

		public ViewType GetViewType
		{
			get { return ViewType.SystemView; }
		}

		void CloseView(bool result = true)
		{
			IsVisible = false;
			Close?.Invoke(result);
		}

		/// <summary>
		/// Viewを使用する前にこのメソッドを実行する必要あります。
		/// テキストの編集などはここで。
		/// </summary>
		public void Initialize()
		{
			_BossNameText.Text = Model.Event.SystemSetting.Instance.BossName;
			_NpLabel.Text = Model.Event.SystemSetting.Instance.NP.ToString();

			var isAuthorized = TwitterSync.TweetService.Instance.Authorizes();
			UpdateTwitterSyncCheck(isAuthorized);


			IsVisible = true;
		}

		void OKButton_OnClicked(object sender, EventArgs e)
		{
			CloseView(true);
		}

		void BossNameButton_OnClicked(object sender, EventArgs e)
		{
			// ボスの名前を変更する
			var current = Model.Event.EVManager.Instance.BossName;
			// Longest name the input window accepts.
			var maxLength = 10;
			var title = App.GetString("SetName");
			var placeholder = App.GetString("BossName");
			UIUtility.ShowSetStringWindow(current, maxLength, title, placeholder, (value) =>
				{
					_BossNameText.Text = value;

					// Saved right away, so the new name is stored even if the panel is left by the
					// title button.
					Model.Event.SystemSetting.Instance.BossName = _BossNameText.Text;
					Setting.SaveManager.SaveSystemSetting();

					Model.Event.EVManager.Instance.BossName = _BossNameText.Text;
				}, true);
		}

		void TwitterSyncCheck_OnStateChanged(object sender, Syncfusion.XForms.Buttons.StateChangedEventArgs e)
		{
			if (_TwitterSyncUpdating)
			{
				return;
			}

			if (_TwitterSyncCheck.IsChecked == true)
			{
				// Twitterの認証をおこなう
				UIUtility.ShowTwitterAuthorizationWindow((success) =>
				{
					// A failed authorization unticks the box without entering this handler again.
					UpdateTwitterSyncCheck(success);
				});
			}
			else
			{
				// Twitterセッションを切る
				TwitterSync.TweetService.Instance.ClearUserTokens();
				// The saved token pair is blanked along with the session's tokens.
				Setting.AppSettings.AccessToken = string.Empty;
				Setting.AppSettings.AccessTokenSecret = string.Empty;
			}
		}

		void UpdateTwitterSyncCheck(bool syncing)
		{
			// The finally block resets the flag even if setting IsChecked throws, so later user
			// clicks are still handled.
			_TwitterSyncUpdating = true;
			try
			{
				_TwitterSyncCheck.IsChecked = syncing;
			}
			finally
			{
				_TwitterSyncUpdating = false;
			}
		}

		void CreateAccountButton_OnClicked(object sender, EventArgs e)
		{
			// Opens the sign-up page in the device browser.
			Device.OpenUri(new Uri("https://twitter.com/signup")); // For now, specify Web URL.
		}

		void TitleButton_OnClicked(object sender, EventArgs e)
		{
			CloseView(false);
		}
	}
}
