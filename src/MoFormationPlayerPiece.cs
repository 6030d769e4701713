/*
 * Drives one formation-board piece, made of a player marker and a slot marker, and turns press,
 * drag and drop input on it into click and drag events for a listener. A press arms a delayed drag
 * start, real movement starts the drag at once, and release either ends the drag or counts as a
 * click; the shared _IsDragging flag decides which. Reset prepares the piece for a slot position,
 * SetPlayerInfo fills the marker, and the status and role-penalty methods redraw card, injury,
 * mismatch and slot-colour icons.
 */
using UnityEngine;

public class MoFormationPlayerPiece : MonoBehaviour
{
	[SerializeField]
	private PlayerMarker _PlayerMarker;
	[SerializeField]
	private SlotMarker _SlotMarker;

	/// <summary>
	/// Set when a drag begins, by movement or by the 0.4 second hold, and cleared on release; it
	/// decides whether a release is a drag end or a click.
	/// </summary>
	internal bool _IsDragging = false;
	
	/// <summary>
	/// Defaults to a listener whose methods do nothing, so the input handlers can raise events
	/// without null checks until a real listener is assigned.
	/// </summary>
	public EventListener OnEvent = MuteEventListener.instance;
	
#region Propertiy
	public Position Position { get; internal set; }
	public Position PreferPosition { get; internal set; }
	
	public PlayerMarker Player
	{
		get { return _PlayerMarker; }
	}
	public SlotMarker Slot
	{
		get { return _SlotMarker; }
	}
#endregion
	
	public MoFormationPlayerPiece VisiblePlayer( bool _parent, bool _highlight = false )
	{
		Player.Visible = _parent;
		Player.IsHilight = _highlight;
		return this;
	}
	
	public MoFormationPlayerPiece VisibleSlot( bool _parent, bool _highlight = false )
	{
		Slot.Visible = _parent;
		Slot.IsHilight = _highlight;
		return this;
	}
	
	/// <summary>
	/// Names the game object from the position's numeric value and enum name joined by an
	/// underscore. It then hides both markers, drops any drag in progress and zeroes the player
	/// serial, so the marker reads as empty.
	/// </summary>
	public void Reset( Position _pos )
	{
		gameObject.name = (int)_pos + "_" + _pos.ToString();
		Position = _pos;
		
		Player.Visible = false;
		Slot.Visible = false;
		_IsDragging = false;
		Player.Clear();
	}
	
	public void SetPlayerInfo( PlayerInfo _info )
	{
		// Position is replaced by the player's own position, so the piece follows the player
		// rather than the slot given to Reset.
		Position = _info.Position;
		PreferPosition = _info.GetPreferPosition();
		_PlayerMarker._SetPlayerInfo( _info );		
	}
	
	public void ShowRolePenalty( Position preferPosition )
	{
		TFRolePenaltyLevel aLevel = Singleton<TFPermanentData>.UniqueInstance.GetRolePenaltyLevel( preferPosition, Position );
		_SlotMarker.ShowRolePenlatyLevel( aLevel );
	}
	
	public void HideStatus()
	{
		_PlayerMarker._HideStatus();
	}
	
	public void ShowStatusForNextMatch( PlayerInfo info, bool allLeague )
	{
		Constant.LEAGUE_TYPE leagueType = Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL;
		byte card = info.GetNextMatchRYCard( out leagueType, allLeague );	
		_PlayerMarker._ShowStatus( info, card, leagueType);
	}
	
	public void ShowStatus( PlayerInfo info, Constant.LEAGUE_TYPE leagueType )
	{
		byte card = info.GetCardState( leagueType );
		_PlayerMarker._ShowStatus( info, card , leagueType);		
	}
	
