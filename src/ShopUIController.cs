/*
 * Drives the shop screen: it picks the starting tab from ShopManager's stored selection, shows one
 * of three child panels per tab click, tells that panel which detailed tab to load, and polls the
 * server about limited-stock counts. Awake reads eSelectTab and then resets it to HOME, so a later
 * opening starts on the home tab unless the value is set again. Start registers the packet handler
 * that the five-second poll in Update depends on. RefreshUI re-sends the current tab to the
 * visible panel after shop data changes.
 */
using UnityEngine;

public class ShopUIController : MonoBehaviour
{
	/// <summary>
	/// Indexed by E_TAB_TYPE value: element 0 is the home panel, 1 the jersey panel and 2 the items
	/// panel. OnClickTabButton and RefreshUI cast the index to E_TAB_TYPE to find a match, so the
	/// array order must follow the enum.
	/// </summary>
	public GameObject[] aChildObject;
	public ShopUIJerseyInfoPopup jerseyInfoPopup;
	
	public enum E_TAB_TYPE
	{
		HOME,
		JERSEY,
		ITEMS
	}
	
	/// <summary>
	/// Finer tab choice that is passed on to the panels; GetTabType folds it onto the three panels.
	/// </summary>
	public enum E_TAB_TYPE_DETAIL
	{
		HOME,
		JERSEY,
		EMBLEM,
		PLAYER_PACK,
		RECOVERY,
		MONEY,
		FP,
		PACKAGE,
		CASH
	}
	
	[SerializeField]
	private GameObject objectPackageTab;
	// Use this for initialization
	void Awake()
	{
		TabController tabController = transform.FindChild("tab").GetComponent<TabController>();;
		if (tabController == null)
		{
			Util.DisplayDialog("ShopUIController::Awake", "tabController is null.");
		}
		tabController.startIndex = (int)ShopManager.UniqueInstance.eSelectTab;
		ShopManager.UniqueInstance.eSelectTab = E_TAB_TYPE_DETAIL.HOME;
		ShopManager.UniqueInstance.SendShopVersion();
	}

	// Use this for initialization
	void Start () 
	{
		fRefeshCountLimitedItem = true;
		NetworkManager.UniqueInstance.AddPacketHandler(Protocol.EINTERCLIENT.IC_RefreshCountLimitedItemResult, new NetworkModule.OnPacket(OnRefreshCountLimitedItemResult));
		jerseyInfoPopup.gameObject.SetActive(false);
		objectPackageTab.SetActive(ShopManager.UniqueInstance.ExistPackageItem());
	}
	
	/// <summary>
	/// Timer and gate for the limited-count poll. The gate is cleared when the timer fires and is
	/// set again only by OnRefreshCountLimitedItemResult, so at most one request is outstanding at
	/// a time.
	/// </summary>
	float fRefreshTimeCountLimitedItem = 0.0f;
	bool fRefeshCountLimitedItem = true;
	// Update is called once per frame
	void Update() 
	{
		if (fRefeshCountLimitedItem)
		{
			fRefreshTimeCountLimitedItem += Time.deltaTime;
			if (fRefreshTimeCountLimitedItem > 5.0f)
			{
				fRefreshTimeCountLimitedItem = 0.0f;
				fRefeshCountLimitedItem = false;
				// A request goes out only when ShopManager reports that one is needed; otherwise
				// the gate stays closed, because only a result packet reopens it.
				if(ShopManager.UniqueInstance.NeedRefreshCountLimitedItem())
				{
					NetworkModule.OutPacket packet = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_RefreshCountLimitedItem);
					NetworkManager.UniqueInstance.SendPacket(packet, Protocol.EINTERCLIENT.NUM_IC);
				}
			}
		}
	}
	
	private E_TAB_TYPE_DETAIL eCurType;
	private void OnClickTabButton(E_TAB_TYPE_DETAIL _type)
	{
		Debug.Log(string.Format("[ShopUIController::OnClickTabButton] _index[{0}]", _type));
		eCurType = _type;
		
		// Example: EMBLEM maps to E_TAB_TYPE.JERSEY, so aChildObject[1] is shown and receives
		// InitShopItem(EMBLEM), while panels 0 and 2 are hidden.
		E_TAB_TYPE buttonType = GetTabType(eCurType);

		for (int i=0; i<aChildObject.Length; ++i)
		{
			if (buttonType == (E_TAB_TYPE)i)
			{
				aChildObject[i].SetActive(true);
				aChildObject[i].SendMessage("InitShopItem", _type, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				aChildObject[i].SetActive(false);
			}
		}
	}
	
	private void OnRefreshCountLimitedItemResult(NetworkModule.InPacket iPacket)
	{
		// Packet layout: a 4-byte count, then for each item a 4-byte item id and a 4-byte
		// remaining count. Ids that ShopManager does not know are still read, which keeps the
		// later pairs aligned.
		int nItemCount = (int)iPacket.Decode4();
		for (int i=0; i<nItemCount; i++)
		{
			int nItemId = (int)iPacket.Decode4();
			int nLimitedRemainCount = (int)iPacket.Decode4();
			
			ItemInfo itemInfo = ShopManager.UniqueInstance.GetItemInfo(nItemId);
			if (itemInfo != null)
			{
				itemInfo.UpdateLimitedRemainCount(nLimitedRemainCount);
			}
		}
		
		fRefeshCountLimitedItem = true;
	}
	
	public void OnClickInfoButton(int _nItemId)
	{
		jerseyInfoPopup.gameObject.SetActive(true);
		jerseyInfoPopup.InitItemInfo(_nItemId);
	}
	
	public void RefreshUI()
	{
		// The package tab button is disabled while it is the current tab, and hidden when
		// ShopManager has no package items.
		objectPackageTab.GetComponent<UIImageButton>().isEnabled = !(eCurType == E_TAB_TYPE_DETAIL.PACKAGE);
		objectPackageTab.SetActive(ShopManager.UniqueInstance.ExistPackageItem());
		// Every direct child of the home panel receives RefreshUI, whether or not that panel is
		// active.
		for (int i=0; i<aChildObject[0].transform.childCount; ++i)
		{
			aChildObject[0].transform.GetChild(i).gameObject.SendMessage("RefreshUI", SendMessageOptions.DontRequireReceiver);
		}

		E_TAB_TYPE buttonType = GetTabType(eCurType);
		// Re-sends the current detailed tab only to the panel that GetTabType picks; unlike
		// OnClickTabButton, it does not change which panels are active.
		for (int i=0; i<aChildObject.Length; ++i)
		{
			if (buttonType == (E_TAB_TYPE)i)
			{				
				aChildObject[i].SendMessage("InitShopItem", eCurType, SendMessageOptions.DontRequireReceiver);
				break;
			}
		}
	}
	
	private E_TAB_TYPE GetTabType(E_TAB_TYPE_DETAIL _eDetailTabType)
	{
		// HOME stays HOME, JERSEY and EMBLEM share the jersey panel, and every other value (player
		// packs, recovery, money, FP, packages, cash) goes to the items panel.
		E_TAB_TYPE buttonType = E_TAB_TYPE.HOME;
		switch (_eDetailTabType)
		{
		case E_TAB_TYPE_DETAIL.HOME:
			buttonType = E_TAB_TYPE.HOME;
			break;
		case E_TAB_TYPE_DETAIL.JERSEY:
		case E_TAB_TYPE_DETAIL.EMBLEM:
			buttonType = E_TAB_TYPE.JERSEY;
			break;
		default:
			buttonType = E_TAB_TYPE.ITEMS;
			break;
		}

		return buttonType;
	}
}
