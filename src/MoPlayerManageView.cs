/*
 * Squad management tab that connects the player table and the change-player popup to position
 * swaps in the user's current formation. Both swap paths run the same pre-check, where an optional
 * extra test can veto the swap before the formation's own check. A swap updates the two affected
 * rows and shows the save bar. Saving, cancelling or enabling the view refreshes the table.
 */
using UnityEngine;

public class MoPlayerManageView : MoPlayerTableTab
{
	[SerializeField]
	private MoChangePlayerPopup _ChangePlayerPopup;
	[SerializeField]
	private MoTeamInfoSaveBarBase _SaveBar;
	public System.Func<long, long, bool> PreSwapPostionAdditional;
	public System.Action<MoSquadPlayer, PlayerInfo> PostSetPlayerInfoAction;

	private void Awake()
	{
		_ChangePlayerPopup.OkAction = _OnChangePlayer;
		_ChangePlayerPopup.CloseAction = _OnCancleChangePlayer;
		
		_ChangePlayerPopup.OnPreSwitchPosition = _PreSwapPosition;
		
		_PlayerTable.OnPositionClick = _AcitvatePlayerPopup;
		_PlayerTable.OnPreSwitchPosition = _PreSwapPosition;
		_PlayerTable.OnSwitchPosition = _SwapPosition;
		_PlayerTable.OnNameClick = _ShowPlayerInfoPopup;
		
		_PlayerTable.OnPostSetPlayerInfo = _OnPostSetPlayerInfo;
		
		_SaveBar.Reset();
		_SaveBar.OnCancelResponse = Refresh;
		_SaveBar.OnSaveResponse = Refresh;
		// All callbacks are set before the base class Awake runs.
		base.Awake();
	}
	private void OnEnable() 
	{
		_SaveBar.CheckVisible();
		Refresh();
	}

	private void _AcitvatePlayerPopup( long _playerSerial )
	{
		_ChangePlayerPopup.Activate( _playerSerial );
	}
	
	private void _OnChangePlayer()
	{
		// The source player's position toggle is unchecked before the swap, and also when the
		// popup is cancelled.
		_PlayerTable.CheckPosition( _ChangePlayerPopup.FromPlayerSerial, false );
		_SwapPosition( _ChangePlayerPopup.FromPlayerSerial, _ChangePlayerPopup.ToPlayerSerial );
	}
	
	
	private void _SwapPosition( long _fromSerial, long _toSerial )
	{
		UserManager userManager = Singleton<UserManager>.UniqueInstance;
		
		TeamInfo teamInfo = userManager.TeamInfo;	
		UserInfo userInfo = userManager.UserInfo;
		teamInfo.m_aFormation[userInfo.nCurrentFormationNum].SwapPlayer( _fromSerial, _toSerial );
		
		PlayerInfo _fromInfo = teamInfo.GetPlayerBySrl( _fromSerial );
		PlayerInfo _toInfo = teamInfo.GetPlayerBySrl( _toSerial );
		
		_PlayerTable.UpdatePosition( new PlayerInfo[]{ _fromInfo, _toInfo } );
		
		_SaveBar.CheckVisible();
		
	}
	
	private bool _PreSwapPosition( long _fromSerial, long _toSerial )
	{
		UserManager userManager = Singleton<UserManager>.UniqueInstance;
		
		TeamInfo teamInfo = userManager.TeamInfo;	
		UserInfo userInfo = userManager.UserInfo;		
		
		// A false result from the extra test stops the swap before the formation is consulted.
		if( PreSwapPostionAdditional != null)
			if(PreSwapPostionAdditional( _fromSerial, _toSerial ) == false)
				return false;
		
		return teamInfo.m_aFormation[userInfo.nCurrentFormationNum].SwapPlayerCheck( _fromSerial, _toSerial );
	}
	
	private void _OnCancleChangePlayer()
	{
		_PlayerTable.CheckPosition( _ChangePlayerPopup.FromPlayerSerial, false );
	}
	
	private void _ShowPlayerInfoPopup( long _playerSerial )
	{
		TeamInfo _teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;	
		PlayerInfo _info = _teamInfo.GetPlayerBySrl( _playerSerial );

		MoFullMaskPopup<MoPlayerInfoPopup>.instance.Show( _info, false );
	}
	
	private void _OnPostSetPlayerInfo( MoSquadPlayer player, PlayerInfo _info )
	{	
		if( PostSetPlayerInfoAction != null )
		{
			PostSetPlayerInfoAction( player, _info );
		}
		else
		{
			// With no custom action, a player whose lock type is anything but NONE is marked
			// locked and loses switching and the stamina, position and condition buttons. The
			// jersey number button stays enabled either way. A custom action replaces this default
			// entirely.
			bool enable = ( _info.ePlayerLock == PlayerInfo.E_LOCK_TYPE.NONE );
			
			player.locked = !enable;
			player.switchEventEnabled = enable;
			player.staminaButtonEnabled = enable;
			player.positionButtonEnabled = enable;
			player.conditionButtonEnabled = enable;
			player.jerseyNumberButtonEnabled = true;
		}
	}
	
}
