/*
 * Builds a position-selection panel that lists every team member as a swap target. Starters are
 * placed on a field layout, while friend, substitute and reserve players are stacked as rows under
 * section titles. Reset clears the previous rows and rebuilds them from the sorted team list,
 * sending each player through AddPlayer to AddBestEleven or AddSubstitute. SourID and DestID hold
 * the pair being swapped: the SourID row is dimmed and disabled. UpdatePosition validates the
 * swap, then CloseSelectPosition finds both rows in the scene's player list and hands them to the
 * Squad_SwitchAnimation singleton.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SquadSelectPosition : MonoBehaviour {
	/// <summary>
	/// Section that the next non-starter row goes into. AddTitle switches it, and AddSubstitute
	/// reads it to decide which title to insert and which sprites to use.
	/// </summary>
	public enum ADDSTATE
	{
		ADD_FRIEND,
		ADD_FIRST,
		ADD_STITUTE,
		ADD_RESERVE
	}
	public UIGrid						ListGrid;
	public UIDraggablePanel 			PlayersDraggablePanel;
	public UIPanel						PlayersSliderPanel;
	public GameObject					goAlignCenterPanel;
	
	public GameObject 					playerUIMgr;
	/// <summary>
	/// True when the PVE stage state is STATE_NONE. Reset builds the friend section only when this
	/// is false.
	/// </summary>
	public bool							bFriendUse;
	
	private TrainingMgr					trainingMgr;  //Training PlayerManager
	private SquadFormationMgr			squadMgr;
	private SquadPlayer_UI_Controller	pPlayerListController;
	
	private List<GameObject>			m_lPlayerListObject = new List<GameObject>();
	
	public ADDSTATE						AddState;
	/// <summary>
	/// Number of rows stacked so far in the row list. Each new title or substitute row sits 21
	/// units lower per count, and Reset sets this back to 0 after building.
	/// </summary>
	public int							iStituteCount = 0;
	public int 							iSubCount = 1;
	public int							iListIndex = 0;
	
	
	/// <summary>
	/// Team read from UserManager by Reset. UpdatePosition looks players up in it, so Reset must
	/// run first.
	/// </summary>
	public TeamInfo						tempTeam = null;
	
	/// <summary>
	/// Serial of the player being moved; its row is dimmed, disabled and stored in goSour. DestID
	/// is the chosen target.
	/// </summary>
	public long							SourID = 0;
	public long							DestID = 0;
	public GameObject					goSour = null;
	public GameObject					goDest = null;

	public UISprite						strPosSpriteName;
	public UILabel						strPlayerPositionName;
	public GameObject					objectPosition;
	public GameObject					parentObject;
	// Use this for initialization
	void Start()
	{
	
	}
	// Update is called once per frame
	void Update()
	{
	
	}
	/// <summary>
	/// Rebuilds the whole panel. vecPlayerPosSprite only supplies the y of objectPosition. The
	/// optional names are written exactly as given, null included, whenever their widgets are
	/// assigned.
	/// </summary>
	public void Reset(Vector3 vecPlayerPosSprite, string PosSpriteName = null, string PlayerPosName = null)
	{
		bFriendUse = (Singleton<UserManager>.UniqueInstance.PveInfo.State == StateStageSelect.STATE_NONE );
		tempTeam = Singleton<UserManager>.UniqueInstance.TeamInfo;
		
		
		// 포지션 스프라이트.
		// 포지션 이름.
		if( null != strPosSpriteName )
		{
			strPosSpriteName.spriteName = PosSpriteName;
		}
		
		if( null != strPlayerPositionName )
		{
			strPlayerPositionName.text = PlayerPosName;
		}
	
		Vector3 vecSelectPosSpriteCurPos = objectPosition.transform.position;
		vecSelectPosSpriteCurPos.y = vecPlayerPosSprite.y;
		objectPosition.transform.position = vecSelectPosSpriteCurPos;
	
	
	
		// DestroyObject takes effect at the end of the frame, so childCount stays fixed during the
		// loop and GetChild(iF) keeps indexing the original children.
		int iChildCount = goAlignCenterPanel.transform.childCount;
		for(int iF = 0 ; iF < iChildCount ; iF++) {
			Transform ChildObject = goAlignCenterPanel.transform.GetChild(iF);
			DestroyObject(ChildObject.gameObject);
		}

		iChildCount = ListGrid.transform.childCount;
		for(int iF = 0 ; iF < iChildCount ; iF++) {
			Transform ChildObject = ListGrid.transform.GetChild(iF);
			DestroyObject(ChildObject.gameObject);
		}
		// Detaching at once takes the doomed rows out of the hierarchy, so later child counts and
		// grid layout see only the new rows. The AlignCenterPanel children are not detached.
		ListGrid.transform.DetachChildren();

		// Order matters here: AddSubstitute inserts the reserve title at the first RES player
		// after a substitute, so substitutes must sort before reserves.
		tempTeam.m_lPlayerList.Sort();		
	
		if ( bFriendUse == false )
		{
			AddTitle("FriendTitle", "Friend's Player", ADDSTATE.ADD_FRIEND);
			
			// Every FR player gets a friend row. AddState is ADD_FRIEND at this point, so no
			// substitute or reserve title is added.
			for( int iF = 0 ; iF < tempTeam.m_lPlayerList.Count ; ++iF)
			{
				if(tempTeam.m_lPlayerList[iF].Position == Position.FR)
				{
					AddSubstitute(iF, tempTeam.m_lPlayerList[iF], "FriendPlayer");
				}
			}
		}
	
		// Switching back to ADD_FIRST makes the first non-starter in the loop below add the
		// substitute title.
		AddState = ADDSTATE.ADD_FIRST;
		for(byte iF = 0 ; iF < tempTeam.m_lPlayerList.Count ; ++iF)
		{
			AddPlayer(iF, tempTeam.m_lPlayerList[iF]);
		}
		
		//리스트 그리드 리포지션.
		UIGrid uiPlayerListGrid = parentObject.GetComponent<UIGrid>();
		uiPlayerListGrid.Reposition();
		
		// After Reposition, every row in the grid is shifted one unit left.
		for( int iF = 0; iF < uiPlayerListGrid.transform.childCount; iF++ )
		{
			Vector3 vecListGridPosition = uiPlayerListGrid.transform.GetChild(iF).localPosition;
			vecListGridPosition.x -= 1;
			uiPlayerListGrid.transform.GetChild(iF).localPosition = vecListGridPosition;
		}
		
		//부모 패널 리포지션.
		UIPanel uiPlayerListPanel = uiPlayerListGrid.transform.parent.GetComponent<UIPanel>();
		// Passing through 0.9 makes the final assignment of 1.0 an actual change of value, even
		// when the panel was already fully opaque.
		uiPlayerListPanel.alpha = 0.9f;
		uiPlayerListPanel.alpha = 1.0f;
		
		// Clearing the counters here leaves them ready for the next Reset, which does not clear
		// them when it starts.
		iStituteCount = 0;
		iSubCount = 1;
	}
	
	/// <summary>
	/// Matches rows against the DestID and SourID fields and lights each matching row of the
	/// scene's player grid. The swap animation starts only when both rows are found, with the
	/// target row's OnSwitchProcessStart as its finish callback. The panel is deactivated in every
	/// case.
	/// </summary>
	public void CloseSelectPosition(long nDestID = 0, long nSourID = 0)
	{
		if( Application.loadedLevelName == "Training" )
		{
			/* List안에 해당되는 객체 찾아서 LightOn. */
			GameObject playerManager = GameObject.Find( "PlayerList_Slider/Grid" );
			GameObject object1 = null;
			GameObject object2 = null;
			
			Action<GameObject> switchProcess = null;
			for( int iChild = 0 ; iChild < playerManager.transform.childCount ; ++iChild)
			{
				Transform ChildObject = playerManager.transform.GetChild(iChild);

				TrainingPlayerInfo trainingPlayerListInfo = ChildObject.GetComponent<TrainingPlayerInfo>();
				if( trainingPlayerListInfo == null )
					continue;
					
				if( trainingPlayerListInfo.playerInfo.nPlayerSrl == DestID)
				{
					trainingPlayerListInfo.SetListPanleLightOn();
					object1 = ChildObject.gameObject;
					switchProcess = trainingPlayerListInfo.OnSwitchProcessStart;
					continue;
				}
				else if( trainingPlayerListInfo.playerInfo.nPlayerSrl == SourID )
				{
					trainingPlayerListInfo.SetListPanleLightOn();
					object2 = ChildObject.gameObject;
					continue;
				}
			}
			
		
			
			// The training scene passes no formation object, so only the list rows are animated.
			if ( object1 != null && object2 != null )
			{
				gameObject.SetActive(false);

				MonoSingleton<Squad_SwitchAnimation>.UniqueInstance.SetData( object1, object2, switchProcess, null, DestID, SourID );
			}
			
		}
		else if ( Application.loadedLevelName == "TeamManage" ||
			      Application.loadedLevelName == "PVETeamManage" ||
			      Application.loadedLevelName == "Match" )
		{
			/* List안에 해당되는 객체 찾아서 LightOn. */
			GameObject playerManager = GameObject.Find( "PlayerList_Slider/Grid" );
			GameObject object1 = null;
			GameObject object2 = null;
			
			GlobalFormationObject globalObject = null;
			
			Action<GameObject> switchProcess = null;
			for( int iChild = 0 ; iChild < playerManager.transform.childCount ; ++iChild)
			{
				Transform ChildObject = playerManager.transform.GetChild(iChild);


				SquadListInfo squadListInfo = ChildObject.GetComponent<SquadListInfo>();
				
				if( squadListInfo == null )
					continue;
				
				if( squadListInfo.playerInfo.nPlayerSrl == DestID)
				{
					squadListInfo.SetListPanleLightOn();
					object1 = ChildObject.gameObject;
					// The formation object comes from the target row; the swap animation uses it
					// to move the matching formation markers as well.
					globalObject = squadListInfo.GlobalObject;
					switchProcess = squadListInfo.OnSwitchProcessStart;
					continue;
				}
				else if( squadListInfo.playerInfo.nPlayerSrl == SourID )
				{
					squadListInfo.SetListPanleLightOn();
					object2 = ChildObject.gameObject;
					continue;
				}
			}
			
		
			
			if ( object1 != null && object2 != null )
			{
				gameObject.SetActive(false);

				MonoSingleton<Squad_SwitchAnimation>.UniqueInstance.SetData( object1, object2, switchProcess, globalObject.gameObject, DestID, SourID );
			}
			
		}
		
		this.gameObject.SetActive(false);
	}
	
	

	// 포지션 리스트 만들기. 
	public void AddPlayer(int iIndex, PlayerInfo pi)
	{
		// A null player is logged and skipped. Positions ordered before RES in the Position enum
		// count as starters; RES and every position after it go to the row list.
		if (pi == null){
			Debug.Log("SquadSelectPosition PlayerInfo is NULL!");
			return;
		}
		
		//베스트일레븐 만들기.
		if (pi.Position < Position.RES ){
			AddBestEleven(iIndex, pi);
		}
		//볜동 멤버 만들기.
		else{
			AddSubstitute(iIndex, pi, "PlayerPosition");
		}
	}
	
	//베스트일레븐
	public void AddBestEleven(int iIndex, PlayerInfo pi)
	{
		// Creates a starter marker under the panel named AlignCenterPanel, found by name in the
		// scene. The marker is named PlayerPosition plus the index padded to three digits, so
		// index 7 gives PlayerPosition007.
		GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/SelectPosition/BestEleven_Prefab"));

		GameObject parent = GameObject.Find("AlignCenterPanel").gameObject;
		
		UIPanel parentUIPanel = parent.GetComponent<UIPanel>();
		obj.transform.parent = parentUIPanel.transform;
		obj.transform.localScale = new Vector3(1, 1, 1);
		
		obj.name = "PlayerPosition" + iIndex.ToString("D3");

		SquadChangePosition _changePosition = obj.transform.GetComponent<SquadChangePosition>();
		_changePosition.pInfo = pi;
		_changePosition.labelPlayerName.text = UtilObject.UniqueInstance.CheckFormationNameLength(pi);

		String strSpriteName;
		String strHoverName;
		String strPressedName;
	
		// Colours follow the line of play: defenders are green, midfielders blue, forwards red,
		// the goalkeeper yellow, and any other position blue.
		switch (pi.Position)
		{
		case Position.LB:
		case Position.LCB:
		case Position.CB:
		case Position.RCB:
		case Position.RB:
		case Position.RES:
			strSpriteName = "Team_formation_green";
			strHoverName = "Team_formation_green_over";
			strPressedName = "Team_formation_green_down";
			break;
		case Position.LDM:
		case Position.LCDM:
		case Position.CDM:
		case Position.RCDM:
		case Position.RDM:
		case Position.LM:
		case Position.LCM:
		case Position.CM:
		case Position.RCM:
		case Position.RM:
		case Position.LAM:
		case Position.LCAM:
		case Position.CAM:
		case Position.RCAM:
		case Position.RAM:
			strSpriteName = "Team_formation_blue";
			strHoverName = "Team_formation_blue_over";
			strPressedName = "Team_formation_blue_down";
			break;
		case Position.LS:
		case Position.ST:
		case Position.RS:
			strSpriteName = "Team_formation_red";
			strHoverName = "Team_formation_red_over";
			strPressedName = "Team_formation_red_down";
			break;
		case Position.GK:
			strSpriteName = "Team_formation_yellow";
			strHoverName = "Team_formation_yellow_over";
			strPressedName = "Team_formation_yellow_down";
			break;
		default:
			strSpriteName = "Team_formation_blue";
			strHoverName = "Team_formation_blue_over";
			strPressedName = "Team_formation_blue_down";
			break;
		}

		FieldPositionData fieldPosData;
		bool result = PlayerFieldPosition.dictSelectPosition.TryGetValue( pi.Position, out fieldPosData );
		
		// Without layout data the method returns before placing, colouring or listing the marker,
		// so the instantiated object keeps only its player name.
		if( result == false )
		{
			Debug.Log( "PlayerFieldPosition.UniqueInstance.dictFieldPosition.TryGetValue," + pi.Position );
			return;
		}

		_changePosition.labelPosName.text = fieldPosData.PositionName;
		
		// The layout vector sets the marker's local x and y on the field; z is forced to 0.
		obj.transform.localPosition = new Vector3( fieldPosData.PositionVec.x, fieldPosData.PositionVec.y, 0 );
		
		Debug.Log( "POSDATA :          "+fieldPosData.PositionVec.x+"   ,    "+fieldPosData.PositionVec.y+" " );
		
		_changePosition.imgButton.normalSprite = strSpriteName;
		_changePosition.imgButton.hoverSprite = strHoverName;
		_changePosition.imgButton.pressedSprite = strPressedName;
		_changePosition.spriteBackground.spriteName = strSpriteName;


		// The player being moved is drawn at half alpha with one sprite for every button state,
		// and its button is disabled.
		if (SourID == pi.nPlayerSrl)
		{
			_changePosition.labelPlayerName.alpha = 0.5f;
			_changePosition.labelPosName.alpha = 0.5f;
			_changePosition.spriteBackground.alpha = 0.5f;

			_changePosition.imgButton.normalSprite = strSpriteName;
			_changePosition.imgButton.hoverSprite = strSpriteName;
			_changePosition.imgButton.pressedSprite = strSpriteName;
			_changePosition.imgButton.enabled = false;
			goSour = obj;
		}
		
		m_lPlayerListObject.Add( obj );
	}
	
	/// <summary>
	/// Adds a section header under the object named SubGrid at the current row offset, then
	/// switches AddState, takes up one row and re-lays SubGrid through its UIGrid. For example,
	/// with iStituteCount 2 the header sits 42 units below SubGrid's local y.
	/// </summary>
	public void AddTitle( string titleName, string labelName, ADDSTATE addState )
	{
		GameObject obj;
		
		obj = (GameObject)Instantiate(Resources.Load("Prefabs/SelectPosition/SubStituteTitle_Prefab"));
		
		GameObject parent = GameObject.Find("SubGrid").gameObject;
		obj.transform.parent = parent.transform;
		obj.name = titleName;
		obj.transform.localScale = new Vector3( 1f, 1f, 1f );
		Vector3 parentPosition = parent.transform.localPosition;
		obj.transform.localPosition = new Vector3( parentPosition.x, parentPosition.y - (iStituteCount * 21f) , 0f);		//offset							

		//타이틀 스프라이트 기본값 오버랩
		GameObject objectDefault = obj.transform.FindChild("Sprite_SubBackground").gameObject;
		UISprite uiSprite_Default = objectDefault.GetComponent<UISprite>();
		uiSprite_Default.spriteName = "Team_formation_bg2";
		
		//타이틀 라벨 기본값 오버랩
		GameObject objectTitle = obj.transform.FindChild("Label_SubTitle").gameObject;
		UILabel uiLable_Title= objectTitle.GetComponent<UILabel>();
		uiLable_Title.text = labelName;
		
		
	
		AddState = addState;
		iStituteCount++;		//offset
		
		UIGrid parentUIGrid = parent.GetComponent<UIGrid>();
		parentUIGrid.Reposition();
	}
	
	/// <summary>
	/// Adds one row under parentObject. Section titles are inserted as needed: the first call in
	/// ADD_FIRST adds the substitute title, and the first RES player met in ADD_STITUTE adds the
	/// reserve title. Each title switches AddState, so each appears once per build.
	/// </summary>
	public void AddSubstitute(int iIndex, PlayerInfo pi, string goName)
	{
		if( AddState == ADDSTATE.ADD_FIRST )
		{
			AddTitle("StituteTitle", StringTable.Get( 31007 ), ADDSTATE.ADD_STITUTE);
		}
		else if( AddState == ADDSTATE.ADD_STITUTE && pi.Position == Position.RES)
		{
			AddTitle("ReserveTitle", StringTable.Get( 31008 ), ADDSTATE.ADD_RESERVE);
		}

		GameObject obj;

		obj = (GameObject)Instantiate(Resources.Load("Prefabs/SelectPosition/Substitute_Prefab"));
	
		obj.transform.parent = parentObject.transform;
		// The name is goName plus a three-digit index, for example FriendPlayer012.
		obj.name = goName + iIndex.ToString("D3");
		obj.transform.localScale = new Vector3( 1f, 1f, 1f );

		Vector3 parentPosition = parentObject.transform.localPosition;
		// x is fixed at -1 rather than taken from parentObject; y steps down 21 units for each row
		// already added.
		obj.transform.localPosition = new Vector3( -1f, parentPosition.y - (iStituteCount * 21f) , 0f);		//offset

		SquadChangePosition _changePosition = obj.GetComponent<SquadChangePosition>();

		// Only rows created with the exact name FriendPlayer are marked as friend slots.
		if(goName.CompareTo("FriendPlayer") == 0){
			_changePosition.isFRSlot = true;
		}else{
			_changePosition.isFRSlot = false;
		}
		_changePosition.pInfo = pi;
		_changePosition.labelPlayerName.text = pi.caConstAttr.sLastName;
		
		FieldPositionData fieldPosData;
		bool result = PlayerFieldPosition.dictSelectPosition.TryGetValue(pi.Position, out fieldPosData);

		// On a missing layout entry the row stays in place with its name set but no sprites, and
		// neither iStituteCount nor the row list is updated.
		if( result == false )
		{
			Debug.Log( "PlayerFieldPosition.UniqueInstance.dictFieldPosition.TryGetValue," + pi.Position );
			return;
		}
		
		//친선 플레이어는 FR 이라고 적어줌.
		if(AddState == ADDSTATE.ADD_FRIEND)
		{
			_changePosition.labelPosName.text = "FR";
		}else{
			_changePosition.labelPosName.text = fieldPosData.PositionName;
		}

		String strSpriteName = null;
		String strHoverName = null;
		String strPressedName = null;
		
		// By now AddState can only be ADD_STITUTE, ADD_RESERVE or ADD_FRIEND, because the title
		// above replaced ADD_FIRST. One of these branches therefore always sets the sprites.
		if(AddState == ADDSTATE.ADD_STITUTE ){
			strSpriteName = "Substitute_bt";
			strHoverName = "Substitute_bt_over";
			strPressedName = "Substitute_bt_down";
		}else if(AddState == ADDSTATE.ADD_RESERVE ){
			strSpriteName = "Reserve_bt";
			strHoverName = "Reserve_bt_over";
			strPressedName = "Reserve_bt_down";
		}else if(AddState == ADDSTATE.ADD_FRIEND ){
			strSpriteName = "Substitute_bt";
			strHoverName = "Substitute_bt_over";
			strPressedName = "Substitute_bt_down";
		}
		
		
		_changePosition.imgButton.normalSprite = strSpriteName;
		_changePosition.imgButton.hoverSprite = strHoverName;
		_changePosition.imgButton.pressedSprite = strPressedName;
		_changePosition.spriteBackground.spriteName = strSpriteName;

		// Counting only after the row is placed puts the next row 21 units lower.
		iStituteCount++;


		if (SourID == pi.nPlayerSrl)
		{
			goSour = obj;

			_changePosition.imgButton.normalSprite = strSpriteName;
			_changePosition.imgButton.hoverSprite = strSpriteName;
			_changePosition.imgButton.pressedSprite = strSpriteName;
			_changePosition.labelPlayerName.alpha = 0.5f;
			_changePosition.labelPosName.alpha = 0.5f;
			_changePosition.spriteBackground.alpha = 0.5f;
			_changePosition.imgButton.enabled = false;
		}
		

		
		m_lPlayerListObject.Add( obj );
	}

	/// <summary>
	/// Validates a swap of the SourID and DestID players before closing the panel. Any refusal
	/// returns with the panel still open, and a player paired with itself is ignored.
	/// </summary>
	public void UpdatePosition(GameObject goDestObj)
	{
		if (DestID == SourID)
		{
			Debug.Log ("SAME DATA RETURN");
			return;
		}
		
		PlayerInfo srcInfo = tempTeam.GetPlayerBySrl( SourID );
		PlayerInfo destInfo = tempTeam.GetPlayerBySrl( DestID );
		
		// In the match scene the strategy panel can veto a change between the two players.
		if( Application.loadedLevelName == "Match" )
		{
			MatchStrategyMgr matchStrategyMgr = GameObject.Find( "1_Panel_Strategy" ).GetComponent<MatchStrategyMgr>();

			if( matchStrategyMgr.IsChangable( srcInfo , destInfo) == false )
			{
				return;
			}
		}

		UserInfo uiUserInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
		TeamInfo ti = Singleton<UserManager>.UniqueInstance.TeamInfo;
		
		// The current formation, chosen by the user's formation number, has the final say on
		// whether the pair may be swapped.
		if ( ti.m_aFormation [ uiUserInfo.nCurrentFormationNum ].SwapPlayerCheck ( srcInfo.nPlayerSrl , destInfo.nPlayerSrl ) == false )
			return;
		
		CloseSelectPosition(DestID, SourID);
	}
}
