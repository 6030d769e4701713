/*
 * Labels the current and next reserve slot counts, each after a string-table prefix and a space,
 * in N0 format (1500 gives "1,500" under an English culture). Start then removes the item's own
 * UIPanel.
 */
using UnityEngine;

public class SquadPlayerSlotExtendItem : MonoBehaviour {
	
	[SerializeField] UILabel labelCurSlotCount;
	[SerializeField] UILabel labelNextSlotCount;
	
	void Start() {
		string stringPlayerMngTicket = Singleton<StringTable>.UniqueInstance.GetString(111002002);
		labelCurSlotCount.text = Util.GetCombineString(new string[] { stringPlayerMngTicket, " ", Singleton<UserManager>.UniqueInstance.TeamInfo.GetCurReserveSlotCount().ToString("N0") });
		labelNextSlotCount.text = Util.GetCombineString(new string[] { stringPlayerMngTicket, " ", Singleton<UserManager>.UniqueInstance.TeamInfo.GetNextReserveSlotCount().ToString("N0") });
		
		UIPanel uiPanel = GetComponent< UIPanel >();
		
		if( uiPanel != null )
		{
			Object.DestroyObject( uiPanel );
		}
	}

}
