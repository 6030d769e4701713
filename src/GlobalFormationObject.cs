/*
 * Holds scene references for the formation screen and, on start, replaces MainAtlas with the atlas
 * loaded from Resources when that load succeeds.
 */
using UnityEngine;

public class GlobalFormationObject : MonoBehaviour 
{
	public	GameObject		AlignLabel;
	public	GameObject		AlignFormation;
	public	GameObject		Panel_FormationSlot;
	public	GameObject		AutosubController;
	public	UIAtlas			MainAtlas;
	
	void 	Start () 
	{
		// If the resource is missing or is not a GameObject, the `as` cast yields null and the
		// inspector value stays.
		GameObject	pMainAtlasObject = Resources.Load("Atlas/Main Atlas") as GameObject;
		if (pMainAtlasObject != null)
		{
			MainAtlas = pMainAtlasObject.GetComponent<UIAtlas>();
		}
	}

	void 	Update () 
	{
		
	}
}
