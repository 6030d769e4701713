/*
 * Describes one shop item decoded from a packet and answers the shop UI's questions about it: its
 * tag, price labels, whether it is on sale and whether the user can buy it. DecodeFrom fills the
 * fields in a fixed wire order, then picks the platform's sale id and flips the sign of the string
 * ids. Optional limited-sale data drives the limited, time-limited and count-limited checks. After
 * a purchase, the buy-result decode updates the user's cash and points, and the success or fail
 * action closes the buy popup and shows a message. Subclasses extend these steps through virtual
 * methods.
 */
using UnityEngine;
using System;
using NetworkModule;

public class ItemInfo : IComparable<ItemInfo>
{
    // - 테이블 정보 - 간편 접근
	public int 	nItemId;
	public ItemCode.E_CODE	eItemCode;
	public int 	nPriority;
	public int 	nNameStringId;
	public E_SALE_TYPE 	eSaleType;
	public E_CATEGORY_TYPE eCategoryType;
	public E_PRICE_TYPE	ePriceType;
	public int	nPrice;
	public int	nDiscountPercentage;
	public int	nCount;
	public E_COUNT_TYPE	eCountType;
	public int	nShortDescStringId;
	public int	nLongDescStringId;
	public string	sIconFileName;
	public int 	nJerseyEmblemId;

	// - 판매 유효기간
	public DateTime stUseStartDate;
	public DateTime stUseEndDate;
	
	// - 선물하기 여부
	public bool fGift;

    // - 기획상の 판매목록 제외 상품 처리
    public bool fSaleStatus;

	public enum E_CATEGORY_TYPE
	{
		ALL,
		JERSEY,
		EMBLEM,
		PLAYER_PACK,
		RECOVERY,
		POINT,
		FP,
		PACKAGE,
		CASH,
	};
	
	public enum E_SALE_TYPE
	{
		NORMAL,
		HOT,
		NEW,
		EVENT
	};
	
	public enum E_PRICE_TYPE
	{
		CASH,
		POINT,
		FP,
		REAL_MONEY,
	};
	
	public enum E_REAL_MONEY_TYPE
	{
		USD,
		THB,
		
		NUM,
	};
	
	public enum E_COUNT_TYPE
	{
		NONE,
		UNIT,
		CASH,
		POINT,
	};

	public int	nSaleinfoId;
	public string sSaleInfoId;
	
	/// <summary>
	/// The array is sized by the NUM member, giving one price per real-money currency. DecodeFrom
	/// fills it in enum order.
	/// </summary>
	public float[] aRealMoneyPrice	= new float[(int)E_REAL_MONEY_TYPE.NUM];

    // 한정 아이템 정보
    public ItemLimitedInfo pLimitedInfo;

    // 패키지 아이템 여부
    public bool fPackageItem;

	/// <summary>
	/// ePriceType and the two sale dates are not set here, so they keep their type defaults.
	/// </summary>
	public ItemInfo()
	{
		nItemId = 0;
		eItemCode = ItemCode.E_CODE.NONE;
		nPriority = 0;
		nNameStringId = 0;
		eSaleType = E_SALE_TYPE.NORMAL;
		eCategoryType = E_CATEGORY_TYPE.ALL;
		nPrice = 0;
		nDiscountPercentage = 0;
		nCount = 0;
		eCountType = E_COUNT_TYPE.NONE;
		nShortDescStringId = 0;
		nLongDescStringId = 0;
		sIconFileName = string.Empty;
		nJerseyEmblemId = 0;
		fGift = false;
        fSaleStatus = false;
        nSaleinfoId = 0;
        sSaleInfoId = string.Empty;

		for( int i=0; i<aRealMoneyPrice.Length; ++i )
		{
			aRealMoneyPrice[i]	= 0.0f;
		}

        pLimitedInfo = null;
        fPackageItem = false;
	}
	
