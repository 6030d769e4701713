/*
 * Drives the shop's payment menus as a state machine. Initial shows the shop, MorePayment shows a
 * sub-menu popup, and MobileCharging and CashCard each open a web page for payment. onInitStates_
 * sets the enter and exit actions and the allowed triggers for each state. Triggers come from the
 * back button, the sub-menu, OpenMorePayment and the payment-result callback. GoPrev steps back
 * one level: from a web payment state to MorePayment, then to Initial, and from Initial to Leave,
 * which goes to the main screen.
 */
using NetworkModule;
using UnityEngine;

public class MoShopMenuManager : FiniteStateScene<MoShopMenuManager.State, MoShopMenuManager.Trigger>
{
	public enum State
	{
		Leave,
		Initial,
		MorePayment,
		MobileCharging,
		CashCard,
	}

	public enum Trigger
	{
		None,
		GoPrev,
		GoMorePayment,
		GoMobileCharging,
		GoCashCard,
	}
	/// <summary>
	/// Set in Awake; MoShopLocalItem reaches OpenMorePayment through it.
	/// </summary>
	public static MoShopMenuManager instance { get; internal set; }

	protected override State onInitStates_()
	{
		_ConfigureLeave();
		_ConfigureInitial();
		_ConfigureMorePayment();
		_ConfigureCashCard();
		_ConfigureMobileCharging();
		// Initial is the starting state.
		return State.Initial;
	}

	private void _ConfigureLeave()
	{
		Configure(State.Leave)
		.OnEnter(_OnLeave);
	}

	private void _OnLeave()
	{
		_Masking.SetActive(false);
		MoMainbarSetter.GoMain(null);
	}

	private void _ConfigureMorePayment()
	{
		Configure(State.MorePayment)
		.OnEnter(_OnMorePayment)
		.OnExit(_OffMorePayment)
		.Permit(Trigger.GoMobileCharging, State.MobileCharging)
		.Permit(Trigger.GoCashCard, State.CashCard)
		.Permit(Trigger.GoPrev, State.Initial);
	}

	private void _OnMorePayment()
	{
		_Masking.SetActive(false);
		// The back button now fires GoPrev, which returns to Initial from this state.
		MainBarSetter.backButtonListener.onClick = OnBackButtonClick;
		// _GoSubMenu maps the sub-menu choices to triggers.
		_SubMenuPopup.OnSubMenuClick = _GoSubMenu;
		_SubMenuPopup.Show();
		
		_ShopObject.SetActive(false);
		
		_Masking.SetActive(false);
	}

	private void _OffMorePayment()
	{
	}

	private void _ConfigureInitial()
	{
		Configure(State.Initial)
		.OnEnter(_OnInitial)
		.OnExit(_OffInitial)
		.Permit(Trigger.GoMorePayment, State.MorePayment)
		.Permit(Trigger.GoMobileCharging, State.MobileCharging)
		.Permit(Trigger.GoCashCard, State.CashCard)
		.Permit(Trigger.GoPrev, State.Leave);
	}

	private void _OnInitial()
	{
		_SubMenuPopup.Hide();
		_ShopObject.SetActive(true);
		_Masking.SetActive(true);
		_SubMenuPopup.Hide();
	}

	private void _OffInitial()
	{
		_ShopObject.SetActive(false);
		_Masking.SetActive(false);
	}

	private void _ConfigureCashCard()
	{
		Configure(State.CashCard)
		.OnEnter(OnCashCardEnter)
		.OnExit(OffCashCardEnter)
		.Permit(Trigger.GoPrev, State.MorePayment);
	}

