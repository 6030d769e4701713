using UnityEngine;

public class FriendlyModifyButton : MonoBehaviour {
    public GameObject goMatchTimeList;
    public UISprite spriteButton;
    public bool bVisible;
    /// <summary>
    /// 여기서의 단위는 "분"이다. iModifyTime이 60이면 60분 딜레이이다.
    /// </summary>
    public int iModifyTime;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnHover(bool IsOver) {
        if (IsOver) {
            spriteButton.spriteName = "bt_modify_r";
        } else {
            spriteButton.spriteName = "bt_modify";
        }
    }

    /// <summary>
    /// Toggles the delay list; bVisible mirrors its active state.
    /// </summary>
    void OnClick() {
        SetActiveObject(!goMatchTimeList.activeSelf);
    }

    public void SetActiveObject(bool bActive) {
        goMatchTimeList.SetActive(bActive);
        bVisible = bActive;
    }

}
