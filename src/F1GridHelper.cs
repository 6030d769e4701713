/*
 * Finds the UIGrid on the same object, looking it up again whenever the cached reference is null,
 * and offers child clearing and repositioning through that grid.
 */
using UnityEngine;

public class F1GridHelper : MonoBehaviour 
{
	protected	UIGrid	Grid;
	
	public UIGrid grid
	{
		get
		{
			if( Grid == null )
			{
				SetGrid();
			}			
			return Grid;
		}
	}
			
	private void SetGrid()
	{
		Grid = gameObject.GetComponent<UIGrid>();
		if( Grid == null )
			Debug.LogError("not found component [UIGrid]");
	}
		
	void Awake()
	{		
		SetGrid();
	}

	
	public	void	RemoveChild()
	{		
		if( Grid == null )
		{
			SetGrid();
		}
			
		for (int i = 0; i < Grid.transform.childCount; ++i)
		{
			Transform t = Grid.transform.GetChild(i);
			DestroyObject(t.gameObject);
		}
		// Detaching empties the grid at once, before the deferred destroys run.
		Grid.transform.DetachChildren();
	}
	
	public	virtual		void	Reposition()
	{
		if( Grid == null )
		{
			SetGrid();
		}
		
		Grid.Reposition();
	}
}
