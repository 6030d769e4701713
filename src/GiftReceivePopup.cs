/*
 * Detail popup for one gift, plus the request to claim it. SetReceivePopup, reached from
 * GiftCheckPopupOpen.OpenGiftReceivePopup, copies the serial, item id and type into fields and
 * fills the icon and text through SetItemTable. SendGiftSrl claims by that serial. Items that name
 * an extra popup open that prefab instead; everything else sends CI_ProvideGift. RefreshGiftBox
 * removes the gift locally and rebuilds the list through giftController. Disabling the popup
 * refreshes the count badge.
 */
using UnityEngine;

public class GiftReceivePopup : MonoBehaviour {

	/// <summary>
	/// Must be assigned for RefreshGiftBox to rebuild the list.
	/// </summary>
	public GiftPopup_UI_Controller giftController;

	public UILabel	labelItemName;
	public UILabel	labelContents;
	
	public UISprite spriteItem;	// Item을 Atlas에 넣고 스프라이트로 처리함.
	public UITexture textureItem;

	// 선물 받기에 필요한 데이터
	public ulong	nGiftSrl;
	public int nItemID;
	public Constant.GIFT_TYPE eGiftType;
	
	void OnDisable()
	{
		// FindObjectOfType finds only active objects, so the badge refresh is skipped when no
		// badge is showing.
		GiftCount pGiftCount = FindObjectOfType(typeof(GiftCount)) as GiftCount;
		if( pGiftCount != null )
		{
			pGiftCount.SetGiftCount();
		}
	}

	public void SetReceivePopup(GiftData pData)
	{
		if (pData == null)
		{
			Debug.LogError("GiftReceivePopup.cs -> pData is NULL");
			return;
		}

		nGiftSrl = pData.nGiftSrl;
		nItemID = pData.nItemID;
		eGiftType = pData.eGiftType;
		
		SetItemTable(pData);
	}
	public string GetDateToString(System.DateTime date)
	{
		string sDate = null;
		// Parts are not zero-padded, so month 3 and day 7 end as "…/3/7".
		sDate = date.Year + "/" + date.Month + "/" + date.Day;
		return sDate;
	}
	
	public void SetItemTable(GiftData pData)
	{
		// Visibility is reset on every call because the popup is reused; only the jersey and
		// emblem branches switch to the texture.
		textureItem.gameObject.SetActive(false);
		spriteItem.gameObject.SetActive(true);
		switch( pData.eGiftType )
		{
		case ( Constant.GIFT_TYPE.E_GIFT_TYPE_POINT ):
			spriteItem.spriteName = "point4";
			labelItemName.stringId = 200013;
			// For this type and the cash, FP and energy types, nItemID holds the amount. N0 adds
			// group separators, for example 12500 becomes "12,500" under a comma culture.
			labelContents.text = string.Format( StringTable.UniqueInstance.GetString(60001005), pData.nItemID.ToString("N0") );
			break;
		case( Constant.GIFT_TYPE.E_GIFT_TYPE_CASH ):
			spriteItem.spriteName = "cash4";
			labelItemName.stringId = 200012;
			labelContents.text = string.Format( StringTable.UniqueInstance.GetString(60001006), pData.nItemID.ToString("N0") );
			break;
		case( Constant.GIFT_TYPE.E_GIFT_TYPE_FP ):
			spriteItem.spriteName = "i_fp";
			labelItemName.stringId = 200038;
			labelContents.text = string.Format( StringTable.UniqueInstance.GetString(60001007), pData.nItemID.ToString("N0") );
			break;
		case( Constant.GIFT_TYPE.E_GIFT_TYPE_ITEM ):
			ItemInfo item = ShopManager.UniqueInstance.GetItemInfo( pData.nItemID );
			if( item == null )
			{
				Debug.LogError("GiftReceivePopup.cs -> ItemInfo is NULL");
				// Breaking here leaves the icon and text as they were from the previous gift
				// shown.
				break;
			}
			if( item.eCategoryType == ItemInfo.E_CATEGORY_TYPE.JERSEY )
			{
				SmallJerseyUi.Build(textureItem, item.nJerseyEmblemId);
				textureItem.transform.localScale = new Vector3(128, 128, 1);
				textureItem.gameObject.SetActive(true);
				spriteItem.gameObject.SetActive(false);
			}
			else if( item.eCategoryType == ItemInfo.E_CATEGORY_TYPE.EMBLEM )
			{
				SmallEmblemUi.Build(textureItem, item.nJerseyEmblemId);
				textureItem.transform.localScale = new Vector3(100, 100, 1);
				textureItem.gameObject.SetActive(true);
				spriteItem.gameObject.SetActive(false);
			}
			else
			{
				spriteItem.spriteName = item.sIconFileName;
			}
			
			labelItemName.stringId = item.nNameStringId;
			labelContents.stringId = item.nLongDescStringId;
			break;
		case( Constant.GIFT_TYPE.E_GIFT_TYPE_ENERGY ):
			spriteItem.spriteName = "energy1";
			labelItemName.stringId = 200011;
			labelContents.text = string.Format( StringTable.UniqueInstance.GetString(60001008), pData.nItemID.ToString("N0") );
			break;
		default:
			break;
		}
	}

	public void SendGiftSrl()
	{
		// Looks the gift up by serial in the current list and returns quietly if it is no longer
		// there.
		GiftData tempData = UserManager.UniqueInstance.GiftBoxManager.lGiftList.Find(data => data.nGiftSrl == nGiftSrl);
		if( tempData == null )
		{
			return;
		}

		if( tempData.eGiftType == Constant.GIFT_TYPE.E_GIFT_TYPE_ITEM )
		{
			ItemInfo item = ShopManager.UniqueInstance.GetItemInfo( tempData.nItemID );
			if( item != null )
			{
				string popupName = item.GetExtraPopupName();
				// A non-empty popup name sends the claim through that prefab, which gets the
				// serial and item id by SendMessage. In that case no CI_ProvideGift packet is sent
				// from here.
				if( popupName != string.Empty )
				{
					GameObject showItemPanel = Instantiate( Resources.Load(popupName) ) as GameObject;
					if( showItemPanel != null )
					{
						showItemPanel.SendMessage("SetGiftSrl", tempData.nGiftSrl, SendMessageOptions.DontRequireReceiver);
						showItemPanel.SendMessage("SetItemId", tempData.nItemID, SendMessageOptions.DontRequireReceiver);
					}
					else
					{
						Util.AddMessageBox( ErrorCode.E_TYPE.ITEM_NO_INFO );
					}
					return;	// 여기서 리턴
				}
			}
		}

		NetworkModule.OutPacket outPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_ProvideGift);
		// The serial is written as 8 bytes.
		outPacket.Encode8( nGiftSrl );
		NetworkManager.UniqueInstance.SendPacket(outPacket, Protocol.EINTERCLIENT.NUM_IC);
	}

	public void RefreshGiftBox( ulong nSrl )
	{
		// The local entry must be deleted before InitGiftPopup, so the rebuilt list leaves it out.
		UserManager.UniqueInstance.GiftBoxManager.DeleteGiftItem(nSrl);
		giftController.InitGiftPopup();
	}

}
