/*
 * Builds popups from prefabs by naming convention and gives single-window popups a base class that
 * destroys itself when disabled. Create<T> drops the first two characters of the type name and
 * loads Prefabs/Popup/M_ plus the rest, so MoContractPopup loads Prefabs/Popup/M_ContractPopup. It
 * returns null when the prefab or the component is missing.
 */
using UnityEngine;

internal static class MoInstancingPopupUtil
{
	internal static _IMPL_ Create<_IMPL_>() 
	where _IMPL_ : MonoBehaviour
	{
		string implementationName = typeof( _IMPL_ ).Name;
		string prefabName = implementationName.Substring( 2 ); // remove "Mo"

		string path = @"Prefabs/Popup/M_" + prefabName;
		GameObject prefab = ( GameObject )Resources.Load( path, typeof( GameObject ) );
		if( prefab == null )
		{
			if( Debug.isDebugBuild == true )
			{
				Debug.LogError( @"There is no prefab at  " + path );
			}

			return null;
		}

		GameObject gameObject = ( GameObject )GameObject.Instantiate( prefab );
		gameObject.name = implementationName;
		if( gameObject == null )
		{
			return null;
		}

		_IMPL_ implementation = gameObject.GetComponent<_IMPL_>();
		if( implementation == null )
		{
			GameObject.Destroy( gameObject );
			return null;
		}

		// The instance is parented under the popup agent here, and the callers' Attach calls
		// parent it under the same agent again.
		MoPopupManager.Attach( gameObject );
		return implementation;
	}

}


public class MoInstancingPopup<_IMPL_> : MonoBehaviour 
where _IMPL_ : MoInstancingPopup<_IMPL_> 
{
	public static _IMPL_ Create()
	{
		_IMPL_ popup = MoInstancingPopupUtil.Create<_IMPL_>();

		// ------ Check Pre Condition --------
		if( Debug.isDebugBuild == true )
		{
			// Debug builds log an error unless the hierarchy, inactive children included, holds
			// exactly one MoOverlayedWindow; the result is not used.
			popup._CheckPreCondition();
		}

		MoPopupManager.Attach( popup.gameObject );

		return popup;
	}

	// ------------------------------------------------------------------------------------
	protected void OnDisable()
	{
		// Any deactivation, including SetActive(false) on close, destroys the popup, so an
		// instance can be used only once.
		Destroy( gameObject );
	}

	// ------------------------------------------------------------------------------------
	protected bool _CheckPreCondition()
	{
		MoOverlayedWindow[] windows = GetComponentsInChildren<MoOverlayedWindow>( true );

		if( windows == null || windows.Length != 1 )
		{
			Debug.LogError( "Instancing Popup has just one overlayedWindow" );
			return false;
		}

		return true;
	}
}
