/*
 * Shows a pre-match screen for two teams. Initialize fills the cup status, team names,
 * batting-order labels and two charts, using the user and computer teams when a user team exists
 * and the top and bottom teams otherwise. It then plays match-settings music and makes the view
 * visible. Tapping the transparent button plays a cancel sound, hides the view and raises Close
 * with true. Dispose releases both charts.
 */
using Brivivel.Utilities;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brivivel.UI.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MatchUpView : ContentView, ViewManagement.IView
	{
		public MatchUpView()
		{
			InitializeComponent();
		}

		public void Dispose()
		{
			_Chart1.Dispose();
			_Chart2.Dispose();
		}

		public event ViewManagement.CloseViewDelegate Close;

        public ViewManagement.ViewType GetViewType => ViewManagement.ViewType.MatchUpView;

        void CloseView(bool result = true)
		{
			IsVisible = false;
			Close?.Invoke(result);
		}

		public void Initialize(Model.Game.GameManager manager)
		{
			_CupStatus.Text = Model.Event.EVManager.Instance.CurrentCupOrUserKoshienInfo;

			if (manager.GameData.ExistUserTeam)
			{
				_TeamName1.Text = manager.GameData.UserTeamSetting.Name;
				_TeamName2.Text = manager.GameData.ComTeamSetting.Name;
			}
			else
			{
				_TeamName1.Text = manager.GameData.TopTeamSetting.Name;
				_TeamName2.Text = manager.GameData.BottomTeamSetting.Name;
			}

			if (manager.GameData.ExistUserTeam)
			{
				// When this flag is true, side 1 (the user team) is labelled as batting first;
				// otherwise the two labels swap.
				if (manager.GameData.UserTeamTopOrBottom)
				{
					_TopOrBottomText1.Text = "先攻";
					_TopOrBottomText2.Text = "後攻";
				}
				else
				{
					_TopOrBottomText1.Text = "後攻";
					_TopOrBottomText2.Text = "先攻";
				}
			}
			else
			{
				_TopOrBottomText1.Text = "先攻";
				_TopOrBottomText2.Text = "後攻";
			}

			if (manager.GameData.ExistUserTeam)
			{
				_Chart1.Initialize(manager.GameData.UserTeamSetting, true, false);
				// The second argument is true only when a user team exists, and the third is true
				// only for the computer team's chart.
				_Chart2.Initialize(manager.GameData.ComTeamSetting, true, true);
			}
			else
			{
				_Chart1.Initialize(manager.GameData.TopTeamSetting, false, false);
				_Chart2.Initialize(manager.GameData.BottomTeamSetting, false, false);
			}

			AudioLibrary.SoundManager.PlayBGM(AudioLibrary.SoundBGMKind.MATCH_SETTINGS);

			IsVisible = true;
		}

		private void TransparentButton_OnClicked(object sender, EventArgs e)
		{
			AudioLibrary.SoundManager.PlayEffect(AudioLibrary.SoundEffectKind.CANCEL);
			CloseView();
		}
	}
}
