/*
 * Builds the content controls for list cells, a gradient label bound to defense-type properties
 * and a member name control, sizing and styling them from resources found by looking in the layout
 * root, then up the parent chain, then in application resources.
 */
using Brivivel.UI.Controls;
using Brivivel.UI.ViewManagement;
using Brivivel.UI.Windows;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brivivel.UI.Views
{
	public partial class PracticeSettingView : ContentView, IView, IDisposable
	{
        /// <summary>
        /// Maps the interface's visibility onto the element's own IsVisible, so both read and write
        /// one value.
        /// </summary>
        bool IView.IsVisible { get => base.IsVisible; set => base.IsVisible = value; }

        private object LoadDefenseTypeCellTemplate()
        {
            var label = new GradientLabel();
            label.SetBinding(GradientLabel.TextProperty, new Binding("DefenseTypeString", BindingMode.OneWay));
            label.Style = (Style)FindStaticResource("GradientLabelStyle");
            label.SetValue(GradientShape.AutoUpdateProperty, true);
            // Text comes from DefenseTypeString, but the background gradient is converted from
            // DefenseTypeIncludingSubPos.
            label.SetBinding(GradientShape.BackGradientColorProperty,
                new Binding("DefenseTypeIncludingSubPos", BindingMode.OneWay, (IValueConverter)FindStaticResource("DefenseTypeToBrushConverter")));
            return label;
        }

        private object LoadMemberNameCellTemplate()
        {
            var memberName = new MemberNameControl();
            // Unboxing with (double) needs the resource stored as a double; another numeric type
            // would throw.
            memberName.TextFontSize = (double)FindStaticResource("ViewFontSize");
            memberName.StrokeWidth = 0f;
            memberName.TextWidth = 139d;
            memberName.TextHeight = (double)FindStaticResource("MemberNameHeight");
            return memberName;
        }

        private object FindStaticResource(string key)
        {
            // Root resources are checked first, so they win over same-key entries elsewhere.
            if (_LayoutRoot?.Resources != null && _LayoutRoot.Resources.TryGetValue(key, out var rootValue))
                return rootValue;

            // The nearest element up the parent chain that defines the key wins.
            for (Element element = this; element != null; element = element.Parent)
            {
                if (element is VisualElement visual && visual.Resources != null && visual.Resources.TryGetValue(key, out var value))
                    return value;
            }

            return Application.Current.Resources[key];
        }
	}
}
