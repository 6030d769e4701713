/*
 * Shows the result of a sponsor's day quest on a full mask popup. SetPopup picks success or
 * failure from the shared popup state, fills the title, sponsor and layout, builds the day slots
 * through the nested DayQuest and DayQuestGrid helpers, and fills the result panel. Closing
 * through Hide updates the shared popup state and calls back into the controller, which refills or
 * destroys this popup. SetResult requests the success sound and Start plays it.
 */
using UnityEngine;

public class MoFinanceUIDayQuestPopup : MoFullMaskMultiPopup<MoFinanceUIDayQuestPopup> {

    public UILabel title;
    public UILabel sponsorName;
    public MoSponsorUi sponsorLogo;
    public UILabel labelRewardCash;

    public GameObject goSponsor;
    public DayQuest[] goDayQuest;
    public GameObject dayQuestItemPrefab;

    
    public GameObject goSuccessEffect;

    public UISprite bgResultLeft;
    public UISprite bgResultRight;
    public GameObject goSuccess;
    public GameObject goFail;

    public UILabel labelReward;
    public UILabel labelLastLogin;

    /// <summary>
    /// Chosen anew on every SetPopup call. SUCCESS and SUCCESS_REWARD states map to SUCCESS, and
    /// every other state maps to FAILED.
    /// </summary>
    private FinanceUIDayQuestPopup.E_POPUP_TYPE eCurPopupType = FinanceUIDayQuestPopup.E_POPUP_TYPE.SUCCESS;
    private MoFinanceUIDayQuestController questController = null;

    /// <summary>
    /// Set by SetResult for a reward result and consumed by Start, which Unity calls once before
    /// the first frame. A later SetPopup on the same popup does not play the sound.
    /// </summary>
    private bool fSuccessSound = false;

    void Awake()
    {
        goSuccessEffect.SetActive(false);
    }

