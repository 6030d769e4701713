/*
 * Opens and collapses a calendar panel by running a MoTweenCallback. Clicks and mostly vertical
 * drags call OnOffCalender, which starts a 0.2-second tween in the chosen direction. On each tween
 * frame the schedule list is cut down and the calendar day manager slid up by complementary shares
 * of calendarHeight. IsCalendarOn holds the target state and is set before the tween starts, so
 * anything reading it during the animation already sees the new state. Refresh applies the current
 * state again at once, with zero duration.
 */
using UnityEngine;

[RequireComponent(typeof(MoTweenCallback))]
public class MoCalenderHideButton : MonoBehaviour {
	public MoPvPCreateSchedule schedule = null;
	public MoCalenderDayMgr    calendarManager = null;
	[SerializeField] Transform buttonXform;
    [SerializeField] MoTweenCallback tweener;
	public float calendarHeight = 280.0f;
	
	bool IsCalendarOn = true;
	void Awake() {
		// The tween's update callback is what moves both panels; without it the tween would
		// animate nothing.
		tweener.OnUpdateCallback = OnTweenUpdate;
	}
	void Start() {
		//Cutdown 상태로 시작.
		schedule.CutDown(calendarHeight);
	}
	void Update() {		
	}
	void OnClick(){
		// Passing the current state toggles it, since OnOffCalender closes when given true; by the
		// next line IsCalendarOn already holds the new state, so an opened calendar plays Unfold.
		OnOffCalender(IsCalendarOn);
		if(IsCalendarOn){
			MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.UI_Unfold, false);
		}else{
			MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.UI_Fold, false);
		}
	}
	void OnDrag(Vector2 delta){
		// Only drags whose vertical part exceeds twice the horizontal part count: delta (3, 7)
		// qualifies because 6 < 7, (4, 7) does not; a downward drag opens a closed calendar and an
		// upward drag closes an open one.
		if (Mathf.Abs (delta.x)*2.0f < Mathf.Abs (delta.y)) {
			if(delta.y < 0.0f && IsCalendarOn == false){
				OnOffCalender(IsCalendarOn);
			}else if(delta.y > 0.0f && IsCalendarOn == true){
				OnOffCalender(IsCalendarOn);
			}
		}
	}
	public void OnOffCalender(bool bButton){
		if(bButton){
			BeginOffCalender(0.2f);
		} else{
			BeginOnCalender(0.2f);
		}
		// Runs after the Begin call has updated IsCalendarOn, so the day manager receives the new
		// state.
		calendarManager.UpdateSelectedDayButton(IsCalendarOn);
	}
                                             
	void OnTweenUpdate(float factor, bool isFinished)
	{
		XformExtension.SetLocalPositionY(transform, -calendarHeight);

		// Factor 1 is the open end (BeginOnCalender plays forward and samples 1.0): with
		// calendarHeight 280, factor 0.25 cuts the schedule down by 70 and slides the calendar up
		// by 210.
		schedule.CutDown(factor*calendarHeight);
		calendarManager.SlideUp((1.0f-factor)*calendarHeight);
        if (isFinished == true)
        {
            // When the tween ends, an open calendar (factor above 0.5) leaves the button at 0
            // degrees and a closed one rotates it 180.
            float angle = (factor > 0.5f) ? 0.0f : 180.0f;
            buttonXform.localEulerAngles = new Vector3(0.0f, 0.0f, angle);
        }
	}

	public void BeginOffCalender(float _animationTime) 
	{
		IsCalendarOn = false;
		
		// Zero or negative durations jump straight to the end state with Sample and disable the
		// tweener instead of animating.
		if(_animationTime <= float.Epsilon)
		{
			tweener.Sample(0.0f, true);
			tweener.enabled = false;
		}
		else
		{
			tweener.duration = _animationTime;
			tweener.Play(false);
			tweener.Reset();
		}
	}

	public void BeginOnCalender(float _animationTime) 
	{
		IsCalendarOn = true;
		
		if(_animationTime <= float.Epsilon)
		{
			tweener.Sample(1.0f, true);
			tweener.enabled = false;
		}
		else
		{
			tweener.duration = _animationTime;
			tweener.Play(true);
			tweener.Reset();
		}
	}

    public void Refresh()
    {
        if (IsCalendarOn)
            BeginOnCalender(0.0f);
        else
            BeginOffCalender(0.0f);
    }

	[ContextMenu("데이터를 모읊.")]
	void CollectDataOnEditor()
	{
		// Editor helper: the schedule is found among the children of the calendar manager's
		// parent, and the button transform is the target of a child UIImageButton.
		calendarManager = NGUITools.FindInParents<MoCalenderDayMgr>(gameObject);
		Transform calParent = calendarManager.transform.parent;
		schedule = calParent.GetComponentInChildren<MoPvPCreateSchedule>();
        buttonXform = GetComponentInChildren<UIImageButton>().target.transform;
	}
	[ContextMenu("캘린더 닫기")]
	void OffCalenderOnEditor()
	{
		BeginOffCalender(0.0f);
	}
	
	[ContextMenu("캘린더 열기")]
	void OnCalenderOnEditor()
	{
		BeginOnCalender(0.0f);
	}
}
