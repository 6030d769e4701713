using UnityEngine;


public class QuickMenuManager : MonoSingleton<QuickMenuManager> {
	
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
