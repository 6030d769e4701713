/*
 * Represents one continent on the tour map. Create parents it under the map, positions its area
 * sprite, check flag, progress info and all-star button from per-sprite position tables in the
 * user's PvE info, and then applies the user's progress. Sync reapplies the progress and the
 * all-star check without moving anything. The check flag handed in becomes a child, and its press
 * and click come back here to tint the area and report the click to OnClickAction. The state
 * reported outward is read from that flag, so it matches whatever UpdateState last applied.
 */
using UnityEngine;

public class MoTourContinent : MonoBehaviour
{
    [SerializeField]
    private UISprite area;

    [SerializeField]
    private UILabel contientLabel;

    [SerializeField]
    private GameObject continentInfo;

    [SerializeField]
    private UISlider progressBar;

    [SerializeField]
    private UILabel progressLabel;

    [SerializeField]
    private MoTourAllStarMatchButton AllStarMatchButton;

    private MoCheckTourFlag checkTourFlag;
    private TweenColor areaTween;

    /// <summary>
    /// Each normal/pressed pair tints the area for one state; the else pair covers every state
    /// other than now and lock.
    /// </summary>
    [SerializeField]
    private Color nowPressedColor = Util.Color24(255, 247, 53);
    [SerializeField]
    private Color nowNormalColor = Util.Color24(255, 215, 0);
    [SerializeField]
    private Color lockPressedColor = Util.Color24(200, 200, 200);
    [SerializeField]
    private Color lockNormalColor = Util.Color24(158, 158, 158);
    [SerializeField]
    private Color elsePressedColor = Util.Color24(0, 172, 0);
    [SerializeField]
    private Color elseNormalColor = Util.Color24(7, 134, 9);

    public System.Action<MoTourContinent> OnClickAction;

    /// <summary>
    /// Zero-based position in the continent list, used for the user-info and stage-list lookups; it
    /// is -1 until Create runs.
    /// </summary>
    private int Index = -1;

    public int Id { get; internal set; }

    /// <summary>
    /// Reads the flag, so it is valid only after Create has assigned checkTourFlag.
    /// </summary>
    public TOURSTATE state { get { return checkTourFlag.state; } }

    public void Create(int _index, TFTourContinent _continent, MoCheckTourFlag _checkTourFlag, UnityEngine.Transform _parentTrans)
    {
        Index = _index;
        Id = _continent.nContinentID;

        // User progress is looked up by position, while Id comes from the table record.
        PVEInfo.Coninent uinfo = Singleton<UserManager>.UniqueInstance.PveInfo.OfContinent(Index);
        // Positions are keyed by sprite name; any missing entry falls back to the origin.
        var ui = UiData.Get(_continent.sSpriteName);

        // base
        gameObject.name = string.Format("{0:00}~{1}", Index, _continent.sContinentName);

        // background
        UnityEngine.Transform parentTrans = transform;
        // Local position, scale and rotation are reset after reparenting, so the prefab sits at
        // the parent's origin.
        parentTrans.parent = _parentTrans;
        parentTrans.localPosition = Vector3.zero;
        parentTrans.localScale = Vector3.one;
        parentTrans.localRotation = Quaternion.identity;

        area.spriteName = _continent.sSpriteName;
        UnityEngine.Transform tranArea = area.transform;
        tranArea.localPosition = ui.areaPos;
        tranArea.localRotation = Quaternion.identity;
        // Resizes the sprite to its source pixels after the sprite name changes.
        area.MakePixelPerfect();
        areaTween = area.GetComponent<TweenColor>();

        // checkTourFlag
        this.checkTourFlag = _checkTourFlag;

        UnityEngine.Transform checkFlagTran = _checkTourFlag.transform;
        checkFlagTran.parent = this.transform;
        // The flag takes the table's x and y but a fixed z of -2; the all-star button below uses
        // -3.
        checkFlagTran.localPosition = new Vector3(ui.checkFlagPos.x, ui.checkFlagPos.y, -2.0f);
        checkFlagTran.localScale = Vector3.one;
        checkFlagTran.localRotation = Quaternion.identity;

        _checkTourFlag.onPressAction = OnCheckTourFlagPress;
        _checkTourFlag.onClickAction = OnCheckTourFlagClick;

        // Continent Info(min max)
        UnityEngine.Transform progressTran = continentInfo.transform;
        progressTran.localPosition = ui.progressPos;
        progressTran.localScale = Vector3.one;
        progressTran.localRotation = Quaternion.identity;

        AllStarMatchButton.transform.localPosition = new Vector3(ui.SpecialMatchPos.x, ui.SpecialMatchPos.y, -3.0f);

        contientLabel.text = _continent.sContinentName;

        // from user info
        UpdateState(uinfo);

        // Check All Star Match
        CheckAllMatch(Index);
    }

