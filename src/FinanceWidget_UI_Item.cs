/*
 * Drives one sponsor slot of the finance widget and lets the user swipe the rolling strip from it.
 * Awake works out the slot's finance type from its GameObject name, sets the background sprites
 * and starts UpdateUI once per second. UpdateUI shows the active sponsor's name, logo, remaining
 * time and a draining gauge, or an empty state. OnPress and OnDrag move the shared rolling strip
 * while dragging and, on release, either roll to the neighbouring panel or roll back. bIsDragClick
 * makes the click that follows a drag get ignored once.
 */
using UnityEngine;
using System;

public class FinanceWidget_UI_Item : MonoBehaviour
{
    private FinanceSponsorInfo.E_TYPE   eFinanceType;                               // 재정 타입

    [SerializeField] private GameObject     objectSponsor = null;
    [SerializeField] private UISprite       spriteBg = null;
    [SerializeField] private UISprite       gaugeBg = null;
    [SerializeField] private UISprite       spriteLogo = null;
    [SerializeField] private MoSponsorUi    texLogo = null;
    [SerializeField] private UILabel        labelName = null;
    [SerializeField] private UILabel        labelRemainTime = null;
    [SerializeField] private UISprite       spriteGauge = null;
    [SerializeField] private UISprite       spriteHoverImage = null;
    [SerializeField] private GameObject     objectEmpty = null;
    [SerializeField] private UISprite       spriteBgEmpty = null;

    private bool        bDragStart = false;
    private bool        bIsDragClick = false;
    private Vector2     dragStartPosition;
    private Vector2     dragEndPosition;
    private Vector3     objPosition;

    void Awake()
    {
        // The type is the number Util.GetOnlyNumber extracts from the object name, so the name
        // must carry the slot's enum value.
        eFinanceType = (FinanceSponsorInfo.E_TYPE)Util.GetOnlyNumber(gameObject.name);

        // Sprite names are indexed by the type's integer value, and the gauge background takes the
        // same name plus "2".
        string[] strBgName = { string.Empty, "bt_tvrights bg", "bt_mainsponsor bg", "bt_equipmentsponsor" };
        spriteBg.spriteName = strBgName[(int)eFinanceType];
        gaugeBg.spriteName = spriteBg.spriteName + "2";

        SetHoverImage();
        // Repeats every second from the first frame, so the remaining-time text ticks without
        // per-frame work.
        InvokeRepeating("UpdateUI", 0f, 1f);
    }

