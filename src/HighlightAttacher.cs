/*
 * Adds match-highlight cards to a grid under mom and can remove them all. Each card comes from a
 * home or away prefab, is filled by HighlightOrganizer and named from a counter that counts down.
 * The grid is then repositioned, the draggable panel reset and the enclosing panel refreshed, so
 * the list redraws with the new card.
 */
using UnityEngine;

public class HighlightAttacher : MonoBehaviour {
    public GameObject mom;
    public UIPanel HighlightSliderPanel;
    private UIPanel parentPanel;
    /// <summary>
    /// 하이라이트 판넬이 켜졌을 때 마지막 메세지에 조작이 있으면 dragScorollView의 효과에 의해 메세지가 드래그 되는 현상 수정.
    ///  dragable 에 마지막 메세지를 넘겨주면 드래그 기능을 꺼버린다.
    /// </summary>
    public UIDraggablePanel draggable;
    private int nMessageCnt = 5000;

	// Use this for initialization
	void Start () {
        parentPanel = NGUITools.FindInParents<UIPanel>(gameObject);
	}


    public void AddHighlight(MatchHighlight player) {
        GameObject obj;
        if (player.IsHomeTeam) {
            obj = Instantiate(Resources.Load("Prefabs/Highligit_HomeCard")) as GameObject;
            obj.transform.parent = mom.transform;
        }
        else {
            obj = Instantiate(Resources.Load("Prefabs/Highligit_AwayCard")) as GameObject;
            obj.transform.parent = mom.transform;
        }

        HighlightOrganizer script = obj.GetComponent<HighlightOrganizer>();
        script.SetMatchHighlight(player);

        obj.transform.localPosition = new Vector3(0, 0, 0);
        // Names count down from 5000, so each new card's name sorts before every older one; a grid
        // ordering children by name puts the newest card first.
        obj.transform.name = "" + nMessageCnt + "" + "";
        obj.transform.localScale = new Vector3(1f, 1f, 1f);

        UIGrid grid = mom.GetComponent<UIGrid>();
        grid.Reposition();
        draggable.ResetPosition();

        if (parentPanel) {
            parentPanel.Refresh();
        }

        nMessageCnt--;

        HighlightSliderPanel.alpha = 0.9f;
        HighlightSliderPanel.alpha = 1f;
    }

    public void RemoveHighLight() {
        for (int i = 0; i < mom.transform.childCount; i++) {
            Transform child = mom.transform.GetChild(i);
            DestroyObject(child.gameObject);
        }

        // Destroying objects is deferred to the end of the frame, so the children are detached
        // right away so the hierarchy no longer counts them.
        mom.transform.DetachChildren();
    }
}
