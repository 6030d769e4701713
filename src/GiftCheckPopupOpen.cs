/*
 * Shows one gift entry in the gift box list and keeps its expiry countdown live. SetGiftData must
 * run first. It drops expired gifts and item gifts whose item id is unknown, stores the gift, and
 * fills the sender, message, receive time and icon through SetItemLabel, SetReceiveTime and
 * SetItemSprite. It also caches the receive popup. Update then calls ExpireTimer every frame while
 * bTimer is set and the gift is not unlimited. ExpireTimer rewrites the remaining-time label and,
 * once the server time passes expireTime, hides the row and sends a CI_UpdateGift packet.
 * OpenGiftReceivePopup hands the stored giftData to the cached popup.
 */
using UnityEngine;
using System;

public class GiftCheckPopupOpen : MonoBehaviour {

	public UILabel	labelSendPlayer;	// 보낸 사람
	public UILabel	labelContents;	//
	public UILabel	labelReceiveTime;	// 받은 시간
	public UISprite	spriteItem;	// 아이템을 Sprite로 고정 IconList를 쓰지 않기 때문
	public UISprite	spriteImgName;	// 일반 선물쪽 이미지는 스프라이트
	public UITexture	textureItem;
	
	public GiftData		giftData;
	public GiftReceivePopup		receivePopup;

	public UILabel	labelRemainGiftTime;
	/// <summary>
	/// Set by SetGiftData only after the gift passes its checks; ExpireTimer clears it on expiry so
	/// the countdown stops.
	/// </summary>
	private	bool	bTimer = false;
	/// <summary>
	/// Set when the expiry year is 100 or more past the current year; such gifts never run
	/// ExpireTimer and show no countdown.
	/// </summary>
	private bool	bUnLimited = false;

	public GameObject	goRemainTime;
	public GameObject	goButtons;
	/// <summary>
	/// Button position used instead of the prefab's when the remaining-time block is hidden for an
	/// unlimited gift.
	/// </summary>
	Vector3 vButtonUnlimited = new Vector3(174, -14, 0);
	// Use this for initialization
	void Start () {		
		
	}
	
	// Update is called once per frame
	void Update () {
		if( bTimer == true && bUnLimited == false)
		{
			ExpireTimer();
		}
	}

