/*
 * Shows one individual score with its name, a gauge and a counter that count up over about 2
 * seconds. SetData also sets two static sliders from the score's distance to 100.
 */
using UnityEngine;

public class PlayerScoreUIDetail : MonoBehaviour
{
    [SerializeField] private UILabel labelName;
    [SerializeField] private UISprite spriteGauge;
    [SerializeField] private UISlider sliderYellow;
    [SerializeField] private UISlider sliderRed;
    [SerializeField] private UILabel labelScore;

    int nScore;
    float fCurScore;

    public void SetData(Constant.PVAIDX _idx, TFPlayer _player)
    {
		int[] nameStringIds = {70000023, 70000024, 70000025, 70000026, 70000027, 70000028, 
		           70000033, 70000034, 70000035, 70000036, 70000037, 70000038,
		           70000043, 70000044, 70000045, 70000046, 70000047, 70000048};
        labelName.stringId = nameStringIds[(int)_idx];
        nScore = _player.caVarAttr.GetScore(_idx);
        fCurScore = 0f;
        spriteGauge.fillAmount = 0f;
        // The yellow slider covers two thirds of the score's shortfall from 100, and the red
        // slider covers one third. For a score of 70, yellow is 0.2 and red is 0.1.
        sliderYellow.sliderValue = (100f - nScore) / 100f / 3f * 2f;
        sliderRed.sliderValue = (100f - nScore) / 100f / 3f;

        labelScore.text = string.Empty;
    }

    void Update()
    {
        UpdateGauge();
    }

    void UpdateGauge()
    {
        if (fCurScore < nScore)
        {
			// Rises by half the score per second, reaching it in about 2 seconds. A score of 0 or
			// less never updates.
			fCurScore += Time.deltaTime / 2 * nScore;
            fCurScore = Mathf.Clamp(fCurScore, 0f, nScore);
            // The gauge is full at a score of 100.
            spriteGauge.fillAmount = fCurScore / 100f;
			labelScore.text = Util.GetScoreString((int)fCurScore, 1);
        }
    }
}
