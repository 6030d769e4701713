/*
 * Moves a ball marker sideways to follow a target position given to Set. Update eases the shown
 * position toward the target each frame and maps the 0–120 field range onto fieldWidth units
 * centred on zero.
 */
using UnityEngine;

public class MoBallUpdater : MonoBehaviour
{
	float ballYPos;
	Vector3 originPos;

	public float fieldWidth = 950f;
	public float realField = 120f;

	float curBallYPos = -1;
	float fRandomRange = 20f;

	// Use this for initialization
	void Start ()
	{
		originPos = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( curBallYPos != ballYPos )
		{
			// Clamping between the old and target values stops overshoot when deltaTime is large.
			curBallYPos = Mathf.Clamp(curBallYPos + (ballYPos - curBallYPos) * Time.deltaTime,
					Mathf.Min(curBallYPos, ballYPos),
					Mathf.Max(curBallYPos, ballYPos));

			// For example, 60 of 120 with width 950 gives 950*60/120 - 475 = 0, the centre.
			float xPos = fieldWidth * curBallYPos / realField - fieldWidth / 2.0f;
			transform.localPosition = new Vector3(xPos, originPos.y, originPos.z);
		}
	}

	internal void Set(float _ballYPos, bool _fRandom)
	{
		if (_fRandom)
		{
			_ballYPos = _ballYPos + Random.RandomRange(fRandomRange * -1f, fRandomRange);
			_ballYPos = Mathf.Clamp(_ballYPos, 0f, 120f);
		}
		ballYPos = _ballYPos;
	}
}
