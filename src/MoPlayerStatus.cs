/*
 * Shows one status badge for a player: either a market or contract button, or a row of red card,
 * injury and yellow card icons up to a set count. SetData applies the first state that fits, in
 * the order market, expired contract, cards or injury, contract ending within seven days, then
 * normal. It records that state in category and wires the button's click message to the matching
 * handler. SetDataAsOtherPlayer and SetDataAsMatch check only cards and injury. The click handlers
 * act only for the logged-in user's own players, and popups report back through _OnUpdatePlayer,
 * which rebuilds the badge or forwards the serial.
 */
using UnityEngine;

public class MoPlayerStatus : MonoBehaviour {
	public enum Category
	{
		Unknown = -1,
		OnMarket = 0,
		ContractExpired = 1,
		CardOrInjury = 2,
		ContractExpiredAlarm = 3,
		Normal = 4,
	}

	[SerializeField] 
	UIImageButton button;
	[SerializeField]
	UIButtonMessage buttonMessage;
	[SerializeField]
	HorizontalLayout cardAndInjuryLayout;
	[SerializeField]
	MoCardMarker redCardMarker;
	[SerializeField]
	MoCardMarker yellowCardMarker;
	[SerializeField]
	UISprite injuryIcon;
	[SerializeField]
	UIImageButton injuryButton;

	long nPlayerSrl;
	int nCSN;

	Category _category = Category.Unknown;
	public Category category { get { return _category; } }

	bool _showCard = true;
	int _maxIconCount = 2;

    public System.Action<long> OnUpdatePlayer = null;

	/// <summary>
	/// In the CardOrInjury state this reads and writes the injury button, and otherwise the main
	/// button. Setting it in that state also hides the injury button's sprite object. On the main
	/// button it only switches the collider, and the sprite stays as it is.
	/// </summary>
	public bool ButtonEnabled
	{
		get
		{
			if (category == Category.CardOrInjury)
			{
				return (injuryButton.gameObject.activeSelf && injuryButton.isEnabled);
			}
			else
			{
				return (button.gameObject.activeSelf && button.isEnabled);
			}
		}

		set
		{
			if (category == Category.CardOrInjury)
			{
				this.injuryButton.isEnabled = value;
				this.injuryButton.UpdateImage();
				this.injuryButton.target.gameObject.SetActive(false);

			}
			else
			{
				_ButtonColliderEnabled( button, value);
			}
		}
	}
	/// <summary>
	/// Shows or hides a button completely: its object, its target sprite object, its enabled flag
	/// and the sprite component all follow _visible.
	/// </summary>
	void _ButtonEnabled(UIImageButton _button, bool _visible)
	{
        _button.gameObject.SetActive(_visible);
        _button.target.gameObject.SetActive(_visible);
        _button.isEnabled = _visible;
        _button.target.enabled = _visible;
	}
	/// <summary>
	/// Touches only the collider, so the button stays drawn but stops receiving touches when
	/// _Active is false.
	/// </summary>
	void _ButtonColliderEnabled(UIImageButton _button, bool _Active)
	{
		_button.collider.enabled = _Active;
	}

	/// <summary>
	/// Resets the badge, then applies the first matching state. For example, a player not on the
	/// market with 5 contract days left and no cards or injury reaches the seven-day check and gets
	/// the contract1 button. With 0 days the player gets contract2 before cards are checked at all.
	/// </summary>
	public void SetData( PlayerInfo _playerInfo, bool _showCard, int _maxIconCount = 2 )
	{
		this._showCard = _showCard;
		this._maxIconCount = _maxIconCount;
		nPlayerSrl = _playerInfo.nPlayerSrl;
		nCSN = _playerInfo.nCSN;
		gameObject.SetActive(true);
		// Everything is hidden up front, so a reused badge never keeps the icons or button of its
		// previous player.
		cardAndInjuryLayout.gameObject.SetActive(false);
		_ButtonEnabled(button, false);
		_category = Category.Unknown;

		if (_playerInfo.ePlayerLock == PlayerInfo.E_LOCK_TYPE.MARKET)
		{
			cardAndInjuryLayout.gameObject.SetActive(false);
			_ApplyButton("audtion", "audtion_c", "OnAuctionClick");
			_category = Category.OnMarket;
			return;
		}

		int remainContractDay = _playerInfo.GetRemainContractDay();
		// Zero or negative remaining days count as expired.
		if (remainContractDay <= 0)
		{
			cardAndInjuryLayout.gameObject.SetActive(false);
			_ApplyButton("contract2", "contract2_c", "OnExpireClick");

			_category = Category.ContractExpired;

			return;
		}
		else
		{
			// With _showCard false only injury is considered. A card or injury state takes
			// precedence over the seven-day contract warning.
			bool hasCardOrInjury = (_showCard ? _ApplyCardAndInjury(_playerInfo, _maxIconCount) : _ApplyOnlyInjury( _playerInfo ) );
			if( hasCardOrInjury )
			{
				_category = Category.CardOrInjury;
				return;
			}
			else if (remainContractDay <= 7)
			{
				cardAndInjuryLayout.gameObject.SetActive(false);
				_ApplyButton("contract1", "contract1_c", "OnExpireClick");

				_category = Category.ContractExpiredAlarm;
				return;
			}
		}

		// The Normal state shows nothing, with both the icon row and the button hidden.
		_category = Category.Normal;
		cardAndInjuryLayout.gameObject.SetActive(false);
		_ButtonEnabled(button, false);
	}

