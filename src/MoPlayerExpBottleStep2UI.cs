/*
 * Shows the chosen target with the exp to add. Entering shows the popup's current target,
 * selecting shows the given player, and deselecting shows no one.
 */
using UnityEngine;

public class MoPlayerExpBottleStep2UI : MonoBehaviour
{
    [SerializeField]
    private PlayerExpBottlePopup popup;

    [SerializeField]
    private PlayerExpBottleSelectedTargetPlayer targetPlayerUI;


    private void EnterStep()
    {
        SelectTargetPlayer(popup.targetPlayerInfo);
    }

    private void SelectTargetPlayer(PlayerInfo _playerInfo)
    {
        targetPlayerUI.SetPlayerInfo(_playerInfo, popup.toAddExp);
    }

    private void DeselectTargetPlayer(PlayerInfo _playerInfo)
    {
        targetPlayerUI.SetPlayerInfo(null, popup.toAddExp);
    }
}
