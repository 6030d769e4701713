/*
 * Keeps a schedule image button disabled until every match result has loaded, and also while a
 * league is being made. The component removes itself in Start for users it does not apply to, and
 * from then on Update re-checks both conditions every frame.
 */
using UnityEngine;

public class DisableScheduleLoad : MonoBehaviour
{
    UIImageButton imageButton = null;

    // Use this for initialization
    void Awake()
    {
        imageButton = gameObject.GetComponent<UIImageButton>();

        if (imageButton == null)
        {
            Util.DisplayDialog("DisableScheduleLoad", "imageButton is null");
        }
    }

    void Start()
    {
		// Stays only for a user who has no league or is a beginner, and has not yet done the
		// beginner schedule check; otherwise this component is destroyed.
		if ((Singleton<UserManager>.UniqueInstance.UserInfo.IsNoLeague() == false && Singleton<UserManager>.UniqueInstance.UserInfo.IsBeginner() == false) || Singleton<UserManager>.UniqueInstance.UserInfo.fBeginnerScheduleCheck == true)
		{
            Destroy(this);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (imageButton.isEnabled == true && Singleton<UserManager>.UniqueInstance.PvpInfo.IsAllLoadMatchResult() == false)
        {
            imageButton.isEnabled = false;
        }
        else if (imageButton.isEnabled == false && Singleton<UserManager>.UniqueInstance.PvpInfo.IsAllLoadMatchResult() == true)
        {
            imageButton.isEnabled = true;
        }

        // Runs after the load check, so league making disables the button even in a frame when all
        // results have loaded.
        if (imageButton.isEnabled == true && Singleton<UserManager>.UniqueInstance.PvpInfo.IsLeagueMaking() == true)
        {
            imageButton.isEnabled = false;
        }
    }
}
