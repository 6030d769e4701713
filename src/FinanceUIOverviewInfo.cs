/*
 * Shows one sponsor slot of the finance overview, taking its sponsor type from the number in the
 * object name. An active sponsor gets its name, logo, stamp, button sprites and a countdown to its
 * end date; an empty slot gets an invitation text. Clicking the slot switches the tab controller
 * to the tab numbered like the sponsor type. The display is rebuilt on each enable, and the
 * countdown is recomputed every frame.
 */
using UnityEngine;
using System;

public class FinanceUIOverviewInfo : MonoBehaviour
{
  FinanceSponsorInfo.E_TYPE financeType;
  TabController tabController;

  public UILabel labelTitle;
  public UILabel labelEmptyDesc;
  public UILabel labelSponsorName;
  public UILabel labelLeft;

  public UISprite spriteSponsorLogo;
  public UISprite spriteStamp;
  public UIImageButton imageButtonSponsor;
  public GameObject objectSponsor;
  public GameObject objectEmpty;

  DateTime dtEndDate;

  void Awake()
  {
    financeType = (FinanceSponsorInfo.E_TYPE)Util.GetOnlyNumber(gameObject.name);

    tabController = FindObjectOfType(typeof(TabController)) as TabController;
  }

  void OnEnable()
  {
    UpdateUI();
  }

  void OnClickSponsor()
  {
    tabController.OnClickTab((int)financeType);
  }
	
	void Update ()
  {
    if (true == objectSponsor.activeSelf)
    {
      TimeSpan timeSpan = dtEndDate - ServerTimer.Now;
      // Shows the largest whole unit left: 2 days 5 hours shows 2 days and 3 hours 20 minutes
      // shows 3 hours. Under an hour one is added to the minutes, so 45 minutes 10 seconds shows
      // 46.
      if (1 <= timeSpan.Days)
      {
        labelLeft.text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(100039), // "D-{0}일 남음"
          timeSpan.Days);
      }
      else if (1 <= timeSpan.Hours)
      {
        labelLeft.text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(100040), // "D-{0}시간 남음"
          timeSpan.Hours);
      }
      else
      {
        labelLeft.text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(100041), // "D-{0}분 남음"
          timeSpan.Minutes + 1);
      }
    }
	}

  void UpdateUI()
  {
    // label title
    int[] aTitleStringId = new int[] 
    { 
      0,         // ""
      100002,    // "TV 중계권"
      100003,    // "주경기장"및 "상의"
      100004     // "하의" 및 "장비"
    };
    labelTitle.stringId = aTitleStringId[(int)financeType];

    FinanceSponsor financeSponsor = Singleton<UserManager>.UniqueInstance.financeInfo.GetSponsor(financeType);
    // A sponsor counts as present only with a positive id. dtEndDate is refreshed only here, so
    // the countdown runs against the date read at the last enable.
    if (null != financeSponsor && 0 < financeSponsor.m_nSponsorId)
    {
      // remain time
      dtEndDate = financeSponsor.m_dtEndDate;

      FinanceSponsorInfo financeSponsorInfo =
        Singleton<TFPermanentData>.UniqueInstance.GetFinanceSponsor(financeSponsor.m_nSponsorId);

      // With no table entry for the id only an error is logged, and the sponsor and empty objects
      // keep their previous active states.
      if (null != financeSponsorInfo)
      {
        objectSponsor.SetActive(true);
        objectEmpty.SetActive(false);

        labelSponsorName.stringId = financeSponsorInfo.nNameStringId;
        spriteSponsorLogo.spriteName = financeSponsorInfo.GetSponsorLogoName();
        spriteStamp.spriteName = financeSponsorInfo.GetStampImageName();

        // sprite button set button image
        string[] aButtonMsg = new string[]
        {
          string.Empty,
          "bt_tvrights",
          "bt_mainsponsor",
          "bt_equipmentsponsor"
        };
        // Sprite names follow the pattern base, base + "_r" for hover and base + "_c" for pressed,
        // also applied to the Background child. Index 0 has no base name, so only types 1 to 3
        // give real sprites.
        imageButtonSponsor.normalSprite = aButtonMsg[(int)financeType];
        imageButtonSponsor.hoverSprite = aButtonMsg[(int)financeType] + "_r";
        imageButtonSponsor.pressedSprite = aButtonMsg[(int)financeType] + "_c";

        imageButtonSponsor.transform.FindChild("Background").GetComponent<UISprite>().spriteName = aButtonMsg[(int)financeType];

        // Passes the runtime sponsor record to any SetTooltipData receiver on the button; without
        // one the message is ignored.
        imageButtonSponsor.SendMessage("SetTooltipData", financeSponsor, SendMessageOptions.DontRequireReceiver);
      }
      else
      {
        Debug.LogError(string.Format("[FinanceUIOverviewInfo::Start] financeSponsorInfo is null. financeSponsor.m_nSponsorId[{0}]", financeSponsor.m_nSponsorId));
      }
    }
    else
    {
      objectSponsor.SetActive(false);
      objectEmpty.SetActive(true);
      labelEmptyDesc.text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(100006),labelTitle.text); // {0}와(과) 제휴하여 추가 수익을 받아보세요.
    }
  }
}
