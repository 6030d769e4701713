/*
 * Fills one player's row on the match result screen and moves that player's marker on a separate
 * formation view. SetMatchResultRecordPlayer works from a stored MatchRecordPlayer and looks the
 * player up by ID in permanent data. SetMatchResultPlayer works from a simulation-engine player
 * and keeps it in matchPlayer. Both set rating, name, skill icon and role, then stop early if the
 * position has no field-position entry; otherwise they place the marker and set its jersey number,
 * tendency icon, background colour, goals and MoM badge. OnClick opens the player information
 * popup from matchPlayer, so it depends on SetMatchResultPlayer having run.
 */
using UnityEngine;
using F1SimulationEngine;

public class MatchResultPlayer_Prefab : MonoBehaviour 
{
    public UIRole				role;
    public UILabel				labelPlayerName;
    public UISprite				spriteMOM;
    public UISprite				spriteSkill;
    public GradeStar			playerScore;
    public UILabel				labelGoal;
    public UILabel				labelRating;
    public MatchRecordPlayer	playerRecord;
	
	/// <summary>
	/// Set only by SetMatchResultPlayer, and read by OnClick to build the popup's PlayerInfo.
	/// </summary>
	public F1SimulationEngine.CMatchPlayer matchPlayer;
	
    void    Start()
    {
    }

    void    Update()
    {
    }

