/*
 * Drives one player row in the training report: it shows position, name, grade, level, skill level
 * and experience, plus contract, card and injury icons, and owns the checkbox used to pick the
 * player for training. UpdateUI stores the player and calls UpdateData, which fills the labels,
 * relies on CheckSkill to set the skill display and whether the box can be used, and on SetStatus
 * to choose the status icons. Other controllers call CheckSkill directly to uncheck or lock rows,
 * and OnClick toggles the box only while it is enabled.
 */
using System.Text;
using UnityEngine;
using Protocol;

using F1SimulationEngine;

public class TrainingReportPlayerInfo : MonoBehaviour
{
	/// <summary>
	/// Null until UpdateUI runs; UpdateData may set it back to null when the player is no longer in
	/// the team.
	/// </summary>
	public PlayerInfo playerInfo = null;
	public UIRole	posRole;
	public UILabel	PlayerNameLabel;
	public GradeStar	gradeStar;
	public UILabel	TotalLevelLabel;
	
	public UISprite	skillIconSprite;
	public UILabel	skillLevelLabel;
	public UISprite	skillExpGageSprite;
	public UILabel	skillRestExpPercentLabel;
	public UICheckbox		CheckPlayer;
	public GameObject 	skillObject;
	public GameObject objectButtonCard;
	public Injury_UI_Controller	objectButtonInjure;
	public GameObject objectButtonExpire;
	public GameObject objectButtonMarket;
	
	public GameObject objectDisableBg;
	public UISprite spriteHoverImage;
	public UISprite spriteUnderImage;
	
	public GameObject objectSkillEmpty; // 특훈을 받을 스킬이 없을 시 보이는 오브젝트
	
	public PlayerInformation_SpecSkillInsertButton pSkillInsertPopupButton;
	
	void Start()
	{
	}
	
	void Update()
	{
		// Wires the skill insert button once, on the first frame its controller is still unset, by
		// walking three parents up from the row to the TrainingReportPlayerController; the row
		// must sit at that depth in the hierarchy.
		if(pSkillInsertPopupButton.pInsertController == null)
		{
			GameObject rootObject = transform.parent.parent.parent.gameObject;
			TrainingReportPlayerController trainingReportCon = rootObject.GetComponent<TrainingReportPlayerController>();
			pSkillInsertPopupButton.pInsertController = trainingReportCon.pInsertSkillController;
			
			pSkillInsertPopupButton.SetPlayerInfo(playerInfo);
		}
	}
	
	void Awake()
	{
	}
	
