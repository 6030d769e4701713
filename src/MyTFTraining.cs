/// <summary>
/// Training definitions. The base class holds the requirements and costs shared by both kinds. The
/// team kind adds per-category experience, read through GetExp. The individual kind adds coach text
/// and a price that scales with the number of players.
/// </summary>
public class TFTraining
{
    public int nTrainingID;
    public ushort nKind;
    public uint nLimitStruction;
    public uint nLimitManagerLevel;
    public uint nLP;
    public uint nCash;
    public uint nFP;
    public uint nRetryTime;
    public uint nSpecialEffect;
    public bool bShow;
    public bool bEvent;

    public TFTraining() { }
}

public class TFTeamTraining : TFTraining
{
    public string sTrainingProgram;
    public string sTrainingName;
    public int nNameID;
    public uint nStamina;
    public uint nAttackExp;
    public uint nDefenseExp;
    public uint nPMExp;

    public TFTeamTraining() { }

    #region gatter
    /// <summary>
    /// Maps attack, defense and PM to their fields; any other category, including the count value,
    /// yields 0.
    /// </summary>
    public uint GetExp(Constant.ESCORE_CATEGORY _eCategory)
    {
        switch (_eCategory)
        {
            case Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_ATTACK:
                return nAttackExp;
            case Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_DEFENSE:
                return nDefenseExp;
            case Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_PM:
                return nPMExp;
            default:
                return 0;
        }
    }    
	#endregion
}

public class TFIndividualTraining : TFTraining
{
    public string sName;
    public int nNameStringID;
    public string sCoachName;
    public string sCoachSpeech;
    public uint nSkillExp;

    public TFIndividualTraining() { }

    /// <summary>
    /// The price is nPlayerCnt × nLP × ratio, where the ratio is 1.5 for two players, 2.0 for three
    /// and 1.0 otherwise. With nLP 100, two players cost 300 and three cost 600; nLP 0 always gives
    /// 0.
    /// </summary>
    public int GetTotalPrice(int nPlayerCnt)
    {
		if(nLP == 0)
			return 0;
		
        float nPlayerCntRatio = 1.0f;
        if (nPlayerCnt == 2)
            nPlayerCntRatio = 1.5f;
        else if (nPlayerCnt == 3)
            nPlayerCntRatio = 2.0f;

        return (int)(nPlayerCnt * nLP * nPlayerCntRatio);
    }
}
