/*
 * Plays a four-step swap animation between two list rows, and optionally their formation markers,
 * as a singleton state machine driven by Update. SetData clears the previous run, points each
 * row's TweenPosition at the other row's position and enters step 1, where the highlight sprites
 * show and the markers blink for 0.6 seconds. Step 2 hides them and plays the position tweens,
 * whose finish callbacks set two flags; once both are set, step 3 shows the highlights again for
 * another 0.6 seconds. Step 4 rewinds everything, hides the dark background and invokes the finish
 * callback.
 */
using UnityEngine;
using System;

public class Squad_SwitchAnimation : MonoSingleton<Squad_SwitchAnimation> {

	/// <summary>
	/// Durations in seconds of the first and third steps; SetData copies them into the countdown
	/// fields.
	/// </summary>
	private static float fConstFirstStep		= 0.6f;
	private static float fConstSecondStep	= 0.6f;

	/// <summary>
	/// 0 means idle and 1 to 3 are running steps; SetNextStep turns 4 back into 0.
	/// </summary>
	private int stepCurrent = 0;

	private float fFirstStep 	= fConstFirstStep;
	private float fSecondStep 	= fConstSecondStep;

	private GameObject objectBlackPanel = null;

	private GameObject objectOrigin = null;
	private GameObject objectTarget = null;

	private TweenPosition tweenOrigin = null;
	private TweenPosition tweenTarget = null;

	private TweenAlpha alphaOrigin = null;
	private TweenAlpha alphaTarget = null;

	/// <summary>
	/// Set by the tween finish callbacks. While both are true, Update advances one step per frame,
	/// so step 3 clears them to avoid being skipped.
	/// </summary>
	bool bPosOriginComplete = false;
	bool bPosTargetComplete = false;

	GameObject objectFormationOrigin = null;
	GameObject objectFormationTarget = null;

	TweenPosition tweenForOrigin = null;
	TweenPosition tweenForTarget = null;

	/// <summary>
	/// Set at the start of SetData and cleared only after step 4 has run the finish callback.
	/// </summary>
	public bool		bAnimation = false;

	Action<GameObject> OnActionFinish = null;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Nothing runs while idle, including after a SetData call that returned false.
		if( stepCurrent == 0 )
			return;
	
