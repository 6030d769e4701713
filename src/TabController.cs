/*
 * Tab group for NGUI buttons. TabCtrl children register their buttons under a tab index.
 * OnClickTab disables the selected active button, restyles every active label and sends
 * functionName with the index to target. Start re-lays the tabs and selects startIndex.
 */
using UnityEngine;
using System.Collections.Generic;

public class TabController : MonoBehaviour {
	public GameObject target;	
	public string functionName;
	public int startIndex = 0;
	
	private UIGrid grid;
	private LayoutBase layout;

	public Color selectFontColor							= FontManager.FontColor.white;
	public Color normalFontColor							= FontManager.FontColor.lightGray;

	public UILabel.Effect selectFontEffect					= UILabel.Effect.Shadow;
	public UILabel.Effect normalFontEffect					= UILabel.Effect.Shadow;
	
	Dictionary<int, UIImageButton>	mTabList				= new Dictionary<int, UIImageButton>();
	
	void Awake() 
	{
		grid			= GetComponent<UIGrid>();
		layout			= GetComponent<LayoutBase>();
		
		// Either a UIGrid or a LayoutBase is enough; both are repositioned when present.
		if(grid == null && layout == null)
		{
			Util.AddMessageBox("error\nTabController grid is null.", MessageBox.TYPE.OK);
			Debug.LogError("[TabController::Awake] grid is null");
		}
	}	
	
	// Use this for initialization
	void Start () {
		UpdateUITab();
		OnClickTab(startIndex);
	}
	public void AttachTabItem(int _tabIndex, UIImageButton _button)
	{
		// A repeated index is ignored and the first button is kept.
		if(!mTabList.ContainsKey(_tabIndex))
			mTabList.Add(_tabIndex, _button);
	}
	public void UpdateUITab()
	{		
		if(grid != null)
			grid.Reposition();
		
		if(layout != null)
			layout.Reposition();
	}
	
	public void OnClickTab(int _tabIndex)
	{
		foreach(KeyValuePair<int, UIImageButton> values in mTabList)
		{
			int				buttonTabIndex	= values.Key;
			UIImageButton	button			= values.Value;
			
			// Hidden tabs are skipped and keep their previous state and style.
			if (!button.gameObject.activeSelf)
				continue;
			
			UILabel label = button.transform.GetComponentInChildren<UILabel>() as UILabel;
			
			if (_tabIndex == buttonTabIndex) {
				button.isEnabled = false;
				label.color		 = selectFontColor;
				label.effectStyle= selectFontEffect;
			}  else {
				button.isEnabled = true;
				label.color		 = normalFontColor;
				label.effectStyle= normalFontEffect;
			}
		}
		
		// The message is sent even when no registered button has this index.
		if(target != null)
			target.SendMessage(functionName, _tabIndex);
	}	
}
