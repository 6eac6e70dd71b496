// Stand-in for the AdMob SDK's classes that the game uses (GoogleMobileAds.Api): no ad network here.
// An interstitial loads when asked and, when shown, appears on the screen and is closed at once.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdSize { }

	public class AdFailedToLoadEventArgs : EventArgs { }

	public class CustomNativeEventArgs : EventArgs { }

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<EventArgs> OnAdClosed;
		// Raised when a click on the ad leaves the app; nobody clicks an ad here.
#pragma warning disable CS0067
		public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			if (OnAdLoaded != null)
				OnAdLoaded(this, EventArgs.Empty);
		}

		public bool IsLoaded() { return loaded; }

		/// <summary>
		/// An ad is shown once; a new one must be loaded for the next show.
		/// </summary>
		public void Show()
		{
			if (!loaded)
				return;
			loaded = false;
			Console.WriteLine("[interstitial ad " + adUnitId + " shown and closed]");
			if (OnAdClosed != null)
				OnAdClosed(this, EventArgs.Empty);
		}

		public void Destroy() { loaded = false; }
	}
}
