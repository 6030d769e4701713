/*
 * On entering, shows the popup's chosen source player together with the exp to be extracted.
 */
using UnityEngine;

public class MoPlayerExpTradeStep2UI : MonoBehaviour
{
    [SerializeField]
    private PlayerExpTradePopup popup;

    [SerializeField]
    private PlayerExpTradeSelectedSourcePlayer sourcePlayerUI;


    private void EnterStep()
    {
        sourcePlayerUI.SetPlayerInfo(popup.sourcePlayerInfo, popup.extractionExp);
    }
}
