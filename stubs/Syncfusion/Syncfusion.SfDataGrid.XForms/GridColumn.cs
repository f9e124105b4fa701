// Stand-in for Syncfusion.SfDataGrid.XForms grid columns: what SfDataGrid shows in one column, a header and one cell per row.
using Xamarin.Forms;

namespace Syncfusion.SfDataGrid.XForms
{
    /// <summary>A column whose cells show the row's MappingName property as text.</summary>
    public class GridColumn : BindableObject
    {
        public static readonly BindableProperty MappingNameProperty =
            BindableProperty.Create(nameof(MappingName), typeof(string), typeof(GridColumn), null);

        public static readonly BindableProperty HeaderTextProperty =
            BindableProperty.Create(nameof(HeaderText), typeof(string), typeof(GridColumn), null);

        /// <summary>A hidden column takes no width but keeps its index in SfDataGrid.Columns.</summary>
        public static readonly BindableProperty IsHiddenProperty =
            BindableProperty.Create(nameof(IsHidden), typeof(bool), typeof(GridColumn), false);

        /// <summary>NaN: the grid's DefaultColumnWidth.</summary>
        public static readonly BindableProperty WidthProperty =
            BindableProperty.Create(nameof(Width), typeof(double), typeof(GridColumn), double.NaN);

        public static readonly BindableProperty LineBreakModeProperty =
            BindableProperty.Create(nameof(LineBreakMode), typeof(LineBreakMode), typeof(GridColumn), LineBreakMode.TailTruncation);

        public static readonly BindableProperty HeaderFontProperty =
            BindableProperty.Create(nameof(HeaderFont), typeof(string), typeof(GridColumn), null);

        public static readonly BindableProperty HeaderFontAttributeProperty =
            BindableProperty.Create(nameof(HeaderFontAttribute), typeof(FontAttributes), typeof(GridColumn), FontAttributes.None);

        public static readonly BindableProperty HeaderCellTextSizeProperty =
            BindableProperty.Create(nameof(HeaderCellTextSize), typeof(double), typeof(GridColumn), 14d);

        public string MappingName
        {
            get => (string)GetValue(MappingNameProperty);
            set => SetValue(MappingNameProperty, value);
        }

        public string HeaderText
        {
            get => (string)GetValue(HeaderTextProperty);
            set => SetValue(HeaderTextProperty, value);
        }

        public bool IsHidden
        {
            get => (bool)GetValue(IsHiddenProperty);
            set => SetValue(IsHiddenProperty, value);
        }

        public double Width
        {
            get => (double)GetValue(WidthProperty);
            set => SetValue(WidthProperty, value);
        }

        public LineBreakMode LineBreakMode
        {
            get => (LineBreakMode)GetValue(LineBreakModeProperty);
            set => SetValue(LineBreakModeProperty, value);
        }

        public string HeaderFont
        {
            get => (string)GetValue(HeaderFontProperty);
            set => SetValue(HeaderFontProperty, value);
        }

        public FontAttributes HeaderFontAttribute
        {
            get => (FontAttributes)GetValue(HeaderFontAttributeProperty);
            set => SetValue(HeaderFontAttributeProperty, value);
        }

        public double HeaderCellTextSize
        {
            get => (double)GetValue(HeaderCellTextSizeProperty);
            set => SetValue(HeaderCellTextSizeProperty, value);
        }

        /// <summary>Builds the cell view of one row; the grid sets its BindingContext to the row.</summary>
        internal virtual View CreateCell()
        {
            var label = new Label { LineBreakMode = LineBreakMode, VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center };
            label.SetBinding(Label.TextProperty, new Binding(MappingName));
            return label;
        }
    }

    public class GridTextColumn : GridColumn
    {
        public static readonly BindableProperty RecordFontProperty =
            BindableProperty.Create(nameof(RecordFont), typeof(string), typeof(GridTextColumn), null);

        public static readonly BindableProperty CellTextSizeProperty =
            BindableProperty.Create(nameof(CellTextSize), typeof(double), typeof(GridTextColumn), 14d);

        public string RecordFont
        {
            get => (string)GetValue(RecordFontProperty);
            set => SetValue(RecordFontProperty, value);
        }

        public double CellTextSize
        {
            get => (double)GetValue(CellTextSizeProperty);
            set => SetValue(CellTextSizeProperty, value);
        }

        internal override View CreateCell()
        {
            var label = (Label)base.CreateCell();
            label.FontFamily = RecordFont;
            label.FontSize = CellTextSize;
            return label;
        }
    }

    /// <summary>A column whose cells come from CellTemplate (a View, or a ViewCell whose View is shown).</summary>
    public class GridTemplateColumn : GridColumn
    {
        public static readonly BindableProperty CellTemplateProperty =
            BindableProperty.Create(nameof(CellTemplate), typeof(DataTemplate), typeof(GridTemplateColumn), null);

        public DataTemplate CellTemplate
        {
            get => (DataTemplate)GetValue(CellTemplateProperty);
            set => SetValue(CellTemplateProperty, value);
        }

        internal override View CreateCell()
        {
            object content = CellTemplate?.CreateContent();
            return content is ViewCell cell ? cell.View : content as View ?? base.CreateCell();
        }
    }
}
