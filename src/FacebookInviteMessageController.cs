/*
 * Opens the friend management popup prefab when this object is clicked.
 */
using Facebook;
using MiniJSON;
using UnityEngine;

public class FacebookInviteMessageController : MonoBehaviour {
	void OnClick () 
	{
		GameObject obj = Instantiate(Resources.Load("Prefabs/FriendManagementPopup")) as GameObject;
	}
}
