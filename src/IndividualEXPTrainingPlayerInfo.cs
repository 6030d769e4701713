/*
 * Player card in the EXP training screen. InitializeEXPPlayer must run first: it stores the
 * PlayerInfo that the click handlers read, fills the role, name, three level bars and status, and
 * locks the select button for expired, injured or locked players. Selecting a player with contract
 * days left records its serial in the logic and opens the training list. The injury button reports
 * a healthy player, offers the shop when no treatment pack is owned, or opens the treatment popup.
 */
using UnityEngine;
using System;
using Protocol;

public class IndividualEXPTrainingPlayerInfo : MonoBehaviour
{
	[SerializeField]
	private UILabel labelPosition;

	[SerializeField]
	private UIRole role;

	[SerializeField]
	private UILabel labelName;

	[SerializeField]
	private IndividualEXPTrainingLevel[] PlayerData;

	[SerializeField]
	private IndividualEXPTrainingStatus cardStatus;

	[SerializeField]
	private UIImageButton imgBtnSelect;
	[SerializeField]
	private UILabel labelSelect;
	[SerializeField]
	private UISprite spriteLock;

	private Training_IndividualEXPTraining expTraining;
	private IndividualEXPTrainingLogic logic;
	private PlayerInfo pInfo;

	void Start()
	{
		expTraining = (Training_IndividualEXPTraining)FindObjectOfType(typeof(Training_IndividualEXPTraining));
		logic = FindObjectOfType(typeof(IndividualEXPTrainingLogic)) as IndividualEXPTrainingLogic;
	}

	void Update()
	{

	}

	public void OnOpenEXPTrainingList()
	{
		if (expTraining != null && logic != null)
		{
			// Contract days are checked again at click time, not only when the card was built.
			if (pInfo.GetRemainContractDay() > 0)
			{
				logic.SetEXPPlayerSrl(pInfo.nPlayerSrl);
				expTraining.OnOpenSelectEXPTrainingList();
			}
			else
			{
				Util.AddMessageBox("Contract Time Over!", MessageBox.TYPE.OK);
			}
		}
	}

	public void OnClickInjury()
	{
		if (pInfo.InjuryDays <= 0)
		{
			// 이미 완치된 선수입니다.			
			Util.AddMessageBox(30118, MessageBox.TYPE.OK);
		}
		else
		{
			if (Singleton<UserManager>.UniqueInstance.inventoryManager.GetItemCount(ItemCode.E_CODE.TREATMENT_PACK) == 0)
			{
				// 치료 보급품이 없습니다. 상점페이지로 이동하시겠습니까?
				Util.AddMessageBoxWithImg(30119, "treatmentpack", MessageBox.TYPE.OK_CANCEL, OnGotoShopPage);
			}
			else
			{
				GameObject CardTreatmentPopup = Instantiate(Resources.Load("Prefabs/TreatmentPackUsePopup")) as GameObject;
				CardTreatmentPopup.GetComponent<TreatmentPackUsePopup>().SetData(pInfo.nPlayerSrl, null);
			}
		}
	}

	void OnGotoShopPage()
	{
		// Going to the shop is refused while the Match scene is loaded.
		bool inMatchScene = Application.loadedLevelName == "Match";
		if (inMatchScene == true)
		{
			return;
		}

		ShopManager.UniqueInstance.eSelectTab = ShopUIController.E_TAB_TYPE_DETAIL.RECOVERY;
		UtilObject.UniqueInstance.CheckChangeInformation("Shop");
	}

	public void InitializeEXPPlayer(PlayerInfo _pInfo)
	{
		pInfo = _pInfo;
		role.Set(pInfo.Position);

		Util.ShortenLabelText(labelName, _pInfo.caConstAttr.sLastName, "...");
		labelName.SendMessage("SetTooltipData", _pInfo.GetFullName(), SendMessageOptions.DontRequireReceiver);

		// Exactly three entries are read, so PlayerData needs at least three elements.
		for (int i = 0; i < 3; ++i)
		{
			PlayerData[i].SetData(_pInfo);
		}

		cardStatus.SetStatus(_pInfo);

		// Any one of an expired contract, an injury or a lock blocks selection and shows the lock
		// sprite with a two-line red and white tooltip.
		if (pInfo.GetRemainContractDay() <= 0 || pInfo.InjuryDays > 0 || pInfo.ePlayerLock != PlayerInfo.E_LOCK_TYPE.NONE)
		{
			imgBtnSelect.isEnabled = false;
			imgBtnSelect.UpdateImage();
			spriteLock.gameObject.SetActive(true);

			string tooltipMsg = "[ff0000]" + StringTable.Get(124001700) + "\n[ffffff]" + StringTable.Get(124001701);
			labelSelect.SendMessage("SetTooltipData", tooltipMsg, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			// Selectable players lose the tooltip component entirely.
			Destroy(labelSelect.GetComponent<TooltipColumn>());
		}
	}

	/// <summary>
	/// One level bar; levelType is both the index into Level and the ESCORE_CATEGORY cast, and it
	/// is added to a base string ID to get the caption.
	/// </summary>
	[System.Serializable]
	public class IndividualEXPTrainingLevel
	{
		public UILabel labelLv;
		public UISprite curProgress;
		public int levelType;

		public void SetData(PlayerInfo info)
		{
			labelLv.text = info.Level[levelType].ToString();
			// The percentage is divided by 100 to get the sprite's 0–1 fill, e.g. 45 gives 0.45.
			curProgress.fillAmount = info.GetExpPercent((Constant.ESCORE_CATEGORY)levelType) / 100.0f;

			string str = Singleton<StringTable>.UniqueInstance.GetString((91000125 + levelType)) + info.Level[levelType];
			labelLv.SendMessage("SetTooltipColumnData", str, SendMessageOptions.DontRequireReceiver);
			labelLv.SendMessage("SetTooltipData", info.GetExpToString((Constant.ESCORE_CATEGORY)levelType), SendMessageOptions.DontRequireReceiver);
		}
	}
}
