using System;
using UnityEngine;

/// <summary>
/// Friend action buttons at the bottom of the manager-info popup, for the manager being viewed
/// (OtherManager.nCSN). A friend gets gift, ask-item and friendly-match; anyone else gets
/// add-friend until an invite has been sent; the player's own profile gets none. The packet
/// handlers refresh the shown buttons through the static UpdateUI calls.
/// </summary>
public class MoManagerInfoBottomButtons : MonoBehaviour
{
	public GameObject goAddFriend;
	public GameObject goGift;
	public GameObject goAskFriend;
	public GameObject goFriendlyMatch;

	static MoManagerInfoBottomButtons current = null;

	bool bInActive = false;

	void Awake()
	{
		current = this;
	}

	void OnDestroy()
	{
		if (current == this)
			current = null;
	}

	/// <summary>
	/// Called after a friend's info (cooldowns) changed.
	/// </summary>
	public static void UpdateUI()
	{
		Refresh();
	}

	/// <summary>
	/// Called after an invite was sent, so add-friend disappears for that manager.
	/// </summary>
	public static void UpdateUI_InviteResult()
	{
		Refresh();
	}

	static void Refresh()
	{
		if (current == null || !current.gameObject.activeInHierarchy || current.bInActive)
			return;

		int nCSN = Singleton<OtherManager>.UniqueInstance.nCSN;
		current.SetManagerInfoButtons(Singleton<UserManager>.UniqueInstance.FindMyFriendList(nCSN));
	}

	public void SetManagerInfoButtons(bool isFriend)
	{
		bInActive = false;
		int nCSN = Singleton<OtherManager>.UniqueInstance.nCSN;
		UserManager userMgr = Singleton<UserManager>.UniqueInstance;

		if (isFriend && userMgr.FindMyFriendList(nCSN))
		{
			DateTime now = ServerTimer.Now;
			FriendInfo friendInfo = userMgr.FindFriend(nCSN);

			goAddFriend.SetActive(false);
			goGift.SetActive(true);
			goAskFriend.SetActive(true);
			// Visible during the cooldowns but not pressable.
			goGift.GetComponent<UIImageButton>().isEnabled = !(friendInfo.m_sendGiftCoolDateTime > now);
			goAskFriend.GetComponent<UIImageButton>().isEnabled = !(friendInfo.m_requestItemCoolDateTime > now || friendInfo.m_friendSendGiftCoolDateTime > now);
			goFriendlyMatch.SetActive(Util.IsEnableFriendlyMatchInTeammanaged());
		}
		else
		{
			bool bAlreadyInvited = false;
			for (int i = 0; i < userMgr.SendInviteFriends.Count; i++)
			{
				if (userMgr.SendInviteFriends[i].m_nCSN == nCSN)
					bAlreadyInvited = true;
			}

			goAddFriend.SetActive(!bAlreadyInvited);
			goGift.SetActive(false);
			goAskFriend.SetActive(false);
			goFriendlyMatch.SetActive(false);
		}
	}

	/// <summary>
	/// The add-friend button: an in-game invite to the manager being viewed, unless that is the
	/// player, a friend, or someone with an invite pending either way (as MgrInfoPopup sends it).
	/// </summary>
	void OnClickAddFriend()
	{
		int nCSN = Singleton<OtherManager>.UniqueInstance.nCSN;
		UserManager userMgr = Singleton<UserManager>.UniqueInstance;
		if (nCSN == userMgr.UserInfo.CSN || userMgr.FindMyFriendList(nCSN))
			return;
		if (userMgr.SendInviteFriends.Exists(x => x.m_nCSN == nCSN) || userMgr.ReceiveInviteFriends.Exists(x => x.m_nCSN == nCSN))
			return;
		NetworkModule.OutPacket outPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_InviteInGameFriendRequest);
		outPacket.Encode4(nCSN);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket, Protocol.EINTERCLIENT.NUM_IC);
	}

	/// <summary>
	/// The gift and ask buttons open the friend gift popup for the friend being viewed, unless 30
	/// gifts (or requests) have gone out today, as the friend list's buttons check.
	/// </summary>
	void OnClickGift()
	{
		if (IsDayLimitReached(FreeData.E_ID.GIVE_GIFT_COUNT_PER_DAY, 160011))
			return;
		OpenGiftPopup(MoFriendGiftPopup.GiftPopupType.Gift);
	}

	void OnClickAskFriend()
	{
		if (IsDayLimitReached(FreeData.E_ID.SEND_REQUEST_COUNT_PER_DAY, 170042))
			return;
		OpenGiftPopup(MoFriendGiftPopup.GiftPopupType.Request);
	}

	static bool IsDayLimitReached(FreeData.E_ID eId, int nStringId)
	{
		FreeData freeData = Singleton<UserManager>.UniqueInstance.freeDataManager.GetFreeData(eId);
		if (freeData != null && freeData.m_nArg2 == ServerTimer.Now.Day && freeData.m_nArg1 >= 30)
		{
			Util.AddMessageBox(nStringId, MessageBox.TYPE.OK);
			return true;
		}
		return false;
	}

	void OpenGiftPopup(MoFriendGiftPopup.GiftPopupType type)
	{
		FriendInfo friendInfo = Singleton<UserManager>.UniqueInstance.FindFriend(Singleton<OtherManager>.UniqueInstance.nCSN);
		if (friendInfo == null)
			return;
		MoFriendGiftPopup.Create(transform).Show(type, friendInfo.m_strFacebookID, friendInfo.m_nCSN, friendInfo.StrManagerName);
	}

	/// <summary>
	/// The player's own profile: no friend actions.
	/// </summary>
	public void SetInActiveButtons()
	{
		bInActive = true;
		goAddFriend.SetActive(false);
		goGift.SetActive(false);
		goAskFriend.SetActive(false);
		goFriendlyMatch.SetActive(false);
	}
}
