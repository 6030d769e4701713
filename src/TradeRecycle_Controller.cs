/*
 * Runs the player recycle screen: players picked from the list fill a fixed set of input slots,
 * and once all are filled the output slot previews the result. Each change is reported by
 * SendMessage to reciever, which must handle the seven messages sent here, as
 * TradeRecycle_PlayerList does. TryRecycle checks the cost and opens the confirmation popup.
 * Recycle sends the chosen serials to the server, and the reply shows the new player's card.
 * Clicking that card resets the screen and highlights the player in the list.
 */
using UnityEngine;
using F1Logger;

public class TradeRecycle_Controller : MonoBehaviour
{
    // data
    [SerializeField]
    GameObject reciever;

    // input
    [SerializeField]
    TradeRecycle_PlayerSlotBase[] inputSlotS;

    // output
    [SerializeField]
    TradeRecycle_PlayerOutputSlotBase outputSlot;

    [SerializeField]
    UIImageButton recycleButton;

    [SerializeField]
    UILabel recycleCost;

    [SerializeField]
    UISprite readyIcon;

    [SerializeField]
    GameObject recyclePopup;

    // state
    int selectedCount = 0;

    /// <summary>
    /// Unity runs the first OnEnable after Awake but before Start, and Start does the first
    /// refresh. Skipping only that OnEnable avoids a double refresh, while later re-enables still
    /// refresh.
    /// </summary>
    bool isFirstTime = true;

    // implementations

    void Awake()
    {
        _LinkReciever();
        isFirstTime = true;
    }

    void OnEnable()
    {
        if (isFirstTime)
        {
            isFirstTime = false;
        }
        else
        {
            _Refresh();
        }
    }

    void Start()
    {
        _Refresh();
    }

    /// <summary>
    /// Fills the first empty slot. A player already in a slot, no free slot or a market-locked
    /// player changes nothing. Filling the last slot, e.g. the third of three, makes selectedCount
    /// equal the slot count and turns on ready.
    /// </summary>
    public void Select(PlayerInfo playerInfo)
    {
        if (playerInfo == null)
            return;

        TradeRecycle_PlayerSlotBase inputSlot = null;

        for (int i = 0; i < inputSlotS.Length; ++i)
        {
            TradeRecycle_PlayerSlotBase it = inputSlotS[i];

            if (it.playerInfo == playerInfo)
            {
                // A duplicate discards any empty slot found so far, so the check below returns.
                inputSlot = null;
                break;
            }

            if (it.playerInfo == null)
            {
                inputSlot = inputSlot ?? it;
            }
        }

        if (inputSlot == null)
            return;

        if (playerInfo.ePlayerLock == PlayerInfo.E_LOCK_TYPE.MARKET)
        {
            int nDlgStrKey = 200071;
            Util.AddMessageBox(nDlgStrKey);
            return;
        }

        inputSlot.playerInfo = playerInfo;
        _SendMessage("OnSelected", playerInfo);

        selectedCount += 1;

        if (selectedCount == inputSlotS.Length)
        {
            _SetReady();
        }
    }

    /// <summary>
    /// selectedCount drops below the slot count only on the step from full, e.g. 3 to 2 with three
    /// slots, so only that step calls _SetUnready.
    /// </summary>
    public void Deselect(PlayerInfo playerInfo)
    {
        if (playerInfo == null)
            return;

        TradeRecycle_PlayerSlotBase inputSlot = null;

        for (int i = 0; i < inputSlotS.Length; ++i)
        {
            if (inputSlotS[i].playerInfo == playerInfo)
            {
                inputSlot = inputSlotS[i];
            }
        }

        if (inputSlot == null)
            return;

        inputSlot.playerInfo = null;
        _SendMessage("OnDeselected", playerInfo);

        selectedCount -= 1;

        if (selectedCount == inputSlotS.Length - 1)
        {
            _SetUnready();
        }
    }

    public void TryRecycle()
    {
        if (selectedCount != inputSlotS.Length)
        {
            Logger.LogError("Recycle invalid slot count");
            return;
        }

        int cost = TFPermanentData.UniqueInstance.recycle.cost;
        if (UserManager.UniqueInstance.UserInfo.Point < cost)
        {
            Util.AddMessageBox(92000413);
            return;
        }

        // Unity doesn't send messages to inactive objects, so the popup is activated before Show
        // is sent.
        recyclePopup.SetActive(true);
        recyclePopup.SendMessage("Show", TFPermanentData.UniqueInstance.recycle.cost);
    }

