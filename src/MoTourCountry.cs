/*
 * Shows one country entry in a tour country list. Create names the object, attaches the given
 * check-flag instance, wires the reward and entrance buttons, and fills the labels and flag. It
 * then applies the user's state for the country, and Sync reapplies that state only when the
 * passed country matches this entry's Id. Clear, now and lock each set the background, progress, a
 * lockable alpha and whether entrance is enabled. Button clicks hand the country id to the
 * callbacks given to Create.
 */
using UnityEngine;

public class MoTourCountry : MonoBehaviour
{
    public delegate void Action(int _countryId);

    [SerializeField] private GameObject checkFlagParent;
    [SerializeField] private UILabel indexLabel;
    [SerializeField] private UITexture texFlag;
    [SerializeField] private UILabel nameLabel;
    [SerializeField] private UISlider progress;
    [SerializeField] private UILabel progressLabel;
    [SerializeField] private UIEventListener rewardListener;
    [SerializeField] private UIEventListener entranceListener;
    [SerializeField] private UIImageButton entranceButton;
    [SerializeField] private UISprite background;
    [SerializeField] private GameObject lockable;

    public TOURSTATE State { get { return checkTourFlag.state; } }
    public int Id { get; internal set; }

    private Action onEntrance;
    private Action onReward;
    private MoCheckTourFlag checkTourFlag;

    private AlphaReplacer lockableAlphaReplacer = new AlphaReplacer();

    public void Create(TFTourCountry _country, GameObject _checkFlagInstance, Action _onEntrance, Action _onReward)
    {
        // The order is zero-padded to three digits, e.g. order 7 gives "007~" followed by the
        // name.
        gameObject.name = string.Format("{0:000}~{1}", _country.nOrder, _country.sCountryName);
        this.Id = _country.nCountryID;
        onEntrance = _onEntrance;
        onReward = _onReward;

        Transform tranCheckFlagInstance = _checkFlagInstance.transform;
        Util.AddChildWithLocality(checkFlagParent.transform, tranCheckFlagInstance);

        checkTourFlag = _checkFlagInstance.GetComponent<MoCheckTourFlag>();
        // The flag here only shows state; clicks go through the entrance and reward listeners.
        checkTourFlag.DisableButton();

        var disabledColor = checkTourFlag.disabledColor;
        // Alpha 0.6 lasts only until ApplyLockableAlpha overwrites it for clear, now or lock; any
        // other state keeps it.
        checkTourFlag.disabledColor = new Color(disabledColor.r, disabledColor.g, disabledColor.b, 0.6f);

        rewardListener.onClick = OnRewardClick;
        entranceListener.onClick = OnEntranceCllick;

        // E.g. continent 2 with order 7 shows "2-7".
        indexLabel.text = string.Format("{0}-{1}", _country.nContinentID, _country.nOrder);
        texFlag.gameObject.SetActive(false);
        MoFlagUi.Build(texFlag, _country.nCountryID, null);        
        Util.ShortenLabelText(nameLabel, _country.sCountryName, "...");
        
        // Must run before ChangeState, which applies alpha through the replacer.
        lockableAlphaReplacer.Initialize(lockable);

        ChangeState();
    }

    public void Sync(TFTourCountry _country)
    {
        if (this.Id != _country.nCountryID)
        {
            // A mismatched record hides this entry instead of applying another country's state.
            Debug.LogError("MoTourCountry can not sync.");
            gameObject.SetActive(false);
            return;
        }

        ChangeState();
    }

    private void ChangeState()
    {
        PVEInfo.Country tourInfo = Singleton<UserManager>.UniqueInstance.PveInfo.OfCountry(Id);
        checkTourFlag.ChangeState(tourInfo.state);

        // States other than clear, now and lock update only the flag and leave the rest as it was.
        switch (tourInfo.state)
        {
            case TOURSTATE.STATE_CLEAR:         OnClearState(tourInfo); break;
            case TOURSTATE.STATE_NOW:           OnNowState(tourInfo); break;
            case TOURSTATE.STATE_LOCK:          OnLockState(tourInfo); break;
        }
    }

    private void OnClearState(PVEInfo.Country _tourInfo)
    {
        background.spriteName = "list_green";
        progressLabel.text = "100%";
        progress.sliderValue = 1;
        ApplyLockableAlpha(1);
        entranceButton.isEnabled = true;
    }

    private void OnLockState(PVEInfo.Country _tourInfo)
    {
        background.spriteName = "list_gray";
        progressLabel.text = "0%";
        progress.sliderValue = 0;
        ApplyLockableAlpha(0.5f);
        entranceButton.isEnabled = false;
    }

    private void OnNowState(PVEInfo.Country _tourInfo)
    {
        background.spriteName = "list_yellow";

        float p = _tourInfo.progress;

        progress.sliderValue = p;
        // The p0 format multiplies by 100 and rounds with no decimals, e.g. 0.537 shows as about
        // 54%, with spacing set by the culture.
        progressLabel.text = p.ToString("p0");
        ApplyLockableAlpha(1);
        entranceButton.isEnabled = true;
    }

    private void ApplyLockableAlpha(float _alpha)
    {
        lockableAlphaReplacer.Run(_alpha);

        var disabledColor = checkTourFlag.disabledColor;
        // Keeps the flag's disabled tint at the same alpha as the lockable parts.
        checkTourFlag.disabledColor = new Color(disabledColor.r, disabledColor.g, disabledColor.b, _alpha);
    }

    #region callback
    private void OnEntranceCllick(GameObject _go) { OnSafeAction(onEntrance); }
    private void OnRewardClick(GameObject _go) { OnSafeAction(onReward); }

    private void OnSafeAction(Action _action)
    {
        // A missing callback makes the click do nothing.
        if (_action == null) return;
        _action(Id);
    }
    #endregion
}