    /// <summary>
    /// FormationObject must have children named Label_FormationPositionNumber,
    /// Sprite_FormationPositionBackground and Sprite_PlayerTendency; Transform.Find returns null
    /// for a missing one, and the following .gameObject access then throws.
    /// </summary>
    public void SetMatchResultRecordPlayer(GameObject FormationObject, MatchRecordPlayer mp)
    {
        /*******************Setting up rating*********************/
		labelRating.text = (mp.fEvaluation / 10.0f).ToString("#.#");
        labelRating.SendMessage("SetTooltipData", labelRating.text, SendMessageOptions.DontRequireReceiver);

		/*******************Setting up player's name*********************/
		TFPlayer pp = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(mp.nPlayerID);
		if (pp != null)
		{
			// The label gets only the last name, passed through CheckNameLength with 8, while the
			// tooltip below carries first and last name joined by a space.
			string fn = pp.caConstAttr.sLastName;
			UtilObject.UniqueInstance.CheckNameLength(ref fn, 8);
			labelPlayerName.text = fn;

			string fullKr = pp.caConstAttr.sFirstName + " " + pp.caConstAttr.sLastName;
			labelPlayerName.SendMessage("SetTooltipData", fullKr, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			// A player ID missing from permanent data shows a fixed placeholder and leaves the
			// name tooltip untouched.
			labelPlayerName.text = "No Name";
		}

        /*********************Setting up skill***************************/
        if (mp.nSkillID != 0)
        {
            TFSkillLevel sl = Singleton<TFPermanentData>.UniqueInstance.GetSkillLevelInfo(mp.nSkillID);
            spriteSkill.spriteName = sl.sIconS;
            spriteSkill.gameObject.SetActive(true);
        }
        else
            spriteSkill.gameObject.SetActive(false);

        /********************Setting up role, goal, evaluation, skill*************************/
        role.Set((Position)mp.nPosition);
        
        FieldPositionData fd;

        // Without a field-position entry the method returns here, so the grade, marker, jersey
        // number, tendency, background, goals and MoM badge stay as they were.
        if (!PlayerFieldPosition.dictPVEFieldPosition.TryGetValue((Position)(int)mp.nPosition, out fd))
        {
            Debug.Log(string.Format("PlayerFieldPosition.UniqueInstance.dictPVEFieldPosition.TryGetValue,{0}", mp.nPosition));
            return; //Guard Statement
        }

        playerScore.SetGrade(mp.nStats);

        // Only x and y come from the position table; z is set to -3 on every call.
        Vector3 colPos = FormationObject.transform.localPosition;
        colPos.x = fd.PositionVec.x;
        colPos.y = fd.PositionVec.y;
        colPos.z = -3;
        FormationObject.transform.localPosition = colPos;

        GameObject tNum = FormationObject.transform.Find("Label_FormationPositionNumber").gameObject;
        UILabel tNumLabel = tNum.GetComponent<UILabel>();
        tNumLabel.text = string.Empty + mp.nJerseyNumber;

        GameObject tGameObject = FormationObject.transform.Find("Sprite_FormationPositionBackground").gameObject;
        UISprite tSprite = tGameObject.GetComponent<UISprite>();

        UISprite iTendencySprite = FormationObject.transform.Find("Sprite_PlayerTendency").gameObject.GetComponent<UISprite>();

        // The sprite name is picked here, but visibility is settled by the check below, which
        // shows the icon for every non-normal tendency and hides it for normal.
        switch ((Constant.TENDENCY_GRADE)mp.nTendency)
        {
            case Constant.TENDENCY_GRADE.TENDENCY_GRADE_OFFENSIVE1:
                iTendencySprite.spriteName = "formation_D_offensive";
                break;
            case Constant.TENDENCY_GRADE.TENDENCY_GRADE_OFFENSIVE2:
                iTendencySprite.spriteName = "formation_D_very offensive";
                break;
            case Constant.TENDENCY_GRADE.TENDENCY_GRADE_DEFENSIVE1:
                iTendencySprite.spriteName = "formation_D_defensive";
                break;
            case Constant.TENDENCY_GRADE.TENDENCY_GRADE_DEFENSIVE2:
                iTendencySprite.spriteName = "formation_D_very defensive";
                iTendencySprite.gameObject.SetActive(true);
                break;
            case Constant.TENDENCY_GRADE.TENDENCY_GRADE_NORMAL:
                iTendencySprite.spriteName = "0";
                iTendencySprite.gameObject.SetActive(false);
                break;
        }

        if (mp.nTendency != (sbyte)Constant.TENDENCY_GRADE.TENDENCY_GRADE_NORMAL)
        {
            iTendencySprite.gameObject.SetActive(true);
        }
        else
        {
            iTendencySprite.gameObject.SetActive(false);
        }

        string tPosition;
        // Background colour follows the position: the first group gets green, the middle group
        // blue, LS, ST and RS red, GK yellow, and any unlisted value falls back to blue.
        switch ((Position)mp.nPosition)
        {
            case Position.LB:
            case Position.LCB:
            case Position.CB:
            case Position.RCB:
            case Position.RB:
            case Position.RES:
                tPosition = "main page_formation_green";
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
                tPosition = "main page_formation_blue";
                break;

            case Position.LS:
            case Position.ST:
            case Position.RS:
                tPosition = "main page_formation_red";
                break;

            case Position.GK:
                tPosition = "main page_formation_yellow";
                break;
            default:
                tPosition = "main page_formation_blue";
                break;
        }
        tSprite.spriteName = tPosition;
		
        labelGoal.text = mp.nGoal.ToString();
        labelGoal.SendMessage("SetTooltipData", labelGoal.text, SendMessageOptions.DontRequireReceiver);
        // A non-zero bMoM turns the badge on; a zero leaves its current active state as it is.
        if (mp.bMoM != 0)
            spriteMOM.gameObject.SetActive(true);
    }
    /// <summary>
    /// Runs the same layout steps as SetMatchResultRecordPlayer. Here the name and goals come
    /// straight from the engine player, the grade is built from its attribute sums, and the marker
    /// also gets a tooltip built from the player's full info.
    /// </summary>
    public void SetMatchResultPlayer(GameObject FormationObject, F1SimulationEngine.CMatchPlayer mp)
    {
        matchPlayer = mp;
        // pi feeds both the four-sum grade and the TooltipColumn on the formation object.
        PlayerInfo pi = new PlayerInfo(matchPlayer);
		
		labelRating.text = (mp.Evaluation / 10.0f).ToString("#.#");
        labelRating.SendMessage("SetTooltipData", labelRating.text, SendMessageOptions.DontRequireReceiver);
		
		// Unlike the record path, name data is read directly from the engine player's
		// m_pConstAttr, so it has to be present.
		string fn = mp.m_pConstAttr.sLastName;
	    UtilObject.UniqueInstance.CheckNameLength(ref fn, 8);
		labelPlayerName.text = fn;
		
		string fullKr = mp.m_pConstAttr.sFirstName + " " + mp.m_pConstAttr.sLastName;
		labelPlayerName.SendMessage("SetTooltipData", fullKr, SendMessageOptions.DontRequireReceiver);
		
        if (mp.nSkillID != 0)
        {
            TFSkillLevel sl = Singleton<TFPermanentData>.UniqueInstance.GetSkillLevelInfo(mp.nSkillID);
            spriteSkill.spriteName = sl.sIconS;
            spriteSkill.gameObject.SetActive(true);
        }
        else
            spriteSkill.gameObject.SetActive(false);
        
        role.Set((Position)mp.m_nPosition);
        
        FieldPositionData fd;

        if (!PlayerFieldPosition.dictPVEFieldPosition.TryGetValue((Position)(int)mp.m_nPosition, out fd))
        {
            Debug.Log(string.Format("PlayerFieldPosition.UniqueInstance.dictPVEFieldPosition.TryGetValue,{0}", mp.m_nPosition));
            return; //Guard Statement
        }

        // The grade takes the offense, defense, PM and total stat sums from the original
        // attributes, rather than the single nStats value the record path uses.
        playerScore.SetGrade(pi.caOriginVarAttr.GetOffenseStatSum(), pi.caOriginVarAttr.GetDefenseStatSum(), pi.caOriginVarAttr.GetPMStatSum(), pi.caOriginVarAttr.GetStatSum());

        // FormationObject must carry a TooltipColumn component, since GetComponent returns null
        // otherwise and the call throws.
        FormationObject.GetComponent<TooltipColumn>().SetTooltipData(pi);

        Vector3 colPos = FormationObject.transform.localPosition;
        colPos.x = fd.PositionVec.x;
        colPos.y = fd.PositionVec.y;
        colPos.z = -3;
        FormationObject.transform.localPosition = colPos;

        GameObject tNum = FormationObject.transform.Find("Label_FormationPositionNumber").gameObject;
        UILabel tNumLabel = tNum.GetComponent<UILabel>();
        tNumLabel.text = string.Empty + mp.m_nJerseyNumber;

        GameObject tGameObject = FormationObject.transform.Find("Sprite_FormationPositionBackground").gameObject;
        UISprite tSprite = tGameObject.GetComponent<UISprite>();

        UISprite iTendencySprite = FormationObject.transform.Find("Sprite_PlayerTendency").gameObject.GetComponent<UISprite>();

        switch ((Constant.TENDENCY_GRADE)mp.nTendency)
        {
            case Constant.TENDENCY_GRADE.TENDENCY_GRADE_OFFENSIVE1:
                iTendencySprite.spriteName = "formation_D_offensive";
                break;
            case Constant.TENDENCY_GRADE.TENDENCY_GRADE_OFFENSIVE2:
                iTendencySprite.spriteName = "formation_D_very offensive";
                break;
            case Constant.TENDENCY_GRADE.TENDENCY_GRADE_DEFENSIVE1:
                iTendencySprite.spriteName = "formation_D_defensive";
                break;
            case Constant.TENDENCY_GRADE.TENDENCY_GRADE_DEFENSIVE2:
                iTendencySprite.spriteName = "formation_D_very defensive";
                iTendencySprite.gameObject.SetActive(true);
                break;
            case Constant.TENDENCY_GRADE.TENDENCY_GRADE_NORMAL:
                iTendencySprite.spriteName = "0";
                iTendencySprite.gameObject.SetActive(false);
                break;
        }

        if (mp.nTendency != (sbyte)Constant.TENDENCY_GRADE.TENDENCY_GRADE_NORMAL)
        {
            iTendencySprite.gameObject.SetActive(true);
        }
        else
        {
            iTendencySprite.gameObject.SetActive(false);
        }

        string tPosition;
        switch ((Position)mp.m_nPosition)
        {
            case Position.LB:
            case Position.LCB:
            case Position.CB:
            case Position.RCB:
            case Position.RB:
            case Position.RES:
                tPosition = "main page_formation_green";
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
                tPosition = "main page_formation_blue";
                break;

            case Position.LS:
            case Position.ST:
            case Position.RS:
                tPosition = "main page_formation_red";
                break;

            case Position.GK:
                tPosition = "main page_formation_yellow";
                break;
            default:
                tPosition = "main page_formation_blue";
                break;
        }
        tSprite.spriteName = tPosition;
        
        // Goals come from the engine player's statistics block.
        labelGoal.text = mp.statistics.nGoal.ToString();
        labelGoal.SendMessage("SetTooltipData", labelGoal.text, SendMessageOptions.DontRequireReceiver);
        if (mp.bMoM != 0)
            spriteMOM.gameObject.SetActive(true);
    }
	
	/// <summary>
	/// Acts only in the scene named "Match"; elsewhere clicks do nothing.
	/// </summary>
	public void OnClick()
	{
		if (Application.loadedLevelName == "Match")
		{
			// The popup is created first so that FindObjectOfType can then locate its controller;
			// if none is found, nothing further happens.
			Util.CreatePlayerInfoPopup();
			PlayerInformationController controller = GameObject.FindObjectOfType(typeof(PlayerInformationController)) as PlayerInformationController;
			if (controller != null)
			{
				PlayerInfo pi = new PlayerInfo(matchPlayer);
                // The popup gets a PlayerInfo built fresh from matchPlayer on each click, with its
                // current attributes set to a clone of the original ones.
                pi.caVarAttr = pi.caOriginVarAttr.Clone();
                controller.UpdateUI(pi, true, true, true, true);
				// Records this row as the popup's source object.
				controller.objectFrom = this.gameObject;
			}
		}
	}
}
