using UnityEngine;

/// <summary>
/// Shows or hides the friendly-match button on this object.
/// </summary>
public class FriendCheckMouseOver : MonoBehaviour
{
    public FriendInfoSetting friendInfo;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 친선전 등록 버튼 visable
    /// </summary>
    /// <param name="bVisible"></param>
    public void SetShowFriendlyButton(bool bVisible)
    {
        gameObject.SetActive(bVisible);
    }
}
