/*
 * Shows a player's defence category: the level, an experience fill bar, tooltips, six defence stat
 * labels with their average, and a level-up marker that replaces the experience bar. Set reads the
 * defence slot of the level and experience data and chooses the live or the original attributes
 * depending on whether the scene is named "Match". It hands them to SetStat, which writes each
 * label, copies the text into its tooltip and colours it by score.
 */
using UnityEngine;
using Constant;

public class PlayerListItemDataDefense : MonoBehaviour 
{
	public UILabel LabelDefenseLevel;
	public UISprite SpriteDefenseExpBackground;
	public UISprite SpriteDefenseExpForeground;
	
	public GameObject GODefenseStatLevelUpObject;
	
	public UILabel LabelTac;			// 태클
	public UILabel LabelMar;			// 마킹
	public UILabel LabelPos;			// 포지셔닝
	public UILabel LabelHea;			// 헤딩
	public UILabel LabelJump;			// 점프
	public UILabel LabelHan;			// 핸들링
	public UILabel LabelDefenseAvg;	// 수비력 평균
	
	public void Set(PlayerInfo pInfo)
	{
		Constant.ESCORE_CATEGORY dCategory = Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_DEFENSE;
		int iCategory = (int)dCategory;

		// The level array is indexed by the defence enum's integer value.
		LabelDefenseLevel.text = "" + pInfo.Level[iCategory];
		if(SpriteDefenseExpForeground != null)
			SpriteDefenseExpForeground.fillAmount = pInfo.GetExpPercent(dCategory) / 100f;

		string toolTipData = Singleton<StringTable>.UniqueInstance.GetString(91000082) + pInfo.Level[iCategory];
		// The column tooltip is a string-table entry followed by the level number.
		LabelDefenseLevel.SendMessage("SetTooltipColumnData", toolTipData, SendMessageOptions.DontRequireReceiver);

		LabelDefenseLevel.SendMessage("SetTooltipData", pInfo.GetExpToString(dCategory), SendMessageOptions.DontRequireReceiver);

		// The live caVarAttr is shown outside the "Match" scene, and caOriginVarAttr is shown
		// during it.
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
		if(GODefenseStatLevelUpObject != null)
		{
			// The level-up marker is updated only for the local user's own player with points left
			// in slot 1 and a defence sum under 600; otherwise it is hidden.
			if(pInfo.UpPoint[1] > 0 && pInfo.caVarAttr.GetDefenseStatSum() < 600 && pInfo.nCSN == Singleton<UserManager>.UniqueInstance.UserInfo.CSN)
			{
				GODefenseStatLevelUpObject.SetActive(pInfo.IsDefensePlusAble());
			}
			else
			{
				GODefenseStatLevelUpObject.SetActive(false);
			}
			
			// The experience bar is shown exactly when the marker is hidden, so the two never
			// overlap.
			SpriteDefenseExpBackground.gameObject.SetActive(!GODefenseStatLevelUpObject.activeSelf);
			SpriteDefenseExpForeground.gameObject.SetActive(!GODefenseStatLevelUpObject.activeSelf);
		}
	}
	
	private void SetStat(F1SimulationEngine.TFPlayerVarAttr _Attr)
	{
		// Each stat follows the same three steps: text, a tooltip copy of that text, then a colour
		// from the raw score.
		LabelTac.text = "" + _Attr.GetScore(Constant.PVAIDX.PVA_TACKLE);
		LabelTac.SendMessage("SetTooltipData", LabelTac.text, SendMessageOptions.DontRequireReceiver);
		Util.SetScoreLabelColor(1, ref LabelTac, _Attr.GetScore(Constant.PVAIDX.PVA_TACKLE));
		
		LabelMar.text = "" + _Attr.GetScore(Constant.PVAIDX.PVA_MARKING);
		LabelMar.SendMessage("SetTooltipData", LabelMar.text, SendMessageOptions.DontRequireReceiver);
		Util.SetScoreLabelColor(1, ref LabelMar, _Attr.GetScore(Constant.PVAIDX.PVA_MARKING));
		
		LabelPos.text = "" + _Attr.GetScore(Constant.PVAIDX.PVA_POSITIONING);
		LabelPos.SendMessage("SetTooltipData", LabelPos.text, SendMessageOptions.DontRequireReceiver);
		Util.SetScoreLabelColor(1, ref LabelPos, _Attr.GetScore(Constant.PVAIDX.PVA_POSITIONING));
		
		LabelHea.text = "" + _Attr.GetScore(Constant.PVAIDX.PVA_HEADING);
		LabelHea.SendMessage("SetTooltipData", LabelHea.text, SendMessageOptions.DontRequireReceiver);
		Util.SetScoreLabelColor(1, ref LabelHea, _Attr.GetScore(Constant.PVAIDX.PVA_HEADING));
		
		LabelJump.text = "" + _Attr.GetScore(Constant.PVAIDX.PVA_JUMP);
		LabelJump.SendMessage("SetTooltipData", LabelJump.text, SendMessageOptions.DontRequireReceiver);
		Util.SetScoreLabelColor(1, ref LabelJump, _Attr.GetScore(Constant.PVAIDX.PVA_JUMP));
		
		LabelHan.text = "" + _Attr.GetScore(Constant.PVAIDX.PVA_HANDLING);
		LabelHan.SendMessage("SetTooltipData", LabelHan.text, SendMessageOptions.DontRequireReceiver);
		Util.SetScoreLabelColor(1, ref LabelHan, _Attr.GetScore(Constant.PVAIDX.PVA_HANDLING));
		
		// The average is the six-stat defence sum divided by 6. With an integer sum the fraction
		// is dropped; for example, 359 gives 59.
		LabelDefenseAvg.text = "" + _Attr.GetDefenseStatSum() / 6;
		LabelDefenseAvg.SendMessage("SetTooltipData", LabelDefenseAvg.text, SendMessageOptions.DontRequireReceiver);
		// The colour is chosen from the same average that is shown in the label.
		Util.SetScoreLabelColor(1, ref LabelDefenseAvg, _Attr.GetDefenseStatSum() / 6);
	}
}