	/// <summary>
	/// Skips the market and contract checks and always shows cards and injury with up to two icons.
	/// When an icon appears, the injury button is disabled through ButtonEnabled, which also hides
	/// its sprite.
	/// </summary>
	public void SetDataAsOtherPlayer( PlayerInfo _playerInfo)
	{
        _showCard = true;
		_maxIconCount = 2;
        nPlayerSrl = _playerInfo.nPlayerSrl;
        nCSN = _playerInfo.nCSN;
		gameObject.SetActive(true);
		cardAndInjuryLayout.gameObject.SetActive(false);
		_ButtonEnabled(button, false);

        bool hasCardOrInjury = (_showCard ? _ApplyCardAndInjury(_playerInfo, _maxIconCount) : _ApplyOnlyInjury(_playerInfo));
        if (hasCardOrInjury)
        {
			_category = Category.CardOrInjury;
			// _category must already be CardOrInjury before this setter runs, so that it acts on
			// the injury button rather than the main one.
			ButtonEnabled = false;
			return;
		}

		_category = Category.Normal;
		cardAndInjuryLayout.gameObject.SetActive(false);
		_ButtonEnabled(button, false);
	}

    /// <summary>
    /// Like SetDataAsOtherPlayer, but card state is read from five stats, adding the PvE and
    /// friendly ones, and the markers are shown through SetMatchCard.
    /// </summary>
    public void SetDataAsMatch(PlayerInfo _playerInfo)
    {
        _showCard = true;
		_maxIconCount = 2;
        nPlayerSrl = _playerInfo.nPlayerSrl;
        nCSN = _playerInfo.nCSN;
		gameObject.SetActive(true);
		cardAndInjuryLayout.gameObject.SetActive(false);
		_ButtonEnabled(button, false);

        bool hasCardOrInjury = _ApplyCardAndInjuryInMatch(_playerInfo, _maxIconCount);
        if (hasCardOrInjury)
        {
			_category = Category.CardOrInjury;
			ButtonEnabled = false;
			return;
		}

		_category = Category.Normal;
		cardAndInjuryLayout.gameObject.SetActive(false);
		_ButtonEnabled(button, false);
	}

	/// <summary>
	/// Shows the main button with the given sprites and points its UIButtonMessage at this object,
	/// so a click calls the named handler, such as "OnExpireClick".
	/// </summary>
	void _ApplyButton(string normal, string pressed, string funcName)
	{
		_ButtonEnabled(button, true);
		button.target.type = UISprite.Type.Simple;
		button.normalSprite = normal;
		button.hoverSprite = normal;
		button.pressedSprite = pressed;
		button.UpdateImage();
		
		buttonMessage.target = gameObject;
		buttonMessage.functionName = funcName;
	}

