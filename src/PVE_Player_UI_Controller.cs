/*
 * Builds and refreshes the player list for a PvE match. Reposition sorts PlayerInfoArr by position
 * and creates one prefab under the grid for each starting player, binding the n-th of them to
 * FormationObject[n]. It also records each prefab in dictMatchPlayer by player serial. The
 * stamina, card, injury and rating updates then reach prefabs through that dictionary.
 * SetFormationName picks each slot's name label from neighbouring positions, and UpdatePosition
 * applies a substitution and rebuilds the whole list.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using F1SimulationEngine;

public class PVE_Player_UI_Controller : F1GridHelper
{
	/// <summary>
	/// SetPlayerUI stores the caller's list itself, so the in-place Sort and the position changes
	/// made by UpdatePosition are visible to the caller.
	/// </summary>
	public List<CMatchPlayer> PlayerInfoArr;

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
	/// Filled in Start, so Start must have run before any Reposition call. Slot n belongs to the
	/// n-th starting player in sorted order.
	/// </summary>
	private GameObject[] FormationObject;

	public MatchSceneManager matchMgr;

	/// <summary>
	/// Keyed by m_nPlayerSrl and rebuilt on every Reposition. A duplicate serial in one rebuild
	/// makes Add throw.
	/// </summary>
	public Dictionary<long, Match_PlayerInfo> dictMatchPlayer = new Dictionary<long, Match_PlayerInfo>();
	
	// Use this for initialization
	void Start ()
	{
		FormationObject = new GameObject[11] {Formation1, Formation2, Formation3, Formation4, Formation5, Formation6, Formation7, Formation8, Formation9, Formation10, Formation11};
		Debug.Log ("PVE_Player_UI_Controller start");
	}

	public void UpdateEvaluation ()
	{
		List<Match_PlayerInfo> list = new List<Match_PlayerInfo> (dictMatchPlayer.Values);
		for (int i = 0; i < list.Count; i++)
		{
			list[i].UpdateRating ();
			list[i].UpdatePvEGoal ();
		}
	}

	public void UpdateStamina(Dictionary<long, short> dictStamina)
	{
		foreach (KeyValuePair<long, short> stamina in dictStamina)
		{
			Match_PlayerInfo player = null;
			dictMatchPlayer.TryGetValue (stamina.Key, out player);
			if (player != null)
			{
				// Incoming values are divided by 100 with integer division. For example, 7450
				// becomes 74 and 99 becomes 0.
				player.UpdateStamina ((short) (stamina.Value / 100));
			}
		}
	}

	public void UpdateContext(F1SimulationEngine.MatchContext context)
	{
		// Yellow cards come first, then injuries, then red cards. A player in both card maps
		// therefore ends with the red card's UpdateCard call.
		foreach (KeyValuePair<long, Card> card in context.mYellowCardMap)
		{
			Match_PlayerInfo player = null;
			if (dictMatchPlayer.TryGetValue (card.Key, out player))
			{
				player.UpdateCard (card.Value);
			}
		}
		
		foreach (KeyValuePair<long, Injury> injury in context.mInjuryMap)
		{
			Match_PlayerInfo player = null;
			if (dictMatchPlayer.TryGetValue (injury.Key, out player))
			{
				player.UpdateInjury (injury.Value);
			}
		}
		
		foreach (KeyValuePair<long, Card> card in context.mRedCardMap)
		{
			Match_PlayerInfo player = null;
			if (dictMatchPlayer.TryGetValue (card.Key, out player))
			{
				player.UpdateCard (card.Value);
			}
		}
	}

	public void SetPlayerUI (List<CMatchPlayer> list)
	{
		PlayerInfoArr = list;
		// A null list is stored but nothing is rebuilt, so the previous UI stays on screen.
		if(PlayerInfoArr == null)
			return;

		Reposition ();
	}

	public override void Reposition ()
	{
		// 트윈을 실행하기 전에 리스트에서 플레이어 정보를 Pos 순서대로 정렬해둔다
		PlayerInfoArr.Sort ();		
		
		Debug.Log(string.Format ("SetPlayerUI start: count({0})", PlayerInfoArr.Count));

		// Entries and grid children are cleared first; otherwise re-adding the same serials would
		// throw and old prefabs would stay under the grid.
		dictMatchPlayer.Clear ();
		RemoveChild ();

		// Counts only players that were placed, so it is also the formation slot index and the
		// prefab's name number.
		byte index = 0;

		for (byte i = 0; i < PlayerInfoArr.Count; ++i)
		{
			// Players at STARTING_END or above are skipped. Any past FORMATION_POSITION_CNT are logged
			// but never shown.
			if (PlayerInfoArr[i].m_nPosition < (int) Position.STARTING_END)
			{
				if (index < (int) Constant.DEFAULTVALUE.FORMATION_POSITION_CNT)
				{
					AddPlayer (index, PlayerInfoArr[i]);
					index++;
				}
				else
				{
					F1Logger.Logger.LogWarning (string.Format ("PVE_Player_UI_Controller - BestPosition OverFlow Pos : {0}, CSN : {1}", PlayerInfoArr[i].m_nPosition, PlayerInfoArr[i].m_nCSN));
				}
			}
		}
		
		// Runs after all AddPlayer calls because it writes labels on formation objects that
		// AddPlayer has just filled and activated.
		SetFormationName ();

		// Lays out the newly created children.
		Grid.Reposition ();
	}

	/// <summary>
	/// The keeper shows the last name. At a row end the label is the short form from
	/// CheckStringSpace (an initial and a shortened last name), or only the last name when a
	/// neighbour in the same row (an adjacent position number) would crowd it; last names of 7 or
	/// more characters next to a neighbour still get the short form. Inside a row it is the last
	/// name, or the short form next to a neighbour. Relies on PlayerInfoArr being sorted, with the
	/// fielded players first.
	/// </summary>
	void SetFormationName ()
	{
		// Index i addresses both the sorted list and FormationObject, which match because
		// AddPlayer assigned slots in the same sorted order.
		for (int i = 0; i < (int) Constant.DEFAULTVALUE.FORMATION_POSITION_CNT; i++)
		{
			if ((int) PlayerInfoArr[i].m_nPosition < (int) Position.STARTING_END)
			{
				// A missing player record stops the pass, so the remaining labels keep their
				// previous text.
				TFPlayer tfPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo (PlayerInfoArr[i].m_nPlayerID);
				if (tfPlayer == null)
				{
					F1Logger.Logger.LogWarning ("PVE_Player_UI_Controller, SetFormationName() TFPlayer is NULL!");
					return;
				}
				
				string FName = tfPlayer.caConstAttr.sFirstName;
				string LName = tfPlayer.caConstAttr.sLastName;				
				
				if ((int) PlayerInfoArr[i].m_nPosition == (int) Position.GK)
				{
					UILabel uiName = FormationObject[i].transform.FindChild ("Label_Name").gameObject.GetComponent<UILabel> ();
					uiName.text = LName;
				}

				else if (PlayerInfoArr[i].m_nPosition % 5 == 1)
				{
					if (PlayerInfoArr[i].m_nPosition == PlayerInfoArr[i + 1].m_nPosition - 1)
					{
						if (LName.Length >= 7)
						{
							string name = UtilObject.UniqueInstance.CheckStringSpace (FName, LName);
							UILabel uiName = FormationObject[i].transform.FindChild ("Label_Name").gameObject.GetComponent<UILabel> ();
							uiName.text = name;
						}
						else
						{
							UILabel uiName = FormationObject[i].transform.FindChild ("Label_Name").gameObject.GetComponent<UILabel> ();
							uiName.text = LName;
						}
					}
					else
					{
						string name = UtilObject.UniqueInstance.CheckStringSpace (FName, LName);
						UILabel uiName = FormationObject[i].transform.FindChild ("Label_Name").gameObject.GetComponent<UILabel> ();
						uiName.text = name;
					}				
				}
				
				else if ((int) PlayerInfoArr[i].m_nPosition % 5 == 0 || (int) PlayerInfoArr[i].m_nPosition == (int) Position.RS)
				{					
					// Position % 5 == 0 or RS marks the right end of a row, so only the left
					// neighbour (i - 1) is checked.
					if (PlayerInfoArr[i].m_nPosition == PlayerInfoArr[i - 1].m_nPosition + 1)
					{
						if (LName.Length >= 7)
						{
							string name = UtilObject.UniqueInstance.CheckStringSpace (FName, LName);
							UILabel uiName = FormationObject[i].transform.FindChild ("Label_Name").gameObject.GetComponent<UILabel> ();
							uiName.text = name;
						}
						else
						{
							UILabel uiName = FormationObject[i].transform.FindChild ("Label_Name").gameObject.GetComponent<UILabel> ();
							uiName.text = LName;
						}
					}
					else
					{
						string name = UtilObject.UniqueInstance.CheckStringSpace (FName, LName);
						UILabel uiName = FormationObject[i].transform.FindChild ("Label_Name").gameObject.GetComponent<UILabel> ();
						uiName.text = name;
					}
				}
				
				else
				{
					// The last name is used only when neither position i - 1 nor i + 1 is
					// adjacent. For example, positions 7 and 8 are adjacent, so 8 gets the short
					// form.
					if (PlayerInfoArr[i].m_nPosition != PlayerInfoArr[i - 1].m_nPosition + 1
						&& PlayerInfoArr[i].m_nPosition != PlayerInfoArr[i + 1].m_nPosition - 1)
					{
						UILabel uiName = FormationObject[i].transform.FindChild ("Label_Name").gameObject.GetComponent<UILabel> ();
						uiName.text = LName;
					}
					else
					{
						string name = UtilObject.UniqueInstance.CheckStringSpace (FName, LName);
						UILabel uiName = FormationObject[i].transform.FindChild ("Label_Name").gameObject.GetComponent<UILabel> ();
						uiName.text = name;
					}
				}
			}
		}
	}

	public void UpdatePlayerInfo (Dictionary<long, CMatchPlayer> dictPlayerData)
	{
		// The argument is not read; the view is rebuilt from the list already stored.
		Reposition ();
	}

	//AddPlayer
	void AddPlayer (byte ListIndex, CMatchPlayer mp)
	{
		if (mp == null)
		{
			Debug.Log ("PVE_Player_UI_Controller CMatchPlayer is NULL!");
			return;
		}
		
		//지쳐있는 정도 (0~100)
		if (mp.nStamina < 0 || mp.nStamina > 100)
		{
			mp.nStamina = (byte) System.Math.Max ((int)mp.nStamina, 0);
			mp.nStamina = (byte) System.Math.Min ((int)mp.nStamina, 100);
		}

		// Loads a fresh prefab for each player, parents it under the grid and resets its position
		// and scale. ListIndex 3 gives the name "Player003".
		GameObject objectItem = (GameObject) GameObject.Instantiate (Resources.Load ("Prefabs/PVE_Player_Prefab"));
		objectItem.transform.parent = Grid.transform;
		objectItem.transform.localPosition = new Vector3 (0,0,0);
		objectItem.name = "Player" + ListIndex.ToString ("D3");
		objectItem.transform.localScale = new Vector3 (1f, 1f, 1f);
		Match_PlayerInfo playerinfo = objectItem.GetComponent<Match_PlayerInfo> ();

		playerinfo.SetMatchPlayerInfo (FormationObject[ListIndex], mp, matchMgr.IsPvE); //PVE와 RevengeMatch 의 시스템이 달라 1Round를 0으로 보정하였음으로 인해 IsPVE로 줬음

		dictMatchPlayer.Add (mp.m_nPlayerSrl, playerinfo);
		// Activates only the slots that received a player; the sorted order decides which slot
		// that is.
		FormationObject[ListIndex].SetActive (true);
	}
	
	// 교체된 선수에 대한 처리
	public void UpdatePosition ( Substitute subs )
	{
		// Gives the incoming player the substitution's position and moves the outgoing player to
		// position 31, both in Normal state. The rebuild then re-sorts and re-places everyone.
		foreach (CMatchPlayer mPlayer in PlayerInfoArr)
		{
			if ( mPlayer.m_nPlayerSrl == subs.InPlayerSrl)
			{
				mPlayer.m_nPosition = subs.InPostion;
				mPlayer.m_state = (byte)CMatchPlayer.State.Normal;
			}

			if ( mPlayer.m_nPlayerSrl == subs.OutPlayerSrl)
			{
				mPlayer.m_nPosition = 31;
				mPlayer.m_state = (byte)CMatchPlayer.State.Normal;
			}
		}
		
		Reposition();
	}
}
