/*
 * A draggable player slot in the squad list that swaps its player with another list slot or places
 * him into a formation slot. OnDrag does two jobs: on its first call it fills the floating cursor
 * item and lifts this slot, and on later calls it moves the cursor to the mouse and lights
 * whichever list or formation slot is under it, tracking that target in infoLightedObject or
 * infoLightedForObject. On release, OnPress raycasts under the mouse to pick a target and checks
 * the pair against the current formation. It then passes both slots to the Squad_SwitchAnimation
 * singleton with OnSwitchProcessStart as the callback. OnSwitchProcessStart sends OnMoveFrom to
 * the target, whose OnSetDragData validates and performs the swap. Update keeps bIsClipping
 * current, so list slots scrolled out of the draggable panel are ignored as targets.
 */
using System;
using UnityEngine;
using F1Logger;

public class SquadListInfo : MonoBehaviour
{
    /// <summary>
    /// The player this slot shows, set by Init; its nPlayerSrl is what every swap and light message
    /// identifies the slot by.
    /// </summary>
    public PlayerInfo   playerInfo;
    /// <summary>
    /// Copied into drag messages as bFromFR or bToFR, which decide who gets IsFriendStarRole after
    /// a swap.
    /// </summary>
    public bool         isFriendsSlot;
    public SquadFunction SquadFunctionObject;

    /// <summary>
    /// Shared "tempFormation" cursor that follows the mouse while any slot is dragged; Init finds
    /// it by name.
    /// </summary>
    public GameObject               goCursorFormation;
    public UIPanel                  PanelCursorFormation;
    public UIPanel                  PanelCursorBack;
    public DragTempitem             tempDragItemData;
    public UIPanel                  PanelAlignLabel;

    public SquadOpenSelectPosition  selectButton;
    public GameObject               objectDisableBg;
    public UISprite                 spriteHoverImage;  // 롤 마우스 펴놓은            그림
    public UISprite                 spriteUnderImage;  // 롤  마우스 안펴놓은        그림

    /// <summary>
    /// True from the first OnDrag call until release; while it is true, OnHover ignores hover
    /// changes so the dragged slot keeps its select look.
    /// </summary>
    public bool mIsDragging = false;
    public int  iDragState;
    public GlobalFormationObject GlobalObject;
    /// <summary>
    /// Other list slot that this slot lifted as a drop target during its drag;
    /// SetSwitchEffect(true) restores it and forgets it.
    /// </summary>
    SquadListInfo	infoLightedObject;
    /// <summary>
    /// Formation slot currently lit as a drop target during this slot's drag; lighting a list slot
    /// turns it off again.
    /// </summary>
    SquadFormationInfo infoLightedForObject;

    public GameObject objectSwitchPositionBackground;
    public Camera cameraMain;

    void Start()
    {
        // Finds the hover sprite and the shared scene objects by name, so they must exist when the
        // slot starts.
        spriteHoverImage = gameObject.transform.FindChild("Sprite_HoverImage").GetComponent<UISprite>();

        GlobalObject         = GameObject.Find("Panel_Formation").GetComponent<GlobalFormationObject>();
        objectSwitchPositionBackground = GameObject.Find("Squad").transform.FindChild("Sprite_SwitchPositionBackground").gameObject;
        cameraMain    = GameObject.Find("Camera").GetComponent<Camera>();

		UIDraggablePanel draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		// Without an enclosing draggable panel, m_dragPannel stays null and Update never sets
		// bIsClipping.
		if (draggablePanel != null)
		{
			m_dragPannel = draggablePanel.panel;

			// Bounds of this slot in the panel's space, computed once here; Update compares them
			// against the clip area every frame.
			m_desiredBounds = NGUIMath.CalculateRelativeWidgetBounds(m_dragPannel.transform, transform);
		}
		else
		{
			F1Logger.Logger.LogWarning("can't found draggablePanel");
		}
    }

    public        void  TurnOnFromFormation (bool bOn)
    {
        // Once the hover sprite is switched, a missing switch background stops the method before
        // the slot is lifted or lowered.
        if( spriteHoverImage == null )
        {
            Logger.LogWarning("SquadListinfo TurnonFromformation, spriteHoverImage is NULL!");
            return;
        }

        spriteHoverImage.gameObject.SetActive(bOn);

        if( objectSwitchPositionBackground == null )
        {
            Logger.LogWarning("SquadListinfo TurnonFromformation, objectSwitchPositionBackground is NULL!");
            return;
        }

        // The flag is inverted because SetSwitchEffect(false) is the lifted state; passing true
        // for bFromFormation keeps the OnSetOnDragComponent message from going up the hierarchy.
        SetParentPanelEnable(!bOn, true);

        // "list_select" marks the slot as selected; OnSwitchFunction leaves a sprite with that
        // name alone, so mouse hover cannot override it.
        if( bOn == true)
            spriteHoverImage.spriteName = "list_select";
        else
            SetHoverImage();
    }


