/*
 * Fills one row of a player list from a PlayerInfo: position role, level, star grade, stat labels,
 * skill badge, stamina gauge and status buttons. Set is the entry point. It stores the info in
 * pPlayerInfo, then calls UpdateUIStamina and SetStatus, and the click handlers later read the
 * same stored info, so Set must run before any click reaches this row. The scene name decides
 * several branches. In "Match" the level-up marker is hidden, the star grade uses the origin
 * attributes, the card state comes from MatchSceneManager, and each click handler returns at once.
 * Status buttons are chosen in order: market first, then contract, then card and injury.
 */
using UnityEngine;

/// <summary>
/// 포지션/능력치 정보가 비어있는 Line에 표시될 정보
/// (구)PlayerSquadInfoPanel.cs
/// </summary>
public class PlayerListItemDataPlayer : MonoBehaviour {
	
	/// <summary>
	/// Player last passed to Set. UpdateUIStamina, UpdateUIInjury and the click handlers read it,
	/// and the click handlers use its serial to look the player up again in the user's own team.
	/// </summary>
	private PlayerInfo pPlayerInfo = null;
	
	public UIRole Role;
	public GradeStar StatStar;
	
	[Header("UI Level")]
	public UILabel LabelAtkLevel;
	public UILabel LabelDefLevel;
	public UILabel LabelPhyLevel;
	public GameObject GOSkill;
	public UISprite SpriteSkillIcon;
	public UISprite SpriteSkillExpForeground;
	public UILabel LabelSkillLevel;
	public UILabel LabelLevel;
	public GameObject GOTotalStatLevelUpObject;
	public UISprite SpriteStaminaForeground;

    public GameObject objectButtonCard;
    public Injury_UI_Controller objectButtonInjure;
    public GameObject objectButtonExpire;
    public GameObject objectButtonMarket;
	
    public ConditionSetter SpriteCondition;
    public UISprite SpriteUnderline;
	
	
	private void Start () {
	
	}
	
	private void Update () {

	}
	
	/// <summary>
	/// Shows either the level-up marker or the star grade, never both. The off branch tolerates an
	/// unassigned marker object; Set takes the on branch only for the user's own player outside the
	/// Match scene.
	/// </summary>
	private void SetTotalLevelup(bool bOn) {
		if (bOn) {
			GOTotalStatLevelUpObject.SetActive(true);
            StatStar.gameObject.SetActive(false);
		} else {
			if (GOTotalStatLevelUpObject != null)	GOTotalStatLevelUpObject.SetActive(false);
            StatStar.gameObject.SetActive(true);
		}
	}
	
