/*
 * Builds the scrolling list of sponsor offers for one finance type and keeps the list, the detail
 * panel and the user's accepted sponsor in step. initSponsorItem rebuilds the rows from the
 * permanent data, then AdjustPanelClipping selects a row and scrolls it into view. Row clicks go
 * through OnClickSponsorItem. The server's accept reply arrives in OnFinanceAcceptResult, which
 * updates user state before refreshing the matching row.
 */
using UnityEngine;
using System.Collections.Generic;

public class FinanceUISponsorController : MonoBehaviour 
{
	// Member Variables.
	private FinanceSponsorInfo.E_TYPE type;

	public UILabel labelTitle = null;
	public UISprite spriteTitle = null;
	public UIGrid grid = null;
	public UIPanel panel = null;

	public GameObject sponsorItemPrefab = null;

	public FinanceUISponsorInfo uiSponsorInfo = null;

	public bool fInitNow = false;
	
	
	// Member Functions.	
	private void Awake()
	{	
		type = (FinanceSponsorInfo.E_TYPE)Util.GetOnlyNumber(this.gameObject.name);
	}

	private void Start()
	{
		int[] aStringId = new int[] { 0, 100002, 100003, 100004 };
		// Index 0 has no title, so the type taken from the object's name must be 1 to 3 to get a
		// title and stay inside both arrays.
		labelTitle.stringId = aStringId[ (int)type ];

		string[] aSpriteName = new string[] { "", "top_tvrights", "top_mainsponsor", "top_equipment" };
		spriteTitle.spriteName = aSpriteName[ (int)type ];

		initSponsorItem();
	} 

	private void Update() 
	{
		if( fInitNow )
		{
			initSponsorItem();

			fInitNow = false;
		}
	}

	private void OnEnable()
	{
		// Packet
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler( Protocol.EINTERCLIENT.IC_FinanceAcceptResult, OnFinanceAcceptResult );

		// OnEnable runs before Start, so the first call sees an empty grid; initSponsorItem
		// repeats this call once the rows exist.
		AdjustPanelClipping();
	}

	private void AdjustPanelClipping()
	{
		int nBaseSponsorId = 0;
		int nBaseIndex = 0;

		// The first row is the default, and any row matching the user's accepted sponsor for this
		// type replaces it: with rows 5, 7, 9 and accepted 7, the base is id 7 at index 1.
		FinanceUISponsorItem[] items = grid.transform.GetComponentsInChildren<FinanceUISponsorItem>( );
		for( int i=0; i<items.Length; i++ )
		{
			if( nBaseSponsorId == 0 || items[i].nSponsorId == Singleton<UserManager>.UniqueInstance.financeInfo.GetSponsorId(type) )
			{
				nBaseSponsorId = items[i].nSponsorId;
				nBaseIndex = i;
			}
		}

		OnClickSponsorItem( nBaseSponsorId );

		// The scroll range is 78 per child, less the clip height and 2: 6 children with a clip
		// height of 300 give 166, so index 1 scrolls by 78 and index 3 is capped at 166.
		float fDeltaY = (grid.transform.childCount * 78.0f) - panel.clipRange.w - 2.0f;
		if( fDeltaY > 0.0f )
		{
			// The panel position and the clip center move by the same amount in opposite
			// directions, so the visible window stays in place while the content scrolls under it.
			panel.transform.localPosition = new Vector3( panel.transform.localPosition.x,
			                                             3.999413f + Mathf.Min( ( 78.0f * nBaseIndex), fDeltaY ),
			                                             panel.transform.localPosition.z );
			
			panel.clipRange = new Vector4( panel.clipRange.x,
			                               -30.19942f - Mathf.Min( ( 78.0f * nBaseIndex), fDeltaY ),
			                               panel.clipRange.z,
			                               panel.clipRange.w );
		}
	}

