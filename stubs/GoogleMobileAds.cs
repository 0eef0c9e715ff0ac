// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): an ad service, not rebuilt. An interstitial is
// loaded by LoadAd and used up by Show; each show, hide and destroy is printed.
using System;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Bottom }

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView
	{
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
		public void LoadAd(AdRequest request) { }
		public void Show() { Console.WriteLine("Banner shown"); }
		public void Hide() { Console.WriteLine("Banner hidden"); }
		public void Destroy() { Console.WriteLine("Banner destroyed"); }
	}

	public class InterstitialAd
	{
		bool loaded;

		public InterstitialAd(string adUnitId) { }
		public void LoadAd(AdRequest request) { loaded = true; }
		public bool IsLoaded() { return loaded; }

		public void Show()
		{
			loaded = false;
			Console.WriteLine("Interstitial shown");
		}
	}
}
