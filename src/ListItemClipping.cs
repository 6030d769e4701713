/*
 * Keeps only the children near the scrolled position of a long list active. The scroll bar sets
 * topChildIndex, and Update enables a window of activeItemCount children plus marginCount on each
 * side whenever the computed state changes. A coroutine started in OnEnable turns off, every
 * frame, the children outside the last window Update applied. Child 0 and the last child lie
 * outside every range used, and a child with TextureDownloadListItem is toggled only once its
 * isDownload is set.
 */
using System.Collections;
using UnityEngine;

public class ListItemClipping : MonoBehaviour
{			
	[SerializeField]	private	UIScrollBar	scroll;							// 이동가능한 목록에 연결된 스크롤바를 지정합니다.
	[SerializeField]	private	int			marginCount;					// 활성화에서 제외할 자식의 수를 지정합니다.
	
	[SerializeField]			int			activeItemCount = 20;				// 현재 보여지는 자식의 수를 지정합니다.
	
	int			topChildIndex		= -1;
	
	internal struct States
	{
		public 	int		topChildIndex;
		public	int		childCount;
		public	int		activeItemCount;
		public	int		marginCount;

		public	void	Reset()	{
			// A negative topChildIndex makes isInitilized false after Reset.
			topChildIndex		= -1000;
			childCount			= 1000;
			activeItemCount		= 1000;
			marginCount			= 1000;
		}

		public	bool	isInitilized {	get { return topChildIndex >= 0; }	}
		public	bool	IsEqulTo( States second) {
			return
			(
					(topChildIndex		== second.topChildIndex)
				&&	(childCount			== second.childCount)
				&&	(activeItemCount	== second.activeItemCount)
				&&	(marginCount		== second.marginCount)
			);
		}

		/// <summary>
		/// Example: with topChildIndex 30, margin 5, 20 active and 100 children, the window begins
		/// at 25 and ends at 55. The end index is exclusive in _EnableChild.
		/// </summary>
		public	int	activeBegin			{	get {	return Mathf.Max(topChildIndex - marginCount, 		1);							}	}
		public	int	activeEnd			{	get {	return Mathf.Min(topChildIndex + activeItemCount + marginCount, childCount - 1);	}	}
	}
	
	States						cachedStates					= new States();
	States	states
	{
		get 
		{
			// This is a fresh snapshot of the current fields, so Update can compare it with the
			// last one it applied.
			return new States()
			{
					activeItemCount					= activeItemCount
				,	childCount						= transform.childCount
				,	marginCount						= marginCount
				,	topChildIndex					= topChildIndex
			};
		}
	}
	
	public	void	Refresh()
	{
		OnChangeScrollBar(scroll);
		
		States states				= this.states;

		// Refresh reads the scroll bar now and applies the on and off ranges immediately, without
		// waiting for Update.
		_EnableChild( false , 1															, states.activeBegin );
		_EnableChild( true 	, states.activeBegin										, states.activeEnd );
		_EnableChild( false , states.activeEnd											, transform.childCount - 1);
	}
	
	
	private	void	_EnableChild( bool active, int begin, int end )
	{
		try
		{
			GameObject childObject;
			// end is exclusive, so index childCount - 1 is never reached by any caller.
			for ( int i = begin; i < end; ++i ) 
			{
				childObject	= transform.GetChild(i).gameObject;
				
				if (childObject.activeInHierarchy != active)
				{
					TextureDownloadListItem _item = childObject.GetComponent<TextureDownloadListItem>();
					if (_item != null)
					{
						if (_item.isDownload)
						{
							childObject.SetActive(active);
						}					
					}
					else
					{
						childObject.SetActive( active );	
					}
													
				}				
			}
		}
		catch(System.Exception)
		{
		}
	}
	
	
    void Start() 
	{
		scroll.onChange += OnChangeScrollBar;
	}

    void OnEnable() 
	{
		StartCoroutine("_DisableChildrenPeriodically");
	}
	
	private void OnChangeScrollBar(UIScrollBar _sb)
	{
		
		// Example: with 100 children, 20 active and a scroll value of 0.5, the top index is 40. It
		// is then kept within 1 to 99.
		topChildIndex	= (int) ((transform.childCount - activeItemCount) * _sb.scrollValue);
		topChildIndex	= Mathf.Clamp(topChildIndex, 1, transform.childCount - 1);
	}
	

	void Update()
	{
		States states				= this.states;
		// Children are enabled only when some field has changed since the last applied state.
		if (cachedStates.IsEqulTo( states ) == true )	{
			return;			
		}
		
		_EnableChild( true, states.activeBegin, states.activeEnd );
		
		cachedStates				= states;
	}

	IEnumerator _DisableChildrenPeriodically()
	{		
		while (true) 
		{			
			// These ranges come from cachedStates, so children are disabled relative to the window
			// Update last applied.
			_EnableChild( false,	1, cachedStates.activeBegin);
			_EnableChild( false,	cachedStates.activeEnd, transform.childCount -1  );
			
			yield return null;
		}
	}	
}
