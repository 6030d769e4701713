/*
 * Top controller of the facility screen: it fills the header and summary setters and turns button
 * clicks into list requests for the center setter. Awake runs UpdateUI, which refreshes the
 * stadium and sub summaries, the build-progress setter and the structure view, then UpdateUpUI for
 * the facility name, club name, spectator count and emblem. The stadium group and the sub group
 * each have a short and a long object, and the switch methods show one and hide the other. Every
 * facility click opens its group's long object if needed, activates the center setter, and
 * rebuilds it for that facility type, passing NONE for the other group's type.
 */
using UnityEngine;

public class Facility_MainController : MonoBehaviour {
	/// <summary>
	/// Short and long views for each group; each switch method activates one of a pair and
	/// deactivates the other.
	/// </summary>
	public GameObject	objectStadiumShort;
	public GameObject	objectStadiumLong;
	public GameObject	objectSubShort;
	public GameObject	objectSubLong;
	public Facility_StadiumLongSetter StadiumLongSetter = null;
	public Facility_SubLongSetter	SubLongSetter = null;
	public Facility_CommonSetter	StadiumCommonSetter = null;
	public Facility_CenterSetter	CenterSetter = null;
	public Facility_ViewStructContoller ViewStructContoller = null;

	public UILabel	labelFacilityName;
	public UILabel	labelClubName;
	public UILabel	labelSpectatorCount;

	public Facility_ChangePopupPanel	changeNamePopup;
	public Facility_ShowLargeClubPopup	showLargePopup;

	public UITexture	texEmblem = null;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame

	void Update () {
		// GetKey is true on every frame the key is held, so this runs repeatedly; it hides the
		// center list and the long setters and shows both short views.
		if (Input.GetKey (KeyCode.Escape))
		{
			StadiumLongSetter.gameObject.SetActive(false);
			SubLongSetter.gameObject.SetActive(false);
			CenterSetter.gameObject.SetActive(false);
			objectStadiumShort.SetActive(true);
			objectSubShort.SetActive(true);
		}
	}

	/// <summary>
	/// Awake runs before Start, so the screen is filled before its first frame.
	/// </summary>
	public void Awake()
	{
		this.UpdateUI();
		this.UpdateUpUI();
    }

	public void UpdateUpUI()
	{
		UserInfo	myUserInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
		TeamInfo	teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		
		// An unset or empty facility name falls back to string 170013 formatted with the team
		// name.
		if(myUserInfo.strFacilityName == null || myUserInfo.strFacilityName == string.Empty)
		{
			string strTemp = Singleton<StringTable>.UniqueInstance.GetString(170013);
			labelFacilityName.text = string.Format(strTemp, myUserInfo.StrTeamName);
		}
		else
		{
			labelFacilityName.text = myUserInfo.strFacilityName;
		}
			
		labelClubName.text = myUserInfo.StrTeamName;
		// Appending an empty string turns the count into text.
		labelSpectatorCount.text = teamInfo.GetMaxSpectator() + string.Empty;
		SmallEmblemUi.Build(texEmblem, myUserInfo.TeamEmblem, null);
    }

	/// <summary>
	/// The center setter is not refreshed here; only the click handlers rebuild it.
	/// </summary>
	public void UpdateUI()
	{
		StadiumLongSetter.UpdateUI();
		StadiumCommonSetter.UpdateUI();
		SubLongSetter.UpdateUI();

		ViewStructContoller.UpdateUI();
	}

	/// <summary>
	/// Both popup openers fill the popup before activating it.
	/// </summary>
	public void	OnOpenChangeNamePopup()
	{
		changeNamePopup.UpdateUI();
		changeNamePopup.gameObject.SetActive(true);
	}

