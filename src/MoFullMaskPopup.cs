/*
 * Base for a popup with a single instance. The instance property loads the prefab on first access,
 * and _OnHide destroys the popup and clears the static, so the next access builds a fresh one.
 * TargetTab must be called before _OnShow. It picks a child MoTabCtrl by index after the tabs are
 * sorted by GameObject name, and _OnShow clicks that tab one frame later.
 */
using UnityEngine;
using System.Collections;

public class MoFullMaskPopup<_IMPL_> : MonoBehaviour
where _IMPL_ : MoFullMaskPopup<_IMPL_>
{
	#region Singleton Templates
	protected static _IMPL_ _instance;

	public static _IMPL_ instance
	{
		get
		{
			// Unity's overloaded == also treats a destroyed object as null, so a destroyed popup
			// is recreated here.
			if( _instance == null )
				{
				_instance = MoInstancingPopupUtil.Create<_IMPL_>();
				MoPopupManager.Attach( _instance.gameObject );
			}

			return _instance;
		}
	}

	public static bool hasInstance { get { return _instance != null; } }
	#endregion

	#region Main Implementation
	
	protected void _OnShow()
	{
		MoPopupManager.ShowAsFullMask( gameObject );
		_LazyGoTab();
	}
	
	protected void _OnHide()
	{
		MoPopupManager.Hide( gameObject );
		lazyTarget = null;
		
		// The object is unparented before Destroy so it leaves the agent's hierarchy at once
		// rather than at the end of the frame.
		transform.parent = null;
		Destroy( gameObject );
		_instance = null;
	}
	
	#endregion
	
	#region Multi Page Support
	/// <summary>
	/// Call on next Show() ONLY.
	/// 
	/// if given index is below one, then it's ignored
	/// else if given index is overflow then it just ignored also.
	/// 
	/// alread has same target, it's ignored
	/// </summary>
	/// <returns>this instance for chianing</returns>
	/// <param name="index">The page index</param>
	public _IMPL_ TargetTab( int index )
	{
		_SetLazyTab( index );
		return this as _IMPL_;
	}
	
	protected void _SetLazyTab( int index )
	{
		if( tabCtrlS == null || tabCtrlS.Length == 0 )
		{
			_CollectTabCtrl();
		}
		
		if( tabCtrlS == null || tabCtrlS.Length == 0 )
		{
			lazyTarget = null;
			return;
		}
			
		if( index < 0 || index >= tabCtrlS.Length )
		{
			lazyTarget = null;
			return;
		}
		
		// Index 0 counts as the default tab and is never clicked; with three tabs, 1 and 2 set a
		// target, while 0, -1 and 3 clear it.
		if( index == 0 )
		{
			lazyTarget = null;
			return;
		}

		lazyTarget = tabCtrlS[ index ];
		return;
	}
	
	private void _CollectTabCtrl()
	{
		// Tabs are collected once per instance, so tabs added later are not picked up.
		if( isAlreadyCollectTab == true )
			return;
		
		
		isAlreadyCollectTab = true;
		tabCtrlS = GetComponentsInChildren<MoTabCtrl>( true );
		
		if( tabCtrlS == null )
			return;
		
		// Tabs are ordered by name, so tabs named Tab0, Tab1 and Tab2 map to indices 0 to 2, but
		// Tab10 would sort before Tab2.
		System.Array.Sort(tabCtrlS, ( MoTabCtrl left, MoTabCtrl right ) => 
		{
			return string.Compare(left.gameObject.name, right.gameObject.name);
		});

	}

	private void _LazyGoTab()
	{
		if( lazyTarget == null )
			return;
		
		StartCoroutine( _implLazyGoTab() );
	}

	private IEnumerator _implLazyGoTab()
	{
		// The click goes out one frame after _OnShow; SendMessage logs an error if the tab object
		// has no OnClick receiver.
		yield return null;
		
		lazyTarget.SendMessage( "OnClick" );
	}
	private MoTabCtrl[] tabCtrlS;
	private bool isAlreadyCollectTab = false;
	private MoTabCtrl lazyTarget = null;
	#endregion
}
