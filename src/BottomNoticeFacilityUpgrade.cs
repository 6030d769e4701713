/*
 * Tracks every facility ID it has seen under construction. On each call it reports the first
 * tracked ID for which IsConstructFacility returns true, then stops tracking that ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 시설 업그레이드가 완료됬을 경우
/// </summary>
public class BottomNoticeFacilityUpgrade : BottomNotice
{
	List<int> constructingFacilityIdList = new List<int>();
	public BottomNoticeFacilityUpgrade() {
	}

	public override bool CanShow()
	{
		bool bShow = base.CanShow();
		
		if(bShow == true) {
			// New IDs are added before the check runs, so a facility first seen in this call can
			// be reported in the same call.
			TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
			int[] constructingkFacilityList = teamInfo.GetConstructingFacilityList();
			for( int i=0; i<constructingkFacilityList.Length; ++i ) {
				if(false == constructingFacilityIdList.Contains(constructingkFacilityList[i])) {
					constructingFacilityIdList.Add(constructingkFacilityList[i]);
				}
			}

			bShow = false;
			for( int i=0; i<constructingFacilityIdList.Count; ++i) {
				if(teamInfo.IsConstructFacility(constructingFacilityIdList[i])) {
					// Breaking right after RemoveAt keeps the loop from skipping the element that
					// shifts into index i. It also limits each call to one report.
					constructingFacilityIdList.RemoveAt(i);
					bShow = true;
					break;
				}
			}
		}

		return bShow;
	}
}
