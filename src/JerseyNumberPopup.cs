/*
 * Lets the player pick a new two-digit jersey number for one team player on two rolling digit
 * wheels, for a fixed point cost. SetData loads the current number into the wheels. Each wheel
 * move updates its digit and re-checks the combined number. Change asks for confirmation before
 * sending CI_ChangeJerseyNumber, and the response handler registered in Start closes the popup on
 * success.
 */
using System;
using UnityEngine;

public class JerseyNumberPopup : MonoBehaviour
{
	// 변수 및 컴포넌트
	#region Being

	[SerializeField] private RollingObject_UI_Controller	rollingController10 = null;
	[SerializeField] private RollingObject_UI_Controller	rollingController1 = null;
	[SerializeField] private UILabel						labelName = null;
	[SerializeField] private UILabel						labelState = null;
	[SerializeField] private UISprite						spritePointIcon = null;
	[SerializeField] private UIImageButton					buttonChange = null;

	private long			nPlayerSrl = 0;
	private Action<long>	onUpdatePlayerAction;

	/// <summary>
	/// These are the digits on the tens and ones wheels; the number sent is number10 * 10 +
	/// number1.
	/// </summary>
	private int				number10 = 0;
	private int				number1 = 0;

	#endregion Being	

	// 함수 - public
	#region public

	private void		Start()
	{
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(Protocol.EINTERCLIENT.IC_ChangeJerseyNumber, OnChangeJerseyNumber);
	}

	public void			SetData(long _nPlayerSrl, Action<long> _onUpdatePlayerAction)
	{
		nPlayerSrl = _nPlayerSrl;
		onUpdatePlayerAction = _onUpdatePlayerAction;

		// Both wheels and digits return to zero before the current number is replayed, which keeps
		// wheel positions and stored digits in step.
		number10 = 0;
		number1 = 0;
		rollingController10.Reset();
		rollingController1.Reset();

		PlayerInfo playerInfo = Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl(_nPlayerSrl);
		labelName.text = Util.GetPlayerFullName(playerInfo.nPlayerID);
		// The wheel rolls up once per step, e.g. jersey 27 rolls the tens wheel twice and the ones
		// wheel seven times.
		for (int i = 0; i < (playerInfo.nJerseyNumber / 10); ++i)
		{
			OnClickMoveItem10(RollingObject_UI_Controller.E_DIRECTION.RIGHT_UP);
		}
		for (int i = 0; i < (playerInfo.nJerseyNumber % 10); ++i)
		{
			OnClickMoveItem1(RollingObject_UI_Controller.E_DIRECTION.RIGHT_UP);
		}

		UpdateState();
	}

	#endregion public

	// 함수 - protected
	#region protected

	private void		OnClickMoveItem10(RollingObject_UI_Controller.E_DIRECTION _eDirection)
	{
		rollingController10.Rolling(_eDirection, false);

		if (_eDirection == RollingObject_UI_Controller.E_DIRECTION.RIGHT_UP)
			number10 = Util.CircleIndex(number10 + 1, 0, 9);
		else if (_eDirection == RollingObject_UI_Controller.E_DIRECTION.LEFT_DOWN)
			number10 = Util.CircleIndex(number10 - 1, 0, 9);

		UpdateState();
	}

	private void		OnClickMoveItem1(RollingObject_UI_Controller.E_DIRECTION _eDirection)
	{
		rollingController1.Rolling(_eDirection, false);

		if (_eDirection == RollingObject_UI_Controller.E_DIRECTION.RIGHT_UP)
			number1 = Util.CircleIndex(number1 + 1, 0, 9);
		else if (_eDirection == RollingObject_UI_Controller.E_DIRECTION.LEFT_DOWN)
			number1 = Util.CircleIndex(number1 - 1, 0, 9);

		UpdateState();
	}

	private void		UpdateState()
	{
		// Team-level validity decides whether Change is enabled, and the button label and point
		// icon are greyed to match.
		if (Singleton<UserManager>.UniqueInstance.TeamInfo.IsValidJerseyNumber(number10 * 10 + number1))
		{
			labelState.stringId = 10502;

			buttonChange.isEnabled = true;
			buttonChange.transform.GetComponentInChildren<UILabel>().color = FontManager.FontColor.white;
			buttonChange.transform.GetComponentInChildren<UILabel>().effectStyle = UILabel.Effect.Shadow;

			if (spritePointIcon != null)
			{
				Util.SetSpriteColor(spritePointIcon.gameObject, FontManager.FontColor.white);
			}
		}
		else
		{
			labelState.stringId = 10503;

			buttonChange.isEnabled = false;
			buttonChange.transform.GetComponentInChildren<UILabel>().color = FontManager.FontColor.deepGray;
			buttonChange.transform.GetComponentInChildren<UILabel>().effectStyle = UILabel.Effect.None;

			if (spritePointIcon != null)
			{
				Util.SetSpriteColor(spritePointIcon.gameObject, Color.gray);
			}
		}
	}

	private void		OnClickOk()
	{
		OnClickChange();
	}

	private void		OnClickChange()
	{
		if (buttonChange.isEnabled)
		{
			// The confirm box shows a cost of 1000 points and runs ChangeJerseyNumber only on OK.
			Util.AddCostMessageBox(10504, null, 0, 1000, MessageBox.TYPE.OK_CANCEL, ChangeJerseyNumber, null);
		}
	}
	private void		OnGotoShopPage()
	{
		Singleton<ShopManager>.UniqueInstance.eSelectTab = ShopUIController.E_TAB_TYPE_DETAIL.MONEY;
		UtilObject.UniqueInstance.CheckChangeInformation("Shop");
	}

	private void		ChangeJerseyNumber()
	{
		// Points are checked again after confirmation; a shortfall offers the money tab of the
		// shop instead.
		if (Singleton<UserManager>.UniqueInstance.UserInfo.Point < 1000)
		{
			Util.AddMessageBoxWithImg(4, "point6", MessageBox.TYPE.OK_CANCEL, OnGotoShopPage, null);
			return;
		}
		if (onUpdatePlayerAction != null)
			Singleton<PacketHandler>.UniqueInstance.OnUpdatePlayerAction += onUpdatePlayerAction;

		NetworkModule.OutPacket oPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_ChangeJerseyNumber);
		// Sends the 8-byte player serial, then the new number as 4 bytes.
		oPacket.Encode8(nPlayerSrl);
		oPacket.Encode4(number10 * 10 + number1);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket, Protocol.EINTERCLIENT.NUM_IC);
	}

	private void		OnChangeJerseyNumber(NetworkModule.InPacket iPacket)
	{
		ErrorCode.E_TYPE eResult = (ErrorCode.E_TYPE)iPacket.Decode4();
		// ITEM_ERROR_CODE_BEGIN is treated as success and closes the popup; any other code is
		// shown in a message box.
		if (eResult == ErrorCode.E_TYPE.ITEM_ERROR_CODE_BEGIN)
		{
			Destroy(gameObject);
		}
		else
		{
			Util.AddMessageBox(eResult);
		}
	}

	#endregion protected
}
