/*
 * Builds and maintains the scrolling squad player list. Reset rebuilds the grid from scratch: it
 * takes the list from SetPlayerList, sorts it, and adds one row per player through AddPlayer, with
 * a delimiter row ahead of each group; it then appends the slot extend item. ResetObject refreshes
 * existing rows in place, ResetPosition swaps or redraws rows after a formation change, and
 * UpdateUIAddPlayer appends a single row. Rows are tracked both in a serial-keyed dictionary and
 * in an insertion-ordered list, and each of these paths ends by updating the save/cancel button
 * visibility.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SquadPlayer_UI_Controller : MonoBehaviour {
	
	/// <summary>
	/// Maps each serial to its row object. A duplicate serial keeps its first row here, while the
	/// list below still gets the extra row. ResetPosition swaps values so that each serial maps to
	/// the row now showing that player.
	/// </summary>
	protected Dictionary<long, GameObject>			m_mPlayerListObject = new Dictionary<long, GameObject>();
	protected List<GameObject>						m_lPlayerListObject = new List<GameObject>();
	
	public F1GridHelper SquadPlayerListGrid;
	
	public UIPanel SquadPlayersSliderPanel;
	
	public GameObject SaveCancelObject;
	
	/// <summary>
	/// Set once a group's delimiter has been inserted, so AddPlayer adds at most one per group.
	/// Reset clears both flags before rebuilding.
	/// </summary>
	protected bool bFirstDelimeter = false;
	protected bool bResDelimeter = false;
	
	// 오토 섭 True 상태 일 때, UI요소 Disable 작업
    public GameObject AutosubCantMovePanelObject;
	
	public UISprite AutosubButtonBack;
	
	public GameObject objectSwitchPositionBackground;
	
	// Use this for initialization
	void Start () {
		// grid setting
		UIGrid grid = SquadPlayerListGrid.GetComponent< UIGrid >();
		
		if( grid != null )
		{
			// A sorted grid orders its children by name, which is why rows, delimiters and the
			// extend item are given prefixed names.
			grid.sorted = true;
			
			UIPanel uiPanel = grid.transform.parent.GetComponent< UIPanel >();
			
			if( uiPanel != null )
			{
				uiPanel.widgetsAreStatic = false;
			}
		}
				
		Reset();
	}
	
	public void CheckAutosubCantMove(bool bIsOn)
	{      
		if( AutosubCantMovePanelObject != null && AutosubButtonBack != null)
		{            
			// The blocking panel can be shown only while the autosub button back shows the
			// selected sprite. Any other sprite hides it, whatever bIsOn is.
			if (AutosubButtonBack.spriteName == "formation tap-select")
			{
				if (bIsOn)
				{
					AutosubCantMovePanelObject.SetActive(true);
				}
				else
				{
					AutosubCantMovePanelObject.SetActive(false);
				}
			}
			else
			{
				AutosubCantMovePanelObject.SetActive(false);
			}			
		}
	}
	
	// On/Off시에, UI Drag차단(드래그 시작 안되게)
	public void OnSetOnDragComponent(bool bIsOn)
	{
        for(int i=0; i< SquadPlayerListGrid.transform.childCount; i++)
		{
			UIDragPanelContents uidrag = SquadPlayerListGrid.transform.GetChild(i).GetComponent<UIDragPanelContents>();
			
			if( uidrag)
			{
				uidrag.enabled = bIsOn;
				
				if(bIsOn)
				{
					if ( dragPanel )
					{
						dragPanel.mPressed = false;
					}
				}
			}
		}
	}

	public UIDraggablePanel dragPanel;
	
	public virtual void Reset()
	{
		CheckExitTour();
		
		// Player List 초기화
		bFirstDelimeter = false;
		bResDelimeter = false;
		
		List< PlayerInfo > _lPlayerList = null;
		
		SetPlayerList( ref _lPlayerList );
		
		// With the base SetPlayerList this is TeamInfo's own list object, so the sort reorders
		// that list in place using PlayerInfo's own comparison.
		_lPlayerList.Sort();
		
		// Grid 비우기
		SquadPlayerListGrid.RemoveChild();
		
		m_mPlayerListObject.Clear();
		m_lPlayerListObject.Clear();
		
		for( byte i = 0; i < _lPlayerList.Count; ++i )
		{
			AddPlayer( _lPlayerList[ i ] );
		}

		// Added after all the players. Its "999" name prefix makes the sorted grid place it after
		// the two-digit position-numbered rows.
		InsertSlotExtendItem();

		// Grid 정렬
		SquadPlayerListGrid.Reposition();
		
		SetSaveCancel();
	}
	
	protected virtual void CheckExitTour()
	{
		if( Application.loadedLevelName == "TeamManage" )
		{
			Singleton<UserManager>.UniqueInstance.PveInfo.ExitTour();
		}
	}
	
	protected virtual void InsertSlotExtendItem()
	{
		if( Application.loadedLevelName == "TeamManage" && Singleton<UserManager>.UniqueInstance.TeamInfo.CanExtendPlayerSlot() )
		{
			Object resSlotPrefab = Resources.Load( "Prefabs/SquadPlayerSlotExtendItem" );
			
			GameObject item = (GameObject) Instantiate( resSlotPrefab, Vector3.zero, Quaternion.identity );
			
			item.transform.parent = SquadPlayerListGrid.transform;
			
			item.name = "999SquadPlayerSlotExtendItem";
			
			item.transform.localScale = Vector3.one;
			item.transform.localPosition = Vector3.zero;
		}
	}
	
	protected virtual void SetPlayerList( ref List< PlayerInfo > _lPlayerList )
	{
		_lPlayerList = Singleton<UserManager>.UniqueInstance.TeamInfo.m_lPlayerList;
	}
	
	
	// 선수 순서 바뀌지 않고 스탯 바뀌는 등의 작은 변화에 사용한다.
	public virtual void ResetObject()
	{
		F1Logger.Logger.Log( "[SquadPlayer_UI_Controller::ResetObject] start." );
		
		List< PlayerInfo > _lPlayerList = null;
		
		SetPlayerList( ref _lPlayerList );
		
		// Rows are matched to the fresh list by serial. A matched row is redrawn with the new
		// data; an unmatched row is destroyed and dropped from both collections.
		for( int i = 0; i < m_lPlayerListObject.Count; ++i )
		{
			SquadPlayerDataSetter _setter = m_lPlayerListObject[ i ].GetComponent< SquadPlayerDataSetter >();
			
			bool bExistPlayer = false;
			
			for( int j = 0; j < _lPlayerList.Count; ++j )
			{
				if( _setter.pInfo.nPlayerSrl == _lPlayerList[ j ].nPlayerSrl )
				{
					bExistPlayer = true;
					
					_setter.UpdateUI( _lPlayerList[ j ] );
					
					break;
				}
			}
			
			if( ! bExistPlayer )
			{
				// 선수가 없어진 게 문제다.
				Destroy( m_lPlayerListObject[ i ] );
				// The list entry and the serial map entry are removed.
				m_mPlayerListObject.Remove( _setter.pInfo.nPlayerSrl );
				m_lPlayerListObject.RemoveAt( i );
				// RemoveAt shifts the next row into slot i, so the index steps back to visit that
				// row.
				--i;
			}
		}
		
		// Destroy takes effect only at the end of the frame, so repositioning waits until then and
		// lays out the grid without the removed rows.
		StartCoroutine(_LateReposition());
	}
	
	IEnumerator _LateReposition()
	{
		yield return new WaitForEndOfFrame();
		SquadPlayerListGrid.Reposition();
	}
	
	public virtual void ResetPosition( long nFromPlayerSrl = 0, long nToPlayerSrl = 0 )
	{
		// 몇 대 몇 포메이션이 변경되었는가?		
		if( m_mPlayerListObject.ContainsKey( nFromPlayerSrl ) == true && m_mPlayerListObject.ContainsKey( nToPlayerSrl ) == true )
		{		
			GameObject _objFrom = m_mPlayerListObject[ nFromPlayerSrl ];
			SquadPlayerDataSetter _from = _objFrom.GetComponent< SquadPlayerDataSetter >();
			
			GameObject _objTo = m_mPlayerListObject[ nToPlayerSrl ];
			SquadPlayerDataSetter _to = _objTo.GetComponent< SquadPlayerDataSetter >();
			
			// from <=> to
			PlayerInfo _pInfo = _from.pInfo;
			// The old info is saved first because UpdateUI replaces _from.pInfo. Example: when
			// rows A and B swap contents, the map then sends B's serial to A's object and A's
			// serial to B's object.
			_from.UpdateUI( _to.pInfo );
			_to.UpdateUI( _pInfo );
			
			// 딕셔너리 반대로 설정
			m_mPlayerListObject[ nToPlayerSrl ] = _objFrom;
			m_mPlayerListObject[ nFromPlayerSrl ] = _objTo;
		}
		// 풀 포메이션
		else if( m_mPlayerListObject.ContainsKey( nFromPlayerSrl ) == true )
		{
			GameObject _objFrom = m_mPlayerListObject[ nFromPlayerSrl ];
			SquadPlayerDataSetter _from = _objFrom.GetComponent< SquadPlayerDataSetter >();
			
			_from.UpdateUI( _from.pInfo );
			
			_objFrom.transform.GetComponent<SquadListInfo>().TurnOnFromFormation(false);
		}
		else if( m_mPlayerListObject.ContainsKey( nToPlayerSrl ) == true)
		{
			GameObject _objTo = m_mPlayerListObject[ nToPlayerSrl ];
			SquadPlayerDataSetter _to = _objTo.GetComponent< SquadPlayerDataSetter >();
			_to.UpdateUI( _to.pInfo );
		}

		objectSwitchPositionBackground.SetActive(false);
		
		StartCoroutine(_LateReposition());
		
		SetSaveCancel();
	}
	
	public virtual void SetSaveCancel()
	{
		if( SaveCancelObject != null )
		{
			// The button is shown only while IsEqualTotalData reports that the team data differs.
			if( ! Singleton<UserManager>.UniqueInstance.TeamInfo.IsEqualTotalData() )
			{
				SaveCancelObject.SetActive( true );
			}
			else
			{
				SaveCancelObject.SetActive( false );
			}
		}
	}
	
	protected virtual void InsertDelimeter(string strDelimeterText, int ListIndex)
	{
		if( Application.loadedLevelName == "Match" )
		{
			return;
		}
		
		// Delimeter 생성
		GameObject newDelimeter = (GameObject)Instantiate(Resources.Load("Prefabs/SquadPlayerDelimeter_Prefab"));
		newDelimeter.transform.parent = SquadPlayerListGrid.transform;
		newDelimeter.transform.localPosition = Vector3.zero;
		// Delimiter names sort by group. Index 0 gives "00_1_Delimeter", which falls after
		// "00_0_Friend" and before the "00_2_..." player rows. The RES delimiter uses the RES
		// position number in the same way.
		newDelimeter.name = string.Format("{0:D2}_1_Delimeter", ListIndex);
		
		GameObject sbDelimeterTextLabel = newDelimeter.transform.Find("Label_DelimeterText").gameObject;
		UILabel lbDelimeterText = sbDelimeterTextLabel.GetComponent<UILabel>();
		lbDelimeterText.text = strDelimeterText;
		
		newDelimeter.transform.localScale = Vector3.one;
	}
	
	// 선수 한 명 추가
	public void UpdateUIAddPlayer( long _nPlayerSrl )
	{
		PlayerInfo pInfo = Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl( _nPlayerSrl );
		
		if( pInfo != null )
		{
			AddPlayer( pInfo );
			SquadPlayerListGrid.Reposition();
			SetSaveCancel();
		}
	}
	
	public void AddPlayer(PlayerInfo pi)
	{
		// 프리팹 셋업
		if( pi == null )
		{
			Debug.Log("SquadPlayer_UI_Controller PlayerInfo is NULL!");
			return;
		}
		
		Debug.Log( string.Format( "[SquadPlayer_UI_Controller::AddPlayer] pi.nPlayerSrl[{0}] name[{1}]", pi.nPlayerSrl, Util.GetPlayerFullName(pi.nPlayerID) ) );
		
		// Stamina outside the range 0 to 100 is reset to 0 on the PlayerInfo itself, not just on
		// the row.
		if( pi.nStamina < 0 || pi.nStamina > 100 )
		{
			Debug.LogWarning("SquadPlayer_UI_Controller -> AddPlayer : Invalid Stamina(" + pi.nStamina + ")");
			// 비정상 데이터 아아이템 한번 받으면 스테미너가 101이 넘어가서 강제로 0으로 세팅 하는 부분 있음.
			pi.nStamina = 0;
		}
		
		// 리스트 첫 세팅시에만 구분선 입력해준다.
		if( pi.IsFriendStar == false && (int)pi.Position < (int)Position.RES && bFirstDelimeter == false)
		{
			InsertDelimeter(Singleton<StringTable>.UniqueInstance.GetString(30048), 0);
			bFirstDelimeter = true;
		}		
		else if( pi.IsFriendStar == false && (int)pi.Position >= (int)Position.RES && bResDelimeter == false)
		{
			InsertDelimeter(Singleton<StringTable>.UniqueInstance.GetString(30049), (int)Position.RES);
			bResDelimeter = true;
		}

		Object resPlayerPrefab = null;
		SetPlayerPrefab( ref resPlayerPrefab );
		GameObject playerData = (GameObject)Instantiate(resPlayerPrefab);
		
		playerData.transform.parent = SquadPlayerListGrid.transform;
		playerData.transform.localPosition = Vector3.zero;
		playerData.transform.localScale 	= Vector3.one;
		
		SquadPlayerDataSetter dataSetter = playerData.GetComponent< SquadPlayerDataSetter >();
		
		SquadListInfo squadListInfo = playerData.GetComponent< SquadListInfo >();
		
		// UI 셋업
		dataSetter.UpdateUI(pi);
		
		squadListInfo.isFriendsSlot = pi.IsFriendStar;
			
		// Only the user's star player pushes its data to the hint graph when added.
		if( Singleton< UserManager >.UniqueInstance.UserInfo.nStarPlayerSrl == pi.nPlayerSrl )
		{
			dataSetter.UpdateRightData();
		}
		
		// A duplicate serial is not added to the map again, which avoids the exception
		// Dictionary.Add would throw.
		if( ! m_mPlayerListObject.ContainsKey( pi.nPlayerSrl ) )
		{
			m_mPlayerListObject.Add( pi.nPlayerSrl, playerData );
		}
		
		m_lPlayerListObject.Add( playerData );
	}
	
	protected virtual void SetPlayerPrefab( ref Object _prefab )
	{
		// The city select state uses the PVE row prefab; any other state uses the normal one.
		if( Singleton<UserManager>.UniqueInstance.PveInfo.State == StateStageSelect.STATE_CITYSELECT )
		{
			_prefab = Resources.Load("Prefabs/PVESquadPlayer_Prefab");	
		}
		else
		{
			_prefab = Resources.Load("Prefabs/SquadPlayer_Prefab");
		}
	}

	//Set formation's player's light
	public void SwitchPlayerLight(PlayerFormationClickLightMessage Data)
	{
		// Stops at the first child whose serial matches. Children without a SquadListInfo are
		// skipped.
		for (int childCount = 0; childCount < SquadPlayerListGrid.transform.childCount; childCount++)
		{
			SquadListInfo squad;
			squad = SquadPlayerListGrid.transform.GetChild(childCount).GetComponent<SquadListInfo>();
			
			if (squad != null)
			{
				if (squad.playerInfo.nPlayerSrl == Data.nPlayerSrl)
				{
					squad.TurnOnFromFormation(Data.bOn);
					break;
				}
			}
		}
	}
}
