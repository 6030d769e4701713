/*
 * Singleton front end for local and remote notifications: each request is forwarded by name to the
 * native activity through FFMobileManager.CallActivityFunction, and registration tokens passed to
 * OnNotificationRegistered are re-dispatched as an event to listeners.
 */
using UnityEngine;
using System;

public class FFNotificationController : FFEventDispatcher
{
	public const string METHOD_NOTIFICATION_REGISTERED = "OnNotificationRegistered";
	
	/**
     * This instance lets you manage FFNotificationController from anywhere in your code.
     */
    private static FFNotificationController instance;
	
	
	public static FFNotificationController UniqueInstance
	{
	    get
	    {
	        // Reuses an instance already in the scene if one exists; only a newly created one is
	        // marked to survive scene loads.
	        if (instance == null)
	        {
	            instance = GameObject.FindObjectOfType(typeof(FFNotificationController)) as FFNotificationController;
	
	            if (instance == null)
	            {
	                instance = new GameObject(typeof(FFNotificationController).ToString(), typeof(FFNotificationController)).GetComponent<FFNotificationController>();
	            
					Util.AddDontDestroyOnLoadObject(instance.gameObject);
	            }	
	        }
	
	        return instance;
	    }
	}
	
	public void AddNotification(int sec, string message, bool sound = true)
    {
		FFMobileManager.CallActivityFunction("AddNotification", new object[] { sec, message });
    }
	
	public void AddNotification(DateTime time, string message, bool sound = true)
    {
		// Converts an absolute time into seconds from now, rounding up, e.g. 2.3 seconds ahead
		// becomes 3; times at least one second in the past give a negative count and schedule
		// nothing.
		TimeSpan timeSpan = time - DateTime.Now;
		
		int sec = (int) Math.Ceiling(timeSpan.TotalSeconds);
		if(sec >= 0)
			AddNotification(sec, message, sound);
    }
	
	public void ShowBanner(string title, string messgae)
	{
		FFMobileManager.CallActivityFunction("ShowToastNotification", new object[] { messgae, "1" });
	}
	
	public void CancelNotifications()
    {
		FFMobileManager.CallActivityFunction("CancelNotifications", new object[] {});
    }
	
	public void RegisterForRemoteNotifications() {
        // The sender id comes from FFMobileSettings.
        FFMobileManager.CallActivityFunction("RegisterGCM", new object[] { FFMobileSettings.Instance.GoogleSenderID });
    }
	
	public void OnNotificationRegistered(FFDeviceToken token)
	{
		Dispatch(METHOD_NOTIFICATION_REGISTERED, token);
	}
	
	/// <summary>
	/// Wraps a raw token id in an FFDeviceToken so both overloads dispatch the same event payload.
	/// </summary>
	public void OnNotificationRegistered(string tokenID)
	{
		OnNotificationRegistered(new FFDeviceToken(tokenID));
	}
}
