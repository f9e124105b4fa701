/*
 * Builds two DataTemplates for PracticeAbilityCell, one bound to the Breakingball ability and one
 * to Control, for this view's ability list. Both templates follow the same pattern: ability text,
 * text colour, background gradient and self-practice flag come from one-way bindings on the item's
 * context, using converters read from application resources.
 */
using System;

using Xamarin.Forms;

using Brivivel.UI.ViewManagement;

using Brivivel.Resources.Styles;
using Brivivel.UI.Controls;
using Brivivel.Utilities;


namespace Brivivel.UI.Views
{
    public partial class PracticeSettingView : ContentView, IView, IDisposable
    {
        private DataTemplate LoadSelfPracticeState()
        {
            // The lambda runs each time a cell is created, so the converter resources are looked
            // up again for every cell rather than once.
            return new DataTemplate(() =>
            {
                var pac = new PracticeAbilityCell();

                // Text and text colour both read Breakingball and differ only by converter, so
                // changing the source path means changing both bindings.
                pac.SetBinding(
                    GradientLabel.TextProperty,
                    new Binding("Breakingball", BindingMode.OneWay, Application.Current.Resources["AbilityValueToStringConverter"] as UI.Converter.AbilityValueToStringConverter)
                );
                pac.SetBinding(
                    GradientLabel.TextColorProperty,
                    new Binding("Breakingball", BindingMode.OneWay, Application.Current.Resources["AbilityValueToBrushConverter"] as UI.Converter.AbilityValueToBrushConverter)
                );
                // The background reads MainPractice and passes "Breakingball" as the converter
                // parameter, so the converter gets both the main practice and this cell's ability
                // name.
                pac.SetBinding(
                    GradientShape.BackGradientColorProperty,
                    new Binding("MainPractice", BindingMode.OneWay, Application.Current.Resources["PracticeKindToBrushConverter"] as UI.Converter.PracticeKindToBrushConverter, "Breakingball")
                );

                // The self-practice flag comes from a separate property,
                // SelfPracticingBreakingball, not from MainPractice.
                pac.SetBinding(
                  PracticeAbilityCell.EnabledSelfPracticeProperty,
                  new Binding("SelfPracticingBreakingball", BindingMode.OneWay)
                );
                return pac;
            });
        }

        private DataTemplate LoadPrimitiveStateAbilityCell()
        {
            // Mirrors LoadSelfPracticeState line for line, with Control in place of Breakingball.
            return new DataTemplate(() =>
            {
                var pac = new PracticeAbilityCell();

                pac.SetBinding(
                    GradientLabel.TextProperty,
                    new Binding("Control", BindingMode.OneWay, Application.Current.Resources["AbilityValueToStringConverter"] as UI.Converter.AbilityValueToStringConverter)
                );
                pac.SetBinding(
                    GradientLabel.TextColorProperty,
                    new Binding("Control", BindingMode.OneWay, Application.Current.Resources["AbilityValueToBrushConverter"] as UI.Converter.AbilityValueToBrushConverter)
                );
                // Here the converter parameter is "Control", matching this cell's paths.
                pac.SetBinding(
                    GradientShape.BackGradientColorProperty,
                    new Binding("MainPractice", BindingMode.OneWay, Application.Current.Resources["PracticeKindToBrushConverter"] as UI.Converter.PracticeKindToBrushConverter, "Control")
                );

                pac.SetBinding(
                    PracticeAbilityCell.EnabledSelfPracticeProperty,
                    new Binding("SelfPracticingControl", BindingMode.OneWay)
                    );

                return pac;
            });
        }
    }
}
