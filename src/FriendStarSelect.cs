/*
 * Tracks the single friend chosen in the PvE friend-player list and handles the panel's buttons.
 * Rows send OnCheck with their GameObject: the clicked row is checked, the previous one is
 * unchecked, and nowSelectFriend follows the selection so that refilled rows can restore their
 * mark. OnLoan hands the chosen friend to the position picker; with nothing chosen it shows a
 * message box.
 */
using UnityEngine;


public class FriendStarSelect : MonoBehaviour
{
    public FriendStarItem nowSelectItem;
    public FriendStarItem oldSelectItem;

    public PvEFriendSelectPosition goFriendSelectPosition;

    public FriendInfo nowSelectFriend = null;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCheck(GameObject source)
    {
        FriendStarItem item = source.GetComponent<FriendStarItem>();

        if (item == null)
        {
            F1Logger.Logger.LogWarning("FriendStarItem is NULL!");
            return;
        }
        if (nowSelectItem == null)
        {
            nowSelectItem = item;
            nowSelectItem.SetCheck(true);

            nowSelectFriend = nowSelectItem.FriendInfo;
        }
        else
        {
            oldSelectItem = nowSelectItem;
            nowSelectItem = item;

            nowSelectFriend = nowSelectItem.FriendInfo;

            // Unchecking the old row before checking the new one means a repeated click on the
            // same row leaves it checked.
            oldSelectItem.SetCheck(false);

            nowSelectItem.SetCheck(true);
        }
    }

    void OnClose(GameObject source)
    {
        Debug.Log(source);
        gameObject.SetActive(false);
    }

    void OnLoan(GameObject source)
    {
        if (nowSelectFriend != null)
        {
            // Stored in the shared PvE info before the position picker opens.
            Singleton<UserManager>.UniqueInstance.PveInfo.SelectedFriend = nowSelectFriend;

            goFriendSelectPosition.OnActiveFriendSelectPosition();
        }
        else
        {
            Util.AddMessageBox(200065, MessageBox.TYPE.OK, null, null, null);
        }
    }

    void OnDone(GameObject source)
    {
        UtilObject.UniqueInstance.CheckChangeInformation("Match");
    }


    private void FBCallback(FBResult result)
    {
    }


}
