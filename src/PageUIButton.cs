/*
 * A numbered page button. It shows its page, reports clicks by sending OnClickPageButton with that
 * page to the controller object, and, when it is the selected page, disables itself and turns
 * white; otherwise it is enabled and light gray.
 */
using UnityEngine;

public class PageUIButton : MonoBehaviour
{
	public	UILabel		label_page;
	
	UIImageButton button;
	public int nPage;
	
	GameObject pageUiController;
	
	void Awake()
	{
		button = GetComponent<UIImageButton>();
	}	
	
	public	void SetController(GameObject controller, int index)
	{
		pageUiController = controller;
		// Index 3 names the button "3_page_button".
		gameObject.name = string.Format("{0}_page_button", index);
	}
	
	public void SetPage(int _nPage)
	{
		Debug.Log(string.Format("[PageUIButton::SetPage] start. _nPage[{0}]",_nPage));
		nPage = _nPage;
		label_page.text = nPage.ToString();
	}
	
	void OnClick()
	{
		Debug.Log(string.Format("[PageUIButton::OnClick] nPage[{0}]",nPage));
		pageUiController.SendMessage("OnClickPageButton",nPage);
	}
	
	public void UpdatePageUI(int _nSelectPage)
	{
		// Without a UIImageButton found in Awake, the button's look is never updated.
		if( button == null )
			return;
		
		if( _nSelectPage == nPage )
		{
			button.isEnabled = false;
			label_page.color = FontManager.FontColor.white;
		}
		else
		{
			button.isEnabled = true;
			label_page.color = FontManager.FontColor.lightGray;
		}
	}
}
