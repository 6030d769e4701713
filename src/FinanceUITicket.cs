/*
 * Lets the player set the ticket price for one league type and sends it to the server. The type
 * comes from the number in the object's name. Start draws the art, reads the price range and the
 * stored price, and shows last spectators and income. UpdateCurPrice clamps each change, saves it
 * locally and updates the buttons, and OnClickOk sends the price only if it differs from the
 * stored one.
 */
using UnityEngine;
using System.Collections;

public class FinanceUITicket : MonoBehaviour 
{
	// Member Variables.
	private Constant.LEAGUE_TYPE eLeagueType = Constant.LEAGUE_TYPE.NULL;
	
	[SerializeField]
	private UILabel labelTitle = null;
	
	[SerializeField]
	private UILabel labelSpectatorStatic = null;
	
	[SerializeField]
	private UILabel labelSpectator = null;
	
	[SerializeField]
	private UILabel labelIncomeStatic = null;
	
	[SerializeField]
	private GameObject objectIncomePointIcon = null;
	
	[SerializeField]
	private UILabel labelIncome = null;
	
	[SerializeField]
	private UILabel labelPriceRangeStatic = null;
	
	[SerializeField]
	private GameObject objectPriceRangePointIcon = null;
	
	[SerializeField]
	private UILabel labelPriceRange = null;
	
	[SerializeField]
	private UILabel labelCurPrice = null;
	
	[SerializeField]
	private UISprite spriteBg = null;
	
	[SerializeField]
	private UISprite spriteDropBg = null;
	
	[SerializeField]
	private UIImageButton imageButtonMinus = null;
	
	[SerializeField]
	private UIImageButton imageButtonPlus = null;
	
	[SerializeField]
	private GameObject okButton = null;
	
	private int nCurPrice = 0;
	private int nMinPrice = 0;
	private int nMaxPrice = 0;

	
	// Member Functions.
	private void Awake()
	{
		eLeagueType = (Constant.LEAGUE_TYPE)Util.GetOnlyNumber( this.gameObject.name );
	}
	
	private void Start()
	{
		TextLocalize();
	
		// These arrays start at index 0, so the league type must be 0 to 3.
		string[] aBgImageName = { "ticket_league", "ticket_cup", "ticket_super", "ticket_friendly" };
		spriteBg.spriteName = aBgImageName[ (int)eLeagueType ];

		string[] aDropImageName = { "ticket_league_drop", "ticket_cup_drop", "ticket_super_drop", "ticket_friendly_drop" };
		spriteDropBg.spriteName = aDropImageName[ (int)eLeagueType ];
		
		// 가격 범위
		nMinPrice = 1;
		nMaxPrice = FinanceTicketPrice.GetMaxTicketPrice( (int)Singleton<UserManager>.UniqueInstance.UserInfo.LeagueLevel );
		
		// 현재 가격
		nCurPrice = Singleton<UserManager>.UniqueInstance.financeInfo.GetTicketPrice( eLeagueType );
		// A zero step still clamps the stored price into range, saves it and sets the buttons: a
		// stored 0 with a maximum of 50 becomes 1.
		UpdateCurPrice( 0 );

		int nLastSpectator = Singleton<UserManager>.UniqueInstance.financeInfo.GetLastSpectator( eLeagueType );
		int nMaxSpectator = Singleton<UserManager>.UniqueInstance.TeamInfo.GetMaxSpectator();
		labelSpectator.text = string.Format("{0:N0} / {1:N0}", nLastSpectator, nMaxSpectator);
		labelIncome.text = Singleton<UserManager>.UniqueInstance.financeInfo.GetLastIncome( eLeagueType ).ToString("N0");
		labelPriceRange.text = string.Format( "{0}~{1}", nMinPrice, nMaxPrice );
		
		SetLabelPosition();
	}
	
