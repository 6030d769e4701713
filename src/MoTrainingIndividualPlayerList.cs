/*
 * Builds the scrollable list of the team's players and keeps track of which ones are checked for
 * training. InitAllPlayer removes the old rows and selection, adds one row per team player and
 * marks the grid for layout. OnPlayerClicked toggles a row under several rules: the player has a
 * skill, fewer than 3 players are selected, the player is not injured, not locked to the market
 * and below skill level 10. The selection holds small copies keyed by serial. UpdatePlayerInfo
 * refreshes rows from current team data and keeps the checks.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoTrainingIndividualPlayerList : MonoBehaviour
{
	public UIGrid gridObject;
	public GameObject playerPrefab;
	private UIDraggablePanel dragPanel;
	
	/// <summary>
	/// Rows in team-list order, matching the grid children created by AddPlayer.
	/// </summary>
	private List<MoTrainingIndividualPlayer> playerList = new List<MoTrainingIndividualPlayer>();
	/// <summary>
	/// Keyed by player serial, so a player appears at most once. OnPlayerClicked keeps it to 3
	/// entries.
	/// </summary>
	public Dictionary<long, PlayerInfo> selectedPlayerList = new Dictionary<long, PlayerInfo>();

	public void InitAllPlayer()
	{
		DetachList();

		TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		for(int i=0; i<teamInfo.m_lPlayerList.Count; i++)
			AddPlayer(i, teamInfo.m_lPlayerList[i]);

		// Layout happens on the grid's next update rather than immediately.
		gridObject.repositionNow = true;
	}
	
	public void ClearCheckedSprites()
	{
		// Clears the selection and the sprites together so that they stay in agreement.
		selectedPlayerList.Clear();
		for(int i=0; i<playerList.Count; i++) {
			playerList[i].checker.IsChecked = false;
		}
	}

	public void ResetScroll()
	{
		if(dragPanel == null)
		{
			dragPanel = NGUITools.FindInParents<UIDraggablePanel>(gridObject.gameObject);
		}
		SpringPanel.Begin(dragPanel.gameObject, Vector3.zero, 13f);
	}

	private void AddPlayer(int index, PlayerInfo info)
	{
		GameObject go = (GameObject)Instantiate(playerPrefab);
		go.transform.parent = gridObject.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = new Vector3(1,1,1);
		
		// The name is the position padded to three digits, for example position 7 gives
		// "Player_007".
		go.name = "Player_" + ((int)info.Position).ToString("D3");

		MoTrainingIndividualPlayer individualPlayer = go.GetComponent<MoTrainingIndividualPlayer>();
		individualPlayer.SetData(info);
		individualPlayer.onClickDelegate = OnPlayerClicked;

		playerList.Add(individualPlayer);
		
		go.SetActive( true );
	}

	private void OnPlayerClicked(MoTrainingIndividualPlayer player)
	{
		// Players without a skill are ignored, matching their disabled checker.
		if(player.playerInfo.nSkillID == 0)
			return;
		
		if(player.checker.IsChecked == false)
		{
			// A fourth selection is refused with the max-count message.
			if(selectedPlayerList.Count >= 3)
			{
				Util.AddMessageBox(ErrorCode.E_TYPE.TRAINING_MAX_INDIVIDUAL_TRAINING_COUNT);
				return;
			}

			if(player.playerInfo.InjuryDays != 0)
			{
				Util.AddMessageBox(ErrorCode.E_TYPE.TRAINING_INDIVIDUAL_CANNOT_INJURY);
				return;
			}

			if(player.playerInfo.ePlayerLock == PlayerInfo.E_LOCK_TYPE.MARKET)
			{
				Util.AddMessageBox(ErrorCode.E_TYPE.TRAINING_INDIVIDUAL_CANNOT_MARKET);
				return;
			}

			// If no level info is found, the level check is skipped and selection continues.
			F1SimulationEngine.TFSkillLevel pInfo = Singleton<TFPermanentData>.UniqueInstance.GetSkillLevelInfo(player.playerInfo.nSkillID);
			if(pInfo != null)
			{
				int lv = pInfo.GetLevel();
				// A skill at level 10 or higher is refused with a message box.
				if(lv >= 10)
				{ 
					Util.AddMessageBox(210068, MessageBox.TYPE.OK);
					return;
				}
			}
			
			player.checker.IsChecked = true;

			// The copy carries only serial, skill ID and skill exp, so later changes to the row's
			// player do not reach the selection.
			PlayerInfo player1 = new PlayerInfo();
			player1.nPlayerSrl = player.playerInfo.nPlayerSrl;
			player1.nSkillID = player.playerInfo.nSkillID;
			player1.nSkillExp = player.playerInfo.nSkillExp;
			selectedPlayerList[player1.nPlayerSrl] = player1;
		}
		else
		{
			player.checker.IsChecked = false;
			selectedPlayerList.Remove(player.playerInfo.nPlayerSrl);
		}
	}

	/// <summary>
	/// Clears the row list and selection too, so a rebuild starts with nothing selected. The
	/// destroy calls take effect at the end of the frame.
	/// </summary>
	private void DetachList()
	{
		playerList.Clear ();

		for(int i=0; i<gridObject.transform.childCount;i++)
			DestroyObject(gridObject.transform.GetChild(i).gameObject);
		
		gridObject.transform.DetachChildren();

		selectedPlayerList.Clear();
	}

	public void UpdatePlayerInfo()
	{
		for(int i=0; i<playerList.Count; i++)
		{
			MoTrainingIndividualPlayer individualPlayer = playerList[i];
			// Finds the current team entry by serial. Rows whose player is no longer in the team
			// are left unchanged.
			PlayerInfo item = Singleton<UserManager>.UniqueInstance.TeamInfo.m_lPlayerList.Find(
				delegate(PlayerInfo _info)
				{
					return _info.nPlayerSrl == individualPlayer.playerInfo.nPlayerSrl;
				});

			if(item != null)
			{
				// SetData resets the check sprite but leaves selectedPlayerList unchanged, so the
				// check state is restored from the selection afterwards.
				individualPlayer.SetData(item);
				individualPlayer.checker.IsChecked = selectedPlayerList.ContainsKey(item.nPlayerSrl);
			}
		}
	}
}
