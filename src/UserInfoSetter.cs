/*
 * Drives the top user-info panel: names, emblem, flag, level and experience, team score, energy
 * and six currency and item counters, all read from UserManager. UpdateUI refreshes all of them
 * and ends by checking for manager level-ups, which can spawn popups and send an update packet.
 * Counter labels animate changes through DeltaMoneyEffectManager by comparing the number shown
 * with the new value. The popup openers allow only one instance of each, and SetButtonFPTarget
 * lets other code re-run the friend button binding.
 */
using UnityEngine;
using F1Logger;
using NetworkModule;


public class UserInfoSetter : MonoBehaviour
{
	/// <summary>
	/// Indexed by the E_USERINFO_SETTER value, so the array order must match the enum from CASH to
	/// SPORT_DRINK.
	/// </summary>
	[SerializeField]
	UILabel[]				labelValueList;
	[SerializeField]
	UITexture				emblem;
	[SerializeField]
	EnergySetter			energy;
	[SerializeField]
	UILabel					level;
	[SerializeField]
	UISlider				exp;
	[SerializeField]
	UILabel					expPercent;
	[SerializeField]
	UILabel					userName;
	[SerializeField]
	UILabel					teamName;
	[SerializeField]
	UILabel					teamStat;
	[SerializeField]
	UILabel					userRank;

	// Facebook
	[SerializeField]
	UITexture				userPhoto;
	[SerializeField]
	FlagUi					textureFlag;

	[SerializeField]
	private UIButtonMessage buttonFP;
	[SerializeField]
	private GameObject		objectFriendManageOpen;
	[SerializeField]
	private GameObject		goChangeClubNamePrefab;
	[SerializeField]
	private GameObject		goChangeNationPrefab;
	[SerializeField]
	private GameObject		goDailyLoginPrefab;
	[SerializeField]
	private Transform		trChangeClubNameButton;

//.........................................................................................................
	void Start()
	{
		// This first pass has _fCheckLabel false and sets every counter without an effect. The
		// checking pass inside UpdateUI then finds equal values, so no effect plays at startup.
		for(Constant.E_USERINFO_SETTER eType = Constant.E_USERINFO_SETTER.CASH; eType <= Constant.E_USERINFO_SETTER.SPORT_DRINK; eType++)
		{
			UpdateUIUserInfoSetter(eType, 0, false);
		}
		UpdateUI();

		if(UtilObject.UniqueInstance.UseFacebook)
		{
			userPhoto.mainTexture = MonoSingleton<FacebookController>.UniqueInstance.UserTexture;
		}

		_SetButtonFPTarget();
	}
	//---------------------------------------------------------------------------------------------
	private void _SetButtonFPTarget()
	{
		// The panel is looked up by hierarchy path. If it is absent the button keeps its old
		// target, though this field is still overwritten with null.
		objectFriendManageOpen = GameObject.Find("Panel_AddFriend/Panel_AddFriend");
		if(objectFriendManageOpen != null)
		{
			buttonFP.target = objectFriendManageOpen;
		}
	}

	//---------------------------------------------------------------------------------------------
	private void CheckManagerLevelUp()
	{
		// Compares the current manager level with the last level stored in the
		// LAST_PLAY_MANAGER_LEVEL free data (m_nArg1).
		bool bUpdate = false;
		int nLv = (int)Singleton<UserManager>.UniqueInstance.UserInfo.ManagerLevel;
		FreeData data = Singleton<UserManager>.UniqueInstance.freeDataManager.GetFreeData(FreeData.E_ID.LAST_PLAY_MANAGER_LEVEL);
		// With no stored record the level is only saved, so a first run shows no popups.
		if(data == null)
		{
			data = new FreeData();
			bUpdate = true;
		}
		else
		{
			if(nLv > data.m_nArg1)
			{
				bUpdate = true;
				int nLevelUpPopupCount = 0;
				// One popup is created per level gained, starting from the highest: a stored 3 and
				// a current 10 give popups for 10, 9, 8, 7 and 6.
				for(int i=nLv; i>data.m_nArg1; i--)
				{
					nLevelUpPopupCount++;
					GameObject popup = Instantiate(Resources.Load("Prefabs/ManagerLevelUpPopup")) as GameObject;
					if (popup != null)
                        popup.GetComponent<ManagerLevelUpPopupUI>().SetLevel(i);

					// 매니저 레벨업 팝업 한번에 최대 5개까지만 보여주기
					if(nLevelUpPopupCount >= 5) break;
				}
			}
		}

		// Runs for a new record or a higher level, not when the level is equal or lower. The
		// packet has no payload, and the level is written to the local record.
		if(bUpdate)
		{

            OutPacket packet = new OutPacket(Protocol.ECLIENTINTER.CI_UpdateManagerLevelFreeData);
            MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(packet, Protocol.EINTERCLIENT.NUM_IC);

			data.m_eFreeDataId = FreeData.E_ID.LAST_PLAY_MANAGER_LEVEL;
			data.m_nArg1 = nLv;
			Singleton<UserManager>.UniqueInstance.freeDataManager.UpdateFreeData(data);
		}
	}

