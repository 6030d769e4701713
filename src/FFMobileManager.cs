/*
 * Persistent Unity-side bridge between the game and the Android activity. UniqueInstance finds or
 * creates the single manager. Awake fixes its object name and keeps it across scene loads. The
 * static UI methods route through CallActivityFunction, which posts the named Java method onto the
 * activity's UI thread. The private On* methods receive platform callbacks by name and re-dispatch
 * them as events named by the METHOD_ constants, so listeners subscribe with those strings.
 */
using UnityEngine;
using System;

/**
 * FFMobileManager
 * 
 */
public class FFMobileManager : FFEventDispatcher
{
	public const string METHOD_APPLICATION_PAUSE = "OnPause";
	public const string METHOD_APPLICATION_RESUME = "OnResume";
	public const string METHOD_APPLICATION_MEMORY_WARNING = "OnMemoryWarning";
	public const string METHOD_APPLICATION_TELEPHONE_PROVIDER = "OnProviderCallback";
	public const string METHOD_APPLICATION_GOOGLE_ACCOUNT = "OnGoogleIDCallback";
	
	public const string DATA_SEPARATOR = "|";
	public const string END_OF_LINE = "endofline";
	
	private const int partyTrack_AppId = 0;
	private static readonly string partyTrack_AppKey = "YOUR_PARTYTRACK_APP_KEY";	
	
	private bool _bIsInitialized = false;
	
	private static FFMobileManager instance;
	
	/// <summary>
	/// Lazy lookup: an existing FFMobileManager in the scene is reused first. Only if none is found
	/// is a new GameObject created with the component attached.
	/// </summary>
	public static FFMobileManager UniqueInstance
	{
		get
		{
			if(instance == null)
			{
				instance = FindObjectOfType(typeof(FFMobileManager)) as FFMobileManager;
				if(instance == null)
				{
					instance = new GameObject(typeof(FFMobileManager).ToString(), typeof(FFMobileManager)).GetComponent<FFMobileManager>();
					Util.AddDontDestroyOnLoadObject(instance.gameObject);
				}
			}
			return instance;
		}
	}
	
	private void Awake()
	{
		// A fixed name and DontDestroyOnLoad give the by-name callbacks below one persistent
		// receiver.
		gameObject.name = "FFMobileManager";
		DontDestroyOnLoad(gameObject);
	}
	
	// Use this for initialization
	void Start ()
	{
		// The GoogleID check runs only once per instance. An empty ID is logged as an error but
		// does not stop startup, and the manager is still marked initialized.
		if(_bIsInitialized == false)
		{
			if(FFMobileSettings.Instance.GoogleID.Length == 0)
			{
				Debug.LogError("Invalid Google ID");
			}
			_bIsInitialized = true;
		}
		
		StartPartyTrack();
	}
	
	public void Initialize()
	{
		//Call this function in early stages
	}
	
	#region UI
	public static void RedirectToAppStoreRatingPage()
	{
		CheckState();
	}
	
	public static void DismissCurrentAlert()
	{
		CheckState();
	}
	
	//ANDROID ONLY
	public static void ShowRateDialog(string title, string message)
	{
		ShowRateDialog(title, message, "Rate", "Later", "Declined", string.Empty);
	}
	
	public static void ShowRateDialog(string title, string message, string rate, string remind, string declined, string url = "")
	{
		FFMobileManager.CheckState();
		FFMobileManager.CallActivityFunction("ShowRatePopup", title, message, rate, remind, declined, url);
	}
	
	public static void ShowDialog(string title, string message)
	{
		ShowDialog(title, message, "Yes", "No");
	}
	
	public static void ShowDialog(string title, string message, string yes, string no)
	{
		FFMobileManager.CheckState();
		FFMobileManager.CallActivityFunction("ShowDialog", title, message, yes, no);
	}
	
	public static void ShowMessageDialog(string title, string message)
	{
		ShowMessageDialog(title, message, "OK");
	}
	
	public static void ShowMessageDialog(string title, string message, string ok)
	{
		FFMobileManager.CheckState();
		FFMobileManager.CallActivityFunction("ShowMessage", title, message, ok);
	}
	
	public void EnableImmersiveMode()
	{
		FFMobileManager.CallActivityFunction("EnableImmersiveMode");
	}

	public void EnableWakeupMode(bool bEnable)
	{
		FFMobileManager.CallActivityFunction("EnableWakeupMode", bEnable);
	}

	#endregion
	
	#region RESPONSE CALLBACKS
	/// <summary>
	/// The OnPause, OnResume and OnMemoryWarning callbacks dispatch with null data, so their
	/// listeners must not read e.Data.
	/// </summary>
	private void OnPause()
	{
		Dispatch(METHOD_APPLICATION_PAUSE, null);
	}
	
	private void OnResume()
	{
		Dispatch(METHOD_APPLICATION_RESUME, null);
	}
	
	private void OnMemoryWarning()
	{
		Dispatch(METHOD_APPLICATION_MEMORY_WARNING, null);
	}
	
	/// <summary>
	/// The raw token string is wrapped and handed directly to the notification controller, not
	/// dispatched from this manager.
	/// </summary>
	private void OnDeviceToken(string tokenString)
	{
		FFDeviceToken token = new FFDeviceToken(tokenString);
		FFNotificationController.UniqueInstance.OnNotificationRegistered(token);
	}
	
	public void GetProvider()
	{
		CallActivityFunction("GetTelephoneProvider");
	}
	
	private void OnProviderCallback(string provider)
	{
		Dispatch(METHOD_APPLICATION_TELEPHONE_PROVIDER, provider);
	}
	
	public void GetGoogleID()
	{
		CallActivityFunction("GetGoogleID");
	}
	
	private void OnGoogleIDCallback(string googleID)
	{
		Dispatch(METHOD_APPLICATION_GOOGLE_ACCOUNT, googleID);
	}
	
	#endregion

	public static void CheckState()
	{
	}
	
	#region ANDROID_ONLY
	
	/// <summary>
	/// Any args are passed to activity.Call as the Java method's parameters. For example,
	/// EnableWakeupMode(true) calls EnableWakeupMode with one boxed bool.
	/// </summary>
	public static void CallActivityFunction (string methodName, params object[] args)
	{
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		try
		{
			// Exceptions from creating the class, getting the activity or posting the runnable are
			// caught and logged as warnings. The inner activity.Call runs later on the UI thread,
			// outside this try block.
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			activity.Call("runOnUiThread", new AndroidJavaRunnable(() => { activity.Call(methodName, args); }));
		}
		catch (Exception e)
		{
			Debug.LogWarning(e.Message);
		}
	}
	
	#endregion ANDROID_ONLY
	

	public static void StartPartyTrack()
	{

	}
	
	public static void SendPartyTrackEvent(int nEventID) 
	{

	}
	
	public static void SendPatryTrackPayment(string itemName, float itemPrice, string currency, int itemNum)
	{

	}
	
	#region IOS_ONLY
	
	public static void OnGetiOSUUID()
	{

	}
	#endregion IOS_ONLY
}
