// Stand-in for Google Mobile Ads (GoogleMobileAds.Api, the rewarded-video API): an ad is loaded as
// soon as it is requested, and showing it writes one line to standard output instead of playing,
// then raises its events and leaves it unloaded until the next LoadAd.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class Reward : EventArgs { }

	public class RewardBasedVideoAd
	{
		bool loaded;
		public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;

		public void LoadAd(AdRequest request, string adUnitId) => loaded = true;
		public bool IsLoaded() => loaded;

		public void Show()
		{
			if (loaded) {
				loaded = false;
				Console.WriteLine("ad: rewarded video");
				OnAdRewarded?.Invoke(this, new Reward());
				OnAdClosed?.Invoke(this, EventArgs.Empty);
			}
		}
	}

	public class InterstitialAd
	{
		bool loaded;
		public InterstitialAd(string adUnitId) { }
		public event EventHandler<EventArgs> OnAdClosed;

		public void LoadAd(AdRequest request) => loaded = true;
		public bool IsLoaded() => loaded;

		public void Show()
		{
			if (loaded) {
				loaded = false;
				Console.WriteLine("ad: interstitial");
				OnAdClosed?.Invoke(this, EventArgs.Empty);
			}
		}
	}
}
