/*
 * Lets a squad slot choose the player shown in the PvE friend-captain panel. Start finds the
 * panel's ChangePlayerInfo and PvEFriendSelectPosition by scene object name. OnClick pushes this
 * slot's pInfo into that panel, then asks the selector by message to mark the chosen player's
 * serial.
 */
using UnityEngine;

public class FriendSelectBestEleven : SquadChangePosition
{
    public ChangePlayerInfo myPlayerInfo;
    public PvEFriendSelectPosition selectMgr;
    public UISprite spriteSelect = null;

    // Use this for initialization
    void Start()
    {
        GameObject go = GameObject.Find("PvEChangePlayerInfoMy");
        if (go != null)
        {
            myPlayerInfo = go.GetComponent<ChangePlayerInfo>();
        }
        
        GameObject goChangeFriendCaptain = GameObject.Find("ChangeFriendCaptain");
        if (goChangeFriendCaptain != null)
        {
            selectMgr = goChangeFriendCaptain.GetComponent<PvEFriendSelectPosition>();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void OnClick()
    {
        if (pInfo != null && myPlayerInfo != null)
        {
            myPlayerInfo.SetChangePlayerInfo(pInfo);
            selectMgr.SendMessage("SetSelectImage", myPlayerInfo.selectPlayer.nPlayerSrl);
        }
    }

    /// <summary>
    /// Receives a message and shows or hides this slot's selection marker.
    /// </summary>
    public void SetSelectImage(bool _bOn)
    {
        spriteSelect.gameObject.SetActive(_bOn);
    }

}
