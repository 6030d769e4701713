/*
 * Pages friends into a grid, ten at a time, with a skip row always first. InsertFriend sorts every
 * friend, putting available friends before those on cooldown, and builds the rows for the next
 * page. Scrolling to the bottom loads the page after that. PvEFriendPlayerReposition then reorders
 * all built rows the same way through the grid. Picking a row opens the change-player panel; its
 * OK and the skip button report through _FriendSelectAction as a friend number and player serial,
 * with 0 and 0 meaning no friend.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MoTourFriendStarPlayerGrid : MonoBehaviour {
	public delegate void Action(int _friendId, long _playerId);

	private const int COUNT_PER_PAGE = 10;

	[SerializeField] private GameObject _friendPrefab;
	[SerializeField] private UIScrollBar scrollFriend;

	[SerializeField] private MoTourChangePlayer _changePlayerUi;
	[SerializeField] private float _buildDelayTime;
	[SerializeField] private MoTourFriendSkip _skipButton;
	[SerializeField] private F1CustomSortGrid _grid;

	private List<GameObject> lGameObject  = new List<GameObject>();
	private DateTime dtLastUpdate;
	private DateTime dtListStart;	// the clock every page of the list splits the friends by
	public Action _FriendSelectAction;
	
	private MoTourFriend _Friend;

	void Start()
	{
		dtLastUpdate = ServerTimer.Now;
		scrollFriend.onChange += OnChangeScroll;
	}

	public void _ResetFriendList() {

		// 스킵 버튼을 제외한 모든 자식을 제거한다.
		_skipButton.transform.parent = null;	// MoTourFriendSkip은 정렬되지 않도록 예외를 추가한다.
		_skipButton.transform.ResetLocal();
		_grid.RemoveChild();		// 리스트의 모든 자식을 제거.	
		dtListStart = ServerTimer.Now;
		// 스킵 버튼을 다시 추가한다.
		_skipButton.transform.parent = transform;
		_skipButton.transform.localScale = Vector3.one;
		_skipButton.transform.localPosition = Vector3.zero;
		_skipButton.Reset();
	}


	private void OnChangeScroll(UIScrollBar _sb)
	{
		// Loads the next page when the bar reaches the bottom, at most once per half second.
		if(_sb.scrollValue == 1)
		{
			if( (ServerTimer.Now - dtLastUpdate).TotalSeconds > 0.5)
			{
				dtLastUpdate = ServerTimer.Now;
				InsertFriend();
			}
		}
	}

	public void InsertFriend()	// 스크롤바를 이용해 리스트를 업데이트 한다.
	{
		_changePlayerUi.gameObject.SetActive(false);
		_Friend = null;

		// The skip row is a child too, so with the skip row and ten rows present startPos is 10.
		int startPos = transform.childCount -1;					// 배치해야될 리스트의 시점 설정

		// With 25 friends and startPos 10 this gives 20, so rows 10 to 19 are added; with 0
		// friends nothing is added.
		int maxCount = Mathf.Min(Singleton<UserManager>.UniqueInstance.Friends.Count, startPos + COUNT_PER_PAGE);
		
		if(scrollFriend.scrollValue == 1.0f &&	// 스크롤이 내려가있고,						
		   startPos < maxCount)					// 다음배치에 추가할 닉네임이 존재할경우,
		{
			scrollFriend.scrollValue = 0.9f;	// 강제로 90%의 위치로 변경시켜 다음배치에 쓰여질 닉네임목록을 미리 보여줌.

			ListItemClipping litTarget = gameObject.GetComponent<ListItemClipping>();
			if(litTarget != null)
				litTarget.Refresh();
		}

		List<FriendInfo> friends = Singleton<UserManager>.UniqueInstance.Friends;
		List<FriendInfo> lstCanFriend = new List<FriendInfo>();
		List<FriendInfo> lstCantFriend = new List<FriendInfo>();

		// 호출 가능한 친구와 보이기만하는 친구들 Divide
		for(int i=0; i<friends.Count;++i)
		{
			// Splits against dtListStart rather than the current time, so a cooldown ending
			// between pages does not shift earlier indices.
			DateTime now = dtListStart.ToUniversalTime();
			DateTime tgFrieind = Util.ToCSharpTime(friends[i].m_nPVEFriendPlayerCool); 
			TimeSpan residual = tgFrieind - now;
			
			// A friend whose non-zero cooldown ran when the list opened is ordered with those shown
			// but not chosen, on every page alike.
			if(friends[i].m_nPVEFriendPlayerCool != 0 && residual.TotalSeconds > 0)
				lstCantFriend.Add(friends[i]);
			else
				lstCanFriend.Add(friends[i]);
		}

		List<FriendInfo> lstSort = new List<FriendInfo>();

		// Available friends by star player stats, highest first; those on cooldown follow, soonest
		// ready first; ties by club number, so every page sorts the same order.
		lstCanFriend.Sort((first, second) => { int c = first.m_starPlayer.m_nStats.CompareTo(second.m_starPlayer.m_nStats) * -1; return c != 0 ? c : first.m_nCSN.CompareTo(second.m_nCSN); });
		lstSort.AddRange(lstCanFriend);

		lstCantFriend.Sort((mine, other) => { 
			 DateTime dtLhs = Util.ToCSharpTime(mine.m_nPVEFriendPlayerCool);
			 DateTime dtRhs = Util.ToCSharpTime(other.m_nPVEFriendPlayerCool);
			 DateTime now = ServerTimer.Now.ToUniversalTime();

			
			 TimeSpan residualLhs = dtLhs - now;
			 TimeSpan residualRhs = dtRhs - now;
			
			 int c = residualLhs.TotalSeconds.CompareTo(residualRhs.TotalSeconds);
			 return c != 0 ? c : mine.m_nCSN.CompareTo(other.m_nCSN);
			});

		lstSort.AddRange(lstCantFriend);
		// Indices run over the full sorted list, so each page continues where the previous one
		// stopped.
		for (int i = startPos; i < maxCount; ++i) {

			FriendInfo info = lstSort[i];
			if (info == null) {
				continue;
			}
			
			AddStarPlayer(i, info);
		}
		PvEFriendPlayerReposition();
	}

	// 친구들에게 우선순위를 부여함.
	private void PvEFriendPlayerReposition()
	{
		List<GameObject> lstCanAugment = new List<GameObject>();
		List<GameObject> lstCantAugment= new List<GameObject>();

		lGameObject.Clear();
		
		for (int i = 0; i < transform.childCount; i++)
		{
			// Rows are found by their four-digit names, e.g. 0007; looking up 0 to childCount-1
			// covers every row, since rows are named by index and the skip row adds one child.
			string tgName = i.ToString("D4");
			Transform c = transform.FindChild(tgName);
			if(null != c)
			{
				Transform tr = c.transform;
				
				if(tr.gameObject.name == "_Skip")
					continue;

				lGameObject.Add(tr.gameObject);
			}
		}
		
		for(int i = 0; i < lGameObject.Count; ++i)
		{
			// Unlike InsertFriend, this split uses the current time, so rows whose cooldown has
			// ended move into the available group.
			DateTime now = ServerTimer.Now.ToUniversalTime();
			MoTourFriend tmTarget = lGameObject[i].GetComponent<MoTourFriend>();
			DateTime tgFrieind = Util.ToCSharpTime(tmTarget.pveFriendCooltime); 
			TimeSpan residual = tgFrieind - now;
			
			if(tmTarget.pveFriendCooltime != 0 && residual.TotalSeconds > 0)
				lstCantAugment.Add(lGameObject[i]);
			else
				lstCanAugment.Add(lGameObject[i]);
		}

		lstCanAugment.Sort((first, second) => { return first.GetComponent<MoTourFriend>().starPlayerInfo.m_nStats.CompareTo(second.GetComponent<MoTourFriend>().starPlayerInfo.m_nStats)* -1; });
		lstCantAugment.Sort((first, second) => { return first.GetComponent<MoTourFriend>().pveFriendCooltime.CompareTo(second.GetComponent<MoTourFriend>().pveFriendCooltime); });
		
		// The grid advances childList and childId on each call, so call order sets display order:
		// skip row, then available rows, then cooldown rows.
		int childList = 0;
		int childId = 0;
		{
			Transform pos = _skipButton.transform;
			_grid.RepositionGameObject(ref childList, ref childId, ref pos);
		}
		
		for (int i = 0; i < lstCanAugment.Count; i++) {
			Transform pos = lstCanAugment[i].transform;
			_grid.RepositionGameObject(ref childList, ref childId, ref pos);
		}
		
		for (int i = 0; i < lstCantAugment.Count; i++) {
			Transform pos = lstCantAugment[i].transform;
			_grid.RepositionGameObject(ref childList, ref childId, ref pos);
		}
	}
	
	private void AddStarPlayer(int ListIndex, FriendInfo info) {
		if (info == null) {
			return;
		}

		// Rows are named by their index in the sorted list so PvEFriendPlayerReposition can find
		// them.
		GameObject row = Instantiate(_friendPrefab) as GameObject;
		row.transform.parent = transform;
		row.transform.localScale = Vector3.one;
		row.transform.localPosition = Vector3.zero;
		row.name = ListIndex.ToString("D4");
		
		MoTourFriend instance = row.GetComponent<MoTourFriend>();
		if (instance == null) {
			return;
		}
		instance.SetFriendInfo(info, _OnSelectFriend);
	}
	
	private void _OnSelectFriend(MoTourFriend friend) {
		_Friend = friend;
		_changePlayerUi.Activate(friend.starPlayerInfo);
		// Pauses the chosen row's timer while the panel is open; cancel resumes it.
		friend.SendMessage("Pause", SendMessageOptions.DontRequireReceiver);
	}
	
	public void _OnChangePlayer(long _playerSerial) {
		if (_FriendSelectAction == null) {
			return;
		}
		if (_Friend == null) {
			// 0 and 0 report that no friend was chosen.
			_FriendSelectAction(0, 0);
		} else {
			_FriendSelectAction(_Friend.friendCsn, _playerSerial);
		}
	}

	private void _OnSkipChangePlayer() {
		// Skipping reports 0 and 0, like an OK with no friend chosen.
		_FriendSelectAction(0, 0);
	}

	private void _OnCancleChangePlayer() {
		_Friend.SendMessage("Resume", SendMessageOptions.DontRequireReceiver);
	}

	void Awake() {
		// Connects the panel's OK and cancel and the skip button to this grid's handlers.
		_changePlayerUi.OkAction = _OnChangePlayer;
		_changePlayerUi.CancleAction = _OnCancleChangePlayer;
		_skipButton.clickCallback = _OnSkipChangePlayer;
	}
}
