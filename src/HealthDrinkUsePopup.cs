/*
 * Lets the player choose how many health-pack items to use on one team player, and previews the
 * stamina that would result. SetData loads the player, starts a countdown refresh every second and
 * sets the count to one. The arrow handlers change the count and recompute the target stamina, and
 * Update eases the preview slider toward that target. Use sends CI_UseItem after an inventory
 * check, and the inventory callback registered in OnEnable closes the popup once a use succeeds.
 */
using System;
using UnityEngine;

public class HealthDrinkUsePopup : MonoBehaviour
{
	// 변수 및 컴포넌트
	#region Being

	private PlayerInfo	playerInfo = null;
	private long		nPlayerSrl = -1;
	private Action<long>	onUpdatePlayerAction;

	/// <summary>
	/// nDrinkCount is the chosen number of items, nMaxDrink is the fewest items that reach 100
	/// stamina, and nRecoveryStamina is the resulting stamina percent, capped at 100.
	/// </summary>
	private int		nDrinkCount = 0;
	private int		nMaxDrink = 0;
	private int		nRecoveryStamina = 0;

	private float 	fGaugeMin = 0;
	private float 	fGaugeMax = 1f;

	[SerializeField] private	UISlider		sliderRecoveryTime		= null;
	[SerializeField] private	UILabel			labelRecoveryTime		= null;
	[SerializeField] private	UILabel			labelTimeDesc			= null;
	[SerializeField] private	UILabel			labelBonusDesc			= null;

	[SerializeField] private	UISlider		sliderCurStamina		= null;
	[SerializeField] private	UILabel			labelCurStamina			= null;

	[SerializeField] private	UISlider		sliderRecoveryStamina	= null;
	[SerializeField] private	UILabel			labelRecoveryStamina	= null;
	[SerializeField] private	GameObject		objectGaugeEffect		= null;


	[SerializeField] private	UILabel			labelDrinkCount			= null;
	[SerializeField] private	UILabel			labelCurCount			= null;

	[SerializeField] private	UIImageButton	imageButtonLeft			= null;
	[SerializeField] private	UIImageButton	imageButtonRight		= null;

	[SerializeField] private	UIImageButton	imageButtonUse			= null;

	#endregion Being	

	// 함수 - public
	#region public