	// populated에 player 정보를 텍스트에 표시해주기 위한 함수
	public void Set(PlayerInfo pInfo)
    {
		pPlayerInfo = pInfo;
        
		// 포지션
		Role.Set((Position)(pInfo.caConstAttr.nPreferPosition1));
		
		// LEVEL
		if (LabelLevel) {
			LabelLevel.text = pInfo.GetPlayerLevel().ToString();
			LabelLevel.GetComponent<TooltipColumn>().SetTooltipData(LabelLevel.text);
		}
		
		// The scene check is used below: in "Match" the level-up marker stays hidden and the grade
		// uses the origin attributes instead of the current ones.
		bool bMatchScene = Application.loadedLevelName == "Match";
		// 능력치
		if( !bMatchScene ) {
			// Only the user's own players (CSN equal to the logged-in user's) can show the marker,
			// and only when at least one of attack, defense or PM can still be raised.
			if(pInfo.nCSN == Singleton<UserManager>.UniqueInstance.UserInfo.CSN) {
				if( pInfo.IsAttackPlusAble() || pInfo.IsDefensePlusAble() || pInfo.IsPMPlusAble()   ){
					SetTotalLevelup(true);
				} else {
					SetTotalLevelup(false);
				}
			} else {
				SetTotalLevelup(false);
			}
		} else {
			SetTotalLevelup(false);	
		}
		
        if( !bMatchScene ) {
            // The star grade takes offense, defense, PM and total sums. Outside a match these come
            // from caVarAttr and inside from caOriginVarAttr, while the labels and underline below
            // always use caVarAttr.
            StatStar.SetGrade(	pPlayerInfo.caVarAttr.GetOffenseStatSum(),
    							pPlayerInfo.caVarAttr.GetDefenseStatSum(),
    							pPlayerInfo.caVarAttr.GetPMStatSum(),
    							pPlayerInfo.caVarAttr.GetStatSum());
        } else {
            StatStar.SetGrade(	pPlayerInfo.caOriginVarAttr.GetOffenseStatSum(),
    							pPlayerInfo.caOriginVarAttr.GetDefenseStatSum(),
    							pPlayerInfo.caOriginVarAttr.GetPMStatSum(),
    							pPlayerInfo.caOriginVarAttr.GetStatSum());
        }

        // 능력치별 underline
        if (SpriteUnderline) {
            // Thresholds are checked from highest down, so the first match wins. A total of 3150
            // fails 3200 but passes 3100 and gets "list_red"; anything under 3000 gets "list_non".
            if (pInfo.caVarAttr.GetStatSum() >= 3200)
                SpriteUnderline.spriteName = "list_violet";
            else if (pInfo.caVarAttr.GetStatSum() >= 3100) {
                SpriteUnderline.spriteName = "list_red";
            } else if (pInfo.caVarAttr.GetStatSum() >= 3000) {
                SpriteUnderline.spriteName = "list_yellow";
            } else {
                SpriteUnderline.spriteName = "list_non";
            }
        }

        // 연습
        if (SpriteCondition != null)
            SpriteCondition.SetSpriteImg(pInfo.bCondition, pInfo.nPlayerSrl);
        
        // 체력
		UpdateUIStamina();
        // Runs after the stamina gauge is set; the status buttons are derived from the same pInfo,
        // see SetStatus for the order of states.
        SetStatus(pInfo);
        
		// 스킬
        if (pInfo.nSkillID != 0)
        {
            // A nonzero skill ID turns the skill badge on, and the icon comes from the level-table
            // entry for that exact ID.
            var levelInfo = Singleton<TFPermanentData>.UniqueInstance.GetSkillLevelInfo(pInfo.nSkillID);
            SpriteSkillIcon.spriteName = levelInfo.sIconS;
            SpriteSkillIcon.MakePixelPerfect();

            // The icon is first snapped to its pixel size, then moved to a fixed local offset of
            // (-0.5, -0.5), keeping its z.
            var pos = SpriteSkillIcon.transform.localPosition;
            pos.x = -0.5f;
            pos.y = -0.5f;

            SpriteSkillIcon.transform.localPosition = pos;
            // The last two digits of the skill ID give the level. ID 10203 gives 10203 % 100 = 3,
            // shown as "03" by the D2 format, and the next level's entry is looked up as ID 10204.
            int skillLevel = pInfo.nSkillID % 100;
            LabelSkillLevel.text = skillLevel.ToString("D2");
            LabelSkillLevel.SendMessage("SetTooltipData", pInfo, SendMessageOptions.DontRequireReceiver);
            int nNextIndex = pInfo.nSkillID + 1;
            var NextLevelInfo = Singleton<TFPermanentData>.UniqueInstance.GetSkillLevelInfo(nNextIndex);
            if (NextLevelInfo != null)
            {
                // Progress toward the next level is kept as a whole percent. 45 exp toward a
                // next-level requirement of 200 gives 22.5, truncated to 22, so fillAmount becomes
                // 0.22. With no next-level entry the gauge is shown full.
                int nGaugeDegree = (int)(((float)pInfo.nSkillExp / (float)NextLevelInfo.nExp) * 100.0f);
                SpriteSkillExpForeground.fillAmount = (nGaugeDegree / 100.0f );
            }
            else
                SpriteSkillExpForeground.fillAmount = 1.0f;

            GOSkill.SetActive(true);
        }
        else
        {
            GOSkill.SetActive(false);
        }
		// Attack, defense and physical labels are filled only when all three are assigned. Each
		// gets its sum as text, the same text as its tooltip, and a color from
		// Util.SetScoreLabelColor based on that sum.
		if (LabelAtkLevel && LabelDefLevel && LabelPhyLevel) {
			LabelAtkLevel.text = pInfo.caVarAttr.GetOffenseStatSum().ToString();  
			LabelDefLevel.text = pInfo.caVarAttr.GetDefenseStatSum().ToString();  
			LabelPhyLevel.text = pInfo.caVarAttr.GetPMStatSum().ToString();  
			LabelAtkLevel.SendMessage("SetTooltipData", LabelAtkLevel.text, SendMessageOptions.DontRequireReceiver);
			LabelDefLevel.SendMessage("SetTooltipData", LabelDefLevel.text, SendMessageOptions.DontRequireReceiver);
			LabelPhyLevel.SendMessage("SetTooltipData", LabelPhyLevel.text, SendMessageOptions.DontRequireReceiver);
			Util.SetScoreLabelColor(2, ref LabelAtkLevel, pInfo.caVarAttr.GetOffenseStatSum());
			Util.SetScoreLabelColor(2, ref LabelDefLevel, pInfo.caVarAttr.GetDefenseStatSum());
			Util.SetScoreLabelColor(2, ref LabelPhyLevel, pInfo.caVarAttr.GetPMStatSum());
		}
    }

