using UnityEngine;

/// <summary>
/// Country tooltip panel: flag, name, totals and city progress.
/// </summary>
public class TourCountryTooltipInfo : MonoBehaviour
{
    #region Variable
    public FlagUi   spriteFlag          = null;     // 국가기 이미지
    public UILabel  labelCountry        = null;     // 국가명
    public UILabel  labelPoint          = null;     // 누적 포인트
    public UILabel  labelCash           = null;     // 누적 캐쉬
    public UILabel  labelEXP            = null;     // 누적 경험치
    public UILabel  labelPercent        = null;     // 도시 진행 퍼센트 값
    public UISlider sliderProgress      = null;     // 도시 진행 Slider 값
    #endregion

    #region MonoBehaviour

	void Start ()
    {
	}

	void Update ()
    {
	}
    #endregion

    #region Function
    /// <summary>
    /// | 국가 정보세팅
    /// </summary>
    public void SetCountryInfo(string strCountry, int nFlagID)
    {
        spriteFlag.id = nFlagID;
        labelCountry.text = strCountry;
    }

    /// <summary>
    /// | 보상 정보 세팅
    /// </summary>
    public void SetRewardInfo(long iPoint, long iCash, long iEXP)
    {
        labelPoint.text = iPoint.ToString("N0");
        labelCash.text = iCash.ToString("N0");
        labelEXP.text = iEXP.ToString("N0");
    }

    /// <summary>
    /// | 도시 진행 정보 세팅
    /// </summary>
    public void SetCityProcessInfo(float fValue)
    {
        // Percent
        float nValue = fValue * 100;
        // Zero takes its own branch because the "#.#" format would print an empty string for 0.
        if (nValue <= 0.0f)
        {
            labelPercent.text = "0%";
        }
        else
        {
            // "#.#" drops trailing zeros, so 0.4 shows "40%" and 0.125 shows "12.5%".
            labelPercent.text = nValue.ToString("#.#") + "%";
        }

        // Percent Slider Value
        sliderProgress.sliderValue  = fValue;
        // Forces the slider to redraw now instead of on its next update.
        sliderProgress.ForceUpdate();
    }
    #endregion
}
