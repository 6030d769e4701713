/*
 * Runs the persistent social UI: a paged friend strip, a friendly-match friend list, the
 * received-invite badge and friend-tab requests sent from the embedded web page. Create
 * instantiates the Social_UI prefab once; its Awake registers the singleton and keeps it across
 * scenes. Reset then loads the first page and hooks the scroll, web-message and invite-result
 * events. Friend data always comes from UserManager.Friends, and each row is a FriendInfoSetting
 * filled either here page by page or by the friendly-match panel's item callback. SelectFriendInfo
 * stores a friend in nMgrCSN, and SendFriendInfo later checks the match allowance and cooldown
 * before sending the request packet.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using NetworkModule;
using Facebook;

public class FriendInfoMgr : MonoBehaviour
{
	public static FriendInfoMgr instance { get; internal set; }
	
	/// <summary>
	/// Number of friend rows that StartAddFriend adds on each call.
	/// </summary>
	private const int COUNT_PER_PAGE = 30;
	
	public GameObject goFriendlyMatch;
	
	// 예전 가로 리스트
	public UIDraggablePanel FacebookDraggablePanel;
	public UIPanel FacebookSliderPanel;
	public F1GridHelper gridFriend;
	public F1GridHelper gridDownFriend;
	public UILabel labelInGameInvitedCount;
	public UISprite spriteInGameInvitedCountBack;
	public UIScrollBar scrollMainFriend;
	public UIScrollBar scrollFriendMatch;
	
	/// <summary>
	/// Time of the last page load, used by OnChangeScrollMain to keep loads at least half a second
	/// apart.
	/// </summary>
	private System.DateTime dtLastUpdate;
	
	/// <summary>
	/// 친선경기 한계 횟수 표시용 카운트
	/// </summary>
	public int nFriendlyMatchRemainCnt;
	/// <summary>
	/// CSN of the friend chosen by SelectFriendInfo. The value -1 means no friend is chosen.
	/// </summary>
	public long nMgrCSN = -1;
	public string sFacebookID;
	
	public UIDraggablePanel2 customDragPanelFriendlyMatch;
	
	private bool bFirstUpdate;
	private int nResetCount;
	private long nSelectedCSN;
	/// <summary>
	/// Children that Update hid for a restricted scene. Null means nothing is hidden at the moment.
	/// </summary>
	private List<GameObject> listHiddenChildren;
	
	
	public static FriendInfoMgr Create()
	{
		// Instantiating the prefab runs Awake, which assigns instance. That is why instance can be
		// dereferenced right after creation.
		if (FriendInfoMgr.instance == null) {
			Object prefab = Resources.Load("Prefabs/Social_UI");
			GameObject go = (GameObject)Object.Instantiate(prefab);
			go.name = "Social_UI";
			go.SetActive(true);
			
			FriendInfoMgr.instance.Reset();
		}
			
		return FriendInfoMgr.instance;
	}
	
	public void Reset()
	{
		dtLastUpdate = ServerTimer.Now;
		// Reaching the end of the main scroll bar triggers loading of the next page.
		scrollMainFriend.onChange += this.OnChangeScrollMain;
		SubscribeWebMessage();
		
		// Clears any existing rows and builds the first page.
		StartAddFriend(true);
		// Refreshes the invite badge each time an invite-list result packet is handled.
		Singleton<PacketHandler>.UniqueInstance.OnInviteFriendListResultAction = UpdateInviteCount;
		UpdateInviteCount();
	}
	
	public FriendlyMatchRoot friendlyMatchRoot
	{
		get
		{
			// Looks up the friendly-match panel by its child path on every access.
			GameObject goFriendlyMatch = transform.FindChild("FriendlyMatch/Panel_Root").gameObject;
			return goFriendlyMatch == null ? null : goFriendlyMatch.GetComponent<FriendlyMatchRoot> ();
		}
	}
	
#region MonoBehaviour methods
	void Awake()
	{
		// Keeps the social UI alive across scene loads, so the singleton outlives any single
		// scene.
		Object.DontDestroyOnLoad(gameObject);
		
		if (instance != null) {
			F1Logger.Logger.LogWarning("FriendInfoMgr is created more than once");
		}
		
		instance = this;
	}
	
	void Update()
	{
		// In these scenes the whole social UI is hidden. Only children that were active are
		// recorded, so that leaving the scene restores exactly those and leaves already-hidden
		// ones off.
		if(Application.loadedLevelName == "Match"
			||Application.loadedLevelName == "CreateUser"
			||Application.loadedLevelName == "Login"
			||Application.loadedLevelName == "ConnectError")
		{
			// Runs only once per visit to a restricted scene. While the list is non-null, the
			// children stay hidden.
			if (listHiddenChildren == null) {
				listHiddenChildren = new List<GameObject>();
				foreach (Transform child in transform) {
					if (child.gameObject.activeSelf) {
						listHiddenChildren.Add(child.gameObject);
						child.gameObject.SetActive(false);
					}
				}
			}
		}
		else if (listHiddenChildren != null)
		{
			foreach (GameObject goHidden in listHiddenChildren) {
				// Skips children that were destroyed while they were hidden.
				if (goHidden != null)
					goHidden.SetActive(true);
			}
			listHiddenChildren = null;
		}
			
		UpdateFriendlyMatchScroll();
	}
	
	private void UpdateFriendlyMatchScroll()
	{
		// 검수
		if (!customDragPanelFriendlyMatch.gameObject.activeSelf || !customDragPanelFriendlyMatch.IsStart)
		{
			return;
		}
		
		// When auto mode is on, the friendly-match list is kept scrolled to the friend whose CSN
		// OtherManager holds.
		if (Singleton<UserManager>.UniqueInstance.GetFriendlyMatchAutoFlag())
		{
			int nCSN = Singleton<OtherManager>.UniqueInstance.nCSN;
			List<FriendInfo> list = Singleton<UserManager>.UniqueInstance.Friends;
			
			// With zero or one friend there is nothing to scroll, and list.Count - 1 would be zero
			// in the division below.
			if (list.Count <= 1)
			{
				customDragPanelFriendlyMatch.horizontalScrollBar.scrollValue = 0.0f;
				return;
			}
			
			int nFoundIndex = list.FindIndex(delegate (FriendInfo temp)
			{
				return temp.m_nCSN == nCSN;
			});
			
			if (nFoundIndex != -1)
			{
				// Maps the index onto the 0..1 range of the scroll bar. For example, 5 friends
				// with the match at index 2 gives 2 / 4 = 0.5.
				float fValue = (float)nFoundIndex / (float)(list.Count - 1);
				customDragPanelFriendlyMatch.horizontalScrollBar.scrollValue = fValue;
			}
		}
	}
	
	private void OnDestroy()
	{
		UnscribeWebMessage();
	}
#endregion
	
#region on event methods
	private void OnChangeScrollMain(UIScrollBar _sb)
	{
		// Loads more rows only when the bar sits exactly at its end value of 1.0.
		if (_sb.scrollValue == 1.0f)
		{
			if ((ServerTimer.Now - dtLastUpdate).TotalSeconds > 0.5f)
			{
				dtLastUpdate = ServerTimer.Now;
				StartAddFriend(false);
			}
		}
	}
		
	
	public void OnCloseFriendlyMatch()
	{
		nMgrCSN = -1;
		goFriendlyMatch.SetActive(false);
	}
#endregion
	
	// 웹 메시지 처리 (스타일리시 웹)
	public void SubscribeWebMessage()
	{		
		Debug.LogWarning("SubscribeWebMessage");
		WebProxy.onMessageFromWeb += this.OnMessageFromWeb;
	}
	
	public void UnscribeWebMessage()
	{
		Debug.LogWarning("UnscribeWebMessage");
		WebProxy.onMessageFromWeb -= this.OnMessageFromWeb;
	}
	
	private void OnMessageFromWeb(string message)
	{
		// Only messages carrying this prefix are meant for the friends UI. The JSON payload
		// follows the prefix.
		string prefix = "#friendsUi#";
		
		// "#"으로 시작하지 않으면 이 곳으로 온 메시지로 판단하지 않는다.
		if(!message.StartsWith(prefix))
			return;
			
		string jsonText = message.Substring(prefix.Length);
		var dict = MiniJSON.Json.Deserialize(jsonText) as Dictionary<string, object>;
		// "{" 로 시작하지 않으면 딕셔너리 데이터로 판단하지 않는다.
		if (dict == null)
			return;
			
		// 탭 내용이 없으면 실행하려는게 아니다.
		object tab = null;
		if(!dict.TryGetValue("tab", out tab))
			return;

		// 탭 내용이 지원하는 자료가 아니면 메시지 이벤트 처리는 끝낸다.
		// 내용 확인
		string sTabName = tab as string;
		// Index 0 is empty and the loop below starts at 1, so an empty tab name never selects a
		// panel.
		string[] arrText = new string[] { string.Empty, "invite", "standby", "list", "requested" };
		
		// Reuses an open friend management popup or creates one. This happens before the tab name
		// is checked.
		Friend_Controller friend_Controller = FindObjectOfType(typeof(Friend_Controller)) as Friend_Controller;
		if(friend_Controller == null)
		{
			var prefab = Resources.Load("Prefabs/FriendManagementPopup");
			var go = Instantiate(prefab) as GameObject;
			friend_Controller = go.GetComponent<Friend_Controller>();
		}
		
		for(int i = 1; i < arrText.Length; ++i)
		{
			if(arrText[i] == sTabName)
			{
				// Tells the popup which tab panel to show, passing the matching name.
				friend_Controller.SendMessage("SetActivePanel", sTabName);
				break;
			}
		}
	}
	
	
	// 들어온 초대알림이 있으면 카운트를 처리 (스타일리시 웹)
	private void UpdateInviteCount()
	{
		if (Singleton<UserManager>.UniqueInstance.ReceiveInviteFriends.Count == 0)
		{
			labelInGameInvitedCount.gameObject.SetActive(false);
			spriteInGameInvitedCountBack.gameObject.SetActive(false);
			return;
		}
		
		labelInGameInvitedCount.text = Singleton<UserManager>.UniqueInstance.ReceiveInviteFriends.Count + "";
		
		// 카운트가 10명 이상 이면 배경이 넓어진다.
		if (Singleton<UserManager>.UniqueInstance.ReceiveInviteFriends.Count >= 10)
		{
			spriteInGameInvitedCountBack.spriteName = "count2_bg";
		}
		else
		{
			spriteInGameInvitedCountBack.spriteName = "count1_bg";
		}
		
		labelInGameInvitedCount.gameObject.SetActive(true);
		spriteInGameInvitedCountBack.gameObject.SetActive(true);
	}
	
	public void StartAddFriend(bool fInit)
	{
		// Rows live under the scene object named Grid_Facebook.
		Transform friendGrid = GameObject.Find("Grid_Facebook").transform;
		
		if (fInit == true)
		{
			for (int i = 0; i < friendGrid.childCount; ++i)
			{
				// Destroy is deferred until the end of the frame, so DetachChildren is also needed
				// to make childCount drop to zero right away for the paging below.
				Object.DestroyObject(friendGrid.GetChild(i).gameObject);
			}
			
			friendGrid.DetachChildren();
		}
		
		List<FriendInfo> lInfo = Singleton<UserManager>.UniqueInstance.Friends;
		
		if (lInfo.Count == 0)
		{
			Debug.Log ("[FriendInfoMgr::StartAddFriend] No have Friends ");
			return;
		}
		
		int iChildCount = friendGrid.childCount;
		// Adds at most one page past the rows that already exist. For example, with 70 friends and
		// 30 rows, iMaxCount = min(70, 60) = 60, so indexes 30 to 59 are added.
		int iMaxCount = Mathf.Min(lInfo.Count, iChildCount + COUNT_PER_PAGE);
		
		// When more rows are coming, the bar is moved off 1.0, the value OnChangeScrollMain waits
		// for.
		if (scrollMainFriend.scrollValue == 1.0f
			&& iChildCount < iMaxCount)
			scrollMainFriend.scrollValue = 0.9f;
		
		for (int i = iChildCount; i < iMaxCount; ++i)
		{
			AddFriend(lInfo[i], i, "Grid_Facebook", 0);
		}
		
		// Lays the new rows out in the grid and keeps the panel inside its content bounds.
		friendGrid.GetComponent<UIGrid>().Reposition();
		
		if (FacebookDraggablePanel != null)
		{
			FacebookDraggablePanel.RestrictWithinBounds(true);
		}
	}
	
	public void FriendlyMatchAddFriend(bool fInit)
	{
		List<FriendInfo> lInfo = Singleton<UserManager>.UniqueInstance.Friends;
		
		if (lInfo.Count == 0)
		{
			F1Logger.Logger.Log(" No have Friends ");
			return;
		}
		
		// The panel creates its items itself. The callback reads Friends[index] each time an item
		// is bound, so it always shows the current list.
		customDragPanelFriendlyMatch.Init(lInfo.Count, delegate(UIListItem item, int index)
		{
			FriendInfoSetting fInfoSetting = item.Target.GetComponent<FriendInfoSetting>();
			if (fInfoSetting != null)
			{
				// Create type 1 marks a friendly-match row. FriendInfoSetting.UpdateData then uses
				// the row's cooldown state to decide whether to refresh the stars.
				fInfoSetting.SetFriendInfo(Singleton<UserManager>.UniqueInstance.Friends[index], 1);
			}			
		});
	}
	
	public void AddFriend(FriendInfo fInfo, int index, string strGrid, int createType)
	{		
		if(fInfo == null)
		{
			F1Logger.Logger.LogError("fInfo is null");
			return;
		}
			
		GameObject child						= (GameObject)(Object)Instantiate(Resources.Load("Prefabs/Facebook_Friend"));
		// The parent grid is found by its GameObject name on each call.
		child.transform.parent					= GameObject.Find(strGrid).transform;
		child.transform.localScale				= new Vector3( 1.0f, 1.0f, 1.0f );
		child.transform.localPosition			= Vector3.zero;
		// The index is zero-padded to three digits, so 7 becomes Facebook_Friend007, which keeps
		// names in index order.
		child.name								= "Facebook_Friend" + index.ToString("D3");
		
		FriendInfoSetting fInfoSetting			= child.GetComponent<FriendInfoSetting>();
		
		if (fInfoSetting == null)
		{
			F1Logger.Logger.LogError("fInfoSetting is null");
			return;
		}
		
		fInfoSetting.SetFriendInfo(fInfo, createType);
	}
	
	public void SelectFriendInfo(long iIndex)
	{
		// Stores the CSN only if it matches a known friend. An unknown CSN leaves the previous
		// selection in place.
		FriendInfo fInfo = Singleton<UserManager>.UniqueInstance.FindFriend((int)iIndex);
		
		if (fInfo != null)
		{
			nMgrCSN = iIndex;
		}
	}
	
	public void SendFriendInfo()
	{
		long nCSN = nMgrCSN;
		
		// A match is allowed while the free remaining matches plus the ticket items add up to more
		// than zero.
		if (Singleton<UserManager>.UniqueInstance.GetRemainingFriendlyMatchCount() + Singleton<UserManager>.UniqueInstance.inventoryManager.GetItemCount(ItemCode.E_CODE.FRIENDLY_MATCH_TICKET) <= 0)
		{
			// 횟수 초과 메시지
			Util.AddMessageBox(Singleton<StringTable>.UniqueInstance.GetString(50050004), MessageBox.TYPE.OK, null, null, null);
			return;
		}

		FriendInfo fInfo = Singleton<UserManager>.UniqueInstance.FindFriend((int)nCSN);
		
		if (fInfo == null)
		{
			F1Logger.Logger.LogWarning("FriendInfoMgr :: friend info is NULL!");
			return;
		}
		
		long iCool = fInfo.m_nFriendlyMatchCool;
		
		// The cooldown end time is converted and compared with server time in UTC. A stored
		// cooldown of 0 means there is no cooldown at all.
		System.DateTime dtCool = Util.ToCSharpTime(iCool);
		System.DateTime dtNow = ServerTimer.Now;
		dtNow = dtNow.ToUniversalTime();
		
		System.TimeSpan tsCool = dtCool - dtNow;
		
		// 쿨타임 검사
		if (fInfo.m_nFriendlyMatchCool != 0 && tsCool.TotalSeconds > 0)
		{
			Util.AddMessageBox("Friendly Match Cooltime!", MessageBox.TYPE.OK, null, null, null);
			return;
		}
		
		// 현재 선택한 정보를 알려준다.
		F1Logger.Logger.Log(string.Format("FRIENDLY MATCH LOG ------------------------------------------------------- FRIEND CSN = {0}", fInfo.m_nCSN));
		nSelectedCSN = fInfo.m_nCSN;
		
		FriendlyMatchRoot friendlyMatchRoot = GameObject.Find("Panel_Root").GetComponent<FriendlyMatchRoot>();
		// The request packet carries the friend's CSN and the modify time of the friendly-match
		// center info, each written with Encode4.
		OutPacket packet						= new OutPacket(Protocol.ECLIENTINTER.CI_RequestFriendlyMatch);
		packet.Encode4(fInfo.m_nCSN);
		packet.Encode4(friendlyMatchRoot.centerInfo.modifyButton.iModifyTime);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(packet, Protocol.EINTERCLIENT.NUM_IC);
		// Keeps the requested friend's Facebook ID after the request has been sent.
		sFacebookID								= fInfo.m_strFacebookID;
	}
	
	private void FBCallback(FBResult result)
	{
	}
	
	public void OnMoveRight()
	{
		Debug.Log("onmoveright");
		int iCount = gridDownFriend.transform.childCount;
		
		// 일단 6명을 넘지 않는다면 return
		if (iCount <= 6)
		{
			Debug.Log(string.Format("FriendCount:{0}", iCount));
			return;
		}
		
		// 정보가 하나하나 늘어난다고 가정하고 처리
		float fMaxPositionX = 0.0f;
		
		if (iCount > 6)
		{
			// Rightmost clip offset. For example, 10 rows give (10 - 6) * 87 = 348.
			fMaxPositionX = (iCount - 6) * 87;
		}
		
		// 최대치까지 움직였다면
		if (FacebookSliderPanel.clipRange.x >= fMaxPositionX)
		{
			Debug.Log(string.Format("FacebookSliderPanel.clipRange.x:{0}, MaxPositionX:{1}", FacebookSliderPanel.clipRange.x, fMaxPositionX));
			return;
		}
		
		// 움직이지 않았는데 움직이려 하면 움직이지 않고, 한도에 도달하면 움직이지 않는다.
		FacebookDraggablePanel.Scroll(-0.15f);
	}

	public void OnMoveRightEnd()
	{
		Debug.Log("onmoverightend");
		// Scrolls by a full step to the right end.
		FacebookDraggablePanel.Scroll(-1.0f);
	}
	
	public void OnMoveLeft()
	{
		Debug.Log("onmoveleft");
		// 정보가 하나하나 늘어난다고 가정하고 처리
		int iCount = gridDownFriend.transform.childCount;
		
		// 일단 6명을 넘지 않는다면 return
		if (iCount <= 6)
		{
			Debug.Log(string.Format("FriendCount:{0}", iCount));
			return;
		}
		
		// 정보가 하나하나 늘어난다고 가정하고 처리
		float fMaxPositionX = 0.0f;
		
		if (iCount > 6)
		{
			fMaxPositionX = (iCount - 6) * 87;
		}
		
		// 최초 상위 위치라면
		if (FacebookSliderPanel.clipRange.x <= 0.0f)
		{
			Debug.Log(string.Format("FacebookSliderPanel.clipRange.x:{0}, MaxPositionX:{1}", FacebookSliderPanel.clipRange.x, fMaxPositionX));
			return;
		}
		
		// 움직이지 않았는데 움직이려 하면 움직이지 않고, 한도에 도달하면 움직이지 않는다.
		FacebookDraggablePanel.Scroll(0.15f);
	}

	public void OnMoveLeftEnd()
	{
		Debug.Log("onmoveleftend");
		// Scrolls by a full step to the left end.
		FacebookDraggablePanel.Scroll(1.0f);
	}
	
	public void OnUpdateFriendUI(int nCSN)
	{
		// Refreshes only the first row whose CSN matches, using fresh data from UserManager.
		for(int i=0; i<gridDownFriend.transform.childCount; ++i)
		{
			Transform child = gridDownFriend.transform.GetChild(i);
			if(child != null)
			{
				FriendInfoSetting friendInfo = child.GetComponent<FriendInfoSetting>();
				if(friendInfo != null && friendInfo.fInfo.m_nCSN == nCSN)
				{
					friendInfo.fInfo = Singleton<UserManager>.UniqueInstance.FindFriend(nCSN);
					friendInfo.UpdateData();
					break;
				}
			}
		}
	}
}
