/*
 * Top bar of the main menu. UpdateUI reads everything from UserManager on each call: team emblem,
 * name and stat, manager name, flag, level and experience bar, and counts of three inventory
 * items. Start sets the profile photo only when Facebook is used. The two button handlers open the
 * club-name and nationality popups under the "Anchor" object. They do nothing when the prefab is
 * unset or a popup of that type already exists.
 */
using UnityEngine;

public class MoMainMenuTopUI : MonoBehaviour
{
	public MediumEmblemUi teamEmblem;
	public UILabel teamName;
	public UILabel teamStat;

	public UILabel userName;
	public UITexture userPhoto;
	public UITexture flag;

	public UILabel level;
	public UISlider expProgressBar;
	public UILabel expPercent;
	
	[SerializeField]
	private UILabel			labelTreatmentPack;		// 치료물약 수량

	[SerializeField]
	private UILabel			labelHealthDrink;		// 방역용 소독제 수량

	[SerializeField]
	private UILabel			labelSportDrink;		// 스포츠 음료 수량
	
	[SerializeField]
	private HorizontalLayout layoutTeamName;

	// 팀명변경
	[SerializeField]
	private GameObject		goChangeClubNamePrefab;

	// 국적변경
	[SerializeField]
	private GameObject		goChangeNationalPrefab;

	void Start()
	{
		if( UtilObject.UniqueInstance.UseFacebook )
		{
			userPhoto.mainTexture = MonoSingleton<FacebookController>.UniqueInstance.UserTexture;
		}
	}

	public void UpdateUI()
    {
        UserInfo user = Singleton<UserManager>.UniqueInstance.GetUserInfo();

        teamEmblem.gameObject.SetActive(false);
        teamEmblem.id = user.TeamEmblem;

		// 팀 이름 명칭변경
		{
			UpdateClubName();
		}

        teamStat.text = user.TeamStatForDisplay.ToString();
        
		// Long manager names are cut to fit the label, ending in "...".
		Util.ShortenLabelText(userName, user.StrManagerName, "...");

		UpdateNational();

		level.text = user.ManagerLevel.ToString();
		expProgressBar.sliderValue = user.GetManagerExpPercentSlideValue();
		// Shows at most one decimal place: 45.67 becomes "45.7%" and 50 becomes "50%".
		expPercent.text = string.Format("{0:0.#}%", user.GetManagerExpPercent());

		// 치료물약, 방역용 소독제, 스포츠 음료
		InventoryManager inventory = Singleton<UserManager>.UniqueInstance.inventoryManager;
		labelTreatmentPack.text 	= inventory.GetItemCount(ItemCode.E_CODE.TREATMENT_PACK).ToString();
		labelHealthDrink.text 		= inventory.GetItemCount(ItemCode.E_CODE.HEALTH_PACK).ToString();
		labelSportDrink.text 		= inventory.GetItemCount(ItemCode.E_CODE.CONDITION_DRINK).ToString();
	}
	
	void SetTexture(UITexture _UITexObj, Texture _Tex)
	{
		// The object is activated before its texture is assigned.
		_UITexObj.gameObject.SetActive(true);
		_UITexObj.mainTexture = _Tex;
	}

	// 팀명 변경하기 버튼 클릭
	void OnChangeClubNamePopup()
	{
		if( null == goChangeClubNamePrefab )
		{
			F1Logger.Logger.LogWarning("MoMainMenuTopUI.cs - OnChangeClubNamePopup, Prefab is NULL!");
			return;
		}

		// This scene-wide search for an existing popup stops a second copy from being opened by
		// repeated clicks.
		ChangeClubName popup = FindObjectOfType(typeof(ChangeClubName)) as ChangeClubName;
		if( popup != null )
		{
			F1Logger.Logger.LogWarning("ChangeClubNamePopup is Duplicate!");
			return;
		}
		
		GameObject go = Object.Instantiate(goChangeClubNamePrefab) as GameObject;
		// The popup goes under the object named "Anchor", at unit scale and centred.
		go.transform.parent = GameObject.Find("Anchor").transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = new Vector3(0.0f, 0.0f, -500.0f);
	}

	/// 국적변경 버튼 클릭!
	void OnChangeNationPopup()
	{
		if( null == goChangeNationalPrefab )
		{
			F1Logger.Logger.LogWarning("MoMainMenuTopUI.cs - OnChangeNationPopup, Prefab is NULL!");
			return;
		}

		// This uses the same duplicate check as the club-name popup.
		MoChangeNationalityPopup popup = FindObjectOfType(typeof(MoChangeNationalityPopup)) as MoChangeNationalityPopup;
		if( popup != null )
		{
			F1Logger.Logger.LogWarning("MoChangeNationPopup is Duplicate!");
			return;
		}

		GameObject go = Object.Instantiate(goChangeNationalPrefab) as GameObject;
		go.transform.parent = GameObject.Find("Anchor").transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = new Vector3(0.0f, 0.0f, -500.0f);
	}

    // 구단 이름 변경 팝업의 인터페이스
    #region ChangeClubNamePopup Interface

    void UpdateClubName()
    {
        Util.ShortenLabelText(teamName, Singleton<UserManager>.UniqueInstance.GetUserInfo().StrTeamName, "...");	
		// The layout is repositioned because the shortened name can change the label width.
		layoutTeamName.Reposition();
    }

    #endregion

    // 국적 변경 팝업의 인터페이스
    #region ChangeNationPopup Interface

    void UpdateNational()
    {
        flag.gameObject.SetActive(false);
        // The flag texture is rebuilt from the user's current nationality id.
        MoFlagUi.Build(flag, Singleton<UserManager>.UniqueInstance.UserInfo.Nationality, null);
    }

    #endregion
}
