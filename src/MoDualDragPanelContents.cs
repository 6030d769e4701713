/*
 * Makes drag contents inside nested scroll panels, one horizontal and one vertical, move only one
 * of them per drag. On the first press or drag it resolves both panels from the assigned panel and
 * its nearest parent panel, and it forwards presses to both. Each drag moves the panel of the
 * locked axis and releases the other. The axis is chosen at the first drag event and reset when
 * the press ends.
 */
using UnityEngine;

public class MoDualDragPanelContents : UIDragPanelContents
{
    enum DragDirection { None = -1, Horizontal, Vertical };

    UIDraggablePanel horiDraggablePanel;
    UIDraggablePanel vertDraggablePanel;
    DragDirection curDragDirection = DragDirection.None;

    void SetDualDraggablePanel()
    {
        // The search runs once: after either panel is set it returns, even if the other was not
        // found.
        if ( horiDraggablePanel != null || vertDraggablePanel != null )
            return;

        if (draggablePanel.scale.x != 0f)
        {
            horiDraggablePanel = draggablePanel;

            // The search starts at the assigned panel's parent, so it does not find that panel
            // again.
            UIDraggablePanel tvdp = NGUITools.FindInParents<UIDraggablePanel>( draggablePanel.transform.parent.gameObject );

            if (tvdp && tvdp.scale.y != 0f)
                vertDraggablePanel = tvdp;
            else
                Debug.Log("MoDualDragPanelContents, Cannot find Vertical vertDraggablePanel");
        }
        else
        {
            vertDraggablePanel = draggablePanel;

            UIDraggablePanel thdp = NGUITools.FindInParents<UIDraggablePanel>( draggablePanel.transform.parent.gameObject );

            if (thdp && thdp.scale.x != 0f)
                horiDraggablePanel = thdp;
            else
                Debug.Log("MoDualDragPanelContents, Cannot find Vertical horiDraggablePanel");
        }
    }

    protected override void OnDrag(Vector2 delta)
    {
        
        if (this.enabled && NGUITools.GetActive(this.gameObject) && draggablePanel != null)
        {
            SetDualDraggablePanel();

            UIDraggablePanel dragDirectionPanel = null;
            UIDraggablePanel otherDirectionPanel = null;

            // Horizontal needs |x| at least twice |y|: delta (6, 3) is horizontal and (5, 3)
            // vertical, and that choice holds until release.
            if (curDragDirection == DragDirection.Horizontal
                || ( curDragDirection == DragDirection.None 
                && Mathf.Abs(delta.x) >= Mathf.Abs(delta.y) * 2))
            {
                curDragDirection = DragDirection.Horizontal;

                dragDirectionPanel = horiDraggablePanel;
                otherDirectionPanel = vertDraggablePanel;
            }
            else
            {
                curDragDirection = DragDirection.Vertical;

                dragDirectionPanel = vertDraggablePanel;
                otherDirectionPanel = horiDraggablePanel;
            }

            if (dragDirectionPanel == null)
                draggablePanel.Drag();
            else {
                dragDirectionPanel.Drag();

                if (otherDirectionPanel)
                    otherDirectionPanel.Press(false);
            }
        }
    }
    
    protected override void OnPress(bool pressed)
    {

        if (this.enabled && NGUITools.GetActive(this.gameObject) && draggablePanel != null)
        {
            SetDualDraggablePanel();

            if (horiDraggablePanel)
                horiDraggablePanel.Press(pressed);

            if (vertDraggablePanel)
                vertDraggablePanel.Press(pressed);

            if( !pressed )
                curDragDirection = DragDirection.None;
        }
    }
}
