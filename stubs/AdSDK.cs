// Replaces the two outside ad SDKs (AdMob for Android, AdWhirl for iOS): plain stand-ins that show no ad
// and log each call with its arguments.
using UnityEngine;

public enum AdMobAndroidAd
{
	BANNER
}

public class AdMobAndroid
{
	public static void init(string publisherId) { Debug.Log("AdMobAndroid.init " + publisherId); }

	public static float getScreenDensity() { return 1; }

	public static void createBanner(AdMobAndroidAd type, float x, float y) { Debug.Log("AdMobAndroid.createBanner " + type + " " + x + " " + y); }

	public static void destroyBanner() { Debug.Log("AdMobAndroid.destroyBanner"); }
}

public class AdWhirlBinding
{
	public static void init(string sdkKey) { Debug.Log("AdWhirlBinding.init " + sdkKey); }

	public static void createBanner(float x, float y) { Debug.Log("AdWhirlBinding.createBanner " + x + " " + y); }

	public static void destroyBanner() { Debug.Log("AdWhirlBinding.destroyBanner"); }
}
