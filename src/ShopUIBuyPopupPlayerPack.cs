/*
 * Pages through a player pack's pool of player ids five at a time into PlayerTextureSetter slots.
 * The pool comes from PlayerCardManager by item code. Each draw fills the slots, using id 0 to
 * hide padding slots, then updates the prev and next buttons, the page label and the empty-area
 * background.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopUIBuyPopupPlayerPack : MonoBehaviour 
{
    public List<PlayerTextureSetter> lPlayerPackObj = new List<PlayerTextureSetter>();
    public List<MoPlayerTextureSetter> lMoPlayerPackObj = new List<MoPlayerTextureSetter>();
    /// <summary>
    /// Replaced by each Initinfo call through the out parameter.
    /// </summary>
    public List<int> lPlayerPool;

    /// <summary>
    /// Initinfo does not reset this, so reopening keeps the previous page index.
    /// </summary>
    public int nIdx;
    int nListViewCnt = 5;
   
    //player pack unique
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

    public void Initinfo(int _nItemCode)
    {
        Singleton<PlayerCardManager>.UniqueInstance.GetPlayerPoolList(_nItemCode, out lPlayerPool);
        // On a null pool the object is never activated and nothing is drawn.
        if (lPlayerPool == null)
        {
            F1Logger.Logger.LogWarning("ShopUIBuyPopupPlayerPack - lPlayerPool is NULL!");
            return;
        }

        gameObject.SetActive(true);

        CheckPlayerTexture();
    }

    void SetPageCount()
    {
        // nIdx 10 gives page (10 + 5) / 5 = 3. A pool of 15 has no remainder, so the label reads
        // "3/3".
        int nCurentPage = (nIdx + nListViewCnt) / nListViewCnt;
        int nMaximumPage = lPlayerPool.Count / nListViewCnt;

        if (lPlayerPool.Count % nListViewCnt != 0)
        {
            nMaximumPage++;
        }

        labelPage.text = nCurentPage + "/" + nMaximumPage;
    }

    void CheckPlayerTexture()
    {
        int nVisibleCnt = 0;

        // With 8 players and nIdx 5, players 5 to 7 fill slots 0 to 2. Slots 3 and 4 get id 0,
        // giving an empty count of 2.
        for (int i = nIdx; i < nIdx + nListViewCnt; ++i)
        {
            if (i < lPlayerPool.Count)
            {
                SetPlayerTexture(i % nListViewCnt, lPlayerPool[i]);
            }
            else
            {
                ++nVisibleCnt;
                // Id 0 makes PlayerTextureSetter hide that slot.
                SetPlayerTexture(i % nListViewCnt, 0);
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

    void SetPlayerTexture(int _nNumIdx, int _nPlayerID)
    {
        lPlayerPackObj[_nNumIdx].SetPlayerInfo(_nPlayerID);
    }

    void OnPrevButtonClick()
    {
        // Steps back one page, clamped at 0.
        nIdx -= nListViewCnt;

        if (nIdx <= 0)
            nIdx = 0;
        CheckPlayerTexture();
    }

    void OnNextButtonClick()
    {
        // Advances only while a player remains past this page. With 9 players and nIdx 5, 10 < 9
        // fails and the page stays.
        if (nIdx + nListViewCnt < lPlayerPool.Count)
        {
            nIdx += nListViewCnt;
        }
        
        CheckPlayerTexture();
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

        // With a pool of 10 and nIdx 5, 5 >= 5 is true, so Next is disabled on the last full page.
        if (nIdx >= lPlayerPool.Count - nListViewCnt)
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
