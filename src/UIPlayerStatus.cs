/*
 * Shows at most one status icon for a player, checked in this order: market lock, contract ending
 * within 7 days, card for the next match, injury. If none applies, all icons are hidden.
 * objectStatus and spriteStatus follow E_TYPE order (0 card, 1 expire, 2 injury, 3 market), so
 * objectStatus needs four entries.
 */
using UnityEngine;

public class UIPlayerStatus : MonoBehaviour {
	
	public enum E_TYPE
	{
		CARD = 0,
		EXPIRE,
		INJURY,
		MARKET,
	};
	[SerializeField]GameObject[]	objectStatus;
	[SerializeField]UISprite[]		spriteStatus;
	
	public void SetData(PlayerInfo _playerInfo)
	{
		if(_playerInfo.ePlayerLock == PlayerInfo.E_LOCK_TYPE.MARKET)
		{
			objectStatus[0].SetActive(false);
			objectStatus[1].SetActive(false);
			objectStatus[2].SetActive(false);
			objectStatus[3].SetActive(true);
			return;
		}
		
		int dateRemainToExpire = _playerInfo.GetRemainContractDay();
		if (dateRemainToExpire < 7)
		{
			objectStatus[0].SetActive(false);
			objectStatus[1].SetActive(true);
			objectStatus[2].SetActive(false);
			objectStatus[3].SetActive(false);

			// Zero or fewer days uses "contract2"; 1 to 6 days uses "contract1".
			if(dateRemainToExpire <= 0)
			{
				spriteStatus[1].spriteName = "contract2";
			}
			else
			{
				spriteStatus[1].spriteName = "contract1";
			}
			
			spriteStatus[1].MakePixelPerfect();
			return;
		}	
		Constant.LEAGUE_TYPE	tempLeagueType	= Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL;
		byte row = _playerInfo.GetNextMatchRYCard(out tempLeagueType, true);		

		// Any returned count of 1 or more shows the card icon.
		if( row >= 1 )
		{
			objectStatus[0].SetActive(true);
			objectStatus[1].SetActive(false);
			objectStatus[2].SetActive(false);
			objectStatus[3].SetActive(false);
			
			spriteStatus[0].MakePixelPerfect();
			return;
		}

		if (_playerInfo.InjuryDays > 0)
		{
			objectStatus[0].SetActive(false);
			objectStatus[1].SetActive(false);
			objectStatus[2].SetActive(true);
			objectStatus[3].SetActive(false);
			
			// 1 or 2 injury days shows the green sprite; 3 or more shows the red one.
			if(_playerInfo.InjuryDays <= 2)
			{
				spriteStatus[2].spriteName	= "injury_green";
			}else
			{
				spriteStatus[2].spriteName	= "injury_red";
			}	
			
			spriteStatus[2].MakePixelPerfect();
			return;			
		}	
		
		for (int i = 0; i < objectStatus.Length; ++i)
		{
			objectStatus[i].SetActive(false);			
		}
	}
}
