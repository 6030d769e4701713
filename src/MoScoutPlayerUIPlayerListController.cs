/*
 * Moves and resizes the scouted-player list area depending on whether the remaining-time label is
 * shown.
 */
using UnityEngine;

public class MoScoutPlayerUIPlayerListController : MonoBehaviour
{
    [SerializeField] 
    private UIPanel panel;
    [SerializeField]
    private GameObject objectScrollBar;

    /// <summary>
    /// Starts as true, so a first call with true leaves the layout untouched; only a change of the
    /// flag moves anything.
    /// </summary>
    private bool showRemainTimeLabel = true;

    /// <summary>
    /// With the label shown, the list drops 35 units, the clip height shrinks from 287 to 252 and
    /// the clip centre moves up 17.5. The scrollbar shrinks by the same 35 units. Hiding the label
    /// reverses all of these.
    /// </summary>
    public void UpdateUI(bool _showRemainTimeLabel)
    {
        if(showRemainTimeLabel != _showRemainTimeLabel)
        {
            showRemainTimeLabel = _showRemainTimeLabel;

            Vector4 clipRange = panel.clipRange;

            if (showRemainTimeLabel)
            {
                gameObject.transform.localPosition = new Vector3(0, -35, 0);
                clipRange.y += 17.5f;
                clipRange.w = 252;
                objectScrollBar.transform.localScale = new Vector3(10, 240, 1);
            }
            else
            {
                gameObject.transform.localPosition = new Vector3(0, 0, 0);
                clipRange.y -= 17.5f;
                clipRange.w = 287;
                objectScrollBar.transform.localScale = new Vector3(10, 275, 1);
            }

            panel.clipRange = clipRange;
        }
    }
}
