/*
 * Fills the jersey info popup with an item's name and a large jersey or emblem picture. The label
 * sits higher for jerseys (y 148) than for emblems (y 130), and other categories get only the
 * name.
 */
using UnityEngine;

public class ShopUIJerseyInfoPopup : MonoBehaviour
{
	public UITexture	tex_jersey;
	public UILabel		label_jersey;
	
	public void InitItemInfo(int _nItemId)
	{
		ItemInfo itemInfo = ShopManager.UniqueInstance.GetItemInfo(_nItemId);
		
		if (itemInfo != null)
		{
			label_jersey.stringId = itemInfo.nNameStringId;
			
			if (itemInfo.eCategoryType == ItemInfo.E_CATEGORY_TYPE.JERSEY)
			{
				label_jersey.transform.localPosition= new Vector3(0, 148, -1);
				LargeJerseyUi.Build( tex_jersey, itemInfo.nJerseyEmblemId, null);
			}
			else if (itemInfo.eCategoryType == ItemInfo.E_CATEGORY_TYPE.EMBLEM)
			{
				label_jersey.transform.localPosition= new Vector3(0, 130, -1);
				LargeEmblemUi.Build(tex_jersey, itemInfo.nJerseyEmblemId, null);
			}
		}
	}
}
