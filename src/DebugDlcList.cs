/*
 * Fills a popup with DLC server entries, selects the one matching the configured DLC address or an
 * added Unknown entry, and puts the selected entry's address in the text input on start and on
 * each selection change.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugDlcList : MonoBehaviour
{
	[System.Serializable]
	public class Item
	{
		public string name;
		public string uri;
	}

	public UIInput _input;
	[SerializeField] private UIPopupList _popupList;
	[SerializeField] private List<Item> _itemS;

	void Start()
	{
		int port = 0;
		if (!int.TryParse(Config.serverPort, out port)) 
		{
			port = -1;
		}

		_popupList.items.Clear();
		int selectedIndex = -1;

		string uri = Config.dlcUri;
		// Placeholders are rewritten before comparing, so an item matches only if it stores the
		// #file#/#version# form.
		uri = uri.Replace("{0}", "#file#");
		uri = uri.Replace("{1}", "#version#");

		const string prefix = "[DLC] ";
		for (int i = 0; i < _itemS.Count; i++)
		{
			// With duplicate addresses the last match wins.
			if (uri == _itemS[i].uri)
				selectedIndex = i;

			// Names are prefixed in place so the popup labels equal the item names, which the
			// lookup in _OnSelectionChange depends on.
			_itemS[i].name = prefix + _itemS[i].name;
			_popupList.items.Add(_itemS[i].name);
		}

		// 서버 주소가 ItemS에 없으면 해당 아이템을 리스트에 추가한다.
		if (selectedIndex == -1)
		{
			Item item = new Item();
			item.name = prefix + "Unknown";
			item.uri = uri;
			_itemS.Add(item);
			_popupList.items.Add(item.name);
			selectedIndex = _itemS.Count - 1;
		}

		_input.text = _itemS[selectedIndex].uri;
		_popupList.selection = _itemS[selectedIndex].name;
		_popupList.onSelectionChange = _OnSelectionChange;
	}

	private void _OnSelectionChange(string name)
	{
		_input.gameObject.SetActive(true);

		for (int i = 0; i < _itemS.Count; i++)
		{
			if (_itemS[i].name == name)
			{
				_input.text = _itemS[i].uri;
				return;
			}
		}
	}
}
