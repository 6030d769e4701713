/*
 * Buy popup variant for player packs and packages. After the base setup, it shows one of two
 * paging lists and hides the other. It replaces the base layout resize with a scrollbar reset.
 */
using UnityEngine;

public class ShopUIBuyPopupImgList : ShopUIBuyPopup
{
    [SerializeField]
    private ShopUIBuyPopupPlayerPack goPlayerList;

    [SerializeField]
    private ShopUIBuyPopupPackage goPackageList;

    [SerializeField]
    private UIScrollBar functionScrollbar;

    public override void InitItemInfo(int _nItemId)
    {
        // The base class has already returned early for an unknown id, so the null check below
        // only adds the warning.
        base.InitItemInfo(_nItemId);

        ItemInfo kInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(_nItemId);
        if (kInfo == null)
        {
            F1Logger.Logger.LogWarning("ShopUIBuyPopupImgList - ItemInfo is Null");
            return;
        }

        if (kInfo.eCategoryType == ItemInfo.E_CATEGORY_TYPE.PLAYER_PACK)
        {
            goPackageList.gameObject.SetActive(false);
            // Player packs pass the item code, while packages pass the item id.
            goPlayerList.Initinfo((int)kInfo.eItemCode);
        }
        else if (kInfo.eCategoryType == ItemInfo.E_CATEGORY_TYPE.PACKAGE)
        {
            goPlayerList.gameObject.SetActive(false);
            goPackageList.Initinfo(_nItemId);
        }
    }

    /// <summary>
    /// This skips the base resize by description length and only resets the scrollbar to 0.
    /// </summary>
    protected override void UpdatePosition()
    {
        functionScrollbar.scrollValue = 0;
    }
}
