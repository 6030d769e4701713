/*
 * Scrolls the position list one step per button press, by 0.02 up or down through the draggable
 * panel. Up stops once the panel clip range y reaches 0 or above. Down stops once it reaches
 * MaxPositionY or below, so MaxPositionY must hold the lowest allowed y.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters;
using Debug = UnityEngine.Debug;

public class SelectPosition_UI_Controller : MonoBehaviour
{
    public UIDraggablePanel DraggablePanel;
    public UIPanel SliderPanel;
    public UIGrid Grid;
    public GameObject GridObject;

    public float MaxPositionY;
    public float CurrentPositionY;

    public void OnMoveUp()
    {
        Debug.Log("PUSH BUTTON UP");
        if (SliderPanel.clipRange.y >= 0)
        {
            Debug.Log(string.Format("NewsSliderPanel.clipRange.y:{0}, MaxPositionY:{1}",
                SliderPanel.clipRange.y, MaxPositionY));
            return;
        }

        DraggablePanel.Scroll(0.02f);
    }

    public void OnMoveDown()
    {
        Debug.Log("PUSH BUTTON DOWN");
        if (SliderPanel.clipRange.y <= MaxPositionY)
        {
            Debug.Log(string.Format("NewsSliderPanel.clipRange.y:{0}, MaxPositionY:{1}",
                SliderPanel.clipRange.y, MaxPositionY));
            return;
        }
        DraggablePanel.Scroll(-0.02f);
    }
}