    /// <summary>
    /// Decides which status buttons are visible for the row. It needs all four buttons assigned,
    /// otherwise it returns without touching them. After hiding all four it checks, in order: a
    /// market lock outside Match shows only the market button and stops; the user's own player with
    /// seven or fewer contract days left shows only the expire button and stops; otherwise a red or
    /// yellow card for the relevant league may show, followed by the injury button. A missing
    /// UIImageButton logs a warning and ends the method early, skipping later steps.
    /// </summary>
    private void SetStatus(PlayerInfo pInfo)
    {
        if (objectButtonMarket == null || objectButtonExpire == null || objectButtonCard == null || objectButtonInjure == null)
            return;
        // 스카우트(추적), 구매성공(보유중) 상태 체크
        if (objectButtonMarket != null && objectButtonExpire != null && objectButtonCard != null && objectButtonInjure != null)
        {
            // Each button receives the PlayerInfo as tooltip data before being hidden, so any
            // button shown below already carries the current player.
            objectButtonExpire.SendMessage("SetTooltipData", pInfo, SendMessageOptions.DontRequireReceiver);
            objectButtonCard.SendMessage("SetTooltipData", pInfo, SendMessageOptions.DontRequireReceiver);
            objectButtonInjure.SendMessage("SetTooltipData", pInfo, SendMessageOptions.DontRequireReceiver);
            objectButtonMarket.SendMessage("SetTooltipData", pInfo, SendMessageOptions.DontRequireReceiver);
            objectButtonMarket.SetActive(false);
            objectButtonExpire.SetActive(false);
            objectButtonCard.SetActive(false);
            objectButtonInjure.gameObject.SetActive(false);
        }

        bool bMatchScene = Application.loadedLevelName == "Match";

        // 마켓 추가
        if (!bMatchScene && pInfo.ePlayerLock == PlayerInfo.E_LOCK_TYPE.MARKET)
        {
            if (objectButtonMarket != null && objectButtonExpire != null && objectButtonCard != null && objectButtonInjure != null)
            {
                objectButtonMarket.SetActive(true);

                objectButtonExpire.SetActive(false);
                objectButtonCard.SetActive(false);
                objectButtonInjure.gameObject.SetActive(false);
            }

            return;
        }
        else
        {
            if (objectButtonMarket != null)
                objectButtonMarket.SetActive(false);
        }

        // 계약 만료일
        if (!bMatchScene && pInfo.nCSN == Singleton<UserManager>.UniqueInstance.UserInfo.CSN)
        {
            // Remaining days pick the icon: 0 or less gives the expired sprites, 1 to 7 the
            // contract sprites. For example, 3 days shows the expire button with "icon_contract".
            // More than 7 hides the expire button and falls through to the card check.
            int restContractDay = pInfo.GetRemainContractDay();
            if (restContractDay <= 7)
            {
                if (objectButtonMarket != null && objectButtonExpire != null && objectButtonCard != null && objectButtonInjure != null)
                {
                    objectButtonMarket.SetActive(false);
                    objectButtonExpire.SetActive(true);
                    objectButtonCard.SetActive(false);
                    objectButtonInjure.gameObject.SetActive(false);
                }

                // C_CLAZZ1657_COMMON_CONTRACT_EXPIRATION
                // 이 계약이 만료되고 나면 팀에 더이상 소속될 수 없습니다.
                if (restContractDay <= 0)
                {
                    var btnImg = objectButtonExpire.transform.GetComponent<UIImageButton>();
                    if (btnImg == null)
                    {
                        Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
                        return;
                    }
                    btnImg.normalSprite = "icon_expire";
                    btnImg.hoverSprite = "icon_expire_over";
                    btnImg.pressedSprite = "icon_expire_down";
                    btnImg.UpdateImage();
                }
                else if (restContractDay <= 7) // 7일간 만료되는 계약
                {
                    var btnImg = objectButtonExpire.transform.GetComponent<UIImageButton>();
                    if (btnImg == null)
                    {
                        Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
                        return;
                    }
                    btnImg.normalSprite = "icon_contract";
                    btnImg.hoverSprite = "icon_contract_over";
                    btnImg.pressedSprite = "icon_contract_down";
                    btnImg.UpdateImage();
                }

                // Returning here keeps the card and injury buttons hidden while the contract
                // warning is shown.
                objectButtonCard.SetActive(false);
                objectButtonInjure.gameObject.SetActive(false);
                return;
            }
            else
            {
                if (objectButtonExpire != null)
                    objectButtonExpire.SetActive(false);
            }
        }

        // 카드
        byte cardState = 0;
        // Where the card state comes from depends on the scene. PVE team management forces 0 with
        // league type PVE. Match reads the league from MatchSceneManager. Any other scene asks for
        // the next match's card, with its league returned through the out parameter.
        bool bPVETeamManage = Application.loadedLevelName == "PVETeamManage"; // PVE팀매니징 창일때는 경기중 카드상테가 보이면 안됨
        var nLeagueType = Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL;
        if (bPVETeamManage)
        {
            cardState = 0;
            nLeagueType = Constant.LEAGUE_TYPE.LEAGUE_TYPE_PVE;
        }
        else if (bMatchScene)
        {
            // If no object named "MatchSceneManager" is found, cardState stays 0 and the card
            // button ends up hidden.
            GameObject main = GameObject.Find("MatchSceneManager");
            if (main)
            {
                MatchSceneManager msManager = main.GetComponent<MatchSceneManager>();
                nLeagueType = (Constant.LEAGUE_TYPE)msManager.nLeagueType;
                cardState = pInfo.GetCardState(nLeagueType);
            }
        }
        else
        {
            cardState = pInfo.GetNextMatchRYCard(out nLeagueType, true);
        }

        // Card states 2 and 3 both show a red card, 1 shows a yellow card, and anything else hides
        // the button.
        if (cardState == 3     // 빨간카드
            || cardState == 2)
        {
            if (objectButtonCard != null)
            {
                objectButtonCard.SetActive(true);
            }
            // League type picks the sprite suffix: normal league "_l", cup "_c", champions "_s",
            // and any other league the plain name. Normal, hover and pressed all use the same
            // sprite.
            switch (nLeagueType)
            {
                case Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL:            // 리그
                    {
                        var btnImg = objectButtonCard.transform.GetComponent<UIImageButton>();
                        if (btnImg == null)
                        {
                            Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
                            return;
                        }
                        btnImg.normalSprite = "red card_l";
                        btnImg.hoverSprite = "red card_l";
                        btnImg.pressedSprite = "red card_l";
                        btnImg.UpdateImage();
                    }
                    break;
                case Constant.LEAGUE_TYPE.LEAGUETYPE_CUP:               // 컵 = 유로파
                    {
                        var btnImg = objectButtonCard.transform.GetComponent<UIImageButton>();
                        if (btnImg == null)
                        {
                            Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
                            return;
                        }
                        btnImg.normalSprite = "red card_c";
                        btnImg.hoverSprite = "red card_c";
                        btnImg.pressedSprite = "red card_c";
                        btnImg.UpdateImage();
                    }
                    break;
                case Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS:        // 챔프
                    {
                        var btnImg = objectButtonCard.transform.GetComponent<UIImageButton>();
                        if (btnImg == null)
                        {
                            Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
                            return;
                        }
                        btnImg.normalSprite = "red card_s";
                        btnImg.hoverSprite = "red card_s";
                        btnImg.pressedSprite = "red card_s";
                        btnImg.UpdateImage();
                    }
                    break;
                default:
                    {
                        var btnImg = objectButtonCard.transform.GetComponent<UIImageButton>();
                        if (btnImg == null)
                        {
                            Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
                            return;
                        }
                        btnImg.normalSprite = "red card";
                        btnImg.hoverSprite = "red card";
                        btnImg.pressedSprite = "red card";
                        btnImg.UpdateImage();
                    }
                    break;
            }
        }
        else if (cardState == 1)  // 노란 카드 
        {
            if (objectButtonCard != null)
            {
                objectButtonCard.SetActive(true);
            }
            // Uses the same league-to-suffix mapping as the red card branch, with the yellow
            // sprites.
            switch (nLeagueType)
            {
                case Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL:            // 리그
                    {
                        var btnImg = objectButtonCard.transform.GetComponent<UIImageButton>();
                        if (btnImg == null)
                        {
                            Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
                            return;
                        }
                        btnImg.normalSprite = "yellow card_l";
                        btnImg.hoverSprite = "yellow card_l";
                        btnImg.pressedSprite = "yellow card_l";
                        btnImg.UpdateImage();
                    }
                    break;
                case Constant.LEAGUE_TYPE.LEAGUETYPE_CUP:               // 컵 = 유로파
                    {
                        var btnImg = objectButtonCard.transform.GetComponent<UIImageButton>();
                        if (btnImg == null)
                        {
                            Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
                            return;
                        }
                        btnImg.normalSprite = "yellow card_c";
                        btnImg.hoverSprite = "yellow card_c";
                        btnImg.pressedSprite = "yellow card_c";
                        btnImg.UpdateImage();
                    }
                    break;
                case Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS:        // 챔프
                    {
                        var btnImg = objectButtonCard.transform.GetComponent<UIImageButton>();
                        if (btnImg == null)
                        {
                            Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
                            return;
                        }
                        btnImg.normalSprite = "yellow card_s";
                        btnImg.hoverSprite = "yellow card_s";
                        btnImg.pressedSprite = "yellow card_s";
                        btnImg.UpdateImage();
                    }
                    break;
                default:
                    {
                        var btnImg = objectButtonCard.transform.GetComponent<UIImageButton>();
                        if (btnImg == null)
                        {
                            Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
                            return;
                        }
                        btnImg.normalSprite = "yellow card";
                        btnImg.hoverSprite = "yellow card";
                        btnImg.pressedSprite = "yellow card";
                        btnImg.UpdateImage();
                    }
                    break;
            }
        }
        else
        {
            if (objectButtonCard != null)
                objectButtonCard.SetActive(false);
        }

        // 부상
        short injuryDays = pInfo.InjuryDays;
        // The injury check runs last and is reached only when no market or contract state returned
        // earlier. A positive day count shows the button and passes the count to it.
        if (objectButtonInjure != null)
        {
            if (injuryDays > 0)
            {
                objectButtonInjure.gameObject.SetActive(true);
                objectButtonInjure.SetInjury(injuryDays);
            }
            else
            {
                objectButtonInjure.gameObject.SetActive(false);
            }
        }
    }

