/*
 * Builds a scrolling list of the emblems that the starting-item data marks as given at start, and
 * shows the chosen one large with its name. Awake sizes the scroll area to the screen width once.
 * SetData rebuilds the grid and then selects the first listed emblem through OnSelectEmblem, the
 * same method that item buttons reach with a CreateUserMessage. Both methods share listEmblem,
 * which SetData fills and OnSelectEmblem searches.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoCreateUserEmblemManager : MonoBehaviour
{
	public int nChoicedEmblemID = 0;
	int nCurrentIndex = 0;
	public UIGrid gridEmblem;
	public GameObject objectEmblemBG;
	public UITexture LargeEmblem;
	public UILabel labelName;
	int nMaxCount = 0;
	public GameObject objectBtn;
	public GameObject scrollBarObj;
	float dragPanelWidth;
	public UIDraggablePanel dragPanel;
	public UIGrid gridList;

	List<ItemInfo> listEmblem = new List<ItemInfo>();

	public void Awake()
	{
		// The screen width is clamped to the UI root's min and max, so the list never sizes itself
		// outside that range.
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

		// Puts the grid's left edge 78 units in from the left side. For a width of 1024 inside the
		// range, x is -512 + 78 = -434.
		gridList.transform.localPosition = new Vector3( dragPanelWidth * -0.5f + 78 , 0 , 0);
		
		// The scroll bar and clip range use a width 20 units narrower. With 1024 that gives 1004,
		// and the scroll bar starts at x = -502.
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
		for(int i = 0; i < gridEmblem.transform.childCount; ++i )
		{
			Transform t = gridEmblem.transform.GetChild(i);
			Object.DestroyObject(t.gameObject);
		}
		// Destroy takes effect only after the current frame, so detaching the children at once
		// keeps Reposition and the childCount loops from seeing old items.
		gridEmblem.transform.DetachChildren();


		int nIndex = 0;
		int nDefaultID = 0;

		// Only items that GetGiveItemWhenStart knows about get a button. nDefaultID keeps the
		// first of them.
		listEmblem = ShopManager.UniqueInstance.GetItemListByType( ShopUIController.E_TAB_TYPE_DETAIL.EMBLEM );
		for(int i = 0 ; i < listEmblem.Count ; i ++)
		{
			if( TFPermanentData.UniqueInstance.GetGiveItemWhenStart( listEmblem[i].nItemId ) == null )
				continue;

			nMaxCount ++;

			if( nDefaultID == 0 )
				nDefaultID = listEmblem[i].nItemId;

			GameObject pButtonObj = ( GameObject )Instantiate(Resources.Load("Prefabs/CreateUser/SelectEmblemItem") );
			pButtonObj.transform.parent = gridEmblem.transform;
			pButtonObj.transform.localScale = Vector3.one;

			// The name uses the position in the full shop list, while nIndex counts only the
			// buttons actually created.
			pButtonObj.name = string.Format("{0}_SelectEmblemItem" , i + 1 );
			pButtonObj.SetActive(true);

			MoCreateuserSelectEmblemItem pFormation = pButtonObj.GetComponent<MoCreateuserSelectEmblemItem>();
			pFormation.SetData( listEmblem[i], nIndex ++ );


			// Removes the item's own panel so its widgets are drawn and clipped by the enclosing
			// scroll panel.
			UIPanel pPanel = pButtonObj.GetComponent <UIPanel>();
			
			if( pPanel )
			{
				Destroy( pPanel );
			}
		}
		
		gridEmblem.Reposition ();

		// If no emblem passed the filter, nDefaultID stays 0 and the lookup below keeps the
		// freshly constructed ItemInfo.
		CreateUserMessage pDefaultData = new CreateUserMessage();
		pDefaultData.nIndex = 0;
		pDefaultData.nPlayerID = nDefaultID;

		OnSelectEmblem( pDefaultData );
	}

	/// <summary>
	/// The message's nPlayerID carries the emblem item ID here, not a player ID.
	/// </summary>
	public void OnSelectEmblem(CreateUserMessage pMessage)
	{
		objectBtn.SetActive(true);
		nChoicedEmblemID = pMessage.nPlayerID;
		nCurrentIndex = pMessage.nIndex;

		ItemInfo pInfo = new ItemInfo();
		for(int i = 0 ; i < listEmblem.Count ; i ++)
		{
			if( listEmblem[i].nItemId == pMessage.nPlayerID )
			{
				pInfo = listEmblem[i];
				break;
			}
		}

		LargeEmblemUi.Build(LargeEmblem , pInfo.nJerseyEmblemId);
		labelName.text = StringTable.UniqueInstance.GetString(pInfo.nNameStringId);
		// Highlights the one grid button whose item ID matches and clears every other.
		for(int i=0; i < gridEmblem.transform.childCount; i++)
		{
			MoCreateuserSelectEmblemItem item = gridEmblem.transform.GetChild(i).gameObject.GetComponent< MoCreateuserSelectEmblemItem >();
			item.OnSelected( item.pInfo.nItemId == pMessage.nPlayerID ? true : false );
		}
		//유니폼 배경 하나만 남기기로 했음.
		objectEmblemBG.SetActive(false);

	}
}