    // 스쿼드 포메이션 강제로 한테에서 선택  [슬롯 Hover]
    // 6. 선수 슬롯 (강제로 선택)   가뉴가 선택됨.
    public        void  Switch(bool bOn    )
    {
        // Turning on shows the select sprite and makes the drag cursor, its click back panel and
        // the align label visible (alpha 1); turning off hides them (alpha 0). Any of these panels
        // that is null is skipped.
        spriteHoverImage.gameObject.SetActive(bOn);
        if (bOn == true)
        {
            spriteHoverImage.spriteName = "list_select";
            if( PanelCursorFormation != null )
            {
                PanelCursorFormation.alpha = 1.0f;
            }
            if( PanelCursorBack != null )
            {
                PanelCursorBack.alpha = 1.0f;
            }
            if( PanelAlignLabel != null )
            {
                PanelAlignLabel.alpha = 1.0f;
            }
        }
        else
        {
            // Puts back the hover variant that matches the slot's colour, so the next hover shows
            // the right sprite.
            SetHoverImage();
            if( PanelCursorFormation != null )
            {
                PanelCursorFormation.alpha = 0.0f;
            }
            if(PanelCursorBack != null )
            {
                PanelCursorBack.alpha = 0.0f;
            }
            if( PanelAlignLabel != null )
                PanelAlignLabel.alpha = 0.0f;
        }
    }

    /// <summary>
    /// Binds the slot to a player and looks up by name the shared drag objects and the Squad object
    /// that OnDrag and OnPress rely on.
    /// </summary>
    public virtual void Init(PlayerInfo pInfo)
    {
        playerInfo           = pInfo;
        goCursorFormation    = GameObject.Find("tempFormation").gameObject;
        PanelCursorFormation = goCursorFormation.GetComponent<UIPanel>();
        PanelCursorBack      = goCursorFormation.transform.FindChild("Panel_SelectClick").GetComponent<UIPanel>();
        tempDragItemData     = goCursorFormation.GetComponent<DragTempitem>();
        SquadFunctionObject  = GameObject.Find("Squad").GetComponent<SquadFunction>();

        GameObject objectAlignLabel = GameObject.Find("AlignLabel");
        if( objectAlignLabel != null)
            PanelAlignLabel = objectAlignLabel.GetComponent<UIPanel>();
        
        // This needs 0_Common/Position under the slot; only the button child itself is optional.
        if( gameObject.transform.FindChild("0_Common").FindChild("Position").FindChild("Button_PositionBackground") )
        {
            selectButton = gameObject.transform.FindChild("0_Common").FindChild("Position").FindChild("Button_PositionBackground")
                .GetComponent<SquadOpenSelectPosition>();

            selectButton.nSrl = pInfo.nPlayerSrl;
        }

        // 라수    (디스에이블 처리)
        if (objectDisableBg != null)
        {
            // In the "Match" scene, the disable overlay follows MatchStrategyMgr.IsInactivePlayer;
            // in any other scene it shows for any lock type other than NONE.
            bool bIsMatch = Application.loadedLevelName == "Match";
            if (bIsMatch)
            {
                MatchStrategyMgr matchStrategyMgr = GameObject.Find("1_Panel_Strategy").GetComponent<MatchStrategyMgr>();
                objectDisableBg.SetActive(matchStrategyMgr.IsInactivePlayer(pInfo));
            }
            else
            {
                objectDisableBg.SetActive(pInfo.ePlayerLock != PlayerInfo.E_LOCK_TYPE.NONE );
            }
        }
    }

    /// <summary>
    /// Maps the under sprite to its "_over" variant, e.g. "list_red" gives "list_red_over"; with
    /// any other under sprite, the hover sprite keeps its current name.
    /// </summary>
    void SetHoverImage()
    {
        // Hover Sprite 설정 (포메이션과 색상 틀림)
        if (spriteUnderImage.spriteName == "list_non")            spriteHoverImage.spriteName = "list_over";
        else if (spriteUnderImage.spriteName == "list_violet")    spriteHoverImage.spriteName = "list_violet_over";
        else if (spriteUnderImage.spriteName == "list_yellow")    spriteHoverImage.spriteName = "list_yellow_over";
        else if (spriteUnderImage.spriteName == "list_red")       spriteHoverImage.spriteName = "list_red_over";
    }

