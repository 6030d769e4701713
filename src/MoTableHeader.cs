/*
 * Builds a table header row from the children of a MoGrowableLayout, one child per shown column.
 * Show takes rows of half-open [start, end) column ranges, resizes the layout to the total count,
 * fills children in order with localized title, FieldWidthS width and rising depth, then gives the
 * first and last child their own sprites before repositioning. Field wraps one child and finds its
 * "_Background" and "Label" children on every access.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MoTableHeader : LocalStringTableAdapter
{
    public float[] FieldWidthS;
    [SerializeField]
    private MoGrowableLayout _Layout;

    [SerializeField]
    private string _LeadingFieldSpriteName;
    [SerializeField]
    private string _NormalFieldSpriteName;
    [SerializeField]
    private string _EndingFieldSpritename;

    private Transform _Parent { get { return _Layout.transform; } }

    public void HideAll()
    {
        Transform _parent = _Parent;
        for (int i = 0; i < _parent.childCount; ++i)
        {
            _parent.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// HideAll first deactivates every child, so Show only needs to switch on the ones it fills.
    /// </summary>
    public void ReShow(int[,] _rangeS)
    {
        HideAll();
        Show(_rangeS);
    }

    public void Show(int[,] _rangeS)
    {
        int _sum = 0;
        for (int i = 0; i < _rangeS.GetLength(0); ++i)
        {
            _sum += _rangeS[i, 1] - _rangeS[i, 0];
        }
        // Children are then taken by position, so the layout must hold at least _sum children
        // after Resize. With _sum 0 the method stops before touching any child.
        _Layout.Resize(_sum);
        if (_sum == 0) return;

        Transform _parent = _Parent;
        int _depth = 0;
        for (int i = 0; i < _rangeS.GetLength(0); ++i)
        {
            // Child position and column index differ: ranges {{0,3},{5,7}} give _sum 5, and
            // children 0 to 4 show columns 0, 1, 2, 5 and 6. The column index names the child and
            // picks its width.
            for (int value_ = _rangeS[i, 0]; value_ < _rangeS[i, 1]; ++value_)
            {
                Field _field = new Field(_parent, _depth);
                _field.SetActive(true);
                _field.name = value_.ToString();
                _field.Label.text = LocalString(value_);

                UISprite _fieldBackground = _field.Background;
                Transform _fieldBackgroundXform = _fieldBackground.transform;
                Vector3 _scaleTemp = _fieldBackgroundXform.localScale;
                _fieldBackground.depth = _depth;
                _fieldBackground.spriteName = _NormalFieldSpriteName;
                _scaleTemp.x = FieldWidthS[value_];
                _fieldBackgroundXform.localScale = _scaleTemp;

                ++_depth;
            }
        }

        UISprite _leadingFieldBackground = new Field(_parent, 0).Background;
        _leadingFieldBackground.spriteName = _LeadingFieldSpriteName;
        // With a single field, child 0 gets the leading sprite and then the ending one, which
        // wins.
        UISprite _endingFieldBackground = new Field(_parent, _sum - 1).Background;
        _endingFieldBackground.spriteName = _EndingFieldSpritename;
        _Layout.Reposition();
    }

    public void Show()
    {
        int[,] _rangeS = { { 0, FieldWidthS.Length } };
        Show(_rangeS);
    }

    public float CalculateFieldPrefabHeight()
    {
        // The prefab background's Y scale serves as the field height.
        return new Field(_Layout.Prefab.transform).Background.transform.localScale.y;
    }

    struct Field
    {
        public Field(Transform _xform)
        {
            _Xform = _xform;
        }

        public Field(Transform _parent, int _index)
        {
            _Xform = _parent.GetChild(_index);
        }

        public UISprite Background
        {
            get
            {
                return _Xform.FindChild("_Background").GetComponent<UISprite>();
            }
        }

        public UILabel Label
        {
            get
            {
                return _Xform.FindChild("Label").GetComponent<UILabel>();
            }
        }

        public void SetActive(bool _value)
        {
            _Xform.gameObject.SetActive(_value);
        }

        public string name
        {
            get
            {
                return _Xform.gameObject.name;
            }
            set
            {
                _Xform.gameObject.name = value;
            }
        }

        Transform _Xform;
    };
}
