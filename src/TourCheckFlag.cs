/*
 * Animates one stage marker on the tour map and switches its background and check sprites by tour
 * state and hover. onCheckSpriteChange with STATE_NEXT turns goBlink on when the marker is not
 * hovered and off when it is. Update animates only while goBlink is active: it pulses the blink
 * sprite's alpha up and down and steps the check sprite through ball_ani_1 to ball_ani_7. Clicks
 * and hovers on the marker are passed on to selItem when it is set.
 */
using UnityEngine;

public class TourCheckFlag : MonoBehaviour
{
    #region Variable
    public UISprite         spriteBack;
    public UISprite         spriteCheck;

    public GameObject       goBlink;

    public bool             bBossStage;

    public TOURSTATE        state;

    public StageSelectItem  selItem;

    float                   fNowTime = 0.0f;
    public float            fAlphaValue = 1.0f;
    public float            fIncreaseValue = 0.025f;
    /// <summary>
    /// Direction of the alpha change: -1 while fading out and +1 while fading in. Update flips it
    /// near either end.
    /// </summary>
    public float            fAbs = -1.0f;
    /// <summary>
    /// Added to fNowTime once per frame and not scaled by frame time, so the ball animation speed
    /// follows the frame rate.
    /// </summary>
    public float            fBallAnimatTime = 0.2f;

    int                     nSpriteNum = 1;
    #endregion

	#region MonoBehaviour

	void Start () 
    {

	}

	void Update ()
    {
        // 블링크 ani
        if (goBlink.activeSelf == true)
        {
            // With the default step of 0.025, a full fade from 1 to 0 takes about 40 frames before
            // the direction flips.
            if (fAlphaValue <= 0.001f)
            {
                fAbs = 1.0f;
            }
            else if (fAlphaValue >= 0.999f)
            {
                fAbs = -1.0f;
            }

            fAlphaValue += fIncreaseValue * fAbs;
            goBlink.transform.GetComponent<UISprite>().alpha = fAlphaValue;

            // 회색 ball ani
            fNowTime += fBallAnimatTime; 
            if (fNowTime > 1.0f)
            {
                fNowTime = 0.0f;
                nSpriteNum++;
                // Wraps after 7, so the cycle runs ball_ani_1 through ball_ani_7.
                if (nSpriteNum >= 8)
                {
                    nSpriteNum = 1;
                }
                spriteCheck.spriteName = string.Format("ball_ani_{0}", nSpriteNum);
            }
        }
        else
        {
            // Resets so the next blink starts fully opaque and fades out first.
            fAlphaValue = 1.0f;
        }
	}
    #endregion

    #region Function
    void OnClick()
    {
        if (selItem != null)
        {
            selItem.OnClick();
        }
    }

    void OnHover(bool isOver)
    {
        if (selItem != null)
        {
            selItem.OnHover(isOver);
        }
    }

    /// <summary>
    /// Hover picks the "_r" sprite variants. STATE_LOCK changes sprites only when the marker is not
    /// hovered. The boss background is applied after the state branches, so it wins for every
    /// state.
    /// </summary>
    public void onCheckSpriteChange(TOURSTATE tourState, bool bOver)
    {
        if (bOver == true)
        {
            if (tourState == TOURSTATE.STATE_NEXT)
            {
                spriteBack.spriteName = "i_position1_r";
                spriteCheck.spriteName = "i_ball";
                goBlink.SetActive(false);
            }
            else if (tourState == TOURSTATE.STATE_CLEAR || tourState == TOURSTATE.STATE_NEXTPOSSIBLE)
            {
                spriteBack.spriteName = "i_position2_r";
                spriteCheck.spriteName = "i_complete";
            }

            if (bBossStage == true)
            {
                spriteBack.spriteName = "i_position3_r";
            }
        }
        else
        {
            if (tourState == TOURSTATE.STATE_NEXT)
            {
                spriteBack.spriteName = "i_position1";
                spriteCheck.spriteName = "i_ball";
                goBlink.SetActive(true);
            }
            else if (tourState == TOURSTATE.STATE_CLEAR || tourState == TOURSTATE.STATE_NEXTPOSSIBLE)
            {
                spriteBack.spriteName = "i_position2";
                spriteCheck.spriteName = "i_complete";
            }
            else if (tourState == TOURSTATE.STATE_LOCK)
            {
                spriteBack.spriteName = "i_position2";
                spriteCheck.spriteName = "i_lock1";
            }

            if (bBossStage == true)
            {
                spriteBack.spriteName = "i_position3";
            }
        }

        // Resizes both sprites to their native size, since their sprite names may have just
        // changed.
        spriteBack.MakePixelPerfect();
        spriteCheck.MakePixelPerfect();
    }
    #endregion
}
