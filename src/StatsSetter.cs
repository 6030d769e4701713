/*
 * Shows one home and away stat pair as two labels and a slider that eases toward home's share of
 * the total. SetStats stores raw values, and SetStatsUsingPecent stores integer percentages.
 * Either one flashes a label by restarting its coroutine when that side's value changes. Update
 * moves the slider by part of the remaining gap each frame and repositions a center marker to
 * match.
 */
using System.Collections;
using UnityEngine;

public class StatsSetter : MonoBehaviour
{
	public UILabel home;
	public UILabel away;
	public UISlider slider;
	public UISprite spriteWhiteCenter;
	
	private int nHome;
	private int nAway;
	
	
	void Start ()
	{

	}
	
	void Awake()
	{
		home.text = "0";
		away.text = "0";
		slider.sliderValue = 0.5f;
		
		// Matches SetCenterSprite at 0.5: 0.5 * 230 - 10.5 = 104.5.
		spriteWhiteCenter.transform.localPosition = new Vector3(104.5f, 0.5f, 1f);
	}

	IEnumerator flashHomeLabel()
	{
		// Alpha jumps to 1, then fades 0, 1, 0, 1 in 0.15 s steps, about 0.6 s in all.
		TweenAlpha.Begin(home.gameObject, 0, 1);
        TweenAlpha.Begin(home.gameObject, 0.15f, 0);
    	yield return new WaitForSeconds(0.15f);
       	TweenAlpha.Begin(home.gameObject, 0.15f, 1f);
		yield return new WaitForSeconds(0.15f);
       	TweenAlpha.Begin(home.gameObject, 0.15f, 0);
		yield return new WaitForSeconds(0.15f);
       	TweenAlpha.Begin(home.gameObject, 0.15f, 1);
	}
	
	IEnumerator flashAwayLabel()
	{
		TweenAlpha.Begin(away.gameObject, 0, 1);
        TweenAlpha.Begin(away.gameObject, 0.15f, 0);
    	yield return new WaitForSeconds(0.15f);
       	TweenAlpha.Begin(away.gameObject, 0.15f, 1);
		yield return new WaitForSeconds(0.15f);
       	TweenAlpha.Begin(away.gameObject, 0.15f, 0);
		yield return new WaitForSeconds(0.15f);
       	TweenAlpha.Begin(away.gameObject, 0.15f, 1);
	}
	
	public void SetStatsUsingPecent( int _nHome, int _nAway )
	{
		// Home is truncated and away takes the rest, so the two sum to 100: inputs 1 and 2 give 33
		// and 67; a zero total gives 0 and 0.
		int ntotal = _nHome + _nAway;
		int nUpdateHome = 0;
		int nUpdateAway = 0;
		if(0 < ntotal) {
			int nPercent = 100 * _nHome / ntotal;
			nUpdateHome = nPercent;
			nUpdateAway = 100 - nPercent;
		}		
			
		if (nHome != nUpdateHome)
		{
            // Stopping by name first means a second change during a flash restarts the blink
            // instead of running two at once.
            StopCoroutine("flashHomeLabel");
			StartCoroutine("flashHomeLabel");
		}
		
		if (nAway != nUpdateAway)
		{
            StopCoroutine("flashAwayLabel");
			StartCoroutine("flashAwayLabel");
		}
		
		nHome = nUpdateHome;
		nAway = nUpdateAway;
	
		home.text = nHome	.ToString();
		away.text = nAway	.ToString();
	}
	
	public void SetStats( int _nHome, int _nAway )
	{
		if (nHome != _nHome)
		{
            StopCoroutine("flashHomeLabel");
			StartCoroutine("flashHomeLabel");
		}
		
		if (nAway != _nAway)
		{
            StopCoroutine("flashAwayLabel");
			StartCoroutine("flashAwayLabel");
		}
		
		nHome = _nHome;
		nAway = _nAway;
	
		home.text = nHome	.ToString();
		away.text = nAway	.ToString();
	}

	void Update ()
	{
		float fCurentValue = slider.sliderValue;
		float fTarget = 0.5f;
		
		// Target is home's share of the stored pair, or 0.5 when both are zero; 30 and 70 give
		// 0.3.
		if (0 != nHome || 0 != nAway)
			fTarget = (float)(nHome)/(nHome+nAway);
	
		
		if (fCurentValue != fTarget)
		{
			// 트윈 모션으로 서서히 변하도록 함.
			fCurentValue = Mathf.Clamp(fCurentValue + (fTarget - fCurentValue) * Time.deltaTime * 2, Mathf.Min(fCurentValue, fTarget), Mathf.Max(fCurentValue, fTarget));
			slider.sliderValue = fCurentValue;
			SetCenterSprite();
		}
	}
	
	void SetCenterSprite()
	{
		// Marker x is value * 230 - 10.5, so a value of 1 puts it at 219.5.
		float fsize = slider.sliderValue * 230.0f;
		spriteWhiteCenter.transform.localPosition = new Vector3(fsize -10.5f, 0.5f, 1.0f);
	}
}
