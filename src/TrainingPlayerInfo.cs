/*
 * Drives one row of a player list: it fills the row's name, position button colours, stat-tier
 * background and status icons from a PlayerInfo, and lets the user drag the row onto another row
 * to swap the two players in the current formation. UpdateUI must run before any input handler,
 * because it caches the shared drag cursor, the tab button, the TrainingMgr and the SquadFunction
 * that later methods use without null checks. A press fills and places the shared cursor, and
 * dragging moves it and lights the row under the pointer. Release raycasts for a target, checks
 * the swap, and hands off to Squad_SwitchAnimation, whose callback sends OnMoveFrom to the target
 * row, which swaps through OnSetDragData.
 */
using UnityEngine;
using ArabicSupport;

public class TrainingPlayerInfo : MonoBehaviour {

	/// <summary>
	/// The player bound to this row by UpdateUI; other rows read its nPlayerSrl during drag and
	/// drop. A null value marks an empty row, which drag-hover skips and release treats as a
	/// cancel.
	/// </summary>
	public PlayerInfo			playerInfo;
	private SquadFunction		SquadFunctionObject;
	/// <summary>
	/// Shared cursor object found by the name "tempFormation"; it follows the pointer during a
	/// drag, and Switch shows or hides it through the alpha of its panels.
	/// </summary>
	private GameObject			goCursorFormation;
	private UIPanel				PanelCursorFormation;
	private UIPanel				PanelCursorBack;
	/// <summary>
	/// Card data on the shared cursor, refilled with this row's name, number and position
	/// background on each press.
	/// </summary>
	private DragTempitem		tempDragItemData;
	private SquadOpenSelectPosition		selectButton;

	public TrainingMgr			trainingManager;

	public UISprite				spriteHoverImage;
	public UISprite				spriteUnderImage;
	/// <summary>
	/// False until the first OnDrag after a press, which does the one-time drag setup; later calls
	/// only move the cursor. Reset on release.
	/// </summary>
	private bool				mIsDragging = false;
	public int					iDragState;

	public TrainingCommonData	CommonData;
	public TrainingPlayerData	PlayerData;
	public TrainingSkillData	SkillData;

	public UIImageButton		IButtonPosition;
	public UISprite				IButtonBack;
	public UILabel				PositionNameLabel;
	public GameObject			goCommon;
	public GameObject			goPlayer;
	public GameObject			goSkill;

	/// <summary>
	/// The other row currently lit as a drop target during this row's drag; it is restored through
	/// SetSwitchEffect(true) when the pointer moves to a different row or when this row is
	/// restored.
	/// </summary>
	private TrainingPlayerInfo	infoLightedObject;
	public GameObject			objectSwitchPositionBackground;

	private UIImageButton		buttonSkillTab;
	public GameObject			objectButtonCard;
	public Injury_UI_Controller	objectButtonInjure;
	public GameObject			objectButtonExpire;
	public GameObject			objectButtonMarket;

	public GameObject			objectSkillButtonCard;
	public Injury_UI_Controller	objectSkillButtonInjure;
	public GameObject			objectSkillButtonExpire;
	public GameObject			objectSkillButtonMarket;

	public GameObject			objectDisableBg;

	/// <summary>
	/// Clipping panel of the enclosing draggable list and this row's bounds relative to that
	/// panel's transform, both captured once in Start and read by Update.
	/// </summary>
	private UIPanel m_dragPannel;
	private Bounds m_desiredBounds;

	/// <summary>
	/// True when the row lies too far outside the panel's clip area; drag-hover and release ignore
	/// such rows, so a row that has scrolled out of view cannot become a drop target.
	/// </summary>
	public bool bIsClipping = false;

	// Use this for initialization
	void Start () {
		objectSwitchPositionBackground = GameObject.Find("Training").transform.FindChild("Sprite_SwitchPositionBackground").gameObject;
		// Without an enclosing UIDraggablePanel, m_dragPannel stays null, Update never changes
		// bIsClipping, and the row always counts as visible.
		UIDraggablePanel draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		if (draggablePanel != null) {
			m_dragPannel = draggablePanel.panel;
			m_desiredBounds = NGUIMath.CalculateRelativeWidgetBounds(m_dragPannel.transform, transform);
		}
		else
		{
			Debug.LogError("can't found draggablePanel");
		}
	}

	public void Update()
	{

		if (m_dragPannel != null) {
			// CalculateConstrainOffset gives how far the bounds must move to fit inside the clip
			// area. The row counts as clipped only when the vertical offset exceeds its own
			// height: with a row 80 high, an offset of 50 leaves it partly visible and not
			// clipped, while 120 marks it clipped.
			float verticalOffset = m_dragPannel.CalculateConstrainOffset(m_desiredBounds.min, m_desiredBounds.max).y;
			if (Mathf.Abs (verticalOffset) <= m_desiredBounds.size.y) {
				bIsClipping = false;
			} else {
				bIsClipping = true;
			}
		}

	}

