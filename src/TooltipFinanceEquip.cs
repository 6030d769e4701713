/*
 * Finance sponsor tooltip that adds three item sprite slots to TooltipFinance.
 */
using UnityEngine;

public class TooltipFinanceEquip : TooltipFinance
{
	public UISprite spriteItem1;

	public UISprite spriteItem2;

	public UISprite spriteItem3;

	public void SetTooltipItemInfo(FinanceSponsor financeSponsor)
	{
	}
}
