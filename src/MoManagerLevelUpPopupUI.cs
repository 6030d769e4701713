/*
 * A full-mask popup whose Hide also destroys its object, so a hidden instance cannot be shown
 * again.
 */
using UnityEngine;

public class MoManagerLevelUpPopupUI : MoFullMaskMultiPopup<MoManagerLevelUpPopupUI>
{
    public void Show()
    {
        base._OnShow();
    }

    public void Hide()
    {
        base._OnHide();
        Destroy(this.gameObject);
    }
}
