/*
 * Fills the detail panel for the player the pointer is over in the recycle list. Assigning
 * playerInfo goes through SetPlayerInfo, and null hides every part. Besides photo, position, name
 * and recycle quality, it shows grade stars from the stat sum and the player level. It also shows
 * a skill icon and level when the player has a skill.
 */
using UnityEngine;

public class TradeRecycle_PlayerOfInterest : TradeRecycle_PlayerSlotBase
{
    // data
    PlayerInfo _playerInfo = null;
    public override PlayerInfo playerInfo
    {
        get
        {
            return _playerInfo;
        }

        set
        {
            SetPlayerInfo(value);
        }
    }

    [SerializeField]
    SmallPlayerPhotoUi photoUi;

    [SerializeField]
    UIRole preferPosition;

    /// <summary>
    /// Inside this class, name means this label, not the object's own name.
    /// </summary>
    [SerializeField]
    UILabel name;

    [SerializeField]
    GradeStar gradeStar;

    [SerializeField]
    UILabel level;

    [SerializeField]
    UISprite skillIcon;

    [SerializeField]
    UILabel skillLevel;

    [SerializeField]
    UILabel recycleQuality;

    public void SetEmpty()
    {
        _playerInfo = null;

        photoUi.gameObject.SetActive(false);
        preferPosition.gameObject.SetActive(false);
        name.gameObject.SetActive(false);
        gradeStar.gameObject.SetActive(false);
        level.gameObject.SetActive(false);
        skillIcon.gameObject.SetActive(false);
        skillLevel.gameObject.SetActive(false);
        recycleQuality.gameObject.SetActive(false);
    }

    public void SetPlayerInfo(PlayerInfo aPlayerInfo)
    {
        if (aPlayerInfo == null)
        {
            SetEmpty();
            return;
        }

        _playerInfo = aPlayerInfo;
        photoUi.gameObject.SetActive(true);
        // The photo is reset only when the player ID changes, so hovering the same player again
        // keeps its current state.
        if (photoUi.id != _playerInfo.nPlayerID)
        {
            photoUi.Reset();
        }
        photoUi.id = _playerInfo.nPlayerID;
        preferPosition.gameObject.SetActive(true);
        preferPosition.Set((Position)_playerInfo.caConstAttr.nPreferPosition1);
        name.gameObject.SetActive(true);
        name.ShortenText(_playerInfo.caConstAttr.sLastName, "...");
        gradeStar.gameObject.SetActive(true);
        gradeStar.SetGrade(_playerInfo.caVarAttr.GetStatSum());
        level.gameObject.SetActive(true);
        level.text = _playerInfo.GetPlayerLevel().ToString();

        // A skill ID of 0 means no skill, and both skill widgets are hidden.
        if (_playerInfo.nSkillID != 0)
        {
            skillIcon.gameObject.SetActive(true);
            skillLevel.gameObject.SetActive(true);

            F1SimulationEngine.TFSkillLevel skillLvlInfo = TFPermanentData.UniqueInstance.GetSkillLevelInfo(_playerInfo.nSkillID);
            skillIcon.spriteName = skillLvlInfo.sIconS;
            // After the sprite changes, the icon is resized to the sprite's native pixel size.
            skillIcon.MakePixelPerfect();

            // The shown level is the last two decimal digits of the skill ID, e.g. 30412 gives
            // Lv.12.
            skillLevel.text = string.Format("Lv.{0}", _playerInfo.nSkillID % 100);
        }
        else
        {
            skillIcon.gameObject.SetActive(false);
            skillLevel.gameObject.SetActive(false);
        }

        recycleQuality.gameObject.SetActive(true);
        recycleQuality.text = _playerInfo.caConstAttr.recycleQuality.ToString();
    }
}
