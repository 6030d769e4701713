/*
 * Shows one team in a schedule row: its flag, emblem and name. It colors the name yellow when the
 * CSN matches the local user's, and keeps that CSN for the manager-info request.
 */
using UnityEngine;

public class ScheduleUserInfo : MonoBehaviour {
    public UILabel labelTeamName;
    public UISprite spriteLogo;
    public FlagUi texFlag;
    public int nScheduleCSN;

    public UIImageButton button
    {
        get
        {
            // The button is looked up by child name on every access rather than cached.
            return transform.Find("Image Button").GetComponent<UIImageButton>();
        }
    }

    void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}

    public void OpenMgrInfoPopup()
    {
        transform.gameObject.SendMessage("SendMgrInfoPacket", nScheduleCSN);
    }

    public virtual void SetLogoImage(uint nValue)
    {
        // An emblem value of 0 is shown as emblem 1.
        if (nValue == 0)
            nValue = 1;

        spriteLogo.spriteName = string.Format("emblem{0}_ss", Singleton<ShopManager>.UniqueInstance.GetJerseyIconName(
            ShopUIController.E_TAB_TYPE_DETAIL.EMBLEM, (int)nValue));
        spriteLogo.MakePixelPerfect();
    }

    public void SetFlagImage(uint nValue)
    {
        texFlag.id = (int)nValue;
    }

    public void SetScheduleUserInfo(string strName, int nCSN)
    {
        UserInfo myInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
        labelTeamName.text = strName;
        nScheduleCSN = nCSN;

        // This only sets yellow; a name that does not match keeps whatever color the label already
        // has.
        if (nScheduleCSN == myInfo.CSN)
        {
            labelTeamName.color = Color.yellow;
        }
    }
    
}
