/*
 * Runs the tour (PvE) selection scene as a state machine: continent, then country, then city, then
 * friend, then the Match scene. onInitStates_ registers each state's enter and exit handlers and
 * allowed triggers and starts in Initial. Initial jumps straight to City or Continent based on the
 * stored PveInfo state. Each selection screen is shown on enter and hidden on exit, and its
 * callback writes the choice into the shared PveInfo before firing GoNext. The back button fires
 * GoPrev, or GoContinent after a special match. Picking a friend sends a Facebook request when
 * logged in, and then FBCallback sends the star-player packet and changes scene.
 */
using System;
using UnityEngine;
using Facebook;

public class MoTourManager : FiniteStateScene<MoTourManager.State, MoTourManager.Trigger>
{
	public enum State 
	{
		Initial,
		Leave,
		Continent,
		Country,
		City,
		Friend,
		Match
	}

	public enum Trigger 
	{
		GoPrev,
		GoNext,
		GoContinent,
		GoCity,
		GoFriend
	}
	
	[SerializeField] private MoTourContinentUi continentUi;
	
	/// <summary>
	/// Set by OnSpecialMatch and read by the back button, so that leaving Friend returns to
	/// Continent instead of City; it is cleared after one use.
	/// </summary>
	private bool bSpecialMatch;

	[SerializeField] private MoTourCountryUi countryUi;

	[SerializeField] private MoTourCityUi cityUi;

	[SerializeField] private MoTourFriendUi friendUi;

	[SerializeField] private MoTourChangePlayer changePlayer;

	[SerializeField] private MoMainbarSetter MainBarSetter;
	
	/// <summary>
	/// Every state used below is configured here before the machine starts in Initial.
	/// </summary>
	protected override State onInitStates_()
	{
		ConfigureInitial_();
		ConfigureLeave_();
		ConfigureContinent_();
		ConfigureCountry_();
		ConfigureCity_();
		ConfigureFriend_();
		
		return State.Initial;
	}
	
	// Properties
	public PVEInfo PveInfo { get { return Singleton<UserManager>.UniqueInstance.PveInfo; } }
	/// <summary>
	/// Read fresh from UserManager on each access; OnSelectFriend searches it by CSN.
	/// </summary>
	public System.Collections.Generic.List<FriendInfo> Friends { get { return Singleton<UserManager>.UniqueInstance.Friends; } }
	
	// Configurers
	private void ConfigureInitial_()
	{
		// Initial allows only GoContinent and GoCity, and its enter handler fires one of them at
		// once, so the scene never rests here.
		Configure(State.Initial)
			.OnEnter(OnInitial_)
			.Permit(Trigger.GoContinent, State.Continent)
			.Permit(Trigger.GoCity, State.City)
			;
	}
	
	// Actions
	private void OnInitial_()
	{
		// The back button is wired on entry so that later clicks go through OnBackButtonClick and
		// the current state's GoPrev permit.
		MainBarSetter.backButtonListener.onClick = OnBackButtonClick;
		
		// ServerAgent에 의해서 PveInfo.State 값이 STATE_CITYSELECT 상태로 되어있으면 CITY 상태로 바로 넘어가는 예외 처리.
		if( Singleton<UserManager>.UniqueInstance.PveInfo.State == StateStageSelect.STATE_CITYSELECT )
		{
			Fire(Trigger.GoCity);
		}
		else
		{
			Fire(Trigger.GoContinent);
		}
	}
	
	// FSM-state-configure-method definitions
	private void ConfigureLeave_()
	{
		// Leave permits no triggers; entering it just hands control to the "Main" scene.
		Configure(State.Leave)
			.OnEnter(OnLeave_);
	}
	
	// state actions
	private void OnLeave_()
	{
		UtilObject.UniqueInstance.CheckChangeInformation("Main");
	}
	
	
	private void ConfigureContinent_()
	{
		// GoFriend is permitted here so that OnSpecialMatch can skip country and city selection.
		Configure(State.Continent)
			.OnEnter(OnEnterContinent)
			.OnExit(OnExitContinent)
			.Permit(Trigger.GoPrev, State.Leave)
			.Permit(Trigger.GoNext, State.Country)
			.Permit(Trigger.GoFriend, State.Friend)
			;
	}	
	
	// Actions
	private void OnEnterContinent()
	{
		this.continentUi.gameObject.SetActive(true);
			
		this.continentUi.Build(this.OnSelectContinent);
	}
	
	public void OnSpecialMatch()
	{
		bSpecialMatch = true;
		Fire(Trigger.GoFriend);
	}
	
	private void OnExitContinent()
	{
		this.continentUi.gameObject.SetActive(false);
	}

	private void OnSelectContinent(int _continentId)
	{
		// The choice is stored in PveInfo before GoNext, so the country screen's Build reads the
		// new continent id.
		this.PveInfo.SelectedContientId = _continentId;
		
		Debug.Log(string.Format("Continent {0} is selected", this.PveInfo.SelectedContientId));
		
		this.Fire(Trigger.GoNext);
	}		
	
	private void ConfigureCountry_()
	{
		Configure(State.Country)
				.OnEnter(OnEnterCountry)
				.OnExit(OnExitCountry)
				.Permit(Trigger.GoPrev, State.Continent)
				.Permit(Trigger.GoNext, State.City)				
				;
	}
	
	// ACTION	
	private void OnEnterCountry()
	{
		this.countryUi.gameObject.SetActive(true);
		
		// The previous country choice is passed along with the continent and callback.
		this.countryUi.Build(this.PveInfo.SelectedContientId, this.PveInfo.SelectedCountryId, this.OnSelectCountry);
	}
	
