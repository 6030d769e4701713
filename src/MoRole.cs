/*
 * Shows a player's field position as a background sprite plus a position name label, and the Color
 * setter tints both. SetPosition is virtual, and SetPreferredRole uses the same sprite name with a
 * "pre position_" prefix.
 */
using UnityEngine;

public class MoRole : MonoBehaviour {

	[SerializeField] 
	protected UISprite _Background;
	public UILabel label { get { return _Label; } }
	public UISprite background { get { return _Background; } }
	
	public Color Color
	{
		set
		{
			_Background.color = value;
			_Label.color = value;
		}
	}
	
	public void SetPlayerInfo( PlayerInfo _info )
	{
		SetPosition( _info.Position );
	}
	
	[SerializeField] 
	protected UILabel _Label;
	public virtual void SetPosition( Position _pos )
	{
		_Background.spriteName		= SpriteNameMap.PieceBox( _pos );
		_Label.text					= PlayerFieldPosition.PositionName(_pos);
	}
	
	public void SetPreferredRole( Position _pos )
	{
		_Background.spriteName		= "pre position_"+SpriteNameMap.PieceBox( _pos );
		_Label.text					= PlayerFieldPosition.PositionName(_pos);
	}

    /// <summary>
    /// Private, so it can be reached only inside this class or by name through Unity messaging such
    /// as SendMessage.
    /// </summary>
    void Set(Position _pos)
    {
        SetPosition(_pos);
    }
}
