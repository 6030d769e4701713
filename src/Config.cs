/*
 * Holds client settings as static properties: the static constructor seeds defaults, then _Load
 * reads the config text asset from Resources, parses it as JSON and copies each known key into its
 * property. Missing keys keep the seeded value, except friendlyMatchEnable, which falls back to
 * true, and after parsing the server address, port, DLC URI and version are restored if null or
 * empty. dlcMode is derived separately by _ParseDlcUriFormat, which also turns DLC placeholders
 * into format slots; the nested debug setters let a debug build override these values at run time.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;

// Config is singleton class that manages properties in the config.json files.
public static class Config {

	// This class exists to only change those properties in debug build
	public static class Debug {
		/// <summary>
		/// Write-only; in a non-debug build the assignment is silently dropped.
		/// </summary>
		public static string	serverIp {
			set {
				if( UnityEngine.Debug.isDebugBuild ) {
					Config.serverIp = value;
				}
			}
		}

		public static string	serverPort {
			set {
				if( UnityEngine.Debug.isDebugBuild ) {
					Config.serverPort = value;
				}
			}
		}

		/// <summary>
		/// Replaces dlcUri with the raw format and immediately re-derives dlcMode and the format
		/// slots from it.
		/// </summary>
		public static string	dlcUriFormat {
			set {
				if( UnityEngine.Debug.isDebugBuild ) {
					dlcUri = value;

					_ParseDlcUriFormat();
				}
			}
		}
	}

	// Properties from config.json files.

	/// <summary>
	/// serveir IP
	/// </summary>
	public static string	serverIp {get; internal set;}

	/// <summary>
	/// server port
	/// </summary>
	public static string	serverPort {get; internal set;}

	/// <summary>
	/// The DLC mode.
	/// </summary>
	public static DlcMode	dlcMode {get; internal set;}

	/// <summary>
	/// The string version.
	/// </summary>
	public static string	strVersion {get; internal set;}

	// Url for wap and html.
	public static string	webScriptUri {get; internal set;}
	public static string	webNoticeUrl {get; internal set;}

	/// <summary>
	/// mobile notice url
	/// </summary>
	public static string	mobileNoticeUrl {get; internal set;}

	/// <summary>
	/// redeem code url.
	/// </summary>
	public static string	mobileRedeemUrl {get; internal set;}

	/// <summary>
	/// google verification url
	/// </summary>
	public static string	mobileGoogleVerifyUrl {get; internal set;}
	/// <summary>
	/// iOS verification url.
	/// </summary>
	public static string	mobileIOSVerifyUrl {get; internal set;}
	/// <summary>
	/// local payment url
	/// </summary>
	public static string	mobileLocalPaymentUrl {get; internal set;}
	/// <summary>
	/// charging url
	/// </summary>
	public static string	mobileChargingUrl {get; internal set;}

	/// <summary>
	/// maintenance web url.
	/// </summary>
	public static string	webMaintenanceUrl {get; internal set;}

	/// <summary>
	/// mobile maintenance url.
	/// </summary>
	public static string	mobileMaintenanceUrl {get; internal set;}

	/// <summary>
	/// Is friendly match enabled?
	/// </summary>
	public static bool		friendlyMatchEnable {get; internal set;}

	/// <summary>
	/// Public setter and no JSON key, so this stays null until other code assigns it.
	/// </summary>
	public static string	maintenancePeriod { get; set;}

	public static string	mobileFirstTimeTopUpUrl { get; internal set;}

	public static string	eventTrackingUrl { get; internal set;}

	public static string	crashReportCatcherUrl { get; internal set;}

	public static string	patchUrl { get; internal set;}
	/// <summary>
	/// Like maintenancePeriod, this is not read from the JSON and starts null.
	/// </summary>
	public static string	loginServerIp{get; set;}

	/// <summary>
	/// These three come from the JSON keys dlcUri, dlcLocation and dlcVersionFormat; dlcUri keeps
	/// raw #file# and #version# placeholders until _ParseDlcUriFormat rewrites them.
	/// </summary>
	public static string	dlcUri {get;set;}
	public static string	dlcLocation {get; set;}
	public static string	dlcVerFormat {get; set;}

	/// <summary>
	/// True only when the version string ends with an uppercase L; the default "no version" gives
	/// false.
	/// </summary>
	public static bool isMobileLive {
		get {
			return strVersion.EndsWith("L");
		}
	}

	/// <summary>
	/// Defaults are set before _Load so that any key absent from the JSON keeps them; this runs
	/// once, on first use of Config.
	/// </summary>
	static Config()
	{
		serverIp = "localhost";
		serverPort = "6215";
		dlcUri = "[RESOURCES]";
		strVersion = "no version";
		webScriptUri = string.Empty;
		webNoticeUrl = string.Empty;
		mobileNoticeUrl = string.Empty;
		mobileRedeemUrl = string.Empty;
		mobileGoogleVerifyUrl = string.Empty;
		mobileIOSVerifyUrl = string.Empty;
		mobileLocalPaymentUrl = string.Empty;
		mobileChargingUrl = string.Empty;
		mobileFirstTimeTopUpUrl = string.Empty;
		eventTrackingUrl = string.Empty;
		crashReportCatcherUrl = string.Empty;

		_Load();
	}

	/// <summary>
	/// Load json files and set each property.
	/// </summary>
	private static void _Load()
	{
		// text starts null, so the Resources lookup always runs, and the loaded asset's text goes
		// straight to the JSON parser.
		UnityEngine.TextAsset text = null;
		if( text == null )
		{
			text = UnityEngine.Resources.Load( "config" ) as UnityEngine.TextAsset;
		}

		_LoadJson( text.text );

		// These four fall back again because a JSON value that is not a string, or is an empty
		// string, leaves the property null or empty.
		if (string.IsNullOrEmpty(serverIp)) { serverIp = "localhost"; }
		if (string.IsNullOrEmpty(serverPort)) { serverPort = "6215"; }
		if (string.IsNullOrEmpty(dlcUri)) { dlcUri = "[RESOURCES]"; }
		if (string.IsNullOrEmpty(strVersion)) { strVersion = "no version"; }
	}

	/// <summary>
	/// Parse json text and call related functions.
	/// </summary>
	/// <param name="_text">Text.</param>
	private static void _LoadJson( string _text )
	{
		// If the text is not a JSON object, an error is logged and each property keeps its seeded
		// default.
		Dictionary<string, object> dic = MiniJSON.Json.Deserialize(_text) as Dictionary<string, object>;
		if( dic == null )
		{
			F1Logger.Logger.LogError("Invalid config file");
			return;
		}

		// Parse server ip:port info
		object tmp = null;
		if( dic.TryGetValue("ip", out tmp) )
		{
			// The ip value is split on colons: "host:7000" gives serverIp "host" and serverPort
			// "7000", while "host" alone gives port "6215".
			string[] _tmp = (tmp as string).Split(':');
			serverIp = _tmp[0];
			serverPort = (_tmp.Length >= 2 ? _tmp[1] : "6215");
		}

		object resultDlcLocation;
		if (dic.TryGetValue("dlcLocation", out resultDlcLocation))
		{
			dlcLocation = resultDlcLocation as string;
		}
		
		object resultDlcFormat;
		if (dic.TryGetValue("dlcVersionFormat", out resultDlcFormat))
		{
			dlcVerFormat = resultDlcFormat as string;
		}
		
		object resultDlcUri;
		if (dic.TryGetValue("dlcUri", out resultDlcUri))
		{
			dlcUri = resultDlcUri as string;
		}

		object resultVersion;
		if( dic.TryGetValue("version", out resultVersion) )
		{
			strVersion = resultVersion as string;
		}

		object resultWebScriptUri = null;
		if( dic.TryGetValue("webScriptUri", out resultWebScriptUri) )
		{
			webScriptUri = resultWebScriptUri as string;
		}

		object resultWebNoticeUrl = null;
		if( dic.TryGetValue("webNoticeUrl", out resultWebNoticeUrl) )
		{
			webNoticeUrl = resultWebNoticeUrl as string;
		}

		object resultMobileNoticeUrl = null;
		if( dic.TryGetValue("mobileNoticeUrl", out resultMobileNoticeUrl) )
		{
			mobileNoticeUrl = resultMobileNoticeUrl as string;
		}

		object resultMobileRedeemUrl = null;
		if( dic.TryGetValue("mobileRedeemUrl", out resultMobileRedeemUrl) )
		{
			mobileRedeemUrl = resultMobileRedeemUrl as string;
		}

		object resultMobileGooleVerifyUrl = null;
		if( dic.TryGetValue("mobileGoogleVerifyUrl", out resultMobileGooleVerifyUrl) )
		{
			mobileGoogleVerifyUrl = resultMobileGooleVerifyUrl as string;
		}

		object resultMobileIOSVerifyUrl = null;
		if( dic.TryGetValue("mobileIOSVerifyUrl", out resultMobileIOSVerifyUrl) )
		{
			mobileIOSVerifyUrl = resultMobileIOSVerifyUrl as string;
		}

		object resultMobileLocalPaymentUrl = null;
		if( dic.TryGetValue("mobileLocalPaymentUrl", out resultMobileLocalPaymentUrl) )
		{
			mobileLocalPaymentUrl = resultMobileLocalPaymentUrl as string;
		}

		object resultMobileChargingUrl = null;
		if( dic.TryGetValue("mobileChargingUrl", out resultMobileChargingUrl) )
		{
			mobileChargingUrl = resultMobileChargingUrl as string;
		}

		object resultWebMaintenanceUrl = null;
		if( dic.TryGetValue("webMaintenanceUrl", out resultWebMaintenanceUrl) )
		{
			webMaintenanceUrl = resultWebMaintenanceUrl as string;
		}

		object resultMobileMaintenanceUrl = null;
		if( dic.TryGetValue("mobileMaintenanceUrl", out resultMobileMaintenanceUrl) )
		{
			mobileMaintenanceUrl = resultMobileMaintenanceUrl as string;
		}

		// When present, friendlyMatchEnable must be a JSON boolean; when absent it defaults to
		// true, not false.
		object resultFriendlyMatchEnable = null;
		if( dic.TryGetValue("friendlyMatchEnable", out resultFriendlyMatchEnable) )
		{
			friendlyMatchEnable = (bool)resultFriendlyMatchEnable;
		}
		else
		{
			friendlyMatchEnable = true;
		}


		object resultMobileFirstTimeTopUpUrl = null;
		if( dic.TryGetValue("mobileFirstTimeTopUpUrl", out resultMobileFirstTimeTopUpUrl) )
		{
			mobileFirstTimeTopUpUrl = resultMobileFirstTimeTopUpUrl as string;
		}

		object resultEventTrackingUrl = null;
		if( dic.TryGetValue("eventTrackingUrl", out resultEventTrackingUrl) )
		{
			eventTrackingUrl = resultEventTrackingUrl as string;
		}

		object resultCrashReportCatcherUrl = null;
		if( dic.TryGetValue("crashReportCatcherUrl", out resultCrashReportCatcherUrl) )
		{
			crashReportCatcherUrl = resultCrashReportCatcherUrl as string;
		}
	}

	/// <summary>
	/// Parses the dlc URI format.
	/// </summary>
	internal static void _ParseDlcUriFormat()
	{
		// Only an exact, case-sensitive match on the marker selects Resources mode, and then no
		// placeholder rewriting happens.
		if (string.Compare(dlcUri, "[RESOURCES]") == 0)
		{
			dlcMode = DlcMode.Resources;
		}
		else
		{
			// Replace placeholders to real string.format.
			dlcUri = dlcUri.Replace("#file#", "{0}");
			// With #file# already mapped to {0}, #version# becomes {1}: "cdn/#version#/#file#"
			// ends as "cdn/{1}/{0}", so callers format with the file name first and the version
			// second.
			dlcUri = dlcUri.Replace("#version#", "{1}");
			
			// dlcVerFormat gets the same slots but may be null when the JSON had no
			// dlcVersionFormat key.
			if (dlcVerFormat != null)
			{
				dlcVerFormat = dlcVerFormat.Replace("#file#", "{0}");
				dlcVerFormat = dlcVerFormat.Replace("#version#", "{1}");
			}
			
			F1Logger.Logger.Log(dlcUri);
			
			// Only a URI starting with lowercase http, https or ftp counts as Remote; anything
			// else, such as a relative path, is Local.
			Regex regex = new Regex(@"^(http|https|ftp)");
			dlcMode = (regex.IsMatch(dlcUri) ? DlcMode.Remote : DlcMode.Local);
		}
	}

	/// <summary>
	/// Because Local is 0, it is also dlcMode's value before _ParseDlcUriFormat first runs.
	/// </summary>
	public enum DlcMode
	{
		Resources = -1,
		Local = 0,
		Remote = 1,
	}
}
