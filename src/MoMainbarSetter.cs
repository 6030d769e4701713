/*
 * Top resource bar showing energy, cash, points and friend points, refreshed every frame by
 * UpdateUI. It also handles the Escape/back key. In the Main scene, with no back popup, loading
 * effect or web popup present and the main menu closed, the key asks whether to quit. Otherwise it
 * clicks the back button, which goes to Main. UpdateUI also compares the manager level with the
 * last stored one, shows up to five level-up popups and reports the level to the server.
 */
using UnityEngine;

public class MoMainbarSetter : MonoBehaviour
{
    public static MoMainbarSetter instance { get; internal set; }

	public EnergySetter energy;
    public UILabel cash;
    public UILabel friendPoint;
	public UILabel point;

	public UIEventListener backButtonListener;

	private bool bIsExitPopup;

	void Awake()
	{
		instance = this;
		// GoMain is static, so the back button works without a reference to this bar.
		backButtonListener.onClick = GoMain;
	}

	void Start()
	{
		UpdateUI();
		bIsExitPopup = false;
	}
	void Update()
	{
		//ANDROID_BACK_BUTTON
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			BackBtnPopup BackBtnPopup = FindObjectOfType<BackBtnPopup>();
			LoadingEffect LoadingEffect = FindObjectOfType(typeof(LoadingEffect)) as LoadingEffect;
			MoWebPopup WebPopup = FindObjectOfType(typeof(MoWebPopup)) as MoWebPopup;
			MoMainMenu MainMenu = FindObjectOfType(typeof(MoMainMenu)) as MoMainMenu;

			// Quitting is offered only on the Main scene with no overlay open; MainMenu is looked
			// up each time the key is pressed.
			if (BackBtnPopup == null && LoadingEffect == null && WebPopup == null &&
			    Application.loadedLevelName == "Main" && !MainMenu.goMain.activeSelf)
			{
				bIsExitPopup = true;
				// OnExit quits the application on confirm; OnCancel clears the flag.
				Util.AddMessageBox(260000, MessageBox.TYPE.OK_CANCEL, OnExit, OnCancel);
			}
			else
			{
				if (BackBtnPopup == null && LoadingEffect == null && WebPopup == null &&
				    backButtonListener != null && backButtonListener.onClick != null)
					backButtonListener.SendMessage("OnClick");
			}
		}

