/*
 * Demo MonoBehaviour that exercises the FF mobile wrappers through an on-screen button panel.
 * Awake initializes the mobile manager and purchase controller and subscribes to purchase results.
 * Start registers for remote notifications and listens once for the device token. OnGUI draws the
 * buttons for rate prompts, dialogs, notifications, store redirect, purchase and restore. The
 * dialogs report back through "complete" events, and each handler first unsubscribes from the
 * dispatcher that raised the event before showing the result in a message dialog.
 */
using UnityEngine;

/**
 * 
 * Example class to use FFMobileInterface
 * 
 */
using System.IO;

public class FFMobileExample : MonoBehaviour
{
	void Awake()
	{
		FFMobileManager.UniqueInstance.Initialize();
		FFPurchaseController.UniqueInstance.Initialize(null);
		// OnBuyItem is the only purchase event subscribed here.
		FFPurchaseController.UniqueInstance.AddEventListener("OnBuyItem", OnBuyItem);
	}
	
	// Use this for initialization
	void Start ()
	{
		FFNotificationController.UniqueInstance.RegisterForRemoteNotifications();
		FFNotificationController.UniqueInstance.AddEventListener("OnNotificationRegistered", OnNotificationRegistered);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// On Android, Unity reports the back button as KeyCode.Escape, so this also handles the
		// hardware back key.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Outside Android, CallActivityFunction returns without doing anything, so this only
			// has an effect on Android devices.
			FFMobileManager.CallActivityFunction("ExitMessage", "Will Exit", 2);
		}
	}
	
	/// <summary>
	/// GUI.Button returns true only for the event in which the click happens, so each action runs
	/// once per click even though OnGUI is called several times per frame. Buttons in the left
	/// column are spaced 60 pixels apart, starting at y=10; the purchase buttons form a second
	/// column at x=240.
	/// </summary>
	private void OnGUI()
	{
		//Rate
		if (GUI.Button(new Rect(10.0f, 10.0f, 200.0f, 50.0f), "Rate PopUp simple") == true)
		{
			// Five string arguments select the overload that takes a url, with url defaulting to
			// an empty string.
			FFMobileManager.ShowRateDialog("Your title", "Your Message", "Okay", "Later", "No");
		}

		if (GUI.Button(new Rect(10.0f, 70.0f, 200.0f, 50.0f), "Rate PopUp with events") == true)
		{
			FFRateDialog dialog = FFRateDialog.Create("Like this game?", "Please rate to support future updates!", "http://www.naver.com");
			dialog.AddEventListener("complete", OnRatePopupClose);
		}
		
		//Dialog
		if (GUI.Button(new Rect(10.0f, 130.0f, 200.0f, 50.0f), "Dialog PopUp") == true)
		{
			FFDialog dialog = FFDialog.Create("Dialog Titile", "Dialog message");
			dialog.AddEventListener("complete", OnDialogClose);
		}

		if (GUI.Button(new Rect(10.0f, 190.0f, 200.0f, 50.0f), "Message PopUp") == true)
		{
			FFMessageDialog dialog = FFMessageDialog.Create("Message Titile", "Message message");
			dialog.AddEventListener("complete", OnMessageClose);
		}

		if (GUI.Button(new Rect(10.0f, 250.0f, 200.0f, 50.0f), "Dismissed Popup") == true)
		{
			// DismissAlert is scheduled before the dialog is created, and the dialog gets no
			// listener. After 2 seconds it is closed from code instead of by the user.
			Invoke("DismissAlert", 2.0f);
			FFMessageDialog.Create("Hello", "I will die in 2 sec");
		}
		
		if (GUI.Button(new Rect(10.0f, 310.0f, 200.0f, 50.0f), "Open App Store") == true)
		{
			FFMobileManager.RedirectToAppStoreRatingPage();
		}
		
		//Notification
		if (GUI.Button(new Rect(10.0f, 370.0f, 200.0f, 50.0f), "Add Notification Silent") == true)
		{
			FFNotificationController.UniqueInstance.AddNotification(15, "Your Notification Text No Sound", false);
		}

		if (GUI.Button(new Rect(10.0f, 430.0f, 200.0f, 50.0f), "Add Notification") == true)
		{
			FFNotificationController.UniqueInstance.AddNotification(15, "Your Notification Text", true);
		}

		if (GUI.Button(new Rect(10.0f, 490.0f, 200.0f, 50.0f), "Cancel All Notifications") == true)
		{
			FFNotificationController.UniqueInstance.CancelNotifications();
		}
		
		if (GUI.Button(new Rect(10.0f, 550.0f, 200.0f, 50.0f), "Show Banner") == true)
		{
			FFNotificationController.UniqueInstance.ShowBanner("Title", "Message");
		}
		
		//Buy
		if (GUI.Button(new Rect(240.0f, 10.0f, 200.0f, 50.0f), "Buy Item") == true)
		{
			// Both platform branches make the same call with a fixed product ID. On any other
			// platform nothing is bought.
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				FFPurchaseController.UniqueInstance.BuyItem("com.ixroza.test.10", string.Empty);
			}
			else if(Application.platform == RuntimePlatform.Android)
			{
				FFPurchaseController.UniqueInstance.BuyItem("com.ixroza.test.10", string.Empty);
			}
		}
		
		if (GUI.Button(new Rect(240.0f, 70.0f, 200.0f, 50.0f), "Restore Purchase") == true)
		{
			FFPurchaseController.UniqueInstance.RestorePurchases();
		}
	}
	
	private void OnBuyItem(FFEvent e)
	{
		// The as cast gives null if Data is not an FFPurchaseResponse.
		FFPurchaseResponse obj = e.Data as FFPurchaseResponse;
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Debug.Log("STORE KIT GOT BUY: " + obj.itemID);
			Debug.Log("RECIPT: " + obj.receipt);
			FFMobileManager.ShowMessageDialog("Success", "product " + obj.itemID + " is purchased");
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			// On Android, only a nonzero response code is reported, as a failure dialog showing
			// the code and the error text. A zero response shows nothing.
			if(obj.response != 0)
			{
				FFMobileManager.ShowMessageDialog("Product Purchase Failed", obj.response.ToString() + " " + obj.error);
			}
		}
	}
	
	private void OnTransactionFailed(FFEvent e)
	{
		FFPurchaseResponse obj = e.Data as FFPurchaseResponse;
		FFMobileManager.ShowMessageDialog("Fail", obj.error);
	}
	
	private void OnRestoreTransactionFailed(FFEvent e)
	{
		FFMobileManager.ShowMessageDialog("Fail", "Restore Failed");
	}
	
	private void OnVerificationResponse(FFEvent e)
	{
		FFPurchaseResponse obj = e.Data as FFPurchaseResponse;
		Debug.Log("ORIGINAL JSON ON: " + obj.receipt);
	}
	
	private void OnNotificationRegistered(FFEvent e)
	{
		FFDeviceToken deviceToken = e.Data as FFDeviceToken;
		FFMobileManager.ShowMessageDialog("Device Token", "ID : " + deviceToken.TokenString);
		// The listener removes itself, so only the first device token received is shown.
		FFNotificationController.UniqueInstance.RemoveEventListener("OnNotificationRegistered", OnNotificationRegistered);
	}
	
	private void DismissAlert()
	{
        FFMobileManager.DismissCurrentAlert();
	}

    private void OnRatePopupClose(FFEvent e)
    {
        FFRateDialog dialog = e.Dispatcher as FFRateDialog;
        // Unsubscribing from the dispatcher that raised the event means the handler runs once for
        // this dialog. Each button press creates a new dialog with its own subscription.
        dialog.RemoveEventListener("complete", OnRatePopupClose);
        string result = e.Data.ToString();
        FFMobileManager.ShowMessageDialog("Result", (result + " button pressed"), "OK");        
    }

	private void OnDialogClose(FFEvent e)
	{
        FFDialog dialog = e.Dispatcher as FFDialog;
        dialog.RemoveEventListener("complete", OnDialogClose);

        // Only YES and NO are logged. Any other result skips the switch, and all results still
        // reach the summary dialog below.
        switch ((DialogResult)e.Data)
        {
	        case DialogResult.YES:
	        	Debug.Log("Yes button pressed");
	        	break;
	        case DialogResult.NO:
	        	Debug.Log("No button pressed");
	        	break;
        }

        string result = e.Data.ToString();
        FFMobileManager.ShowMessageDialog("Result", (result + " button pressed"));
	}

	private void OnMessageClose(FFEvent e)
	{
        FFMessageDialog dialog = e.Dispatcher as FFMessageDialog;
        dialog.RemoveEventListener("complete", OnMessageClose);
        FFMobileManager.ShowMessageDialog("Result", "Message Closed");
	}
}
