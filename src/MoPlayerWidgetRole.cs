/*
 * Shows the player's current Position as a PieceBox sprite, with no prefix, plus its position
 * name; Color tints both the sprite and the label.
 */
using UnityEngine;

public class MoPlayerWidgetRole : MoPlayerWidgetBase
{
    public Color Color 
    { 
        set 
        {
            _Background.color = value;
            _Label.color = value;
        }
    }

    #region implement
    public override void SetPlayerInfo(PlayerInfo _info)
    {
        _Background.spriteName = SpriteNameMap.PieceBox((Position)_info.Position);
        _Label.text = PlayerFieldPosition.PositionName((Position)_info.Position);
    }
    #endregion

    [SerializeField]
    private UISprite _Background;

    [SerializeField]
    private UILabel _Label;
}
