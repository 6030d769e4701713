/*
 * Keeps the event and event-reward lists and answers which events are running at the current
 * server time, with the start inclusive and the end exclusive. OpenClient events use arg0 as a
 * scene id and arg1 as an id within that scene, and the scene queries match on those two. A
 * granted reward goes to the _receiveEventReward handler when one is set. Otherwise it waits in
 * pendingEventRewardList until PopPendingEventReward takes it in arrival order. Reset clears the
 * queue and both handlers but not the event lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TFEventManager : Singleton<TFEventManager>
{
	// Server List
	public List<TFEvent> eventList = new List<TFEvent>();
    public List<TFEventReward> eventRewardList = new List<TFEventReward>();

    // Server Reward Receive delegate & pending data
    public delegate void ReceiveEventRewardDelegate(EventRewardReceivedData reward, TFEvent tfEvent);
    /// <summary>
    /// When this is null, incoming rewards are queued instead of delivered.
    /// </summary>
    public ReceiveEventRewardDelegate _receiveEventReward = null;
    public List<EventRewardReceivedData> pendingEventRewardList = new List<EventRewardReceivedData>();


    // UpdateEventTicketCount delegate
    public delegate void UpdateEventTicketCount(int eventSrl, int ticketID, int ticketCnt);
    public UpdateEventTicketCount _updateEventTicketCount = null;



    // 현재 진행중인 이벤트 중 List Type 으로 리턴하는 함수
    public List<TFEvent> GetActiveEventList(TFEvent.TFEventType eType)
    {
        // Read once so that every event is tested against the same instant.
        DateTime serverTimeNow = ServerTimer.Now;

        List<TFEvent> activeEventList = new List<TFEvent>();

        foreach (TFEvent eventInfo in eventList)
        {
            if (eventInfo.eventType == eType &&
                eventInfo.startDate <= serverTimeNow && serverTimeNow < eventInfo.endDate)
            {
                activeEventList.Add(eventInfo);
            }
        }
        return activeEventList;
    }

	public List<TFEvent> GetActiveEventList()
	{
		DateTime serverTimeNow = ServerTimer.Now;
		
		List<TFEvent> activeEventList = new List<TFEvent>();
		
		for(int i = 0 ; i < eventList.Count ; i++) {
			if(eventList[i].startDate <= serverTimeNow && serverTimeNow < eventList[i].endDate) {
				activeEventList.Add(eventList[i]);
			}
		}
		
		return activeEventList;
	}

    /// <summary>
    /// Returns arg1 of each matching event, in list order, with duplicates kept.
    /// </summary>
    public List<int> GetActiveEventOpenClientSceneIDs(Constant.EventOpenClientScene eScene)
	{
        List<int> idList = new List<int>();

        DateTime serverTimeNow = ServerTimer.Now;
        foreach ( TFEvent eventInfo in eventList )
		{
            if (eventInfo.eventType == TFEvent.TFEventType.TFEvent_OpenClient &&
                eventInfo.startDate <= serverTimeNow && serverTimeNow < eventInfo.endDate &&
				eventInfo.arg0 == ((int)eScene))
			{
                idList.Add(eventInfo.arg1);
            }
        }
        return idList;
    }

	public bool IsActiveEventOpenClientSceneID(Constant.EventOpenClientScene eScene, int nId)
	{
		DateTime serverTimeNow = ServerTimer.Now;
		foreach(TFEvent eventInfo in eventList)
		{
			if(eventInfo.eventType == TFEvent.TFEventType.TFEvent_OpenClient &&
				eventInfo.arg0 == (int)eScene && eventInfo.arg1 == nId &&
				eventInfo.startDate <= serverTimeNow && serverTimeNow < eventInfo.endDate)
			{
				return true;
			}
		}
		return false;
	}

    // 하나하나 매칭 시키고 다르게 판별시 true
    public bool IsChangedEventOpenClient(Constant.EventOpenClientScene _eScene, List<TFEvent> _newEventList)
	{
		for ( int i = 0; i < _newEventList.Count; ++i )
		{
            if (_newEventList[i].eventType == TFEvent.TFEventType.TFEvent_OpenClient &&
				_newEventList[i].arg0 == (int)_eScene)
			{
                var oldTfEvent = eventList.Find(item => item.eventSrl == _newEventList[i].eventSrl);
                if (oldTfEvent == null) { // 추가된 이벤트
                    return true;
                }
                if (oldTfEvent != _newEventList[i]) { // 변경된 이벤트
                    return true;
                }
            }
		}

        for (int i = 0; i < eventList.Count; ++i)
        {
            if (eventList[i].eventType == TFEvent.TFEventType.TFEvent_OpenClient &&
				eventList[i].arg0 == (int)_eScene)
            {
                var newTfEvent = _newEventList.Find(item => item.eventSrl == eventList[i].eventSrl);
                if (newTfEvent == null) { // 삭제된 이벤트
                    return true;
                }
                if (newTfEvent != eventList[i]) { // 변경된 이벤트
                    return true;
                }
            }
        }
        return false;
    }

    public void Reset()
    {
		// eventList and eventRewardList are left as they are.
		pendingEventRewardList.Clear();
		_receiveEventReward = null;
        _updateEventTicketCount = null;
    }

    public void ReceiveEventReward(EventRewardReceivedData reward)
    {
        Debug.Log(string.Format("ReceiveEventReward Srl {0}, GiftType {1}", reward.eventSrl, reward.eType));

        TFEvent tfEvent = GetEvent(reward.eventSrl);
        // A reward for an event that is not in eventList is dropped without being queued.
        if(tfEvent == null)
        {
            return;
        }

        if(_receiveEventReward == null)
        {
            pendingEventRewardList.Add(reward);
            Debug.Log("Pending Event Reward ");
            return;
        }

        _receiveEventReward(reward, tfEvent);
    }

    /// <summary>
    /// Takes the oldest queued reward. A null return means either an empty queue or a reward whose
    /// event is no longer listed. In the second case the reward is still removed, later entries
    /// remain, and the caller can pop again.
    /// </summary>
    public EventRewardReceivedData PopPendingEventReward(out TFEvent tfEvent)
    {
        tfEvent = null;

        if(pendingEventRewardList.Count == 0)
        {
            return null;
        }

        // 메모리 순차 정렬 보상 부터 꺼낸다.
        EventRewardReceivedData reward = pendingEventRewardList[0];
        pendingEventRewardList.RemoveAt(0);

        tfEvent = GetEvent(reward.eventSrl);
        if(tfEvent == null)
        {
            return null;
        }

        return reward;
    }

    /// <summary>
    /// Linear search that returns the first event with that serial, or null if none has it.
    /// </summary>
    private TFEvent GetEvent(int eventSrl)
    {
        foreach(TFEvent evt in eventList)
        {
            if(evt.eventSrl == eventSrl)
            {
                return evt;
            }
        }

        return null;
    }
}
