/*
 * Builds per-row cell templates for two ability columns of the practice settings view through one
 * shared factory that differs only in the bound property paths. Each template binds a cell's text,
 * text color, background gradient and self-practice flag, using converters found by walking up the
 * element tree and then the application resources.
 */
using Brivivel.UI.Controls;
using Brivivel.UI.ViewManagement;
using Brivivel.Utilities;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Brivivel.UI.Views
{
    /// <summary>
    /// 練習設定ビューのコード ビハインド。
    /// </summary>
    public partial class PracticeSettingView : ContentView, IView, IDisposable
    {
        /// <summary>
        /// 賢さの練習能力セルのテンプレートを作成する。
        /// </summary>
        private DataTemplate CreateWisdomCellTemplate()
        {
            return CreateAbilityCellTemplate("Wisdom", "SelfPracticingWisdom");
        }

        /// <summary>
        /// 球速の練習能力セルのテンプレートを作成する。
        /// </summary>
        private DataTemplate CreateFastballCellTemplate()
        {
            return CreateAbilityCellTemplate("Fastball", "SelfPracticingFastball");
        }

        /// <summary>
        /// 指定した能力を表示する練習能力セルのテンプレートを作成する。
        /// </summary>
        private DataTemplate CreateAbilityCellTemplate(string abilityPath, string selfPracticePath)
        {
            // The lambda runs once per item, so each row gets its own cell, and the converters are
            // looked up when a cell is made, not when the template is built.
            return new DataTemplate(() =>
            {
                var cell = new PracticeAbilityCell();
                cell.SetBinding(GradientLabel.TextProperty,
                    new Binding(abilityPath, BindingMode.OneWay, (IValueConverter)FindResource("AbilityValueToStringConverter")));
                cell.SetBinding(GradientLabel.TextColorProperty,
                    new Binding(abilityPath, BindingMode.OneWay, (IValueConverter)FindResource("AbilityValueToBrushConverter")));
                // The background follows MainPractice, and the ability path goes in as the
                // converter parameter, so the converter receives both values.
                cell.SetBinding(GradientShape.BackGradientColorProperty,
                    new Binding("MainPractice", BindingMode.OneWay, (IValueConverter)FindResource("PracticeKindToBrushConverter"), abilityPath));
                cell.SetBinding(PracticeAbilityCell.EnabledSelfPracticeProperty,
                    new Binding(selfPracticePath, BindingMode.OneWay));
                return cell;
            });
        }

        /// <summary>
        /// このビューから親方向へリソースを検索する。
        /// </summary>
        private object FindResource(string key)
        {
            // The nearest ancestor that holds the key wins, so a parent's resource overrides the
            // application's resource with the same key.
            for (Element element = this; element != null; element = element.Parent)
            {
                if (element is VisualElement visual && visual.Resources != null && visual.Resources.TryGetValue(key, out object value))
                {
                    return value;
                }
            }

            // With no current application this yields null, so the caller's cast gives a binding
            // with no converter.
            return Application.Current?.Resources[key];
        }
    }
}
