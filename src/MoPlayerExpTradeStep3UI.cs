/*
 * Target player step of the exp trade popup. Entering loads the targets for the chosen source and
 * extraction exp, then marks any previously chosen target again. Selecting marks the player and
 * advances the popup, deselecting unmarks it, and a null player is ignored.
 */
using UnityEngine;

public class MoPlayerExpTradeStep3UI : MonoBehaviour
{
    [SerializeField]
    private PlayerExpTradePopup popup;

    [SerializeField]
    private PlayerExpTradeTargetPlayerList targetPlayerList;


    private void EnterStep()
    {
        targetPlayerList.LoadTargetPlayerList(popup.sourcePlayerInfo, popup.extractionExp);

        _SelectTargetPlayer(popup.targetPlayerInfo, true);
    }

    private void SelectTargetPlayer(PlayerInfo _playerInfo)
    {
        _SelectTargetPlayer(_playerInfo, true);

        popup.GoNext();
    }

    private void DeselectTargetPlayer(PlayerInfo _playerInfo)
    {
        _SelectTargetPlayer(_playerInfo, false);
    }

    private void _SelectTargetPlayer(PlayerInfo _playerInfo, bool isSelected)
    {
        if (_playerInfo != null) {
            targetPlayerList.OnSelectPlayer(_playerInfo.nPlayerSrl, isSelected);
        }
    }

}
