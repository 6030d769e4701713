/*
 * Draws one row of the sponsor list and reports clicks to the list controller. SetSponsorData or
 * OnEnable redraws the row from the stored id. An unlocked or accepted offer gets the type's
 * button art, duration, income and a New or Event badge; a locked one gets lock art and the unlock
 * panel. The controller calls UpdateUISelectImage on every row so only the chosen one is
 * highlighted.
 */
using UnityEngine;
using System.Collections.Generic;

public class FinanceUISponsorItem : MonoBehaviour 
{
	// Member Variables.
	[SerializeField]
	private UIImageButton imageButtonSponsor = null;
	
	[SerializeField]
	private UISprite spriteSelectImage = null;	

	[SerializeField]
	private UISprite spriteSponsorLogo = null;
	
	[SerializeField]
	private UILabel labelName = null;

	[SerializeField]
	private GameObject objectInfo = null;

	[SerializeField]
	private UILabel labelDuration = null;

	[SerializeField]
	private GameObject objectIncome = null;

	[SerializeField]
	private UISprite spriteIncomeIcon = null;

	[SerializeField]
	private UILabel labelIncome = null;

	[SerializeField]
	private UISprite spriteStamp = null;
	
	[SerializeField]
	private GameObject objectNew = null;
	
	[SerializeField]
	private GameObject objectEvent = null;

	[SerializeField]
	private FinanceUISponsorItemUnlock financeSponsorUnlock = null;

	private FinanceUISponsorController uiSponsorController = null;
	

	// Public Variables.
	[HideInInspector]
	public int nSponsorId = 0;
	
	
	// Member Functions.
	private void Awake()
	{
		// Binds to whichever FinanceUISponsorController FindObjectOfType returns.
		uiSponsorController = (FindObjectOfType(typeof(FinanceUISponsorController)) as FinanceUISponsorController);
	}
	
	private void Start()
	{
		// Removes any UIPanel on the row, so its widgets belong to a parent panel.
		UIPanel uiPanel = GetComponent<UIPanel>();
		if( null != uiPanel )
			GameObject.Destroy( uiPanel );
	}

	private void OnEnable()
	{
		UpdateUI();
	}

	public void SetSponsorData( int _nSponsorId )
	{
		nSponsorId = _nSponsorId;
		UpdateUI();
	}
		
