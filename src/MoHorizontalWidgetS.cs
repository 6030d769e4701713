/*
 * Shows, hides and lays out the children of a HorizontalLayout, measuring each child by its
 * MoBoundedWidget bounds so that layout and size sums use the same widths. Both Show overloads
 * call Reposition after switching children on, so positions follow the new visible set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MoHorizontalWidgetS : MonoBehaviour
{
    [SerializeField]
    protected HorizontalLayout _Layout;

    public Transform Parent { get { return _Layout.transform; } }

    protected Transform _Parent { get { return _Layout.transform; } }

    #region unity
    protected void Awake()
    {
        _Layout.OnWidgetBound = MoBoundedWidget.CalculateWidgetBound; // 쉐도우 보정 효과.
    }
    #endregion

    #region method _ implement

    public void Hide()
    {
        _Parent.VisitChildren(WidgetToolkit.Hide);
    }

    public void Show(int[,] _rangeS)
    {
        _Parent.VisitChildren( _rangeS, WidgetToolkit.Show);
        Reposition();
    }

    public void Show()
    {
        _Parent.VisitChildren(WidgetToolkit.Show);
        Reposition();
    }

    public void Reposition()
    {
        // The bound callback is set again before each pass, so this pass always measures through
        // CalculateWidgetBound.
        _Layout.OnWidgetBound = MoBoundedWidget.CalculateWidgetBound;
        _Layout.Reposition();
    }

    public Vector2 CalculateFullSize()
    {
        Vector2 classValue = Vector2.zero;
        // childCount includes inactive children, and each child must carry a MoBoundedWidget or
        // the Bounds read throws. Widths add up with one interSpace per gap and height is the
        // tallest: widths 40, 60, 50 with interSpace 10 give 150 + 2 × 10 = 170.
        for (int i = 0; i < _Parent.childCount; ++i)
        {
            Vector3 _sizeWithShadow = _Parent.GetChild(i).GetComponent<MoBoundedWidget>().Bounds.size;
            classValue.x += _sizeWithShadow.x;
            classValue.y = Mathf.Max(classValue.y, _sizeWithShadow.y);
        }
        classValue.x += _Layout.interSpace * (_Parent.childCount - 1);
        return classValue;
    }

    public virtual float[] GetWidgetWidthS()
    {
        float[] _value = new float[_Parent.childCount];
        for (int i = 0; i < _Parent.childCount; ++i)
        {
            _value[i] = _Parent.GetChild(i).GetComponent<MoBoundedWidget>().Bounds.size.x;
        }
        return _value;
    }
    #endregion

    protected static class WidgetToolkit
    {
        public static void Show(Transform _widget)
        {
            _widget.gameObject.SetActive(true);
        }

        public static void Hide(Transform _widget)
        {
            _widget.gameObject.SetActive(false);
        }
    }
}
