/*
 * Shows a player's physical category: the level, an experience fill bar, tooltips, six physical
 * stat labels with their average, and a level-up marker that replaces the bar. Set works from the
 * physical slot of the level and experience data. It chooses the live attributes, or the original
 * ones in the "Match" scene, and passes them to SetStat, which labels, tooltips and colours each
 * score.
 */
using UnityEngine;
using Constant;

public class PlayerListItemDataPhysical : MonoBehaviour 
{
	public UILabel LabelPMLevel;
	public UISprite SpritePMExpBackground;
	public UISprite SpritePMExpForeground;
	
	public GameObject GOPMStatLevelUpObject;
	
	public UILabel LabelFit;			// 체력
	public UILabel LabelStr;			// 힘
	public UILabel LabelAgg;			// 투지
	public UILabel LabelSpd;			// 스피드
	public UILabel LabelOB;			// OB
	public UILabel LabelDec;			// 판단
	public UILabel LabelPMAvg;		// 체력 평균
	
	public void Set(PlayerInfo pInfo)
	{
		Constant.ESCORE_CATEGORY dCategory = Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_PM;
		int iCategory = (int)dCategory;
		
		// The level array is indexed by the physical category's integer value.
		LabelPMLevel.text = "" + pInfo.Level[iCategory];
		if(SpritePMExpForeground != null)
			SpritePMExpForeground.fillAmount = pInfo.GetExpPercent(dCategory) / 100f;

		string toolTipData = Singleton<StringTable>.UniqueInstance.GetString(91000091) + pInfo.Level[iCategory];
		// The column tooltip joins a string-table entry with the level number.
		LabelPMLevel.SendMessage("SetTooltipColumnData", toolTipData, SendMessageOptions.DontRequireReceiver);

		LabelPMLevel.SendMessage("SetTooltipData", pInfo.GetExpToString(dCategory), SendMessageOptions.DontRequireReceiver);

		// Scenes not named "Match" show caVarAttr, and the match scene shows caOriginVarAttr.
		if(Application.loadedLevelName != "Match")
		{	
			// 재건중에서 보여지는 경우, 
			SetStat(pInfo.caVarAttr);
		}
		else
		{	// 경기중에서 보여지는 경우,
			SetStat(pInfo.caOriginVarAttr);
		}
		// 포인트 표기
		if(GOPMStatLevelUpObject != null)
		{
			// Marker is refreshed only for the user's own player with points in slot 2 and a
			// physical sum under 600; otherwise it is hidden.
			if(pInfo.UpPoint[2] > 0 && pInfo.caVarAttr.GetPMStatSum() < 600 && pInfo.nCSN == Singleton<UserManager>.UniqueInstance.UserInfo.CSN)
			{
				GOPMStatLevelUpObject.SetActive(pInfo.IsPMPlusAble());
			}
			else
			{
				GOPMStatLevelUpObject.SetActive(false);
			}
			
			// The two experience sprites are hidden whenever the marker is active and shown
			// otherwise.
			SpritePMExpBackground.gameObject.SetActive(!GOPMStatLevelUpObject.activeSelf);
			SpritePMExpForeground.gameObject.SetActive(!GOPMStatLevelUpObject.activeSelf);
		}
	}
	
	private void SetStat(F1SimulationEngine.TFPlayerVarAttr _Attr)
	{
		// Each stat follows the same steps: the score as text, the same text as its tooltip, then
		// a colour from the score.
		LabelFit.text = "" + _Attr.GetScore(Constant.PVAIDX.PVA_FITNESS);
		LabelFit.SendMessage("SetTooltipData", LabelFit.text, SendMessageOptions.DontRequireReceiver);
		Util.SetScoreLabelColor(1, ref LabelFit, _Attr.GetScore(Constant.PVAIDX.PVA_FITNESS));
		
		LabelStr.text = "" + _Attr.GetScore(Constant.PVAIDX.PVA_STRENGTH);
		LabelStr.SendMessage("SetTooltipData", LabelStr.text, SendMessageOptions.DontRequireReceiver);
		Util.SetScoreLabelColor(1, ref LabelStr, _Attr.GetScore(Constant.PVAIDX.PVA_STRENGTH));
		
		LabelAgg.text = "" + _Attr.GetScore(Constant.PVAIDX.PVA_AGGRESSION);
		LabelAgg.SendMessage("SetTooltipData", LabelAgg.text, SendMessageOptions.DontRequireReceiver);
		Util.SetScoreLabelColor(1, ref LabelAgg, _Attr.GetScore(Constant.PVAIDX.PVA_AGGRESSION));
		
		LabelSpd.text = "" + _Attr.GetScore(Constant.PVAIDX.PVA_SPEED);
		LabelSpd.SendMessage("SetTooltipData", LabelSpd.text, SendMessageOptions.DontRequireReceiver);
		Util.SetScoreLabelColor(1, ref LabelSpd, _Attr.GetScore(Constant.PVAIDX.PVA_SPEED));
		
		LabelOB.text = "" + _Attr.GetScore(Constant.PVAIDX.PVA_OFFTHEBALL);
		LabelOB.SendMessage("SetTooltipData", LabelOB.text, SendMessageOptions.DontRequireReceiver);
		Util.SetScoreLabelColor(1, ref LabelOB, _Attr.GetScore(Constant.PVAIDX.PVA_OFFTHEBALL));
		
		LabelDec.text = "" + _Attr.GetScore(Constant.PVAIDX.PVA_DECISION);
		LabelDec.SendMessage("SetTooltipData", LabelDec.text, SendMessageOptions.DontRequireReceiver);
		Util.SetScoreLabelColor(1, ref LabelDec, _Attr.GetScore(Constant.PVAIDX.PVA_DECISION));
		
		// The average is the six-stat physical sum divided by 6, and with an integer sum the
		// remainder is dropped; for example, 401 gives 66.
		LabelPMAvg.text = "" + _Attr.GetPMStatSum() / 6;
		LabelPMAvg.SendMessage("SetTooltipData", LabelPMAvg.text, SendMessageOptions.DontRequireReceiver);
		// The colour comes from the same average that is shown in the label.
		Util.SetScoreLabelColor(1, ref LabelPMAvg, _Attr.GetPMStatSum() / 6);
	}
}
