/*
 * Edits the auto-substitution order list of the user's current formation. A role list shows ten
 * order slots, and clicking one swaps in a player list titled for that order. Picking a player
 * writes its serial into the formation's order array, refreshes that slot and shows the save bar.
 * While the player list is open, the main bar's back button returns to the role list, and the
 * previous handler is restored on return or when the tab is entered again.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoFormationRoleView : MonoBehaviour
{
	[SerializeField]
	private MoTeamInfoSaveBarBase _SaveBar;
	[SerializeField]
	private RoleList _RoleList;
	[SerializeField]
	private SelectPlayerList _SelectPlayerList;
	[SerializeField]
	private MoMainbarSetter _MainBar;
	
	private UIEventListener.VoidDelegate _OriginalBackButtonDelegate;
	
	private void _Reset()
	{
		_SaveBar.Reset();
		// Both save and cancel run _Reset again, so both lists are redrawn from the stored
		// formation after either response.
		_SaveBar.OnSaveResponse = _Reset;
		_SaveBar.OnCancelResponse = _Reset;
		
		_RoleList.Reset( _OnRoleClick );
		
		_SelectPlayerList.Reset();
	}
	
	private void _OnDataChange()
	{
		_SaveBar.CheckVisible();
	}
	
	private void _OnRoleClick( Constant.AUTOSUB_ORDER _order )
	{
		_ShowPlayerList( _order );
	}
	
	private void _OnPlayerClick( Constant.AUTOSUB_ORDER _autosubOrder, long _playerSerial )
	{
		_ChangeRole( _autosubOrder, _playerSerial );
		_OnDataChange();
		_ReturnToRoleList();
	}
	
	private void _OnCanclePlayerSelect( GameObject _go )
	{
		_ReturnToRoleList();
	}

#region roll
	private void _ShowPlayerList( Constant.AUTOSUB_ORDER _order )
	{
		// The current back handler is kept for _ReturnToRoleList to put back, and the back button
		// then closes the player list instead.
		_OriginalBackButtonDelegate = _MainBar.backButtonListener.onClick;
		_MainBar.backButtonListener.onClick = _OnCanclePlayerSelect;
		
		_SelectPlayerList.Activate( _order, _OnPlayerClick );
		_SelectPlayerList.Visible = true;
		_RoleList.Visible = false;
	}
	
	private void _ReturnToRoleList()
	{
		_MainBar.backButtonListener.onClick = _OriginalBackButtonDelegate;
		
		_SelectPlayerList.Visible = false;
		_RoleList.Visible = true;
	}
	
	private void _ChangeRole( Constant.AUTOSUB_ORDER _autosubOrder, long _playerSerial )
	{
		TeamInfo _teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		UserInfo _userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;	
		
		// The array is edited in place, so changes land directly in the formation held by
		// UserManager and are kept only through the save bar.
		long[]	_autoSubOrderS = _teamInfo.m_aFormation[_userInfo.nCurrentFormationNum].m_anAutoSubOrderPlayerSrl;
		//행위자는 같은 선수는 바꿀 필요가 없으므로 스킵
		if( _autoSubOrderS[(int)_autosubOrder] == _playerSerial )
			return;
	
		//바뀔 포지션에 상대 선수의 인덱스를 얻음.
		Constant.AUTOSUB_ORDER _prevOrder = (Constant.AUTOSUB_ORDER)System.Array.LastIndexOf( _autoSubOrderS, _playerSerial );
		
		// Example: order 6 holds serial A and player B sits at order 7. Picking B for order 6
		// first writes A to order 7, then writes B to order 6. If B is not in the array,
		// LastIndexOf gives -1 and only the target slot is written.
		if( (int)_autosubOrder >= 5
 			&& (int)_prevOrder >= 5)
		{
			//상대선수도 GK포지션이면 서로 바꿔준다.
			long _prevPlayerSrl = _autoSubOrderS[(int)_autosubOrder];
			_ImplChangeOrder( _autoSubOrderS, _prevOrder, _prevPlayerSrl );
		}
		
		_ImplChangeOrder( _autoSubOrderS, _autosubOrder, _playerSerial );
	}
	
	private void _ImplChangeOrder( long[] _autoSubOrderS, Constant.AUTOSUB_ORDER _autosubOrder, long _playerSerial )
	{
		_autoSubOrderS[(int)_autosubOrder] = _playerSerial;
		_RoleList.ChangePlayer( _autosubOrder, _playerSerial );
	}
	
	[System.Serializable]
	internal class RoleList
	{
		public MoFormationRoleItem[] RoleItemS;
		
		public bool Visible
		{
			get { return this.Parent.gameObject.activeSelf; }
			set { this.Parent.gameObject.SetActive( value ); }
		}
	
		public Transform Parent
		{
			// All role items share one parent, so the first item's parent stands for the whole
			// list and Visible toggles it.
			get { return this.RoleItemS[0].transform.parent; }
		}	
	
		public void Reset( System.Action<Constant.AUTOSUB_ORDER> _clickDelegate )
		{	
			TeamInfo _teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
			UserInfo _userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;	
			
			long[]	_autoSubOrderS = _teamInfo.m_aFormation[_userInfo.nCurrentFormationNum].m_anAutoSubOrderPlayerSrl;
			
			MoFormationRoleItem _item = null;
			long _playerSerial = 0;
				
				
			// Expects at least ten role items and ten order entries. Item i is bound to order i
			// and shows the player stored there, or the empty state for serial 0.
			for( int i = 0; i < 10; ++i )
			{
				_item = RoleItemS[i]; 
				_item.AutosubOrder = (Constant.AUTOSUB_ORDER)i;
				_item.ClickDelegate = _clickDelegate;
				
				_playerSerial = _autoSubOrderS[i];
				if( _playerSerial != 0 )
				{
					_item.SetPlayerInfo( _teamInfo.GetPlayerBySrl( _playerSerial) );
				}
				else
				{
					_item.SetEmpty();
				}
			}
		}
	
		public void ChangePlayer( Constant.AUTOSUB_ORDER _order, long _playerSerial )
		{
			TeamInfo _teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
			
			MoFormationRoleItem _item = this.RoleItemS[(int)_order];
			
			if( _playerSerial != 0 )
			{
				_item.SetPlayerInfo(  _teamInfo.GetPlayerBySrl(_playerSerial) );	
			}
			else
			{
				_item.SetEmpty();
			}	
		}
	}
	
	[System.Serializable]
	internal class SelectPlayerList
	{
		[SerializeField]
		private MoDiyPlayerTable _PlayerTable;
		[SerializeField]
		private LocalStringTableAdapter _TitleBarStringS;
		[SerializeField]
		private UILabel _TitleLabel;
		
		public bool Visible
		{
			get { return this._PlayerTable.transform.parent.gameObject.activeSelf; }
			set 
			{ 
				this._PlayerTable.transform.parent.gameObject.SetActive( value ); 
				_PlayerTable.Visible = value;
			}
		}
	
		public void Reset()
		{
			_PlayerTable.ClearRowS();
			
			TeamInfo _teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
			
			List<PlayerInfo> _playerInfoS = _teamInfo.m_lPlayerList;
			
			for( int i = 0; i < _playerInfoS.Count; ++i  )
			{
				PlayerInfo _info = _playerInfoS[i];
				
				Position _position = _info.Position;
				
				// Only players whose position value lies in the range 0 to 31 get a row.
				if((int)_position < 0 || 32 <= (int)_position) 
					continue;
				
				GameObject _row = _PlayerTable.AddRow( _info );
				
				// Each row gets its own listener holding that player's serial, so a click reports
				// which player was picked.
				PlayerClickListener _listener = new PlayerClickListener( _info.nPlayerSrl, _OnPlayerCick ); 
				_row.GetComponent<UIEventListener>().onClick = _listener.OnClick;
			}
			
			_PlayerTable.RepositionRowS();
		}
		
		public void Activate( Constant.AUTOSUB_ORDER _order, System.Action<Constant.AUTOSUB_ORDER, long> _clickDelegate )
		{
			_Order = _order;
			_ClickDelegate = _clickDelegate;
			// The title is the string table entry whose index is the order's numeric value.
			_TitleLabel.text = _TitleBarStringS.LocalString( (int)_order );
			
			Visible = true;
			_PlayerTable.RepositionRowS();
		}
		
		/// <summary>
		/// Pairs the order stored by the last Activate call with the picked serial.
		/// </summary>
		private void _OnPlayerCick( long _playerSerial )
		{
			_ClickDelegate( _Order, _playerSerial );
		}

		private Constant.AUTOSUB_ORDER _Order;
		private System.Action<Constant.AUTOSUB_ORDER, long> _ClickDelegate;
		
		internal class PlayerClickListener
		{
			public long PlayerSerial;
			public System.Action<long> ClickDelegate;
			
			public PlayerClickListener( long _playerSerial, System.Action<long> _clickDelegate )
			{
				this.PlayerSerial = _playerSerial;
				this.ClickDelegate = _clickDelegate;
			}
		
			public void OnClick( GameObject _go )
			{
				this.ClickDelegate( this.PlayerSerial );
			}
			
		}
	}
	
#endregion
	
	
	private void _Activate()
	{
		// If the tab is entered again while the back button still points at the cancel handler,
		// the saved handler is restored before the role list is shown.
		if( _MainBar.backButtonListener.onClick == (UIEventListener.VoidDelegate)_OnCanclePlayerSelect )
			_MainBar.backButtonListener.onClick = _OriginalBackButtonDelegate;
		
		_RoleList.Visible = true;
		_SelectPlayerList.Visible = false;
		
		_Reset();
	}
	
	private void Awake()
	{
		// Runs _Activate each time the tab content reports that it was selected.
		MoTabContent _tabListener = GetComponent<MoTabContent>();
		_tabListener.postChecked = _Activate;
	}
}
