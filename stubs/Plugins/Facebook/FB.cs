// Stand-in of the Facebook Unity SDK's FB entry point: never logged in; every request answers with an error.
using System.Collections.Generic;
using Facebook;
using UnityEngine;

public static class FB
{
	/// <summary>
	/// The error every request of this stand-in answers with.
	/// </summary>
	public const string NotAvailableError = "Facebook is not available in this stand-in";

	public static bool IsLoggedIn
	{
		get { return false; }
	}

	public static string UserId
	{
		get { return string.Empty; }
	}

	public static string AccessToken
	{
		get { return string.Empty; }
	}

	/// <summary>
	/// Initialisation always succeeds at once; the platform never covers the game, so onHideUnity is never called.
	/// </summary>
	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		FbDebug.Log("FB.Init");
		if (onInitComplete != null)
			onInitComplete();
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		Answer("FB.Login " + scope, callback);
	}

	public static void Logout()
	{
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		Answer("FB.API " + method + " " + query, callback);
	}

	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		Answer("FB.AppRequest", callback);
	}

	static void Answer(string what, FacebookDelegate callback)
	{
		FbDebug.Log(what + ": " + NotAvailableError);
		if (callback != null)
			callback(new FBResult(string.Empty, NotAvailableError));
	}

	public static class Canvas
	{
		public static void Pay(string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null, int? quantityMax = null, string requestId = null, string pricepointId = null, string testCurrency = null, FacebookDelegate callback = null)
		{
			Answer("FB.Canvas.Pay " + product, callback);
		}
	}

	/// <summary>
	/// Base of the per-platform loaders, which name the platform's implementation.
	/// </summary>
	public abstract class CompiledFacebookLoader : MonoBehaviour
	{
		protected abstract IFacebook fb { get; }
	}
}