    void OnHover(bool isOver)
    {
        if (!mIsDragging)
        {
            OnSwitchFunction(isOver);
        }
    }

    public void OnSwitchFunction(bool bIsOver)
    {
        // A selected slot ignores hover in and out until OnForceTurnOffHover or Switch(false)
        // clears the "list_select" name.
        if (spriteHoverImage.spriteName == "list_select")
            return;
        
        SetHoverImage();
        
        // Show item hover over it
        if (bIsOver)                    spriteHoverImage.gameObject.SetActive(true);
        else                            spriteHoverImage.gameObject.SetActive(false);
    }

    public void OnForceTurnOffHover()
    {
        // Resetting the name also clears "list_select", so later hovers work again.
        spriteHoverImage.spriteName = "list_over";
        spriteHoverImage.gameObject.SetActive(false);
    }

    public void SwitchAutosubCantMove(bool bIsOn)
    {
        // Only players outside the AUTOSUB_IN_1..SUB7 range (by enum value) ask the
        // great-grandparent to run CheckAutosubCantMove.
        if ( (int)playerInfo.Position < (int)Position.AUTOSUB_IN_1 || (int)playerInfo.Position > (int)Position.SUB7 )
            this.transform.parent.parent.parent.SendMessage("CheckAutosubCantMove", bIsOn);
    }

    public void SendPlayerFormationClickLightMessage(PlayerInfo pInfo, bool bOn )
    {
        // Only positions ordered before AUTOSUB_IN_1 have a formation light, so other players send
        // nothing.
        if ( (int)pInfo.Position < (int)Position.AUTOSUB_IN_1 )
        {
            PlayerFormationClickLightMessage playerFormationMessage = new PlayerFormationClickLightMessage();
            playerFormationMessage.nPlayerSrl = pInfo.nPlayerSrl;
            playerFormationMessage.bOn        = bOn;


            if ( GlobalObject )
                GlobalObject.SendMessage("SwitchFormationLight", playerFormationMessage);
        }
    }

    void SetParentPanelEnable( bool bIsOn, bool bFromFormation = false )
    {
        // bIsOn true returns the slot to the list and false lifts it; unless the call comes from
        // the formation, the great-grandparent also gets OnSetOnDragComponent with the same flag.
        SetSwitchEffect(bIsOn);

        if( bFromFormation == false )
            this.transform.parent.parent.parent.SendMessage("OnSetOnDragComponent", bIsOn);
    }

    // 제식적으로 기능 실행.  ex) 강제 활성화.  [슬롯 강제 활성화]
    // 3. 리스트 선수 슬롯
    public void SetSwitchEffect(bool bIsOn)
    {
        // The light flag is the inverse of bIsOn, so a lifted slot also lights its player on the
        // formation.
        SendPlayerFormationClickLightMessage(playerInfo, !bIsOn);

        if (!bIsOn)
        {
            // Lifting moves the slot forward to local z -110 and gives it its own UIPanel if it
            // has none.
            Vector3 backpos    = this.transform.localPosition;
            backpos.z          = -110;
            this.transform.localPosition = backpos;

            UIPanel panel = this.GetComponent<UIPanel>();
            if (panel == null)
            {
                this.gameObject.AddComponent<UIPanel>();
                // Tells the child widgets to look up their panel again after the new panel is
                // added.
                NGUITools.MarkParentAsChanged(gameObject);
            }
        }
        else
        {
            // Lowering puts z back to 0, hides the hover sprite and removes every UIPanel on the
            // object, not only one added above.
            Vector3 backpos    = this.transform.localPosition;
            backpos.z          = 0;
            this.transform.localPosition = backpos;
            spriteHoverImage.gameObject.SetActive(false);

            UIPanel[] panel = GetComponents<UIPanel>();
            for (int i = 0; i < panel.Length; i++)
            {
                UIPanel.Destroy(panel[i]);
            }

            if( infoLightedObject != null )
            {
                // Also restores the list slot this one lifted during its drag, so at most one
                // target stays raised.
                infoLightedObject.SetSwitchEffect(true);
                infoLightedObject = null;
            }
        }
    }

    public void TurnOffFunction()
    {
        // Full reset after a drop or a cancel: this slot goes back into the list, the auto-sub
        // block is released, its light goes off and all sibling hovers are cleared.
        SetParentPanelEnable(true);
        SwitchAutosubCantMove(false);
        SendPlayerFormationClickLightMessage(playerInfo, false);
        TurnOffAllList();

        // Restores every sibling list slot, this one included, in case a target was lifted by
        // another slot.
        for (int i = 0; i < this.transform.parent.childCount; i++)
        {
            SquadListInfo pInfo = this.transform.parent.GetChild(i).GetComponent<SquadListInfo>();
            if (pInfo)
                pInfo.SetSwitchEffect(true);
        }

        _EnabledSwitchPositionBackground = false;
    }