	/// <summary>
	/// bOff only unchecks and returns. Otherwise the skill display is refreshed and the box
	/// unchecked; it becomes usable per bIsEnable only when a next skill level exists, and stays
	/// disabled at max level or when the player has no skill.
	/// </summary>
	public void CheckSkill(bool bOff, bool bIsEnable = true)
	{
		
		if(bOff)
		{
			CheckPlayer.isChecked = false;
			return;
		}
		
		if(null != playerInfo && playerInfo.nSkillID > 0)
		{
			
			TFSkillLevel skillLevelInfo = TFPermanentData.UniqueInstance.GetSkillLevelInfo(playerInfo.nSkillID);
			skillIconSprite.spriteName 		= skillLevelInfo.sIconS;
			// The shown level is the offset from the base skill ID, e.g. skill 1004 with base 1000
			// shows 4.
			skillLevelLabel.text 			= "" + (skillLevelInfo.nSkillID - skillLevelInfo.nBaseID);
			skillLevelLabel.SendMessage("SetTooltipData", playerInfo, SendMessageOptions.DontRequireReceiver);
			
			// A missing entry at nSkillID+1 is how max level is detected.
			TFSkillLevel nextLevelInfo = TFPermanentData.UniqueInstance.GetSkillLevelInfo(playerInfo.nSkillID+1);
			
			skillObject.SetActive(true);
			if(null != nextLevelInfo)
			{
				float skillrestExpPercent = PlayerInfo.GetSkillExpPercent (playerInfo.nSkillID, (int)playerInfo.nSkillExp);
				
				skillExpGageSprite.fillAmount = skillrestExpPercent/100f;
				// The percent is truncated for the label, e.g. 37.8 fills 0.378 of the gauge and
				// shows 37%.
				skillRestExpPercentLabel.text = (int)skillrestExpPercent + "%";
				
				CheckPlayer.isChecked = false;
				CheckPlayer.enabled = bIsEnable;
				TooltipColumn tooltipColumn = CheckPlayer.GetComponent<TooltipColumn>();
				tooltipColumn.bDontOpenPopup = bIsEnable;
			}
			else{
				// display as 100% if it's max level
				skillExpGageSprite.fillAmount = 1;
				skillRestExpPercentLabel.text = "100%";
				
				CheckPlayer.enabled = false;
				CheckPlayer.isChecked = false;
			}
		}
		else
		{
			CheckPlayer.enabled = false;
			skillObject.SetActive(false);
		}
	}
	public void UpdateData(bool bIsDataChanged)
	{
		if(null == playerInfo)
		{
			return;
		}
		// When data changed, the player is re-read by serial from the team; if that player is
		// gone, playerInfo stays null and the row is left as it was.
		if(bIsDataChanged)
		{
			TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
			
			PlayerInfo info = teamInfo.GetPlayerBySrl(playerInfo.nPlayerSrl);
			
			playerInfo = info;
			if(null == playerInfo)
				return ;
		}
		
		// Unchecks before the refresh; the later CheckSkill(false, true) sets the skill display
		// and the box state.
		CheckSkill(true, true);
		
		posRole.Set(playerInfo.Position);
		posRole.SendMessage("SetTooltipData", (byte)playerInfo.Position, SendMessageOptions.DontRequireReceiver);
		string name = playerInfo.caConstAttr.sLastName;
		
		// Only the last name is shown, passed through CheckNameLength with 13; the tooltip carries
		// first and last name.
		Singleton<UserManager>.UniqueInstance.CheckNameLength(ref name, 13);
		PlayerNameLabel.text = name;
		string tooltipName = playerInfo.caConstAttr.sFirstName + " " + playerInfo.caConstAttr.sLastName;
		
		PlayerNameLabel.SendMessage("SetTooltipData", tooltipName, SendMessageOptions.DontRequireReceiver);
		
		
		int nTooltipCheckID = 91001039;
		string sTooltipCheck = Singleton<StringTable>.UniqueInstance.GetString(nTooltipCheckID);
		CheckPlayer.SendMessage("SetTooltipData", sTooltipCheck, SendMessageOptions.DontRequireReceiver);
		
		gradeStar.SetGrade(
			playerInfo.caVarAttr.GetOffenseStatSum(),
			playerInfo.caVarAttr.GetDefenseStatSum(),
			playerInfo.caVarAttr.GetPMStatSum(),
			playerInfo.caVarAttr.GetStatSum()
		);
		
		TotalLevelLabel.text = "" + playerInfo.GetPlayerLevel();
		TotalLevelLabel.SendMessage("SetTooltipData", TotalLevelLabel.text, SendMessageOptions.DontRequireReceiver);
		
		// Checkbox events go to the scene object named TrainingReport.
		CheckPlayer.eventReceiver = GameObject.Find("TrainingReport");
		if(spriteUnderImage)
		{
			// The stat sum picks the row colour, tested from the top: e.g. 3150 fails 3200 but
			// passes 3100 and gives list_red, and anything under 3000 gives plain list.
			if(playerInfo.caVarAttr.GetStatSum() >= 3200)	{ spriteUnderImage.spriteName = "list_violet";	}
			else if(playerInfo.caVarAttr.GetStatSum() >= 3100)	{ spriteUnderImage.spriteName = "list_red";	}
			else if(playerInfo.caVarAttr.GetStatSum() >= 3000)	{ spriteUnderImage.spriteName = "list_yellow";	}	
			else { spriteUnderImage.spriteName = "list"; }
		}
		
		CheckSkill(false, true);
		
		SetStatus();
			
		if(null != objectDisableBg)
		{
			// The overlay starts on and is lifted only for an unlocked player with a skill; an
			// injury puts it back.
			bool isDisable = true;
			// PlayerLockType 이 0 이면 평시 , 0 이 아니면 대회, 상점 , TraningService, RecordChange , 한국에서 발생 하는 premium, Wage증가 등등
			if(playerInfo.ePlayerLock == 0 && playerInfo.nSkillID > 0)
				isDisable = false;
				
			// When the player has a skill, the block below also shows the overlay at max level,
			// keeping the lock and injury result otherwise.
			if(playerInfo.InjuryDays > 0)
				isDisable = true;
			
			objectDisableBg.SetActive(isDisable);
			
			if(null != playerInfo && playerInfo.nSkillID > 0)
			{
				TFSkillLevel nextLevelInfo = TFPermanentData.UniqueInstance.GetSkillLevelInfo(playerInfo.nSkillID+1);
				// At max level the box is locked and unchecked even without a lock or injury;
				// otherwise a shown overlay also disables the box.
				if(null == nextLevelInfo)
				{
					CheckPlayer.enabled = false;
					CheckPlayer.isChecked = false;
					objectDisableBg.SetActive(true);
				}
				else
				{
					objectDisableBg.SetActive(isDisable);
					if(isDisable)
						CheckPlayer.enabled = false;
				}
			}
		}
		
		objectSkillEmpty.SetActive(playerInfo.nSkillID == 0);
	}
	