	/// <summary>
	/// Switch(true) shows the "list_select" highlight and makes the cursor and its back panel
	/// visible; Switch(false) restores the tier's hover sprite name, hides the highlight and fades
	/// the cursor to alpha 0. While the sprite is "list_select", OnHover ignores hover changes.
	/// </summary>
	public void Switch(bool bOn) {
		spriteHoverImage.gameObject.SetActive(bOn);
		if (bOn) {
			spriteHoverImage.spriteName = "list_select";
			PanelCursorFormation.alpha = 1f;
			PanelCursorBack.alpha = 1f;

		} else {
			SetHoverImage();
			PanelCursorFormation.alpha = 0f;
			PanelCursorBack.alpha = 0f;
		}
	}

	/// <summary>
	/// Physics trigger contacts are routed into the same hover handling as pointer hover.
	/// </summary>
	public void OnTriggerEnter(Collider other) {
		OnHover(true);
	}
	
	public void OnTriggerExit(Collider other) {
		OnHover(false);
	}

	/// <summary>
	/// Binds the row to pInfo and looks up the scene objects it needs by name; these lookups throw
	/// if the named objects are missing from the scene.
	/// </summary>
	public void UpdateUI(PlayerInfo pInfo, bool bIsSkill = false) {
		buttonSkillTab = GameObject.Find("TabButton_2_Skill").GetComponent<UIImageButton>();

		spriteHoverImage = transform.FindChild("Sprite_HoverImage").GetComponent<UISprite>();

		GameObject goCenter = GameObject.Find("2_Panel_PlayerList");
		trainingManager = goCenter.GetComponent<TrainingMgr>();

		playerInfo = pInfo;

		goCursorFormation = GameObject.Find("tempFormation").gameObject;
		PanelCursorFormation = goCursorFormation.GetComponent<UIPanel>();
		PanelCursorBack = goCursorFormation.transform.FindChild("Panel_SelectClick").GetComponent<UIPanel>();
		tempDragItemData = goCursorFormation.GetComponent<DragTempitem>();

		SquadFunctionObject = GameObject.Find("0_PlayerList").GetComponent<SquadFunction>();


		selectButton =
			transform.FindChild("0_Common").
			FindChild("Position").
			FindChild("Button_PositionBackground").GetComponent<SquadOpenSelectPosition>();
		// The position-select button is given this player's serial so it acts on the right player.
		selectButton.nSrl = pInfo.nPlayerSrl;

		// bIsSkill chooses which detail group is visible first; OnPlayer and OnSkill switch it
		// later.
		if (bIsSkill) SetUIData("skill");
		else SetUIData("player");

		// SetStatus is run for the skill icon set and then the player icon set, so both sets
		// reflect this player; the PVETeamManage scene skips status icons entirely.
		if (Application.loadedLevelName != "PVETeamManage") {
			// 툴팁슬 리프레시 밀어버림
			SetStatus(true);
			SetStatus(false);
		}

		if (objectDisableBg != null) {
			objectDisableBg.SetActive (playerInfo.ePlayerLock != PlayerInfo.E_LOCK_TYPE.NONE);
			objectDisableBg.SetActive (playerInfo.InjuryDays > 0);
		}

		// Removes any UIPanel still on the row, such as one added by SetSwitchEffect(false) during
		// an earlier drag, so the row is drawn by the list's panel again.
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) {
			Destroy(panel);
		}
	}

	/// <summary>
	/// The argument names the group to show: "player" shows only goPlayer, "skill" shows only
	/// goSkill, and any other string hides both. The name, position button and tier background are
	/// refilled on every call.
	/// </summary>
	private void SetUIData(string WithoutName) {
		if (WithoutName != "player") {
			goPlayer.SetActive(false);
		}
		else if (WithoutName == "player") {
			goPlayer.SetActive(true);
		}

		if (WithoutName != "skill") {
			goSkill.SetActive(false);
		}
		else if (WithoutName == "skill") {
			goSkill.SetActive(true);
		}

		string sName = playerInfo.caConstAttr.sLastName;
		// The label gets the last name limited by CheckNameLength to 13, while the tooltip carries
		// the full first and last name.
		Singleton<UserManager>.UniqueInstance.CheckNameLength(ref sName, 13);
		CommonData.labelPlayerName.text = sName;

		string sFullName = playerInfo.caConstAttr.sFirstName + " " + playerInfo.caConstAttr.sLastName;
		CommonData.labelPlayerName.SendMessage("SetTooltipData", sFullName, SendMessageOptions.DontRequireReceiver);

		string normalSprite, hoverSprite, pressedSprite, disableSprite;

		// Each position group maps to a colour family: defenders green, midfielders blue, forwards
		// red, GK yellow, FR purple, RES its own set, SUB1–SUB7 grey, and any unlisted position
		// blue. The disabled sprite always equals the normal one.
		switch (playerInfo.Position) {
			case Position.RES:
			normalSprite = "formation select_res"; hoverSprite = "formation select_res_over"; pressedSprite = "formation select_res_down"; disableSprite = "formation select_res";
			break;

			case Position.LB: case Position.LCB: case Position.CB: case Position.RCB: case Position.RB:
			normalSprite = "formation select_green"; hoverSprite = "formation select_green_over"; pressedSprite = "formation select_green_down"; disableSprite = "formation select_green";
			break;

			case Position.LDM: case Position.LCDM: case Position.CDM: case Position.RCDM: case Position.RDM: case
			     Position.LM: case Position.LCM: case Position.CM: case Position.RCM: case Position.RM: case
			     Position.LAM: case Position.LCAM: case Position.CAM: case Position.RCAM: case Position.RAM:
			normalSprite = "formation select_blue"; hoverSprite = "formation select_blue_over"; pressedSprite = "formation select_blue_down"; disableSprite = "formation select_blue";
			break;

			case Position.LS: case Position.ST: case Position.RS:
			normalSprite = "formation select_red"; hoverSprite = "formation select_red_over"; pressedSprite = "formation select_red_down"; disableSprite = "formation select_red";
			break;
			
			case Position.GK:
			normalSprite = "formation select_yellow"; hoverSprite = "formation select_yellow_over"; pressedSprite = "formation select_yellow_down"; disableSprite = "formation select_yellow";
			break;

			case Position.FR:
			normalSprite = "formation select_purple"; hoverSprite = "formation select_purple_over"; pressedSprite = "formation select_purple_down"; disableSprite = "formation select_purple";
			break;

			case Position.SUB1: case Position.SUB2: case Position.SUB3: case Position.SUB4: case Position.SUB5: case Position.SUB6: case Position.SUB7:
			normalSprite = "formation select_grey"; hoverSprite = "formation select_grey_over"; pressedSprite = "formation select_grey_down"; disableSprite = "formation select_grey";
			break;
			

			default:
			normalSprite = "formation select_blue"; hoverSprite = "formation select_blue_over"; pressedSprite = "formation select_blue_down"; disableSprite = "formation select_blue";
			break;
		}

		FieldPositionData fieldPosition;
		// If the position has no entry in dictFieldPosition, the method returns with only the name
		// updated; the position button, PlayerData, SkillData and tier background keep their
		// previous values.
		bool bIsOk = PlayerFieldPosition.dictFieldPosition.TryGetValue(playerInfo.Position, out fieldPosition);
		if (!bIsOk) {
			Debug.Log("PlayerFieldPosition.UniqueInstance.dictFieldPosition.TryGetValue," + playerInfo.Position);
			return;
		}

		PositionNameLabel.text = fieldPosition.PositionName;

		IButtonPosition.normalSprite = normalSprite;
		IButtonPosition.hoverSprite = hoverSprite;
		IButtonPosition.pressedSprite = pressedSprite;
		IButtonPosition.disabledSprite = disableSprite;
		// The tooltip receives the position as a byte value.
		IButtonPosition.SendMessage("SetTooltipData", (byte)playerInfo.Position, SendMessageOptions.DontRequireReceiver);

		IButtonBack.spriteName = normalSprite;

		PlayerData.SetData(playerInfo.nPlayerSrl);
		SkillData.SetData(playerInfo.nPlayerSrl);

		// The tier follows the stat sum: 3200 or more is violet, 3100 or more red, 3000 or more
		// yellow, anything lower plain. For example, 3150 gives "list_red", and SetHoverImage
		// later pairs it with "list_red_over".
		if (spriteUnderImage) {
			if (playerInfo.caVarAttr.GetStatSum() >= 3200 ) {
				spriteUnderImage.spriteName = "list_violet";
			}else if (playerInfo.caVarAttr.GetStatSum() >= 3100 ) {
				spriteUnderImage.spriteName = "list_red";
			}else if (playerInfo.caVarAttr.GetStatSum() >= 3000 ) {
				spriteUnderImage.spriteName = "list_yellow";
			}else{
				spriteUnderImage.spriteName = "list";
			}
		}
	}

	public void OnPlayer() {
		SetUIData("player");
	}
	public void OnSkill() {
		SetUIData("skill");
	}

	/// <summary>
	/// Completes a drop on the target row, where nFromSrl is the dragged player and nToSrl this
	/// row's player. It returns without effect when both serials match or either is 0.
	/// </summary>
	public void OnSetDragData(FORMATION_DRAG_MESSAGE_OBJECT Message) {
		if (Message.nFromSrl == Message.nToSrl) {
			return;
		}

		if (Message.nFromSrl == 0 || Message.nToSrl == 0) {
			return;
		}
		
		TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
		
		PlayerInfo playerFrom = teamInfo.GetPlayerBySrl(Message.nFromSrl);
		PlayerInfo playerTo = teamInfo.GetPlayerBySrl(Message.nToSrl);
		
		// && binds tighter than ||, so the swap is refused when either player is in the first team
		// and the other is locked for the market. For example, dragging a first-team player onto a
		// market-listed player shows the MARKET_CANT_SWTICH_BEST11 message.
		if( playerFrom.IsFirstTeam() && playerTo.ePlayerLock == PlayerInfo.E_LOCK_TYPE.MARKET ||
		   playerTo.IsFirstTeam() && playerFrom.ePlayerLock == PlayerInfo.E_LOCK_TYPE.MARKET )
		{
			Util.AddMessageBox(ErrorCode.E_TYPE.MARKET_CANT_SWTICH_BEST11);
			return;
		}
		
		// Only a successful SwapPlayer on the current formation makes the manager reposition the
		// rows. The last argument is false when the skill tab button shows the "tab1" sprite and
		// true otherwise.
		if ( teamInfo.m_aFormation[userInfo.nCurrentFormationNum].SwapPlayer(Message.nFromSrl, Message.nToSrl) ) {
			if ( buttonSkillTab.normalSprite == "tab1" ) {
				trainingManager.ResetPosition(Message.nFromSrl, Message.nToSrl, false);
			}
			else {
				trainingManager.ResetPosition(Message.nFromSrl, Message.nToSrl, true);
			}
		}
	}

	/// <summary>
	/// A click clears this row's highlight, re-enables the drag component three levels up, hides
	/// the switch background and lowers every sibling row.
	/// </summary>
	void OnClick() {
		this.Switch(false);

		transform.parent.parent.parent.SendMessage("OnSetOnDragComponent", true);
		objectSwitchPositionBackground.SetActive(false);
		for (int iCounter = 0; iCounter < transform.parent.childCount; iCounter++) {
			TrainingPlayerInfo objectTrainingPlayerInfo = transform.parent.GetChild(iCounter).GetComponent<TrainingPlayerInfo>();
			if (objectTrainingPlayerInfo) {
				objectTrainingPlayerInfo.SetSwitchEffect(true);
			}
		}
	}

	/// <summary>
	/// false raises this row and turns the ancestor's drag component off so the list does not
	/// scroll during a drag; true reverses both. This relies on the list root sitting exactly three
	/// parents above the row.
	/// </summary>
	private void SetParentPanelEnable(bool bIsOn) {
		SetSwitchEffect (bIsOn);
		transform.parent.parent.parent.SendMessage("OnSetOnDragComponent", bIsOn);
	}
	
	/// <summary>
	/// Relies on FindObjectOfType returning the controller of the popup just created. objectFrom
	/// records this row as the popup's source.
	/// </summary>
	public void OnOpenPlayerInfoPopup() {
		
		Util.CreatePlayerInfoPopup();
		PlayerInformationController resultComponent = GameObject.FindObjectOfType(typeof (PlayerInformationController)) as PlayerInformationController;
		
		if (resultComponent != null)
		{
			// 스킬은 보이지 않는다
			resultComponent.UpdateUI(playerInfo, true, true, true, false);
			
			resultComponent.objectFrom = this.gameObject;
		}
	}

	/// <summary>
	/// Receiving end of OnSwitchProcessStart: the message carries the dragged player as nFromSrl,
	/// and this row supplies itself as the target before running the swap. On an empty row, nToSrl
	/// keeps the value the sender put in it.
	/// </summary>
	public void OnMoveFrom(FORMATION_DRAG_MESSAGE_OBJECT message)
	{
		if(playerInfo!=null)
			message.nToSrl = playerInfo.nPlayerSrl;
		OnSetDragData(message);
	}

	/// <summary>
	/// Performs the same setup as the first OnDrag step, for callers outside the drag flow.
	/// </summary>
	public void SetListPanleLightOn ()
	{
		SetParentPanelEnable(false);
		objectSwitchPositionBackground.SetActive(true);
		NGUITools.MarkParentAsChanged(gameObject);		
	}
	
	/// <summary>
	/// Ignored while the switch animation is playing. The first call raises the row, stops list
	/// scrolling and puts the cursor at z -30; later calls move the cursor and light the row under
	/// the pointer.
	/// </summary>
	private void OnDrag(Vector2 delta) {
		if (MonoSingleton<Squad_SwitchAnimation>.UniqueInstance.bAnimation) {
			return;
		}
		if (enabled) {
			if (!mIsDragging) {
				mIsDragging = true;

				Vector3 newPosition = goCursorFormation.transform.localPosition;
				newPosition.z = -30f;
				goCursorFormation.transform.localPosition = newPosition;

				SetParentPanelEnable(false);
				objectSwitchPositionBackground.SetActive(true);
				NGUITools.MarkParentAsChanged(gameObject);
			}
			else {
				// Mouse coordinates have their origin at the bottom-left, so half the screen size
				// is subtracted to centre them: on a 1280x720 screen, mouse (1000, 300) becomes
				// (360, -60). A z of -110 draws the cursor in front of the raised rows.
				Vector3 rayposition = Input.mousePosition;
				rayposition.x -= Screen.width  * 0.5f;
				rayposition.y -= Screen.height * 0.5f;
				Vector3 newPosition = NGUIMath.ApplyHalfPixelOffset(rayposition, goCursorFormation.transform.localScale);
				newPosition.z = -110f;
				goCursorFormation.transform.localPosition = newPosition;
				
				// Takes the first visible row with a player among the hits. If it is already the
				// lit row, the loop stops. Otherwise the previously lit row is restored, and the
				// hit row is lit unless it is this row; this row is skipped and the loop moves on
				// to the next hit.
				RaycastHit[] hits = Physics.RaycastAll(UICamera.currentCamera.ScreenPointToRay(Input.mousePosition));
				for (int iCounter = 0; iCounter < hits.Length; iCounter++)
				{
					TrainingPlayerInfo objectPlayerInfo = hits[iCounter].transform.gameObject.GetComponent<TrainingPlayerInfo>();
					if (objectPlayerInfo != null) {
						if (!objectPlayerInfo.bIsClipping && objectPlayerInfo.playerInfo != null) {
							if (infoLightedObject != null) {
								if (objectPlayerInfo.playerInfo.nPlayerSrl != infoLightedObject.playerInfo.nPlayerSrl) {
									infoLightedObject.SetSwitchEffect(true);
								}
								else {
									break;
								}
							}
							if (objectPlayerInfo.playerInfo.nPlayerSrl != playerInfo.nPlayerSrl) {
								objectPlayerInfo.SetParentPanelEnable(false);
								infoLightedObject = objectPlayerInfo;
								break;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// false moves the row to z -110 and gives it its own UIPanel, so it is drawn in front of the
	/// list. true moves it back to z 0, destroys every UIPanel on it, and restores and clears any
	/// row it had lit.
	/// </summary>
	public void SetSwitchEffect(bool bIsOn) {
		if (!bIsOn) {
			Vector3 newPosition = transform.localPosition;
			newPosition.z = -110f; 
			transform.localPosition = newPosition;

			UIPanel targetUIPanel = this.GetComponent<UIPanel>();
			if (targetUIPanel == null) {
				targetUIPanel = this.gameObject.AddComponent<UIPanel>();
				NGUITools.MarkParentAsChanged(this.gameObject);
			}
		}
		else {
			Vector3 newPosition = transform.localPosition;
			newPosition.z = 0; 
			transform.localPosition = newPosition;

			UIPanel [] targetUIPanel = this.GetComponents<UIPanel>();
			for (int iCounter = 0; iCounter < targetUIPanel.Length; iCounter++) {
				// Destroy takes effect at the end of the frame, so GetComponent can still return
				// these panels until then.
				Destroy(targetUIPanel[iCounter]);
			}

			if (infoLightedObject != null) {
				infoLightedObject.SetSwitchEffect(true);
				infoLightedObject = null;
			}
		}
	}

	/// <summary>
	/// Ignored while the switch animation is playing. A press shows the highlight and fills the
	/// cursor card; a release finds the drop target and starts the swap.
	/// </summary>
	private void OnPress(bool isPressed) {
		if (MonoSingleton<Squad_SwitchAnimation>.UniqueInstance.bAnimation) {
			return;
		}
		Switch(isPressed);

		if (isPressed) {
			// Card on drag component
			tempDragItemData.labelName.text = playerInfo.caConstAttr.sLastName;
			tempDragItemData.labelNum.text = playerInfo.nJerseyNumber.ToString();
			
			string sBackground = null;
			// sBackground is looked up twice, and the second lookup, for the preferred position,
			// overwrites the first, so the card's background shows the preferred position.
			SquadFunctionObject.FindFormationBackground(playerInfo.Position, ref sBackground);
			tempDragItemData.PlayerPos = playerInfo.Position;
			tempDragItemData.RolePlayerPos = (Position)playerInfo.caConstAttr.nPreferPosition1;
			SquadFunctionObject.FindFormationBackground(tempDragItemData.RolePlayerPos, ref sBackground);
			tempDragItemData.spriteBack.spriteName = sBackground;
			
			Vector3 mousePosition = Input.mousePosition;
			mousePosition.x -= Screen.width * 0.5f;
			mousePosition.y -= Screen.height * 0.5f;
			
			Vector3 newPosition = NGUIMath.ApplyHalfPixelOffset(mousePosition, goCursorFormation.transform.localScale);
			newPosition.z = -30f;
			goCursorFormation.transform.localPosition = newPosition;

			// The manager's drag component is turned off while the row is held, and turned back on
			// at the end of the release branch.
			trainingManager.SendMessage("OnSetOnDragComponent", false);
		}
		else {
			mIsDragging = false;

			// A ray through the pointer finds the row under the release point; rows that have
			// scrolled out of view are skipped.
			RaycastHit[] hits = Physics.RaycastAll(UICamera.currentCamera.ScreenPointToRay(Input.mousePosition));
			objectSwitchPositionBackground.SetActive(false);

			GameObject objectFromGo = null;
			long lTargetSrl = 0;
			for (int iCounter = 0; iCounter < hits.Length; iCounter++) {
				Debug.Log ("rayrayray " + hits[iCounter].transform.gameObject.name);
				TrainingPlayerInfo objectPlayerInfo = hits[iCounter].transform.gameObject.GetComponent<TrainingPlayerInfo>();
				if (objectPlayerInfo != null && !objectPlayerInfo.bIsClipping) {
					// Releasing over the row that started the drag, or over an empty row, cancels the
					// swap. Everything is restored and the parent drag component is turned back on.
					if (objectPlayerInfo.playerInfo == null || objectPlayerInfo.playerInfo.nPlayerSrl == playerInfo.nPlayerSrl) {
						TurnOffFunction();
						transform.parent.parent.parent.SendMessage("OnSetOnDragComponent", true);
						return;
					}
					else {
						objectFromGo = hits[iCounter].transform.gameObject;
						lTargetSrl = objectPlayerInfo.playerInfo.nPlayerSrl;
						break;
					}
				}
			}
			if (objectFromGo != null) {
				UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
				TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
				
				// A refused swap check restores all rows and re-enables the ancestor drag
				// component without starting an animation.
				if ( teamInfo.m_aFormation[userInfo.nCurrentFormationNum].SwapPlayerCheck(playerInfo.nPlayerSrl, lTargetSrl) == false ) 
				{
					TurnOffFunction();
					transform.parent.parent.parent.SendMessage("OnSetOnDragComponent", true);
					return;
				}
				else 
				{
					// Once SetData accepts the swap, the rows stay raised until the animation
					// calls OnSwitchProcessStart, which restores them; if SetData refuses, they
					// are restored at once.
					bool isSwitchAnimation =  MonoSingleton<Squad_SwitchAnimation>.UniqueInstance.SetData(this.gameObject, objectFromGo, OnSwitchProcessStart, null, playerInfo.nPlayerSrl, lTargetSrl);
					if (!isSwitchAnimation) {
						TurnOffFunction();
					}
				}
			}
			trainingManager.SendMessage("OnSetOnDragComponent", true);
		}
	}

	/// <summary>
	/// Resets the hover sprite to plain "list_over" and hides it, clearing any "list_select" left
	/// from a press so OnHover works again.
	/// </summary>
	public void OnForceTurnOffHover() {
		spriteHoverImage.spriteName = "list_over";
		spriteHoverImage.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Empty rows, with no playerInfo, are skipped.
	/// </summary>
	public void TurnOffAllList(){
		for (int iCounter = 0; iCounter < transform.parent.childCount; iCounter++) {
			TrainingPlayerInfo PlayerList= transform.parent.GetChild(iCounter).GetComponent<TrainingPlayerInfo>();
			if(PlayerList == null)
				continue;
			if(PlayerList.playerInfo == null)
				continue;
			PlayerList.OnForceTurnOffHover();
			
		}
	}

	/// <summary>
	/// Full restore after a drag ends or is cancelled: this row and its ancestor drag component,
	/// all hover sprites, and every sibling row's depth and panels.
	/// </summary>
	public void TurnOffFunction() {
		SetParentPanelEnable(true);

		TurnOffAllList();

		for (int iCounter = 0; iCounter < transform.parent.childCount; iCounter++) {
			TrainingPlayerInfo objectTrainingPlayerInfo = transform.parent.GetChild(iCounter).GetComponent<TrainingPlayerInfo>();
			if (objectTrainingPlayerInfo) {
				objectTrainingPlayerInfo.SetSwitchEffect(true);
			}
		}
	}

	/// <summary>
	/// Callback from Squad_SwitchAnimation with the drop target. DontRequireReceiver means a target
	/// without OnMoveFrom is ignored instead of raising an error; the list is restored either way.
	/// </summary>
	public void OnSwitchProcessStart(GameObject objectTarget) {
		FORMATION_DRAG_MESSAGE_OBJECT message = new FORMATION_DRAG_MESSAGE_OBJECT();
		message.nFromSrl = this.playerInfo.nPlayerSrl;
		message.nFromDrag = Constant.DRAG_DROP_FROM.DRAG_DROP_FROM_PLAYER_LIST;

		objectTarget.SendMessage("OnMoveFrom", message, SendMessageOptions.DontRequireReceiver);

		TurnOffFunction();
	}


	/// <summary>
	/// Pairs each tier background with its "_over" hover sprite; any other background name leaves
	/// the hover sprite unchanged.
	/// </summary>
	private void SetHoverImage() {
		if (spriteUnderImage.spriteName == "list") {
			spriteHoverImage.spriteName = "list_over";
		}
		else if (spriteUnderImage.spriteName == "list_violet") {
			spriteHoverImage.spriteName = "list_violet_over";
		}
		else if (spriteUnderImage.spriteName == "list_yellow") {
			spriteHoverImage.spriteName = "list_yellow_over";
		}
		else if (spriteUnderImage.spriteName == "list_red") {
			spriteHoverImage.spriteName = "list_red_over";
		}
	}

	/// <summary>
	/// While the row shows the pressed "list_select" highlight, hover changes are ignored.
	/// </summary>
	void OnHover(bool isOver) {
		if (spriteHoverImage.spriteName == "list_select") {
			return;
		}
		SetHoverImage();

		if (isOver)
			spriteHoverImage.gameObject.SetActive(true);
		else
			spriteHoverImage.gameObject.SetActive(false);
	}

	/// <summary>
	/// Updates one icon set, chosen by bIsSkill, in priority order: a market lock shows only the
	/// market icon and greys the labels; then a contract ending within 7 days; then cards; then
	/// injury. The first two checks are skipped in the Match scene, and the contract check applies
	/// only to players whose nCSN matches the user's CSN.
	/// </summary>
	public void SetStatus(bool bIsSkill) {
		GameObject goButtonCard;
		Injury_UI_Controller goButtonInjury;
		GameObject goButtonExpire;
		GameObject goButtonMarket;

		if (!bIsSkill) {
			goButtonCard = objectButtonCard;
			goButtonInjury = objectButtonInjure;
			goButtonExpire = objectButtonExpire;
			goButtonMarket = objectButtonMarket;
		}
		else {
			goButtonCard = objectSkillButtonCard;
			goButtonInjury = objectSkillButtonInjure;
			goButtonExpire = objectSkillButtonExpire;
			goButtonMarket = objectSkillButtonMarket;
		}

		// 카드부터 닫고
		if (goButtonMarket != null && goButtonExpire != null && goButtonCard != null && goButtonInjury != null) {
			goButtonMarket.SetActive(false);
			goButtonExpire.SetActive(false);
			goButtonCard.SetActive(false);
			goButtonInjury.gameObject.SetActive(false);
		}

		
		if (Application.loadedLevelName != "Match") {
			if( playerInfo.ePlayerLock == PlayerInfo.E_LOCK_TYPE.MARKET )
			{
				if (goButtonMarket != null && goButtonExpire != null && goButtonCard != null && goButtonInjury != null) {
					goButtonMarket.SetActive(true);
					goButtonExpire.SetActive(false);
					goButtonCard.SetActive(false);
					goButtonInjury.gameObject.SetActive(false);
				}
				
				
				if (transform.parent != null) {
					Util.SetLabelFontColor(transform.parent.gameObject, FontManager.FontColor.lightGray);
				}
				
				return;
			}
			else {
				if (transform.parent != null) {
					Util.SetLabelFontColor(transform.parent.gameObject, FontManager.FontColor.white);
					
					if( goButtonMarket != null ) goButtonMarket.SetActive(false);
				}
			}
		}
		
		if (Application.loadedLevelName != "Match" && playerInfo.nCSN == Singleton<UserManager>.UniqueInstance.UserInfo.CSN) {
			// 우선순위 계약 문제가 가장 높다
			int iRemainContractDay = playerInfo.GetRemainContractDay();
			// A contract ending within 7 days shows only the expire icon and returns before the
			// card and injury checks. For example, 5 days left shows the contract sprites even for
			// an injured player, and 0 or fewer days shows the expire sprites.
			if (iRemainContractDay <= 7) {
				if (goButtonMarket != null && goButtonExpire != null && goButtonCard != null && goButtonInjury != null) {
					goButtonMarket.SetActive(false);
					goButtonExpire.SetActive(true);
					goButtonCard.SetActive(false);
					goButtonInjury.gameObject.SetActive(false);
				}


				if (iRemainContractDay <= 0) {
					// 만료
					UIImageButton imageButton = goButtonExpire.transform.GetComponent<UIImageButton>();
					if (imageButton == null) {
						Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
						return;
					}
     				
					imageButton.normalSprite = "icon_expire";
					imageButton.hoverSprite = "icon_expire_over";
					imageButton.pressedSprite = "icon_expire_down";
					imageButton.UpdateImage();
				}
				else if (iRemainContractDay <= 7) {
					// 재계약 캘린더
					UIImageButton imageButton = goButtonExpire.transform.GetComponent<UIImageButton>();
					if (imageButton == null) {
						Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
						return;
					}
					
					imageButton.normalSprite = "icon_contract";
					imageButton.hoverSprite = "icon_contract_over";
					imageButton.pressedSprite = "icon_contract_down";
					imageButton.UpdateImage();
				}
				goButtonCard.SetActive(false);
				goButtonInjury.gameObject.SetActive(false);
				
				return;
			}
			else if (goButtonExpire != null) goButtonExpire.SetActive(false);
		}

		// 두번째는 경고
		Constant.LEAGUE_TYPE league;
		// A count of 2 or 3 shows a red card and 1 a yellow card. The league from the out
		// parameter picks the sprite suffix: normal "_l", cup "_c", champions "_s", and any other
		// league the plain sprite.
		byte btRyCardCount = playerInfo.GetNextMatchRYCard(out league, true);
		if (btRyCardCount == 3 || btRyCardCount == 2) {
			if (goButtonCard != null) {
				goButtonCard.SetActive(true);
			}

			// 해당 이미지로 변경 
			switch (league) {
				case Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL: {
					UIImageButton imageButton = goButtonCard.transform.GetComponent<UIImageButton>();
					if (imageButton == null) {
						Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
						return;
					}

					imageButton.normalSprite = "red card_l";
					imageButton.hoverSprite = "red card_l";
					imageButton.pressedSprite = "red card_l";
					imageButton.UpdateImage();
				}
					break;

				case Constant.LEAGUE_TYPE.LEAGUETYPE_CUP: {
					UIImageButton imageButton = goButtonCard.transform.GetComponent<UIImageButton>();
					if (imageButton == null) {
						Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
						return;
					}
					
					imageButton.normalSprite = "red card_c";
					imageButton.hoverSprite = "red card_c";
					imageButton.pressedSprite = "red card_c";
					imageButton.UpdateImage();
				}
					break;

				case Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS: {
					UIImageButton imageButton = goButtonCard.transform.GetComponent<UIImageButton>();
					if (imageButton == null) {
						Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
						return;
					}
					
					imageButton.normalSprite = "red card_s";
					imageButton.hoverSprite = "red card_s";
					imageButton.pressedSprite = "red card_s";
					imageButton.UpdateImage();
				}
					break;

				default : {
					UIImageButton imageButton = goButtonCard.transform.GetComponent<UIImageButton>();
					if (imageButton == null) {
						Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
						return;
					}
					
					imageButton.normalSprite = "red card";
					imageButton.hoverSprite = "red card";
					imageButton.pressedSprite = "red card";
					imageButton.UpdateImage();
				}
					break;

			}
		}
		else if (btRyCardCount == 1) {
			if (goButtonCard != null) {
				goButtonCard.SetActive(true);
			}

			switch (league) {
				case Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL: {
					UIImageButton imageButton = goButtonCard.transform.GetComponent<UIImageButton>();
					if (imageButton == null) {
						Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
						return;
					}
					
					imageButton.normalSprite = "yellow card_l";
					imageButton.hoverSprite = "yellow card_l";
					imageButton.pressedSprite = "yellow card_l";
					imageButton.UpdateImage();
				}
					break;
					
				case Constant.LEAGUE_TYPE.LEAGUETYPE_CUP: {
					UIImageButton imageButton = goButtonCard.transform.GetComponent<UIImageButton>();
					if (imageButton == null) {
						Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
						return;
					}
					
					imageButton.normalSprite = "yellow card_c";
					imageButton.hoverSprite = "yellow card_c";
					imageButton.pressedSprite = "yellow card_c";
					imageButton.UpdateImage();
				}
					break;
					
				case Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS: {
					UIImageButton imageButton = goButtonCard.transform.GetComponent<UIImageButton>();
					if (imageButton == null) {
						Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
						return;
					}
					
					imageButton.normalSprite = "yellow card_s";
					imageButton.hoverSprite = "yellow card_s";
					imageButton.pressedSprite = "yellow card_s";
					imageButton.UpdateImage();
				}
					break;
					
				default : {
					UIImageButton imageButton = goButtonCard.transform.GetComponent<UIImageButton>();
					if (imageButton == null) {
						Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
						return;
					}
					
					imageButton.normalSprite = "yellow card";
					imageButton.hoverSprite = "yellow card";
					imageButton.pressedSprite = "yellow card";
					imageButton.UpdateImage();
				}
					break;
					
			}
		} else {
			if (goButtonCard != null) {
				goButtonCard.SetActive(false);
			}
		}

		// The injury icon displays the remaining days whenever InjuryDays is positive.
		if (playerInfo.InjuryDays > 0) {
			goButtonInjury.gameObject.SetActive(true);
			goButtonInjury.SetInjury(playerInfo.InjuryDays);
		}
		else {
			goButtonInjury.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Reuses the "ContractPopup" already under "Anchor" or instantiates the prefab. It then
	/// reparents it, sets scale 1 and z -100, and renames it so the next lookup finds it, before
	/// binding the player and activating it.
	/// </summary>
	public virtual void OnOpenPlayerInfoPopupWithContract() {
		GameObject objectPlayerInformation = null;
		Transform objectAnchor = GameObject.Find("Anchor").transform;
		if (objectAnchor.FindChild("ContractPopup") == null) {
			objectPlayerInformation = Instantiate(Resources.Load("Prefabs/ContractPopup")) as GameObject;
		}
		else {
			objectPlayerInformation = objectAnchor.FindChild("ContractPopup").gameObject;
		}

		if (objectPlayerInformation == null) {
			F1Logger.Logger.LogWarning("Contract Popup is NULL!");
			return;
		}
		objectPlayerInformation.transform.parent = objectAnchor;
		objectPlayerInformation.transform.localScale = Vector3.one;
		objectPlayerInformation.transform.localPosition = new Vector3(0, 0, -100.0f);
		objectPlayerInformation.name = "ContractPopup";
		objectPlayerInformation.GetComponent<PlayerInformation_ContractPopupSetter>().UpdateUI(playerInfo);
		objectPlayerInformation.SetActive(true);
	}

	/// <summary>
	/// A player who is not injured gets message 30118. With no treatment packs, a message offers
	/// OnGotoShopPage; otherwise the use popup is created for this player's serial.
	/// </summary>
	void OnClickInjury() {
		if (playerInfo.InjuryDays <= 0) {
			Util.AddMessageBox(30118, MessageBox.TYPE.OK, null);
			return;
		}

		if (Singleton<UserManager>.UniqueInstance.inventoryManager.GetItemCount(ItemCode.E_CODE.TREATMENT_PACK) == 0) {
			// 사용할 팩이 없음
			Util.AddMessageBoxWithImg(30119, "treatmentpack", MessageBox.TYPE.OK_CANCEL, OnGotoShopPage, null);
			return;
		}
		
		GameObject objectTreatmentPackPopup = Instantiate(Resources.Load ("Prefabs/TreatmentPackUsePopup")) as GameObject;
		TreatmentPackUsePopup objectPopup = objectTreatmentPackPopup.GetComponent<TreatmentPackUsePopup>();
		objectPopup.SetData(playerInfo.nPlayerSrl, null);
	}
	
	/// <summary>
	/// Preselects the recovery tab before switching to the Shop, so the shop opens on that tab.
	/// </summary>
	private void OnGotoShopPage() {
		Singleton<ShopManager>.UniqueInstance.eSelectTab = ShopUIController.E_TAB_TYPE_DETAIL.RECOVERY;
		UtilObject.UniqueInstance.CheckChangeInformation("Shop");
	}

}
