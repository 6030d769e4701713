using UnityEngine;
using System.Collections.Generic; // Uses Lists

/// <summary>
/// Shop inventory for owned jerseys or emblems, shown six to a page, with a large preview of the
/// selected item.
/// </summary>
public class ShopUIJerseyMyInventory : MonoBehaviour {
	
	public PageUIController pageController;
	public ShopUIJerseyInventoryItem[] aInventoryItem;
	public UILabel label_selectJersey;
	public UITexture tex_selectJersey;
	
	/// <summary>
	/// Page math below assumes this matches the number of slots in aInventoryItem.
	/// </summary>
	private static int ITEM_COUNT_PER_PAGE = 6;
	
	private ShopUIController.E_TAB_TYPE_DETAIL tabType;
	
	private int nSelectJerseyId;  // Jersey ID of the Jersey the User last selected
	private List<int> aMyJerseyIdList = new List<int>(); //Array of the Jersey ID of each inventory item
	
	public void InitShopItem(ShopUIController.E_TAB_TYPE_DETAIL _type) 
	{
		Debug.Log("[ShopUIJerseyMyInventory::InitJerseyItem] start.");

		tabType = _type;
		// Selection starts on the first owned item, or 0 when nothing is owned.
		nSelectJerseyId = InitMyJerseyIdList();

		// create page
		pageController.InitPage(((aMyJerseyIdList.Count - 1) / ITEM_COUNT_PER_PAGE) + 1, true);
        OnClickInventoryButton(nSelectJerseyId);
		
		Debug.Log("[ShopUIJerseyMyInventory::InitShopItem] end.");
	}
	
    /// <summary>
    /// Initializes the my jersey identifier list.
    /// My Jerseys are those Jerseys the User has
    /// </summary>
    /// <returns>Defined Jersey ID of the first element.</returns>
	private int InitMyJerseyIdList()
	{
        // Reset Lists.
		aMyJerseyIdList.Clear();
		// Stays 0 when the list is empty; UpdateShowWindow treats any id of 0 or less as no
		// selection and hides the preview.
		int nJerseyId = 0;
		
        // Any other tab type leaves the list as cleared, so the result is 0.
        if (tabType == ShopUIController.E_TAB_TYPE_DETAIL.JERSEY)
        {
            aMyJerseyIdList = UserManager.UniqueInstance.freeDataManager.GetMyJerseyList(true);
        }
        else if (tabType == ShopUIController.E_TAB_TYPE_DETAIL.EMBLEM)
        {
            aMyJerseyIdList = UserManager.UniqueInstance.freeDataManager.GetMyEmblemList();
        }

        // Save my first Jersey List as defined Jersey ID.
        if (aMyJerseyIdList.Count > 0)
        {
            nJerseyId = aMyJerseyIdList[0];
        }
		
		return nJerseyId;
	}

	private void OnClickPageButton(int _nPage)
	{
		Debug.Log(string.Format("[ShopUIJerseyMyInventory::OnClickPageButton] _nPage[{0}]", _nPage));

        // Update.
		UpdateInventory(_nPage);
	}

	private void UpdateInventory(int _nPage)
	{
		Debug.Log(string.Format("[ShopUIJerseyMyInventory::UpdateInventory] _nPage[{0}]", _nPage));
		for(int i = 0; i < aInventoryItem.Length; i++)
		{
			Debug.Log(string.Format("[ShopUIJerseyMyInventory::UpdateInventory] i[{0}]", i));
			// Pages are 1-based: page 2 slot 0 maps to list index 6.
			int nJerseyIndex = i + ((_nPage - 1) * ITEM_COUNT_PER_PAGE);
			
			if(nJerseyIndex < aMyJerseyIdList.Count)
			{
				Debug.Log(string.Format("[ShopUIJerseyMyInventory::UpdateInventory] true"));
				aInventoryItem[i].gameObject.SetActive(true);
				aInventoryItem[i].SetJerseyId(tabType, aMyJerseyIdList[nJerseyIndex]);
			}
			else
			{
				Debug.Log(string.Format("[ShopUIJerseyMyInventory::UpdateInventory] false"));
				aInventoryItem[i].gameObject.SetActive(false);
			}
		}
		
		// Reapplies the current selection so the highlight follows the newly shown items.
		OnClickInventoryButton(nSelectJerseyId);
	}

    ///<summary>
    /// Selects the given Jersey/Emblem and updates the inventory items and the preview.
    ///</summary>
    public void OnClickInventoryButton(int _nJerseyId)
	{
		nSelectJerseyId = _nJerseyId;
		
		// Hidden slots are skipped because they hold stale ids from an earlier page.
		for(int i = 0; i < aInventoryItem.Length; i++)
		{
			if(aInventoryItem[i].gameObject.activeSelf)
			{
				aInventoryItem[i].UpdateSelectImage(nSelectJerseyId);
			}
		}
		
		UpdateShowWindow(nSelectJerseyId);
	}
	
    /// <summary>
    /// Updates the jersey and emblem.
    /// </summary>
    /// <param name="_nJerseyId">Jersey ID.</param>
	private void UpdateShowWindow(int _nJerseyId)
	{
		Debug.Log(string.Format("[ShopUIJerseyMyInventory::UpdateShowWindow] start. _nJerseyId[{0}]", _nJerseyId));
		
        // Jersey / Emblem Active.
		if(_nJerseyId > 0)
		{
			label_selectJersey.gameObject.SetActive(true);
			label_selectJersey.stringId = ShopManager.UniqueInstance.GetJerseyNameStringId(tabType, _nJerseyId);
			
			if (tabType == ShopUIController.E_TAB_TYPE_DETAIL.JERSEY)
            {
                // Label sits higher for jerseys (y 122) than for emblems (y 104) to clear the
                // larger preview.
                label_selectJersey.transform.localPosition = new Vector3(0f, 122, -2f);
				LargeJerseyUi.Build(tex_selectJersey, _nJerseyId);
			}
			else if (tabType == ShopUIController.E_TAB_TYPE_DETAIL.EMBLEM)
			{
                label_selectJersey.transform.localPosition = new Vector3(0f, 104f, -2f);
				LargeEmblemUi.Build(tex_selectJersey, _nJerseyId);
            }
		}
		else
		{				
			tex_selectJersey.gameObject.SetActive(false);
			label_selectJersey.gameObject.SetActive(false);
		}
	}

    /// <summary>
    /// Updates the jersey UI.
    /// </summary>
	private void UpdateJerseyUI()
	{
		// update jersey.
		InitMyJerseyIdList();
		// Passes false here where InitShopItem passes true, and does not reset the selection.
		pageController.InitPage(((aMyJerseyIdList.Count - 1) / ITEM_COUNT_PER_PAGE) + 1, false);
	}
}
