/*
 * Builds the gift box list. CreatePopup reuses or instantiates Panel_GiftPopup under Anchor and
 * returns the controller on its Grid object. InitGiftPopup clears the grid, picks the empty or
 * filled layout, adds one GiftCheckPopupOpen row per entry in GiftBoxManager.lGiftList, and
 * updates the count label. GiftReceivePopup.RefreshGiftBox calls InitGiftPopup again after a gift
 * is removed.
 */
using UnityEngine;
using System.Collections.Generic;

public class GiftPopup_UI_Controller : MonoBehaviour {
	public F1GridHelper					GiftPopupListGrid;
	public UIPanel							GiftPopupSliderPanel;
	public UIDraggablePanel dragPanel;
	
	public UISprite spriteBackground;
	public UILabel labelGiftCount;
	public UILabel	labelGiftTitle;
	public GameObject goPublicExit;
	public GameObject goCloseButton;
	public GameObject goScroll;
	public GameObject goNoGift;
	
	/// <summary>
	/// Layout pairs: the vNo* values are for an empty list and the others for a filled one. Each
	/// pair differs only in y, for example background scale y 394 versus 684.
	/// </summary>
	Vector3 vNoGift = new Vector3(488.0f, 394.0f, 1.0f);
	Vector3 vGift = new Vector3(488.0f, 684.0f, 1.0f);
	Vector3 vNoPublicExit = new Vector3(-47.0f, -59.0f, 0.0f);
	Vector3 vPublicExit = new Vector3(-47.0f, 85.0f, 0.0f);
	Vector3 vNoCloseButton = new Vector3(-273.0f, -406.5f, 0.0f);
	Vector3 vCloseButton = new Vector3(-273.0f, -552.5f, 0.0f);
	Vector3 vNoTitle = new Vector3(3.0f, 183.5f, 0.0f);
	Vector3 vTitle = new Vector3(3.0f, 327.5f, 0.0f);
	Vector3 vNoCount = new Vector3(0.0f, -126.5f, -1.0f);
	Vector3 vCount = new Vector3(0.0f, -272.5f, -1.0f);

	public static GiftPopup_UI_Controller CreatePopup()
	{
		GameObject goPanel = null;
		Transform anchor = GameObject.Find("Anchor").transform;
		if( anchor.FindChild("Panel_GiftPopup") == null )
		{
			goPanel = (GameObject)Instantiate(Resources.Load("Prefabs/Panel_GiftPopup"));
		}
		else
		{
			goPanel = anchor.FindChild("Panel_GiftPopup").gameObject;
		}
		goPanel.transform.parent = GameObject.Find("Anchor").transform;
		goPanel.transform.localScale = Vector3.one;
		goPanel.transform.localPosition = new Vector3(0.0f, 0.0f, -120.0f);
		// Instantiate names the copy with "(Clone)", so renaming it lets the FindChild above and
		// GiftCheckPopupOpen's lookup find it on later calls.
		goPanel.transform.name = "Panel_GiftPopup";
		
		// The controller sits on the Grid object several levels down in the prefab, and that
		// component is what callers get back.
		GiftPopup_UI_Controller script = goPanel.transform.FindChild("Panel_GiftBox").FindChild("Panel_GiftList").FindChild("GiftList_Slider").FindChild("Grid").GetComponent<GiftPopup_UI_Controller>();
		if (null != goPanel && null != script)
		{
			goPanel.SetActive(true);
		}
		return script;
	}
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	void SetGiftView( bool bVisible, Vector3 vScale, Vector3 vExitPos, Vector3 vClosePos, Vector3 vTitle, Vector3 vCount )
	{
		spriteBackground.transform.localScale = vScale;
		goPublicExit.transform.localPosition = vExitPos;
		goCloseButton.transform.localPosition = vClosePos;
		labelGiftTitle.transform.localPosition = vTitle;
		labelGiftCount.transform.localPosition = vCount;
		
		goNoGift.SetActive(!bVisible);
		goScroll.SetActive(bVisible);
	}
	
	public void InitGiftPopup()
	{
		// Clearing first keeps rows from piling up when InitGiftPopup is called again.
		GiftPopupListGrid.RemoveChild();

		List<GiftData> giftList = UserManager.UniqueInstance.GiftBoxManager.lGiftList;
		
		if( giftList.Count == 0 )
		{
			SetGiftView(false, vNoGift, vNoPublicExit, vNoCloseButton, vNoTitle, vNoCount);
		}
		else
		{
			SetGiftView(true, vGift, vPublicExit, vCloseButton, vTitle, vCount);
			
			int	nCount = giftList.Count;
			for (int i = 0 ; i < nCount ; i++)
			{
				AddGiftItem(i, giftList[i]);
			}
			
			// Repositioning happens once, after all rows exist. The drag panel is then held inside
			// the new content bounds.
			GiftPopupListGrid.Reposition();
			if( dragPanel == null )
			{
				dragPanel = GiftPopupListGrid.transform.parent.GetComponent<UIDraggablePanel>();
			}
			dragPanel.RestrictWithinBounds( true );
		}
		
		// Uses the full list length, which includes gifts whose rows SetGiftData hides because
		// they have expired.
		SetGiftCount(giftList.Count);
	}
	
	public void AddGiftItem(int iNum, GiftData pData)
	{
		GameObject Gift = (GameObject)Instantiate(Resources.Load("Prefabs/Panel_GiftItem"));
		Gift.transform.parent = GiftPopupListGrid.transform;
		Gift.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

		// Names are zero-padded to three digits, for example index 7 becomes "Gift007".
		Gift.transform.name = "Gift" + iNum.ToString("D3");
		Gift.transform.localScale = Vector3.one;
		
		Gift.GetComponent<GiftCheckPopupOpen>().SetGiftData( pData );
	}
	
	public void SetGiftCount(int nCount)
	{
		string showText = "Gift : ";
		labelGiftCount.text = showText + nCount;
	}
}
