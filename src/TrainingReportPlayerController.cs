/*
 * Builds the scrolling list of the user's team players for the training report, one
 * TrainingReportPlayerInfo row per player, with header rows for the default squad and the
 * reserves. Reset runs from Awake and again from TrainingIndividualReportDataController, and each
 * time it rebuilds the whole grid from the team list.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrainingReportPlayerController : MonoBehaviour
{
	public F1GridHelper		trainGrid;
	public UIScrollBar		scroll;
	
	public GameObject objectCantTrainingEmpty;			// 훈련할 수없는 빈 selection
	
	/// <summary>
	/// Tracks whether the reserve header was inserted during the current Reset, so it appears only
	/// before the first reserve player.
	/// </summary>
	public bool bResDelimeter					= false;
	
	public PlayerInformation_InsertSkillPopupController pInsertSkillController;
	
	Dictionary<long, GameObject> m_mPlayerListObject = new Dictionary<long, GameObject>();

	void Start()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void Awake()
	{
		Reset();
	}

	public void Reset()
	{
		
		TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		// Sorts the team list held by UserManager in place, so the new order is kept on that list
		// itself.
		teamInfo.m_lPlayerList.Sort();

		trainGrid.RemoveChild();
		m_mPlayerListObject.Clear();
		bResDelimeter = false;

		bool bIsEmpty = true;
		for(byte i=0;i<teamInfo.m_lPlayerList.Count;++i)
		{
			AddPlayer(i, teamInfo.m_lPlayerList[i]);
			
			if(teamInfo.m_lPlayerList[i].nSkillID > 0)
				bIsEmpty = false;
		}
		// The empty notice shows only when no player has a skill to train.
		objectCantTrainingEmpty.SetActive(bIsEmpty);

		trainGrid.Reposition();
		scroll.scrollValue = 0;
	}
	
	void InsertDelimeter(string strDelimeterText)
	{
		GameObject goPrefab = (GameObject)Instantiate(Resources.Load("Prefabs/SquadPlayerDelimeter_Prefab"));
		goPrefab.transform.parent = trainGrid.transform;
		Vector3 pos = goPrefab.transform.localPosition;
		
		goPrefab.transform.localPosition = new Vector3(pos.x,pos.y,0);
		goPrefab.name = "Player" + strDelimeterText;
		GameObject goPosContent = goPrefab.transform.Find("Label_DelimeterText").gameObject;
		UILabel pPosLabel = goPosContent.GetComponent<UILabel>();
		pPosLabel.text = strDelimeterText;
		goPrefab.transform.localScale = new Vector3(1, 1, 1);
	}
	
	public void AddPlayer(int iIndex, PlayerInfo pi)
	{
		if(pi == null)
		{
			Debug.Log("TrainingReportPlayerController PlayerInfo is NULL!");
			return;
		}

		// Stamina outside 0 to 100 is logged and set to 0 on the player data itself before the row
		// is built.
		if(pi.nStamina < 0 || pi.nStamina > 100)
		{
			Debug.LogWarning(string.Format("TrainingReportPlayerController -> AddPlayer : Invalid Stamina({0})", pi.nStamina));
			pi.nStamina = 0;
		}

		// The default-squad header goes before the first row whatever that player's position.
		if( iIndex == 0 )
		{
			InsertDelimeter( Singleton<StringTable>.UniqueInstance.GetString((int)StringTableFileIndex.such5_squadText_txt.ECommon.SQUADDEFAULT) );
		}
		else if( pi.Position == Position.RES && !bResDelimeter )
		{
			InsertDelimeter( Singleton<StringTable>.UniqueInstance.GetString((int)StringTableFileIndex.such5_squadText_txt.ECommon.SQUADRESERVE) );
			bResDelimeter = true;
		}
		
		
		GameObject goPrefab = (GameObject)Instantiate(Resources.Load("Prefabs/Training/TrainingReport"));
		goPrefab.transform.parent = trainGrid.transform;
		Vector3 pos = goPrefab.transform.localPosition;
		
		goPrefab.transform.localPosition = new Vector3(pos.x,pos.y,0);
		// The index is zero-padded to three digits, e.g. 7 gives Player007.
		goPrefab.name = "Player" + iIndex.ToString("D3");
		goPrefab.transform.localScale = new Vector3(1, 1, 1);
		
		UIPanel panel = goPrefab.GetComponent<UIPanel>();
		if(null != panel)
			Destroy(panel);
		
		TrainingReportPlayerInfo playerItem = goPrefab.GetComponent<TrainingReportPlayerInfo>();
		playerItem.UpdateUI(pi);
	}
}