	public void UpdateUI(PlayerInfo pInfo)
	{
		playerInfo = pInfo;
		UpdateData(false);
	}
	
	void SetHoverImage()
	{
		// Maps the under sprite to its _over variant; any other name leaves the hover sprite
		// unchanged.
		if(this.spriteUnderImage.spriteName == "list")
		{
			spriteHoverImage.spriteName = "list_over";
		}
		else if(this.spriteUnderImage.spriteName == "list_violet")
		{
			spriteHoverImage.spriteName = "list_violet_over";
		}
		else if(this.spriteUnderImage.spriteName == "list_yellow")
		{
			spriteHoverImage.spriteName = "list_yellow_over";
		}
		else if(this.spriteUnderImage.spriteName == "list_red")
		{
			spriteHoverImage.spriteName = "list_red_over";
		}
	}
	
	void OnHover(bool isOver)
	{
		// Recomputed on every hover because UpdateData can change the under sprite.
		SetHoverImage();
		
		if(isOver)
			spriteHoverImage.gameObject.SetActive(true);
		else 
			spriteHoverImage.gameObject.SetActive(false);
	}
	
	public void SetStatus()
	{
		// All four icons are hidden first, but only when every one of them is assigned.
		if(objectButtonMarket != null && objectButtonExpire != null && objectButtonCard != null && objectButtonInjure != null)
		{
			objectButtonMarket.SetActive(false);
			objectButtonExpire.SetActive(false);
			objectButtonCard.SetActive(false);
			objectButtonInjure.gameObject.SetActive(false);
		}
			
		// Outside the Match scene the market lock comes first, then contract expiry, each
		// returning early so the card and injury icons are not shown; in the Match scene both
		// checks are skipped.
		if(Application.loadedLevelName != "Match")
		{
			// Market
			if(playerInfo.ePlayerLock == PlayerInfo.E_LOCK_TYPE.MARKET)
			{
				if(objectButtonMarket != null && objectButtonExpire != null && objectButtonCard != null && objectButtonInjure != null)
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
				if(objectButtonMarket != null)
				{
					objectButtonMarket.SetActive(false);
				}
			}
		}
		
		// Contract
		if(Application.loadedLevelName != "Match" && playerInfo.nCSN == Singleton<UserManager>.UniqueInstance.UserInfo.CSN)
		{
			int remainDay = playerInfo.GetRemainContractDay();
			// Seven days or fewer shows the expire icon: 0 or less uses the expire sprites, 1 to 7
			// the contract sprites; e.g. 3 days left gives icon_contract.
			if(remainDay <= 7)
			{
				if(objectButtonMarket != null && objectButtonExpire != null && objectButtonCard != null && objectButtonInjure != null)
				{
					objectButtonMarket.SetActive(false);
					objectButtonExpire.SetActive(true);
					objectButtonCard.SetActive(false);
					objectButtonInjure.gameObject.SetActive(false);
				}
				if(remainDay <= 0)
				{
					UIImageButton imgbutton = objectButtonExpire.transform.GetComponent<UIImageButton>();
					if(imgbutton == null)
					{
						Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
						return;
					}
					imgbutton.normalSprite = "icon_expire";
					imgbutton.hoverSprite = "icon_expire_over";
					imgbutton.pressedSprite = "icon_expire_down";
					imgbutton.UpdateImage();
				}
				else if(remainDay <= 7)
				{
					UIImageButton imgbutton = objectButtonExpire.transform.GetComponent<UIImageButton>();
					if(imgbutton == null)
					{
						Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
						return;
					}
					imgbutton.normalSprite = "icon_contract";
					imgbutton.hoverSprite = "icon_contract_over";
					imgbutton.pressedSprite = "icon_contract_down";
					imgbutton.UpdateImage();
				}
				
				
				objectButtonCard.SetActive(false);
				objectButtonInjure.gameObject.SetActive(false);
				return;
			}
			else
			{
				if(objectButtonExpire != null)
				{
					objectButtonExpire.SetActive(false);
				}
			}
		}
		
		// 경고
		
		Constant.LEAGUE_TYPE nextLeagueType = Singleton<UserManager>.UniqueInstance.PvpInfo.GetNextMatchLeagueType();
		byte currentYcardCount = 0;
		switch(nextLeagueType)
		{
		case Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL:		currentYcardCount = playerInfo.leagueStatLeague.bRYCard;	break;
		case Constant.LEAGUE_TYPE.LEAGUETYPE_CUP: 			currentYcardCount = playerInfo.leagueStatCup.bRYCard;		break;
		case Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS:		currentYcardCount = playerInfo.leagueStatChamps.bRYCard;	break;
		}
		
		// Two or three uses the red card sprites and one the yellow ones; the suffix follows the
		// league type, _l, _c or _s, with a plain name for any other type.
		if(currentYcardCount == 3  || currentYcardCount == 2)
		{
			if(objectButtonCard != null)
			{
				objectButtonCard.SetActive(true);
			}
		
			switch(nextLeagueType)
			{
			case Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL:
				{
					UIImageButton imgbutton = objectButtonCard.transform.GetComponent<UIImageButton>();
					if(imgbutton == null)
					{
						Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
						return;
					}
					imgbutton.normalSprite = "red card_l";
					imgbutton.hoverSprite = "red card_l";
					imgbutton.pressedSprite = "red card_l";
					imgbutton.UpdateImage();
				}
				break;
			case Constant.LEAGUE_TYPE.LEAGUETYPE_CUP: 			
				{
					UIImageButton imgbutton = objectButtonCard.transform.GetComponent<UIImageButton>();
					if(imgbutton == null)
					{
						Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
						return;
					}
					imgbutton.normalSprite = "red card_c";
					imgbutton.hoverSprite = "red card_c";
					imgbutton.pressedSprite = "red card_c";
					imgbutton.UpdateImage();
					
				}
				break;
			case Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS:		
				{
					UIImageButton imgbutton = objectButtonCard.transform.GetComponent<UIImageButton>();
					if(imgbutton == null)
					{
						Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
						return;
					}
					imgbutton.normalSprite = "red card_s";
					imgbutton.hoverSprite = "red card_s";
					imgbutton.pressedSprite = "red card_s";
					imgbutton.UpdateImage();
				}
				break;
			default:
				{
					UIImageButton imgbutton = objectButtonCard.transform.GetComponent<UIImageButton>();
					if(imgbutton == null)
					{
						Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
						return;
					}
					imgbutton.normalSprite = "red card";
					imgbutton.hoverSprite = "red card";
					imgbutton.pressedSprite = "red card";
					imgbutton.UpdateImage();
					
				}
				break;
			}
		}
		else if(currentYcardCount == 1)
		{
			if(objectButtonCard != null)
			{
				objectButtonCard.SetActive(true);
			}
			
			switch(nextLeagueType)
			{
			case Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL:
				{
					UIImageButton imgbutton = objectButtonCard.transform.GetComponent<UIImageButton>();
					if(imgbutton == null)
					{
						Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
						return;
					}
					imgbutton.normalSprite = "yellow card_l";
					imgbutton.hoverSprite = "yellow card_l";
					imgbutton.pressedSprite = "yellow card_l";
					imgbutton.UpdateImage();
				}
				break;
			case Constant.LEAGUE_TYPE.LEAGUETYPE_CUP: 			
				{
					UIImageButton imgbutton = objectButtonCard.transform.GetComponent<UIImageButton>();
					if(imgbutton == null)
					{
						Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
						return;
					}
					imgbutton.normalSprite = "yellow card_c";
					imgbutton.hoverSprite = "yellow card_c";
					imgbutton.pressedSprite = "yellow card_c";
					imgbutton.UpdateImage();
					
				}
				break;
			case Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS:		
				{
					UIImageButton imgbutton = objectButtonCard.transform.GetComponent<UIImageButton>();
					if(imgbutton == null)
					{
						Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
						return;
					}
					imgbutton.normalSprite = "yellow card_s";
					imgbutton.hoverSprite = "yellow card_s";
					imgbutton.pressedSprite = "yellow card_s";
					imgbutton.UpdateImage();
					
				}
				break;
			default:
				{
					UIImageButton imgbutton = objectButtonCard.transform.GetComponent<UIImageButton>();
					if(imgbutton == null)
					{
						Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
						return;
					}
					imgbutton.normalSprite = "yellow card";
					imgbutton.hoverSprite = "yellow card";
					imgbutton.pressedSprite = "yellow card";
					imgbutton.UpdateImage();
					
				}
				break;
			}
			
		}
		else
		{
			if(objectButtonCard != null)
			{
				objectButtonCard.SetActive(false);
			}
		}
		
		// Injury 
		if(playerInfo.InjuryDays > 0)
		{
			objectButtonInjure.gameObject.SetActive(true);
			objectButtonInjure.SetInjury(playerInfo.InjuryDays);
		}
		else
		{
			objectButtonInjure.gameObject.SetActive (false);
		}
	}
	
	public void OnOpenPlayerInfoPopup()
	{
		Util.CreatePlayerInfoPopup();
		
		// Finds the popup controller by type after creating it; if none is found nothing else
		// happens.
		PlayerInformationController infoController = FindObjectOfType(typeof(PlayerInformationController)) as PlayerInformationController;
		
		if(null!= infoController)
		{
			infoController.UpdateUI(playerInfo, true, true, true, false);
			infoController.objectFrom = this.gameObject;
		}
	}
	
	void OnClick()
	{
		// A disabled box ignores clicks, so locked, max-level or skill-less players cannot be
		// selected from the row.
		if(CheckPlayer.enabled == false)
			return;
		
		CheckPlayer.isChecked = !CheckPlayer.isChecked;
	}
}
