/*
 * Fills a small popup with the rewards of a tour treasure, read from static data by id. The point
 * label is always filled. When the treasure gives an item, the coupon slot is shown. The popup
 * switches to the combined point-and-item layout, with icon and name, only when the treasure also
 * gives points.
 */
using UnityEngine;

public class TourTreasurePopupSmall : MonoBehaviour
{
    public UISprite spriteBackground;
    public GameObject goRewardPoint;
    public GameObject goRewardCash;
    public GameObject goRewardEXP;
    public GameObject goRewardCoupon;
    public UILabel labelPoint;
    public UILabel labelCash;
    public UILabel labelEXP;
    public UILabel labelCoupon;

    public UISprite spritePointBg;
    public UISprite spriteCashBg;
    public UISprite spriteEXPBg;
    public UISprite spriteCouponBg;
    public UILabel labelTreasure;

    /// <summary>
    /// Local positions used only in the layout for an item combined with points.
    /// </summary>
    private Vector3 vecLargeExpSingle = new Vector3( 3, 21, 0 );
    private Vector3 vecSmallCoupon = new Vector3( -3, -24.5f, 0 );

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    /// <summary>
    /// If the id has no static data, an error is logged and the popup is left unchanged. With no
    /// item, nothing is changed except the point label.
    /// </summary>
    public void SetTreasureInfo(int treasureID)
    {
        TFTreasure info = TFPermanentData.UniqueInstance.GetTourTreasure( treasureID );
        if ( info == null )
        {
            Debug.LogError( "Error not enought Data" );
            return;
        }

        labelPoint.text = info.nPoint.ToString( "N0" );

        if ( info.nItemID != 0 )
        {
            goRewardCoupon.SetActive( true );

            if ( info.nPoint != 0 )
            {
                spriteBackground.spriteName = "tooltip_bg4";
                spriteBackground.MakePixelPerfect();

                goRewardCoupon.transform.localPosition = vecSmallCoupon;
                goRewardPoint.transform.localPosition = vecLargeExpSingle;
                labelTreasure.transform.localPosition = new Vector3( 0, 46, -1 );

                goRewardPoint.SetActive( true );
                goRewardEXP.SetActive( false );
                goRewardCash.SetActive( false );

                spriteBackground.MakePixelPerfect();

                ItemInfo itemInfo = ShopManager.UniqueInstance.GetItemInfo( info.nItemID );
                if ( itemInfo != null )
                {
                    spriteCouponBg.spriteName = itemInfo.sIconFileName;

                    string sItemName = StringTable.UniqueInstance.GetString( itemInfo.nNameStringId );
                    string sCount = null;
                    // The count suffix appears only above one: quantity 3 gives " x3", while 1 or
                    // 0 give nothing.
                    if ( info.nItemQuantity <= 1 )
                        sCount = string.Empty;
                    else
                        sCount = " x" + info.nItemQuantity.ToString();

                    labelCoupon.text = sItemName + sCount;

                    // Only z changes, to -15, and x and y are kept.
                    Vector3 vec = spriteCouponBg.transform.localPosition;
                    spriteCouponBg.transform.localPosition = new Vector3( vec.x, vec.y, -15 );
                }
            }
        }
    }
}
