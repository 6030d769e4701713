/*
 * Shows a confirmation popup for skipping part of a match and, on OK, passes the chosen skip type
 * to the match manager's SetSkip. The two button listeners wired in Start open it in half or full
 * mode, and Show fills the label, cost and icon for that mode. While a full-skip popup is open,
 * Update closes it once the manager's halfIterator is nonzero, switching the stored type to half
 * first.
 */
using UnityEngine;

public class MoMatchSkipPopup : MonoBehaviour {
    public GameObject goPopup;

    public MoMatchScreenManager	matchManager;


    public UIEventListener		halfSkip;
    public UIEventListener		fullSkip;

    public UILabel				skipLabel;
    public UILabel				cost;
    public HorizontalLayout		costLayout;
    public UISprite				costIcon;

    /// <summary>
    /// Set by Show and read by OnOKBtnClicked, so OK applies whichever mode was last shown.
    /// </summary>
    private Constant.MATCH_SKIP_TYPE skipType;


    // Use this for initialization
    void Start() {
        halfSkip.onClick = ShowFistHalfSkip;
        fullSkip.onClick = ShowFullSkip;
        goPopup.SetActive(false);
    }

    // Update is called once per frame
    void Update() {
        if (goPopup.activeSelf) {
            if (skipType == Constant.MATCH_SKIP_TYPE.MATCH_SKIP_FULL) {
                if (matchManager.halfIterator != 0) {
                    skipType = Constant.MATCH_SKIP_TYPE.MATCH_SKIP_HALF;
                    Hide();
                }
            }
        }
    }

    private void ShowFistHalfSkip(GameObject go) {
        Show(Constant.MATCH_SKIP_TYPE.MATCH_SKIP_HALF);
    }

    private void ShowFullSkip(GameObject go) {
        Show(Constant.MATCH_SKIP_TYPE.MATCH_SKIP_FULL);
    }

    /// <summary>
    /// Reuses the half-skip setup and then overrides the label's string id; the override has to
    /// come after Show, which sets its own id.
    /// </summary>
    public void ShowSecondHalfSkip() {
        Show(Constant.MATCH_SKIP_TYPE.MATCH_SKIP_HALF);
        skipLabel.stringId = 250030;
        skipLabel.MarkAsChanged();
    }

    private void Show(Constant.MATCH_SKIP_TYPE type) {
        skipType = type;
        if (type == Constant.MATCH_SKIP_TYPE.MATCH_SKIP_HALF) {
            skipLabel.stringId = 250029;
            skipLabel.MarkAsChanged();
            cost.text = 5.ToString();
            costIcon.spriteName = "i_fp";
        }
        else if(type == Constant.MATCH_SKIP_TYPE.MATCH_SKIP_FULL) {
            skipLabel.stringId = 250031;
            skipLabel.MarkAsChanged();
            cost.text = 1.ToString();
            costIcon.spriteName = "i_c";
        }
        costIcon.MakePixelPerfect();
        costLayout.repositionNow = true;
        goPopup.SetActive(true);
    }

    public void Hide() {
        goPopup.SetActive(false);
    }

    public void OnOKBtnClicked() {
        Hide();
        matchManager.SetSkip(skipType);
    }
}
