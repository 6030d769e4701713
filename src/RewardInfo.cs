/*
 * Carries a match's reward results decoded from one packet: flags, experience, points, fan and
 * income figures with their event parts, per-player experience, ticket prices, event serials and
 * an item reward. DecodeFrom reads every field in a fixed order, so each read has to stay in step
 * with the packet layout.
 */
using System.Collections.Generic;
using NetworkModule;

public class RewardInfo
{
	public bool fReceive;
	public bool fIsHome;
	public Constant.LEAGUE_TYPE	eLeagueType;
	public int nStageID;
	public MatchReward.Outcome myOutcome;
	public int otherTeamStat;
	public int nManagerLevel;
	public int nManagerExp;
	public int nManagerExpEvent;
	public int nPrevManagerLevel;
	public long nPrevManagerExp;
	public int nAllPlayerExp;
	public int nAllPlayerExpEvent;
	public int nPoint;
	public int nPointEvent;
	public int nFanBaseCount;
	public int nFanTotalCount;
	public int nSpectatorIncome;
	public int nSpectatorIncomeEvent;
	public byte btPVPManagerExpBonusPercent;
	public byte btPVPIncomeBonusPercent;
	public int nCash;
	public int nCashEvent;
	public int nFriendPoint;
	public int nFriendPointEvent;
	public Dictionary<long,int> mPlayerEarnExp; // <player srl, exp>
	public List<int> lEventSrlList;
	public FinanceTicketPrice tickatPrice;
	public int nRewardItemID;
	public int nRewardItemQuantity;
	
	public RewardInfo()
	{
		// Created once here and decoded in place by every DecodeFrom, unlike the dictionary and
		// list, which are replaced on each decode.
		tickatPrice = new FinanceTicketPrice();
	}


	public void DecodeFrom(InPacket iPacket)
	{
		// fReceive is the only field not taken from the packet; any call to DecodeFrom sets it.
		fReceive			=	true;

		fIsHome				=	(iPacket.Decode1() == 1);
		eLeagueType			=	(Constant.LEAGUE_TYPE)iPacket.Decode1();
		nStageID			=	(int)iPacket.Decode4();
		myOutcome			= 	(MatchReward.Outcome)(int)iPacket.Decode4();
		nManagerLevel		=	(int)iPacket.Decode4();
		nManagerExp			=	(int)iPacket.Decode4();
		nManagerExpEvent	=	(int)iPacket.Decode4();
		nAllPlayerExp		=	(int)iPacket.Decode4();
		nAllPlayerExpEvent	=	(int)iPacket.Decode4();
		nPoint			=	(int)iPacket.Decode4();
		nPointEvent		=	(int)iPacket.Decode4();
		nFanBaseCount		=	(int)iPacket.Decode4();
		nFanTotalCount		=	(int)iPacket.Decode4();
		nSpectatorIncome		=	(int)iPacket.Decode4();
		nSpectatorIncomeEvent	=	(int)iPacket.Decode4();
		btPVPManagerExpBonusPercent	= iPacket.Decode1();
		btPVPIncomeBonusPercent = iPacket.Decode1();
		nCash					=	(int)iPacket.Decode4();
		nCashEvent				=	(int)iPacket.Decode4();
		nFriendPoint			=	(int)iPacket.Decode4();
		nFriendPointEvent		=	(int)iPacket.Decode4();

		mPlayerEarnExp			=	new Dictionary<long, int>();
		int count				=	(int)iPacket.Decode4();
		for(int i = 0; i < count; i++)
		{
			long key			=	(long)iPacket.Decode8();
			int	value			=	(int)iPacket.Decode4();
			// Add throws ArgumentException if the packet repeats a player serial, which stops
			// decoding partway.
			mPlayerEarnExp.Add(key, value);
		}
					
		tickatPrice.DecodeFrom(iPacket);
		
		lEventSrlList = new List<int>();
		count = (int)iPacket.Decode4();
		
		for(int i = 0; i < count; i++)
		{
			lEventSrlList.Add((int)iPacket.Decode4());
		}
		
		// These trailing fields come after the lists in the packet, even though several are
		// declared near the top of the class.
		nRewardItemID = (int)iPacket.Decode4();
		nRewardItemQuantity			=	(int)iPacket.Decode4();
		nPrevManagerLevel			=	(int)iPacket.Decode4();		
		nPrevManagerExp				=	(long)iPacket.Decode8();
		otherTeamStat				=	(int)iPacket.Decode4();
	}

}
