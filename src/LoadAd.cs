/*
 * Manages Google Mobile Ads for the scene. On Start it creates an interstitial and a top banner
 * and loads both, keeping the banner hidden until ShowBanner is called. Closing the interstitial
 * destroys the banner and loads the levelSelect scene.
 */
using UnityEngine;
using GoogleMobileAds.Api;
public class LoadAd : MonoBehaviour {
	public InterstitialAd interstitial;
	private string adInterstitialUnitId;
	private string adBannerUnitId;
	public BannerView bannerView;
	// Use this for initialization
	void Start () {
		adBannerUnitId = "YOUR_BANNER_AD_UNIT_ID";

		adInterstitialUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

		interstitial = new InterstitialAd (adInterstitialUnitId);
		RequestInterstitial ();
		RequestBanner ();
		// The banner is hidden right after its request, so it loads off screen and appears only
		// once ShowBanner runs.
		HideBanner ();
		interstitial.AdClosed += HandleInterstitialClosed;

	}

	public void HandleInterstitialClosed (object sender, System.EventArgs args){
		bannerView.Destroy ();
		Application.LoadLevel ("levelSelect");
	} 

	public void RequestBanner(){
		bannerView = new BannerView(adBannerUnitId, AdSize.Banner, AdPosition.Top);
		bannerView.LoadAd (new AdRequest.Builder()
		                   .AddTestDevice("SIMULATOR")
		                   .AddTestDevice("YOUR_TEST_DEVICE_ID")
		                   .Build());
	}

	public void HideBanner(){
		bannerView.Hide();
	}

	public void ShowBanner(){
		bannerView.Show ();
	}

	void RequestInterstitial(){
		AdRequest request = new AdRequest.Builder ().Build();
		interstitial.LoadAd (request);
	}
	public void LoadInterstitial(){
		// If the interstitial has not finished loading, this call does nothing and makes no new
		// request.
		if(interstitial.IsLoaded()){
			interstitial.Show ();	
		}
	}
}
