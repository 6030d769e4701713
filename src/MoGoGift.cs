/*
 * Menu button for the gift box. It shows the gift count and a mark when gifts are waiting, and
 * highlights itself while the Gift scene is loaded. On click it either refreshes that scene, shows
 * a no-gift popup or switches to the Gift scene.
 */
using UnityEngine;

public class MoGoGift : MonoBehaviour
{
    public Transform popupParent;
    public GameObject goNoGiftPopupPrefab;

    public GameObject goExclamation;
    public UILabel labelGiftCount;
    [SerializeField]
    GameObject objectBaseBackground;
    [SerializeField]
    GameObject objectNowBackground;

    MoGiftUIController uiController;
    MoMainBarMenuBtn menuBtn;

    void OnEnable()
    {
        SetGiftCount();
    }

    public void SetGiftCount()
    {
        int count = Singleton<UserManager>.UniqueInstance.GiftBoxManager.nRealCount;

        this.goExclamation.SetActive(count > 0);
        this.labelGiftCount.text = count.ToString();
    }

    void Update()
    {
        OnNowSceneCheck();
    }

    void OnNowSceneCheck()
    {
        if (this.objectBaseBackground == null || this.objectNowBackground == null)
            return;
        
        bool bNowScene = Application.loadedLevelName == "Gift";

        if (bNowScene)
        {
            // The highlight is the base background shrunk by 10 in x and y, with y at least 92:
            // base (200, 80, 1) gives (190, 92, 1), and z is unchanged.
            Vector3 backgroundScale = objectBaseBackground.transform.localScale + new Vector3(-10f, -10f);
            backgroundScale.Set(backgroundScale.x, Mathf.Max(92.0f, backgroundScale.y), backgroundScale.z);
            objectNowBackground.transform.localScale = backgroundScale;
            objectNowBackground.transform.localPosition = new Vector3( 0f, 0f, 0f);
        }

        objectNowBackground.SetActive(bNowScene);
    }

    void OnClick()
    {
        if ( Application.loadedLevelName == "Gift" )
        {
            if( uiController == null )
                uiController = FindObjectOfType(typeof( MoGiftUIController )) as MoGiftUIController;

            // Inside the Gift scene, the click refreshes its controller and hides the menu instead
            // of reloading; both objects are found once and cached.
            uiController.Refresh();

            if( menuBtn == null )
                menuBtn = FindObjectOfType( typeof( MoMainBarMenuBtn )) as MoMainBarMenuBtn;

            menuBtn.Hide( gameObject );
            return;
        }
        else
        {
            // The empty check uses lGiftList, not the nRealCount shown on the badge.
            if (Singleton<UserManager>.UniqueInstance.GiftBoxManager.lGiftList.Count == 0)
            {
                GameObject obj = Instantiate(goNoGiftPopupPrefab) as GameObject;
                obj.transform.parent = popupParent;
                obj.transform.localPosition = new Vector3(0, 0, -100);
                obj.transform.localScale = Vector3.one;
                obj.SetActive(true);

                return;
            }
        }

        UtilObject.UniqueInstance.CheckChangeInformation("Gift");
    }
}
