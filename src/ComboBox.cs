/*
 * Drop-down list assembled from named child objects. Init caches the list panel, grid, label,
 * shadow, scroll bar and hover sprite, and sizes them for showDataCount visible rows of 20 units.
 * AddItem instantiates comboItemPrefab rows under the grid, giving each one this box, the even/odd
 * background sprite names and its index. Selections come back through OnSelectionChange, which
 * fires the SetCallback callback only when the value changes. fOpen drives visibility through
 * updateShowList. Opening one box closes all others, and while a list is open, a left click whose
 * ray misses the collider object closes it.
 */
using UnityEngine;

public class ComboBox : MonoBehaviour
{
	private System.Action<int> ComboBoxChangeCB;
	private GameObject objectCollider;			// 리스트 창이 닫힐 때 사용할 충돌체크용 collider
	
	private UIPanel panelList;					// comboitem들을 담을 패널
	protected UIGrid grid;						// UITable 컴포넌트 아님.. 핸들링이 조금 힘들다
	protected UILabel labelName;
	private GameObject objectShadow;			// 리스트에 사용하는 음영
	private GameObject objectScrollBar;
	private GameObject objectScrollBackground;
	private GameObject objectScrollForeground;
	public GameObject comboItemPrefab;
	
	[HideInInspector] public GameObject objectHover;
	private bool fOpen;
	
	[HideInInspector] public int nItemCount;
	[HideInInspector] public float nWidth;
	private bool fInit;

    public int showDataCount = 4;

	protected string[] aSpriteComboItemBg = new string[2];
	
	[HideInInspector] public int nCurValue = int.MinValue;
	
    protected virtual void Awake()
    {
        Init();
    }

	/// <summary>
	/// Guarded by fInit. If the panel or grid lookup fails, it returns before fInit is set, so a
	/// later call tries again.
	/// </summary>
	public void Init() {
		if ( !fInit ) {
			// The collider child is optional; without it, outside-click closing in Update and
			// collider sizing in PostAddItem are skipped.
			Transform c = transform.FindChild("collider");
			if ( c != null ) {
				objectCollider = transform.FindChild("collider").gameObject;
				objectCollider.SetActive(false);	
			}
			
			panelList = transform.FindChild("Panel_list").GetComponent<UIPanel>();
			if ( panelList == null ) {
				Util.DisplayDialog("ComboBox", "panelList is null" );
				return;
			}

			grid = panelList.transform.FindChild("Grid").GetComponent<UIGrid>();
			if ( grid == null ) {
				Util.DisplayDialog("ComboBox", "grid is null" );
				return;
			}
		
			labelName = transform.FindChild("Panel").FindChild("Label_name").GetComponent<UILabel>();
            Transform tShadow = transform.FindChild("Panel").FindChild("Sprite_shadow");
            if (tShadow != null)
            {
                objectShadow = tShadow.gameObject;
            }
			
			objectScrollBar = transform.FindChild("Panel_scrollbar").FindChild("ScrollBar").gameObject;
			objectScrollBackground = objectScrollBar.transform.FindChild ("BackgroundScroll").gameObject;
			objectScrollForeground = objectScrollBar.transform.FindChild ("ForegroundScroll").gameObject;
			
			objectHover = panelList.transform.FindChild("Sprite_hover").gameObject;
			objectHover.SetActive( false );
			
			Transform tbg = transform.FindChild("Panel").FindChild("Sprite_bg");
            nWidth = tbg.localScale.x ;
			// Sizes come from showDataCount only here. For 4 rows, the clip center y is -10*3 =
			// -30 and its height is 4*20+1 = 81. A later SetShowDataCount does not recompute this
			// clip range or the scroll-bar heights.
			panelList.clipRange = new Vector4(0, -10 * (showDataCount - 1), nWidth, showDataCount * 20 + 1);
            objectScrollBackground.transform.localScale = new Vector3(objectScrollBackground.transform.localScale.x, showDataCount * 20, 1);
            objectScrollForeground.transform.localScale = new Vector3(objectScrollForeground.transform.localScale.x, showDataCount * 20, 1);

			// 스크롤바의 적절한 위치를 행렬의 끝으로 설정합니다
			tbg = transform.FindChild("Panel").FindChild("Image Button");
			objectScrollBar.transform.localPosition = new Vector3(
				tbg.localPosition.x 
				,objectScrollBar.transform.localPosition.y
				,objectScrollBar.transform.localPosition.z
			);

			// Item BG sprite string. 0 = EVEN / 1 = ODD
			aSpriteComboItemBg[0] = "combo_list1_bg1";
			aSpriteComboItemBg[1] = "combo_list1_bg2";
			
			fInit = true;
		}
	}

	// Update is called once per frame
	void Update () {
		// Every raycast hit is checked rather than just the first, so another element lying over
		// the collider does not turn a click on the list into a close.
		if (Input.GetMouseButtonDown(0) && objectCollider != null && fOpen) {
			bool fClickCollider = false;
			
			RaycastHit[] hits = Physics.RaycastAll(UICamera.currentCamera.ScreenPointToRay(Input.mousePosition));
			for (int i = 0; i < hits.Length; i++) {
				if (hits[i].collider.gameObject == objectCollider) {
					fClickCollider = true;
					break;
				}
			}
			Debug.Log(string.Format("[ComboBox::Update] name[{0}] fClickCollider[{1}]", gameObject.name, fClickCollider));
			
			if (!fClickCollider) {
				OnCloseList();
			}
		}
	}
	
