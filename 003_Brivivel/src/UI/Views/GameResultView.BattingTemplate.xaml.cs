/*
 * Builds the batting-score list of the game result view in code instead of in XAML. The
 * constructor loads the XAML and then gives BattingScoreListView an item template. Each row of
 * that template is a horizontal StackLayout holding nine BattingResultControl instances. Each
 * control is bound one-way to one index, 0 through 8, of the row item's BattingResultsForBinding,
 * and takes its font size and height from application resources.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brivivel.UI.Controls;
using Brivivel.Utilities;

namespace Brivivel.UI.Views
{
	public partial class GameResultView : ContentView, ViewManagement.IView, IDisposable
	{
		public GameResultView()
		{
			// This must run before SetupDataTemplate, because InitializeComponent is what assigns
			// the XAML-named BattingScoreListView field.
			InitializeComponent();

            this.SetupDataTemplate();
		}

        /// <summary>
        /// The factory lambda runs whenever the list needs a new row view, so each row gets its own
        /// controls. The bindings inside are resolved against that row's item, which becomes the
        /// StackLayout's BindingContext.
        /// </summary>
        private void SetupDataTemplate() =>
            this.BattingScoreListView.ItemTemplate = new DataTemplate(() =>
            {
                StackLayout stackLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                // Both resources are looked up and cast to double each time a row is built. A
                // missing key or a value that is not a double throws here.
                BattingResultControl control = new BattingResultControl { TextFontSize = (double)Application.Current.Resources["BattingResultFontSize"], HeightRequest = (double)Application.Current.Resources["ViewTextHeight"] };
                // The control's own BindingContext becomes element 0 of the row item's
                // BattingResultsForBinding, so the control binds to that single result rather than
                // to the whole row.
                control.SetBinding(BindableObject.BindingContextProperty, new Binding("BattingResultsForBinding[0]", BindingMode.OneWay));
                stackLayout.Children.Add(control);
                // The variable is reused, but the earlier control stays in Children, so
                // reassigning it does not remove or alter the one already added.
                control = new BattingResultControl { TextFontSize = (double)Application.Current.Resources["BattingResultFontSize"], HeightRequest = (double)Application.Current.Resources["ViewTextHeight"] };
                control.SetBinding(BindableObject.BindingContextProperty, new Binding("BattingResultsForBinding[1]", BindingMode.OneWay));
                stackLayout.Children.Add(control);
                control = new BattingResultControl { TextFontSize = (double)Application.Current.Resources["BattingResultFontSize"], HeightRequest = (double)Application.Current.Resources["ViewTextHeight"] };
                control.SetBinding(BindableObject.BindingContextProperty, new Binding("BattingResultsForBinding[2]", BindingMode.OneWay));
                stackLayout.Children.Add(control);
                control = new BattingResultControl { TextFontSize = (double)Application.Current.Resources["BattingResultFontSize"], HeightRequest = (double)Application.Current.Resources["ViewTextHeight"] };
                control.SetBinding(BindableObject.BindingContextProperty, new Binding("BattingResultsForBinding[3]", BindingMode.OneWay));
                stackLayout.Children.Add(control);
                control = new BattingResultControl { TextFontSize = (double)Application.Current.Resources["BattingResultFontSize"], HeightRequest = (double)Application.Current.Resources["ViewTextHeight"] };
                control.SetBinding(BindableObject.BindingContextProperty, new Binding("BattingResultsForBinding[4]", BindingMode.OneWay));
                stackLayout.Children.Add(control);
                control = new BattingResultControl { TextFontSize = (double)Application.Current.Resources["BattingResultFontSize"], HeightRequest = (double)Application.Current.Resources["ViewTextHeight"] };
                control.SetBinding(BindableObject.BindingContextProperty, new Binding("BattingResultsForBinding[5]", BindingMode.OneWay));
                stackLayout.Children.Add(control);
                control = new BattingResultControl { TextFontSize = (double)Application.Current.Resources["BattingResultFontSize"], HeightRequest = (double)Application.Current.Resources["ViewTextHeight"] };
                control.SetBinding(BindableObject.BindingContextProperty, new Binding("BattingResultsForBinding[6]", BindingMode.OneWay));
                stackLayout.Children.Add(control);
                control = new BattingResultControl { TextFontSize = (double)Application.Current.Resources["BattingResultFontSize"], HeightRequest = (double)Application.Current.Resources["ViewTextHeight"] };
                control.SetBinding(BindableObject.BindingContextProperty, new Binding("BattingResultsForBinding[7]", BindingMode.OneWay));
                stackLayout.Children.Add(control);
                control = new BattingResultControl { TextFontSize = (double)Application.Current.Resources["BattingResultFontSize"], HeightRequest = (double)Application.Current.Resources["ViewTextHeight"] };
                control.SetBinding(BindableObject.BindingContextProperty, new Binding("BattingResultsForBinding[8]", BindingMode.OneWay));
                stackLayout.Children.Add(control);
                // The row is returned with nine controls laid out left to right in index order 0
                // to 8.
                return stackLayout;
            });
	}
}
