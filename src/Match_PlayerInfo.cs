/*
 * Fills one match roster row and its formation marker from a CMatchPlayer. SetMatchPlayerInfo is
 * the entry point: it picks the row layout for PvP or PvE, writes rating, name, stamina, grade,
 * skill and role, then moves the marker to its field spot and sets its tendency, colour, card and
 * role-penalty marks. The player passed in is kept, and every Update method and OnClick read or
 * write that same object, so SetMatchPlayerInfo must run first. Tooltip text goes to each widget
 * by SendMessage, which does nothing when no receiver exists.
 */
using UnityEngine;

using F1SimulationEngine;

public class Match_PlayerInfo : MonoBehaviour
{
	/* Inspector */
	public UIRole role;
	public UILabel labelPlayerName;
	public UISprite spriteInjure;
	public UISprite spriteCard;

	public UILabel labelLevel;

	public GradeStar grade;
	public ConditionSetter spriteCondition;
	public GameObject goStamina;

	public UISprite spriteStamina;

	public UISprite spriteSkill;

	public UILabel labelRating;

	public UILabel labelGoal;

	/// <summary>
	/// Assigned only in SetMatchPlayerInfo; UpdateRating, UpdateInjury, UpdatePvEGoal,
	/// UpdateStamina and OnClick all dereference it.
	/// </summary>
	private CMatchPlayer matchPlayer;

	/* UI Position */
	float fPvPCardPos = -27f;
	/// <summary>
	/// Local x offsets for PvP rows, used by SetDataPosition.
	/// </summary>
	float fPvPInjurePos = -10f;
	float fPvPPlayerScorePos = 8f;
	float fPvPStaminaPos = 71f;
	float fPvPSkillPos = 100.5f;
		
	/// <summary>
	/// PvE offsets sit a few units right of PvP for card, injury and grade; stamina is 71 in both
	/// modes.
	/// </summary>
	float fPvECardPos = -23f;
	float fPvEInjurePos = -6f;
	float fPvEPlayerScorePos = 13f;
	float fPvEStaminaPos = 71f;
	float fPvESkillPos = 101.5f;
	
	void Start()
	{
	}
	
	void Update()
	{
	}
	
	/// <summary>
	/// Only x comes from the fields; y and z are set to zero, so any vertical offset placed in the
	/// scene is lost.
	/// </summary>
	public void SetDataPosition( bool bPvE )
	{
		if( false == bPvE )
		{
			spriteCard.transform.localPosition = new Vector3( fPvPCardPos, 0f, 0f );
			spriteInjure.transform.localPosition = new Vector3( fPvPInjurePos, 0f, 0f );
			grade.transform.localPosition = new Vector3( fPvPPlayerScorePos, 0f, 0f );
			goStamina.transform.localPosition = new Vector3( fPvPStaminaPos, 0f, 0f );
			spriteSkill.transform.localPosition = new Vector3( fPvPSkillPos, 0f, 0f );
		}
		else
		{
			spriteCard.transform.localPosition = new Vector3( fPvECardPos, 0f, 0f );
			spriteInjure.transform.localPosition = new Vector3( fPvEInjurePos, 0f, 0f );
			grade.transform.localPosition = new Vector3( fPvEPlayerScorePos, 0f, 0f );
			goStamina.transform.localPosition = new Vector3( fPvEStaminaPos, 0f, 0f );
			spriteSkill.transform.localPosition = new Vector3( fPvESkillPos, 0f, 0f );
		}
	}
	
