/*
 * First step of the exp bottle popup. Entering loads the target list with the popup's exp and
 * marks any previously chosen target again. Selecting marks the player and advances the popup,
 * deselecting unmarks it, and a null player is ignored.
 */
using UnityEngine;

public class MoPlayerExpBottleStep1UI : MonoBehaviour
{
    [SerializeField]
    private PlayerExpBottlePopup popup;

    [SerializeField]
    private PlayerExpBottleTargetPlayerList targetPlayerList;


    private void EnterStep()
    {
        targetPlayerList.LoadTargetPlayerList(popup.toAddExp);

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
