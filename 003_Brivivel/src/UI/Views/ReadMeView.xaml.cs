/*
 * Shows the readme text bundled in the assembly and offers buttons to close, view the bundled
 * license, open a web page, and restore save data after repeated taps. Initialize must run to show
 * the view with a grow animation. CloseView hides it and raises Close so listeners learn the
 * result.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using Brivivel.Setting;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brivivel.UI.ViewManagement;

namespace Brivivel.UI.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ReadMeView : ContentView, IView, IDisposable
	{
		/// <summary>
		/// Counts taps on the load-save-data button and is never reset.
		/// </summary>
		private int _LoadSaveDataButtonCount;

		public ReadMeView()
		{
			InitializeComponent();

			// If the resource is missing the constructor throws, so the view is never created with
			// an empty label.
			string resourcePath = "Brivivel.Resources.Strings.readme.txt";
			var assembly = (GetType().GetTypeInfo()).Assembly;
			using (var stream = assembly.GetManifestResourceStream(resourcePath))
			{
				if (stream == null)
					throw new Exception("stream == null");

				var sr = new StreamReader(stream, Encoding.GetEncoding("UTF-8"));
				string txt = sr.ReadToEnd();
				_MessageLabel.Text = txt;
			}
		}

		public void Dispose()
		{
		}

		public event CloseViewDelegate Close;

		public ViewType GetViewType => ViewType.ReadmeView;

		private void CloseView(bool result = true)
		{
			IsVisible = false;
			// The view is hidden first, then listeners get the result, which is true by default
			// from OK.
			Close?.Invoke(result);
		}

		public void Initialize()
		{
			IsVisible = true;
			// Starting at scale 0 makes RelScaleTo grow the grid to full size.
			_MainGrid.Scale = 0;
			_MainGrid.RelScaleTo(1);
		}

		private void OKButton_OnClicked(object sender, EventArgs e)
		{
			CloseView();
		}

		private async void LicenseButton_OnClicked(object sender, EventArgs e)
		{
			using (var scope = new Utilities.BusyIndicatorScope("Show EventPane"))
			{
				await scope.ShowIndicator();

				string txt;
				string resourcePath = "Brivivel.Resources.Strings.license.txt";
				var assembly = (GetType().GetTypeInfo()).Assembly;
				using(var stream = assembly.GetManifestResourceStream(resourcePath))
				{
					if (stream == null)
						throw new Exception("stream == null");

					var sr = new StreamReader(stream, Encoding.GetEncoding("UTF-8"));
					txt = sr.ReadToEnd();
				}

				Utilities.UIUtility.ShowMessageWindow(txt, "License");

				await scope.ShowIndicator();
			}
		}

		private void PrivatePolicyButton_OnClicked(object sender, EventArgs e)
		{
			Device.OpenUri(new Uri("https://gameblog.example/p/privacy-policy.html"));
		}

		private void LoadSaveDataButton_OnClicked(object sender, EventArgs e)
		{
			_LoadSaveDataButtonCount++;
			// Taps one through five return silently, and the sixth and every later tap open the
			// key prompt.
			if(5 >= _LoadSaveDataButtonCount)
			{
				return;
			}

			Utilities.UIUtility.ShowSetStringWindow(string.Empty, 0, "キー入力", string.Empty, async (resultString) =>
				{
					await Services.FirebaseService.Instance.LoadEVRecord(resultString);
					// The number prompt opens only after the record load awaited above finishes.
					Utilities.UIUtility.ShowSetStringWindow(string.Empty, 0, "セーブデータ番号入力", string.Empty, (numberString =>
					{
						// int.Parse throws on text that is not a whole number, so nothing is saved
						// then.
						Model.Event.EVManager.Instance.SaveDataNumber = int.Parse(numberString);
						SaveManager.SaveEVManager();
					}), true);
				}, true);
		}
	}
}
