/*
 * Lists the team's players whose position value is 33 or above so that they can be released.
 * InitItem clears the grid and builds one ReleasePlayerPopupItem per player, sorted by preferred
 * position. When an item releases its player and destroys itself, it calls Refresh, and Update
 * re-lays the grid on the next frame.
 */
using UnityEngine;
using System.Collections.Generic;
using NetworkModule;

public class ReleasePlayerPopup : MonoBehaviour
{
	[SerializeField]
	UIGrid				grid;
	
	[SerializeField]
	UIDraggablePanel	panel;
	
	bool				bNeedToReposition = false;
		
	void Start()
	{
		InitItem();
	}
	
	public void InitItem()
	{
		for( int i = 0; i < grid.transform.childCount; ++i )
		{
			GameObject.DestroyObject( grid.transform.GetChild( i ).gameObject );
		}
		// Destroyed children stay attached until the end of the frame, so they are detached now to
		// keep them out of grid.Reposition below.
		grid.transform.DetachChildren();
		panel.transform.localPosition = new Vector3( 0f, 0f, -1f );
		
		List<PlayerInfo> playerInfos = new List<PlayerInfo>();
		
		foreach( PlayerInfo playerInfo in Singleton<UserManager>.UniqueInstance.TeamInfo.m_lPlayerList )
		{
			// Only players with a position value of 33 or above are listed; other positions are
			// not shown.
			if( (int)playerInfo.Position >= 33 )
			{
				playerInfos.Add( playerInfo );
			}
		}
		
		// Sort
		playerInfos.Sort( PlayerInfo.SortByPreferPosition );
		
		int nCount = 0;
		foreach( PlayerInfo playerInfo in playerInfos )
		{
			GameObject item = Instantiate( Resources.Load( "Prefabs/ReleasePopup/MoReleasePlayerPopupItem" ) ) as GameObject;
			item.transform.parent = grid.transform;
			item.transform.localPosition = Vector3.zero;
			item.transform.localScale = Vector3.one;
			item.GetComponent<ReleasePlayerPopupItem>().SetData( playerInfo );
			// Zero-padded names keep the sorted order when objects are compared by name:
			// 00_player, 01_player, and so on up to 99.
			item.name = string.Format( "{0:00}_player", nCount );
			
			++nCount;
		}
		
		grid.Reposition();
		panel.repositionClipping = true;
	}
	
	void Update()
	{
		// Deferred to Update because the released item's Destroy takes effect only after the
		// current frame, when it is gone from the grid.
		if( bNeedToReposition )
		{
			grid.Reposition();
			bNeedToReposition = false;
		}
	}
	
	void OnClickOk()
	{
		Destroy ( gameObject );
	}
	
	public void Refresh()
	{
		bNeedToReposition = true;
	}
}
