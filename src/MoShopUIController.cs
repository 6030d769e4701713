/*
 * Runs the shop screen: it opens a starting tab, polls limited-item counts and refreshes the tab
 * contents. Start records ShopManager's selected tab, resets it to HOME and clicks the recorded
 * tab after the frame ends. The limited-item check sends at most one request every five seconds
 * and then waits. The reply updates remaining counts and re-arms the timer.
 */
using System.Collections;
using UnityEngine;

public class MoShopUIController : MonoBehaviour
{
	public GameObject goTabs;
	public MoTabContent[] goContents;

	public MoShopBuyPopup buyPopup;
	public MoShopBuyPopupImglist buyPopupList;

	[SerializeField]
	private GameObject objectPackageTab;

	private int firstTabIndex;

	// Use this for initialization
	void Start()
	{
		// Read before the reset below, which makes HOME the default next time.
		firstTabIndex = (int)Singleton<ShopManager>.UniqueInstance.eSelectTab;
		Singleton<ShopManager>.UniqueInstance.eSelectTab = ShopUIController.E_TAB_TYPE_DETAIL.HOME;

		StartCoroutine(SetFirstTab());

		// Arms the five-second timer; the result handler re-arms it after each reply.
		RefeshCountLimitedItem = true;
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(Protocol.EINTERCLIENT.IC_RefreshCountLimitedItemResult, OnRefreshCountLimitedItemResult);

		objectPackageTab.SetActive(Singleton<ShopManager>.UniqueInstance.ExistPackageItem());

		Singleton<ShopManager>.UniqueInstance.SendShopVersion();
	}

	IEnumerator SetFirstTab()
	{
		yield return new WaitForEndOfFrame();
		OnClickTab(firstTabIndex);
	}

    public void OnClickTab(int _tabIndex)
    {
        goContents[_tabIndex].tabCtrl.OnClick();
    }

	// Update is called once per frame
	float fRefreshTimeCountLimitedItem = 0f;
	bool RefeshCountLimitedItem = true;

	void Update()
	{
		// 한정판 5초에 한번씩 체크하기
		if (RefeshCountLimitedItem)
		{
			fRefreshTimeCountLimitedItem += Time.deltaTime;

			if (fRefreshTimeCountLimitedItem > 5.0f)
			{
				fRefreshTimeCountLimitedItem = 0f;
				// The timer stops here; if no request is sent, no further check runs until a
				// result packet arrives.
				RefeshCountLimitedItem = false;
				if (true == Singleton<ShopManager>.UniqueInstance.NeedRefreshCountLimitedItem())
				{
					NetworkModule.OutPacket outPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_RefreshCountLimitedItem);
					MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket, Protocol.EINTERCLIENT.NUM_IC);
				}
			}
		}
	}

	void OnRefreshCountLimitedItemResult(NetworkModule.InPacket recvPacket)
	{
		// The packet holds a count, then an item ID and a remaining count for each entry; an ID
		// with no item info is read and skipped.
		int count = (int)recvPacket.Decode4();
		for (int i = 0; i < count; ++i)
		{
			int nItemID = (int)recvPacket.Decode4();
			int nCount = (int)recvPacket.Decode4();

			ItemInfo info = Singleton<ShopManager>.UniqueInstance.GetItemInfo(nItemID);
			if (info != null)
			{
				info.UpdateLimitedRemainCount(nCount);
			}
		}
		// Re-arms the five-second check.
		RefeshCountLimitedItem = true;
	}

	public void UpdateJerseyUI()
	{
		for (int i = 0; i < goContents.Length; ++i)
		{
			MoShopItemList list = goContents[i].GetComponent<MoShopItemList>();
			if (list != null)
			{
				list.UpdateJerseyUI();
			}
		}
	}

	public void RefreshUI() {
		objectPackageTab.SetActive(Singleton<ShopManager>.UniqueInstance.ExistPackageItem());

		// Tab 0 holds home item UIs; each tab from 1 on is refreshed through its item list, if it
		// has one.
		MoShopHomeItemUI[] homeItemList = goContents[0].GetComponentsInChildren<MoShopHomeItemUI>();
		if (homeItemList != null) {
			for(int i = 0; i < homeItemList.Length; ++i) {
				homeItemList[i].RefreshUI();
			}
		}

		for(int i=1; i<goContents.Length; ++i)
		{
			MoShopItemList list = goContents[i].GetComponent<MoShopItemList>();
			if (list != null) {
				list.RefreshUI();
			}
		}
	}
}
