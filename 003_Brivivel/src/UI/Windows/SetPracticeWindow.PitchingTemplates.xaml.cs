/*
 * Builds grid cell templates that show one named ability per row, with text, color, background and
 * a self-practice flag bound to row properties derived from that name. Converters are looked up by
 * key, first up the parent chain of this view and then in application resources.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Syncfusion.SfDataGrid.XForms;

using Brivivel.UI.Controls;

using Brivivel.Utilities;
using Brivivel.Resources;

namespace Brivivel.UI.Windows
{
	public partial class SetPracticeWindow : ContentView, IDisposable
	{
		private DataTemplate CreateBreakingballCellTemplate()
		{
			return CreatePracticeAbilityCellTemplate("Breakingball");
		}

		private DataTemplate CreateControlCellTemplate()
		{
			return CreatePracticeAbilityCellTemplate("Control");
		}

		/// <summary>
		/// The ability name is both the property path for text and color and the suffix of the
		/// self-practice flag, so "Control" binds "SelfPracticingControl".
		/// </summary>
		private DataTemplate CreatePracticeAbilityCellTemplate(string abilityName)
		{
			// The factory runs for each new cell, so converter lookups happen when a cell is
			// created, not when the template is built.
			return new DataTemplate(() =>
			{
				var cell = new PracticeAbilityCell();

				cell.SetBinding(GradientLabel.TextProperty,
					new Binding(abilityName, BindingMode.OneWay,
						FindStaticResource("AbilityValueToStringConverter") as IValueConverter));

				cell.SetBinding(GradientLabel.TextColorProperty,
					new Binding(abilityName, BindingMode.OneWay,
						FindStaticResource("AbilityValueToBrushConverter") as IValueConverter));

				// Passes the ability name as the converter parameter, so one "MainPractice" value
				// can color each ability column differently.
				cell.SetBinding(GradientShape.BackGradientColorProperty,
					new Binding("MainPractice", BindingMode.OneWay,
						FindStaticResource("PracticeKindToBrushConverter") as IValueConverter,
						abilityName));

				cell.SetBinding(PracticeAbilityCell.EnabledSelfPracticeProperty,
					new Binding("SelfPracticing" + abilityName, BindingMode.OneWay));

				return cell;
			});
		}

		/// <summary>
		/// Returns the first match from the nearest ancestor's resources, then from application
		/// resources. If the key is missing it returns null, so the `as IValueConverter` casts
		/// leave the binding without a converter.
		/// </summary>
		private object FindStaticResource(string key)
		{
			Element element = this;
			while (element != null)
			{
				if (element is VisualElement visualElement
					&& visualElement.Resources != null
					&& visualElement.Resources.TryGetValue(key, out var value))
				{
					return value;
				}
				element = element.Parent;
			}

			if (Application.Current != null
				&& Application.Current.Resources != null
				&& Application.Current.Resources.TryGetValue(key, out var applicationValue))
			{
				return applicationValue;
			}

			return null;
		}
	}
}