    void UpdateUI()
    {
        FinanceSponsor sponsor = Singleton<UserManager>.UniqueInstance.financeInfo.GetSponsor(eFinanceType);
        if (sponsor != null && sponsor.IsValidSponsor() == true && sponsor.IsEndSponsor() == false)
        {
            objectSponsor.SetActive(true);
            objectEmpty.SetActive(false);

            FinanceSponsorInfo sponsorInfo = Singleton<TFPermanentData>.UniqueInstance.GetFinanceSponsor(sponsor.m_nSponsorId);
            // The panel is already switched to the sponsor view at this point, so a missing table
            // entry leaves its last contents on screen.
            if (sponsorInfo == null)
            {
                F1Logger.Logger.LogError(string.Format("Test_FinanceWidget_UI_Item : UpdateUI FinanceSponsorInfo is NULL, CSN->{0}, sponsorID->{1}", Singleton<UserManager>.UniqueInstance.UserInfo.CSN, sponsor.m_nSponsorId));
                return;
            }

            labelName.stringId = sponsorInfo.nNameStringId;
            texLogo.id = sponsorInfo.nSponsorId;

            // 남은 시간 표시
            TimeSpan remainTime = sponsor.m_dtEndDate - ServerTimer.Now;
            if (remainTime.Days >= 1)
            {
                labelRemainTime.text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(40019), remainTime.Days);
            }
            else if (remainTime.Hours >= 1)
            {
                labelRemainTime.text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(40020), remainTime.Hours);
            }
            else
            {
                // Minutes are rounded up: 30 m 40 s shows 31, and under a minute shows 1.
                labelRemainTime.text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(40021), remainTime.Minutes + 1);
            }

            // Fraction of the contract left, e.g. 12 h of a 24 h term gives 0.5.
            spriteGauge.fillAmount = (float)(remainTime.TotalSeconds / sponsor.GetDuration().TotalSeconds);
        }
        else
        {
            objectSponsor.SetActive(false);
            objectEmpty.SetActive(true);
            SetHoverImage();
        }
    }

    void OnClick()
    {
        // A press that turned into a drag does not open the finance screen; the flag is used up
        // here.
        if (bIsDragClick == true)
        {
            bIsDragClick = false;
            return;
        }

        if (spriteHoverImage != null)
        {
            spriteHoverImage.gameObject.SetActive(true);
        }

        F1Logger.Logger.Log(string.Format("[FinanceWidget_UI_Item::OnClick] name[{0}] eFinanceType[{1}]", gameObject.name, eFinanceType));

        // The type's value is cast to the finance screen's tab enum to choose the tab that opens
        // first.
        Singleton<UserManager>.UniqueInstance.financeInfo.m_eFirstTab = (FinanceUIController.E_TYPE)eFinanceType;
        UtilObject.UniqueInstance.CheckChangeInformation("Finance");
    }

    void SetHoverImage()
    {
        FinanceSponsor sponsor = Singleton<UserManager>.UniqueInstance.financeInfo.GetSponsor(eFinanceType);
        if (sponsor != null && sponsor.IsValidSponsor() == true && sponsor.IsEndSponsor() == false)
        {
            string[] strHoverName = { string.Empty, "bg_tv right_2_over", "bg_tv right_3_over", "bg_tv right_1_over" };
            spriteHoverImage.spriteName = strHoverName[(int)eFinanceType];
        }
        else
        {
            string[] strHoverTextName = { string.Empty, "bg_tv right_2_text_over", "bg_tv right_3_text_over", "bg_tv right_1_text_over" };
            spriteHoverImage.spriteName = strHoverTextName[(int)eFinanceType];
        }
    }

    void OnPress(bool state)
    {
        FinanceWidget_UI_Controller controller = FindObjectOfType(typeof(FinanceWidget_UI_Controller)) as FinanceWidget_UI_Controller;

        if (state == true)
        {
            if (bDragStart == false && controller != null)
            {
                // Pauses the strip's own rolling while the finger controls it, and stores its
                // start position to offset from.
                controller.rollingController.Pause = true;
                bDragStart = true;
                dragStartPosition = UICamera.currentTouch.pos;
                dragEndPosition = dragStartPosition;
                objPosition = controller.rollingController.transform.localPosition;
            }
        }
        else if (bDragStart == true)
        {
            if (controller != null)
            {
                float fDistance = dragEndPosition.x - dragStartPosition.x;
                // A swipe longer than a quarter of the strip width moves it on: with a width of
                // 400, a drag of -150 rolls left/down.
                if (Mathf.Abs(fDistance) > controller.rollingController.Width * 0.25f)
                {
                    controller.OnClickMoveItem(fDistance < 0f ? RollingObject_UI_Controller.E_DIRECTION.LEFT_DOWN : RollingObject_UI_Controller.E_DIRECTION.RIGHT_UP);
                }
                else
                {
                    // A shorter drag rolls back the opposite way with reset set, so the strip
                    // returns and the type stays the same.
                    controller.OnClickMoveItem(fDistance < 0f ? RollingObject_UI_Controller.E_DIRECTION.RIGHT_UP : RollingObject_UI_Controller.E_DIRECTION.LEFT_DOWN, true);
                }

                controller.rollingController.Pause = false;
            }

            bDragStart = false;
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (bDragStart == true)
        {
            bIsDragClick = true;
            dragEndPosition = UICamera.currentTouch.pos;

            FinanceWidget_UI_Controller controller = FindObjectOfType(typeof(FinanceWidget_UI_Controller)) as FinanceWidget_UI_Controller;
            // Moves the strip horizontally by the total drag distance from where it was at press
            // time.
            controller.rollingController.transform.localPosition = new Vector3(objPosition.x + dragEndPosition.x - dragStartPosition.x, objPosition.y, objPosition.z);
        }
    }
}
