using UnityEngine;
using System.Collections;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using Facebook;
using System.Collections.Generic;

/// <summary>
/// Survives scene loads and owns one banner and one interstitial.
/// </summary>
public class ShowAdmob : MonoBehaviour {

	private BannerView bannerView;
	private InterstitialAd interstitial;
	public string adUnitID;
	public string interUnitID;


	private static ShowAdmob mInstance = null;

	public static ShowAdmob Instance
	{
		get {
			if(mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(ShowAdmob)) as ShowAdmob;
			}
			return mInstance;
		}
	}
	
	void Awake()
	{
		// A copy arriving with a later scene destroys itself, so only the first instance keeps
		// ads.
		if(mInstance)
		{
			
			Destroy(gameObject);
			
		}else{
			mInstance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	// Use this for initialization
	void Start ()
	{
		RequestBanner();
		RequestInterstitial();
		// Show is called right after the load request. The banner appears once the ad loads.
		bannerView.Show();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void RequestBanner()
	{
		bannerView = new BannerView(adUnitID,AdSize.SmartBanner, AdPosition.Top);
		
		
		// Called when an ad request has successfully loaded.
		bannerView.AdLoaded += HandleAdLoaded;
		// Called when an ad request failed to load.
		bannerView.AdFailedToLoad += HandleAdFailedToLoad;
		// Called when an ad is clicked.
		bannerView.AdOpened += HandleAdOpened;
		// Called when the user returned from the app after an ad click.
		bannerView.AdClosing += HandleAdClosing;
		// Called when the user returned from the app after an ad click.
		bannerView.AdClosed += HandleAdClosed;
		// Called when the ad click caused the user to leave the application.
		bannerView.AdLeftApplication += HandleAdLeftApplication;
		
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);
	}

	public void RequestInterstitial()
	{
		interstitial = new InterstitialAd(interUnitID);
		interstitial.AdLoaded += HandleInterstitialLoaded;
		interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
		interstitial.AdOpened += HandleInterstitialOpened;
		interstitial.AdClosing += HandleInterstitialClosing;
		interstitial.AdClosed += HandleInterstitialClosed;
		interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
		
		interstitial.LoadAd(createAdRequest());
	}
	
	// Returns a default ad request.
	private AdRequest createAdRequest()
	{
		return new AdRequest.Builder().Build();
	}

	public void hideBanner()
	{
		bannerView.Hide();
	}

	public void SetTopBanner()
	{
		// The replacement banner has no event handlers attached, so its loading never sets
		// isLoadedBanner.
		bannerView.Destroy();
		bannerView = new BannerView(adUnitID,AdSize.SmartBanner, AdPosition.Top);
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);
	}

	public void showBanner()
	{
		bannerView.Show();
	}
	
	public void ShowInter()
	{
		interstitial.Show();
		RequestInterstitial();
	}

	public void DestroyInter()
	{
		interstitial.Destroy();
	}
	
	/// <summary>
	/// Random.Range with ints excludes max, so the chance of showing is 1/(max - min). For example,
	/// (1, 4) gives 1 in 3. If max &lt;= min it returns min and always shows.
	/// </summary>
	public void ShowInterstitial(int min, int max)
	{
		if(interstitial.IsLoaded())
		{
			int random = Random.Range(min,max);
			if(random == min)
			{
				interstitial.Show();
				// The next interstitial is requested 60 seconds after a show, which spaces out
				// full-screen ads.
				StartCoroutine(DelayRequest());
			}
		}else{
			print("Interstitial is not ready yet.");
		}
	}
	
	IEnumerator DelayRequest()
	{
		yield return new WaitForSeconds(60f);
		RequestInterstitial();
	}
	
	
	public void ShowInterstitial2()
	{
		if(interstitial.IsLoaded())
		{
			interstitial.Show();
			StartCoroutine(DelayRequest());
		}else{
			print("Interstitial is not ready yet.");
		}
	}



	#region InterstitialAd callback handlers
	
	// Called when an ad request has successfully loaded.
	public void HandleAdLoaded(object sender, System.EventArgs args)
	{
		print("HandleAdLoaded event received.");
		// Only the banner's load sets this flag.
		GameContext.isLoadedBanner = true;
	}
	
	// Called when an ad request failed to load.
	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleFailedToReceiveAd event received with message: " + args.Message);
	}
	
	// Called when an ad is clicked.
	public void HandleAdOpened(object sender, System.EventArgs args)
	{
		print("HandleAdOpened event received");
	}
	
	void HandleAdClosing(object sender, System.EventArgs args)
	{
		print("HandleAdClosing event received");
	}
	
	// Called when the user returned from the app after an ad click.
	public void HandleAdClosed(object sender, System.EventArgs args)
	{
		print("HandleAdClosed event received");
	}
	
	// Called when the ad click caused the user to leave the application.
	public void HandleAdLeftApplication(object sender, System.EventArgs args)
	{
		print("HandleAdLeftApplication event received");
	}
	
	
	public void HandleInterstitialLoaded(object sender, System.EventArgs args)
	{
		print("HandleInterstitialLoaded event received.");
	}
	
	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
	}
	
	public void HandleInterstitialOpened(object sender, System.EventArgs args)
	{
		print("HandleInterstitialOpened event received");
	}
	
	void HandleInterstitialClosing(object sender, System.EventArgs args)
	{
		print("HandleInterstitialClosing event received");
	}
	
	public void HandleInterstitialClosed(object sender, System.EventArgs args)
	{
		print("HandleInterstitialClosed event received");
	}
	
	public void HandleInterstitialLeftApplication(object sender, System.EventArgs args)
	{
		print("HandleInterstitialLeftApplication event received");
	}
	#endregion
}
