/*
 * Writes the player's last name into the label through ShortenText, with "..." as its second
 * argument.
 */
using UnityEngine;

public class MoPlayerWidgetName : MoPlayerWidgetBase
{
    #region implement
    public override void SetPlayerInfo(PlayerInfo _info)
    {
        _Name.ShortenText(_info.caConstAttr.sLastName, "...");
    }
    #endregion

    [SerializeField]
    private UILabel _Name;
}
