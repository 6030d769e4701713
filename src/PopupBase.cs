/*
 * Registers a popup with the scene's PopupManager when it is enabled, creating a manager if none
 * exists, and tells the manager to re-stack its layers when the popup is destroyed.
 */
using UnityEngine;

public class PopupBase : MonoBehaviour
{
	public enum E_LAYER
	{
		/// <summary>
		/// START and NORMAL share the value 0 so loops can begin at START; NUM equals the layer
		/// count of 2 and sizes PopupManager's layer array.
		/// </summary>
		START = 0,
		
		NORMAL = 0,
		
		WEB_NOTICE,
		
		NUM,
	}
	
	
	
	[SerializeField]
	E_LAYER	eLayer;
	
	
	
	void OnEnable()
	{
		PopupManager popupManager = GetPopupPopupManager();
		popupManager.AddNewPopup( transform, eLayer );
	}
	
	private PopupManager GetPopupPopupManager()
	{
		PopupManager popupManager = (PopupManager)FindObjectOfType( typeof( PopupManager ) );
		if( popupManager == null )
		{
			GameObject popupManagerObject = new GameObject();
			popupManager = popupManagerObject.AddComponent<PopupManager>();
		}
		return popupManager;
	}

	void OnDestroy()
	{
		PopupManager popupManager = (PopupManager)FindObjectOfType( typeof( PopupManager ) );
		if( popupManager != null )
		{
			popupManager.OnDestroyPopup();
		}

	}
}
