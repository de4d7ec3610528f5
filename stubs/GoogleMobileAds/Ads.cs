// Stand-in for the Google Mobile Ads plug-in: an ad service that serves nothing; a load succeeds at once
// and raises AdLoaded; show, hide and destroy are kept in flags the host can read (Last: the newest one made).
using System;

namespace GoogleMobileAds { }

namespace GoogleMobileAds.Api
{
	public class AdFailedToLoadEventArgs : EventArgs { public string Message; }

	public class AdSize { public static readonly AdSize SmartBanner = new AdSize(); }
	public enum AdPosition { Top }

	public class AdRequest
	{
		public class Builder { public AdRequest Build() { return new AdRequest(); } }
	}

	public class Ad
	{
		public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public bool Loaded, Destroyed;

		public void LoadAd(AdRequest request)
		{
			Loaded = true;
			if (AdLoaded != null) AdLoaded(this, EventArgs.Empty);
		}
		public void Destroy() { Destroyed = true; Loaded = false; }
	}

	public class BannerView : Ad
	{
		public bool IsShown;
		public static BannerView Last;
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { Last = this; }
		public void Show() { IsShown = !Destroyed; }
		public void Hide() { IsShown = false; }
		public new void Destroy() { base.Destroy(); IsShown = false; }
	}

	public class InterstitialAd : Ad
	{
		public int ShownCount;
		public static InterstitialAd Last;
		public InterstitialAd(string adUnitId) { Last = this; }
		public bool IsLoaded() { return Loaded; }
		// A shown ad is used up.
		public void Show() { if (Loaded) ShownCount++; Loaded = false; }
	}
}
