/*
 * A pick list that scrolls rows into the middle of a drag panel and writes the chosen row's text
 * into a label. _itemList holds the row data, and ListGroup builds one row per entry, named by its
 * position. Selecting springs the panel to that row by parsing the row name back into an index. On
 * arrival, EndSelect stores the index, updates the label, calls onEndSelect with whether the index
 * changed and hides the list. _awaken is set only once rows exist, and label refreshes from
 * OnEnable or selectedIndex wait for it.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using ArabicSupport;

public class MoDropDownItem
{
	public int nKey;
	public string sText;
    public int nArg;

    public MoDropDownItem(int _key, string _text, int _arg = 0)
    {
        nKey = _key;
        sText = _text;
        nArg = _arg;
    }
}

public class MoDropDownList : MonoBehaviour
{
    public bool visible
    {
        get { return gameObject.activeSelf; }
        set { gameObject.SetActive(value); }
    }

    [Serializable]
    public class ListGroup
    {
        public UIGrid grid;
        public GameObject itemPrefab;
        /// <summary>
        /// Spring strength passed to SpringPanel.Begin when scrolling to a row.
        /// </summary>
        public float strengthOnFocus;

        UIDraggablePanel _dragPanel;
        UICenterOnChild _centerAligner;

        /// <summary>
        /// Row last focused; EndSelect returns it as the selection.
        /// </summary>
        public int index { get; internal set; }

        public void Initialize()
        {
            _dragPanel = grid.transform.parent.gameObject.GetComponent<UIDraggablePanel>();
            _centerAligner = grid.GetComponent<UICenterOnChild>();
        }

        GameObject CreateItem(int _index, MoDropDownList _clickReciever)
        {
            GameObject go = (GameObject)GameObject.Instantiate(itemPrefab, Vector3.zero, Quaternion.identity);
            // The row's name is its index, which Focus(GameObject) parses back when the row is
            // clicked or centered.
            go.name = _index.ToString();

            Transform myTransform = go.transform;
            myTransform.parent = grid.transform;
            // Position and scale are copied after parenting, since reparenting keeps the world
            // transform.
            myTransform.localPosition = itemPrefab.transform.localPosition;
            myTransform.localScale = itemPrefab.transform.localScale;

            go.GetComponent<UIDragPanelContents>().draggablePanel = _dragPanel;

            go.GetComponent<UIEventListener>().onClick = (gameObject) =>
            {
                _clickReciever.OnItemClick(gameObject);
            };

            return go;
        }

        public void AddItem(int _index, string _text, MoDropDownList _clickReciever)
        {
            GameObject go = CreateItem(_index, _clickReciever);

            MoDropDownItemUI itemUi = go.GetComponent<MoDropDownItemUI>();
            itemUi.Set(_text);
        }

        public void AddItemWithFlag(int _index, string _text, int _flagId, MoDropDownList _clickReciever)
        {
            GameObject go = CreateItem(_index, _clickReciever);

            MoDropDownItemUI itemUi = go.GetComponent<MoDropDownItemUI>();
            itemUi.Set(_text, _flagId);
        }

        public void DeleteAllItems()
        {
            for (int i = 0; i < grid.transform.childCount; ++i)
            {
                Transform t = grid.transform.GetChild(i);
                GameObject.DestroyObject(t.gameObject);
            }

            // Destruction is deferred to the end of the frame, so detaching empties the grid at
            // once, and the next fill and Reposition see only new rows.
            grid.transform.DetachChildren();
        }

        public void EndItem()
        {
            grid.Reposition();
        }

        public void BeginSelect(int _itemIndex)
        {
            // An empty callback, so opening the list scrolls to the current row without ending the
            // selection.
            Focus(_itemIndex, () => { });
        }

        public int EndSelect()
        {
            return index;
        }

        public void Focus(UIEventListener _item, SpringPanel.OnFinished _onFinish)
        {
            Focus(_item.gameObject, _onFinish);
        }

        public void Focus(int _itemIndex, SpringPanel.OnFinished _onFinish)
        {
            index = _itemIndex;

            Vector3 startPoint = _dragPanel.transform.localPosition;
            // Index 3 with cellHeight 40 moves the panel to y = 120; x and z stay as they are.
            startPoint.y = _itemIndex * grid.cellHeight;

            SpringPanel spring = SpringPanel.Begin(_dragPanel.gameObject, startPoint, strengthOnFocus);
            spring.onFinished = _onFinish;
        }

        public void FocusCenter(SpringPanel.OnFinished _onFinish)
        {
            // If no row is centered yet, the aligner is asked to Recenter before focusing.
            if (null == _centerAligner.centeredObject)
            {
                _centerAligner.Recenter();
            }

            Focus(_centerAligner.centeredObject, _onFinish);
        }

        void Focus(GameObject _go, SpringPanel.OnFinished _onFinish)
        {
            int index = 0;

            // A name that is not an integer focuses nothing, so _onFinish, and with it EndSelect,
            // never runs.
            if (int.TryParse(_go.name, out index)) {
                Focus(index, _onFinish);
            }
        }
    } //~ListGroup

    [Serializable]
    public class LabelGroup
    {
        public UILabel label;
    }

    public delegate void DelegateEndSelect(bool isChanged);

    public UIEventListener backClickEvent;

	public string[] itemKeyS;

	public DelegateEndSelect onEndSelect;

    bool _awaken = false;
    
    [SerializeField]
	ListGroup listGroup;

    public LabelGroup labelGroup;

    /// <summary>
    /// Position in _itemList, not an item's nKey; it must be a valid index whenever the label is
    /// refreshed.
    /// </summary>
    int _selectedIndex = 0;
    List<MoDropDownItem> _itemList = new List<MoDropDownItem>();

    public int selectedIndex
    {
        get { return _selectedIndex; }
        set
        {
            _selectedIndex = value;
            // Before items exist or while disabled, only the value is stored; OnEnable shows the
            // label later.
            if (enabled==false || !_awaken) return;
  
            _Reset();
        }
    }

    void Awake()
    {
        listGroup.Initialize();

        // Clicking the backing area commits whichever row is currently centered.
        backClickEvent.onClick = (go) =>
        { 
            OnHitCenter();
        };
    }

	public void SetDropDownListItem(string[] keys)
	{
		listGroup.DeleteAllItems();
        _itemList.Clear();

		for ( int i = 0; i < keys.Length; i++ )
		{
            // From a string array, each key's position serves as its nKey.
            MoDropDownItem itemData = new MoDropDownItem(i, keys[i]);
            _itemList.Add(itemData);
			listGroup.AddItem(i, keys[i], this);
		}
		
		listGroup.EndItem();
        _awaken = true;
	}

    public void SetDropDownListItem(List<MoDropDownItem> items)
    {
        listGroup.DeleteAllItems();
        // The caller's list is kept by reference, so later changes to it show up in the labels
        // read here.
        _itemList = items;

        for (int i = 0; i < _itemList.Count; i++)
        {
            listGroup.AddItem(i, _itemList[i].sText, this);
        }

        listGroup.EndItem();
        _awaken = true;
    }

    public void SetDropDownListItemWithFlag(List<MoDropDownItem> items)
    {
        listGroup.DeleteAllItems();
        _itemList = items;

        for (int i = 0; i < _itemList.Count; i++)
        {
            listGroup.AddItemWithFlag(i, _itemList[i].sText, _itemList[i].nArg, this);
        }

        listGroup.EndItem();
        _awaken = true;
    }

    void OnEnable()
    {
        if (!_awaken)
        { 
            return;
        }

        labelGroup.label.text = _itemList[_selectedIndex].sText;
    }

    public void BeginSelect()
    {
        listGroup.BeginSelect(_selectedIndex);
    }

    public void EndSelect()
    {
        int prevIndex = _selectedIndex;
        _selectedIndex = listGroup.EndSelect();
        labelGroup.label.text = _itemList[_selectedIndex].sText;

        // onEndSelect receives true only when the selection moved; staying on 2 passes false.
        if(onEndSelect != null)
			onEndSelect(prevIndex != _selectedIndex);
        
        visible = false;
    }

    public void OnHitCenter()
    {
		listGroup.FocusCenter(EndSelect);
    }

    public void OnItemClick(GameObject go)
    {
        var eventListener = go.GetComponent<UIEventListener>();

        // Clicks on objects without a UIEventListener are ignored.
        if (null == eventListener)
        {
            return;
        }

        listGroup.Focus(eventListener, EndSelect);
    }

    void _Reset()
    {
        labelGroup.label.text = _itemList[_selectedIndex].sText;
    }

    public int selectedKey
    {
        get
        {
            if (_itemList.Count == 0)
            {
                // int.MinValue marks an empty list, where no key can be read.
                return int.MinValue;
            }
            return _itemList[ selectedIndex ].nKey;
        }
    }
}
