/*
 * Fills the player panel with the given player's data when it exists, then shows the popup.
 */
using UnityEngine;

public class MarketGetPlayerSuccessPopup : MonoBehaviour
{
	public MarketPlayerInfo playerInfo;
	
	public void Set(int nPlayerID)
	{
		TFPlayer _player = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(nPlayerID);
		if (_player != null)
		{
			playerInfo.SetPlayerInfo(_player, 0);
		}

		gameObject.SetActive(true);
	}
}
