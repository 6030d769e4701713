// Stand-in of the Tapjoy offerwall manager: no ad network here, so it shows nothing and only logs.
using UnityEngine;

public class TapjoyManager : MonoBehaviour
{
	public void Create()
	{
		Debug.Log("TapjoyManager.Create: Tapjoy is not available in this stand-in");
	}

	public void ShowOfferwall()
	{
		Debug.Log("TapjoyManager.ShowOfferwall: Tapjoy is not available in this stand-in");
	}
}
