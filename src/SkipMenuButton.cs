/*
 * Skip menu button. In the second half a click opens the skip popup directly as type 1. In the
 * first half it toggles the half-skip, full-skip and backdrop objects.
 */
using UnityEngine;

public class SkipMenuButton : MonoBehaviour {
	public GameObject goSkipHalf;
	public GameObject goSkipFull;
	public GameObject goSpriteBack;
	public MatchSceneManager MatchSceneMgr;

	public GameObject goSkipPopup;
	public SkipPopup skipPopup;

	/// <summary>
	/// True while the three menu objects are shown; it starts false, so the first SetSkipMenu shows
	/// them.
	/// </summary>
	private bool bClick = false;

	void Start () {
	}
	
	void Update () {
	}
	
	void OnClick () {		// 전체스킵(전,후반)과 후반만 스킵의 버튼 메뉴를 Open하는 기능
		if(!MatchSceneMgr.isFirstHalf) {
			goSkipPopup.SetActive(true);
			skipPopup.SetStaticLabel(1);	// skipType이 결정됨
		} else {
			SetSkipMenu();		// 버튼 확장기능
		}
	}
	
	public void SetSkipMenu (){
		if(bClick){
			goSkipHalf.SetActive(false);
			goSkipFull.SetActive(false);
			goSpriteBack.SetActive(false);
			
			bClick = false;
		} else {
			goSkipHalf.SetActive(true);
			goSkipFull.SetActive(true);
			goSpriteBack.SetActive(true);
			
			bClick = true;
		}
	}
}
