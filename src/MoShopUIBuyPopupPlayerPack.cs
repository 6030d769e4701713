/*
 * Pages through the player pool of an item code in a popup, four player slots per page. Initinfo
 * asks PlayerCardManager for the pool and returns without showing the popup when none comes back;
 * otherwise it shows the popup and fills the first page. CheckPlayerTexture fills the current page
 * and gives slots past the end player ID 0. It then updates the buttons, the page label and the
 * empty-slot background.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoShopUIBuyPopupPlayerPack : MonoBehaviour
{

	public List<int> lPlayerPool;
	public int nIdx = 0;
	// Texture UI
	public List<MoPlayerTextureSetter> lMoPlayerPackObj = new List<MoPlayerTextureSetter>();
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

	public void Initinfo(int _nItemCode)
	{
		// Paging restarts at the first page on each call.
		nIdx = 0;
		Singleton<PlayerCardManager>.UniqueInstance.GetPlayerPoolList(_nItemCode, out lPlayerPool);
        if (lPlayerPool == null)
        {
            F1Logger.Logger.LogWarning("MoShopUIBuyPopupPlayerPack - lPlayerPool is NULL!");
            return;
        }

		gameObject.SetActive(true);
		CheckPlayerTexture();
	}

	void SetPageCount()
	{
		// e.g. nIdx=8 with 9 players gives page (8+4)/4=3 of 9/4=2 plus 1, shown as "3/3".
		int nPageIdx = (nIdx + nListViewCnt) / nListViewCnt;
		int nMaxPageCnt = lPlayerPool.Count / nListViewCnt;
		if (lPlayerPool.Count % nListViewCnt != 0)
		{
			nMaxPageCnt++;
		}
		labelPage.text = nPageIdx + "/" + nMaxPageCnt;
	}

	void CheckPlayerTexture()
	{
		int nVisibleCnt = 0;
		// Slot i % 4 is reused on each page; the number of slots beyond the pool decides how the
		// background is shown.
		for (int i = nIdx; i < nIdx + nListViewCnt; i++)
		{
			if (i < lPlayerPool.Count)
			{
				SetPlayerTexture((i % nListViewCnt), lPlayerPool[i]);
			}
			else
			{
				nVisibleCnt++;
				SetPlayerTexture((i % nListViewCnt), 0);
			}
		}
		SetButtonEnable();
		SetPageCount();
		SetEmptyBackground(nVisibleCnt);
	}
	
	void SetEmptyBackground(int _nVisibleCnt)
	{
		// One empty slot rescales the background; two or three use the sprite's pixel-perfect size
		// at a fixed position for each count.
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

	void SetPlayerTexture(int _nNumIdx, int _nPlayerID)
	{
		lMoPlayerPackObj[_nNumIdx].SetPlayerInfo(_nPlayerID);
	}

	#region 리스트 공간 컨트롤
	void OnPrevButtonClick()
	{
		nIdx -= nListViewCnt;
		if (nIdx <= 0)
		{
			nIdx = 0;
		}
		CheckPlayerTexture();
	}

	void OnNextButtonClick()
	{
		// The index moves only while entries remain beyond the current page.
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
		}
		else
		{
			prevButton.isEnabled = true;
		}

		// With 4 players or fewer, next is disabled on the first page.
		if (nIdx >= lPlayerPool.Count - nListViewCnt)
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
