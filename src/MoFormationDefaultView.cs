/*
 * Drives the drag-and-drop lineup board for the current formation. It tops the board's piece list
 * up to 24 pieces, gives each piece the position GOALKEEPER plus its child index, and draws the
 * team's players on them. Piece events arrive through the listener methods, which share the
 * selected piece and the highlighted drop candidate. A successful drop passes _PreSwapPiece,
 * animates both pieces, updates the current formation in TeamInfo and asks the save bar to
 * re-check itself. Tab activation, saving and cancelling all call _Reset, which rebuilds the whole
 * board from TeamInfo.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Represent main view in the team formation.
/// </summary>
public class MoFormationDefaultView : MonoBehaviour, MoFormationPlayerPiece.EventListener {

    /// <summary>
    /// Refine a condition for swapping your player.
    /// </summary>
    public System.Func<long, long, bool>    PreSwapPostionAdditional;
    /// <summary>
    /// Optional client hook that receives each piece and its player right after the piece is
    /// filled; see _ApplyPlayerInfo.
    /// </summary>
    public System.Action<MoFormationPlayerPiece, PlayerInfo> PostSetPlayerInfo;

    #region setial fields
    /// <summary>
    /// Supplies the parent of all pieces and places pieces by position; its board click clears the
    /// selection.
    /// </summary>
    [SerializeField]
    MoFieldBoard            _FieldBoard             = null;
	[SerializeField] 
	private GameUiRoot _uiRoot = null;
    /// <summary>
    /// Floating label that follows the pointer during a drag; hidden on reset and when a drag ends.
    /// </summary>
    [SerializeField]
    Cursor                  _cursor                 = null;
    [SerializeField]
    MoTeamInfoSaveBarBase   _SaveBar                = null;
    /// <summary>
    /// Detail panel for the selected player; it is hidden whenever the selection is cleared.
    /// </summary>
    [SerializeField]
    MoFormationDefaultPlayerInfo _PlayerHint        = null;
    #endregion

    #region inner structural members
    /// <summary>
    /// Groups the drag cursor's widgets; the view shows it at drag start, moves it on every drag
    /// event and hides it at drag end.
    /// </summary>
    [Serializable]
    internal class Cursor
    {
        [SerializeField]
        GameObject  _Parent         = null;
        [SerializeField]
        UILabel     _NameLabel      = null;
        [SerializeField]
        UISprite    _Position       = null;
        [SerializeField]
        UILabel     _PositionLabel  = null;
        [SerializeField]
        private GameUiRoot _uiRoot = null;

        /// <summary>
        /// Local position that the cursor's first child tweens to when a drag starts.
        /// </summary>
        [SerializeField]
        Vector3     _offset         = new Vector3( 60, 100, 0 );

        /// <summary>
        /// Visibility is the active state of _Parent itself, so it covers the whole cursor.
        /// </summary>
        internal bool Visible
        {
            get
            {
                return _Parent.activeSelf;
            }
            set
            {
                _Parent.SetActive( value );
            }
        }

        /// <summary>
        /// Fills the cursor from a player: the large icon and name of the position, plus the last
        /// name passed through Util.ShortenLabelText with a "..." suffix.
        /// </summary>
        internal void SetPlayerInfo( PlayerInfo _info )
        {
            _Position.spriteName   = SpriteNameMap.PieceIconLarge( _info.Position );
            _PositionLabel.text    = PlayerFieldPosition.PositionName( _info.Position );
            Util.ShortenLabelText( _NameLabel, _info.caConstAttr.sLastName, "..." );
        }

        /// <summary>
        /// Converts the mouse's screen point with the current NGUI camera and restores the cursor's
        /// own z, so only x and y follow the pointer.
        /// </summary>
        internal void Update()
        {
            Vector3 _mousePosition  = Input.mousePosition;
            Vector3 _worldPosition  = UICamera.currentCamera.ScreenToWorldPoint( _mousePosition );
            _worldPosition.z        = _Parent.transform.position.z;
            _Parent.transform.position = _worldPosition;
        }

        /// <summary>
        /// Replays the pick-up animation: the first child snaps to the parent's origin, then tweens
        /// to _offset over 0.2 seconds, e.g. from (0,0,0) to (60,100,0) with the default offset.
        /// </summary>
        internal void BeginSelectEffect()
        {
            if( _Parent == null )
            {
                return;
            }
            var _child  = _Parent.transform.GetChild(0);
            if( _child == null )
            {
                return;
            }

                _child.transform.localPosition = Vector3.zero;
                TweenPosition tween = TweenPosition.Begin( _child.gameObject, 0.2f, _offset );
        }
    };
    #endregion

    #region override members

    /// <summary>
    /// Swap Preposition Condition.
    /// </summary>
    /// <param name="from">target piece</param>
    /// <param name="to">target to swap piece</param>
    /// <returns></returns>
    protected virtual bool _PreSwapPiece( MoFormationPlayerPiece from, MoFormationPlayerPiece to )
    {
        // Swap check for refine by calling client.
        if( null != PreSwapPostionAdditional )
        {
            // The client predicate sees only the two player serials; a false answer vetoes the
            // swap before any game rule runs.
            if( false == PreSwapPostionAdditional( from.Player.PlayerSerial, to.Player.PlayerSerial ) )
            {
                return false;
            }
        }

        // Swap check by game.
        if ( 0 != to.Player.PlayerSerial )
        {
            // Create local variables for easy approach
            UserManager _userManager       = UserManager.UniqueInstance;
            TeamInfo    _teamInfo          = _userManager.TeamInfo;
            UserInfo    _userInfo          = _userManager.UserInfo;

            // A non-zero target serial means the drop lands on another player, so the current
            // formation decides whether the two may trade places.
            bool bRet = _teamInfo.m_aFormation[_userInfo.nCurrentFormationNum].SwapPlayerCheck(from.Player.PlayerSerial, to.Player.PlayerSerial);
            return bRet;
        }
        else
        {
            // A zero serial means the target slot is empty; moving the goalkeeper into an empty
            // slot is refused with a message box, while any other player may move there.
            if ( Position.GOALKEEPER == from.Position )
            {
                Util.AddMessageBox(240140, 
                    MessageBox.TYPE.OK);
                return false;
            }

            return true;
        }
    }
    #endregion


    /// <summary>
    /// Rebuilds the board from TeamInfo and clears the selection, hint, cursor and tooltip.
    /// </summary>
    void _Reset()
    {
        Transform   _pieceParent            = _FieldBoard.PieceParent;
        int         _maximumCharacterCount  = 24;
            
        //  채우자...
        GameObject playerPiece  = _pieceParent.GetChild( 0 ).gameObject;
        // The first child is the template, so it must exist; copies are added until the parent
        // holds 24 pieces, e.g. a parent with 1 child gets 23 copies.
        for ( int countPieceShort = _maximumCharacterCount - _pieceParent.childCount ; 0 != countPieceShort ; --countPieceShort )
        {
            GameObject newPiece  = (GameObject)Instantiate( playerPiece );
            Util.AddChildWithLocality( _pieceParent, newPiece.transform );
        }

        // Setup players on yard.
        _FieldBoard.OnBoardClick = _OnBoardClick;

        // Every piece gets this view as its event listener, is reset to position GOALKEEPER plus
        // its child index, and is placed on the board at that position.
        for ( int childIndex = 0 ; childIndex < _pieceParent.childCount ; ++childIndex )
        {
            GameObject            pieceObject = _pieceParent.GetChild( childIndex ).gameObject;
            MoFormationPlayerPiece  piece       = pieceObject.GetComponent<MoFormationPlayerPiece>();
            Position                position    = _IndexToPosition( childIndex );

            piece.OnEvent   = this;
            piece.Reset( position );
            _FieldBoard.PlacePlayer( position, pieceObject );
        }

        TeamInfo                    teamInfo    = UserManager.UniqueInstance.TeamInfo;
        List<PlayerInfo>            playerS     = teamInfo.m_lPlayerList;
        // Each listed player is drawn on the child found by _PositionToIndex of its position.
        // Players whose position is below GOALKEEPER or at least 24 are skipped and get no piece.
        for ( int playerIndex = 0 ; playerIndex < playerS.Count ; ++playerIndex )
        {
            PlayerInfo                player  = playerS[playerIndex];
            Position                    position= player.Position;
            if( 24 <= (int)position || Position.GOALKEEPER > position)
            {
                continue;
            }

            MoFormationPlayerPiece      piece   
                = _pieceParent.GetChild( _PositionToIndex( position ) ).GetComponent<MoFormationPlayerPiece>();

            _ApplyPlayerInfo( piece, player );
            piece.VisiblePlayer( true, false ).VisibleSlot( false, false );
        }

        _SelectedPiece      = null;
        _PlayerHint.valueVisible = false;
        _cursor.Visible     = false;

        // The tooltip is parked at the board origin with z -50 and stays hidden until a role
        // penalty shows it.
        rolePenaltyTooltip.transform.localPosition = new Vector3(0, 0, -50);
        rolePenaltyTooltip.gameObject.SetActive(false);

        // And connect food chain
        _SaveBar.OnSaveResponse     = _Reset;
        _SaveBar.OnCancelResponse   = _Reset;
    }

    /// <summary>
    /// Draws a player on a piece; when PostSetPlayerInfo is set, it replaces the default next-match
    /// status display rather than adding to it.
    /// </summary>
    void _ApplyPlayerInfo( MoFormationPlayerPiece piece, PlayerInfo info  )
    {
        piece.SetPlayerInfo( info );

        if (PostSetPlayerInfo != null)
        {
            PostSetPlayerInfo( piece, info );
        }
        else
        {
            piece.ShowStatusForNextMatch( info, true );
        }
    }

    void _UpdatePlayerHint( PlayerInfo _info )
    {
        _PlayerHint.Set( _info );
    }

    /// <summary>
    /// Asks the save bar to re-check its visibility after any edit to the formation or to a
    /// tendency.
    /// </summary>
    void _FireDataChange()
    {
        _SaveBar.CheckVisible();
    }

    /// <summary>
    /// Maps a position to a child index by its plain numeric value.
    /// </summary>
    static int _PositionToIndex( Position _pos )
    {
        return ( int )_pos;
    }

    /// <summary>
    /// Maps a child index to a position by offsetting from GOALKEEPER, e.g. index 3 gives
    /// GOALKEEPER plus 3.
    /// </summary>
    static Position _IndexToPosition( int _index )
    {
        return ( Position )( ( int )Position.GOALKEEPER + _index );
    }

    #region Event Handler

    /// <summary>
    /// Callback for click a component ContorlPlayerPiece.
    /// </summary>
    /// <param name="_go">
    /// ContorlPlayerPiece's gameObject
    /// </param>
    public void _OnClick( GameObject _go )
    {
        // Clicking the piece that is already selected cycles its tendency; clicking another piece
        // selects it, or clears the selection if that piece holds no player.
        MoFormationPlayerPiece    _original         = _AsPiece( _go );

        if( _original == _SelectedPiece )
        {
            _ChangeTendency();
        }
        else
        {
            _SelectPiece( _original.Player.IsEmpty ? null : _original );
        }
    }

    /// <summary>
    /// Only pieces holding a player can be dragged. The piece becomes the selection, every slot is
    /// revealed with role penalties for its preferred position, and the cursor appears at the
    /// pointer with the player and its pick-up tween.
    /// </summary>
    public void _OnDragBegin( GameObject _drag, Vector2 _delta )
    {
        MoFormationPlayerPiece _asPiece = _AsPiece( _drag );

        if( _asPiece == null || _asPiece.Player.IsEmpty )
        {
            return;
        }

        if( _asPiece != _SelectedPiece )
        {
            _SelectPiece( _asPiece );
        }
        
        _SetVisibleEmptySlot( true );

        _cursor.Visible = true;
        _cursor.SetPlayerInfo( _GetSelectedPlayerInfo() );
        _cursor.Update();

        _cursor.BeginSelectEffect();

        SoundManager.UniqueInstance.PlayEffect( Sound.E_AUDIOCLIP_TYPE.UI_Formation_Click );
    }

    /// <summary>
    /// Runs only for the selected piece: it makes the piece under the pointer the drop candidate,
    /// then moves the cursor.
    /// </summary>
    public void _OnDrag( GameObject _drag, Vector2 _delta )
    {
        if( _SelectedPiece == null )
        {
            return;
        }

        if( _AsPiece( _drag ) != _SelectedPiece )
        {
            return;
        }

        /// The z of ray is a littele bit moving back ward that the packy lose tracking
        /// by small movement. ;(
        Ray _ray        = UICamera.currentCamera.ScreenPointToRay( Input.mousePosition );
        Vector3 _origin = _ray.origin;
        float _um       = _drag.transform.lossyScale.z;
        // The ray starts 20 units, scaled by the dragged object's z scale, before that object's z
        // and reaches 300 scaled units. For example, with scale 1 and the piece at z 0, the ray
        // runs from z -20 to z 280.
        _origin.z       = _drag.transform.position.z - _um * 20.0f;
        _ray.origin     = _origin;

        float _deepWell = _um * 300.0f;
        RaycastHit _hit;
        // The camera's culling mask limits hits to the layers that camera renders.
        if( Physics.Raycast( _ray, out _hit, _deepWell, UICamera.currentCamera.cullingMask )
         && _hit.collider != null )
        {
            _CandidateDrop( _hit.collider.gameObject );
        }

        _cursor.Update();
    }

    /// <summary>
    /// Both objects must be pieces and the dragged one must be the selection; dropping a piece on
    /// itself does nothing, and anything else goes through _SwapPieces and its checks.
    /// </summary>
    public void _OnDrop( GameObject _drag, GameObject _target )
    {
        MoFormationPlayerPiece _fromPiece      = _AsPiece( _drag );
        MoFormationPlayerPiece _toPiece        = _AsPiece( _target );

        if( _fromPiece == null || _toPiece == null )
        {
            Debug.LogWarning( "Oups...." );
            return;
        }

        if( _fromPiece != _SelectedPiece )
        {
            Debug.LogWarning( "Oups...." );
            return;
        }

        if( _fromPiece == _toPiece )
        {
            return;
        }

        _SwapPieces( _fromPiece, _toPiece );
    }

    /// <summary>
    /// The cursor always hides; slots are hidden only when a selection exists, because
    /// _SetVisibleEmptySlot reads the selected piece.
    /// </summary>
    public void _OnDragEnd( GameObject _drag )
    {
        _cursor.Visible = false;
        if( _SelectedPiece != null )
        {
            _SetVisibleEmptySlot( false );
        }
    }
    #endregion

    /// <summary>
    /// Keeps a single highlighted drop candidate. Hovering the same object again does nothing, and
    /// the old candidate falls back to a plain visible slot. The new one is highlighted unless it
    /// is the dragged piece, e.g. moving from A to B un-highlights A and highlights B.
    /// </summary>
    void _CandidateDrop( GameObject _drop )
    {
        if( _DropPiece != null && _DropPiece.gameObject == _drop )
        {
            return;
        }

        if( _DropPiece != null )
        {
            _DropPiece.VisibleSlot( true, false );
        }
        
        _DropPiece = _AsPiece( _drop );
        if( _DropPiece == _SelectedPiece )
        {
            _DropPiece = null;
        }

        if( _DropPiece != null )
        {
            _DropPiece.VisibleSlot( true, true );
        }
    }

    /// <summary>
    /// Returns the MoFormationPlayerPiece on the object, or null when it has none.
    /// </summary>
    internal static MoFormationPlayerPiece _AsPiece( GameObject _go )
    {
        MoFormationPlayerPiece _asPiece = _go.GetComponent<MoFormationPlayerPiece>();
        return _asPiece;
    }

    #region Condition

    /// <summary>
    /// The piece the user picked, where null means no selection; _GetSelectedPlayerInfo,
    /// _ChangeTendency and _SetVisibleEmptySlot need it non-null.
    /// </summary>
    MoFormationPlayerPiece _SelectedPiece    = null;
    /// <summary>
    /// The piece highlighted as the drop target during a drag; it is cleared whenever the selection
    /// changes.
    /// </summary>
    MoFormationPlayerPiece _DropPiece        = null;

    /// <summary>
    /// A click on the empty board clears the selection.
    /// </summary>
    void _OnBoardClick()
    {
        _SelectPiece( null );
    }

    /// <summary>
    /// The old piece returns to its plain look and the new one is drawn highlighted, with its
    /// details in the hint; passing null only hides the hint.
    /// </summary>
    void _SelectPiece( MoFormationPlayerPiece _piece )
    {
        if( null != _SelectedPiece )
        {
            _SelectedPiece.VisiblePlayer( true, false ).VisibleSlot( false, false );
        }

        _SelectedPiece  = _piece;
        _DropPiece      = null;

        if( null == _piece )
        {
            _PlayerHint.valueVisible    = false;
            return;
        }

        _SelectedPiece.VisiblePlayer( true, true ).VisibleSlot( false, false );

        _UpdatePlayerHint(_GetSelectedPlayerInfo());
    }

    /// <summary>
    /// Cycles the selected player's tendency from 0 to 4 with wrap-around, e.g. 4 becomes 0 and 2
    /// becomes 3; goalkeepers keep theirs. The updated info is then redrawn.
    /// </summary>
    void _ChangeTendency()
    {
        PlayerInfo _info            = _GetSelectedPlayerInfo();

        if( Position.GOALKEEPER == _info.Position )
        {
            return;
        }
        int     _nextTendency       = ( _info.nTendency + 1 ) % 5;
        _info.nTendency             = ( byte )_nextTendency;

        _ChangeSelectedPlayerInfo( _info );
    }

    /// <summary>
    /// Looks up the selected piece's player in TeamInfo by its serial.
    /// </summary>
    PlayerInfo _GetSelectedPlayerInfo()
    {
        TeamInfo    _teamInfo   = UserManager.UniqueInstance.TeamInfo;
        long        _playerSrl  = _SelectedPiece.Player.PlayerSerial;
        PlayerInfo  _player     = _teamInfo.GetPlayerBySrl( _playerSrl );

        return _player;
    }

    /// <summary>
    /// Redraws the selected piece, shows the hint with the same info and signals the save bar.
    /// </summary>
    void _ChangeSelectedPlayerInfo( PlayerInfo _info )
    {
        _ApplyPlayerInfo( _SelectedPiece, _info );

        _PlayerHint.valueVisible = true;
        _PlayerHint.Set( _info );

        _FireDataChange();
    }

    /// <summary>
    /// Positions and serials are snapshotted first because both pieces are Reset to each other's
    /// positions before the formation data changes. Only the moving piece's placement carries
    /// _OnEndSwapPieces, so the role penalty check runs once, for the dragged player.
    /// </summary>
    void _SwapPieces( MoFormationPlayerPiece _fromPiece, MoFormationPlayerPiece _toPiece )
    {
        if( false == _PreSwapPiece( _fromPiece, _toPiece ) )
        {
            return;
        }

        // Store initial data
        var _from = new {   Position    = _fromPiece.Position,
                            PlayerSerial= _fromPiece.Player.PlayerSerial
        };
        var _to   = new {   Position    = _toPiece.Position,
                            PlayerSerial= _toPiece.Player.PlayerSerial
        };
        
        // Move front piece
        _fromPiece.Reset( _to.Position );
        _FieldBoard.PlacePlayer( _to.Position, _fromPiece.gameObject, true, _OnEndSwapPieces );
        _toPiece.Reset( _from.Position );
        _FieldBoard.PlacePlayer( _from.Position, _toPiece.gameObject, true, null );

        SoundManager.UniqueInstance.PlayEffect( Sound.E_AUDIOCLIP_TYPE.UI_Formation_Move );

        // Create local variables for easy approach.
        UserManager _userManager       = UserManager.UniqueInstance;
        TeamInfo    _teamInfo          = _userManager.TeamInfo;
        UserInfo    _userInfo          = _userManager.UserInfo;
        // If the target held a player, the formation swaps the two serials and the target piece is
        // redrawn with its player. Otherwise the player moves into the empty position, and the
        // target piece, now at the vacated position, shows no player.
        if (_to.PlayerSerial != 0)
        {
            _teamInfo.m_aFormation[_userInfo.nCurrentFormationNum].SwapPlayer(_from.PlayerSerial, _to.PlayerSerial);

            _ApplyPlayerInfo(_toPiece, _teamInfo.GetPlayerBySrl(_to.PlayerSerial));
            _toPiece.VisiblePlayer(true, false).VisibleSlot(false, false);
        }
        else
        {
            _teamInfo.m_aFormation[_userInfo.nCurrentFormationNum].MovePlayer(_from.PlayerSerial, (uint)(_to.Position));

            _toPiece.VisiblePlayer( false, false ).VisibleSlot( false, false );
        }

        // The dragged player stays selected and highlighted at its new position, and the hint
        // follows it.
        PlayerInfo  fromPieceInfo   = _teamInfo.GetPlayerBySrl( _from.PlayerSerial );
        _ApplyPlayerInfo( _fromPiece, fromPieceInfo );
        _fromPiece.VisiblePlayer( true, true ).VisibleSlot(false, false );

        _UpdatePlayerHint( fromPieceInfo );

        _FireDataChange();
    }

    /// <summary>
    /// Runs when the moving piece's placement finishes. It shows a tooltip only for positions below
    /// 24 whose role penalty, between the preferred and actual position, is not level 0.
    /// </summary>
    void _OnEndSwapPieces( GameObject pieceGameObject )
    {
        var _piece = _AsPiece( pieceGameObject );
        if( _piece == null )
        {
            return;
        }
        
        if( 24 <= (int)_piece.Position )
        {
            return;
        }


        TFRolePenaltyLevel _penalty
            = Singleton<TFPermanentData>.UniqueInstance.GetRolePenaltyLevel( _piece.PreferPosition, _piece.Position );
        if( _penalty == TFRolePenaltyLevel._0 )
        {
            return;
        }

        Vector3 _offset       = pieceGameObject.transform.localPosition;
        // Pieces at or below y zero get the tooltip 40 units above and others 40 below, each 50
        // units lower in z; e.g. local y -120 anchors at y -80 and floats upward.
        bool _upwardDirection = _offset.y < float.Epsilon;
        Vector3 _anchor       = _upwardDirection
            ? _offset + new Vector3( 0, 40, -50 )
            : _offset + new Vector3( 0, -40, -50 );

       rolePenaltyTooltip
            .IsFloating(_upwardDirection)
            .Anchor(_anchor)
            .ShowWithStringId(10308);
    }

    /// <summary>
    /// Shows or hides the slot graphics on every piece; when showing, each piece is also given the
    /// selected player's preferred position through ShowRolePenalty.
    /// </summary>
    void _SetVisibleEmptySlot( bool _visible )
    {
        Position    _preferPosition 
            = _SelectedPiece.PreferPosition;

        Transform   _pieceParent    = _FieldBoard.PieceParent;
        for( int _childIndex = 0 ; _childIndex < _pieceParent.childCount ; ++_childIndex )
        {
            MoFormationPlayerPiece    _childPiece 
                = _pieceParent.GetChild( _childIndex ).GetComponent<MoFormationPlayerPiece>();

            _childPiece.VisibleSlot( _visible, false );
            if( _visible )
            {
                _childPiece.ShowRolePenalty( _preferPosition );
            }
        }
    }
    #endregion
    
	/// <summary>
	/// Role penalty tooltip, created in Awake under the field board; _Reset hides it and
	/// _OnEndSwapPieces shows it.
	/// </summary>
	ResizableTooltip rolePenaltyTooltip = null;

    /// <summary>
    /// Hooks _Reset to the tab's postChecked callback and builds the tooltip, bounded on the left
    /// at x -260, with a 400-unit line width and a 20 by 20 text border.
    /// </summary>
    void Awake()
    {
        GetComponent<MoTabContent>()
            .postChecked    = _Reset;

		rolePenaltyTooltip = ResizableTooltip.Create("rolePenaltyTooltip");
        Transform temp = rolePenaltyTooltip.transform;
        temp.parent = _FieldBoard.transform;
        temp.ResetLocal();
		rolePenaltyTooltip.leftBoundary = -260;
		rolePenaltyTooltip.rightBoundary = float.PositiveInfinity;
		
		rolePenaltyTooltip.Text.lineWidth = 400;
        rolePenaltyTooltip.textBorder = new Vector2(20, 20);
    }
}
