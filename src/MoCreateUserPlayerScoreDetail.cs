/*
 * Shows one attribute score as a gauge that animates from 0 to the score, with two sliders placed
 * from the score. SetData resets the row and Update fills it frame by frame.
 */
using UnityEngine;

public class MoCreateUserPlayerScoreDetail : MonoBehaviour {
	
	[SerializeField]
	private UILabel labelName;
	
	[SerializeField]
	private UISprite spriteGauge;
	
	[SerializeField]
	private UISlider sliderYellow;
	
	[SerializeField]
	private UISlider sliderRed;
	
	[SerializeField]
	private UILabel labelScore;
	
	private int nScore = 0;
	private float fCurScore = 0f;
	private float divisor = 1;
	
	void Awake()
	{
		// The fill takes one second in the "CreateUser" scene and two elsewhere.
		divisor = Application.loadedLevelName == "CreateUser" ? 1f : 2f;
	}

	public void SetData( Constant.PVAIDX _idx, TFPlayer _player )
	{
		int[] _typeStrTextIdTable = new int[] {
			120027,
			120028,
			120029,
			120030,
			120031,
			120032,
			120034,
			120035,
			120036,
			120037,
			120038,
			120039,
			120041,
			120042,
			120043,
			120044,
			120045,
			120046
		};
		labelName.stringId = _typeStrTextIdTable[(int)_idx];
		nScore = _player.caVarAttr.GetScore(_idx);

		fCurScore = 0;
		spriteGauge.fillAmount = 0;
		// Both sliders shrink as the score rises. For a score of 40, yellow is 0.6 × 2/3 = 0.4 and
		// red is 0.2.
		sliderYellow.sliderValue = (100 - nScore) / 100f / 3 * 2;
		sliderRed.sliderValue = (100 - nScore) / 100f / 3;			
		labelScore.text = string.Empty;
	}
	
	void Update()
	{
		UpdateGauge();
	}		
	
	private void UpdateGauge()
	{
		if (fCurScore < nScore)
		{
			// Stops once the score is reached; the bar is full at 100.
			fCurScore += Time.deltaTime * nScore / divisor;
			fCurScore = Mathf.Clamp (fCurScore, 0, nScore);
			
			spriteGauge.fillAmount = fCurScore / 100f;
			labelScore.text = Util.GetScoreString((int)fCurScore, 1);
		}
	}
}
