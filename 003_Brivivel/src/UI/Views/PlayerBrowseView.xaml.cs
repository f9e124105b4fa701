/*
 * Shows a team's players in two selectable lists (fielders and pitchers) with ability panels, lets
 * the user rename a player, and offers a reset of the incoming freshmen that needs rewarded video
 * ads. Initialize fills the lists with clones of the team's members and picks which controls to
 * show. Selecting a row in either list clears the other list's selection and binds both ability
 * panels to that member. The reset path runs ResetButton_OnClicked, then StartRewardedVideo, then
 * the ad events OnRewarded and OnRewardedVideoAdClosed, then ShowRewarded. Each reward raises
 * _RewardPoint, and ResetFreshMen runs once _RewardPoint reaches NeedRewardCount.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using AudioLibrary;
using Common;
using MarcTron.Plugin;
using MarcTron.Plugin.CustomEventArgs;
using Model.Event;
using Model.Game;
using Model.Game.Data;
using Brivivel.Resources.Strings;
using Brivivel.Services;
using Brivivel.Setting;
using Brivivel.UI.Controls;
using Brivivel.UI.ViewManagement;
using Brivivel.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;

namespace Brivivel.UI.Views {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PlayerBrowseView : ContentView, IView, IDisposable {
		/// <summary>
		/// Number of completed rewarded videos needed in one attempt before the freshmen are reset.
		/// </summary>
		private const int NeedRewardCount = 3;

		/// <summary>
		/// Re-entrancy guard for UpdateControlByChangeSelect, because clearing the other list's
		/// selection can raise its own selection change.
		/// </summary>
		private bool _UpdatingSelectedItem;
		/// <summary>
		/// Rewards earned in the current reset attempt. It is set back to 0 when the reset button
		/// is shown and after a reset.
		/// </summary>
		private int _RewardPoint;
		/// <summary>
		/// Counts hidden-button clicks for the view's lifetime. It is only ever incremented.
		/// </summary>
		private int _HiddenButtonPoint;

		private TeamSetting TeamSetting { get; set; }
		/// <summary>
		/// A new list is built on each access, holding both list views so ResetSelect can loop over
		/// them.
		/// </summary>
		private List<Syncfusion.ListView.XForms.SfListView> ListViewList {
			get {
				return new List<Syncfusion.ListView.XForms.SfListView> {
					this._FielderList, this._PitchersList
				};
			}
		}
		private ObservableCollection<GameMember> _Fielders = new ObservableCollection<GameMember>();
		private ObservableCollection<GameMember> _Pitchers = new ObservableCollection<GameMember>();

		/// <summary>
		/// The ad events belong to the CrossMTAdmob.Current singleton, so these subscriptions live
		/// until Dispose removes them.
		/// </summary>
		public PlayerBrowseView() {
			this.InitializeComponent();
			this._TeamCustomizeView.Close += this.TeamCustomizeViewOnClose;
			CrossMTAdmob.Current.OnRewardedVideoAdLoaded +=  this.CurrentOnOnRewardedVideoAdLoaded;
			CrossMTAdmob.Current.OnRewardedVideoAdFailedToLoad +=  this.CurrentOnOnRewardedVideoAdFailedToLoad;
			CrossMTAdmob.Current.OnRewardedVideoAdOpened +=  this.CurrentOnOnRewardedVideoAdOpened;
			CrossMTAdmob.Current.OnRewardedVideoStarted +=  this.CurrentOnOnRewardedVideoStarted;
			CrossMTAdmob.Current.OnRewardedVideoAdCompleted +=  this.CurrentOnOnRewardedVideoAdCompleted;
			CrossMTAdmob.Current.OnRewarded +=  this.CurrentOnOnRewarded;
			CrossMTAdmob.Current.OnRewardedVideoAdLeftApplication +=  this.CurrentOnOnRewardedVideoAdLeftApplication;
			CrossMTAdmob.Current.OnRewardedVideoAdClosed +=  this.CurrentOnOnRewardedVideoAdClosed;
		}

		/// <summary>
		/// Removes every handler added in the constructor; while they stay attached, the ad
		/// singleton keeps calling into this view after it is discarded.
		/// </summary>
		public void Dispose() {
			this._TeamCustomizeView.Close -= this.TeamCustomizeViewOnClose;
			CrossMTAdmob.Current.OnRewardedVideoAdLoaded -=  this.CurrentOnOnRewardedVideoAdLoaded;
			CrossMTAdmob.Current.OnRewardedVideoAdFailedToLoad -=  this.CurrentOnOnRewardedVideoAdFailedToLoad;
			CrossMTAdmob.Current.OnRewardedVideoAdOpened -=  this.CurrentOnOnRewardedVideoAdOpened;
			CrossMTAdmob.Current.OnRewardedVideoStarted -=  this.CurrentOnOnRewardedVideoStarted;
			CrossMTAdmob.Current.OnRewardedVideoAdCompleted -=  this.CurrentOnOnRewardedVideoAdCompleted;
			CrossMTAdmob.Current.OnRewarded -=  this.CurrentOnOnRewarded;
			CrossMTAdmob.Current.OnRewardedVideoAdLeftApplication -=  this.CurrentOnOnRewardedVideoAdLeftApplication;
			CrossMTAdmob.Current.OnRewardedVideoAdClosed -=  this.CurrentOnOnRewardedVideoAdClosed;
			this.TeamSetting = null;
			this._Fielders = null;
			this._Pitchers = null;
		}

		public event CloseViewDelegate Close;

		/// <summary>
		/// With onlyFreshmen, only grade-1 members are shown, split by IsPitcher. Otherwise the
		/// first nine members fill the fielder list and the next nine the pitcher list.
		/// </summary>
		public void Initialize(TeamSetting teamSetting, bool onlyFreshmen = true) {
			this.TeamSetting = teamSetting;
			this._Fielders.Clear();
			this._Pitchers.Clear();
			
			if (onlyFreshmen) {
				this._StartingMemberText.Text = App.GetString("PlayerBrowseView_FreshmenFielders");
				this._BenchMemberText.Text = App.GetString("PlayerBrowseView_FreshmenPitchers");
			}
			else {
				this._StartingMemberText.Text = App.GetString("PlayerBrowseView_Stamen");
				this._BenchMemberText.Text = App.GetString("PlayerBrowseView_Bench");
			}

			// The lists hold Clone() results rather than the team's own member objects.
			foreach (GameMember member in this.TeamSetting.AllDefaultTeamMembers) {
				if (onlyFreshmen) {
					if (member.Player.Grade == 1) {
						if (!member.IsPitcher) {
							this._Fielders.Add(member.Clone());
						}
						else {
							this._Pitchers.Add(member.Clone());
						}
					}
				}
				else {
					// Example: with 20 default members, members 1–9 become fielders, 10–18
					// pitchers, and the loop breaks on the 19th.
					if (this._Fielders.Count < 9) {
						this._Fielders.Add(member.Clone());
					}
					else {
						if (this._Pitchers.Count >= 9) {
							break;
						}

						this._Pitchers.Add(member.Clone());
					}
				}
			}

			// Clears any old selection and hides both ability panels before the new lists are
			// bound.
			this.ClearSelection();
			this._FielderAbility.IsPitcherAbility = false;
			this._PitcherAbility.IsPitcherAbility = true;

			var members = new List<GameMember>();
			members.AddRange(this._Fielders);
			members.AddRange(this._Pitchers);

			foreach (GameMember member in members) {
				member.Visible = true;
			}

			this.UpdateListView();
			// In the first season, showing freshmen also opens the team customize view in its
			// game-start mode.
			if (onlyFreshmen && EVManager.Instance.SeasonCount == 1) {
				this.ShowTeamCustomizeView(true);
			}

			// The reset button appears only on Android, in freshmen mode, once PlayedSeveralYears
			// is set, and outside easy mode. Showing it starts a fresh attempt at zero rewards.
			this._ResetButton.IsVisible = Device.RuntimePlatform == "Android" & onlyFreshmen && SystemSetting.Instance.PlayedSeveralYears
			                              && !EVManager.Instance.IsEasyMode;
			if (this._ResetButton.IsVisible) {
				this._RewardPoint = 0;
			}
			this.IsVisible = true;
		}

		/// <summary>
		/// Hides the view before raising Close, so handlers see it already hidden.
		/// </summary>
		private void CloseView(bool result = true) {
			this.IsVisible = false;
			this.Close?.Invoke(result);
		}

		private void OKButton_Click(object sender, EventArgs e) {
			this.CloseView(true);
		}

		private void ListView_OnSelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e) {
			this.UpdateControlByChangeSelect((Syncfusion.ListView.XForms.SfListView) sender);

		}

		private void ListView_OnItemDoubleTapped(object sender, Syncfusion.ListView.XForms.ItemDoubleTappedEventArgs e) {
			SoundManager.PlayEffect(SoundEffectKind.ButtonClick);
			this.ShowSetNameWindow();
		}

		private void TeamCustomizeButton_Click(object sender, EventArgs e) {
			this.ShowTeamCustomizeView(false);
		}

		private void TeamCustomizeViewOnClose() {
		}

		/// <summary>
		/// After more than ten clicks (the 11th onward) the reset button is forced visible. Each
		/// such click also sets the reward count back to 0. In debug mode every click resets the
		/// freshmen at once.
		/// </summary>
		private void HiddenButton_OnClicked(object sender, EventArgs e) {
			this._HiddenButtonPoint++;
			if (this._HiddenButtonPoint > 10) {
				this._ResetButton.IsVisible = true;
				this._RewardPoint = 0;
			}
			if (EVManager.Instance.IsDebugMode) {
				this.ResetFreshMen();
			}
		}

		/// <summary>
		/// With no rewards yet in this attempt, a video load starts early and the explanation
		/// dialog offers the ad button. Otherwise it shows the progress prompt from ShowRewarded.
		/// </summary>
		private void ResetButton_OnClicked(object sender, EventArgs e) {
			if (this._RewardPoint == 0) {
				if (!CrossMTAdmob.Current.IsRewardedVideoLoaded()) {
					this.LoadRewardVideo();
				}
				string centerMessage = $"動画広告を{NeedRewardCount}回 最後まで見ると新入生をリセットできます。\r\n"
				                     + "動画を見る場合は[広告表示]ボタンを押してください。\r\n"
				                     + "\r\n"
				                     + "これより下の文章は読まなくても大丈夫です。\r\n"
				                     + "なぜこんな機能があるのか理由の詳細を知りたい人のみご覧ください。\r\n"
				                     + "\r\n"
				                     + "-------------------------------------------------------------\r\n"
				                     + "\r\n"
				                     + "新入生リセット機能が存在する理由を説明します。\r\n"
				                     + "このゲームには、[ユーザー甲子園]というユーザー同士で作ったチームを対戦させる機能があります(今はありませんが作る予定です)。\r\n"
				                     + "[ユーザー甲子園]は公式大会もあり、ユーザーが精魂込めて育成したチームが出場します。強いチームを作る上で重要になるのが新入生の初期能力です。\r\n"
				                     + "このゲームはリセットできないように作っていますが、ITに詳しい人はプログラムを解析することで、リセットする方法を見つけるかもしれません(見つけてもリセットするには、凄く面倒な手順が必要ですが)。\r\n"
				                     + "そうすると、ITに詳しい人はリセットができる分、[ユーザー甲子園]の公式大会で有利になってしまいます。\r\n"
				                     + "ということで新入生のリセット機能を作りました。\r\n"
				                     + "ただし、新入生のリセットが簡単にできてしまうと「どんな新入生が来るかなワクワク」という醍醐味がなくなってしまいます。\r\n"
				                     + "そのため、新入生をリセットするには凄く面倒な作業(広告を何回も見る)が必要としました。\r\n"
				                     + "見たくもない広告を何回も見せられるのは、とても苦行と思いますので、普通の人は新入生のリセット機能は使わないと思います。そんな苦行をしてでも、新入生をリセットしたい場合に、この機能をご利用ください。\r\n"
				                     + "それと、このゲームを運用するために、開発者の私は毎月サーバー料金を払っています。そんな開発者への支援のために広告表示してくださる方も歓迎です。\r\n";

				
				UIUtility.ShowMessageWindowWithAnotherButton(centerMessage, "新入生リセットの説明", "広告表示", this.StartRewardedVideo, AppResources.Cancel);
			}
			else {
				this.ShowRewarded();
			}
		}

		

		private void CurrentOnOnRewardedVideoAdLoaded(object sender, EventArgs e) {

		}

		/// <summary>
		/// Failures are only logged with the error code. Exceptions from logging are swallowed so
		/// the ad callback cannot throw.
		/// </summary>
		private void CurrentOnOnRewardedVideoAdFailedToLoad(object sender, MTEventArgs e) {
			try {
				string centerMessage = $"RewardLoadError:{e.ErrorCode}";
				FirebaseService.Instance.WriteInfoLog(centerMessage);
			}
			catch {
			}
		}

		private void CurrentOnOnRewardedVideoAdOpened(object sender, EventArgs e) {
		}

		private void CurrentOnOnRewardedVideoStarted(object sender, EventArgs e) {
			
		}

		private void CurrentOnOnRewardedVideoAdCompleted(object sender, EventArgs e) {
		}

		/// <summary>
		/// Adds to the per-attempt count and to the persisted lifetime count, and saves it. Only on
		/// the first lifetime reward is a direct message sent with BossName and UserIdString, and
		/// any error there is swallowed.
		/// </summary>
		private void CurrentOnOnRewarded(object sender, MTEventArgs e) {
			this._RewardPoint++;
			SystemSetting.Instance.RewardCount++;
			SaveManager.SaveSystemSetting();
			if (SystemSetting.Instance.RewardCount == 1) {
				try {
					TwitterSync.TweetService.Instance.SendDirectMessageForBot("動画広告： " + SystemSetting.Instance.BossName + Environment.NewLine + SystemSetting.Instance.UserIdString);
				}
				catch {
				}
			}
		}

		private void CurrentOnOnRewardedVideoAdLeftApplication(object sender, EventArgs e) {
		}

		/// <summary>
		/// Runs on every close, whether or not a reward was granted, so the user always sees the
		/// progress prompt or the reset result.
		/// </summary>
		private void CurrentOnOnRewardedVideoAdClosed(object sender, EventArgs e) {
			this.ShowRewarded();
		}

		/// <summary>
		/// Both ability panels are bound to the same member, so the fielder panel's BindingContext
		/// is the selected player. With no selection nothing opens.
		/// </summary>
		private void ShowSetNameWindow() {
			if (this._FielderAbility.BindingContext == null) {
				return;
			}

			GameMember member = (GameMember) this._FielderAbility.BindingContext;

			string value = string.Empty;
			int maxLength = Model.Constants.PlayerNameMaxLength;
			string title = App.GetString("PlayerBrowseView_SetName1", member.Name);
			string text = App.GetString("PlayerName");

			// The input starts empty. On confirm, the name is written to the player, and the empty
			// property name passed to OnPropertyChanged follows the INotifyPropertyChanged
			// convention for "all properties changed".
			UIUtility.ShowSetStringWindow(value, maxLength, title, text, (string val) => {
				member.Player.Name = val;
				member.OnPropertyChanged("");
			});
		}

		private void ShowTeamCustomizeView(bool gameStart) {
			this._TeamCustomizeView.Initialize(gameStart);
		}

		private void UpdateListView() {
			this._FielderList.ItemsSource = this._Fielders;
			this._PitchersList.ItemsSource = this._Pitchers;
		}

		/// <summary>
		/// Both panels get the same member: the fielder panel shows fielder abilities and the
		/// pitcher panel pitcher abilities, as set in Initialize. A null member hides both.
		/// </summary>
		private void UpdateAbilityControl(GameMember member) {
			this._FielderAbility.BindingContext = member;
			this._PitcherAbility.BindingContext = member;
			if (member != null) {
				this._FielderAbility.IsVisible = true;
				this._PitcherAbility.IsVisible = true;
			}
			else {
				this._FielderAbility.IsVisible = false;
				this._PitcherAbility.IsVisible = false;
			}
		}

		/// <summary>
		/// While the flag is set, any selection change raised by ResetSelect returns here at once.
		/// The try/finally makes sure the flag is cleared even if binding throws.
		/// </summary>
		private void UpdateControlByChangeSelect(Syncfusion.ListView.XForms.SfListView listView) {
			if (this._UpdatingSelectedItem) {
				return;
			}

			this._UpdatingSelectedItem = true;
			try {
				this.ResetSelect(listView);
				GameMember member = listView.SelectedItem as GameMember;
				this.UpdateAbilityControl(member);
			}
			finally {
				this._UpdatingSelectedItem = false;
			}
		}

		/// <summary>
		/// Clears the selection of every list except the given one; passing null clears all of
		/// them.
		/// </summary>
		private void ResetSelect(Syncfusion.ListView.XForms.SfListView listView) {
			foreach (Syncfusion.ListView.XForms.SfListView otherListView in this.ListViewList) {

				if (otherListView != listView) {
					otherListView.SelectedItem = null;
				}
			}
		}

		private void ClearSelection() {
			this.ResetSelect(null);
			this._FielderAbility.IsVisible = false;
			this._PitcherAbility.IsVisible = false;
		}

		private void LoadRewardVideo() {
			CrossMTAdmob.Current.LoadRewardedVideo("YOUR_REWARDED_AD_UNIT_ID");
		}

		/// <summary>
		/// Shows the ad at once if loaded. Otherwise it polls every 500 ms up to 20 times (about 10
		/// seconds) behind a busy indicator. If the ad still is not loaded, it requests another
		/// load and shows the failure message.
		/// </summary>
		private async void StartRewardedVideo() {
			if (CrossMTAdmob.Current.IsRewardedVideoLoaded()) {
				CrossMTAdmob.Current.ShowRewardedVideo();
				return;
			}
			using (var scope = new BusyIndicatorScope("StartRewardedVideo")) {
				await scope.ShowIndicator();
				for (int i = 0; i < 20; i++) {
					await Task.Delay(500);
					if (CrossMTAdmob.Current.IsRewardedVideoLoaded()) {
						CrossMTAdmob.Current.ShowRewardedVideo();
						return;
					}
				}
			}
			// 読込み失敗
			this.LoadRewardVideo();
			string message = "広告の読み込みに失敗しました。" + Environment.NewLine
			                                             + "申し訳有りませんがインターネットの接続状態を確認した上で、再実行をお願いします。";
			UIUtility.ShowMessageWindow(message, "誠に申し訳有りません");
		}

		/// <summary>
		/// Requests the next video first so it can be ready for the following watch. Example: after
		/// the first reward the prompt says 3 - 1 = 2 more videos.
		/// </summary>
		private void ShowRewarded() {
			this.LoadRewardVideo();
			if (this._RewardPoint < NeedRewardCount) {
				string centerMessage = "お疲れ様です。ありがとうございます。" + Environment.NewLine
				                     + $"動画広告をあと{NeedRewardCount - this._RewardPoint}回見ると、新入生をリセットできます。ファイトです。";
				UIUtility.ShowMessageWindowWithAnotherButton(centerMessage, "苦行だけど頑張ってください", "広告表示", this.StartRewardedVideo, AppResources.Cancel);
			}
			else {
				this.ResetFreshMen();
			}
			
		}

		/// <summary>
		/// In the first season the whole member set is re-created, and in later seasons only the
		/// freshmen. Initialize then rebuilds the lists in freshmen mode, which in season one also
		/// reopens the team customize view.
		/// </summary>
		private void ResetFreshMen() {
			if (EVManager.Instance.SeasonCount == 1) {
				EVManager.Instance.InitializeMembers();
			}
			else {
				EVManager.Instance.ResetFreshMen();
			}
			this._RewardPoint = 0;
			this.Initialize(EVManager.Instance.TeamSetting);

			string centerMessage = "おめでとうございます！とても手間のかかる動画視聴をよく頑張りましたね！" + Environment.NewLine
			                                                                 + "新入生のリセットに成功しましたので、ご確認ください。";

			UIUtility.ShowMessageWindow(centerMessage, "新入生リセット成功です！");
		}

		public ViewType GetViewType => ViewType.PlayerBrowseView;
	}
}
