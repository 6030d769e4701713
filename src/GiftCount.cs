/*
 * Shows the gift count badge from GiftBoxManager.nRealCount and hides itself when the count is
 * zero or less. It runs at Start and again whenever a GiftReceivePopup is disabled.
 */
using UnityEngine;

public class GiftCount : MonoBehaviour {

	public UISprite		spriteBack;
	public UILabel		labelCount;

	// Use this for initialization
	void Start () {
		SetGiftCount();
	}

	public void SetGiftCount()
	{
		int nCount = UserManager.UniqueInstance.GiftBoxManager.nRealCount;
		this.gameObject.SetActive( (nCount <= 0 ? false : true));

		if( nCount >= 10 )
		{
			// Counts of 10 or more, for example 12, use count2_bg; 9 or fewer use count1_bg.
			spriteBack.spriteName = "count2_bg";
		}
		else
		{
			spriteBack.spriteName = "count1_bg";
		}

		spriteBack.MakePixelPerfect();
		labelCount.text = nCount.ToString();

		
		string tooltipText  = StringTable.UniqueInstance.GetString(91000005) + nCount;
		// DontRequireReceiver means no error is raised if nothing on the label handles these
		// messages.
		labelCount.SendMessage("SetTooltipData" , tooltipText, SendMessageOptions.DontRequireReceiver);
		labelCount.SendMessage("SetCorrectionPos" , "GiftButton", SendMessageOptions.DontRequireReceiver);
	}
}
