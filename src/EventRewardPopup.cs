/*
 * Fills one event reward popup from a received reward and its event: the main reward slot, a
 * ticket count when the reward is a ticket item, local start and end times, the title, the detail
 * link button and, for random rewards, the random item row. Set stores the controller and the
 * reward so that Close can report back before the popup destroys itself. The controller later
 * calls UpdateTicketCount on popups that are still open.
 */
using UnityEngine;

// 이벤트 보상
public class EventRewardPopup : MonoBehaviour
{
  public UILabel eventTopic;
  public EventRewardItemUI itemUi;

  public VerticalLayout bottomLayout;
  public UILabel ticketCount;
  public UILabel startDateLabel;
  public UILabel endDateLabel;

  public HorizontalLayout buttonLayout;
  public GameObject detailBtn;
  public GameObject closeBtn;

  public UILabel labelStartEnd;
  public EventRandomItemList randomItemList;   // 이벤트 랜덤 아이템 리스트

  EventUIController eventUIController;
  EventRewardReceivedData reward;
  string url = string.Empty;

  public bool Set(EventUIController _parent, EventRewardReceivedData _reward, TFEvent tfEvent)
  {
    eventUIController = _parent;
    reward = _reward;

    itemUi.Set(reward.eType, reward.nItemId, reward.nCnt, true);

    // The ticket label starts hidden and is shown only when the reward is an item whose shop info
    // has the TICKET code.
    ticketCount.gameObject.SetActive(false);
    if (reward.eType == Constant.GIFT_TYPE.E_GIFT_TYPE_ITEM)
    {
      ItemInfo itemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(reward.nItemId);
      if (itemInfo != null)
      {
        if (itemInfo.eItemCode == ItemCode.E_CODE.TICKET)
        {
          ticketCount.gameObject.SetActive(true);
          UpdateTicketCount(reward.nCnt);
        }
      }
    }

    // Server times are moved onto the device clock by their offset from the server's current time.
    // For example, an event starting two hours after server now shows as device now plus two
    // hours.
    System.DateTime startDate = System.DateTime.Now + (tfEvent.startDate - ServerTimer.Now);
    System.DateTime endDate = System.DateTime.Now + (tfEvent.endDate - ServerTimer.Now);
    startDateLabel.text = string.Format("{0:yyyy.MM.dd / HH:mm}", startDate);
    endDateLabel.text = string.Format("{0:yyyy.MM.dd / HH:mm}", endDate);
    bottomLayout.repositionNow = true;

    eventTopic.text = tfEvent.title;
    url = tfEvent.url;
    // Without a URL the detail button is hidden, and OpenUrl then does nothing.
    if (string.IsNullOrEmpty(url))
    {
      detailBtn.SetActive(false);
    }
    buttonLayout.repositionNow = true;

    string txtStartEnd = Singleton<StringTable>.UniqueInstance.GetString(280003);
    // Every slash in the looked-up string becomes a tilde.
    txtStartEnd = txtStartEnd.Replace('/', '~');
    labelStartEnd.text = txtStartEnd;

    if (_reward.fRandom && randomItemList != null)
    {
      randomItemList.Set(_reward.eventSrl);
    }

    // Set returns true whenever it runs to the end, so the controller's failure branch depends on
    // the component lookup.
    return true;
  }

  public void Close()
  {
    // Tells the controller to drop this reward's entry from its open list before the object is
    // destroyed.
    eventUIController.CloseEventPopup(reward);
    GameObject.Destroy(gameObject);
  }

  public void OpenUrl()
  {
    if (string.IsNullOrEmpty(url))
      return;

    Application.OpenURL(url);
  }

  public void UpdateTicketCount(int nCount)
  {
    ticketCount.text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(280007), nCount);
  }
}
