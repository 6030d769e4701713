/*
 * Shows the facility name popup. The label gets the user's facility name, or a default built from
 * the team name when none is set. The stadium texture is rebuilt from the sprite name kept by the
 * view controller. The modify button hands off to the rename popup.
 */
using UnityEngine;

public class Facility_ChangePopupPanel : MonoBehaviour
{
	public UILabel labelName;
	public UITexture textureStadium;
	public UIImageButton buttonModify;
	public Facility_Modify objectModifyPopup;
	public Facility_ViewStructContoller viewFacilityController;
	
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
	
	public void UpdateUI()
	{
		UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
		// A null or empty facility name falls back to string table entry 170013, formatted with
		// the team name.
		if (userInfo.strFacilityName == null || userInfo.strFacilityName == string.Empty)
		{
			string strName = Singleton<StringTable>.UniqueInstance.GetString (170013);
			labelName.text = string.Format(strName, userInfo.StrTeamName);
		}
		else
		{
			labelName.text = userInfo.strFacilityName;
		}
		
		// The texture is hidden before Build; SetPhoto is what turns it back on and assigns a
		// texture.
		textureStadium.gameObject.SetActive (false);
		FacilitySubUi.Build (textureStadium, viewFacilityController.strStadiumName, null);
	}
	
	// 수정 팝업 노출.
	public void OnOpenModifyPopup()
	{
		// The rename popup is refreshed before it is shown, so it opens with the current name.
		// This popup then hides itself.
		objectModifyPopup.UpdateUI ();
		objectModifyPopup.gameObject.SetActive (true);
		this.gameObject.SetActive (false);
	}
	
	public void OnClose ()
	{
		this.gameObject.SetActive (false);
	}

	void SetPhoto (Texture _photo)
	{
		textureStadium.gameObject.SetActive (true);
		textureStadium.mainTexture = _photo;
	}

	// 충전소 이동 
	private void OnGotoShopPage()
	{
		// The money tab is chosen before the scene change, so the shop opens on that tab.
		Singleton<ShopManager>.UniqueInstance.eSelectTab = ShopUIController.E_TAB_TYPE_DETAIL.MONEY;
		UtilObject.UniqueInstance.CheckChangeInformation ("Shop");
	}
}
