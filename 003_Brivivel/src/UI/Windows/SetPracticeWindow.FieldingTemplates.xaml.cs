/*
 * Builds Xamarin.Forms cell templates for the run and defense abilities in the practice settings
 * view. Both share one factory that binds a PracticeAbilityCell's text, text color, background
 * gradient and self-practice flag to the given property paths. Converters are looked up by key,
 * first in this view's resources and then in the application's.
 */
using System;
using Xamarin.Forms;
using Brivivel.UI.Controls;

namespace Brivivel.UI.Windows
{
    /// <summary>
    /// 練習タブの設定領域のViewです
    /// </summary>
    public partial class SetPracticeWindow : ContentView, IDisposable
    {
        /// <summary>
        /// 走力のセルのテンプレートを作成します
        /// </summary>
        private DataTemplate CreateRunAbilityCellTemplate()
        {
            return CreateAbilityCellTemplate("Run", "SelfPracticingRun");
        }

        /// <summary>
        /// 守備力のセルのテンプレートを作成します
        /// </summary>
        private DataTemplate CreateDefenseAbilityCellTemplate()
        {
            return CreateAbilityCellTemplate("Defense", "SelfPracticingDefense");
        }

        private DataTemplate CreateAbilityCellTemplate(string abilityPath, string selfPracticePath)
        {
            // The lambda runs for each created cell, so every cell gets its own bindings and
            // repeats the converter lookups.
            return new DataTemplate(() =>
            {
                var cell = new PracticeAbilityCell();
                cell.SetBinding(GradientLabel.TextProperty,
                    new Binding(abilityPath, BindingMode.OneWay, FindConverter("AbilityValueToStringConverter")));
                cell.SetBinding(GradientLabel.TextColorProperty,
                    new Binding(abilityPath, BindingMode.OneWay, FindConverter("AbilityValueToBrushConverter")));
                cell.SetBinding(GradientShape.BackGradientColorProperty,
                    new Binding("MainPractice", BindingMode.OneWay, FindConverter("PracticeKindToBrushConverter"), abilityPath));
                cell.SetBinding(PracticeAbilityCell.EnabledSelfPracticeProperty,
                    new Binding(selfPracticePath, BindingMode.OneWay));
                return cell;
            });
        }

        private IValueConverter FindConverter(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                // A non-converter resource under the key yields null here without trying the
                // application resources.
                return value as IValueConverter;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value as IValueConverter;
            }

            // A null converter makes the binding pass values through unconverted.
            return null;
        }
    }
}
