/*
 * Receives step and selection messages by name from PlayerExpBottlePopup through SendMessage. It
 * forwards Next clicks to the popup's GoNext.
 */
using UnityEngine;

public class PlayerExpBottleCommonUI : MonoBehaviour
{
    [SerializeField]
    PlayerExpBottlePopup popup;

    public void Init(ItemInfo _itemInfo)
    {
    }

    public void EnterStep(PlayerExpBottlePopup.PlayerExpBottleStep eStep)
    {
    }

    public void SelectSourcePlayer(PlayerExpBottlePopup.PlayerExpBottleStep eStep)
    {
    }

    public void SelectTargetPlayer(PlayerExpBottlePopup.PlayerExpBottleStep eStep)
    {
    }

    void OnNextClicked()
    {
        // This moves the popup's step machine forward, and that may send the purchase or gift
        // request.
        popup.GoNext();
    }

    void OnBackClicked()
    {
    }


    void OnOKClicked()
    {
    }

    public void WaitResult()
    {
    }

    public void EnterResult()
    {
    }
}
