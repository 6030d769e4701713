/*
 * Shows one sponsor slot on the finance overview. UpdateUI, called on enable and by the finance
 * controller's refresh, shows either the sponsor with its name, logo and total reward or the empty
 * state. It also stores the end date, which Update turns into a remaining time label every frame.
 * Press and click events highlight the slot and forward to its tab.
 */
using UnityEngine;

public class MoFinanceUIOverviewInfo : MonoBehaviour {
    public FinanceSponsorInfo.E_TYPE financeType;
    
    public UILabel labelTitle;
    public UILabel labelEmptyDesc;
    public UILabel labelSponsorName;
    public MoSponsorUi sponsorLogo;
    public UISprite clickedBg;
    
    public GameObject objectSponsor;
    public GameObject objectEmpty;
    public VerticalLayout infoLayout;
    public UILabel labelLeft;
    public UISprite spritePoint;
    public UILabel labelPoint;
    
    public MoTabCtrl goCtrl;
    
    private System.DateTime dtEndDate;

	void OnEnable()
    {
        UpdateUI();
    }

    public void UpdateUI()
    {
        clickedBg.gameObject.SetActive(false);
        FinanceSponsor sponsor = UserManager.UniqueInstance.financeInfo.GetSponsor(financeType);
        // A sponsor ID of 0 or less counts as an empty slot.
        if (sponsor != null && sponsor.m_nSponsorId > 0)
        {
            dtEndDate = sponsor.m_dtEndDate;

            FinanceSponsorInfo sponsorInfo = TFPermanentData.UniqueInstance.GetFinanceSponsor(sponsor.m_nSponsorId);
            if (sponsorInfo != null)
            {
                objectSponsor.SetActive(true);
                objectEmpty.SetActive(false);

                labelSponsorName.stringId = sponsorInfo.nNameStringId;
                sponsorLogo.gameObject.SetActive(false);
                sponsorLogo.id = sponsorInfo.nSponsorId;

                // Cash takes precedence: a positive cash reward shows the cash icon even when
                // points are also set. With neither, the reward row is hidden.
                if (sponsorInfo.nRewardCash > 0)
                {
                    spritePoint.transform.parent.gameObject.SetActive(true);

                    spritePoint.spriteName = "i_c";
                    labelPoint.text = sponsorInfo.GetTotalReward().ToString("N0");
                }
                else if (sponsorInfo.nRewardPoint > 0)
                {
                    spritePoint.transform.parent.gameObject.SetActive(true);

                    spritePoint.spriteName = "i_p";
                    labelPoint.text = sponsorInfo.GetTotalReward().ToString("N0");
                }
                else
                {
                    spritePoint.transform.parent.gameObject.SetActive(false);
                }

                infoLayout.repositionNow = true;
            }
        }
        else
        {
            objectSponsor.SetActive(false);
            objectEmpty.SetActive(true);
        }
    }

    void Update()
    {
        if (objectSponsor.activeSelf)
        {
            System.TimeSpan tm = dtEndDate - ServerTimer.Now;
            // One day or more shows whole days, and one hour or more shows whole hours. Otherwise
            // it shows minutes plus one, so 45 minutes 20 seconds left shows 46, and 30 seconds
            // shows 1.
            if (tm.Days >= 1)
            {
                labelLeft.text = string.Format(StringTable.UniqueInstance.GetString(140052), tm.Days);
            }
            else if (tm.Hours >= 1)
            {
                labelLeft.text = string.Format(StringTable.UniqueInstance.GetString(140053), tm.Hours);
            }
            else
            {
                labelLeft.text = string.Format(StringTable.UniqueInstance.GetString(140054), tm.Minutes + 1);
            }
        }
    }

    /// <summary>
    /// NGUI sends OnPress and OnClick to this object's collider, and the pressed highlight follows
    /// the press state.
    /// </summary>
    void OnPress(bool pressed)
    {
        clickedBg.gameObject.SetActive(pressed);
    }

    void OnClick()
    {
        goCtrl.OnClick();
    }
}
