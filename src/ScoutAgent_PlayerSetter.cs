/*
 * Fills one scouted-player card from a PlayerInfo, showing the name, age, flag, skill icon,
 * preferred position, grade stars, scout cash and 30-day contract price. UpdateUI stores the
 * player. For a best player it either runs the staged ScoutBestPlayerEffect, which ends by
 * starting SlideLightEffect, or jumps straight to the final effect state and starts the looping
 * slide light. Unity stops coroutines when a GameObject is deactivated, so OnEnable restarts the
 * slide light when the card is shown again. OnOpenBuyPopup checks the user's points and cash
 * against the same prices and then fills the buy popup in the scene. OnOpenPlayerInfomation opens
 * the detail popup for the stored player.
 */
using UnityEngine;
using System.Collections;

public class ScoutAgent_PlayerSetter : MonoBehaviour {

    PlayerInfo pInfo;

    [SerializeField] UIRole rolePreferPosition;
    [SerializeField] UILabel labelPlayerName;
    [SerializeField] GradeStar gradeStar;
    [SerializeField] UISprite spriteSkillIcon;
    [SerializeField] UILabel labelAge;
    [SerializeField] UILabel labelCash;
    [SerializeField] UILabel labelPoint;
    [SerializeField] UISprite spriteNationalFlag;

    [SerializeField] GameObject objectEffect;
    [SerializeField] GameObject objectFirstEffect;
    [SerializeField] GameObject objectSecondEffect;
    [SerializeField] GameObject objectLastEffect;

    [SerializeField] GameObject objectLastEffectSlideLight;
    /// <summary>
    /// Set to true once a slide light has been started and never set back to false in this class,
    /// so OnEnable restarts the loop for a best player after every disable and enable.
    /// </summary>
    bool fSlideLightEffect = false;

    public void OnEnable()
    {
        if (pInfo != null && pInfo.IsScoutBestPlayer() == true &&
            fSlideLightEffect == true)
        {
            // Stopping by name first keeps a single SlideLightEffect loop running; a coroutine can
            // only be stopped by name if it was started by name.
            StopCoroutine("SlideLightEffect");
            StartCoroutine("SlideLightEffect");
        }
    }

