/*
 * Draws one day slot of a day quest. It sets the day number sprite and then, for the sponsor
 * currently running the quest, a failed, success, final-reward or plain slot background.
 */
using UnityEngine;

public class MoFinanceUIDayQuestItem : MonoBehaviour {

    public UISprite spriteNumber;
    public UISprite bg;
    public UISprite spriteMoney;
    public GameObject goFail;

    int nDay;

    public void SetDay(FinanceSponsorInfo sponsorInfo, int _day)
    {
        nDay = _day;
        // Day 0 leaves the slot untouched. A slot for a sponsor other than the running one gets
        // only its number.
        if (nDay == 0)
        {
            return;
        }

        spriteNumber.spriteName = string.Format("tvr_number_{0}", nDay);

        FinanceInfo finInfo = UserManager.UniqueInstance.financeInfo;
        if (finInfo.nDayQuestSponsorId != sponsorInfo.nSponsorId)
        {
            return;
        }

        FinanceSponsor sponsor = UserManager.UniqueInstance.financeInfo.GetSponsor(sponsorInfo.nSponsorId);
        if (sponsor == null)
        {
            return;
        }

        goFail.SetActive(false);
        spriteMoney.gameObject.SetActive(false);

        spriteNumber.alpha = 1f;
        if (UserManager.UniqueInstance.financeInfo.eDayQuestPopupState == FinanceInfo.E_DAYQUEST_POPUP.FAIL || UserManager.UniqueInstance.financeInfo.eDayQuestPopupState == FinanceInfo.E_DAYQUEST_POPUP.FAIL_RESTART)
        {
            // Days after the last login and up to the current count are failed. With a last login
            // of 2 and a current count of 5, days 3 to 5 show failed, while days 1 and 2 fall
            // through to success.
            if (sponsor.m_nDayQuestLastLogin < nDay && nDay <= sponsor.m_nDayQuestCurLogin)
            {
                bg.spriteName = "tvr_slot_failed";
                goFail.SetActive(true);
                return;
            }
        }

        // Reached days show success. The last day of the quest, if not yet reached, shows the
        // reward slot with the money icon.
        if (nDay <= sponsor.m_nDayQuestCurLogin)
        {
            bg.spriteName = "tvr_slot_success";
        }
        else if (nDay == sponsorInfo.nDayQuestCount)
        {
            bg.spriteName = "tvr_slot1";
            spriteMoney.gameObject.SetActive(true);
        }
        else
        {
            bg.spriteName = "tvr_slot";
        }
    }
}
