/*
 * Fills one friendly-match friend row from a FriendInfo and, every frame, greys the row out with a
 * countdown while that friend is on match cool time. Clicks on an available row go to the scene's
 * MoFriendlyMatchUIController, which is found lazily and cached. The selection highlight follows
 * that controller's selected CSN.
 */
using UnityEngine;
using Protocol;
using NetworkModule;

public class MoFriendlyMatchFriendInfo : MonoBehaviour 
{
	public GameObject goDisable;
    public UILabel labelTime;
    public GameObject goInfo;                   // 라벨 alpha조절 하려고
    public UILabel labelFriendName;
    public UILabel labelLv;
    public UILabel labelTeamName;
    public UILabel labelTS;
    public MoFriendPhotoUi photoUi;
    public SmallEmblemUi emblemUi;
    public GameObject goSelected;

    public FriendInfo friendInfo;

    private MoFriendlyMatchUIController controller;

    public void SetData(FriendInfo info)
    {
        friendInfo = info;
        // Rows are recycled, so the highlight is checked against the controller again each time
        // new data is bound.
        CheckSelectObject();

        labelFriendName.ShortenText(info.StrManagerName, "...");
        labelLv.text = info.m_nManagerLevel.ToString();
        labelTeamName.ShortenText(info.StrTeamName, "...");
        labelTS.text = info.TeamStatForDisplay.ToString();
        emblemUi.id = info.TeamEmblem;
        photoUi.id = info.m_strFacebookID;
		
    }
    
	void Update () 
	{
        UpdateCoolTime();
	}

    void UpdateCoolTime()
    {

        if (friendInfo == null)
            return;
        System.TimeSpan remainSpan;
        // While remaining time is positive, the disable overlay shows it through ToStringDHMS and
        // the labels turn gray.
        if (friendInfo.IsFriendlyMatchCoolTime(out remainSpan))
        {
            goDisable.SetActive(true);
			labelTime.text = remainSpan.ToStringDHMS();
            Util.SetLabelFontColor(goInfo, FontManager.FontColor.deepGray);
            labelTeamName.color = FontManager.FontColor.darkGray;
        }
        else
        {
			
            goDisable.SetActive(false);
            labelTime.text = string.Empty;
            Util.SetLabelFontColor(goInfo, FontManager.FontColor.white);
        }
    }

    public void OnClick()
    {
        // The active overlay doubles as the cool-time check, so rows on cool time ignore clicks.
        if (goDisable.activeSelf)
        {
            return;
        }
		
        if (null == controller)
        {
            controller = FindObjectOfType(typeof(MoFriendlyMatchUIController)) as MoFriendlyMatchUIController;
        }
        controller.OnFriendClicked(friendInfo);
    }

    public void CheckSelectObject()
    {
        if (null == controller)
        {
            controller = FindObjectOfType(typeof(MoFriendlyMatchUIController)) as MoFriendlyMatchUIController;
        }
        // The controller returns 0 when no friend is chosen.
        if (controller.GetSelectedFriendCSN() == friendInfo.m_nCSN)
        {
            goSelected.SetActive(true);
        }
        else
        {
            goSelected.SetActive(false);
        }
    }
}
