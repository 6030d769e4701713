/*
 * Runs a four-tab friend screen (invite, stand-by, friend list, received requests) whose rows come
 * from FacebookController's invitable friends and from UserManager's friend, invite and request
 * lists. Awake caches the invitable list and sets the received-invite badge, and the first Update
 * opens the invite tab. Tab buttons go through SetActivePanel, which restyles the buttons and
 * calls AttachListItem. AttachListItem records eCurrentSelected, shows the matching objectUI panel
 * and calls one of the Add methods, each of which gives customDragPanel a row count and a callback
 * that fills the row at an index. Three checkboxes, kept mutually exclusive, narrow the list tab,
 * and GetListCount reads the same source as the active tab to set the count label.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using F1Logger;

public class Friend_Controller : MonoBehaviour {

	private const int		COUNT_PER_PAGE		= 30;
	public UILabel			labelFriendCount;
	public UILabel			labelReceiveCount;
	public GameObject		objectReceiveCount;
	public UIImageButton	InviteButton;
	public UIImageButton	StandbyButton;
	public UIImageButton	ListButton;
	public UIImageButton	RequestedButton;
	public UIGrid			gridFriend;
	public UILabel			labelInviteSearch;
	public UILabel			labelStandBySearch;
	
	/// <summary>
	/// Holds the same list object as FacebookController when it has one, so the invite tab and its
	/// search see that list's current contents; it is never null after Awake.
	/// </summary>
	private List<FacebookFriend>	listInviteFriend;
	private DateTime				dtLastUpdate;

	public GameObject[]				objectUI;
	public GameObject				objectInviteAlarmPopup;	
	public UILabel					labelInvitedName;
	public UILabel					labelFriendPoint;
	/// <summary>
	/// Set once the first Update has opened the invite tab, so the tab is opened only once and
	/// later frames return at once.
	/// </summary>
	private bool					bFirstCreate;
	private Dictionary<string, GameObject>[]	dictTempObject = new Dictionary<string, GameObject>[(int)E_SELECTED_TYPE.NUM];

	private string							strSearchName		= string.Empty;
	private string							strStandByName		= string.Empty;
	
	private Constant.INVITE_FRIEND_TYPE eInviteType = Constant.INVITE_FRIEND_TYPE.INVITE_FRIEND_NONE;

	/// <summary>
	/// One instance is cleared and refilled by each stand-by search; the callback AddStandby gave
	/// the drag panel reads it by index, so it reflects the latest search.
	/// </summary>
	private List<CFriendInviteInfo>	listStandbyResultSearch = new List<CFriendInviteInfo>();

	public UICheckbox		checkAll;
	public UICheckbox		checkFacebook;
	public UICheckbox		checkInGame;

	/// <summary>
	/// Filtered views of UserManager.Friends, rebuilt by CheckboxInGame and CheckboxFacebook;
	/// GetListCount returns their counts while the matching box is checked.
	/// </summary>
	List<FriendInfo>	lCheckInGame	=	new List<FriendInfo> ();
	List<FriendInfo>	lCheckFacebook	=	new List<FriendInfo> ();

	/// <summary>
	/// Starts at NONE so the first SetActivePanel("invite") gets past its already-selected check.
	/// </summary>
	private E_SELECTED_TYPE	eCurrentSelected	=	E_SELECTED_TYPE.NONE;

	public UIScrollBar		scrollFriend;
	public UIDraggablePanel2	customDragPanel;
	public HorizontalLayout	layout;

	enum E_FRIEND_CHECK_TYPE //체크박스
	{
		FRIEND_CHECK_ALL		=0,
		FRIEND_CHECK_FACEBOOK	,
		FRIEND_CHECK_TOTALFOOTBALL
	}
	
	/// <summary>
	/// Values 0 to 3 index objectUI in AttachListItem's loop, so objectUI needs at least NUM
	/// entries in this order.
	/// </summary>
	enum E_SELECTED_TYPE//옵션상자
	{
		NONE	= -1,
		INVITE	= 0,
		STAND_BY,
		LIST,
		REQUESTED,

		NUM		= 4
	}
	
	private void Awake()
	{		
		dtLastUpdate = ServerTimer.Now;
		
		// The invitable list is set here, before the first Update opens the invite tab, which
		// counts it and indexes into it.
		InitInviteFriendList();
		UpdateReceiveInviteFriend();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(bFirstCreate)
			return;
		
		OnInviteButton();
		bFirstCreate = true;
	}
	
	// 초대할 수 있는 리스트를 세팅한다
	void InitInviteFriendList()
	{		
		if(MonoSingleton<FacebookController>.UniqueInstance.invitableFriends != null)
		{
			listInviteFriend = MonoSingleton<FacebookController>.UniqueInstance.invitableFriends;
		}
		else
		{
			// An empty list keeps counts and searches working when invitableFriends is null.
			listInviteFriend = new List<FacebookFriend>();
			Logger.LogWarning("FacebookController.UniqueInstance.invitableFriends is NULL!");
		}
	}

	public void OnInviteFriendAlarmPopup(CFriendMessage pMessage)
	{
		objectInviteAlarmPopup.SetActive(true);

		// The bracket tags are NGUI label color markup around the name, and [-] ends the color;
		// nFP + "" turns the number into text.
		labelInvitedName.text = "You invited [FFFF00]" + pMessage.strName + "[-].";
		labelFriendPoint.text = pMessage.nFP + "";
	}


	public void OnInviteFriendAlarmPopupClose()
	{
		objectInviteAlarmPopup.SetActive(false);
	}

	/// <summary>
	/// Only active children are removed, so inactive children of the grid survive every rebuild.
	/// Unity destroys objects at the end of the frame, so childCount and GetChild stay stable while
	/// this loop runs.
	/// </summary>
	void DestroyActiveGridObject()
	{
		for(int j = 0; j < gridFriend.transform.childCount; ++j)
		{
			Transform trChildren = gridFriend.transform.GetChild(j);

			if(trChildren.gameObject.activeSelf)
				DestroyObject(trChildren.gameObject);
		}
	}
	
	public void SearchInviteObjectByName()
	{
		if(listInviteFriend == null)
			return;
		
		DestroyActiveGridObject();
		
		strSearchName = labelInviteSearch.text;
		
		// If the label still shows the placeholder "Search Friend", there is no search: the grid
		// is cleared and nothing is added. Contains is case-sensitive and an empty text matches
		// every name, so "Ki" finds "Kim" but not "kim".
		if(strSearchName != "Search Friend")
		{
			List<FacebookFriend> listInviteResultSearch = new List<FacebookFriend>();
			
			// 리스트에서 이름 찾기, 리스트 + 오브젝트
			for(int i = 0; i < listInviteFriend.Count; ++i)
			{
				if(listInviteFriend[i].name.Contains(strSearchName))
				{
					listInviteResultSearch.Add(listInviteFriend[i]);
				}
			}
			
			AddInvite(listInviteResultSearch);
		}
	}


	
	public void SearchStandbyObjectByName()
	{
		DestroyActiveGridObject();
		
		listStandbyResultSearch.Clear();
		
		strStandByName = labelStandBySearch.text;
		
		// The same placeholder rule as the invite search applies, and matching is done on
		// m_strManagerName.
		if(strStandByName != "Search Friend")
		{
			List<CFriendInviteInfo> list = Singleton<UserManager>.UniqueInstance.ReceiveInviteFriends;

			// 리스트에서 이름 찾기, 리스트 + 오브젝트
			for(int i = 0; i < list.Count; ++i)
			{
				if(list[i].m_strManagerName.Contains(strStandByName))
				{
					listStandbyResultSearch.Add(list[i]);
				}
			}

			AddStandby(listStandbyResultSearch);
		}
	}

	/// <summary>
	/// Each of the three checkbox handlers clears the active rows, checks only its own box, fills
	/// the list and refreshes the count. The count uses eCurrentSelected, so it matches the
	/// filtered list only while the list tab is selected.
	/// </summary>
	public void CheckboxAll()
	{
		DestroyActiveGridObject ();
		checkAll.isChecked 		= true;
		checkFacebook.isChecked = false;
		checkInGame.isChecked 	= false;
		AddList(Singleton<UserManager>.UniqueInstance.Friends);

		labelFriendCount.text = GetListCount (eCurrentSelected).ToString ();
		layout.Reposition ();
	}
	public void CheckboxFacebook()
	{
		DestroyActiveGridObject ();
		checkAll.isChecked 		= false;
		checkFacebook.isChecked = true;
		checkInGame.isChecked 	= false;
		
		// 초기화
		lCheckFacebook.Clear ();

		for (int i = 0; i < Singleton<UserManager>.UniqueInstance.Friends.Count; i++) {
			// Only friends whose m_nInveitedType equals INVITE_FRIEND_TYPE_IN_FACEBOOK are kept;
			// CheckboxInGame keeps type 0, so a friend with any other type shows only under All.
			if (Singleton<UserManager>.UniqueInstance.Friends [i].m_nInveitedType == Constant.INVITE_FRIEND_TYPE.INVITE_FRIEND_TYPE_IN_FACEBOOK)
				lCheckFacebook.Add (Singleton<UserManager>.UniqueInstance.Friends[i]);
		}
		
		AddList (lCheckFacebook);

		labelFriendCount.text = GetListCount (eCurrentSelected).ToString ();
		layout.Reposition ();

	}
	public void CheckboxInGame()
	{
		DestroyActiveGridObject ();
		checkAll.isChecked 		= false;
		checkFacebook.isChecked = false;
		checkInGame.isChecked 	= true;

		// 초기화
		lCheckInGame.Clear ();

		for (int i = 0; i < Singleton<UserManager>.UniqueInstance.Friends.Count; i++) {
			if(Singleton<UserManager>.UniqueInstance.Friends[i].m_nInveitedType == 0)
				lCheckInGame.Add (Singleton<UserManager>.UniqueInstance.Friends[i]);
		}
		
		AddList (lCheckInGame);

		labelFriendCount.text = GetListCount (eCurrentSelected).ToString ();
		layout.Reposition ();
	}

	/// <summary>
	/// Rebuilds the current tab without clearing rows or the scroll position. While
	/// eCurrentSelected is still NONE, it hides every panel, adds no rows and shows a count of 0.
	/// </summary>
	public void UpdateCurrentSelect()
	{
		AttachListItem (eCurrentSelected, false);
	}

	void UpdateReceiveInviteFriend()
	{
		labelReceiveCount.text	= GetListCount(E_SELECTED_TYPE.STAND_BY).ToString();
		
		// The badge object is hidden when no invites have been received; the label gets the same
		// count through GetListCount.
		if(Singleton<UserManager>.UniqueInstance.ReceiveInviteFriends.Count == 0)
			objectReceiveCount.SetActive(false);
		else
			objectReceiveCount.SetActive(true);
	}
	
	/// <summary>
	/// A selected tab uses "tab2_c" for all three states and a white label; an unselected tab gets
	/// separate hover and press sprites and a grey label. The button needs a UILabel among its
	/// children.
	/// </summary>
	void SetTopMenuButtonImage(bool isOn, ref UIImageButton ImageButton)
	{
		UILabel label = ImageButton.transform.GetComponentInChildren<UILabel>();
		if(isOn)
		{
			ImageButton.normalSprite = "tab2_c";
			ImageButton.hoverSprite  = "tab2_c";
			ImageButton.pressedSprite= "tab2_c";
			
			label.color = new Color(1f, 1f, 1f);
		}
		else
		{
			ImageButton.normalSprite = "tab2";
			ImageButton.hoverSprite  = "tab2_r";
			ImageButton.pressedSprite= "tab2_c";
			label.color = new Color(0.8509804f, 0.85882354f, 0.87058824f);
		}
		ImageButton.UpdateImage ();
	}
	
	/// <summary>
	/// WithoutPanel names the tab to open, and every other tab button is restyled as off. Choosing
	/// the tab that is already open returns from its block at once: its rows are not rebuilt and
	/// the later blocks are skipped. For example, choosing "list" twice sets the invite and
	/// stand-by buttons off and leaves the requested button untouched.
	/// </summary>
	void SetActivePanel(string WithoutPanel)
	{
		if (WithoutPanel != "invite")
		{
			SetTopMenuButtonImage(false, ref InviteButton);
		}
		else if (WithoutPanel == "invite")
		{
			if (eCurrentSelected == E_SELECTED_TYPE.INVITE)
				return;

			//초기화
			labelStandBySearch.text = string.Empty;
			strSearchName = string.Empty;

			AttachListItem(E_SELECTED_TYPE.INVITE, true);
			SetTopMenuButtonImage(true, ref InviteButton);
		}
		
		if (WithoutPanel != "standby")
		{
			SetTopMenuButtonImage(false, ref StandbyButton);
		}
		else if (WithoutPanel == "standby")
		{
			if (eCurrentSelected == E_SELECTED_TYPE.STAND_BY)
				return;


			//초기화
			labelStandBySearch.text = string.Empty;
			strStandByName = string.Empty;

			AttachListItem(E_SELECTED_TYPE.STAND_BY, true);
			SetTopMenuButtonImage(true, ref StandbyButton);
		}

		if (WithoutPanel != "list")
		{
			SetTopMenuButtonImage(false, ref ListButton);
		}
		else if (WithoutPanel == "list")
		{
			if (eCurrentSelected == E_SELECTED_TYPE.LIST)
				return;
				
			//초기화
			eInviteType = Constant.INVITE_FRIEND_TYPE.INVITE_FRIEND_NONE;

			AttachListItem(E_SELECTED_TYPE.LIST, true);
			SetTopMenuButtonImage(true, ref ListButton);
		}
		
		if (WithoutPanel != "requested")
		{
			SetTopMenuButtonImage(false, ref RequestedButton);
		}
		else if (WithoutPanel == "requested")
		{
			if (eCurrentSelected == E_SELECTED_TYPE.REQUESTED)
				return;

			AttachListItem(E_SELECTED_TYPE.REQUESTED, true);
			SetTopMenuButtonImage(true, ref RequestedButton);
		}
	}
	
	/// <summary>
	/// The four tab handlers pass the key that SetActivePanel compares; any other string would open
	/// no tab and set every button off.
	/// </summary>
	public void OnInviteButton()
	{
		SetActivePanel ("invite");
	}
	
	public void OnStandbyButton()
	{
		SetActivePanel("standby");
	}
	
	public void OnListButton()
	{
		SetActivePanel("list");
	}
	
	public void OnRequestedButton()
	{
		SetActivePanel ("requested");
	}

	/// <summary>
	/// Destroys the GameObject this controller sits on.
	/// </summary>
	public void OnClickCancel()
	{
		Destroy (this.gameObject);
	}

	/// <summary>
	/// The callback fills the row the drag panel gives for an index. It names the row with a
	/// four-digit index (index 7 gives "Invite0007"), resets its scale and removes any UIPanel on
	/// it. The lambda keeps a reference to the passed list, not a copy.
	/// </summary>
	void AddInvite(List<FacebookFriend> _lInviteFriend)
	{
		customDragPanel.Init(_lInviteFriend.Count ,
		                     (item,index) =>
		                     {
			Friend_PrefabSetter prefabsetter = item.Target.GetComponent<Friend_PrefabSetter>();
			if (prefabsetter == null)
			{
				Debug.LogWarning("AddInvite - Friend_PrefabSetter is Null ");
				return;
			}

			prefabsetter.name = "Invite" + index.ToString("D4");
			prefabsetter.UpdateUI(_lInviteFriend[index]);
			prefabsetter.transform.localScale = Vector3.one;
			
			UIPanel panel = prefabsetter.GetComponent<UIPanel>();
			if (panel != null)
				Destroy(panel);

		});
	}


	/// <summary>
	/// Reads the same source each tab fills from; the list tab with no box checked, NONE, or any
	/// other value gives 0.
	/// </summary>
	int GetListCount(E_SELECTED_TYPE _eType)
	{
		if (_eType == E_SELECTED_TYPE.INVITE)
			return listInviteFriend.Count;
		else if (_eType == E_SELECTED_TYPE.STAND_BY)
			return Singleton<UserManager>.UniqueInstance.ReceiveInviteFriends.Count;
		else if (_eType == E_SELECTED_TYPE.LIST)
		{
			if (checkAll.isChecked)
			{
				return Singleton<UserManager>.UniqueInstance.Friends.Count;
			}
			else if (checkFacebook.isChecked)
			{
				return lCheckFacebook.Count;
			}
			else if (checkInGame.isChecked)
			{
				return lCheckInGame.Count;
			}
		}
		else if (_eType == E_SELECTED_TYPE.REQUESTED)
		{
			return Singleton<UserManager>.UniqueInstance.ReceiveRequestItem.Count;
		}
		return 0;
	}
	
	/// <summary>
	/// With bInit true, active rows are destroyed and the scroll bar is set to 0 before filling,
	/// and the drag panel's position is reset only after the new rows are handed over. With bInit
	/// false, this method destroys nothing and fills the tab again.
	/// </summary>
	void AttachListItem(E_SELECTED_TYPE _eType, bool bInit)
	{
		eCurrentSelected = _eType;
		
		for (int i = 0; i < (int)E_SELECTED_TYPE.NUM; i++)
		{
			// Only the panel whose index equals the tab's enum value stays active.
			objectUI[i].SetActive((int)_eType == i);
		}
		
		if (bInit == true)
		{
			for(int j = 0; j < gridFriend.transform.childCount; ++j)
			{
				Transform trChildren = gridFriend.transform.GetChild(j);
				
				if(trChildren.gameObject.activeSelf)
					DestroyObject(trChildren.gameObject);
			}

			scrollFriend.scrollValue = 0;
		}
		
		switch(eCurrentSelected)
		{
		case E_SELECTED_TYPE.INVITE:
			AddInvite(listInviteFriend);
			break;
		case E_SELECTED_TYPE.STAND_BY:
			AddStandby(Singleton<UserManager>.UniqueInstance.ReceiveInviteFriends);
			break;
		case E_SELECTED_TYPE.LIST:
			// The list tab is filled through the checked box's handler, which also clears rows and
			// sets the count; with no box checked, it gets no rows.
			if (checkAll.isChecked) {
				CheckboxAll();
			} else if (checkFacebook.isChecked) {
				CheckboxFacebook();
			} else if (checkInGame.isChecked) {
				CheckboxInGame();
			}
			break;
		case E_SELECTED_TYPE.REQUESTED:
			AddRequested();
			break;
		}
		
		if (bInit == true)
		{
			customDragPanel.ResetPosition();
		}
		
		// Set after the fill, this count overwrites any count a checkbox handler wrote; for the
		// list tab the value is the same.
		labelFriendCount.text = GetListCount (_eType).ToString ();
		layout.Reposition();
	}

	/// <summary>
	/// Rows whose entry is null are left unfilled. The badge is then refreshed from the full
	/// received list, so after a search it still shows the total: 5 invites with 2 matches still
	/// shows 5.
	/// </summary>
	void AddStandby(List<CFriendInviteInfo> _lInviteInfo)
	{
		customDragPanel.Init(_lInviteInfo.Count ,
		                     (item,index) =>
		                     {
			Friend_PrefabSetter prefabsetter = item.Target.GetComponent<Friend_PrefabSetter>();
			if (prefabsetter == null)
			{
				Debug.LogWarning("AddStandby - Friend_PrefabSetter is Null ");
				return;
			}

			CFriendInviteInfo Info = _lInviteInfo[index];
			if (Info == null)
			{
				Debug.LogWarning("AddStandby - CFriendInviteInfo is Null ");
				return;
			}
			
			prefabsetter.name = "Standby" + index.ToString("D4");
			prefabsetter.UpdateUI(Info);
			prefabsetter.transform.localScale = Vector3.one;
			
			UIPanel panel = prefabsetter.GetComponent<UIPanel>();
			if (panel != null)
				Destroy(panel);
		});

		UpdateReceiveInviteFriend();
	}
	
	/// <summary>
	/// Shows whichever friend list it is given, either UserManager.Friends itself or one of the
	/// filtered lists; a null entry leaves its row unfilled.
	/// </summary>
	void AddList (List<FriendInfo> _lFriendInfo)
	{			
		customDragPanel.Init(_lFriendInfo.Count ,
		                     (item,index) =>
		                     {
			Friend_PrefabSetter prefabsetter = item.Target.GetComponent<Friend_PrefabSetter>();
			if (prefabsetter == null)
			{
				Debug.LogWarning("AddList - Friend_PrefabSetter is Null ");
				return;
			}

			FriendInfo Info = _lFriendInfo[index];
			if (Info == null)
			{
				Debug.LogWarning("AddList - FriendInfo is Null ");
				return;
			}
			
			prefabsetter.name = "List" + index.ToString("D4");
			prefabsetter.UpdateUI(Info);
			prefabsetter.transform.localScale = Vector3.one;
			
			UIPanel panel = prefabsetter.GetComponent<UIPanel>();
			if (panel != null)
				Destroy(panel);
		});
	}
	
	// 요청함 추가
	void AddRequested()
	{
		List<CFriendRequestItem> lFriendReqItem = Singleton<UserManager>.UniqueInstance.ReceiveRequestItem;

		customDragPanel.Init(lFriendReqItem.Count ,
		                     (item,index) =>
		                     {
			Friend_PrefabSetter prefabsetter = item.Target.GetComponent<Friend_PrefabSetter>();
			if (prefabsetter == null)
			{
				Logger.LogWarning("AddRequested - Friend_PrefabSetter is Null ");
				return;
			}

			CFriendRequestItem Item = lFriendReqItem[index];
			if (Item == null)
			{
				Logger.LogWarning("AddRequested - CFriendRequestItem is Null ");
				return;
			}

			if(Item.pFriend == null)
			{
				Logger.LogWarning("AddRequested - FriendInfo is Null ");
				return;
			}
			
			prefabsetter.name = "Requested" + index.ToString("D4");
			prefabsetter.UpdateUI(Item);
			prefabsetter.transform.localScale = Vector3.one;
			
			UIPanel panel = prefabsetter.GetComponent<UIPanel>();
			if (panel != null)
				Destroy(panel);
		});
	}
}
