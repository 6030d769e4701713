/*
 * Source player step of the exp trade popup. Init passes the trade rate to the list. Selecting
 * marks the popup's stored source rather than the argument, so the popup must already hold it, and
 * then advances. Deselecting unmarks a non-null argument.
 */
using UnityEngine;

public class MoPlayerExpTradeStep1UI : MonoBehaviour
{
    [SerializeField]
    private PlayerExpTradePopup popup;

    [SerializeField]
    private PlayerExpTradeSourcePlayerList sourcePlayerList;


    private void Init()
    {
        sourcePlayerList.Init(popup.expTradeRate);
    }

    private void SelectSourcePlayer(PlayerInfo _playerInfo)
    {
        sourcePlayerList.OnSelectPlayer(popup.sourcePlayerInfo.nPlayerSrl, true);

        popup.GoNext();
    }

    private void DeselectSourcePlayer(PlayerInfo _playerInfo)
    {
        if (_playerInfo != null) {
            sourcePlayerList.OnSelectPlayer(_playerInfo.nPlayerSrl, false);
        }
    }
}