    /// <summary>
    /// Must run before OnOpenBuyPopup or OnOpenPlayerInfomation, because both read pInfo. When
    /// _fEffect is true the animated reveal plays; when it is false the final effect state is shown
    /// at once.
    /// </summary>
    public void UpdateUI(PlayerInfo pPlayerInfo, bool _fEffect)
    {
        pInfo = pPlayerInfo;

        // The label shows only the last name, shortened with "...", while the tooltip receives the
        // full name. DontRequireReceiver means a missing tooltip handler is ignored.
        Util.ShortenLabelText(labelPlayerName, pInfo.caConstAttr.sLastName, "...");
        labelPlayerName.SendMessage("SetTooltipData", pInfo.GetFullName(), SendMessageOptions.DontRequireReceiver);
        labelAge.text = pInfo.caConstAttr.Age + string.Empty;
        labelAge.SendMessage("SetTooltipData", labelAge.text, SendMessageOptions.DontRequireReceiver);
        // The flag sprite is named after the nationality value's string form, while the tooltip
        // receives the same value cast to int.
        spriteNationalFlag.spriteName = pInfo.caConstAttr.nNationality + string.Empty;
        spriteNationalFlag.SendMessage("SetTooltipData", (int)pInfo.caConstAttr.nNationality, SendMessageOptions.DontRequireReceiver);

        // A skill ID of 0 means no skill, and the icon object is hidden. Otherwise the icon name
        // comes from the permanent skill-level data and the tooltip receives the whole PlayerInfo.
        if (pInfo.nSkillID != 0)
        {
            spriteSkillIcon.gameObject.SetActive(true);

            F1SimulationEngine.TFSkillLevel tfSkilllevel = null;
            tfSkilllevel = Singleton<TFPermanentData>.UniqueInstance.GetSkillLevelInfo(pInfo.nSkillID);
            spriteSkillIcon.spriteName = tfSkilllevel.sIconS;
            spriteSkillIcon.MakePixelPerfect();
            spriteSkillIcon.SendMessage("SetTooltipData", pInfo, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            spriteSkillIcon.gameObject.SetActive(false);
        }

        rolePreferPosition.Set((Position)pInfo.caConstAttr.nPreferPosition1);
        // The grade stars are derived from the offense, defense, PM and total stat sums.
        gradeStar.SetGrade(pInfo.caVarAttr.GetOffenseStatSum(), pInfo.caVarAttr.GetDefenseStatSum(), pInfo.caVarAttr.GetPMStatSum(), 
                                             pInfo.caVarAttr.GetStatSum());

        long nCash = pInfo.GetScoutCash();

        int nWeek;
        int nMonth;
        int nPricePoint;

        // Only the price of CONTRACT_TYPE_30 is used here; the week, month and point outputs are
        // discarded. The "#,##0" format groups digits, so with a comma separator 12500 shows as
        // 12,500.
        long nContractPrice = pInfo.GetContractPrice(Constant.CONTRACT_TYPE.CONTRACT_TYPE_30, out nWeek, out nMonth, out nPricePoint);
        
        // Cash is shown without digit grouping, unlike the point label below it.
        labelCash.text = string.Empty + nCash;
        labelPoint.text = nContractPrice.ToString("#,##0");

        // Non-best players hide the effect root, so a card reused after a best player does not
        // keep the effect.
        if (pInfo.IsScoutBestPlayer() == true)
        {
            objectEffect.SetActive(true);

            if (_fEffect == true)
            {
                // This coroutine starts SlideLightEffect and sets fSlideLightEffect itself when it
                // finishes.
                StartCoroutine("ScoutBestPlayerEffect");
            }
            else
            {
                objectFirstEffect.SetActive(false);
                objectSecondEffect.SetActive(false);

                objectLastEffect.SetActive(true);
                StartCoroutine("SlideLightEffect");
                fSlideLightEffect = true;
            }
        }
        else
        {
            objectEffect.SetActive(false);
        }
    }

    /// <summary>
    /// Timeline: the first effect shows for 0.4 s. The second effect then fades in over 0.15 s.
    /// After 0.2 s the first effect hides and the last one shows, while the second fades out over
    /// 0.15 s. The second effect is then hidden and the slide light starts, about 0.75 s after the
    /// start.
    /// </summary>
    IEnumerator ScoutBestPlayerEffect()
    {
        objectFirstEffect.SetActive(true);
        objectSecondEffect.SetActive(false);
        objectLastEffect.SetActive(false);

        yield return new WaitForSeconds(0.4f);
        
        objectSecondEffect.SetActive(true);
        // The zero-duration tween snaps alpha to 0, so the fade-in that follows always starts from
        // transparent.
        TweenAlpha.Begin(objectSecondEffect, 0.0f, 0.0f);
        TweenAlpha.Begin(objectSecondEffect, 0.15f, 1.0f);

        yield return new WaitForSeconds(0.2f);

        objectFirstEffect.SetActive(false);
        objectLastEffect.SetActive(true);
        TweenAlpha.Begin(objectSecondEffect, 0.15f, 0.0f);

        yield return new WaitForSeconds(0.15f);
        objectSecondEffect.SetActive(false);

        StartCoroutine("SlideLightEffect");
        fSlideLightEffect = true;
    }

    /// <summary>
    /// Each pass snaps the light to x = -300, slides it to x = 300 over 1 s, then waits a random
    /// 2–6 s. The loop runs until it is stopped by name or the object is disabled.
    /// </summary>
    IEnumerator SlideLightEffect()
    {
        while (true)
        {
            TweenPosition.Begin(objectLastEffectSlideLight, 0.0f, new Vector3(-300.0f, 0.0f, -1.0f));
            TweenPosition.Begin(objectLastEffectSlideLight, 1.0f, new Vector3(300.0f, 0.0f, -1.0f));

            yield return new WaitForSeconds(Random.RandomRange(2.0f, 6.0f));
        }
    }

    /// <summary>
    /// Used as the OK callback of the not-enough-points message box; it opens the shop on the MONEY
    /// tab.
    /// </summary>
    void OnGotoShopPage()
    {
        Singleton<ShopManager>.UniqueInstance.eSelectTab = ShopUIController.E_TAB_TYPE_DETAIL.MONEY;
        UtilObject.UniqueInstance.CheckChangeInformation("Shop");
    }
    /// <summary>
    /// Points are checked before cash, and each failed check shows its own message and returns, so
    /// at most one message appears.
    /// </summary>
    public void OnOpenBuyPopup()
    {
        UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;

        int nWeek;
        int nMonth;
        int nPricePoint;
        
        if(userInfo.Point < pInfo.GetContractPrice(Constant.CONTRACT_TYPE.CONTRACT_TYPE_30, out nWeek, out nMonth, out nPricePoint))
        {
            Util.AddMessageBoxWithImg(91003002, "point6", MessageBox.TYPE.OK_CANCEL, OnGotoShopPage, null);
            return;
        }

        if (userInfo.Cash < pInfo.GetScoutCash())
        {
            Util.AddMessageBox(ErrorCode.E_TYPE.ITEM_NOT_ENOUGH_CASH);
            return;
        }

        // GameObject.Find only returns active objects, but Transform.FindChild also finds inactive
        // children, so the popup can be located while it is hidden. The later UpdateUI(pInfo,
        // false, true) means a paid purchase (not free) through the scout path.
        GameObject obj = GameObject.Find("Anchor/Trade/4_Panel_Scout").transform.FindChild("3_Panel_BuyPopup").gameObject;
        obj.SetActive(true);

        TradeScout_BuyPopupSetter buyPopup = obj.GetComponent<TradeScout_BuyPopupSetter>();
        buyPopup.UpdateUI(pInfo, false, true);
    }

    public void OnOpenPlayerInfomation()
    {
        Util.CreatePlayerInfoPopup();
        // The popup is created first and then located by type; the null check skips the update if
        // none is found. objectFrom records this card as the popup's origin.
        PlayerInformationController program = FindObjectOfType(typeof(PlayerInformationController)) as PlayerInformationController;

        if (program != null)
        {
            program.UpdateUI(pInfo, true, true, true, true);
            program.objectFrom = this.gameObject;
        }
    }
}
