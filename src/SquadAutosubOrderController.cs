/*
 * Mirrors the current formation's ten-entry order list, m_anAutoSubOrderPlayerSrl, onto ten
 * SquadAutosubOrderInfo slots. Reset runs on Awake and rebuilds OrderObject. It gives each slot
 * the player for its stored serial, or null when the serial is 0, and redraws it.
 * RemovePlayerInSlot takes a player out of the five penalty slots, both on screen and in the
 * stored list.
 */
using UnityEngine;

public class SquadAutosubOrderController : MonoBehaviour {

	public GameObject OrderCaptain;
	public GameObject OrderFreekickRight;
	public GameObject OrderFreekickLeft;
	public GameObject OrderCornerRight;
	public GameObject OrderCornerLeft;
	public GameObject OrderPenalty1;
	public GameObject OrderPenalty2;
	public GameObject OrderPenalty3;
	public GameObject OrderPenalty4;
	public GameObject OrderPenalty5;
	
	public GameObject[] OrderObject;
	
	// Use this for initialization
	void Start () 
	{		
	}
	
	// Update is called once per frame
	void Update () 
	{	
	}

	public void Reset()
	{
		try
		{
			// This order must match the stored list: captain, free kick left, free kick right,
			// corner left, corner right, then penalties 1 to 5. It is not the order the fields are
			// declared in.
			OrderObject = new GameObject[]{OrderCaptain,OrderFreekickLeft,OrderFreekickRight,OrderCornerLeft,OrderCornerRight,OrderPenalty1,OrderPenalty2,OrderPenalty3,OrderPenalty4,OrderPenalty5};
			
			TeamInfo TeamData = UserManager.UniqueInstance.TeamInfo;		
			UserInfo MyUserData = UserManager.UniqueInstance.UserInfo;	
			
			for(int i = 0; i < 10;i++)
			{
				if(TeamData.m_aFormation[MyUserData.nCurrentFormationNum].m_anAutoSubOrderPlayerSrl[i] != 0)
				{
					SquadAutosubOrderInfo info = OrderObject[i].GetComponent<SquadAutosubOrderInfo>();
					PlayerInfo tempPlayer = TeamData.GetPlayerBySrl(TeamData.m_aFormation[MyUserData.nCurrentFormationNum].m_anAutoSubOrderPlayerSrl[i]);
					info.playerInfo = tempPlayer;
					info.UpdateUI();
				}
				else
				{
					SquadAutosubOrderInfo info = OrderObject[i].GetComponent<SquadAutosubOrderInfo>();
					info.playerInfo = null;
					info.UpdateUI();	
				}
			}
		}
		catch(System.Exception e)
		{
			Debug.Log("EXCEPTION " + e);
		}
	}

	public void RemovePlayerInSlot(long nPlayerSrl)
	{
		TeamInfo TeamData = UserManager.UniqueInstance.TeamInfo;		
		UserInfo MyUserData = UserManager.UniqueInstance.UserInfo;	

		// Starting at 5 limits this to the penalty entries, so the captain, free kick and corner
		// slots keep the player. Every matching entry is cleared, and OrderObject must already
		// have been built by Reset.
		for(int i = 5; i < 10;i++)
		{
			SquadAutosubOrderInfo info = OrderObject[i].GetComponent<SquadAutosubOrderInfo>();
			if(info.playerInfo == null)
				continue;
			if(info.playerInfo.nPlayerSrl == nPlayerSrl)
			{
				info.playerInfo = null;
				info.UpdateUI();
			}
		}

		for(int i = 5; i < TeamData.m_aFormation[MyUserData.nCurrentFormationNum].m_anAutoSubOrderPlayerSrl.Length; i++)
		{
			if(TeamData.m_aFormation[MyUserData.nCurrentFormationNum].m_anAutoSubOrderPlayerSrl[i] == nPlayerSrl)
			{
				TeamData.m_aFormation[MyUserData.nCurrentFormationNum].m_anAutoSubOrderPlayerSrl[i] = 0;
			}
		}
	}

	private void Awake()
	{
		Reset();
	}
}
