/*
 * Base MonoBehaviour for one friend tab, which shows either a scrollable list of friend rows or a
 * shared empty-state placeholder. Start rebuilds the data through the overridable _initFriendList,
 * sends the count to bottomUI, then calls UpdateUI(true), which runs the CheckEmpty and _updateUI
 * hooks and scrolls to the top. Subclasses fill in those hooks. Search and ChangedCheckType follow
 * the same rebuild-then-refresh order. isUpdatingList is set around every refresh so that scroll
 * events raised by the code are ignored. When the user drags to the end of the list, a light
 * refresh runs, at most once per second.
 */
using UnityEngine;

public class MoFriendContentUI : MonoBehaviour
{
    /// <summary>
    /// FillEmptyFriends pads the grid up to this many rows; a grid that already holds this many
    /// children gets no placeholder rows.
    /// </summary>
    const int emptyFriendMax = 6;

	/// <summary>
	/// Base for placeholder row names. FillEmptyFriends increments before use, so the first
	/// placeholder is named "991".
	/// </summary>
	protected const int   startEmptyFriendIndex = 990;
    protected const int COUNT_PER_PAGE = 15;
	
	public GameObject goEmpty;
    public GameObject goContent;

    public F1GridHelper grid;
    public GameObject friendPrefab;
    public MoFriendBottomUI bottomUI;
    public UIDraggablePanel2 customDragPanel;

    UILabel labelEmptyMsg;

    protected bool isEmpty = false;
    public int emptyStringId;

    /// <summary>
    /// True while a refresh is running. OnChangeScroll ignores scroll events while it is set, so
    /// resetting the scrollbar inside UpdateUI does not start another refresh.
    /// </summary>
    protected bool isUpdatingList;
    /// <summary>
    /// Time of the last scroll-triggered refresh, used to limit those refreshes to one per second.
    /// </summary>
    System.DateTime dtLastUpdate;

	protected int emptyFriendIndex = startEmptyFriendIndex;

    UIDraggablePanel dragPanel;

    /// <summary>
    /// Finds the UIDraggablePanel among the grid's parents on first access and caches it, so grid
    /// must be assigned before this is read.
    /// </summary>
    protected UIDraggablePanel DragPanel
    {
        get
        {
            if(dragPanel == null)
            {
                dragPanel = grid.gameObject.FindInParents<UIDraggablePanel>();
            }
            return dragPanel;
        }
    }

    UIScrollBar scrollbar;
    protected UIScrollBar Scrollbar
    {
        get
        {
            return DragPanel.verticalScrollBar;
        }
    }

    protected string searchName = string.Empty;


    bool isStarted = false;
    public bool IsStarted
    {
        get { return isStarted; }
    }

    /// <summary>
    /// Order matters: the data is built and counted first, then the rows are bound, and only then
    /// does the subclass _Start run, so it sees a populated panel.
    /// </summary>
    void Start()
    {
        isStarted = true;
        dtLastUpdate = ServerTimer.Now;
        // Set before building so that scroll events fired during the first population are ignored.
        isUpdatingList = true;
        int nFriendCnt = _initFriendList();

        if(bottomUI != null)
        {
            bottomUI.UpdateFriendCnt(nFriendCnt);
        }
        
        UpdateUI(true);
        isUpdatingList = false;

        _Start();
    }

    protected virtual void _Start()
    {

    }

    /// <summary>
    /// SetEmpty also calls this directly, so it acts as the switch between placeholder and content
    /// whenever isEmpty changes, not only on activation.
    /// </summary>
    void OnEnable()
    {
        if(isEmpty)
        {
            goContent.SetActive(false);

            // Moves the placeholder under this panel at its origin with unit scale before showing
            // it, so it appears in this panel wherever it was parented before.
            goEmpty.transform.parent = this.transform;
            goEmpty.transform.localPosition = Vector3.zero;
            goEmpty.transform.localScale = Vector3.one;
            goEmpty.SetActive(true);

            // The label is found once, from the first UILabel under goEmpty, and then cached.
            if(labelEmptyMsg == null)
            {
                labelEmptyMsg = goEmpty.transform.GetComponentInChildren<UILabel>();
            }
            
            labelEmptyMsg.stringId = emptyStringId;
        }
        else
        {
            goContent.SetActive(true);
            goEmpty.SetActive(false);
        }

        _OnEnable();
    }

    protected virtual void _OnEnable()
    {

    }

