/*
 * Builds cell templates for the Wisdom and Fastball columns, each binding a cell's text, text
 * colour, background gradient and self-practice flag to properties of its bound item. Both
 * templates call one shared factory with their ability name, and the factory finds its converters
 * by key, searching this view's parent chain first and then the application resources.
 */
using Brivivel.UI.Controls;
using Brivivel.Utilities;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brivivel.UI.Windows
{
    public partial class SetPracticeWindow : ContentView, IDisposable
    {
        private DataTemplate CreateWisdomCellTemplate()
        {
            return new DataTemplate(() => CreatePracticeAbilityCell("Wisdom"));
        }

        private DataTemplate CreateFastballCellTemplate()
        {
            return new DataTemplate(() => CreatePracticeAbilityCell("Fastball"));
        }

        private PracticeAbilityCell CreatePracticeAbilityCell(string ability)
        {
            var cell = new PracticeAbilityCell();

            cell.SetBinding(GradientLabel.TextProperty,
                new Binding(ability, BindingMode.OneWay, FindResource("AbilityValueToStringConverter") as IValueConverter));
            cell.SetBinding(GradientLabel.TextColorProperty,
                new Binding(ability, BindingMode.OneWay, FindResource("AbilityValueToBrushConverter") as IValueConverter));
            // The ability name is the converter parameter, so one converter can compare
            // MainPractice against this cell's own ability.
            cell.SetBinding(GradientShape.BackGradientColorProperty,
                new Binding("MainPractice", BindingMode.OneWay, FindResource("PracticeKindToBrushConverter") as IValueConverter, ability));
            // The property name is built from the ability, e.g. "SelfPracticingFastball".
            cell.SetBinding(PracticeAbilityCell.EnabledSelfPracticeProperty,
                new Binding("SelfPracticing" + ability, BindingMode.OneWay));

            return cell;
        }

        private object FindResource(string key)
        {
            // The nearest element wins, so a key defined here overrides the same key on an
            // ancestor.
            for (Element element = this; element != null; element = element.Parent)
            {
                if (element is VisualElement visual && visual.Resources != null && visual.Resources.TryGetValue(key, out var value))
                {
                    return value;
                }
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
            {
                return appValue;
            }

            // A missing key gives null, so the binding above gets no converter.
            return null;
        }
    }
}
