/*
 * Builds the emblem picker. SetData fills a grid with one prefab for each shop emblem for which
 * TFPermanentData.GetGiveItemWhenStart returns an entry, then selects the first. Selection is
 * tracked by nCurrentIndex, a position among the grid children, and by nChoicedEmblemID, which
 * CreateManager reads when it sends the new club.
 */
using UnityEngine;
using System.Collections.Generic;

public class EmblemSelect_Manager : MonoBehaviour
{
	public int nChoicedEmblemID;
	private int nCurrentIndex;
	
	public UILabel labelSelectedNum;
	
	public UIGrid	gridEmblem;
	public UITexture LargeEmblem;
	public UILabel labelName;
	
	List<ItemInfo>	listEmblem = new List<ItemInfo>();
	//받은 횟수
	int		nMaxCount = 0;
	
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
	
	public void Awake()
	{
		
	}
	
	public void SetData()
	{
		// Destroy takes effect only at the end of the frame, so the old prefabs are also detached,
		// keeping them out of Reposition and out of the child indices used below.
		for(int i = 0; i < gridEmblem.transform.childCount; ++i)
		{
			Transform trans = gridEmblem.transform.GetChild(i);
			DestroyObject(trans.gameObject);
		}
		//그리드에 남아있는 트렌스폼을 청소함.
		gridEmblem.transform.DetachChildren();
		
		int index = 0;
		int nFirstEmblem = 0;
		listEmblem = ShopManager.UniqueInstance.GetItemListByType(ShopUIController.E_TAB_TYPE_DETAIL.EMBLEM);
		
		for(int i = 0; i < listEmblem.Count; ++i)
		{
			// 시작시에 선택 할 수 있는 아이템만 사용함.
			if ( null == TFPermanentData.UniqueInstance.GetGiveItemWhenStart( listEmblem[i].nItemId ) )
				continue;

			// index counts only the emblems kept, so it matches each prefab's child position after
			// the detach; nMaxCount is the total shown in labelSelectedNum.
			nMaxCount++;
			if (nFirstEmblem == 0)
				nFirstEmblem = listEmblem[i].nItemId;
			
			GameObject pPrefab = Instantiate(Resources.Load("Prefabs/CreateUser/EmblemSelect_Prefab")) as GameObject;
			pPrefab.transform.parent = gridEmblem.transform;
			pPrefab.transform.localScale = Vector3.one;
			pPrefab.SetActive(true);
		
			EmblemSelect_Setter setter = pPrefab.GetComponent<EmblemSelect_Setter>();
			setter.SetData(listEmblem[i], index++);
			
			UIPanel item_Panel = pPrefab.GetComponent<UIPanel>();
			if(item_Panel != null)
				Destroy(item_Panel);
		}
		
		gridEmblem.Reposition();
		
		CreateUserMessage select = new CreateUserMessage();
		select.nIndex = 0;
		select.nPlayerID = nFirstEmblem;
		OnSelectEmblem(select);
	}
	
	public void OnLeftSelectEmblem()
	{
		// Left and right move one child within 0 to childCount - 1; at either end the call does
		// nothing.
		if (nCurrentIndex == 0)
			return;
		
		--nCurrentIndex;
		
		EmblemSelect_Setter child = gridEmblem.transform.GetChild(nCurrentIndex).GetComponent<EmblemSelect_Setter>();
		
		CreateUserMessage data = new CreateUserMessage();
		data.nPlayerID = child.pInfo.nItemId;
		data.nIndex = child.nIndex;
		OnSelectEmblem(data);
	}
	public void OnRightSelectEmblem()
	{
		if (nCurrentIndex >= gridEmblem.transform.childCount - 1)
			return;
		
		++nCurrentIndex;
		
		EmblemSelect_Setter child = gridEmblem.transform.GetChild(nCurrentIndex).GetComponent<EmblemSelect_Setter>();
		
		CreateUserMessage data = new CreateUserMessage();
		data.nPlayerID = child.pInfo.nItemId;
		data.nIndex = child.nIndex;
		
		OnSelectEmblem(data);
	}
	
	public void OnSelectEmblem(CreateUserMessage pMessage)
	{
		nChoicedEmblemID = pMessage.nPlayerID;
		nCurrentIndex = pMessage.nIndex;
		
		ItemInfo info = new ItemInfo();
		
		// If the id is not in listEmblem, info stays a new default ItemInfo.
		for (int i = 0;i < listEmblem.Count;i++)
		{
			if(listEmblem[i].nItemId == pMessage.nPlayerID)
			{
				info = listEmblem[i];
				break;
			}	
		}
		
		LargeEmblemUi.Build( LargeEmblem, info.nJerseyEmblemId );
		labelName.text = StringTable.UniqueInstance.GetString( info.nNameStringId );
		// Example: nIndex 2 with 5 emblems shows 3/5.
		labelSelectedNum.text = (pMessage.nIndex + 1) + "/"+ nMaxCount;
		
		for (int i = 0; i < gridEmblem.transform.childCount; i++)
		{	
			EmblemSelect_Setter setter = gridEmblem.transform.GetChild(i).gameObject.GetComponent<EmblemSelect_Setter>();
			
			setter.OnSelected(setter.pInfo.nItemId == pMessage.nPlayerID);
		}
	}
}
