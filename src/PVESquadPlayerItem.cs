/*
 * Shows one player in a squad list row and, on hover, fills a shared detail panel with that
 * player's data. SetData stores the PlayerInfo and calls UpdateUI, which initialises the
 * SquadListInfo on the same GameObject, colours the position button by position group, and writes
 * level, per-category stats, averages, skill and experience fills. Start finds the detail panel
 * "Panel_PlayerData" by name and rebinds every Right* field to its children. OnHover then calls
 * UpdateRightData, which reads pInfo, so SetData must have run before the row is hovered. Both
 * display routines take the skill level from the last two digits of nSkillID and look up the
 * next-level skill record at nSkillID + 1.
 */
using UnityEngine;

public class PVESquadPlayerItem : MonoBehaviour
{
	//데이타
	public PlayerInfo pInfo;

	//UI오브젝트들
	public UIImageButton IButtonPosition;
	//중앙 상단
	public UIRole Role;
	public UILabel LabelName;
	public UILabel LabelNumber;
	/// <summary>
	/// Receives the player level zero-padded to three digits, e.g. 7 becomes "007".
	/// </summary>
	public UILabel LabelLevel;
	//하단
	public GradeStar StatStar;
	/// <summary>
	/// Shown by UpdateUI when any of the three UpPoint entries is 5 or more; the star grade is then
	/// set to 0 instead of the stat sum.
	/// </summary>
	public GameObject GOTotalStatLevelUpObject;
	
	//중앙 스킬
	public GameObject GOSkill;
	/// <summary>
	/// Icon, level text and experience fill of the skill block; the whole block (GOSkill) is hidden
	/// when nSkillID is 0.
	/// </summary>
	public UISprite SpriteSkillIcon;
	public UISprite SpriteSkillExpForeground;
	public UILabel LabelSkillLevel;

	//공격 레벨스탯
	public UILabel LabelOffenseLevel;
	/// <summary>
	/// UpdateUI first sets both offense fills to 0 or 1 from UpPoint[0], then later replaces the
	/// foreground fill with the experience percent, so only the background keeps the 0/1 value.
	/// </summary>
	public UISprite SpriteOffenseExpBackground;
	public UISprite SpriteOffenseExpForeground;
	public GameObject GOOffenseStatLevelUpObject;
	public UILabel LabelPas;
	public UILabel LabelDrb;
	public UILabel LabelCrs;
	public UILabel LabelSD;
	public UILabel LabelSA;
	public UILabel LabelTec;
	/// <summary>
	/// Gets the offense sum divided by 6 with integer division, e.g. a sum of 365 shows 60.
	/// </summary>
	public UILabel LabelOffenseAvg;

	//수비 레벨스탯
	public UILabel LabelDefenseLevel;
	/// <summary>
	/// Same 0/1 then experience-percent sequence as the offense sprites, driven by UpPoint[1].
	/// </summary>
	public UISprite SpriteDefenseExpBackground;
	public UISprite SpriteDefenseExpForeground;
	public GameObject GODefenseStatLevelUpObject;
	public UILabel LabelTac;
	public UILabel LabelMar;
	public UILabel LabelPos;
	public UILabel LabelHea;
	public UILabel LabelJump;
	public UILabel LabelHan;
	public UILabel LabelDefenseAvg;
	
	//신체조건
	public UILabel LabelPMLevel;
	/// <summary>
	/// Same 0/1 then experience-percent sequence as the offense sprites, driven by UpPoint[2].
	/// </summary>
	public UISprite SpritePMExpBackground;
	public UISprite SpritePMExpForeground;
	public GameObject GOPMStatLevelUpObject;
	public UILabel LabelFit;
	public UILabel LabelStr;
	public UILabel LabelAgg;
	public UILabel LabelSpd;
	public UILabel LabelOB;
	public UILabel LabelDec;
	public UILabel LabelPMAvg;
	
	/// <summary>
	/// Right* fields point into the shared detail panel; Start overwrites them with children of
	/// "Panel_PlayerData", so values set in the inspector do not survive.
	/// </summary>
	public UILabel LabelRightName;
	public UIRole RightPosition;
	public GradeStar RightStatStar;
	public UILabel LabelRightOffenseScore;
	public UILabel LabelRightDefenseScore;
	public UILabel LabelRightPMScore;
	public UILabel LabelRightTotalLevel;
	public UILabel LabelRightOffenseLevel;
	public UILabel LabelRightDefenseLevel;
	public UILabel LabelRightPMLevel;
	public UISlider SpriteRightOffenseExp;
	public UISlider SpriteRightDefenseExp;
	public UISlider SpriteRightPMExp;
	public UILabel LabelRightRestOffenseExp;
	public UILabel LabelRightRestDefenseExp;
	public UILabel LabelRightRestPMExp;
	public GameObject GORightSkill;
	public UISlider SliderRightSkillExp;
	public UISprite SpriteRightSkillIcon;
	public UILabel LabelRightSkillLevel;

