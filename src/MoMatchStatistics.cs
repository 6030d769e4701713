/*
 * Shows one home-versus-away match statistic as two numbers and a slider that eases toward the
 * home share. SetStats shows raw counts and SetStatsUsingPecent turns them into percentages;
 * either one flashes a label whose value changed. Update moves the slider every frame and keeps
 * the center sprite at the slider's position, and FlashGameObject supplies the flashing coroutine.
 */
using UnityEngine;
using System.Collections;

public class MoMatchStatisticSetter : MonoBehaviour
{
    public UILabel home;
    public UILabel away;
    public UISlider slider;
    public UISprite spriteWhiteCenter;

    private int nHome;
    private int nAway;

    private float sliderWidth;

    void Awake()
    {
        // The center sprite's x position is sliderValue times this Background x scale; Reset
        // places it at half the scale.
        sliderWidth = slider.transform.FindChild("Background").transform.localScale.x;
    }

    IEnumerator flashHomeLabel()
    {
        return FlashGameObject.flash(home.gameObject);
    }
    
    IEnumerator flashAwayLabel()
    {
        return FlashGameObject.flash(away.gameObject);
    }
    
    public void Reset()
    {
        nHome = 0;
        nAway = 0;
        home.text = "0";
        away.text = "0";
        slider.sliderValue = 0.5f;
        spriteWhiteCenter.transform.localPosition = new Vector3(sliderWidth / 2f, 0.5f, 0);
    }
    
    public void SetStats(int _nHome, int _nAway)
    {
        TweenAlpha.Begin(home.gameObject, 0, 1);
        TweenAlpha.Begin(away.gameObject, 0, 1);


        // The flash is stopped and restarted by name so repeated changes do not stack, and it is
        // started only while the object is active, since Unity cannot start a coroutine on an
        // inactive object.
        if (nHome != _nHome)
        {
            StopCoroutine("flashHomeLabel");
            if (NGUITools.GetActive(gameObject))
                StartCoroutine("flashHomeLabel");
        }
        
        if (nAway != _nAway)
        {
            StopCoroutine("flashAwayLabel");
            if (NGUITools.GetActive(gameObject))
                StartCoroutine("flashAwayLabel");
        }
        
        nHome = _nHome;
        nAway = _nAway;
        
        home.text = nHome.ToString();
        away.text = nAway.ToString();
    }
    
    public void SetStatsUsingPecent(int _nHome, int _nAway)
    {
        int total = _nHome + _nAway;
        int homePercent = 0;
        int awayPercent = 0;
        
        if (total > 0)
        {
            // Integer division rounds the home share down and away takes the rest, so the pair
            // adds up to 100: 1 and 2 give 33 and 67. With a total of zero both stay 0.
            int nHomePercent = 100 * _nHome / total;
            homePercent = nHomePercent;
            awayPercent = 100 - nHomePercent;
        }

        if (nHome != homePercent)
        {
            nHome = homePercent;
            StopCoroutine("flashHomeLabel");
            StartCoroutine("flashHomeLabel");
        }

        if (nAway != awayPercent)
        {
            nAway = awayPercent;
            StopCoroutine("flashAwayLabel");
            StartCoroutine("flashAwayLabel");
        }
        
        home.text = nHome.ToString();
        away.text = nAway.ToString();
    }

    private void Update()
    {
        float from = slider.sliderValue;
        float to = 0.5f;
        
        if (nHome != 0 || nAway != 0)
        {
            // Example: 3 and 1 give a target of 0.75; with both zero the target stays at the
            // middle, 0.5.
            to = (float)nHome / (float)(nHome + nAway); 
        }
        
        if (from != to)
        {
            // Moves by twice the remaining distance times the frame time, clamped between from and
            // to so a long frame cannot overshoot the target.
            from = Mathf.Clamp(from + (to - from) * Time.deltaTime * 2, Mathf.Min(from, to), Mathf.Max(from, to));
            slider.sliderValue = from;

            SetCenterSprite();
        }
    }

    private void SetCenterSprite()
    {
        float centerSpirtePos = slider.sliderValue * sliderWidth;
        spriteWhiteCenter.transform.localPosition = new Vector3(centerSpirtePos, 0.5f, 1);
    }
}

public class FlashGameObject
{
    /// <summary>
    /// Starting from full alpha, fades to 0 and back to 1 twice in 0.15-second steps.
    /// </summary>
    public static IEnumerator flash(GameObject go)
    {
        TweenAlpha.Begin(go, 0, 1);
        TweenAlpha.Begin(go, 0.15f, 0);
        yield return new WaitForSeconds(0.15f);
        TweenAlpha.Begin(go, 0.15f, 1);
        yield return new WaitForSeconds(0.15f);
        TweenAlpha.Begin(go, 0.15f, 0);
        yield return new WaitForSeconds(0.15f);
        TweenAlpha.Begin(go, 0.15f, 1);
    }
}