	private void		Start()
	{
		if (labelTimeDesc != null)
		{
			int nBaseRecoveryTime = 180;
			int nFaclityRecoveryRate = Singleton<UserManager>.UniqueInstance.TeamInfo.GetEffectValueSumFromFacility(Constant.FACILITY_EFFECT.FACILITY_EFFECT_STAMINA_RECOVERY_ADD_PERCENT);
			// Integer math lowers the base value by the facility percentage, e.g. a 20 percent
			// bonus gives 180 - 180*20/100 = 144.
			nBaseRecoveryTime -= nBaseRecoveryTime * nFaclityRecoveryRate / 100;
			labelTimeDesc.text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(10206), nBaseRecoveryTime);

			int nDrinkBonus = 35;

			int nGuildSkillCatalogID = 10207;
			labelBonusDesc.text = string.Format(StringTable.Get(nGuildSkillCatalogID), nDrinkBonus);
		}
	}

	private void		OnEnable()
	{
		Singleton<UserManager>.UniqueInstance.inventoryManager.AddUseDelegate(ItemCode.E_CODE.HEALTH_PACK, OnUseItem);
	}

	private void		OnDisable()
	{
		Singleton<UserManager>.UniqueInstance.inventoryManager.DeleteUseDelegate(ItemCode.E_CODE.HEALTH_PACK, OnUseItem);
	}

	private void		Update()
	{
		float fValue = sliderRecoveryStamina.sliderValue;
		float fTarget = nRecoveryStamina / 100f;
		if (fValue != fTarget)
		{
			// Each frame moves six times deltaTime of the remaining gap; the clamp between the
			// current value and the target stops a long frame from overshooting.
			sliderRecoveryStamina.sliderValue = Mathf.Clamp(fValue + (fTarget - fValue) * Time.deltaTime * 6f,
			                                                Mathf.Min(fValue, fTarget),
			                                                Mathf.Max(fValue, fTarget));
		}
		// The effect shows only while the preview lies strictly inside its range: more than 0.01
		// above the stamina set in SetData and 0.01 below full.
		objectGaugeEffect.SetActive(sliderRecoveryStamina.sliderValue > fGaugeMin + 0.01f &&
		                            sliderRecoveryStamina.sliderValue < fGaugeMax - 0.01f);
	}

	public void			SetData(long _nPlayerSrl, Action<long> _onUpdatePlayerAction)
	{
		F1Logger.Logger.Log(string.Format("[HealthDrinkUsePopup::SetData] StaminaUpdateTime[{0}]",
		                                  Singleton<UserManager>.UniqueInstance.UserInfo.StaminaUpdateTime));

		nPlayerSrl = _nPlayerSrl;
		onUpdatePlayerAction = _onUpdatePlayerAction;

		playerInfo = Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl(nPlayerSrl);
		if (playerInfo != null)
		{
			// Cancelling first stops a repeated SetData from stacking several one-second refresh
			// loops.
			CancelInvoke("UpdateRecoveryTime");
			InvokeRepeating("UpdateRecoveryTime", 0, 1.0f);
			SetCurStamina();

			// Fewest items to fill stamina, each worth 35: at 40 stamina, (100-40)/35 = 1.71
			// rounds up to 2, giving previews of 75 and then 100 (110 clamped).
			nMaxDrink = Mathf.CeilToInt((100f - playerInfo.nStamina) / 35.0f);

			nDrinkCount = 1;
			nRecoveryStamina = Mathf.Clamp(playerInfo.nStamina + nDrinkCount * 35, 0, 100);

			sliderRecoveryStamina.sliderValue = nRecoveryStamina / 100.0f;
			fGaugeMin = playerInfo.nStamina / 100.0f;
			UpdateUI();

			labelCurCount.text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(10103),
			                                   Singleton<UserManager>.UniqueInstance.inventoryManager.GetItemCount(ItemCode.E_CODE.HEALTH_PACK));
		}
	}

	#endregion public
	// 함수 - protected
	#region protected

	private void		UpdateRecoveryTime()
	{
		// Counts down to three hours after the last stamina update, and the slider fills with
		// elapsed time: 1h30m left gives (3-1.5)/3 = 0.5.
		DateTime endTime = Singleton<UserManager>.UniqueInstance.UserInfo.StaminaUpdateTime.AddHours(3);
		TimeSpan offset = endTime - ServerTimer.Now;
		labelRecoveryTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", offset.Hours, offset.Minutes, offset.Seconds);
		sliderRecoveryTime.sliderValue = (3.0f - (float)offset.TotalHours) / 3.0f;
	}

	private void		SetCurStamina()
	{
		sliderCurStamina.sliderValue = playerInfo.nStamina / 100.0f;
		labelCurStamina.text = string.Format("{0}%", playerInfo.nStamina);
	}

	private void		UpdateUI()
	{
		// Decrease and Use need at least one item, and increase stops at nMaxDrink.
		imageButtonLeft.isEnabled = (nDrinkCount > 0);
		imageButtonRight.isEnabled = (nDrinkCount < nMaxDrink);
		imageButtonUse.isEnabled = (nDrinkCount > 0);

		labelRecoveryStamina.text = string.Format("{0}%", nRecoveryStamina);
		labelDrinkCount.text = nDrinkCount.ToString();
	}

	private void		OnClickButton(int _nDelta)
	{
		nDrinkCount = nDrinkCount + _nDelta;
		// The clamp keeps the count within 0..nMaxDrink whatever delta the button sends.
		nDrinkCount = Mathf.Clamp(nDrinkCount, 0, nMaxDrink);
		nRecoveryStamina = Mathf.Clamp(playerInfo.nStamina + nDrinkCount * 35, 0, 100);

		UpdateUI();
	}

	private void		OnClickOk()
	{
		OnClickUse();
	}

	private void		OnClickUse()
	{
		if (imageButtonUse.isEnabled)
		{
			// Stock is checked at click time; a shortfall offers the recovery tab of the shop
			// instead of sending.
			if (Singleton<UserManager>.UniqueInstance.inventoryManager.GetItemCount(ItemCode.E_CODE.HEALTH_PACK) < nDrinkCount)
			{
				Util.AddMessageBoxWithImg(10205, "Health_Drink", MessageBox.TYPE.OK_CANCEL, OnGotoShopPage, null);
				return;
			}

			if (nDrinkCount > 0)
			{
				// The caller's callback joins the packet handler's player-update event before the
				// request goes out.
				if (onUpdatePlayerAction != null)
					Singleton<PacketHandler>.UniqueInstance.OnUpdatePlayerAction += onUpdatePlayerAction;

				NetworkModule.OutPacket oPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_UseItem);
				// The fields go out as a fixed 4-byte value, the 8-byte player serial and the
				// count widened to 8 bytes.
				oPacket.Encode4(50000);
				oPacket.Encode8(nPlayerSrl);
				oPacket.Encode8(nDrinkCount);
				MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket, Protocol.EINTERCLIENT.NUM_IC);
			}
		}
	}

	private void		OnGotoShopPage()
	{
		Singleton<ShopManager>.UniqueInstance.eSelectTab = 
		ShopUIController.E_TAB_TYPE_DETAIL.RECOVERY;
		UtilObject.UniqueInstance.CheckChangeInformation("Shop");
	}

	private void		OnUseItem(bool isSuccess)
	{
		// A failed use leaves the popup open. On success the UI root is asked to refresh stamina
		// (no receiver required) before the popup is destroyed.
		if (isSuccess == false)
			return;

		NGUITools.GetRoot(gameObject).BroadcastMessage("UpdateUIStamina", SendMessageOptions.DontRequireReceiver);
		Util.UpdateUI();
		Destroy(gameObject);
	}

	#endregion protected
}
