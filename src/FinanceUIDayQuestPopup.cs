/*
 * Fills the daily-login quest popup for one sponsor. SetPopup derives a success or failed type
 * from the finance info's popup state, then sizes the background and places the logo, close
 * button, bottom block and description for a 3, 7, 15 or 30 day quest. It also fills the title,
 * the reward or last-login text and the OK button label. Closing writes the next popup state back
 * to the shared finance info and asks FinanceUIDayQuestController to re-run ProcessPopup, which
 * either redraws or destroys this popup.
 */
using UnityEngine;
using System;

public class FinanceUIDayQuestPopup : MonoBehaviour
{
  // for editor
  public enum E_DAY_TYPE
  {
    DAY_3,
    DAY_7,
    DAY_15,
    DAY_30,
  }

  [SerializeField]
  GameObject[] objectDayItems;

  [SerializeField]
  UISprite spriteBg;

  [SerializeField]
  UISprite spriteSponsorLogo;

  [SerializeField]
  UILabel labelSponsorName;

  [SerializeField]
  GameObject objectCloseButton;
  [SerializeField]
  GameObject objectBottom;
  [SerializeField]
  GameObject objectOkButton;
  [SerializeField]
  GameObject objectCheckGiftBox;

  // for edit
  [SerializeField]
  UILabel labelTitle;
  [SerializeField]
  UILabel labelReward;
  [SerializeField]
  UILabel labelRewardCash;
  [SerializeField]
  UILabel labelFailedLastLogin;
  [SerializeField]
  UILabel labelOkButton;
  // 0 : succes
  // 1 : failed
  [SerializeField]
  GameObject[] objectDesc;

  [SerializeField]
  GameObject objectSuccessEffect;

  // for script
  public enum E_POPUP_TYPE
  {
    SUCCESS,
    FAILED,
  }
  E_POPUP_TYPE eCurPopupType;
  /// <summary>
  /// Set by SetPopup and consumed in Start, which Unity runs once per component, so the sound plays
  /// only when the reward state is set before the popup's first frame.
  /// </summary>
  bool fSuccessSound;

  void Awake()
  {
    objectSuccessEffect.SetActive(false);
  }

