/*
 * Base for popups that can exist in several copies: Create builds a new prefab instance on every
 * call, and _OnShow and _OnHide register or unregister it with the popup manager as a full mask.
 */
using UnityEngine;
public class MoFullMaskMultiPopup<_IMPL_> : MonoBehaviour
	where _IMPL_ : MoFullMaskMultiPopup<_IMPL_>
{

	public static _IMPL_ Create()
	{
		_IMPL_ popup = MoInstancingPopupUtil.Create<_IMPL_>();
		MoPopupManager.Attach( popup.gameObject );
		return popup;
	}

	#region Main Implementation
	
	protected void _OnShow()
	{
		MoPopupManager.ShowAsFullMask( gameObject );
	}
	
	protected void _OnHide()
	{
		MoPopupManager.Hide( gameObject );
	}
		
	#endregion

}