    void Start()
    {
        if (fSuccessSound)
        {
            MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.SFX_Mission_Success);
            fSuccessSound = false;
        }
    }

    public void SetPopup(FinanceSponsorInfo sponsorInfo, MoFinanceUIDayQuestController _controller)
    {
        questController = _controller;
        if (UserManager.UniqueInstance.financeInfo.eDayQuestPopupState == FinanceInfo.E_DAYQUEST_POPUP.SUCCESS || UserManager.UniqueInstance.financeInfo.eDayQuestPopupState == FinanceInfo.E_DAYQUEST_POPUP.SUCCESS_REWARD)
        {
            eCurPopupType = FinanceUIDayQuestPopup.E_POPUP_TYPE.SUCCESS;
        }
        else
        {
            eCurPopupType = FinanceUIDayQuestPopup.E_POPUP_TYPE.FAILED;
        }

        // Any type other than TV rights and main sponsor falls back to the equipment sponsor
        // title, with the quest length appended.
        title.text = string.Format("{0} {1} Days Quest", (sponsorInfo.eFinanceType == FinanceSponsorInfo.E_TYPE.TV_RIGHT) ? "TV Rights" : (sponsorInfo.eFinanceType == FinanceSponsorInfo.E_TYPE.MAIN_SPONSOR) ? "Main Sponsor" : "Equipment Sponsor", sponsorInfo.nDayQuestCount);
        sponsorName.stringId = sponsorInfo.nNameStringId;
        sponsorLogo.id = sponsorInfo.nSponsorId;

        // Only the 30-day layout moves the sponsor block up by 35 units.
        if (sponsorInfo.nDayQuestCount == 30)
        {
            goSponsor.transform.localPosition = new Vector3(0f, 35f, 0f);
        }
        else
        {
            goSponsor.transform.localPosition = Vector3.zero;
        }

        SetDayQuestItem(sponsorInfo);

        SetResult(sponsorInfo);
    }

    void SetResult(FinanceSponsorInfo sponsorInfo)
    {
        if (eCurPopupType == FinanceUIDayQuestPopup.E_POPUP_TYPE.SUCCESS)
        {
            goSuccess.SetActive(true);
            goFail.SetActive(false);


            bgResultLeft.spriteName = bgResultRight.spriteName = "sponsor_reward_bg";
            labelRewardCash.text = sponsorInfo.nRewardDayQuestCash.ToString();

            // SUCCESS shows one reward text; SUCCESS_REWARD shows another and also starts the
            // effect and the sound.
            if (UserManager.UniqueInstance.financeInfo.eDayQuestPopupState == FinanceInfo.E_DAYQUEST_POPUP.SUCCESS)
            {
                labelReward.text = StringTable.UniqueInstance.GetString(140059);
            }
            else
            {
                labelReward.text = StringTable.UniqueInstance.GetString(140060);
                if (goSuccessEffect != null)
                {
                    goSuccessEffect.SetActive(true);
                    // The effect destroys itself after two seconds, and the null check covers a
                    // later call after it is gone.
                    Destroy(goSuccessEffect, 2f);
                }
                fSuccessSound = true;
            }
        }
        else
        {
            goSuccess.SetActive(false);
            goFail.SetActive(true);

            bgResultLeft.spriteName = bgResultRight.spriteName = "sponsor_failed_bg";

            System.DateTime dtLastLoginDate = UserManager.UniqueInstance.financeInfo.dtDayQuestPopupFailedLastLogin;
            // Date and time use the current culture's short formats.
            labelLastLogin.text = string.Format("Last login date {0} {1}", dtLastLoginDate.ToShortDateString(), dtLastLoginDate.ToShortTimeString());
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
        _OnShow();
    }

    /// <summary>
    /// Hiding does not destroy the popup directly; the controller decides through ProcessPopup.
    /// </summary>
    public void Hide()
    {
        OnClosePopup();
    }

    public void DestroyPopup()
    {
        _OnHide();
        Destroy(gameObject);
    }

    void OnClosePopup()
    {
        // FAIL_RESTART turns into SUCCESS with the login count reset to 1, so the controller shows
        // the popup again as a success with one day reached. Every other state, or a missing
        // sponsor, clears to NONE and the popup is destroyed.
        if (UserManager.UniqueInstance.financeInfo.eDayQuestPopupState == FinanceInfo.E_DAYQUEST_POPUP.FAIL_RESTART)
        {
            FinanceSponsor finSponsor = UserManager.UniqueInstance.financeInfo.GetSponsor(UserManager.UniqueInstance.financeInfo.nDayQuestSponsorId);
            if (finSponsor != null)
            {
                UserManager.UniqueInstance.financeInfo.eDayQuestPopupState = FinanceInfo.E_DAYQUEST_POPUP.SUCCESS;
                finSponsor.m_nDayQuestCurLogin = 1;
            }
            else
            {
                UserManager.UniqueInstance.financeInfo.eDayQuestPopupState = FinanceInfo.E_DAYQUEST_POPUP.NONE;
            }
        }
        else
        {
            UserManager.UniqueInstance.financeInfo.eDayQuestPopupState = FinanceInfo.E_DAYQUEST_POPUP.NONE;
        }

        if (questController != null)
        {
            questController.ProcessPopup();
        }
    }

    /// <summary>
    /// Only the layout matching the quest length is activated and rebuilt; the others are hidden.
    /// </summary>
    void SetDayQuestItem(FinanceSponsorInfo sponsorInfo)
    {
        int idx = GetDayQuestIndex(sponsorInfo.nDayQuestCount);
        for (int i = 0; i < goDayQuest.Length; i++)
        {
            if (i == idx)
            {
                goDayQuest[i].go.SetActive(true);
                goDayQuest[i].SetDayQuestItem(sponsorInfo, dayQuestItemPrefab);
            }
            else
            {
                goDayQuest[i].go.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Lengths 3, 7, 15 and 30 map to layouts 0 to 3, and any other length uses layout 0.
    /// </summary>
    int GetDayQuestIndex(int dayQuestCount)
    {
        if (dayQuestCount == 3)
        {
            return 0;
        }
        else if (dayQuestCount == 7)
        {
            return 1;
        }
        else if (dayQuestCount == 15)
        {
            return 2;
        }
        else if (dayQuestCount == 30)
        {
            return 3;
        }
        else
        {
            return 0;
        }
    }

    [System.Serializable]
    public class DayQuest {
        public GameObject go;
        public DayQuestGrid[] dayGrid;

        public void SetDayQuestItem(FinanceSponsorInfo sponsorInfo, GameObject _itemPrefab)
        {
            for (int i = 0; i < dayGrid.Length; i ++ )
            {
                dayGrid[i].SetDayQuestItem(sponsorInfo, _itemPrefab);
            }
        }
    }

    [System.Serializable]
    public class DayQuestGrid {
        public UIGrid grid;
        public int startDay;
        public int endDay;

        public void SetDayQuestItem(FinanceSponsorInfo sponsorInfo, GameObject _itemPrefab)
        {
            // DestroyObject is deferred to the end of the frame, so DetachChildren removes the old
            // slots at once and Reposition lays out only the new ones.
            for (int i = 0; i < grid.transform.childCount; i++)
            {
                DestroyObject(grid.transform.GetChild(i).gameObject);
            }
            grid.transform.DetachChildren();

            // The 30-day layout shrinks its slots to 80 percent.
            float _scale = sponsorInfo.nDayQuestCount == 30 ? 0.8f : 1f;
            // Days run from startDay to endDay inclusive, so a startDay above endDay builds
            // nothing.
            for (int day = startDay; day <= endDay; day++)
            {
                GameObject item = Instantiate(_itemPrefab) as GameObject;
                item.transform.parent = grid.transform;
                item.name = day.ToString();
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = new Vector3(_scale, _scale, 1f);
                item.GetComponent<MoFinanceUIDayQuestItem>().SetDay(sponsorInfo, day);
            }

            grid.Reposition();
        }
    }
}
