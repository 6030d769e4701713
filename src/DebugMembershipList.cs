/*
 * Builds the debug membership popup from the serialized item list and preselects the entry with
 * key 1. It keeps selectedMembership in step with the popup, pre-fills the ID input from the saved
 * "lastLoginId", and exposes the link checkbox state to DebugLoginUi.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DebugMembershipList : MonoBehaviour
{
	[SerializeField]
	private UIPopupList _popupList;
	[SerializeField]
	private List<Item> _itemS;
	public UIInput inputId;

	[SerializeField]
	private UICheckbox _linkChekcbox;

	private void Awake()
	{
		_popupList.items.Clear();
		int currentIndex = -1 ;
        int checkKey = 1;
		string namePrefix = "[Membership] ";
		for (int i = 0; i < _itemS.Count; ++i)
		{
            // The loop does not break, so if several items have key 1 the last one is chosen.
            if (checkKey == _itemS[i].key)
            {
                currentIndex = i;
            }
            // Names are prefixed in place, so the popup strings and the names matched in
            // _OnSelectionChange agree.
            _itemS[i].name = namePrefix + _itemS[i].name;
            _popupList.items.Add(_itemS[i].name);
		}

		// If no item has key 1, a "[Membership] Unknown" item with key 1 is appended and selected.
		if( currentIndex == -1)
		{
			Item item = new Item();
			item.name = namePrefix + "Unknown";
			item.key  = checkKey;
			_itemS.Add(item);
            _popupList.items.Add(item.name);
			currentIndex = _itemS.Count - 1;
		}

        selectedMembership = _itemS[currentIndex];
        _popupList.selection = _itemS[currentIndex].name;

		_popupList.onSelectionChange = _OnSelectionChange;
        string lastLoginId = PlayerPrefs.GetString("lastLoginId");
        if (string.IsNullOrEmpty(lastLoginId) == false)
        {
            inputId.text = lastLoginId;
        }
		_linkChekcbox.startsChecked = UtilObject.UniqueInstance.UseFacebook;
	}
	
	public Item selectedMembership
	{
		get;
		internal set;
	}
	
    [Serializable]
	public class Item
	{
		public string name;
		public int key;
	}
	
	private void _OnSelectionChange(string name)
	{
        // The first item whose prefixed name equals the popup string wins; a name with no match
        // leaves the selection unchanged.
        for (int i = 0; i < _itemS.Count; ++i)
        {
            if (_itemS[i].name == name)
            {
                selectedMembership = _itemS[i];
                break;
            }
        }
	}

	public bool doMebershipLink
	{
		get { return _linkChekcbox.isChecked ; }
	}
}
