/*
 * Shows the user's team name and builds the large team emblem into spriteClub; OnClose only hides
 * the popup.
 */
using UnityEngine;

public class Facility_ShowLargeClubPopup : MonoBehaviour
{
	public UILabel labelClubName;
	public UITexture spriteClub;
	
	void Start ()
	{
	}
	
	void Update ()
	{
	}
	
	public void UpdateUI()
	{
		UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
		labelClubName.text = userInfo.StrTeamName;
		LargeEmblemUi.Build (spriteClub, userInfo.TeamEmblem, null);
	}
	
	public void OnClose ()
	{
		this.gameObject.SetActive (false);
	}
}
