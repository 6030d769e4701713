/*
 * Shows one chosen player in an input slot of the recycle screen. Assigning playerInfo goes
 * through SetPlayerInfo, where null empties the slot, and the slot's close button asks
 * messageReciever to deselect the player.
 */
using UnityEngine;

public class TradeRecycle_InputSlot : TradeRecycle_PlayerSlotBase
{
    // data
    PlayerInfo _playerInfo = null;
    public override PlayerInfo playerInfo
    {
        get
        {
            return _playerInfo;
        }

        set
        {
            SetPlayerInfo(value);
        }
    }

    /// <summary>
    /// This is the quality label's parent object, so hiding it hides the whole quality group along
    /// with the label.
    /// </summary>
    GameObject _recycleQualityRoot
    {
        get
        {
            return recycleQuality.transform.parent.gameObject;
        }
    }

    [SerializeField]
    SmallPlayerPhotoUi photoUi;

    [SerializeField]
    UIRole preferPosition;

    /// <summary>
    /// Inside this class, name means this label, not the object's own name.
    /// </summary>
    [SerializeField]
    UILabel name;

    [SerializeField]
    UILabel recycleQuality;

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
        _recycleQualityRoot.SetActive(false);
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
        // The photo widget is reset only when the player ID changes, so reassigning the same
        // player keeps its current state.
        if (photoUi.id != _playerInfo.nPlayerID)
        {
            photoUi.Reset();
        }
        photoUi.id = _playerInfo.nPlayerID;
        preferPosition.gameObject.SetActive(true);
        preferPosition.Set((Position)_playerInfo.caConstAttr.nPreferPosition1);
        name.gameObject.SetActive(true);
        name.ShortenText(_playerInfo.caConstAttr.sLastName, "...");
        _recycleQualityRoot.SetActive(true);
        recycleQuality.text = _playerInfo.caConstAttr.recycleQuality.ToString();
        closeButton.SetActive(true);

        bg.spriteName = "recycle_player";
    }

    /// <summary>
    /// Doesn't empty the slot itself. The Deselect it sends, which TradeRecycle_Controller has,
    /// clears playerInfo, and that calls SetEmpty.
    /// </summary>
    void OnClose()
    {
        if (playerInfo == null)
            return;

        messageReciever.SendMessage("Deselect", playerInfo);
    }
}
