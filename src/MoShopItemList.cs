/*
 * Builds the scrollable list of shop items for one shop tab from ShopManager's item dictionary,
 * keeping only entries on sale for tabType. Start hands InitShopItemList to the tab content.
 * InitShopItemList destroys the old rows, filters and sorts the items and instantiates one row per
 * item. It then lays out the table at once, or on the next Update if the object is inactive. For
 * the CASH tab it first settles the first-time top-up state, possibly through a web request whose
 * reply runs the build again. isInit blocks repeat builds, and RefreshUI clears it to force one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MoShopItemList : MonoBehaviour
{
	public ShopUIController.E_TAB_TYPE_DETAIL tabType;
	public MoUITable tbl;
	public GameObject goPrefab;
	public GameObject goLocalPrefab;
	public GameObject goFreeCachePrefab;

	/// <summary>
	/// Priorities already used by a non-limited item; a later non-limited item with the same
	/// nPriority is dropped.
	/// </summary>
	private List<int> aPriority = new List<int>();
	private List<ItemInfo> aShopItemInfo = new List<ItemInfo>();
	
	private bool needReposition;
    /// <summary>
    /// Set by CheckFirstTimeTopUp when any item on sale in this tab is a first-time top-up item;
    /// while set, plain CASH items can be hidden.
    /// </summary>
    private bool isSaleFirstTimeTopUpItem;

	/// <summary>
	/// True once a list has been built; InitShopItemList returns early while it is set.
	/// </summary>
	bool isInit = false;

	// Use this for initialization
	void Start()
	{
		var tabCont = gameObject.GetComponent<MoTabContent>();
		// The list is not built here; it is built only when the tab content invokes this callback.
		tabCont.postChecked = InitShopItemList;
	}

	public void UpdateJerseyUI()
	{
		for(int i = 0; i < tbl.transform.childCount; i++)
		{
			var items = tbl.transform.GetChild(i);
			var item = items.GetComponent<MoShopItem>();
			item.UpdateJerseyUI();
		}
	}

	public void RefreshUI() {
		if( !isInit )
		{
			return;
		}
		// Does nothing before the first build; otherwise it clears the guard so InitShopItemList
		// runs again.
		isInit = false;
		InitShopItemList();
	}

	void InitShopItemList()
	{
		if (isInit)
		{
			return;
		}

        // Returning here leaves isInit false, so the later call from OnResponseFirstTimeTopUpState
        // can still build the list.
        if (tabType == ShopUIController.E_TAB_TYPE_DETAIL.CASH && !CheckFirstTimeTopUp())
        {
            return;
        }

		isInit = true;
		aPriority.Clear();
		aShopItemInfo.Clear();

		for(int i = 0; i < tbl.transform.childCount; i++)
		{
			var items = tbl.transform.GetChild(i);
			DestroyObject(items.gameObject);
		}
		// Destroy only takes effect after the current frame, so the old rows are also detached now
		// to keep them out of the new layout and child count.
		tbl.transform.DetachChildren();
		
		foreach (var kvp in Singleton<ShopManager>.UniqueInstance.m_mItemInfo)
		{
            ItemInfo shopItem = kvp.Value;
			if (!(shopItem.IsSaleItem(tabType)))
			{
				continue;
			}
            // A top-up item shows unless the state is Impossible; a plain CASH item hides while a
            // top-up item is on sale and the state is Possible, so in that case the top-up item
            // replaces it.
            if (shopItem.eItemCode == ItemCode.E_CODE.CASH_FIRSTTIME_TOPUP)
            {
                if (Singleton<ShopManager>.UniqueInstance.eFirstTimeTopUp == ShopManager.FirstTimeTopUpState.Impossible)
                {
                    continue;
                }
            }
            else if (shopItem.eItemCode == ItemCode.E_CODE.CASH)
            {
                if (isSaleFirstTimeTopUpItem && Singleton<ShopManager>.UniqueInstance.eFirstTimeTopUp == ShopManager.FirstTimeTopUpState.Possible)
                {
                    continue;
                }
            }

            // Limited items are always kept; other items keep only the first one seen for each
            // nPriority, e.g. two items with priority 5 give one row.
            if (shopItem.IsLimitedItem())
            {
                aShopItemInfo.Add(shopItem);
            }
            else if (!(aPriority.Contains(shopItem.nPriority)))
            {
                aPriority.Add(shopItem.nPriority);
                aShopItemInfo.Add(shopItem);
            }
            else
            {
                //없어도 됨
            }
		}
		// Ordering comes from ItemInfo's own comparison.
		aShopItemInfo.Sort();

		// Local Payment
		if (tabType == ShopUIController.E_TAB_TYPE_DETAIL.CASH)
		{
			var localPayment = false;
			// The lower-cased provider name decides whether the local payment row is offered.
			var paymentType = MonoSingleton<FFMobileInterface>.UniqueInstance.providerName.ToLower();
			localPayment = Singleton<TFPermanentData>.UniqueInstance.CanLocalPayment(paymentType);

			if (localPayment && goLocalPrefab != null)
			{
				GameObject goPrefabLocal = Instantiate(goLocalPrefab) as GameObject;
				goPrefabLocal.transform.parent = tbl.transform;
				// Named "0", while item rows get three-digit names from "001" up.
				goPrefabLocal.name = "0";
				goPrefabLocal.transform.localPosition = Vector3.zero;
				goPrefabLocal.transform.localScale = Vector3.one;
				goPrefabLocal.SetActive(true);

				UIPanel panel = goPrefabLocal.GetComponent<UIPanel>();
				if (panel != null)
				{
					Destroy(panel);
				}
			}
		}

		for (int i = 0; i < aShopItemInfo.Count; ++i)
		{
			GameObject goPrefab = Instantiate(this.goPrefab) as GameObject;
			goPrefab.transform.parent = tbl.transform;
			// Zero-padded names, e.g. i=0 gives "001" and i=11 gives "012".
			goPrefab.name = (i + 1).ToString("D3");
			goPrefab.transform.localPosition = Vector3.zero;
			goPrefab.transform.localScale = Vector3.one;
			goPrefab.SetActive(true);

			goPrefab.GetComponent<MoShopItem>().InitShopItem(aShopItemInfo[i]);
		}

		// An inactive table is laid out later by Update, which runs only once this object is
		// active.
		if (NGUITools.GetActive(gameObject))
		{
			tbl.Reposition();
			// Scroll back to the top after each rebuild.
			NGUITools.FindInParents<UIDraggablePanel>(tbl.gameObject).verticalScrollBar.scrollValue = 0;
		}
		else
		{
			needReposition = true;
		}
	}

	void _InitFreeShopItem()
	{
		if( tabType != ShopUIController.E_TAB_TYPE_DETAIL.CASH )
		{
			return;
		}

		if( goFreeCachePrefab == null )
		{
			return;
		}

		GameObject goPrefab = Instantiate(goFreeCachePrefab) as GameObject;
		goPrefab.transform.parent = tbl.transform;
		goPrefab.name = "00";
		goPrefab.transform.localPosition = Vector3.zero;
		goPrefab.transform.localScale = Vector3.one;
		goPrefab.SetActive(true);
	}

	void Update()
	{
		if (needReposition)
		{
			needReposition = false;
			tbl.Reposition();
			NGUITools.FindInParents<UIDraggablePanel>(tbl.gameObject).verticalScrollBar.scrollValue = 0;
		}
	}

    /// <summary>
    /// Returns false only when the state is still None and a URL is configured; the request is
    /// started and the build waits for the reply. With no URL the state becomes Impossible at once,
    /// and any already known state returns true.
    /// </summary>
    bool CheckFirstTimeTopUp()
    {
        isSaleFirstTimeTopUpItem = false;
		foreach (var kvp in Singleton<ShopManager>.UniqueInstance.m_mItemInfo)
		{
            ItemInfo shopItem = kvp.Value;
			if (shopItem.IsSaleItem(tabType) && shopItem.eItemCode == ItemCode.E_CODE.CASH_FIRSTTIME_TOPUP)
			{
                isSaleFirstTimeTopUpItem = true;
                break;
			}
		}

        if (Singleton<ShopManager>.UniqueInstance.eFirstTimeTopUp == ShopManager.FirstTimeTopUpState.None)
        {
            if (!string.IsNullOrEmpty(Config.mobileFirstTimeTopUpUrl))
            {
                StartCoroutine(RequestCheckFirstTimeTopUp());
                return false;
            }

            Singleton<ShopManager>.UniqueInstance.eFirstTimeTopUp = ShopManager.FirstTimeTopUpState.Impossible;
        }

        return true;
    }

    /// <summary>
    /// Shows a loading effect, posts the user's CSN with a method name to the configured URL and
    /// hands the finished request to the response handler.
    /// </summary>
    IEnumerator RequestCheckFirstTimeTopUp()
    {
        Util.LoadingEffect();

        var form = new WWWForm();
        form.AddField("csn", Singleton<UserManager>.UniqueInstance.UserInfo.CSN);
		form.AddField("method", "sp_check_first_topup_by_usn");

        // Send
        var www = new WWW(Config.mobileFirstTimeTopUpUrl, form);
        yield return www;
        OnResponseFirstTimeTopUpState(www);
    }

    void OnResponseFirstTimeTopUpState(WWW www)
    {
        Util.DeleteLoadingEffect();

        // Starts from Impossible, so an error, an empty body or any code other than "1" leaves
        // top-up unavailable. The state also leaves None, so the rebuild below does not request
        // again.
        Singleton<ShopManager>.UniqueInstance.eFirstTimeTopUp = ShopManager.FirstTimeTopUpState.Impossible;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError("OnResponseFirstTimeTopUpState, www error = " + www.error);
        }

        var result = MiniJSON.Json.Deserialize(www.text) as IDictionary;
        if (result == null)
        {
            Debug.LogError("OnResponseFirstTimeTopUpState, no value");
        }
        else if (result["returncode"] == null)
        {
            Debug.LogError("OnResponseFirstTimeTopUpState, No returncode");
        }
        else
        {
            var returnCode = result["returncode"] as string;
            // Only the string "1" marks first-time top-up as possible.
            if (returnCode == "1")
            {
                Singleton<ShopManager>.UniqueInstance.eFirstTimeTopUp = ShopManager.FirstTimeTopUpState.Possible;
            }
            else
            {
                var returnMsg = result["returnmessage"] as string;
        
                Debug.Log(string.Format("OnResponseFirstTimeTopUpState, returncode = {0}, msg = {1}", returnCode, returnMsg));
            }
        }

        // Rebuild now that the state is known; isInit is still false from the first attempt, which
        // stopped early.
        InitShopItemList();
    }
}
