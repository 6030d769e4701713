/*
 * Options popup. It edits sound volumes, notifications and language, shows the version and offers
 * logout and coupon redemption. Each control writes straight into the shared option manager. Save
 * sends the changes to the server when any exist. Closing without saving resets the options in
 * OnDisable, unless the app is quitting or the user is logging out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MoOptionPopup : MonoBehaviour
{
	[Serializable]
	public class SoundOption
	{
		public UISlider slider;

		public UISprite spriteOff;

		public UISprite spriteOn;

		public void UpdateSound(float fValue)
		{
			slider.sliderValue = fValue;
			// The off icon turns yellow only at exactly 0 and the on icon only at exactly 1.
			spriteOff.spriteName = ((!(fValue == 0f)) ? "sound_off" : "sound_off_yellow");
			spriteOn.spriteName = ((!(fValue == 1f)) ? "sound_on" : "sound_on_yellow");
		}
	}

	public SoundOption bgm;

	public SoundOption effectSound;

	public UITexture textureFlag;

	public UILabel labelContry;

	public UIImageButton btnOn;

	public UIImageButton btnOff;

	public UIImageButton btnTopClose;

	public GameObject dropdownListPrefab;

	public UILabel labelVersion;

	private MoDropDownList dropdownList;

	/// <summary>
	/// Set by Save so OnDisable keeps the edited options.
	/// </summary>
	private bool fChanged;

	private bool isLogout;

	private List<LanguageInfo> languageInfoList;

	private List<MoDropDownItem> dropdownItemList = new List<MoDropDownItem>();

	private bool isQuitting;

	private void Awake()
	{
		languageInfoList = Singleton<StringTable>.UniqueInstance.LanguageInfoList;
		isLogout = false;
	}

	private void Start()
	{
		labelVersion.text = OptionManager.ClientVersionString();
	}

	private void OnEnable()
	{
		// Stored volumes are integers 0 to 100; the slider uses 0 to 1. Example: 75 becomes 0.75.
		bgm.UpdateSound(GetOption(option.E_TYPE.BGM) * 0.01f);
		effectSound.UpdateSound(GetOption(option.E_TYPE.EFFECT_SOUND) * 0.01f);
		UpdateLauguage(GetOption(option.E_TYPE.LANGUAGE));
		UpdateNotificationBtn();
		fChanged = false;
	}

	private void OnApplicationQuit()
	{
		isQuitting = true;
	}

	private void OnDisable()
	{
		// Closing by Cancel or any other route undoes the live edits, because SetOption changed
		// the manager immediately.
		if (!isQuitting && !fChanged && !isLogout)
		{
			Singleton<UserManager>.UniqueInstance.optionManager.ResetOption();
		}
	}

	private int GetOption(option.E_TYPE _eType)
	{
		return Singleton<UserManager>.UniqueInstance.optionManager.GetOption(_eType);
	}

	private void SetOption(option.E_TYPE _eType, int _nValue)
	{
		Singleton<UserManager>.UniqueInstance.optionManager.SetOption(_eType, _nValue);
	}

	private void OnClickNotificationBtn()
	{
		if (GetOption(option.E_TYPE.NOTIFICATIONS) == 0)
		{
			SetOption(option.E_TYPE.NOTIFICATIONS, 1);
		}
		else
		{
			SetOption(option.E_TYPE.NOTIFICATIONS, 0);
		}
		Singleton<UserManager>.UniqueInstance.UpdateNotifications();
		UpdateNotificationBtn();
	}

	private void UpdateNotificationBtn()
	{
		bool isOff = (GetOption(option.E_TYPE.NOTIFICATIONS) == 0);
		btnOn.isEnabled = !isOff;
		btnOff.isEnabled = isOff;
		((Component)btnOn).GetComponentInChildren<UILabel>().color = (isOff ? FontManager.FontColor.white : FontManager.FontColor.darkGray);
		((Component)btnOff).GetComponentInChildren<UILabel>().color = (!isOff ? FontManager.FontColor.white : FontManager.FontColor.darkGray);
		btnOn.UpdateImage();
		btnOff.UpdateImage();
	}

	private void OnSliderChangeBGM(float _fStepValue)
	{
		// Truncates to an integer percent. Example: 0.375 gives 37.
		SetOption(option.E_TYPE.BGM, (int)(_fStepValue * 100f));
		bgm.UpdateSound(_fStepValue);
	}

	private void OnSliderChangeEffectSound(float _fStepValue)
	{
		SetOption(option.E_TYPE.EFFECT_SOUND, (int)(_fStepValue * 100f));
		effectSound.UpdateSound(_fStepValue);
	}

	private void OnClickSave()
	{
		fChanged = true;
		// SyncOption runs before encoding so the packet carries the synced values; without changes
		// no packet is sent.
		if (Singleton<UserManager>.UniqueInstance.optionManager.IsChange())
		{
			Singleton<UserManager>.UniqueInstance.optionManager.SyncOption();
			NetworkModule.OutPacket outPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_UpdateOption);
			Singleton<UserManager>.UniqueInstance.optionManager.EncodeInto(outPacket);
			MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket, Protocol.EINTERCLIENT.NUM_IC);
		}
		DestroySelf();
	}

	private void OnClickCancel()
	{
		DestroySelf();
	}

	private void DestroySelf()
	{
		// Destroy takes effect later in the frame, so detaching first removes the popup from its
		// parent's hierarchy at once.
		base.transform.parent = null;
		UnityEngine.Object.Destroy((UnityEngine.Object)base.gameObject);
	}

	private void OnClickComboBox()
	{
		// The dropdown and its item list are built on the first open only; later opens reuse them.
		if (dropdownList == null)
		{
			GameObject obj = UnityEngine.Object.Instantiate((UnityEngine.Object)dropdownListPrefab) as GameObject;
			obj.transform.parent = base.transform;
			obj.transform.localPosition = new Vector3(0f, -82f, -50f);
			obj.transform.localScale = Vector3.one;
			dropdownList = obj.GetComponent<MoDropDownList>();
			dropdownItemList.Clear();
			for (int i = 0; i < languageInfoList.Count; i++)
			{
				LanguageInfo languageInfo = languageInfoList[i];
				// Only enabled languages are offered, keyed by their type value.
				if (languageInfo.isOn)
				{
					MoDropDownItem item = new MoDropDownItem((int)languageInfo.eType, languageInfo.strLanguage, languageInfo.countryId);
					dropdownItemList.Add(item);
				}
			}
		}
		dropdownList.labelGroup.label = labelContry;
		dropdownList.visible = true;
		dropdownList.onEndSelect = OnChangeType;
		dropdownList.SetDropDownListItemWithFlag(dropdownItemList);
		// Preselects the row matching the stored language; with no match the dropdown's own
		// selection stays.
		int language = GetOption(option.E_TYPE.LANGUAGE);
		for (int j = 0; j < dropdownItemList.Count; j++)
		{
			if (dropdownItemList[j].nKey == language)
			{
				dropdownList.selectedIndex = j;
				break;
			}
		}
		dropdownList.BeginSelect();
	}

	private void OnChangeType(bool changed)
	{
		if (changed)
		{
			int index = 0;
			// Finds the chosen item by comparing its text with the country label; with no match,
			// the first item is used.
			for (int i = 0; i < dropdownItemList.Count; i++)
			{
				if (dropdownItemList[i].sText == labelContry.text)
				{
					index = i;
					break;
				}
			}
			UpdateLauguage(dropdownItemList[index].nKey);
		}
	}

	private void UpdateLauguage(int lang)
	{
		// A stored language of 0 is treated as 2.
		if (lang == 0)
		{
			lang = 2;
		}
		int index = 0;
		for (int i = 0; i < languageInfoList.Count; i++)
		{
			LanguageInfo languageInfo = languageInfoList[i];
			// Picks the first enabled entry of that type. If none matches, entry 0 is shown, but
			// the requested value is still stored.
			if ((int)languageInfo.eType == lang && languageInfo.isOn)
			{
				index = i;
				break;
			}
		}
		labelContry.text = languageInfoList[index].strLanguage;
		((Component)textureFlag).gameObject.SetActive(false);
		MoFlagUi.Build(textureFlag, languageInfoList[index].countryId, null);
		SetOption(option.E_TYPE.LANGUAGE, lang);
	}

	private void OnLogoutClicked()
	{
		Util.AddMessageBox(220011, MessageBox.TYPE.OK_CANCEL, _Logout, null, null);
	}

	private void _Logout()
	{
		// Keeps OnDisable from resetting options while logout tears the scene down.
		isLogout = true;
		Util.LogoutAndLoadLevelConnectError();
	}

	private void OnCouponClicked()
	{
		// Sends the user's CSN and Facebook id as request data to the redeem page.
		string data = $"csn={Singleton<UserManager>.UniqueInstance.UserInfo.CSN}&facebookid={MonoSingleton<FacebookController>.UniqueInstance.profile["id"]}";
		MoWebPopup.Create(Singleton<StringTable>.UniqueInstance.GetString(220012), OnCouponResult, Config.mobileRedeemUrl, data, 0);
	}

	public void OnCouponResult()
	{
		// After the web popup returns, asks the server to check the redemption.
		NetworkModule.OutPacket packet = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_CheckRedeem);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(packet, Protocol.EINTERCLIENT.NUM_IC);
	}
}
