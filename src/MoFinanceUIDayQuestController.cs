/*
 * Keeps a single day quest popup in step with the shared finance info, calling ProcessPopup on
 * each enable and each time the popup closes. It creates the popup once and refills it while a
 * popup state is pending and the day quest sponsor exists with a positive quest count; otherwise
 * it destroys any popup it holds.
 */
using UnityEngine;

public class MoFinanceUIDayQuestController : MonoBehaviour {

    MoFinanceUIDayQuestPopup dayQuestPopup;

    void OnEnable()
    {
        ProcessPopup();
    }

    public void ProcessPopup()
    {
        if (UserManager.UniqueInstance.financeInfo.eDayQuestPopupState != FinanceInfo.E_DAYQUEST_POPUP.NONE)
        {
            FinanceSponsor finSponsor = UserManager.UniqueInstance.financeInfo.GetSponsor(UserManager.UniqueInstance.financeInfo.nDayQuestSponsorId);
            FinanceSponsorInfo finSponsorInfo = TFPermanentData.UniqueInstance.GetFinanceSponsor(UserManager.UniqueInstance.financeInfo.nDayQuestSponsorId);
            if (finSponsorInfo != null && finSponsorInfo.nDayQuestCount > 0 && finSponsor != null)
            {
                // The popup is created only once. Later calls reuse it and only refresh its
                // contents.
                if (dayQuestPopup == null)
                {
                    dayQuestPopup = MoFullMaskMultiPopup<MoFinanceUIDayQuestPopup>.Create();
                    dayQuestPopup.transform.localPosition = Vector3.zero;
                    dayQuestPopup.transform.localScale = Vector3.one;
                    dayQuestPopup.Show();
                }

                dayQuestPopup.SetPopup(finSponsorInfo, this);
                return;
            }
        }
        OnDestroyPopup();
    }

    void OnDestroyPopup()
    {
        if (dayQuestPopup != null)
        {
            dayQuestPopup.DestroyPopup();
            dayQuestPopup = null;
        }
    }
}
