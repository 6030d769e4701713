/*
 * Shows a facility score as a number coloured by score type. The four-argument SetGrade also sends
 * a tooltip string of attack, defence, PM and total, joined by hyphens.
 */
using UnityEngine;

public class GradeStar : MonoBehaviour 
{
	public	UILabel	_GradeLabel;

	public bool Visible
	{
		// Visible toggles the label's object rather than this one, and unlike SetGrade it does not
		// check for a missing label.
		get		{ return _GradeLabel.gameObject.activeSelf; }
		set		{ _GradeLabel.gameObject.SetActive( value ); }
	}

	void Awake()
	{
	}
	
	public	void SetGrade(int stat)
	{		
		if( _GradeLabel != null )
		{	
			_GradeLabel.text = stat.ToString();
			Util.SetScoreLabelColor(Util.ScoreType.FACILITY, ref _GradeLabel, stat );
		}
	}

	public	void SetGrade( int nAtk, int nDef, int nPM, int stat )
	{
		if( _GradeLabel != null )
		{
			_GradeLabel.text = stat.ToString();
			Util.SetScoreLabelColor(Util.ScoreType.FACILITY, ref _GradeLabel, stat );

			// For example, 3, 5, 2 and 10 produce "3-5-2-10".
			string strValue = nAtk + "-" + nDef + "-" + nPM + "-" + stat;
			gameObject.SendMessage( "SetTooltipData", strValue, SendMessageOptions.DontRequireReceiver );
		}
	}		
}
