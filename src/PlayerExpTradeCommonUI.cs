/*
 * Handles the parts of the experience trade popup that every step shares: title and description, a
 * step indicator, and the Back, Next and OK buttons. The popup sends EnterStep on each step change
 * and SelectSourcePlayer or SelectTargetPlayer after a pick. It also sends WaitResult once the
 * request goes out and EnterResult when showing the outcome. Button clicks call back into the
 * popup.
 */
using UnityEngine;

public class PlayerExpTradeCommonUI : MonoBehaviour {
    [SerializeField] private PlayerExpTradePopup popup;
    [SerializeField] private UILabel labelItemName;

    [SerializeField] private VerticalLayout titleDescLayout;
    [SerializeField] private UILabel labelStepTitle;
    [SerializeField] private UILabel labelStepDesc;
    [SerializeField] private UISprite spriteStep;

    [SerializeField] private HorizontalLayout buttonLayout;
    [SerializeField] private UIImageButton btnBack;
    [SerializeField] private UIImageButton btnNext;
    [SerializeField] private UIImageButton btnOK;

    /// <summary>
    /// Indexed by step value. The popup enters only steps 0 to 4, but EnterResult reads the title
    /// at End, so stepTitleStringIds needs six entries.
    /// </summary>
    [SerializeField] private int[] stepTitleStringIds;
    [SerializeField] private int[] stepDescStringIds;
    [SerializeField] private UILabel[] labelSteps;
    [SerializeField] private string[] stepSpriteNames;

    [SerializeField] private GameObject stepCommonBottom;
    [SerializeField] private GameObject stepCommonColumns;

    public void Init(ItemInfo _itemInfo)
    {
        labelItemName.stringId = _itemInfo.nNameStringId;
    }

    public void EnterStep(PlayerExpTradePopup.PlayerExpTradeStep eStep)
    {
        int stepIndex = (int)eStep;

        labelStepTitle.stringId = stepTitleStringIds[stepIndex];

        // A description id of -1 hides the description label for that step.
        if (stepDescStringIds[stepIndex] == -1)
        {
            labelStepDesc.gameObject.SetActive(false);
        }
        else
        {
            labelStepDesc.stringId = stepDescStringIds[stepIndex];
            labelStepDesc.gameObject.SetActive(true);
        }

        titleDescLayout.Reposition();

        spriteStep.spriteName = stepSpriteNames[stepIndex];

        for (int i = 0; i < labelSteps.Length; ++i )
        {
            // The current step's label is white, and every other label gets the same fixed muted
            // color.
            labelSteps[i].color = (i == stepIndex) ? Color.white : new Color(0.3529412f, 0.43137255f, 0.50980395f);
        }

        btnBack.gameObject.SetActive(eStep != PlayerExpTradePopup.PlayerExpTradeStep.SelectSourcePlayer);
        btnNext.gameObject.SetActive(true);

        // Next needs a source on the first step and a target on the target, target-confirm and
        // final confirm steps; the source-confirm step always allows it.
        if (stepIndex == (int)PlayerExpTradePopup.PlayerExpTradeStep.SelectSourcePlayer)
        {
            btnNext.isEnabled = popup.sourcePlayerInfo != null;
        }
        else if (stepIndex >= (int)PlayerExpTradePopup.PlayerExpTradeStep.SelectTargetPlayer)
        {
            btnNext.isEnabled = popup.targetPlayerInfo != null;
        }
        else
        {
            btnNext.isEnabled = true;
        }

        buttonLayout.Reposition();

        // The shared bottom and columns are hidden only on the Confirm step.
        stepCommonBottom.SetActive(eStep != PlayerExpTradePopup.PlayerExpTradeStep.Confirm);
        stepCommonColumns.SetActive(eStep != PlayerExpTradePopup.PlayerExpTradeStep.Confirm);
    }

    public void SelectSourcePlayer(PlayerExpTradePopup.PlayerExpTradeStep eStep)
    {
        // Only the matching step enables Next, so a pick arriving during another step leaves the
        // button unchanged.
        if (eStep == PlayerExpTradePopup.PlayerExpTradeStep.SelectSourcePlayer)
        {
            btnNext.isEnabled = true;
        }
    }

    public void SelectTargetPlayer(PlayerExpTradePopup.PlayerExpTradeStep eStep)
    {
        if (eStep == PlayerExpTradePopup.PlayerExpTradeStep.SelectTargetPlayer)
        {
            btnNext.isEnabled = true;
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

    public void WaitResult()
    {
        // Disables rather than hides the buttons, so they stay in place while the request is
        // pending.
        btnBack.isEnabled = false;
        btnNext.isEnabled = false;
    }

    public void EnterResult()
    {
        btnBack.gameObject.SetActive(false);
        btnNext.gameObject.SetActive(false);
        btnOK.gameObject.SetActive(true);
        buttonLayout.Reposition();

        labelStepTitle.stringId = stepTitleStringIds[(int)PlayerExpTradePopup.PlayerExpTradeStep.End];
    }

    
}
