/*
 * Edits the current formation's automatic substitutions from a tab. Activating the tab rebuilds a
 * board with one piece per starter, showing any autosub already assigned, and a table of
 * substitutes. Selecting a piece reveals the table. Clicking a row writes that player's serial
 * into the formation's autosub serial array, at the slot whose position matches the piece. Each
 * change updates the clear button and save bar, and a save or cancel response rebuilds the view
 * from the team data.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MoFormationAutosubView : MonoBehaviour {

    [SerializeField]
    private MoFieldBoard _FieldBoard;

    [SerializeField]
    private MoGrowableLayout _PieceLayout;

    [SerializeField]
    private MoDiyPlayerTable _PlayerTable;

    [SerializeField]
    private GameObject _PlayerTableCover;

    [SerializeField]
    private GameObject _ClearButton;

    [SerializeField]
    private MoTeamInfoSaveBarBase _SaveBar;

    /// <summary>
    /// The piece whose autosub is being edited; null means nothing is selected and the table is
    /// hidden.
    /// </summary>
    private MoAutosubPlayerPiece _SelectedPiece; 

    /// <summary>
    /// Clicking the selected piece again deselects it.
    /// </summary>
    public void _OnPieceClick( MoAutosubPlayerPiece _piece ){
        _SelectPiece( _piece == _SelectedPiece ? null : _piece);          
    }

    private void _OnBoardClick()
    {
        _SelectPiece(null);
    }

    private void _OnPlayerRowClick( long _playerSerial ){
        // Rows can be clicked only while the table is visible, and _SelectPiece shows the table
        // only when a piece is selected, so this throw guards that link.
        if( _SelectedPiece == null ){
            throw new InvalidOperationException( "Never Happen" );
        }

        _ChangeAutoSub( _SelectedPiece, _playerSerial );
    }

    private void _OnClearButtonClick()
    {
        _ClearAutosub();
    }

    private void _Reset(){

        _ResetFieldBoard();
        _ResetPlayerTable();
        _EnablePlayerTable(false);
        _PlayerTable.AutoLayout();
        _SelectedPiece = null;

        // Both responses rebuild the view from whatever the team data then holds.
        _SaveBar.OnSaveResponse = _Reset;
        _SaveBar.OnCancelResponse = _Reset;
    }

    private void _ResetFieldBoard(){

        _FieldBoard.OnBoardClick = _OnBoardClick;

        Transform parent = _FieldBoard.PieceParent;

        // Eleven pieces, one per starting position. The loop fills as many as there are starters,
        // up to the child count.
        _PieceLayout.Resize(11);
        UserInfo nkUserInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
        TeamInfo ownTeamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
        Dictionary< Position, MoAutosubPlayerPiece > posUiMap = new Dictionary<Position, MoAutosubPlayerPiece>();
        
        List<PlayerInfo> infoS = ownTeamInfo.m_lPlayerList;
        int pi = 0, i = 0;
        Position pos = Position.GK;
        while (pi < infoS.Count && i < parent.childCount){
            pos = infoS[pi].Position;
            ++pi;
            // Only positions from GK up to, but not including, EMPTY_SUB are starters; other
            // players are skipped without using up a piece.
            if( pos >= Position.EMPTY_SUB || pos < Position.GK ) 
                continue;

            GameObject pieceObject = parent.GetChild(i).gameObject;
            MoAutosubPlayerPiece pieceComponent = pieceObject.GetComponent<MoAutosubPlayerPiece>();
            posUiMap[pos] = pieceComponent;

            pieceComponent.ClickDelegate = _OnPieceClick;
            pieceComponent.Reset( pos );
            _FieldBoard.PlacePlayer(pos, pieceObject);

            ++i;
        }

        long[] autoSubSerial = ownTeamInfo.m_aFormation[nkUserInfo.nCurrentFormationNum].m_anAutosubPlayerSrl;
        uint[] autoSubPos = ownTeamInfo.m_aFormation[nkUserInfo.nCurrentFormationNum].m_anAutosubPlayerPos;
        bool anyPlayerIn = false;
        for( int autoIndex = 0; autoIndex < autoSubSerial.Length; ++autoIndex ){

            // A serial of 0 marks an empty autosub slot. Every other entry is drawn on the piece
            // for the position stored at the same index of the position array.
            if( autoSubSerial[ autoIndex ] == 0 )
                continue;

            anyPlayerIn = true;
            PlayerInfo info = ownTeamInfo.GetPlayerBySrl( autoSubSerial[ autoIndex ] );
            Position piecePos = (Position)autoSubPos[ autoIndex ];                

            MoAutosubPlayerPiece piece = posUiMap[ piecePos ];
            piece.SetPlayerInfo( info );
        }

        _EnableClearButton( anyPlayerIn );
    }

    private void _ResetPlayerTable()
    {
        _PlayerTable.ClearRowS();

        TeamInfo ownTeamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
        List<PlayerInfo> infoS = ownTeamInfo.m_lPlayerList;
        for (int infoIndex = 0; infoIndex < infoS.Count; ++infoIndex ){
            PlayerInfo info = infoS[infoIndex];
            Position pos = info.Position;
            // Only substitutes become rows, meaning positions from EMPTY_SUB up to, but not
            // including, EMPTY_RESERVE.
            if( pos < Position.EMPTY_SUB || pos >= Position.EMPTY_RESERVE )
                continue;

            // Copied to a local so each row's click closure keeps its own player serial.
            long playerSerial = info.nPlayerSrl;
            GameObject row = _PlayerTable.AddRow( info );
            UIEventListener listener = row.GetComponent<UIEventListener>();
            listener.onClick = ( GameObject _go ) => _OnPlayerRowClick( playerSerial );
        }

        _PlayerTable.RepositionRowS();
    }
    private void _EnablePlayerTable( bool _enable ) {

        _PlayerTable.Visible = _enable;
        _PlayerTableCover.SetActive( ! _enable );
    }

    private void _EnableClearButton( bool _enable )
    {
        _ClearButton.SetActive( _enable );
    }

    private void _CheckClearButton()
    {
        TeamInfo ownTeamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
        UserInfo nkUserInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
        long[] autoSubSerial = ownTeamInfo.m_aFormation[nkUserInfo.nCurrentFormationNum].m_anAutosubPlayerSrl;

        bool anyPlayerIn = false;
        for (int autoIndex = 0; autoIndex < autoSubSerial.Length; ++autoIndex ) {
            long sr = autoSubSerial[ autoIndex ];
            if( sr > 0 ) {
                anyPlayerIn = true;
            }
        }
        _EnableClearButton( anyPlayerIn );
    }

    private void _ChangeAutoSub( MoAutosubPlayerPiece _piece, long _playerSerial ){

        TeamInfo ownTeamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
        UserInfo nkUserInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
        PlayerInfo info = ownTeamInfo.GetPlayerBySrl(_playerSerial);

        // Change autoSub formation
        long[] autoSubSerial = ownTeamInfo.m_aFormation[nkUserInfo.nCurrentFormationNum].m_anAutosubPlayerSrl;
        uint[] autoSubPos = ownTeamInfo.m_aFormation[nkUserInfo.nCurrentFormationNum].m_anAutosubPlayerPos;
        _piece.SetPlayerInfo( info );

        // The serial and position arrays are parallel. The piece's position locates the slot
        // index, and the serial is written at the same index of the team's formation data in
        // place. A position missing from the array throws.
        int autoSubFieldIndex = Array.IndexOf(autoSubPos, (uint)_piece.Position);
        if( autoSubFieldIndex < 0 )
            throw new InvalidOperationException( "Current formation's AutoSubPositionS is something wrong" );

        autoSubSerial[ autoSubFieldIndex ] = _playerSerial;

        _OnDataChange();
    }

    /// <summary>
    /// Zeroes every serial, then rebuilds the board so the pieces fall back to their position
    /// defaults, and clears the selection.
    /// </summary>
    private void _ClearAutosub(){

        TeamInfo ownTeamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
        UserInfo nkUserInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
        long[] autoSubSerial = ownTeamInfo.m_aFormation[nkUserInfo.nCurrentFormationNum].m_anAutosubPlayerSrl;

        for (int i = 0; i < autoSubSerial.Length; ++i) {
            autoSubSerial[i] = 0;
        }

        _ResetFieldBoard();
        _SelectPiece( null );

        _OnDataChange();
    }

    private void _OnDataChange()
    {
        _CheckClearButton();
        _SaveBar.CheckVisible();
    }

    /// <summary>
    /// Unhighlights the previous piece before switching; the player table is shown exactly when a
    /// piece is selected.
    /// </summary>
    private void _SelectPiece( MoAutosubPlayerPiece _piece ){

        if(_SelectedPiece!=null)
            _SelectedPiece.IsHilight = false;

        _SelectedPiece = _piece;
        var enable = _piece != null;
        _EnablePlayerTable( enable );

        if(enable)
            _SelectedPiece.IsHilight = true;
    }

    private void _Activate(){
        _Reset();
    }

    /// <summary>
    /// Rows are removed on disable and are rebuilt by _Reset the next time the tab is checked.
    /// </summary>
    private void OnDisable(){
        _PlayerTable.ClearRowS();
    }

    private void Awake() {
        // The view is built through the tab's postChecked hook rather than through OnEnable.
        GetComponent<MoTabContent>().postChecked = _Activate;
    }
}
