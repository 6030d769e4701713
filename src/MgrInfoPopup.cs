/*
 * Drives a popup that shows another manager's profile in tabs, along with the friend actions
 * offered for that manager. Initialize caches the manager's CSN from OtherManager and runs
 * CheckFriendMode to choose buttons and tabs, then resets the overview, squad list, formation and
 * tour views. Tab switches arrive as strings through OnCheckMessage, which turns on the matching
 * panel and highlights its button; bPvPTab decides whether Schedule may open. The invite, gift and
 * request handlers check UserManager's lists and daily counts before sending a packet or opening a
 * popup.
 */
using System;
using UnityEngine;

public class MgrInfoPopup : MonoBehaviour
{
	public GameObject goOverView;

	public GameObject goSquad;

	public GameObject goFacility;

	public GameObject goSchedule;

	public GameObject goTA;

	public GameObject goTour;

	public GameObject goAddFriend;

	public GameObject goGift;

	public GameObject goAskFriend;

	public GameObject goFriendlyMatch;

	public HorizontalLayout layout;

	public UIImageButton imgBtnOverView;

	public UIImageButton imgBtnSquad;

	public UIImageButton imgBtnFacility;

	public UIImageButton imgBtnSchedule;

	public UIImageButton imgBtnTA;

	public UIImageButton imgBtnTour;

	public GameObject goPlayerList;

	public MgrInfo_UI_Controller mgrUIController;

	public MgrInfoSquadFormation mgrSquadFormation;

	public MgrInfoSquadSelectManager mgrInfoSquadTab;

	/// <summary>
	/// CSN of the manager being shown. Initialize caches it, and the invite, gift, request and
	/// friendly-match handlers read it.
	/// </summary>
	private int nOtherCSN;

	/// <summary>
	/// True when the shown manager is the local user or a friend. OnCheckMessage opens Schedule
	/// only while this is true.
	/// </summary>
	private bool bPvPTab = true;

	public GameObject objectInviteAlarmPopup;

	public UILabel labelInvitedName;

	/// <summary>
	/// Friend record found by the last gift or request handler. It stays null when the shown
	/// manager is not in the friend list.
	/// </summary>
	public FriendInfo pFriendInfo;

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// CheckFriendMode runs first so that buttons and tab layout match the manager before the views
	/// refresh. mgrUIController.Reset also sends "OverView" to the object named ManagerInfoPopup,
	/// which returns the popup to its first tab.
	/// </summary>
	public void Initialize()
	{
		this.nOtherCSN = Singleton<OtherManager>.UniqueInstance.nCSN;
		this.CheckFriendMode(this.nOtherCSN);
		this.goOverView.SendMessage("SetMgrInfoUser", this.nOtherCSN);
		this.mgrUIController.Reset();
		this.mgrSquadFormation.Reset();
		this.goTour.GetComponent<MgrInfoTour>().RefreshList();
	}

