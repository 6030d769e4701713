using UnityEngine;

//매니저 레벨 툴팁
public class TooltipUserInfoManagerLevel : TooltipMouseOver
{
	public override void InitTooltipData()
	{
	}
}
