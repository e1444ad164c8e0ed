// A plain stand-in for the AdMob Android plugin (an outside ad service): every banner request
// reports that no ad was received.
using System;
using UnityEngine;

public enum AdMobAdPlacement { TopLeft, TopCenter, TopRight, Centered, BottomLeft, BottomCenter, BottomRight }

public enum AdMobAndroidAd { phone320x50, tablet300x250, tablet468x60, tablet728x90, smartBanner }

public class AdMobAndroidManager : MonoBehaviour
{
	public static event Action<string> failedToReceiveAdEvent;
	public static event Action receivedAdEvent;
	internal static void Failed(string error) { if (failedToReceiveAdEvent != null) failedToReceiveAdEvent(error); }
}

public class AdMobAndroidEventListener : MonoBehaviour { }

public class AdMobAndroid
{
	public static void init(string publisherId) { Debug.Log("AdMob init " + publisherId); }
	public static void createBanner(AdMobAndroidAd type, AdMobAdPlacement placement)
	{
		Debug.Log("AdMob banner " + type + " at " + placement);
		AdMobAndroidManager.Failed("No ad to show");
	}
	public static void destroyBanner() { Debug.Log("AdMob banner destroyed"); }
}