    public virtual void OnPress(bool isPressed)
    {
        // Presses are ignored while a switch animation is playing.
        if (MonoSingleton<Squad_SwitchAnimation>.UniqueInstance.bAnimation == true)
            return;

//   PRESS 눌렀을 때
        if( isPressed == true )
        {
        }
//   PRESS 에서 손을 뗐을 때
        else
        {
            // 무조건 선수 Hover 풀어주기.
            Switch(false);
            // Ending the drag here lets OnHover react again.
            mIsDragging = false;
            _EnabledSwitchPositionBackground = false;

            // 레이케스트 검사 하여 저장해 놓기.
            RaycastHit[] hits = Physics.RaycastAll(UICamera.currentCamera.ScreenPointToRay(Input.mousePosition));
			

            // Hide item hover over it
            objectSwitchPositionBackground.SetActive(false);
            // The list slot to animate a swap with; if it is still null after the scan, the drop
            // is cancelled.
            GameObject toObject = null;
            long       tosrl    = 0;

            // -------------- 드래그하다 놓으면.. (Click X) ---------------
            if (hits.Length > 0)
            {
                // Each hit is checked in the order RaycastAll returns, which is not sorted by
                // distance.
                for (int j = 0; j < hits.Length; j++)
                {
                    // 필드의 선수와 충돌 처리
                    SquadListInfo info = hits[ j ].transform.gameObject.GetComponent<SquadListInfo>();

                    // Dropping onto this player's own visible list slot cancels the drag.
                    if (info != null && info.bIsClipping == false )
                    {
                        if (info.playerInfo.nPlayerSrl == playerInfo.nPlayerSrl)
                        {
                            TurnOffFunction();
                            return ;
                        }
                    }
                    else
                    {
                        // Hits that are not an unclipped list slot are tried as formation slots,
                        // then as autoset or auto-sub order slots.
                        SquadFormationInfo formationInfo = hits[ j ].transform.gameObject.GetComponent<SquadFormationInfo>();
                        if (formationInfo != null)
                        {
                            // 포메이션에 있는 선수와 충돌 처리
                            if (formationInfo != null && playerInfo != null && formationInfo.playerInfo != null)
                            {
                                // Dropping onto the formation spot that already holds this player
                                // cancels the drag.
                                if (formationInfo.playerInfo.nPlayerSrl == playerInfo.nPlayerSrl)
                                {
                                    TurnOffFunction();
                                    return ;
                                }

                                // Looks for the sibling list slot that shows the formation player,
                                // so the swap animates between two list slots; if several match,
                                // the last one is used.
                                for (int i = 0; i < this.transform.parent.childCount; i++)
                                {
                                    SquadListInfo listInfo = this.transform.parent.GetChild(i).GetComponent<SquadListInfo>();

                                    if (listInfo == null || listInfo.playerInfo == null)
                                        continue;

                                    if (listInfo.playerInfo.nPlayerSrl != playerInfo.nPlayerSrl)
                                    {
                                        if (formationInfo.playerInfo.nPlayerSrl == listInfo.playerInfo.nPlayerSrl)
                                        {
                                            toObject = listInfo.gameObject;
                                            tosrl    = listInfo.playerInfo.nPlayerSrl;
                                        }
                                    }
                                }
                            }
                            // 선수명단 리스트에서 드래그하여 포메이션에 있는 슬롯으로 이동  [포메이션 슬롯에 있던 선수 무조건 이동]
                            else
                            {
                                // 후보 선출은 포메이션 안되는거.
                                if ( (int)playerInfo.Position >= (int)Position.AUTOSUB_IN_1)
                                {
                                    // Substitute-range players cannot go into an empty formation
                                    // spot: the slot is restored and all formation lights are
                                    // switched.
                                    SetParentPanelEnable(true);
                                    SwitchAutosubCantMove(false);
                                    GlobalObject.SendMessage("SwitchAllFormationLight");

                                    // not open 이기 때문에 return..
                                    return ;
                                }
                                // 선수명단 슬롯과, 포메이션슬롯이 교체되는 시점...
                                else
                                {
                                    // An empty formation spot takes the player directly through
                                    // OnMoveFrom, without the swap animation.
                                    if ( formationInfo.playerInfo == null )
                                    {
                                        MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.UI_Formation_Move);
                                        OnSwitchProcessStart(formationInfo.gameObject);
                                    }
                                }
                            }
                        }
                        // 현재 교체 리스트가 Autoset또는 autosuborder인 경우 기존 로직을 그대로 따른다.
                        else
                        {
                            // Autoset and auto-sub order slots also receive the player directly.
                            SquadAutosetInfo    autosetInfo    = hits[ j ].transform.gameObject.GetComponent< SquadAutosetInfo >();
                            if ( autosetInfo != null )
                                OnSwitchProcessStart( autosetInfo.gameObject );
                            else
                            {
                                SquadAutosubOrderInfo autosubOrderInfo = hits[ j ].transform.gameObject.GetComponent< SquadAutosubOrderInfo >();
                                if ( autosubOrderInfo != null )
                                    OnSwitchProcessStart( autosubOrderInfo.gameObject );
                            }
                        }
                    }

                    // Any unclipped list slot that was hit becomes the swap target and ends the
                    // scan. The first such list slot in the raycast order wins.
                    if( info != null && info.bIsClipping == false )
                    {
                        toObject = hits[ j ].transform.gameObject;
                        tosrl    = info.playerInfo.nPlayerSrl;
                        break;
                    }
                }
            }

            if (toObject != null)
            {
                UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
                TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;


                // The current formation must accept this pair before anything animates; a refusal
                // resets the slots.
                if ( teamInfo.m_aFormation[userInfo.nCurrentFormationNum].SwapPlayerCheck(playerInfo.nPlayerSrl, tosrl) == false )
                {
                    TurnOffFunction();
                    return ;
                }

                // A false return means the animation could not be set up, and the drag is reset.
                bool bNotNull = MonoSingleton<Squad_SwitchAnimation>.UniqueInstance.SetData(gameObject, toObject, new Action<GameObject>(OnSwitchProcessStart), GlobalObject.gameObject, playerInfo.nPlayerSrl, tosrl);

                if (bNotNull == false)
                {
                    TurnOffFunction();
                }
            }
            else
            {
                TurnOffFunction();
            }
        }
    }

    /// <summary>
    /// Only sibling slots that have a player get their hover cleared.
    /// </summary>
    public void TurnOffAllList()
    {
        for (int i = 0; i < this.transform.parent.childCount; i++)
        {
            SquadListInfo pInfo = this.transform.parent.GetChild(i).GetComponent<SquadListInfo>();

            if (pInfo == null || pInfo.playerInfo == null)
                continue;

            pInfo.OnForceTurnOffHover();
        }
    }

    /// <summary>
    /// Fills the sending half of the message: this player, the list as the drag source and this
    /// slot's friend flag. The target fills in its own half in OnMoveFrom.
    /// </summary>
    public void OnSwitchProcessStart(GameObject objectTarget)
    {
        FORMATION_DRAG_MESSAGE_OBJECT objectMessage;
        objectMessage = new FORMATION_DRAG_MESSAGE_OBJECT();

        objectMessage.nFromSrl = playerInfo.nPlayerSrl;
        objectMessage.nFromDrag = Constant.DRAG_DROP_FROM.DRAG_DROP_FROM_PLAYER_LIST;
        objectMessage.bFromFR = isFriendsSlot;


        // DontRequireReceiver lets the message go to targets without an OnMoveFrom handler.
        objectTarget.SendMessage("OnMoveFrom", objectMessage, SendMessageOptions.DontRequireReceiver);
        TurnOffFunction();
    }

    public void SetListPanleLightOn()
    {
        // Lifts this slot and tells the parent, shows the switch background and the penalty
        // tooltip for the player's preferred position, then blocks auto-sub moves and lights the
        // formation.
        SetParentPanelEnable(false);
        _EnabledSwitchPositionBackground = true;
        GlobalObject.AlignLabel.GetComponent<FormationLabelMgr>().ShowPenalty(playerInfo.GetPreferPosition());

        SwitchAutosubCantMove(true);  // 교체 " 강제 AUTO " 2 번 터치 처리


        NGUITools.MarkParentAsChanged(this.gameObject);
        SendPlayerFormationClickLightMessage(playerInfo, true);
    }

