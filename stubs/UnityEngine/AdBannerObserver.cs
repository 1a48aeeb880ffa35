// Stand-in for the AdBannerObserver ad plug-in: Initialize records its arguments and logs them. It
// shows no ad and reaches no network.
using UnityEngine;

public static class AdBannerObserver
{
	public static string publisherId, unitId;
	public static int refreshSeconds;

	public static void Initialize(string publisherId, string unitId, int refreshSeconds)
	{
		AdBannerObserver.publisherId = publisherId;
		AdBannerObserver.unitId = unitId;
		AdBannerObserver.refreshSeconds = refreshSeconds;
		Debug.Log("AdBannerObserver.Initialize " + publisherId + " " + unitId + " " + refreshSeconds);
	}

	internal static void Reset()
	{
		publisherId = unitId = null;
		refreshSeconds = 0;
	}
}
