/*
 * Speaks fixed phrases through Xamarin.Essentials text-to-speech with different options.
 * SpeakNowDefaultSettings stores a cancellation source, and CancelSpeech cancels it. SpeakMultiple
 * sets isBusy, which makes SpeakNow return without speaking until both of SpeakMultiple's batches
 * finish.
 */
using System;
using System.Linq;
using Xamarin.Essentials;

namespace Brivivel.Essentials
{
    public class TextToSpeechManager
    {
        public async System.Threading.Tasks.Task SpeakNowDefaultSettings()
        {
            var locales = await TextToSpeech.GetLocalesAsync();
            var locale = locales.FirstOrDefault(l => l.Language == "ja");

            // Defaults
            var settings = new SpeechOptions()
            {
                Volume = 0.75f,
                Pitch = 2,
                Locale = null
            };

            // Each call replaces the source, so CancelSpeech only reaches the speech started last.
            cts = new System.Threading.CancellationTokenSource();
            await TextToSpeech.SpeakAsync("鋭い打球は二遊間を抜いた！先制点は栄冠高校！！", settings, cancelToken: cts.Token);
        }

        public void SpeakNowDefaultSettings2()
        {
            // The task is not awaited. The alert runs on the caller's synchronization context
            // after speech ends in any state, so a thread with a context, such as the UI thread,
            // must call this.
            TextToSpeech.SpeakAsync("Hello World")
                        .ContinueWith(t =>
                        {
                            Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Info", "OK", "OK");
                        }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
        }

        private System.Threading.CancellationTokenSource cts;

        public void CancelSpeech()
        {
            // Returns when nothing was started yet (null falls back to true) or when cancellation
            // was already requested, so repeated calls do nothing.
            if (cts?.IsCancellationRequested ?? true)
                return;

            cts.Cancel();
        }

        private bool isBusy;

        /// <summary>
        /// Starts two batches of the same three phrases; isBusy is cleared once both batches
        /// have finished.
        /// </summary>
        public void SpeakMultiple()
        {
            isBusy = true;

            // Speaks these three phrases one after another on a thread-pool thread.
            var sequential = System.Threading.Tasks.Task.Run(async () =>
            {
                await TextToSpeech.SpeakAsync("Hello World 1");
                await TextToSpeech.SpeakAsync("Hello World 2");
                await TextToSpeech.SpeakAsync("Hello World 3");
            });

            // The second batch's three calls all start at once. WhenAll completes only after they
            // and the sequential task have completed.
            System.Threading.Tasks.Task.WhenAll(
                sequential,
                TextToSpeech.SpeakAsync("Hello World 1"),
                TextToSpeech.SpeakAsync("Hello World 2"),
                TextToSpeech.SpeakAsync("Hello World 3"))
                                       .ContinueWith(t =>
                                       {
                                           // ContinueWith has no options here, so the flag is also
                                           // cleared after a fault or a cancellation.
                                           isBusy = false;
                                       }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
        }

        public async System.Threading.Tasks.Task SpeakNow()
        {
            // A call made while SpeakMultiple is pending is dropped, not queued.
            if (isBusy)
            {
                return;
            }

            var locales = await TextToSpeech.GetLocalesAsync();
            // Null when no locale has Language "ja"; that null is then passed as Locale.
            var locale = locales.FirstOrDefault(l => l.Language == "ja");

            // Defaults
            var settings = new SpeechOptions()
            {
                Volume = 0.75f,
                Pitch = 1,
                Locale = locale
            };

            await TextToSpeech.SpeakAsync("9回表、きゅうかいおもて、バッターは矢部！", settings);
        }
    }
}
