/*
 * Fills one commentary line: the minute with a prime mark (45 becomes "45'") or blank for -1, the
 * message text, and a home, away or neutral background.
 */
using UnityEngine;

public class MoBroadcastMessage : MonoBehaviour
{
	public UILabel timeLabel;
	public UILabel msgLabel;
	public UISprite bg;

	public void SetData(string msg)
	{
		SetData(-1, msg, false, false);
	}

	public void SetData(int time, string msg, bool isHome, bool isTeamMsg)
	{
		if (time == -1)
		{
			timeLabel.text = string.Empty;
		}
		else
		{
			timeLabel.text = time.ToString() + "\'";
		}
		msgLabel.text = msg;

		if (isTeamMsg)
		{
			bg.spriteName = (isHome) ? "rog_home" : "rog_away";
		}
		else
		{
			bg.spriteName = "rog_neutrality";
		}
	}
}
