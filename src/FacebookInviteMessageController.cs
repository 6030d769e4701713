using Facebook;
using MiniJSON;
using UnityEngine;
using F1Net;
using F1Util;

public class FacebookInviteMessageController : MonoBehaviour {
	/// <summary>
	/// Opens the friend management popup prefab on each click; the popup itself is not tracked
	/// here.
	/// </summary>
	void OnClick () 
	{
		GameObject obj = Instantiate(Resources.Load("Prefabs/FriendManagementPopup")) as GameObject;
	}
}