	/// <summary>
	/// returns true if any card or injury icon is shown. otherwise returns false.
	/// </summary>
	bool _ApplyCardAndInjury(PlayerInfo _playerInfo, int _maxIconCount)
	{
		// Icons are added in the order red card, injury, yellow card, and injury and yellow are
		// added only while fewer than _maxIconCount are shown. A red card is always shown, even
		// with a limit of 0. For example, with a limit of 2, a player with red and yellow cards
		// and 5 injury days shows the red marker and the red injury icon, and the yellow marker is
		// hidden.
		var iconCount = 0;
        var cardStatus = CardStatus.Build(_playerInfo);
  		// The main button is hidden whenever the icons are evaluated, so it never shows next to
  		// the icon row.
  		_ButtonEnabled(button, false);

		if (cardStatus.HasRed())
		{
			++iconCount;

			redCardMarker.SetCard(cardStatus.red);
		}
		else
		{
			redCardMarker.gameObject.SetActive(false);
		}

		if (_playerInfo.InjuryDays > 0 && iconCount < _maxIconCount)
		{
			++iconCount;

			_ButtonEnabled(injuryButton, true);
            // One or two injury days use the green sprite, and three or more use the red one.
            bool bLightInjury = _playerInfo.InjuryDays <= 2;
            injuryIcon.spriteName = bLightInjury ? "injury_green" : "injury_red";
            injuryIcon.MakePixelPerfect();
		}
		else
		{
			_ButtonEnabled(injuryButton, false);
		}

		if (cardStatus.HasYellow() && iconCount < _maxIconCount)
		{
			++iconCount;

			yellowCardMarker.SetCard(cardStatus.yellow);
		}
		else
		{
			yellowCardMarker.gameObject.SetActive(false);
		}

		if (0 < iconCount)
		{
			cardAndInjuryLayout.gameObject.SetActive(true);
			// Sets repositionNow on the layout after the markers have been shown or hidden.
			cardAndInjuryLayout.repositionNow = true;

			return true;
		}

		cardAndInjuryLayout.gameObject.SetActive(false);

		return false;
	}

    /// <summary>
    /// Uses the same priority and limit as _ApplyCardAndInjury, but the card state covers five
    /// stats and the markers use SetMatchCard.
    /// </summary>
    bool _ApplyCardAndInjuryInMatch(PlayerInfo _playerInfo, int _maxIconCount)
    {
        var iconCount = 0;
        var cardStatus = CardStatus.BuildAsMatch(_playerInfo);
		_ButtonEnabled(button, false);
		
		if (cardStatus.HasRed())
        {
            ++iconCount;

            redCardMarker.SetMatchCard(cardStatus.red);
        }
        else
        {
            redCardMarker.gameObject.SetActive(false);
        }

        if (_playerInfo.InjuryDays > 0 && iconCount < _maxIconCount)
        {
			++iconCount;

            _ButtonEnabled(injuryButton, true);
            bool bLightInjury = _playerInfo.InjuryDays <= 2;
            injuryIcon.spriteName = bLightInjury ? "injury_green" : "injury_red";
            injuryIcon.MakePixelPerfect();
        }
        else
        {
			_ButtonEnabled(injuryButton, false);
        }

        if (cardStatus.HasYellow() && iconCount < _maxIconCount)
        {
			++iconCount;

            yellowCardMarker.SetMatchCard(cardStatus.yellow);
        }
        else
        {
            yellowCardMarker.gameObject.SetActive(false);
        }

        if (0 < iconCount)
        {
            cardAndInjuryLayout.gameObject.SetActive(true);
            cardAndInjuryLayout.repositionNow = true;

            return true;
        }

		cardAndInjuryLayout.gameObject.SetActive(false);

        return false;
    }

    /// <summary>
    /// Ignores cards entirely and toggles only the injury button's object, leaving its enabled flag
    /// and target sprite as they were.
    /// </summary>
    bool _ApplyOnlyInjury(PlayerInfo _playerInfo)
    {
        if (_playerInfo.InjuryDays > 0)
        {
            injuryButton.gameObject.SetActive(true);
            bool bLightInjury = _playerInfo.InjuryDays <= 2;
            injuryIcon.spriteName = bLightInjury ? "injury_green" : "injury_red";
            injuryIcon.MakePixelPerfect();

            cardAndInjuryLayout.gameObject.SetActive(true);
            cardAndInjuryLayout.repositionNow = true;
            return true;
        }
        else
        {
            injuryButton.gameObject.SetActive(false);
        }

        cardAndInjuryLayout.gameObject.SetActive(false);

        return false;
    }

	void _ApplyInjuryButton(string iconSprite)
	{
		button.gameObject.SetActive(true);
		button.target.type = UISprite.Type.Sliced;
		button.target.transform.localScale = new Vector3( 88.0f, 56.0f, 1.0f);
		button.normalSprite = "bt_list_bg";
		button.hoverSprite = "bt_list_bg";
		button.pressedSprite = "bt_list_bg_c";
		button.UpdateImage();
		
		buttonMessage.target = gameObject;
		buttonMessage.functionName = "OnInjuryClick";

		injuryIcon.gameObject.SetActive(true);
	}

    /// <summary>
    /// Each click handler compares the badge's CSN with the logged-in user's CSN and does nothing
    /// for another user's player. This one opens the player info popup on its contract tab.
    /// </summary>
    void OnAuctionClick()
    {
        if (nCSN == Singleton<UserManager>.UniqueInstance.UserInfo.CSN)
        {
            MoFullMaskPopup<MoPlayerInfoPopup>.instance.ContractTab().Show(nPlayerSrl, false);
        }
    }