    // 체력
    private void OnClickStamina()
    {
        // Click handler for the stamina gauge; it does nothing in Match. The player must be found
        // in the user's own team by serial, so rows for other teams do nothing. Stamina of 100 or
        // more shows message 30113. With no health pack, a confirm box offers OnGotoShopPage.
        // Otherwise the health drink popup is created from Resources and given the player serial.
        bool bMatchScene = Application.loadedLevelName == "Match";
        if (bMatchScene)
        {
            return;
        }

        PlayerInfo TargetPlayer = Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl(pPlayerInfo.nPlayerSrl);
        if( TargetPlayer != null ) 
        {
            if (TargetPlayer.nStamina >= 100)
            {
                Util.AddMessageBox(30113, MessageBox.TYPE.OK, null, null, null);
            }
            else
            {
                if (Singleton<UserManager>.UniqueInstance.inventoryManager.GetItemCount(ItemCode.E_CODE.HEALTH_PACK) == 0)
                {
                    Util.AddMessageBoxWithImg(30114, "Health_Drink", MessageBox.TYPE.OK_CANCEL, this.OnGotoShopPage, null);
                }
                else
                {
                    // 팝업
                    GameObject prefab = Instantiate(Resources.Load("Prefabs/HealthDrinkUsePopup")) as GameObject;
                    HealthDrinkUsePopup scriptPopup = prefab.GetComponent<HealthDrinkUsePopup>();
                    scriptPopup.SetData(pPlayerInfo.nPlayerSrl, null);
                }
            }
        }
    }