	private void initSponsorItem()
	{
		Debug.Log( "[FinanceUISponsorController::initSponsorItem] start." );

		for( int i=0; i<grid.transform.childCount; ++i )
		{
			// Destroy only takes effect at frame end, so DetachChildren drops the old rows now and
			// Reposition and childCount see only the new ones.
			GameObject.DestroyObject( grid.transform.GetChild(i).gameObject );
		}
		grid.transform.DetachChildren();

		List<FinanceSponsorInfo> listFinance = Singleton<TFPermanentData>.UniqueInstance.GetFinanceList( type );
		listFinance.Sort();
		
		for( int i=0; i<listFinance.Count ; ++i )
		{
			GameObject itemObject = GameObject.Instantiate( sponsorItemPrefab, Vector3.zero, Quaternion.identity ) as GameObject;
			itemObject.transform.parent = grid.transform;
			itemObject.transform.localPosition = Vector3.zero;
			itemObject.transform.localScale = Vector3.one;
			itemObject.GetComponent<FinanceUISponsorItem>().SetSponsorData( listFinance[i].nSponsorId );
		}
		
		grid.Reposition();

		AdjustPanelClipping();
	}

	private void OnFinanceAcceptResult( NetworkModule.InPacket iPacket )
	{
		// FINANCE_ERROR_CODE_BEGIN counts as success, and only then is a sponsor record decoded
		// from the rest of the packet; any other code goes to a message box.
		ErrorCode.E_TYPE eErrorCode = (ErrorCode.E_TYPE)((int)iPacket.Decode4());
		if( eErrorCode == ErrorCode.E_TYPE.FINANCE_ERROR_CODE_BEGIN )
		{
			FinanceSponsor sponsor = new FinanceSponsor();
			sponsor.DecodeFrom( iPacket );

			FinanceSponsorInfo sponsorInfo = Singleton<TFPermanentData>.UniqueInstance.GetFinanceSponsor( sponsor.m_nSponsorId );
			if( null != sponsorInfo )
			{
				MonoSingleton<SoundManager>.UniqueInstance.PlayEffect( Sound.E_AUDIOCLIP_TYPE.SFX_Contract, false );

				uiSponsorInfo.AcceptSponsor( sponsor.m_nSponsorId );

				// User state is updated before the row refresh below, so the row sees this sponsor
				// as accepted and shows its stamp.
				Singleton<UserManager>.UniqueInstance.financeInfo.AcceptSponsor( sponsor );

				FinanceUISponsorItem[] items = grid.transform.GetComponentsInChildren<FinanceUISponsorItem>( );
				for( int i=0; i<items.Length; i++ )
				{
					if( items[i].nSponsorId == sponsor.m_nSponsorId )
					{
						items[i].SetSponsorData( sponsor.m_nSponsorId );
						break;
					}
				}

				Debug.Log( string.Format("[FinanceUISponsorController::OnFinanceAcceptResult] sponsorInfo.nDayQuestCount[{0}]", sponsorInfo.nDayQuestCount) );
				if( sponsorInfo.nDayQuestCount > 0 )
				{
					Singleton<UserManager>.UniqueInstance.financeInfo.nDayQuestSponsorId = sponsor.m_nSponsorId;
					Singleton<UserManager>.UniqueInstance.financeInfo.eDayQuestPopupState = FinanceInfo.E_DAYQUEST_POPUP.SUCCESS;

					FinanceUIDayQuestController dayQuestPopup = FindObjectOfType(typeof(FinanceUIDayQuestController)) as FinanceUIDayQuestController;
					Debug.Log( string.Format("[FinanceUISponsorController::OnFinanceAcceptResult] dayQuestPopup[{0}]", dayQuestPopup) );
					// DontRequireReceiver avoids an error if the popup object has no ProcessPopup.
					if( null != dayQuestPopup )
						dayQuestPopup.gameObject.SendMessage( "ProcessPopup", SendMessageOptions.DontRequireReceiver );
				}

				if( sponsorInfo.aSpecialJerseyItemId.Count > 0 ||
					sponsorInfo.aSpecialEmblemItemId.Count > 0 )
				{
					MonoSingleton<BottomNoticeManager>.UniqueInstance.AddSpecialSponsor();
				}
			}
		}
		else
		{
			Util.AddMessageBox( eErrorCode );
		}
	}

	public void OnClickSponsorItem( int _nSponsorId )
	{
		FinanceUISponsorItem[] items = grid.transform.GetComponentsInChildren<FinanceUISponsorItem>( );
		for( int i=0; i<items.Length; i++ )
		{
			if( null != items[i] )
				items[i].UpdateUISelectImage( _nSponsorId );
		}
		
		uiSponsorInfo.SetSponsorData( _nSponsorId );
	}
	
}
