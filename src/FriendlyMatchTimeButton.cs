using UnityEngine;

/// <summary>
/// One delay option in the kick-off time list; clicking it commits its delay to the modify button
/// and closes the list.
/// </summary>
public class FriendlyMatchTimeButton : MonoBehaviour {
    /// <summary>
    /// 시간을 변경하는 창 자체를 껏다 키는 오브젝트
    /// </summary>
    public FriendlyModifyButton ModifyButton;
    public UILabel labelNowText;
    /// <summary>
    /// 이 버튼이 가지고 있는 딜레이 시간이 적힌 라벨
    /// </summary>
    public UILabel labelTime;
    /// <summary>
    /// 오버시 보일 버튼
    /// </summary>
    public UISprite spriteSelect;
    public int iDelayTime;
    /// <summary>
    /// "시" "분" 적혀 있는 라벨
    /// </summary>
    public UILabel labelResultTime;

    // Use this for initialization
    void Start() {
        // These lookups by scene name replace any inspector-assigned references, so those objects
        // must exist with exactly these names.
        ModifyButton = GameObject.Find("0_ModifyButton").GetComponent<FriendlyModifyButton>();
        labelNowText = GameObject.Find("Label_NowText").GetComponent<UILabel>();
        labelResultTime = GameObject.Find("Label_Time").GetComponent<UILabel>();
    }

    // Update is called once per frame
    void Update() {

    }

    void OnHover(bool IsOver) {
        if (IsOver) {
            spriteSelect.gameObject.SetActive(true);
        } else {
            spriteSelect.gameObject.SetActive(false);
        }
    }

    void OnClick() {
        labelNowText.text = labelTime.text;
        ModifyButton.iModifyTime = iDelayTime;
        ModifyButton.SetActiveObject(false);
        spriteSelect.gameObject.SetActive(false);

        // Shows the kick-off clock time as server time plus the delay, e.g. 14:55 plus 10 minutes
        // gives "15 : 05".
        System.DateTime dtCurr = ServerTimer.Now;

        dtCurr = dtCurr.AddMinutes(iDelayTime);
        labelResultTime.text = Util.GetCombineString(dtCurr.Hour.ToString("D2"), " : ", dtCurr.Minute.ToString("D2"));
    }
}
