/*
 * Popup that lists the 28 daily-login rewards and counts down to the next server midnight. Awake
 * parents it under Anchor. Start builds one MoDailyLoginItem per day, with a status derived from
 * the DAILY_LOGIN_REWARD free data. Update refreshes the countdown label only after that build has
 * finished.
 */
using UnityEngine;

public class DailyLoginPopup : MonoBehaviour {
	
	private const ushort 	nDays = 28;
	
	[SerializeField]
	private UILabel			labelDailyDate;
	
	[SerializeField]
	private DailyLoginItem	DailyPrefab;
	[SerializeField]
	private MoDailyLoginItem	moDailyPrefab;
	[SerializeField]
	private UITable			uiTable;
	[SerializeField]
	private UILabel			labelContents1;
	[SerializeField]
	private UILabel			labelContents2;
	
	private bool			isCreated = false;
	private string			sContents2 = string.Empty;
	
	void Awake()
	{
		FreeData			freeData = Singleton<UserManager>.UniqueInstance.freeDataManager.GetFreeData(FreeData.E_ID.DAILY_LOGIN_REWARD);
		
		if (freeData == null)
		{
			// Deactivating here keeps Start and Update from running, but the transform setup below
			// still runs.
			gameObject.SetActive(false);
		}
		
		transform.parent = GameObject.Find("Anchor").transform;
		transform.localScale = Vector3.one;
		transform.localPosition = new Vector3(0f, 0f, -500f);
	}
	
	// Use this for initialization
	void Start () {
		InitDailyLogin();
	}
	
	// Update is called once per frame
	void Update () {
		if (isCreated == true)
		{
			UpdateNextDailyLoginTime();
		}
	}
	
	private void InitDailyLogin()
	{
		// Destory All Child.
		for ( int i = 0; i < uiTable.transform.childCount; ++i )
		{
			Transform	childTran = uiTable.transform.GetChild(i);
			Component.DestroyObject( childTran.gameObject );
		}//end for
		// Destroy is deferred to the end of the frame, so the loop sees a stable childCount, and
		// DetachChildren keeps the old items out of Reposition.
		uiTable.transform.DetachChildren();
		
		FreeData			freeData = Singleton<UserManager>.UniqueInstance.freeDataManager.GetFreeData(FreeData.E_ID.DAILY_LOGIN_REWARD);
		
		if (freeData == null)
		{
			F1Logger.Logger.LogWarning("Daily FreeData is Null!");
			return;
		}
		
		SetDailyDate();
		SetContentsLabel();
		Constant.E_DAILY_STATUS				dailyStatus = Constant.E_DAILY_STATUS.ALREADY_RECEIVE;
		// With m_nArg1 5 and m_sArg4 "0", days 1 to 4 are already received, day 5 is today's and
		// days 6 to 28 are yet to come; any other m_sArg4 marks day 5 received too.
		for (ushort i = 1; i <= nDays; i++)
		{
			if (freeData.m_nArg1 > i)
			{
				dailyStatus = Constant.E_DAILY_STATUS.ALREADY_RECEIVE;
			}
			else if (freeData.m_nArg1 == i)
			{
				if (freeData.m_sArg4 == "0")
				{
					dailyStatus = Constant.E_DAILY_STATUS.TODAY_RECEIVE;
				}
				else
				{
					dailyStatus = Constant.E_DAILY_STATUS.ALREADY_RECEIVE;
				}
			}
			else 
			{
				dailyStatus = Constant.E_DAILY_STATUS.YET_RECEIVE;
			}
			
			AddDailyItem(i, (int)dailyStatus);
		}		
		
		uiTable.Reposition();
		isCreated = true;
	}
	
	// 일일 패키지 아이템 추가
	private void AddDailyItem(ushort _nDay, int _eType)
	{
		MoDailyLoginItem	item = (MoDailyLoginItem)Instantiate(moDailyPrefab);
		
		item.transform.parent = uiTable.transform;
		item.transform.localScale = Vector3.one;
		item.transform.localPosition = Vector3.zero;
		// D2 pads the day to two digits, e.g. day 7 becomes DailyItem07.
		item.name = "DailyItem" + _nDay.ToString("D2");
		item.InitDailyItem(_nDay, _eType);
	}
	
	private void OnCloseDailyLoginPopup()
	{
		NetworkModule.OutPacket		outPacket	= new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_CheckDailyLogin);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket, Protocol.EINTERCLIENT.NUM_IC);
		
		DestroyObject(gameObject);
	}

	private void SetDailyDate()
	{
		System.DateTime 	dtServerDate = ServerTimer.Now;
		int					nLabelStringId = 0;
		
		// String ids follow the month: March gives 70022 and December 70031.
		nLabelStringId = 70019 + dtServerDate.Month;
		
		labelDailyDate.text = StringTable.Get(nLabelStringId) + "-" + dtServerDate.Year;
	}
	
	private void SetContentsLabel()
	{
		string				sWhite	= "[a5d3fe]";
		string				sGray	= "[d9dbde]";
		string				sContents1 = string.Empty;
		
		sContents1 = StringTable.Get(310004);
		sContents2 = StringTable.Get(310005);
		
		labelContents1.text = sContents1 + sWhite + " 24:00" + sGray + "(GMT+7HR)";
	}
	
	private void UpdateNextDailyLoginTime()
	{
		// Counts down to the midnight that starts the next ServerNow day, e.g. 21:15:30 shows
		// 02:44:30; only hours, minutes and seconds are shown.
		System.DateTime		dtCurrServerTime = ServerTimer.ServerNow;
		System.DateTime		dtNextServerTime = dtCurrServerTime.AddDays(1);
		System.DateTime		dtNextDailyLoginTime = new System.DateTime(dtNextServerTime.Year, dtNextServerTime.Month, dtNextServerTime.Day, 0, 0, 0);
		System.TimeSpan		timespan = dtNextDailyLoginTime.Subtract(dtCurrServerTime);
		
		labelContents2.text = sContents2 + " - " + timespan.Hours.ToString("D2") + ":" + timespan.Minutes.ToString("D2") + ":" + timespan.Seconds.ToString("D2");
		
	}
}
