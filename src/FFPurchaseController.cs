/*
 * Singleton wrapper for in-app billing: Initialize sends the product list and public key to the
 * native activity, whose reply to OnPurchaseInitialized enables purchasing. BuyItem and
 * RestorePurchases answer with failure events until that happens; after it, native replies arrive
 * as '|'-separated strings in OnBuyItem and OnQueryInventory, are parsed into FFPurchaseResponse
 * objects and dispatched as OnBuyItem events, so restored and new purchases reach listeners
 * through the same event.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FFPurchaseController : FFEventDispatcher
{
	public const string METHOD_PURCHASE_INITIALIZED = "OnPurchaseInitialized";
	public const string METHOD_BUY_ITEM = "OnBuyItem";
	public const string METHOD_QUERY_INVENTORY = "OnQueryInventory";
	public const string METHOD_QUERY_INVENTORY_FINISHED = "OnQueryInventoryFinished";
	public const string METHOD_BUY_FAILED = "OnBuyFailed";
	public const string METHOD_RESTORE_FAILED = "OnRestoreFailed";
	
	/**
     * This instance lets you manage FFPurchaseController from anywhere in your code.
     */
    private static FFPurchaseController instance;
	bool m_bIsWaitingLoadResult;
	/// <summary>
	/// Set only when the initialization reply reports status 0; gates BuyItem and RestorePurchases.
	/// </summary>
	bool m_bIsInAppPurchasesEnabled;
	
	public static FFPurchaseController UniqueInstance
	{
	    get
	    {
	        if (instance == null)
	        {
	            instance = GameObject.FindObjectOfType(typeof(FFPurchaseController)) as FFPurchaseController;
	
	            if (instance == null)
	            {
	                instance = new GameObject(typeof(FFPurchaseController).ToString(), typeof(FFPurchaseController)).GetComponent<FFPurchaseController>();
	                
					Util.AddDontDestroyOnLoadObject(instance.gameObject);
	            }	
	        }
	
	        return instance;
	    }
	}
	
	public void Initialize(List<string> itemIDs)
	{
		// Without a public key nothing is sent, so purchasing stays disabled.
		if(FFMobileSettings.Instance.GooglePublicKey != null)
		{
			string productIDs = string.Empty;
			
			// Joins ids with commas, e.g. [a, b] gives "a,b"; a null or empty list falls back to
			// the built-in list below.
			if(itemIDs != null && itemIDs.Count != 0)
			{
				for (int i = 0; i < itemIDs.Count; i++)
				{
					if(i != 0)
						productIDs += ",";
					
					productIDs += itemIDs[i];
				}
			} else
			{
				productIDs = "tfm_001.99, tfm_002.99, tfm_004.99, tfm_009.99, tfm_019.99, tfm_029.99, tfm_049.99, tfm_099.99";
			}			
			
			FFMobileManager.CallActivityFunction("InitPurchase", new object[] { productIDs, FFMobileSettings.Instance.GooglePublicKey, true});
		}
	}

	void OnPurchaseInitialized(string data)
	{		
		// The first field is a status code; 0 enables purchases, any other value leaves them
		// disabled.
		string[] array = data.Split('|');
		
		if(array[0] == "0")
		{
			m_bIsInAppPurchasesEnabled = true;			
		}
	}
	
	public void BuyItem(string productID, string developerPayload = "")
	{
		if(!m_bIsInAppPurchasesEnabled)
		{
			SendTransactionFailEvent(productID, "In App Purchases Disabled");
			return;
		}

		Util.LoadingEffect(0.0f);
		
		FFMobileManager.CallActivityFunction("BuyItem", new object[] { productID, developerPayload});
	}

	public void OnBuyItem(string array)
	{
		// Fields are status and message, then on status 0 receipt, signature, product id and
		// purchase state; on failure the message is copied into error.
		string[] data = array.Split('|');
		
		FFPurchaseResponse response = new FFPurchaseResponse ();
		
		response.response = System.Convert.ToInt32(data[0]);	//response
		response.message = data[1];
		
		if (response.response == 0) {
			response.receipt = data[2];	//purchaseData
			response.signature = data[3];	//signature
			response.itemID = data[4];	//productId
			response.purchaseState = data[5];	//purchaseState
		} else {
			response.error = data[1];
		}
		
		Dispatch(METHOD_BUY_ITEM, response);
	}
	
	public void Consume(string productID)
	{
		FFMobileManager.CallActivityFunction("Consume", new object[] { productID});
	}
	
	//consume 하지 않기로 함. 
	public void OnConsume(string array) {
	}
	
	public void OnQueryInventory(string array)
	{
		string[] data = array.Split('|');
		
		// Entries come in groups of four fields (receipt, signature, product id, state); e.g. 9
		// fields yield 2 entries and the leftover field is ignored. Only entries whose state is
		// "2" are dispatched.
		for (int i = 0; i < data.Length / 4; i++ )
		{
			int offset = i * 4;
			if(data[offset+3] == "2")
			{
				FFPurchaseResponse response = new FFPurchaseResponse ();
		
				response.receipt = data[offset+0];	//purchaseData
				response.signature = data[offset+1];	//signature
				response.itemID = data[offset+2];	//productId
				response.purchaseState = data[offset+3];	//purchaseState
				
				Dispatch(METHOD_BUY_ITEM, response);
			}
		}
	}
	
	public void OnQueryInventoryFinished(string array)
	{
	}
	
	public void OnRestoreTransactionFailed(string array)
	{
	}
	
	public void RestorePurchases()
	{
		// Fails immediately when billing never initialized, so no inventory query is sent.
		if(!m_bIsInAppPurchasesEnabled)
		{
			Dispatch(METHOD_RESTORE_FAILED);
			return;
		}
		
		FFMobileManager.CallActivityFunction("QueryInventory", new object[] { });
	}
	
	private void SendTransactionFailEvent(string itemID, string error)
	{
		FFPurchaseResponse dataToSend = new FFPurchaseResponse();
        dataToSend.itemID = itemID;
        dataToSend.error = error;
        Dispatch(METHOD_BUY_FAILED, dataToSend);
	}
}