	/// <summary>
	/// Fields are read in exact wire order. Adding, removing or reordering any read shifts every
	/// field after it.
	/// </summary>
	public void DecodeFrom( InPacket iPacket )
	{
		nItemId = (int)iPacket.Decode4();
		eItemCode = (ItemCode.E_CODE)(int)iPacket.Decode4();
		nPriority = (int)iPacket.Decode4();
		nNameStringId = (int)iPacket.Decode4();
		eSaleType = (E_SALE_TYPE)(int)iPacket.Decode4();
		eCategoryType = (E_CATEGORY_TYPE)(int)iPacket.Decode4();
		ePriceType = (E_PRICE_TYPE)(int)iPacket.Decode4();
		nPrice = (int)iPacket.Decode4();
		nDiscountPercentage = (int)iPacket.Decode4();
		nCount = (int)iPacket.Decode4();
		eCountType = (E_COUNT_TYPE)(int)iPacket.Decode4();
		nShortDescStringId = (int)iPacket.Decode4();
		nLongDescStringId = (int)iPacket.Decode4();
		sIconFileName = iPacket.DecodeStr();
		nJerseyEmblemId = (int)iPacket.Decode4();
		stUseStartDate = iPacket.DecodeDateTime( true );
		stUseEndDate = iPacket.DecodeDateTime( true );
		fGift = iPacket.DecodeBoolean();
		// This boolean is read only to move past it; its value is not kept.
		iPacket.DecodeBoolean();
		fSaleStatus = iPacket.DecodeBoolean();
		// Both sale ids are read so the packet position stays aligned, but only one of them is
		// kept below.
		string sEnSaleInfoId = iPacket.DecodeStr();
	    string sIosSaleInfoId = iPacket.DecodeStr();

		for( int i=0; i<aRealMoneyPrice.Length; ++i )
		{
			aRealMoneyPrice[i]	= iPacket.DecodeFloat();
		}

        // iPhone players get the iOS sale id; every other platform gets the other one.
        if( Application.platform == RuntimePlatform.IPhonePlayer )
        {
            sSaleInfoId = sIosSaleInfoId;
        }
        else
        {
            sSaleInfoId = sEnSaleInfoId;
        }
		

		// The three string ids are stored with their sign flipped, so a wire value of 5 becomes
		// -5.
		nNameStringId = -nNameStringId;
		nShortDescStringId = -nShortDescStringId;
		nLongDescStringId = -nLongDescStringId;

        // 한정 아이템 정보
        bool fLimited = iPacket.DecodeBoolean();
        // Limited data follows in the packet only when this flag is true. A null pLimitedInfo
        // makes every limited check below return false.
        if( fLimited == true )
        {
            pLimitedInfo = new ItemLimitedInfo();
            pLimitedInfo.DecodeFrom( iPacket );
        }
        else
        {
            pLimitedInfo = null;
        }
        
        //  패키지 상품 여부
        fPackageItem = iPacket.DecodeBoolean();

	}

    public override string ToString()
    {
        return string.Format( "[ItemInfo::ToString] nItemId[{0}] eItemCode[{1}]", nItemId, eItemCode );
    }
    
    //----------------------------------------------------------------
    // 아이템 상태 정보
    //----------------------------------------------------------------
    public bool IsLimitedItem()
    {
        return ( pLimitedInfo != null );
    }
    
    public bool IsTimeLimitedItem()
    {
        bool bTIF_TRUE = true;
        return ( pLimitedInfo != null && pLimitedInfo.fTimeLimitedItem == bTIF_TRUE );
    }

    public bool IsCountLimitedItem()
    {
        // An item counts as count-limited only when its limit is positive.
        return ( pLimitedInfo != null && pLimitedInfo.nLimitedCount > 0 );
    }

    public bool CanBuyTimeLimitedItem()
    {
        return ( pLimitedInfo != null && pLimitedInfo.CanBuyTimeLimitedItem() );
    }

    public int GetLimitedRemainCount()
    {
        if( pLimitedInfo != null )
        {
            return pLimitedInfo.nLimitedRemainCount;
        }

        return 0;
    }
    
    public void UpdateLimitedRemainCount(int nRemainCount)
    {
        if( pLimitedInfo != null )
        {
            // Negative updates are clamped, so -2 is stored as 0.
            pLimitedInfo.nLimitedRemainCount = Mathf.Max( 0, nRemainCount );
        }
    }

    public bool IsPackageItem()
    {
        return this.fPackageItem;
    }
    
