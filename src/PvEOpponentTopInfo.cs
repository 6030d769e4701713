/*
 * Shows the opponent's name, small emblem, difficulty gauge and match rewards on the PvE top bar.
 * SetTeamInfo fills the name, emblem and gauge. SetRewardInfo fills the point or cash, EXP and
 * item displays.
 */
using UnityEngine;

public class PvEOpponentTopInfo : MonoBehaviour {
    public UILabel labelCoupon;
    public UILabel labelEXP;
    public UILabel labelPoint;
    public UILabel labelTeamName;
    public UILabel labelTS;
    public UISprite spriteCoupon;	//couponImage
    public UISprite spriteNoItem;
    public UISprite spriteEXP;		//EXPImage
    public UISprite spritePoint;

    public UITexture texEmblem;
    public UISprite spriteTS;	//TS
    public UISprite spriteGuage;	//bar

    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
    }

    public void SetTeamInfo(string strTeamName, int iTeamScore, byte _nDifficult, int _nEmblemID)
    {
        labelTeamName.text = strTeamName;
        //스몰엠블렘

        SmallEmblemUi.Build(texEmblem, _nEmblemID);

        // The gauge sprite depends on the selected continent ID cast to the gauge colour enum. A
        // value matching no case leaves the sprite name null.
        Constant.PVE_GAUGECOLOR color = (Constant.PVE_GAUGECOLOR)Singleton<UserManager>.UniqueInstance.PveInfo.SelectedContientId;
        string strGaugeSprite = null;
        switch (color)
        {
            case Constant.PVE_GAUGECOLOR.ASIA1_LEVEL1:
                strGaugeSprite = "difficulty1";
                break;

            case Constant.PVE_GAUGECOLOR.ASIA2_LEVEL2:
                strGaugeSprite = "difficulty2";
                break;

            case Constant.PVE_GAUGECOLOR.AFRICA_LEVEL3:
                strGaugeSprite = "difficulty3";
                break;

            case Constant.PVE_GAUGECOLOR.AMERICA1_LEVEL4:
                strGaugeSprite = "difficulty4";
                break;

            case Constant.PVE_GAUGECOLOR.AMERICA2_LEVEL5:
                strGaugeSprite = "difficulty5";
                break;

            case Constant.PVE_GAUGECOLOR.EUROPE1_LEVEL6:
                strGaugeSprite = "difficulty6";
                break;

            case Constant.PVE_GAUGECOLOR.EUROPE2_LEVEL7:
                strGaugeSprite = "difficulty7";
                break;


        }

        // The fill is difficulty / 5 for difficulties 2 to 5; for example, 3 gives 0.6. Any other
        // value, including 0 or above 5, gives 0.2.
        float fGaugeAmount = 0.0f;
        if (_nDifficult == 5)
        {
            fGaugeAmount = 1.0f;
        }
        else if (_nDifficult == 4)
        {
            fGaugeAmount = 0.8f;
        }
        else if (_nDifficult == 3)
        {
            fGaugeAmount = 0.6f;
        }
        else if (_nDifficult == 2)
        {
            fGaugeAmount = 0.4f;
        }
        else
            fGaugeAmount = 0.2f;

        spriteGuage.spriteName = strGaugeSprite;
        spriteGuage.fillAmount = fGaugeAmount;

    }

    /// <summary>
    /// Both item sprites are hidden first, so at most one of them is shown after the checks below.
    /// </summary>
    public void SetRewardInfo(long iPoint, long iCash, long iEXP, int iItemID, int _nQuantity)
    {
        spriteCoupon.gameObject.SetActive(false);
        spriteNoItem.gameObject.SetActive(false);


        //Pvp 보상타입 Point, Level Exp, Item
        if (iPoint != 0)
        {
            labelPoint.text = iPoint.ToString("N0");
            spritePoint.spriteName = "my menu_p";
        }
        else
        {
            labelPoint.text = iCash.ToString("N0");
            spritePoint.spriteName = "my menu_c";

        }

        labelEXP.text = iEXP.ToString("N0");

        // An item ID with no shop entry is shown the same way as no item.
        if (iItemID != 0)
        {
            ItemInfo itemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(iItemID);
            if (itemInfo != null)
            {
                spriteCoupon.spriteName = itemInfo.sIconFileName;
                spriteCoupon.gameObject.SetActive(true);

                string _nameString = Singleton<StringTable>.UniqueInstance.GetString(itemInfo.nNameStringId);
                string _count;

                // A quantity of 1 or less adds nothing; 3 adds " x3" after the item name.
                if (_nQuantity <= 1)
                    _count = "";
                else
                    _count = " x" + _nQuantity.ToString();

                labelCoupon.text = (string.Format("{0}{1}", _nameString, _count));
            }
            else
            {
                labelCoupon.text = ("No Item");
                spriteNoItem.gameObject.SetActive(true);
            }

        }
        else
        {
            labelCoupon.text = ("No Item");
            spriteNoItem.gameObject.SetActive(true);

        }
    }
}
