/*
 * Builds the jersey picker and keeps separate home and away choices, which CreateManager reads
 * when it sends the new club. SetData fills the grid with the starting jerseys and preselects the
 * first as home and the second as away. Entries then report picks through OnSelectJersey.
 */
using UnityEngine;
using System.Collections.Generic;

public class JerseySelect_Manager : MonoBehaviour
{	
	public int nChoicedHomeJerseyID;
	public int nChoicedAwayJerseyID;
	
	public UIGrid	gridJersey;	
	List<ItemInfo>	listJersey = new List<ItemInfo>();
	
	public UITexture HomeLargeJersey;
	public UITexture AwayLargeJersey;
	
	public UILabel labelHomeName;
	public UILabel labelAwayName;
	
	public int nSelectedJersey;
	//받은 횟수.
	int		nMaxCount = 0;
	public UILabel labelSelectedNum;
	public bool		bCreating = false;
	
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
	
	public void Awake()
	{
		
	}
	
	/// <summary>
	/// ScrollView에 홈어웨이 처리
	/// </summary>
	public void SetData()
	{
		// Destroy takes effect only at the end of the frame, so the old prefabs are also detached,
		// keeping them out of Reposition and out of the child loop in OnSelectJersey.
		for(int i = 0; i < gridJersey.transform.childCount; ++i)
		{
			Transform trans = gridJersey.transform.GetChild(i);
			DestroyObject(trans.gameObject);
		}
		//그리드에 남아있는 트렌스폼을 청소함.
		gridJersey.transform.DetachChildren();
		
		listJersey = ShopManager.UniqueInstance.GetItemListByType(ShopUIController.E_TAB_TYPE_DETAIL.JERSEY);
		
		int nFirstHome = 0;
		int nFirstAway = 0;
		for(int i = 0; i < listJersey.Count; ++i)
		{
			// 시작시에 선택 할 수 있는 아이템만 사용함.
			if ( null == TFPermanentData.UniqueInstance.GetGiveItemWhenStart( listJersey[i].nItemId ) )
				continue;

			GameObject pPrefab = Instantiate(Resources.Load("Prefabs/CreateUser/JerseySelect_Prefab")) as GameObject;
			pPrefab.transform.parent = gridJersey.transform;
			pPrefab.transform.localScale = Vector3.one;
			pPrefab.transform.localPosition = new Vector3(0.0f, 0.0f, -15.0f);
		
			pPrefab.SetActive(true);
			JerseySelect_Setter setter = pPrefab.GetComponent<JerseySelect_Setter>();
			setter.SetData(listJersey[i]);
			
			UIPanel item_Panel = pPrefab.GetComponent<UIPanel>();
			if (item_Panel != null)
				Destroy(item_Panel);
			
			// Example: with qualifying jerseys 10, 20 and 30, home starts as 10 and away as 20.
			if (nFirstHome == 0)
				nFirstHome = listJersey[i].nItemId;
			else if (nFirstAway == 0)
				nFirstAway = listJersey[i].nItemId;
			
			nMaxCount++;
		}
		
		gridJersey.Reposition();
		//첫번째 원소를 찾기위해
		CreateUserMessage select = new CreateUserMessage();
		select.nItemID = nFirstHome;
		select.bIsHome = true;
		OnSelectJersey(select);
		
		select.nItemID = nFirstAway;
		select.bIsHome = false;
		OnSelectJersey(select);
		
		// Unlike the emblem picker, this label shows only the total count.
		labelSelectedNum.text = "" + nMaxCount;
	}

	public void OnSelectJersey(CreateUserMessage pData)
	{
		// bCreating is set by CreateManager once the create packet is sent, which freezes both
		// choices.
		if (bCreating)
			return;
		//선택을 무시한다.
		if (pData.nItemID == nChoicedHomeJerseyID || pData.nItemID == nChoicedAwayJerseyID)
			return;
		
		ItemInfo info = new ItemInfo();
		
		for (int i = 0;i < listJersey.Count;i++)
		{
			if(listJersey[i].nItemId == pData.nItemID)
			{
				info = listJersey[i];
				break;
			}	
		}
		if (pData.bIsHome)
		{
			nChoicedHomeJerseyID = pData.nItemID;
			
			LargeJerseyUi.Build( HomeLargeJersey, info.nJerseyEmblemId );
			labelHomeName.text = StringTable.UniqueInstance.GetString( info.nNameStringId );
		}
		else
		{
			nChoicedAwayJerseyID = pData.nItemID;
			
			LargeJerseyUi.Build( AwayLargeJersey, info.nJerseyEmblemId );
			labelAwayName.text = StringTable.UniqueInstance.GetString( info.nNameStringId );
		}
			
		// Every entry is redrawn as the home pick, the away pick, or unselected.
		for (int i = 0; i < gridJersey.transform.childCount; i++)
		{	
			JerseySelect_Setter setter = gridJersey.transform.GetChild(i).gameObject.GetComponent<JerseySelect_Setter>();
			
			if (setter.pInfo.nItemId == nChoicedHomeJerseyID)
				setter.OnSelected(true, true);
			else if (setter.pInfo.nItemId == nChoicedAwayJerseyID)
				setter.OnSelected(false, true);
			else
				setter.OnSelected(false, false);
		}
	}
}
