// Stand-in for Syncfusion.SfDataGrid.XForms.SfDataGrid: a header row and one row per item of ItemsSource in a scrolling Xamarin.Forms Grid; raises GridTapped and, on a header tap with AllowSorting, SortColumnsChanging and sorts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfDataGrid.XForms
{
    [ContentProperty(nameof(Columns))]
    public class SfDataGrid : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(object), typeof(SfDataGrid), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SfDataGrid)bindable).OnItemsSourceChanged(oldValue, newValue));

        public static readonly BindableProperty AllowSortingProperty =
            BindableProperty.Create(nameof(AllowSorting), typeof(bool), typeof(SfDataGrid), false);

        /// <summary>true: a grid without columns gets a text column per public property of its first row.</summary>
        public static readonly BindableProperty AutoGenerateColumnsProperty =
            BindableProperty.Create(nameof(AutoGenerateColumns), typeof(bool), typeof(SfDataGrid), true, propertyChanged: Rebuild);

        public static readonly BindableProperty GridStyleProperty =
            BindableProperty.Create(nameof(GridStyle), typeof(DataGridStyle), typeof(SfDataGrid), null, propertyChanged: Rebuild,
                defaultValueCreator: bindable => new DataGridStyle());

        public static readonly BindableProperty HeaderRowHeightProperty =
            BindableProperty.Create(nameof(HeaderRowHeight), typeof(double), typeof(SfDataGrid), 40d, propertyChanged: Rebuild);

        public static readonly BindableProperty RowHeightProperty =
            BindableProperty.Create(nameof(RowHeight), typeof(double), typeof(SfDataGrid), 40d, propertyChanged: Rebuild);

        public static readonly BindableProperty DefaultColumnWidthProperty =
            BindableProperty.Create(nameof(DefaultColumnWidth), typeof(double), typeof(SfDataGrid), 100d, propertyChanged: Rebuild);

        public static readonly BindableProperty SelectionModeProperty =
            BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SfDataGrid), SelectionMode.None);

        public static readonly BindableProperty ScrollingModeProperty =
            BindableProperty.Create(nameof(ScrollingMode), typeof(ScrollingMode), typeof(SfDataGrid), ScrollingMode.PixelLine);

        public static readonly BindableProperty VerticalOverScrollModeProperty =
            BindableProperty.Create(nameof(VerticalOverScrollMode), typeof(VerticalOverScrollMode), typeof(SfDataGrid), VerticalOverScrollMode.None);

        /// <summary>This stand-in builds every row; the value is kept for callers.</summary>
        public static readonly BindableProperty EnableDataVirtualizationProperty =
            BindableProperty.Create(nameof(EnableDataVirtualization), typeof(bool), typeof(SfDataGrid), false);

        private readonly Grid _Table = new Grid { RowSpacing = 0, ColumnSpacing = 0, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start };

        /// <summary>The rows in display order (sorted as SortColumnDescriptions says).</summary>
        private readonly List<object> _Rows = new List<object>();

        private readonly List<BoxView> _RowBackgrounds = new List<BoxView>();

        private object _SelectedRow;

        private bool _Building;

        public SfDataGrid()
        {
            Columns.CollectionChanged += OnColumnsChanged;
            SortColumnDescriptions.CollectionChanged += (sender, e) => Rebuild();
            // The header row sits in the same ScrollView as the rows, so it scrolls out of view
            // vertically, unlike Syncfusion's grid, which keeps its header row fixed.
            Content = new ScrollView { Orientation = ScrollOrientation.Both, Content = _Table };
        }

        public object ItemsSource
        {
            get => GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>The columns in display order; an index stays the same while the column is hidden.</summary>
        public ObservableCollection<GridColumn> Columns { get; } = new ObservableCollection<GridColumn>();

        /// <summary>The sort order of the rows; empty: the order of ItemsSource.</summary>
        public ObservableCollection<SortColumnDescription> SortColumnDescriptions { get; } = new ObservableCollection<SortColumnDescription>();

        public bool AllowSorting
        {
            get => (bool)GetValue(AllowSortingProperty);
            set => SetValue(AllowSortingProperty, value);
        }

        public bool AutoGenerateColumns
        {
            get => (bool)GetValue(AutoGenerateColumnsProperty);
            set => SetValue(AutoGenerateColumnsProperty, value);
        }

        public DataGridStyle GridStyle
        {
            get => (DataGridStyle)GetValue(GridStyleProperty);
            set => SetValue(GridStyleProperty, value);
        }

        public double HeaderRowHeight
        {
            get => (double)GetValue(HeaderRowHeightProperty);
            set => SetValue(HeaderRowHeightProperty, value);
        }

        public double RowHeight
        {
            get => (double)GetValue(RowHeightProperty);
            set => SetValue(RowHeightProperty, value);
        }

        public double DefaultColumnWidth
        {
            get => (double)GetValue(DefaultColumnWidthProperty);
            set => SetValue(DefaultColumnWidthProperty, value);
        }

        public SelectionMode SelectionMode
        {
            get => (SelectionMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public ScrollingMode ScrollingMode
        {
            get => (ScrollingMode)GetValue(ScrollingModeProperty);
            set => SetValue(ScrollingModeProperty, value);
        }

        public VerticalOverScrollMode VerticalOverScrollMode
        {
            get => (VerticalOverScrollMode)GetValue(VerticalOverScrollModeProperty);
            set => SetValue(VerticalOverScrollModeProperty, value);
        }

        public bool EnableDataVirtualization
        {
            get => (bool)GetValue(EnableDataVirtualizationProperty);
            set => SetValue(EnableDataVirtualizationProperty, value);
        }

        /// <summary>Raised on a tap on any cell, the header row included (its RowData is null).</summary>
        public event EventHandler<GridTappedEventArgs> GridTapped;

        /// <summary>Raised on a header tap when AllowSorting is true, before the rows are sorted by that column.</summary>
        public event EventHandler<DataGridSortColumnsChangingEventArgs> SortColumnsChanging;

        /// <summary>
        /// A tap on a cell: row 0 is the header, rows 1.. the rows in display order; columns are
        /// indexes into Columns. A header tap sorts (ascending, then descending); a row tap selects
        /// as SelectionMode says.
        /// </summary>
        public void SendCellTapped(int rowIndex, int columnIndex)
        {
            object rowData = rowIndex > 0 ? _Rows[rowIndex - 1] : null;
            GridTapped?.Invoke(this, new GridTappedEventArgs(rowData, new RowColumnIndex(rowIndex, columnIndex)));

            if (rowIndex == 0)
            {
                if (AllowSorting)
                {
                    // The arguments are empty, so a handler cannot stop the sort; in Syncfusion's
                    // SfDataGrid, setting Cancel on them keeps the current sort order.
                    SortColumnsChanging?.Invoke(this, new DataGridSortColumnsChangingEventArgs());
                    string name = Columns[columnIndex].MappingName;
                    bool ascending = !SortColumnDescriptions.Any(d => d.ColumnName == name && d.SortDirection == ListSortDirection.Ascending);
                    SortColumnDescriptions.Clear();
                    SortColumnDescriptions.Add(new SortColumnDescription { ColumnName = name, SortDirection = ascending ? ListSortDirection.Ascending : ListSortDirection.Descending });
                }

                return;
            }

            if (SelectionMode == SelectionMode.Single || SelectionMode == SelectionMode.SingleDeselect)
            {
                _SelectedRow = SelectionMode == SelectionMode.SingleDeselect && _SelectedRow == rowData ? null : rowData;
                for (int i = 0; i < _Rows.Count; i++)
                {
                    _RowBackgrounds[i].Color = _Rows[i] == _SelectedRow ? GridStyle.GetSelectionBackgroundColor() : GridStyle.GetRecordBackgroundColor();
                }
            }
        }

        private static void Rebuild(BindableObject bindable, object oldValue, object newValue)
        {
            ((SfDataGrid)bindable).Rebuild();
        }

        private void OnItemsSourceChanged(object oldValue, object newValue)
        {
            if (oldValue is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= OnItemsChanged;
            }

            if (newValue is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += OnItemsChanged;
            }

            Rebuild();
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Rebuild();
        }

        private void OnColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (GridColumn column in e.OldItems ?? new GridColumn[0])
            {
                column.PropertyChanged -= OnColumnPropertyChanged;
            }

            foreach (GridColumn column in e.NewItems ?? new GridColumn[0])
            {
                column.PropertyChanged += OnColumnPropertyChanged;
            }

            Rebuild();
        }

        private void OnColumnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            int index = Columns.IndexOf((GridColumn)sender);
            if (e.PropertyName != nameof(GridColumn.IsHidden) && e.PropertyName != nameof(GridColumn.Width))
            {
                Rebuild();
            }
            else if (index < _Table.ColumnDefinitions.Count)
            {
                // Showing or hiding a column changes only its width and the visibility of its cells.
                _Table.ColumnDefinitions[index].Width = ColumnWidth(Columns[index]);
                foreach (View cell in _Table.Children.Where(c => Grid.GetColumn(c) == index && Grid.GetColumnSpan(c) == 1))
                {
                    cell.IsVisible = !Columns[index].IsHidden;
                }
            }
        }

        private GridLength ColumnWidth(GridColumn column)
        {
            return new GridLength(column.IsHidden ? 0d : double.IsNaN(column.Width) ? DefaultColumnWidth : column.Width);
        }

        private void Rebuild()
        {
            if (_Building)
            {
                return;
            }

            _Building = true;
            try
            {
                _Rows.Clear();
                _RowBackgrounds.Clear();
                _Table.Children.Clear();
                _Table.ColumnDefinitions.Clear();
                _Table.RowDefinitions.Clear();

                IEnumerable<object> rows = (ItemsSource as IEnumerable)?.Cast<object>() ?? new object[0];
                foreach (SortColumnDescription description in SortColumnDescriptions)
                {
                    Func<object, object> key = row => row?.GetType().GetProperty(description.ColumnName)?.GetValue(row);
                    rows = rows is IOrderedEnumerable<object> sorted
                        ? (description.SortDirection == ListSortDirection.Ascending ? sorted.ThenBy(key, Comparer<object>.Default) : sorted.ThenByDescending(key, Comparer<object>.Default))
                        : (description.SortDirection == ListSortDirection.Ascending ? rows.OrderBy(key, Comparer<object>.Default) : rows.OrderByDescending(key, Comparer<object>.Default));
                }

                _Rows.AddRange(rows);

                if (Columns.Count == 0 && AutoGenerateColumns && _Rows.Count > 0 && _Rows[0] != null)
                {
                    foreach (var property in _Rows[0].GetType().GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
                    {
                        // Every generated column is a GridTextColumn here, whatever the property
                        // type, unlike Syncfusion's grid, which picks a numeric, date, switch or
                        // other column type from the property type.
                        Columns.Add(new GridTextColumn { MappingName = property.Name, HeaderText = property.Name });
                    }
                }

                DataGridStyle style = GridStyle;
                _Table.RowDefinitions.Add(new RowDefinition { Height = HeaderRowHeight });
                for (int c = 0; c < Columns.Count; c++)
                {
                    GridColumn column = Columns[c];
                    _Table.ColumnDefinitions.Add(new ColumnDefinition { Width = ColumnWidth(column) });
                    var header = new Label
                    {
                        Text = column.HeaderText ?? column.MappingName,
                        FontFamily = column.HeaderFont,
                        FontAttributes = column.HeaderFontAttribute,
                        FontSize = column.HeaderCellTextSize,
                        LineBreakMode = column.LineBreakMode,
                        TextColor = style.GetHeaderForegroundColor(),
                        BackgroundColor = style.GetHeaderBackgroundColor(),
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                    };
                    AddCell(header, 0, c);
                }

                for (int r = 1; r <= _Rows.Count; r++)
                {
                    object row = _Rows[r - 1];
                    _Table.RowDefinitions.Add(new RowDefinition { Height = RowHeight });
                    var background = new BoxView { Color = row == _SelectedRow ? style.GetSelectionBackgroundColor() : style.GetRecordBackgroundColor() };
                    _RowBackgrounds.Add(background);
                    _Table.Children.Add(background, 0, Math.Max(Columns.Count, 1), r, r + 1);
                    for (int c = 0; c < Columns.Count; c++)
                    {
                        View cell = Columns[c].CreateCell();
                        if (cell is Label label)
                        {
                            label.TextColor = style.GetRecordForegroundColor();
                        }

                        cell.BindingContext = row;
                        AddCell(cell, r, c);
                    }
                }
            }
            finally
            {
                _Building = false;
            }
        }

        private void AddCell(View cell, int rowIndex, int columnIndex)
        {
            cell.IsVisible = !Columns[columnIndex].IsHidden;
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => SendCellTapped(rowIndex, columnIndex);
            cell.GestureRecognizers.Add(tap);
            _Table.Children.Add(cell, columnIndex, rowIndex);
        }
    }

    public class SortColumnDescription
    {
        public string ColumnName { get; set; }

        public ListSortDirection SortDirection { get; set; }
    }

    public struct RowColumnIndex
    {
        public RowColumnIndex(int rowIndex, int columnIndex)
        {
            RowIndex = rowIndex;
            ColumnIndex = columnIndex;
        }

        public int RowIndex { get; }

        public int ColumnIndex { get; }
    }

    public class GridTappedEventArgs : EventArgs
    {
        public GridTappedEventArgs(object rowData, RowColumnIndex rowColumnIndex)
        {
            RowData = rowData;
            RowColumnIndex = rowColumnIndex;
        }

        /// <summary>The tapped row's item; null for the header row.</summary>
        public object RowData { get; }

        public RowColumnIndex RowColumnIndex { get; }
    }

    public class DataGridSortColumnsChangingEventArgs : EventArgs
    {
    }

    /// <summary>
    /// This enum has no Multiple, which Syncfusion's grid SelectionMode offers.
    /// </summary>
    public enum SelectionMode
    {
        None,
        Single,
        SingleDeselect,
    }

    /// <summary>The rows scroll smoothly, pixel by pixel.</summary>
    public enum ScrollingMode
    {
        /// <summary>
        /// Syncfusion's ScrollingMode also has Line and PixelLineDeceleration, which this stub
        /// leaves out.
        /// </summary>
        PixelLine,
    }

    /// <summary>The rows stop at the ends of the list without bouncing.</summary>
    public enum VerticalOverScrollMode
    {
        /// <summary>
        /// Syncfusion's VerticalOverScrollMode also has Bounce; here None is the only value and the
        /// default.
        /// </summary>
        None,
    }
}