	private void UpdateUI()
	{
		FinanceSponsorInfo financeSponsorInfo = Singleton<TFPermanentData>.UniqueInstance.GetFinanceSponsor( nSponsorId );
		// An offer already accepted keeps the unlocked look even if it no longer passes IsUnlock.
		if( null != financeSponsorInfo )
		{
			// Button Icon Image.
			if( financeSponsorInfo.IsUnlock() || 
				financeSponsorInfo.nSponsorId == Singleton<UserManager>.UniqueInstance.financeInfo.GetSponsorId(financeSponsorInfo.eFinanceType) )
			{			
				// Label.
				labelName.color = FontManager.FontColor.white;

				// Button Image.
				string[] aButtonImages = { "", "bt_tvrights", "bt_mainsponsor", "bt_equipmentsponsor" };
				// The finance type, 1 to 3, indexes the art names; hover adds _r, pressed adds _c,
				// and the select highlight reuses the pressed art.
				imageButtonSponsor.normalSprite = aButtonImages[ (int)financeSponsorInfo.eFinanceType ];
				imageButtonSponsor.hoverSprite = aButtonImages[ (int)financeSponsorInfo.eFinanceType ] + "_r";
				imageButtonSponsor.pressedSprite = aButtonImages[ (int)financeSponsorInfo.eFinanceType ] + "_c";
				imageButtonSponsor.transform.FindChild("Background").GetComponent<UISprite>().spriteName = aButtonImages[ (int)financeSponsorInfo.eFinanceType ];
				spriteSelectImage.spriteName = aButtonImages[ (int)financeSponsorInfo.eFinanceType ] + "_c";

				// Duration.
				objectInfo.SetActive( true );				
				labelDuration.text = financeSponsorInfo.GetDuraion();

				// Income.
				objectIncome.SetActive( financeSponsorInfo.GetTotalReward() > 0 );
				
				// Income shows only for a positive total reward, and its text gives the per-day
				// amount.
				if( financeSponsorInfo.GetTotalReward() > 0 )
				{
					spriteIncomeIcon.spriteName = financeSponsorInfo.GetRewardIconSpriteName();
					spriteIncomeIcon.MakePixelPerfect();

					labelIncome.text = string.Format( Singleton<StringTable>.UniqueInstance.GetString(101095), financeSponsorInfo.GetRewardPerDay().ToString("N0") );					
				}
				
				// Relayout after the duration and income blocks change visibility.
				objectInfo.GetComponent<VerticalLayout>().Reposition();

				financeSponsorUnlock.gameObject.SetActive( false );

				// Event offers show the Event badge instead of New.
				if( financeSponsorInfo.fUnlockEvent )
				{
					objectEvent.SetActive( true );
					objectNew.SetActive( false );
				}
				else 
				{
					// Otherwise New shows unless the id is in the list stored under
					// FINANCE_NEW_UNLOCK_SPONSOR; with no such entry, every unlocked offer shows
					// New.
					FreeData freeData = Singleton<UserManager>.UniqueInstance.freeDataManager.GetFreeData( FreeData.E_ID.FINANCE_NEW_UNLOCK_SPONSOR );
					if( null != freeData )
					{
						List<int> listViewSponsorId = freeData.GetStrArgToIntArray();
						objectNew.SetActive( false == listViewSponsorId.Contains( financeSponsorInfo.nSponsorId ) );
					}
					else
					{
						objectNew.SetActive( true );
					}

					objectEvent.SetActive( false );
				}
			}
			else
			{
				// Label.
				labelName.color = FontManager.FontColor.mediumGray;
				
				// Button Image.	
				imageButtonSponsor.normalSprite = "bt_lock";
				imageButtonSponsor.hoverSprite = "bt_lock_r";
				imageButtonSponsor.pressedSprite = "bt_lock_c";
				imageButtonSponsor.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "bt_lock";
				spriteSelectImage.spriteName = "bt_lock_c";
				
				objectInfo.SetActive( false );

				financeSponsorUnlock.gameObject.SetActive( true );
				financeSponsorUnlock.SetUnlockData( financeSponsorInfo.nSponsorId );

				objectEvent.SetActive( false );
				objectNew.SetActive( false );
			}

			// Name.
			labelName.stringId = financeSponsorInfo.nNameStringId;

			// Sponsor Logo.
			spriteSponsorLogo.spriteName = financeSponsorInfo.GetSponsorLogoName();

			// Accept Stamp.
			if( financeSponsorInfo.nSponsorId == Singleton<UserManager>.UniqueInstance.financeInfo.GetSponsorId(financeSponsorInfo.eFinanceType) )
			{
				// The stamp shows on the user's accepted sponsor for this type, in either branch
				// above.
				spriteStamp.gameObject.SetActive( true );
				spriteStamp.spriteName = financeSponsorInfo.GetStampImageName();
			}
			else
			{
				spriteStamp.gameObject.SetActive( false );
			}
		}
	}
		
	/// <summary>
	/// NGUI sends OnClick to the clicked object; the row forwards its id so the controller moves
	/// the highlight and fills the detail panel.
	/// </summary>
	private void OnClick()
	{
		Debug.Log( "[FinanceUISponsorItem::OnClick] start" );
		uiSponsorController.OnClickSponsorItem( nSponsorId );
	}
	
	public void UpdateUISelectImage( int _nSponsorId )
	{
		// Highlights this row only when its id matches; skipped when the select sprite is not
		// assigned.
		if( null != spriteSelectImage )
		{
			spriteSelectImage.gameObject.SetActive( nSponsorId == _nSponsorId );
		}
	}
}
