using UnityEngine;
using Constant;

public class NewsGridManager : MonoBehaviour {

    NewsInfo newsInfo;
	
	public UIScrollBar	scrollBar;

	void Start () 
    {
        newsInfo = Singleton<UserManager>.UniqueInstance.NewsInfo;
	}
	void Update () {
			
	}

    // Clear the selection of the previously selected news row, then remember the new index.
    public void DisableSelectSprite(int iIndex)
    {
        UIGrid Grid = this.gameObject.GetComponent<UIGrid>();

        for (int i = 0; i < Grid.transform.childCount; i++)
        {
            Transform transform = Grid.transform.GetChild(i);

            News_ListController finder = transform.GetComponent<News_ListController>();

            // Stops at the first other row still selected, so at most one previous selection is
            // cleared per call.
            if (iIndex != i && finder.bSelect == true)
            {
                finder.DisableSelectSprite();
                finder.SetReadNewsState(false);
                break;
            }
        }

        // The index is stored even when no other row was selected, so Prev and Next step from this
        // row.
        newsInfo.gNewsSelectIndex = iIndex;
    }

    // Move the selection to the previous news row.
    public void PrevNews()
    {
        newsInfo.gNewsSelectIndex--;
        // Clamped at the first row; pressing Prev there clicks the first row again.
        if (newsInfo.gNewsSelectIndex < 0)
        {
            newsInfo.gNewsSelectIndex = 0;
        }

        SelectNews();
    }


    // Move the selection to the next news row.
    public void NextNews()
    {
        newsInfo.gNewsSelectIndex++;

        // On an empty tab this is -1, so the clamp sets the index to -1 and SelectNews then clicks
        // nothing.
        int endCount = newsInfo.lNewsArray[newsInfo.gNewsTabIndex].Count - 1;

        if (newsInfo.gNewsSelectIndex > endCount)
        {
            newsInfo.gNewsSelectIndex = endCount;
        }

        SelectNews();
    }

    // Jump to the first or last news row.

    public void LastPrevNews()
    {
        newsInfo.gNewsSelectIndex = 0;
        SelectNews();

		// The scroll bar is moved and forced to update after the click, so the jumped-to row is
		// brought into view.
		scrollBar.scrollValue = 0f;
		scrollBar.ForceUpdate();
	}

    public void LastNextNews()
    {
        newsInfo.gNewsSelectIndex = newsInfo.lNewsArray[newsInfo.gNewsTabIndex].Count - 1;
        SelectNews();

		scrollBar.scrollValue = 1f;
		scrollBar.ForceUpdate();
	}

    // Click the news row at the current selection index.
    private void SelectNews()
    {
        // Grid children must be in the same order as the current tab's list, because the selection
        // index is used as a child index.
        UIGrid Grid = this.gameObject.GetComponent<UIGrid>();

        if (newsInfo.gNewsSelectIndex < 0)
            return;

        Transform transform = Grid.transform.GetChild(newsInfo.gNewsSelectIndex);

        News_ListController newsFind = transform.GetComponent<News_ListController>();

        newsFind.OnClick();
    }
}
