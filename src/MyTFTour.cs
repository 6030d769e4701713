/*
 * Plain data records for the world map and tour mode. Continents, countries, leagues and teams
 * refer to each other through id fields. Tour countries, cities and stages add ordering, sprites
 * and reward ids, and separate reward and treasure records hold what those ids point to. The only
 * behavior is TFTeamPlayerLink's ordering by position.
 */
using System;

public class TFContinent
{
	public int nContinentID;	// 유일키
	public string sContinentName;
	
	public TFContinent(){}
}

public class TFCountry
{
	public int nCountryID;		// 유일키
	public string sCountryName;	// 국가명
	public int nContinentID;	// 어느 대륙
	public string sLocalizedName;
}

public class TFLeague
{
	public int nLeagueID;		// 유일키
	public string sLeagueName;
	public string sLocalizedLeagueName;
	public int nCountryID;
}

public class TFTeam
{
	public int nTeamID;
	public int nLeagueID;
	public string sRealTeamName;
	public string sLongTeamName;
	public string sShortTeamName;
	public string sAbbreviation;

	public int nFormationID;
	public bool fOffsideTrap;
	public uint nCaptain;
	public uint nPenaltyTaker;
	public uint nFreekickTaker;
	public uint nLeftCornerkickTaker;
	public uint nRightCornerkickTaker;
	public byte nMentality;
	public byte nFocusPassing;
	public byte nPressing;
	public byte nTackling;
	public byte nPassing;
	public byte nMarking;
}

public class TFTeamPlayerLink : IComparable<TFTeamPlayerLink>
{
	public int nTeamID;
	public int nPlayerID;
	public byte nJersey;
	public byte nPosition;
	public byte nPositionPropensity;
	
	/// <summary>
	/// Orders links by nPosition ascending, so sorting a team's list puts lower position codes
	/// first. Links with equal positions compare as equal, and List.Sort does not keep their
	/// original order. A null other throws.
	/// </summary>
	public int CompareTo(TFTeamPlayerLink other)
	{
		int nSrcValue = nPosition;
		int nTargetValue = other.nPosition;

		return nSrcValue.CompareTo(nTargetValue);
	}
}

public class TFTourContinent
{
	public int nContinentID;	// 유일키
	public string sContinentName;
	public int nStringID;
	public string sSpriteName;
	public TFTourContinent(){}
}

/// <summary>
/// Inherits the country's id, names and continent, and adds a display order and the id of the next
/// country.
/// </summary>
public class TFTourCountry : TFCountry
{
	public int nOrder;	// 정렬 순서
	public int nNextCountryID;
	public int nRewardID;
	public string sSpriteName;
}

public class TFTourCity
{
	public int nCityID;
	public int nCountryID;
	public int nRewardID;
	public int nRewardID2;
	public string sCityName;
	public string sSpriteName;
}

public class TFTourStage
{
	public int nStageID;
	public int nContinentID;
	public int nCountryID;
	public int nCityID;
	public int nConsumeEnergy;
	public int nOpponentTeamID;
	public int nTreasureID;
	public byte nDifficulty;
	public int nCoefficient;
	public int nJerseyID;
	public int nEmblemID;
	/// <summary>
	/// Rewards are split into First and Repeat sets; only the First set has cash and item fields.
	/// </summary>
	public long nManagerExpRewardFirst;
	public ulong nPlayerExpRewardFirst;
	public int nPointRewardFirst;
	public int nCashRewardFirst;
	public int nItemRewardID;
	public int nItemQuantity;
	public long nManagerExpRewardRepeat;
	public ulong nPlayerExpRewardRepeat;
	public int nPointRewardRepeat;
}

public class TFTourReward
{
	public int nRewardID;
	public int nExp;
	public float fPlayerExp;
	public int nPoint;
	public int nCash;
	public int nStockID;
	public int nStockCount;
	public int nSpecialMatchID;
}

public class TFTreasure
{
	public int nTreasureID;
	public int nPoint;
	public int nItemID;
	public int nItemQuantity;
}
