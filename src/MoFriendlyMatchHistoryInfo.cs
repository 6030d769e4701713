/*
 * Shows a friend's friendly-match record: a win/loss label with the win rate, a face icon chosen
 * by that rate, and a row of recent-result icons.
 */
using UnityEngine;

public class MoFriendlyMatchHistoryInfo : MonoBehaviour 
{
    private const int nRecentMatchCnt = 5;

    public UILabel labelWinLose;
    public UISprite spriteSmile;
    public UISprite[] spriteRecentResults = new UISprite[nRecentMatchCnt];

    public void SetFriendMatchInfo(int nWin, int nLose, string strRecent)
    {
        float fWinRatio = 0.0f;
        if (nWin + nLose == 0)
        {
            fWinRatio = 0.0f;
        }
        else
        {
            // For example, 3 wins and 1 loss give 3 / 4 * 100 = 75.0, shown as 3W/1L(75.0%) with
            // the win icon.
            fWinRatio = (float)nWin / (float)(nWin + nLose) * 100.0f;
        }

        // The bracketed hex tags are NGUI color markup around the counts.
        labelWinLose.text = string.Format("[039801]" + nWin + "W[ffffff]/[ff0e00]" + nLose + "L[ffffff]" + "({0:f1}%)", fWinRatio);

        // 기록에 따라 스마일 표시
        string strSmileSpriteName = null;

        // With no games played the draw face is shown instead of the losing face a 0% rate would
        // give.
        if (nWin == 0 && nLose == 0)
        {
            strSmileSpriteName = "i_draw";
        }
        else if (fWinRatio >= 67.0f)
        {
            strSmileSpriteName = "i_win";
        }
        else if (fWinRatio >= 33.0f)
        {
            // A rate from 33 up to, but not including, 67 counts as a draw.
            strSmileSpriteName = "i_draw";
        }
        else
        {
            strSmileSpriteName = "i_lose";
        }

        spriteSmile.spriteName = strSmileSpriteName;

        // 경기결과 숨기기
        for (int i = 0; i < spriteRecentResults.Length; ++i)
        {
            // All slots are hidden first, so a shorter history leaves the remaining slots hidden.
            spriteRecentResults[i].gameObject.SetActive(false);
        }

        // Characters beyond the number of slots are ignored.
        for (int i = 0; i < strRecent.Length && i < spriteRecentResults.Length; ++i)
        {
            string strTemp = null;
            bool bDisplay = true;

            switch (strRecent[i])
            {
                case 'W':
                    strTemp = "i_win";
                    break;
                case 'L':
                    strTemp = "i_lose";
                    break;
                case 'D':
                    strTemp = "i_draw";
                    break;

                // 구단 탈퇴
                default:
                    bDisplay = false;
                    break;
            }

            spriteRecentResults[i].gameObject.SetActive(bDisplay);
            spriteRecentResults[i].spriteName = strTemp;
        }
    }
}
