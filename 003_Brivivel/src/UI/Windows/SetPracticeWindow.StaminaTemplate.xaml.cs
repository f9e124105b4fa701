using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brivivel.UI.Controls;

namespace Brivivel.UI.Windows
{
    public partial class SetPracticeWindow : ContentView, IDisposable
    {
        /// <summary>
        /// Builds the template for the stamina column. Every binding reads from the row's binding
        /// context, so each cell tracks one player's record and stays OneWay; the cell never writes
        /// back.
        /// </summary>
        private DataTemplate CreateStaminaCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var practiceAbilityCell = new PracticeAbilityCell();

                practiceAbilityCell.SetBinding(GradientLabel.TextProperty,
                    new Binding("Stamina", BindingMode.OneWay, FindConverter("AbilityValueToStringConverter")));
                practiceAbilityCell.SetBinding(GradientLabel.TextColorProperty,
                    new Binding("Stamina", BindingMode.OneWay, FindConverter("AbilityValueToBrushConverter")));
                practiceAbilityCell.SetBinding(GradientShape.BackGradientColorProperty,
                    new Binding("MainPractice", BindingMode.OneWay, FindConverter("PracticeKindToBrushConverter"), "Stamina"));
                practiceAbilityCell.SetBinding(PracticeAbilityCell.EnabledSelfPracticeProperty,
                    new Binding("SelfPracticingStamina", BindingMode.OneWay));

                return practiceAbilityCell;
            });
        }

#if false // repeat of FindConverter in SetPracticeWindow.FieldingTemplates.xaml.cs
        /// <summary>
        /// Page resources win over application resources. Returns null when the key is missing or
        /// holds a non-converter, and the binding then passes values through unconverted.
        /// </summary>
        private IValueConverter FindConverter(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var localValue))
            {
                return localValue as IValueConverter;
            }

            var applicationResources = Application.Current?.Resources;
            if (applicationResources != null && applicationResources.TryGetValue(key, out var applicationValue))
            {
                return applicationValue as IValueConverter;
            }

            return null;
        }
#endif
    }
}