	/// <summary>
	/// Places each value just right of its static label, with the width rounded up: a width of 62.4
	/// gives 63, so the icon sits at 78 and the value at 93.
	/// </summary>
	private void SetLabelPosition()
	{
		Vector3 vecSize = Util.GetNGUIWidgetSize( labelSpectatorStatic.gameObject );
		vecSize.x = Mathf.Ceil(vecSize.x);
		labelSpectator.transform.localPosition = new Vector3( vecSize.x + 10f, 0f, -1f );
		
		vecSize = Util.GetNGUIWidgetSize( labelIncomeStatic.gameObject );
		vecSize.x = Mathf.Ceil(vecSize.x);
		objectIncomePointIcon.transform.localPosition = new Vector3( vecSize.x + 15f, 0f, -1f );
		labelIncome.transform.localPosition = new Vector3( vecSize.x + 30f, 0f, -1f );
		
		vecSize = Util.GetNGUIWidgetSize( labelPriceRangeStatic.gameObject );
		vecSize.x = Mathf.Ceil(vecSize.x);
		objectPriceRangePointIcon.transform.localPosition = new Vector3( vecSize.x + 15f, 0f, -1f );
		labelPriceRange.transform.localPosition = new Vector3( vecSize.x + 30f, 0f, -1f );
	}
	
	private void OnClickOk()
	{		
		Debug.Log( string.Format("[FinanceUITicket::OnClickOk] eLeagueType[{0}] nCurPrice[{1}]", eLeagueType, nCurPrice) );

		// Sends only on a real change; the packet carries 1, the league type, the price and an
		// empty string.
		if( nCurPrice != Singleton<UserManager>.UniqueInstance.financeInfo.GetTicketPrice( eLeagueType ) )
		{
			NetworkModule.OutPacket oPacket = new NetworkModule.OutPacket( Protocol.ECLIENTINTER.CI_UpdateFinanceTicketPrice );
			oPacket.Encode4( 1 );
			oPacket.Encode4( (int)eLeagueType );
			oPacket.Encode4( nCurPrice );
			oPacket.EncodeStr( string.Empty );
			MonoSingleton<NetworkManager>.UniqueInstance.SendPacket( oPacket, Protocol.EINTERCLIENT.NUM_IC );
		}
	}

	private void UpdateOkButtonActive()
	{
		// The OK button shows only while financeInfo reports a changed price for this league.
		okButton.SetActive( Singleton<UserManager>.UniqueInstance.financeInfo.IsChangePrice(eLeagueType) );
	}
	
	private void UpdateUI()
	{
		UpdateOkButtonActive();
	}

	private void TextLocalize()
	{	
		labelTitle.text = string.Format("{0} {1}", Util.GetLeagueName(eLeagueType), Singleton<StringTable>.UniqueInstance.GetString(101092) );
		
		// Positions are measured again after the end of the frame, so label sizes reflect any text
		// changes made during this frame.
		StartCoroutine( "_SetLabelPosition" );
	}

	private IEnumerator _SetLabelPosition()
	{
		yield return new WaitForEndOfFrame();
		SetLabelPosition();
	}
	
	private void UpdateCurPrice( int _nDelta )
	{
		nCurPrice += _nDelta;
		// The price is clamped from 1 up to the league-level maximum; minus turns off at the
		// minimum and plus at the maximum.
		nCurPrice = Mathf.Clamp( nCurPrice, nMinPrice, nMaxPrice );
		labelCurPrice.text = nCurPrice.ToString("N0");
		
		// 변경 사항 로컬 저장.
		Singleton<UserManager>.UniqueInstance.financeInfo.SetChangeTicketPrice( eLeagueType, nCurPrice );
		
		// 버튼
		imageButtonMinus.isEnabled = (nCurPrice > nMinPrice);
		imageButtonPlus.isEnabled = (nCurPrice < nMaxPrice);
		
		// Ok 버튼
		UpdateOkButtonActive();
	}	
}
