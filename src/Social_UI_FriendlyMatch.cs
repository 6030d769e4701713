/*
 * Opens the friendly-match popup when clicked, or shows a Coming soon box when
 * Config.friendlyMatchEnable is off. Start fills in the popup root and its FriendlyMatchRoot from
 * the Social_UI hierarchy only when they were not assigned in the inspector.
 */
using UnityEngine;

using F1Logger;

public class Social_UI_FriendlyMatch : MonoBehaviour {

    public GameObject goFriendlyMatch = null;
    public FriendlyMatchRoot friendlyMgr = null;

    protected virtual void Start()
    {
        if(goFriendlyMatch == null)
        {
            GameObject go = GameObject.Find("Social_UI").transform.FindChild("FriendlyMatch").gameObject;
            if( go != null )
            {
                goFriendlyMatch = go;
            }
        }

        if(friendlyMgr == null)
        {
            GameObject go = GameObject.Find("Social_UI").transform.FindChild("FriendlyMatch").FindChild("Panel_Root").gameObject;
            if( go != null )
            {
                friendlyMgr = go.GetComponent<FriendlyMatchRoot>();
            }
        }
    }

    void Update()
    {
    }

    protected virtual void OnClick()
    {
        if(Config.friendlyMatchEnable)
        {
            // Both references must be found; otherwise the click does nothing.
            if(goFriendlyMatch != null && friendlyMgr != null)
            {
                goFriendlyMatch.SetActive(true);
                friendlyMgr.InitializeFriendlyPopup();
            }
        }
        else
        {
            Util.AddMessageBox("Coming soon", MessageBox.TYPE.OK, null, null, null);
        }
    }

    void OnHover(bool isOver)
    {
    }
}
