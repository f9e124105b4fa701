/*
 * Builds Xamarin.Forms cell templates for a defense-position column and a player-name column. Each
 * template's factory runs once per created cell. Styles, converters and sizes come from
 * FindTemplateResource, which checks the window's own resources before the application-wide ones.
 */
using Brivivel.UI.Controls;
using Xamarin.Forms;

namespace Brivivel.UI.Windows
{
    public partial class SetPracticeWindow
    {
#region -- 非公開メソッド --

        /// <summary>
        /// 守備位置セルのテンプレートを生成
        /// </summary>
        private DataTemplate CreateDefenseTypeCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new GradientLabel();
                label.SetBinding(GradientLabel.TextProperty, new Binding("DefenseTypeString", BindingMode.OneWay));
                label.Style = (Style)FindTemplateResource("GradientLabelStyle");
                label.SetValue(GradientShape.AutoUpdateProperty, true);
                // The text shows DefenseTypeString, but the background colour comes from
                // DefenseTypeIncludingSubPos through the converter.
                label.SetBinding(GradientShape.BackGradientColorProperty,
                    new Binding("DefenseTypeIncludingSubPos", BindingMode.OneWay,
                        (IValueConverter)FindTemplateResource("DefenseTypeToBrushConverter")));
                return label;
            });
        }

        /// <summary>
        /// 選手名セルのテンプレートを生成
        /// </summary>
        private DataTemplate CreateMemberNameCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var control = new MemberNameControl();
                // The cast to double fails if the resource holds another type, such as an int.
                control.TextFontSize = (double)FindTemplateResource("ViewFontSize");
                control.StrokeWidth = 0f;
                control.TextWidth = 139d;
                control.TextHeight = (double)FindTemplateResource("MemberNameHeight");
                return control;
            });
        }

        /// <summary>
        /// テンプレート用のリソースを検索
        /// </summary>
        private object FindTemplateResource(string key)
        {
            // A key in the window's dictionary hides the same key at application level.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            // The indexer throws if the key is in neither dictionary.
            return Application.Current.Resources[key];
        }

#endregion
    }
}
