// Stand-in for Google Mobile Ads (namespace GoogleMobileAds.Api): no ad is fetched or shown. A request loads at
// once, each step is said on the console, and a shown interstitial is closed at once.
using System;

namespace GoogleMobileAds.Api {

	public class AdRequest {
		public class Builder {
			public Builder AddTestDevice (string deviceId) { return this; }
			public AdRequest Build () { return new AdRequest (); }
		}
	}

	public enum AdSize { Banner }
	public enum AdPosition { Top }

	public class BannerView {
		public BannerView (string adUnitId, AdSize adSize, AdPosition position) { }
		public void LoadAd (AdRequest request) { Console.WriteLine ("[ads] banner loaded"); }
		public void Show () { Console.WriteLine ("[ads] banner shown"); }
		public void Hide () { Console.WriteLine ("[ads] banner hidden"); }
		public void Destroy () { Console.WriteLine ("[ads] banner destroyed"); }
	}

	public class InterstitialAd {
		bool loaded;
		public event EventHandler<EventArgs> AdClosed;

		public InterstitialAd (string adUnitId) { }
		public void LoadAd (AdRequest request) { loaded = true; }
		public bool IsLoaded () { return loaded; }

		public void Show () {
			Console.WriteLine ("[ads] interstitial shown and closed");
			loaded = false;
			AdClosed?.Invoke (this, EventArgs.Empty);
		}
	}
}
