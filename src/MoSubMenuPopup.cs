/*
 * Popup of sub-menu entries; each entry shows a highlight while pressed and reports its
 * MobileSubMenu value on click. A click goes to OnSubMenuClick, hiding the popup outside the Shop
 * scene. With no handler set, it instead stores the choice on the user data and calls
 * CheckChangeInformation with SceneName. Start also replays a stored training-team shortcut when
 * in the TeamManage scene.
 */
using UnityEngine;
using System;

public class MoSubMenuPopup : MonoBehaviour {
	public UIEventListener BackScreen;	
	public SubMunuItem[] SubmenuS;
	public string SceneName;
	public Action<MobileSubMenu> OnSubMenuClick;
	
	void Start()
	{
	    for(int i=0; i < SubmenuS.Length;++i)
		    SubmenuS[i].Init(OnMenuBgClicked);
		
		if(BackScreen != null) BackScreen.onClick = (go)=> {Hide();};

		// 1. Comeback from Character Select in Team Screen 
		if(Application.loadedLevelName == "TeamManage" && UserManager.UniqueInstance.MoShortcutTeamManage == MobileSubMenu._TrainingTeam)
			GotoTeamManageList();
	}

	void GotoTeamManageList()
	{
		OnMenuBgClicked(MobileSubMenu._TrainingTeam);
		// Clearing the shortcut keeps a later Start from jumping to the list again.
		UserManager.UniqueInstance.MoShortcutTeamManage = MobileSubMenu.None;
	}
	
	public void OnMenuBgClicked(MobileSubMenu _subMenu)
	{
		if(OnSubMenuClick != null)
		{
			if(Application.loadedLevelName != "Shop")
				Hide ();
			
			OnSubMenuClick(_subMenu);
		}
		else
		{
			UserManager.UniqueInstance.MobileData.SubMenu = _subMenu;
			UtilObject.UniqueInstance.CheckChangeInformation(SceneName);
		}
	}
	
	public void Hide()
	{ gameObject.SetActive(false); }
	
	public void Show()
	{ gameObject.SetActive(true); }
	
	[System.Serializable]
	public class SubMunuItem
	{
		public UISprite clickSprite;
		public UIEventListener menuBg;
		public MobileSubMenu subMenu;
		
		public void Init(Action<MobileSubMenu> _onClick)
		{
			clickSprite.gameObject.SetActive(false);
			menuBg.onPress = _OnPress;
			menuBg.onClick = (go) => _onClick(subMenu);
		}

		private void _OnPress(GameObject _go, bool _state)
		{
			clickSprite.gameObject.SetActive(_state);
		}
	}
}
