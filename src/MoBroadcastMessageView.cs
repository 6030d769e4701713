/*
 * Switches match commentary between a collapsed one-line view and an expanded scrolling log.
 * UpdateView tweens the bar, message grid and background between their From and To positions over
 * 0.2 s and toggles the related widgets. Taps flip the state, and mostly vertical drags on the bar
 * open or close it. ChangeCommentary writes each message to the one-line label and appends a copy
 * to the grid, and ResetCommentary restarts the naming counter at 5000 and posts "ready".
 */
using UnityEngine;

public class MoBroadcastMessageView : MonoBehaviour
{
	public MoBroadcastMessage commentary;

	public GameObject logBar;
 	public UISprite spriteDown;
	public UISprite spriteUp;

	public UIEventListener btnEvent;

	public UIGrid grid;
	public GameObject msgPrefab;
	public UISprite shadowTop;
	public UISprite scrollBg;
	public UIScrollBar scrollBar;
	public GameObject expandViewBg;

	public GameObject hilight;

	public Vector3 barFromPosition = new Vector3(0, 0, 0);
	public Vector3 barToPosition = new Vector3(0, -315, 0);

	public Vector3 msgGridFromPosition = new Vector3(0, 100, 0);
	public Vector3 msgGridToPosition = new Vector3(0, 49, 0);

	public Vector3 bgGridFromPosition = new Vector3(0, 437, 0);
	public Vector3 bgGridToPosition = new Vector3(0, 49, 0);

	bool isExpanded = false;
	int messageIndex;

	public void ExpandView(bool state)
	{
		UpdateView(state);
	}

	void Start()
	{
		UpdateView(false);
		btnEvent.onClick = delegate(GameObject go){ UpdateView( !isExpanded ); };
		btnEvent.onDrag = OnDragLogBarBtn;
	}

	void UpdateView(bool state)
	{
		isExpanded = state;

		if (isExpanded)
		{
			TweenPosition.Begin(logBar.gameObject, 0.2f, barToPosition);
			grid.gameObject.SetActive(true);
			// The scroll bar and background appear only when the expand tween finishes, and the
			// highlight view is hidden then.
			TweenPosition.Begin(grid.gameObject, 0.2f, msgGridToPosition).onFinished = delegate(UITweener tween){ scrollBg.gameObject.SetActive(true); scrollBar.gameObject.SetActive(true); hilight.SetActive(false); };
			TweenPosition.Begin(expandViewBg, 0.2f, bgGridToPosition);
		}
		else
		{
			hilight.SetActive(true);
			TweenPosition.Begin(logBar.gameObject, 0.2f, barFromPosition);
			// The grid is deactivated only after it has slid back, so it stays visible during the
			// collapse.
			TweenPosition.Begin(grid.gameObject, 0.2f, msgGridFromPosition).onFinished = delegate(UITweener tween){ grid.gameObject.SetActive(false); };
			TweenPosition.Begin(expandViewBg, 0.2f, bgGridFromPosition);
			scrollBg.gameObject.SetActive(false);
			scrollBar.gameObject.SetActive(false);
		}

		commentary.gameObject.SetActive(!isExpanded);
		spriteDown.gameObject.SetActive(!isExpanded);
		spriteUp.gameObject.SetActive(isExpanded);
		shadowTop.gameObject.SetActive(isExpanded);

	}


	void OnDragLogBarBtn(GameObject go, Vector2 delta)
	{
		// A drag counts only when vertical motion is more than twice the horizontal; delta (3,
		// -10) gives 6 < 10 and, moving down, expands.
		if( Mathf.Abs(delta.x) * 2f < Mathf.Abs(delta.y))
		{
			if (delta.y < 0 && !isExpanded)
			{
				UpdateView(true);
			}
			else if (delta.y > 0 && isExpanded)
			{
				UpdateView(false);
			}
		}
	}

	public void ResetCommentary()
	{
		messageIndex = 5000;
		ChangeCommentary(0, "ready", false, false);
	}

	public void ChangeCommentary(int time, string strMessage, bool bIsHome, bool bIsTeamMessage)
	{
		// The one-line label is given -1 so it shows no minute, while the log copy keeps the time.
		commentary.SetData(-1, strMessage, bIsHome, bIsTeamMessage);
		GameObject go = CreateMessageToView();
		go.GetComponent<MoBroadcastMessage>().SetData(time, strMessage, bIsHome, bIsTeamMessage);
	}

	GameObject CreateMessageToView()
	{
		GameObject go = Instantiate(msgPrefab) as GameObject;
		go.transform.parent = grid.transform;
		// Names count down from messageIndex in the same way as the highlight log.
		go.name = messageIndex.ToString("D5"); ;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		go.SetActive(true);

		grid.repositionNow = true;
		--messageIndex;

		return go;
	}
}
