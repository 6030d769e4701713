/*
 * Skip confirmation popup. SetStaticLabel records the skip type and fills in the message, cost and
 * currency icon; OnSendSkip passes that type to MatchSceneManager.SetSkip and hides the popup.
 * Type 1 shows cost 5 with the fp icon and uses a different message in the second half; type 2
 * shows cost 1 with the cash icon. Any other type only logs an error, and the popup stays open.
 */
using UnityEngine;

public class SkipPopup : MonoBehaviour {
	/// <summary>
	/// These constants only fill the cost label; nothing here deducts them.
	/// </summary>
	private const int FIREPOINT_COST = 5;
	private const int CASH_COST = 1;

	public MatchSceneManager matchMgr;
	public UILabel labelCost;
	public UILabel labelContents;
	public UISprite spriteCost;
	public int  iSkipType;

	void Start () {
	}
	
	void Update () {
	}
	
	public void OnSendSkip(){
		if(iSkipType == 1 || iSkipType == 2)
		{
			matchMgr.SetSkip(iSkipType);
			gameObject.SetActive(false);
		}
		else
		{
			Debug.LogError("What Value???");
		}
	}
	
	public void SetStaticLabel (int iType){
		iSkipType = iType;
		
		labelContents.gameObject.SetActive(true);
		
		if(iSkipType == 1) { // full skip
			if(matchMgr.isFirstHalf  ){
				labelContents.text = Singleton<StringTable>.UniqueInstance.GetString(70022); // [skip] 정말 전후반을 서둘러 보내겠습니까?
			}else {
				labelContents.text = Singleton<StringTable>.UniqueInstance.GetString(70029); // [skip] 멤버들이 빠땀을 뛰었지만 후반전은 별로네요.. 여기서 그만 빠땀은?
			}
			
			labelCost.text = FIREPOINT_COST.ToString();
			spriteCost.spriteName = "my menu_fp";
		}else if(iSkipType == 2) {	// half skip
			labelContents.text = Singleton<StringTable>.UniqueInstance.GetString(70023); // [skip] 후반전을 서둘러 보내겠습니까?
			labelCost.text = CASH_COST.ToString();
			spriteCost.spriteName = "my menu_c";
		}else{
			Debug.LogError("What Value???");
		}

		spriteCost.MakePixelPerfect();
	}
}
