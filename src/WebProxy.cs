/*
 * Static bridge between the game and the hosting web page. OpenPage and ClosePage call page-side
 * JavaScript functions through Application.ExternalCall. WebProxyAgent raises onMessageFromWeb
 * when the page sends a message.
 */
using UnityEngine;
using System.Diagnostics;

public static class WebProxy
{
	private const string _agentName = "@WebProxyAgent";

	public static System.Action<string> 	onMessageFromWeb;
	public static System.Action<string>		onMessageToWeb;

	private static readonly WebProxyAgent	_agent;

	/// <summary>
	/// Conditional removes calls to these methods, argument expressions included, unless
	/// UNITY_WEBPLAYER is defined where they are called.
	/// </summary>
	[Conditional("UNITY_WEBPLAYER")]
	public static void InjectCanvasController(string uri)
	{
		string		fbAppId		= string.Format ("var fb_app_id = '{0}';\n", FBSettings.AppId );
		string		scriptSrc	= string.Format ("var scriptSrc = \"{0}\";\n", uri );

		TextAsset	_js = Resources.Load( "web_injecting" ) as TextAsset;
	}

	[Conditional("UNITY_WEBPLAYER")]
	public static void OpenPage( string url, int top, int width, int height )
	{
		// The url and the three numbers are passed positionally to the page's FFWebView.openPage
		// function.
		Application.ExternalCall("FFWebView.openPage", url, top, width, height);
	}

	[Conditional("UNITY_WEBPLAYER")]
	public static void ClosePage()
	{
		Application.ExternalCall("FFWebView.closePage");
	}

	[Conditional("UNITY_WEBPLAYER")]
	public static void PostMessageToMainView(string key, string value)
	{
	}

	[Conditional("UNITY_WEBPLAYER")]
	public static void PostMessageToMainView(string message)
	{
		string script = "canvas_controller.mainWebView.postMessage(" + message + ");";
	}

	[Conditional("UNITY_WEBPLAYER")]
	public static void Log( string _message )
	{
	}

	[Conditional("UNITY_WEBPLAYER")]
	public static void EvalWebScript( string _script ) 
	{
	}
}
