/*
 * Writes the player's jersey number into the serialized label as plain text.
 */
using UnityEngine;

public class MoPlayerWidgetNo : MoPlayerWidgetBase
{
    #region implement
    public override void SetPlayerInfo(PlayerInfo _info)
    {
        _Label.text = _info.nJerseyNumber.ToString();
    }
    #endregion

    [SerializeField]
    private UILabel _Label;
}
