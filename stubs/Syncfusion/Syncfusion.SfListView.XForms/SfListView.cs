// Stand-in for Syncfusion.ListView.XForms.SfListView: one templated row per item of ItemsSource in a scroll view; a tap selects, a double tap raises ItemDoubleTapped.
using System;
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public class SfListView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SfListView)bindable).OnItemsSourceChanged((IEnumerable)oldValue, (IEnumerable)newValue));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfListView), null, propertyChanged: Rebuild);

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfListView), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((SfListView)bindable).OnSelectedItemChanged());

        public static readonly BindableProperty SelectionModeProperty =
            BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SfListView), SelectionMode.Single);

        /// <summary>Reordering by drag is not offered by this stand-in.</summary>
        public static readonly BindableProperty DragStartModeProperty =
            BindableProperty.Create(nameof(DragStartMode), typeof(DragStartMode), typeof(SfListView), DragStartMode.None);

        public static readonly BindableProperty OrientationProperty =
            BindableProperty.Create(nameof(Orientation), typeof(Orientation), typeof(SfListView), Orientation.Vertical, propertyChanged: Rebuild);

        public static readonly BindableProperty AutoFitModeProperty =
            BindableProperty.Create(nameof(AutoFitMode), typeof(AutoFitMode), typeof(SfListView), AutoFitMode.None, propertyChanged: Rebuild);

        public static readonly BindableProperty ItemSizeProperty =
            BindableProperty.Create(nameof(ItemSize), typeof(double), typeof(SfListView), 40d, propertyChanged: Rebuild);

        public static readonly BindableProperty IsScrollBarVisibleProperty =
            BindableProperty.Create(nameof(IsScrollBarVisible), typeof(bool), typeof(SfListView), true, propertyChanged: Rebuild);

        /// <summary>
        /// Selected rows always get this fixed color; Syncfusion's SfListView takes it from its
        /// SelectionBackgroundColor property, which this stub lacks.
        /// </summary>
        private static readonly Color SelectionColor = Color.FromRgb(0xD0, 0xE4, 0xF5);

        private readonly StackLayout _Rows = new StackLayout { Spacing = 0 };

        private readonly ScrollView _ScrollView = new ScrollView();

        public SfListView()
        {
            _ScrollView.Content = _Rows;
            Content = _ScrollView;
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>The row template; its root may be a ViewCell, whose View is shown.</summary>
        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public SelectionMode SelectionMode
        {
            get => (SelectionMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public DragStartMode DragStartMode
        {
            get => (DragStartMode)GetValue(DragStartModeProperty);
            set => SetValue(DragStartModeProperty, value);
        }

        public Orientation Orientation
        {
            get => (Orientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        /// <summary>None: every row is ItemSize long; Height: every row takes the height of its content.</summary>
        public AutoFitMode AutoFitMode
        {
            get => (AutoFitMode)GetValue(AutoFitModeProperty);
            set => SetValue(AutoFitModeProperty, value);
        }

        public double ItemSize
        {
            get => (double)GetValue(ItemSizeProperty);
            set => SetValue(ItemSizeProperty, value);
        }

        public bool IsScrollBarVisible
        {
            get => (bool)GetValue(IsScrollBarVisibleProperty);
            set => SetValue(IsScrollBarVisibleProperty, value);
        }

        /// <summary>Raised on every change of SelectedItem, from a tap or from code.</summary>
        public event EventHandler<ItemSelectionChangedEventArgs> SelectionChanged;

        public event EventHandler<ItemDoubleTappedEventArgs> ItemDoubleTapped;

        /// <summary>A tap on the item's row: selects it as SelectionMode says.</summary>
        public void SendItemTapped(object item)
        {
            switch (SelectionMode)
            {
                case SelectionMode.Single:
                    SelectedItem = item;
                    break;
                case SelectionMode.SingleDeselect:
                    SelectedItem = Equals(SelectedItem, item) ? null : item;
                    break;
            }
        }

        /// <summary>A double tap on the item's row.</summary>
        public void SendItemDoubleTapped(object item)
        {
            // The item is ignored and the arguments are empty, unlike Syncfusion's, which carry
            // the double-tapped item as ItemData.
            ItemDoubleTapped?.Invoke(this, new ItemDoubleTappedEventArgs());
        }

        private static void Rebuild(BindableObject bindable, object oldValue, object newValue)
        {
            ((SfListView)bindable).Rebuild();
        }

        private void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            if (oldValue is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= OnCollectionChanged;
            }

            if (newValue is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += OnCollectionChanged;
            }

            Rebuild();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Rebuild();
        }

        private void Rebuild()
        {
            bool vertical = Orientation == Orientation.Vertical;
            _Rows.Orientation = vertical ? StackOrientation.Vertical : StackOrientation.Horizontal;
            _ScrollView.Orientation = vertical ? ScrollOrientation.Vertical : ScrollOrientation.Horizontal;
            _ScrollView.VerticalScrollBarVisibility = IsScrollBarVisible ? ScrollBarVisibility.Default : ScrollBarVisibility.Never;
            _ScrollView.HorizontalScrollBarVisibility = _ScrollView.VerticalScrollBarVisibility;

            _Rows.Children.Clear();
            if (ItemsSource == null)
            {
                return;
            }

            foreach (object item in ItemsSource)
            {
                object content = ItemTemplate?.CreateContent();
                var row = new ContentView
                {
                    Content = content is ViewCell cell ? cell.View : content as View ?? new Label { Text = item?.ToString() },
                    BindingContext = item,
                    BackgroundColor = Equals(item, SelectedItem) ? SelectionColor : Color.Transparent,
                };
                if (AutoFitMode == AutoFitMode.None)
                {
                    if (vertical)
                    {
                        row.HeightRequest = ItemSize;
                    }
                    else
                    {
                        row.WidthRequest = ItemSize;
                    }
                }

                var tap = new TapGestureRecognizer();
                tap.Tapped += (sender, e) => SendItemTapped(item);
                var doubleTap = new TapGestureRecognizer { NumberOfTapsRequired = 2 };
                doubleTap.Tapped += (sender, e) => SendItemDoubleTapped(item);
                row.GestureRecognizers.Add(tap);
                row.GestureRecognizers.Add(doubleTap);
                _Rows.Children.Add(row);
            }
        }

        private void OnSelectedItemChanged()
        {
            foreach (View row in _Rows.Children)
            {
                row.BackgroundColor = Equals(row.BindingContext, SelectedItem) ? SelectionColor : Color.Transparent;
            }

            SelectionChanged?.Invoke(this, new ItemSelectionChangedEventArgs());
        }
    }

    /// <summary>
    /// This enum has no Multiple, unlike Syncfusion's list SelectionMode.
    /// </summary>
    public enum SelectionMode
    {
        None,
        Single,
        SingleDeselect,
    }

    public enum DragStartMode
    {
        None,
    }

    public enum Orientation
    {
        Vertical,
        Horizontal,
    }

    /// <summary>
    /// Syncfusion's AutoFitMode also has DynamicHeight, which this stub leaves out.
    /// </summary>
    public enum AutoFitMode
    {
        None,
        Height,
    }

    public class ItemSelectionChangedEventArgs : EventArgs
    {
    }

    public class ItemDoubleTappedEventArgs : EventArgs
    {
    }
}
