// Stand-in for MarcTron.Plugin.CrossMTAdmob, the ad plugin's entry point: its rewarded video is blank, loads at once and, when shown, plays to its end.
using System;
using MarcTron.Plugin.CustomEventArgs;

namespace MarcTron.Plugin
{
    public static class CrossMTAdmob
    {
        public static MTAdmob Current { get; } = new MTAdmob();
    }

    public class MTAdmob
    {
        private bool _RewardedVideoLoaded;

#pragma warning disable CS0067 // A blank ad never fails to load and has nothing to click that leaves the app.
        public event EventHandler<MTEventArgs> OnRewardedVideoAdFailedToLoad;

        public event EventHandler OnRewardedVideoAdLeftApplication;
#pragma warning restore CS0067

        public event EventHandler OnRewardedVideoAdLoaded;

        public event EventHandler OnRewardedVideoAdOpened;

        public event EventHandler OnRewardedVideoStarted;

        public event EventHandler OnRewardedVideoAdCompleted;

        public event EventHandler<MTEventArgs> OnRewarded;

        public event EventHandler OnRewardedVideoAdClosed;

        public bool IsRewardedVideoLoaded()
        {
            return _RewardedVideoLoaded;
        }

        public void LoadRewardedVideo(string adUnitId)
        {
            _RewardedVideoLoaded = true;
            OnRewardedVideoAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Plays the loaded video to its end; an ad is shown once, then has to be loaded again. As on the device, the
        /// video plays after the call returns (on the main loop), and its events come then.
        /// </summary>
        public void ShowRewardedVideo()
        {
            if (!_RewardedVideoLoaded)
            {
                return;
            }

            _RewardedVideoLoaded = false;
            Xamarin.Forms.Device.BeginInvokeOnMainThread(this.PlayRewardedVideo);
        }

        private void PlayRewardedVideo()
        {
            OnRewardedVideoAdOpened?.Invoke(this, EventArgs.Empty);
            OnRewardedVideoStarted?.Invoke(this, EventArgs.Empty);
            OnRewardedVideoAdCompleted?.Invoke(this, EventArgs.Empty);
            OnRewarded?.Invoke(this, new MTEventArgs());
            OnRewardedVideoAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
