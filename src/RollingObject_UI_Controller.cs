/*
 * Carousel that slides objectItemParent one item width or height per Rolling call using a
 * TweenPosition. While a direction is set, Update repositions the neighbours of the centred item
 * so the strip keeps items on both sides. goalPosition accumulates the steps. ResetDirection
 * clears the direction and Pause once the tween time has passed, which stops that correction.
 * Start and Reset need a UIGrid on the same object.
 */
using UnityEngine;
using System.Collections;

public class RollingObject_UI_Controller : MonoBehaviour {
	public enum Arrangement {
		Horizontal, Vertical
	}

	public Arrangement arrangement;

	public  float			Width			{ get { return width; } }
	
	[SerializeField]private GameObject			objectItemParent;
	[SerializeField]private Transform[]			transformItems;
	[SerializeField]private float				width;
	[SerializeField]private float				height;
	/// <summary>
	/// Tween duration for one whole step; shorter moves are scaled down in MoveParent.
	/// </summary>
	[SerializeField]private float				rollingTime					= 1f;
	
	/// <summary>
	/// Target coordinate of the parent along the arrangement axis.
	/// </summary>
	private float									goalPosition;
	public bool										Pause;
	
	private E_DIRECTION								eRollingDirection;	
	public  enum  E_DIRECTION{
		NONE = 0 ,
		LEFT_DOWN = 1	,		
		RIGHT_UP = 2	,		
		
	};
	void Start(){
		Pause = false;
		try{
			// A missing UIGrid throws here and is logged and shown in a dialog.
			GetComponent<UIGrid>().sorted = true;
		}
		catch (System.Exception ex)		{F1Logger.Logger.LogError(string.Format("[RollingObject_UI_Controller::Start] error. ex[{0}]", ex));Util.DisplayDialog("RollingObject_UI_Controller","UIGrid is null");}
			
	}
	public void Reset(){
		// Tweens to the origin over zero time before the grid re-lays its items.
		goalPosition = 0 ;
		MoveParent(0f);
		try{
			GetComponent<UIGrid>().Reposition();
		}
		catch (System.Exception ex)		
		{F1Logger.Logger.LogError(string.Format("[RollingObject_UI_Controller::Reset] error. ex[{0}]", ex));Util.DisplayDialog("RollingObject_UI_Controller","UIGrid is null");}
	}
	public void Rolling(E_DIRECTION _eDirection, bool bReset = false)
	{
		eRollingDirection	= _eDirection;
		SetGoalPosition(bReset);
		float	waitTime		= MoveParent(rollingTime);
		

		// Cancels a pending ResetDirection so a quick second call keeps wrapping until its own
		// tween ends. This also stops any other coroutine on this component.
		StopAllCoroutines();
		StartCoroutine("ResetDirection", waitTime);
	}


	void SetGoalPosition(bool bReset)
	{
		// With bReset the goal is kept, so the parent is re-tweened to where it was already
		// heading.
		if (bReset) return;
		
		if (eRollingDirection == E_DIRECTION.LEFT_DOWN )
		{
			if (arrangement == Arrangement.Horizontal)
				goalPosition -= width;
			else
				goalPosition -= height;
		}
		else if (eRollingDirection == E_DIRECTION.RIGHT_UP)
		{
			if (arrangement == Arrangement.Horizontal)
				goalPosition += width;
			else
				goalPosition += height;
		}
	}
	float MoveParent(float _fTime)
	{
		float timeDelta				= _fTime;
		Vector3 vPos				= objectItemParent.transform.localPosition;
		
		if ( arrangement == Arrangement.Horizontal)
		{
			// Duration scales with the remaining distance, capped at one step: width 200, 100
			// left, rollingTime 1 gives 0.5 s.
			float distanceRatio		= Mathf.Min(1f, Mathf.Abs(goalPosition - vPos.x) / width);
			timeDelta		= _fTime * distanceRatio;
			
			TweenPosition.Begin(objectItemParent, timeDelta, new Vector3(goalPosition, vPos.y, vPos.z));
		}
		else
		{
			float distanceRatio		= Mathf.Min(1f, Mathf.Abs(goalPosition - vPos.y) / height);
			timeDelta		= _fTime * distanceRatio;
			
			TweenPosition.Begin(objectItemParent, timeDelta, new Vector3(vPos.x, goalPosition, vPos.z));
		}
		return timeDelta;
		
	}
	IEnumerator ResetDirection(float waitTime)
	{		
		yield return new WaitForSeconds(waitTime);

		eRollingDirection	= E_DIRECTION.NONE;
		Pause 				= false;
	}
	void Update(){
		if (eRollingDirection != E_DIRECTION.NONE)
		{
			int	curObjectIndex	= GetCurObjectIndex();
			if (curObjectIndex != -1)
			{
				int	lowIndex 	= Util.CircleIndex(curObjectIndex - 1, 0, transformItems.Length - 1);
				int	highIndex 	= Util.CircleIndex(curObjectIndex + 1, 0, transformItems.Length - 1);
				CorrectLeftRightObject(curObjectIndex, lowIndex, highIndex);
			}
		}
	}
	int GetCurObjectIndex()
	{
		for(int i = 0; i < transformItems.Length; ++i)
		{
			if (arrangement == Arrangement.Horizontal)
			{
				// The current item is the first whose offset from the parent's position lies
				// within half a step of the origin; -1 if none does.
				if (Mathf.Abs(objectItemParent.transform.localPosition.x + transformItems[i].localPosition.x) < width / 2f)
					return i;
			}
			else
			{
				if (Mathf.Abs(objectItemParent.transform.localPosition.y + transformItems[i].localPosition.y) < height / 2f)
					return i;
			}
		}
		
		return -1;
	}
	void CorrectLeftRightObject(int curObjectIndex, int lowIndex, int highIndex)
	{
		Vector3	cornPos		= transformItems[curObjectIndex].localPosition;

		if (arrangement == Arrangement.Horizontal)
		{			
			// Horizontal: the low neighbour moves one width left of the current item and the high
			// neighbour one width right, each only when it is on the wrong side.
			if(transformItems[curObjectIndex].localPosition.x < transformItems[lowIndex].localPosition.x)
				transformItems[lowIndex].localPosition = new Vector3(transformItems[curObjectIndex].localPosition.x - width, cornPos.y, cornPos.z);
			
			if(transformItems[highIndex].localPosition.x < transformItems[curObjectIndex].localPosition.x)
				transformItems[highIndex].localPosition = new Vector3(transformItems[curObjectIndex].localPosition.x + width, cornPos.y, cornPos.z);
		}
		else
		{
			// Vertical uses the opposite order: the high neighbour goes one height below and the
			// low neighbour one height above.
			if(transformItems[curObjectIndex].localPosition.y < transformItems[highIndex].localPosition.y)
				transformItems[highIndex].localPosition = new Vector3(cornPos.x, transformItems[curObjectIndex].localPosition.y - height, cornPos.z);
			
			if(transformItems[lowIndex].localPosition.y < transformItems[curObjectIndex].localPosition.y)
				transformItems[lowIndex].localPosition = new Vector3(cornPos.x, transformItems[curObjectIndex].localPosition.y + height, cornPos.z);
		}
	}
}
