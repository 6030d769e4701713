/*
 * Menu button for the scene named in sceneName. Each frame it shows an exclamation mark from a
 * check chosen by that name and highlights itself while that scene is loaded. A click changes to
 * the scene at once. When an open MoPlayerInfoPopup with player info cannot be closed yet, the
 * change is handed to that popup's close action instead.
 */
using UnityEngine;

public class MoGoScene : MonoBehaviour
{
    [SerializeField]
    protected string sceneName;
    [SerializeField]
    GameObject objectExcalmationMark;
    [SerializeField]
    GameObject objectBaseBackground;
    [SerializeField]
    GameObject objectNowBackground;

    void Update()
    {
        // Scene names with no branch below leave the mark's state untouched.
        if ( objectExcalmationMark != null)
        {
            if (sceneName == "News")
            {
                objectExcalmationMark.SetActive(Singleton<UserManager>.UniqueInstance.NewsInfo.ExistNotReadNews());
            }
            else if (sceneName == "TeamManage" )
            {
                TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
                objectExcalmationMark.SetActive(teamInfo.IsShowExcalmationMark()); 
            }
            else if (sceneName == "Finance" )
            {
                objectExcalmationMark.SetActive(Singleton<UserManager>.UniqueInstance.financeInfo.IsAllSponsorContract() == false);
            }

            else if (sceneName == "Trade" )
            {
                objectExcalmationMark.SetActive(Singleton<MarketManager>.UniqueInstance.ExistExpirePlayer(0));
            }
            else if (sceneName == "Achievement")
            {
                objectExcalmationMark.SetActive(Singleton<UserManager>.UniqueInstance.TeamInfo.HasAchievementNotRewarded());
            }
        }

        OnNowSceneCheck();
    }

    void OnNowSceneCheck()
    {
        if (this.objectBaseBackground == null || this.objectNowBackground == null)
            return;
        
        bool bNowScene = Application.loadedLevelName == sceneName;

        if (bNowScene)
        {
            // Same highlight rule as the gift button: base scale less 10 in x and y, with y not
            // below 92; a base y of 150 gives 140.
            Vector3 backgroundScale = objectBaseBackground.transform.localScale + new Vector3(-10f, -10f);
            backgroundScale.Set(backgroundScale.x, Mathf.Max(92.0f, backgroundScale.y), backgroundScale.z);
            objectNowBackground.transform.localScale = backgroundScale;
            objectNowBackground.transform.localPosition = new Vector3( 0f, 0f, 0f);
        }

        objectNowBackground.SetActive(bNowScene);
    }

    void OnClick()
    {
        CheckPlayerAttribute();
    }
    void OnExitMatchScene()
    {
        UtilObject.UniqueInstance.CheckChangeInformation(sceneName);
    }

    void CheckPlayerAttribute()
    {
        // Looks up a MoPlayerInfoPopup in the loaded scene on each click; if none is found, the
        // change runs at once.
        MoPlayerInfoPopup popup = FindObjectOfType(typeof(MoPlayerInfoPopup)) as MoPlayerInfoPopup;

        if (popup != null && popup.message.playerInfo != null && popup.CanBeClosed() == false)
        {
            // The change is stored as the popup's close action instead of running now.
            popup.actionClose = OnExitMatchScene;
        }
        else
        {
            OnExitMatchScene();
        }
    }
    
}
