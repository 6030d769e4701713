/*
 * Previews the player who will receive the extracted experience, showing what each score category
 * and the overall level become once the given extraction amounts are added. SetPlayerInfo with
 * null routes to Clear, which shows placeholders and question marks for the levels. Otherwise it
 * fills the header, then for each category adds the extraction to the current experience. It asks
 * TFPermanentData for the resulting level and percent, and sums those levels into the predicted
 * overall level. isShowAll controls only the per-category rows and totals; the level pair is
 * always set.
 */
using UnityEngine;

public class PlayerExpTradeSelectedTargetPlayer : MonoBehaviour
{
	[SerializeField]	LargePlayerPhotoUi playerPhoto;
	/// <summary>
	/// Optional here: both Clear and SetPlayerInfo null-check it and goStaticNationality.
	/// </summary>
	[SerializeField]	GameObject goEmptyPosition;
	[SerializeField]	HorizontalLayout roleNameLayout;
	[SerializeField]	GameObject role;
	[SerializeField]	UILabel labelPlayerName;
	[SerializeField]	GameObject goStaticNationality;
	[SerializeField]	HorizontalLayout nationalityLayout;
	[SerializeField]	GameObject flag;
	[SerializeField]	UILabel labelNationality;
	[SerializeField]	UILabel labelPrevLv;
	[SerializeField]	UILabel labelNextLv;

	[SerializeField]	PlayerExpInfo[] expInfo;
	[SerializeField]	HorizontalLayout totalLayout;
	[SerializeField]	UILabel labelTotalPrevExp;
	[SerializeField]	UILabel labelTotalExtractionExp;
	[SerializeField]	UILabel labelTotalNextExp;

	[SerializeField]	bool isShowAll = true;

	[System.Serializable]
	public class PlayerExpInfo
	{
		public HorizontalLayout layout;
		public UILabel labelExp;
		public UILabel labelExtractionExp;
		public UILabel labelLv;
		public UILabel labelPercent;
		/// <summary>
		/// progressExpPrev holds the current fill and is shown only when the level does not change;
		/// progressExpNext shows the fill after the gain.
		/// </summary>
		public UISlider progressExpPrev;
		public UISlider progressExpNext;
		public UILabel labelTotalExp;
	}

	void Clear()
	{
		if(goEmptyPosition != null)
			goEmptyPosition.SetActive(true);
		if(goStaticNationality != null)
			goStaticNationality.SetActive(true);

		playerPhoto.gameObject.SetActive(false);
		roleNameLayout.gameObject.SetActive(false);
		nationalityLayout.gameObject.SetActive(false);
		// Question marks stand in for levels until a player is set.
		labelPrevLv.text = "?";
		labelNextLv.text = "?";

		if(isShowAll)
		{
			labelTotalPrevExp.text = labelTotalNextExp.text = "0";
			// Extraction labels carry a plus sign, matching what SetPlayerInfo writes.
			labelTotalExtractionExp.text = "+0";
			totalLayout.Reposition();

			for(int i=0, end=(int)Constant.ESCORE_CATEGORY.MAX; i<end; ++i)
			{
				expInfo[i].labelExp.text = "0";
				expInfo[i].labelExtractionExp.text = "+0";
				// Repositioned after each text change, so the row is laid out for the new text.
				expInfo[i].layout.Reposition();
				expInfo[i].labelTotalExp.text = "0";
				expInfo[i].labelLv.text = string.Format("Level {0}", 0);
				expInfo[i].labelPercent.text = "0%";
				expInfo[i].progressExpPrev.sliderValue = 0f;
				expInfo[i].progressExpNext.sliderValue = 0f;
			}
		}
	}

	public void SetPlayerInfo(PlayerInfo _playerInfo, long[] extractionExp)
	{
		if(_playerInfo == null)
		{
			Clear();
			return;
		}

		if(goEmptyPosition != null)
			goEmptyPosition.SetActive(false);
		if(goStaticNationality != null)
			goStaticNationality.SetActive(false);

		roleNameLayout.gameObject.SetActive(true);
		role.SendMessage("Set", _playerInfo.GetPreferPosition(), SendMessageOptions.DontRequireReceiver);
		UILabelExtension.ShortenNameText(labelPlayerName, _playerInfo.caConstAttr.sFirstName, _playerInfo.caConstAttr.sLastName, "...");
		roleNameLayout.Reposition();
		FlagUi.SetFlagUi(flag, _playerInfo.GetNationality());
		labelNationality.text = Singleton<TFPermanentData>.UniqueInstance.GetCountry(_playerInfo.GetNationality()).sCountryName;
		nationalityLayout.gameObject.SetActive(true);
		nationalityLayout.Reposition();
		PlayerExpTradePlayerUI.SetPlayerPhoto(playerPhoto, _playerInfo.GetPlayerId());

		// The level prediction runs even when isShowAll is false, because labelNextLv needs
		// nextTotalLv. extractionExp therefore always needs an entry per category.
		long currentTotalExp = 0;
		long extractionTotalExp = 0;
		int nextTotalLv = 0;
		for(int i=0, end=(int)Constant.ESCORE_CATEGORY.MAX; i<end; ++i)
		{
			currentTotalExp += _playerInfo.Exp[i];
			extractionTotalExp += extractionExp[i];

			int totalExp = 0;
			int percent = 0;
			int prevLv = 0;
			int lv = 0;
			int nPercent = 0;
			// New experience is current plus extraction, added as int. Example: 900 + 300 = 1200;
			// if that passes the next threshold, lv rises above prevLv and nPercent is the
			// progress within the new level.
			totalExp = _playerInfo.Exp[i] + (int)extractionExp[i];
			percent = _playerInfo.GetExpPercent((Constant.ESCORE_CATEGORY)i);
			prevLv = _playerInfo.Level[i];
			lv = Singleton<TFPermanentData>.UniqueInstance.GetPlayerLevelbyExp(totalExp, (Constant.ESCORE_CATEGORY)i, prevLv);
			nPercent = (int)PlayerInfo.GetExpPercent((Constant.ESCORE_CATEGORY)i, lv, totalExp);
			// The predicted overall level is the sum of the per-category levels, shown next to
			// GetPlayerLevel's value.
			nextTotalLv += lv;

			if(isShowAll)
			{
				expInfo[i].labelExp.text = _playerInfo.Exp[i].ToString();
				expInfo[i].labelExtractionExp.text = string.Format("+{0}", extractionExp[i]);
				expInfo[i].layout.Reposition();
				expInfo[i].labelTotalExp.text = totalExp.ToString();
				expInfo[i].labelLv.text = string.Format("Level {0}", lv);
				expInfo[i].labelPercent.text = string.Format("{0}%", nPercent);
				// The old-fill bar shows only when no level is gained, since its percent belongs
				// to the old level.
				expInfo[i].progressExpPrev.gameObject.SetActive(prevLv == lv);
				expInfo[i].progressExpPrev.sliderValue = percent / 100f;
				expInfo[i].progressExpNext.sliderValue = nPercent / 100f;
			}
		}

		if(isShowAll)
		{
			labelTotalPrevExp.text = currentTotalExp.ToString();
			labelTotalExtractionExp.text = string.Format("+{0}", extractionTotalExp);
			// The next total is prev plus extraction, e.g. 2000 + 450 = 2450.
			labelTotalNextExp.text = (currentTotalExp + extractionTotalExp).ToString();
			totalLayout.Reposition();
		}

		labelPrevLv.text = _playerInfo.GetPlayerLevel().ToString();
		labelNextLv.text = nextTotalLv.ToString();
	}
}
