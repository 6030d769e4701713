/*
 * SetProgressBar sets the slider value and forces an immediate redraw; the two labels are not set
 * here.
 */
using UnityEngine;

public class TourProgressBar : MonoBehaviour
{
    public UISlider sliderBar   = null;
    public UILabel  labelPercent= null;
    public UILabel  labelName   = null;

    #region MonoBehaviour

	void Start ()
    {
	
	}

	void Update ()
    {
	
	}
    #endregion

    #region Function

    public void SetProgressBar(float fValue)
    {
        sliderBar.sliderValue = fValue;
        sliderBar.ForceUpdate();
    }
    #endregion
}