    void OnExpireClick()
    {
        if (nCSN == Singleton<UserManager>.UniqueInstance.UserInfo.CSN)
        {
            // The contract popup calls _OnUpdatePlayer with a serial when it reports back, which
            // refreshes this badge.
            MoInstancingPopup<MoContractPopup>.Create()
				.OnCallback(_OnUpdatePlayer)
                .Request(nPlayerSrl);
        }
    }

    void OnInjuryClick()
    {
        if (nCSN != Singleton<UserManager>.UniqueInstance.UserInfo.CSN)
        {
            return;
        }

        PlayerInfo player = null;

        TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;

        player = teamInfo.GetPlayerBySrl(nPlayerSrl);

        if (player != null)
        {
            // A player who is no longer injured gets message 10107 instead of the treatment popup.
            if (player.InjuryDays <= 0)
            {
                Util.AddMessageBox(10107, MessageBox.TYPE.OK, null, null, null);
                return;
            }
            GameObject obj = Instantiate(Resources.Load("Prefabs/Popup/M_TreatmentPackUsePopup")) as GameObject;

            // The treatment popup reports back through the same callback as the contract popup.
            obj.GetComponent<TreatmentPackUsePopup>().SetData(nPlayerSrl, this._OnUpdatePlayer );
        }
    }

    /// <summary>
    /// Serials for other players are ignored. An OnUpdatePlayer listener takes over the refresh;
    /// without one, the player is read again from the team and SetData reruns with the saved card
    /// flag and icon limit. That happens even if the badge was first built by SetDataAsMatch or
    /// SetDataAsOtherPlayer.
    /// </summary>
    void _OnUpdatePlayer(long _playerSerial)
    {
        if (nPlayerSrl == _playerSerial)
        {
            if (OnUpdatePlayer != null)
            {
                OnUpdatePlayer(_playerSerial);
            }
            else
            {
                TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
                PlayerInfo playerInfo = teamInfo.GetPlayerBySrl(_playerSerial);
                SetData(playerInfo, this._showCard, this._maxIconCount);        
            }            
        }
    }

	/// <summary>
	/// Card flags with one slot per league stat: league, cup and champs, plus PvE and friendly in
	/// the match build.
	/// </summary>
	struct CardStatus
	{
		internal bool[] yellow;
		internal bool[] red;

		/// <summary>
		/// ORs together every slot, so one red flag in any stat is enough.
		/// </summary>
		internal bool HasRed()
		{
			var ret = false;

			for (var i = 0 ; i < red.Length ; ++i)
			{
				ret |= red[i];
			}

			return ret;
		}

		internal bool HasYellow()
		{
			var ret = false;

			for (var i = 0 ; i < yellow.Length ; ++i)
			{
				ret |= yellow[i];
			}

			return ret;
		}

		internal static CardStatus Build(PlayerInfo info)
		{
			var ret		= new CardStatus();
			ret.yellow	= new bool[3];
			ret.red		= new bool[3];
			
			var card = new byte[]
			{
				info.leagueStatLeague.bRYCard,
				info.leagueStatCup.bRYCard,
				info.leagueStatChamps.bRYCard,
			};
			
			for (var i = 0 ; i < card.Length ; ++i)
			{
				ret.yellow[i]	= isYellowCard(card[i]);
				ret.red[i]		= isRedCard(card[i]);
			}

			return ret;
		}

        internal static CardStatus BuildAsMatch(PlayerInfo info)
        {
            var ret = new CardStatus();
            ret.yellow = new bool[5];
            ret.red = new bool[5];

            var card = new byte[]
			{
				info.leagueStatLeague.bRYCard,
				info.leagueStatCup.bRYCard,
				info.leagueStatChamps.bRYCard,
                info.leagueStatPvE.bRYCard,
                info.leagueStatFriendly.bRYCard,
			};

            for (var i = 0; i < card.Length; ++i)
            {
                ret.yellow[i] = isYellowCard(card[i]);
                ret.red[i] = isRedCard(card[i]);
            }

            return ret;
        }
		
		/// <summary>
		/// A bRYCard of 1 counts as yellow, and 2 or 3 count as red. Any other value, including 0,
		/// is neither.
		/// </summary>
		static bool isYellowCard(byte _card)
		{
			return (_card == 1);
		}
		
		static bool isRedCard(byte _card)
		{
			return (_card == 2 || _card == 3);
		}
	}
}
