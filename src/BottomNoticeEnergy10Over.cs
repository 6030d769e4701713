/*
 * Shows the notice only when the base checks pass and the user's energy is at least 10.
 */
using UnityEngine;


/// <summary>
/// 에너지 10 이상일때
/// </summary>
public class BottomNoticeEnergy10Over : BottomNotice
{
	public override bool CanShow()
	{
		bool bShow = base.CanShow();

		if( bShow )
		{
			bShow = Singleton<UserManager>.UniqueInstance.UserInfo.Energy >= 10;
		}

		return bShow;
	}
}