	//---------------------------------------------------------------------------------------------
	void OnLevelWasLoaded()
	{
		// After each scene load, the background of every camera in Camera.allCameras is set to
		// black.
		for(int i=0; i<Camera.allCameras.Length; i++)
		{
			Camera.allCameras[i].backgroundColor = Color.black;
		}
	}
//---------------------------------------------------------------------------------------------
	void Update()
	{
		// Holding Left Shift and pressing L loads the login scene; Left Shift with W loads the
		// match scene.
		if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.L)) 
		{
			Util.LoadLevel("login");
		}
		
		if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.W)) 
		{
			Util.LoadLevel("match");
		}

	}

	//Manager name box setting end position.
	private void SetClubChangeButtonPos()
	{
		// Sums the glyph widths of the team name from its dynamic font; characters that
		// GetCharacterInfo can't supply add nothing.
		int fontWidth = 0;
		for(int i=0; i< teamName.text.Length; ++i)
		{
			CharacterInfo charInfo;
			if(teamName.font.dynamicFont.GetCharacterInfo(teamName.text[i], out charInfo ,teamName.font.dynamicFontSize ,teamName.font.dynamicFontStyle) == true)
			{				
				fontWidth = fontWidth + (int)charInfo.width;			
			}
		}

		Vector3 buttonPos = Vector3.zero;
		// Example with lineWidth 100 (width 110): text 150 wide overflows by 40, giving x = 40 +
		// 10 + 10 = 60, while text 80 wide gives x = 80 + 10 = 90. The overflow term is capped at
		// width.
		int width = teamName.lineWidth + 10;
		if(fontWidth > width)
		{
			int tempSize = fontWidth - width;
			buttonPos.x = tempSize > width ? width : tempSize;
			buttonPos.x = buttonPos.x + 10;
		}
		else
		{
			buttonPos.x = fontWidth;
		}
		buttonPos.x = buttonPos.x + 10;
		// y follows the label's relative height; a relative height of 1 gives y 0.
		buttonPos.y = 10 - (teamName.relativeSize.y * 10);

		trChangeClubNameButton.localPosition = buttonPos;
	}


	//---------------------------------------------------------------------------------------------
	public void UpdateUI()
	{
		UserInfo userInfo = Singleton<UserManager>.UniqueInstance.GetUserInfo();
		userName.text = userInfo.StrManagerName;
		teamName.text = userInfo.StrTeamName;		
		SetClubChangeButtonPos();
		
		UpdateEmblem();

		textureFlag.id = userInfo.Nationality;
		textureFlag.gameObject.SetActive(true);

		level.text = userInfo.ManagerLevel.ToString();		

		float percent = userInfo.GetManagerExpPercent();
		// Exactly zero is written as 0%; other values keep one optional decimal, so 45.67 becomes
		// 45.7% and 45 becomes 45%.
		if(percent == 0)
		{
			expPercent.text = "0%";
		}
		else
		{
			expPercent.text = percent.ToString("0.#") + "%";
		}

		// Tooltips
		string str = Singleton<StringTable>.UniqueInstance.GetString(91000001) + level.text;
		level.SendMessage("SetTooltipColumnData", str, SendMessageOptions.DontRequireReceiver);
		level.SendMessage("SetTooltipData", userInfo.GetManagerExpToString(), SendMessageOptions.DontRequireReceiver);

		exp.sliderValue = userInfo.GetManagerExpPercentSlideValue();

		teamStat.text = Singleton<UserManager>.UniqueInstance.TeamInfo.GetTeamScore().ToString("N0");

		// energy card
		energy.Set(true);

		// Tooltips
		teamStat.SendMessage("SetTooltipData", teamStat.text, SendMessageOptions.DontRequireReceiver);

		for(Constant.E_USERINFO_SETTER eType = Constant.E_USERINFO_SETTER.CASH; eType <= Constant.E_USERINFO_SETTER.SPORT_DRINK; eType++)
		{
			UpdateUIUserInfoSetter(eType, 0, true);
		}

		// Called last, so any UpdateUI call can spawn level-up popups and send the level packet.
		CheckManagerLevelUp();
	}

	//---------------------------------------------------------------------------------------------
	private int GetUserInfoSetterNewValue(Constant.E_USERINFO_SETTER _eType)
	{
		// Cash, points and friend points are cast to int, the three item counters come from
		// inventory counts, and any other type yields 0.
		switch(_eType)
		{
		case Constant.E_USERINFO_SETTER.CASH:			return (int)(Singleton<UserManager>.UniqueInstance.UserInfo.Cash);
		case Constant.E_USERINFO_SETTER.POINT:			return (int)(Singleton<UserManager>.UniqueInstance.UserInfo.Point);
		case Constant.E_USERINFO_SETTER.FRIEND_POINT:	return (int)(Singleton<UserManager>.UniqueInstance.UserInfo.FriendPoint);
		case Constant.E_USERINFO_SETTER.TREATMENT_PACK:	return Singleton<UserManager>.UniqueInstance.inventoryManager.GetItemCount(ItemCode.E_CODE.TREATMENT_PACK);
		case Constant.E_USERINFO_SETTER.HEALTH_DRINK:	return Singleton<UserManager>.UniqueInstance.inventoryManager.GetItemCount(ItemCode.E_CODE.HEALTH_PACK);
		case Constant.E_USERINFO_SETTER.SPORT_DRINK:	return Singleton<UserManager>.UniqueInstance.inventoryManager.GetItemCount(ItemCode.E_CODE.CONDITION_DRINK);
		}

		return 0;
	}

	//---------------------------------------------------------------------------------------------
	public void UpdateUIUserInfoSetter(Constant.E_USERINFO_SETTER _eType, int _nDelta, bool _fCheckLabel)
	{
		// Null or inactive labels are skipped entirely, so their values are not refreshed and no
		// effect plays.
		UILabel label = labelValueList[(int)_eType];
		if( label == null || (label.gameObject.activeInHierarchy == false) )	return;

		int nCurValue = Util.GetOnlyNumber(label.text);
		int nNewValue = GetUserInfoSetterNewValue(_eType);

		// An explicit delta takes priority. Otherwise, when checking, the effect gets the
		// difference: a parsed value of 1200 shown and a new value of 1500 give +300.
		if(_nDelta != 0)
		{
			MonoSingleton<DeltaMoneyEffectManager>.UniqueInstance.AddDeltaMoney(_eType, _nDelta);
		}
		else if(_fCheckLabel && (nCurValue != nNewValue))
		{
			MonoSingleton<DeltaMoneyEffectManager>.UniqueInstance.AddDeltaMoney(_eType, nNewValue - nCurValue);
		}

		label.text = nNewValue.ToString("N0");

		// Tolltip
		label.transform.parent.SendMessage("SetTooltipData", label.text, SendMessageOptions.DontRequireReceiver);
	}

	//---------------------------------------------------------------------------------------------
	public void UpdateEmblem()
	{
		UserInfo userInfo = Singleton<UserManager>.UniqueInstance.GetUserInfo();		
		SmallEmblemUi.Build(emblem, userInfo.TeamEmblem);
	}
