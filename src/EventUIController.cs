/*
 * Shows event reward popups and keeps a list of the ones still open. On Start it first drains the
 * manager's pending rewards, then hooks itself into the manager's reward and ticket-count
 * callbacks. OnDestroy clears those hooks unless the app is quitting. Each shown popup is paired
 * with its reward in the list; a popup's Close removes its entry, and ticket-count updates go to
 * the matching open popup.
 */
using UnityEngine;
using System.Collections.Generic;

// 여러 이벤트가 한꺼번에 발생했을 때(제일 오래된 것부터 순차적으로 표시된다)
public class EventUIController : MonoBehaviour
{
  /// <summary>
  /// Pairs a reward with the popup object showing it. Entries are found by reward reference when a
  /// popup closes.
  /// </summary>
  class OpenedRewardPopupData
  {
    public EventRewardReceivedData reward;
    public GameObject go;
  }
  List<OpenedRewardPopupData> eventRewardPopupList = new List<OpenedRewardPopupData>();
  /// <summary>
  /// Set when the app quits, so OnDestroy then leaves the singleton's callbacks alone.
  /// </summary>
  bool isQuitting = false;

  void Start()
  {
    // Runs before the callbacks are assigned, so rewards already queued are shown through this
    // loop.
    ShowPendingEventPopup();

    Singleton<TFEventManager>.UniqueInstance._receiveEventReward = ShowEventRewardPopup;
    Singleton<TFEventManager>.UniqueInstance._updateEventTicketCount = UpdateEventTicketCount;
  }

  void OnApplicationQuit()
  {
    isQuitting = true;
  }
    
  void OnDestroy()
  {
    if (isQuitting)
      return;

    Singleton<TFEventManager>.UniqueInstance._receiveEventReward = null;
    Singleton<TFEventManager>.UniqueInstance._updateEventTicketCount = null;
  }

  void ShowPendingEventPopup()
  {
    // Ends only when PopPendingEventReward returns null.
    while (true)
    {
      TFEvent tfEvent;
      EventRewardReceivedData reward = Singleton<TFEventManager>.UniqueInstance.PopPendingEventReward(out tfEvent);
      if (reward == null)   // 팝업되지 않은 이벤트가 더이상 없을 때
        break;

      ShowEventRewardPopup(reward, tfEvent);
    }
  }

  public void ShowEventRewardPopup(EventRewardReceivedData reward, TFEvent tfEvent)
  {
    EventRewardPopup eventRewardPopup = null;

    // Random rewards use a different popup prefab type. Both types need an EventRewardPopup
    // component for the steps below.
    if (reward.fRandom)
    {
      MoEventRandomRewardPopup popup = MoEventRandomRewardPopup.Create();
      // If creation fails, the reward is dropped without a log.
      if (popup == null)
        return;

      popup.Show();
      eventRewardPopup = popup.GetComponent<EventRewardPopup>();
    }
    else
    {
      MoEventRewardPopup popup = MoEventRewardPopup.Create();
      if (popup == null)
        return;

      popup.Show();
      eventRewardPopup = popup.GetComponent<EventRewardPopup>();
    }
    
    // A missing component or a false Set logs the event serial and destroys the popup after
    // detaching it from its parent; nothing is added to the list.
    if (eventRewardPopup == null ||eventRewardPopup.Set(this, reward, tfEvent) == false)
    {
      F1Logger.Logger.LogError(string.Format("Fail Event Reward Popup, EventSrl {0}", reward.eventSrl));

      if (eventRewardPopup != null)
      {
        eventRewardPopup.transform.parent = null;
        GameObject.DestroyObject(eventRewardPopup.gameObject);
      }
      return;
    }

    OpenedRewardPopupData newEventRewardPopupData = new OpenedRewardPopupData();
    newEventRewardPopupData.reward = reward;
    newEventRewardPopupData.go = eventRewardPopup.gameObject;
    eventRewardPopupList.Add(newEventRewardPopupData);
  }

  public void CloseEventPopup(EventRewardReceivedData reward)
  {
    // 이제까지 열았던 이벤트 리스트에서 제거
    foreach (OpenedRewardPopupData openedEventRewardPopupData in eventRewardPopupList)
    {
      // Compares references, so only the exact reward object given to the popup matches. Breaking
      // right after Remove stops the foreach before it enumerates the changed list, which would
      // throw.
      if (openedEventRewardPopupData.reward == reward)
      {
        eventRewardPopupList.Remove(openedEventRewardPopupData);
        break;
      }
    }
  }

  public void UpdateEventTicketCount(int eventSrl, int ticketID, int ticketCnt)
  {
    foreach (OpenedRewardPopupData openedEventRewardPopupData in eventRewardPopupList)
    {
      // Only the first open popup whose event serial matches, whose gift type is item and whose
      // item ID equals the ticket ID is updated.
      if (openedEventRewardPopupData.reward.eventSrl == eventSrl)
      {
        if (openedEventRewardPopupData.reward.eType == Constant.GIFT_TYPE.E_GIFT_TYPE_ITEM)
        {
          if (openedEventRewardPopupData.reward.nItemId == ticketID)
          {
            openedEventRewardPopupData.go.GetComponent<EventRewardPopup>().UpdateTicketCount(ticketCnt);
            break;
          }
        }
      }
    }
  }
}
