using UnityEngine;


/// <summary>
/// 업적 보상을 받지 않은 업적이 있을때
/// </summary>
public class BottomNoticeAchievementNotRewarded : BottomNotice
{
	/// <summary>
	/// Shown when the base timing and level checks pass and an achievement reward is still
	/// unclaimed.
	/// </summary>
	public override bool CanShow()
	{
		bool bShow = base.CanShow();

		if( bShow )
		{
			bShow = Singleton<UserManager>.UniqueInstance.TeamInfo.HasAchievementNotRewarded();
		}

		return bShow;
	}
}
