/*
 * Opens the tour friend picker: Build passes the selection callback to the grid, clears the grid
 * and loads its first page.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MoTourFriendUi : MonoBehaviour {
	private const int COUNT_PER_PAGE = 10;

	[SerializeField]
	private MoTourFriendStarPlayerGrid _list;
	[SerializeField]
	private GameObject _friendPrefab;
	[SerializeField]
	private MoTourChangePlayer _changePlayerUi;
	[SerializeField]
	private float _buildDelayTime;
	[SerializeField]
	private MoTourFriendSkip _skipButton;
	[SerializeField]
	private GameObject _layout;

	private MoTourFriend _Friend;
	public void Build(MoTourFriendStarPlayerGrid.Action _onFriendSelect) {
		_list._FriendSelectAction = _onFriendSelect;
		_Create();
	}

	private void _Create() {
		_Friend = null;
		_list._ResetFriendList();
		List<FriendInfo> friends = Singleton<UserManager>.UniqueInstance.Friends;
		// With no friends the grid is hidden and an OK with serial 0 is sent through it at once,
		// so the callback still fires.
		if (friends.Count == 0) {
			_list.gameObject.SetActive(false);
			_list._OnChangePlayer(0);
			return;
		}
		_list.gameObject.SetActive(true);
		_list.InsertFriend();
	}
}
