/*
 * Builds one list item per visible team training and keeps them in four lists indexed by the
 * training kind minus 1. It shows one kind at a time by moving that list's items under a grid.
 * InitAllTrainingData must run before AddTeamTraining or AttachList, because it creates the array
 * both of them index. Items that are no longer shown are deactivated and detached rather than
 * destroyed, so switching kinds reuses them. They are destroyed only when the data is rebuilt.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoTrainingTeamDataController : MonoBehaviour
{
	public UIGrid gridObject;

	public GameObject trainingTeamSubMenuPrefab;

	#region Property
	/// <summary>
	/// Slots 0 to 3 hold the attack, defense, PM and overall lists, in that order.
	/// </summary>
	List<GameObject>[] arraylTraining = null;

	List<GameObject> lTrainingAttack	= new List<GameObject>();
	List<GameObject> lTrainingDefense	= new List<GameObject>();
	List<GameObject> lTrainingPM		= new List<GameObject>();
	List<GameObject> lTrainingOverAll	= new List<GameObject>();

	UIDraggablePanel dragPanel = null;
	#endregion

	public void InitAllTrainingData()
	{
		//초기화
		if (arraylTraining != null)
		{
			// Items are detached from the grid first, so it holds no children that are about to be
			// destroyed.
			DetachList();

			for (int kind = 0; kind < arraylTraining.Length; ++kind)
			{
				List<GameObject> list = arraylTraining[kind];
				for (int i = 0; i < list.Count; ++i)
				{	
					DestroyObject(list[i]);
				}
				list.Clear();
			}
		}
		
		// The same list objects, emptied above, are placed back into a new array, so repeated
		// calls start from empty lists.
		arraylTraining = new List<GameObject>[4]{lTrainingAttack, lTrainingDefense, lTrainingPM, lTrainingOverAll};

		Dictionary<int, TFTeamTraining> dict = Singleton<TFPermanentData>.UniqueInstance.GetTeamTrainingMap();
		foreach	( KeyValuePair<int, TFTeamTraining> element in dict )
		{
			if ( false == element.Value.bShow )
				continue;

			AddTeamTraining(element.Value);
		}
	}

	public void AddTeamTraining(TFTeamTraining pInfo)
	{
		GameObject item = (GameObject)Instantiate(trainingTeamSubMenuPrefab);
		item.name = "TeamTraining"+pInfo.nTrainingID;
		
		MoTrainingTeamDataSetter dataSetter = item.GetComponent<MoTrainingTeamDataSetter>();
		dataSetter.SetData(pInfo);
		// New items start inactive and unparented until AttachList places them under the grid.
		item.SetActive(false);

		// nKind must be between 1 and 4. For example, kind 3 goes into the PM list at index 2.
		arraylTraining[pInfo.nKind-1].Add(item);
	}

	public void AttachList(Constant.TEAM_TRAINING_KIND eKind)
	{	
		DetachList();

		// The kind enum is also 1-based, so its value minus 1 selects the list.
		for (int i = 0; i < arraylTraining[(ushort)eKind-1].Count; ++i)
		{
			GameObject item = arraylTraining[(ushort)eKind-1][i];
			MoTrainingTeamDataSetter dataSetter = item.GetComponent<MoTrainingTeamDataSetter>();

			// Event trainings are skipped while their event is not active. They stay in the list
			// and can appear on a later call.
			if ( dataSetter.teamTraining.bEvent && !Singleton<TFEventManager>.UniqueInstance.IsActiveEventOpenClientSceneID(Constant.EventOpenClientScene.TeamTraining, dataSetter.teamTraining.nTrainingID))
				continue;

			item.transform.parent = gridObject.transform;
			item.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			// Items sit at z -1 relative to the grid; Reposition below sets their layout
			// positions.
			item.transform.localPosition = Vector3.zero + new Vector3(0, 0, -1.0f);
			item.SetActive(true);
		}

		gridObject.Reposition();

		if (dragPanel == null)
			dragPanel = NGUITools.FindInParents<UIDraggablePanel>(gridObject.gameObject);

		// The drag panel is springed back to its origin so each newly attached list starts
		// scrolled to the top.
		SpringPanel.Begin (dragPanel.gameObject, Vector3.zero, 30f);
	}

	void DetachList()
	{
		// Children are deactivated before detaching, so the detached items stay hidden outside the
		// grid.
		for ( int i = 0; i < gridObject.transform.childCount; ++i)
		{
			gridObject.transform.GetChild(i).gameObject.SetActive(false);
		}
		gridObject.transform.DetachChildren();
	}
}
