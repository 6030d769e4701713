/*
 * Colors one day slot of the daily-login quest grid, using the number in its object name as the
 * day index. After a failed run, days between the last and current login are marked failed. Days
 * up to the counted login are marked successful, and the quest's final day shows the money reward.
 */
using UnityEngine;

public class FinanceUIDayQuestItem : MonoBehaviour
{
  public UISprite spriteNumber;
  public UISprite spriteBg;
  public GameObject objectMoney;
  public GameObject objectFail;

  int nIndex;

  public void Start()
  {
    // Items are named like item05 by FinanceUIDayQuestItemController, so this yields 5. OnEnable
    // runs before Start while nIndex is still 0, so UpdateUI's positive-index check makes that
    // first call do nothing.
    nIndex = Util.GetOnlyNumber(gameObject.name);

    Debug.Log(string.Format("[FinanceUIDayQuestItem::SetData] nIndex[{0}] start.", nIndex));

    spriteNumber.spriteName = string.Format("tvr_number_{0}", nIndex);

    UpdateUI();
  }

  void OnEnable()
  {
    UpdateUI();
  }
  
  void UpdateUI()
  {
    if (0 < nIndex)
    {
      FinanceSponsorInfo sponsorInfo = Singleton<TFPermanentData>.UniqueInstance.GetFinanceSponsor(Singleton<UserManager>.UniqueInstance.financeInfo.nDayQuestSponsorId);
      FinanceSponsor sponsor = Singleton<UserManager>.UniqueInstance.financeInfo.GetSponsor(Singleton<UserManager>.UniqueInstance.financeInfo.nDayQuestSponsorId);

      if (null != sponsor && null != sponsorInfo)
      {
        Debug.Log(string.Format("[FinanceUIDayQuestItem::Start] nIndex[{0}] eDayQuestPopupState[{1}] m_nDayQuestCurLogin[{2}]",
          nIndex,
          Singleton<UserManager>.UniqueInstance.financeInfo.eDayQuestPopupState,
          sponsor.m_nDayQuestCurLogin));

        // 실패 확인.
        if ((FinanceInfo.E_DAYQUEST_POPUP.FAIL == Singleton<UserManager>.UniqueInstance.financeInfo.eDayQuestPopupState ||
          FinanceInfo.E_DAYQUEST_POPUP.FAIL_RESTART == Singleton<UserManager>.UniqueInstance.financeInfo.eDayQuestPopupState) &&
          sponsor.m_nDayQuestLastLogin < nIndex && nIndex < sponsor.m_nDayQuestCurLogin )
        {
          // Example after a failed run with last login 3 and current login 6: days 4 and 5 fall
          // strictly between and show as failed, while days 3 and 6 do not.
          spriteBg.spriteName = "tvr_slot_failed";
          objectFail.SetActive(true);
          return;
        }

        objectFail.SetActive(false);

        // 성공 확인.
        int nCurLogin = sponsor.m_nDayQuestCurLogin;
        if(FinanceInfo.E_DAYQUEST_POPUP.FAIL == Singleton<UserManager>.UniqueInstance.financeInfo.eDayQuestPopupState ||
          FinanceInfo.E_DAYQUEST_POPUP.FAIL_RESTART == Singleton<UserManager>.UniqueInstance.financeInfo.eDayQuestPopupState )
        { // 지난주는 마지막으로 돌린다.
          nCurLogin = sponsor.m_nDayQuestLastLogin;
        }

        // Continuing the example, the failed run counts only up to day 3. Days 1 to 3 show success
        // and later days show empty slots, with the quest's last day using the reward slot.
        if (nIndex <= nCurLogin)
        {
          spriteBg.spriteName = "tvr_slot_success";
        }
        else
        {
          if (nIndex == sponsorInfo.nDayQuestCount)
          {
            spriteBg.spriteName = "tvr_slot1";
            objectMoney.SetActive(true);
          }
          else
          {
            spriteBg.spriteName = "tvr_slot";
          }
        }
      }
    }
  }
}
