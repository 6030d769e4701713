/*
 * Trade version of the result step. WaitResult disables Back and Next while the result is pending,
 * and EnterResult runs the base logic, then leaves only OK visible.
 */
using UnityEngine;

public class MoPlayerExpTradeStep5UI : PlayerExpTradeStep3UI
{
    [SerializeField]
    private UIImageButton btnBack;

    [SerializeField]
    private UIImageButton btnNext;

    [SerializeField]
    private UIImageButton btnOK;

    private void WaitResult()
    {
        btnBack.isEnabled = false;
        btnNext.isEnabled = false;
    }
    
    override protected void EnterResult()
    {
        base.EnterResult();
        
        btnBack.gameObject.SetActive(false);
        btnNext.gameObject.SetActive(false);
        btnOK.gameObject.SetActive(true);
    }
}