	public void SetMatchPlayerInfo( GameObject FormationObject, CMatchPlayer mp, bool bPvE )
	{
	
		SetDataPosition( bPvE );
		
		matchPlayer = mp;
		PlayerInfo playerInfo = new PlayerInfo( mp );
		
		// set UI
		labelRating.text = ( matchPlayer.Evaluation / 10f ).ToString( "#.#" );
		labelRating.SendMessage( "SetTooltipData", labelRating.text, SendMessageOptions.DontRequireReceiver );

		// Only the last name is shown, cut with "..." to fit the label; the full name goes to the
		// tooltip instead.
		Util.ShortenLabelText( labelPlayerName, mp.m_pConstAttr.sLastName, "..."  );
		string sPlayerFullName = mp.m_pConstAttr.sFirstName + " " + mp.m_pConstAttr.sLastName;
		labelPlayerName.SendMessage( "SetTooltipData", sPlayerFullName, SendMessageOptions.DontRequireReceiver );
		
		// set Stamina
		UpdateStamina( mp.nStamina );
		
		// set PlayerScore
		grade.SetGrade( playerInfo.caOriginVarAttr.GetOffenseStatSum(), playerInfo.caOriginVarAttr.GetDefenseStatSum(), playerInfo.caOriginVarAttr.GetPMStatSum(), playerInfo.caOriginVarAttr.GetStatSum() );
		
		// In PvP, the goal label is hidden only inside the spriteCondition check, so a row without
		// a condition setter keeps the goal label as it is in the scene.
		if( false == bPvE )
		{
			if( spriteCondition != null )
			{
				spriteCondition.SetSpriteImg( playerInfo.bCondition, 0 );
				labelGoal.gameObject.SetActive(false);
			}
		}
		else
		{
			// PvE
			if( labelGoal != null )
			{
				// PvE rows show goals scored in place of condition.
				UpdatePvEGoal();
				labelGoal.SendMessage( "SetTooltipStringID", 91000206, SendMessageOptions.DontRequireReceiver );
			
				// 상태는 표시하지 않도록 한다.
				if( spriteCondition != null )
					spriteCondition.gameObject.SetActive(false);
			}
		}
		
		// set SkillID
		if( mp.nSkillID != 0 )
		{
			TFSkillLevel skillinfo = Singleton<TFPermanentData>.UniqueInstance.GetSkillLevelInfo( mp.nSkillID );
			spriteSkill.spriteName = skillinfo.sIconS;
			spriteSkill.gameObject.SetActive(true);
			spriteSkill.SendMessage( "SetTooltipData", playerInfo, SendMessageOptions.DontRequireReceiver );
			spriteSkill.MakePixelPerfect();
		}
		else
		{
			spriteSkill.gameObject.SetActive(false);
		}
		
		// set Role
		role.Set( (Position)mp.m_nPosition );
		
		// position
		FieldPositionData pFieldPosition;
		// The PvE table is used in both modes. If the position has no entry, the method logs and
		// returns here, leaving the marker, tendency, colour, card, injury and penalty marks as a
		// previous call left them.
		bool retPVE = PlayerFieldPosition.dictPVEFieldPosition.TryGetValue( (Position)mp.m_nPosition, out pFieldPosition );

		if( retPVE == false )
		{
			Debug.Log( string.Format( "PlayerFieldPosition.UniqueInstance.dictPVEFieldPosition.TryGetValue,{0}", mp.m_nPosition.ToString() ) );
			return;
		}

		FormationObject.SendMessage( "SetTooltipData", playerInfo, SendMessageOptions.DontRequireReceiver );
		
		Vector3 vec = FormationObject.transform.localPosition;
		vec.x = pFieldPosition.PositionVec.x;
		vec.y = pFieldPosition.PositionVec.y;
		// x and y come from the field table; z is fixed at -3 and the marker's existing z is
		// discarded.
		vec.z = -3f;
		FormationObject.transform.localPosition = vec;
		
		// formation number label
		GameObject goJerseyNumber = FormationObject.transform.Find( "Label_FormationPositionNumber" ).gameObject;
		UILabel numberLabel = goJerseyNumber.GetComponent< UILabel >();
		numberLabel.text = string.Empty + mp.m_nJerseyNumber;
		
		// background
		GameObject goBackGround = FormationObject.transform.Find( "Sprite_FormationPositionBackground" ).gameObject;
		UISprite sprBackground = goBackGround.GetComponent< UISprite >();

		GameObject goPlayerTendency = FormationObject.transform.Find( "Sprite_PlayerTendency" ).gameObject;
		UISprite sprPlayerTendency = goPlayerTendency.GetComponent< UISprite >();
		// Each case only chooses the sprite name. Visibility is decided after the switch by
		// nTendency != 0, which overrides the SetActive calls made in the cases. A value not
		// listed keeps the previous sprite name.
		switch( (Constant.TENDENCY_GRADE)mp.nTendency )
		{
		case Constant.TENDENCY_GRADE.TENDENCY_GRADE_OFFENSIVE1:
			sprPlayerTendency.spriteName = "formation_D_offensive";
			break;

		case Constant.TENDENCY_GRADE.TENDENCY_GRADE_OFFENSIVE2:
			sprPlayerTendency.spriteName = "formation_D_very offensive"; 
			break;

		case Constant.TENDENCY_GRADE.TENDENCY_GRADE_DEFENSIVE1:
			sprPlayerTendency.spriteName = "formation_D_defensive";
			break;

		case Constant.TENDENCY_GRADE.TENDENCY_GRADE_DEFENSIVE2:
			sprPlayerTendency.spriteName = "formation_D_very defensive";
			goPlayerTendency.SetActive(true);
			break;

		case Constant.TENDENCY_GRADE.TENDENCY_GRADE_NORMAL:
			sprPlayerTendency.spriteName = "0";
			goPlayerTendency.SetActive(false);
			break;
		}
		
		if( mp.nTendency != 0 )
		{
			goPlayerTendency.SetActive(true);
		}
		else
		{
			goPlayerTendency.SetActive(false);
		}
		
		string imgName;
		// Defenders and RES are green, midfield lines blue, strikers red and GK yellow; any other
		// position falls back to blue.
		switch( (Position)mp.m_nPosition )
		{
		case Position.LB:
		case Position.LCB:
		case Position.CB:
		case Position.RCB:
		case Position.RB:
		case Position.RES:
			imgName = "main page_formation_green";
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
			imgName = "main page_formation_blue";
			break;
			
		case Position.LS:
		case Position.ST:
		case Position.RS:
			imgName = "main page_formation_red";
			break;
			
		case Position.GK:
			imgName = "main page_formation_yellow";
			break;
			
		default:
			imgName = "main page_formation_blue";
			break;
		}
		
		sprBackground.spriteName = imgName;
		
		// Card
		spriteCard.gameObject.SetActive(false);
	
		if( matchPlayer.m_state == (byte)CMatchPlayer.State.Prev_RedCard )
		{
			UpdateCard( Card.RED );
		}
		
		// injury
		spriteInjure.gameObject.SetActive( false );

		Transform trRolePenalty = FormationObject.transform.Find( "Sprite_RolePenalty" );
		UISprite sprRolePenalty = trRolePenalty != null ? trRolePenalty.GetComponent<UISprite>() : null;

		// The level compares the preferred position with the assigned one. Level 0 or an unknown
		// value hides the mark, and levels 1 to 3 pick plain, orange or red.
		TFRolePenaltyLevel eRolePenaltyLevel = Singleton<TFPermanentData>.UniqueInstance.GetRolePenaltyLevel( playerInfo.GetPreferPosition(), (Position)mp.m_nPosition );
		if( sprRolePenalty != null )
		{
			switch( eRolePenaltyLevel )
			{
			case TFRolePenaltyLevel._0:
				sprRolePenalty.gameObject.SetActive( false );
				break;
			case TFRolePenaltyLevel._1:
				sprRolePenalty.gameObject.SetActive( true );
				sprRolePenalty.spriteName = "formation_mark";
				break;
			case TFRolePenaltyLevel._2:
				sprRolePenalty.gameObject.SetActive( true );
				sprRolePenalty.spriteName = "formation_mark_orange";
				break;
			case TFRolePenaltyLevel._3:
				sprRolePenalty.gameObject.SetActive( true );
				sprRolePenalty.spriteName = "formation_mark_red";
				break;
			default:
				sprRolePenalty.gameObject.SetActive( false );
				break;
			}
		}
	}
	
