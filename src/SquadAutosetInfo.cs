/*
 * One slot of the auto-substitution board. SquadAutosubController calls Init, sets iSlot and
 * playerInfo, and UpadatePlayerInfo redraws the name, number and background. An empty slot uses
 * the squad atlas and panel alpha 0, and a filled one uses the main atlas and alpha 1. Drops from
 * the player list or from another slot come in through OnMoveFrom and OnSetDragData, which write
 * serials and slot numbers into the current formation's autosub arrays in TeamInfo. Clicking the
 * slot clears it. After each change, the save/cancel object is shown only while IsEqualTotalData
 * returns false.
 */
using UnityEngine;

public class SquadAutosetInfo : MonoBehaviour {
	
	public UIPanel PanelCursorFormation;
	public SquadFunction SquadFunctionObject;
	public GameObject goCursorFormation;
	public UIPanel MyPanel;
	public DragTempitem tempDragItemData;
	public PlayerInfo playerInfo;

	public UILabel labelFormationName;
	public UILabel labelFormationNumber;
	public UISprite spriteFormationBackground;

	public SquadAutosubController formationMgr;
	
	/// <summary>
	/// Index of this slot's entry in the formation's autosub arrays, used by OnSetDragData when
	/// swapping; -1 until SetAlphaPosition assigns it.
	/// </summary>
	public int iListNum = -1;
	
	/// <summary>
	/// Board slot number set by InitObject from the slot's index in FormationObject; it is matched
	/// against the stored m_anAutosubPlayerPos values.
	/// </summary>
	public int iSlot;
	public bool bSelect;
	public int iDragState;

	private UIAtlas MainAtlas;
	private UIAtlas SquadAtlas;

	/// <summary>
	/// Background scale used when a player is shown (MainScaleVec) versus when the slot is empty
	/// (SquadScaleVec).
	/// </summary>
	private Vector3 MainScaleVec = new Vector3(28, 33, 1);
	private Vector3 SquadScaleVec = new Vector3(28,28,1);
	
	public GlobalFormationObject GlobalObject;

	public GameObject SaveCancelObject;
	
	/// <summary>
	/// Shows or hides the shared drag cursor panel by setting its alpha to 1 or 0.
	/// </summary>
	public void Switch(bool bOn)
	{
		if(bOn)
		{
			PanelCursorFormation.alpha = 1.0f;
		}
		else
		{
			PanelCursorFormation.alpha = 0.0f;
		}
	}

	public void OnBackLightOn()
	{
		spriteFormationBackground.spriteName = "formation_A_formation slot_select";
		spriteFormationBackground.MakePixelPerfect();
	}
	
	public void OnBackLightOff()
	{
		spriteFormationBackground.spriteName = "formation_A_formation slot";
		spriteFormationBackground.MakePixelPerfect();
	}
	
	public void OnTriggerEnter(Collider other)
	{
		// Highlights only while a player whose position is in the SUB1 to SUB7 range is being dragged.
		if(tempDragItemData.PlayerPos < Position.SUB1 || tempDragItemData.PlayerPos > Position.SUB7)
			return;
		
		spriteFormationBackground.spriteName = "formation_A_formation slot_select";
		spriteFormationBackground.MakePixelPerfect();
	}

	/// <summary>
	/// Mirrors OnTriggerEnter: the normal sprite is restored only while the dragged player is in
	/// the SUB1 to SUB7 range, so drags of other players leave the slot as it is.
	/// </summary>
	public void OnTriggerExit(Collider other)
	{
		if(tempDragItemData.PlayerPos < Position.SUB1 || tempDragItemData.PlayerPos > Position.SUB7)
			return;
		
		spriteFormationBackground.spriteName = "formation_A_formation slot";
		spriteFormationBackground.MakePixelPerfect();
	}

	/// <summary>
	/// Looks up Panel_Formation, tempFormation and Squad by name, so those objects must exist in
	/// the scene when this runs.
	/// </summary>
	public void Init(PlayerInfo pInfo)
	{
		GlobalObject = GameObject.Find ("Panel_Formation").GetComponent<GlobalFormationObject> ();
		MainAtlas = GlobalObject.MainAtlas;

		playerInfo = pInfo;
		goCursorFormation = GameObject.Find("tempFormation").gameObject;
		
		// Initialize Comp
		PanelCursorFormation = goCursorFormation.GetComponent<UIPanel>();
		SquadFunctionObject = GameObject.Find("Squad").GetComponent<SquadFunction>();
		MyPanel = gameObject.GetComponent<UIPanel>();
		tempDragItemData = goCursorFormation.GetComponent<DragTempitem>();
		
		formationMgr = GlobalObject.Panel_FormationSlot.GetComponent<SquadAutosubController>();

		labelFormationName = gameObject.transform.Find("Label_FormationPositionName").GetComponent<UILabel>();
		labelFormationNumber = gameObject.transform.Find("Label_FormationPositionNumber").GetComponent<UILabel>();
		spriteFormationBackground = gameObject.transform.Find("Sprite_FormationPositionBackground").GetComponent<UISprite>();

		spriteFormationBackground.transform.localScale = SquadScaleVec;

		// SquadAtlas is taken from the sprite only the first time, so later switches of the sprite
		// to MainAtlas do not replace the remembered empty-slot atlas.
		if (SquadAtlas == null) SquadAtlas = spriteFormationBackground.atlas;

		if (playerInfo == null) 
		{
			spriteFormationBackground.atlas = SquadAtlas;
		}
		else 
		{
			spriteFormationBackground.atlas = MainAtlas;
		}
		spriteFormationBackground.spriteName = "formation_A_formation slot";
		spriteFormationBackground.MakePixelPerfect();
	}
	
