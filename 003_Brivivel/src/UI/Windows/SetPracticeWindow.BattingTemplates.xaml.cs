using System;
using Brivivel.UI.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brivivel.UI.Windows {
	public partial class SetPracticeWindow : ContentView, IDisposable {
		private DataTemplate CreateMeetCellTemplate() {
			return CreateAbilityCellTemplate("Meet", "SelfPracticingMeet");
		}

		private DataTemplate CreatePowerCellTemplate() {
			return CreateAbilityCellTemplate("Power", "SelfPracticingPower");
		}

#if false // repeat of CreateAbilityCellTemplate in SetPracticeWindow.FieldingTemplates.xaml.cs (same lookup: own resources, then the application)
		private DataTemplate CreateAbilityCellTemplate(string abilityPath, string selfPracticePath) {
			// The factory runs once per cell, so each cell gets its own bindings.
			return new DataTemplate(() => {
				var cell = new PracticeAbilityCell();
				cell.SetBinding(GradientLabel.TextProperty,
					new Binding(abilityPath, BindingMode.OneWay, GetConverter("AbilityValueToStringConverter")));
				cell.SetBinding(GradientLabel.TextColorProperty,
					new Binding(abilityPath, BindingMode.OneWay, GetConverter("AbilityValueToBrushConverter")));
				cell.SetBinding(GradientShape.BackGradientColorProperty,
					new Binding("MainPractice", BindingMode.OneWay, GetConverter("PracticeKindToBrushConverter"), abilityPath));
				cell.SetBinding(PracticeAbilityCell.EnabledSelfPracticeProperty,
					new Binding(selfPracticePath, BindingMode.OneWay));
				return cell;
			});
		}
#endif

		/// <summary>
		/// Looks in the view's own resources first, then the application's; returns null when the
		/// key is found nowhere or the resource is not an IValueConverter, leaving the binding
		/// unconverted.
		/// </summary>
		private IValueConverter GetConverter(string key) {
			object value;
			if (Resources != null && Resources.TryGetValue(key, out value)) {
				return value as IValueConverter;
			}
			if (Application.Current != null && Application.Current.Resources != null
				&& Application.Current.Resources.TryGetValue(key, out value)) {
				return value as IValueConverter;
			}
			return null;
		}
	}
}
