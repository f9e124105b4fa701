/*
 * Shows either a pitcher ability grid or a fielder ability grid, hiding the other, according to
 * the IsPitcherAbility property.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brivivel.UI.Controls
{
	/// <summary>
	/// メンバーの能力を表示するUserControl
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MemberAbilityControl : ContentView
	{
		#region プライベート変数

		/// <summary>投手の能力かどうかを表すフラグ</summary>
		private bool _IsPitcherAbility;

		#endregion

		#region コンストラクター

		/// <summary>
		/// インスタンスを初期化する
		/// </summary>
		public MemberAbilityControl()
		{
			InitializeComponent();
			// Starts on the fielder grid to match the field's default of false, because the
			// setter's change check skips an assignment of false.
			_PitcherAbilityGrid.IsVisible = false;
			_FielderAbilityGrid.IsVisible = true;
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// 投手の能力かどうかを取得または設定する
		/// </summary>
		public bool IsPitcherAbility
		{
			get { return _IsPitcherAbility; }
			set
			{
				// Assigning the current value does nothing, so setting true twice touches the
				// grids only the first time.
				if (_IsPitcherAbility != value)
				{
					_IsPitcherAbility = value;
					if (_IsPitcherAbility)
					{
						_PitcherAbilityGrid.IsVisible = true;
						_FielderAbilityGrid.IsVisible = false;
					}
					else
					{
						_PitcherAbilityGrid.IsVisible = false;
						_FielderAbilityGrid.IsVisible = true;
					}
				}
			}
		}

		#endregion
	}
}
