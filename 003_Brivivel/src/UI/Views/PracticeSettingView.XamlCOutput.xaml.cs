/*
 * Builds ability cells for the practice setting view in code and finds their converters by
 * resource key. FindStaticResource searches the element itself, then the supplied parent values in
 * order, then the application resources, so the nearest definition of a key wins. The nested df
 * and dg classes each create a PracticeAbilityCell with text, color and background bindings that
 * share the same converters but read Run and Defense respectively.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brivivel.UI.ViewManagement;
using Brivivel.UI.Controls;
using Brivivel.Model;

namespace Brivivel.UI.Views {
    public partial class PracticeSettingView : ContentView, IView, IDisposable {
        /// <summary>
        /// Lookup order is the target first, then parentValues from index 0; a null parentValues
        /// counts as empty. A key found on both the cell and the application resolves to the cell's
        /// value. If no source has the key it throws KeyNotFoundException, so a missing converter
        /// fails while a cell is being built.
        /// </summary>
        private static object FindStaticResource(VisualElement target, object[] parentValues, string key) {
            object value;
            foreach (var candidate in new object[] { target }.Concat(parentValues ?? new object[0])) {
                // A candidate may be an element, checked through its Resources, or a bare
                // dictionary; any other object is skipped.
                if (candidate is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out value)) {
                    return value;
                }
                if (candidate is ResourceDictionary dictionary && dictionary.TryGetValue(key, out value)) {
                    return value;
                }
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value)) {
                return value;
            }
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }

        private sealed partial class df {
            internal object LoadDataTemplate() {
                PracticeAbilityCell cell = new PracticeAbilityCell();
                // Text and text color bind to the same Run value through two different converters.
                cell.SetBinding(GradientLabel.TextProperty, new Binding("Run", BindingMode.OneWay,
                    (IValueConverter)FindStaticResource(cell, this.parentValues, "AbilityValueToStringConverter")));
                cell.SetBinding(GradientLabel.TextColorProperty, new Binding("Run", BindingMode.OneWay,
                    (IValueConverter)FindStaticResource(cell, this.parentValues, "AbilityValueToBrushConverter")));
                cell.SetBinding(GradientShape.BackGradientColorProperty, new Binding("MainPractice", BindingMode.OneWay,
                    (IValueConverter)FindStaticResource(cell, this.parentValues, "PracticeKindToBrushConverter"), "Run"));
                cell.SetBinding(PracticeAbilityCell.EnabledSelfPracticeProperty, new Binding("SelfPracticingRun", BindingMode.OneWay));
                return cell;
            }
        }
        private sealed class dg {
            internal object[] parentValues;
            internal PracticeSettingView root;
            public dg() {
            }
            /// <summary>
            /// Mirrors df exactly, except that every path and the converter parameter refer to
            /// Defense.
            /// </summary>
            internal object LoadDataTemplate() {
                PracticeAbilityCell cell = new PracticeAbilityCell();
                cell.SetBinding(GradientLabel.TextProperty, new Binding("Defense", BindingMode.OneWay,
                    (IValueConverter)FindStaticResource(cell, this.parentValues, "AbilityValueToStringConverter")));
                cell.SetBinding(GradientLabel.TextColorProperty, new Binding("Defense", BindingMode.OneWay,
                    (IValueConverter)FindStaticResource(cell, this.parentValues, "AbilityValueToBrushConverter")));
                cell.SetBinding(GradientShape.BackGradientColorProperty, new Binding("MainPractice", BindingMode.OneWay,
                    (IValueConverter)FindStaticResource(cell, this.parentValues, "PracticeKindToBrushConverter"), "Defense"));
                cell.SetBinding(PracticeAbilityCell.EnabledSelfPracticeProperty, new Binding("SelfPracticingDefense", BindingMode.OneWay));
                return cell;
            }
        }
        private sealed partial class dh {
            internal object[] parentValues;
            internal PracticeSettingView root;
            public dh() {
            }
        }
    }
}
