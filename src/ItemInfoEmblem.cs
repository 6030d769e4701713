/*
 * An emblem shop item that, after a purchase, also reads the user's free data from the packet,
 * stores it and refreshes the jersey view of an open shop. It refuses a purchase when the user
 * already owns the emblem. In the Club scene it reinitialises the club popup after a successful
 * buy.
 */
using UnityEngine;
using NetworkModule;

public class ItemInfoEmblem : ItemInfo
{
	public ItemInfoEmblem ()
	{
	}

    public override string ToString()
    {
        return string.Format("[ItemInfoEmblem::ToString] nItemId[{0}] eItemCode[{1}]", nItemId, eItemCode);
    }

    public override void DecodeBuyResultPacket(InPacket iPacket)
    {
        // The free data follows the cash and point fields, so the base decode must run first.
        base.DecodeBuyResultPacket(iPacket);

        FreeData userFreeData = new FreeData();
        userFreeData.DecodeFrom( iPacket );
        Singleton<UserManager>.UniqueInstance.freeDataManager.UpdateFreeData( userFreeData );

        MoShopUIController uiController = UnityEngine.Object.FindObjectOfType(typeof(MoShopUIController)) as MoShopUIController;
        if( uiController != null )
        {
            uiController.UpdateJerseyUI();
        }
    }
    
    public override ErrorCode.E_TYPE CanBuyItem()
    {
        ErrorCode.E_TYPE eResult = base.CanBuyItem();
        
        if( eResult == ErrorCode.E_TYPE.ITEM_ERROR_CODE_BEGIN )
        {
            if( Singleton<UserManager>.UniqueInstance.HasEmblem( nJerseyEmblemId ) )
            {
                eResult = ErrorCode.E_TYPE.ITEM_HAVE_EMBLEM;
            }
        }
        
        return eResult;    
    }

    public override void BuyResultSuccessAction()
    {
        base.BuyResultSuccessAction();

        if(Application.loadedLevelName == "Club")
        {
            // The named object or its component may be absent. The catch logs a warning so the
            // purchase flow continues.
            try
            {
                ClubPopup clubPopup = GameObject.Find("Panel_ClubPopup").GetComponent<ClubPopup>();
                clubPopup.InitClubPopup( clubPopup.ePopup );
            }
            catch
            {
                Debug.LogWarning( "Not Find Club!" );
            }
        }
    }
};
