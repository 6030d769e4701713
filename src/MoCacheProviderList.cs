/*
 * Show activates the object and then runs the base _OnShow; Hide only deactivates it.
 */
using UnityEngine;

public class MoCacheProviderList : MoFullMaskPopup<MoCacheProviderList>
{
	public void Show()
	{
		gameObject.SetActive(true);

		_OnShow();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
