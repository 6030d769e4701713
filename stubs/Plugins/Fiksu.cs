// Stand-in of the Fiksu tracking SDK: uploads nothing, only logs; keeps the tracking switch it is given.
using UnityEngine;

public static class Fiksu
{
	public enum FiksuPurchaseEvent
	{
		EVENT1
	}

	static bool appTrackingEnabled;

	public static bool IsAppTrackingEnabled()
	{
		return appTrackingEnabled;
	}

	public static void SetAppTrackingEnabled(bool enabled)
	{
		appTrackingEnabled = enabled;
		Debug.Log("Fiksu.SetAppTrackingEnabled " + enabled);
	}

	public static void UploadPurchase(FiksuPurchaseEvent purchaseEvent, double price, string currency)
	{
		Debug.Log("Fiksu.UploadPurchase " + purchaseEvent + " " + price + " " + currency);
	}

	public static void UploadRegistrationEvent(string username)
	{
		Debug.Log("Fiksu.UploadRegistrationEvent " + username);
	}
}
