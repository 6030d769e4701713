/*
 * Counts down to expireTime on timeLabel once a second. The coroutine is started by name, so
 * StopCoroutine with the same name can cancel it. SetExpireTime starts it only when the object is
 * active, and OnEnable restarts it each time the object is enabled. On expiry it calls the
 * callback if one is set, otherwise it shows zeros, and then it stops.
 */
using UnityEngine;
using System.Collections;

public class RemainTimeUpdater : MonoBehaviour
{
	public UILabel					timeLabel						= null;
	public System.DateTime			alertTime						= new System.DateTime(3000000000);	// new System.DateTime(3000000000) == TimeSpan : 00:05:00
	public Color					alertColor						= new Color(1f, 1f, 0f);
	public Color					normalColor						= new Color(1f, 1f, 1f);

	System.DateTime					expireTime;
	
	public delegate					void OnTimeExpired();
	OnTimeExpired					onTimeExpired					= null;
	
	
	public void Clear()
	{
		timeLabel.text = string.Empty;
		// expireTime is reset to DateTime.MinValue, so a countdown that is still running expires
		// on its next tick.
		expireTime = new System.DateTime();
	}
	
	public void SetExpireTime(System.DateTime _time, OnTimeExpired _onExpired = null)
	{
		StopCoroutine("UpdateRemainTime");
		expireTime		= _time;
		onTimeExpired	= _onExpired;
		
		if (NGUITools.GetActive(gameObject) != false)
		{
			StartCoroutine("UpdateRemainTime");
		}
	}
	
	void OnEnable()
	{
		StopCoroutine("UpdateRemainTime");
		StartCoroutine("UpdateRemainTime");
	}
	
	IEnumerator UpdateRemainTime()
	{
		while(true)
		{
			if(expireTime < ServerTimer.Now)
			{
				if (onTimeExpired != null)
				{
					onTimeExpired();
				}
				else
				{
					timeLabel.text = "00:00:00";
				}
				break;
			}
			
			// The remaining span becomes a DateTime so it can be formatted and compared with
			// alertTime. For example, 4 minutes left is below the 5-minute alertTime and is shown
			// in alertColor.
			System.DateTime remainTime = new System.DateTime((expireTime - ServerTimer.Now).Ticks);

			timeLabel.text = remainTime.ToString("HH:mm:ss");
			timeLabel.SendMessage("SetTooltipData", timeLabel.text, SendMessageOptions.DontRequireReceiver);
			timeLabel.color = remainTime < alertTime ? alertColor : normalColor;
			
			yield return new WaitForSeconds(1f);
		}
	}
}
