using UnityEngine;


public class QuickMenuManager : MonoSingleton<QuickMenuManager> {

	// nQuickTradeScene values, set by MoPlayerInfoSellPlayer.
	public enum QuickMenu
	{
		NONE = 0,
		AUCTION = 1,
		TRADE = 2,
	}
	
	public int nQuickTradeScene;
	public PlayerInfo pQuickPlayerInfo;

	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Create()
	{	

	}

}
