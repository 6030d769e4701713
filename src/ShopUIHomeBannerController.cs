/*
 * Shows a rotating banner from ShopBannerManager's texture list, with one radio-style page
 * checkbox per banner under a layout grid. OnEnable rebuilds the checkboxes only when the banner
 * count differs from the last build. Update advances the page every four seconds by checking the
 * next box; the checkbox event lands in OnActivate, which starts the ChangeBanner fade that swaps
 * the texture. A manual click takes the same OnActivate path and also restarts the four-second
 * wait.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopUIHomeBannerController : MonoBehaviour {
	private const float BANNER_UPDATE_TIME = 4.0f;
	
	[SerializeField]
	private GameObject	PageButtonPrefab;
	
	[SerializeField]
	private HorizontalLayout grid;
	
	[SerializeField]
	private UITexture textureBanner;
	
	List<UICheckbox> aPageButton = new List<UICheckbox>();
	
	int nCurPage = -1;
	
	private List<Texture2D> bannerTextureList;
	/// <summary>
	/// The starting value of -1 forces the first OnEnable to build the buttons, even when the list
	/// is empty.
	/// </summary>
	private int lastTextureCount = -1;
	
	void OnEnable()
	{
		bannerTextureList = ShopBannerManager.UniqueInstance.bannerTextureList;

		if(lastTextureCount != bannerTextureList.Count)
		{
			lastTextureCount = bannerTextureList.Count;
			
			for(int i=0;i<grid.transform.childCount;++i)
			{
				Object.DestroyObject(grid.transform.GetChild(i).gameObject);
			}
			
			// DetachChildren takes the old buttons out of the grid at once, so the new buttons are
			// laid out alone while the destroyed objects wait for the end of the frame.
			grid.transform.DetachChildren();
			aPageButton.Clear();
			nCurPage = -1;
			
			for(int i=0;i<bannerTextureList.Count;++i)
			{
				AddPageButton();

				// The first button is added while nCurPage is still -1, so it is the only one that
				// starts checked. The first texture is then shown with an instant fade to 0,
				// followed by a 0.2 s fade to 1.
				if(i == 0)
				{
					nCurPage = 0;
					textureBanner.mainTexture = bannerTextureList[nCurPage];

					TweenAlpha.Begin(textureBanner.gameObject, 0.0f, 0.0f);
					TweenAlpha.Begin(textureBanner.gameObject, 0.2f, 1.0f);

				}
			}
		}
	}

	void Update()
	{
		// With one banner or none there is nothing to rotate. Example with 3 banners: page 2
		// becomes 3, which wraps to 0.
		if(bannerTextureList.Count > 1)
		{
			fDeltaTime += Time.deltaTime;
			if(fDeltaTime >= BANNER_UPDATE_TIME)
			{
				fDeltaTime = 0.0f;
				
				nCurPage++;
				if(nCurPage >= bannerTextureList.Count)
				{
					nCurPage = 0;
				}
				
				aPageButton[nCurPage].isChecked = true;
			}
		}
	}
	
	private float fDeltaTime = 0.0f;
	
	void AddPageButton()
	{
		int nOldCount = aPageButton.Count;
		
		GameObject pageButton = UnityEngine.Object.Instantiate(PageButtonPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		pageButton.transform.parent = grid.transform;
		pageButton.transform.localPosition = Vector3.zero;
		pageButton.transform.localScale = Vector3.one;
		
		pageButton.name = "checkbox_" + nOldCount.ToString("00");
		pageButton.GetComponent<UICheckbox>().radioButtonRoot = grid.transform;
		pageButton.GetComponent<UICheckbox>().eventReceiver = this.gameObject;
		
		aPageButton.Add(pageButton.GetComponent<UICheckbox>());
		
		if(nCurPage == -1)
		{
			pageButton.GetComponent<UICheckbox>().startsChecked = true;
		}
		else
		{
			pageButton.GetComponent<UICheckbox>().startsChecked = false;
		}
		
		grid.Reposition();
	}
	
	void OnActivate(bool fChecked)
	{
		if(fChecked)
		{
			for(int i=0;i<aPageButton.Count;++i)
			{
				if(aPageButton[i].isChecked)
				{	
					fDeltaTime = 0.0f;
					nCurPage = i;

					// Only one fade runs at a time; a new selection cancels any fade in progress
					// and starts over from the fade-out.
					StopAllCoroutines();
					StartCoroutine("ChangeBanner");

					break;
				}
			}
		}
	}

	System.Collections.IEnumerator ChangeBanner()
	{
		TweenAlpha.Begin(textureBanner.gameObject, 0.2f, 0.0f);

		yield return new WaitForSeconds (0.2f);

		// nCurPage is read after the wait, so the texture shown is whichever page is current when
		// the fade-out ends.
		textureBanner.mainTexture = bannerTextureList[nCurPage];

		TweenAlpha.Begin(textureBanner.gameObject, 0.2f, 1.0f);

	}


}
