using UnityEngine;

public class RewardProgressBar : MonoBehaviour
{
	public UISlider slider;	// 슬라이더가 비율에 맞게 진행된다.
	public UISprite spriteFore2;	// 목표지점은 초록색으로 보여준다.
	public UILabel labelPercent; //실제 남은 값이 남아있는 영역을 퍼센트로 표시한다.
	public GameObject goIncreaseValue;	// 실제 남은 값이 남아있는 영역
	public GameObject goManagerExpEvent;	//이벤트 이팩트 오브젝트 입니다.

	// Use this for initialization
	public void InitProgressBar (uint nManagerLevel, ulong nManagerExp, ulong nEventExp, uint nPrevManagerLevel, ulong nPrevManagerExp) 
	{
		// Event experience is added to normal gain; for example 120 + 30 gives 150.
		ulong	nGetExp = nManagerExp + nEventExp;

		if( nEventExp != 0 && goManagerExpEvent != null )
		{
			goManagerExpEvent.SetActive(true);
		}

		// 이전 매니저레벨과 같은 매니저레벨이면, 이전 값에서부터 시작해서 증가 시킨다.
		if( nPrevManagerLevel == nManagerLevel )
		{
			// After a level-up the bar starts from empty.
			this.slider.sliderValue = UserInfo.GetManagerExpPercentSlideValue( (int)nPrevManagerLevel, (int)nPrevManagerExp );
		}
		else
		{
			// 아닐경우 
			this.slider.sliderValue = 0.0f;
		}

		// 컨텐츠에 따른 진행될 값을 먼저 sprite2에서 넣고
		spriteFore2.fillAmount = UserInfo.GetManagerExpPercentSlideValue( (int)nManagerLevel, (int)nPrevManagerExp + (int)nGetExp );

		// 라벨은 진행될 값을 %로 남긴다.
		float fPercent = spriteFore2.fillAmount*100;
		labelPercent.text = fPercent.ToString("0.#") + "%" ; 

		// positionX 비율 100/100
		goIncreaseValue.transform.localPosition = new Vector3 ( spriteFore2.fillAmount * 80.0f, -4.0f, 0.0f );	
	}
}
