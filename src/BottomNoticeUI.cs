/*
 * Fills one bottom-notice row from a BottomNoticeContent, showing its text and optional icon. The
 * row's button is enabled only when the notice has a scene to move to or a popup to open. A close
 * click asks BottomNoticeManager to delete the notice by id; an icon click loads the target scene,
 * and the gift-box popup type maps to the Gift scene.
 */
using UnityEngine;

public class BottomNoticeUI : MonoBehaviour 
{
	[SerializeField]
	private UILabel		labelText;
	[SerializeField]
	private UIImageButton		button;
	[SerializeField]
	private UISprite	spriteIcon;
	
	private int	nId;
	private BottomNotice.E_OPEN_POPUP_TYPE eOpenPopup = BottomNotice.E_OPEN_POPUP_TYPE.NONE;
	private string		sMoveScene = string.Empty;
	
	public void SetDate(BottomNoticeContent _content)
	{
		nId = _content.nId;
		sMoveScene = _content.sMoveScene;
		eOpenPopup = _content.eOpenPopup;
		
		labelText.text = _content.sText;
		
		// The icon is hidden when its name is empty or missing from the atlas.
		if(!string.IsNullOrEmpty(_content.sIconName)) 
		{
			if(spriteIcon.HasSpriteInAtlas(_content.sIconName))
			{
				spriteIcon.spriteName = _content.sIconName;
				spriteIcon.MakePixelPerfect();
			}
			else
			{
				spriteIcon.gameObject.SetActive(false);
			}
		}
		else
		{
			spriteIcon.gameObject.SetActive(false);
		}
		
		if(!string.IsNullOrEmpty(sMoveScene) || eOpenPopup != BottomNotice.E_OPEN_POPUP_TYPE.NONE)
		{
			// A target equal to the current scene disables the button; an empty scene name with
			// only a popup type does not match the loaded name, so that button is enabled.
			if(sMoveScene != Application.loadedLevelName)
			{
				button.isEnabled = true; 
			}
			else
			{
				button.isEnabled = false; 
			}
		}
		else
		{
			button.isEnabled = false; 
		}
	}
	
	void OnClickClose()
	{
		F1Logger.Logger.Log(string.Format("[BottomNoticeUI::OnClickClose] nId[{0}]", nId));
		MonoSingleton<BottomNoticeManager>.UniqueInstance.DeleteNotice(nId);
	}
	
	void OnClickSceneIcon()
	{
		if(!string.IsNullOrEmpty(sMoveScene))
		{
			Util.LoadLevel(sMoveScene); 
		}
		else if(eOpenPopup == BottomNotice.E_OPEN_POPUP_TYPE.GIFT_BOX)
		{
			Util.LoadLevel("Gift");
		}
	}
}
