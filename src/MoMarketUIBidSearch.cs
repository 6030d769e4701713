/*
 * Shows the bar object only while this component is enabled, and feeds player name searches into
 * the search list. Empty input restores the default transfer player list. Input of 3 or more
 * characters searches by name.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoMarketUIBidSearch : MonoBehaviour
{
	[SerializeField] private GameObject							barObject;
	[SerializeField] private GameObject							filterPopupObject;
	[SerializeField] private MarketSearchPlayerList				searchPlayerList;

	private void OnEnable()
	{
		barObject.SetActive(true);
	}
	
	private void OnDisable()
	{
		barObject.SetActive(false);
	}
	
	private void OnSubmitPlayerName(string inputString)
	{
		if (string.IsNullOrEmpty(inputString))
		{
			searchPlayerList.UpdateSearchPlayerList(Singleton<TFPermanentData>.UniqueInstance.lTransferDefaultPlayer);
		}
		else if (inputString.Length >= 3)
		{
			List<TFPlayer> lSearchedPlayerList;
			
			Singleton<TFPermanentData>.UniqueInstance.SearchPlayerByName(inputString, out lSearchedPlayerList);
			
			this.searchPlayerList.UpdateSearchPlayerList(lSearchedPlayerList);
		}
	}
}
