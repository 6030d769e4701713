/*
 * Screen controller for the rankings: it registers itself as a static instance and starts on the
 * ranking-type selector. Choosing a sub-menu shows the matching panel and adjusts the level label
 * layout, while the back button returns to the selector or, from the selector, to the main screen.
 * OnMatchClick is the shared handler that match lists use to open a result popup.
 */
using UnityEngine;

public class MoRankingManager : MonoBehaviour 
{	
    enum SubMenu
    {
        None,

        League,
        Cup,
        SuperLeague,
    }

    /// <summary>
    /// Set in Awake, so other components can reach it only after this object has awoken.
    /// </summary>
    public static MoRankingManager instance{get; internal set;}
    public MoMainbarSetter mainbarSetter;
    public MoSubMenuPopup selectRanking;

    public GameObject[] goSubMenuList;

    public UILabel userLevelLabel;
    public UILabel userLevelStatic;

    public GameObject subMenuRoot;

    SubMenu submenu;

    void Awake()
    {
        MoRankingManager.instance = this;
    }		

    void Start()  
    {
        MoPopupManager.SetMainUi(gameObject);

        selectRanking.OnSubMenuClick = LoadSubMenu;
        userLevelLabel.text = Singleton<UserManager>.UniqueInstance.UserInfo.LeagueLevel.ToString();

        mainbarSetter.backButtonListener.onClick = (go) =>
        { 
            if (selectRanking.gameObject.activeSelf)
            {
                MoMainbarSetter.GoMain(go);
            }
            else
            {
                OnShowSelecRanking(go);
            }
        };

        OnShowSelecRanking(null);
    }

    public void OnShowSelecRanking(GameObject go)
    {
        selectRanking.Show();
        subMenuRoot.SetActive(false);
    }

    void LoadSubMenu(MobileSubMenu submenu)
    {              
        subMenuRoot.SetActive(true);

        for (int i = 0; i < goSubMenuList.Length; ++i)
        {
            // Sub-menu values map to panels offset by one: value 1 shows element 0, and a value of
            // 0 hides every panel.
            goSubMenuList[i].SetActive(i == ((int)submenu - 1));
        }

        // This sub-menu uses a slightly smaller and shifted level label.
        if (MobileSubMenu.TrainingIndividualEXP == submenu)                
        {
            userLevelLabel.transform.localScale = new Vector3(23, 23, 1);
            userLevelStatic.transform.localScale = new Vector3(23, 23, 1);

            userLevelLabel.transform.localPosition = new Vector3(87, 0, 0);
            userLevelStatic.transform.localPosition = new Vector3(20, 0, 0);                
        }
        else
        {
            userLevelLabel.transform.localScale = new Vector3(25, 25, 1);
            userLevelStatic.transform.localScale = new Vector3(25, 25, 1);

            userLevelLabel.transform.localPosition = new Vector3(80, 0, 0);
            userLevelStatic.transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    public void OnMatchClick(SingleLeague _singleLeague)
    {
        MoFullMaskPopup<MoMatchResultPopup>.instance.Show(_singleLeague);
    }
}
