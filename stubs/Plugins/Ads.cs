// Stand-ins for the nend and AdMob advertising plug-ins: no ad network is reached; each call is
// kept and printed.
using UnityEngine;

namespace NendUnityPlugin.AD
{
	public class NendAdBanner : MonoBehaviour
	{
		public bool shown;
		public void Show() { shown = true; Debug.Log("[nend] banner shown"); }
		public void Hide() { shown = false; Debug.Log("[nend] banner hidden"); }
	}

	public class NendAdInterstitial
	{
		public static readonly NendAdInterstitial Instance = new NendAdInterstitial();
		public string apiKey, spotId;
		public void Load(string apiKey, string spotId) { this.apiKey = apiKey; this.spotId = spotId; Debug.Log("[nend] interstitial loaded for spot " + spotId); }
		public void Show() { Debug.Log("[nend] interstitial shown"); }
	}
}

public class AdMobBanner : MonoBehaviour
{
	public bool shown;
	public void ShowBanner() { shown = true; Debug.Log("[AdMob] banner shown"); }
	public void HideBanner() { shown = false; Debug.Log("[AdMob] banner hidden"); }
}

public class AdMobBannerInterstitial : MonoBehaviour
{
	public void ShowBanner() { Debug.Log("[AdMob] interstitial shown"); }
}
