/*
 * Delays checking a target tab until every tab in the auction group or the trade group reports
 * bStarted. A coroutine polls that group every 0.1 seconds and then sets the target tab's
 * isChecked. CheckExcuteTab chooses the group by number, and any value other than 1 or 2 does
 * nothing. Both coroutines use the same bComplete array as scratch space, so it must be at least
 * as long as the larger tab group.
 */
using UnityEngine;

public class MoMarketTabQuickSetter : MonoBehaviour {

	// 패킷 받기 전 셋팅 시 바로 체크되지 않게 하기 위한 컴포넌트
	// 패킷 최종 처리 후 마지막에 체크하는 스크립트
	[SerializeField] private MoTabCtrl[]		tabCtrlAuction = null;
	[SerializeField] private MoTabCtrl[]		tabCtrlTrade = null;
	[SerializeField] private MoTabCtrl			targetAuction = null;
	[SerializeField] private MoTabCtrl			targetTrade = null;
	[SerializeField] private bool[]				bComplete;

	void Start () {
	
	}
	
	void Update () {
	
	}

	System.Collections.IEnumerator CheckAuctionTabExcute()
	{
		bool bExit = false;
		while(true)
		{
			for (int i=0; i<tabCtrlAuction.Length; ++i)
			{
				// Each pass copies the current bStarted flags into bComplete before testing them.
				bComplete[i] = tabCtrlAuction[i].bStarted;
			}

			for (int i=0; i<tabCtrlAuction.Length; ++i)
			{
				// bExit ends true only when every entry is true; the first false entry stops the
				// scan and another poll follows.
				if (!bComplete[i])
				{
					bExit = false;
					break;
				}
				else
				{
					bExit = true;
				}
			}

			if (bExit)
			{
				break;
			}

			yield return new WaitForSeconds(0.1f);
		}

		targetAuction.isChecked = true;

	}

	System.Collections.IEnumerator CheckTradeTabExcute()
	{
		bool bExit = false;
		while(true)
		{
			for (int i=0; i<tabCtrlTrade.Length; ++i)
			{
				bComplete[i] = tabCtrlTrade[i].bStarted;
			}
			
			for (int i=0; i<tabCtrlTrade.Length; ++i)
			{
				if (!bComplete[i])
				{
					bExit = false;
					break;
				}
				else
				{
					bExit = true;
				}
			}
			
			if (bExit)
			{
				break;
			}
			
			yield return new WaitForSeconds(0.1f);
		}
		
		targetTrade.isChecked = true;
	}

	// 1: Auction, 2: Trade
	public void CheckExcuteTab(int _nType)
	{
		if(_nType == 1)
		{
			// The coroutine is started by name, so calling this twice starts two pollers for the
			// same group.
			StartCoroutine("CheckAuctionTabExcute");
		}
		else if(_nType == 2)
		{
			StartCoroutine("CheckTradeTabExcute");
		}
	}
}