	/// <summary>
	/// Any real movement cancels the pending hold timer. The first movement raises drag begin with
	/// its delta, and later movements raise drag.
	/// </summary>
	private void OnDrag( Vector2 _delta )
	{
		StopCoroutine( "_LazyDragBegin" );
		
		if( _IsDragging == false )
		{
			_IsDragging = true;
			OnEvent._OnDragBegin( gameObject, _delta );		
		}
		else
		{
			OnEvent._OnDrag( gameObject, _delta );
		}
	}
	private void OnDrop( GameObject _drag )
	{
		StopCoroutine( "_LazyDragBegin" );
		
		GameObject _target = gameObject;
		OnEvent._OnDrop( _drag, _target );
	}
	private void OnPress( bool _isDown )
	{
		// Pressing arms the 0.4 second hold timer, and releasing cancels it before choosing
		// between drag end and click.
		if( _isDown )
		{
			StartCoroutine( "_LazyDragBegin" );
		}
		else
		{
			StopCoroutine( "_LazyDragBegin" );
		}
		
		if( _isDown == false )
		{
			if( _IsDragging )
			{
				OnEvent._OnDragEnd( gameObject );
				_IsDragging = false;	
			}
			else
			{
				OnEvent._OnClick( gameObject );
			}
		}
	}
	
	/// <summary>
	/// Fires only if no movement started a drag within 0.4 seconds of the press, so holding still
	/// also begins a drag, with a zero delta.
	/// </summary>
	private System.Collections.IEnumerator _LazyDragBegin()
	{
		yield return new WaitForSeconds( 0.4f );
		
		if( _IsDragging == false )
		{
			_IsDragging = true;
			OnEvent._OnDragBegin( gameObject, Vector3.zero );
		}
	}
	
	public interface EventListener
	{
		void _OnClick( GameObject _go );
		void _OnDragBegin( GameObject _drag, Vector2 _delta );
		void _OnDrag( GameObject _drag, Vector2 _delta );
		void _OnDrop( GameObject _drag, GameObject _targer );
		void _OnDragEnd( GameObject _drag );
	}
	
	internal class MuteEventListener : EventListener
	{
		internal static readonly MuteEventListener instance = new MuteEventListener();
		
		public void _OnClick( GameObject _go ) {}
		public void _OnDragBegin( GameObject _drag, Vector2 _delta ) {}
		public void _OnDrag( GameObject _drag, Vector2 _delta ) {}
		public void _OnDrop( GameObject _drag, GameObject _targer ) {}
		public void _OnDragEnd( GameObject _drag ) {}
	}
	
	[System.Serializable]
	public class PlayerMarker
	{
		[SerializeField]
		private GameObject _Main;
		[SerializeField]
		private UISprite _Position;
		[SerializeField]
		private UILabel _NameLabel;
		[SerializeField]
		private UILabel _PositionLabel;
		[SerializeField]
		private GameObject _Hilight;
		[SerializeField]
		private UISprite _Tendency;
		[SerializeField]
		private RolePenaltyMark _Mismatch;
		[SerializeField]
		private UITable _CardInujuryLayout;
		[SerializeField]
		private UISprite _Card;
		[SerializeField]
		private UISprite _Injury;
		
		public long PlayerSerial { get; internal set; }
		public bool IsEmpty
		{
			get { return PlayerSerial == 0; }
		}
		/// <summary>
		/// The parent of _Main is the marker root, so Visible toggles the whole marker while
		/// MainVisible toggles only _Main.
		/// </summary>
		public GameObject Parent
		{
			get { return _Main.transform.parent.gameObject; }
		}
		
		public bool Visible
		{
			get { return Parent.activeSelf; }
			set { Parent.SetActive( value ); }
		}
		public bool IsHilight
		{
			get { return _Hilight.activeSelf; }
			set { _Hilight.SetActive( value ); }
		}
		public bool MainVisible
		{
			get { return _Main.activeSelf; }
			set { _Main.SetActive( value ); }
		}
		
		public void Clear()
		{
			Parent.SetActive( false );
			PlayerSerial = 0;
		}
		