	public void ClearSlot()
	{
		if(playerInfo != null)
		{
			UserInfo MyUserData = UserManager.UniqueInstance.UserInfo;
			TeamInfo TeamData = UserManager.UniqueInstance.TeamInfo;
			
			// Zeroes the serial of the first autosub entry whose stored slot equals this slot;
			// that entry's stored position is left as it is.
			for(int i = 0; i < TeamData.m_aFormation[MyUserData.nCurrentFormationNum].m_anAutosubPlayerPos.Length; i++)
			{
				if(TeamData.m_aFormation[MyUserData.nCurrentFormationNum].m_anAutosubPlayerPos[i] == iSlot)
				{
					TeamData.m_aFormation[MyUserData.nCurrentFormationNum].m_anAutosubPlayerSrl[i] = 0;
					break;
				}
			}
			
			// playerInfo must be null before UpadatePlayerInfo so the empty look is drawn;
			// formationMgr.Reset then rebuilds every slot from the team data.
			playerInfo = null;
			UpadatePlayerInfo();
			MyPanel.alpha = 1.0f;
			if (!UserManager.UniqueInstance.TeamInfo.IsEqualTotalData())
			{
				SaveCancelObject.SetActive(true);
			}
			else
			{
				SaveCancelObject.SetActive(false);
			}
			formationMgr.Reset();
		}		
	}

	/// <summary>
	/// Clicking a filled slot removes its player; clicking an empty slot changes nothing, because
	/// ClearSlot checks playerInfo first.
	/// </summary>
	public void OnClick()
	{
		ClearSlot ();
	}
	
