using UnityEngine;


/// <summary>
/// Shows a team's six tactics settings as localised labels, plus its formation name. The TFTeam
/// overload maps each numeric setting through the nested enums to a string table entry. The
/// TeamInfo overload looks up TFOrder rows from each order's kind and level and assigns their
/// string IDs through arrLabelTeam, which Awake builds. SetFormation and the TeamInfo overload both
/// read the formation name from TFFormation.
/// </summary>
public class PvETeamStatus : MonoBehaviour {
	
    /// <summary>
    /// These enums start at 1 and match the integer settings in the team data. A value of 0 or out
    /// of range matches no case, and the label text becomes null.
    /// </summary>
    public enum TEAM_MENTALITY
    {
		VERY_DEFENSIVE = 1,
		DEFENSIVE = 2,
		NORMAL = 3,
		OFFENSIVE = 4,
		VERY_OFFENSIVE = 5,
	};


	public enum TEAM_FOCUSPASSING  
	{
		MIXED = 1, 
		BOTH_WING = 2,
		RIGHT_WING = 3,	
		LEFT_WING = 4,	
		CENTER_THROUGH  = 5,
	};

	public enum TEAM_PRESSING  
	{ 
		NORMAL = 1, 
		OWN_HALF = 2,
		OPPOSITE_HALF = 3,	
		ENTIRE_GROUND = 4,	
	};
	
	
	public enum TEAM_TACKLING  
	{ 
		EASY = 1, 
		NORMAL = 2,
		HARD = 3,	
		VERYHARD = 4,	
	};
	
	
	public enum TEAM_PASSING  
	{ 
		MIXED = 1, 
		SHORT = 2,
		LONG = 3,	
	};
	
	
	public enum TEAM_MARKING  
	{ 
		ZONAL = 1, 
		MAN_ON_MAN = 2, 
	};

  
    public UILabel labelMentality = null;
    public UILabel labelFocusPassing = null;
	public UILabel labelPressing = null;
    public UILabel labelTackling = null;
    public UILabel labelPassing = null;
    public UILabel labelMarking = null;
    public UILabel labelFormation = null;