		/// <summary>
		/// Sets the large position icon, the jersey number and the last name, shortened with "..."
		/// when it doesn't fit, then stores the serial. The tendency sprite is optional: without it
		/// the method stops here, and an empty sprite name for the grade hides it.
		/// </summary>
		public void _SetPlayerInfo( PlayerInfo _info  )
		{
			_Position.spriteName = SpriteNameMap.PieceIconLarge( _info.Position );
			_PositionLabel.text = _info.nJerseyNumber.ToString();
			Util.ShortenLabelText( _NameLabel, _info.caConstAttr.sLastName, "..." );
			
			PlayerSerial = _info.nPlayerSrl;
			
			if( _Tendency == null )
				return;
			
			string _tendencyInfo = SpriteNameMap.Tendency( (Constant.TENDENCY_GRADE)_info.nTendency );
			if( string.IsNullOrEmpty( _tendencyInfo ) )
				_Tendency.gameObject.SetActive( false );
			else
			{
				_Tendency.gameObject.SetActive( true );
				_Tendency.spriteName = _tendencyInfo;
			}
		}
		public void _ShowStatus( PlayerInfo info, byte card, Constant.LEAGUE_TYPE leagueType)
		{
			if( _Card != null )
			{
				// A card value of 1 shows yellow and any other positive value shows red. A value
				// of 0 hides the icon.
				if( card > 0 ) {
					_Card.spriteName = card == 1 ? "i_formation_card_yellow" : "i_formation_card_red";
                	
					_Card.gameObject.SetActive(true);
				} else {
					_Card.gameObject.SetActive( false );
				}
			}
			
			if( _Injury != null )
			{
				short days = info.InjuryDays;
			
				if( days == 0 )
				{
					_Injury.gameObject.SetActive( false );
				}
				else
				{
					// Up to two injury days show green and more show red. Zero days hides the
					// icon.
					_Injury.spriteName = days <= 2 ? "i_formation_emergency_green" : "i_formation_emergency_red";
                	
					_Injury.gameObject.SetActive(true);
				}
			}
			
			if( _CardInujuryLayout != null )
			{
				// Lays the table out again so the card and injury icons that are still visible
				// close up after others were hidden.
				_CardInujuryLayout.repositionNow = true;
			}
			
			if( _Mismatch != null )
			{
				_Mismatch.Show( info.GetPreferPosition(), info.Position );
			}
		}
		public void _HideStatus()
		{
			if(_Mismatch != null)
			{
				_Mismatch.visible = false;
			}
			
			if(_Card != null)
			{
				_Card.gameObject.SetActive(false);
			}
			
			if(_Injury != null)
			{
				_Injury.gameObject.SetActive(false);
			}
		}
	}
	
	[System.Serializable]
	public class SlotMarker
	{
		[SerializeField]
		private GameObject _Parent;
		[SerializeField]
		private GameObject _Hilight;
		[SerializeField]
		private UISprite _Background;
		
		public bool Visible
		{
			get { return _Parent.activeSelf;  }
			set { if( _Parent != null ) _Parent.SetActive( value ); }
		}
		public bool IsHilight
		{
			get { return _Hilight.activeSelf;  }
			set { if( _Hilight ) _Hilight.SetActive( value ); }
		}
		
		/// <summary>
		/// Maps penalty levels 0 to 3 to green, yellow, orange and red slot backgrounds. A level
		/// outside that range leaves the current sprite unchanged.
		/// </summary>
		public void ShowRolePenlatyLevel( TFRolePenaltyLevel aLevel )
		{
			string[] table = new string[]
			{
				"playericon_slot_green",
				"playericon_slot_yellow",
				"playericon_slot_orange",
				"playericon_slot_red"
			};
			
			if( _Background == null )
				return;
			
			int index = (int)aLevel;
			
			if( index < 0 || table.Length <= index )
				return;
		
			_Background.spriteName = table[index];
		}
	}
}
