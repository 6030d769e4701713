/*
 * Drives the gauge stage of the training result popup. fGaugeValue is set from outside and copied
 * to the slider every frame, and a glow panel's alpha follows the slider. The parameterless
 * methods turn on the particle, switch the ball animation prefix, and use SendMessage to tell the
 * parent popup to show the result or hide the gauge.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 훈련 결과 팝업(미터기) TrainingResultPopup_Gauge
/// </summary>
public class TrainingResultPopup_Gauge : MonoBehaviour
{
	[SerializeField]
	private UISlider slider = null;
	[SerializeField]
	private UISpriteAnimation ballSpriteAnimation = null;
	[SerializeField]
	private UIPanel panelGagueLight = null;

	[HideInInspector]
	public float fGaugeValue = 0.0f;

	[SerializeField]
	private GameObject particle = null;

	void Start()
	{
		particle.SetActive(false);
		slider.sliderValue = 0.0f;
	}

	void Update()
	{
		slider.sliderValue = fGaugeValue;		
		// The glow peaks at the middle of the gauge and is zero at both ends. For example, 0.25
		// gives 2.5, 0.5 gives 5 and 0.9 gives 1.
		panelGagueLight.alpha = ((0.5f - Mathf.Abs(0.5f - slider.sliderValue)) * 10.0f);
	}

	/// <summary>
	/// 파티클 재생
	/// </summary>
	private void StartParticleEffect()
	{
		particle.SetActive(true);
	}

	/// <summary>
	/// 결과창 열기
	/// </summary>
	private void StartResultPopup()
	{
		((GameObject)transform.parent.gameObject).SendMessage("StartResultPopup");
	}

	/// <summary>
	/// 미터기 애니메이션 종료
	/// </summary>
	private void EndAnimation()
	{
		// The coroutine is started by its name string, so renaming _EndAnimation breaks this call.
		// Waiting for the end of the frame delays EndGague, which deactivates this object, until
		// the current frame's work is done.
		StartCoroutine("_EndAnimation");
	}

	private IEnumerator _EndAnimation()
	{
		yield return new WaitForEndOfFrame();
		((GameObject)transform.parent.gameObject).SendMessage("EndGague");
	}

	private void ChangeSpriteAnimationPrefix()
	{
		ballSpriteAnimation.namePrefix = "m_1";
	}
}
