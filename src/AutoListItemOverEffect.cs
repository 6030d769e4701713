/*
 * Builds a mouse-over highlight for a list item when it starts. It creates the
 * ListItemMouseOverEffect prefab as a sibling of this item, then sizes and places it to match the
 * item's BoxCollider scaled by the item's local scale. The effect is handed to a HoverObject added
 * to the same object and left hidden; showing it is up to the HoverObject through its target
 * field.
 */
using UnityEngine;

public class AutoListItemOverEffect : MonoBehaviour
{
	private GameObject objectOverEffect;
	private HoverObject hoverObject;
	
	// Use this for initialization
	void Start ()
	{
		if (objectOverEffect == null)
		{
			GameObject prefabMouseOverEffect = objectOverEffect = Resources.Load("prefabs/ListItemMouseOverEffect") as GameObject;
			objectOverEffect = Instantiate(prefabMouseOverEffect, Vector3.zero, Quaternion.identity) as GameObject;
			objectOverEffect.transform.parent = gameObject.transform.parent;
			objectOverEffect.name = string.Format("{0}_over", gameObject.name);
			
			BoxCollider boxCollider = GetComponent<BoxCollider>();
			Vector3 scale = transform.localScale;
			
			// The collider centre is in the item's local space, so it is multiplied by the item's
			// scale before it is added to the item's position; z is fixed at -10 instead of being
			// taken from the item.
			objectOverEffect.transform.localPosition = new Vector3(transform.localPosition.x + (scale.x * boxCollider.center.x), 
			                                                       transform.localPosition.y + (scale.y * boxCollider.center.y), 
			                                                       -10f);
			objectOverEffect.transform.localScale = Vector3.one;
			
			GameObject spriteBackground = objectOverEffect.transform.FindChild("Sprite_over").gameObject;
			spriteBackground.transform.localScale = new Vector3(scale.x * boxCollider.size.x,scale.y * boxCollider.size.y,1f) ;
			spriteBackground.GetComponent<UISprite>().MakePixelPerfect();

			TweenPosition tweenPosition = objectOverEffect.transform.GetComponentInChildren<TweenPosition>();
			// The light sweeps from half of (scaled collider width + 5) left of centre to the same
			// distance right; e.g. a scaled width of 195 gives from -100 to 100.
			tweenPosition.from = new Vector3((scale.x * boxCollider.size.x + 5) / -2, 0, 0);
			tweenPosition.to = new Vector3((scale.x * boxCollider.size.x + 5) / 2, 0, 0);
			
			UIPanel panel = objectOverEffect.transform.FindChild("panel_light").GetComponent<UIPanel>();
			// Clip size is the scaled collider size minus one on each axis, so the moving light is
			// cut off at the item's bounds.
			panel.clipRange = new Vector4(0, 0, scale.x * boxCollider.size.x - 1, scale.y * boxCollider.size.y - 1);
		}
		
		if (hoverObject == null)
		{
			hoverObject = gameObject.AddComponent<HoverObject>();
		}
		
		hoverObject.target = objectOverEffect;
		objectOverEffect.SetActive(false);
	}
}
