/*
 * Sets up the mobile platform managers and routes their events into this object's fields and
 * handlers. Awake initializes FFMobileManager, subscribes to pause, resume and memory events, and
 * seeds sUUID. Start requests the provider name, the Google ID and remote notification
 * registration, and the callbacks store each result in a public field. InitPurchase must be called
 * with product IDs before purchase events are handled. A successful purchase is posted to a
 * verification URL, and consumeID carries the bought item from OnBuyItem to OnVerify, whose reply
 * leads to an error box or a CI_CheckBuyCash packet.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using MiniJSON;


///<summary>
/// 이름에 Mobile 들어가 있는 매니저들을 초기화하는 Init 역할을 담당한다.
///</summary>
public class FFMobileInterface : MonoSingleton<FFMobileInterface>
{
	#region member variables
	/// <summary>
	/// Push notification token string, filled in by OnNotificationRegistered; it stays empty until
	/// that event fires.
	/// </summary>
	public string deviceID = string.Empty;
	public string providerName = string.Empty;
	public string googleID = string.Empty;
	public string sUUID = string.Empty;
	
	/// <summary>
	/// Item ID of the purchase waiting for verification: set in OnBuyItem on success, then consumed
	/// and reset in OnVerify.
	/// </summary>
	string 		consumeID = string.Empty;
	#endregion
	
	
	#region init
	private void Awake()
	{
		//////////////////////////////////////////////////////////////////////////
		// Initialize the instances of mobile interface manager
		FFMobileManager.UniqueInstance.Initialize();
		
		//////////////////////////////////////////////////////////////////////////
		// Add event handlers
		FFMobileManager.UniqueInstance.AddEventListener( "OnPause",  OnPause );
		FFMobileManager.UniqueInstance.AddEventListener( "OnResume", OnResume );
		FFMobileManager.UniqueInstance.AddEventListener( "OnMemoryWarning", OnMemoryWarning );

		// Starts as Unity's device identifier; OnResultUUID may later overwrite it.
		sUUID =  SystemInfo.deviceUniqueIdentifier;
	}
	
	
	private void Start()
	{
		//////////////////////////////////////////////////////////////////////////
		// Initialize provider
		FFMobileManager.UniqueInstance.GetProvider();
		FFMobileManager.UniqueInstance.AddEventListener( "OnProviderCallback" , OnProviderCallback );
		
		//////////////////////////////////////////////////////////////////////////
		// Initialize Google ID
		FFMobileManager.UniqueInstance.GetGoogleID();
		FFMobileManager.UniqueInstance.AddEventListener( "OnGoogleIDCallback" , OnGoogleIDCallback );
		
		//////////////////////////////////////////////////////////////////////////
		// Register for remote notification
		FFNotificationController.UniqueInstance.RegisterForRemoteNotifications();
		FFNotificationController.UniqueInstance.AddEventListener( "OnNotificationRegistered", OnNotificationRegistered );
	}


    /// <summary>
    /// Hands the product IDs to FFPurchaseController and subscribes the buy, buy-failed and
    /// restore-failed handlers, so purchase results reach this object only after this call.
    /// </summary>
    public void InitPurchase(List<string> itemIDs)
    {
        FFPurchaseController.UniqueInstance.Initialize(itemIDs);
        FFPurchaseController.UniqueInstance.AddEventListener("OnBuyItem", OnBuyItem);
        FFPurchaseController.UniqueInstance.AddEventListener("OnBuyFailed", OnBuyFailed);
        FFPurchaseController.UniqueInstance.AddEventListener("OnRestoreFailed", OnRestoreFailed);
    }
	#endregion
	
	
	#region Mobile Event Handling
	private void OnPause()
	{
	}
	
	
	private void OnResume()
	{
	}
	
	
	private void OnMemoryWarning()
	{
	}
    #endregion

    public void request_iOS_UUID()
    {
        FFMobileManager.OnGetiOSUUID();
    }

    /// <summary>
    /// Replaces sUUID with whatever string is passed in.
    /// </summary>
    public void OnResultUUID(string e)
    {
        sUUID = e;

    }
	#region Provider Event Handling
	private void OnProviderCallback( FFEvent e )
	{
		// The `as` cast leaves providerName null if the event data is not a string.
		providerName = e.Data as string;
        FFNotificationController.UniqueInstance.RemoveEventListener("OnProviderCallback", OnProviderCallback);
	}
	#endregion
	
	
	#region Google ID Event Handling
	private void OnGoogleIDCallback( FFEvent e )
	{
		// The `as` cast leaves googleID null if the event data is not a string.
		googleID = e.Data as string;
        FFNotificationController.UniqueInstance.RemoveEventListener("OnGoogleIDCallback", OnGoogleIDCallback);
	}
	#endregion
		
	
	#region Purchase Related Event Handling
    private void OnBuyItem(FFEvent e)
    {
        FFPurchaseResponse response = e.Data as FFPurchaseResponse;

        // A response code of 0 is the only success case; any other value hides the loading effect
        // and logs the error without verifying.
        switch (response.response)
        {
            case 0:
                {
                    // Remembered so OnVerify can consume this item once the server replies.
                    consumeID = response.itemID;

                    // Sends the store signature and receipt together with the user's CSN, Facebook
                    // ID, Google ID and client IP for server-side verification.
                    WWWForm form = new WWWForm();
                    form.AddField("signature", response.signature);
                    form.AddField("jsondata", response.receipt);
                    form.AddField("csn", string.Format("{0}", Singleton<UserManager>.UniqueInstance.UserInfo.CSN));
                    form.AddField("facebookid", MonoSingleton<FacebookController>.UniqueInstance.profile["id"]);
                    form.AddField("googleid", this.googleID);
                    form.AddField("clientip", MonoSingleton<FFTDPManager>.UniqueInstance.GetIpAddress());

                    NetAPI.Call(Config.mobileGoogleVerifyUrl, form, this.gameObject, OnVerify);
                }
                break;

            default:
                Util.DeleteLoadingEffect();
                Debug.LogError("OnBuyItem Error : " + response.error);
                break;
        }
    }

    private void OnVerify(WWW www)
    {
        // Consumes the remembered item and then clears it, so a later reply with no new purchase
        // consumes nothing.
        if (consumeID != string.Empty)
        {
            FFPurchaseController.UniqueInstance.Consume(consumeID);
        }

        consumeID = string.Empty;

        Util.DeleteLoadingEffect();

        /* verification started */
        //deserialize
        IDictionary json = Json.Deserialize(www.text) as IDictionary;
        // Deserialize returns something other than a dictionary when the reply is not a JSON
        // object, and the user then gets a generic payment error box.
        if (json == null)
        {
            Util.AddMessageBox("Payment Call Error", MessageBox.TYPE.OK, Util.LoadLevelConnectError, null, null);
            return;
        }

        if (json["returncode"] == null)
        {
            Util.AddMessageBox("Payment Call Error in Code", MessageBox.TYPE.OK, Util.LoadLevelConnectError, null, null);
            return;
        }

        // Converting to string lets both a numeric 0 and the string "0" count as success.
        string code = Convert.ToString(json["returncode"]);

        if (code != "0")
        {
            Debug.Log(json["returnmessage"]);

            if (json["returnmessage"] == null)
            {
                Util.AddMessageBox("Payment Call Error in Message", MessageBox.TYPE.OK, Util.LoadLevelConnectError, null, null);
                return;
            }
            else
            {
                string msg = Convert.ToString(json["returnmessage"]);
                Util.AddMessageBox(msg, MessageBox.TYPE.OK, Util.LoadLevelConnectError, null, null);
            }
        }
        else
        {
            // On success the client asks the game server to recheck cash purchases and marks the
            // first top-up as finished.
            NetworkModule.OutPacket request = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_CheckBuyCash);
            MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(request, Protocol.EINTERCLIENT.NUM_IC);

            //first topup
            Singleton<ShopManager>.UniqueInstance.FinishFirstTimeTopUp();
        }
    }

    /// <summary>
    /// Store failures are shown in a native dialog using the error text from the response.
    /// </summary>
    private void OnBuyFailed(FFEvent e)
    {
        FFPurchaseResponse response = e.Data as FFPurchaseResponse;

        FFMobileManager.ShowMessageDialog("Fail", response.error);
    }

    private void OnRestoreFailed(FFEvent e)
    {
        FFPurchaseResponse response = e.Data as FFPurchaseResponse;

        FFMobileManager.ShowMessageDialog("Fail", response.error);
    }
	#endregion
	
	
	#region Remote Notification Event Handling
	private void OnNotificationRegistered( FFEvent e )
	{
		FFDeviceToken deviceToken = e.Data as FFDeviceToken;
		// Keeps the token string for later use; the listener is then removed so the handler runs
		// only once.
		deviceID = deviceToken.TokenString;
        FFNotificationController.UniqueInstance.RemoveEventListener("OnNotificationRegistered", OnNotificationRegistered);
	}
	#endregion

    /// <summary>
    /// Only messages beginning with the header trigger a request, e.g. "#checkPayment#42" sends
    /// CI_CheckBuyCash while "checkPayment" is ignored.
    /// </summary>
    public void OnCheckBuyCash(string message)
    {
        string withHeaderMsg = "#checkPayment#";

        if (!message.StartsWith(withHeaderMsg))
            return;

        NetworkModule.OutPacket request = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_CheckBuyCash);
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(request, Protocol.EINTERCLIENT.NUM_IC);
    }

    /// <summary>
    /// Same header check as OnCheckBuyCash, but for "#checkRedeem#" and the CI_CheckRedeem packet.
    /// </summary>
    public void OnCheckRedeem(string message)
    {
        string withHeaderMsg = "#checkRedeem#";

        if (!message.StartsWith(withHeaderMsg))
            return;

        NetworkModule.OutPacket request = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_CheckRedeem);
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(request, Protocol.EINTERCLIENT.NUM_IC);
    }
}
