/*
 * Announces a player the user has just won at market. After the base timing and level checks pass,
 * it scans the user's bid lists for each market type and looks for a successful purchase whose
 * expiry is within about a second of server time. It remembers that entry's market serial so the
 * notice fires only once. It then fills the template with the player's name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BottomNoticeBuyPlayer : BottomNotice
{
	/// <summary>
	/// Holds one list of already-announced market serials per market type, indexed by
	/// (int)market.E_TYPE.
	/// </summary>
	List<long>[]	marketSrlList = new List<long>[2];

	public BottomNoticeBuyPlayer()
	{
		for( int i=0; i<marketSrlList.Length; ++i )
			marketSrlList[i] = new List<long>();
	}

	public override bool CanShow()
	{
		bool bShow = base.CanShow();

		if( bShow )
		{
			bShow = false;
			
			for( market.E_TYPE i=market.E_TYPE.AUCTION; i<market.E_TYPE.NUM; ++i )
			{
				MyBidMarketPlayer[] playerList = Singleton<MarketManager>.UniqueInstance.GetBidList( i );
				
				foreach( MyBidMarketPlayer player in playerList )
				{
					if( player.GetBuyState() != MarketPlayer.E_STATE.SUCCESS )
						continue;
					
					// The int cast truncates the difference, so an expiry 1.7 s ago gives 1 and
					// still counts. A win is caught only if CanShow runs while the truncated
					// difference is in this range.
					if( false == Util.IsInside( (int)(ServerTimer.Now - player.m_stExprieDate).TotalSeconds, -1, 1 ) )
						continue;

					if( marketSrlList[(int)i].Contains( player.m_nMarketSrl ) )
						continue;
					
					marketSrlList[(int)i].Add( player.m_nMarketSrl );
					bShow = true;

					SetText(player);
					// Stops at the first match, so each call announces at most one purchase.
					break;
				}

				if( bShow )
					break;
			}
		}

		return bShow;
	}

	void SetText(MyBidMarketPlayer _player)
	{
		this.sContentText = string.Format(GetFormat(), Util.GetPlayerFullName(_player.m_nPlayerId));
	}
}
