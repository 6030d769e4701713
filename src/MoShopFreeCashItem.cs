/*
 * Highlights the entry while it is pressed and opens the provider list popup on click.
 */
using UnityEngine;

public class MoShopFreeCashItem : MonoBehaviour
{
	public UISprite spriteSelected;

	private void OnPress(bool isPressed)
	{
		spriteSelected.gameObject.SetActive(isPressed);
	}

	private void OnClick()
	{
		MoFullMaskPopup<MoCacheProviderList>.instance.Show();
	}
}
