/*
 * Rebuilds the shared PvE opponent list from permanent data for the selected city's tour stage,
 * making one placeholder entry per team player. Clicking the button shows the opponent info panel.
 */
using UnityEngine;

using System.Collections.Generic;

public class PvEOpponentInfoButton : MonoBehaviour {
	public GameObject goOpponentInfo;

    // Use this for initialization
    void Start()
    {
        List<PlayerInfo> listPlayer = Singleton<UserManager>.UniqueInstance.PveInfo.m_listPlayer;

        TFTourStage tfTourStage = Singleton<TFPermanentData>.UniqueInstance.GetTourStage(Singleton<UserManager>.UniqueInstance.PveInfo.SelectedCityId);

        List<TFTeamPlayerLink> playerList = Singleton<TFPermanentData>.UniqueInstance.GetPlayerListOfTeam(tfTourStage.nOpponentTeamID);
        // The old list is cleared only when the team's player links are found; a null result
        // leaves it unchanged.
        if (playerList != null)
        {
            listPlayer.Clear();

            for (int j = 0; j < playerList.Count; j++)
            {
                TFPlayer tfPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(playerList[j].nPlayerID);
                // Links whose player is missing are skipped, so the list can be shorter than the
                // team's link list.
                if (tfPlayer == null) continue;

                // Each entry takes its ID, jersey, position and attributes from the tables, and
                // gets fixed placeholder values for everything else, with serial 0.
                PlayerInfo dummy = new PvEOpponentInfo();
                dummy.nPlayerSrl = 0;
                dummy.nPlayerID = tfPlayer.caConstAttr.nPlayerID;
                dummy.nJerseyNumber = playerList[j].nJersey;
                dummy.Position = (Position)playerList[j].nPosition;
				Debug.Log(dummy.Position);
                dummy.bCondition = 80;
                dummy.nFatigue = 4;
                dummy.nStamina = 100;
                dummy.stRecoveryDate = System.DateTime.MinValue;
                dummy.nMorale = 70;
                dummy.nTendency = 0;
                dummy.nSkillID = 0;
                dummy.nSkillExp = 0;
                dummy.nRemainContract = 0;
                dummy.caConstAttr = tfPlayer.caConstAttr;
                // caVarAttr is cloned, while caConstAttr is assigned as is.
                dummy.caVarAttr = tfPlayer.caVarAttr.Clone();
                // Level must already have at least three entries from PvEOpponentInfo.
                dummy.Level[0] = 0;
                dummy.Level[1] = 0;
                dummy.Level[2] = 0;

               listPlayer.Add(dummy);

            }
        }

       
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnClick()
    {
        goOpponentInfo.SetActive(true);
      }
}
