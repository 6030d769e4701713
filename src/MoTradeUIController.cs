/*
 * Controls the trade scene's sub-menu navigation. Start finds the main bar and main menu, opens
 * the sub-menu chooser, and then handles any pending quick trade request from QuickMenuManager.
 * LoadMenu shows the goMenuList entry for the chosen MobileSubMenu and points the back button at
 * the chooser. From the chooser, the back button returns to main. UpdateScout refreshes the scout
 * controllers inside the third menu entry.
 */
using UnityEngine;
using System;

public class MoTradeUIController : MonoBehaviour
{
	[System.Serializable]
	public class SubMunuItem
	{
		public UISprite clickSprite;
		public UIEventListener menuBg;
		public MobileSubMenu subMenu;

		public void Init(Action<MobileSubMenu> _onClick)
		{
			clickSprite.gameObject.SetActive(false);
			menuBg.onPress = _OnPress;
			menuBg.onClick = (o) => _onClick(subMenu);
		}

		void _OnPress(GameObject _go, bool _state)
		{
			clickSprite.gameObject.SetActive(_state);
		}
	}
	
	public MoSubMenuPopup selectMenuPopup = null;
	public GameObject[] goMenuList = null;
	MoMainbarSetter mainbar = null;
	MoMainMenu mainmenu = null;
	
	// Quick Menu 1. Auction, 2. Trade
	[SerializeField] MoMarketTabQuickSetter quickSetter = null;
	
	void Start()
	{
		mainbar = FindObjectOfType(typeof(MoMainbarSetter)) as MoMainbarSetter;
		mainmenu = FindObjectOfType( typeof(MoMainMenu) ) as MoMainMenu;

		// The chooser is set up first, so a pending quick request can then hide it and load its
		// menu directly.
		OnSelectMenu();
		CheckTradeQuickPopup();
	}

	void CheckTradeQuickPopup()
	{
		// A value other than NONE means another scene asked to open the auction or trade tab for a
		// specific player. The sell popup is created and given that player.
		int nQuickMenu = MonoSingleton<QuickMenuManager>.UniqueInstance.nQuickTradeScene;
		if (nQuickMenu != (int)QuickMenuManager.QuickMenu.NONE)
		{
			selectMenuPopup.gameObject.SetActive(false);

			LoadMenu((MobileSubMenu)nQuickMenu);
			quickSetter.CheckExcuteTab(nQuickMenu);

			GameObject goSellPopup = GameObject.Instantiate(Resources.Load("Prefabs/Popup/M_MarketSellPopup")) as GameObject;
			if(goSellPopup != null)
			{
				if(nQuickMenu == (int)QuickMenuManager.QuickMenu.AUCTION)
				{
					goSellPopup.GetComponent<MoMarketUISellPopup>().SetData(market.E_TYPE.AUCTION, MonoSingleton<QuickMenuManager>.UniqueInstance.pQuickPlayerInfo);
				}
				else if(nQuickMenu == (int)QuickMenuManager.QuickMenu.TRADE)
				{
					goSellPopup.GetComponent<MoMarketUISellPopup>().SetData(market.E_TYPE.TRADE, MonoSingleton<QuickMenuManager>.UniqueInstance.pQuickPlayerInfo);
				}
			}
			else
			{
				Util.Error("[MoTradeUIController::Start]", "Quick Trade Error.");
			}
			// The request is cleared after use, so the next visit to the scene opens the normal
			// chooser.
			MonoSingleton<QuickMenuManager>.UniqueInstance.nQuickTradeScene = (int)QuickMenuManager.QuickMenu.NONE;
			MonoSingleton<QuickMenuManager>.UniqueInstance.pQuickPlayerInfo = null;
		}
	}

	void OnSelectMenu()
	{
		selectMenuPopup.gameObject.SetActive(true);
		selectMenuPopup.OnSubMenuClick = LoadMenu;

		for (int i = 0; i < goMenuList.Length; i++)
		{
			if (goMenuList[i] != null)
			{
				goMenuList[i].SetActive(false);
			}
		}

		mainbar.backButtonListener.onClick = MoMainbarSetter.GoMain;
	}

	void LoadMenu(MobileSubMenu submenu)
	{
		// The enum value minus one is the list index, so a sub-menu valued 2 shows goMenuList[1].
		// Null entries are skipped.
		int menuIndex = (int)submenu - 1;
		Debug.Log(menuIndex);
		for (int i = 0; i < goMenuList.Length; i++)
		{
			if (goMenuList[i] == null)
				continue;
			goMenuList[i].SetActive(i == menuIndex);
		}

		// While a sub-menu is open, back returns to the chooser instead of the main scene.
		mainbar.backButtonListener.onClick = (go) =>
		{
			OnSelectMenu();
		};
	}

	public void UpdateScout(bool fEffect)
	{
		// The third menu entry is the one holding the scout agent and scout player controllers.
		// Agent data is reloaded only when fEffect is set.
		GameObject objMarket = goMenuList[2];
		if(objMarket == null)
			return;
		
		if(fEffect)
		{
			MoScoutAgentUIController obAgent = objMarket.GetComponentInChildren<MoScoutAgentUIController>();
			obAgent.InitAllAgentData();
		}

		MoScoutPlayerUIController obPlayer = objMarket.GetComponentInChildren<MoScoutPlayerUIController>();
		obPlayer.UpdateUI(fEffect);
	}
}
