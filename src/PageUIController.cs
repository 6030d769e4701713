/*
 * A pager that shows at most ten numbered buttons at a time. Awake replaces the grid's children
 * with ten button instances. InitPage stores the last page and chooses a block. SetButtons shows
 * that block's buttons, centres them between the prev and next arrows, and selects a page, which
 * is forwarded to targetObject. Next and prev step within a block, or jump to the neighbouring
 * block at its edge.
 */
using UnityEngine;

public class PageUIController : MonoBehaviour
{
	private	static	int			PAGE_COUNT	= 10;
	public	GameObject	object_prev;
	public	GameObject	object_next;
	
	public	UIGrid			grid;
	public	GameObject	pageUIItemPrafab;
						
	public	GameObject	targetObject;	
	
	private	int					nStartPage;
	private	int					nEndPage;
			
	private	int					nLastPage;
	private		int				nButtonCount;	 
			
	public	int					nCurPage			= 1;
	public	void Awake()
	{				
		for (int i = 0; i < grid.transform.childCount; ++i)
		{
			// Destruction is deferred, so detaching leaves the ten new buttons as the grid's only
			// children.
			DestroyObject(grid.transform.GetChild(i).gameObject);
		}
		grid.transform.DetachChildren();
				
		for (int i = 0 ; i < PAGE_COUNT ; i++) 
		{
			GameObject newobj = Instantiate(pageUIItemPrafab, Vector3.zero, Quaternion.identity) as GameObject;
			newobj.transform.parent = grid.transform;
			newobj.transform.localPosition = Vector3.zero;
			newobj.transform.localScale = Vector3.one;
			
			newobj.GetComponent<PageUIButton>().SetController(gameObject, i);
		}
		
		grid.Reposition();
	}
	
	// 파라미터는 마지막 페이지
	public void InitPage(int _nLastPage, bool fInit)
	{
		nLastPage = _nLastPage;
		
		// fInit restarts at page 1; otherwise the current block and page are kept, pulled back
		// within the new last page.
		if( fInit == true)
			SetButtons(1, 1);
		else
		{
			int nPage = Mathf.Min( nCurPage, Mathf.Max( 1, nLastPage ) );
			// Example: last page 30, current page 25, block start 21 gives block 21 with page 25.
			// If the last page drops to 12, the page becomes 12 and the block min(21, 11) = 11.
			SetButtons( Mathf.Min( nStartPage, nPage - (nPage - 1) % PAGE_COUNT ), nPage);
		}
		
		// With one page or none, the whole pager is hidden.
		if( nLastPage > 1 )
			gameObject.SetActive( true );
		else
			gameObject.SetActive( false );
	}
	
	private void SetButtons(int _nStartPage, int _selectPage)
	{
		nStartPage	= _nStartPage;
		// Example: start 21 with last page 25 ends the block at 25, so 5 buttons show.
		nEndPage		= Mathf.Min( nLastPage , nStartPage + PAGE_COUNT - 1);
		
		nButtonCount				= nEndPage - nStartPage + 1;
								
		for (int i = 0; i < grid.transform.childCount; i++) 
		{
			if( i < nButtonCount)
			{
				grid.transform.GetChild(i).gameObject.SetActive(true);
				grid.transform.GetChild(i).GetComponent<PageUIButton>().SetPage(nStartPage+i);
			}
			else
			{
				grid.transform.GetChild(i).gameObject.SetActive(false);
			}
		}
		
		grid.Reposition();
		
		// Five buttons with cellWidth 40 put the grid at x -80, the prev arrow at -102, and the
		// next arrow at 102.
		grid.transform.localPosition = new Vector3(-nButtonCount / 2.0f * grid.cellWidth + (grid.cellWidth / 2.0f), 0, 0);
		
		object_prev.transform.localPosition = new Vector3(-nButtonCount / 2.0f * grid.cellWidth - 2.0f ,  0, 0);
		object_next.transform.localPosition = new Vector3(nButtonCount / 2.0f * grid.cellWidth + 2.0f , 0, 0);
		
		// Every block change selects a page, and each selection notifies targetObject.
		OnClickPageButton(_selectPage);
	}
	
	private void OnClickPageButton(int _nPage)
	{
		nCurPage = _nPage;
		
		for (int i = 0; i < grid.transform.childCount; i++) 
		{
			grid.transform.GetChild(i).GetComponent<PageUIButton>().UpdatePageUI(nCurPage);
		}
		
		if( targetObject != null)
			targetObject.SendMessage("OnClickPageButton",nCurPage);
		
	}
	
	private void OnClickPageNext()
	{
		if( nCurPage == nEndPage )
		{
			if( nEndPage < nLastPage )
			{
				// At a block's last button, next starts a new block at the following page.
				SetButtons(nCurPage+1, nCurPage+1);
			}
		}	
		else
		{
			OnClickPageButton(nCurPage+1);
		}
	}
	
	private void OnClickPagePrev()
	{
		if( nCurPage == nStartPage )
		{
			if( nStartPage > 1 )
			{
				// At a block's first button, prev goes back ten pages. From block 11 with page 11
				// selected, this shows block 1 with page 10 selected.
				SetButtons(nStartPage - PAGE_COUNT, nCurPage-1);
			}
		}
		else
		{
			OnClickPageButton(nCurPage-1);
		}
	}
}
