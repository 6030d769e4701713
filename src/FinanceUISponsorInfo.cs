/*
 * Shows the details of one sponsor and sends the request to accept it. SetSponsorData or OnEnable
 * redraws everything from the stored id: name, duration, reward, logo, stamp, difficulty, terms
 * and the accept button. OnClickAccept checks the offer locally before sending CI_FinanceAccept.
 * The list controller's OnFinanceAcceptResult handles the reply and calls AcceptSponsor to play
 * the stamp effect.
 */
using UnityEngine;

public class FinanceUISponsorInfo : MonoBehaviour
{
	// Member Variables.
	[SerializeField]
	private UILabel labelName = null;
	
	[SerializeField]
	private UILabel labelDuration = null;

	[SerializeField]
	private UILabel labelSumPoint = null;

	[SerializeField]
	private UISprite spriteSponsorLogo = null;

	[SerializeField]
	private UISprite spriteDifficulty = null;

	[SerializeField]
	private UISprite spritePoint = null;

	[SerializeField]
	private GameObject objectStamp = null;
	
	[SerializeField]
	private GameObject objectStampEffect = null;

	[SerializeField]
	private GameObject objectAcceptButton = null;

	[SerializeField]
	private GameObject objectRewardPoint = null;

	[SerializeField]
	private GameObject objectRewardItem = null;

	[SerializeField]
	private UISprite spriteRewardItem = null;

	[SerializeField]
	private UILabel labelRewardItemCount = null;

	[SerializeField]
	private FinanceUISponsorInfoTerms generalTerms = null;

	[SerializeField]
	private FinanceUISponsorInfoTerms specialTerms = null;

	[SerializeField]
	private VerticalLayout layout = null;
	
	/// <summary>
	/// Id of the sponsor on display; it is 0 until SetSponsorData is first called, and UpdateUI
	/// only logs when no data matches it.
	/// </summary>
	private int nSponsorId = 0;
	
	
	// Member Functions.
	public void SetSponsorData( int _nSponsorId )
	{
		Debug.Log( string.Format("[FinanceUISponsorInfo::SetSponsorData] _nSponsorId[{0}]", _nSponsorId) );

		nSponsorId = _nSponsorId;
		
		UpdateUI();
	}

	private void OnEnable()
	{
		UpdateUI();
	}
	
	private void SetSponsorDataReward( FinanceSponsorInfo financeSponsor )
	{
		// Cash or point rewards take priority over an item reward, and with neither reward both
		// blocks are hidden. If the item id is not in the shop data, the item block still shows,
		// with its previous icon and count.
		if( financeSponsor.nRewardCash > 0 || financeSponsor.nRewardPoint > 0 )
		{
			objectRewardPoint.SetActive( true );
			objectRewardItem.SetActive( false );

			spritePoint.spriteName = financeSponsor.GetRewardIconSpriteName();
			labelSumPoint.text = financeSponsor.GetTotalReward().ToString("N0");
		}
		else if( financeSponsor.nRewardItemId > 0 )
		{
			objectRewardPoint.SetActive( false );
			objectRewardItem.SetActive( true );

			ItemInfo itemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo( financeSponsor.nRewardItemId );
			if( null != itemInfo )
			{
				spriteRewardItem.spriteName = itemInfo.sIconFileName;
				labelRewardItemCount.text = string.Format("x {0}", financeSponsor.nRewardItemCount);
			}
		}
		else
		{
			objectRewardPoint.SetActive( false );
			objectRewardItem.SetActive( false );
		}
	}
	
	private void SetSponsorDataTerms( FinanceSponsorInfo financeSponsor )
	{
		generalTerms.SetGeneralTermsData( financeSponsor.nSponsorId );
		specialTerms.SetSpecialTermsData( financeSponsor.nSponsorId );

		// Both term blocks are filled first, so the layout stacks them at their new sizes.
		layout.Reposition();
	}
	
