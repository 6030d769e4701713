/*
 * Sets a medium piece icon's background sprite from a position, using the player's position when
 * given player info.
 */
using UnityEngine;

public class MoMediumPiece : MonoBehaviour
{
	[SerializeField]
	private UISprite _BackgroundSprite;

	public void SetPlayerInfo( PlayerInfo _info )
	{
		SetPosition( _info.Position );
	}

	public void SetPosition( Position _position )
	{
		_BackgroundSprite.spriteName = SpriteNameMap.PieceIconMedium( _position );
	}
}
