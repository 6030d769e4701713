/*
 * Shows the contents of a package item in a popup, four slots per page, with previous and next
 * buttons and a page label. Initinfo resets to the first page. When ShopManager has no package
 * list for the item, it sends a request and polls every 0.1 s until OnItemListComplete sets
 * bDownloadList; otherwise it fills the slots at once. CheckPackageTexture reads the list, fills
 * the current page and blanks slots past the end. It then updates the buttons, the page label and
 * the empty-slot background.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoShopUIBuyPopupPackage : MonoBehaviour
{
	public List<ShopManager.SimplePackageInfo> lPackageInfo;
	public int nIdx = 0;
	// Texture UI
	public List<MoItemTextureSetter> lPackageItemObj = new List<MoItemTextureSetter>();
	public UIImageButton prevButton;
	public UIImageButton nextButton;

	public UILabel labelPage;

	public HorizontalLayout layout;
	public UISprite spriteEmptyBackground;

	private Vector3 vecVisiblePos1 = new Vector3(182f, 46.5f, -1f);
	private Vector3 vecVisiblePos2 = new Vector3(124f, 46.5f, -1f);
	private Vector3 vecVisiblePos3 = new Vector3(60f, 46.5f, -1f);
	private Vector3 vecScale = new Vector3(118f, 69f, 1f);

	// Use this for initialization
	private int nListViewCnt = 4;
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	int nItemID;
	/// <summary>
	/// Set by OnItemListComplete; OnReceiveItemInfo waits for it before filling the slots.
	/// </summary>
	bool bDownloadList = false;
	
	public void Initinfo(int _nItemID)
	{
		nIdx = 0;
		bDownloadList = false;
		nItemID = _nItemID;
		
		gameObject.SetActive(true);
		if( !Singleton<ShopManager>.UniqueInstance.m_mPackageInfo.ContainsKey(_nItemID))
		{
			NetworkModule.OutPacket outPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_ShopBuyPopupPackageList);
			outPacket.Encode4(_nItemID);
            MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket, Protocol.EINTERCLIENT.NUM_IC);
			StartCoroutine("OnReceiveItemInfo");
		}
		else
		{
            CheckPackageTexture();
		}
	}
	
	IEnumerator OnReceiveItemInfo()
	{
		while (true)
		{
			if (bDownloadList != true)
			{
				yield return new WaitForSeconds(0.1f);
			}
			else
			{
                CheckPackageTexture();
				break;
			}
		}
	}
	
	public void OnItemListComplete()
	{
		bDownloadList = true;
	}

	void SetPageCount()
	{
		// e.g. nIdx=4 with 10 entries gives page (4+4)/4=2 of 10/4=2 plus 1 for the remainder,
		// shown as "2/3".
		int nPageIdx = (nIdx + nListViewCnt) / nListViewCnt;
		int nMaxPageCnt = lPackageInfo.Count / nListViewCnt;
		if( lPackageInfo.Count % nListViewCnt != 0 )
		{
			nMaxPageCnt++;
		}
		labelPage.text = nPageIdx + "/" + nMaxPageCnt;
	}

	void CheckPackageTexture()
	{
		if (Singleton<ShopManager>.UniqueInstance.m_mPackageInfo.TryGetValue(nItemID, out lPackageInfo) == false)
		{
			F1Logger.Logger.LogWarning("package item is null ");
			return;
		}
		// Counts the empty slots on this page, from 0 to 4.
		int nVisibleCnt = 0;
		// The slot index is i % 4, so every page reuses slots 0 to 3; slots past the end of the
		// list get ID 0 and quantity 0.
		for (int i = nIdx; i < nIdx + nListViewCnt; i++)
		{
			if (i < lPackageInfo.Count)
			{
				SetPackageTexture((i % nListViewCnt), lPackageInfo[i].nPackageItemID, lPackageInfo[i].nQuantity);
			}
			else
			{
				nVisibleCnt++;
				SetPackageTexture((i % nListViewCnt), 0, 0);
			}
		}
		SetButtonEnable();
		SetPageCount();
		SetEmptyBackground(nVisibleCnt);
	}

	void SetEmptyBackground(int _nVisibleCnt)
	{
		// The background shows whenever a slot is empty. For one, two or three empty slots it
		// moves to a fixed position for that count, and for one it is also rescaled; four empty
		// slots keep the last placement.
		spriteEmptyBackground.gameObject.SetActive(_nVisibleCnt != 0);
		if (_nVisibleCnt == 1)
		{
			spriteEmptyBackground.transform.localScale = vecScale;
			spriteEmptyBackground.transform.localPosition = vecVisiblePos1;
		}
		else if (_nVisibleCnt == 2)
		{
			spriteEmptyBackground.MakePixelPerfect();
			spriteEmptyBackground.transform.localPosition = vecVisiblePos2;
		}
		else if (_nVisibleCnt == 3)
		{
			spriteEmptyBackground.MakePixelPerfect();
			spriteEmptyBackground.transform.localPosition = vecVisiblePos3;
		}
	}

	void SetPackageTexture(int _nNumIdx, int _nPackageItemID, int _nQuantity)
	{
		lPackageItemObj[_nNumIdx].InitInfo(_nPackageItemID, _nQuantity);
	}

	void OnDisable()
	{
		for (int i = nIdx; i < nListViewCnt; i++)
		{
			lPackageItemObj[i].gameObject.SetActive(false);
		}
		spriteEmptyBackground.gameObject.SetActive(false);
	}

	#region 리스트 공간 컨트롤
	void OnPrevButtonClick()
	{
		// Steps back one page, clamped at 0.
		nIdx -= nListViewCnt;
		if (nIdx <= 0)
		{
			nIdx = 0;
		}
        CheckPackageTexture();
	}

	void OnNextButtonClick()
	{
		// Advances only while another entry exists, e.g. nIdx=4 with 8 entries stays at 4.
		if (nIdx + nListViewCnt < lPackageInfo.Count)
		{
			nIdx += nListViewCnt;
		}
        CheckPackageTexture();
	}

	void SetButtonEnable()
	{
		if (nIdx <= 0)
		{
			prevButton.isEnabled = false;
		}
		else
		{
			prevButton.isEnabled = true;
		}

		// e.g. with 10 entries, next is disabled from nIdx 6 on, which paging reaches at 8.
		if (nIdx >= lPackageInfo.Count - nListViewCnt)
		{
			nextButton.isEnabled = false;
		}
		else
		{
			nextButton.isEnabled = true;
		}
	}
	#endregion
}