// 드래그 하기 시작할 떄.
    public virtual void OnDrag(Vector2 delta)
    {
        // Drags are ignored while a switch animation is playing, and also while the component is
        // disabled.
        if (MonoSingleton<Squad_SwitchAnimation>.UniqueInstance.bAnimation == true)
            return;

        if (enabled == true)
        {
            // On the first drag event, loads the cursor with this player's name, jersey number,
            // position, preferred role and the matching field background.
            if (mIsDragging == false)
            {
                MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.UI_Formation_Click);
                Switch(true);
                mIsDragging = true;

                tempDragItemData.labelName.text   = playerInfo.caConstAttr.sLastName;
                tempDragItemData.labelNum.text    = playerInfo.nJerseyNumber.ToString();

                tempDragItemData.PlayerPos        = playerInfo.Position;
                tempDragItemData.RolePlayerPos    = (Position)playerInfo.caConstAttr.nPreferPosition1;
                tempDragItemData.nPlayerSrl       = playerInfo.nPlayerSrl;
                string strFieldBackground         = null;
                SquadFunctionObject.FindFormationBackground(tempDragItemData.RolePlayerPos, ref strFieldBackground);
                tempDragItemData.spriteBack.spriteName = strFieldBackground;

                Vector3 posback   = goCursorFormation.transform.localPosition;
                posback.z         = 30;
                goCursorFormation.transform.localPosition = posback;

                SetListPanleLightOn();
            }
            else
            {
                // Moves the cursor to the mouse on the main camera, then resets only its local z
                // to -120, so x and y follow the pointer.
                Vector3  inputMousePos    = Input.mousePosition;
                inputMousePos             = cameraMain.ScreenToWorldPoint(inputMousePos);
                goCursorFormation.transform.position = inputMousePos;

                Vector3 posback            = goCursorFormation.transform.localPosition;
                posback.z                  = -120;
                goCursorFormation.transform.localPosition = posback;

                RaycastHit[] hits = Physics.RaycastAll(UICamera.currentCamera.ScreenPointToRay(Input.mousePosition));

                // Only the first hit that changes the highlight is handled; each handled case
                // returns at once.
                for (int j = 0; j < hits.Length; j++)
                {
                    SquadListInfo info = hits[ j ].transform.gameObject.GetComponent<SquadListInfo>();
                    SquadFormationInfo infoFormation = hits[ j ].transform.gameObject.GetComponent<SquadFormationInfo>();

                    // Light off, Light On
                    if (info != null && info.bIsClipping == false )
                    {
                        if( infoLightedForObject != null )
                        {
                            infoLightedForObject.SetSwitchEffect(false);
                            infoLightedForObject = null;
                        }

                        if(infoLightedObject != null)
                        {
                            if( info.playerInfo.nPlayerSrl != infoLightedObject.playerInfo.nPlayerSrl )
                            {
                                infoLightedObject.SetSwitchEffect(true);
                            }
                            else
                            {
                                return;
                            }
                        }

                        if( info.playerInfo.nPlayerSrl != playerInfo.nPlayerSrl )
                        {
                            info.SetParentPanelEnable(false);

                            infoLightedObject = info;
                            return ;
                        }
                    }
                    else if( infoFormation != null && infoFormation.playerInfo != null)
                    {
                        if( infoLightedObject != null )
                        {
                            infoLightedObject.SetSwitchEffect(true);
                            infoLightedObject = null;
                        }

                        if( infoLightedForObject != null )
                        {
                            if( infoFormation.playerInfo.nPlayerSrl != infoLightedForObject.playerInfo.nPlayerSrl )
                            {
                                infoLightedForObject.SendFormationClickLightMessage(infoLightedForObject.playerInfo, false );
                                infoLightedForObject.SetSwitchEffect(false);
                            }
                            else
                            {
                                return;
                            }
                        }

                        if( infoFormation.playerInfo.nPlayerSrl != playerInfo.nPlayerSrl )
                        {
                            infoFormation.SetSwitchEffect(true);
                            infoFormation.SendFormationClickLightMessage(infoFormation.playerInfo, true);
                            infoLightedForObject = infoFormation;

                            return ;
                        }
                    }
                }
            }
        }
    }

    public void OnMoveFrom(FORMATION_DRAG_MESSAGE_OBJECT message)
    {
        Debug.Log("OnMoveFrom " + gameObject.name);
        if( playerInfo != null )
        {
            // Fills the receiving half of the message; an empty slot leaves nToSrl as sent, and
            // OnSetDragData drops a zero value.
            message.nToSrl = playerInfo.nPlayerSrl;
            message.bToFR  = isFriendsSlot;
        }

        Debug.Log(" moveFrom from " + message.nFromSrl);
        Debug.Log(" moveFrom to " + message.nToSrl);

        OnSetDragData(message);
    }

    void OnClick()
    {
        // A plain click clears the selection and restores every sibling slot.
        Switch(false);
        _EnabledSwitchPositionBackground = false;

        for (int i = 0; i < this.transform.parent.childCount; i++)
        {
            SquadListInfo pInfo = this.transform.parent.GetChild(i).GetComponent<SquadListInfo>();
            if (pInfo)
                pInfo.SetSwitchEffect(true);
        }
    }

    public virtual void OnOpenPlayerInfoPopup()
    {
        // In the "Match" scene, and only when nPlayerSrl and nCSN are both positive, the info is
        // requested from the server with the serial written by Encode8; in any other case the
        // local popup is opened and filled from playerInfo.
        if( Application.loadedLevelName == "Match" && playerInfo.nPlayerSrl > 0 && playerInfo.nCSN > 0 )
        {
            NetworkModule.OutPacket kOutPacket = new NetworkModule.OutPacket( Protocol.ECLIENTINTER.CI_PlayerInfoDBRequest );
            kOutPacket.Encode8( playerInfo.nPlayerSrl );
            MonoSingleton<NetworkManager>.UniqueInstance.SendPacket( kOutPacket, Protocol.EINTERCLIENT.NUM_IC );
        }
        else
        {
            Util.CreatePlayerInfoPopup();

            PlayerInformationController targetObject = (PlayerInformationController)FindObjectOfType(typeof(PlayerInformationController));   // @API 이런코드 안좋은 코드.

            if( targetObject != null)
            {
                targetObject.UpdateUI(playerInfo, true, true, true, false);
                targetObject.objectFrom = this.gameObject;
            }
        }
    }

    public virtual void OnOpenPlayerInfoPopupWithContract()
    {
        GameObject objectPopup = null;
        Transform  transAnchor = GameObject.Find("Anchor").transform;

        // Reuses an existing ContractPopup under Anchor, or creates one from the prefab; naming it
        // below lets the next call find it.
        if( transAnchor.FindChild("ContractPopup") == null )
            objectPopup  = Instantiate(Resources.Load("Prefabs/ContractPopup")) as GameObject;
        else
            objectPopup = transAnchor.FindChild("ContractPopup").gameObject;

        if( objectPopup == null )
        {
            Logger.LogWarning("Contract Popup is NULL!");
            return ;
        }

        objectPopup.transform.parent       = transAnchor;
        objectPopup.transform.localScale   = Vector3.one;
        objectPopup.transform.localPosition= new Vector3(0f, 0f, -100f);
        objectPopup.name                   = "ContractPopup";

        objectPopup.GetComponent<PlayerInformation_ContractPopupSetter>().UpdateUI(playerInfo);
        objectPopup.SetActive(true);
    }

    // (경고) 포메이션 타입이 바뀐 HOST 가   FromSlot을 선정한 단계일 수밖에 없음.
    // 드래깅끝나서 선수이동 서버에서 검증..
    public virtual void OnSetDragData(FORMATION_DRAG_MESSAGE_OBJECT Message)
    {
        // Checks run in order: identical or zero serials are ignored, MatchStrategyMgr.IsChangable
        // gates swaps in a match, and first-team against MARKET-locked players in either direction
        // shows an error. Only a successful SwapPlayer then refreshes the UI.
        if (Message.nFromSrl == Message.nToSrl)
        {
            return;
        }
        if (Message.nFromSrl == 0 || Message.nToSrl == 0)
        {
            return;
        }
        TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
        UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;

        // Both serials are expected to belong to the team, because the checks below use the
        // results directly.
        PlayerInfo playerFromInfo = teamInfo.GetPlayerBySrl(Message.nFromSrl);
        PlayerInfo playerToInfo = teamInfo.GetPlayerBySrl(Message.nToSrl);

        // 해당 스카우트의 코치,감독은 선수교체 불가.
        bool bIsMatch = Application.loadedLevelName == "Match";

        if( bIsMatch == true )
        {
            MatchStrategyMgr matchStrategyMgr = GameObject.Find("1_Panel_Strategy").GetComponent<MatchStrategyMgr>();
            if( matchStrategyMgr.IsChangable(playerFromInfo, playerToInfo) == false)
                return ;
        }

        // 1군선수와 시장 선수는 교체 불가.
        if( playerFromInfo.IsFirstTeam() == true && playerToInfo.ePlayerLock == PlayerInfo.E_LOCK_TYPE.MARKET )
        {
            // 시장과 beest 교체 불가능
            Util.AddMessageBox( ErrorCode.E_TYPE.MARKET_CANT_SWTICH_BEST11 );
            return;
        }
        else if( playerToInfo.IsFirstTeam() == true && playerFromInfo.ePlayerLock == PlayerInfo.E_LOCK_TYPE.MARKET )
        {
            // 시장과 beest 교체 불가능
            Util.AddMessageBox( ErrorCode.E_TYPE.MARKET_CANT_SWTICH_BEST11 );
            return;
        }

        if (teamInfo.m_aFormation[userInfo.nCurrentFormationNum].SwapPlayer(Message.nFromSrl, Message.nToSrl ))
        {
            // The friend role follows the slot: if the receiving slot is a friend slot, the
            // incoming player takes the role; bFromFR does the reverse, and if both flags are set,
            // this second block wins.
            if (Message.bToFR)
            {
                playerFromInfo.IsFriendStarRole = true;
                playerToInfo.IsFriendStarRole   = false;
            }
            if (Message.bFromFR)
            {
                playerFromInfo.IsFriendStarRole = false;
                playerToInfo.IsFriendStarRole   = true;
            }

            // Reorders the list slots for the two swapped serials, when the controller is found.
            SquadPlayer_UI_Controller squadPlayerList = GameObject.Find("Squad/Panel_PlayerList/Panel_PlayerList").GetComponent<SquadPlayer_UI_Controller>();  // 슬롯 순서를 리셋한다.

            if( squadPlayerList != null )
                squadPlayerList.ResetPosition(Message.nFromSrl, Message.nToSrl);


            // 포메이션 표시
            SquadFormationSelectController squadController = GameObject.Find("Squad/Panel_Formation").GetComponent<SquadFormationSelectController>();

            // 선수 위치해 따른 포메이션 라벨 리셋
            squadController.OnResetAllFormation();

            // 교체한 선수의 Role 포지션에 따른 패널티 툴팁 리셋
            squadController.pFormationController.ShowRolePenaltyTooltip( Message.nFromSrl);
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        // Show item hover over it
        bool bValidForPlayerSrl = Singleton<UserManager>.UniqueInstance.CheckPlayerSrlNotEqual( playerInfo, other );
        // Hover and formation light are turned on only when CheckPlayerSrlNotEqual accepts this
        // player and the collider.
        if( bValidForPlayerSrl == false )
            return ;

        OnHover(true);                 // 필드 라이트
        SendPlayerFormationClickLightMessage(playerInfo, true);
    }

    public void OnTriggerExit(Collider other)
    {
        // Hide item hover over it
        OnHover(false);                 // 필드 라이트
        // Hover is always dropped on exit, but the light is switched off only when the same check
        // passes.
        bool bValidForPlayerSrl = Singleton<UserManager>.UniqueInstance.CheckPlayerSrlNotEqual( playerInfo, other );
        if( bValidForPlayerSrl == true )
            SendPlayerFormationClickLightMessage(playerInfo, false);
    }
  
		 /// <summary>
		 /// Clip panel of the enclosing draggable panel; null when there is none.
		 /// </summary>
		 private UIPanel      m_dragPannel = null;
		 private Bounds       m_desiredBounds;
		 /// <summary>
		 /// True while the slot is scrolled out of the list's view; drop and highlight code skips
		 /// such list slots.
		 /// </summary>
		 public  bool         bIsClipping = false;
		 
		 public void Update() {
		 	 
		    if (m_dragPannel != null) {
				// The constrain offset is zero when the slot lies inside the clip area; once its
				// vertical size exceeds the slot height, the slot counts as clipped. For example,
				// with a 60-high slot, an offset of 40 still counts as visible and 80 counts as
				// clipped.
				float _y_constraint = Mathf.Abs(m_dragPannel.CalculateConstrainOffset(m_desiredBounds.min, m_desiredBounds.max).y);
				
				if (_y_constraint <= m_desiredBounds.size.y) {
					bIsClipping = false;
				}
				else {
					bIsClipping = true;
				}
				
		    }
		 }
		 
    // --------------------------------------[ getter , setter ]------------------------------------------------------
    private bool _EnabledSwitchPositionBackground
    {
        set
        {
            // Setter only: shows or hides the switch background and moves the AlignFormation
            // parent to local z -80 when shown and -10 when hidden; showing it also hides the role
            // penalty tooltip.
            objectSwitchPositionBackground.SetActive( value );
            Transform alignFormationParent = GlobalObject.AlignFormation.transform.parent;
            XformExtension.SetLocalPositionZ( alignFormationParent.transform, value == true ? -80.0f : -10.0f );

            if( value == true ) {
                SquadFormationMgr formationMgr = GlobalObject.AlignFormation.GetComponent< SquadFormationMgr >();
                if( formationMgr != null ) {
                    formationMgr.HideRolePenaltyTooltip();
                }
            }
        }
    }
}
