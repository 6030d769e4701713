/*
 * Popup that lets the user choose a new nationality from the country table and send it to the
 * server. Start shows the current flag and name and preselects the first other country. The first
 * OnClickComboBox builds a drop-down of every country except the current one, and later clicks
 * reuse that list. When a selection ends, OnChangeNationality finds the chosen name in the table
 * and sets the selected flag id, which OnSendChangeNationality then sends.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoChangeNationalityPopup : MonoBehaviour {

	[SerializeField]
	private MoFlagUi	texFlag;
	[SerializeField]
	private UILabel		labelNowNational;
	
	[SerializeField]
	private UILabel		labelSelectNational;
	[SerializeField]
	private MoFlagUi	texSelectFlag;

	[SerializeField]
	private GameObject dropdownListPrefab;
	private MoDropDownList dropdownList;

	private List<MoDropDownItem> dropdownItemList = new List<MoDropDownItem>();
	private int nNowIdx = 0;

	private Dictionary<int, TFFacebookCountryMatch> dictCountry;

	private void Start()
	{
		InitMoChangeNationalityPopup();
	}
	private void Update()
	{

	}

	// Init
	private void InitMoChangeNationalityPopup()
	{
		// 기본정보
		int nNowNationality = Singleton<UserManager>.UniqueInstance.UserInfo.Nationality;		// 현재국적
		texFlag.id = nNowNationality;

		TFFacebookCountryMatch data = Singleton<TFPermanentData>.UniqueInstance.GetFacebookCountryMatchInt(nNowNationality);
		// The current country name is shown only when the table has an entry for the nationality
		// id.
		if (data != null)
		{
			labelNowNational.text = data.sFacebookCountryName;
		}

        
		// 정보없을때 0, 정보있을때 첫번째 데이터...
        // 리스트가 0개일때 현재국가의 Flag ID값으로 설정...
		// Left List
		dictCountry = Singleton<TFPermanentData>.UniqueInstance.FacebookCountryDict;
        
        foreach (KeyValuePair<int, TFFacebookCountryMatch> pair in dictCountry)
        {
            // Stops at the first country other than the current one and copies its fields.
            if (pair.Value.nInGameCountry != nNowNationality)
            {
                texSelectFlag.id = pair.Value.nInGameCountry;
                labelSelectNational.text = pair.Value.sFacebookCountryName;
                break;
            }                                
        }		
	}

	// 국가변경하기 버튼 클릭
	private void OnSendChangeNationality()
	{
		// A selected id of 0 sends nothing.
		if (texSelectFlag.id == 0)
		{
			return;
		}
		else
		{
			NetworkModule.OutPacket pktchangeClubName = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_ChangeNationality);
			// The packet carries the selected in-game country id as a 4-byte value.
			pktchangeClubName.Encode4(texSelectFlag.id);
			MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(pktchangeClubName, Protocol.EINTERCLIENT.NUM_IC);
		}
	}

	// 리스트 오픈
	private void OnClickComboBox()
	{
		// The drop-down and its item list are built only once; later clicks reopen the same
		// instance.
		if (dropdownList == null)
		{
			// Load Prefab.
			GameObject prefab = Instantiate(dropdownListPrefab) as GameObject;
			prefab.transform.parent = this.transform;
			prefab.transform.localPosition = new Vector3(0f, -82f, -50f);
			prefab.transform.localScale = Vector3.one;

			dropdownList = prefab.GetComponent<MoDropDownList>();

			dropdownItemList.Clear();

			int nNowNationality = Singleton<UserManager>.UniqueInstance.UserInfo.Nationality;		// 현재국적

			// Entries for the user's own nationality are left out of the list.
			int i = 0;
			foreach (KeyValuePair<int, TFFacebookCountryMatch> pair in dictCountry)
			{
                if (pair.Value.nInGameCountry == nNowNationality)
                    continue;

				MoDropDownItem item = new MoDropDownItem(pair.Key, pair.Value.sFacebookCountryName, pair.Value.nInGameCountry);
				dropdownItemList.Add(item);

				if (pair.Value.nInGameCountry == nNowNationality)		// 얻어지는 nInGameCountry의 도시번호가 기존 국적번호와 같다면
				{
					nNowIdx = i;
				}

                if( nNowIdx == 0 )
                    i++;
			}
		}

		// The drop-down writes the chosen name into labelSelectNational, which OnChangeNationality
		// reads back.
		dropdownList.labelGroup.label = labelSelectNational;
		dropdownList.visible = true;
		dropdownList.onEndSelect = OnChangeNationality;


		dropdownList.SetDropDownListItemWithFlag(dropdownItemList);
		dropdownList.selectedIndex = nNowIdx;

		dropdownList.BeginSelect();
	}


	// 리스트 클릭시 리스트에 들어간 변수값을 각각 넣어준다, 이미 리스트에 적용되어있음
	private void OnChangeNationality(bool changed)
	{
		TFFacebookCountryMatch data = null;
		foreach (KeyValuePair<int, TFFacebookCountryMatch> pair in dictCountry)
		{
			// Countries are matched by display name, so the first table entry with that name wins.
			if (labelSelectNational.text == pair.Value.sFacebookCountryName)		// 라벨내 텍스트값과 일치하는 국가명을 리스트 내에서 체크
			{
				data = pair.Value;
				break;
			}
		}

		if (data != null)
		{
			texSelectFlag.gameObject.SetActive(false);		// 국기 일시정지

			texSelectFlag.id = data.nInGameCountry;			// 님버 바꿔주고
			labelSelectNational.text = data.sFacebookCountryName;
		}
		else
		{
			// If no name matches, a warning is logged and the selected flag keeps its previous id.
			F1Logger.Logger.LogWarning("No TFFacebookCountryMatch Data! [OnChangeNationality]");
			return;
		}
	}
}