    //----------------------------------------------------------------
    // 아이템 정보 이팩트 정보
    //----------------------------------------------------------------
    public bool IsDiscountItem()
    {
        return ( this.nDiscountPercentage > 0 );
    }
    
    public bool IsHotItem()
    {
        return (this.eSaleType == ItemInfo.E_SALE_TYPE.HOT);
    }
    
    public bool IsNewItem()
    {
        return (this.eSaleType == ItemInfo.E_SALE_TYPE.NEW);
    }

    //----------------------------------------------------------------
    // ItemInfo Functions
    //----------------------------------------------------------------
    public int CompareTo(ItemInfo other)
    {
        // Orders items by ascending nPriority. For priorities 3 and 7 this returns -4, which puts
        // the first item earlier.
        return nPriority - other.nPriority;
    }

    public virtual void DecodeBuyResultPacket( InPacket iPacket )
    {
        // The packet carries the user's new cash and point totals, and these replace the stored
        // values.
        uint nCash = iPacket.Decode4();
        uint nPoint = iPacket.Decode4();

        Debug.Log( string.Format( "[ItemInfo::DecodeBuyResultPacket] nCash[{0}] nPoint[{1}]", nCash, nPoint ) );

        Singleton<UserManager>.UniqueInstance.GetUserInfo().Cash = nCash;
        Singleton<UserManager>.UniqueInstance.GetUserInfo().Point = nPoint;
    }
    
    public virtual void BuyResultSuccessAction()
    {
        MoShopBuyPopup popup = UnityEngine.Object.FindObjectOfType( typeof( MoShopBuyPopup ) ) as MoShopBuyPopup;
        if( popup != null )
        {
            popup.gameObject.SetActive( false );
        }

		MonoSingleton<SoundManager>.UniqueInstance.PlayEffect( Sound.E_AUDIOCLIP_TYPE.UI_Buy_Success, false );

        // ITEM_ERROR_CODE_BEGIN serves as the plain purchase-success message; package items get
        // their own message.
        if( IsPackageItem() == false )
        {
            Util.AddMessageBox( ErrorCode.E_TYPE.ITEM_ERROR_CODE_BEGIN );
        }
        else
        {
            Util.AddMessageBox( ErrorCode.E_TYPE.ITEM_SUCCESS_PACKAGE );
        }
    }
    
    public virtual void BuyResultFailAction( ErrorCode.E_TYPE _errorCode )
    {
        Util.AddMessageBox( _errorCode );
    }
    
    /// <summary>
    /// The checks run in priority order, so a HOT item that is also discounted gets the hot tag.
    /// When no tag applies, the method returns false and empties both outputs.
    /// </summary>
    public bool GetTagInfo( ref string tagSpriteName, ref int tagLabelStringId )
    {
        if( eSaleType == E_SALE_TYPE.EVENT )
        {
            tagSpriteName = "label_limited";
            tagLabelStringId = 100023;
        }
        else if( eSaleType == E_SALE_TYPE.NEW )
        {
            tagSpriteName = "label_new";
            tagLabelStringId = 100003;
        }
        else if (eSaleType == E_SALE_TYPE.HOT)
        {
            tagSpriteName = "label_hot";
            tagLabelStringId = 100004;
        }
        else if (IsLimitedItem())
        {
            tagSpriteName = "label_limited";
            tagLabelStringId = 100005;
        }
        else if (IsDiscountItem())
        {
            tagSpriteName = "label_dis";
            tagLabelStringId = 100006;
        }
        else
        {
            tagSpriteName = string.Empty;
            tagLabelStringId = 0;
            return false;
        }

        return true;
    }

    /// <summary>
    /// With the arrow flag, a discounted item shows the original price in grey followed by the
    /// reduced cost in red. With only fDiscount, the reduced cost is shown. Otherwise the full
    /// price is shown.
    /// </summary>
    public string GetCostLabel(bool fShowDiscountArrow, bool fDiscount)
    {
        if (fShowDiscountArrow)
        {
            if( IsDiscountItem() == true )
            {
                return string.Format( "[B4B4B4]{0}[-]   [FF0000]{1}[-]", Util.GetCostLabelString(nPrice), Util.GetCostLabelString(GetCost()) );
            }
            return Util.GetCostLabelString(GetCost());
        }
        else if (fDiscount)
        {
            return Util.GetCostLabelString(GetCost());
        }
        return Util.GetCostLabelString(nPrice);
    }