  void Start()
  {
    if (fSuccessSound)
    {
      MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.SFX_Mission_Success, false);
      fSuccessSound = false;
    }
  }

  /// <summary>
  /// SUCCESS and SUCCESS_REWARD use the success layout, and every other state uses the failed one.
  /// The type must be set first because SetPopupBg uses it to pick the description. SetPopupBg must
  /// run before SetTitle, which places the title just above the close button that SetPopupBg moves.
  /// </summary>
  public void SetPopup(FinanceSponsorInfo sponsorInfo)
  {
    // set type
    if (FinanceInfo.E_DAYQUEST_POPUP.SUCCESS == Singleton<UserManager>.UniqueInstance.financeInfo.eDayQuestPopupState ||
      FinanceInfo.E_DAYQUEST_POPUP.SUCCESS_REWARD == Singleton<UserManager>.UniqueInstance.financeInfo.eDayQuestPopupState)
    {
      eCurPopupType = E_POPUP_TYPE.SUCCESS;
    }
    else
    {
      eCurPopupType = E_POPUP_TYPE.FAILED;
    }

    // set bg
    SetPopupBg(sponsorInfo);

    // set title
    SetTitle(sponsorInfo);

    // set item active
    SetPopupItem(sponsorInfo);

    // set bottom
    if(E_POPUP_TYPE.SUCCESS == eCurPopupType)
    {
      if (FinanceInfo.E_DAYQUEST_POPUP.SUCCESS == Singleton<UserManager>.UniqueInstance.financeInfo.eDayQuestPopupState)
      {
        labelReward.stringId = 100042; // 보상 여부
      }
      else
      {
        labelReward.stringId = 101110; // 지급 완료

        // play success effect
        if (null != objectSuccessEffect)
        {
          objectSuccessEffect.SetActive(true);
          // Unity treats destroyed objects as null, so after the 2-second destroy the null check
          // above fails on later calls and the effect plays at most once per popup.
          Destroy(objectSuccessEffect, 2f);
        }
        fSuccessSound = true;
      }
      labelRewardCash.text = sponsorInfo.nRewardDayQuestCash.ToString();
    }
    else
    {
      DateTime dtLastLogin = Singleton<UserManager>.UniqueInstance.financeInfo.dtDayQuestPopupFailedLastLogin;
      // Failed popups show the last recorded login time instead of a reward amount.
      labelFailedLastLogin.text = string.Format("{0} {1} {2}", 
        Singleton<StringTable>.UniqueInstance.GetString(101112), // 최종기록 : 
        dtLastLogin.ToShortDateString(),
        dtLastLogin.ToShortTimeString());
    }

    if ( FinanceInfo.E_DAYQUEST_POPUP.FAIL_RESTART == Singleton<UserManager>.UniqueInstance.financeInfo.eDayQuestPopupState)
    {
      labelOkButton.stringId = 100045; // 다시 도전
    }
    else
    {
      labelOkButton.stringId = 100044; // 확인
    }
    
  }

  void SetTitle(FinanceSponsorInfo sponsorInfo)
  {
    // Indexed by sponsorInfo.eFinanceType, so the type value must be 0 to 3; index 0 has no name
    // string.
    int[] aNameStringId = new int[] 
    { 
      0, //  
      100002, // "TV 중계권" 
      100003, // "주경기장"및 "상의" 
      100004  // "하의" 및 "장비"
    };
    // String 100043 is a format taking the sponsor category name and the quest's day count.
    labelTitle.text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(100043),
      Singleton<StringTable>.UniqueInstance.GetString(aNameStringId[(int)sponsorInfo.eFinanceType]),
      sponsorInfo.nDayQuestCount);

    // Sits 1 unit above the close button's y and in front at z -1. For a 3-day quest the close
    // button is at 20 + 180 + 24.5 = 224.5, so the title lands at 225.5.
    labelTitle.transform.localPosition = new Vector3(
      0,
      objectCloseButton.transform.localPosition.y + 1f,
      -1f);
  }

  void SetPopupBg(FinanceSponsorInfo sponsorInfo)
  {
    // 3- and 7-day quests share one background and layout. For any other count besides 15 or 30,
    // an error is logged and the logo, close button and bottom keep their old positions, while the
    // steps below still run.
    if (3 == sponsorInfo.nDayQuestCount || 7 == sponsorInfo.nDayQuestCount)
    {
      spriteBg.spriteName = "tvr_3_bg";

      // logo
      spriteSponsorLogo.transform.localPosition = new Vector3(0, 171.5f, 0);
      // close button
      objectCloseButton.transform.localPosition = new Vector3(270, 20 + 180.0f + 24.5f, 0);
      // sponsor
      objectBottom.transform.localPosition = new Vector3(3.5f, -209f, 0);
    }
    else if (15 == sponsorInfo.nDayQuestCount)
    {
      spriteBg.spriteName = "tvr_15_bg";

      // logo
      spriteSponsorLogo.transform.localPosition = new Vector3(0, 211.5f, 0);
      // close button
      objectCloseButton.transform.localPosition = new Vector3(291, 20 + 220.0f + 24.5f, 0);
      // sponsor
      objectBottom.transform.localPosition = new Vector3(3.5f, -249f, 0);
    }
    else if (30 == sponsorInfo.nDayQuestCount)
    {
      spriteBg.spriteName = "tvr_30_bg";

      // logo
      spriteSponsorLogo.transform.localPosition = new Vector3(0, 296.5f, 0);
      // close button
      objectCloseButton.transform.localPosition = new Vector3(336, 20 + 305.0f + 24.5f, 0);
      // sponsor
      objectBottom.transform.localPosition = new Vector3(3.5f, -334f, 0);
    }
    else
    {
      Debug.LogError(string.Format("[FinanceUIDayQuestPopup::SetPopupBg] nDayQuestCount[{0}] error.", sponsorInfo.nDayQuestCount));
    }

    // The sponsor name goes 40 units below the logo, e.g. 171.5 − 40 = 131.5 for 3/7-day popups.
    // The description then goes 68.5 lower again, at 63.
    labelSponsorName.transform.localPosition = new Vector3(
      0,
      spriteSponsorLogo.transform.localPosition.y - 40,
      0);
    
    labelSponsorName.stringId = sponsorInfo.nNameStringId;
    spriteSponsorLogo.spriteName = sponsorInfo.GetSponsorLogoName();

    spriteBg.MakePixelPerfect();

    // desc
    for(int i=0; i<objectDesc.Length; ++i)
    {
      // Only the entry whose index equals eCurPopupType stays active, and it alone is repositioned
      // below.
      objectDesc[i].SetActive(i == (int)eCurPopupType);
    }
    objectDesc[(int)eCurPopupType].transform.localPosition = new Vector3(
      0,
      labelSponsorName.transform.localPosition.y - 68.5f,
      0);

    // ok button
    if (FinanceInfo.E_DAYQUEST_POPUP.SUCCESS_REWARD == Singleton<UserManager>.UniqueInstance.financeInfo.eDayQuestPopupState)
    {
      // In SUCCESS_REWARD the OK button moves 200 units right while the gift box check object is
      // shown; every other state centres the button and hides the gift box.
      objectOkButton.transform.localPosition = new Vector3(200, 0, 0);
      objectCheckGiftBox.SetActive(true);
    }
    else
    {
      objectOkButton.transform.localPosition = Vector3.zero;
      objectCheckGiftBox.SetActive(false);
    }
  }

  void SetPopupItem(FinanceSponsorInfo sponsorInfo)
  {
    // Each branch turns every entry off and turns the wanted one off and on again. Unity runs
    // OnDisable and OnEnable on that toggle, so day items under an already active group rerun
    // their refresh. objectDayItems needs at least four entries in E_DAY_TYPE order.
    if (3 == sponsorInfo.nDayQuestCount)
    {
      objectDayItems[0].SetActive(false);
      objectDayItems[0].SetActive(true);
      objectDayItems[1].SetActive(false);
      objectDayItems[2].SetActive(false);
      objectDayItems[3].SetActive(false);
    }
    else if (7 == sponsorInfo.nDayQuestCount)
    {
      objectDayItems[0].SetActive(false);
      objectDayItems[1].SetActive(false);
      objectDayItems[1].SetActive(true);
      objectDayItems[2].SetActive(false);
      objectDayItems[3].SetActive(false);
    }
    else if (15 == sponsorInfo.nDayQuestCount)
    {
      objectDayItems[0].SetActive(false);
      objectDayItems[1].SetActive(false);
      objectDayItems[2].SetActive(false);
      objectDayItems[2].SetActive(true);
      objectDayItems[3].SetActive(false);
    }
    else if (30 == sponsorInfo.nDayQuestCount)
    {
      objectDayItems[0].SetActive(false);
      objectDayItems[1].SetActive(false);
      objectDayItems[2].SetActive(false);
      objectDayItems[3].SetActive(false);
      objectDayItems[3].SetActive(true);
    }
    else
    {
      Debug.LogError(string.Format("[FinanceUIDayQuestPopup::SetPopup] nDayQuestCount[{0}] error.", sponsorInfo.nDayQuestCount));
    }
  }

  void OnClosePopup()
  {
    // FAIL_RESTART with a known sponsor becomes SUCCESS with login count 1, so ProcessPopup
    // redraws the popup as a fresh run. Every other state, or a missing sponsor, ends at NONE, and
    // ProcessPopup then destroys the popup.
    if( FinanceInfo.E_DAYQUEST_POPUP.FAIL_RESTART == Singleton<UserManager>.UniqueInstance.financeInfo.eDayQuestPopupState )
    {
      FinanceSponsor sponsor = Singleton<UserManager>.UniqueInstance.financeInfo.GetSponsor(
        Singleton<UserManager>.UniqueInstance.financeInfo.nDayQuestSponsorId);

      if (null != sponsor)
      {
        Singleton<UserManager>.UniqueInstance.financeInfo.eDayQuestPopupState = FinanceInfo.E_DAYQUEST_POPUP.SUCCESS;

        // 1개 로긴한걸로 초기화.. 단순화시키기 위해이다. 로그도 0개이고, 0일부터 시작하는거랑 같음. 
        sponsor.m_nDayQuestCurLogin = 1;
      }
      else
      {
        Singleton<UserManager>.UniqueInstance.financeInfo.eDayQuestPopupState = FinanceInfo.E_DAYQUEST_POPUP.NONE;
      }
    }
    else
    {
      Singleton<UserManager>.UniqueInstance.financeInfo.eDayQuestPopupState = FinanceInfo.E_DAYQUEST_POPUP.NONE;
    }
    

    // Update Popup.
    FinanceUIDayQuestController dayQuestPopup = FindObjectOfType(typeof(FinanceUIDayQuestController)) as FinanceUIDayQuestController;
    Debug.Log(string.Format("[FinanceUIDayQuestPopup::OnClosePopup] dayQuestPopup[{0}]", dayQuestPopup));

    if (null != dayQuestPopup)
    {
      // SendMessage reaches ProcessPopup even though it is private in that class.
      dayQuestPopup.SendMessage("ProcessPopup", SendMessageOptions.DontRequireReceiver);
    }
  }
}
