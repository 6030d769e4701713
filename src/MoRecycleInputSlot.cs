/*
 * Shows one recycle input slot: assigning a player to playerInfo fills the photo, role, shortened
 * last name and recycle quality, while null empties the slot and hides those widgets. The close
 * button asks the message receiver to deselect the slot's player.
 */
using UnityEngine;

public class MoRecycleInputSlot : TradeRecycle_PlayerSlotBase
{
	public override PlayerInfo playerInfo
	{
		get { return _playerInfo; }
		set { SetPlayerInfo(value); }
	}
	PlayerInfo _playerInfo;

	[SerializeField]
	LargePlayerPhotoUi photoUi;
	[SerializeField]
	MoPreferedRole preferPosition;
	[SerializeField]
	UILabel name;
	[SerializeField]
	UILabel recycleQuality;
	[SerializeField]
	GameObject recycleQualityRoot;
	[SerializeField]
	UISprite bg;
	[SerializeField]
	GameObject closeButton;
	[SerializeField]
	GameObject messageReciever;

	public void SetEmpty()
	{
		_playerInfo = null;

		photoUi.gameObject.SetActive(false);
		preferPosition.gameObject.SetActive(false);
		name.gameObject.SetActive(false);
		recycleQualityRoot.SetActive(false);
		closeButton.SetActive(false);

		bg.spriteName = "recycle_player_empty";
	}

	public void SetPlayerInfo(PlayerInfo aPlayerInfo)
	{
		if (aPlayerInfo == null)
		{
			SetEmpty();
			return;
		}

		_playerInfo = aPlayerInfo;

		photoUi.gameObject.SetActive(true);
		// The photo is reset only when the player id changes, so assigning the same player again
		// keeps the loaded photo.
		if (photoUi.id != _playerInfo.nPlayerID) photoUi.Reset();
		photoUi.id = _playerInfo.nPlayerID;

		preferPosition.gameObject.SetActive(true);
		preferPosition.SetPosition((Position)_playerInfo.caConstAttr.nPreferPosition1);

		name.gameObject.SetActive(true);
		UILabelExtension.ShortenText(name, _playerInfo.caConstAttr.sLastName);

		recycleQualityRoot.SetActive(true);
		recycleQuality.text = _playerInfo.caConstAttr.recycleQuality.ToString();

		closeButton.SetActive(true);

		bg.spriteName = "recycle_player";
	}

	void OnClose()
	{
		// An empty slot sends nothing.
		if (playerInfo == null)
			return;

		messageReciever.SendMessage("Deselect", playerInfo);
	}
}
