/*
 * Runs the owned jersey or emblem list in the club popup: paging, the current selection, the large
 * preview and the save and cancel buttons. InitShopItem loads the owned ids, sets the page count
 * and selects the first id. A page change rebuilds the visible slots and applies the selection
 * again. OnClickInventoryButton works out which item is equipped in the edited slot and which in
 * the other jersey slot. It stores the second one in nAnotherEquipID, which the slots and
 * ClubPopup's save packet read.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Protocol;

public class ClubUIJerseyMyInventory : MonoBehaviour
{
    public PageUIController pageController;
    public ClubUIJerseyInventoryItem[] aInventoryItem;
    public UILabel label_selectJersey;
    public UITexture tex_selectJersey;
	public GameObject goSaveButton;
	public GameObject goCancelButton;
	public Constant.CLUBPOPUP eNowPopup;

	/// <summary>
	/// Holds the other jersey slot's equipped id; the emblem popup sets it to 0.
	/// </summary>
	public int		nAnotherEquipID = 0;

	private ShopUIController.E_TAB_TYPE_DETAIL tabType;
	/// <summary>
	/// A value of 0 means nothing is selected, and UpdateShowWindow then hides the preview.
	/// </summary>
	public int nSelectJerseyId;
    static int ITEM_COUNT_PER_PAGE = 6;
    public UILabel labelEquip;
	/// <summary>
	/// Stays false while InitShopItem runs, so the first selection cannot switch on the save
	/// button.
	/// </summary>
	bool bStart = false;

    List<int> aMyJerseyIdList = new List<int> ();

	//	초기화

	public void		InitShopItem(ShopUIController.E_TAB_TYPE_DETAIL _type, Constant.CLUBPOPUP _ePopupType)
    {
        Debug.Log("[ShopUIJerseyMyInventory::InitJerseyItem] start.");
		bStart = false;
		tabType = _type;
		eNowPopup = _ePopupType;
        // Selects the first owned id, or 0 when none is owned.
        nSelectJerseyId = InitMyJerseyIdList();

        // The page count rounds up at six per page: 13 ids give 12 / 6 + 1 = 3 pages, and 0 ids
        // give -1 / 6 + 1 = 1 because integer division truncates toward zero.
        pageController.InitPage( (aMyJerseyIdList.Count - 1) / ITEM_COUNT_PER_PAGE + 1, true);

        OnClickInventoryButton(nSelectJerseyId);

		bStart = true;

        Debug.Log("[ShopUIJerseyMyInventory::InitShopItem] end.");
    }

    private int InitMyJerseyIdList()
    {
        // Clear only empties the old list, because the assignments below replace it. For a tab
        // that is neither jersey nor emblem, the cleared list stays in place.
        aMyJerseyIdList.Clear();

        int _nReturnId = 0;

		if(tabType == ShopUIController.E_TAB_TYPE_DETAIL.JERSEY)
		{
			labelEquip.stringId = 91005029;
			// The home popup passes true and the away popup passes false.
			aMyJerseyIdList = Singleton<UserManager>.UniqueInstance.freeDataManager.GetMyJerseyList(eNowPopup == Constant.CLUBPOPUP.CLUB_HOME);
		}
		else if(tabType == ShopUIController.E_TAB_TYPE_DETAIL.EMBLEM)
		{
			labelEquip.stringId = 91005028;
            aMyJerseyIdList = Singleton<UserManager>.UniqueInstance.freeDataManager.GetMyEmblemList();
		}

        if (aMyJerseyIdList.Count > 0)
            _nReturnId = aMyJerseyIdList[0];

		return _nReturnId;
    }

	void OnClickPageButton (int _nPage)
	{
		Debug.Log(string.Format("[ShopUIJerseyMyInventory::OnClickPageButton] _nPage[{0}]", _nPage));
		UpdateInventory(_nPage);
	}

	private void UpdateInventory(int _nPage)
	{
		Debug.Log(string.Format("[ShopUIJerseyMyInventory::UpdateInventory] _nPage[{0}]", _nPage));
		for(int i = 0 ; i < aInventoryItem.Length ; i++)
		{
			Debug.Log(string.Format("[ShopUIJerseyMyInventory::UpdateInventory] i[{0}]", i));
			// Slot i on page p shows index i + (p - 1) * 6, so page 2 starts at index 6. Slots
			// past the end of the list are hidden.
			int idx = i + (_nPage - 1) * ITEM_COUNT_PER_PAGE;
			if (idx < aMyJerseyIdList.Count)
			{
				Debug.Log(string.Format("[ShopUIJerseyMyInventory::UpdateInventory] true"));
				aInventoryItem[i].gameObject.SetActive(true);
                aInventoryItem[i].SetJerseyId(tabType, aMyJerseyIdList[idx]);
			}			
			else
			{
				Debug.Log(string.Format("[ShopUIJerseyMyInventory::UpdateInventory] false"));
				aInventoryItem[i].gameObject.SetActive(false);
			}
		}
		// Applies the selection again so the borders on the new page match it.
		OnClickInventoryButton(nSelectJerseyId);
	}
	
	public void OnClickInventoryButton (int _nJerseyId)
	{
		nSelectJerseyId = _nJerseyId;
		
		bool bIsUseEquip = false;

		int	userEquipID = 0;
		if (eNowPopup == Constant.CLUBPOPUP.CLUB_EMBLEM)
		{
			userEquipID = Singleton<UserManager>.UniqueInstance.UserInfo.TeamEmblem;
			nAnotherEquipID = 0;
		}
		else if (eNowPopup == Constant.CLUBPOPUP.CLUB_HOME)
		{
			// Picking the jersey that is currently away while editing home is treated as a swap:
			// bIsUseEquip keeps the save button available, and nAnotherEquipID becomes the home
			// jersey.
			if(nSelectJerseyId == Singleton<UserManager>.UniqueInstance.UserInfo.nAwayJersey)
			{
				userEquipID = Singleton<UserManager>.UniqueInstance.UserInfo.nAwayJersey;
				nAnotherEquipID = Singleton<UserManager>.UniqueInstance.UserInfo.nHomeJersey;
				bIsUseEquip = true;
			}
			else
			{
				userEquipID = Singleton<UserManager>.UniqueInstance.UserInfo.nHomeJersey;
				nAnotherEquipID = Singleton<UserManager>.UniqueInstance.UserInfo.nAwayJersey;
			}
		}
		else if (eNowPopup == Constant.CLUBPOPUP.CLUB_AWAY)
		{
			if(nSelectJerseyId == Singleton<UserManager>.UniqueInstance.UserInfo.nHomeJersey)
			{
				userEquipID = Singleton<UserManager>.UniqueInstance.UserInfo.nHomeJersey;
				nAnotherEquipID = Singleton<UserManager>.UniqueInstance.UserInfo.nAwayJersey;
				bIsUseEquip = true;
			}
			else
			{
				userEquipID = Singleton<UserManager>.UniqueInstance.UserInfo.nAwayJersey;
				nAnotherEquipID = Singleton<UserManager>.UniqueInstance.UserInfo.nHomeJersey;
			}
		}

		// The save button hides only when the selection is already equipped in this slot, and the
		// cancel button then moves to x -70.
		if(nSelectJerseyId == userEquipID && !bIsUseEquip)
		{
			goSaveButton.SetActive(false);
			goCancelButton.transform.localPosition = new Vector3(-70, 0, 0);
		}
		else
		{
			if(bStart)
				goSaveButton.SetActive(true);
			goCancelButton.transform.localPosition = Vector3.zero;
		}
		for(int i = 0 ; i < aInventoryItem.Length ; ++i)
		{
			// Only active slots are refreshed, so hidden slots keep their old look until they are
			// shown again.
			if(aInventoryItem[i].gameObject.activeSelf)
			{
				aInventoryItem[i].UpdateSelectImage(nSelectJerseyId);
			}
		}

		UpdateShowWindow (nSelectJerseyId);
	}

    void UpdateShowWindow(int _nJerseyId)
    {
        Debug.Log(string.Format("[ShopUIJerseyMyInventory::UpdateShowWindow] start. _nJerseyId[{0}]", _nJerseyId));
        // An id of 0 or below hides both the label and the preview.
        if(_nJerseyId > 0)
        {
            label_selectJersey.gameObject.SetActive(true);
            label_selectJersey.stringId = Singleton<ShopManager>.UniqueInstance.GetJerseyNameStringId(tabType, _nJerseyId);
			if(tabType == ShopUIController.E_TAB_TYPE_DETAIL.JERSEY)
			{
				LargeJerseyUi.Build (tex_selectJersey, _nJerseyId);
			}
			else if(tabType == ShopUIController.E_TAB_TYPE_DETAIL.EMBLEM)
			{
				LargeEmblemUi.Build (tex_selectJersey, _nJerseyId);
			}
        }
        else
        {
            // Within this class, only SetTexture activates the preview texture again.
            tex_selectJersey.gameObject.SetActive(false);
            label_selectJersey.gameObject.SetActive(false);
        }
    }

    void SetTexture(UnityEngine.Texture _Tex)
    {
        tex_selectJersey.gameObject.SetActive(true);
        tex_selectJersey.mainTexture = _Tex;
    }

    void UpdateJerseyUI()
    {
        InitMyJerseyIdList();
        pageController.InitPage((aMyJerseyIdList.Count - 1) / ITEM_COUNT_PER_PAGE + 1, false);

        // With no selection, both jersey popups fall back to the equipped home jersey, and the
        // emblem popup falls back to the team emblem.
        if (nSelectJerseyId == 0)
        {
			if(tabType == ShopUIController.E_TAB_TYPE_DETAIL.JERSEY)
			{
				OnClickInventoryButton(Singleton<UserManager>.UniqueInstance.UserInfo.nHomeJersey);
			}
			else if(tabType == ShopUIController.E_TAB_TYPE_DETAIL.EMBLEM)
			{
	            OnClickInventoryButton(Singleton<UserManager>.UniqueInstance.UserInfo.TeamEmblem);
			}
        }
    }
}
