/*
 * Shows one auto-substitution order slot as a button. It switches the sprite set and the player
 * row between empty and filled states, and passes its AutosubOrder to ClickDelegate when clicked.
 */
using UnityEngine;

public class MoFormationRoleItem : MonoBehaviour
{
	public System.Action<Constant.AUTOSUB_ORDER> ClickDelegate;
	
	public Constant.AUTOSUB_ORDER AutosubOrder;
	
	[SerializeField]
	private UIImageButton _Button;
	[SerializeField]
	private MoDiyPlayerRow _Player;

	[SerializeField]
	private UILabel _RoleNameLabel;
	
	public void SetEmpty()
	{
		_SetButtonImage( "bt_order", "bt_order_c" );
		_EnablePlayer( false );
	}

	public void SetPlayerInfo( PlayerInfo _info )
	{
		_SetButtonImage( "bt_order_p", "bt_order_p_c" );
		_EnablePlayer( true );
		
		_Player.Show( _info );
	}
	
	/// <summary>
	/// The normal, hover and disabled states share one sprite and only pressed differs; UpdateImage
	/// applies the change at once.
	/// </summary>
	private void _SetButtonImage( string _normal,  string _press )
	{
		_Button.normalSprite = _normal;
		_Button.hoverSprite = _normal;
		_Button.disabledSprite = _normal;
		_Button.pressedSprite = _press;
		
		_Button.UpdateImage();
	}
	
	private void _EnablePlayer( bool _enable )
	{
		_Player.gameObject.SetActive( _enable );
	}
	
	private void OnClick()
	{
		if( ClickDelegate != null )
			ClickDelegate( AutosubOrder );
	}
}
