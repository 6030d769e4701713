/*
 * Shows the home and away goals in two labels, which read 0 until SetScore replaces them.
 */
using UnityEngine;

public class ScoreBoard : MonoBehaviour
{
	public UILabel	homeScore;
	public UILabel	awayScore;

	void Start ()
	{
		homeScore.text = "0";
		awayScore.text = "0";
	}

	public void SetScore(int home, int away)
	{
		homeScore.text = home.ToString ();
		awayScore.text = away.ToString ();
	}
}
