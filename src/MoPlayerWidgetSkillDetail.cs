/*
 * Shows the player's skill icon, level and experience progress, or hides all four elements when
 * the skill ID is 0.
 */
using UnityEngine;

public class MoPlayerWidgetSkillDetail : MoPlayerWidgetBase
{
    #region overrides
    public override void SetPlayerInfo(PlayerInfo _info)
    {
        int _skillIndex = _info.nSkillID;
        if (_skillIndex == 0)
        {
            SkillUi.gameObject.SetActive(false);
            SkillLevelLabel.gameObject.SetActive(false);
            // The progress sprite's parent is toggled rather than the sprite itself, so everything
            // under that parent hides and shows with it.
            SkillExpProgress.transform.parent.gameObject.SetActive(false);
            SkillExpLabel.gameObject.SetActive(false);
        }
        else
        {
            SkillUi.gameObject.SetActive(true);
            SkillLevelLabel.gameObject.SetActive(true);
            SkillExpProgress.transform.parent.gameObject.SetActive(true);
            SkillExpLabel.gameObject.SetActive(true);

            SkillUi.id = _skillIndex;

            var _permanentData = Singleton<TFPermanentData>.UniqueInstance;
            F1SimulationEngine.TFSkillLevel _next = _permanentData.GetSkillLevelInfo(_skillIndex + 1);
            // The level is the ID's last two digits, padded to width two: ID 1207 gives "Lv. 7".
            SkillLevelLabel.text = string.Format("Lv.{0,2}", _skillIndex % 100);
            float _gauge = _info.nSkillExp;
            // Experience is divided by the next level's nExp, looked up at ID + 1: exp 30 against
            // 120 gives 0.25 and "25%". With no next level the bar is full at 100%.
            if (_next != null)
            { _gauge /= _next.nExp; }
            else
            { _gauge = 1; }
            SkillExpProgress.fillAmount = _gauge;
            SkillExpLabel.text = string.Format("{0}%", Mathf.RoundToInt(_gauge * 100));
        }
    }
    #endregion

    #region members
    [SerializeField]
    private MoSkillUi SkillUi;

    [SerializeField]
    private UILabel SkillLevelLabel;

    [SerializeField]
    private UISprite SkillExpProgress;

    [SerializeField]
    private UILabel SkillExpLabel;
    #endregion
}
