/*
 * Registers its UIImageButton with the TabController on its parent under tabIndex. It asks the
 * controller to re-lay the tabs whenever it is enabled or disabled, and forwards clicks as
 * OnClickTab(tabIndex).
 */
using UnityEngine;

public class TabCtrl : MonoBehaviour {		
	public int tabIndex;	
	
	TabController parentTabContoller;
	
	void Awake() 
	{
		parentTabContoller	= (TabController)(transform.parent.GetComponent(typeof(TabController)));
		if(parentTabContoller != null)
		{
			parentTabContoller.AttachTabItem(tabIndex, GetComponent<UIImageButton>());
		}
		else
		{
			Util.AddMessageBox("error\nTabCtrl parentTabContoller is null.", MessageBox.TYPE.OK);
			Debug.LogError("[TabCtrl::Awake] parentTabContoller is null");
		}
	}
	
	void OnEnable()
	{
		parentTabContoller.UpdateUITab();
	}
	
	void OnDisable()
	{
		parentTabContoller.UpdateUITab();
	}
	
	void OnClick()
	{
		parentTabContoller.OnClickTab(tabIndex);		
	}
}