	/// <summary>
	/// The order matters: entry 0 to 5 receives m_aOrder[1] to m_aOrder[6] in
	/// SetTeamStatus(TeamInfo). labelFormation is not part of it.
	/// </summary>
	public UILabel[] arrLabelTeam = null;
	
	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Built in Awake, so the array exists before any SetTeamStatus(TeamInfo) call made after the
	/// object has awoken.
	/// </summary>
	void Awake()
	{
		arrLabelTeam = new UILabel[]{  labelMentality ,
		labelFocusPassing,
		labelPressing ,
		labelTackling ,
		labelPassing ,
		labelMarking };
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
    public void SetTeamStatus(TFTeam tfTeam)
    {
        // 팀상태 라벨 표시		
        string sTeamMentality = null;
        // Each setting's string ID follows its enum value: mentality v gives 111000000 + (v − 1),
        // so OFFENSIVE (4) gives 111000003. The other settings continue the same run after it.
        switch ((TEAM_MENTALITY)tfTeam.nMentality)
        {
            case TEAM_MENTALITY.VERY_DEFENSIVE:
                sTeamMentality = Singleton<StringTable>.UniqueInstance.GetString(111000000);
                break;

            case TEAM_MENTALITY.DEFENSIVE:
                sTeamMentality = Singleton<StringTable>.UniqueInstance.GetString(111000001);
                break;

            case TEAM_MENTALITY.NORMAL:
                sTeamMentality = Singleton<StringTable>.UniqueInstance.GetString(111000002);
                break;

            case TEAM_MENTALITY.OFFENSIVE:
                sTeamMentality = Singleton<StringTable>.UniqueInstance.GetString(111000003);
                break;

            case TEAM_MENTALITY.VERY_OFFENSIVE:
                sTeamMentality = Singleton<StringTable>.UniqueInstance.GetString(111000004);
                break;
        }

        string sTeamFocusPassing = null;
        switch ((TEAM_FOCUSPASSING)tfTeam.nFocusPassing)
        {
            case TEAM_FOCUSPASSING.MIXED: sTeamFocusPassing = Singleton<StringTable>.UniqueInstance.GetString(111000005); break;
            case TEAM_FOCUSPASSING.BOTH_WING: sTeamFocusPassing = Singleton<StringTable>.UniqueInstance.GetString(111000006); break;
            case TEAM_FOCUSPASSING.RIGHT_WING: sTeamFocusPassing = Singleton<StringTable>.UniqueInstance.GetString(111000007); break;
            case TEAM_FOCUSPASSING.LEFT_WING: sTeamFocusPassing = Singleton<StringTable>.UniqueInstance.GetString(111000008); break;
            case TEAM_FOCUSPASSING.CENTER_THROUGH: sTeamFocusPassing = Singleton<StringTable>.UniqueInstance.GetString(111000009); break;
        }

        string sTeamPressing = null;
        switch ((TEAM_PRESSING)tfTeam.nPressing)
        {
            case TEAM_PRESSING.NORMAL: sTeamPressing = Singleton<StringTable>.UniqueInstance.GetString(111000010); break;
            case TEAM_PRESSING.OWN_HALF: sTeamPressing = Singleton<StringTable>.UniqueInstance.GetString(111000011); break;
            case TEAM_PRESSING.OPPOSITE_HALF: sTeamPressing = Singleton<StringTable>.UniqueInstance.GetString(111000012); break;
            case TEAM_PRESSING.ENTIRE_GROUND: sTeamPressing = Singleton<StringTable>.UniqueInstance.GetString(111000013); break;

        }

        string sTeamTackling = null;
        switch ((TEAM_TACKLING)tfTeam.nTackling)
        {
            case TEAM_TACKLING.EASY: sTeamTackling = Singleton<StringTable>.UniqueInstance.GetString(111000014); break;
            case TEAM_TACKLING.NORMAL: sTeamTackling = Singleton<StringTable>.UniqueInstance.GetString(111000015); break;
            case TEAM_TACKLING.HARD: sTeamTackling = Singleton<StringTable>.UniqueInstance.GetString(111000016); break;
            case TEAM_TACKLING.VERYHARD: sTeamTackling = Singleton<StringTable>.UniqueInstance.GetString(111000017); break;
        }
        string sTeamPassing = null;
        switch ((TEAM_PASSING)tfTeam.nPassing)
        {
            case TEAM_PASSING.MIXED: sTeamPassing = Singleton<StringTable>.UniqueInstance.GetString(111000018); break;
            case TEAM_PASSING.SHORT: sTeamPassing = Singleton<StringTable>.UniqueInstance.GetString(111000019); break;
            case TEAM_PASSING.LONG: sTeamPassing = Singleton<StringTable>.UniqueInstance.GetString(111000020); break;
        }
        string sTeamMarking = null;
        switch ((TEAM_MARKING)tfTeam.nMarking)
        {
            case TEAM_MARKING.ZONAL: sTeamMarking = Singleton<StringTable>.UniqueInstance.GetString(111000021); break;
            case TEAM_MARKING.MAN_ON_MAN: sTeamMarking = Singleton<StringTable>.UniqueInstance.GetString(111000022); break;
        }


        // All six labels are always assigned, even with a null string for an unmatched value.
        labelMentality.text = sTeamMentality;
        labelFocusPassing.text = sTeamFocusPassing;
        labelPressing.text = sTeamPressing;
        labelTackling.text = sTeamTackling;
        labelPassing.text = sTeamPassing;
        labelMarking.text = sTeamMarking;
       
    }      
	
	/// <summary>
	/// Reads m_aOrder[1] to m_aOrder[6]; entry 0 is not used, so the array needs at least seven
	/// entries.
	/// </summary>
	public void SetTeamStatus(TeamInfo teamInfo)
	{		
		// 팀상태 라벨 표시		
		for(int index = 1; index <7; index++)
		{
			// The order row key is kind × 10 + level; for example, kind 3 at level 2 gives 32. The
			// lookup result must be non-null, because its string ID is read at once.
			int statusID = teamInfo.m_aOrder[index].m_nKind * 10 + teamInfo.m_aOrder[index].m_nLevel;
			TFOrder tfOrder = Singleton<TFPermanentData>.UniqueInstance.GetOrder(statusID);
			
			arrLabelTeam[index - 1].stringId = tfOrder.nStatusStringID;				
		}
			
		
		//포메이션
		byte nCurFormation = Singleton<OtherManager>.UniqueInstance.GetOtherInfo().UserInfo.nCurrentFormationNum;
		
		// The formation index comes from OtherManager's user info, not from teamInfo, and it must
		// be a valid index into teamInfo.m_aFormation.
		int iFormationID = teamInfo.m_aFormation[nCurFormation].m_nFormationID;
		TFFormation tfFormation = Singleton<TFPermanentData>.UniqueInstance.GetFormationInfo(iFormationID);
		
		labelFormation.text = tfFormation.strName;
	}

    /// <summary>
    /// Used by PvEOpponentMgr with the opponent team's formation ID; the formation must exist in
    /// the permanent data.
    /// </summary>
    public void SetFormation(int iFormation)
    {
        TFFormation tfFormation = Singleton<TFPermanentData>.UniqueInstance.GetFormationInfo(iFormation);
        labelFormation.text = tfFormation.strName;
    }
}
