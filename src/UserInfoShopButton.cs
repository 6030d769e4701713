/*
 * Sends the player to a shop tab. Inside the Shop scene it switches MoShopUIController's tab and
 * hides the main menu at once. Elsewhere it asks through an OK/Cancel box, and on confirm stores
 * the tab in ShopManager before CheckChangeInformation("Shop") runs.
 */
using UnityEngine;

public class UserInfoShopButton : MonoBehaviour {

	public ShopUIController.E_TAB_TYPE_DETAIL eShopTabNum;

	void Start () 
	{
	}

	void Update () 
	{
	}		    

	// Tip
	void OnClick()
	{		
		if(Application.loadedLevelName == "Shop")
		{
			MoShopUIController ui = UnityEngine.Object.FindObjectOfType(typeof(MoShopUIController)) as MoShopUIController;
			if ( ui != null )
				ui.OnClickTab((int)eShopTabNum);
			
			MoMainBarMenuBtn.HideMainMenu();
		}
		else
		{
			int nCommonMessageStringID = 100000;
			Util.AddMessageBox(nCommonMessageStringID, MessageBox.TYPE.OK_CANCEL, OnGotoShopPage);	// Modal
		}
	}

	private void OnGotoShopPage()
	{
		Singleton<ShopManager>.UniqueInstance.eSelectTab = eShopTabNum;
		UtilObject.UniqueInstance.CheckChangeInformation("Shop");
	}
}
