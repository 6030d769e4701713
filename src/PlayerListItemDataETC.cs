/*
 * Fills the remaining list columns: the flag from the nationality id, the age, the number-of-day
 * count and the contract price for CONTRACT_TYPE_30. Each value is also sent to its widget's
 * tooltip.
 */
using UnityEngine;
using Constant;

public class PlayerListItemDataETC : MonoBehaviour 
{
	public FlagUi textureFlag;									// 국적 국기
	public UILabel LabelAge;									// 나이
	public UILabel LabelNOD;									// 경기수
	public UILabel LabelContractFee;							// 연봉
	
	public void Set(PlayerInfo pInfo)
	{
		// Flag
		int iNation = pInfo.caConstAttr.nNationality;
		textureFlag.id = iNation;
		// The flag tooltip receives the raw nationality id, not text.
		textureFlag.SendMessage("SetTooltipData", iNation, SendMessageOptions.DontRequireReceiver);

		// Age
		LabelAge.text = pInfo.caConstAttr.Age.ToString();
		LabelAge.SendMessage("SetTooltipData", LabelAge.text, SendMessageOptions.DontRequireReceiver);

		// Number Of Day
		LabelNOD.text = pInfo.nNumberOfDay.ToString();
		LabelNOD.SendMessage("SetTooltipData", LabelNOD.text, SendMessageOptions.DontRequireReceiver);

		// Contract Price
		int iBonus, iTransfee, iTotalTransfee;
		// Only the returned price is shown; the bonus and transfer outputs are ignored.
		int iContractPrice = pInfo.GetContractPrice(Constant.CONTRACT_TYPE.CONTRACT_TYPE_30, out iBonus, out iTransfee, out iTotalTransfee);
		// "N0" gives group separators and no decimals, for example "1,234,567" in a culture that
		// uses commas.
		LabelContractFee.text = iContractPrice.ToString("N0");
		LabelContractFee.SendMessage("SetTooltipData", LabelContractFee.text, SendMessageOptions.DontRequireReceiver);
	}
}
