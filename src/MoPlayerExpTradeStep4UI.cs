/*
 * Shows the chosen target with the exp to be extracted. Entering shows the popup's current target,
 * selecting shows the given player, and deselecting shows no one.
 */
using UnityEngine;

public class MoPlayerExpTradeStep4UI : MonoBehaviour
{
    [SerializeField]
    private PlayerExpTradePopup popup;

    [SerializeField]
    private PlayerExpTradeSelectedTargetPlayer targetPlayerUI;


    private void EnterStep()
    {
        SelectTargetPlayer(popup.targetPlayerInfo);
    }

    private void SelectTargetPlayer(PlayerInfo _playerInfo)
    {
        targetPlayerUI.SetPlayerInfo(_playerInfo, popup.extractionExp);
    }

    private void DeselectTargetPlayer(PlayerInfo _playerInfo)
    {
        targetPlayerUI.SetPlayerInfo(null, popup.extractionExp);
    }
}
