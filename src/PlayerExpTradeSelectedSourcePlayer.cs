/*
 * Shows the player picked as the experience source, or an empty state when none is picked.
 * SetPlayerInfo with null routes to Clear. Otherwise it fills name, role, flag, nationality, photo
 * and level. When isShowAll is set, it also fills one row per score category with current
 * experience, level, percent and the given extraction amount, plus their totals. isEnableEmpty
 * decides whether the placeholder objects and the level sprite position switch between the two
 * states.
 */
using UnityEngine;

public class PlayerExpTradeSelectedSourcePlayer : MonoBehaviour
{
	[SerializeField]	LargePlayerPhotoUi playerPhoto;
	[SerializeField]	HorizontalLayout roleNameLayout;
	[SerializeField]	GameObject role;
	[SerializeField]	UILabel labelPlayerName;
	[SerializeField]	GameObject goStaticNationality;
	[SerializeField]	HorizontalLayout nationalityLayout;
	[SerializeField]	GameObject flag;
	[SerializeField]	UILabel labelNationality;
	[SerializeField]	UILabel labelPlayerLv;

	[SerializeField]	GameObject goEmptyPosition;

	[SerializeField]	GameObject goLv;
	/// <summary>
	/// Level sprite positions: index 0 for the empty state and 1 for a shown player, so two entries
	/// are needed when isEnableEmpty is set.
	/// </summary>
	[SerializeField]	Vector3[] posSpriteLv;

	/// <summary>
	/// One entry per score category, read by index up to ESCORE_CATEGORY.MAX.
	/// </summary>
	[SerializeField]	PlayerExpInfo[] expInfo;
	[SerializeField]	UILabel labelTotalExp;
	[SerializeField]	UILabel labelTotalExtractionExp;

	[SerializeField]	bool isEnableEmpty = true;

	/// <summary>
	/// When false, the per-category rows and totals are left untouched in both states.
	/// </summary>
	[SerializeField]	bool isShowAll = true;

	[System.Serializable]
	public class PlayerExpInfo
	{
		public UILabel labelExp;
		public UILabel labelLv;
		public UILabel labelPercent;
		public UILabel labelExtractionExp;
		public UISlider progressExp;
	}

	void Clear()
	{
		if(isEnableEmpty)
		{
			goEmptyPosition.SetActive(true);
			goStaticNationality.SetActive(true);
			goLv.transform.localPosition = posSpriteLv[0];
		}

		// These header parts are hidden whatever isEnableEmpty is; SetPlayerInfo turns the layouts
		// and the level label back on.
		playerPhoto.gameObject.SetActive(false);
		roleNameLayout.gameObject.SetActive(false);
		nationalityLayout.gameObject.SetActive(false);
		labelPlayerLv.gameObject.SetActive(false);

		if(isShowAll)
		{
			for(int i=0, end=(int)Constant.ESCORE_CATEGORY.MAX; i<end; ++i)
			{
				expInfo[i].progressExp.sliderValue = 0f;

				expInfo[i].labelExp.text = "0";
				expInfo[i].labelLv.text = string.Format("Level {0}", 0);
				expInfo[i].labelPercent.text = "0%";
				expInfo[i].labelExtractionExp.text = "0";
			}

			labelTotalExp.text = "0";
			labelTotalExtractionExp.text = "0";
		}
	}

	/// <summary>
	/// extractionExp is read only when isShowAll is set, and it must then have an entry per
	/// category.
	/// </summary>
	public void SetPlayerInfo(PlayerInfo _playerInfo, long[] extractionExp)
	{
		if(_playerInfo == null)
		{
			Clear();
			return;
		}

		roleNameLayout.gameObject.SetActive(true);
		role.SendMessage("Set", _playerInfo.GetPreferPosition(), SendMessageOptions.DontRequireReceiver);
		UILabelExtension.ShortenNameText(labelPlayerName, _playerInfo.caConstAttr.sFirstName, _playerInfo.caConstAttr.sLastName, "...");
		roleNameLayout.Reposition();
		FlagUi.SetFlagUi(flag, _playerInfo.GetNationality());
		labelNationality.text = Singleton<TFPermanentData>.UniqueInstance.GetCountry(_playerInfo.GetNationality()).sCountryName;
		nationalityLayout.gameObject.SetActive(true);
		// Repositioned after the country name and flag change, so the row is laid out for the new
		// content.
		nationalityLayout.Reposition();
		PlayerExpTradePlayerUI.SetPlayerPhoto(playerPhoto, _playerInfo.GetPlayerId());
		labelPlayerLv.text = _playerInfo.GetPlayerLevel().ToString();
		labelPlayerLv.gameObject.SetActive(true);

		if(isEnableEmpty)
		{
			goEmptyPosition.SetActive(false);
			goStaticNationality.SetActive(false);
			goLv.transform.localPosition = posSpriteLv[1];
		}

		if(isShowAll)
		{
			long currentTotalExp = 0;
			long extractionTotalExp = 0;
			for(int i=0, end=(int)Constant.ESCORE_CATEGORY.MAX; i<end; ++i)
			{
				long exp = _playerInfo.Exp[i];

				expInfo[i].labelExp.text = _playerInfo.Exp[i].ToString();
				expInfo[i].labelLv.text = string.Format("Level {0}", _playerInfo.Level[i]);
				int percent = _playerInfo.GetExpPercent((Constant.ESCORE_CATEGORY)i);
				expInfo[i].labelPercent.text = string.Format("{0}%", percent);
				expInfo[i].progressExp.sliderValue = percent / 100f;
				expInfo[i].labelExtractionExp.text = extractionExp[i].ToString();

				// Totals add the per-category values, e.g. 120 + 300 + 80 gives 500; the
				// extraction column is summed the same way.
				currentTotalExp += exp;
				extractionTotalExp += extractionExp[i];
			}

			labelTotalExp.text = currentTotalExp.ToString();
			labelTotalExtractionExp.text = extractionTotalExp.ToString();
		}
	}
}
