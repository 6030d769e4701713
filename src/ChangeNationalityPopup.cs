/*
 * Nationality-change popup: it shows the user's current flag and country name, then fills a flag
 * combo box from the Facebook-to-game country table. Entries that map to the current nationality
 * are skipped. Filling runs as a coroutine that adds one entry and then waits 0.01 seconds, which
 * spreads the list over several frames. On submit, the combo box's selected value is sent as a
 * 4-byte integer unless it is 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChangeNationalityPopup : MonoBehaviour 
{
	[SerializeField]
	private UILabel		labelNowNational;
	[SerializeField]
	private FlagUi		NowFlag;
	[SerializeField]
	private UILabel		labelChangeCost;
	[SerializeField]
	private ComboBoxFlag	flagComboBox;
	
	void Start () 
	{
		InitChangeNationalityPopup();

	}
	
	void Update () 
	{
		
	}
	
	private void InitChangeNationalityPopup()
	{
		int nNowNational = Singleton<UserManager>.UniqueInstance.UserInfo.Nationality;
		NowFlag.id = nNowNational;
		NowFlag.gameObject.SetActive(true);

		
		TFCountry	pTFCountry = Singleton<TFPermanentData>.UniqueInstance.GetCountry(nNowNational);
		// The country label is left unchanged when the id is not found in the country data.
		if(null != pTFCountry) 
		{
			labelNowNational.text = pTFCountry.sCountryName;
		}
		
		flagComboBox.Init();
		StartCoroutine("AddNational");

	}
	
	System.Collections.IEnumerator AddNational() 	// 국적 추가
	{   
		// Existing entries are cleared before adding, so running the fill again does not duplicate
		// items.
		flagComboBox.DeleteItem();

		Dictionary<int, TFFacebookCountryMatch> dictCountry = Singleton<TFPermanentData>.UniqueInstance.FacebookCountryDict;
		foreach(KeyValuePair<int, TFFacebookCountryMatch> item in dictCountry) {
			// 내국적은 선택 불가능.
			if( item.Value.nInGameCountry == Singleton<UserManager>.UniqueInstance.UserInfo.Nationality) continue;
			
			flagComboBox.AddItemFlag( item.Key, item.Value.sFacebookCountryName, item.Value.nInGameCountry, false );
			yield return new WaitForSeconds(0.01f);
		}


	}
	
	void OnSendChangeNationality()
	{
		if (flagComboBox.nCurValue == 0) 
		{	// 0번은 비고러블.
			// A selected value of 0 sends nothing.
			return;
		}
		
		NetworkModule.OutPacket	outPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_ChangeNationality);
		outPacket.Encode4(flagComboBox.nCurValue);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket);
	}
}