		if( bPosOriginComplete == true && bPosTargetComplete == true )
		{
			SetNextStep();
		}else{
			//stepCurrent에 따른 분기
			//애니메이션이 끝날 시간을 계산.
			switch( stepCurrent )
			{
				case 1:
				// For example, at 60 frames per second the 0.6-second countdown runs out after
				// about 36 frames.
				fFirstStep -= Time.deltaTime;
				if( fFirstStep <= 0 ) {
					SetNextStep();
				}
				break;
				case 3:
				fSecondStep -= Time.deltaTime;
				if( fSecondStep <= 0 ) {
					SetNextStep();
				}
				break;
			}
		}
	}
	/// <summary>
	/// Returns false when the dark background, either TweenPosition or either highlight sprite
	/// child is missing. By then the sound has played and the state has been reset, and stepCurrent
	/// stays 0.
	/// </summary>
	public bool SetData(GameObject object1, GameObject object2, Action<GameObject> finishAction, GameObject objectFormationGlobal, long nPlayerSrl1, long nPlayerSrl2)
	{
		MonoSingleton<SoundManager>.UniqueInstance.PlayEffect( Sound.E_AUDIOCLIP_TYPE.UI_Formation_Change, false );

		bAnimation = true;
		
		fFirstStep 	= fConstFirstStep;
		fSecondStep = fConstSecondStep;
		
		stepCurrent = 0;

		bPosOriginComplete = false;
		bPosTargetComplete = false;

		OnActionFinish = null;

		objectOrigin = null;
		objectTarget = null;

		tweenOrigin = null;
		tweenTarget = null;

		alphaOrigin = null;
		alphaTarget = null;

		objectFormationOrigin = null;
		objectFormationTarget = null;

		tweenForOrigin = null;
		tweenForTarget = null;

		//검은판으 객체가 없다면 찾아본다.
		if( objectBlackPanel == null )
		{
			// The dark background is looked up once and cached. Its parent is Squad in the team
			// and match scenes and Training in the training scene.
			string strPath = String.Empty;

			if( Application.loadedLevelName == "TeamManage" ||
			    Application.loadedLevelName == "PVETeamManage" ||
			    Application.loadedLevelName == "Match" )
			{
				strPath = "Squad";
			}else if( Application.loadedLevelName == "Training" ) {
				strPath = "Training";
			}

			objectBlackPanel = GameObject.Find(strPath).transform.FindChild( "Sprite_SwitchPositionBackground" ).gameObject;
			
			if( objectBlackPanel == null )
			{
				return false;
			}
		}

		OnActionFinish = finishAction;

		// 스위치
		objectOrigin = object1;
		objectTarget = object2;

		tweenOrigin = objectOrigin.GetComponent<TweenPosition>();
		tweenTarget = objectTarget.GetComponent<TweenPosition>();

		if( tweenOrigin == null || tweenTarget == null )
			return false;

		// Each tween runs from its own row's position to the other row's, so playing both swaps
		// the rows.
		tweenOrigin.from = objectOrigin.transform.localPosition;
		tweenOrigin.to = objectTarget.transform.localPosition;

		tweenOrigin.eventReceiver = this.gameObject;
		tweenOrigin.onFinished = OnCompletePosOrigin;

		tweenTarget.from = objectTarget.transform.localPosition;
		tweenTarget.to = objectOrigin.transform.localPosition;
	
		tweenTarget.eventReceiver = this.gameObject;
		tweenTarget.onFinished = OnCompletePosTarget;
	
		// 스프라이트
		Transform tr = objectOrigin.transform.FindChild( "Sprite_ChangePositionBackground" );
		if( tr == null ) return false;

		alphaOrigin = tr.GetComponent<TweenAlpha>();
		tr = objectTarget.transform.FindChild( "Sprite_ChangePositionBackground" );
		if( tr == null ) return false;
		alphaTarget = tr.GetComponent<TweenAlpha>();
		

		// Idle 포메이션끼리의 애니메이션으로 자리 변경.
		if( objectFormationGlobal != null )
		{
			// Formation markers are animated only when the formation object, its controller, its
			// manager, both markers and both tweens all exist; otherwise only the rows move.
			SquadFormationSelectController controller = objectFormationGlobal.GetComponent<SquadFormationSelectController>();

			if( controller != null )
			{
				SquadFormationMgr squadFormationMgr = controller.pFormationController;

				if( squadFormationMgr != null )
				{

					objectFormationOrigin = squadFormationMgr.GetFormationBySrl( nPlayerSrl1 );
					objectFormationTarget = squadFormationMgr.GetFormationBySrl( nPlayerSrl2 );

					if( objectFormationOrigin != null && objectFormationTarget != null )
					{
						tweenForOrigin 	= objectFormationOrigin.GetComponent<TweenPosition>();
						tweenForTarget 	= objectFormationTarget.GetComponent<TweenPosition>();
						
						
						if(tweenForOrigin != null && tweenForTarget != null)
						{
							tweenForOrigin.from = objectFormationOrigin.transform.localPosition;
							tweenForOrigin.to = objectFormationTarget.transform.localPosition;
							
							tweenForTarget.from = objectFormationTarget.transform.localPosition;
							tweenForTarget.to = objectFormationOrigin.transform.localPosition;
						}
					}
				}
			}
		}
		
		SetNextStep();
		return true;
	}
	public void OnCompletePosOrigin( UITweener tween )
	{
		bPosOriginComplete = true;
	}

	public void OnCompletePosTarget( UITweener tween )
	{
		bPosTargetComplete = true;
	}

	/// <summary>
	/// Advances stepCurrent and applies that step's visuals. The dark background is shown on every
	/// step until step 4 hides it.
	/// </summary>
	public void SetNextStep()
	{
		stepCurrent++;

		if( objectBlackPanel.activeSelf == false )
		{
			objectBlackPanel.SetActive( true );
		}

		// Step 4 ends the run: the tweens are zeroed and rewound, the highlights are hidden, and
		// the finish callback receives the second object given to SetData.
		if( stepCurrent == 4 )
		{
			//끝따잉
			stepCurrent = 0;
			
			objectBlackPanel.SetActive( false );
			
			tweenOrigin.from = Vector3.zero;
			tweenOrigin.to 	 = Vector3.zero;
			tweenOrigin.Reset();

			tweenTarget.from = Vector3.zero;
			tweenTarget.to = Vector3.zero;
			tweenTarget.Reset();
			
			alphaOrigin.Reset();
			alphaTarget.Reset();

			alphaOrigin.gameObject.SetActive(false);
			alphaTarget.gameObject.SetActive(false);

			if( objectFormationOrigin != null && objectFormationTarget != null )
			{
				tweenForOrigin.Reset();
				tweenForTarget.Reset();

				objectFormationOrigin.SendMessage("SetBlink", false, SendMessageOptions.DontRequireReceiver);
				objectFormationTarget.SendMessage("SetBlink", false, SendMessageOptions.DontRequireReceiver);
			}
			objectFormationOrigin = null;
			objectFormationTarget = null;

			OnActionFinish(objectTarget);

			bAnimation = false;
		}
		else if( stepCurrent == 2 )
		{
			alphaOrigin.gameObject.SetActive(false);
			alphaTarget.gameObject.SetActive(false);

			if( objectFormationOrigin != null && objectFormationTarget != null )
			{
				objectFormationOrigin.SendMessage("SetBlink", false, SendMessageOptions.DontRequireReceiver);
				objectFormationTarget.SendMessage("SetBlink", false, SendMessageOptions.DontRequireReceiver);
			}

			tweenOrigin.Play(true);
			tweenTarget.Play(true);

			if( tweenForOrigin != null && tweenForTarget != null )
			{
				tweenForOrigin.Play(true);
				tweenForTarget.Play(true);
			}
		}
		else if( stepCurrent == 1 )
		{
			alphaOrigin.gameObject.SetActive(true);
			alphaTarget.gameObject.SetActive(true);

			if( objectFormationOrigin != null && objectFormationTarget != null )
			{
				objectFormationOrigin.SendMessage("SetBlink", true, SendMessageOptions.DontRequireReceiver);
				objectFormationTarget.SendMessage("SetBlink", true, SendMessageOptions.DontRequireReceiver);
			}
		}
		else if( stepCurrent == 3 )
		{
			// Clearing the flags set by the step 2 tweens lets the 0.6-second countdown decide
			// when step 4 starts.
			bPosOriginComplete = false;
			bPosTargetComplete = false;
			
			alphaOrigin.gameObject.SetActive(true);
			alphaTarget.gameObject.SetActive(true);

			if( objectFormationOrigin != null && objectFormationTarget != null )
			{
				objectFormationOrigin.SendMessage("SetBlink", true, SendMessageOptions.DontRequireReceiver);
				objectFormationTarget.SendMessage("SetBlink", true, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
