/*
 * A view whose button handlers each forward to one call on a single TextToSpeechManager, created
 * with the view and shared by every handler, so each button triggers one speech action on that
 * same instance.
 */
using Brivivel.Essentials;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Brivivel.UI.Views {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TestView : ContentView {
		private readonly TextToSpeechManager _TextToSpeechManager = new TextToSpeechManager ();

		public TestView () {
			InitializeComponent ();
		}

		/// <summary>
		/// Event handlers must return void, so async void is used here to await the speech call.
		/// </summary>
		async void Button_Clicked (object sender, EventArgs e) {
			await _TextToSpeechManager.SpeakNow ();
		}

		async void Button_Clicked_1 (object sender, EventArgs e) {
			await _TextToSpeechManager.SpeakNowDefaultSettings ();
		}

		void Button_Clicked_2 (object sender, EventArgs e) {
			 _TextToSpeechManager.SpeakNowDefaultSettings2 ();
		}

		void Button_Clicked_3 (object sender, EventArgs e) {
			 _TextToSpeechManager.CancelSpeech ();
		}

		void Button_Clicked_4 (object sender, EventArgs e) {
			_TextToSpeechManager.SpeakMultiple();
		}

		void Button_Wav1 (object sender, EventArgs e) {
			
		}

		void Button_Wav2 (object sender, EventArgs e) {
		}

		void Button_Memory (object sender, EventArgs e) {
			// Passing true lets the runtime collect garbage before measuring, so this button
			// triggers a collection.
			GC.GetTotalMemory(true);
		}
	}
}
