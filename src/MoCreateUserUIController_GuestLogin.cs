/*
 * Extends club creation for guest login: before the player step it checks the manager name with
 * the club-name validator, then stores that name and the chosen country in the base fields that
 * end the creation packet.
 */
using UnityEngine;

public class MoCreateUserUIController_GuestLogin : MoCreateUserUIController
{
    /// Unity member variables ==============================================

    [SerializeField]
    private UILabel labelManagerName;

    [SerializeField]
    private MoNationDropDownController nationDropDown;

    /// =========================================================================

    protected override void OnStepSelectAttackerPlayer()
    {
        if (!Util.CheckInvalidClubName(labelManagerName.text))
        {
            return;
        }

        sGuestLoginManagerName = labelManagerName.text;
        nGuestLoginCountry = nationDropDown.selectCountryId;

        // The base step still runs its own club-name check, so both names must pass.
        base.OnStepSelectAttackerPlayer();
    }
}
