/*
 * Bottom bar of the friend list, showing either a name search box or the All, Facebook and InGame
 * filter, depending on eBottomType. Searches and filter changes are passed to the
 * MoFriendContentUI found among the parents in Start, and the chosen filter is exposed through
 * CurrentCheckType.
 */
using UnityEngine;
using Protocol;

public class MoFriendBottomUI : MonoBehaviour {

    public enum BottomType
    {
        SEARCH,
        CHECK,
    }

    public enum CheckType
    {
        All,
        Facebook,
        InGame,
    }

    public BottomType eBottomType;

    public UILabel labelFriendCnt;
    public GameObject goCheck;
    public GameObject goSearch;
    public UIInput inputName;

    private MoFriendContentUI contentUI;
    private CheckType checkType;
    public CheckType CurrentCheckType { get { return checkType; } }

    // Use this for initialization
    void Start()
    {
        checkType = CheckType.All;
        contentUI = NGUITools.FindInParents<MoFriendContentUI>(gameObject);
        goCheck.SetActive(eBottomType == BottomType.CHECK);
        goSearch.SetActive(eBottomType == BottomType.SEARCH);
        inputName.defaultText = Singleton<StringTable>.UniqueInstance.GetString(170022);
    }

    public void UpdateFriendCnt(int nCount)
    {
        labelFriendCnt.text = string.Format("{0}", nCount);
    }

    void OnSearchBtnClicked(GameObject go)
    {
        contentUI.Search(inputName.text);        
    }

    /// <summary>
    /// Calls with false are ignored, so only the newly checked option sets the filter and triggers
    /// a single refresh of the content.
    /// </summary>
    void OnAllChecked(bool mChecked)
    {
        if (!mChecked)
            return;

        checkType = CheckType.All;
        contentUI.ChangedCheckType();
    }

    void OnFacebookChecked(bool mChecked)
    {
        if (!mChecked)
            return;

        checkType = CheckType.Facebook;
        contentUI.ChangedCheckType();
    }

    void OnInGameChecked(bool mChecked)
    {
        if (!mChecked)
            return;

        checkType = CheckType.InGame;
        contentUI.ChangedCheckType();
    }
}
