/*
 * Builds the scrollable list of individual-training entries for one training kind. UpdateList
 * clears the grid and walks the permanent training map, keeping entries of the requested kind that
 * are flagged to show and, for event trainings, whose event is open. Each kept entry becomes a
 * prefab copy filled through MoTrainingIndividualDataSetter.SetData with the player count. The
 * grid is then laid out again and the draggable panel springs back to its origin.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoTrainingIndividualDataController : MonoBehaviour
{
	public UIGrid gridObject;
	public GameObject trainingSubMenuPrefab;
	private List<GameObject>[] arraylTraining;
	private List<GameObject> lTrainingCoach = new List<GameObject>();
	private List<GameObject> lTrainingTechnical = new List<GameObject>();
	private List<GameObject> lTrainingLaboratory = new List<GameObject>();	
	private UIDraggablePanel dragPanel;
	
	/// <summary>
	/// Creates one list entry and fills it through SetData before parenting. Its name carries the
	/// training ID, for example "IndividualTraining12" for ID 12.
	/// </summary>
	private void AddIndividualTraining(TFIndividualTraining pInfo, int nPlayerCount)
	{
		GameObject go = (GameObject)Instantiate(trainingSubMenuPrefab);
		go.name = "IndividualTraining"+ pInfo.nTrainingID;
		MoTrainingIndividualDataSetter trainingSetter = go.GetComponent<MoTrainingIndividualDataSetter>();
		trainingSetter.SetData(pInfo,nPlayerCount);
		// Assigning a parent keeps the world transform, so local scale and position are reset
		// right after it. Reposition later sets the x and y.
		go.transform.parent = gridObject.transform;
		go.transform.localScale = new UnityEngine.Vector3(1.0f,1.0f,1.0f);
		go.transform.localPosition = new UnityEngine.Vector3(0.0f,0.0f,-1.0f);
		go.SetActive( true );
	}
	
	public void UpdateList(Constant.INDIVIDUAL_TRAINING_KIND eKind, int nPlayerCount)
	{
		// Unity destroys objects at the end of the frame, so childCount stays stable while this
		// loop runs by index. DetachChildren then removes them from the grid at once, so
		// Reposition lays out only the new entries.
		for(int i=0; i<gridObject.transform.childCount;i++)
			DestroyObject(gridObject.transform.GetChild(i).gameObject);
		
		gridObject.transform.DetachChildren();
		
		Dictionary<int,TFIndividualTraining> map = Singleton<TFPermanentData>.UniqueInstance.GetIndividualTrainingMap();
		foreach(KeyValuePair<int, TFIndividualTraining> pair in map)
		{
			if((Constant.INDIVIDUAL_TRAINING_KIND)pair.Value.nKind != eKind)
				continue;
			
			if(pair.Value.bShow == false)
				continue;
			
			// An event training is listed only while its event is open for this training ID.
			if(pair.Value.bEvent == true)
			{
				if(Singleton<TFEventManager>.UniqueInstance.IsActiveEventOpenClientSceneID(Constant.EventOpenClientScene.IndividualTraining, pair.Value.nTrainingID) == false)
					continue;
			}
			
			AddIndividualTraining(pair.Value, nPlayerCount);
		}
		
		gridObject.Reposition();
		
		// The panel is looked up on the first call and reused afterwards.
		if(dragPanel == null)
		{
			dragPanel = NGUITools.FindInParents<UIDraggablePanel>(gridObject.gameObject);
		}
		// Scrolls the list back to its start after every rebuild.
		SpringPanel.Begin(dragPanel.gameObject, Vector3.zero, 13f);
	}

}
