using System;

using Xamarin.Forms.Xaml;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.ComboBox;

using Brivivel.UI.ViewManagement;
using Brivivel.UI.Controls;
using Brivivel.UI.Behaviors;

namespace Brivivel.UI.Views
{
    public partial class PracticeSettingView : Xamarin.Forms.ContentView, IView, IDisposable
    {
        private Xamarin.Forms.DataTemplate CreateMeetCellTemplate()
        {
            return CreateAbilityCellTemplate("Meet", "SelfPracticingMeet");
        }

        private Xamarin.Forms.DataTemplate CreatePowerCellTemplate()
        {
            return CreateAbilityCellTemplate("Power", "SelfPracticingPower");
        }

#if false // repeat of CreateAbilityCellTemplate in PracticeSettingView.WisdomAndFastballTemplates.xaml.cs (which also finds resources up the parent chain)
        /// <summary>
        /// Builds a template shared by the Meet and Power columns; abilityPath names both the
        /// displayed value and the parameter passed to the background converter, so one template
        /// serves both abilities.
        /// </summary>
        private Xamarin.Forms.DataTemplate CreateAbilityCellTemplate(string abilityPath, string selfPracticePath)
        {
            // The factory runs once per created cell, so each cell gets its own control and
            // bindings.
            return new Xamarin.Forms.DataTemplate(() =>
            {
                var cell = new PracticeAbilityCell();

                var valueToString = (Xamarin.Forms.IValueConverter)GetStaticResource("AbilityValueToStringConverter");
                cell.SetBinding(GradientLabel.TextProperty,
                    new Xamarin.Forms.Binding(abilityPath, Xamarin.Forms.BindingMode.OneWay, valueToString));

                var valueToBrush = (Xamarin.Forms.IValueConverter)GetStaticResource("AbilityValueToBrushConverter");
                cell.SetBinding(GradientLabel.TextColorProperty,
                    new Xamarin.Forms.Binding(abilityPath, Xamarin.Forms.BindingMode.OneWay, valueToBrush));

                var kindToBrush = (Xamarin.Forms.IValueConverter)GetStaticResource("PracticeKindToBrushConverter");
                // The background tint is bound to MainPractice rather than the ability value, with
                // abilityPath as the converter parameter so the converter can tell which column it
                // colors.
                cell.SetBinding(GradientShape.BackGradientColorProperty,
                    new Xamarin.Forms.Binding("MainPractice", Xamarin.Forms.BindingMode.OneWay, kindToBrush, abilityPath));

                cell.SetBinding(PracticeAbilityCell.EnabledSelfPracticeProperty,
                    new Xamarin.Forms.Binding(selfPracticePath, Xamarin.Forms.BindingMode.OneWay));

                return cell;
            });
        }
#endif

        private object GetStaticResource(string key)
        {
            // The view's own resources win; otherwise the lookup falls through to the application
            // dictionary, where a missing key throws.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Xamarin.Forms.Application.Current.Resources[key];
        }
    }
}
