/*
 * Shared frame of the exp trade popup. It shows the item name, the current step's title and
 * description, and the step icons, and it decides which bottom buttons are visible. The Confirm
 * step hides the step section and the button row. Every other step looks up its strings by the
 * step's int value.
 */
using UnityEngine;

public class MoPlayerExpTradeCommonUI : MonoBehaviour
{
    [SerializeField]
    private PlayerExpTradePopup popup;

    [SerializeField]
    private UILabel labelItemName;

    [SerializeField]
    private UILabel labelStepTitle;

    [SerializeField]
    private UILabel labelStepDesc;

    /// <summary>
    /// Both arrays are indexed by the step enum's int value and need an entry for every step except
    /// Confirm.
    /// </summary>
    [SerializeField]
    private int[] stepTitleStringIds;

    [SerializeField]
    private int[] stepDescStringIds;

    [SerializeField]
    private GameObject goStepSelect;

    [SerializeField]
    private PlayerExpTradeStepIcon[] stepIcons;

    [SerializeField]
    private HorizontalLayout buttonLayout;

    [SerializeField]
    private UIImageButton btnBack;

    [SerializeField]
    private UIImageButton btnNext;

    [SerializeField]
    private UIImageButton btnOK;

    [System.Serializable]
    public class PlayerExpTradeStepIcon
    {
        public UISprite spriteIcon;
        public UILabel labelNum;
    }


    private void Init(ItemInfo _itemInfo)
    {
        labelItemName.stringId = _itemInfo.nNameStringId;
    }

    private void EnterStep(PlayerExpTradePopup.PlayerExpTradeStep eStep)
    {
        int iStep = (int)eStep;

        if (eStep == PlayerExpTradePopup.PlayerExpTradeStep.Confirm) {
            goStepSelect.SetActive(false);
        }
        else {
            labelStepTitle.stringId = stepTitleStringIds[iStep];
            labelStepDesc.stringId = stepDescStringIds[iStep];
            goStepSelect.SetActive(true);
        }

        // Only the icon whose index equals the step is highlighted. For example, step 2 makes the
        // third icon "step2" with white text, and the others "step1" in a muted blue.
        for (int i = 0; i < stepIcons.Length; i++) {
            bool isEnable = (i == iStep);

            stepIcons[i].spriteIcon.spriteName = (isEnable)? "step2" : "step1";
            stepIcons[i].labelNum.color = (isEnable)? Color.white : new Color(90/255f, 110/255f, 150/255f);
        }

        // The Confirm step hides the whole button row.
        if (eStep == PlayerExpTradePopup.PlayerExpTradeStep.Confirm) {
            buttonLayout.gameObject.SetActive(false);
        }
        else {
            // Next is hidden on the target-selection step.
            btnNext.gameObject.SetActive(eStep != PlayerExpTradePopup.PlayerExpTradeStep.SelectTargetPlayer);
            // Next stays disabled until a source has been chosen.
            btnNext.isEnabled = popup.sourcePlayerInfo != null;
            btnOK.gameObject.SetActive(false);

            buttonLayout.gameObject.SetActive(true);
            // Repositions after the buttons are toggled so the layout packs only the visible ones.
            buttonLayout.Reposition();
        }
    }

    private void OnNextClicked()
    {
        popup.GoNext();
    }

    private void OnBackClicked()
    {
        popup.GoBack();
    }

    private void OnOKClicked()
    {
        popup.ExitPopup();
    }
    
    /// <summary>
    /// Leaves OK as the only button and repacks the row around it.
    /// </summary>
    public void EnterResult()
    {
        btnBack.gameObject.SetActive(false);
        btnNext.gameObject.SetActive(false);
        btnOK.gameObject.SetActive(true);

        buttonLayout.Reposition();
    }
}