    public int GetDiscountCost()
    {
        // Integer math truncates. A price of 1250 at 15 percent gives 18750 / 100 = 187, so
        // GetCost returns 1063.
        return nPrice * nDiscountPercentage / 100;
    }

    public string GetDiscountCostLabel()
    {
        return Util.GetCostLabelString(GetDiscountCost());
    }

    public int GetCost()
    {
        return nPrice - GetDiscountCost();
    }

    public string GetCostTypeSpriteName()
    {
        if( ePriceType == E_PRICE_TYPE.CASH )
        {
            return "i_c_80";
        }
        else if( ePriceType == E_PRICE_TYPE.POINT )
        {
            return "i_p_80";
        }
        else if( ePriceType == E_PRICE_TYPE.FP )
        {
            return "i_fp_80";
        }
        else if( ePriceType == E_PRICE_TYPE.REAL_MONEY )
        {
            // Real-money items pick the currency icon from the language option: the Thai language
            // shows the baht icon, and any other language shows the dollar icon.
            int nCountryType = Singleton<UserManager>.UniqueInstance.optionManager.GetOption( option.E_TYPE.LANGUAGE );
            
            if(nCountryType == (int)StringTable.eLanguage.THA)
            {
                return "i_thb";           
            }
            else
            {
                return "i_usd";
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// The checks run in order and the first failure is returned; ITEM_ERROR_CODE_BEGIN means the
    /// item can be bought. The subclasses shown call this first and add their own checks only when
    /// it passes.
    /// </summary>
    public virtual ErrorCode.E_TYPE CanBuyItem()
    {
        if( IsTimeLimitedItem() == true && CanBuyTimeLimitedItem() == false )
        {
            return ErrorCode.E_TYPE.ITEM_TIME_LIMITED_ITEM_ERROR;
        }

        if( IsCountLimitedItem() == true && GetLimitedRemainCount() <= 0 )
        {
            return ErrorCode.E_TYPE.ITEM_SOLD_OUT;
        }
        
        if( Singleton<UserManager>.UniqueInstance.UserInfo.HasEnoughMoney( this ) == false )
        {		
			switch( ePriceType )
			{
			case ItemInfo.E_PRICE_TYPE.CASH:	return ErrorCode.E_TYPE.ITEM_NOT_ENOUGH_CASH;
			case ItemInfo.E_PRICE_TYPE.POINT:	return ErrorCode.E_TYPE.ITEM_NOT_ENOUGH_POINT;
			case ItemInfo.E_PRICE_TYPE.FP:	    return ErrorCode.E_TYPE.ITEM_NOT_ENOUGH_FP;
			// Real-money and any other price type fall back to the not-enough-cash error.
			default: 					        return ErrorCode.E_TYPE.ITEM_NOT_ENOUGH_CASH;
			}
        }

        return ErrorCode.E_TYPE.ITEM_ERROR_CODE_BEGIN;
    }
    
    public bool IsSaleItem(ShopUIController.E_TAB_TYPE_DETAIL _type)
    {
        // 기획상の 판매목록 제외
        if( fSaleStatus == false && Singleton<TFEventManager>.UniqueInstance.IsActiveEventOpenClientSceneID( Constant.EventOpenClientScene.Shop, nItemId ) == false )
        {
            return false;
        }

        // 현재 탭과 카테고리가 안맞으면.. 패스~
        if (_type != ShopUIController.E_TAB_TYPE_DETAIL.HOME && eCategoryType != ItemInfo.E_CATEGORY_TYPE.ALL && eCategoryType != (ItemInfo.E_CATEGORY_TYPE)_type)
        {
            return false;
        }

        // 한정품인데 레벨에 맞지 않으면.. 패스~
        if (IsTimeLimitedItem() == true && CanBuyTimeLimitedItem() == false)
        {
            return false;
        }
        
        // 판매 기간이 아니면.. 패스~
        if (ServerTimer.Now < stUseStartDate || stUseEndDate < ServerTimer.Now)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns an empty name; subclasses can override this to supply one.
    /// </summary>
    public virtual string GetExtraPopupName()
    {
        return string.Empty;
    }
};
