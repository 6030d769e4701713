/*
 * Writes the player's level from GetPlayerLevel into the serialized label.
 */
using UnityEngine;

public class MoPlayerWidgetLevel : MoPlayerWidgetBase
{
    [SerializeField]
    private UILabel _Label;

    #region implement 
    public override void SetPlayerInfo(PlayerInfo _info)
    {
        _Label.text = _info.GetPlayerLevel().ToString();
    }
    #endregion
}
