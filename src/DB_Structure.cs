/*
 * Plain record classes made of public fields with no constructors, so callers create one and then
 * set its fields one by one. Nothing is shared between instances. Only the individual training
 * record has behaviour: it picks one of its three stat values by score category.
 */
using UnityEngine;
using System;

public class TFAchievement
{
	public int         nID                  = 0; 
	public int         nNameStringID        = 0;
	public string      sIconFileName;
	public int         nCategory            = 0;
	public string      sCondition;  
	public int         nExplaneID           = 0;
	public Constant.E_ACHIEVEMENT_TYPE	eType;
	public Byte        bInequalitySign = 0;
	public int         nStep                = 0;
	public int         nCount               = 0;
	public long        nRewardPoint         = 0;
	public long        nRewardCash          = 0;
	public int         nRewardManagerExp    = 0;
	/// <summary>
	/// Both reward arrays start as two zeroed slots, so indexing past 1 throws unless a longer
	/// array is assigned first.
	/// </summary>
	public int[]      nRewardItemID     = new int[2];
	public int[]      nRewardItemCount  = new int[2];
	
};

public class TFReduceContract
{
	public int nAge;
	public int nPercent;
}

public class TFFacebookCountryMatch
{
	public string strFacebookID;
	public int    nInGameCountry;	
	public string sFacebookCountryName;
}

public class TFGiveItemWhenStart
{
	public int nItemID;
	public int nCount;
}
public class TFIndividualEXPTraining
{
    public int nID;
    public byte nKind;
    public int nStringID;
    public uint nPoint;
    public uint nCash;

    public int nRetryTime;
    public int nAttack;
    public int nDefense;
    public int nPM;

    public uint nResetPrice;
    
    public bool bEvent;
    public bool bShow;

    /// <summary>
    /// Maps a category to its stat field: attack returns nAttack, defense returns nDefense and PM
    /// returns nPM. Any other category matches no case and falls through to return 0, so callers
    /// cannot tell it apart from a stat set to zero.
    /// </summary>
    public int GetExp(Constant.ESCORE_CATEGORY _eCategory)
    {
        switch (_eCategory)
        {
            case Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_ATTACK:   return nAttack;
            case Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_DEFENSE:  return nDefense;
            case Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_PM:       return nPM;
        }

        return 0;
    }
}
public class TFIndividualEXPTrainingRoom
{
    public int nID;
    public int nStringID;
    public int nUnlockCondition;
    public int nUnlockValue;
    public uint nUnlockPrice;

    public bool bEvent;
    public bool bShow;
}

public class TFRecycle
{
	public int quaulityVariationLower;
	public int quaulityVariationUpper;
	public int cost;
}

public class TFPlayerExpTradeRate
{
    public int nItemId;
    /// <summary>
    /// Starts as three zeroed entries.
    /// </summary>
    public int[] nRate = new int[3];
}

public class TFPlayerExpBottleLevel
{
    public int nItemId;
    public int nLevel;
}

public class TFDailyLoginItem
{
    public int nIdx;
    public byte nItemType;
    public int nItemID;
    public int nQuantity;
}
