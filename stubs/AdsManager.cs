// An ad-service stand-in for the AppAdvisory ads SDK: it shows no ad and only reports the call.
using UnityEngine;

namespace AppAdvisory.Ads
{
	public class AdsManager
	{
		public static AdsManager instance = new AdsManager();

		public void HideBanner() => Debug.Log("ad asked for: HideBanner");

		public void ShowInterstitial() => Debug.Log("ad asked for: ShowInterstitial");
	}
}
