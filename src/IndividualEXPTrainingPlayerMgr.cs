/*
 * Builds the player list on the experience-training screen. InitEXPPlayerList reads the team's
 * player list and sorts it. It then clears the grid and walks the list, adding a division header
 * before the first 18 players and another before the rest. Each player gets a prefab row, and the
 * table is repositioned once after every child exists. Rows and headers are named with their
 * division number first (0 or 1), so each name shows which group it belongs to.
 */
using UnityEngine;
using System.Collections.Generic;

public class IndividualEXPTrainingPlayerMgr : MonoBehaviour
{
    [SerializeField]
    private IndividualEXPTrainingPlayerInfo PlayerPrefab;
    [SerializeField]
    private GameObject goDivision;
    [SerializeField]
    private F1GridHelper ExpPlayerGrid;
    [SerializeField]
    private GameObject objectSelectTraining;
    [SerializeField]
    private GameObject objectSelectRoom;

    [SerializeField]
    private UITable layout;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        
	}

    public void InitEXPPlayerList()
    {
        List<PlayerInfo> lPlayerList = Singleton<UserManager>.UniqueInstance.TeamInfo.m_lPlayerList;

        // List.Sort works in place, so the shared team list held by UserManager is left in this
        // new order for every other reader too.
        lPlayerList.Sort();

        ExpPlayerGrid.RemoveChild();

        bool bFirstTeam     = false;
        bool bReserve       = false;
        int nObjectNumber   = 0;

        // Each flag is set once its header exists, so each header is created at most once:
        // bFirstTeam at i = 0 and bReserve at i = 18. With 18 or fewer players no Reserve header
        // is made, and with no players there are no headers at all.
        for (int i = 0; i < lPlayerList.Count; ++i)
        {
            if (i < 18 && bFirstTeam == false)
            {
                nObjectNumber = 0;
                bFirstTeam = CreateDivision(nObjectNumber, 30048, "FirstTeam");
            }
        
            if (i >= 18 && bReserve == false)
            {
                nObjectNumber   = 1;
                bReserve        = CreateDivision(nObjectNumber, 30049, "Reserve");
            }
            CreateEXPPlayer(i, lPlayerList[i], nObjectNumber);
        }
        layout.Reposition();
    }

    private void CreateEXPPlayer(int iNum, PlayerInfo pInfo, int _nObjectNumber)
    {
        IndividualEXPTrainingPlayerInfo script = Instantiate(PlayerPrefab) as IndividualEXPTrainingPlayerInfo;
        script.transform.parent         = ExpPlayerGrid.transform;
        script.transform.localScale     = Vector3.one;
        script.transform.localPosition  = Vector3.zero;
        // The index is zero-padded to three digits. For example, player 5 in the first team is
        // named "0~005", so indices 0–999 compare as strings in numeric order.
        script.name = _nObjectNumber + "~" + iNum.ToString("D3");
        script.InitializeEXPPlayer(pInfo);
    }
    private bool CreateDivision(int _nObjectNum, int _nStringID, string _sObjectName)
    {
        GameObject script = Instantiate(goDivision) as GameObject;
        script.transform.parent         = ExpPlayerGrid.transform;
        script.transform.localPosition  = Vector3.zero;
        script.transform.localScale     = Vector3.one;
        script.name                     = _nObjectNum + "_" + _sObjectName;
        script.SetActive(true);
        script.GetComponentInChildren<UILabel>().stringId    = _nStringID;
        return true;
    }
}
