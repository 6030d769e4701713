using UnityEngine;

/// <summary>
/// Per-row size data for the custom grid; PvPTodayItem writes mHeight and mIndex.
/// </summary>
public class F1GridMargin : MonoBehaviour {

    /// <summary>
    /// 그리드 안에 들어있는 UI Prefeb 의 높이
    /// </summary>
    public float mHeight;
	/// <summary>
	/// 그리드 안에 들어있는 UI Prefeb 의 넓이
	/// </summary>
	public float mWidth;
	/// <summary>
	/// 그리드 안의 몇번째 인덱스 인가? (이벤트 처리시 stLeague[인덱스] 로 사용.
	/// </summary>
	public int mIndex;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
