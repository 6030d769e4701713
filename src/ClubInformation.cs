/*
 * Fills the club details panel from the logged-in user's data, read from the UserManager
 * singleton, and opens the popups for changing the club name or nationality. InitClubInformation
 * is the entry point. It writes the creation date, fan count and player count itself, and hands
 * the name and nation rows to helpers that also lay those rows out again. Each popup opener stops
 * early when its prefab is unassigned or when an instance of that popup is already found in the
 * scene.
 */
using UnityEngine;
using Protocol;
using NetworkModule;

public class ClubInformation : MonoBehaviour
{
    public UILabel labelClubCreation;
    public UILabel labelClubName;
    public UILabel labelClubNation;
    public UILabel labelNumOfFan;
    public UILabel labelNumOfPlayer;
    public FlagUi textureNation;

    [SerializeField] private GameObject goChangeClubNamePrefab;
    [SerializeField] private HorizontalLayout layoutClubName;
    [SerializeField] private GameObject goChangeNationPrefab;
    [SerializeField] private HorizontalLayout layoutNation;
    
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void UpdateClubName()
    {
        // Calling Reposition after the text changes makes the row lay itself out again for the new
        // text.
        labelClubName.text = Singleton<UserManager>.UniqueInstance.UserInfo.StrTeamName;
        layoutClubName.Reposition();
    }

    private void UpdateNational()
    {
        UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
        textureNation.id = userInfo.Nationality;
        textureNation.gameObject.SetActive(true);

        // The flag is shown even when no country matches the nationality, and in that case the
        // label keeps whatever text it already had.
        TFCountry country = Singleton<TFPermanentData>.UniqueInstance.GetCountry(userInfo.Nationality);
        if (country != null)
        {
            labelClubNation.text = country.sCountryName;
        }
        layoutNation.Reposition();
    }

    public void InitClubInformation()
    {
        UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;

        // Formats the date as a four-digit year, then a two-digit month and a two-digit day,
        // separated by dots.
        labelClubCreation.text = userInfo.dtRegTime.ToString("yyyy.MM.dd");
        UpdateClubName();
        UpdateNational();
        // N0 adds the current culture's group separators and drops decimals, so 12345 becomes
        // "12,345" where the comma is the separator.
        labelNumOfFan.text = userInfo.nFanTotalCount.ToString("N0");
        labelNumOfPlayer.text = Singleton<UserManager>.UniqueInstance.TeamInfo.m_lPlayerList.Count.ToString();
    }

    /// <summary>
    /// 클럽 이름 변경 버튼 선택
    /// </summary>
    private void OnChangeClubNamePopup()
    {
        if (goChangeClubNamePrefab == null)
        {
            F1Logger.Logger.LogWarning("ClubInformation.cs - OnChangeClubNamePopup, Prefab is NULL!");
            return;
        }

        // Only an active popup is found this way, and finding one cancels the open so a second
        // copy is not made.
        if (FindObjectOfType(typeof(ChangeClubName)) as ChangeClubName != null)
        {
            F1Logger.Logger.LogWarning("ChangeClubNamePopup is Duplicate!");
            return;
        }

        GameObject obj = (GameObject)Instantiate(goChangeClubNamePrefab);
        // The clone goes under the object named Anchor at unit scale, at that parent's origin with
        // z -100.
        obj.transform.parent = GameObject.Find("Anchor").transform;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = new Vector3(0, 0, -100);
    }

    /// <summary>
    /// 국가 변경 버튼 선택
    /// </summary>
	private void OnChangeNationPopup()
	{
        if (goChangeNationPrefab == null)
        {
            F1Logger.Logger.LogWarning("ClubInformation.cs - OnChangeNationPopup, Prefab is NULL!");
            return;
        }

        // The same duplicate check as for the club-name popup, this time against
        // ChangeNationalityPopup.
        if (FindObjectOfType(typeof(ChangeNationalityPopup)) as ChangeNationalityPopup != null)
        {
            F1Logger.Logger.LogWarning("ChangeNationalityPopup is Duplicate!");
            return;
        }

        GameObject obj = (GameObject)Instantiate(goChangeNationPrefab);
        obj.transform.parent = GameObject.Find("Anchor").transform;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = new Vector3(0, 0, -100);
	}
}