		// The bar is refreshed every frame, whether or not a key was pressed.
		UpdateUI();
	}
	public void OnExit()
	{
		Application.Quit();
	}

	public void OnCancel()
	{
		bIsExitPopup = false;
	}

	public void UpdateUI()
    {
		energy.Set(true);

		// Money Setter
		for (Constant.E_USERINFO_SETTER eType = Constant.E_USERINFO_SETTER.CASH; eType < Constant.E_USERINFO_SETTER.NUM; ++eType)
		{
			UpdateUIUserInfoSetter(eType, 0, false);
		}

        CheckManagerLevelUp();
	}

	private UILabel GetUserInfoSetterLabel(Constant.E_USERINFO_SETTER _eType)
	{
		switch (_eType)
		{
			case Constant.E_USERINFO_SETTER.CASH: return cash;
			case Constant.E_USERINFO_SETTER.POINT: return point;
			case Constant.E_USERINFO_SETTER.FRIEND_POINT: return friendPoint;
		}
		// A null result tells UpdateUIUserInfoSetter to skip that type.
		return null;
	}
	private int GetUserInfoSetterNewValue(Constant.E_USERINFO_SETTER _eType)
	{
		switch (_eType)
		{
			// Currency values are cast to int before formatting.
			case Constant.E_USERINFO_SETTER.CASH: return (int)Singleton<UserManager>.UniqueInstance.UserInfo.Cash;
			case Constant.E_USERINFO_SETTER.POINT: return (int)Singleton<UserManager>.UniqueInstance.UserInfo.Point;
			case Constant.E_USERINFO_SETTER.FRIEND_POINT: return (int)Singleton<UserManager>.UniqueInstance.UserInfo.FriendPoint;
			
			case Constant.E_USERINFO_SETTER.TREATMENT_PACK: 	return Singleton<UserManager>.UniqueInstance.inventoryManager.GetItemCount(ItemCode.E_CODE.TREATMENT_PACK);
			case Constant.E_USERINFO_SETTER.HEALTH_DRINK: 		return Singleton<UserManager>.UniqueInstance.inventoryManager.GetItemCount(ItemCode.E_CODE.HEALTH_PACK);
			case Constant.E_USERINFO_SETTER.SPORT_DRINK: 		return Singleton<UserManager>.UniqueInstance.inventoryManager.GetItemCount(ItemCode.E_CODE.CONDITION_DRINK);
		}
		// Unlisted types read as 0.
		return 0;
	}

    public void UpdateUIUserInfoSetter(Constant.E_USERINFO_SETTER _eType, int _nDelta, bool _fCheckLabel)
    {   
		UILabel label = GetUserInfoSetterLabel(_eType);
		// UI가 Active되어 있지 않거나 Label이 없으면 업데이트 할 필요가 없다.
		if (label == null || label.gameObject.activeInHierarchy == false)
			return;

		int nNewMoney = GetUserInfoSetterNewValue(_eType);
        // A nonzero delta also queues a floating change effect; the label always shows the current
        // total.
        if( _nDelta != 0 )
		    MonoSingleton<DeltaMoneyEffectManager>.UniqueInstance.AddDeltaMoney(_eType, _nDelta);

            label.text = Util.GetMobileCostLabelStringMK(nNewMoney);       
    }

	public static void GoMain(GameObject _go)
	{
		UtilObject.UniqueInstance.CheckChangeInformation("Main");
	}

	private void CheckManagerLevelUp()
	{
		bool fUpdateFreeData = false;

		// CheckLevelUp
		int nCurLevel = (int)Singleton<UserManager>.UniqueInstance.UserInfo.ManagerLevel;
		FreeData manager_level_free_data = Singleton<UserManager>.UniqueInstance.freeDataManager.GetFreeData(FreeData.E_ID.LAST_PLAY_MANAGER_LEVEL);

		// With no stored record, a new one is created and the current level is saved without
		// showing popups.
		if (manager_level_free_data == null)
		{
			manager_level_free_data = new FreeData();
			fUpdateFreeData = true;
		}
		else if (nCurLevel > manager_level_free_data.m_nArg1)
		{
			fUpdateFreeData = true;
			int nNotice = 0;
			// For example, stored 3 and current 10 shows popups for 10, 9, 8, 7 and 6, then stops;
			// levels 5 and 4 get none.
			for (int i = nCurLevel; i > manager_level_free_data.m_nArg1; --i)
			{
				nNotice++;
				MoManagerLevelUpPopupUI levelupui = MoFullMaskMultiPopup<MoManagerLevelUpPopupUI>.Create();
				if ( levelupui != null)
				{
					levelupui.GetComponent<ManagerLevelUpPopupUI>().SetLevel(i);
					levelupui.Show();
				}

				// 5개 이상이면 중단한다. 최대 5번까지만 팝업이 뜬다.
				if (nNotice >= 5)
					break;
			}
		}

		// The packet has no payload. The local record is updated at once, so the next frame's
		// check finds no level gap and shows no popups again.
		if (fUpdateFreeData)
		{
			NetworkModule.OutPacket pktUpdateLevelFreeData = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_UpdateManagerLevelFreeData);
			MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(pktUpdateLevelFreeData, Protocol.EINTERCLIENT.NUM_IC);

			// 임시로 UI에 Level을 넣어준다.
			manager_level_free_data.m_eFreeDataId = FreeData.E_ID.LAST_PLAY_MANAGER_LEVEL;
			manager_level_free_data.m_nArg1 = nCurLevel;
			Singleton<UserManager>.UniqueInstance.freeDataManager.UpdateFreeData(manager_level_free_data);
		}
	}
}