	public void DeleteItem() {		// double for문과는 다르게 전체 puls연산 1번만으로 제거, gameobject null reference 에러 방지. direct로 제거 시에 이 에러 발생한다.
		// Destroy is deferred to the end of the frame, so childCount stays stable during this
		// loop. DetachChildren then empties the grid at once, so the next AddItem and Reposition
		// see only new rows.
		for (int i = 0; i < grid.transform.childCount; i++) {
			GameObject.DestroyObject( grid.transform.GetChild(i).gameObject );
		}
		grid.transform.DetachChildren();
		// Resetting these makes new rows start the background alternation at index 0 and lets the
		// next AddItem become the selection.
		nItemCount = 0;
		nCurValue = int.MinValue;
		
	}
	
	private void OnClickButton() {
		// Closes every other ComboBox in the scene first, so at most one list from this path is
		// open.
		ComboBox[] aComboBox = GameObject.FindObjectsOfType(typeof(ComboBox)) as ComboBox[];
		for (int i = 0; i < aComboBox.Length; i++) {
			if (aComboBox[i] != this) {
				aComboBox[i].SendMessage("OnCloseList", SendMessageOptions.DontRequireReceiver);
			}
		}
		
		fOpen = !fOpen;
		objectHover.SetActive(false);
		
		updateShowList();
	}
	
	private void OnCloseList() {
		fOpen = false;
		updateShowList();
	}
	
	private void updateShowList() {
		panelList.gameObject.SetActive( fOpen );
		objectScrollBar.SetActive( fOpen );

		if ( objectShadow != null ) {
			objectShadow.SetActive (fOpen);
		}
		
		if ( objectCollider != null ) {
			objectCollider.SetActive(fOpen);
		}
	}
	
	// ComboBox의 Init 함수를 한 번이라도 호출한 뒤 사용할것.
	public void AddItem(int nValue, string sName, bool fSelected = false) {
		GameObject objectComboItem = Instantiate(comboItemPrefab ,Vector3.zero, Quaternion.identity ) as GameObject;
		objectComboItem.transform.parent = grid.transform;			// AddChild 되기 전에 위치를 설정하게 되면 안된다.
		objectComboItem.transform.localPosition = Vector3.zero;
		objectComboItem.transform.localScale = Vector3.one;
		
		// nItemCount++ passes the value before incrementing, so the first row gets index 0 (the
		// even background) and the count grows by one per row.
		objectComboItem.GetComponent<ComboItem>().InitComboItem(this, aSpriteComboItemBg, nItemCount++);
		objectComboItem.GetComponent<ComboItem>().SetComboItemData(nValue, sName);
		
		// The first item becomes current while nCurValue is still int.MinValue, and a later item
		// added with fSelected replaces it. Example: adding (5,"A") and then (7,"B",true) leaves
		// nCurValue at 7 and the label showing "B".
		if (nCurValue == int.MinValue || fSelected) {
			nCurValue = nValue;
			labelName.text = sName;
		}
		
		PostAddItem();
	}
	
	// PostAdd의 routine을 재정의 하여 쓰려면 이 로직을 참조합니다.
	protected void PostAddItem() {
		grid.Reposition();		// AddChild 후에 Grid를 재배치 시킨다.
		
		if (objectCollider != null) {
			// The collider covers the visible rows plus one. With 6 items and showDataCount 4, it
			// is (4+1)*20 = 100 tall and centered at -4*20*0.5 = -40.
			objectCollider.transform.localScale = new Vector3(nWidth, (Mathf.Min (nItemCount, showDataCount) + 1) * 20, 1);
			objectCollider.transform.localPosition = new Vector3(0, Mathf.Min (nItemCount, showDataCount) * 20 * -0.5F, 0);
		}

		if (objectShadow != null) {
			objectShadow.transform.localScale = new Vector3(nWidth + 8, Mathf.Min (nItemCount, showDataCount) * 20 + 4, 1);
		}

		// With more rows than are visible, the hover sprite is 19 units narrower and shifted 10
		// units left; otherwise it spans the full nWidth.
		if (showDataCount < nItemCount) {
			objectHover.transform.localScale = new Vector3(nWidth - 19, 20, 1);
			objectHover.transform.localPosition = new Vector3(-10f, 0, 0);
		} else {
			objectHover.transform.localScale = new Vector3(nWidth, 20, 1);
			objectHover.transform.localPosition = new Vector3(0, 0, 0);
		}
	}
	
	public void SetCallback(System.Action<int> _cb) {
		ComboBoxChangeCB = _cb;
	}

	public virtual void OnSelectionChange(int _nValue, string _sName) {
		// Only a different value fires the callback, but the label, nCurValue and closing are
		// updated even when the same item is picked again.
		if( nCurValue != _nValue && ComboBoxChangeCB != null ) {
			ComboBoxChangeCB(_nValue);
		}
		
		Util.ShortenLabelText(labelName, _sName, "...");
		
		nCurValue = _nValue;
		fOpen = false;
		
		updateShowList();
	}
	
	public void SetSelectItem(int _nValue) {
		// Runs the first row whose nValue matches through that row's own OnClick; when nothing
		// matches, nothing happens.
		for (int i = 0; i < grid.transform.childCount; i++) {
			ComboItem comboItem = grid.transform.GetChild(i).GetComponent<ComboItem>();
			if (comboItem.nValue == _nValue) {
				comboItem.OnClick();
				break;
			}
		}
	}
	
	public void SetEnable(bool _fEnable) {
		transform.FindChild("Panel").FindChild("Image Button").GetComponent<UIImageButton>().isEnabled = _fEnable;
	}
	
	public void SetShowDataCount(int _n) {
		showDataCount = _n;
	}
	
	public void SetItemBg(string _sBg1, string _sBg2) {
		// Init writes the default names on its first run, so values set before that are replaced.
		aSpriteComboItemBg[0] = _sBg1;
		aSpriteComboItemBg[1] = _sBg2;
	}
}
