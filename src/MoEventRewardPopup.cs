/// <summary>
/// Shows by activating, then calling _OnShow; hides by calling _OnHide, then closing its
/// EventRewardPopup.
/// </summary>
public class MoEventRewardPopup : MoFullMaskMultiPopup<MoEventRewardPopup>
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
