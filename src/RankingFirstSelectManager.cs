/*
 * Switches the ranking screen between its league, cup and super league tabs. Each press handler
 * records its tab index in the shared PvP info, then shows that tab's panel, restyles all three
 * buttons and stops the best-player effect. Start opens the tab stored in the PvP info and then
 * resets the stored index to 0. Refresh reopens whatever index was last stored and does not reset
 * it.
 */
using UnityEngine;

public class RankingFirstSelectManager : MonoBehaviour
{
    public GameObject FirstTapLeaguePanel;

    public GameObject FirstTapCupPanel;

    public GameObject FirstTapSuperLeaguePanel;
    
	/// <summary>
    /// 버튼
    /// </summary>
    public UIImageButton LeagueButton;

	/// <summary>
    /// 버튼
    /// </summary>
    public UIImageButton CupButton;

    /// <summary>
    /// 버튼
    /// </summary>
    public UIImageButton SuperLeagueButton;

    /// <summary>
    /// 릭단 레벨
    /// </summary>
    public UILabel UserLeagueLevelLabel;
    
    // Best Player
    public RankingBestPlayerButtonEffect bestPlayerEffect = null;

    // Use this for initialization
    void Start ()
	{
	    // 릭단
        UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
        UserLeagueLevelLabel.text = string.Empty + userInfo.LeagueLevel;

        StartAutoSelectTab(Singleton<UserManager>.UniqueInstance.PvpInfo.nStartTabIndex);
    }
    
    // Update is called once per frame
    void Update ()
	{
	}

	public void Refresh()
	{
		StartAutoSelectTabForUpdate(Singleton<UserManager>.UniqueInstance.PvpInfo.nStartTabIndex);
	}
	
	public void StartAutoSelectTabForUpdate(int iIndex)
	{
		// Indexes 0, 1 and 2 map to league, cup and super league; any other value only logs and
		// leaves the current panels as they are.
		switch (iIndex)
		{
			case 0:
			    OnLeaguePress();
				break;
			case 1:
				OnCupPress();
				break;
			case 2:
				OnSuperLeaguePress();
				break;
			default:
				Debug.Log("RANK AUTO SELECT TAB ERROR!!!!");
				break;
		}	
	}
	
	public void StartAutoSelectTab(int iIndex)
	{
		StartAutoSelectTabForUpdate(iIndex);
		
		// 초기화
		Singleton<UserManager>.UniqueInstance.PvpInfo.nStartTabIndex = 0;
	}
	/// <summary>
    /// 버튼
    /// </summary>
    /// <param name="isOn"></param>
    /// <param name="ImageButton"></param>
    private void SetTopMenuButtonImage(bool isOn, ref UIImageButton ImageButton)
	{
		UILabel label = ImageButton.transform.GetComponentInChildren<UILabel>();
		
		// When on, all three sprites use the focused image and the label is white. When off, only
		// pressing shows the focused image and the label is light grey. UpdateImage applies the
		// new sprite names.
		if (true == isOn)
		{
			// 포커스 스프라이트
			ImageButton.hoverSprite = "tab1_c";
			ImageButton.pressedSprite = "tab1_c";
			ImageButton.normalSprite = "tab1_c";
			label.color = new Color(1.0f, 1.0f, 1.0f); 
		}
		else
		{
			// 디포커스 스프라스트
			ImageButton.hoverSprite = "tab1_r";
			ImageButton.pressedSprite = "tab1_c";
			ImageButton.normalSprite = "tab1";
			label.color = new Color(217.0f/255.0f, 219.0f/255.0f, 222.0f/255.0f);
		}
		
		ImageButton.UpdateImage();
    }

    private void SetActivePanel(string WithoutPanel)
    {
	    // The argument names the one panel to show; each of the three blocks hides or shows its
	    // own panel, so a string matching none of them hides all three.
	    if (WithoutPanel != "league")
	    {
            FirstTapLeaguePanel.SetActive(false);
            SetTopMenuButtonImage(false, ref LeagueButton);
        }
	    else if (WithoutPanel == "league")
	    {
            FirstTapLeaguePanel.SetActive(true);
            SetTopMenuButtonImage(true, ref LeagueButton);
        }

        if (WithoutPanel != "cup")
	    {
            FirstTapCupPanel.SetActive(false);
            SetTopMenuButtonImage(false, ref CupButton);
        }
	    else if (WithoutPanel == "cup")
	    {
            FirstTapCupPanel.SetActive(true);
            SetTopMenuButtonImage(true, ref CupButton);
        }
	    
        if (WithoutPanel != "superleague")
	    {
            FirstTapSuperLeaguePanel.SetActive(false);
            SetTopMenuButtonImage(false, ref SuperLeagueButton);
        }
	    else if (WithoutPanel == "superleague")
	    {
            FirstTapSuperLeaguePanel.SetActive(true);
            SetTopMenuButtonImage(true, ref SuperLeagueButton);
        }
        
        // Every tab switch stops the best-player effect, including the first one made from Start.
        bestPlayerEffect.StopEffect();
    }

    public void OnLeaguePress()
    {
		Singleton<UserManager>.UniqueInstance.PvpInfo.nStartTabIndex = 0;
        SetActivePanel("league");
    }

    public void OnCupPress()
    {
		Singleton<UserManager>.UniqueInstance.PvpInfo.nStartTabIndex = 1;
        SetActivePanel("cup");
    }

    public void OnSuperLeaguePress()
    {
		Singleton<UserManager>.UniqueInstance.PvpInfo.nStartTabIndex = 2;
        SetActivePanel("superleague");
    }
}
