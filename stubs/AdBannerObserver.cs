// Stand-in for the ad banner plug-in: it is told to start and shows no ad.
using UnityEngine;

public static class AdBannerObserver
{
	public static void Initialize(string appId, string adUnitId, int refreshSeconds)
	{
		Debug.Log("ad banner stand-in: no ad shown");
	}
}
