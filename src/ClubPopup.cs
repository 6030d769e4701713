/*
 * Sets up the club change popup for emblem, home or away use and sends the chosen item to the
 * server. InitClubPopup stores the popup type, picks the matching shop tab, then initializes the
 * owned-item inventory and the shop list. SendEditEquipItem later reads the selection that the
 * inventory has kept.
 */
using UnityEngine;
using NetworkModule;
using Protocol;

public class ClubPopup : MonoBehaviour {

	public ClubUIJerseyMyInventory myInventory;
    public ClubUIJerseyItemsController	itemController;
    
    public UILabel labelTitle;
    public UILabel labelRecommand;
    public UILabel labelCenterSelect;

    public Constant.CLUBPOPUP ePopup;

	public void InitClubPopup(Constant.CLUBPOPUP ePopupType)
	{
		// EMBLEM stays the tab for any popup type not handled below.
		ShopUIController.E_TAB_TYPE_DETAIL tabType = ShopUIController.E_TAB_TYPE_DETAIL.EMBLEM;
		ePopup = ePopupType;
		switch(ePopupType)
		{
			case Constant.CLUBPOPUP.CLUB_EMBLEM:
				tabType = ShopUIController.E_TAB_TYPE_DETAIL.EMBLEM;
				labelTitle.stringId = 91005020;
                labelRecommand.stringId = 91005023;
				labelCenterSelect.stringId = 91005025;
                labelCenterSelect.color = new Color(1, 1, 1);
				break;
			case Constant.CLUBPOPUP.CLUB_HOME:
				tabType = ShopUIController.E_TAB_TYPE_DETAIL.JERSEY;
				labelTitle.stringId = 91005021;
                labelRecommand.stringId = 91005024;
                labelCenterSelect.stringId = 91005026;
				// Each component is written as a 0–255 value divided by 255 to fit Color's 0–1
				// range, here 0, 192 and 255.
				labelCenterSelect.color = new Color(0 / 255.0f, 192 / 255.0f, 255 / 255.0f);
				break;
			case Constant.CLUBPOPUP.CLUB_AWAY:
				tabType = ShopUIController.E_TAB_TYPE_DETAIL.JERSEY;
				labelTitle.stringId = 91005022;
                labelRecommand.stringId = 91005024;
                labelCenterSelect.stringId = 91005027;
				labelCenterSelect.color = new Color(255 / 255.0f, 138 / 255.0f, 92 / 255.0f);
				break;
		}

        // The popup is activated before its child panels are initialized.
        gameObject.SetActive(true);

        myInventory.InitShopItem(tabType, ePopup);

        itemController.InitShopItem(tabType, ePopup);
	}

	public void SendEditEquipItem()
	{
		int	nSelectItemID = myInventory.nSelectJerseyId;
		int nAnotherEquipID = myInventory.nAnotherEquipID;

		OutPacket packet = new OutPacket(ECLIENTINTER.CI_ChangeClubItem);
		// The packet layout is popup type, then selected id, then the id equipped in the other
		// slot. For the emblem popup the third value is 0, as the inventory sets it.
		packet.Encode4((int)ePopup);
		packet.Encode4(nSelectItemID);
		packet.Encode4(nAnotherEquipID);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(packet, EINTERCLIENT.NUM_IC);
	}
}
