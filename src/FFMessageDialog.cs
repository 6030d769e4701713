/*
 * Single-button native message dialog built the same way as FFDialog; whatever index comes back,
 * OnPopupCallBack dispatches complete with no result and destroys the object.
 */
using UnityEngine;

public class FFMessageDialog: BasePopup
{
	public string ok;
	
	public static FFMessageDialog Create(string title, string message)
	{
		return Create(title, message, "OK");
	}

	public static FFMessageDialog Create(string title, string message, string ok)
	{
		FFMessageDialog tmp = new GameObject("FFDialog").AddComponent<FFMessageDialog>();
		
		tmp.title = title;
		tmp.message = message;
		
		tmp.ok = ok;
		
		tmp.Initialize();
		
		return tmp;
	}
	
	public void Initialize()
	{
		FFMobileManager.ShowMessageDialog(title, message, ok);
	}
	
	public void OnPopupCallBack(string buttonIndex)
	{	
		Dispatch("complete");
		
		Destroy(gameObject);
	}
}
