/*
 * Base for the stage-select list builders. It holds the colour palettes for cleared, current and
 * locked entries, the ID-keyed maps of built objects, and helpers that empty the container, create
 * a list entry and wire the button tweens. SelectCountryConstructor uses goSpriteMap, tourStateNow
 * and the colorCheck fields to pass values from one build step to the next.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectParentConstructor : MonoBehaviour
{
	protected GameObject goSpriteMap;
	protected TOURSTATE tourStateNow;
	public Color colorCheckHover;
	public Color colorCheckPressed;
	public Color colorCheckNormal;
	
	/// <summary>
	/// Cleared entries are green, current ones yellow and locked ones grey; each set has a hover, a
	/// pressed and a normal shade.
	/// </summary>
	protected Color colorClearHover 		= new Color(0f, 172 / 255f, 0f, 1);
	protected Color colorClearPressed 		= new Color(0f, 118 / 255f, 0f, 1);
	protected Color colorClearNormal 		= new Color(7 / 255f, 134 / 255f, 9 / 255f, 1);
	
	protected Color colorNowHover 			= new Color(255 / 255f, 247 / 255f, 53 / 255f, 1);
	protected Color colorNowPressed 		= new Color(244 / 255f, 187 / 255f, 0f, 1);
	protected Color colorNowNormal 			= new Color(255 / 255f, 215 / 255f, 0f, 1);
	
	protected Color colorLockHover 			= new Color(200 / 255f, 200 / 255f, 200 / 255f, 1);
	protected Color colorLockPressed 		= new Color(115 / 255f, 115 / 255f, 115 / 255f, 1);
	protected Color colorLockNormal 		= new Color(158 / 255f, 158 / 255f, 158 / 255f, 1);
	
	/// <summary>
	/// Filled by subclasses and cleared by StageSelectGrid.RefreshList before each rebuild.
	/// </summary>
	public Dictionary<int, GameObject> 		mapGameObject = new Dictionary<int, GameObject>();
	public Dictionary<int, StageSelectItem> mapStageSelect = new Dictionary<int, StageSelectItem>();
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public virtual void RefreshList()
	{
		// Destroy is deferred to the end of the frame, so the child count stays valid while
		// looping. DetachChildren then unparents the dying objects at once, so items built in the
		// same frame do not share the container with them. The maps are left untouched here.
		int nCount = transform.childCount;
		for (int i = 0; i < nCount; ++i)
		{
			Transform childTransform = transform.GetChild(i);
			DestroyObject(childTransform.gameObject);
		}
		
		transform.DetachChildren();
	}
	
	public virtual StageSelectItem InstStageSelectItem(int i,  string name, int nId, Transform transGrid )
	{
		GameObject goSelGridItem 	= (GameObject)Instantiate(Resources.Load("Prefabs/StageListItem"));
		goSelGridItem.transform.parent 	= transGrid;
		goSelGridItem.transform.localPosition 	= new Vector3(0,0,0);
		goSelGridItem.transform.localScale 		= new Vector3(1,1,1);
		
		// Padded to three digits, so 7 gives "ListItem007" and names sort in index order up to
		// 999.
		goSelGridItem.name = "ListItem" + i.ToString("D3");
		StageSelectItem cListItem = goSelGridItem.GetComponent<StageSelectItem>();
		cListItem.ItemID = nId;
		cListItem.SetName(name);
		
		return cListItem;
	}
	
	public virtual void SetTweenTarget(GameObject goTween, GameObject goTarget)
	{
		UIButtonTween[] cTweenButton = goTween.GetComponents<UIButtonTween>();
		
		// Requires at least three UIButtonTween components on goTween, in this order, and children
		// named Sprite_CheckBack and Sprite_CheckState under goTarget.
		cTweenButton[0].tweenTarget = goTarget;
		cTweenButton[1].tweenTarget = goTarget.transform.FindChild("Sprite_CheckBack").gameObject;
		cTweenButton[2].tweenTarget = goTarget.transform.FindChild("Sprite_CheckState").gameObject;
	}
}
