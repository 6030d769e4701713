/*
 * Full treasure reward popup. SetRewardInfo stores the stage id and fills the reward labels from
 * treasure data, with cash and EXP always shown as 0. ClickButtonOK then sends a CI_TreasureOpen
 * packet carrying that stage id. It also destroys the stage's treasure object held by
 * SelectCityConstructor and hides the popup. SetRewardInfo must run first; otherwise the packet
 * and the lookup use an old or zero stage id.
 */
using UnityEngine;
using NetworkModule;

public class TourTreasurePopup : MonoBehaviour
{
    #region Variable

    public GameObject goRewardCoupon;
    public GameObject goRewardEXP;
    public GameObject goRewardPoint;
    public GameObject goRewardCash;

    public UILabel labelCash;
    public UILabel labelPoint;
    public UILabel labelEXP;
    public UILabel labelItem;
    public UISprite spriteItem;

    /// <summary>
    /// These positions are public, so scene values can replace the identical defaults written here.
    /// </summary>
    public Vector3 vecLargeCoupon = new Vector3(75.5f, -28.0f, 0.0f);
    public Vector3 vecSmallCoupon = new Vector3(75.5f, -28.0f, 0.0f);
    public Vector3 vecLargeExpDouble = new Vector3(75.5f, 16.0f, 0.0f);
    public Vector3 vecLargeExpSingle = new Vector3(75.5f, 16.0f, 0.0f);
    public Vector3 vecSmallExp = new Vector3(75.5f, 16.0f, 0.0f);
    public Vector3 vecLargePointCash = new Vector3(75.5f, 39.0f, 0.0f);
    public Vector3 vecSmallPointCash = new Vector3(75.5f, 39.0f, 0.0f);
    public Vector3 vecSmallPointCashDouble = new Vector3(75.5f, 39.0f, 0.0f);
    public Vector3 vecSmallPointCashSingle = new Vector3(75.5f, 39.0f, 0.0f);


    public TFTourStage tfStage;
    public TFTreasure tfTreasure;
    public SelectCityConstructor cityConstructor;
    public int  nStageID = 0;
    #endregion

    #region MonoBehaviour
	void Start ()
    {
	
	}

	void Update ()
    {
	
	}
    #endregion

    #region Function

    /// <summary>
    /// An unknown treasure id logs an error and leaves every label unchanged, but nStageID has
    /// already been updated.
    /// </summary>
    public void SetRewardInfo(int iTreasureID, int _nStageID)
    {
        nStageID = _nStageID;

        tfTreasure = Singleton<TFPermanentData>.UniqueInstance.GetTourTreasure(iTreasureID);
        if (tfTreasure == null)
        {
            Debug.LogError("Error not enought Data");
            return;
        }

        // 캐쉬 없으므로 세팅 값을 0으로
        labelCash.text = "0";

        // Point
        labelPoint.text = tfTreasure.nPoint.ToString("N0");                
        
        // EXP 를 주지 않으므로 0으로
        labelEXP.text = "0";

        // Rows are rearranged and the item filled in only when the treasure has both an item and
        // points.
        if (tfTreasure.nItemID != 0)
        {
            goRewardCoupon.SetActive(true);
            if (tfTreasure.nPoint != 0)
            {
                goRewardCoupon.transform.localPosition = vecSmallCoupon;

                // The point row is placed at vecLargeExpSingle.
                goRewardPoint.transform.localPosition = vecLargeExpSingle;

                goRewardPoint.SetActive(true);
                goRewardEXP.SetActive(false);
                goRewardCash.SetActive(false);
                ItemInfo itemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(tfTreasure.nItemID);
                if (itemInfo != null)
                {
                    spriteItem.spriteName = itemInfo.sIconFileName;

                    string strItemName = Singleton<StringTable>.UniqueInstance.GetString(itemInfo.nNameStringId);

                    string strQuantity = null;
                    // A quantity of 0 or 1 shows only the item name; 2 or more appends x and the
                    // count.
                    if (tfTreasure.nItemQuantity <= 1)
                    {
                        strQuantity = string.Empty;
                    }
                    else
                    {
                        strQuantity = " x" + tfTreasure.nItemQuantity.ToString();
                    }

                    labelItem.text = strItemName + strQuantity;

                    Vector3 vecPos = spriteItem.transform.localPosition;
                    // Moves the icon to z -3, keeping its x and y.
                    spriteItem.transform.localPosition = new Vector3(vecPos.x, vecPos.y, -3.0f);
                }
            }
        }
    }

    public void ClickButtonOK()
    {
        // 보초에 보상금 정산
        OutPacket outPacket = new OutPacket(Protocol.ECLIENTINTER.CI_TreasureOpen);
        // The stage id is the only payload.
        outPacket.Encode4(nStageID);
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket, Protocol.EINTERCLIENT.NUM_IC);

        // 렌더링 중지 시킨다.
        cityConstructor = FindObjectOfType(typeof(SelectCityConstructor)) as SelectCityConstructor;
        if (cityConstructor != null)
        {
            GameObject.DestroyObject(cityConstructor.dictTreasure[nStageID]);
            // Removed after destroying, so the map no longer holds the destroyed object.
            cityConstructor.dictTreasure.Remove(nStageID);
        }

        gameObject.SetActive(false);
    }
    #endregion
}
