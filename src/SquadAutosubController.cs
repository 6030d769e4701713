/*
 * Owns the 24 slot objects of the auto-substitution board and rebuilds them from the current
 * formation's data. Reset runs on Awake and after edits from the slots. It first packs Formation1
 * to Formation24 into FormationObject and returns each slot to empty at its field position. It
 * then shows the slots the formation uses and puts each of the first 11 autosub entries that names
 * a known player into its stored slot. Exceptions during the rebuild are caught and logged,
 * leaving the board as far as it got.
 */
using UnityEngine;

public class SquadAutosubController : MonoBehaviour {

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
	public GameObject Formation12;
	public GameObject Formation13;
	public GameObject Formation14;
	public GameObject Formation15;
	public GameObject Formation16;
	public GameObject Formation17;
	public GameObject Formation18;
	public GameObject Formation19;
	public GameObject Formation20;
	public GameObject Formation21;
	public GameObject Formation22;
	public GameObject Formation23;
	public GameObject Formation24;

	public GameObject[] FormationObject;
	
	void Start () 
	{		
	}
	
	// Update is called once per frame
	void Update () 
	{	
	}

	private void Awake()
	{
		Debug.Log ("SQUAD AUTOSUB CONTROLLER AWAKE");
		Reset();
	}

	public void Reset()
	{
		try
		{
			// Array order defines the slot numbers: Formation1 is slot 0 and Formation24 is slot
			// 23.
			FormationObject = new GameObject[]{Formation1,Formation2,Formation3,Formation4,Formation5,Formation6,Formation7,Formation8,
				Formation9,Formation10,Formation11,Formation12,Formation13,Formation14,Formation15,Formation16,Formation17,Formation18,
				Formation19,Formation20,Formation21,Formation22,Formation23,Formation24};
			

			TeamInfo TeamData = UserManager.UniqueInstance.TeamInfo;		
			UserInfo MyUserData = UserManager.UniqueInstance.UserInfo;	

			for(int i = 0; i < 24 ;i++)
			{
				InitObject(i); //return back to original position.
			}

			SetAlphaPosition(); //List 에 현재 배열에있는 선수들이 있는지 체크하여 있는 선수들이라면 위치를 보이게 함 ( AlphA = 1.0f)
			
			int nListCount = 0;
			
			// Entries with serial 0, or whose serial GetPlayerBySrl does not resolve, are skipped;
			// nListCount counts only the entries that are placed.
			for(int i = 0; i < 11  ;i++)
			{
				if(TeamData.m_aFormation[MyUserData.nCurrentFormationNum].m_anAutosubPlayerSrl[i] != 0)
				{
					PlayerInfo pInfo = TeamData.GetPlayerBySrl(TeamData.m_aFormation[MyUserData.nCurrentFormationNum].m_anAutosubPlayerSrl[i]);
					if(pInfo != null)
					{
						Debug.Log((int)TeamData.m_aFormation[MyUserData.nCurrentFormationNum].m_anAutosubPlayerPos[i]);
						Debug.Log(TeamData.m_aFormation[MyUserData.nCurrentFormationNum].m_anAutosubPlayerPos[i]);
						Debug.Log(string.Format("ERROR!!!!!!!!!!!!!!!!!!!!!!!!!!!!!{0}",i));
						Debug.Log(pInfo.caConstAttr.sLastName);
						Debug.Log(nListCount);
						AddPosition(pInfo, (int)TeamData.m_aFormation[MyUserData.nCurrentFormationNum].m_anAutosubPlayerPos[i], nListCount);
						nListCount++;
					}
				}
			}
		}
		catch(System.Exception e)
		{
			Debug.Log("EXCEPTION " + e);
		}

	}

	public void InitObject(int i)
	{
		GameObject tempObj = FormationObject[i];

		SquadAutosetInfo tempInfo = tempObj.GetComponent<SquadAutosetInfo>();

		tempInfo.Init(null);
		
		tempInfo.iSlot = i;

		FieldPositionData fieldPositionData = null;
		
		// The slot index doubles as a Position value for the layout lookup; a slot with no layout
		// entry returns here after Init, keeping its old position and panel alpha.
		bool blnFieldPositionData = PlayerFieldPosition.dictSelectPosition.TryGetValue((Position)i, out fieldPositionData);
		
		if(!blnFieldPositionData)
		{
			Debug.Log("INIT OBJEcT ERROR");
			return;
		}
		
		tempObj.transform.localPosition = new Vector3(fieldPositionData.PositionVec.x,fieldPositionData.PositionVec.y,-4);
		
		// Slots start hidden; SetAlphaPosition then reveals those whose index appears in the
		// formation's player positions.
		tempObj.GetComponent<UIPanel>().alpha = 0;
		
		tempInfo.UpadatePlayerInfo();
	}
	
	public void SetAlphaPosition()
	{
		byte currentFormationNumber = UserManager.UniqueInstance.UserInfo.nCurrentFormationNum;
		TeamInfo TeamData = UserManager.UniqueInstance.TeamInfo;
		
		int nListIndex = 0;
		for(int i = 0; i < TeamData.m_aFormation[currentFormationNumber].m_anFormationPlayerPos.Length; i++)
		{
			// Position values of 24 or more have no slot object and are skipped, so they never
			// index past the end of FormationObject.
			if(TeamData.m_aFormation[currentFormationNumber].m_anFormationPlayerPos[i] >= 24)
				continue;
			
			GameObject gvPlayer = FormationObject[TeamData.m_aFormation[currentFormationNumber].m_anFormationPlayerPos[i]];
			
			UIPanel panel = gvPlayer.GetComponent<UIPanel>();
			panel.alpha = 1.0f;
			
			SquadAutosetInfo Info = gvPlayer.GetComponent<SquadAutosetInfo>();
			Info.iListNum = nListIndex;
		}
	}
	
	/// <summary>
	/// Puts the player into the slot at iIndex and redraws it; a null player is logged and nothing
	/// changes.
	/// </summary>
	public void AddPosition(PlayerInfo pi, int iIndex, int iListNum)
	{
		
		Debug.Log("SqUAD FORMATION MGR ADDPOSITION");
		Debug.Log(iIndex);
		Debug.Log(iListNum);
		
		if(pi == null)
		{
			Debug.Log("SquadAutosubController PlayerInfo is NULL!");
			return;
		}
		
		GameObject tempObj = FormationObject[iIndex];
		
		SquadAutosetInfo tempInfo = tempObj.GetComponent<SquadAutosetInfo>();
		tempInfo.playerInfo = pi;
		tempInfo.UpadatePlayerInfo();
	}
}
