/*
 * Yes/No native dialog: Create builds a GameObject, stores the texts and asks FFMobileManager to
 * show the dialog; the native side then calls OnPopupCallBack with the pressed button index, which
 * becomes a complete event before the object destroys itself.
 */
using UnityEngine;
using System;

public class FFDialog: BasePopup
{
	public string yes;
	public string no;
	
	public static FFDialog Create(string title, string message)
	{
		return Create(title, message, "Yes", "No");
	}
	
	public static FFDialog Create(string title, string message, string yes, string no)
	{
		FFDialog tmp = new GameObject("FFDialog").AddComponent<FFDialog>();
		
		tmp.title = title;
		tmp.message = message;
		
		tmp.yes = yes;
		tmp.no = no;
		
		tmp.Initialize();
		
		return tmp;
	}
	
	public void Initialize()
	{
		FFMobileManager.ShowDialog(title, message, yes, no);
	}
	
	public void OnPopupCallBack(string buttonIndex)
	{	
		// Index 0 maps to YES and 1 to NO; any other index dispatches nothing but still destroys
		// the object.
		int index = System.Convert.ToInt16(buttonIndex);
		
		switch(index)
		{
			case 0:
				Dispatch("complete", DialogResult.YES);
				break;
			case 1:
				Dispatch("complete", DialogResult.NO);
				break;
		}
		
		Destroy(gameObject);
	}
}
