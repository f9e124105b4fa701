/*
 * Lets the user edit the team name, boss name and three uniform colors, and previews the colors on
 * three sample players. Initialize must run before the view is used: it fills the name fields,
 * builds three throwaway GameMember objects, selects the stored colors and shows the view. Each
 * combo change rewrites the colors on all three members and rebinds the preview images. OK
 * validates the names, may ask for consent first, then writes the names and _Member1's colors into
 * the shared team and system settings before hiding the view and raising Close.
 */
using System;
using System.Collections.Generic;
using Model.PlayerData.Enum;
using Model.PlayerData;
using Model.Game;
using Model.Game.Data;
using Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brivivel.Utilities;
using Brivivel.Setting;

namespace Brivivel.UI.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TeamCustomizeView : ContentView
	{
		/// <summary>
		/// True when opened at game start; this hides the cancel button and enables the
		/// personal-information notice in OKButton_Click.
		/// </summary>
		bool _GameStart;

		/// <summary>
		/// Preview members recreated by each Initialize call; UpdateImage keeps all three in the
		/// same colors, so OK reads the choice back from _Member1 alone.
		/// </summary>
		GameMember _Member1;
		GameMember _Member2;
		GameMember _Member3;

		/// <summary>
		/// 閉じるイベント
		/// </summary>
		public event NoParameterVoidDelegate Close;

		public TeamCustomizeView()
		{
			InitializeComponent();
			// All three combos list the ColorKind names in enum order; ToColorKind turns a
			// selected name back into the value.
			this._UniformCombo.ComboBoxSource = new List<string>();
			this._ArmCombo.ComboBoxSource = new List<string>();
			this._LegCombo.ComboBoxSource = new List<string>();

			foreach (ColorKind colorKind in Enum.GetValues(typeof(ColorKind)))
			{
				this._UniformCombo.ComboBoxSource.Add(colorKind.ToString());
				this._ArmCombo.ComboBoxSource.Add(colorKind.ToString());
				this._LegCombo.ComboBoxSource.Add(colorKind.ToString());
			}
		}

		public void Initialize(bool gameStart)
		{
			this._TeamNameText.Text = Model.Event.EVManager.Instance.TeamSetting.OriginName;
			this._BossNameText.Text = Model.Event.SystemSetting.Instance.BossName;

			// 選手を仮生成
			var uniformColor = Model.Event.EVManager.Instance.TeamSetting.UniformColor;
			var armColor = Model.Event.EVManager.Instance.TeamSetting.ArmColor;
			var legColor = Model.Event.EVManager.Instance.TeamSetting.LegColor;
			var player1 = new Player()
			{
				BreedType = BreedType.Cat_White_Normal,
				UniformColor = uniformColor,
				ArmColor = armColor,
				LegColor = legColor,
			};
			var player2 = new Player()
			{
				BreedType = BreedType.Cat_Yellow_Normal,
				UniformColor = uniformColor,
				ArmColor = armColor,
				LegColor = legColor,
			};
			var player3 = new Player()
			{
				BreedType = BreedType.Cat_Cyan_Normal,
				UniformColor = uniformColor,
				ArmColor = armColor,
				LegColor = legColor,
			};

			this._Member1 = new GameMember(player1, Model.Game.Enum.DefensePosition.Pitcher);
			this._Member2 = new GameMember(player2, Model.Game.Enum.DefensePosition.Pitcher);
			this._Member3 = new GameMember(player3, Model.Game.Enum.DefensePosition.Pitcher);

			// 初期化
			this._UniformCombo.SelectedItem = uniformColor.ToString();
			this._ArmCombo.SelectedItem = armColor.ToString();
			this._LegCombo.SelectedItem = legColor.ToString();
			this.UpdateImage();

			this._GameStart = gameStart;
			this._CancelButton.IsVisible = !this._GameStart;
			// The color selection stays hidden while a tutorial game is still required.
			this._UniformGrid.IsVisible = !Model.Event.EVManager.Instance.NeedTutorialGame;
			this.IsVisible = true;
		}

		void TeamNameButton_OnClicked(object sender, EventArgs e)
		{
			// The callback only updates the text field; nothing is stored until OK is pressed.
			UIUtility.ShowSetStringWindow(Model.Event.EVManager.Instance.TeamName, Model.Constants.TeamNameMaxLength, App.GetString("SetName"), App.GetString("TeamName"), (value) =>
			{
				this._TeamNameText.Text = value;
			}, true);
		}

		void BossNameButton_OnClicked(object sender, EventArgs e)
		{
			UIUtility.ShowSetStringWindow(Model.Event.EVManager.Instance.BossName, 10, App.GetString("SetName"), App.GetString("BossName"), (value) =>
			{
				this._BossNameText.Text = value;
			}, true);
		}

		void CancelButton_Click(object sender, EventArgs e)
		{
			this.CloseView();
		}

		void OKButton_Click(object sender, EventArgs e)
		{
			// The checks run in order and the first failure shows its message and returns, so an
			// over-long name is reported before an empty one.
			if (this._TeamNameText.Text.Length > Model.Constants.TeamNameMaxLength)
			{
				UIUtility.ShowUserErrorMessageWindow("高校名が長すぎます。10文字以内で入力してください。");
				return;
			}
			if (this._BossNameText.Text.Length > 10)
			{
				UIUtility.ShowUserErrorMessageWindow("監督名が長すぎます。10文字以内で入力してください。");
				return;
			}
			if (this._TeamNameText.Text.Length == 0)
			{
				UIUtility.ShowUserErrorMessageWindow("高校名は1文字以上を入力してください。");
				return;
			}
			if (this._BossNameText.Text.Length == 0)
			{
				UIUtility.ShowUserErrorMessageWindow("監督名は1文字以上を入力してください。");
				return;
			}

			// サーバーに送信するということを説明する
			if (this._GameStart && AppSettings.ShownPersonalInformationAgreement == false)
			{
				UIUtility.ShowMessageWindowWithAnotherButton(
					"本アプリは、クラウドサーバーと通信するアプリなので、高校名と監督名をサーバーに送信したり、ランキング機能で公開したりします。そのため、個人情報(本名など)は、入力しないようにお願いします。",
					"個人情報について",
					"OK",
					() =>
					{
						AppSettings.ShownPersonalInformationAgreement = true;
						this.OK();
					},
					"NG",
					null
				);
				return;
			}

			this.OK();
		}

		private void OK()
		{
			// The boss name goes both to the system setting, which is saved at once, and to the
			// event manager.
			Model.Event.SystemSetting.Instance.BossName = this._BossNameText.Text;
			SaveManager.SaveSystemSetting();

			Model.Event.EVManager.Instance.BossName = this._BossNameText.Text;
			Model.Event.EVManager.Instance.TeamSetting.Name = this._TeamNameText.Text;
			// The empty-name check in OKButton_Click guarantees at least one character here.
			Model.Event.EVManager.Instance.TeamSetting.InitialName = this._TeamNameText.Text.Substring(0, 1);
			Model.Event.EVManager.Instance.TeamSetting.UniformColor = this._Member1.Player.UniformColor;
			Model.Event.EVManager.Instance.TeamSetting.ArmColor = this._Member1.Player.ArmColor;
			Model.Event.EVManager.Instance.TeamSetting.LegColor = this._Member1.Player.LegColor;
			Model.Event.EVManager.Instance.TeamSetting.ApplyUniformSetting();

			this.CloseView();
		}

		void Combo_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
		{
			UpdateImage();
		}

		private void UpdateImage()
		{
			// Returns until all three combos have a selection.
			if (this._UniformCombo.SelectedItem == null || this._ArmCombo.SelectedItem == null || this._LegCombo.SelectedItem == null)
			{
				return;
			}

			ColorKind uniformColor = ToColorKind(this._UniformCombo.SelectedItem.ToString());
			this._Member1.Player.UniformColor = uniformColor;
			this._Member2.Player.UniformColor = uniformColor;
			this._Member3.Player.UniformColor = uniformColor;

			ColorKind armColor = ToColorKind(this._ArmCombo.SelectedItem.ToString());
			this._Member1.Player.ArmColor = armColor;
			this._Member2.Player.ArmColor = armColor;
			this._Member3.Player.ArmColor = armColor;

			ColorKind legColor = ToColorKind(this._LegCombo.SelectedItem.ToString());
			this._Member1.Player.LegColor = legColor;
			this._Member2.Player.LegColor = legColor;
			this._Member3.Player.LegColor = legColor;

			// 強制的に再読み込みさせる
			this._PlayerImageWhite.BindingContext = null;
			this._PlayerImageYellow.BindingContext = null;
			this._PlayerImageCyan.BindingContext = null;

			this._PlayerImageWhite.BindingContext = this._Member1;
			this._PlayerImageYellow.BindingContext = this._Member2;
			this._PlayerImageCyan.BindingContext = this._Member3;
		}

		private static ColorKind ToColorKind(string colorString)
		{
			// Linear search by name; a string that matches no member falls back to
			// ColorKind.White.
			foreach (ColorKind color in Enum.GetValues(typeof(ColorKind)))
			{
				if (color.ToString() == colorString)
				{
					return color;
				}
			}
			return ColorKind.White;
		}

		private void CloseView()
		{
			// The view is hidden before Close fires, and Close may have no subscribers.
			this.IsVisible = false;
			this.Close?.Invoke();
		}
	}
}
