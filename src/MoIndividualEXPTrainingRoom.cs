/*
 * Shows one individual EXP training room in one of three states: open, cooling down, or locked.
 * SetRoomInfo picks the state from ownership and the cooldown end time. SetRoomBackground fills
 * the state's labels and activates only the matching entry of objectActives. While cooling down,
 * Update shows a live countdown from the team's training info and switches the room to open when
 * time runs out. The select, buy and skip handlers pass the room ID to IndividualEXPTrainingLogic.
 */
using UnityEngine;

public class MoIndividualEXPTrainingRoom : MonoBehaviour {
	public enum ROOMSTATE
	{
		/// <summary>
		/// Each value is also the index into objectActives: 0 open, 1 cooltime, 2 lock.
		/// </summary>
		ROOM_STATE_OPEN		= 0,
		ROOM_STATE_COOLTIME	= 1,
		ROOM_STATE_LOCK		= 2
	};
	
	[SerializeField] GameObject objectEvent = null;
	[SerializeField] UILabel labelRoomName = null;
	public GameObject[] objectActives;

	[SerializeField] UILabel labelCooltime = null;
	[SerializeField] UILabel labelCooltimePrice = null;

	[SerializeField] UILabel labelLock = null;
	[SerializeField] UILabel labelLockPrice = null;

	[SerializeField] HorizontalLayout layoutCooltime = null;
	[SerializeField] HorizontalLayout layoutLock = null;

	TFIndividualEXPTrainingRoom roomInfo = null;
	int nTrainingEXPID = 0;
	/// <summary>
	/// Set only by the COOLTIME state and cleared by Update when the cooldown ends. It drives the
	/// per-frame countdown.
	/// </summary>
	bool bCooltime = false;

	IndividualEXPTrainingLogic expRoomRoot = null;
	MoTrainingIndividualEXPUIController expUIController = null;

	void Start ()
	{
		expUIController	= FindObjectOfType(typeof(MoTrainingIndividualEXPUIController)) as MoTrainingIndividualEXPUIController;
		expRoomRoot		= FindObjectOfType(typeof(IndividualEXPTrainingLogic)) as IndividualEXPTrainingLogic;
	}
	
	void Update ()
	{
		if (bCooltime)
		{
			System.DateTime nowTime = ServerTimer.Now;

			IndividualEXPTrainingInfo pRoomInfo = null;
			Singleton<UserManager>.UniqueInstance.TeamInfo.m_mIndividualEXPTraining.TryGetValue(roomInfo.nID, out pRoomInfo);
			if(pRoomInfo != null)
			{
				// The room counts as open once the remaining time is no longer positive.
				if( ((pRoomInfo.stCoolTime - nowTime).TotalSeconds) < double.Epsilon )
				{
					bCooltime = false;
					SetRoomBackground(ROOMSTATE.ROOM_STATE_OPEN);
					return;
				}
			}
			
			System.TimeSpan timeSpan = pRoomInfo.stCoolTime - nowTime;
			
			// Hours use TotalHours, so they are not capped at 24. For example, 1 day, 2 h, 3 min
			// and 4 s shows "26 : 03 : 04".
			int nHour = (int)timeSpan.TotalHours;
			int nMin = timeSpan.Minutes;
			int nSec = timeSpan.Seconds;

			labelCooltime.text = string.Format("{0} : {1} : {2}", nHour.ToString("D2"), nMin.ToString("D2"), nSec.ToString("D2"));
		}
	}
	
	/// <summary>
	/// A room that is not owned is locked regardless of the cooldown. An owned room whose cooldown
	/// end is still in the future is cooling down. Otherwise it is open.
	/// </summary>
	public void SetRoomInfo(TFIndividualEXPTrainingRoom _roomInfo, int _nTrainingEXPID, bool _bRoom, System.DateTime _coolTime)
	{
		roomInfo = _roomInfo;
		nTrainingEXPID = _nTrainingEXPID;
		labelRoomName.text = StringTable.Get(roomInfo.nStringID);
		objectEvent.SetActive(_roomInfo.bEvent);
		
		System.DateTime nwoTime = ServerTimer.Now;
		if (!_bRoom)
		{
			SetRoomBackground(ROOMSTATE.ROOM_STATE_LOCK);
		}
		else if( ((_coolTime - nwoTime).TotalSeconds) > double.Epsilon )
		{
			SetRoomBackground(ROOMSTATE.ROOM_STATE_COOLTIME);
		}
		else
		{
			SetRoomBackground(ROOMSTATE.ROOM_STATE_OPEN);
		}
	}
	
	void SetRoomBackground(ROOMSTATE eRoomState)
	{
		switch(eRoomState)
		{
		case ROOMSTATE.ROOM_STATE_OPEN:
			{
			}
			break;
		case ROOMSTATE.ROOM_STATE_COOLTIME:
			{
				bCooltime = true;

				// The reset price comes from the training definition running in the room. It is
				// shown negated, with a leading minus.
				TFIndividualEXPTraining tfExpTraining = Singleton<TFPermanentData>.UniqueInstance.GetIndividualEXPTraining(nTrainingEXPID);
				if(tfExpTraining != null)
				{
					labelCooltimePrice.text = "-"+tfExpTraining.nResetPrice.ToString();
					layoutCooltime.Reposition();
				}
			}
			break;
		case ROOMSTATE.ROOM_STATE_LOCK:
			{
				labelLock.text = string.Format(StringTable.Get(290005), roomInfo.nUnlockValue);
				labelLockPrice.text = "-"+roomInfo.nUnlockPrice.ToString();
				layoutLock.Reposition();
			}
			break;
		}
		
		// Turns on exactly the objectActives entry whose index equals the state value and turns
		// all others off.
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

	/// <summary>
	/// Only the UI controller is checked for null here. The room ID is stored in the logic before
	/// the player selection screen opens.
	/// </summary>
	public void OnRoomSelect()
	{
		if (expUIController != null)
		{
			expRoomRoot.SetRoomID(roomInfo.nID);
			expUIController.OnEnterEXPPlayerSelect();
		}
	}

	public void OnBuySelect()
	{
		expRoomRoot.BuyEXPTrainingRoomPopup(roomInfo.nID);
	}

	public void OnSkipSelect()
	{
		expRoomRoot.SkipEXPTrainingPopup(roomInfo.nID, nTrainingEXPID);
	}
}
