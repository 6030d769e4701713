using UnityEngine;

/// <summary>
/// Stage list panel that sizes its background and title to the number of grid rows.
/// </summary>
public class TourSelectStageList : MonoBehaviour
{
    #region Variable
    public GameObject   goTitle         = null;
    public UISprite     spriteBG        = null;
    public UIGrid       grid            = null;

    private float       fItemScaleY     = 20.0f;
    #endregion

    #region MonoBehaviour
    /// <summary>
    /// | Initialize this instance.
    /// </summary>
	void Start ()
    {
	}

    /// <summary>
    /// | Updates this instance.
    /// </summary>
	void Update ()
    {
	}
    #endregion

    #region Function
    /// <summary>
    /// | 위치 재정렬
    /// </summary>
    public void SetStageListTrnasformInfo()
    {
        // Each row is 20 units tall; 4 rows give a grid offset of 80 and a background height of
        // 97.
        float fChildCount = grid.transform.childCount;

        // 위치
        SetGridPosition(fChildCount);
        // 백그라운드 스케일
        SetBackgroundScale(fChildCount);
        // 타이틀 위치
        SetTitlePosition();
    }

    /// <summary>
    /// | 그리드 위치 재정렬
    /// </summary>
    private void SetGridPosition(float _fItemCount)
    {
        // Reposition runs before the offset so the rows are laid out first.
        grid.Reposition();
        float fValue = fItemScaleY * _fItemCount;
        grid.transform.localPosition = new Vector3(0.0f, fValue, 0.0f);
    }

    /// <summary>
    /// | 백그라운드 스케일 재정렬
    /// </summary>
    private void SetBackgroundScale(float _fItemCount)
    {
        float fBottom = 17.0f;
        float fValue = fItemScaleY * _fItemCount + fBottom;
        spriteBG.transform.localScale = new Vector3(156.0f, fValue, 1.0f);
    }

    /// <summary>
    /// | 타이틀 위치 재정렬
    /// </summary>
    private void SetTitlePosition()
    {
        Vector3 vecPosition = spriteBG.transform.localPosition;
        Vector3 vecScale = spriteBG.transform.localScale;
        // Title sits at the background's top, which assumes the background grows upward from its
        // pivot.
        float fValue = vecPosition.y + vecScale.y;
        goTitle.transform.localPosition = new Vector3(-300.0f, fValue, -1.0f);
    }
    #endregion

}
