/*
 * Provides two debugger views, plus a controller that builds one team's starting line-up on the
 * result screen. Each debugger view copies an `ICollection` (plain, or of key/value pairs) into a
 * new array on every read of `Items`. The controller takes a squad dictionary, either live engine
 * players or saved record players, and sorts it. It instantiates one prefab for each player whose
 * position is below 24, up to 11, binding each to a formation slot by order. It then labels the
 * slots with last or full names and repositions the grid. The slot array is built in `Awake`, so
 * `Awake` must run before either `SetPlayerUI` method.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace System.Collections.Generic
{
	/// <summary>
	/// Each read of `Items` allocates a snapshot sized from `Count` and fills it with `CopyTo`, so
	/// later changes to the collection do not show up in the returned array.
	/// </summary>
	sealed class CollectionDebuggerView<T>
	{
		private readonly ICollection<T> c;

		public CollectionDebuggerView(ICollection<T> col)
		{
			c = col;
		}
		
		public T[] Items
		{ 
			get {
				T[] objs = new T[c.Count];
				c.CopyTo(objs, 0);
				return objs;
			}
		}
	}

	/// <summary>
	/// Same snapshot as the single-type view, for collections of key/value pairs such as
	/// dictionaries.
	/// </summary>
	sealed class CollectionDebuggerView<T, U>
	{
		private readonly ICollection<KeyValuePair<T, U>> c;

		public CollectionDebuggerView(ICollection<KeyValuePair<T,U>> col)
		{
			c = col;
		}

		public KeyValuePair<T,U>[] Items
		{ 
			get {
				KeyValuePair<T,U>[] objs = new KeyValuePair<T,U>[c.Count];
				c.CopyTo(objs, 0);
				return objs;
			}
		}
	}
}


public class MatchResult_Player_UI_Controller : MonoBehaviour 
{
	public GameObject Formation1;
	public GameObject Formation2;
	public GameObject Formation3;
	public GameObject Formation4;
	public GameObject Formation5;
	public GameObject Formation6;
	public GameObject Formation7;
	public GameObject Formation8;
	public GameObject Formation9;
	public GameObject Formation10;
	public GameObject Formation11;
	/// <summary>
	/// Slot `i` belongs to the `i`-th on-field player in sorted order; `AddPlayer` and the name
	/// labelling both index it this way.
	/// </summary>
	private GameObject[] FormationObject;

	// Use this for initialization
	void Start () 
	{
	}

	void Awake()
	{
		FormationObject = new GameObject[]{Formation1,Formation2,Formation3,Formation4,Formation5,Formation6,Formation7,Formation8,Formation9,Formation10,Formation11};
	}


	
	// Update is called once per frame
	void Update () 
	{
	}

	public void SetPlayerUIMatchPlayer(Dictionary<long, F1SimulationEngine.CMatchPlayer> dict)
	{
		List<F1SimulationEngine.CMatchPlayer> PlayerInfoList = new List<F1SimulationEngine.CMatchPlayer>();
		foreach(KeyValuePair<long, F1SimulationEngine.CMatchPlayer> kv in dict)
		{
			PlayerInfoList.Add(kv.Value);
		}
		// Sorts by the element type's default ordering. The name labelling below compares each
		// entry with the ones at `i-1` and `i+1`, so it relies on this order.
		PlayerInfoList.Sort();

		F1GridHelper pGridObject = gameObject.transform.GetComponent<F1GridHelper>();
		
		// Clears prefab instances from an earlier call before new ones are added.
		pGridObject.RemoveChild();
		byte Index = 0;
		for(byte i=0; i<PlayerInfoList.Count; ++i)
		{
			// Positions 0–23 count as on the pitch; other entries are skipped without notice. Only
			// the first 11 such players get a slot: a twelfth player with position below 24 is
			// logged as a warning and not shown.
			if(PlayerInfoList[i].m_nPosition < 24)
			{
				if(Index < 11)
				{
					AddPlayer(Index, PlayerInfoList[i]);
					++Index;
				}
				else
				{
					F1Logger.Logger.LogWarning(string.Format("MatchResult_Player_UI_Controller - BestPosition OverFlow Pos : {0}, CSN : {1}", PlayerInfoList[i].m_nPosition, PlayerInfoList[i].m_nCSN));
				}
			}
		}


		SetFormationNameMatchPlayer(PlayerInfoList);

		pGridObject.Reposition();
	}

	public void SetPlayerUIMatchRecord(Dictionary<long, MatchRecordPlayer> dict)
	{
		List<MatchRecordPlayer> PlayerInfoList = new List<MatchRecordPlayer>();
		foreach(KeyValuePair<long, MatchRecordPlayer> kv in dict)
		{
			PlayerInfoList.Add(kv.Value);
		}
		PlayerInfoList.Sort();
		
		F1GridHelper pGridObject = gameObject.transform.GetComponent<F1GridHelper>();
		
		pGridObject.RemoveChild();
		byte Index = 0;
		for(byte i=0; i<PlayerInfoList.Count; ++i)
		{
			if(PlayerInfoList[i].nPosition < 24)
			{
				if(Index < 11)
				{
					AddPlayer(Index, PlayerInfoList[i]);
					++Index;
				}
				else
				{
					F1Logger.Logger.LogWarning(string.Format("MatchResult_Player_UI_Controller(Record) - BestPosition OverFlow Pos : {0}, CSN : {1}", PlayerInfoList[i].nPosition, PlayerInfoList[i].nManagerCSN));
				}
			}
		}
		
		
		SetFormationNameMatchRecord(PlayerInfoList);
		
		pGridObject.Reposition();
	}
	
	/// <summary>
	/// Loads and instantiates the prefab on every call and parents it under this grid. Reparenting
	/// keeps the world transform, so position is then reset to zero and scale to one in local
	/// space. Index 2 is named "Player002", and the slot is activated only after the prefab is
	/// bound to it.
	/// </summary>
	void AddPlayer(byte ListIndex, F1SimulationEngine.CMatchPlayer mp)
	{
		if(mp == null)
		{
			Debug.Log("MatchResult_Player_UI_Controller CMatchPlayer is NULL!");
			return;
		}
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/MatchResult_Player_Prefab" ) );
		obj.transform.parent = gameObject.transform;
		obj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		obj.name = "Player"+ListIndex.ToString("D3");
		obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		MatchResultPlayer_Prefab Prefab=obj.GetComponent<MatchResultPlayer_Prefab>();
		Prefab.SetMatchResultPlayer(FormationObject[ListIndex], mp);
		FormationObject[ListIndex].SetActive(true);
	}
	
	/// <summary>
	/// Same steps as the engine-player version, but with the record prefab and
	/// `SetMatchResultRecordPlayer`.
	/// </summary>
	void AddPlayer(byte ListIndex, MatchRecordPlayer mp)
	{
		if(mp == null)
		{
			Debug.Log("MatchResult_Player_UI_Controller MatchRecordPlayer is NULL!");
			return;
		}
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/MatchResult_MatchRecordPlayer_Prefab" ) );
		obj.transform.parent = gameObject.transform;
		obj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		obj.name = "Player"+ListIndex.ToString("D3");
		obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		MatchResultPlayer_Prefab Prefab=obj.GetComponent<MatchResultPlayer_Prefab>();
		Prefab.SetMatchResultRecordPlayer(FormationObject[ListIndex], mp);
		FormationObject[ListIndex].SetActive(true);
	}

	/// <summary>
	/// Walks the first 11 sorted entries and labels each slot. Position 0 gets the last name. An
	/// edge position (remainder 1, remainder 0, or 23) gets the full name when it has no adjacent
	/// neighbour on its inner side. With such a neighbour it gets the full name only if the last
	/// name is 7 or more characters. A middle position gets the last name when isolated and the
	/// full name when either neighbour is adjacent. For example, with positions 6 and 7 present, 6
	/// has remainder 1 and its next entry is 7, so it shows only the last name unless that name has
	/// 7 or more characters.
	/// </summary>
	void SetFormationNameMatchPlayer(List<F1SimulationEngine.CMatchPlayer> PlayerInfoArr)
	{
		for (int i=0;i<11;i++)
		{
			if(PlayerInfoArr[i].m_nPosition >= 24)
				continue;
			TFPlayer playerinfo = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(PlayerInfoArr[i].m_nPlayerID);
			if(playerinfo == null)
			{
				F1Logger.Logger.LogWarning("PVE_Player_UI_Controller, SetFormationName() TFPlayer is NULL!");
				// Returns rather than continues, so one missing player definition leaves every
				// later slot unlabelled.
				return;
			}
			string FirstName = playerinfo.caConstAttr.sFirstName;
			string LastName = playerinfo.caConstAttr.sLastName;

			//Position이 0일 경우
			if(PlayerInfoArr[i].m_nPosition==0)
			{
				UILabel Name = FormationObject[i].transform.FindChild("Label_Name").gameObject.GetComponent<UILabel>();
				Name.text=LastName; 
			}
			//Position의 row가 1일 떄
			else if(PlayerInfoArr[i].m_nPosition%5==1)
			{
				if(PlayerInfoArr[i].m_nPosition==PlayerInfoArr[i+1].m_nPosition-1)
				{
					if(LastName.Length >= 7)
					{
						string RealName = UtilObject.UniqueInstance.CheckStringSpace(FirstName, LastName);
						UILabel Name = FormationObject[i].transform.FindChild("Label_Name").gameObject.GetComponent<UILabel>();
						Name.text=RealName; 
					}
					else
					{
						UILabel Name = FormationObject[i].transform.FindChild("Label_Name").gameObject.GetComponent<UILabel>();
						Name.text=LastName; 
					}
				}
				else
				{
					string RealName = UtilObject.UniqueInstance.CheckStringSpace(FirstName, LastName);
					UILabel Name = FormationObject[i].transform.FindChild("Label_Name").gameObject.GetComponent<UILabel>();
					Name.text=RealName; 
				}
			}
			//Position의 row가 5이거나 Position이 23일 때(Position이 23일 경우 row가 4임에도 0으로 나와 따로 처리)
			else if(PlayerInfoArr[i].m_nPosition%5==0||PlayerInfoArr[i].m_nPosition==23)
			{
				if(PlayerInfoArr[i].m_nPosition==PlayerInfoArr[i-1].m_nPosition+1)
				{
					if(LastName.Length >= 7)
					{
						string RealName = UtilObject.UniqueInstance.CheckStringSpace(FirstName, LastName);
						UILabel Name = FormationObject[i].transform.FindChild("Label_Name").gameObject.GetComponent<UILabel>();
						Name.text=RealName; 
					}
					else
					{
						UILabel Name = FormationObject[i].transform.FindChild("Label_Name").gameObject.GetComponent<UILabel>();
						Name.text=LastName; 
					}
				}
				else
				{
					string RealName = UtilObject.UniqueInstance.CheckStringSpace(FirstName, LastName);
					UILabel Name = FormationObject[i].transform.FindChild("Label_Name").gameObject.GetComponent<UILabel>();
					Name.text=RealName; 
				}
			}
			//Position의 row가 2 or 3 일때 양옆에 포지션이 없는 경우
			else if(PlayerInfoArr[i].m_nPosition!=PlayerInfoArr[i-1].m_nPosition+1&&PlayerInfoArr[i].m_nPosition!=PlayerInfoArr[i+1].m_nPosition-1)
			{
				UILabel Name = FormationObject[i].transform.FindChild("Label_Name").gameObject.GetComponent<UILabel>();
				Name.text=LastName;
			}
			else if(PlayerInfoArr[i].m_nPosition==PlayerInfoArr[i-1].m_nPosition+1||PlayerInfoArr[i].m_nPosition==PlayerInfoArr[i+1].m_nPosition-1)
			{
				string RealName = UtilObject.UniqueInstance.CheckStringSpace(FirstName, LastName);
				UILabel Name = FormationObject[i].transform.FindChild("Label_Name").gameObject.GetComponent<UILabel>();
				Name.text=RealName;
			}
			
		}
	}

	/// <summary>
	/// Applies the same labelling rules as `SetFormationNameMatchPlayer`, reading `nPosition` and
	/// `nPlayerID` from record players.
	/// </summary>
	void SetFormationNameMatchRecord(List<MatchRecordPlayer> PlayerInfoArr)
	{
		for (int i=0;i<11;i++)
		{
			if(PlayerInfoArr[i].nPosition >= 24)
				continue;

			TFPlayer playerinfo = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(PlayerInfoArr[i].nPlayerID);
			if(playerinfo == null)
			{
				F1Logger.Logger.LogWarning("PVE_Player_UI_Controller, SetFormationName() TFPlayer is NULL!");
				// As in the engine-player version, a missing player definition ends labelling for
				// all remaining slots.
				return;
			}
			string FirstName = playerinfo.caConstAttr.sFirstName;
			string LastName = playerinfo.caConstAttr.sLastName;
			
			//Position이 0일 경우
			if(PlayerInfoArr[i].nPosition==0)
			{
				UILabel Name = FormationObject[i].transform.FindChild("Label_Name").gameObject.GetComponent<UILabel>();
				Name.text=LastName; 
			}
			//Position의 row가 1일 떄
			else if(PlayerInfoArr[i].nPosition%5==1)
			{
				if(PlayerInfoArr[i].nPosition==PlayerInfoArr[i+1].nPosition-1)
				{
					if(LastName.Length >= 7)
					{
						string RealName = UtilObject.UniqueInstance.CheckStringSpace(FirstName, LastName);
						UILabel Name = FormationObject[i].transform.FindChild("Label_Name").gameObject.GetComponent<UILabel>();
						Name.text=RealName; 
					}
					else
					{
						UILabel Name = FormationObject[i].transform.FindChild("Label_Name").gameObject.GetComponent<UILabel>();
						Name.text=LastName; 
					}
				}
				else
				{
					string RealName = UtilObject.UniqueInstance.CheckStringSpace(FirstName, LastName);
					UILabel Name = FormationObject[i].transform.FindChild("Label_Name").gameObject.GetComponent<UILabel>();
					Name.text=RealName; 
				}
			}
			//Position의 row가 5이거나 Position이 23일 때(Position이 23일 경우 row가 4임에도 0으로 나와 따로 처리)
			else if(PlayerInfoArr[i].nPosition%5==0||PlayerInfoArr[i].nPosition==23)
			{
				if(PlayerInfoArr[i].nPosition==PlayerInfoArr[i-1].nPosition+1)
				{
					if(LastName.Length >= 7)
					{
						string RealName = UtilObject.UniqueInstance.CheckStringSpace(FirstName, LastName);
						UILabel Name = FormationObject[i].transform.FindChild("Label_Name").gameObject.GetComponent<UILabel>();
						Name.text=RealName; 
					}
					else
					{
						UILabel Name = FormationObject[i].transform.FindChild("Label_Name").gameObject.GetComponent<UILabel>();
						Name.text=LastName; 
					}
				}
				else
				{
					string RealName = UtilObject.UniqueInstance.CheckStringSpace(FirstName, LastName);
					UILabel Name = FormationObject[i].transform.FindChild("Label_Name").gameObject.GetComponent<UILabel>();
					Name.text=RealName; 
				}				
			}
			//Position의 row가 2 or 3 일때 양옆에 포지션이 없는 경우
			else if(PlayerInfoArr[i].nPosition!=PlayerInfoArr[i-1].nPosition+1&&PlayerInfoArr[i].nPosition!=PlayerInfoArr[i+1].nPosition-1)
			{
				UILabel Name = FormationObject[i].transform.FindChild("Label_Name").gameObject.GetComponent<UILabel>();
				Name.text=LastName;
			}
			else if(PlayerInfoArr[i].nPosition==PlayerInfoArr[i-1].nPosition+1||PlayerInfoArr[i].nPosition==PlayerInfoArr[i+1].nPosition-1)
			{
				string RealName = UtilObject.UniqueInstance.CheckStringSpace(FirstName, LastName);
				UILabel Name = FormationObject[i].transform.FindChild("Label_Name").gameObject.GetComponent<UILabel>();
				Name.text=RealName;
			}
			
		}
	}
}