    private void CheckAllMatch(int _Index)
    {
        PVEInfo pveInfo = Singleton<UserManager>.UniqueInstance.PveInfo;

        PVEInfo.Coninent uinfo = pveInfo.OfContinent(_Index);

        int MaxStageID = 0;
        // The clear map is looked up under _Index + 1, e.g. index 0 uses key 1.
        int NextContinentID = _Index + 1;

        // With no entry under that key, the button is left untouched.
        if (pveInfo.dictClearTourMap.TryGetValue(NextContinentID, out MaxStageID))
        {
            if (uinfo.state == TOURSTATE.STATE_CLEAR)
                AllStarMatchButton.InitAllStarMatchButton(NextContinentID, true);
            else if (uinfo.state == TOURSTATE.STATE_ALLMATCH_POSSIBLE)
            {
                // countStage is used as a position in this continent's stage list. The button is
                // set up in false mode only when the stage at that position equals the stored
                // stage id, e.g. countStage 5 compares aStageList[_Index][5].
                int nIdx = uinfo.countStage;

                if (pveInfo.aStageList[_Index][nIdx] == MaxStageID)
                    AllStarMatchButton.InitAllStarMatchButton(NextContinentID, false);
            }
        }
    }

    public void Sync()
    {
        PVEInfo.Coninent uinfo = Singleton<UserManager>.UniqueInstance.PveInfo.OfContinent(Index);
        UpdateState(uinfo);
        CheckAllMatch(Index);
    }

    private void UpdateState(PVEInfo.Coninent _userInfo)
    {
        // background progress bar
        progressBar.gameObject.SetActive(_userInfo.state != TOURSTATE.STATE_LOCK);

        // Continent Info
        float progress = _userInfo.progress;

        progressBar.sliderValue = progress;
        // Values under 0.005 show 0%; others are truncated, e.g. 0.537 shows 53% and 0.999 shows
        // 99%.
        progressLabel.text = progress >= 0.005f ? string.Format("{0}%", (int)(progress * 100)) : "0%";


        // Starts from the else colors, so clear and any other state not named in the switch use
        // the green pair.
        Color fromColor = elseNormalColor;
        Color toColor = elsePressedColor;


        switch (_userInfo.state)
        {
            case TOURSTATE.STATE_NOW:
                {
                    fromColor = nowNormalColor;
                    toColor = nowPressedColor;
                }
                break;
            case TOURSTATE.STATE_LOCK:
                {
                    fromColor = lockNormalColor;
                    toColor = lockPressedColor;
                }
                break;
        }

        area.color = fromColor;

        // Without a TweenColor on the area, only the resting color is applied.
        if (areaTween != null)
        {
            areaTween.from = fromColor;
            areaTween.to = toColor;
        }


        // The flag's state is set here, and the state property then reports it.
        checkTourFlag.ChangeState(_userInfo.state);
    }

    private void OnCheckTourFlagPress(bool _isDown)
    {
        if (areaTween == null) return;

        // Plays toward the pressed color on press and back on release.
        areaTween.Play(_isDown);
    }

    private void OnCheckTourFlagClick()
    {
        // With no listener set, the click is ignored.
        if (OnClickAction == null) return;

        OnClickAction(this);
    }

    #region UiData
    /// <summary>
    /// Holds the four local positions for one continent sprite, read from the position maps by
    /// sprite name.
    /// </summary>
    private struct UiData
    {
        public Vector3 areaPos;
        public Vector3 progressPos;
        public Vector3 checkFlagPos;
        public Vector3 SpecialMatchPos;

        public static UiData Get(string spriteName)
        {
            PVEInfo pveInfo = Singleton<UserManager>.UniqueInstance.PveInfo;

            var data = new UiData()
            {
                areaPos = GetPosition(pveInfo.dictContinentMapPos, spriteName),
                progressPos = GetPosition(pveInfo.dictContinentProgressPos, spriteName),
                checkFlagPos = GetPosition(pveInfo.dictContinentCheckPos, spriteName),
                SpecialMatchPos = GetPosition(pveInfo.dictMoContinentButtonPos, spriteName)
            };
            return data;
        }

        private static Vector3 GetPosition(System.Collections.Generic.Dictionary<string, Vector2> positionMap, string key)
        {
            try
            {
                // The stored Vector2 widens to a Vector3 with z 0.
                return positionMap[key];
            }
            catch (System.Exception)
            {
                // A missing key throws; the exception is logged and answered with the origin, so
                // an unlisted sprite is placed at zero rather than stopping Create.
                F1Logger.Logger.LogWarning("Continent Ui data is not found " + key);
                return Vector3.zero;
            }
        }
    }

    #endregion
}
