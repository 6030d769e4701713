/*
 * Lays out a scrolling player table. It has a header at the top, a clipped contents panel beneath
 * it holding a grid of rows built from _RowPrefab, and an optional scroll bar on the right.
 * AutoLayout places these parts from the header height and serialized sizes, while ClearRowS,
 * AddRow and RepositionRowS rebuild the rows.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MoDiyPlayerTable : MonoBehaviour {

    [SerializeField]
    private MoTableHeader   _Header;

    [SerializeField]
    private UIPanel         _ContentsPanel;

    [SerializeField]
    private UIGrid          _RowLayout;

    [SerializeField]
    private GameObject      _RowPrefab;

    [SerializeField]
    private UIScrollBar     _ScrollBar;

    [SerializeField]
    private float           _TableHeight;

    [SerializeField]
    private float           _HeaderSepatorHeight;

    [SerializeField]
    private float           _RowWidth;

    public Transform RowParent
    {
        get
        {
            return _RowLayout.transform;
        }
    }

    public bool Visible
    {
        get
        {
            return gameObject.activeSelf;
        }
        set
        {
            gameObject.SetActive( value );
            if (value) _Header.Show();
        }

    }

    public void AutoLayout()
    {
        // see : http://www.ngui.com/documents/components/ui-panel/

        Vector3 barSize = _ScrollBar == null ? Vector3.zero : _ScrollBar.background.transform.localScale;
 
        float headerHeight = _Header.CalculateFieldPrefabHeight() + _HeaderSepatorHeight;
        Vector2 size = Vector2.zero;
        size.x = _RowWidth + barSize.x;
        size.y = _TableHeight > float.Epsilon ? _TableHeight : headerHeight + barSize.y;

        Vector2 clipSize = Vector2.zero;
        clipSize.x = _RowWidth;
        clipSize.y = barSize.y;

        _Header.transform.localPosition =   Vector3.zero;
        _ContentsPanel.transform.localPosition = new Vector3(0, -headerHeight, 0);
        // An NGUI clip range is centre x, centre y, width and height. The centre offsets put the
        // clip box's top-left corner at the panel origin, so a _RowWidth of 400 and a bar 300 tall
        // give (200, -150, 400, 300).
        _ContentsPanel.clipRange = new Vector4(0.5f * clipSize.x, -0.5f * clipSize.y, clipSize.x, clipSize.y);

        Vector2 cellSize = new Vector2(_RowLayout.cellWidth, _RowLayout.cellHeight);
        Transform tr = _RowLayout.transform;
        Vector3 rowPosition = tr.localPosition;
        rowPosition.x = 0;
        // Moving the grid down by half a cell height makes a row centred on the grid origin start
        // at the panel's top edge.
        rowPosition.y = -cellSize.y * 0.5f;
        tr.localPosition = rowPosition;

        // The bar is centred in the strip to the right of the rows: size.x minus half the bar
        // width equals _RowWidth plus half of it. A row width of 400 and a bar 20 wide put the bar
        // at x 410.
        if (_ScrollBar != null)
            _ScrollBar.transform.localPosition = new Vector3(size.x - barSize.x*0.5f, -headerHeight, 0);
    }

    public void ClearRowS()
    {
        _RowLayout.transform.RemoveChildren();
    }

    public void RepositionRowS()
    {
        _RowLayout.Reposition();
    }

    public GameObject AddRow( PlayerInfo _info ){
        GameObject table = Instantiate( _RowPrefab ) as GameObject;
        // Zero-padded to three digits, so a position value of 7 gives "007" and string order
        // matches numeric order for values below 1000.
        table.name = ((int)_info.Position).ToString("000");
        
        Util.AddChildWithLocality( _RowLayout.transform, table.transform );
        
        var tmp = table.GetComponent<MoDiyPlayerRow>();
        tmp.Show(_info);

        return table;
    }

    private static int _SortByNameAsDesc( Transform a, Transform b ){
        return string.Compare( b.name, a.name );
    }

}