    public void Recycle()
    {
        Util.LoadingEffect();
        PacketSender packetSender = new PacketSender(Protocol.ECLIENTINTER.CI_RecyclePlayers);

        for (int i = 0; i < inputSlotS.Length; ++i)
        {
            packetSender.Encode8(inputSlotS[i].playerInfo.nPlayerSrl);
        }

        // The handler is added on every send; the event holds it at most once and drops it when the
        // response fires.
        PacketHandler.UniqueInstance.OnRecyclePlayerResponseEvent.handler += _OnRecyleResponse;
        packetSender.Run();
    }

    /// <summary>
    /// Resets to the empty state: the cost label gets digit grouping, the list is rebuilt from the
    /// team's players, and the slots, preview and button are cleared.
    /// </summary>
    void _Refresh()
    {
        selectedCount = 0;
        int cost = TFPermanentData.UniqueInstance.recycle.cost;
        recycleCost.text = cost.ToString("N0");

        _SendMessage("OnRefresh", UserManager.UniqueInstance.TeamInfo.m_lPlayerList);

        for (int i = 0; i < inputSlotS.Length; ++i)
        {
            inputSlotS[i].playerInfo = null;
        }
        outputSlot.SetEmpty();

        recycleButton.isEnabled = false;
        readyIcon.spriteName = "recycle_icon_off";
    }

    /// <summary>
    /// Every slot must hold a player. Quality is the integer average plus the recycle offsets,
    /// clamped to 0..100: qualities 50, 61 and 70 average 60, and offsets -5 and +10 give 55~70.
    /// Position is the shared preferred position, or Position.END when any two differ.
    /// </summary>
    void _SetReady()
    {
        recycleButton.isEnabled = true;
        readyIcon.spriteName = "recycle_icon_on";

        // compute average quality
        int sum = 0;
        Position position = inputSlotS[0].playerInfo.GetPreferPosition();
        for (int i = 0; i < inputSlotS.Length; ++i)
        {
            PlayerInfo pInfo = inputSlotS[i].playerInfo;
            sum += inputSlotS[i].playerInfo.caConstAttr.recycleQuality;
            if (position != pInfo.GetPreferPosition())
            {
                position = Position.END;
            }
        }

        sum /= inputSlotS.Length;

        TFRecycle tfRecycle = TFPermanentData.UniqueInstance.recycle;
        outputSlot.SetPlayerInfo(position, Mathf.Max(0, sum + tfRecycle.quaulityVariationLower),
            Mathf.Min(sum + tfRecycle.quaulityVariationUpper, 100));

        _SendMessage("OnReady", null);
    }

    void _SetUnready()
    {
        outputSlot.SetEmpty();

        recycleButton.isEnabled = false;
        readyIcon.spriteName = "recycle_icon_off";

        _SendMessage("OnUnready", null);
    }

    void _LinkReciever()
    {
        _SendMessage("OnLinkController", gameObject);
    }

    void _Recycled(PlayerInfo playerInfo)
    {
        _Refresh();
        _SendMessage("OnRecycled", playerInfo);
    }

    void _SendMessage(string message, object param)
    {
        reciever.SendMessage(message, param);
    }

    /// <summary>
    /// A nonzero error refreshes the screen and shows the error; otherwise the new player is looked
    /// up by serial in the team.
    /// </summary>
    void _OnRecyleResponse(uint error, ulong playerSerial)
    {
        Util.DeleteLoadingEffect();

        if (error > 0u)
        {
            _Refresh();
            Util.AddMessageBox((ErrorCode.E_TYPE)error);
            return;
        }

        PlayerInfo playerInfo = UserManager.UniqueInstance.TeamInfo.GetPlayerBySrl((long)playerSerial);
        if (playerInfo == null)
        {
            _Refresh();
            string message = string.Format("Error : There is no player with serial {0}.", playerSerial);
            Logger.LogError(message);
            Util.AddMessageBox(message);
            return;
        }

        MoPlayerCardPopup ui = MoPlayerCardPopup.Create();
        ui.SetData(playerInfo.nPlayerID);
        // The filled slots stay until the card is clicked; only then are they cleared and the new
        // player highlighted.
        ui.onClickEvent.handler += delegate()
        {
            _Recycled(playerInfo);
        };
    }
}
