using UnityEngine;

/// <summary>
/// Vertical list of rows spaced rowHeight apart, top row at y = 0 and later rows below.
/// </summary>
public class MoTourList : MonoBehaviour {
	public float rowHeight;
	[SerializeField] private GameObject Layout;
	[SerializeField] private UIDraggablePanel DraggablePanel;

	public Transform ListParent {
		get {
			return Layout.transform;
		}
	}

	void Awake() {
		// List의 기준은 항상 List 자체의 윗 구간이다. 개별 Row는 우선 아래쪽을 기준으로 담겨있다가, PushBack에서 설정된다.
		float y = Layout.transform.localPosition.y;	// y는 컨텐츠의 오프셋만큼 밀어낸다. 
		Transform layout = ListParent;
		Vector3 origin = layout.localPosition;
		// Shifts the layout down by half a row, so with rowHeight 100 the top row sits 50 below
		// the list top.
		layout.localPosition = new Vector3(origin.x, y - rowHeight * 0.5f, origin.z);
	}

	// 인원의 변화에 따라 리스트를 재배열 시킬 때 사용한다. 
	public void Reposition() {
		Transform layout = ListParent;
		if (layout.childCount == 0) {
			return;
		}
		for (int i = 0; i < layout.childCount; ++i) {
			// Row i goes to y = -i * rowHeight, e.g. the third row at -200 for rowHeight 100.
			layout.GetChild(i).transform.localPosition = new Vector3(0, -i * rowHeight, 0);
		}
	}

	// 개별 Row를 넣는다. 새로 순위가 오를 때 등에 사용한다.
	public void PushBack(Transform _child) {
		Transform layout = ListParent;
		int index = layout.childCount;
		Util.AddChildWithLocality(layout, _child);
		_child.localPosition = new Vector3(0, -index * rowHeight, 0);
	}

	// 개별 Row를 수동으로 넣는다. 리스트를 소기 인원으로 새로 시작할 때 등 초기화에 쓰인다.
	public void PushBack(Transform _child, Vector3 _position) {
		Transform layout = ListParent;
		Util.AddChildWithLocality(layout, _child);
		_child.localPosition = _position;
	}

	// 전체 파괴
	public void ClearList() {
		Transform layout = ListParent;
		while (layout.childCount != 0) {
			Transform child = layout.GetChild(0);
			// Children are unparented before Destroy, since destruction happens at the end of the
			// frame and childCount would never reach zero.
			child.parent = null;
			Destroy(child.gameObject);
		}
		layout.DetachChildren();
		ResetPanelPosition();
	}

	public void ResetPanelPosition()
	{
		if(DraggablePanel == null)
			return;
		
		DraggablePanel.ResetPosition();
		DraggablePanel.UpdateScrollbars(true);
	}

	public void ScrollAbsolute(float _localY) {
		if (DraggablePanel == null) {
			return;
		}
		SpringPanel panel = DraggablePanel.GetComponent<SpringPanel>();
		Vector3 displacement = panel.target;
		displacement.x = panel.transform.localPosition.x;
		displacement.y = _localY;
		SpringPanel.Begin(panel.gameObject, displacement, panel.strength);
	}

	public bool IsWithinPanel {
		get {
			if (DraggablePanel == null) {
				// Without a panel the list is treated as fitting, so callers never scroll.
				return true;
			}
			Bounds bounds = DraggablePanel.bounds;

			// The content fits when the panel needs no constraining offset, within a tiny
			// tolerance.
			return DraggablePanel.panel.CalculateConstrainOffset(bounds.min, bounds.max).sqrMagnitude < 0.000001f;
		}
	}
}