	void ExpireTimer()
	{
		TimeSpan delta;
		// Uses ServerTimer.Now, the same clock SetGiftData uses to reject gifts that have already
		// expired.
		System.DateTime now = ServerTimer.Now;
		if(giftData != null)
		{
			if( giftData.expireTime < now )
			{
				bTimer = false;
				// Deactivating the row also stops its Update, so nothing further runs for this
				// gift.
				gameObject.SetActive(false);

				bool	bIsGiveAll = false;
				bool	bIsTimeOut = false;
				
				// enQueueUpdateGift
				NetworkModule.OutPacket updatePacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_UpdateGift);
				// Both flags are always written as 0 from this path.
				updatePacket.Encode1( (byte)(bIsGiveAll ? 1 : 0) );
				updatePacket.Encode1( (byte)(bIsTimeOut ? 1 : 0) );
				NetworkManager.UniqueInstance.SendPacket(updatePacket, Protocol.EINTERCLIENT.NUM_IC);
				
				return;
			}
			
			// week timer setting
			delta = giftData.expireTime - now;
			// These are TimeSpan components, not totals. For example, 2 days 5 h gives "2 " plus
			// the day word, 0 days 3 h gives "3 " plus the hour word, and 0 days 0 h 4 min 7 s
			// gives "04:07".
			int nDayCount = delta.Days;
			int nHourCount = delta.Hours;
			int nMinSecCount = delta.Minutes;
			int nSecCount = delta.Seconds;
			
			if(nDayCount > 0)
			{
				labelRemainGiftTime.text = Util.GetCombineString( new string[] { nDayCount.ToString(), " ", StringTable.Get(60002001) } );
			}
			else if(nHourCount > 0)
			{
				labelRemainGiftTime.text = Util.GetCombineString( new string[] { nHourCount.ToString(), " ", StringTable.Get(60002002) } );
			}
			else
			{
				labelRemainGiftTime.text = Util.GetCombineString( new string[] { nMinSecCount.ToString("D2"), ":", nSecCount.ToString("D2") } );
			}

			// Any remaining time under 3 days turns the label red, including all hour and minute
			// displays; the color is only ever set to red here.
			if( nDayCount < 3 )
			{// 만료기간 3일 미만이면 빨간색으로 표시
				labelRemainGiftTime.color = Color.red;
			}
		}
		return;
	}

	public void SetGiftData(GiftData pData)
	{
		if (pData == null)
		{
			Debug.LogError("GiftCheckPopupOpen.cs -> SetGiftData is NULL");
			return;
		}
		System.DateTime now = ServerTimer.Now;
		if(pData != null)
		{
			// Expired gifts are hidden and return before giftData is assigned, so bTimer stays
			// false and the row stays empty.
			if(pData.expireTime < now)
			{
				gameObject.SetActive(false);
				return;
			}
		}
		// 2014.03.18 혹시 잘못된 아이템 아이디를 예외처리(퍼블리셔 통해서 잘못지급하면 걸림.)
		if(pData.eGiftType == Constant.GIFT_TYPE.E_GIFT_TYPE_ITEM)
		{
			ItemInfo item = ShopManager.UniqueInstance.GetItemInfo( pData.nItemID );
			if( item == null )
			{
				F1Logger.Logger.LogWarning("Gift Item Id is wrong!");
				return;
			}
		}
		
		
		giftData = pData;
		bTimer = true;
		// Only the Year fields are compared, so a year difference of 100 counts as unlimited even
		// if fewer than 100 full years remain.
		int nTempTime = giftData.expireTime.Year - now.Year;
		if(nTempTime >= 100)
		{
			bUnLimited = true;
			goRemainTime.SetActive( false );
			goButtons.transform.localPosition = vButtonUnlimited;
		}

		SetItemLabel(pData);

		// GameObject.Find returns only active objects, so Panel_GiftPopup must be active here;
		// FindChild also reaches inactive children, so the receive popup itself may be hidden.
		receivePopup = GameObject.Find("Panel_GiftPopup").transform.FindChild("Panel_ReceiveGiftPopup").GetComponent<GiftReceivePopup>();
	}

	void SetItemLabel(GiftData pData)
	{
		switch(pData.eSenderType)
		{
		// 친구 선물
		case (Constant.GIFT_SENDER_TYPE.E_GIFT_SENDER_FRIENDS):	
			labelSendPlayer.gameObject.SetActive( true );
			spriteImgName.gameObject.SetActive( false );
			spriteImgName.MakePixelPerfect();
			
			labelSendPlayer.text = pData.sSenderName;
			
			string tempString = StringTable.UniqueInstance.GetString(pData.nStringID);
			if( pData.eGiftType == Constant.GIFT_TYPE.E_GIFT_TYPE_FP )
			{
				// For FP gifts, nItemID is passed as format argument {1} alongside the sender name
				// in {0}.
				labelContents.text = string.Format( tempString, pData.sSenderName, pData.nItemID );
			}
			else
			{
				labelContents.text = string.Format( tempString, pData.sSenderName );
			}
			break;
		case (Constant.GIFT_SENDER_TYPE.E_GIFT_SENDER_GM):
			labelSendPlayer.gameObject.SetActive( false );
			spriteImgName.gameObject.SetActive( true );	// GM선물도 이미지 네임은 들어가도록.
			
			labelContents.text = pData.sGMMessage;
			break;
		// 시즌 종료 리워드
		case (Constant.GIFT_SENDER_TYPE.E_GIFT_SENDER_SEASON_REWARD):
			// The message must split into exactly three parts. The first two are string table ids
			// and the third is shown as is. Convert.ToInt32 throws if either id is not an integer,
			// and any other part count leaves the label unchanged.
			string[] arrString = pData.sGMMessage.Split( '|' );
			if( arrString.Length == 3 )
			{
				// season name
				string show1 = StringTable.UniqueInstance.GetString(Convert.ToInt32(arrString[0]));
				// rank
				string show2_1 = StringTable.UniqueInstance.GetString(60001003);
				string show2_2 = StringTable.UniqueInstance.GetString(Convert.ToInt32(arrString[1]));
				string show2 = show2_1 + " : " + show2_2;
				// grade
				string show3_1 = StringTable.UniqueInstance.GetString(60001004);
				string show3 = show3_1 + " : " + arrString[2];
				
				// string combine
				labelContents.text = show1 + "\n" + show2 + "\n" + show3;
			}
			break;
		// 마스터 선물, 캐시샵 선물, 파이낸스 보상, 1+1카드를 재활용한 선물 상자
		case (Constant.GIFT_SENDER_TYPE.E_GIFT_SENDER_REWARD):
		case (Constant.GIFT_SENDER_TYPE.E_GIFT_SENDER_CASHSHOP):
		case (Constant.GIFT_SENDER_TYPE.E_GIFT_SENDER_FINANCE_REWARD):
		case (Constant.GIFT_SENDER_TYPE.E_GIFT_SENDER_SHOP_PACKAGE):
		case (Constant.GIFT_SENDER_TYPE.E_GIFT_SENDER_SPONSOR_REWARD):
			labelSendPlayer.gameObject.SetActive( false );
			spriteImgName.gameObject.SetActive( true );
			
			// Sets stringId rather than text, so the label resolves the string itself.
			labelContents.stringId = pData.nStringID;
			break;
		case (Constant.GIFT_SENDER_TYPE.E_GIFT_SENDER_ACHIEVEMENT):
			labelSendPlayer.gameObject.SetActive( false );
			spriteImgName.gameObject.SetActive( true );
			
			// In this case nStringID is used as the achievement id, not as a string id.
			TFAchievement _sAchievement = Singleton<TFPermanentData>.UniqueInstance.GetAchievementInfo( pData.nStringID );			
			if( _sAchievement != null )
			{
				labelContents.text = "Achievement(" +StringTable.UniqueInstance.GetString(_sAchievement.nNameStringID)+ ") Reward";
			}
			break;
		case (Constant.GIFT_SENDER_TYPE.E_GIFT_SENDER_REDEEM):
			labelSendPlayer.gameObject.SetActive( false );
			spriteImgName.gameObject.SetActive( true );
			
			labelContents.text = pData.sGMMessage;
			break;
		default:
			Debug.LogError("Sender Type is Wrong!");
			break;
		}
		
		labelReceiveTime.text = SetReceiveTime( pData.receiveTime );
		
		SetItemSprite( pData.nItemID, pData.eGiftType );
	}
	
	string SetReceiveTime( System.DateTime pTime )
	{
		string receiveTime = null;
		// A time on today's server date shows as a clock, for example 9:05:03 becomes "09:05:03".
		// Any other day shows as year.month.day with a two-digit month and day, for example
		// "….03.07".
		if( pTime.Date == ServerTimer.Now.Date )
		{
			receiveTime = pTime.Hour.ToString("D2")+":"+pTime.Minute.ToString("D2")+":"+pTime.Second.ToString("D2");
		}
		else
		{
			receiveTime = pTime.Year+"."+pTime.Month.ToString("D2")+"."+pTime.Day.ToString("D2");
		}
		
		return receiveTime;
	}
	
	void SetItemSprite( int _nItemID, Constant.GIFT_TYPE eGiftType)
	{
		// The texture starts hidden, and only the jersey and emblem branches build into it.
		textureItem.gameObject.SetActive(false);
		switch(eGiftType)
		{
		case (Constant.GIFT_TYPE.E_GIFT_TYPE_POINT):
			spriteItem.spriteName = "point4";
			break;
		case (Constant.GIFT_TYPE.E_GIFT_TYPE_CASH):
			spriteItem.spriteName = "cash4";
			break;
		case (Constant.GIFT_TYPE.E_GIFT_TYPE_FP):
			spriteItem.spriteName = "i_fp";
			break;
		case (Constant.GIFT_TYPE.E_GIFT_TYPE_ENERGY):
			spriteItem.spriteName = "energy1";
			break;
		case (Constant.GIFT_TYPE.E_GIFT_TYPE_ITEM):
			ItemInfo item = ShopManager.UniqueInstance.GetItemInfo( _nItemID );
			if( item.eCategoryType == ItemInfo.E_CATEGORY_TYPE.JERSEY )
			{
				SmallJerseyUi.Build(textureItem, item.nJerseyEmblemId);
				textureItem.transform.localScale = new Vector3(128, 128, 1);
				spriteItem.gameObject.SetActive(false);
			}
			else if( item.eCategoryType == ItemInfo.E_CATEGORY_TYPE.EMBLEM )
			{
				SmallEmblemUi.Build(textureItem, item.nJerseyEmblemId);
				textureItem.transform.localScale = new Vector3(100, 100, 1);
				spriteItem.gameObject.SetActive(false);
			}
			else if( !string.IsNullOrEmpty( item.sIconFileName ) )
			{
				spriteItem.spriteName = item.sIconFileName;
			}
			else
			{
				spriteItem.gameObject.SetActive(false);
			}
			break;
		}
		
		// MakePixelPerfect resets the sprite to its native size, so the 110 scale override for
		// item 111101 must come after it.
		spriteItem.MakePixelPerfect();
		if( _nItemID == 111101 )
		{
			spriteItem.transform.localScale = new Vector3(110.0f, 110.0f, 1.0f);
		}
	}
	
	/// <summary>
	/// Does nothing when SetGiftData returned early, because receivePopup is then never assigned.
	/// </summary>
	public void OpenGiftReceivePopup()
	{
		if( receivePopup != null )
		{
			receivePopup.gameObject.SetActive(true);
			receivePopup.SetReceivePopup( giftData );
		}
	}

}
