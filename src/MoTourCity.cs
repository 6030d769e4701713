/*
 * Renders one city entry in the tour list and forwards its clicks. Create stores the city's index
 * and ID, attaches a check-flag instance, wires the listeners and labels, then applies the current
 * state. Sync applies the state again later. Each state from PveInfo.OfCity selects a static
 * Parameter row giving the background sprite, the lockable alpha, the flag alpha and whether the
 * entrance button is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoTourCity : MonoBehaviour
{
    [SerializeField] private GameObject checkFlagParent;
    [SerializeField] private UILabel indexLabel;
    [SerializeField] private UILabel nameLabel;
    [SerializeField] private UIEventListener rewardListener;
    [SerializeField] private UIEventListener entranceListener;
    [SerializeField] private UIImageButton entranceButton;
    [SerializeField] private UISprite background;
    [SerializeField] private GameObject lockable;
    [SerializeField] private UITexture texFlag;

    /// <summary>
    /// Must be initialized with the lockable object before ChangeState runs it; Create does this
    /// just before its first ChangeState.
    /// </summary>
    private AlphaReplacer lockableAlphaReplacer = new AlphaReplacer();

    public int Id { get; internal set; }
    public int Index { get; internal set; }
    /// <summary>
    /// Reads the attached flag, so it can only be used after Create.
    /// </summary>
    public TOURSTATE State { get { return checkTourFlag.state; } }

    private Action onEntrance;
    private Action onReward;
    private MoCheckTourFlag checkTourFlag;

    /// <summary>
    /// Callbacks receive the city ID, not the list index.
    /// </summary>
    public delegate void Action(int _cityId);

    private class Parameter
    {
        public string spriteName;
        public float lockableAlpha;
        public float flagAlpha;
        public bool enableEntranceButton;

        public Parameter(string _spriteName, float _lockableAlpha, float _flagAlpha, bool _enabledEntranceButton)
        {
            spriteName = _spriteName;
            lockableAlpha = _lockableAlpha;
            flagAlpha = _flagAlpha;
            enableEntranceButton = _enabledEntranceButton;
        }
    }

    static MoTourCity()
    {
        Dictionary<TOURSTATE, Parameter> flags =
            new Dictionary<TOURSTATE, Parameter>();
        // Only these three states have parameters; the lookup in ChangeState throws
        // KeyNotFoundException for any other state.
        flags.Add(TOURSTATE.STATE_NOW, new Parameter("list_yellow", 1f, 1f, true));
        flags.Add(TOURSTATE.STATE_LOCK, new Parameter("list_gray", 0.5f, 0.6f, false));
        flags.Add(TOURSTATE.STATE_CLEAR, new Parameter("list_green", 1f, 1f, true));
        parameterS = flags;
    }

    private static Dictionary<TOURSTATE, Parameter> parameterS;

    public void Create(int _cityIndex, TFTourCity _city, int _countryOrder, GameObject _checkFlagInstance, Action _onEntrance, Action _onReward)
    {
        Index = _cityIndex;
        Id = _city.nCityID;
        onEntrance = _onEntrance;
        onReward = _onReward;
        // The object name pads the index to two digits: index 3 gives "03~" followed by the city
        // name.
        name = string.Format("{0:00}~{1}", _cityIndex, _city.sCityName);
        Transform flag = _checkFlagInstance.transform;
        // The flag is reparented and its local transform is reset, so it sits exactly on
        // checkFlagParent.
        flag.parent = checkFlagParent.transform;
        flag.localPosition = Vector3.zero;
        flag.localRotation = Quaternion.identity;
        flag.localScale = Vector3.one;
        checkTourFlag = _checkFlagInstance.GetComponent<MoCheckTourFlag>();
        checkTourFlag.DisableButton();
        Color color = checkTourFlag.disabledColor;
        checkTourFlag.disabledColor = new Color(color.r, color.g, color.b, 0.6f);
        rewardListener.onClick = OnRewardClick;
        entranceListener.onClick = OnEntranceClick;
        // Country order 2 and city index 3 label the entry "2-3".
        indexLabel.text = string.Format("{0}-{1}", _countryOrder, _cityIndex);
        texFlag.gameObject.SetActive(false);
        MoFlagUi.Build(texFlag, _city.nCountryID, null);
        nameLabel.text = _city.sCityName;
        lockableAlphaReplacer.Initialize(lockable);
        ChangeState();
    }

    public void Sync()
    {
        ChangeState();
    }

    private void OnEntranceClick(GameObject _go)
    {
        onEntrance(Id);
    }

    private void OnRewardClick(GameObject _go)
    {
        onReward(Id);
    }

    private void ChangeState()
    {
        // The state depends on both the list index and the city ID.
        TOURSTATE state = Singleton<UserManager>.UniqueInstance.PveInfo.OfCity(Index, Id);
        Parameter parameter = parameterS[state];
        background.spriteName = parameter.spriteName;
        lockableAlphaReplacer.Run(parameter.lockableAlpha);
        entranceButton.isEnabled = parameter.enableEntranceButton;
        checkTourFlag.ChangeState(state);
        Color color = checkTourFlag.disabledColor;
        // Only the alpha of the flag's disabled colour changes: 0.6 for locked cities and 1
        // otherwise.
        checkTourFlag.disabledColor = new Color(color.r, color.g, color.b, parameter.flagAlpha);
    }
}
