/*
 * Every second, starting at once, shows the exclamation mark only while
 * TeamInfo.HasAchievementNotRewarded returns true.
 */
using UnityEngine;

using Protocol;

public class GoAchievement : NavigationButton {
	[SerializeField] GameObject		objectExcalmationMark;

	override public void Start() {
		base.Start();
		InvokeRepeating("_CheckExcalmationMark", 0.0f, 1.0f);
	}

	private void _CheckExcalmationMark() {
		if( objectExcalmationMark != null ) {
			objectExcalmationMark.SetActive( UserManager.UniqueInstance.TeamInfo.HasAchievementNotRewarded() );
		}
	}
}