	public void	OnOpenShowLargePopup()
	{
		showLargePopup.UpdateUI();
		showLargePopup.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Each switch method activates one view of a pair before deactivating the other.
	/// </summary>
	public void OnStadiumSwitchOn()
	{
		this.objectStadiumLong.SetActive(true);
		this.objectStadiumShort.SetActive(false);
	}
	
	public void OnStadiumSwitchOff()
	{
		this.objectStadiumShort.SetActive(true);
		this.objectStadiumLong.SetActive(false);
	}
	
	public void OnSubSwitchOn()
	{
		this.objectSubLong.SetActive(true);
		this.objectSubShort.SetActive(false);
	}
	
	public void OnSubSwitchOff()
	{
		this.objectSubShort.SetActive(true);
		this.objectSubLong.SetActive(false);
	}
	
	/// <summary>
	/// The long stadium view is opened only when hidden, then the center list is activated and
	/// rebuilt for the main stadium with no sub type.
	/// </summary>
	public void OnStadiumClick()
	{
		// Launch Center
		if(!this.objectStadiumLong.activeSelf)
			this.OnStadiumSwitchOn();
		CenterSetter.gameObject.SetActive(true);
		CenterSetter.UpdateUI(Constant.FACILITY_TYPE.FACILITY_TYPE_STADIUM, Constant.FACILITY_STADIUM_TYPE.FACILITY_STADIUM_TYPE_STADIUM, Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_NONE);
	}
	
	/// <summary>
	/// Same steps as OnStadiumClick; this and the following stadium handlers differ only in the
	/// stadium type they pass.
	/// </summary>
	public void OnSeatClick()
	{
		if(!this.objectStadiumLong.activeSelf)
			this.OnStadiumSwitchOn();
		CenterSetter.gameObject.SetActive(true);
		CenterSetter.UpdateUI(Constant.FACILITY_TYPE.FACILITY_TYPE_STADIUM, Constant.FACILITY_STADIUM_TYPE.FACILITY_STADIUM_TYPE_SEAT, Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_NONE);
	}
	
	public void OnSprinklersClick()
	{
		if(!this.objectStadiumLong.activeSelf)
			this.OnStadiumSwitchOn();
		CenterSetter.gameObject.SetActive(true);
		CenterSetter.UpdateUI(Constant.FACILITY_TYPE.FACILITY_TYPE_STADIUM, Constant.FACILITY_STADIUM_TYPE.FACILITY_STADIUM_TYPE_SPLINKLERS, Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_NONE);
	}
	
	public void OnLightClick()
	{
		if(!this.objectStadiumLong.activeSelf)
			this.OnStadiumSwitchOn();
		CenterSetter.gameObject.SetActive(true);
		CenterSetter.UpdateUI(Constant.FACILITY_TYPE.FACILITY_TYPE_STADIUM, Constant.FACILITY_STADIUM_TYPE.FACILITY_STADIUM_TYPE_LIGHT, Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_NONE);
	}
	
	public void OnWaitingRoomClick()
	{
		if(!this.objectStadiumLong.activeSelf)
			this.OnStadiumSwitchOn();
		CenterSetter.gameObject.SetActive(true);
		CenterSetter.UpdateUI(Constant.FACILITY_TYPE.FACILITY_TYPE_STADIUM, Constant.FACILITY_STADIUM_TYPE.FACILITY_STADIUM_TYPE_PLAYER_WAITING_ROOM, Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_NONE);
	}

	public void OnVIPSeatClick()
	{
		if(!this.objectStadiumLong.activeSelf)
			this.OnStadiumSwitchOn();
		CenterSetter.gameObject.SetActive(true);
		CenterSetter.UpdateUI(Constant.FACILITY_TYPE.FACILITY_TYPE_STADIUM, Constant.FACILITY_STADIUM_TYPE.FACILITY_STADIUM_TYPE_VIP_SEAT, Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_NONE);
	}
	
	/// <summary>
	/// Sub-facility handlers open the long sub view instead, pass the stadium type as NONE, and
	/// pass their own sub type.
	/// </summary>
	public void OnBusinessCenterClick()
	{
		if(!this.objectSubLong.activeSelf)
			this.OnSubSwitchOn();
		CenterSetter.gameObject.SetActive(true);
		CenterSetter.UpdateUI(Constant.FACILITY_TYPE.FACILITY_TYPE_SUB, Constant.FACILITY_STADIUM_TYPE.FACILITY_STADIUM_TYPE_NONE, Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_BUSINESS_CENTER);
	}
	
	public void OnTrainingCampClick()
	{
		if(!this.objectSubLong.activeSelf)
			this.OnSubSwitchOn();
		CenterSetter.gameObject.SetActive(true);
		CenterSetter.UpdateUI(Constant.FACILITY_TYPE.FACILITY_TYPE_SUB, Constant.FACILITY_STADIUM_TYPE.FACILITY_STADIUM_TYPE_NONE, Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_TRAINING_CAMP);
	}
	
	public void OnMediaCenterClick()
	{
		if(!this.objectSubLong.activeSelf)
			this.OnSubSwitchOn();
		CenterSetter.gameObject.SetActive(true);
		CenterSetter.UpdateUI(Constant.FACILITY_TYPE.FACILITY_TYPE_SUB, Constant.FACILITY_STADIUM_TYPE.FACILITY_STADIUM_TYPE_NONE, Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_MEDIA_CENTER);
	}
	
	public void OnFitnessCenterClick()
	{
		if(!this.objectSubLong.activeSelf)
			this.OnSubSwitchOn();
		CenterSetter.gameObject.SetActive(true);
		CenterSetter.UpdateUI(Constant.FACILITY_TYPE.FACILITY_TYPE_SUB, Constant.FACILITY_STADIUM_TYPE.FACILITY_STADIUM_TYPE_NONE, Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_FITNESS_CENTER);
	}
	
	public void OnCarParkClick()
	{
		if(!this.objectSubLong.activeSelf)
			this.OnSubSwitchOn();
		CenterSetter.gameObject.SetActive(true);
		CenterSetter.UpdateUI(Constant.FACILITY_TYPE.FACILITY_TYPE_SUB, Constant.FACILITY_STADIUM_TYPE.FACILITY_STADIUM_TYPE_NONE, Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_CAR_PARK);
	}
	
	/// <summary>
	/// Youth academy is one of the two sub types for which the center setter may show its
	/// special-effect panel.
	/// </summary>
	public void OnYouthClick()
	{
		if(!this.objectSubLong.activeSelf)
			this.OnSubSwitchOn();
		CenterSetter.gameObject.SetActive(true);
		CenterSetter.UpdateUI(Constant.FACILITY_TYPE.FACILITY_TYPE_SUB, Constant.FACILITY_STADIUM_TYPE.FACILITY_STADIUM_TYPE_NONE, Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_YOUTH_ACADEMY);
	}
}
