/*
 * Fills a squad grid with the PvE opponent's players from UserManager's PveInfo. It reuses
 * SquadPlayer_UI_Controller through overrides that supply that player list and the opponent row
 * prefab. Reset sorts the list, clears the grid and the base lists, and renumbers positions by
 * sorted index. It then adds each player and repositions the grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class PvEOpponentController : SquadPlayer_UI_Controller {

    // Use this for initialization
    void Start()
    {
        UIGrid grid = SquadPlayerListGrid.GetComponent<UIGrid>();
        if (grid != null) grid.sorted = true;
        Reset();
    }
	
	public override void Reset ()
	{
		Debug.Log( string.Format("[PvEOpponentController::Reset] start."));
		
		
        bFirstDelimeter = false;
        bResDelimeter = false;

        List<PlayerInfo> listPlayer = Singleton<UserManager>.UniqueInstance.PveInfo.m_listPlayer;
        // Positions are reassigned by sorted index, so sorting must come first. The writes change
        // the shared PveInfo entries that PvEOpponentMgr later sums by position.
        listPlayer.Sort();
        SquadPlayerListGrid.RemoveChild();
        m_mPlayerListObject.Clear();
        m_lPlayerListObject.Clear();

        for (byte i = 0; i < listPlayer.Count; i++) {
            // Indices 11 to 17 map to positions 24 to 30, and index 18 onwards becomes RES.
            if (i >= 18) listPlayer[i].Position = Position.RES;
			else if (11 <= i && i < 18) listPlayer[i].Position = (Position)(24 + (i - 11));
            // For example, i = 13 gives position 24 + 2 = 26, and i = 20 gives RES.
            AddPlayer(listPlayer[i]);
        }

        SquadPlayerListGrid.Reposition();
		
	}

    protected override void SetPlayerList(ref List<PlayerInfo> _lPlayerList)
    {
        _lPlayerList = Singleton<UserManager>.UniqueInstance.PveInfo.m_listPlayer;
    }

    protected override void SetPlayerPrefab(ref Object _prefab)
    {
        _prefab = Resources.Load("Prefabs/PVEOpponent_Prefab");
    }

    protected override void InsertSlotExtendItem()
    {

    }
}//public class PvEOpponentController 
