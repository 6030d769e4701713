/*
 * Folds and unfolds the calendar body above the schedule list. Each click passes the current
 * bVisible to OnOffCalender. Folding slides the body up and enlarges the list's scroll area and
 * clip; unfolding slides the body back and shrinks the area by fMarginPos. It then plays the
 * matching sound. If a date is selected in calendarManager, it re-runs that day button's click so
 * the list scrolls to the same date under the new layout. Day buttons read bVisible and fMarginPos
 * when they compute their scroll targets.
 */
using UnityEngine;

/// <summary>
/// 달력 보았다 안보였다 버튼 CalenderHideButton
/// </summary>
public class CalenderHideButton : MonoBehaviour
{
	public float 		fLocationY;
	public GameObject	calenderBody;
	public GameObject	goAlignCalender;
	public GameObject	goCalenderBottom;
	public GameObject	goPanelWeek;
	public GameObject	goScrollBar;
	public UIScrollBar	scrollUI;
	public UISprite		spriteBackScroll;
	public GameObject	goSlider;
	public UIF1Grid		gridSchedule;
	public UISprite		spriteButtonTriangle;
	public Schedule_UI_Calender	calendarManager;

	public float 		fMarginPos		= 0.0f;

	public bool			bVisible		= true;

	void Start()
	{
	
	}
	
	void Update()
	{
		
	}

	/// <summary>
	/// 클릭 이벤트
	/// </summary>
	void OnClick()
	{
		Debug.Log("HIDE BUTTON CLICK");
		// Passing true folds the calendar and passing false unfolds it. bVisible is flipped inside
		// OnOffCalender, so the sound check below sees the new state.
		OnOffCalender(bVisible);

		if(bVisible)
		{
			MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.UI_Unfold);
		}
		else
		{
			MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.UI_Fold);
		}
	}

	/// <summary>
	/// 보았다and 없어지는 함수
	/// </summary>
	/// <param name="bButton">If set to <c>true</c> b button.</param>
	public void OnOffCalender(bool bButton)
	{
		// 마진 포스를 이용해서 달력이 줄었을때 스크롤바의 간격을 일정한 간격 유지
		float fValue = fMarginPos/2;

		// Off
		if(bButton)
		{
			// The scroll value is saved before the bar and panel are resized. It is then written
			// back, nudged by 0.0001, and ForceUpdate redraws the bar at the same position.
			float fTempValue = scrollUI.scrollValue;
			
			goScrollBar.transform.localPosition = new Vector3(363, 150, 0);
			spriteBackScroll.transform.localScale = new Vector3(19, 424, 1);
			goSlider.transform.localPosition = new Vector3(-8, 22.0f, 0);
			UIPanel panelTemp = goSlider.GetComponent<UIPanel>();
			panelTemp.clipRange = new Vector4(0, -87, 719, 415);
			
			scrollUI.scrollValue = fTempValue + 0.0001f;
			scrollUI.ForceUpdate();
			spriteButtonTriangle.transform.localRotation = Quaternion.Euler(0, 0, 180.0f);
			// When folded, the body tweens to y 155 + fMarginPos over 0.2 s; when unfolded, it
			// tweens back to the origin.
			TweenPosition.Begin(calenderBody, 0.2f, new Vector3(0, 155 + fMarginPos, 0));
			gridSchedule.Reposition();
			
			panelTemp.alpha = 0.9f;
			panelTemp.alpha = 1.0f;
			
			bVisible = false;
		}
		// On 
		else
		{
			float fTempValue = scrollUI.scrollValue;
			
			// The unfolded layout subtracts fMarginPos from the bar's y, the background height and
			// the clip height, and half of it from the slider's y. For example, fMarginPos 20
			// gives bar y -24, height 250, slider y -150 and clip height 240.
			goScrollBar.transform.localPosition = new Vector3(363, -4 - fMarginPos, 0);
			spriteBackScroll.transform.localScale = new Vector3(19, 270 - fMarginPos, 1);
			goSlider.transform.localPosition = new Vector3(-8, -140 - fValue, 0);
			goSlider.GetComponent<UIPanel>().clipRange = new Vector4(0, 0, 719, 260 - fMarginPos);
			
			scrollUI.scrollValue = fTempValue + 0.0001f;
			scrollUI.ForceUpdate();
			
			goSlider.GetComponent<UIPanel>().alpha = 0.9f;
			goSlider.GetComponent<UIPanel>().alpha = 1.0f;
			
			gridSchedule.Reposition();
			spriteButtonTriangle.transform.localRotation = Quaternion.Euler(0, 0, 0.0f);
			TweenPosition.Begin(calenderBody, 0.2f, new Vector3(0, 0, 0));
			bVisible = true;
		}


		// 달력을 on off 한 이후 선택된 날짜에 대한 UI가 있었다면 UI가 일치하도록 변경.(Grid Reposition이 끝난 이후 버튼이 눌려야한다.)
		if(calendarManager != null && calendarManager.gameObject.activeSelf && calendarManager.iSelect != -1)
		{
			// This runs after gridSchedule.Reposition in both branches, so the day button's
			// OnClick reads the updated grid offsets. An iSelect of -1 means no day is selected.
			calendarManager.arrayCalButton[calendarManager.iSelect].OnClick();
		}
	}
}
