/*
 * Drives the target-player step of the experience bottle popup. Entering it shows the step's
 * columns, refreshes the list with the popup's extraction amounts and reselects the popup's
 * current target; leaving it just hides the columns.
 */
using UnityEngine;

public class PlayerExpBottleStep1UI : MonoBehaviour {
    [SerializeField] private PlayerExpBottlePopup popup;

    [SerializeField] private GameObject[] step1Columns;

    [SerializeField] private PlayerExpBottleTargetPlayerList targetPlayerList;
    [SerializeField] private GameObject step1Bottom;
    [SerializeField] private PlayerExpBottleSelectedTargetPlayer targetPlayerUI;


    public void Init()
    {
        DeselectTargetPlayer(null);
    }


    private void EnterStep()
    {
        ChangeActive(true);

        // The list must load first, because refreshing each item clears its highlight; selecting
        // afterwards keeps the chosen player marked.
        targetPlayerList.LoadTargetPlayerList(popup.toAddExp);
        SelectTargetPlayer(popup.targetPlayerInfo);
    }


    private void ExitStep()
    {
        ChangeActive(false);
    }


    private void ChangeActive( bool isActive )
    {
        for (int i = 0; i < step1Columns.Length; i++)
        {
            step1Columns[i].SetActive(isActive);
        }
    }

    private void SelectTargetPlayer(PlayerInfo _playerInfo)
    {
        targetPlayerUI.SetPlayerInfo(_playerInfo, popup.toAddExp);
        if ( _playerInfo != null) targetPlayerList.OnSelectPlayer(_playerInfo.nPlayerSrl, true);
            
    }


    /// <summary>
    /// The summary panel is always cleared, but the list highlight is removed only when a player is
    /// given, so Init passing null only blanks the panel.
    /// </summary>
    private void DeselectTargetPlayer(PlayerInfo _playerInfo)
    {
        targetPlayerUI.SetPlayerInfo(null, popup.toAddExp);
        if ( _playerInfo != null) targetPlayerList.OnSelectPlayer(_playerInfo.nPlayerSrl, false);
    }
}