	private void OnCashCardEnter()
	{
		_ShopObject.SetActive(false);
		_Masking.SetActive(false);

        // The query string for the payment page carries the user's CSN, the profile id and the
        // device UUID.
        var str = string.Format("csn={0}&facebookid={1}&deviceid={2}",
			Singleton<UserManager>.UniqueInstance.UserInfo.CSN
			,MonoSingleton<FacebookController>.UniqueInstance.profile["id"]
			,MonoSingleton<FFMobileInterface>.UniqueInstance.sUUID);
        MoWebPopup.Create(Singleton<StringTable>.UniqueInstance.GetString(StringTable.eSTRID.STR_POPUP_SUBMENU_PAYMENT), OnPaymentResult, Config.mobileLocalPaymentUrl, str);
	}

	/// <summary>
	/// Result callback for both web payment popups. It asks the server to check redeems and cash
	/// purchases, then fires GoPrev, which leads to MorePayment from either web payment state.
	/// </summary>
	public void OnPaymentResult()
	{
		// check Redeem
		OutPacket outPacket = new OutPacket(Protocol.ECLIENTINTER.CI_CheckRedeem);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket, Protocol.EINTERCLIENT.NUM_IC);

		OutPacket outPacket2 = new OutPacket(Protocol.ECLIENTINTER.CI_CheckBuyCash);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket2, Protocol.EINTERCLIENT.NUM_IC);
		
		Fire(Trigger.GoPrev);
	}

    public void CancelPayment()
    {
        // Destroys the first web popup found in the scene, if there is one.
        MoWebPopup web = FindObjectOfType(typeof(MoWebPopup)) as MoWebPopup;
        if (web != null)
        {
            NGUITools.Destroy(web.gameObject);
        }
    }

	private void OffCashCardEnter()
	{
		_ShopObject.SetActive(true);
		_Masking.SetActive(true);
        // Leaving the state shows the shop again and closes any web popup still open.
        CancelPayment();
	}

	private void _ConfigureMobileCharging()
	{
		Configure(State.MobileCharging)
		.OnEnter(OnMobileChargingEnter)
		.OnExit(OffMobileChargingEnter)
		.Permit(Trigger.GoPrev, State.MorePayment);
	}

	private void OnMobileChargingEnter()
	{
		_ShopObject.SetActive(false);
		_Masking.SetActive(false);

        // Start webpage 
		var str = string.Format("csn={0}&facebookid={1}&deviceid={2}",
			Singleton<UserManager>.UniqueInstance.UserInfo.CSN
			,MonoSingleton<FacebookController>.UniqueInstance.profile["id"]
			,MonoSingleton<FFMobileInterface>.UniqueInstance.sUUID);
       MoWebPopup.Create(Singleton<StringTable>.UniqueInstance.GetString(StringTable.eSTRID.STR_POPUP_SUBMENU_MOBILECHARGING), OnPaymentResult, Config.mobileChargingUrl, str);
	}

	private void OffMobileChargingEnter()
	{

		_ShopObject.SetActive(true);
		_Masking.SetActive(true);
		CancelPayment();
	}

	#region UI Events

	private void OnBackButtonClick(GameObject _go)
	{
		Fire(Trigger.GoPrev);
	}

	private void _GoSubMenu(MobileSubMenu _subMenu)
	{
		// _TrainingTeam maps to mobile charging and _TrainingIndividual to cash card; any other
		// sub-menu returns without firing.
		var subMenu = Trigger.None;

		switch (_subMenu)
		{
			case MobileSubMenu._TrainingTeam:
				subMenu = Trigger.GoMobileCharging;
				break;
			case MobileSubMenu._TrainingIndividual:
				subMenu = Trigger.GoCashCard;
				break;
			default:
				return;
		}

		Debug.Log(subMenu);
		Fire(subMenu);
	}

	#endregion

	[SerializeField]
	private GameObject _Masking;
	[SerializeField]
	private MoMainbarSetter MainBarSetter;
	[SerializeField]
	private MoSubMenuPopup _SubMenuPopup;
	[SerializeField]
	private GameObject _ShopObject;

	private static int buyCount = 0;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Only Initial permits GoMorePayment.
	/// </summary>
	public void OpenMorePayment()
	{
		Fire(Trigger.GoMorePayment);
	}
}