	/// <summary>
	/// Formats the rating the same way as setup; call it after Evaluation changes.
	/// </summary>
	public void UpdateRating()
	{
		labelRating.text = ( matchPlayer.Evaluation / 10f ).ToString( "#.#" );
		labelRating.SendMessage( "SetTooltipData", labelRating.text, SendMessageOptions.DontRequireReceiver );
	}
	
	public void UpdateCard( string spriteName )
	{
		spriteCard.spriteName = spriteName;
		spriteCard.gameObject.SetActive(true);
	}
		
	public void UpdateInjury( string spriteName )
	{
		spriteInjure.spriteName = spriteName;
		spriteInjure.gameObject.SetActive( true );
	}
	
	/// <summary>
	/// A second yellow shows the red-card icon, the same as RED. Any other value leaves the card as
	/// it is.
	/// </summary>
	public void UpdateCard( Card card )
	{
		switch( card )
		{
		case Card.YELLOW2:
		case Card.RED:
			UpdateCard( "History-red card" );
			break;
		case Card.YELLOW:
			UpdateCard( "History-yellow card" );
			break;
		}
	}
	
	// 부상 당했을때, 몇경기 까지 들어오지 못하는지를 나타낸다
	public void UpdateInjury( Injury injury )
	{
		// The enum value is stored as InjuryDays for every input. Only HARD and LIGHT also show an
		// icon.
		matchPlayer.InjuryDays = (byte)injury;
		
		switch( injury )
		{
		case Injury.HARD:
			UpdateInjury( "History-emergency_red" );
			break;
		case Injury.LIGHT:
			UpdateInjury( "History-emergency_green" );
			break;
		}
	}
	
