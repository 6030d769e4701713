/*
 * Pages through a package's contents five at a time into lPackageItemObj slots. Contents come from
 * ShopManager.m_mPackageInfo. When they are missing, it sends a request and a coroutine polls
 * every 0.1 seconds until OnItemListComplete sets the flag. Each draw fills the slots, padding
 * with id 0, then updates the buttons, the page label and an empty-area background. The prev and
 * next buttons keep nIdx, the first shown entry, a multiple of 5.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NetworkModule;
using Protocol;
public class ShopUIBuyPopupPackage : MonoBehaviour 
{
	/// <summary>
	/// Set by TryGetValue on each draw; null until the first draw succeeds.
	/// </summary>
	public List<ShopManager.SimplePackageInfo> lPackageInfo;
    /// <summary>
    /// Needs at least nListViewCnt entries, since slots are indexed by i % 5.
    /// </summary>
    public List<ItemTextureSetter> lPackageItemObj = new List<ItemTextureSetter>();
	
    /// <summary>
    /// Initinfo does not reset this, so a newly opened package starts at the page index left from
    /// before.
    /// </summary>
    public int nIdx;
    int nListViewCnt = 5;

    private int nItemID;
    private bool bDownloadList;

	//package content unique
    public UIImageButton prevButton;
    public UIImageButton nextButton;
    public UISprite spritePrevArrow;
    public UISprite spriteNextArrow;
    public UILabel labelPage;

    public UISprite spriteEmptyBackground;

    /// <summary>
    /// Positions for 1 to 4 empty slots. Only counts 1 and 2 use the scales below; 3 and 4 use the
    /// pixel-perfect size.
    /// </summary>
    private Vector3 vEmptyPos1 = new Vector3(159, 0.5f, -1);
    private Vector3 vEmptyPos2 = new Vector3(120, 0.5f, -1);
    private Vector3 vEmptyPos3 = new Vector3(80, 0.5f, -1);
    private Vector3 vEmptyPos4 = new Vector3(35, 0.5f, -1);

    private Vector3 vEmptyScale2 = new Vector3(151, 89f, 1f);
    private Vector3 vEmptyScale1 = new Vector3(84, 50f, 1f);

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void Initinfo(int _nItemID)
    {
        nItemID = _nItemID;

        gameObject.SetActive(true);
        // A cached list is drawn at once, with no request.
        if (Singleton<ShopManager>.UniqueInstance.m_mPackageInfo.ContainsKey(_nItemID) == false)
        {
            // Cleared before sending, so the coroutine waits for this reply and not an earlier
            // one.
            bDownloadList = false;
            //Packet
            NetworkModule.OutPacket outPacket = new NetworkModule.OutPacket(ECLIENTINTER.CI_ShopBuyPopupPackageList);
            outPacket.Encode4(_nItemID);
            MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket, EINTERCLIENT.NUM_IC);
            // The coroutine has no timeout; it loops until OnItemListComplete is called.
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
            if (bDownloadList == true)
            {
                CheckPackageTexture();
                break;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void OnItemListComplete()
    {
        bDownloadList = true;
    }

    void SetPageCount()
    {
        // Page numbers start at 1: nIdx 5 gives (5 + 5) / 5 = 2. For 12 entries, 12 / 5 = 2 plus 1
        // for the remainder, giving "2/3". An empty list shows "1/0".
        int nCurentPage = (nIdx + nListViewCnt) / nListViewCnt;
        int nMaximumPage = lPackageInfo.Count / nListViewCnt;

        if (lPackageInfo.Count % nListViewCnt != 0)
        {
            nMaximumPage++;
        }

        labelPage.text = nCurentPage + "/" + nMaximumPage;
    }

    void CheckPackageTexture()
    {
        int nVisibleCnt = 0;

        if (Singleton<ShopManager>.UniqueInstance.m_mPackageInfo.TryGetValue(nItemID,out lPackageInfo) == false)
        {
            F1Logger.Logger.LogWarning("package item is null ");
            return;
        }

        // With 7 entries and nIdx 5, entries 5 and 6 fill slots 0 and 1. Slots 2 to 4 get id 0, so
        // the count of empty slots is 3.
        for (int i = nIdx; i < nIdx + nListViewCnt; ++i)
        {
            if (i < lPackageInfo.Count)
            {
                SetPackageTexture(i % nListViewCnt, lPackageInfo[i].nPackageItemID,lPackageInfo[i].nQuantity);
            }
            else
            {
                ++nVisibleCnt;
                SetPackageTexture(i % nListViewCnt, 0, 0);
            }
        }

        SetButtonEnable();
        SetPageCount();
        SetEmptyBackground(nVisibleCnt);
    }

    void SetEmptyBackground(int _nVisibleCnt)
    {
        // Zero empty slots hide the background. Five, a fully empty page, activate it with no
        // position or scale set.
        if (_nVisibleCnt == 0)
        {
            spriteEmptyBackground.gameObject.SetActive(false);
        }
        else
        {
            spriteEmptyBackground.gameObject.SetActive(true);
            if (_nVisibleCnt == 1)
            {
                spriteEmptyBackground.transform.localScale = vEmptyScale1;
                spriteEmptyBackground.transform.localPosition = vEmptyPos1;
            }
            else if (_nVisibleCnt == 2)
            {
                spriteEmptyBackground.transform.localScale = vEmptyScale2;
                spriteEmptyBackground.transform.localPosition = vEmptyPos2;
            }
            else if (_nVisibleCnt == 3)
            {
                spriteEmptyBackground.MakePixelPerfect();
                spriteEmptyBackground.transform.localPosition = vEmptyPos3;
            }
            else if (_nVisibleCnt == 4)
            {
                spriteEmptyBackground.MakePixelPerfect();
                spriteEmptyBackground.transform.localPosition = vEmptyPos4;
            }
        }
    }

    void SetPackageTexture(int _nNumIdx, int _nPackageItemID, int _nQuantity)
    {
		lPackageItemObj[_nNumIdx].InitInfo(_nPackageItemID, _nQuantity);
    }

    void OnPrevButtonClick()
    {
        // Steps back one page, clamped at 0.
        nIdx -= nListViewCnt;

        if (nIdx <= 0)
            nIdx = 0;
        CheckPackageTexture();
    }

    void OnNextButtonClick()
    {
        // Advances only if an entry exists past this page. With 10 entries and nIdx 5, 10 < 10
        // fails and the page stays.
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
            spritePrevArrow.spriteName = "bt_arrow_up_non";
        }
        else 
        {
            prevButton.isEnabled = true;
            spritePrevArrow.spriteName = "bt_arrow_up";
        }
        // Next is disabled once nIdx reaches Count - 5. With 12 entries that happens at nIdx 10,
        // not at 5.
        if (nIdx >= lPackageInfo.Count - nListViewCnt)
        {
            nextButton.isEnabled = false;
            spriteNextArrow.spriteName = "bt_arrow_up_non";
        }
        else
        {
            nextButton.isEnabled = true;
            spriteNextArrow.spriteName = "bt_arrow_up";
        }
    }
}
