/*
 * Shows or removes the daily-login quest popup according to the finance info's popup state. This
 * happens each time the object is enabled, and again when the popup's close handler calls
 * ProcessPopup by message. The popup prefab is instantiated once and reused while the state stays
 * active.
 */
using UnityEngine;

public class FinanceUIDayQuestController : MonoBehaviour
{
  FinanceUIDayQuestPopup dayQuestPopup;

  void OnEnable()
  {
    ProcessPopup();
  }

  void ProcessPopup()
  {
    // Any state other than NONE needs the sponsor, its table entry and a positive day count.
    // Otherwise an existing popup is destroyed and the reference cleared, so a later call creates
    // a fresh one.
    if (Singleton<UserManager>.UniqueInstance.financeInfo.eDayQuestPopupState != FinanceInfo.E_DAYQUEST_POPUP.NONE)
    { // Popup start

      FinanceSponsor sponsor = Singleton<UserManager>.UniqueInstance.financeInfo.GetSponsor(
        Singleton<UserManager>.UniqueInstance.financeInfo.nDayQuestSponsorId);
      FinanceSponsorInfo sponsorInfo = Singleton<TFPermanentData>.UniqueInstance.GetFinanceSponsor(
        Singleton<UserManager>.UniqueInstance.financeInfo.nDayQuestSponsorId);
      
      if (null != sponsorInfo && 0 < sponsorInfo.nDayQuestCount &&
        null != sponsor )
      {
        if (null == dayQuestPopup)
        {
          GameObject objectPopup = Instantiate(Resources.Load("Prefabs/FinanceDayQuestPopup")) as GameObject;
          dayQuestPopup = objectPopup.GetComponent<FinanceUIDayQuestPopup>();
        }

        dayQuestPopup.SetPopup(sponsorInfo);
      }
      else if(null != dayQuestPopup)
      {
        Destroy(dayQuestPopup.gameObject);
        dayQuestPopup = null;
      }
    }
    else if(null != dayQuestPopup)
    { // Popup end
      Destroy(dayQuestPopup.gameObject);
      dayQuestPopup = null;
    }
  }
}
