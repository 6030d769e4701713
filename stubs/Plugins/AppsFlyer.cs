// Stand-in of the AppsFlyer Unity SDK: tracks nothing, only logs what it is asked.
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
	public static void setAppsFlyerKey(string key)
	{
		Debug.Log("AppsFlyer.setAppsFlyerKey " + key);
	}

	public static void setAppID(string appleAppId)
	{
		Debug.Log("AppsFlyer.setAppID " + appleAppId);
	}

	/// <summary>
	/// No conversion data ever arrives, so the callback object is never messaged.
	/// </summary>
	public static void loadConversionData(string callbackObject, string callbackMethod)
	{
		Debug.Log("AppsFlyer.loadConversionData " + callbackObject + "." + callbackMethod);
	}

	public static void trackAppLaunch()
	{
		Debug.Log("AppsFlyer.trackAppLaunch");
	}

	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		Debug.Log("AppsFlyer.trackRichEvent " + eventName);
	}
}

/// <summary>
/// Receiver of the SDK's conversion-data messages; the stand-in sends none.
/// </summary>
public class AppsFlyerTrackerCallbacks : MonoBehaviour
{
}