	public void UpdatePvEGoal()
	{
		labelGoal.text = matchPlayer.statistics.nGoal.ToString();
		labelGoal.SendMessage( "SetTooltipData", labelGoal.text, SendMessageOptions.DontRequireReceiver );
	}
	
	/// <summary>
	/// Stamina is on a 0 to 100 scale: 65 gives fillAmount 0.65 and the tooltip "65 / 100".
	/// </summary>
	public void UpdateStamina( short nStamina )
	{
		// Percent
		float fillAmount = nStamina/100.0f;
		spriteStamina.fillAmount = fillAmount;
		
		// Tooltip
		string sStamina = nStamina + " / " + 100;
		spriteStamina.SendMessage( "SetTooltipData", sStamina, SendMessageOptions.DontRequireReceiver );
		

		// Both sides compare as bytes, so the write-back happens only when the stored byte would
		// change; values outside 0 to 255 wrap when cast.
		if( matchPlayer.nStamina == (byte)nStamina )
			return;
		
		matchPlayer.nStamina = (byte)nStamina;
	}
	
	void OnClick()
	{
		// A negative CSN or player serial is handled as an other-team player, built locally from
		// match data. Otherwise the server is asked for the player by serial, and no popup is
		// opened here.
		if( matchPlayer.m_nCSN < 0 || matchPlayer.m_nPlayerSrl < 0 )
		{
			// other team
			Util.CreatePlayerInfoPopup();
			
			PlayerInformationController infoController = FindObjectOfType(typeof(PlayerInformationController)) as PlayerInformationController;
			
			if( infoController != null )
			{
				PlayerInfo playerInfo = new PlayerInfo( matchPlayer );
				// caVarAttr is filled from a clone of caOriginVarAttr before UpdateUI reads it.
				playerInfo.caVarAttr = playerInfo.caOriginVarAttr.Clone();
				
				infoController.UpdateUI( playerInfo, true, true, true, true );
				// Records this row as the popup's source object.
				infoController.objectFrom = gameObject;
			}
		}
		else
		{
			NetworkModule.OutPacket otPlayer = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_PlayerInfoDBRequest);
			otPlayer.Encode8(matchPlayer.m_nPlayerSrl);
			MonoSingleton<NetworkManager>.UniqueInstance.SendPacket( otPlayer, Protocol.EINTERCLIENT.NUM_IC );
		}
	}
}
