/*
 * Fills a fixed row of reward slots with the random rewards of one event. It finds the event's
 * reward entry by serial in the event manager's list, then shows or hides each slot by its gift
 * type and re-lays out the row.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventRandomItemList : MonoBehaviour
{
  public HorizontalLayout layout;
  public UIGrid grid;
  public EventRewardItemUI[] items = new EventRewardItemUI[5];

  public void Set(int nEventSrl)
  {
    TFEventReward eventData = null;

    List<TFEventReward> eventRewardList = Singleton<TFEventManager>.UniqueInstance.eventRewardList;
    for (int i = 0; i < eventRewardList.Count; i++)
    {
      if (eventRewardList[i].nEventSrl == nEventSrl)
      {
        eventData = eventRewardList[i];
        break;
      }
    }

    // If no entry has a matching serial, every slot keeps its previous content.
    if (eventData == null)
      return;

    // The loop stops at five slots or at the array length, whichever is smaller. randomReward is
    // read at the same index, so it needs at least that many entries.
    for (int i = 0; i < items.Length && i < 5; i++)
    {
      EventRewardItemData rewardItem = eventData.randomReward[i];

      if (rewardItem.eType == Constant.GIFT_TYPE.E_GIST_TYPE_NONE)
      {
        items[i].gameObject.SetActive(false);
        continue;
      }

      items[i].gameObject.SetActive(true);
      items[i].Set(rewardItem.eType, rewardItem.nItemId, rewardItem.nCnt, false);
    }

    if (layout != null)
      layout.Reposition();
    if (grid != null)
      grid.Reposition();
  }
}
