/*
 * Stacks popups in depth and routes Enter and Escape to the front one. Awake parents the manager
 * under the UI anchor, sets its z, and creates one child transform per PopupBase layer.
 * AddNewPopup places each new popup POPUP_GAP in front of the deepest popup in its layer, and
 * RepositionLayer then pushes later layers in front of earlier ones. GetLastObject finds the
 * active popup with the most negative z, searching the higher layer first, and Update sends key
 * messages to that popup.
 */
using UnityEngine;

public class PopupManager : MonoBehaviour
{
    const float POPUP_GAP = 50f;
        
    /// <summary>
    /// One parent transform per E_LAYER value, indexed by the enum's int value.
    /// </summary>
    Transform[] 	tfLayer = new Transform[(int)PopupBase.E_LAYER.NUM];
    bool			fShowTutorial = false;		
    
	void Awake()
	{
		UIAnchor anchor = Util.GetAnchor();
		if( anchor != null ) transform.parent = anchor.transform;
		transform.localScale = Vector3.one;
		gameObject.name = "PopupManager_ui";// just for hierachy vertify
        	
		InitPopupManagerPosition();

        // NORMAL is skipped as a separate step because it equals START.
        for( PopupBase.E_LAYER i = PopupBase.E_LAYER.START;
        		i < PopupBase.E_LAYER.NUM;
        		++i )
        {
			int nIndex = (int)i;
        	GameObject layer = new GameObject();
        	layer.name = string.Format( "layer_{0}_{1}", nIndex, i.ToString() );
        	layer.layer = 8;
			tfLayer[nIndex] = layer.transform;
			tfLayer[nIndex].parent = transform;
			tfLayer[nIndex].localPosition = Vector3.zero;
			tfLayer[nIndex].localScale = Vector3.one;
		}

        // Checked only once, here in Awake; a TutorialUI that appears later does not turn keyboard
        // routing off.
        fShowTutorial = FindObjectOfType(typeof(TutorialUI)) is TutorialUI;			                      
	}

    private void InitPopupManagerPosition()
    {
    	float fZ = -400;// just tunning value

		MoMainbarSetter mainBarSetter = (MoMainbarSetter)FindObjectOfType( typeof( MoMainbarSetter ) );
		if( mainBarSetter != null )
		{
			// The main bar's z is truncated to an int before the gap is subtracted: a main bar at
			// -300.7 puts the manager at -350.
			fZ = (int)mainBarSetter.transform.localPosition.z - POPUP_GAP;
		}
		
    	transform.localPosition = new Vector3( 0, 0, fZ );		
    }

	void OnApplicationQuit()
	{
		for( int i = 0; i < transform.childCount; ++i )
		{
			DestroyImmediate( transform.GetChild( i ).gameObject );
		}
	}    

	void Update()
	{
		// Enter sends OnClickOk and Escape sends OnClickCancel to the front popup and its
		// children; popups without those handlers are ignored.
		if( !fShowTutorial )
		{
			// Return
			if(  Input.GetKeyDown( KeyCode.Return )
			||   Input.GetKeyDown( KeyCode.KeypadEnter ) )
			{
				GameObject lastObject = GetLastObject();
				if( lastObject != null )
				{
					lastObject.BroadcastMessage( "OnClickOk", SendMessageOptions.DontRequireReceiver );
				}
			}
			
			// Escape
			if( Input.GetKeyDown( KeyCode.Escape ) )
			{
				GameObject lastObject = GetLastObject();
				if( lastObject != null )
				{
					lastObject.BroadcastMessage( "OnClickCancel", SendMessageOptions.DontRequireReceiver );
				}
			}			
		}	
	}
	
    private GameObject GetLastObject()
    {
    	GameObject child = null;
    	
    	// Searches from the highest layer down, so a WEB_NOTICE popup takes key input ahead of any
    	// NORMAL popup.
    	for( PopupBase.E_LAYER i = PopupBase.E_LAYER.WEB_NOTICE;
    			i >= PopupBase.E_LAYER.START;
    			--i )
		{
			child = GetLastObject( i );
			if( child != null )
			{
				return child;
			}
		}
		
		return child;    	
    }
    
