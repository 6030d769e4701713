/*
 * Lets the player pick a nation from a drop down. Awake builds the item list from the permanent
 * country map and shows the current choice. OnClickComboBox creates the list once and opens it
 * preselected on selectCountryId, and OnChangeNation stores the chosen key and redraws the label
 * and flag.
 */
using UnityEngine;

using System.Collections.Generic;

public class MoNationDropDownController : MonoBehaviour {
    [SerializeField]
    GameObject dropdownListPrefab;

    [SerializeField]
    UILabel labelNation;
    [SerializeField]
    UITexture textureFlag;
	
	// Property
    private MoDropDownList dropdownList;
    /// <summary>
    /// Each item's key and value are the country ID, except country 14, which uses key 9999.
    /// </summary>
    List<MoDropDownItem> itemList = new List<MoDropDownItem>();

	[HideInInspector]
	public int selectCountryId = 188;

    private string[] nationStringList;

	void Awake() {
		TFPermanentData data = TFPermanentData.UniqueInstance;
		Dictionary<int, TFCountry> countryMap = data.GetCountryMap();

        foreach (KeyValuePair<int, TFCountry> entry in countryMap) {
			TFCountry country = entry.Value;
			// IDs of 0 or less and IDs 35, 42 and 50 are left out, and the order follows the
			// dictionary's enumeration.
			if (country.nCountryID > 0) {
				if (country.nCountryID == 14) {
					// Falkland Islands (Malvinas) 2 value need!
					itemList.Add (new MoDropDownItem(9999, country.sCountryName, 9999));
				} else {
					if (country.nCountryID == 35 || country.nCountryID == 42 || country.nCountryID == 50) {
						continue;
					}
					itemList.Add (new MoDropDownItem(country.nCountryID, country.sCountryName, country.nCountryID));
				}
			}
		}

		UpdateUI();
	}
    /// <summary>
    /// 00._showDropdownList
    /// </summary>
    private void OnClickComboBox() {
        Debug.Log(string.Format("[MoNationDropDownController::OnClickComboBox]"));

        /// DropDownList에 자기 labelSelectTeamGender 좌표값을 넘겨줄까 생각했지만, 리스트뿐만 아니라 정렬할 때도 쓰이기 때문에
        /// controller에서 리스트의 로컬좌표를 잡아주는 것이 맞다고 판단.
        if (dropdownList == null) {
            // The list is instantiated once, parented under this control and offset below it;
            // later clicks reuse it.
            GameObject target = Instantiate(dropdownListPrefab) as GameObject;
            target.transform.parent = this.transform;
            target.transform.localPosition = new Vector3(0f, -82f, -50f);
            target.transform.localScale = Vector3.one;
            dropdownList = target.GetComponent<MoDropDownList>();
        }

        // Label, callback and items are reassigned on every open.
        dropdownList.labelGroup.label = labelNation;
        dropdownList.visible = true;
        dropdownList.onEndSelect = this.OnChangeNation;
        dropdownList.SetDropDownListItemWithFlag(this.itemList);

		// If no item has the current key, selectedIndex keeps its previous value.
		for (int i=0; i<itemList.Count; i++) {
			if (itemList[i].nKey == selectCountryId) {
				dropdownList.selectedIndex = i;
				break;
			}
		}
		dropdownList.BeginSelect();
	}

	/// <summary>
	/// The changed flag is ignored; the selected key is read and shown either way.
	/// </summary>
	void OnChangeNation(bool changed){
		selectCountryId = dropdownList.selectedKey;
		UpdateUI();
	}

	void UpdateUI() {
		TFPermanentData data = TFPermanentData.UniqueInstance;
		TFCountry country = null;
		// Key 9999 is mapped back to country 14 for the name lookup, while the flag is built with
		// 9999 itself.
		if (selectCountryId == 9999) {
			country = data.GetCountry (14);
		} else {
			country = data.GetCountry(selectCountryId);
		}
		// An unknown ID logs a warning and leaves the label and flag as they were.
		if (country == null) {
			F1Logger.Logger.LogWarning ("country is NULL!");
			return;
		}
		
		labelNation.text = country.sCountryName;
		
		textureFlag.gameObject.SetActive(false);
		if (selectCountryId == 9999) {
			MoFlagUi.Build(textureFlag, 9999);
		} else {
			MoFlagUi.Build(textureFlag, selectCountryId);
		}
	} 
}