    /// <summary>
    /// With fInit true, the rows are rebuilt and the view scrolls to the top. With false, only
    /// CheckEmpty runs, which subclasses can use to refresh counts and the empty state.
    /// </summary>
    public void UpdateUI(bool fInit)
    {      
        isUpdatingList = true;
            
        CheckEmpty();

        if (fInit)
        {
            _updateUI();
			// Changing scrollValue raises scroll events; isUpdatingList is still true at this
			// point, so OnChangeScroll skips them.
			customDragPanel.verticalScrollBar.scrollValue = 0;
        }

        isUpdatingList = false;
    }

    public virtual void _updateUI()
    {
        
    }

    public virtual void CheckEmpty()
    {

    }

    public virtual int _initFriendList()
    {
        return 0;
    }

    void OnChangeScroll(UIScrollBar _sb)
    {
        //명시적인 scrollbar.ScrollValue = 0 와 같은 설정이 아닌 유저 조작으로 인한 이벤트일 때 실행
        if (_sb.scrollValue == 1 && !isUpdatingList)
        {
            // Throttle example: if a second end-of-list event arrives 0.4 s after the last
            // refresh, TotalSeconds is 0.4, which is not above 1, so it is ignored.
            if((ServerTimer.Now - dtLastUpdate).TotalSeconds > 1)
            {
                dtLastUpdate = ServerTimer.Now;
                UpdateUI( false );
            }
        }        
    }

    /// <summary>
    /// Pads the grid with empty placeholder rows. For example, 2 existing children get 4
    /// placeholders named 991 to 994. The counter is reset first, so repeated calls reuse the same
    /// name range.
    /// </summary>
    protected void FillEmptyFriends()
    {
		emptyFriendIndex = startEmptyFriendIndex;

        if (grid.transform.childCount >= emptyFriendMax)
        {
            return;
        }

        for (int i = grid.transform.childCount; i < emptyFriendMax; ++i)
        {            
            GameObject go = AddChild(++emptyFriendIndex);
            MoFriendListItem item = go.GetComponent<MoFriendListItem>();
            item.SetEmptyData();
        }
    }

    /// <summary>
    /// Stores the filter before rebuilding, because subclass _initFriendList implementations read
    /// searchName.
    /// </summary>
    public void Search(string who)
    {
        searchName = who;

        _initFriendList();

        //UI 초기화 업데이트(스크롤뷰 초기화 옵션 추가)
        UpdateUI(true);
    }

    public void ChangedCheckType()
    {
        _initFriendList();

        UpdateUI(true);
    }

    /// <summary>
    /// OnEnable is called directly only while the object is active; an inactive panel applies the
    /// flag through Unity's own OnEnable when it is next shown.
    /// </summary>
    protected void SetEmpty(bool fEmpty)
    {
        isEmpty = fEmpty;
        if(gameObject.activeSelf)
        {
            OnEnable();
        }
    }

    /// <summary>
    /// Row names are padded to at least three digits: index 7 becomes "007" and 991 stays "991".
    /// The local transform is reset so each row sits where the grid places it.
    /// </summary>
    protected GameObject AddChild(int index)
    {
        GameObject go = GameObject.Instantiate(friendPrefab) as GameObject;
        go.transform.parent = grid.transform;
        go.name = index.ToString("D3");
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// Stops at the first grid row whose FriendCSN matches. If no row matches, the method returns
    /// without padding; otherwise placeholder rows are added afterwards.
    /// </summary>
    public virtual void RemoveFriend(int nFriendCSN)
    {
        bool bFound = false;
        for(int i = 0;i<grid.transform.childCount;++i)
        {
            Transform child = grid.transform.GetChild(i);
            MoFriendListItem item = child.GetComponent<MoFriendListItem>();
            if(item.FriendCSN == nFriendCSN)
            {
                bFound = true;
                // The cUIScrollListBase component holds the ListItem handle that customDragPanel
                // tracks; a row without it is not removed from the panel.
                cUIScrollListBase ui_Object = item.gameObject.GetComponent<cUIScrollListBase>();
                if (ui_Object != null)
                {
                    if (customDragPanel != null)
                    {
                        customDragPanel.RemoveItem(ui_Object.ListItem);    
                    }
                    else
                    {
                        F1Logger.Logger.LogWarning("MoFriendContentUI.cs, RemoveFriend - customDragPanel is NULL");
                    }
                }
                break;
            }
        }

        if(!bFound)
        {
            return;
        }

        FillEmptyFriends();
    }
}