    private GameObject GetLastObject( PopupBase.E_LAYER _eLayer )
    {
    	GameObject			child = null;
		// Because the search starts at 0 and uses a strict less-than, a popup at z 0 is never
		// chosen; popups added through AddNewPopup start at -50.
		float				minPositionZ = 0.0f;
		
		for( int i = 0; i < tfLayer[(int)_eLayer].childCount; ++i )
		{
			if( tfLayer[(int)_eLayer].GetChild( i ).gameObject.activeSelf )
			{
				if( tfLayer[(int)_eLayer].GetChild( i ).localPosition.z < minPositionZ )
				{
					minPositionZ = tfLayer[(int)_eLayer].GetChild( i ).localPosition.z;
					child = tfLayer[(int)_eLayer].GetChild( i ).gameObject;
				}
			}			
		}   	

		return child; 	
    }	
    	
	public void AddNewPopup( Transform _newPopup, PopupBase.E_LAYER _eLayer )
	{
		// Reparenting happens before the position is computed, so GetNewPopupPosition must skip
		// the new popup itself.
		_newPopup.parent = tfLayer[(int)_eLayer];
		
		_newPopup.localPosition = GetNewPopupPosition( _newPopup, _eLayer );
		_newPopup.localScale = Vector3.one;
		
		RepositionLayer();
		
		// Clears NGUI's selected object so that the new popup starts with no selection.
		UICamera.selectedObject = null;
	}
	
	private Vector3 GetNewPopupPosition( Transform _newPopup, PopupBase.E_LAYER _layer )
	{
		float tempPositionZ = 0f;
		
		// Example: with children at -50 and -100, the deepest is -100, so the new popup goes to
		// -150; in an empty layer it goes to -50.
		for( int i = 0; i < tfLayer[(int)_layer].childCount; ++i )
		{
			Transform child = tfLayer[(int)_layer].GetChild( i );
			if( child != _newPopup )
			{
				if( child.localPosition.z < tempPositionZ )
				{
					tempPositionZ = child.localPosition.z;				
				}
			}
		}		
			
		tempPositionZ -= POPUP_GAP;
		return new Vector3( 0, 0, tempPositionZ );
	}	

	private void RepositionLayer()
	{
		// The offset accumulates the front popup's z from each previous layer. If NORMAL's front
		// popup is at -100, the WEB_NOTICE layer is placed at -100, so its first popup sits at
		// -150.
		float												tempLocalPosisionZ = 0f;

        for( PopupBase.E_LAYER i = PopupBase.E_LAYER.WEB_NOTICE;
        		i < PopupBase.E_LAYER.NUM;
        		++i )
		{        		
			GameObject child = GetLastObject( i - 1 );
			if( child != null )
			{
				tempLocalPosisionZ += child.transform.localPosition.z;				
			}	
			
			if( i == PopupBase.E_LAYER.WEB_NOTICE )
			{
				TutorialUI tutorialUI = (TutorialUI)FindObjectOfType( typeof( TutorialUI ) );
				if( tutorialUI != null )
				{
					// The offset is pulled to at least the tutorial's depth, measured as the
					// difference of the two local z values. A tutorial at -600 with the manager at
					// -400 gives -200, so an offset of -100 becomes -200.
					tempLocalPosisionZ = Mathf.Min( tempLocalPosisionZ, tutorialUI.transform.localPosition.z - transform.localPosition.z );
				}
			}
			
			tfLayer[(int)i].localPosition = new Vector3( 0, 0, tempLocalPosisionZ );
        }
	}
	
	public void OnDestroyPopup()
	{
		// Called from PopupBase.OnDestroy; it re-stacks the layers after the popup leaves.
		Resources.UnloadUnusedAssets();
		RepositionLayer();
	}
}