    /// <summary>
    /// 스테미나 게이지 변경 되었을때 호출 됨
    /// </summary>
    private void UpdateUIStamina()
    {
        if (SpriteStaminaForeground == null)
            return;
        // Stamina is read as out of 100: 75 gives fillAmount 0.75 and the tooltip "75 / 100".
        SpriteStaminaForeground.fillAmount = (((float)pPlayerInfo.nStamina) / 100);

        string strTooltip = pPlayerInfo.nStamina + " / " + 100;
        SpriteStaminaForeground.SendMessage("SetTooltipData", strTooltip, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// 부상치료제 클릭
    /// </summary>
    private void OnClickInjury()
    {
        // Uses the same guards as the stamina click: nothing in Match and nothing for players
        // outside the user's team. With no injury days it shows message 30118; otherwise the
        // treatment popup opens for the player serial.
        bool bMatchScene = Application.loadedLevelName == "Match";
        if (bMatchScene)
        {
            return;
        }

        PlayerInfo TargetPlayer = Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl(pPlayerInfo.nPlayerSrl);
        if (TargetPlayer != null)
        {
            if (TargetPlayer.InjuryDays <= 0) { Util.AddMessageBox(30118, MessageBox.TYPE.OK, null, null, null); }
            else
            {
                // 팝업
                GameObject prefab = Instantiate(Resources.Load("Prefabs/TreatmentPackUsePopup")) as GameObject;
                TreatmentPackUsePopup scriptPopup = prefab.GetComponent<TreatmentPackUsePopup>();
                scriptPopup.SetData(pPlayerInfo.nPlayerSrl, null);
            }
        }
    }

    /// <summary>
    /// 상점 페이지로 이동
    /// </summary>
    private void OnGotoShopPage()
    {
        // Preselects the recovery tab in ShopManager before switching to "Shop", so the shop opens
        // on that tab; does nothing in Match.
        bool bMatchScene = Application.loadedLevelName == "Match";
        if (bMatchScene)
        {
            return;
        }

        Singleton<ShopManager>.UniqueInstance.eSelectTab = ShopUIController.E_TAB_TYPE_DETAIL.RECOVERY;
        UtilObject.UniqueInstance.CheckChangeInformation("Shop");
    }

	private void UpdateUIInjury()
	{
        // Reruns the status buttons with the info stored by the last Set, so injury changes show
        // without calling Set again.
        SetStatus(pPlayerInfo);
	}

    /// <summary>
    /// 마켓 클릭
    /// </summary>
    private void OnClickMarketButton()
    {
        // Does nothing in Match. If the player's serial is in the first of the user's sell lists,
        // the trade scene is set to the auction's my-market view; otherwise it is set to the
        // transfer trade's my-market view. Both then switch to "Trade".
        bool bMatchScene = Application.loadedLevelName == "Match";
        if (bMatchScene)
        {
            return;
        }

        var market = Singleton<MarketManager>.UniqueInstance;

        if (market.m_MySellList[0].Find(item => item.m_nPlayerSrl == pPlayerInfo.nPlayerSrl) != null)
        {
            // 경매장으로 이동!
            market.SetTradeSceneInfo(TradeUIController.E_TYPE.AUCTION, TradeUIController.E_SUBTYPE.MYMARKET, 0L);
            UtilObject.UniqueInstance.CheckChangeInformation("Trade");
        }
        else
        {
            // 선수 이적소로 이동
            market.SetTradeSceneInfo(TradeUIController.E_TYPE.TRADE, TradeUIController.E_SUBTYPE.MYMARKET, 0L);
            UtilObject.UniqueInstance.CheckChangeInformation("Trade");
        }

    }

} // end class PlayerListItemDataPlayer
