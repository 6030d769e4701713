/*
 * Shows a player's attack category: the level, an experience fill bar, tooltips, six attack stat
 * labels with their average, and a level-up marker that takes the place of the experience bar. Set
 * chooses the current or the original attributes depending on whether the loaded scene is named
 * "Match". It passes them to SetStat, which writes each label, copies the text into its tooltip
 * and colours it through Util.SetScoreLabelColor.
 */
using UnityEngine;
using Constant;

public class PlayerListItemDataAttack : MonoBehaviour 
{
	public UILabel LabelOffenseLevel;
	public UISprite SpriteOffenseExpBackground;
	public UISprite SpriteOffenseExpForeground;
	
	public GameObject GOOffenseStatLevelUpObject;
	
	public UILabel LabelPas;			// 패스
	public UILabel LabelDrb;			// 드리블
	public UILabel LabelCrs;			// 크로스
	public UILabel LabelSD;			// 슈팅거리
	public UILabel LabelSA;			// 슈팅정확도
	public UILabel LabelTec;			// 테크닉
	public UILabel LabelOffenseAvg;	// 공격력 평균
	
	public void Set(PlayerInfo pInfo)
	{
		Constant.ESCORE_CATEGORY dCategory = Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_ATTACK;
		int iCategory = (int)dCategory;

		// The level array is indexed by the category enum's integer value, so this reads the
		// attack slot.
		LabelOffenseLevel.text = "" + pInfo.Level[iCategory];
		if(SpriteOffenseExpForeground)
			SpriteOffenseExpForeground.fillAmount = pInfo.GetExpPercent(dCategory) / 100f;

		string toolTipData = Singleton<StringTable>.UniqueInstance.GetString(91000073) + pInfo.Level[iCategory];
		// DontRequireReceiver lets the call pass silently when the label has no component that
		// handles the tooltip message.
		LabelOffenseLevel.SendMessage("SetTooltipColumnData", toolTipData, SendMessageOptions.DontRequireReceiver);

		LabelOffenseLevel.SendMessage("SetTooltipData", pInfo.GetExpToString(dCategory), SendMessageOptions.DontRequireReceiver);

		// Outside the "Match" scene the live attributes caVarAttr are shown; inside it,
		// caOriginVarAttr is shown instead.
		if(Application.loadedLevelName != "Match")
		{
			// 재건중에서 보여지는 경우, 
			SetStat(pInfo.caVarAttr);
		}
		else
		{
			// 경기중에서 보여지는 경우,
			SetStat(pInfo.caOriginVarAttr);
		}
		// 포인트 표기
		if(GOOffenseStatLevelUpObject != null)
		{
			// Marker is refreshed only for the user's own player with points in slot 0 and an
			// attack sum under 600; otherwise it is hidden.
			if(pInfo.UpPoint[0] > 0 && pInfo.caVarAttr.GetOffenseStatSum() < 600 &&
				pInfo.nCSN == Singleton<UserManager>.UniqueInstance.UserInfo.CSN)
			{
				GOOffenseStatLevelUpObject.SetActive(pInfo.IsAttackPlusAble());
			}
			else
			{
				GOOffenseStatLevelUpObject.SetActive(false);
			}

			// Both experience sprites are switched opposite to the marker, so the bar and the
			// level-up marker never appear at the same time.
			SpriteOffenseExpBackground.gameObject.SetActive(!GOOffenseStatLevelUpObject.activeSelf);
			SpriteOffenseExpForeground.gameObject.SetActive(!GOOffenseStatLevelUpObject.activeSelf);
		}
	}
	
	private void SetStat(F1SimulationEngine.TFPlayerVarAttr _Attr)
	{
		// The score stored at the PVA_BEGIN index fills the pass label.
		LabelPas.text = "" + _Attr.GetScore(Constant.PVAIDX.PVA_BEGIN);
		LabelPas.SendMessage("SetTooltipData", LabelPas.text, SendMessageOptions.DontRequireReceiver);
		Util.SetScoreLabelColor(1, ref LabelPas, _Attr.GetScore(Constant.PVAIDX.PVA_BEGIN));

		LabelDrb.text = "" + _Attr.GetScore(Constant.PVAIDX.PVA_DRIBBLE);
		LabelDrb.SendMessage("SetTooltipData", LabelDrb.text, SendMessageOptions.DontRequireReceiver);
		Util.SetScoreLabelColor(1, ref LabelDrb, _Attr.GetScore(Constant.PVAIDX.PVA_DRIBBLE));
		
		LabelCrs.text = "" + _Attr.GetScore(Constant.PVAIDX.PVA_CROSS);
		LabelCrs.SendMessage("SetTooltipData", LabelCrs.text, SendMessageOptions.DontRequireReceiver);
		Util.SetScoreLabelColor(1, ref LabelCrs, _Attr.GetScore(Constant.PVAIDX.PVA_CROSS));
		
		LabelSD.text = "" + _Attr.GetScore(Constant.PVAIDX.PVA_SHOOTDISTANCE);
		LabelSD.SendMessage("SetTooltipData", LabelSD.text, SendMessageOptions.DontRequireReceiver);
		Util.SetScoreLabelColor(1, ref LabelSD, _Attr.GetScore(Constant.PVAIDX.PVA_SHOOTDISTANCE));
		
		LabelSA.text = "" + _Attr.GetScore(Constant.PVAIDX.PVA_SHOOTACCURACY);
		LabelSA.SendMessage("SetTooltipData", LabelSA.text, SendMessageOptions.DontRequireReceiver);
		Util.SetScoreLabelColor(1, ref LabelSA, _Attr.GetScore(Constant.PVAIDX.PVA_SHOOTACCURACY));
		
		LabelTec.text = "" + _Attr.GetScore(Constant.PVAIDX.PVA_TECHNIQUE);
		LabelTec.SendMessage("SetTooltipData", LabelTec.text, SendMessageOptions.DontRequireReceiver);
		Util.SetScoreLabelColor(1, ref LabelTec, _Attr.GetScore(Constant.PVAIDX.PVA_TECHNIQUE));
		
		// The average is the six-stat sum divided by 6. If the sum is an integer, the fraction is
		// dropped; for example, 425 gives 70.
		LabelOffenseAvg.text = "" + _Attr.GetOffenseStatSum() / 6;
		LabelOffenseAvg.SendMessage("SetTooltipData", LabelOffenseAvg.text, SendMessageOptions.DontRequireReceiver);
		// The same average value also picks the label colour, so the text and the colour always
		// agree.
		Util.SetScoreLabelColor(1, ref LabelOffenseAvg, _Attr.GetOffenseStatSum() / 6);
	}
}