	public void UpadatePlayerInfo()
	{
		if(playerInfo != null)
		{
			string sName = playerInfo.caConstAttr.sLastName;
			sName = GameObject.Find ("Squad").GetComponent<SquadFunction> ().AutosubCheckNameLength (gameObject);

			labelFormationName.text = sName;
			labelFormationNumber.text = playerInfo.nJerseyNumber.ToString();
			
			string sFormationBack = null;
			// SquadFunction picks the background sprite name from the player's first preferred
			// position and returns it through the ref argument.
			SquadFunctionObject.FindFormationBackground((Position)playerInfo.caConstAttr.nPreferPosition1, ref sFormationBack);
			
			spriteFormationBackground.atlas = MainAtlas;
			spriteFormationBackground.spriteName = sFormationBack;
			spriteFormationBackground.transform.localScale = MainScaleVec;
			spriteFormationBackground.MakePixelPerfect();
		
			MyPanel.alpha = 1.0f;

			// Tooltip settings are sent as messages so any tooltip component on this object
			// receives them; DontRequireReceiver avoids an error when none is attached.
			gameObject.SendMessage("SetTooltipType", Constant.TOOLTIP_TYPE.TOOLTIP_PLAYERINFO, SendMessageOptions.DontRequireReceiver);
			gameObject.SendMessage("SetTooltipStringID", 91000115, SendMessageOptions.DontRequireReceiver);
			gameObject.SendMessage("SetTooltipData", playerInfo, SendMessageOptions.DontRequireReceiver);

		}
		else
		{
			labelFormationName.text = string.Empty;
			labelFormationNumber.text = string.Empty;
			spriteFormationBackground.atlas = SquadAtlas;
			spriteFormationBackground.spriteName = "formation_A_formation slot";
			spriteFormationBackground.transform.localScale = SquadScaleVec;
			spriteFormationBackground.MakePixelPerfect();
			MyPanel.alpha = 0.0f;

			gameObject.SendMessage("SetTooltipType", Constant.TOOLTIP_TYPE.TOOLTIP_NORMAL, SendMessageOptions.DontRequireReceiver);
			gameObject.SendMessage("SetTooltipStringID", 91000123, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// This slot is the drop target: if it holds a player, that player's serial becomes nToSrl, so
	/// a drop onto the same player is ignored in OnSetDragData.
	/// </summary>
	public void OnMoveFrom(FORMATION_DRAG_MESSAGE_OBJECT message)
	{
		if(playerInfo != null)
		{
			message.nToSrl = playerInfo.nPlayerSrl;
		}

		Debug.Log (" moveFrom from " + message.nFromSrl);
		Debug.Log (" moveFrom to " + message.nToSrl);
		
		OnSetDragData(message);
	}
	
	public void OnSetDragData(FORMATION_DRAG_MESSAGE_OBJECT Message)
	{
		// A drop is ignored if both serials match, there is no source player (serial 0), it comes
		// from anywhere other than the player list or another autosub slot, or this slot is hidden
		// (alpha 0).
		if(Message.nFromSrl == Message.nToSrl)
			return;
		
		if(Message.nFromSrl == 0 )
			return;
		
		if( Message.nFromDrag != Constant.DRAG_DROP_FROM.DRAG_DROP_FROM_PLAYER_LIST 
		   && Message.nFromDrag != Constant.DRAG_DROP_FROM.DRAG_DROP_FROM_AUTOSUB)
			return;
		
		if(GetComponent<UIPanel>().alpha == 0.0f)
			return;

		TeamInfo TeamData = UserManager.UniqueInstance.TeamInfo;		
		UserInfo MyUserData = UserManager.UniqueInstance.UserInfo;	
		PlayerInfo pInfo = TeamData.GetPlayerBySrl(Message.nFromSrl);
		
	    // Only players whose position is in the SUB1 to SUB7 range can be placed here.
	    if(pInfo.Position < Position.SUB1 || pInfo.Position > Position.SUB7)
			return;

		// If GetPlayerPosBySrl returns -1 for the dragged serial in the current formation, the
		// drop is ignored.
		int index = TeamData.m_aFormation[MyUserData.nCurrentFormationNum].GetPlayerPosBySrl(Message.nFromSrl);

		if(index == -1)
		{
			return;
		}
		
		// From the player list, the serial goes into the first autosub entry whose stored slot
		// equals iSlot. formationMgr.Reset then redraws every slot from the arrays, so the board
		// reflects only what was written there.
		if(Message.nFromDrag == Constant.DRAG_DROP_FROM.DRAG_DROP_FROM_PLAYER_LIST)
		{
			for(int i = 0; i < TeamData.m_aFormation[MyUserData.nCurrentFormationNum].m_anAutosubPlayerPos.Length; i++)
			{
				if(TeamData.m_aFormation[MyUserData.nCurrentFormationNum].m_anAutosubPlayerPos[i] == iSlot)
				{
					TeamData.m_aFormation[MyUserData.nCurrentFormationNum].m_anAutosubPlayerSrl[i] = Message.nFromSrl;
					break;
				}
			}

			playerInfo = pInfo;
			
			UpadatePlayerInfo();
			formationMgr.Reset();

			if (!UserManager.UniqueInstance.TeamInfo.IsEqualTotalData())
			{
				SaveCancelObject.SetActive(true);
			}
			else
			{
				SaveCancelObject.SetActive(false);
			}
		}
		else
		{
			// From another slot, the source slot is found by scanning the controller's slots for
			// the one showing the dragged serial, and the two entries swap. Example: dragging
			// player A from entry 2 onto this slot (entry 5), which holds B, writes B and the
			// other slot's number into entry 2, and A and this slot's number into entry 5. If this
			// slot was empty, entry 2 is zeroed.
			SquadAutosetInfo OtherInfo = null;
			SquadAutosubController AutosubController = GameObject.Find ("Panel_Autosub/Panel_FormationSlot").GetComponent<SquadAutosubController>();
			
			for(int i = 0; i < AutosubController.FormationObject.Length; i++)
			{
				SquadAutosetInfo component =  AutosubController.FormationObject[i].GetComponent<SquadAutosetInfo>();
				if(component.playerInfo != null && component.playerInfo.nPlayerSrl == Message.nFromSrl )
				{
					OtherInfo = component;
					break;
				}
			}
			
			if(playerInfo == null)
			{
				TeamData.m_aFormation[MyUserData.nCurrentFormationNum].m_anAutosubPlayerSrl[OtherInfo.iListNum] = 0;
				TeamData.m_aFormation[MyUserData.nCurrentFormationNum].m_anAutosubPlayerPos[OtherInfo.iListNum] = 0;
			}
			else
			{
				TeamData.m_aFormation[MyUserData.nCurrentFormationNum].m_anAutosubPlayerSrl[OtherInfo.iListNum] = playerInfo.nPlayerSrl;
				TeamData.m_aFormation[MyUserData.nCurrentFormationNum].m_anAutosubPlayerPos[OtherInfo.iListNum] = (uint)OtherInfo.iSlot;
			}
			
			TeamData.m_aFormation[MyUserData.nCurrentFormationNum].m_anAutosubPlayerSrl[iListNum] = Message.nFromSrl;
			
			TeamData.m_aFormation[MyUserData.nCurrentFormationNum].m_anAutosubPlayerPos[iListNum] = (uint)iSlot;
			
			// The displayed players are swapped as well, so both slots match the arrays before
			// AutosubController.Reset redraws the board.
			PlayerInfo tempPlayerInfo = OtherInfo.playerInfo;
			OtherInfo.playerInfo = playerInfo;
			playerInfo = tempPlayerInfo;

			AutosubController.Reset();
			
			if (!UserManager.UniqueInstance.TeamInfo.IsEqualTotalData())
			{
				SaveCancelObject.SetActive(true);
			}
			else
			{
				SaveCancelObject.SetActive(false);
			}

		}
	}

	
}
