/*
 * Keeps a scrolling log of match highlights in an NGUI grid. AddHighlight instantiates a home or
 * away prefab per entry, ClearHighlight empties the grid, and LayoutInMatch and LayoutEndMatch
 * resize the panel's clip region, background and position for two screen layouts. Entries are
 * named from a counter that counts down from 5000, so when the grid orders children by name, newer
 * entries come first.
 */
using UnityEngine;

public class MoBroadcastHighlight : MonoBehaviour
{
	public GameObject[] highlightPrefab;
	public UIGrid grid;
	public UIDraggablePanel gridPanel;
	public Transform scorllBgXform;
	int index;


	[SerializeField]
	private float gridClippingTop		= 13f;
	[SerializeField]
	private float yInMatch				= -14f;
	[SerializeField]
	private float clippingHeightInMatch	= 376f;
	[SerializeField]
	private float yEndMatch				= -76f;
	[SerializeField]
	private float clippingHeightEndMatch= 320f;

	// Use this for initialization
	void Awake ()
	{
		index = 5000;
	}
	
	// 하이라이트를 로그에 추가한다
	public void AddHighlight(MatchHighlight info)
	{
		// Prefab slot 0 is used for home-team highlights and slot 1 for away.
		GameObject go = Instantiate(highlightPrefab[ (info.IsHomeTeam) ? 0 : 1 ]) as GameObject;
		go.transform.parent = grid.transform;
		go.name = index.ToString("D5"); ;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;

		go.GetComponent<MoHighlightInfo>().SetData(info);

		grid.repositionNow = true;
		--index;
	}

	// 리스트의 위치를 초기 위치로 옮긴다
	public void ResetHilightPosition()
	{
		gridPanel.transform.localPosition = Vector3.zero;
		gridPanel.ResetPosition();
	}

	// 하이라이트를 지운다
	public void ClearHighlight()
	{
		Transform tr = grid.transform;

		// Destroy is deferred, so DetachChildren afterwards empties the grid at once and the next
		// repositioning ignores the dying entries.
		for(int i = 0; i < tr.childCount; ++i)
		{
			GameObject.DestroyObject(tr.GetChild(i).gameObject);
		}

		tr.DetachChildren();

		gridPanel.ResetPosition();
	}


	public void LayoutInMatch()
	{
		_SetCllipingHeight( yInMatch, clippingHeightInMatch );
	}

	public void LayoutEndMatch()
	{
		_SetCllipingHeight( yEndMatch, clippingHeightEndMatch );
	}

	private void _SetCllipingHeight( float yPos, float _height )
	{
		Vector4 clipRange = gridPanel.panel.clipRange;
		// Keeps the clip top fixed at gridClippingTop while the height changes; with height 376
		// the centre is 13 - 188 = -175.
		clipRange.y = gridClippingTop - _height * 0.5f;
		clipRange.w = _height;

		gridPanel.panel.clipRange = clipRange;
		// The scroll background is scaled to the same height as the clip area.
		this.scorllBgXform.SetLocalScaleY( _height );

		gridPanel.UpdateScrollbars(true);
		XformExtension.SetLocalPositionY(transform, yPos );
	}
}
