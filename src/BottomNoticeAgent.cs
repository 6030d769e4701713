using UnityEngine;


/// <summary>
/// 에이전트사용가능한 선수가 있을 경우
/// </summary>
public class BottomNoticeAgent : BottomNotice
{
	/// <summary>
	/// Shown when the base checks pass and at least one player can be given to an agent.
	/// </summary>
	public override bool CanShow()
	{
		bool bShow = base.CanShow();

		if( bShow )
		{
			bShow = Singleton<UserManager>.UniqueInstance.TeamInfo.HasUsableAgent();
		}

		return bShow;
	}
}
