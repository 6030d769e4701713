/*
 * Shows the player's first preferred position as a sprite and a name; the sprite name is "pre
 * position_" followed by the PieceBox name for that position.
 */
using UnityEngine;

public class MoPlayerWidgetPreferedRole : MoPlayerWidgetBase
{
    public Color Color 
    { 
        // Setting Color tints background and label alike.
        set 
        {
            _Background.color = value;
            _Label.color = value;
        }
    }
    #region implement
    public override void SetPlayerInfo(PlayerInfo _info)
    {
        Position _position = (Position)_info.caConstAttr.nPreferPosition1;
        _Background.spriteName = "pre position_" + SpriteNameMap.PieceBox(_position);
        _Label.text = PlayerFieldPosition.PositionName(_position);
    }
    #endregion
    [SerializeField]
    private UISprite _Background;

    [SerializeField]
    private UILabel _Label;
}
