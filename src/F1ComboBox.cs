using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Friend picker for the schedule screen: fills a grid with one FriendCombo per friend and toggles
/// the drop-down panel open and shut.
/// </summary>
public class F1ComboBox : MonoBehaviour
{
	public UIGrid FriendGrid;
    public GameObject goFriends_Slider;
    public UIPanel slider;
    public GameObject goPanelCombo;
    public UISprite spriteBackground;
    public UISprite spriteScrollBack;

    //기본 Panel에 설정된 값
    //변경되지 않게 private로 처리한 인자
    public bool      bClick;            //클릭했는지 유무
    public bool 	 bChangeClipValue;	//값이 변경되었음을 알린다
    float			 fLocalPosX;		//변경 전 위치의 좌표 X
    float			 fLocalPosY;		//변경 전 위치의 좌표 Y
    float            fCullSizeX;        //변경 전 컬링의 가로 길이
    float            fCullSizeY;        //변경 전 컬링의 세로 길이
	/// <summary>
	/// The clip width is also used as the total width when sizing the background and scroll-back
	/// sprites in ChangeClipValue.
	/// </summary>
	public float	 fCullCenterX;		//변경되는 컬링의 가로 길이
	public float	 fCullCenterY;		//변경되는 컬링의 세로 길이

    //================ 초기화 함수들

    void Start()
    {
        // true means the panel is closed, so the next OnClick opens it.
        bClick          = true;
        bChangeClipValue = false;

        slider = goFriends_Slider.GetComponent<UIPanel>();

        //기본 값 set
        fLocalPosX      = slider.transform.localPosition.x;
        fLocalPosY      = slider.transform.localPosition.y;
        // clipRange is read as x,y = clip centre and z,w = clip size here, despite the field
        // names; ChangeClipValue writes them back in the same order.
        fCullSizeX      = slider.clipRange.x;
        fCullSizeY      = slider.clipRange.y;
        fCullCenterX    = slider.clipRange.z;
		fCullCenterY	= slider.clipRange.w;

        List<FriendInfo> slistFriends = Singleton<UserManager>.UniqueInstance.Friends;    

        // Items are numbered by list order; that index feeds both the object name and the
        // alternating row background.
        for (int i = 0; i < slistFriends.Count; ++i)
        {
            AddFriendComboList(i, slistFriends[i]);
        }
        
        // Reposition must follow all the AddFriendComboList calls, and the drag reset must follow
        // the reposition, or the list starts scrolled to a stale spot.
        FriendGrid.Reposition();
        goFriends_Slider.GetComponent<UIDraggablePanel>().SetDragAmount(0, 0, true);
        // The panel is hidden only after it has been built and laid out, matching bClick = true.
        goPanelCombo.SetActive(false);
    }

    void Update()
    {
    	// Another script raises the flag; the clip is rebuilt once on the next frame and the flag
    	// cleared first so it runs only once.
    	if( bChangeClipValue )
		{
			bChangeClipValue = false;
			ChangeClipValue();
		}
    }

    //================ Combo Panel 관련 함수들

    void OnClick() //-### PVP의 combobox Panel Open && Close
    {
        if (bClick)
        {
            bClick = false;
            goPanelCombo.SetActive(true);
        }
        else
        {
            bClick = true;
            goPanelCombo.SetActive(false);
        }        
    }

    public void CloseComboBox()
    {
        bClick = true;
        goPanelCombo.SetActive(false);
    }

    //================ sliding window 관련 함수들

    /// <summary>
    /// 카운트 개에 맞게 설정
    /// </summary>
    /// <param name="iIndex">넘버링</param>
    /// <param name="friendInfo">친구 정보</param>
    void AddFriendComboList(int iIndex, FriendInfo friendInfo)
    {
        GameObject friendCombo = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/PvP_Prefab/FriendCombo"));
        friendCombo.transform.parent      = FriendGrid.transform;
        friendCombo.transform.localScale    = Vector3.one;
        friendCombo.transform.localPosition = Vector3.zero;
		// The D3 zero padding keeps names ordered by index up to 999 friends, e.g. FriendCombo007.
		friendCombo.name = "FriendCombo" + iIndex.ToString("D3");

        F1ComboBoxItem comboItem = friendCombo.GetComponent<F1ComboBoxItem>();
        comboItem.iNum              = iIndex;
		comboItem.labelComboName.text = friendInfo.StrManagerName;
        comboItem.nFriendCSN        = friendInfo.m_nCSN;
        comboItem.nNormalLeagueID   = friendInfo.m_nNormalLeagueID;
        comboItem.nChampsLeagueID   = friendInfo.m_nChampsLeagueID;
        comboItem.nCupLeagueID      = friendInfo.m_nCupLeagueID;
    }

    public  void ChangeClipValue()
	{
		// Restores the clip and position saved in Start, then resets the drag so the list shows
		// from the top again.
		slider.clipRange = new Vector4( fCullSizeX, fCullSizeY , fCullCenterX, fCullCenterY );
		slider.transform.localPosition = new Vector3( fLocalPosX, fLocalPosY, 0 );
		goFriends_Slider.GetComponent<UIDraggablePanel>().SetDragAmount(0, 0, true);
        
        Vector3 vScrollScale = spriteScrollBack.transform.localScale;
        spriteScrollBack.transform.localScale   = new Vector3(vScrollScale.x, fCullCenterY, 1.0f);
        // Background width is the clip width minus the scroll-back width, e.g. 300 - 20 = 280, so
        // the two sprites together fill the clip.
        spriteBackground.transform.localScale   = new Vector3(fCullCenterX - vScrollScale.x, fCullCenterY, 1.0f);
    }

}
