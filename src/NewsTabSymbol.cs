/*
 * Places this sprite 11 units left of the tab label's x position once the label is pivoted to its
 * left side, then sizes the sprite pixel-perfect.
 */
using UnityEngine;

public class NewsTabSymbol : MonoBehaviour {

	public	UILabel		labelTabName;

	void Start () {
		labelTabName.pivot = UIWidget.Pivot.Left;
		var labelPos = labelTabName.transform.localPosition;
		float positionX = labelPos.x;
		gameObject.transform.localPosition = new Vector3(positionX - 11.0f, 2.5f, 0);
		gameObject.GetComponent<UISprite>().MakePixelPerfect();
	}
	
	void Update () {
		
	}
}
