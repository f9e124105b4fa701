/*
 * Builds the data template for stamina cells in the practice settings view, binding each cell's
 * text, color, background gradient and self-practice flag to the bound item, with converters
 * looked up first in the view's resources and then in the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.ComboBox;
using Brivivel.UI.Controls;
using Brivivel.UI.ViewManagement;
using static Brivivel.UI.Views.PracticeSettingView;

namespace Brivivel.UI.Views
{
	public partial class PracticeSettingView : IView
	{
		private enum ModeKind { Fielder, Pitcher, SpecialAbility }

		private DataTemplate CreateStaminaCellTemplate()
		{
			// The factory runs once for each cell the template creates, so the converter lookups
			// repeat per cell.
			return new DataTemplate(() =>
			{
				var cell = new PracticeAbilityCell();
				cell.SetBinding(GradientLabel.TextProperty, new Binding("Stamina", BindingMode.OneWay, FindConverter("AbilityValueToStringConverter")));
				cell.SetBinding(GradientLabel.TextColorProperty, new Binding("Stamina", BindingMode.OneWay, FindConverter("AbilityValueToBrushConverter")));
				// The converter also receives "Stamina" as its parameter, alongside the item's
				// MainPractice value.
				cell.SetBinding(GradientShape.BackGradientColorProperty, new Binding("MainPractice", BindingMode.OneWay, FindConverter("PracticeKindToBrushConverter"), "Stamina"));
				cell.SetBinding(PracticeAbilityCell.EnabledSelfPracticeProperty, new Binding("SelfPracticingStamina", BindingMode.OneWay));
				return cell;
			});
		}

		private IValueConverter FindConverter(string key)
		{
			// A key in the view's own resources takes precedence over an application-level one.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return (IValueConverter)value;
			// If neither dictionary has the key, the indexer throws.
			return (IValueConverter)Application.Current.Resources[key];
		}
	}
}
