// Stand-in of the app's Android activity's in-app billing (Google Play), which FFMobileManager.CallActivityFunction
// calls: it sets up at once and answers each purchase through FFPurchaseController's callbacks, as the activity's
// UnitySendMessage does. It takes no money: a purchase comes back with the receipt of an order not paid
// (purchaseState 1), which the purchase verification (the server stand-in's) turns down, so no cash is credited.
using System.Runtime.CompilerServices;
using UnityEngine;

static class GooglePlayBilling
{
	static int orders;

	[ModuleInitializer]
	internal static void Install()
	{
		AndroidJavaObject.ActivityMethods["InitPurchase"] = args => Send("OnPurchaseInitialized", "0|Setup successful.");
		AndroidJavaObject.ActivityMethods["BuyItem"] = args =>
		{
			string product = (string)args[0];
			string receipt = "{\"orderId\":\"stand-in." + ++orders + "\",\"productId\":\"" + product + "\",\"purchaseState\":1}";
			Send("OnBuyItem", string.Join("|", "0", "OK", receipt, "", product, "1"));
		};
	}

	static void Send(string method, string message)
	{
		GameObject receiver = GameObject.Find("FFPurchaseController");
		if (receiver != null)
			receiver.SendMessage(method, message);
	}
}
