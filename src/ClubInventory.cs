/*
 * Shows the club's emblem and its home and away jerseys, and opens the shared club popup for
 * changing one of them. InitClubInventory builds the three textures from the current user's data.
 * The three popup handlers load the same prefab from Resources and attach it under the object
 * named Panel_Club. They differ only in the CLUBPOPUP value they pass to InitClubPopup.
 */
using UnityEngine;
using NetworkModule;
using Protocol;

public class ClubInventory : MonoBehaviour
{
    public ClubPopup goClubPopup;
    public UITexture texEmblem;
    public UITexture texHome;
    public UITexture texAway;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void InitClubInventory()
    {
        // The ids come straight from UserInfo, so calling this again after an equip change redraws
        // the newly equipped items.
        LargeEmblemUi.Build(texEmblem, Singleton<UserManager>.UniqueInstance.UserInfo.TeamEmblem, null);
        LargeJerseyUi.Build(texHome, Singleton<UserManager>.UniqueInstance.UserInfo.nHomeJersey);
        LargeJerseyUi.Build(texAway, Singleton<UserManager>.UniqueInstance.UserInfo.nAwayJersey);
    }

    /// <summary>
    /// 엠블럼 팝업
    /// </summary>
    private void 	OnPopupEmblem()
	{
		GameObject obj = Instantiate(Resources.Load("Prefabs/Panel_ClubPopup")) as GameObject;
		// The field is overwritten on every open, so it always refers to the most recently created
		// popup.
		goClubPopup = obj.GetComponent<ClubPopup>();
		// When the prefab has no ClubPopup component, the clone stays in the scene without a
		// parent and without being initialized.
		if (goClubPopup) 
		{
			goClubPopup.transform.parent = GameObject.Find("Panel_Club").transform;
			goClubPopup.transform.localScale = Vector3.one;
			goClubPopup.transform.localPosition = new Vector3(0, -30, -30);
			// Renaming replaces the "(Clone)" suffix that Unity appends to instantiated objects.
			goClubPopup.name = "Panel_ClubPopup";
			// Only this argument differs between the three handlers, and it decides the labels,
			// the tab and which equip slot the popup edits.
			goClubPopup.InitClubPopup(Constant.CLUBPOPUP.CLUB_EMBLEM);
		}
	}

    /// <summary>
    /// 홈 유니폼 팝업
    /// </summary>
	private void 	OnPopupHome()
	{
		GameObject obj = Instantiate(Resources.Load("Prefabs/Panel_ClubPopup")) as GameObject;
		goClubPopup = obj.GetComponent<ClubPopup>();
		if (goClubPopup) 
		{
			goClubPopup.transform.parent = GameObject.Find("Panel_Club").transform;
			goClubPopup.transform.localScale = Vector3.one;
			goClubPopup.transform.localPosition = new Vector3(0, -30, -30);
			goClubPopup.name = "Panel_ClubPopup";
			goClubPopup.InitClubPopup(Constant.CLUBPOPUP.CLUB_HOME);
		}
	}

    /// <summary>
    /// 어웨이 유니폼 팝업
    /// </summary>
	private void 	OnPopupAway()
	{
		GameObject obj = Instantiate(Resources.Load("Prefabs/Panel_ClubPopup")) as GameObject;
		goClubPopup = obj.GetComponent<ClubPopup>();
		if (goClubPopup) 
		{
			goClubPopup.transform.parent = GameObject.Find("Panel_Club").transform;
			goClubPopup.transform.localScale = Vector3.one;
			goClubPopup.transform.localPosition = new Vector3(0, -30, -30);
			goClubPopup.name = "Panel_ClubPopup";
			goClubPopup.InitClubPopup(Constant.CLUBPOPUP.CLUB_AWAY);
		}
	}
}
