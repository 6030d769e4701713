/*
 * Defines list nodes with Prev and Next links, and a UIListItem node that carries an index and a
 * target object whose cUIScrollListBase points back to it.
 */
using UnityEngine;

public class ListItemBase 
{
	public ListItemBase Prev ;
	public ListItemBase Next ;

	public ListItemBase()
	{
		Prev = Next = null ;

	}
}

public class UIListItem : ListItemBase
{
	public int Index ;
	public GameObject Target ;
	
	public UIListItem (  ) : base()
	{
		Index = -1 ;
		Target = null;
	}
	
	/// <summary>
	/// Does nothing when the index is unchanged; a new item starts at -1, so its first real index
	/// always applies and re-links the target's component to this item.
	/// </summary>
	public void SetIndex ( int index )
	{
		if ( Index != index )
		{
			Index = index ;
			
			if ( Target != null )
			{			
				cUIScrollListBase scrollListUI = Target.GetComponent<cUIScrollListBase>() ;
				
				if ( scrollListUI != null )
					scrollListUI.ListItem = this ;
				else
					Debug.LogError( "cUIScrollListBase is Null!" ) ;
			}
		}
	}
}