	/// <summary>
	/// Fills the shared detail panel from pInfo: name, position, star grade, category sums, levels,
	/// experience sliders with percent labels, and skill. Reads pInfo directly, so it shows
	/// whatever SetData last stored.
	/// </summary>
	public void UpdateRightData ()
	{
		LabelRightName.text = pInfo.caConstAttr.sLastName;
		
		RightPosition.Set(pInfo.Position);

		//수치 값
		RightStatStar.SetGrade(pInfo.caVarAttr.GetStatSum());
		LabelRightOffenseScore.text = pInfo.caVarAttr.GetOffenseStatSum().ToString();
		LabelRightDefenseScore.text = pInfo.caVarAttr.GetDefenseStatSum().ToString();
		LabelRightPMScore.text = pInfo.caVarAttr.GetPMStatSum().ToString();
		
		//레벨 관련
		LabelRightTotalLevel.text = "" + pInfo.GetPlayerLevel();
		// Level indices 0, 1 and 2 are paired with the attack, defense and PM experience
		// categories used just below.
		LabelRightOffenseLevel.text = "Lv." + pInfo.Level[0];
		LabelRightDefenseLevel.text = "Lv." + pInfo.Level[1];
		LabelRightPMLevel.text = "Lv." + pInfo.Level[2];

		int nOffenseExp = pInfo.GetExpPercent( Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_ATTACK );
		// GetExpPercent yields a whole percent; dividing by 100 maps it to the slider's 0 to 1
		// range, e.g. 45 gives 0.45 and the label "45%".
		SpriteRightOffenseExp.sliderValue = nOffenseExp / 100.0f;
		LabelRightRestOffenseExp.text = nOffenseExp.ToString() + "%";
		
		int nDefenseExp = pInfo.GetExpPercent( Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_DEFENSE );
		SpriteRightDefenseExp.sliderValue = nDefenseExp / 100.0f;
		LabelRightRestDefenseExp.text = nDefenseExp.ToString() + "%";
		
		int nPMExp = pInfo.GetExpPercent( Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_PM );
		SpriteRightPMExp.sliderValue = nPMExp / 100.0f;
		LabelRightRestPMExp.text = nPMExp.ToString() + "%";
		
		//스킬,,
		if ( pInfo.nSkillID == 0 )
		{
			// A skill ID of 0 means no skill, so the skill panel is hidden and no skill lookup
			// happens.
			GORightSkill.SetActive(false);
		}
		else
		{
			GORightSkill.SetActive(true);
			F1SimulationEngine.TFSkillLevel sk = Singleton<TFPermanentData>.UniqueInstance.GetSkillLevelInfo( pInfo.nSkillID );
			SpriteRightSkillIcon.spriteName = sk.sIconS;

			// The last two digits of the skill ID are the level, e.g. 10307 gives 7, shown as "07"
			// by the D2 format.
			int nSkillLevel = pInfo.nSkillID % 100;
			LabelRightSkillLevel.text = nSkillLevel.ToString("D2");

			// The record at the next ID holds the experience needed for the next level; when there
			// is none the slider is shown full.
			F1SimulationEngine.TFSkillLevel skNext = Singleton<TFPermanentData>.UniqueInstance.GetSkillLevelInfo( pInfo.nSkillID + 1 );
			
			if ( skNext != null )
			{
				// The percent is truncated to an int before scaling, e.g. 37 of 120 experience
				// gives 30.83, then 30, then a slider value of 0.30.
				int nExpPercent = (int)(((float)pInfo.nSkillExp / (float)skNext.nExp) * 100);
				SliderRightSkillExp.sliderValue = nExpPercent / 100.0f;
			}
			else
			{
				SliderRightSkillExp.sliderValue = 1.0f;
			}
		}
	}