	/// <summary>
	/// Clearing the schedule flag makes the next Schedule open reload its data. The popup then
	/// shows overview, squad and player list, selects the player sub-tab, and hides itself last.
	/// </summary>
	public void ResetTab()
	{
		this.goSchedule.GetComponent<MgrInfoSchedule>().ResetSchedule();
		this.goOverView.SetActive(true);
		this.goSquad.SetActive(true);
		this.goPlayerList.SetActive(true);
		this.mgrInfoSquadTab.OnPlayerPress();
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Null or inactive buttons are skipped, so a hidden Schedule button is left alone. A selected
	/// button uses one sprite for every state and a white label. An unselected button gets a hover
	/// sprite and a gray label. The button must have a UILabel child, or the [0] index throws.
	/// </summary>
	private void SetTopMenuButtonImage(bool isOn, ref UIImageButton ImageButton)
	{
		if ((UnityEngine.Object)ImageButton == (UnityEngine.Object)null)
		{
			return;
		}
		if (ImageButton.gameObject.activeSelf)
		{
			if (isOn)
			{
				ImageButton.normalSprite = "manager tap1_r";
				ImageButton.hoverSprite = "manager tap1_r";
				ImageButton.pressedSprite = "manager tap1_r";
				ImageButton.GetComponentsInChildren<UILabel>()[0].color = new Vector4(1f, 1f, 1f, 1f);
			}
			else
			{
				ImageButton.normalSprite = "manager tap1_c";
				ImageButton.hoverSprite = "manager tap1_c over";
				ImageButton.pressedSprite = "manager tap1_r";
				ImageButton.GetComponentsInChildren<UILabel>()[0].color = new Vector4(0.8509f, 0.8588f, 0.8705f, 1f);
			}
			ImageButton.UpdateImage();
		}
	}

	/// <summary>
	/// Each block handles one tab: a message naming a different tab hides that panel and dims its
	/// button. "OverView" leaves overview and squad on but turns the player list off. "Squad" turns
	/// overview off and turns squad and the player list on. An unknown string hides every panel and
	/// leaves the player list as it was.
	/// </summary>
	public void OnCheckMessage(string strMessage)
	{
		if (strMessage != "OverView")
		{
			this.goOverView.SetActive(false);
			this.SetTopMenuButtonImage(false, ref this.imgBtnOverView);
		}
		else if (strMessage == "OverView")
		{
			this.goOverView.SetActive(true);
			this.goSquad.SetActive(true);
			this.goPlayerList.SetActive(false);
			this.SetTopMenuButtonImage(true, ref this.imgBtnOverView);
		}
		if (strMessage != "Squad")
		{
			if (strMessage == "OverView")
			{
				this.goSquad.SetActive(true);
			}
			else
			{
				this.goSquad.SetActive(false);
			}
			this.SetTopMenuButtonImage(false, ref this.imgBtnSquad);
		}
		else if (strMessage == "Squad")
		{
			this.goSquad.SetActive(true);
			this.goPlayerList.SetActive(true);
			this.SetTopMenuButtonImage(true, ref this.imgBtnSquad);
		}
		if (strMessage != "Facility")
		{
			this.goFacility.SetActive(false);
			this.SetTopMenuButtonImage(false, ref this.imgBtnFacility);
		}
		else if (strMessage == "Facility")
		{
			this.goFacility.SetActive(true);
			this.SetTopMenuButtonImage(true, ref this.imgBtnFacility);
		}
		// If the message is "Schedule" while bPvPTab is false, neither branch matches, so the
		// schedule panel keeps its state while the other panels close.
		if (strMessage != "Schedule")
		{
			this.goSchedule.SetActive(false);
			this.SetTopMenuButtonImage(false, ref this.imgBtnSchedule);
		}
		else if (strMessage == "Schedule" && this.bPvPTab)
		{
			this.goSchedule.SetActive(true);
			this.SetTopMenuButtonImage(true, ref this.imgBtnSchedule);
			// MgrInfoSchedule loads its data only on the first open after ResetSchedule.
			this.goSchedule.SendMessage("Initialize");
		}
		if (strMessage != "TA")
		{
			this.goTA.SetActive(false);
			this.SetTopMenuButtonImage(false, ref this.imgBtnTA);
		}
		else if (strMessage == "TA")
		{
			this.goTA.SetActive(true);
			this.SetTopMenuButtonImage(true, ref this.imgBtnTA);
		}
		if (strMessage != "Tour")
		{
			this.goTour.SetActive(false);
			this.SetTopMenuButtonImage(false, ref this.imgBtnTour);
		}
		else if (strMessage == "Tour")
		{
			this.goTour.SetActive(true);
			this.SetTopMenuButtonImage(true, ref this.imgBtnTour);
		}
	}

	public void OnInviteFriendAlarmPopup(string szName)
	{
		this.objectInviteAlarmPopup.SetActive(true);
		// The name is wrapped in NGUI colour markup, where [-] ends the colour.
		this.labelInvitedName.text = "You invited [FFFF00]" + szName + "[-].";
	}

	public void OnInviteFriendAlarmPopupClose()
	{
		this.objectInviteAlarmPopup.SetActive(false);
	}

	/// <summary>
	/// Three cases set the buttons and tab layout: the manager is a friend, is the local user, or
	/// is neither.
	/// </summary>
	public void CheckFriendMode(int nFriendCSN)
	{
		if (Singleton<UserManager>.UniqueInstance.FindMyFriendList(nFriendCSN))
		{
			DateTime now = ServerTimer.Now;
			FriendInfo friendInfo = Singleton<UserManager>.UniqueInstance.FindFriend(nFriendCSN);
			this.goAddFriend.SetActive(false);
			this.goGift.SetActive(true);
			this.goAskFriend.SetActive(true);
			// Gift is enabled only once the send-gift cooldown is no longer ahead of
			// ServerTimer.Now.
			if (friendInfo.m_sendGiftCoolDateTime > now)
			{
				UIImageButton giftButton = this.goGift.GetComponent<UIImageButton>();
				giftButton.isEnabled = false;
			}
			else
			{
				UIImageButton giftButton = this.goGift.GetComponent<UIImageButton>();
				giftButton.isEnabled = true;
			}
			// Ask stays disabled while either the request cooldown or the friend's own send-gift
			// cooldown is still ahead.
			if (friendInfo.m_requestItemCoolDateTime > now || friendInfo.m_friendSendGiftCoolDateTime > now)
			{
				UIImageButton askButton = this.goAskFriend.GetComponent<UIImageButton>();
				askButton.isEnabled = false;
			}
			else
			{
				UIImageButton askButton = this.goAskFriend.GetComponent<UIImageButton>();
				askButton.isEnabled = true;
			}
			this.goFriendlyMatch.SetActive(Util.IsEnableFriendlyMatchInTeammanaged());
			this.bPvPTab = true;
			this.imgBtnSchedule.gameObject.SetActive(true);
			// With Schedule shown, TA and Tour sit at x 59 and 182. The stranger case hides
			// Schedule and moves each of them 123 to the left, to -64 and 59.
			this.imgBtnTA.transform.localPosition = new Vector3(59f, 247f, 0f);
			this.imgBtnTour.transform.localPosition = new Vector3(182f, 247f, 0f);
			this.layout.Reposition();
			// Copies the displayed team stat from the loaded profile into the cached friend
			// record. It then asks Social_UI, if present, to redraw that friend;
			// DontRequireReceiver avoids an error when nothing handles the message.
			FriendInfo friendInfo2 = Singleton<UserManager>.UniqueInstance.FindFriend(nFriendCSN);
			OtherManagerInfo otherInfo = Singleton<OtherManager>.UniqueInstance.GetOtherInfo();
			UserInfo userInfo = otherInfo.UserInfo;
			friendInfo2.TeamStatForDisplay = userInfo.TeamStatForDisplay;
			GameObject socialUI = GameObject.Find("Social_UI");
			if (socialUI != null)
			{
				socialUI.SendMessage("OnUpdateFriendUI", nFriendCSN, SendMessageOptions.DontRequireReceiver);
			}
		}
		else if (Singleton<UserManager>.UniqueInstance.UserInfo.CSN == nFriendCSN)
		{
			this.goAddFriend.SetActive(false);
			this.goGift.SetActive(false);
			this.goAskFriend.SetActive(false);
			this.goFriendlyMatch.SetActive(false);
			this.bPvPTab = true;
			this.imgBtnSchedule.gameObject.SetActive(true);
			this.imgBtnTA.transform.localPosition = new Vector3(59f, 247f, 0f);
			this.imgBtnTour.transform.localPosition = new Vector3(182f, 247f, 0f);
		}
		else
		{
			// The loop does not stop at a match; any matching sent invite hides the add-friend
			// button.
			bool bAlreadyInvited = false;
			for (int i = 0; i < Singleton<UserManager>.UniqueInstance.SendInviteFriends.Count; i++)
			{
				if (Singleton<UserManager>.UniqueInstance.SendInviteFriends[i].m_nCSN == nFriendCSN)
				{
					bAlreadyInvited = true;
				}
			}
			if (!bAlreadyInvited)
			{
				this.goAddFriend.SetActive(true);
			}
			else
			{
				this.goAddFriend.SetActive(false);
			}
			this.goGift.SetActive(false);
			this.goAskFriend.SetActive(false);
			this.goFriendlyMatch.SetActive(false);
			this.bPvPTab = false;
			this.imgBtnSchedule.gameObject.SetActive(false);
			this.imgBtnTA.transform.localPosition = new Vector3(-64f, 247f, 0f);
			this.imgBtnTour.transform.localPosition = new Vector3(59f, 247f, 0f);
		}
	}

	/// <summary>
	/// Returns without sending when the shown manager is the local user, is already a friend, or
	/// already has an invite pending in either direction. Otherwise it sends one packet that
	/// carries the CSN as four bytes.
	/// </summary>
	public void OnSendInGameFriendInvite()
	{
		if (this.nOtherCSN == Singleton<UserManager>.UniqueInstance.UserInfo.CSN)
		{
			return;
		}
		for (int i = 0; i < Singleton<UserManager>.UniqueInstance.Friends.Count; i++)
		{
			if (Singleton<UserManager>.UniqueInstance.Friends[i].m_nCSN == this.nOtherCSN)
			{
				return;
			}
		}
		if (Singleton<UserManager>.UniqueInstance.SendInviteFriends != null)
		{
			for (int j = 0; j < Singleton<UserManager>.UniqueInstance.SendInviteFriends.Count; j++)
			{
				if (Singleton<UserManager>.UniqueInstance.SendInviteFriends[j].m_nCSN == this.nOtherCSN)
				{
					return;
				}
			}
		}
		if (Singleton<UserManager>.UniqueInstance.ReceiveInviteFriends != null)
		{
			for (int k = 0; k < Singleton<UserManager>.UniqueInstance.ReceiveInviteFriends.Count; k++)
			{
				if (Singleton<UserManager>.UniqueInstance.ReceiveInviteFriends[k].m_nCSN == this.nOtherCSN)
				{
					return;
				}
			}
		}
		NetworkModule.OutPacket outPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_InviteInGameFriendRequest);
		outPacket.Encode4(this.nOtherCSN);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket, Protocol.EINTERCLIENT.NUM_IC);
	}

	public void OnOpenSendGiftPopup()
	{
		// The daily gift count lives in m_nArg1. At 30 or more, a message box is shown instead of
		// the popup. A missing record allows the gift.
		FreeData freeData = Singleton<UserManager>.UniqueInstance.freeDataManager.GetFreeData(FreeData.E_ID.GIVE_GIFT_COUNT_PER_DAY);
		if (freeData != null && freeData.m_nArg1 >= 30)
		{
			Util.AddMessageBox(210006, MessageBox.TYPE.OK, null, null, null);
			return;
		}
		// The popup is built only for a manager found in the friend list.
		this.pFriendInfo = Singleton<UserManager>.UniqueInstance.FindFriend(this.nOtherCSN);
		if (this.pFriendInfo == null)
		{
			return;
		}
		GameObject giftPopup = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/SendGiftPopup")) as GameObject;
		Gift_Controller giftController = giftPopup.GetComponent<Gift_Controller>();
		giftController.SetData(E_GIFT_POPUP_TYPE.SEND_GIFT, this.pFriendInfo);
	}

	public void OnOpenRequestItemPopup()
	{
		// Same limit check for item requests, using its own daily counter and message.
		FreeData freeData = Singleton<UserManager>.UniqueInstance.freeDataManager.GetFreeData(FreeData.E_ID.SEND_REQUEST_COUNT_PER_DAY);
		if (freeData != null && freeData.m_nArg1 >= 30)
		{
			Util.AddMessageBox(210007, MessageBox.TYPE.OK, null, null, null);
			return;
		}
		this.pFriendInfo = Singleton<UserManager>.UniqueInstance.FindFriend(this.nOtherCSN);
		if (this.pFriendInfo == null)
		{
			return;
		}
		// Reuses the gift popup prefab; SetData switches it to request mode.
		GameObject giftPopup = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/SendGiftPopup")) as GameObject;
		Gift_Controller giftController = giftPopup.GetComponent<Gift_Controller>();
		giftController.SetData(E_GIFT_POPUP_TYPE.REQUEST_ITEM, this.pFriendInfo);
	}

	/// <summary>
	/// Hands the shown CSN to the first FriendInfoMgr found in the scene, sends its friend info and
	/// closes its friendly-match view. Nothing happens if no FriendInfoMgr exists.
	/// </summary>
	private void OnClickFriendlyMatch()
	{
		FriendInfoMgr friendInfoMgr = UnityEngine.Object.FindObjectOfType(typeof(FriendInfoMgr)) as FriendInfoMgr;
		if (friendInfoMgr != null)
		{
			friendInfoMgr.nMgrCSN = this.nOtherCSN;
			friendInfoMgr.SendFriendInfo();
			friendInfoMgr.OnCloseFriendlyMatch();
		}
	}
}
