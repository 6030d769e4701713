/*
 * Request runs three checks in order: the serial must belong to the user's team, adding 30 days
 * must not push the remaining contract past 90 days, and the user's points must cover the cheapest
 * of the three contract prices. Any failed check destroys the popup, and the low-points case also
 * offers a jump to the shop's money tab. Each day button shows a loading effect and subscribes to
 * the packet handler's player-update event. When the update for the stored serial arrives, the
 * popup is hidden and OnUpdatePlayer receives the serial.
 */
using UnityEngine;

public class MoContractPopup : MoInstancingPopup<MoContractPopup>
{
	#region interface
	public System.Action<long> OnUpdatePlayer;
	private long playerSerial = 0;

	public void Request( long serial )
	{

		playerSerial = serial;
		UserManager userManager = Singleton<UserManager>.UniqueInstance;
		UserInfo myInfo = userManager.UserInfo;
		PlayerInfo contractTarget = userManager.TeamInfo.GetPlayerBySrl(serial);
		
		// contract 대상이 user player 가 아닌지 체크
		if ( contractTarget == null )
		{
			Debug.LogError("Contract can be done for user players");
			Destroy (gameObject);
			return;
		}
		
		// too long remaining days to contract
		// 데이터 상수
		int contractDayIfUse30days = 30;

		// Example: 65 remaining days plus 30 gives 95, which is above 90, so the popup closes; 60
		// plus 30 gives exactly 90, which passes.
		if( contractTarget.GetRemainContractDay() + contractDayIfUse30days > 90 )
		{
			Debug.LogError("Too long remaining days to contract");
			Destroy (gameObject);
			return;
		}
		
		// 돈 체크
		// contractPrice 계산
		int remainday, costpoint, costcash;
		// Only the returned totals are used; each call overwrites the out values.
		int cost30 = contractTarget.GetContractPrice(Constant.CONTRACT_TYPE.CONTRACT_TYPE_30, out remainday, out costpoint, out costcash);
		int cost60 = contractTarget.GetContractPrice(Constant.CONTRACT_TYPE.CONTRACT_TYPE_60, out remainday, out costpoint, out costcash);
		int cost90 = contractTarget.GetContractPrice(Constant.CONTRACT_TYPE.CONTRACT_TYPE_90, out remainday, out costpoint, out costcash);

		// The check uses the lowest of the three totals, so the popup opens if any length is
		// affordable; costs of 300, 550 and 800 need at least 300 points.
		int cheapCost = Mathf.Min(new int[]{cost30, cost60, cost90});
						
		if( myInfo.Point >= cheapCost )
		{
			// pass
		}
		else
		{
			Util.AddMessageBoxWithImg(120113, "point6", MessageBox.TYPE.OK_CANCEL, _OnGotoShopPage, null); 
			Destroy (gameObject);
			return;
		}

		PlayerInformation_ContractPopupSetter contractPopupSetter = GetComponent<PlayerInformation_ContractPopupSetter>();
		contractPopupSetter.gameObject.SetActive(true);
		contractPopupSetter.UpdateUI(contractTarget);	
	}
	
	/// <summary>
	/// Callbacks accumulate with +=, and the method returns this so it can be chained after
	/// Create().
	/// </summary>
	public MoContractPopup OnCallback( System.Action<long> callback )
	{
		OnUpdatePlayer += callback;
		return this;
	}
	#endregion
	
	
	//=======================================================
	// 30 days
	void On30Day()
	{
		_OnOk();
	}
	
	// 60 days
	void On60Day()
	{
		_OnOk();
	}
	
	// 90 days
	void On90Day()
	{
		_OnOk();
	}
	
	void OnClosePopup()
	{
		// Deactivating runs the inherited OnDisable, which destroys the popup.
		gameObject.SetActive(false);
	}
	
	void _OnOk()
	{
		Util.LoadingEffect();
		Singleton<PacketHandler>.UniqueInstance.OnUpdatePlayerAction += _OnUpdatePlayer;
	}

	void _OnUpdatePlayer(long serial)
	{
		// An update for a different player is logged, and the handler is subscribed again so it
		// keeps waiting for playerSerial.
		if( serial != playerSerial ){
			Debug.Log (serial);
			Singleton<PacketHandler>.UniqueInstance.OnUpdatePlayerAction += _OnUpdatePlayer;
			return;
		}
		
        Util.DeleteLoadingEffect();
		// Deactivating runs the inherited OnDisable, which queues destruction for the end of the
		// frame, so the callbacks below still run on this instance.
		gameObject.SetActive(false);

		if( OnUpdatePlayer != null )
			OnUpdatePlayer(serial);
	}
	
	//=============================================
	// functions concerned with popup
	static void _OnGotoShopPage()
	{
		// The money tab is preselected before switching to the shop.
		ShopManager pShopManager = Singleton<ShopManager>.UniqueInstance;
		pShopManager.eSelectTab = ShopUIController.E_TAB_TYPE_DETAIL.MONEY;

		UtilObject pUtilObject = UtilObject.UniqueInstance;
		pUtilObject.CheckChangeInformation("Shop");
	}
}