	// Use this for initialization
	void Start ()
	{
		// GameObject.Find only returns active objects, so the detail panel must be active when
		// this Start runs.
		GameObject Panel_UI = GameObject.Find("Panel_PlayerData");

		// Transform.Find with slash-separated paths looks up descendants by name, so these lookups
		// depend on the panel's child names and hierarchy.
		LabelRightName = Panel_UI.transform.Find("1_Label_Name").GetComponent<UILabel>();
		RightPosition = Panel_UI.transform.Find("2_Panel_Position").GetComponent<UIRole>();
		RightStatStar = Panel_UI.transform.Find("3_Panel_StatusSlider/StatStar").GetComponent<GradeStar>();
		LabelRightOffenseScore = Panel_UI.transform.Find("3_Panel_StatusSlider/1_Panel_Stat/Panel_StatValue/Label_CurrentValue").GetComponent<UILabel>();
		LabelRightDefenseScore = Panel_UI.transform.Find("3_Panel_StatusSlider/2_Panel_Stat/Panel_StatValue/Label_CurrentValue").GetComponent<UILabel>();
		LabelRightPMScore = Panel_UI.transform.Find("3_Panel_StatusSlider/3_Panel_Stat/Panel_StatValue/Label_CurrentValue").GetComponent<UILabel>();

		LabelRightTotalLevel = Panel_UI.transform.Find("4_Panel_Level/Label_TotalLevel").GetComponent<UILabel>();
		LabelRightOffenseLevel = Panel_UI.transform.Find("4_Panel_Level/1_Panel_OffenseLevel/Label_LevelValue").GetComponent<UILabel>();
		LabelRightDefenseLevel = Panel_UI.transform.Find("4_Panel_Level/2_Panel_DefenseLevel/Label_LevelValue").GetComponent<UILabel>();
		LabelRightPMLevel = Panel_UI.transform.Find("4_Panel_Level/3_Panel_PhysicalLevel/Label_LevelValue").GetComponent<UILabel>();
		
		SpriteRightOffenseExp = Panel_UI.transform.Find("4_Panel_Level/1_Panel_OffenseLevel/Panel_LevelSlider").GetComponent<UISlider>();
		SpriteRightDefenseExp = Panel_UI.transform.Find("4_Panel_Level/2_Panel_DefenseLevel/Panel_LevelSlider").GetComponent<UISlider>();
		SpriteRightPMExp = Panel_UI.transform.Find("4_Panel_Level/3_Panel_PhysicalLevel/Panel_LevelSlider").GetComponent<UISlider>();
		
		LabelRightRestOffenseExp = Panel_UI.transform.Find("4_Panel_Level/1_Panel_OffenseLevel/Label_ExpPercent").GetComponent<UILabel>();
		LabelRightRestDefenseExp = Panel_UI.transform.Find("4_Panel_Level/2_Panel_DefenseLevel/Label_ExpPercent").GetComponent<UILabel>();
		LabelRightRestPMExp = Panel_UI.transform.Find("4_Panel_Level/3_Panel_PhysicalLevel/Label_ExpPercent").GetComponent<UILabel>();
		
		// The skill sub-panel that UpdateRightData shows or hides depending on nSkillID.
		GORightSkill = Panel_UI.transform.Find("5_Panel_Skill").gameObject;
		SliderRightSkillExp = Panel_UI.transform.Find("5_Panel_Skill/Panel_LevelSlider").GetComponent<UISlider>();
		SpriteRightSkillIcon = Panel_UI.transform.Find("5_Panel_Skill/Panel_SkillLevel/Sprite_Skill").GetComponent<UISprite>();
		LabelRightSkillLevel = Panel_UI.transform.Find("5_Panel_Skill/Panel_SkillLevel/Label_SkillLevel").GetComponent<UILabel>();
	}
		
	// Update is called once per frame
	void Update ()
	{
		
	}

