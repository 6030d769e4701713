/// <summary>
/// Show activates the popup before calling _OnShow; Hide calls _OnHide, then Close on the attached
/// EventRewardPopup.
/// </summary>
public class MoEventRandomRewardPopup : MoFullMaskMultiPopup<MoEventRandomRewardPopup>
{
    public void Show()
    {
        gameObject.SetActive(true);
        _OnShow();
    }
    
    public void Hide()
    {
        _OnHide();
        gameObject.GetComponent<EventRewardPopup>().Close();
    }
}
