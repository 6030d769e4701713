/*
 * Builds the list of match-delay buttons at startup. For each entry of a fixed minute table, it
 * instantiates a button prefab under this object and stacks it 20 units below the previous one,
 * starting at y = 39. It then stores a display label and the delay in minutes on the button's
 * component.
 */
using UnityEngine;

public class FriendlyMatchTimeMgr : MonoBehaviour {
    //딜레이 버튼의 시간
    //분단위
    int[] iArrayTime;
    float fNowPositionY = 39f;
    // Use this for initialization
    void Start() {
        // Delays are in minutes. InitDelayButton reads this array, so it must be assigned before
        // that call.
        iArrayTime = new int[] { 0, 5, 10, 20, 30, 40, 50, 60 };
        InitDelayButton();
    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// 딜레이 선택하는 버튼 생성
    /// </summary>
    void InitDelayButton() {
        for (int i = 0; i < iArrayTime.Length; i++) {
            GameObject matchTime = Instantiate(Resources.Load("Prefabs/ButtonMatchTime")) as GameObject;
            matchTime.transform.parent = transform;
            matchTime.transform.localScale = new Vector3(1, 1, 1);
            matchTime.transform.localPosition = new Vector3(0, fNowPositionY, 0);
            matchTime.name = i + "_ButtonMatchTime";

            string sInitLabel = null;
            // Zero gets its own string and values under 60 are shown as minutes. Values of 60 or
            // more are shown as whole hours by integer division, so 60 becomes 1 followed by the
            // hour string.
            if (iArrayTime[i] == 0) {
                sInitLabel = Singleton<StringTable>.UniqueInstance.GetString(110000002);
            } else if (iArrayTime[i] < 60) {
                //분 단위
                sInitLabel = Util.GetCombineString(iArrayTime[i].ToString(), " ", Singleton<StringTable>.UniqueInstance.GetString(110000003));
            } else {
                //시간 단위
                sInitLabel = Util.GetCombineString((iArrayTime[i] / 60).ToString(), " ", Singleton<StringTable>.UniqueInstance.GetString(110000004));
            }
            FriendlyMatchTimeButton friendlyMatchTimeButton = matchTime.GetComponent<FriendlyMatchTimeButton>();
            friendlyMatchTimeButton.labelTime.text = sInitLabel;
            friendlyMatchTimeButton.iDelayTime = iArrayTime[i];

            fNowPositionY -= 20f;
        }
    }
}