	//데이타가 바뀔때 호출
	public void UpdateUI()
	{
		// SquadListInfo on this same GameObject is given the player before the labels are filled.
		SquadListInfo slInfo = GetComponent<SquadListInfo>();
		
		slInfo.Init(pInfo);

		LabelName.text = pInfo.caConstAttr.sLastName;
		LabelNumber.text = "" + pInfo.nJerseyNumber;

		//포지션에 맞는 컬러 처리
		string normalColor, OverColor, IsPressedColor, isDisableColor;
		// Picks the button sprite set by position group: defenders and RES green, midfielders
		// blue, strikers red, GK yellow, and any other position blue; the disabled sprite reuses
		// the normal one.
		switch (pInfo.Position)
		{
		    //초록
		    case Position.LB: case Position.LCB: case Position.CB: case Position.RCB: case Position.RB: case Position.RES:
			{
				normalColor = "formation select_green";
				OverColor = "formation select_green_over";
				IsPressedColor = "formation select_green_down";
				isDisableColor = "formation select_green";
			}
		    break;
		    //파란색
		    case Position.LDM: case Position.LCDM: case Position.CDM: case Position.RCDM: case Position.RDM:
		    case Position.LM: case Position.LCM: case Position.CM: case Position.RCM: case Position.RM:
		    case Position.LAM: case Position.LCAM: case Position.CAM: case Position.RCAM: case Position.RAM:
		    {
				normalColor = "formation select_blue";
				OverColor = "formation select_blue_over";
				IsPressedColor = "formation select_blue_down";
				isDisableColor = "formation select_blue";
		    }
		    break;
		    //빨간색
		    case Position.LS: case Position.ST: case Position.RS:
		    {
				normalColor = "formation select_red";
				OverColor = "formation select_red_over";
				IsPressedColor = "formation select_red_down";
				isDisableColor = "formation select_red";
		    }
		    break;
		    case Position.GK:
		    {
				normalColor = "formation select_yellow";
				OverColor = "formation select_yellow_over";
				IsPressedColor = "formation select_yellow_down";
				isDisableColor = "formation select_yellow";
		    }
		    break;
		    default:
		    {
				normalColor = "formation select_blue";
				OverColor = "formation select_blue_over";
				IsPressedColor = "formation select_blue_down";
				isDisableColor = "formation select_blue";
		    }
			break;
		}
		
		Role.Set((Position)pInfo.caConstAttr.nPreferPosition1);
		
		// This call comes after the preferred-position call, so the role shown is the player's
		// current Position.
		Role.Set( pInfo.Position );
		IButtonPosition.normalSprite = normalColor;
		IButtonPosition.hoverSprite = OverColor;
		IButtonPosition.pressedSprite = IsPressedColor;
		IButtonPosition.disabledSprite = isDisableColor;
		
		//유저 정보 반영
		long nPlayerLevel = pInfo.GetPlayerLevel();
		// D3 pads the level to three digits; larger values are shown in full.
		LabelLevel.text = nPlayerLevel.ToString("D3");

		// A category counts as ready once its UpPoint reaches 5; any one of the three triggers the
		// overall marker.
		if ( pInfo.UpPoint[0] >= 5 || pInfo.UpPoint[1] >= 5 || pInfo.UpPoint[2] >= 5 )
		{
			GOTotalStatLevelUpObject.SetActive(true);
			StatStar.SetGrade(0);
		}
		else
		{
			GOTotalStatLevelUpObject.SetActive(false);
			StatStar.SetGrade(pInfo.caVarAttr.GetStatSum());
		}
		
		// Per-category marker; the fills set here are the starting state that the experience fill
		// further down partly replaces.
		if ( pInfo.UpPoint[0] >= 5 )
		{
			GOOffenseStatLevelUpObject.SetActive(true);
			SpriteOffenseExpBackground.fillAmount = 0;
			SpriteOffenseExpForeground.fillAmount = 0;
		}
		else
		{
			GOOffenseStatLevelUpObject.SetActive(false);
			SpriteOffenseExpBackground.fillAmount = 1;
			SpriteOffenseExpForeground.fillAmount = 1;
		}

		if ( pInfo.UpPoint[1] >= 5 )
		{
			GODefenseStatLevelUpObject.SetActive(true);
			SpriteDefenseExpBackground.fillAmount = 0;
			SpriteDefenseExpForeground.fillAmount = 0;
		}
		else
		{
			GODefenseStatLevelUpObject.SetActive(false);
			SpriteDefenseExpBackground.fillAmount = 1;
			SpriteDefenseExpForeground.fillAmount = 1;
		}
		
		if ( pInfo.UpPoint[2] >= 5 )
		{
			GOPMStatLevelUpObject.SetActive(true);
			SpritePMExpBackground.fillAmount = 0;
			SpritePMExpForeground.fillAmount = 0;
		}
		else
		{
			GOPMStatLevelUpObject.SetActive(false);
			SpritePMExpBackground.fillAmount = 1;
			SpritePMExpForeground.fillAmount = 1;
		}

		//스킬 정보 처리
		if ( pInfo.nSkillID != 0 )
		{
			GOSkill.SetActive(true);
			F1SimulationEngine.TFSkillLevel skInfo = Singleton<TFPermanentData>.UniqueInstance.GetSkillLevelInfo( pInfo.nSkillID );

			SpriteSkillIcon.spriteName = skInfo.sIconS;

			// Same two-digit level rule as the detail panel, e.g. 10307 shows "07".
			int nSkillLevel = pInfo.nSkillID % 100;
			LabelSkillLevel.text = nSkillLevel.ToString("D2");

			F1SimulationEngine.TFSkillLevel skNext = Singleton<TFPermanentData>.UniqueInstance.GetSkillLevelInfo( pInfo.nSkillID + 1 );
			
			// No next-level record means the skill cannot level further, so the fill is shown
			// full.
			if ( skNext != null )
			{
				// Truncated percent, e.g. 50 of 200 experience gives 25 and a fill of 0.25.
				int nExpPercent = (int)(((float)pInfo.nSkillExp / (float)skNext.nExp ) * 100.0f);
				SpriteSkillExpForeground.fillAmount = nExpPercent / 100.0f;
			}
			else
			{
				SpriteSkillExpForeground.fillAmount = 1.0f;
			}
		}
		else
		{
			// GOSkill is hidden for a skill-less player and shown again above when a skilled
			// player is set.
			GOSkill.SetActive(false);
		}
		

		//레벨 정보 처리
		LabelOffenseLevel.text = "" + pInfo.Level[0];
		int nOffenseExp = pInfo.GetExpPercent( Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_ATTACK );
		// Replaces the foreground fill set in the UpPoint block with the actual experience ratio.
		SpriteOffenseExpForeground.fillAmount = nOffenseExp / 100.0f;
		//공격 스테이터스.
		LabelPas.text = "" + pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_BEGIN);
		LabelDrb.text = "" + pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_DRIBBLE);
		LabelCrs.text = "" + pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_CROSS);
		LabelSD.text = "" + pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_SHOOTDISTANCE);
		LabelSA.text = "" + pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_SHOOTACCURACY);
		LabelTec.text = "" + pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_TECHNIQUE);
		// Integer division by 6, one per offense stat listed above; any remainder is dropped.
		LabelOffenseAvg.text = "" + (pInfo.caVarAttr.GetOffenseStatSum() / 6);
		
		
		LabelDefenseLevel.text = "" + pInfo.Level[1];
		int nDefenseExp = pInfo.GetExpPercent( Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_DEFENSE );
		SpriteDefenseExpForeground.fillAmount = nDefenseExp / 100.0f;
		//스테이터스
		LabelTac.text = "" + pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_TACKLE);
		LabelMar.text = "" + pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_MARKING);
		LabelPos.text = "" + pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_POSITIONING);
		LabelHea.text = "" + pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_HEADING);
		LabelJump.text = "" + pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_JUMP);
		LabelHan.text = "" + pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_HANDLING);
		// Integer division by 6 over the six defense stats above.
		LabelDefenseAvg.text = "" + (pInfo.caVarAttr.GetDefenseStatSum() / 6);

		LabelPMLevel.text = "" + pInfo.Level[2];
		int nPMExp = pInfo.GetExpPercent( Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_PM );
		SpritePMExpForeground.fillAmount = nPMExp / 100.0f;
		//스테이터스
		LabelFit.text = "" + pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_FITNESS);
		LabelStr.text = "" + pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_STRENGTH);
		LabelAgg.text = "" + pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_AGGRESSION);
		LabelSpd.text = "" + pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_SPEED);
		LabelOB.text = "" + pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_OFFTHEBALL);
		LabelDec.text = "" + pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_DECISION);
		// Integer division by 6 over the six physical stats above.
		LabelPMAvg.text = "" + (pInfo.caVarAttr.GetPMStatSum() / 6);
	}

	/// <summary>
	/// Entry point for a new player: store first, because UpdateUI reads pInfo.
	/// </summary>
	public void SetData(PlayerInfo pi)
	{
		pInfo = pi;
		
		//데이타 표시.
		UpdateUI();
	}
				
	/// <summary>
	/// bIsOver is ignored, so both entering and leaving the row refill the detail panel with this
	/// row's player.
	/// </summary>
	void OnHover(bool bIsOver)
	{
		UpdateRightData();
	}
		
	public void OnTriggerEnter(Collider col)
	{
	}
	
	public void OnTriggerExit(Collider col)
	{
		
	}
}
