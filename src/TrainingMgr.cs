/*
 * Builds and lays out a vertical grid of training rows, one row per player in
 * TeamInfo.m_lPlayerList. Reset sorts that list, clears the grid and calls AddPlayer for each
 * player; AddPlayer adds header delimiters and instantiates each row. Clearing bIsFirst makes the
 * next Update call Reposition, which runs ResetPosition to regroup rows by Position, can swap two
 * rows, and sets explicit y offsets. Rows are tracked twice: a dictionary keyed by player serial
 * and a list in insertion order.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrainingMgr : MonoBehaviour {
	/// <summary>
	/// Keyed by nPlayerSrl. After a swap in ResetPosition, each serial maps to the row that now
	/// displays that player.
	/// </summary>
	Dictionary<long, GameObject> m_mPlayerListObject = new Dictionary<long, GameObject>();
	/// <summary>
	/// Holds rows in AddPlayer order; ResetPosition and OnAverageAllPlayerPoint iterate over it.
	/// </summary>
	protected List<GameObject> m_lPlayerListObject = new List<GameObject>();
	
	public UIDraggablePanel dragPanel;
	public F1GridHelper trainGrid;
	public UIScrollBar scroll;
	
	public UIPanel TrainingPlayersSliderPanel;
	
	/// <summary>
	/// Counts every grid child right after Reset, delimiters included, not just players.
	/// </summary>
	protected int TotalPlayersCount = 0 ;
	
	/// <summary>
	/// InsertDelimeter stores these using name number 0 and 1. The reserve one stays null when no
	/// reserve player is added, and ResetPosition skips null entries.
	/// </summary>
	GameObject pDelimeterFirst;
	GameObject pDelimeterReserve;
	
	public GameObject SaveObject;
	public GameObject CancelObject;
	
	/// <summary>
	/// While false, the next Update runs Reposition once and then sets it true.
	/// </summary>
	public bool bIsFirst;
	public bool bFirstUpdateSkill;
	public bool bResDelimeter = false;
	
	public GameObject objectAutoAttribute;
	
	/// <summary>
	/// While true, Update leaves objectAutoAttribute as it is; TrainingPlayerData.Update also stops
	/// animating.
	/// </summary>
	public bool fShowTrainingResultPopup = false;
	
	/// <summary>
	/// Starts at 0 and becomes 1 once the reserve delimiter is inserted. It prefixes the names of
	/// all later rows.
	/// </summary>
	int nObjectNameNum = 0;
	
	// Use this for initialization
	void Start () {
		Reset(false);
	}
	
	// Update is called once per frame
	void Update () {
		// bFirstUpdateSkill is read once and then cleared, so only this first reposition uses
		// skill mode.
		if(!bIsFirst)
		{
			bIsFirst = true;
			this.Reposition(bFirstUpdateSkill);
			bFirstUpdateSkill = false;
		}
		
		if( false == fShowTrainingResultPopup)
			objectAutoAttribute.SetActive (Singleton<UserManager>.UniqueInstance.TeamInfo.ExistLevelUpPlayer());
	}
	
	public void Reposition(bool bIsSkill)
	{
		trainGrid.Reposition();
		
		// With both serials 0, the swap branch runs only if the dictionary holds key 0; otherwise
		// only regrouping and layout run.
		ResetPosition(0,0,bIsSkill);
		
		scroll.scrollValue = 0;
		TrainingPlayersSliderPanel.alpha = 0.9f;
		TrainingPlayersSliderPanel.alpha = 1.0f;
	}
	
	public void OnCheckAverageAllPlayerPopup()
	{
		Util.AddMessageBox(94000006, MessageBox.TYPE.OK_CANCEL, OnAverageAllPlayerPoint);
	}
	
	/// <summary>
	/// Calls AveragePointUp on the PlayerInfo of every row in the list, then shows a confirmation
	/// box.
	/// </summary>
	public void OnAverageAllPlayerPoint()
	{
		for(int i = 0 ; i < m_lPlayerListObject.Count ; i++)
		{
			TrainingPlayerInfo tp = m_lPlayerListObject[i].GetComponent<TrainingPlayerInfo>();
			tp.playerInfo.AveragePointUp ();
		}
		Util.AddMessageBox(94000007, MessageBox.TYPE.OK, null);
	}
	
	/// <summary>
	/// Removes rows whose player serial is no longer in TeamInfo.m_lPlayerList; it adds no rows.
	/// The outer loop runs once per row of difference in count, and each pass deletes at most one
	/// stale row before rescanning. For example, 12 rows and 10 players give 2 passes. Rows without
	/// a TrainingPlayerInfo are skipped.
	/// </summary>
	public void ResetObject()
	{
		TeamInfo tempTeamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		
		int nRemoveCount = System.Math.Abs(m_lPlayerListObject.Count - tempTeamInfo.m_lPlayerList.Count);
		for(int i = 0 ; i < nRemoveCount ; i++)
		{
			for(int j = 0 ; j < m_lPlayerListObject.Count ; j++)
			{
				TrainingPlayerInfo tp = m_lPlayerListObject[j].GetComponent<TrainingPlayerInfo>();
				if(tp == null)
					continue;
				
				bool bIsIncludePlayer = false;
				for(int BSIndex = 0 ; BSIndex < tempTeamInfo.m_lPlayerList.Count ; BSIndex++)
				{
					if(tp.playerInfo.nPlayerSrl == tempTeamInfo.m_lPlayerList[BSIndex].nPlayerSrl)
					{
						bIsIncludePlayer = true;
						break;
					}
				}
				if(!bIsIncludePlayer)
				{
					Object.Destroy(m_lPlayerListObject[j]);
					m_mPlayerListObject.Remove(tp.playerInfo.nPlayerSrl);
					// The list entry is removed right away, so the break after it keeps the index
					// j from going stale.
					m_lPlayerListObject.RemoveAt(j);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Rebuilds every row from scratch. It clears both collections, the reserve-delimiter flag and
	/// the naming number, so delimiters and names start over.
	/// </summary>
	public void Reset(bool bIsSkill) {
		TeamInfo tmIf = Singleton<UserManager>.UniqueInstance.TeamInfo;
		Singleton<UserManager>.UniqueInstance.PvpInfo.CalculateTodayIndexForAllLeague();
		//list sort
		tmIf.m_lPlayerList.Sort();
		
		trainGrid.RemoveChild();
		
		m_mPlayerListObject.Clear();
		m_lPlayerListObject.Clear();
		bResDelimeter = false;
		nObjectNameNum = 0;
		
		for( byte i = 0; i < tmIf.m_lPlayerList.Count; ++i) {
			AddPlayer(i, tmIf.m_lPlayerList[i], bIsSkill);
		}
		this.TotalPlayersCount = trainGrid.transform.childCount;
	}
	
	/// <summary>
	/// Detaches every grid child, then reattaches the rows in a fixed order. The first delimiter
	/// comes first, then rows for each Position from GK to RES in enum order, with the reserve
	/// delimiter just before the RES rows. Rows whose Position lies outside that range stay
	/// detached.
	/// </summary>
	public void ResetPosition(long nFromPlayerSrl = 0, long nToPlayerSrl = 0, bool bIsSkill = false) {
		trainGrid.transform.DetachChildren();		
		
		if( m_mPlayerListObject.ContainsKey(nFromPlayerSrl) && m_mPlayerListObject.ContainsKey(nToPlayerSrl) ) {
			GameObject oFromObject = m_mPlayerListObject[nFromPlayerSrl];	//From Player Source GameObject
			TrainingPlayerInfo tpi1 = oFromObject.GetComponent<TrainingPlayerInfo>();
			
			GameObject oToObject = m_mPlayerListObject[nToPlayerSrl];		//To Player Source GameObject
			TrainingPlayerInfo tpi2 = oToObject.GetComponent<TrainingPlayerInfo>();
			
			// tpTemp keeps the first row's PlayerInfo before UpdateUI hands each row the other's
			// player. The dictionary entries are then swapped to match.
			PlayerInfo tpTemp = tpi1.playerInfo;
			tpi1.UpdateUI( tpi2.playerInfo, false );
			tpi2.UpdateUI( tpTemp, false );
			
			m_mPlayerListObject[nToPlayerSrl] = oFromObject;
			m_mPlayerListObject[nFromPlayerSrl] = oToObject;
		}
		
		List<GameObject> aGridObject = new List<GameObject>();
		aGridObject.Add( pDelimeterFirst );
		for( Position pos = Position.GK; pos <= Position.RES; ++pos )
		{
			if( pos == Position.RES )
			{
				aGridObject.Add( pDelimeterReserve );
			}
			foreach( GameObject oObject in m_lPlayerListObject ) {
				TrainingPlayerInfo tpi = oObject.GetComponent<TrainingPlayerInfo>();
				if( tpi.playerInfo.Position == pos ) 
				{
					tpi.UpdateUI(tpi.playerInfo, bIsSkill);
					aGridObject.Add( oObject );
				}
			}
		}
		
		for(int i = 0; i < aGridObject.Count; ++i) {
			if( aGridObject[i] == null ) continue;
			aGridObject[i].transform.parent = trainGrid.transform;
			TrainingPlayerInfo tpi = aGridObject[i].GetComponent<TrainingPlayerInfo>();
			if( tpi != null && tpi.playerInfo != null )
			{
				// Outside the "PVETeamManage" scene, every player row gets SetStatus(true)
				// followed by SetStatus(false).
				if( Application.loadedLevelName != "PVETeamManage" )
				{
					tpi.SetStatus( true );
					tpi.SetStatus( false );
				}
			}
			Vector3 _localPos;
			_localPos = aGridObject[i].transform.localPosition;
			_localPos.x = -2.0f;
			
			// The offset is based on the index in aGridObject, so skipped null entries still take
			// up a slot. Rows are 20.2 apart, with an extra 3 units at index 21 and 6 beyond it.
			// For example, i=1 gives -16.2, i=21 gives -417.2 and i=22 gives -434.4.
			if(i == 0)
				_localPos.y = 0.0f;
			else if( i >= 1 && i <= 20 )
				_localPos.y = i * -20.2f + 4.0f;
			else if( i == 21)
				_localPos.y = i * -20.2f + 7.0f;
			else
				_localPos.y = i * -20.2f + 10.0f;
			
			aGridObject[i].transform.localPosition = _localPos;
		}	
		
		// Save and Cancel are shown only when IsEqualFormationPosition reports false.
		if(!Singleton<UserManager>.UniqueInstance.TeamInfo.IsEqualFormationPosition())
		{
			this.SaveObject.SetActive(true);
			this.CancelObject.SetActive(true);
		}
		else
		{
			this.SaveObject.SetActive(false);
			this.CancelObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Instantiates a delimiter prefab under the grid at z 0 and scale 1, and sets its label text.
	/// It keeps a reference only for name number 0 or 1.
	/// </summary>
	protected virtual void InsertDelimeter( string strDelimeterText, int _nNameNum ) {
		GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/SquadPlayerDelimeter_Prefab"));
		go.transform.parent = trainGrid.transform;
		
		Vector3 localPos = go.transform.localPosition;
		go.transform.localPosition = new Vector3(localPos.x, localPos.y, 0);
		
		go.name = _nNameNum + "_Player_Delimeter_" + _nNameNum;
		GameObject go_text = go.transform.Find("Label_DelimeterText").gameObject;
		UILabel ul = go_text.GetComponent<UILabel>();
		ul.text = strDelimeterText;
		
		go.transform.localScale = new Vector3(1,1,1);
		
		if(_nNameNum == 0)
			pDelimeterFirst = go;
		else if(_nNameNum == 1)
			pDelimeterReserve = go;
	}
	
	/// <summary>
	/// Logs and skips a null player. A stamina value outside 0 to 100 is reset to 0.
	/// </summary>
	public virtual void AddPlayer( int ListIndex, PlayerInfo pi, bool bIsSkill)
	{
        if(pi == null)
		{
			Debug.Log("TrainingMgr PlayerInfo is NULL!");
			return;
		}
        else if(pi.nStamina < 0 || pi.nStamina > 100)
		{
			Debug.LogWarning(string.Format("TrainingMgr -> AddPlayer : Invalid Stamina({0})", pi.nStamina));
			pi.nStamina = 0;
		}
		
		
		// Index 0 always gets the first header (string 30048). The first RES player at a later
		// index gets the reserve header (30049) and switches naming to 1.
		if( ListIndex == 0) 
		{
			InsertDelimeter(Singleton<StringTable>.UniqueInstance.GetString(30048), nObjectNameNum);
		}		
		else if( pi.Position == Position.RES && bResDelimeter == false) 
		{
			nObjectNameNum = 1;
			InsertDelimeter(Singleton<StringTable>.UniqueInstance.GetString(30049), nObjectNameNum);
			bResDelimeter = true;
		}
		
		GameObject oNewPlayerInfo = (GameObject)Instantiate(Resources.Load("Prefabs/Training/TrainingPlayer_Prefab"));
		UIPanel parentPanel = oNewPlayerInfo.GetComponent<UIPanel>();
		
		// The row prefab's own UIPanel is destroyed, so the row has no panel of its own.
		if(parentPanel != null)
			UnityEngine.Object.Destroy(parentPanel);
		
		oNewPlayerInfo.transform.parent = trainGrid.transform;
		
		Vector3 pos = oNewPlayerInfo.transform.localPosition;
		oNewPlayerInfo.transform.localPosition = new Vector3(pos.x, pos.y, 0);
		
		// For example, name number 1 and index 17 give "1_Player_Obj_017".
		oNewPlayerInfo.name = nObjectNameNum + "_Player_Obj_" + ListIndex.ToString("D3");
	
		Vector3 origScale = new Vector3(1, 1, 1);
		oNewPlayerInfo.transform.localScale = origScale;
		
		TrainingPlayerInfo tpi = oNewPlayerInfo.GetComponent<TrainingPlayerInfo>();
		tpi.UpdateUI( pi, bIsSkill);
		
		// Dictionary.Add throws if two players share a serial.
		m_mPlayerListObject.Add(pi.nPlayerSrl, oNewPlayerInfo);
		m_lPlayerListObject.Add(oNewPlayerInfo);
	}
	
	/// <summary>
	/// Enables or disables UIDragPanelContents on every grid child. When enabling, it also clears
	/// the drag panel's pressed state.
	/// </summary>
	public void OnSetOnDragComponent(bool bIsOn)
	{
		for(int i=0; i < trainGrid.transform.childCount; ++i)
		{
			UIDragPanelContents dragPanelContents = trainGrid.transform.GetChild (i).GetComponent<UIDragPanelContents>();
			if(dragPanelContents)
			{
				dragPanelContents.enabled = bIsOn;
				if(bIsOn)
				{
					this.dragPanel.mPressed = false;
				}
			}
		}
	}
}