//.........................................................................................................
	private void OpenChangeClubNamePopup()
	{
		// Returns on a missing prefab or when an instance already exists in the scene, so at most
		// one popup is opened this way.
		if(goChangeClubNamePrefab == null)
		{
			Logger.LogWarning("UserInfoSetter.cs - OpenChangeClubNamePopup, Prefab is NULL!");
			return;
		}

		ChangeClubName popup = FindObjectOfType(typeof(ChangeClubName)) as ChangeClubName;
		if(popup != null) 
		{
			Logger.LogWarning("ChangeClubNamePopup is Duplicate!");
			return;
		}

		GameObject go = (GameObject)Instantiate(goChangeClubNamePrefab);
		// Parented under the object named Anchor, reset to unit scale and placed at z -100.
		go.transform.parent  = GameObject.Find ("Anchor").transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = new Vector3(0f, 0f, -100f);
	}

	private void OnChangeNationPopup()
	{
		if(goChangeNationPrefab == null)
		{
			Logger.LogWarning("UserInfoSetter.cs - OnChangeNationPopup, Prefab is NULL!");
			return;
		}

		ChangeNationalityPopup popup = FindObjectOfType(typeof(ChangeNationalityPopup)) as ChangeNationalityPopup;
		if(popup != null)
		{
			Logger.LogWarning("ChangeNationPopup is Duplicate!");
			return;
		}

		GameObject go = (GameObject)Instantiate(goChangeNationPrefab);
		go.transform.parent = GameObject.Find ("Anchor").transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = new Vector3(0f, 0f, -100f);
	}

	private void OnDailyLoginPopup()
	{
		if(goDailyLoginPrefab == null)
		{
			Logger.LogWarning("UserInfoSetter.cs - OnDailyLoginPopup prefab is NULL!");
			return;
		}

		DailyLoginPopup popup = FindObjectOfType(typeof(DailyLoginPopup)) as DailyLoginPopup;
		if(popup != null)
		{
			Logger.LogWarning("DailyLoginPopup is Duplicate!");
			return;
		}
		
		// Unlike the other two popups, this one is instantiated without a new parent or position.
		Instantiate(goDailyLoginPrefab);
	}
//.........................................................................................................
	public static void SetButtonFPTarget()
	{
		// Static entry point that re-runs the friend-button binding on the first UserInfoSetter
		// found, and does nothing if there is none.
		UserInfoSetter setter = GameObject.FindObjectOfType<UserInfoSetter>();
		if(setter == null)
		{
			return;
		}

		setter._SetButtonFPTarget();
	}
}
