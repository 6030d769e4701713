/// <summary>
/// Wraps a player's constant and variable attribute sets with getters and a roster record, and maps
/// the numeric grade to a pack grade band. Most getters read caConstAttr directly;
/// GetPlayerScoreSum defers to caVarAttr, and GetFullName looks the name up by player id.
/// </summary>
public class TFPlayerRoasterInfo
{
    public enum E_ROSTER_TYPE
    {
        E_ROSTER_TYPE_NORMAL = 1,
    }

	public enum E_ROSTER_VALID
    {
        E_ROSTER_NOUSE = 0,
        E_ROSTER_USE = 1,
        E_ROSTER_CREATE_PROHIBIT = 2
    }

	public int playerBaseID;
	public E_ROSTER_VALID rosterValid = E_ROSTER_VALID.E_ROSTER_USE;	// [출시] 항상 활성중
	public E_ROSTER_TYPE rosterType = E_ROSTER_TYPE.E_ROSTER_TYPE_NORMAL;
}

public class TFPlayer
{
	public enum E_PLAYERPACK_GRADE //데이터 건들면 멤섭 코드도 바꿔줘야함
	{
		FANTASTIC=0,
		BEST=1,
		VERY_GOOD=2,
		GOOD=3,
		NORMAL=4,
		NUM=5
	}
	
	public F1SimulationEngine.TFPlayerConstAttr caConstAttr = default(F1SimulationEngine.TFPlayerConstAttr);
	public F1SimulationEngine.TFPlayerVarAttr caVarAttr = new F1SimulationEngine.TFPlayerVarAttr();

	public TFPlayerRoasterInfo rosterInfo = new TFPlayerRoasterInfo();

	/// <summary>
	/// Bands get worse as nGrade rises, and each upper bound is exclusive: 999 is FANTASTIC, 2500
	/// is VERY_GOOD, 4999 is GOOD, and 5000 or more is NORMAL. Any value below 1000, negatives
	/// included, is FANTASTIC.
	/// </summary>
	public E_PLAYERPACK_GRADE GetPlayerPackGrade()
	{
		if(caConstAttr.nGrade < 1000)
		{
			return E_PLAYERPACK_GRADE.FANTASTIC;
		}
		if(caConstAttr.nGrade < 2000)
		{
			return E_PLAYERPACK_GRADE.BEST;
		}
		if(caConstAttr.nGrade < 3000)
		{
			return E_PLAYERPACK_GRADE.VERY_GOOD;
		}
		if(caConstAttr.nGrade < 5000)
		{
			return E_PLAYERPACK_GRADE.GOOD;
		}

		return E_PLAYERPACK_GRADE.NORMAL;
	}
	#region getter
	public int GetPlayerId()
	{
		return caConstAttr.nPlayerID;
	}
	public Position GetPreferPosition()
	{
		// The cast has no range check, and only the first preferred position is used.
		return (Position)caConstAttr.nPreferPosition1;
	}
	public string GetFullName()
	{
		return Util.GetPlayerFullName(caConstAttr.nPlayerID);
	}
	public int GetNationality()
	{
		return caConstAttr.nNationality;
	}
	public int GetPlayerScoreSum()
	{
		return caVarAttr.GetStatSum();
	}
	public Foot GetFoot()
	{
		return caConstAttr.nPreferredFoot;
	}
	
	public int GetAge()
	{
		return caConstAttr.Age;
	}
	
	public int GetHeight()
	{
		return caConstAttr.nHeight;
	}
	
	public int GetWeight()
	{
		return caConstAttr.nWeight;
	}
	
	public TFPlayerRoasterInfo.E_ROSTER_TYPE GetRoasterType()
	{
		return rosterInfo.rosterType;
	}
	
	public int GetBasePlayerId()
	{
		return rosterInfo.playerBaseID;
	}
	
	/// <summary>
	/// Only E_ROSTER_NOUSE counts as invalid, so a roster marked E_ROSTER_CREATE_PROHIBIT still
	/// returns true.
	/// </summary>
	public bool IsValid()
	{
		return (rosterInfo.rosterValid == TFPlayerRoasterInfo.E_ROSTER_VALID.E_ROSTER_NOUSE) ? false : true;
	}

	#endregion
}
