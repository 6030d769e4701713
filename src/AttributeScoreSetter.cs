/*
 * Drives one player's attribute panel: a free-point label, a category total gauge, and six
 * per-attribute gauges with plus and minus buttons. Each nested class reads its number from
 * PlayerInfo in Set and hands it, with its own redraw callback, to the inherited SetValue. It
 * later redraws from curValue through that callback. SetAttributeScore sets every widget and then
 * calls UpdateAttributeScore, so all widgets must be assigned first.
 */
using UnityEngine;

public class AttributeScoreSetter {

	public class AttributePoint : ProgressEffector {
		/// <summary>
		/// Selects which slot of PlayerInfo.UpPoint this label shows.
		/// </summary>
		readonly Constant.ESCORE_CATEGORY eCategory;
		readonly UILabel labelAttributePoint;

		public AttributePoint(Constant.ESCORE_CATEGORY _eCategory, UILabel _labelAttributePoint) {
			eCategory = _eCategory;
			labelAttributePoint = _labelAttributePoint;
		}

		public void Set(PlayerInfo playerInfo, bool bProgressEffect) {
			int nValue = playerInfo.UpPoint[(int)eCategory];
			SetValue(nValue, bProgressEffect, _UpdateProgress);
		}

		void _UpdateProgress() {
			labelAttributePoint.text = ((int)curValue).ToString();
		}
	}

	public class AttributeScoreTotal : ProgressEffector {
		readonly Constant.ESCORE_CATEGORY eCategory;
		UILabel labelScore;
		readonly UISprite spriteScoreGauge;
		/// <summary>
		/// Full gauge width in local scale units, refreshed on every Set so the callback always
		/// scales from the latest value.
		/// </summary>
		float fMoSingleGaugeSize;

		public AttributeScoreTotal(Constant.ESCORE_CATEGORY _eCategory, UILabel _labelScore, UISprite _spriteScoreGauge) {
			eCategory = _eCategory;
			labelScore = _labelScore;
			spriteScoreGauge = _spriteScoreGauge;
		}

		public void Set(PlayerInfo playerInfo, bool bProgressEffect, float _fMoSingleGaugeSize) {
			fMoSingleGaugeSize = _fMoSingleGaugeSize;

			int nValue = playerInfo.caVarAttr.GetCategoryScoreSum(eCategory);
			SetValue(nValue, bProgressEffect, _UpdateProgress);
		}

		void _UpdateProgress() {
			// 게이지는 600이 만땅입니다.
			float fFillAmount = curValue / 600;
			// Width is fMoSingleGaugeSize times curValue over 600, e.g. 300 with size 200 gives
			// 100; y and z scale are kept.
			Vector3 sprScoreGauge = spriteScoreGauge.transform.localScale;
			spriteScoreGauge.transform.localScale = new Vector3(fMoSingleGaugeSize * fFillAmount, sprScoreGauge.y, sprScoreGauge.z);

			int _value = (int)curValue;
			labelScore.text = _value.ToString();
			// 색상을 변경한다.
			Util.SetScoreLabelColor(2, ref labelScore, _value);
		}
	}

	public class AttributeScore : ProgressEffector {
		Constant.PVAIDX index;
		UILabel labelScore;
		UISprite spriteScoreGauge;
		UIImageButton btnPlus;
		UIImageButton btnMinus;
		float fMoSingleGaugeSize;

		public AttributeScore(){}

		public AttributeScore(Constant.PVAIDX _index, UILabel _labelScore, UISprite _spriteScoreGauge, UIImageButton _btnPlus, UIImageButton _btnMinus) {
			index = _index;
			labelScore = _labelScore;
			spriteScoreGauge = _spriteScoreGauge;
			btnPlus = _btnPlus;
			btnMinus = _btnMinus;
		}

		public void Set(PlayerInfo playerInfo, bool bProgressEffect, float _fMoSingleGaugeSize) {
			fMoSingleGaugeSize = _fMoSingleGaugeSize;

			int nValue = playerInfo.caVarAttr.GetScore(index);
			SetValue(nValue, bProgressEffect, _UpdateProgress);

			// The stored base record of the same player supplies the default score; if it is
			// missing only the buttons are skipped, since the score was already set above.
			TFPlayer tfPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(playerInfo.nPlayerID);
			if (tfPlayer == null) {
				F1Logger.Logger.LogError(string.Format("Cannot find PlayerInfo, Id{0}", playerInfo.nPlayerID));
				return;
			} 

			short nDefaultAttribute = tfPlayer.caVarAttr.GetScore(index);
			// Worked example: a default of 40 gives nMax (100-40)/3 = 20 and nOpt 40, and a
			// current score of 55 gives abilityPoint 15; all three go to AdjustButton for the plus
			// and minus buttons.
			byte nMax = (byte)((100 - nDefaultAttribute) / 3.0f);
			byte nOpt = (byte)((100 - nDefaultAttribute) / 3.0f * 2.0f);
			byte abilityPoint = (byte)(nValue - nDefaultAttribute);

			PlayerInformation_StatusToolkit.AdjustButton progressBar = new PlayerInformation_StatusToolkit.AdjustButton(btnPlus, btnMinus);
			progressBar.Update(abilityPoint, nOpt, nMax);
		}

		void _UpdateProgress() {
			// 게이지는 100이 만땅입니다.
			float fFillAmount = curValue / 100;
			// Same as the total gauge but full at 100 instead of 600.
			Vector3 sprScoreGauge = spriteScoreGauge.transform.localScale;
			spriteScoreGauge.transform.localScale = new Vector3(fMoSingleGaugeSize * fFillAmount, sprScoreGauge.y, sprScoreGauge.z);

			int _value = (int)curValue;
			labelScore.text = _value.ToString();
			// 색상을 변경한다.
			Util.SetScoreLabelColor(1, ref labelScore, _value);
		}
	}
	public AttributePoint attrPoint;
	public AttributeScoreTotal attrTotal;
	/// <summary>
	/// The loops use exactly six entries, and each must be assigned beforehand or Set throws on
	/// null.
	/// </summary>
	public AttributeScore[] attrScores = new AttributeScore[6];
	/// <summary>
	/// Shared full gauge width, copied into the total and into each attribute on every Set.
	/// </summary>
	public float fMoSingleGaugeSize;

	public void SetAttributeScore(PlayerInfo playerInfo, bool bProgressEffect) {
		attrPoint.Set(playerInfo, bProgressEffect);
		attrTotal.Set(playerInfo, bProgressEffect, fMoSingleGaugeSize);
		for (int index = 0 ; index < 6 ; ++index) {
			attrScores[index].Set(playerInfo, bProgressEffect, fMoSingleGaugeSize);
		}
		// Draws everything once through the callbacks after all values are set.
		UpdateAttributeScore();
	}

	public void UpdateAttributeScore() {
		attrPoint.Update();
		attrTotal.Update();
		for (int index = 0 ; index < 6 ; ++index) {
			attrScores[index].Update();
		}
	}
}