	private void OnClickAccept()
	{
		Debug.Log( string.Format("[FinanceUISponsorInfo::OnClickAccept] start. nSponsorId[{0}]", nSponsorId) );
	
		FinanceSponsorInfo sponsorInfo = Singleton<TFPermanentData>.UniqueInstance.GetFinanceSponsor( nSponsorId );
		if( null == sponsorInfo )
		{
			Debug.LogError( string.Format("[FinanceUISponsorInfo::OnClickAccept] sponsorInfo is null. nSponsorId[{0}]", nSponsorId) );
			return;
		}

		// Only one sponsor per finance type can be accepted at a time, and a locked offer cannot
		// be accepted; both cases stop with an error log and send nothing.
		FinanceSponsor sponsor = Singleton<UserManager>.UniqueInstance.financeInfo.GetSponsor(sponsorInfo.eFinanceType);
		if( null != sponsor )
		{
			Debug.LogError( string.Format("[FinanceUISponsorInfo::OnClickAccept] error. exist accept sponsor. sponsor[{0}]", sponsor) );
			return;
		}

		if( false == sponsorInfo.IsUnlock() )
		{
			Debug.LogError( string.Format("[FinanceUISponsorInfo::OnClickAccept] sponsorInfo.IsUnlock(). nSponsorId[{0}]", nSponsorId) );
			return;
		}
	
		// The reply id registered with the send is IC_FinanceAcceptResult, which the list
		// controller handles.
		NetworkModule.OutPacket oPacket = new NetworkModule.OutPacket( Protocol.ECLIENTINTER.CI_FinanceAccept );
		oPacket.Encode4( nSponsorId );
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket( oPacket, Protocol.EINTERCLIENT.IC_FinanceAcceptResult );
	}
	
	public void AcceptSponsor( int _SponsorId )
	{
		// Ignored if the panel has since moved on to another sponsor.
		if( nSponsorId == _SponsorId )
		{
			objectStampEffect.SetActive( true );
			objectAcceptButton.SetActive( false );
		}
	}
		
	private void UpdateUI()
	{
		FinanceSponsorInfo financeSponsor = Singleton<TFPermanentData>.UniqueInstance.GetFinanceSponsor( nSponsorId );
		if( null != financeSponsor )
		{
			// Label.
			labelName.stringId = financeSponsor.nNameStringId;
			Debug.Log( string.Format("[FinanceUISponsorInfo::SetSponsorData] financeSponsor.sName[{0}]", labelName.text) );			
			labelDuration.text = financeSponsor.GetDuraion();
	
			// Reward.
			SetSponsorDataReward( financeSponsor );
			
			// Image.
			spriteSponsorLogo.spriteName = financeSponsor.GetSponsorLogoName();
			
			// Stamp.
			objectStamp.SetActive( financeSponsor.nSponsorId == Singleton<UserManager>.UniqueInstance.financeInfo.GetSponsorId(financeSponsor.eFinanceType) );
			// The stamp effect starts off here and is turned on only by AcceptSponsor. Difficulty
			// 3 becomes sprite difficulty03. The accept button appears only for an unlocked offer
			// when no sponsor of its type is accepted (id 0).
			objectStampEffect.SetActive( false );
						
			// Difficulty.
			spriteDifficulty.spriteName = string.Format("difficulty{0:00}", financeSponsor.nDifficulty);

			// Terms.
			SetSponsorDataTerms( financeSponsor );
		
			// Accept Button.
			if( financeSponsor.IsUnlock() )
				objectAcceptButton.SetActive( Singleton<UserManager>.UniqueInstance.financeInfo.GetSponsorId(financeSponsor.eFinanceType) == 0 );
			else
				objectAcceptButton.SetActive( false );
		}
		else
		{
			Debug.Log( string.Format("[FinanceUISponsorInfo::UpdateUI] financeSponsor is null. nSponsorId[{0}]", nSponsorId) );
		}
	}
}
