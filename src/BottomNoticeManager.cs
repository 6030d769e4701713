/*
 * Queues and shows short bottom-of-screen notices. CreateBottomNotice registers notice definitions
 * in bottomNoticeInfoList. Once the Main scene has loaded, Update polls each definition's CanShow
 * every frame and copies those that pass into noticeContentList. When the player has not clicked
 * for more than five seconds, ShowBottomNotice starts _ShowNotice for the first pending copy.
 * eCurState keeps a single notice on screen at a time: it becomes SHOW_NOTICE when a coroutine
 * starts and returns to WAITING when the coroutine ends or a scene loads. The subclasses below add
 * their own conditions on top of base.CanShow, and some of them consume queued data when they
 * report true.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using F1Logger;
using Constant;

public class BottomNoticeManager : MonoSingleton<BottomNoticeManager> {

    private GameObject noticePrefab;

    /// <summary>
    /// Set to true once the Main scene loads and never cleared in this class, so polling continues
    /// in every later scene except the ones Update skips.
    /// </summary>
    private bool fStart = false;

    private List<BottomNotice> bottomNoticeInfoList = new List<BottomNotice>();//모든 리스트.

    private List<BottomNoticeContent> noticeContentList = new List<BottomNoticeContent>();//보여야 하는 리스트

    /// <summary>
    /// Read from ServerTimer so it compares directly with ServerTimer.Now in ShowBottomNotice; it
    /// is seeded in Start, so the first notice also waits out the five-second quiet period.
    /// </summary>
    private DateTime dtMouseClick; //클릭한 시간.

    public enum E_STATE {
        WAITING,
        SHOW_NOTICE,
    }

    /// <summary>
    /// Starts as WAITING; ShowBottomNotice only starts a new coroutine in that state, which means
    /// after the previous _ShowNotice has finished.
    /// </summary>
    private E_STATE eCurState;

    // Use this for initialization
    void Start() {

        noticePrefab = Resources.Load("Prefabs/M_BottomNoticeUI") as GameObject;
        dtMouseClick = ServerTimer.Now;

    }


    /// <summary>
    /// Clears definitions and pending copies but leaves eCurState, fStart and any running
    /// _ShowNotice coroutine unchanged.
    /// </summary>
    public void Reset() {
        bottomNoticeInfoList.Clear();
        noticeContentList.Clear();
    }


    /// <summary>
    /// Stopping coroutines can cut _ShowNotice off before it restores WAITING, so the state is
    /// reset here by hand and any leftover notice object is destroyed.
    /// </summary>
    void OnLevelWasLoaded() {
        StopAllCoroutines();

        BottomNoticeUI ui = FindObjectOfType(typeof(BottomNoticeUI)) as BottomNoticeUI;

        if(ui != null) {
            Destroy(ui.gameObject);
        }

        eCurState = E_STATE.WAITING;

    	if(Application.loadedLevelName == "Main")
        {
	        //공지 가능한 시점은 Main에서 시작 이후..UIManager에서 별도로 표시!
	    	fStart = true;
    	}
    }

    // Update is called once per frame
    void Update()
    {
        // In these scenes no notices are checked or shown, and clicks are not recorded.
        if (Application.loadedLevelName == "Login" || Application.loadedLevelName == "Match" || Application.loadedLevelName == "CreateUser" || Application.loadedLevelName == "ConnectError")
            return;

        // Any left click restarts the five-second quiet period that ShowBottomNotice waits for.
        if (Input.GetMouseButtonDown(0)) {
       		dtMouseClick = ServerTimer.Now;
    	}


        // Checking runs before showing, so a notice that becomes ready this frame can appear in
        // the same frame if the player is already idle.
        if(fStart) {
            CheckBottomNotice();
            ShowBottomNotice();
        }

    }


    /// <summary>
    /// CanShow is called once per definition per frame and can have side effects: the gift
    /// subclasses dequeue an entry when it returns true, so an extra call would consume another
    /// entry.
    /// </summary>
    private void CheckBottomNotice() {
        for (int i = 0; i < bottomNoticeInfoList.Count; i++) {
            BottomNotice noticeInfo = bottomNoticeInfoList[i];

            if (noticeInfo.CanShow()) {//예약하는.
                BottomNoticeContent content = new BottomNoticeContent(noticeInfo);
                noticeContentList.Add(content); //현재 정보를 복사 하여 넣는다..

                noticeInfo.SetRemainTerm(); //표시 기록.

                // Removing an entry shifts the later ones down one index, so the loop stops here;
                // definitions after this one are checked on the next frame.
                if (noticeInfo.fIsDelete) {
                    bottomNoticeInfoList.Remove(noticeInfo);
                    break;
                }
            }
        }
    }


    /// <summary>
    /// Only the first pending copy is taken per call; the loop with break does nothing on an empty
    /// list. Example: after a click at 12:00:00, a copy queued at 12:00:02 shows on the first frame
    /// after 12:00:05, and the next copy waits until that notice's coroutine ends.
    /// </summary>
    private void ShowBottomNotice() {

        if(eCurState == E_STATE.WAITING) {
            DateTime _dtNow = ServerTimer.Now;
            TimeSpan ts = _dtNow - dtMouseClick;

            if(ts.TotalSeconds > 5) {//클릭이 일어난 후..5초 후에 보여준다..
                for (int i = 0; i < noticeContentList.Count; i++) {
                    eCurState = E_STATE.SHOW_NOTICE;

                    BottomNoticeContent orgNoticeContent = noticeContentList[i];
                    // The coroutine receives the object returned by Clone rather than the queued
                    // entry, and the queued entry is removed from the list right after.
                    BottomNoticeContent tempNoticeContent = orgNoticeContent.Clone();

                    StartCoroutine(_ShowNotice(tempNoticeContent));

                    noticeContentList.Remove(orgNoticeContent);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Instantiates the prefab loaded in Start and parents it to the scene object named Anchor at a
    /// fixed local position. It fills the notice from the content, starts the fade in, keeps the
    /// notice for three seconds, starts the fade out, and destroys it half a second later.
    /// </summary>
    IEnumerator _ShowNotice(BottomNoticeContent _noticeContent) {

        if (noticePrefab != null) {
            GameObject objectNotice = Instantiate(noticePrefab, Vector3.zero, Quaternion.identity) as GameObject;

            if (objectNotice != null) {

                UIAnchor objectAnchor = GameObject.Find("Anchor").GetComponent<UIAnchor>();

                if(objectAnchor != null) {
                    objectNotice.transform.parent = objectAnchor.transform;

                    objectNotice.transform.localPosition = new Vector3(0, -247, -600);
                    objectNotice.transform.localScale = Vector3.one;


                    objectNotice.GetComponent<BottomNoticeUI>().SetDate(_noticeContent);

                    objectNotice.SetActive(true);

                    objectNotice.TweenAlphaBegin(0.0f, 0.0f);
                    objectNotice.TweenAlphaBegin(0.5f, 1.0f);

                    yield return new WaitForSeconds(3.0f);

                    // The object may have been destroyed during the wait; Unity's overloaded null
                    // check reports a destroyed object as null, so the tween and Destroy are
                    // skipped in that case.
                    if(objectNotice != null) {
                        objectNotice.TweenAlphaBegin(0.5f, 0.0f);
                    }

                    yield return new WaitForSeconds(0.5f);

                    if(objectNotice != null) {
                        Destroy(objectNotice);
                    }
                }
                else {
                    // Without an anchor the new instance is destroyed at once instead of being
                    // left at the scene root.
                    Destroy(objectNotice);
                }
            }
        }

        // Reached on every path that runs to the end, including a missing prefab, so later notices
        // can still show; when a scene load stops the coroutine, OnLevelWasLoaded resets the state
        // instead.
        eCurState = E_STATE.WAITING;
    }


    /// <summary>
    /// Find returns only the first definition with this id, so if two definitions share the id one
    /// remains. The loop below removes every pending copy with the id until Find returns null. A
    /// notice already on screen is not affected.
    /// </summary>
    public void DeleteNotice(int _nId) {
    	F1Logger.Logger.Log(string.Format("[BottomNoticeManager::DeleteNotice] _nId[{0}]", _nId));

    	//기본 리스트에서 제거...
        BottomNotice noticeInfo = bottomNoticeInfoList.Find(item=> item.nId == _nId);

        if (noticeInfo != null) {
            bottomNoticeInfoList.Remove(noticeInfo);
            F1Logger.Logger.Log(string.Format("[BottomNoticeManager::DeleteNotice] Remove(notice)"));
        }



        //컨텐츠 리스트에 존재하는 경우는..제거하고 새로 만든걸로 보여준다...
        while (true) {
            BottomNoticeContent noticeContent = noticeContentList.Find(item=> item.nId == _nId);

	        if (noticeContent != null) {
	            noticeContentList.Remove(noticeContent);
	            F1Logger.Logger.Log(string.Format("[BottomNoticeManager::DeleteNotice] Remove(content)"));
	            continue;
	        }
	        else {
	        	break;
	        }
	    }
    }


    //선물 온거 추가.
    public void AddGift(GiftData _gift) {
        F1Logger.Logger.Log(string.Format("[BottomNoticeManager::AddGift] _gift[{0}]", _gift.sSenderName));

        // The gift is handed to every registered BottomNoticeReceiveGift; if none has been
        // created, the gift is not stored anywhere.
        foreach (BottomNotice bottomNoticeInfo in bottomNoticeInfoList) {
            if (bottomNoticeInfo is BottomNoticeReceiveGift) {
                BottomNoticeReceiveGift bottomNoticeReceiveGift = bottomNoticeInfo as BottomNoticeReceiveGift;
                bottomNoticeReceiveGift.AddGift(_gift);
            }
        }
    }

    public void AddRequestItem(CFriendRequestItem _requestItem) {
        // Works the same way as AddGift for BottomNoticeRequestGift definitions; with none
        // registered, the item is dropped.
        foreach (BottomNotice bottomNoticeInfo in bottomNoticeInfoList) {
            if (bottomNoticeInfo is BottomNoticeRequestGift) {
                BottomNoticeRequestGift bottomNoticeRequestGift = bottomNoticeInfo as BottomNoticeRequestGift;
                bottomNoticeRequestGift.AddRequestItem(_requestItem);
            }
        }
    }

    public void AddSpecialSponsor()
    {
        // Raises the one-shot flag on every registered BottomNoticeSpecialSponsor; each flag
        // yields at most one notice.
        foreach (BottomNotice bottomNoticeInfo in bottomNoticeInfoList)
        {			    		    	
            if (bottomNoticeInfo is BottomNoticeSpecialSponsor) {
            	BottomNoticeSpecialSponsor bottomNoticeSpecialSponsor = bottomNoticeInfo as BottomNoticeSpecialSponsor;
            	bottomNoticeSpecialSponsor.AddSpecialSponsort();
	        }
        }
    }


    //bottom notice 생성.
    public BottomNotice CreateBottomNotice(int _nId, BottomNotice.E_TYPE _eType) {

        // These four types return null before the switch is reached, so they are never registered.
        if (_eType == BottomNotice.E_TYPE.FACILITY || _eType == BottomNotice.E_TYPE.NO_FACILITY || _eType == BottomNotice.E_TYPE.MARKET_SELL_SUCCESS || _eType == BottomNotice.E_TYPE.MARKET_BUY_SUCCESS)
            return null;

        BottomNotice bottomNoticeInfo = null;

        switch (_eType) {
            case BottomNotice.E_TYPE.DEFAULT:
                bottomNoticeInfo = new BottomNotice();
            break;
            case BottomNotice.E_TYPE.MATCH:
                bottomNoticeInfo = new BottomNoticeMatch5MinutesAgo();
            break;
            case BottomNotice.E_TYPE.FACILITY:      bottomNoticeInfo = new BottomNoticeFacilityUpgrade(); break;
            case BottomNotice.E_TYPE.NO_FINANCE:
                bottomNoticeInfo = new BottomNoticeNoFinance();
            break;
            case BottomNotice.E_TYPE.NO_FACILITY:
                bottomNoticeInfo = new BottomNoticeNoFacility();
            break;
            case BottomNotice.E_TYPE.MARKET_SELL_SUCCESS:
                bottomNoticeInfo = new BottomNoticeSellPlayer();
            break;
            case BottomNotice.E_TYPE.MARKET_BUY_SUCCESS:
                bottomNoticeInfo = new BottomNoticeBuyPlayer();
            break;
			case BottomNotice.E_TYPE.REQUEST_GIFT:
                bottomNoticeInfo = new BottomNoticeRequestGift();
			break;
			case BottomNotice.E_TYPE.RECEIVE_GIFT:
                bottomNoticeInfo = new BottomNoticeReceiveGift();
			break;
            case BottomNotice.E_TYPE.ACHIEVEMENT_NOT_REWARDED:
                bottomNoticeInfo = new BottomNoticeAchievementNotRewarded();
            break;
            case BottomNotice.E_TYPE.EVENT:
                bottomNoticeInfo = new BottomNoticeEvent();
            break;
            case BottomNotice.E_TYPE.SPECIAL_SPONSOR:
                bottomNoticeInfo = new BottomNoticeSpecialSponsor();
            break;
            case BottomNotice.E_TYPE.ENERGY_10_OVER:
                bottomNoticeInfo = new BottomNoticeEnergy10Over();
            break;
            case BottomNotice.E_TYPE.USABLE_TRAINIG:
                bottomNoticeInfo = new BottomNoticeUsableTraining();
            break;
            case BottomNotice.E_TYPE.USABLE_AGENT:			bottomNoticeInfo = new BottomNoticeAgent(); break;

			case BottomNotice.E_TYPE.FRIENDLY_MATCH:
                bottomNoticeInfo = new BottomNoticeFriendlyMatch();
            break;

        }

        // Types without a case also leave the value null and are not added. Ids are not checked
        // for duplicates, and DeleteNotice is the way a definition is removed.
        if(bottomNoticeInfo != null) {
            bottomNoticeInfo.nId = _nId;
            bottomNoticeInfo.eType = _eType;

            bottomNoticeInfoList.Add(bottomNoticeInfo);
        }

        return bottomNoticeInfo;
    }
}

/// <summary>
/// Announces the next league match when it is about five minutes away.
/// </summary>
public class BottomNoticeMatch5MinutesAgo : BottomNotice {

    //정보.
    static readonly int[] aLeagueName = new int[] {
        150000,//1차리그
        150001,//2차리그
        150002,//3차리그
        150003 //결승리그
    };


    public BottomNoticeMatch5MinutesAgo() : base() {

    }

    public override bool CanShow() {
        bool state = base.CanShow();

        if(state) {
	        // The next match comes from GetNextMatch(0f); if there is none, nothing is shown.
	        SingleLeague next_league = Singleton<UserManager>.UniqueInstance.PvpInfo.GetNextMatch(0f);
	        if (next_league != null) {
		        // The text is rebuilt before the timing test, so sContentText changes even on
		        // frames that return false; the league type is cast to an index into the
		        // four-entry aLeagueName.
		        SetText(next_league.nLeagueType);

		        DateTime dt_now = ServerTimer.Now;
		        double dt_diff  = (next_league.stMatchTime - dt_now).TotalSeconds;
		        // Example: for a match at 20:05:00 checked at 20:00:00.6, the gap is 299.4
		        // seconds, truncated to 299 and then tested against the 299 to 300 window with
		        // Util.IsInside.
		        if ( Util.IsInside((int)dt_diff, 299, 300))//5분 전이면 노티 표시.
		        {
		        	state = true;
		        }
		        else {
		        	state = false;
		        }
			}
			else {
				state = false;
			}
        }


        return state;
    }

    public override void SetRemainTerm() {
        // Assigned before base.SetRemainTerm so the base call sees a 60-second term for this type.
        fRemainTermSecond = 60f;
        base.SetRemainTerm();
    }

    void SetText(LEAGUE_TYPE _eLeagueType) {
        string sLeagueName = Singleton<StringTable>.UniqueInstance.GetString(BottomNoticeMatch5MinutesAgo.aLeagueName[(int)_eLeagueType]);
        sContentText = string.Format(GetFormat(), sLeagueName);
    }
}

/// <summary>
/// Shows when the base conditions pass and the team has no facility under construction.
/// </summary>
public class BottomNoticeNoFacility : BottomNotice {

    public BottomNoticeNoFacility() : base() {
    }


    public override bool CanShow() {
        bool state = base.CanShow();

        if(state) {
            //건설중인 게 없으면 노티.
            state = !Singleton<UserManager>.UniqueInstance.TeamInfo.HasConstructingFacility();
        }

        return state;
    }

}

/// <summary>
/// Shows when the base conditions pass and no sponsor contract exists.
/// </summary>
public class BottomNoticeNoFinance : BottomNotice {

    public BottomNoticeNoFinance() : base() {
    }

    public override bool CanShow() {
        bool state = base.CanShow();

        if(state) {
            state = !Singleton<UserManager>.UniqueInstance.financeInfo.ExistContractSponsor();
        }

        return state;
    }

}

/// <summary>
/// Keeps received gifts in arrival order. Each CanShow that returns true takes the oldest gift,
/// writes its sender and gift name into the text, and drops it, so three gifts give three notices
/// on three separate checks.
/// </summary>
public class BottomNoticeReceiveGift : BottomNotice {

    private List<GiftData> giftList = new List<GiftData>();


    public BottomNoticeReceiveGift() : base() {

    }

    public void AddGift(GiftData _gift) {
        F1Logger.Logger.Log(string.Format("[BottomNoticeReceiveGift::AddGift] _gift[{0}]", _gift.sSenderName));

        giftList.Add(_gift);
    }

    public override bool CanShow() {
        bool state = base.CanShow();

        if(state) {
            if(giftList.Count > 0) {
                state = true;

                SetText(giftList[0]);
                giftList.RemoveAt(0);
            }
            else {
                state = false;
            }
        }

        return state;
    }

    void SetText(GiftData _giftData) {
        sContentText = string.Format(GetFormat(), _giftData.sSenderName, _giftData.GetGiftName());
    }

}

/// <summary>
/// Works like BottomNoticeReceiveGift, but for friend item requests.
/// </summary>
public class BottomNoticeRequestGift : BottomNotice {

    private List<CFriendRequestItem> requestItemList = new List<CFriendRequestItem>();

    public BottomNoticeRequestGift() : base() {

    }

    public void AddRequestItem(CFriendRequestItem _requestItem) {
        requestItemList.Add(_requestItem);
    }

    public override bool CanShow() {
        bool state = base.CanShow();

        if(state) {
            if(requestItemList.Count > 0) {
                state = true;

                SetText(requestItemList[0]);
                requestItemList.RemoveAt(0);
            }
            else {
                state = false;
            }
        }

        return state;
    }

    void SetText(CFriendRequestItem _requestItem) {
        // A null item logs an error and leaves the previous text in place, yet CanShow still
        // returns true for it.
        if (_requestItem != null) {
            sContentText = string.Format(GetFormat(), _requestItem.GetFriendName(), _requestItem.GetItemName());
        } else {
            F1Logger.Logger.LogError(string.Format("Test_BottomNoticeRequestGift : CFriendRequestItem is NULL, CSN : {0}", Singleton<UserManager>.UniqueInstance.UserInfo.CSN));
        }
    }
}

/// <summary>
/// Announces a player sale that has just succeeded. marketSrlList holds, for each of the two market
/// types, the serials already announced, so each sale is announced only once.
/// </summary>
public class BottomNoticeSellPlayer : BottomNotice {

    private List<long>[] marketSrlList = new List<long>[2];

    public BottomNoticeSellPlayer() : base() {
        for (int i = 0; i < marketSrlList.Length; i++) {
            marketSrlList[i] = new List<long>();
        }
    }

    public override bool CanShow() {
        bool state = base.CanShow();

        if(state) {
            state = false;

            // Checks market types 0 and 1 in order. It stops at the first successful sale whose
            // expiry lies within the -1 to 1 second IsInside window around now and whose serial
            // has not been announced yet.
            for (market.E_TYPE i = market.E_TYPE.AUCTION; (int)i < 2; ++i) {
                MarketPlayer[]  aSellList = Singleton<MarketManager>.UniqueInstance.GetSellList(i);

                foreach (MarketPlayer playerItem in aSellList) {
                    if (playerItem.GetSellState() == MarketPlayer.E_STATE.SUCCESS) {
                        double dWhenSeconds = (ServerTimer.Now - playerItem.m_stExprieDate).TotalSeconds;

                        if (Util.IsInside((int)dWhenSeconds, -1, 1) && !marketSrlList[(int)i].Contains(playerItem.m_nMarketSrl)) {
                            marketSrlList[(int)i].Add(playerItem.m_nMarketSrl);

                            state = true;

                            SetText(playerItem);
                            break;
                        }
                    }
                }

                if (state)
                    break;
            }

        }

        return state;
    }

    void SetText(MarketPlayer _player) {
        sContentText = string.Format(GetFormat(), Util.GetPlayerFullName(_player.m_nPlayerId), _player.m_nCurPrice);
    }

}

/// <summary>
/// fAddSponsor is a one-shot flag: AddSpecialSponsort sets it, and the first CanShow that passes
/// the base check returns it and clears it.
/// </summary>
public class BottomNoticeSpecialSponsor : BottomNotice {

	private bool	fAddSponsor = false;

    public BottomNoticeSpecialSponsor() : base() {
    }


    public void AddSpecialSponsort()
    {
    	fAddSponsor = true;
    }

    public override bool CanShow() {
        bool state = base.CanShow();

        if(state) {
            state = fAddSponsor;
			if(fAddSponsor)
			{
				fAddSponsor = false;
			}
        }

        return state;
    }
}

/// <summary>
/// Shows whenever the base conditions pass and training is usable; it keeps no queue of its own.
/// </summary>
public class BottomNoticeUsableTraining : BottomNotice {

    public BottomNoticeUsableTraining() : base() {
    }

    public override bool CanShow() {
        bool state = base.CanShow();

        if(state) {
            state = Singleton<UserManager>.UniqueInstance.TeamInfo.HasUsableTrainig();
        }

        return state;
    }
}
