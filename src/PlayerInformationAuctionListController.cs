/*
 * Opens and closes a dropdown of auction, trade-market and sell buttons for the player shown on
 * the info screen. A mouse press that hits none of its three named buttons closes it. The two sell
 * handlers read the player from the scene's PlayerInformation_ContractController and apply the
 * same formation-position check. They then switch to the Trade scene with the auction or trade
 * type.
 */
using UnityEngine;

public class PlayerInformationAuctionListController : MonoBehaviour {

	public	GameObject	AuctionButtonList;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Only reacts on the frame the left button goes down while the list is shown.
        if (Input.GetMouseButtonDown(0) && AuctionButtonList.activeSelf)
        {
            bool bIsRaycast = false;
            // Casts through everything under the pointer via the UI camera, so a button behind
            // another collider still counts as hit.
            RaycastHit[] hits = Physics.RaycastAll(UICamera.currentCamera.ScreenPointToRay(Input.mousePosition));
            for (int i = 0; i < hits.Length; ++i)
            {
                // Buttons are matched by exact GameObject name; renaming one makes presses on it
                // close the list.
                if (hits[i].collider.gameObject.name == "0_Button_Auction" || hits[i].collider.gameObject.name == "1_Button_TradeMarket" || hits[i].collider.gameObject.name == "2_Button_SellPlayer")
                {
                    bIsRaycast = true;
                    break;
                }
            }

            if (!bIsRaycast)
            {
                AuctionButtonList.SetActive(false);
            }
        }
	}

	private	void	OnClick()
	{
		if(!AuctionButtonList.activeSelf) 
		{
			AuctionButtonList.SetActive(true);
		}
		else
		{
			AuctionButtonList.SetActive(false);
		}
	}

	private	void	OnClickSellPlayerAuction()
	{
		Debug.Log ("[PlayerInformationAuctionListController::OnClickSellPlayerAuction] start");

		PlayerInformation_ContractController	controller = FindObjectOfType(typeof(PlayerInformation_ContractController)) as PlayerInformation_ContractController;
		if(controller != null) 
		{
			UserInfo ui = Singleton<UserManager>.UniqueInstance.UserInfo;
			TeamInfo ti	= Singleton<UserManager>.UniqueInstance.TeamInfo;
			// Position of the player in the current formation and in its original copy; the
			// branches below treat -1 as a separate case.
			int	nPos = ti.m_aFormation[ui.nCurrentFormationNum].GetPlayerPosBySrl(controller.pInfo.nPlayerSrl);
			int nOriginPos = ti.m_aOriginFormation[ui.nCurrentFormationNum].GetPlayerPosBySrl(controller.pInfo.nPlayerSrl);
			// Outcomes: current -1 with original not -1 shows 70000101 and stops; both -1 goes
			// ahead; any other position below 33 (e.g. 5) shows 70000102 and stops; 33 or above
			// (e.g. 40) goes ahead.
			if(nPos == -1 && nPos != nOriginPos) 
			{
				Util.AddMessageBox (70000101, MessageBox.TYPE.OK);
				return;
			}
			else if(nPos == -1 && nPos == nOriginPos)
			{
			}
			else if(nPos < 33) 
			{
				Util.AddMessageBox (70000102, MessageBox.TYPE.OK);
				return;
			}

			// Stores the auction type, BUY subtype and the player's serial, then requests the
			// Trade scene.
			Singleton<MarketManager>.UniqueInstance.SetTradeSceneInfo(TradeUIController.E_TYPE.AUCTION, TradeUIController.E_SUBTYPE.BUY,controller.pInfo.nPlayerSrl);
			UtilObject.UniqueInstance.CheckChangeInformation("Trade");
		} 
		else 
		{
			Debug.LogError("[PlayerInformationAuctionListController::OnClickSellPlayerAuction] controller is null");
		}
	}
	private	void	OnClickSellPlayerTrade()
	{
		Debug.Log ("[PlayerInformationAuctionListController::OnClickSellPlayerTrade] start");

		PlayerInformation_ContractController	controller = FindObjectOfType(typeof(PlayerInformation_ContractController)) as PlayerInformation_ContractController;
		if(controller != null) 
		{
			UserInfo ui = Singleton<UserManager>.UniqueInstance.UserInfo;
			TeamInfo ti	= Singleton<UserManager>.UniqueInstance.TeamInfo;
			// Same position rules as the auction handler; only the market type passed on differs.
			int	nPos = ti.m_aFormation[ui.nCurrentFormationNum].GetPlayerPosBySrl(controller.pInfo.nPlayerSrl);
			int nOriginPos = ti.m_aOriginFormation[ui.nCurrentFormationNum].GetPlayerPosBySrl(controller.pInfo.nPlayerSrl);
			if(nPos == -1 && nPos != nOriginPos) 
			{
				Util.AddMessageBox (70000101, MessageBox.TYPE.OK);
				return;
			}
			else if(nPos == -1 && nPos == nOriginPos)
			{
			}
			else if(nPos < 33)
			{
				Util.AddMessageBox (70000102, MessageBox.TYPE.OK);
				return;
			}

			Singleton<MarketManager>.UniqueInstance.SetTradeSceneInfo(TradeUIController.E_TYPE.TRADE, TradeUIController.E_SUBTYPE.BUY, controller.pInfo.nPlayerSrl);
			UtilObject.UniqueInstance.CheckChangeInformation("Trade");
		} 
		else 
		{
			Debug.LogError("[PlayerInformationAuctionListController::OnClickSellPlayerTrade] controller is null");
		}
	}
}
