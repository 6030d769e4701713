/*
 * Shows a friend's head-to-head record: a colored win/loss label with the win percentage, a face
 * icon chosen from that percentage, and up to five small icons for recent results.
 */
using UnityEngine;

public class FriendlyMatchTopInfo : MonoBehaviour {
    /// <summary>
    /// Ex) 1000W/8500L(10.5%) 형태로 이루어져 있다.
    /// </summary>
    public UILabel labelWinLose;
    /// <summary>
    /// W = i_w, L = i_l, D = i_d
    /// </summary>
    public UISprite spriteResult1;
    public UISprite spriteResult2;
    public UISprite spriteResult3;
    public UISprite spriteResult4;
    public UISprite spriteResult5;

    /// <summary>
    /// 승률에 따라 i_win, i_draw, i_lose
    /// </summary>
    public UISprite spriteSmile;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    public void SetFriendMatchInfo(int nWin, int nLose, string strRecent) {
        float _fWinLoseRatio;
        // With no games played, the ratio is set to 0 so there is no division by zero. Otherwise
        // it is wins over total games times 100; for example, 3 wins and 1 loss give 75.
        if (nWin + nLose == 0) {
            _fWinLoseRatio = 0f;
        } else {
            _fWinLoseRatio = ((float)nWin / ((float)nWin + (float)nLose)) * 100f;
        }

        // The bracketed hex codes are NGUI color tags, so wins, the slash and losses each get
        // their own color. The ratio is printed with one decimal, as in (75.0%).
        labelWinLose.text = string.Format("[039801]" + nWin + "W" + "[ffffff]" + "/" + "[ff0e00]" + nLose + "L" + "[ffffff]" + "({0:f1}%)", _fWinLoseRatio);

        UISprite[] _arraySprite = new UISprite[] { spriteResult1, spriteResult2, spriteResult3, spriteResult4, spriteResult5 };
        string spriteName = null;
        if (nWin == 0 && nLose == 0) {
            spriteName = "i_draw";
        } else {
            // A ratio of 67 or more shows the win face, 33 up to 67 the draw face, and below 33
            // the lose face.
            if (_fWinLoseRatio >= 67f) {
                spriteName = "i_win";
            } else if (_fWinLoseRatio >= 33f) {
                spriteName = "i_draw";
            } else {
                spriteName = "i_lose";
            }
        }
        spriteSmile.spriteName = spriteName;

        // All five slots are hidden first, so slots past the end of the recent-results string stay
        // off. Each character then turns on the slot at its index, so the string must be at most
        // five characters long.
        for (int i = 0; i < 5; i++)
            _arraySprite[i].gameObject.SetActive(false);

        for (int i = 0; i < strRecent.Length; i++) {
            string spriteName1 = null;
            switch (strRecent[i]) {
                case 'W':
                    spriteName1 = "i_w";
                    break;
                case 'L':
                    spriteName1 = "i_l";
                    break;
                case 'D':
                    spriteName1 = "i_d";
                    break;
            }
            _arraySprite[i].gameObject.SetActive(true);
            _arraySprite[i].spriteName = spriteName1;
        }
    }
}
