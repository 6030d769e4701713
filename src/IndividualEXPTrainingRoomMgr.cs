/*
 * Builds the room-selection list and switches between it and the player list.
 * InitIndividualEXPTraining shows the room panel, hides the player manager and clears the grid. It
 * reads the owned room IDs from a free-data record whose m_sArg4 holds IDs separated by '~'. For
 * each room in the permanent room table it instantiates a tile, passing the owned flag, the next
 * training ID and the cooldown end from the team's record. OnSelectPlayerList and OnBackSelectRoom
 * swap the two panels, and each rebuilds the list it shows.
 */
using UnityEngine;
using System;

public class IndividualEXPTrainingRoomMgr : MonoBehaviour 
{
    [SerializeField]
    private IndividualEXPTrainingRoom RoomPrefab;
    [SerializeField]
    private F1GridHelper roomGrid;
    [SerializeField]
    private GameObject objectSelectTrainingRoom;
    [SerializeField]
    private IndividualEXPTrainingPlayerMgr expTrainingPlayerMgr;

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    public void InitIndividualEXPTraining()
    {
        TeamInfo _teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
        objectSelectTrainingRoom.SetActive(true);
        expTrainingPlayerMgr.gameObject.SetActive(false);

        roomGrid.RemoveChild();
        
        FreeData _freeData = Singleton<UserManager>.UniqueInstance.freeDataManager.GetFreeData( FreeData.E_ID.INDIVIDUAL_EXP_TRAINING_ROOM);
        // Without this free-data record the grid stays empty, because the old children have
        // already been removed.
        if (_freeData == null)
        {
            return;
        }
        
        TFIndividualEXPTrainingRoom roomInfo;
        
        // For example, "3~5~" yields ["3", "5"]. Empty pieces are dropped, while a non-numeric
        // piece makes Convert.ToInt32 throw a FormatException in the loop below.
        string[] freeRoomID = _freeData.m_sArg4.Split(new char[] { '~' }, StringSplitOptions.RemoveEmptyEntries);
        bool bRoom = false;
        
        foreach (var iter in Singleton<TFPermanentData>.UniqueInstance.GetIndividualEXPTrainingRoomMap())
        {
            bRoom = false;
            for (int i=0; i<freeRoomID.Length; ++i)
            {
                if (iter.Value.nID == Convert.ToInt32(freeRoomID[i]))
                {
                    bRoom = true;
                    break;
                }
            }

            roomInfo = iter.Value;

            IndividualEXPTrainingInfo eterInfo = null;
            _teamInfo.m_mIndividualEXPTraining.TryGetValue(iter.Key, out eterInfo);

            // A room with no team record gets training ID 0 and a cooldown ending now, so
            // SetRoomInfo shows it as open if it is owned.
            int nextTrainingEXPID   = 0;
            DateTime coolTime       = ServerTimer.Now;
            if (eterInfo != null)
            {
                nextTrainingEXPID   = eterInfo.nEXPTrainingID;
                coolTime            = eterInfo.stCoolTime;
            }

            IndividualEXPTrainingRoom script = Instantiate(RoomPrefab) as IndividualEXPTrainingRoom;
            script.transform.parent         = roomGrid.transform;
            script.transform.localScale     = Vector3.one;
            script.transform.localPosition  = Vector3.zero;
            // The room ID is appended to the name, so every tile in the grid has a distinct name.
            script.name                     = "ExpTrainingRoom" + roomInfo.nID;

            script.SetRoomInfo(roomInfo, nextTrainingEXPID, bRoom, coolTime);
        }
        roomGrid.Reposition();
    }

    public void OnCloseIndividiualEXPTraining(bool _bActive)
    {
        gameObject.SetActive(_bActive);
    }

    public void OnSelectPlayerList()
    {
        objectSelectTrainingRoom.SetActive(false);
        expTrainingPlayerMgr.gameObject.SetActive(true);
        expTrainingPlayerMgr.InitEXPPlayerList();
    }

    public void OnBackSelectRoom()
    {
        objectSelectTrainingRoom.SetActive(true);
        expTrainingPlayerMgr.gameObject.SetActive(false);

        InitIndividualEXPTraining();
    }
}
