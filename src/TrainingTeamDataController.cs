/*
 * Builds one inactive list item per shown team training from permanent data and sorts the items
 * into four lists by kind. AttachList later moves one kind's items under the grid.
 * InitAllTrainingData must run first, because it builds arraylTraining, which AddTeamTraining and
 * AttachList index. DetachList deactivates and unparents everything in the grid, while the items
 * stay in their lists for reuse. It also records, per kind, whether any training has an active
 * event, and GetEventCheck reads that flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrainingTeamDataController : MonoBehaviour
{
	public UIGrid gridObject;
	public List<GameObject>[] arraylTraining;
	public List<GameObject> lTrainingAttack = new List<GameObject>(); 
	public List<GameObject> lTrainingDefense = new List<GameObject>(); 
	public List<GameObject> lTrainingPM = new List<GameObject>(); 
	public List<GameObject> lTrainingOverAll = new List<GameObject>(); 
	/// <summary>
	/// Indexed by the raw kind value, so kinds 1 to 4 use slots 1 to 4 and slot 0 is not written
	/// here.
	/// </summary>
	private bool[] brrEventCheck = new bool[5];

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{	
	}

	public bool GetEventCheck(Constant.TEAM_TRAINING_KIND eKind)
	{
		return brrEventCheck[(int)eKind];
	}

	public void InitAllTrainingData()
	{
		// The order must follow the kind values: kind 1 maps to index 0, and so on up to kind 4 at
		// index 3.
		arraylTraining = new List<GameObject>[] { lTrainingAttack, lTrainingDefense, lTrainingPM, lTrainingOverAll };

		Dictionary<int, TFTeamTraining> mapTraining = Singleton<TFPermanentData>.UniqueInstance.GetTeamTrainingMap();
		foreach( KeyValuePair<int, TFTeamTraining> pair in mapTraining )
		{
			if( pair.Value.bShow == false ) continue;

			AddTeamTraining(pair.Value);
		}
	}


	public void AddTeamTraining(TFTeamTraining pInfo)
	{
		GameObject Instance;
		Instance = (GameObject)Instantiate(Resources.Load("Prefabs/Training/TrainingTeamList_Prefab"));
		Instance.name = "TeamTraining" + pInfo.nTrainingID;
		TrainingTeamDataSetter Setter = Instance.GetComponent<TrainingTeamDataSetter>();
		Setter.SetData(pInfo);		
		Instance.SetActive(false);
		// Parked inactive and off-screen until AttachList reparents it under the grid.
		Instance.transform.position = new Vector3(0, -100f, 0);

		bool bEvent = Singleton<TFEventManager>.UniqueInstance.IsActiveEventOpenClientSceneID(Constant.EventOpenClientScene.TeamTraining, pInfo.nTrainingID);

		arraylTraining[pInfo.nKind - 1].Add(Instance);

		// Once a kind's flag is true it stays true; a later training without an event cannot clear
		// it.
		if (brrEventCheck[pInfo.nKind] == false)
		{
			brrEventCheck[pInfo.nKind] = bEvent;
		}
	}	

	public void AttachList(Constant.TEAM_TRAINING_KIND eKind )
	{
		// The kind value minus one picks the list, e.g. kind 2 uses index 1.
		for (int i = 0; i < arraylTraining[(ushort)eKind - 1].Count; ++i)
		{
			arraylTraining[(ushort)eKind - 1][i].transform.parent = (gridObject).transform;
			arraylTraining[(ushort)eKind - 1][i].transform.localScale = new Vector3(1f, 1f, 1f);
			arraylTraining[(ushort)eKind - 1][i].transform.localPosition = new Vector3(0, 0, -1f);
			arraylTraining[(ushort)eKind - 1][i].SetActive(true);

			TrainingTeamDataSetter setter = arraylTraining[(ushort)eKind - 1][i].GetComponent<TrainingTeamDataSetter>();

			// Items are first activated, then hidden again if they are not shown or if their event
			// is not currently active.
			if (setter.teamTraining.bShow == false)
			{
				arraylTraining[(ushort)eKind - 1][i].SetActive(false);
			}

			if (setter.teamTraining.bEvent && !Singleton<TFEventManager>.UniqueInstance.IsActiveEventOpenClientSceneID(Constant.EventOpenClientScene.TeamTraining, setter.teamTraining.nTrainingID))
			{
				arraylTraining[(ushort)eKind - 1][i].SetActive(false);
			}
		}

		// Repositioning after all items are attached lays them out in one pass.
		gridObject.Reposition();
	}

	public void DetachList()
	{
		for (int i = 0; i < gridObject.transform.childCount; ++i)
		{
			gridObject.transform.GetChild(i).gameObject.SetActive(false);
		}

		// Children are deactivated before unparenting, so the detached items stay hidden until the
		// next AttachList.
		gridObject.transform.DetachChildren();
	}
}
