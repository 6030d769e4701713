/*
 * Drives one room tile in the training-room list. SetRoomInfo picks locked, cooldown or open from
 * the owned flag and the cooldown end time. SetRoomBackground then sets the sprite and price
 * labels and activates the objectActives entry whose index equals the state value. While in
 * cooldown, Update re-reads the team's training record every frame, shows the remaining time, and
 * switches to open once the cooldown has passed. Start locates the logic and room-manager objects
 * that the three button handlers forward this room's ID to.
 */
using UnityEngine;
using System;

public class IndividualEXPTrainingRoom : MonoBehaviour 
{
    /// <summary>
    /// The numeric values 0–2 double as indices into objectActives, so the enum order must match
    /// the order of that array.
    /// </summary>
    public enum ROOMSTATE
    {
        ROOM_STATE_OPEN = 0,
        ROOM_STATE_COOLTIME,
        ROOM_STATE_LOCK,
    }

    [SerializeField]
    private UISprite spriteBackground;
    [SerializeField]
    private GameObject objectEvent;
    [SerializeField]
    private UILabel labelRoomName;
    public  GameObject[] objectActives;

    [SerializeField]
    private UILabel labelCooltime;
    [SerializeField]
    private UILabel labelCooltimePrice;
    [SerializeField]
    private UILabel labelLock;
    [SerializeField]
    private UILabel labelLockPrice;

    [SerializeField]
    private HorizontalLayout layoutCooltime;
    [SerializeField]
    private HorizontalLayout layoutLock;

    private TFIndividualEXPTrainingRoom roomInfo;
    private int nTrainingEXPID;
    private bool bCooltime;
    private IndividualEXPTrainingRoomMgr IndividualEXPRoomMgr;
    private IndividualEXPTrainingLogic logic;

	// Use this for initialization
	void Start () 
    {
        logic               = FindObjectOfType(typeof(IndividualEXPTrainingLogic)) as IndividualEXPTrainingLogic;
        IndividualEXPRoomMgr  = FindObjectOfType(typeof(IndividualEXPTrainingRoomMgr)) as IndividualEXPTrainingRoomMgr;
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Only the cooldown state polls. The stored cooldown time is re-read from team data each
        // frame, so a change to the record (for example after a skip) takes effect on the next
        // frame.
        if (bCooltime)
        {
            DateTime Now = ServerTimer.Now;

            IndividualEXPTrainingInfo pInfo = null;
            Singleton<UserManager>.UniqueInstance.TeamInfo.m_mIndividualEXPTraining.TryGetValue(roomInfo.nID, out pInfo);

            if (pInfo != null && pInfo.stCoolTime < Now)
            {
                bCooltime = false;
                this.SetRoomBackground(ROOMSTATE.ROOM_STATE_OPEN);
                return;
            }

            TimeSpan CoolSpan = pInfo.stCoolTime - Now;

			// TotalHours is truncated rather than wrapped at 24. For example, 26 h 5 m 9 s
			// remaining shows as "26 : 05 : 09".
			int nHour   = (int)CoolSpan.TotalHours;
            int nMinute = CoolSpan.Minutes;
            int nSecond = CoolSpan.Seconds;

            labelCooltime.text = string.Format("{0} : {1} : {2}", nHour.ToString("D2"), nMinute.ToString("D2"), nSecond.ToString("D2"));
        }
	}

    public void SetRoomInfo(TFIndividualEXPTrainingRoom _roomInfo, int _nTrainingEXPID, bool _bRoom, DateTime _coolTime)
    {
        roomInfo        = _roomInfo;
        nTrainingEXPID  = _nTrainingEXPID;
        labelRoomName.text  = StringTable.Get(roomInfo.nStringID);
		objectEvent.SetActive(roomInfo.bEvent);

        DateTime Now = ServerTimer.Now;

        if (_bRoom == false)
        {
            SetRoomBackground(ROOMSTATE.ROOM_STATE_LOCK);
        }
        else
        {
            double dif = (_coolTime - Now).TotalSeconds;
            // Any positive time left means cooldown. A cooldown end equal to or before now counts
            // as open.
            if (dif > double.Epsilon)
            {
                SetRoomBackground(ROOMSTATE.ROOM_STATE_COOLTIME);
            }
            else
            {
                SetRoomBackground(ROOMSTATE.ROOM_STATE_OPEN);
            }
        }
    }

    private void SetRoomBackground(ROOMSTATE eRoomState)
    {
        switch (eRoomState)
        {
            case ROOMSTATE.ROOM_STATE_OPEN:     spriteBackground.spriteName = "room_list"; break;
            case ROOMSTATE.ROOM_STATE_COOLTIME: 
                {
                    // Setting bCooltime here starts the per-frame countdown in Update, which
                    // clears it again when the cooldown ends.
                    bCooltime = true;

                    TFIndividualEXPTraining trainingInfo = Singleton<TFPermanentData>.UniqueInstance.GetIndividualEXPTraining(nTrainingEXPID);
                    if (trainingInfo != null)
                    {
                        // Prices are shown as negative amounts, and the layout is repositioned so
                        // it fits the new label width.
                        labelCooltimePrice.text = "-" + trainingInfo.nResetPrice;
                        layoutCooltime.Reposition();
                    }
                    spriteBackground.spriteName = "room_list_d"; 
                }
                break;
            case ROOMSTATE.ROOM_STATE_LOCK:     
                {
                    labelLock.text = string.Format("League Level {0}", roomInfo.nUnlockValue);
                    labelLockPrice.text = "-" + roomInfo.nUnlockPrice;
                    layoutLock.Reposition();
                    spriteBackground.spriteName = "room_list_d";
                }
                break;
        }

        // Exactly one entry is active when the array has at least three elements, one per state.
        for (int i = 0; i < objectActives.Length; ++i)
        {
            if (i == (int)eRoomState)
            {
                objectActives[i].gameObject.SetActive(true);
            }
            else
            {
                objectActives[i].gameObject.SetActive(false);
            }
        }
    }

    public void OnRoomSelect()
    {
        // If the room manager was not found in Start, selecting the room does nothing. Otherwise
        // the player list is opened before the room ID is recorded in the logic object.
        if (IndividualEXPRoomMgr != null)
        {
            IndividualEXPRoomMgr.OnSelectPlayerList();
            logic.SetRoomID(roomInfo.nID);
        }
    }

    public void OnBuySelect()
    {
        logic.BuyEXPTrainingRoomPopup(roomInfo.nID);
    }

    public void OnSkipSelect()
    {
        logic.SkipEXPTrainingPopup(roomInfo.nID, nTrainingEXPID);
    }
}
