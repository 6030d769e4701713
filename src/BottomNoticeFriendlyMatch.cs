/*
 * Shows the notice only when the base checks pass and a friendly match request is currently
 * allowed.
 */
using UnityEngine;

public class BottomNoticeFriendlyMatch : BottomNotice
{
	public BottomNoticeFriendlyMatch() {
	}
	
	public override bool CanShow() {
		bool bShow = base.CanShow();
		
		if(bShow == true) {
			bShow = Singleton<UserManager>.UniqueInstance.PvpInfo.CanRequestFriendlyMatch();
		}
		
		return bShow;
	}
}
