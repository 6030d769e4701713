/*
 * Lets the user choose a home jersey and an away jersey from a grid of jerseys given at start,
 * previewing each large. bIsHome, set by the home and away tabs, decides which side a clicked grid
 * item fills. MoCreateUserSelectJerseyItem reads that flag and sends OnSelectJersey back here.
 * OnSelectJersey records the ID, builds the preview and recolors the whole grid. The select button
 * appears once both sides are set. OnChoice then notifies the "Intro" object. Awake sizes the
 * scroll area the same way as the emblem list.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoCreateUserJerseyManager : MonoBehaviour
{
	/// <summary>
	/// Which side the next grid click fills. It is read by each item's OnClick.
	/// </summary>
	public bool bIsHome = true;
	/// <summary>
	/// 0 means not chosen yet; the select button depends on both being nonzero.
	/// </summary>
	public int nChoicedHomeJerseyID = 0;
	public int nChoicedAwayJerseyID = 0;

	public UIGrid gridJersey;
	public UITexture HomeLargeJersey;
	public UITexture AwayLargeJersey;
	public GameObject homeHighlight;
	public GameObject awayHighlight;

	public int nSelectedJersey;

	int nMaxCount = 0;

	/// <summary>
	/// While true, OnSelectJersey ignores clicks.
	/// </summary>
	public bool bCreating;

	public UILabel labelMsgJersey;
	public UISprite spriteMsgJerseyBG;

	public GameObject objectSelectBtn;	

	GameObject pManager;


	public GameObject scrollBarObj;
	float dragPanelWidth;
	public UIDraggablePanel dragPanel;
	public UIGrid gridList;

	
	List<ItemInfo> listJersey = new List<ItemInfo>();

	public void Awake()
	{
		// Receiver of OnChoice's message, cached once here.
		pManager = GameObject.Find("Intro");

		GameUiRoot uiRoot = GameObject.Find("UI Root (2D)").GetComponent<GameUiRoot>();
		
		dragPanelWidth = uiRoot.baseWidth;
		
		if(dragPanelWidth < uiRoot.minWidth)
		{
			dragPanelWidth = uiRoot.minWidth;
		}
		else if(dragPanelWidth > uiRoot.maxWidth)
		{
			dragPanelWidth = uiRoot.maxWidth;
		}
		
		// Grid starts 78 units in from the left edge of the clamped width, and the scroll bar and
		// clip range use that width minus 20.
		gridList.transform.localPosition = new Vector3( dragPanelWidth * -0.5f + 78 , 0 , 0);
		
		dragPanelWidth -= 20;
		
		dragPanel.horizontalScrollBar.background.transform.localScale = new Vector3( dragPanelWidth, dragPanel.horizontalScrollBar.background.transform.localScale.y , 0 );
		scrollBarObj.transform.localPosition = new Vector3( dragPanelWidth * -1 * 0.5f, scrollBarObj.transform.localPosition.y , scrollBarObj.transform.localPosition.z );
		
		UIPanel pPanel = dragPanel.GetComponent<UIPanel>();
		if(pPanel != null)
		{
			pPanel.clipRange = new Vector4(pPanel.clipRange.x , pPanel.clipRange.y , dragPanelWidth, pPanel.clipRange.w );
		}
	}


	public void SetData()
	{
		//리스트 세팅
		for(int i = 0; i < gridJersey.transform.childCount; ++i )
		{
			Transform t = gridJersey.transform.GetChild(i);
			Object.DestroyObject(t.gameObject);
		}
		// Detached right away because Destroy only completes after the frame, so Reposition lays
		// out only the new items.
		gridJersey.transform.DetachChildren();

		listJersey = ShopManager.UniqueInstance.GetItemListByType( ShopUIController.E_TAB_TYPE_DETAIL.JERSEY );

		for(int i = 0 ; i < listJersey.Count ; i ++)
		{
			if( TFPermanentData.UniqueInstance.GetGiveItemWhenStart( listJersey[i].nItemId ) == null )
				continue;

			GameObject pButtonObj = ( GameObject )Instantiate(Resources.Load("Prefabs/CreateUser/SelectJerseyItem") );
			pButtonObj.transform.parent = gridJersey.transform;
			// New items sit at z = -15 relative to the grid. Unlike the emblem list, no jersey is
			// preselected.
			pButtonObj.transform.localPosition = new Vector3( 0, 0 , -15);
			pButtonObj.transform.localScale = Vector3.one;
			pButtonObj.name = string.Format("{0}SelectJerseyItem" , i + 1 );
			pButtonObj.SetActive(true);

			MoCreateUserSelectJerseyItem pFormation = pButtonObj.GetComponent<MoCreateUserSelectJerseyItem>();
			pFormation.SetData( listJersey[i] );


			UIPanel pPanel = pButtonObj.GetComponent <UIPanel>();
			
			if( pPanel )
			{
				Destroy( pPanel );
			}

			nMaxCount ++;
		}
		
		gridJersey.Reposition ();


	}

	/// <summary>
	/// Switches the prompt's string ID and its background sprite, blue for home and red for away.
	/// </summary>
	public void SetMsgSelectJersey(bool _bIsHome)
	{
		if(_bIsHome)
		{
			labelMsgJersey.stringId = 30019;								
			spriteMsgJerseyBG.spriteName = "blue_text_bg";

		}
		else
		{	
			labelMsgJersey.stringId = 30020;		
			spriteMsgJerseyBG.spriteName = "red_text_bg";
		}
	}


	public void OnSelectHomeJersey() 
	{
		bIsHome = true;
		SetMsgSelectJersey( bIsHome );		
		homeHighlight.SetActive(true);
		awayHighlight.SetActive(false);
	}
	public void OnSelectAwayJersey() 
	{
		bIsHome = false;
		SetMsgSelectJersey( bIsHome );		
		homeHighlight.SetActive(false);
		awayHighlight.SetActive(true);
	}

	public void OnSelectJersey(CreateUserMessage pData)
	{
		if( bCreating == true )
		{
			return;
		}

		// A jersey already used on either side is ignored, so one jersey can't be both home and
		// away and clicking a chosen one changes nothing.
		if( pData.nItemID == nChoicedHomeJerseyID || pData.nItemID == nChoicedAwayJerseyID )
		{
			return;
		}

		ItemInfo pInfo = new ItemInfo();
		for(int i = 0 ; i < listJersey.Count ; i ++)
		{
			if( listJersey[i].nItemId == pData.nItemID )
			{
				pInfo = listJersey[i];
				break;
			}
		}

		// The message's side was copied from bIsHome when the item was clicked.
		if(pData.bIsHome == true) 
		{
			nChoicedHomeJerseyID = pData.nItemID;
			LargeJerseyUi.Build(HomeLargeJersey,pInfo.nJerseyEmblemId ); 
		}
		else
		{	
			nChoicedAwayJerseyID = pData.nItemID;
			LargeJerseyUi.Build(AwayLargeJersey, pInfo.nJerseyEmblemId); 
		}
		if( nChoicedHomeJerseyID != 0 && nChoicedAwayJerseyID != 0 )
		{
			objectSelectBtn.SetActive(true);
		}

		// Home-chosen items show the home sprite and away-chosen items the away sprite. All others
		// are unselected, with hover sprites of the side currently being chosen.
		for(int i=0; i < gridJersey.transform.childCount; i++)
		{
			MoCreateUserSelectJerseyItem item = gridJersey.transform.GetChild(i).gameObject.GetComponent< MoCreateUserSelectJerseyItem >();

			if( item.pInfo.nItemId == nChoicedHomeJerseyID)
			{
				item.OnSelected( true , true);
			}
			else if( item.pInfo.nItemId == nChoicedAwayJerseyID)
			{
				item.OnSelected( false , true);
			}
			else
			{
				item.OnSelected(bIsHome, false);
			}
		}
	}

	public void OnChoice()
	{		
		pManager.SendMessage("OnCreateManagerButtonClicked", SendMessageOptions.DontRequireReceiver);		
	}

	public void OnChoiceOK()
	{

	}
}
