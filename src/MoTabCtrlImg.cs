/*
 * Swaps between the normal and selected sprites whenever the tab's checked state is set.
 */
using UnityEngine;

public class MoTabCtrlImg : MoTabCtrl
{
	public UISprite spriteNormal;
	public UISprite spriteSelected;

	protected override void SetChecked(bool check)
	{
		base.SetChecked(check);
		spriteNormal.gameObject.SetActive(!check);
		spriteSelected.gameObject.SetActive(check);
	}
}
