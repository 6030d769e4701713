/*
 * Keeps a box size for a widget hierarchy, centred on the widget's own origin. Callers read it as
 * Bounds scaled by the local scale, or as unscaled GizmoBounds.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MoBoundedWidget : MonoBehaviour {

    [SerializeField]
    protected Vector3 _Size;

    public virtual Bounds Bounds {
        get {
            return new Bounds( Vector3.zero, Vector3.Scale(_Size, transform.localScale) );
        }
    }

    public virtual void CalculateBound()
    {
        Bounds absoluteBound = NGUIMath.CalculateRelativeWidgetBounds(transform);
        Vector3 begAbs = _Abs(absoluteBound.min);
        Vector3 endAbs = _Abs(absoluteBound.max);
        // Doubling the largest absolute extent on each axis gives a box that is symmetric about
        // the origin and still covers the widgets. For example, min (-3,-1,0) and max (5,2,0) give
        // a size of (10,4,0).
        _Size = 2 * Vector3.Max(begAbs, endAbs);
    }

    public virtual Bounds GizmoBounds {
        get {
            return new Bounds( Vector3.zero, _Size );
        }
    }

    protected static Vector3 _Abs(Vector3 _one)
    {
        return new Vector3(Mathf.Abs( _one.x ),
                           Mathf.Abs( _one.y ),
                           Mathf.Abs( _one.z ));
    }

    public static Bounds CalculateWidgetBound(Transform _xform)
    {
        MoBoundedWidget bw = _xform.GetComponent<MoBoundedWidget>();
        Bounds bound = bw.Bounds;
        return bound;
    }
}
