/*
 * Opens the Tapjoy offer wall when this object is clicked.
 */
using UnityEngine;

public class MoTapjoyCacheProvider : MonoBehaviour
{
	void OnClick()
	{
		MonoSingleton<TapjoyManager>.UniqueInstance.ShowOfferwall();
	}
}
