/*
 * Passes the player's skill ID to the serialized MoSkillUi through its id.
 */
using UnityEngine;

public class MoPlayerWidgetSkill : MoPlayerWidgetBase
{
    #region implement
    public override void SetPlayerInfo(PlayerInfo _info)
    {
        skillUi.id = _info.nSkillID;
    }
    #endregion

    [SerializeField]
    private MoSkillUi skillUi;
}
