/*
 * A component that holds one prefab reference for menu icons, set in the inspector, and whose
 * Start and Update do nothing.
 */
using UnityEngine;

public class MoMeunPopUp : MonoBehaviour 
{

	
	void Start () {
		
	}
	
	
	void Update () {
		
	}

    #region [- UI -]

    #region [- Resource -]

    [SerializeField]	private	GameObject		_MenuIconPrefab;
	
    #endregion


    #endregion
}
