/*
 * Three-button rate prompt: Create stores the button texts and url, then asks FFMobileManager to
 * show the native dialog, which calls OnPopupCallBack with the pressed index.
 */
using UnityEngine;
using System;

public class FFRateDialog : BasePopup
{
	public string rate;
	public string remind;
	public string declined;
	
	/// <summary>
	/// Only passed through to the native dialog; this class never opens it itself.
	/// </summary>
	public string url;
	
	public static FFRateDialog Create(string title, string message, string url)
	{
		return Create(title, message, "Rate Now", "Ask me later", "No, thanks", url);
	}

	public static FFRateDialog Create(string title, string message, string rate, string remind, string declined, string url)
	{
		FFRateDialog tmp = new GameObject("FFRateDialog").AddComponent<FFRateDialog>();
		
		tmp.title = title;
		tmp.message = message;
		
		tmp.rate = rate;
		tmp.remind = remind;
		tmp.declined = declined;
		
		tmp.url = url;
		
		tmp.Initialize();
		
		return tmp;
	}
	
	public void Initialize()
	{
		FFMobileManager.ShowRateDialog(title, message, rate, remind, declined, url);
	}
	
	public void OnPopupCallBack(string buttonIndex)
	{	
		// Index 0 is RATED, 1 REMIND and 2 DECLINED; other indexes dispatch nothing, but the
		// object is destroyed either way.
		int index = System.Convert.ToInt16(buttonIndex);
		
		switch(index)
		{
			case 0:
				Dispatch("complete", DialogResult.RATED);
				break;
			case 1:
				Dispatch("complete", DialogResult.REMIND);
				break;
			case 2:
				Dispatch("complete", DialogResult.DECLINED);
				break;
		}
		
		Destroy(gameObject);
	}	
}
