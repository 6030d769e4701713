/*
 * Drives one position slot on the squad formation board and the drag-and-drop swapping of players
 * between slots and the player list. Init binds a PlayerInfo and looks up shared scene objects,
 * and it must run before UpdatePlayerInfo or any drag, because those read the references it fills.
 * UpdatePlayerInfo draws the slot's name, number, position background, tendency, role-penalty
 * mark, card and injury icons. Dragging moves a cursor object that all slots share and lights the
 * slot or list row under the pointer. Release raycasts for a target and either starts a swap
 * animation or sends OnMoveFrom, so the receiving object calls OnSetDragData to change the current
 * formation; clicking cycles the player's tendency.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SquadFormationInfo : MonoBehaviour {
	public UIPanel		PanelCursorFormation;
	public UIPanel		PanelCursorBack;
	public UIPanel		PanelAlignLabel;
	public SquadFunction SquadFunctionObject;
	public GameObject goCursorFormation;
	public UIPanel MyPanel;
	public DragTempitem tempDragItemData;
	public PlayerInfo playerInfo;
	public UILabel labelFormationName;
	public UILabel labelFormationNumber;
	public UISprite spriteFormationBackground;
	public SquadFormationMgr formationMgr;
	public GlobalFormationObject GlobalObject;
	
	/// <summary>
	/// Slot index handed to MovePlayer when a player is dropped onto this slot while it is empty.
	/// </summary>
	public uint iSlot;
	/// <summary>
	/// Set by the first OnDrag call and cleared on release, so OnDrag can tell set-up of the cursor
	/// from later pointer moves.
	/// </summary>
	public bool mIsDragging;
	
	public SquadFormationSelectController pFormationSelectController;
	public SquadPlayer_UI_Controller pPlayerListController;
	public GameObject pPlayerList;
	
	
	//tendency false attack
	public UISprite TendencySprite;

	[SerializeField] private GameObject objectMark;	
	[SerializeField] private UISprite spriteCard;
	[SerializeField] private UISprite spriteEmergency;

	public GameObject objectBlink;
	/// <summary>
	/// Formation slot lit while hovering during a drag; kept so the light can be removed when the
	/// pointer moves to another target.
	/// </summary>
	private SquadFormationInfo	infoLightedObject;
	/// <summary>
	/// Player list row lit while hovering during a drag, tracked separately from infoLightedObject.
	/// </summary>
	private SquadListInfo		infoLightedLObject;
	public int iListNum = -1;

	// blink effect 는 그대로 유지하되 .. 검은 배경을 쌓음
	// 선수 선택시 칙칙한 배경으로 변경
	public GameObject objectSwitchPositionBackground;

	// 표시
	private UISprite spriteMark;

	private GameObject objectPlayerGrid;
	
	/// <summary>
	/// Resolves list, grid, background and formation selector objects by hierarchy path or name, so
	/// these objects must exist when this component wakes.
	/// </summary>
	void Awake()
	{
		pPlayerListController = GameObject.Find("Squad/Panel_PlayerList/Panel_PlayerList").GetComponent<SquadPlayer_UI_Controller>();
		pPlayerList = GameObject.Find("PlayerList_Slider/Grid").gameObject;
		// 칙칙한 배경 초기화
		objectSwitchPositionBackground = GameObject.Find("Squad").transform.FindChild("Sprite_SwitchPositionBackground").gameObject;
		
		pFormationSelectController = GameObject.Find("Panel_Formation").GetComponent<SquadFormationSelectController>();

		// Cached so _ShowRolePenalty can choose a coloured sprite; when objectMark has no UISprite
		// this stays null and _ShowRolePenalty only toggles objectMark.
		spriteMark = objectMark.GetComponent<UISprite>();
	}
	
	/// <summary>
	/// Shows or hides the shared drag cursor, its click panel and the alignment label through panel
	/// alpha, so the objects themselves stay active.
	/// </summary>
	public void Switch( bool bOn )
	{
		if (bOn) {
			PanelCursorFormation.alpha = 1.0f;
			PanelCursorBack.alpha = 1.0f;
			PanelAlignLabel.alpha = 1.0f;
		}else
		{
			PanelCursorFormation.alpha = 0.0f;
			PanelCursorBack.alpha = 0.0f;
			PanelAlignLabel.alpha = 0.0f;
		}
	}
	
	public void Update()
	{
	}
	
	/// <summary>
	/// Every slot resolves the same named objects here, so all slots share a single cursor, drag
	/// data holder and formation manager.
	/// </summary>
	public virtual void Init(PlayerInfo pInfo)
	{
		playerInfo = pInfo;
		GlobalObject = GameObject.Find("Panel_Formation").GetComponent<GlobalFormationObject>();

		goCursorFormation = GameObject.Find("tempFormation").gameObject;
		PanelCursorFormation = goCursorFormation.GetComponent<UIPanel>();
		PanelCursorBack = goCursorFormation.transform.FindChild("Panel_SelectClick").GetComponent<UIPanel>();
		PanelAlignLabel = GlobalObject.AlignLabel.GetComponent<UIPanel>();
		SquadFunctionObject = GameObject.Find("Squad").GetComponent<SquadFunction> ();

		MyPanel = gameObject.GetComponent<UIPanel>();
		tempDragItemData = goCursorFormation.GetComponent<DragTempitem>();
		formationMgr = GlobalObject.AlignFormation.GetComponent<SquadFormationMgr>();

		labelFormationName = gameObject.transform.Find("Label_FormationPositionName").GetComponent<UILabel>();
		labelFormationNumber = gameObject.transform.Find("Label_FormationPositionNumber").GetComponent<UILabel>();
		spriteFormationBackground = gameObject.transform.Find("Sprite_FormationPositionBackground").GetComponent<UISprite>();
		TendencySprite.gameObject.SetActive(false);
	}

	/// <summary>
	/// Turning the blink off also rewinds its tween, so the next SetBlink(true) starts the fade
	/// from its beginning.
	/// </summary>
	public void SetBlink(bool bOn)
	{
		objectBlink.SetActive(bOn);
		if (bOn == false)
		{
			ResetBlink();
		}
	}

	public void ResetBlink()
	{
		// objectBlink must carry a TweenAlpha component.
		TweenAlpha tweenAlpha = objectBlink.GetComponent<TweenAlpha>();
		tweenAlpha.Reset();
	}
	
	// UpdatePlayerInfo signature 고치면 안될듯
	public void UpdatePlayerInfo()
	{
		// An empty slot changes nothing here, not even MyPanel alpha.
		if (playerInfo != null)
		{
			MyPanel.alpha = 1.0f;
			labelFormationName.text = SquadFunctionObject.CheckNameLength(gameObject);
			labelFormationNumber.text = playerInfo.nJerseyNumber.ToString();
			
			string PosStr = null;
			// FindFormationBackground writes the sprite name for the player's current position
			// into PosStr by reference.
			SquadFunctionObject.FindFormationBackground( playerInfo.Position, ref PosStr );	
			
			spriteFormationBackground.spriteName = PosStr;
			
			CheckTendency();
			this._ShowRolePenalty();
			
			// card 상태 표시
			bool bWorld = Application.loadedLevelName == "Match";
			bool bPVETeamManage = Application.loadedLevelName == "PVETeamManage";
			// 다른 곳에 두장 다있는 경우 표시가 이상하므로 필요시 해제 체크 필요함 
			if (spriteCard != null) {
				byte byCardState = 0;
				if (bPVETeamManage) {
					byCardState = 0;
				}
				else if (bWorld) {
					GameObject	toCharacter = GameObject.Find("MatchSceneManager");
					if( toCharacter )
					{
						MatchSceneManager matchSceneManager = toCharacter.GetComponent<MatchSceneManager>();
						
						Constant.LEAGUE_TYPE eType = (Constant.LEAGUE_TYPE)matchSceneManager.nLeagueType;
						byCardState = playerInfo.GetCardState( eType );
					}
				} else {
					Constant.LEAGUE_TYPE eType = Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL;
					byCardState = playerInfo.GetNextMatchRYCard(out eType, true);
				}
				
				// The value maps as 0 hidden, 1 yellow, and any other value red, so 2 and 255 both
				// show the red card.
				if (byCardState == 0) {
					spriteCard.gameObject.SetActive(false);
				}
				else if (byCardState == 1) {
					spriteCard.gameObject.SetActive(true);
					spriteCard.spriteName = "formation_yellow card";
				}
				else {
					spriteCard.gameObject.SetActive(true);
					spriteCard.spriteName = "formation_red card";
				}
			}

			// 긴급 상황
			if (spriteEmergency != null) {
				short nInjuryDays = playerInfo.InjuryDays;
				// Zero days hides the icon, up to 2 shows green and 3 or more shows red; since the
				// value is a short, negative values also fall into the green case.
				if (nInjuryDays == 0) {
					spriteEmergency.gameObject.SetActive(false);
				}
				else if (nInjuryDays <= 2) {
					spriteEmergency.gameObject.SetActive(true);
					spriteEmergency.spriteName = "History-emergency_green";
				}
				else {
					spriteEmergency.gameObject.SetActive(true);
					spriteEmergency.spriteName = "History-emergency_red";
				}
			}
		}
	}
	
	/// <summary>
	/// The empty-slot guard and the position check read this slot's own player, but the message
	/// carries pInfo's serial, which can belong to another player.
	/// </summary>
	public void SendFormationClickLightMessage(PlayerInfo pInfo, bool bOn)
	{
		if(playerInfo == null)
		{
			return;
		}
		
		// Only positions whose enum value is below 24 send the light message to the list
		// controller.
		if((int)playerInfo.Position < 24)
		{
			PlayerFormationClickLightMessage pMessage = new PlayerFormationClickLightMessage();
			pMessage.nPlayerSrl = pInfo.nPlayerSrl;
			pMessage.bOn = bOn;
			
			pPlayerListController.SendMessage("SwitchPlayerLight", pMessage);
		}

		// Every list row gets SetSwitchEffect(true) whatever bOn is.
		for(int i =0; i<pPlayerList.transform.childCount;i++)
		{	
			SquadListInfo tListInfo = pPlayerList.transform.GetChild(i).GetComponent<SquadListInfo>();
			
			if(tListInfo)
			{
					tListInfo.SetSwitchEffect(true);
			}			
		}
		
	}
	
	/// <summary>
	/// Ignored while a swap animation plays; only the release half of a press is handled.
	/// </summary>
	public virtual void OnPress ( bool isPressed ){
		if (MonoSingleton<Squad_SwitchAnimation>.UniqueInstance.bAnimation) return;

		if (isPressed == false) {
			Switch(false);
			
			mIsDragging = false;
			// Dismiss the switch position background
			_EnabledSwitchPositionBackground = false;

			SquadFormationInfo infoTarget = null;
			SquadListInfo infoTargetList = null;
			
			long nOldPlayerSrl = 0;
			
			// RaycastAll returns every collider under the pointer in no guaranteed order, so the
			// loop below decides by the kind of object each hit carries.
			RaycastHit[] hits = Physics.RaycastAll( UICamera.currentCamera.ScreenPointToRay( Input.mousePosition) );
			
			for(int i=0; i<hits.Length; i++)
			{
				// 클릭한 선수를 모두 표시
				Debug.Log("rayrayray " + hits[i].transform.gameObject.name);
				SquadListInfo infoTempList = hits[i].transform.gameObject.GetComponent<SquadListInfo>();
				SquadFormationInfo infoTempFormation = hits[i].transform.gameObject.GetComponent<SquadFormationInfo>();
				// A list row holding the dragged player cancels the drop; a row with another
				// player becomes a slot target if a sibling slot holds that player, otherwise a
				// list target, and the loop keeps going so a later hit can replace it.
				if(infoTempList != null)
				{
					if(infoTempList.playerInfo != null && infoTempList.playerInfo.nPlayerSrl == playerInfo.nPlayerSrl)
					{
						SendFormationClickLightMessage(playerInfo,false);
						TurnOffAllObject();
						return;
					}
					
					
					if(infoTempList.playerInfo != null)
					{
						for(int j=0; j<this.gameObject.transform.parent.childCount; j++)
						{
							SquadFormationInfo infoTempFormation2 = this.gameObject.transform.parent.GetChild(j).GetComponent<SquadFormationInfo>();
							if (	infoTempFormation2 != null
									&& infoTempFormation2.playerInfo != null
									&&  infoTempFormation2.playerInfo.nPlayerSrl == infoTempList.playerInfo.nPlayerSrl )
							{
								infoTarget = infoTempFormation2;
								nOldPlayerSrl = infoTempList.playerInfo.nPlayerSrl;
								break;	
							}
						}
						
						if (infoTarget == null)
						{
							infoTargetList = infoTempList;
							nOldPlayerSrl = infoTempList.playerInfo.nPlayerSrl;
						}
					}
				}
				else if (		infoTempFormation != null
							&&	playerInfo != null
							&&	infoTempFormation.playerInfo != null
							&&	infoTempFormation.playerInfo.nPlayerSrl == playerInfo.nPlayerSrl )
				{
					SendFormationClickLightMessage(playerInfo, false);
					TurnOffAllObject();
					return;
				}
				else if (		infoTempFormation != null
							&&	infoTempFormation.playerInfo == null)
				{
					MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.UI_Formation_Move);
					OnSwitchProcessStart(infoTempFormation.gameObject);
					return;
				}
				
				// An occupied slot of another player wins over any earlier list hit and ends the
				// search.
				if (infoTempFormation != null && infoTempFormation.playerInfo != null)
				{
					infoTarget = infoTempFormation;
					nOldPlayerSrl = infoTempFormation.playerInfo.nPlayerSrl;
					break;
				}				
			}
			
			// Swap with another slot: the list rows of both players are looked up so the animation
			// has objects to move between.
			if(infoTarget != null)
			{
				
				GameObject objectTarget = null;
				GameObject objectCur = null;
				
				for(int i =0;i<pPlayerList.transform.childCount;i++)
				{
					Transform tempTransform = pPlayerList.transform.GetChild(i);
					SquadListInfo tempInfo = tempTransform.GetComponent<SquadListInfo>();			
	
					if(tempInfo != null && tempInfo.playerInfo.nPlayerSrl == this.playerInfo.nPlayerSrl )
					{
						objectCur = tempTransform.gameObject;	
					}
					else if(tempInfo != null && tempInfo.playerInfo.nPlayerSrl == nOldPlayerSrl )
					{
						objectTarget = tempTransform.gameObject;	
					}
				}

				UserInfo uInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
				TeamInfo tInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;

				// The formation may refuse the swap; the lights are cleared and nothing moves.
				if (!tInfo.m_aFormation[uInfo.nCurrentFormationNum].SwapPlayerCheck(playerInfo.nPlayerSrl, nOldPlayerSrl))
				{
					SendFormationClickLightMessage(playerInfo, false);
					return;
				}

				// With both rows found the swap is handed to Squad_SwitchAnimation together with
				// OnSwitchProcessStart as its callback; without them the swap starts at once on
				// the target slot.
				if(objectCur != null && objectTarget != null)
				{
					bool bResult = MonoSingleton<Squad_SwitchAnimation>.UniqueInstance.SetData(objectCur, objectTarget, new System.Action<GameObject>(OnSwitchProcessStart), GlobalObject.gameObject, playerInfo.nPlayerSrl, nOldPlayerSrl);

					if (bResult == false)
					{
						SendFormationClickLightMessage(playerInfo, false);
					}
				}
				else
				{
					OnSwitchProcessStart(infoTarget.gameObject);
					SendFormationClickLightMessage(playerInfo,false);
				}
				return;
			}
			
			// Same flow as the slot case, but a swap without animation sends OnMoveFrom to the
			// list row object.
			if(infoTargetList != null)
			{
				
				GameObject objectTarget = null;
				GameObject objectCur = null;
				
				for(int i =0;i<pPlayerList.transform.childCount;i++)
				{
					Transform tempTransform = pPlayerList.transform.GetChild(i);
					SquadListInfo tempInfo = tempTransform.GetComponent<SquadListInfo>();			

					if(tempInfo != null && tempInfo.playerInfo.nPlayerSrl == this.playerInfo.nPlayerSrl )
					{
						objectCur = tempTransform.gameObject;	
					}
					else if(tempInfo != null && tempInfo.playerInfo.nPlayerSrl == nOldPlayerSrl )
					{
						objectTarget = tempTransform.gameObject;	
					}
				}

				UserInfo uInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
				TeamInfo tInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;

				if (!tInfo.m_aFormation[uInfo.nCurrentFormationNum].SwapPlayerCheck(playerInfo.nPlayerSrl, nOldPlayerSrl))
				{
					SendFormationClickLightMessage(playerInfo, false);
					return;
				}

				if(objectCur != null && objectTarget != null)
				{
					bool bResult = MonoSingleton<Squad_SwitchAnimation>.UniqueInstance.SetData(objectCur, objectTarget, new System.Action<GameObject>(OnSwitchProcessStart), GlobalObject.gameObject, playerInfo.nPlayerSrl, nOldPlayerSrl);

					if (bResult == false)
					{
						SendFormationClickLightMessage(playerInfo, false);
					}
				}
				else
				{
					OnSwitchProcessStart(infoTargetList.gameObject);
					SendFormationClickLightMessage(playerInfo,false);
				}
				return;
			}
			
			// No usable hit: restore every slot's depth and every list row's effect.
			TurnOffAllObject();
			
			for(int i =0;i<pPlayerList.transform.childCount;i++)
			{
				Transform tempTransform = pPlayerList.transform.GetChild(i);
				SquadListInfo tempInfo = tempTransform.GetComponent<SquadListInfo>();
				
				if(tempInfo)
				{
						tempInfo.SetSwitchEffect(true);
				}
			}

			SendFormationClickLightMessage(playerInfo,false);			
		}
	}
	
	/// <summary>
	/// Sending side of a move: the message names this slot's player as the source, and the target
	/// fills in its own serial in its OnMoveFrom.
	/// </summary>
	public void OnSwitchProcessStart(GameObject objectTarget)
	{
		FORMATION_DRAG_MESSAGE_OBJECT pMessageObject = new FORMATION_DRAG_MESSAGE_OBJECT();
		
		if(playerInfo == null)
		{
			Debug.Log(gameObject.name);
			return;
		}

		pMessageObject.nFromDrag = Constant.DRAG_DROP_FROM.DRAG_DROP_FROM_FORMATION_DEFAULT;
		pMessageObject.nFromSrl = playerInfo.nPlayerSrl;
		pMessageObject.bFromFR = false;

		// DontRequireReceiver keeps SendMessage from raising an error when the target has no
		// OnMoveFrom.
		objectTarget.SendMessage("OnMoveFrom", pMessageObject, SendMessageOptions.DontRequireReceiver);
		TurnOffAllObject();
		
		for(int i =0;i<pPlayerList.transform.childCount;i++)
		{
			Transform tempTransform = pPlayerList.transform.GetChild(i);
			SquadListInfo tempInfo = tempTransform.GetComponent<SquadListInfo>();
			
			if(tempInfo)
			{
					tempInfo.SetSwitchEffect(true);
			}
		}
		
		SendFormationClickLightMessage(playerInfo,false);
	}
	
	/// <summary>
	/// The first call after a press sets up the cursor from this slot's data; later calls only move
	/// it and update which target is lit.
	/// </summary>
	protected virtual void OnDrag (Vector2 delta){
		if (MonoSingleton<Squad_SwitchAnimation>.UniqueInstance.bAnimation) return;

		if (enabled == true){
			if ( mIsDragging == false )
			{
				MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.UI_Formation_Click);
				Switch(true);
				// Show Switch position background
				_EnabledSwitchPositionBackground = true;
				
				// Shows penalty labels for the player's preferred position while dragging.
				GlobalObject.AlignLabel.GetComponent<FormationLabelMgr>().ShowPenalty(playerInfo.GetPreferPosition());
				
				mIsDragging = true;
				
				tempDragItemData.labelName.text = labelFormationName.text;
				tempDragItemData.labelNum.text = labelFormationNumber.text;
				tempDragItemData.PlayerPos = playerInfo.Position;
				// The cursor background uses the player's first preferred position rather than the
				// position held in the formation.
				tempDragItemData.RolePlayerPos = (Position)playerInfo.caConstAttr.nPreferPosition1;
				tempDragItemData.nPlayerSrl = playerInfo.nPlayerSrl;
				
				string PosStr = null;
				SquadFunctionObject.FindFormationBackground( tempDragItemData.RolePlayerPos, ref PosStr );
				tempDragItemData.spriteBack.spriteName = PosStr;				

				Vector3 position = Input.mousePosition;
				
				// Converts the mouse position to coordinates centred on the screen, e.g. 1280x720
				// with the mouse at (1000,500) gives (360,140); in Match the y result is 163
				// higher, giving 303.
				position.x -= Screen.width * 0.5f;
				if(Application.loadedLevelName != "Match"){
					position.y -= Screen.height * 0.5f;
				}
				else
				{
					position.y -= Screen.height * 0.5f - 163.0f;
				}
				
				Vector3 temp = NGUIMath.ApplyHalfPixelOffset(position, goCursorFormation.transform.localScale);
				temp.z = 30.0f;
				goCursorFormation.transform.localPosition = temp;
				// The z value this first frame ends at -30; later frames use -200.
				Vector3 temp2 = goCursorFormation.transform.localPosition;
				temp2.z = -30.0f;
				goCursorFormation.transform.localPosition = temp2;

				NGUITools.MarkParentAsChanged(gameObject);
				
				SendFormationClickLightMessage(playerInfo,true);
				
			}
			else
			{
				Vector3 position = Input.mousePosition;
				
				position.x -= Screen.width * 0.5f;
				if(Application.loadedLevelName != "Match"){
					position.y -= Screen.height * 0.5f;
				}
				else
				{
					position.y -= Screen.height * 0.5f - 163.0f;
				}
				
				Vector3 temp = NGUIMath.ApplyHalfPixelOffset(position, goCursorFormation.transform.localScale);
				temp.z = -200.0f;
				goCursorFormation.transform.localPosition = temp;
				
				RaycastHit[] hits = Physics.RaycastAll( UICamera.currentCamera.ScreenPointToRay( Input.mousePosition) );
				
				for(int i=0; i<hits.Length; i++)
				{
					// A slot hit clears any lit list row first; an empty slot only unlights the
					// previous slot and stops.
					SquadFormationInfo infoTemp = hits[i].transform.gameObject.GetComponent<SquadFormationInfo>();
					
					if (infoTemp != null)
					{
						if (infoLightedLObject != null)
						{
							infoLightedLObject.SendPlayerFormationClickLightMessage (infoLightedLObject.playerInfo, false);
							infoLightedLObject.SetSwitchEffect (false);
							infoLightedLObject = null;
						}
							
						if (infoTemp.playerInfo == null)
						{
							if (infoLightedObject != null && infoLightedObject.playerInfo != null) {
								SendFormationClickLightMessage (infoLightedObject.playerInfo, false);
							}
							return;
						}
						
						// Hovering the slot that is already lit stops here so its light is not
						// sent again.
						if (infoLightedObject != null) {
							if (infoTemp.playerInfo.nPlayerSrl != infoLightedObject.playerInfo.nPlayerSrl) {
								infoLightedObject.SetSwitchEffect (false);
								SendFormationClickLightMessage	(infoLightedObject.playerInfo, false);
							}
							else {
								// 이미 있는 거면 넘어간다
								return;
							}
						}
						
						// The dragged player's own slot is never lit; the loop then goes on to the
						// next hit.
						if (infoTemp.playerInfo.nPlayerSrl != playerInfo.nPlayerSrl) {
							SendFormationClickLightMessage (infoTemp.playerInfo, true);
							infoTemp.SetSwitchEffect(true);
							infoLightedObject = infoTemp;
							return;
						}							
					}
					else
					{
						// A list row hit unlights the previously lit row when it holds another
						// player, then lights the new row unless it is the dragged player.
						SquadListInfo infoTempList = hits[i].transform.gameObject.GetComponent<SquadListInfo>();
						if(infoTempList != null && infoTempList.playerInfo != null)
						{
							if(infoLightedLObject != null && infoLightedLObject.playerInfo.nPlayerSrl != infoTempList.playerInfo.nPlayerSrl)
							{
								infoLightedLObject.SendPlayerFormationClickLightMessage (infoLightedLObject.playerInfo, false);
								infoLightedLObject.SetSwitchEffect(true);
								infoLightedLObject = null;
							}
							
						if (infoTempList.playerInfo.nPlayerSrl != playerInfo.nPlayerSrl) {
								SendFormationClickLightMessage (infoTempList.playerInfo, true);
								infoTempList.SendPlayerFormationClickLightMessage (infoTempList.playerInfo, true);
								infoLightedLObject = infoTempList;
								return;
							}							
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Brings an occupied slot forward to z -110 while it is part of a switch and back to z -3
	/// otherwise; empty slots keep their depth.
	/// </summary>
	public void SetSwitchEffect(bool bOn)
	{
		if (playerInfo == null) {
			return;
		}
		
		Vector3 temp = transform.localPosition;	
		if(bOn == true)
		{
			temp.z = -110.0f;
		}
		else
		{
			temp.z = -3.0f;
		}
		transform.localPosition = temp;

		// A slot this one lit during a drag is given SetSwitchEffect(true) and the reference is
		// dropped.
		if (infoLightedObject != null)
		{
			infoLightedObject.SetSwitchEffect(true);
			infoLightedObject = null;
		}
	}
	
	/// <summary>
	/// Every sibling under the same parent is treated as a slot, so all slots must share this
	/// object's parent.
	/// </summary>
	private void TurnOffAllObject()
	{
		this._EnabledSwitchPositionBackground = false;
		
		for(int i =0; i<this.gameObject.transform.parent.childCount; i++)
		{
			SquadFormationInfo infoTemp = this.gameObject.transform.parent.GetChild(i).GetComponent<SquadFormationInfo>();
			if(infoTemp)
			{
					infoTemp.SetSwitchEffect(false);
			}
		}
	}
	
	/// <summary>
	/// A click cycles the player's tendency through 0 to 4, e.g. 4 becomes 5 and wraps to 0;
	/// goalkeepers and empty slots are left as they are.
	/// </summary>
	protected virtual void OnClick(){

		Switch(false);
		// turn off switch background

		_EnabledSwitchPositionBackground = false;

		TeamInfo tInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		
		for(uint i =0;this.playerInfo != null && i<tInfo.m_lPlayerList.Count;i++)
		{
			if(tInfo.m_lPlayerList[(int)i].nPlayerSrl == this.playerInfo.nPlayerSrl )
			{
				// The position is taken from the team's records, not from this slot's PlayerInfo.
				Position ePosition = tInfo.GetPositionByPlayerSrl(tInfo.m_lPlayerList[(int)i].nPlayerSrl);
				if(ePosition == Position.GK)
				{
					return;	
				}
				tInfo.m_lPlayerList[(int)i].nTendency++;
				
				if(tInfo.m_lPlayerList[(int)i].nTendency >=  5)
					tInfo.m_lPlayerList[(int)i].nTendency = 0;
				
				// The team list entry is updated first and then copied into this slot's PlayerInfo
				// so both agree.
				playerInfo.nTendency = tInfo.m_lPlayerList[(int)i].nTendency;
				CheckTendency();
			
				// The save/cancel control is shown only while team data differs from what
				// IsEqualTotalData compares against.
				if(tInfo.IsEqualTotalData() == false)
				{
					pPlayerListController.SaveCancelObject.SetActive(true);
				}
				else
				{
					pPlayerListController.SaveCancelObject.SetActive(false);
				}
				break;	
			}
		}
		
		TurnOffAllObject();
	}
	
	public void CheckTendency()
	{
		
		// The switch only picks the sprite name; visibility is then set by the check below, so any
		// non-zero tendency shows the sprite.
		switch((Constant.TENDENCY_GRADE)playerInfo.nTendency)
		{
		case Constant.TENDENCY_GRADE.TENDENCY_GRADE_OFFENSIVE1:
			TendencySprite.spriteName = "formation_D_offensive";
			break;
		case Constant.TENDENCY_GRADE.TENDENCY_GRADE_OFFENSIVE2:
			TendencySprite.spriteName = "formation_D_very offensive";
			break;
		case Constant.TENDENCY_GRADE.TENDENCY_GRADE_DEFENSIVE1:
			TendencySprite.spriteName = "formation_D_defensive";
			break;
		case Constant.TENDENCY_GRADE.TENDENCY_GRADE_DEFENSIVE2:
			TendencySprite.spriteName = "formation_D_very defensive";
			TendencySprite.gameObject.SetActive(true);
			break;
		case Constant.TENDENCY_GRADE.TENDENCY_GRADE_NORMAL:
			TendencySprite.spriteName = "0";
			TendencySprite.gameObject.SetActive(false);
			break;
		}
		
		
		if(playerInfo.nTendency != 0)
		{
			TendencySprite.gameObject.SetActive(true);
		}
		else
		{
			TendencySprite.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Receiving side of a move: an occupied slot names its player as the target, while an empty
	/// slot leaves nToSrl as the sender set it.
	/// </summary>
	public void OnMoveFrom(FORMATION_DRAG_MESSAGE_OBJECT message)
	{
		if (playerInfo != null) {
			message.nToSrl = playerInfo.nPlayerSrl;
			message.bToFR = false;
		}

		Debug.Log(" moveFrom from " + message.nFromSrl);
		Debug.Log(" moveFrom to " + message.nToSrl);
		
		OnSetDragData(message);
	}
	
	public virtual void OnSetDragData(FORMATION_DRAG_MESSAGE_OBJECT Message)
	{
		// A player moved onto himself is ignored.
		if (Message.nFromSrl == Message.nToSrl) {
			return;
		}
		
		// Match 에서는 first team 선수와의 changable 체크가 필요하다
		TeamInfo tInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		UserInfo uInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
		
		PlayerInfo fromPlayerInfo = tInfo.GetPlayerBySrl(Message.nFromSrl);
		PlayerInfo toPlayerInfo = tInfo.GetPlayerBySrl(Message.nToSrl);
		
		bool bMatch = Application.loadedLevelName == "Match";
		// In the Match scene the strategy manager can veto the change before anything else is
		// checked.
		if (bMatch)
		{
			MatchStrategyMgr matchStrategyMgr = GameObject.Find("1_Panel_Strategy").GetComponent<MatchStrategyMgr>();
			if (!matchStrategyMgr.IsChangable(fromPlayerInfo, toPlayerInfo))
				return;
		}
		
		bool bResult = false;

		// An occupied slot means a swap, refused when one player is in the first team and the
		// other is locked for the market.
		if (playerInfo != null) {
			if ((fromPlayerInfo.IsFirstTeam() && toPlayerInfo.ePlayerLock == PlayerInfo.E_LOCK_TYPE.MARKET) || (toPlayerInfo.IsFirstTeam() && fromPlayerInfo.ePlayerLock == PlayerInfo.E_LOCK_TYPE.MARKET)) {
				Util.AddMessageBox(ErrorCode.E_TYPE.MARKET_CANT_SWTICH_BEST11);
				return;
			}

			bResult = tInfo.m_aFormation[uInfo.nCurrentFormationNum].SwapPlayer(Message.nFromSrl, Message.nToSrl);
		}
		else {
			// An empty slot means a move into iSlot; a goalkeeper is not allowed to move into an
			// empty slot.
			if (fromPlayerInfo.Position == Position.GK && toPlayerInfo == null)
			{
				Util.AddMessageBox("can't Move Goalkeeper", MessageBox.TYPE.OK);
				return;
			}

			bResult = tInfo.m_aFormation[uInfo.nCurrentFormationNum].MovePlayer(Message.nFromSrl, this.iSlot);
		}
		
		
		// After a successful change the friend-star role follows the message flags, then the list,
		// every formation slot and the penalty tooltip for the moved player are refreshed.
		if (bResult) {
			if (Message.bToFR) {
				fromPlayerInfo.IsFriendStarRole = true;
				toPlayerInfo.IsFriendStarRole = false;
			}
			
			if (Message.bFromFR) {
				fromPlayerInfo.IsFriendStarRole = false;
				toPlayerInfo.IsFriendStarRole = true;
			}
			
			pPlayerListController.ResetPosition(Message.nFromSrl, Message.nToSrl);

			// 전체 선수 포지션 갱신 - List Bottom 줄로 보내진 선수가 validRoleExperience 갱신되지 않아서 추가
			pFormationSelectController.OnResetAllFormation();
			
			formationMgr.ShowRolePenaltyTooltip(Message.nFromSrl);
		}
	}
	
	
	/// <summary>
	/// The penalty level comes from comparing the preferred position with the position held; levels
	/// 1, 2 and 3 show plain, orange and red marks, and level 0 or any other value hides the mark.
	/// </summary>
	private void _ShowRolePenalty()
	{
		if (objectMark == null) {
			return;	
		}
		
		TFRolePenaltyLevel	eRolePenaltyLevel;
		eRolePenaltyLevel = Singleton<TFPermanentData>.UniqueInstance.GetRolePenaltyLevel(this.playerInfo.GetPreferPosition(), this.playerInfo.Position);
		
		if (spriteMark != null) {
			switch (eRolePenaltyLevel) {
				case TFRolePenaltyLevel._0:
					spriteMark.gameObject.SetActive(false);
					break;
				case TFRolePenaltyLevel._1:
					spriteMark.gameObject.SetActive(true);
					spriteMark.spriteName = "formation_mark";
					break;
				case TFRolePenaltyLevel._2:
					spriteMark.gameObject.SetActive(true);
					spriteMark.spriteName = "formation_mark_orange";
					break;
				case TFRolePenaltyLevel._3:
					spriteMark.gameObject.SetActive(true);
					spriteMark.spriteName = "formation_mark_red";
					break;
				default:
					spriteMark.gameObject.SetActive(false);
					break;
			}
		}
		else {
			objectMark.SetActive(eRolePenaltyLevel != TFRolePenaltyLevel._0);
		}
	}
	
	/// <summary>
	/// Write-only switch for the dark background shown while a player is being moved.
	/// </summary>
	private bool _EnabledSwitchPositionBackground
	{
		set {
			objectSwitchPositionBackground.SetActive(value);
			Transform tFormationContainer = GlobalObject.AlignFormation.transform.parent;
			// The formation container is placed at z -80 while the background is on and at z -10
			// when it is off.
			tFormationContainer.transform.SetLocalPositionZ(value == true ? -80 : -10);
			// Turning the background on also hides the role penalty tooltip.
			if (value == true) {
				SquadFormationMgr formationMgr = GlobalObject.AlignFormation.GetComponent<SquadFormationMgr>();

				if (formationMgr != null)
				{
					formationMgr.HideRolePenaltyTooltip();
				}
			}
		}
	}
}
