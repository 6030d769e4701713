using UnityEngine;

public class cUIScrollListBase : MonoBehaviour {

	/// <summary>
	/// Back reference that UIListItem.SetIndex fills in when its index changes.
	/// </summary>
	public UIListItem ListItem;
}
