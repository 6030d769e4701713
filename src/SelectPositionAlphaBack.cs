using UnityEngine;

/// <summary>
/// 포지션 체인지 선택창 바깥 쪽 누르면 창 닫히도록
/// 프리팹에 active 체크해제 되어 있음
/// </summary>
public class SelectPositionAlphaBack : MonoBehaviour {

    public GameObject goSelectPosition = null;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Clicking the dimmed backdrop hides the position picker; the backdrop is inactive in the
    /// prefab by default.
    /// </summary>
    void OnClick()
    {
        if (goSelectPosition != null)
            goSelectPosition.SetActive(false);
    }
}
