/*
 * Project-wide store and service identifiers stored as a ScriptableObject asset. Instance loads
 * the asset from Resources on first use. If the asset is missing, it falls back to an in-memory
 * default instance with an empty GoogleID, which FFMobileManager.Start reports as an error.
 */
using UnityEngine;

/**
 * FFMobileSettings used for Store/Google ID
 * 
 */
public class FFMobileSettings : ScriptableObject
{
	private static FFMobileSettings _instance = null;
	public static FFMobileSettings Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = Resources.Load(settingsAssetName) as FFMobileSettings;
				if ( _instance == null )
				{
					// This fallback is not saved as an asset. Every field keeps its initializer
					// value, and the version codes stay 0.
					_instance = ScriptableObject.CreateInstance<FFMobileSettings>();
				}
			}
			return _instance;
		}
	}
	
	public	string	AppleID = string.Empty;
	public	string	GoogleID = string.Empty;
	public	string	GooglePublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
	public	string	GoogleSenderID = "YOUR_GCM_SENDER_ID";
	public	string	GoogleAPIKey = "YOUR_GOOGLE_API_KEY";
	
	public int		AndroidBundleVersionCode;
	public int		AppleBundleVersionCode;
	
	public string	tapjoyAppID = "YOUR_TAPJOY_APP_ID";
	public string	tapjoySecretKey = "YOUR_TAPJOY_SECRET_KEY";

	
	/// <summary>
	/// Resources.Load takes a path without an extension, so this name must match the asset file
	/// name inside a Resources folder.
	/// </summary>
	private const string settingsAssetName = "FFMobileSettings";
	private const string settingsPath = "FFMobileInterface/FFMobileSettings/Resources";
	private const string settingsAssetExtension = ".asset";
}
