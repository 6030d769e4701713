/*
 * Runs Facebook login for a Unity game and keeps the player's profile, friends and photos. Login
 * goes from StartFacebookLogin through FB.Init (once per process) and SetInit to a read-permission
 * login, then PermissionCallback, an optional publish_actions request, and OnLoggedIn. OnLoggedIn
 * requests the profile, and APICallback fills it and starts a coroutine that downloads the
 * player's picture and then fires OnCompleteCallback. OnProcessCallback reports a progress message
 * at each stage. Friend lists are built from repeated paged Graph calls, and photo URLs and
 * textures are pooled by Facebook ID; web payment messages and Open Graph posts are also sent from
 * here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using Facebook;
using UnityEngine;

public class FacebookController : MonoSingleton<FacebookController> {
	#region Input value
	/// <summary>
	/// Progress texts passed to OnProcessCallback, in the order the login flow reaches them.
	/// </summary>
	const string message_init = "Entering Stadium";
	const string message_onLoggedIn = "Setting Up Sponsorships";
	const string message_apiCallback = "Checking Player Stats";
	const string message_photoDownloaded = "Changing Jersey";

	/// <summary>
	/// Used as the title of app requests sent by OnSendFacebookRequest.
	/// </summary>
	string strFeedTitle = "Total Football Manager";
	#endregion

	#region Output value
	public string Username;
	public Texture UserTexture;
	public string UserTextureUrl;
	
     #endregion

	public FacebookDelegate login;
	public PrintProcess OnProcessCallback;
	public CompleteProcess OnCompleteCallback;

	public PrintProcess OnTestProcessCallback;
	
	public List<FacebookFriend> installedFriends { get; set; }
	public List<FacebookFriend> invitableFriends { get; set; }
	public Dictionary<string,string> profile { get; set; }
	
	private List<object> scores { get; set; }

	// get photo pool
	public Dictionary<string,string> dictPhotoUrlPool = new Dictionary<string,string>();
	/// <summary>
	/// Downloaded textures keyed by Facebook ID, filled by the photo coroutines and read by
	/// GetPhotoTexture.
	/// </summary>
	public Dictionary<string,Texture> dictPhotoPool = new Dictionary<string,Texture>();
	
	/// <summary>
	/// Counts profile-request retries in APICallback; it is only ever incremented here.
	/// </summary>
	public int nRequestLoginCount = 0;

	/// <summary>
	/// Static, so FB.Init runs at most once per process even if this component is created again.
	/// </summary>
	public static bool IsSetInit = false;

	public FacebookController()
	{
		// Puts "0" placeholders into the profile so lookups work before login; GetPhotoTexture,
		// GetPhotoUrl and OnSendFacebookRequest treat an id of "0" as no user.
		Reset();
	}
		
	public void Reset( ) 
	{
		UserTextureUrl = "0";
		
		this.profile = new Dictionary<string,string>();
		profile[ "id"] = "0";
		profile[ "first_name"] = "0";
		profile[ "email"] = "0";
		profile[ "locale"] = "0";
		profile[ "access_token"] = "0";
		profile[ "pictureurl"] = string.Empty;
	}

	/// <summary>
	/// Passed to FB.Init as the hide-Unity handler: it stops game time while Facebook's UI covers
	/// the game and restores it afterwards.
	/// </summary>
	void OnHideUnity (bool isGameShown) 
	{
        if (isGameShown) 
		{
			Time.timeScale = 1;
		}
		else 
		{
			Time.timeScale = 0;
		}
    }
	
	public void StartFacebookLogin()
	{
		// OnProcessCallback is invoked without a null check, so it must be assigned before login
		// starts.
		OnProcessCallback(message_init);
		
		if(false == IsSetInit)
		{
			IsSetInit = true;
			// SetInit runs as the init callback, so the login steps start only after the SDK is
			// ready.
			FB.Init(SetInit, OnHideUnity);
		}
		else
		{		
			SetInit();
		}
	}

	void SetInit() 
	{
		if (FB.IsLoggedIn) 
		{
			// An existing session skips the login dialog and goes straight to the permission
			// check.
			GetPermisstions();
		}
		else 
		{
			// Asks only for read permissions here; publish_actions is requested separately in
			// PermissionCallback.
			FB.Login("public_profile,email,user_friends", LoginCallback);
		}
	}

	void LoginCallback(FBResult result) 
	{
		// An SDK error stops the flow after showing it; the player must start login again.
		if (null != result && false == string.IsNullOrEmpty(result.Error))
		{
			Util.AddMessageBox(string.Format("[{0}] {1}", result.Error, result.Text), MessageBox.TYPE.OK, null, null);
			return;
		}

		if (false == FB.IsLoggedIn) 
		{
			// Both buttons of this box quit the application.
			Util.AddMessageBox("Cannot login to Facebook. Please check your facebook account & password.", MessageBox.TYPE.OK, Application.Quit, Application.Quit);
		}
		else
		{
			GetPermisstions();
		}
	}

	void GetPermisstions()
	{
		if (true == FB.IsLoggedIn) 
		{
			// The permission list is checked even after a fresh login, because the player may have
			// declined some of the permissions asked for.
			FB.API("/v2.4/me/permissions", HttpMethod.GET, PermissionCallback);
		}
		else
		{
			SetInit();
		}
	}

	/// <summary>
	/// Requires public_profile and email, then publish_actions. If either of the first two is
	/// missing, the player may retry login or quit; if only publish_actions is missing, it is asked for
	/// separately.
	/// </summary>
	void PermissionCallback(FBResult result) 
	{
		if (null != result)
		{
			F1Logger.Logger.Log("[PermissionCallback]" + result.Text);
			F1Logger.Logger.LogWarning("[PermissionCallback]" + result.Error);
		}

		if (true == string.IsNullOrEmpty(result.Error) &&
		    false == string.IsNullOrEmpty(result.Text))
		{
			// The response holds a "data" array with one object per permission, each having
			// "permission" and "status" strings.
			Dictionary<string, object> data = Json.Deserialize(result.Text) as Dictionary<string, object>;
			
			if (true == data.ContainsKey("data") && null != data["data"])
			{
				List<object> permission_data = data["data"] as List<object>;

				bool affirmative_public_profile = false;
				bool affirmative_email = false;
				bool affirmative_publish_actions = false;

				for (int i = 0; i < permission_data.Count ; ++i)
				{
					var json_box  = permission_data[i] as Dictionary<string, object>;
					string permission = (string)json_box["permission"];
					string status = (string)json_box["status"];

					if (false == string.IsNullOrEmpty(permission) &&
					    false == string.IsNullOrEmpty(status))
					{
						// Matching uses Contains, so any status that includes "granted" counts as
						// granted and every other status is skipped.
						if (false == status.Contains("granted"))
						{
							continue;
						}

						// The else-if chain sets at most one flag per entry, checking
						// public_profile before email and publish_actions.
						if (true == permission.Contains("public_profile"))
						{
							affirmative_public_profile = true;
						}
						else if (true == permission.Contains("email"))
						{
							affirmative_email = true;
						}
						else if (true == permission.Contains("publish_actions"))
						{
							affirmative_publish_actions = true;
						}
					}
				}

				// Example: public_profile and email granted but publish_actions declined leads to
				// the third branch, which asks only for publish_actions.
				if (false == affirmative_public_profile || false == affirmative_email)
				{
					Util.AddMessageBox("Cannot acquire facebook permission!!\n Do you want to retry?",
									  MessageBox.TYPE.OK_CANCEL,
									  () => FB.Login("public_profile,email,user_friends", LoginCallback),
									  Application.Quit);
				}
				else if (true == affirmative_publish_actions)
				{
					OnLoggedIn();
				}
				else
				{
					FB.Login("email,publish_actions", OnPublishActions);
				}

				return;
			}
		}

		// 오류 발생
		Debug.LogError("PermissionCallback:Error : " + result.Error);
		// Reached when the response has an error, an empty body or no "data" entry.
		Util.LogoutAndLoadLevelConnectError();
	}

	private void OnPublishActions(FBResult result) 
	{
		if (null != result && false == string.IsNullOrEmpty(result.Error)) 
		{
			// On error the player may go back through SetInit, which rechecks permissions, or
			// quit.
			F1Logger.Logger.LogWarning("[EmailCallback]" + result.Text);
			F1Logger.Logger.LogWarning("[EmailCallback]" + result.Error);
			Util.AddMessageBox("Cannot acquire facebook permission!!\n Do you want to retry?",			
							  MessageBox.TYPE.OK_CANCEL,
							  SetInit,
							  Application.Quit);
		}
		else
		{
			// Login continues even if publish_actions was declined in the dialog, as long as the
			// SDK reports no error.
			OnLoggedIn();
		}
	}

	
	public void OnLoggedIn() 
	{
		OnProcessCallback(message_onLoggedIn);
		F1Logger.Logger.LogWarning("Logged in. ID: " + FB.UserId);
		
		// The handler is removed before it is added, so repeated logins handle each web message
		// only once.
		WebProxy.onMessageFromWeb -= this.OnRequestFromWeb;
		WebProxy.onMessageFromWeb += this.OnRequestFromWeb;
		// redirect=false makes the picture field come back as JSON holding a data URL, which
		// DeserializeJSONProfile reads as picture.data.url.
		FB.API("/v2.4/me?fields=id,first_name,email,locale,picture&redirect=false", HttpMethod.GET, APICallback);
		
	}

	public System.Action<List<string>> OnInstalledFriends;

	public void GetInstalledFriends( System.Action<List<string>> callback ) 
	{
		// Stores the callback that ArrangeFacebookFriends calls once the last page of friends has
		// arrived.
		OnInstalledFriends = callback;

		// The list is emptied before the first page, because every later page is added to it.
		if (null == installedFriends)
		{
			installedFriends = new List<FacebookFriend>();
		}
		else
		{
			installedFriends.Clear();
		}

		// When logged out the list stays empty and the callback never fires.
		if (false == FB.IsLoggedIn) 
		{
			return;
		}

		FB.API("/v2.4/me/friends?limit=25", HttpMethod.GET, InstalledFriendsCallback);
	}

	void InstalledFriendsCallback( FBResult result ) 
	{
		if (null != result)
		{
			if (false == string.IsNullOrEmpty(result.Error)) 
			{
				F1Logger.Logger.LogWarning("[InstalledFriends]" + result.Error);
				Util.AddMessageBox("Cannot get Installed Friends List perfectly!!", MessageBox.TYPE.OK, null, null);
			}
			else
			{	
				// Parsing may request more pages, which come back to this same callback.
				DeserializeJSONFriends(result.Text);
			}
		}
		else
		{
			Util.AddMessageBox("Cannot get Installed Friends List perfectly!!", MessageBox.TYPE.OK, null, null);
		}
	}

	public void GetInvitableFriends() 
	{
		// Emptied before the first page; later pages add to it.
		if (null == invitableFriends)
		{
			invitableFriends = new List<FacebookFriend>();
		}
		else
		{
			invitableFriends.Clear();
		}

		if (false == FB.IsLoggedIn) 
		{
			return;
		}

		FB.API("/v2.4/me/invitable_friends?limit=25", HttpMethod.GET, InvitableFriendsCallback);
	}

	void InvitableFriendsCallback( FBResult result ) 
	{
		if (null != result)
		{
			if (false == string.IsNullOrEmpty(result.Error)) 
			{
				F1Logger.Logger.LogWarning("[InvitableFriends]" + result.Error);
				Util.AddMessageBox("Cannot get Invitable Friends List perfectly!!", MessageBox.TYPE.OK, null, null);
			}
			else
			{	
				DeserializeJSONInvitableFriends(result.Text);
			}
		}
		else
		{
			Util.AddMessageBox("Cannot get Invitable Friends List perfectly!!", MessageBox.TYPE.OK, null, null);
		}
	}
	
	/// <summary>
	/// Builds a relative Graph path. With no size or type the result is
	/// "/v2.4/{id}/picture?redirect=false". With width 50 it is
	/// "/v2.4/{id}/picture?g&amp;width=50&amp;redirect=false".
	/// </summary>
	public string GetPictureURL(string facebookID, int? width = null, int? height = null, string type = null) 
	{
		// Example with height 100 and type "square": the query is "&height=100&type=square", so
		// the result is "/v2.4/{id}/picture?g&height=100&type=square&redirect=false".
		string url = string.Format("/v2.4/{0}/picture", facebookID);
		string query = width != null ? "&width=" + width.ToString() : string.Empty;
		query += height != null ? "&height=" + height.ToString() : string.Empty;
		query += type != null ? "&type=" + type : string.Empty;
		if (query != string.Empty) {
			url += "?g" + query;
		}
		// When no query was added, redirect=false becomes the first parameter, after "?".
		return url + (query != string.Empty ? "&" : "?") + "redirect=false";
	}

	public void DeserializeJSONProfile(string response)
	{
		// Only keys present in the response overwrite the profile, so missing fields keep their
		// earlier values or the "0" placeholders from Reset.
		var data = Json.Deserialize(response) as Dictionary<string, object>;
		
		object firstName;
		if (data.TryGetValue("first_name", out firstName))
		{
			this.profile["first_name"] = (string)firstName;
			F1Logger.Logger.Log(firstName);
		}
		
		object id;
		if (data.TryGetValue("id", out id)) 
		{
			this.profile["id"] = (string)id;
			F1Logger.Logger.Log(id);
		}

		object email;
		if (data.TryGetValue("email", out email)) 
		{
			this.profile["email"] = (string)email;
			F1Logger.Logger.Log(email);
		}
		
		object locale;
		if (data.TryGetValue("locale", out locale)) 
		{
			this.profile["locale"] = (string)locale;
			F1Logger.Logger.Log(locale);
		}
		object access_token;
		if (data.TryGetValue("access_token", out access_token)) 
		{
			this.profile["access_token"] = (string)access_token;
		}
		
		
		object picture;
		if (data.TryGetValue("picture", out picture)) 
		{
			// The picture value is nested as picture.data.url.
			var pictureDir = (Dictionary<string, object>)picture;
			var dataDir = (Dictionary<string, object>)pictureDir["data"];
			var pictureURL = (string)dataDir["url"];
			this.profile["pictureurl"] = pictureURL;
		}
	}
	
	public List<object> DeserializeScores(string response) {
		var scoresDir = Json.Deserialize(response) as Dictionary<string, object>;
		object scoresObj;
		if (scoresDir.TryGetValue("data", out scoresObj)) {
			// Returns the "data" array of a scores response, or an empty list when it has none.
			return (List<object>) scoresObj;
		}
		return new List<object>();
	}
	
	public Dictionary<string, object> DeserializePhoto(string response) {
		var scoresDir = Json.Deserialize(response) as Dictionary<string, object>;
		object photoObj;
		Dictionary<string, object> dicPhoto = new Dictionary<string, object>();
		// Returns the "data" object, or an empty dictionary when the response has none.
		if (scoresDir.TryGetValue("data", out photoObj)) {
			dicPhoto =  (Dictionary<string, object>) photoObj;
		}
		return dicPhoto;
	}

	private void DeserializeJSONInvitableFriends(string response) 
	{
		var dictFacebookResponse = Json.Deserialize(response) as Dictionary<string, object>;

		object obj;
		if (dictFacebookResponse.TryGetValue("data", out obj)) 
		{
			var friendList = (List<object>)obj;
			// Capacity grows by each page's count, since pages are added one after another.
			this.invitableFriends.Capacity += friendList.Count;

			for (int i = 0; i < friendList.Count; ++i) 
			{
				var dataDic = (Dictionary<string, object>) friendList[i];
				object objPic;
				 // A friend without picture.data is not added to the list at all.
				 if (dataDic.TryGetValue("picture", out objPic))
	            {
	                var picDic = (Dictionary<string, object>)objPic;
	                object data;
	                if (picDic.TryGetValue("data", out data))
	                {
	                    var urlDic = (Dictionary<string, object>)data;
	                    FacebookFriend friend = new FacebookFriend {
						facebookID = (string)dataDic["id"], 
	                    name = (string)dataDic["name"],
	                    };

						this.invitableFriends.Add( friend );

	                    // The indexer overwrites, so a friend seen on more than one page keeps the
	                    // last URL.
	                    dictPhotoUrlPool[friend.facebookID] = (string)urlDic["url"];
	                }
	            }
			}
			
			// Handle pakge causing by limit or 25 friends
			object agpDic;
			// Whenever the response has paging cursors, the next page is requested with the
			// "after" cursor, and its result returns through InvitableFriendsCallback into this
			// method.
			if (dictFacebookResponse.TryGetValue("paging", out agpDic))
	        {
	            var cursorDic = (Dictionary<string, object>)agpDic;
	            object temp;
	            if (cursorDic.TryGetValue("cursors", out temp))
	            {
	                var afterDic = (Dictionary<string, object>)temp;
	                string after = (string)afterDic["after"];
	                FB.API("/v2.4/me/invitable_friends?limit=25&after=" + after, HttpMethod.GET,InvitableFriendsCallback);                   
	            }
	        }
		}
	}
	
		
	private void DeserializeJSONFriends(string response) 
	{
		var dictFacebookResponse = Json.Deserialize(response) as Dictionary<string, object>;

		object obj;
		if (dictFacebookResponse.TryGetValue("data", out obj)) 
		{
			var friendList = (List<object>)obj;
			for (int i = 0; i < friendList.Count; ++i) 
			{
				var dataDic = (Dictionary<string, object>) friendList[i];
				FacebookFriend friend = new FacebookFriend {
						facebookID = (string)dataDic["id"], 
	                    name = (string)dataDic["name"],
	                    };
						// Pages are added to installedFriends, which GetInstalledFriends emptied
						// before the first request.
						this.installedFriends.Add( friend );
			}
			
			object agpDic;
			if (dictFacebookResponse.TryGetValue("paging", out agpDic) )
			{
				var cursorDic = (Dictionary<string, object>)agpDic;
				
				object next;
				if (cursorDic.TryGetValue("next", out next))
				{
					var nextUrl = (string)next;
					// Keeps the query part of the absolute "next" URL, for example
					// "limit=25&after=X", and sends it again as a relative path, since FB.API
					// takes Graph paths.
					string[] splitArr = nextUrl.Split(new char[]{'?'}); // next parameter split
					FB.API("/v2.4/me/friends?"+splitArr[1] , HttpMethod.GET, InstalledFriendsCallback); 
					// Returns so ArrangeFacebookFriends runs only after the last page, which has
					// no "next" link.
					return;
				}
			}

			ArrangeFacebookFriends();
		}
	}

	private void ArrangeFacebookFriends()
	{
		// With no installed friends the callback is not called.
		if (this.installedFriends.Count > 0) 
		{
			List<string> none_equip_list = new List<string>();
			for (int index = 0; index < this.installedFriends.Count; ++index) 
			{
				var id = this.installedFriends[index].facebookID;
				none_equip_list.Add(id);
			}

            if (null != this.OnInstalledFriends)
            {
                this.OnInstalledFriends(none_equip_list);
            }
		}
	}

	IEnumerator OnMyPhotoDownStart (string url)
	{
		F1Logger.Logger.Log("OnPhotoDownStart start:"+url);
		WWW www = new WWW(url);
		// Waits for the download to finish before using the result.
		yield return www;

		// The 128x128 DXT1 texture is only a starting point; LoadImageIntoTexture resizes it to
		// the downloaded image.
		Texture2D textFb2 = new Texture2D(128,128,TextureFormat.DXT1, false);
		OnProcessCallback(message_photoDownloaded); 
		www.LoadImageIntoTexture (textFb2);

		// UserTexture is set before OnCompleteCallback so listeners see the new picture.
		UserTexture = textFb2;
		OnCompleteCallback(null);


        // 등록.
        this.dictPhotoPool.Add(this.profile["id"], this.UserTexture);

		// Optional listener, called after the photo has been pooled.
		if(null != OnTestProcessCallback)
			OnTestProcessCallback(null);

	}

	IEnumerator OnPhotoDownStart (string url, string strFacebookID)
	{
		F1Logger.Logger.Log("OnPhotoDownStart start:"+url);
		WWW www = new WWW(url);
		yield return www;

		Texture2D textFb2 = new Texture2D(128,128,TextureFormat.DXT1, false);
		OnProcessCallback(message_photoDownloaded); 
		www.LoadImageIntoTexture (textFb2);

        // 등록.
        if (false == dictPhotoPool.ContainsKey(strFacebookID))
        {
            // The first texture stored for an ID is kept; later downloads for it are dropped.
            this.dictPhotoPool.Add(strFacebookID, textFb2);
        }
	}

	private void APICallback(FBResult result)
	{
		F1Logger.Logger.LogWarning("APICallback");
		// 에러 발생시, 리코넥 처리.
		if (result.Error != null) 
		{
			// Example: the counter starts at 0, so errors one to four each increment it and retry
			// through SetInit; the fifth error finds 4 > 3 and shows the message instead.
			if(nRequestLoginCount > 3)
			{
				Util.AddMessageBox(string.Format("[{0}] {1}", result.Error, result.Text), MessageBox.TYPE.OK, null, null);
			}
			else
			{
				nRequestLoginCount++;
				FbDebug.Error(result.Error);
				SetInit();
			}
		} 
		else 
		{
			F1Logger.Logger.Log(result.Text);
			DeserializeJSONProfile(result.Text);
			
			// Username is set after parsing, so it holds the placeholder "0" if the response had
			// no first_name.
			Username = profile["first_name"];
			
			OnProcessCallback(message_apiCallback); 
			string pictureURL = profile["pictureurl"];
			// The string overload of StartCoroutine passes pictureURL as the coroutine's single
			// argument.
			StartCoroutine( "OnMyPhotoDownStart", pictureURL);
		}
	}

	public void OnSendFacebookRequest(string strID, string message, FacebookDelegate FBCallback)
	{
		if (false == FB.IsLoggedIn)
			return;
		
		// An id of "0" is the Reset placeholder, meaning no user.
		if(strID == "0" || string.IsNullOrEmpty(strID))
			return;
		
		var to 		= new[] {strID};
		
		var targetArray= new List<string>();
		string str_temp = string.Empty;
		// Collects every installed friend except the recipient.
		for(int i = 0; i < this.installedFriends.Count; ++i)
		{
			str_temp = this.installedFriends[i].facebookID;
			
			if(strID != str_temp)
			{
				targetArray.Add(str_temp);				
			}
		}
		
		// Sends the request to strID alone, with the other installed friends passed in the
		// exclude-ids position.
		FB.AppRequest(
			message,
			to,
			null,
			targetArray.ToArray(),
			null,
			string.Empty,
			strFeedTitle, FBCallback
			);		
	}
	

	void OnRequestFromWeb(string message)
	{
		FbDebug.Log("[FacebookController] OnMessageFromWeb =>" + message);

		string paymentToken = "#pay#";
		// Only messages starting with "#pay#" are handled; the rest of the message is JSON
		// describing the purchase.
		if(message.StartsWith(paymentToken))
		{
			try
			{
				string jsonMessage = message.Substring(paymentToken.Length);
				
				Dictionary<string, object> dicObject = Json.Deserialize(jsonMessage) as Dictionary<string, object>;
				
				FbDebug.Log("[FacebookController] Pay =>" + jsonMessage);
				
				object product 			 = null;
				object action 			 = "purchaseitem";
				object quantity		 = 1;
				object quantityMin	= null;
				object quantityMax = null;
				object requestId	= null;
				object pricepointId = null;
				object testCurrency = null;
				
				dicObject.TryGetValue("product", 		out product);
				dicObject.TryGetValue("action", 	out action);
				// A missing quantity comes back null from TryGetValue and is sent as 1 below.
				dicObject.TryGetValue("quantity", 	out quantity);
				dicObject.TryGetValue("requestId", 	out requestId);
				dicObject.TryGetValue("pricepointId", 	out pricepointId);
				dicObject.TryGetValue("testCurrency", 	out testCurrency);
				
				int? minObje=null;
				if(dicObject.TryGetValue("quantityMin", 	out quantityMin))
				{
					minObje = (int?) quantityMin;
				}
				int? maxObj=null;
				if(dicObject.TryGetValue("quantityMax", 	out quantityMax))
				{
					maxObj = (int?) quantityMax;
				}
				
				FB.Canvas.Pay(
					(string) product,
					(string) action,
					quantity==null?1:(int) quantity,
					minObje,
					maxObj,
					(string) requestId,
					(string) pricepointId,
					(string) testCurrency,
					this.OnResponseBuy);
			}
			catch(System.Exception e)
			{
				// Any parse or cast failure is logged here and no payment is started.
				FbDebug.Log(e.Message);
				FbDebug.Log(e.StackTrace);
			}
		}
	}
	
	void OnResponseBuy(FBResult result)
	{
		F1Logger.Logger.Log("[FacebookController] OnResponse =>"+ result);
	}
	
	public void GetPhotoTexture(string strFacebookID, out Texture texPhoto)
	{
		// An id of "0" returns a new empty Texture, an unknown id returns null, and a known id
		// returns the pooled texture.
		texPhoto = new Texture();
		
		if(strFacebookID == "0")
		{
			return;
		}

        if (false == this.dictPhotoPool.TryGetValue(strFacebookID, out texPhoto))
        {
            texPhoto = null;
        }
	}

	public void GetPhotoUrl(string strFacebookID, out string strUrl)
	{
		// An id of "0" gives an empty string, an unknown id gives null.
		strUrl = string.Empty;
		
		if(strFacebookID == "0")
		{
			return;
		}

        if (false == this.dictPhotoUrlPool.TryGetValue(strFacebookID, out strUrl))
        {
            strUrl = null;
        }
	}

	/// <summary>
	/// OpenGraph API
	/// </summary>
    private void OpenGraphResult(FBResult r)
    {
		if(false == string.IsNullOrEmpty(r.Error))
		{			
			F1Logger.Logger.LogError("OpenGraphResult - Error : " + r.Error);
		}
		else
		{
			F1Logger.Logger.Log("OpenGraphResult : " + r.Text);
		}
    }

	private string GetAddress(string strGraphName)
	{
		if(null == strGraphName)
			return string.Empty;

		string label = FBSettings.AppLabel;
		string address = string.Empty;

		// Each known app label picks its own base address; any other label leaves the base empty,
		// so the result is just strGraphName.
		if(label == "ffstudio-dev")
		{
			address = "https://f1-dev.example/~devuser1/dlc/opengraph/php/dev/";
		}
		else if(label == "tdpneowiz")
		{
			address = "https://f1-dev.example/~devuser2/TDP/dlc/opengraph/php/projectF1/";
		}
		else if(label == "tfmthailand")
		{
            address = "https://devtfm.example/client/dlc/opengraph/php/tfmthailand/";
		}
		else if(label == "playtotalfootball [thailand_live]")
		{
			address = "https://client.gamelive.example/fb/dlc/opengraph/php/playtotalfootball/";
		}

		return address+strGraphName;
	}

	public void AppointedOpenGraph(string strTeamName)
	{
		if(FB.IsLoggedIn)
		{
			Dictionary<string,string> setQuery = new Dictionary<string, string>();
			string address = GetAddress("appoint_graph.php");
			if(address == string.Empty)
				return;

			// The object URL is sent under "club_name" and the team name under "teamname".
			setQuery["club_name"] = address;
			setQuery["teamname"] = strTeamName;

			string app_label = FBSettings.AppLabel;
			// The live label is mapped to its shorter namespace before the action path is built.
			if(app_label == "playtotalfootball [thailand_live]")
				app_label = "playtotalfootball";

            FB.API("/v2.4/me/"+app_label+":appoint",HttpMethod.POST,OpenGraphResult,setQuery);
		}
	}

	public void UseOpenGraph(string actionType, string objectType, System.Action< Dictionary<string, string> > _cbSetQuery = null)
	{
		if(FB.IsLoggedIn)
		{
			// Example: actionType "Win Match" and objectType "Big Trophy" give
			// "win_match_big_trophy.php", the query key "big_trophy", and the path
			// "/v2.4/me/{label}:win_match".
			actionType = actionType.ToLower().Replace(' ', '_');
			objectType = objectType.ToLower().Replace(' ', '_');
			string strPhp = string.Format("{0}_{1}.php", actionType, objectType);

			string address = GetAddress(strPhp);
			if(address == string.Empty)
				return;
			
			Dictionary<string,string> setQuery = new Dictionary<string, string>();
			setQuery[ objectType.ToLower() ] = address;

			// The callback runs after the object URL is set, so it can add fields or replace that
			// entry.
			if( null != _cbSetQuery )
				_cbSetQuery( setQuery );

			string app_label = FBSettings.AppLabel;
			if(app_label == "playtotalfootball [thailand_live]")
				app_label = "playtotalfootball";
			
            FB.API("/v2.4/me/"+ app_label + ":" + actionType.ToLower(),HttpMethod.POST,OpenGraphResult, setQuery);
		}
	}
	
	public void ArrangedOpenGraph(string strFriendTeamName)
	{
		if(FB.IsLoggedIn)
		{
			Dictionary<string,string> setQuery = new Dictionary<string, string>();
			setQuery["friendly_match"] = "https://f1-dev.example/~devuser1/dlc/opengraph/php/arranged_graph.php";
			setQuery["name"] = strFriendTeamName;
			
			// Here the app label is used unchanged, without the live-label mapping done by the
			// other Open Graph methods.
			string app_label = FBSettings.AppLabel;
			
            FB.API("/v2.4/me/"+ app_label + ":arranged",HttpMethod.POST,OpenGraphResult, setQuery);
		}
	}

	public void TrainingOpenGraph()
	{
		
	}

	/// <summary>
	/// Both delegates take a single message string; OnCompleteCallback is called with null.
	/// </summary>
	public delegate void CompleteProcess(string message);
	public delegate void PrintProcess(string message);
}
