/*
 * Stacks the F1GridMargin children downward in mIndex order and records each one's top and bottom.
 * Every frame it then activates only those that overlap the panel's clip area widened by 10 units.
 * Reposition must run first to fill the list that Update reads. The first and last items are
 * removed from that list, so Update never toggles them.
 */
using System.Collections.Generic;
using UnityEngine;

public class F1GridItemClipping : MonoBehaviour
{	
	//< param
	public UIPanel panel;	
	public float hack_itemX;
	//> param.
	
	Transform parent;
	public List<ItemData> _itemS = new List<ItemData>();
	
	[System.Serializable]
	public class ItemData
	{
		public F1GridMargin item;
		public float min;
		public float max;
	}

	public void Reposition( Transform parent )
	{
		this.parent = parent;
		_itemS.Clear();
		_itemS.Capacity = parent.childCount;
		
		Transform value				= null;
		F1GridMargin value_margin		= null;

		for( int i = 0 ; i < parent.childCount; i++)
		{
			value	= parent.GetChild( i );
			// Children that are inactive at this point, or that lack F1GridMargin, are left out of
			// both the layout and the clipping.
			if( value == null ||false == value.gameObject.activeSelf )
			{
				continue;
			}
			
			value_margin = value.GetComponent<F1GridMargin>();
			if( value_margin == null )
			{
				continue;
			}
			
			ItemData item_data		= new ItemData();
			item_data.item				= value_margin;
			_itemS.Add(item_data);
		}	
					
		// Items are sorted by ascending mIndex, so layout order does not depend on child order.
		_itemS.Sort( _SortByIndex );
		_ArrangeListItem();

		// Clipping에 사용하기 위해 첫번째와 마지막 Item은 안쓴다.
		if( _itemS.Count <= 2 )
		{
			// With two or fewer items, nothing is clipped at all.
			_itemS.Clear();
		}
		else
		{
			_itemS.RemoveAt(0);		// First-Child
			_itemS.RemoveAt( _itemS.Count - 1);	// Last-Child
		}

	}		
	
	public void _ArrangeListItem()
	{			
		float			offset		= 0;
		for( int i = 0 ; i < _itemS.Count; i++)
		{
			ItemData 	item_data		= _itemS[i];
			// max is the item's top and min its bottom edge; heights are negative, so heights -30
			// and -40 give items from 0 down to -30 and from -30 down to -70.
			item_data.max					= offset;
			item_data.min					= offset + item_data.item.mHeight;

			// Every item shares the fixed x hack_itemX; only y follows the stack.
			item_data.item.transform.localPosition	= new Vector3( hack_itemX, offset, 0.0f);
														
			offset						+= item_data.item.mHeight;
		}	
	}
	
	public void Update()
    {
		Vector4 range							= panel.clipRange;
		// clipRange holds the clip center in x,y and its size in z,w. For example, center y -100
		// with height 200 gives clip_min -210 and clip_max 10.
		float			clip_offset				= range.y;
		
		float	clip_halfHeight					= range.w * 0.5f;
		float	clip_margin						= 10.0f;
		float	clip_min						= clip_offset - clip_halfHeight - clip_margin;
		float	clip_max						= clip_offset + clip_halfHeight + clip_margin;
		
		bool	IsPrev_Vaild					= false;
		for( int i = 0 ; i < _itemS.Count; i++)
		{
			ItemData item_data				= _itemS[i];

	        // Determine if they can be seen
	        bool isVisible					= (item_data.min < clip_max && item_data.max > clip_min);
	    	
	    	// In that example, an item spanning 0 to -30 is visible, and one spanning -220 to -250
	    	// is not.
	    	item_data.item.gameObject.SetActive( isVisible );
			
			// Items are stacked downward in list order, so once a visible run ends, every later
			// item is hidden without being tested.
			if (isVisible == false && IsPrev_Vaild)
			{
				while( (++i) < _itemS.Count)
				{
					_itemS[i].item.gameObject.SetActive( false );	
				}
				break;
			}
			
			IsPrev_Vaild	= isVisible;
		}				
    }

	private static int	_SortByIndex( ItemData left,  ItemData right)	{
		return left.item.mIndex - right.item.mIndex;
	}	
}