	private void OnExitCountry()
	{
		this.countryUi.gameObject.SetActive(false);
	}
	
	// Callback 
	private void OnSelectCountry(int _countryId)
	{
		this.PveInfo.SelectedCountryId = _countryId;
		
		Fire(Trigger.GoNext);
	}

	private void ConfigureCity_()
	{
		Configure(State.City)
				.OnEnter(OnEnterCity)
				.OnExit(OnExitCity)
				.Permit(Trigger.GoPrev, State.Country)
				.Permit(Trigger.GoNext, State.Friend)				
				;
	}
	
	private void OnEnterCity()
	{
		this.cityUi.gameObject.SetActive(true);
		
		// The city screen gets the chosen country id and the previously selected city id.
		this.cityUi.Build(this.PveInfo.SelectedCountryId, this.PveInfo.SelectedCityId, this.OnSelectCity);	
	}
	
	private void OnExitCity()
	{
		this.cityUi.gameObject.SetActive(false);
	}
	
	private void OnSelectCity(int _cityId)
	{
		this.PveInfo.SelectedCityId = _cityId;
		
		// The city id is saved even when the entry check fails; in that case the machine stays in
		// City.
		if (Singleton<UserManager>.UniqueInstance.CheckEnterPossiblePvE() == true)
			this.Fire(Trigger.GoNext);
	}	
	
	private void ConfigureFriend_()
	{
		Configure(State.Friend)
			.OnEnter(OnEnterFriend)
			.OnExit(OnExitFriend)
			.Permit(Trigger.GoPrev, State.City)
			.Permit(Trigger.GoContinent, State.Continent)
		;
	}
	
	private void OnEnterFriend()
	{
		this.friendUi.gameObject.SetActive(true);
		
		this.friendUi.Build(this.OnSelectFriend);
	}
	private void OnExitFriend()
	{
		this.friendUi.gameObject.SetActive(false);
		
		// The all-star stage id is reset on every exit from Friend, including a back-button exit.
		Singleton<UserManager>.UniqueInstance.PveInfo.nAllStarStageID = 0;
	}
	

	/// <summary>
	/// The result argument is not read, which lets OnSelectFriend call this with null when Facebook
	/// is not logged in.
	/// </summary>
	private void FBCallback(FBResult result)
	{
		NetworkModule.OutPacket pckMatchStart = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_StarPlayerInfoRequest);

		Int64 nAccountId = Singleton<UserManager>.UniqueInstance.PveInfo.SelectedFriend.m_starPlayer.m_nPlayerSrl;
		
		int nPlayerCSN = Singleton<UserManager>.UniqueInstance.PveInfo.SelectedFriend.m_nCSN;

		// Without changePlayer nothing is sent, SelectedFriend stays set and the scene does not
		// change.
		if (changePlayer == null)
		{
			F1Logger.Logger.LogWarning(" MoTourChangePlayer -> changePlayer is Null.");

			return;
		}

		// The position is narrowed to 16 bits by the cast.
		UInt16 nPlayerIndex = (UInt16)changePlayer.nMyPlayerPos;

		// The packet carries an 8-byte player serial, a 2-byte player index and a 4-byte CSN, in
		// that order.
		pckMatchStart.Encode8(nAccountId);
		pckMatchStart.Encode2(nPlayerIndex);
		pckMatchStart.Encode4(nPlayerCSN);



		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(pckMatchStart, Protocol.EINTERCLIENT.NUM_IC);

		// The friend is read above and cleared only after the packet has been sent.
		Singleton<UserManager>.UniqueInstance.PveInfo.SelectedFriend = null;


		UtilObject.UniqueInstance.CheckChangeInformation("Match");

	}

	// Callback
	private void OnSelectFriend(Int32 _friendCsn, long _playerSerial)
	{
		// A CSN of 0 means no friend: the selection is cleared and the Match scene loads without
		// any packet.
		if (_friendCsn == 0)
		{
			this.PveInfo.SelectedFriend = null;

			UtilObject.UniqueInstance.CheckChangeInformation("Match");
        }
		else
		{
			System.Collections.Generic.List<FriendInfo> listInfo = this.Friends;
			
			int iNo = 0;
			// Linear search by CSN; iNo equals Count when no friend matches.
			while(iNo < listInfo.Count)
			{
				if(listInfo[iNo].m_nCSN == _friendCsn)
					break;
                iNo++;
			}
			
			// An unknown CSN leaves SelectedFriend null, and then nothing further happens.
			this.PveInfo.SelectedFriend = (iNo == listInfo.Count)? null : listInfo[iNo];
			if( PveInfo.SelectedFriend != null )
			{
				UserInfo info = Singleton<UserManager>.UniqueInstance.UserInfo;

				string baseMessage = Singleton<StringTable>.UniqueInstance.GetString(60234);

				// The manager's name is prefixed to the string-table text.
				string message = info.StrManagerName + baseMessage;


				if (FB.IsLoggedIn)
				{
					// FBCallback is handed over as the request's completion delegate.
					MonoSingleton<FacebookController>.UniqueInstance.OnSendFacebookRequest(PveInfo.SelectedFriend.m_strFacebookID,message, new FacebookDelegate(FBCallback));
				}
				else
				{
					FBCallback(null);
				}
			}
		}
	}

	private void OnBackButtonClick(GameObject _go)
	{
		if( bSpecialMatch )
		{
			// GoContinent is fired before the flag is cleared, so a special match overrides the
			// normal GoPrev for a single click.
			Fire(Trigger.GoContinent);
			bSpecialMatch = false;
		}
		else
		{
			Fire(Trigger.GoPrev);
		}
	}

}
