/*
 * Shows a player's position as a small icon by setting one sprite's name from
 * SpriteNameMap.PieceIconSmall.
 */
using UnityEngine;

public class MoRoleSmall : MonoBehaviour {
	[SerializeField] private UISprite _BackgroundSprite;

	// ===========================================================

	public void SetPlayerInfo( PlayerInfo _info )
	{
		SetPosition( _info.Position );
	}
	
	public void SetPosition( Position _position )
	{
		_BackgroundSprite.spriteName = SpriteNameMap.PieceIconSmall( _position );
	}
}
