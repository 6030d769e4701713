/*
 * Sets the background sprite from a player's position, using SpriteNameMap's small piece icon
 * name.
 */
using UnityEngine;

public class MoSmallPiece : MonoBehaviour
{
    [SerializeField]
    UISprite _BackgroundSprite;

    public void SetPlayerInfo(PlayerInfo _info)
    {
        SetPosition(_info.Position);
    }

    public void SetPosition(Position _position)
    {
        _BackgroundSprite.spriteName = SpriteNameMap.PieceIconSmall(_position);
    }
}
