/*
 * Shows a country's tooltip 0.6 seconds after hover, using the same arm-in-OnHover, show-in-Update
 * pattern as the city tooltip. The panel is found by name in Start. The tooltip's progress value
 * compares the country's first and last stages with the continent's recorded clear, using the
 * order indices in dictStageList. SetCountryInfo separately fills this marker's own name label and
 * flag from country data. That label's text is what the tooltip shows as the name.
 */
using UnityEngine;

public class TourCountryTooltip : MonoBehaviour
{
    #region Variable
    public TourCountryTooltipInfo   countryTooltip  = null;     // TourCountryTooltipInfo 클래스
    public TooltipCorrectionPos     correctPos      = null;     // TooltipCorrectionPos 클래스
    
    public UILabel                  labelCountryName= null;     // 국가명
    public FlagUi                   spriteFlag      = null;     // 국가기 이미지
    public int                      nID             = 0;        // TFTourCountry ID

    float                           fTooltipTime    = 0.0f;     // Tooltip이 On되기.
    #endregion

    #region MonoBehaviour

	void Start ()
    {
        countryTooltip = GameObject.Find("1_StageSelectCountry").transform.FindChild("Panel_Country_Tooltip").GetComponent<TourCountryTooltipInfo>();
        correctPos = countryTooltip.GetComponent<TooltipCorrectionPos>();
        correctPos.SetLimitValue(-380.0f, 287.5f, 380.0f, -238.5f);
	}

    void Awake()
    {
    }

	void Update ()
    {
        // Zero means no hover is pending.
        if (fTooltipTime == 0.0f)
        {
            return;
        }

        if (fTooltipTime > Time.time)
        {
            return;
        }

        if (countryTooltip.gameObject.activeSelf == true)
        {
            return;
        }

        // 폴더블 팝업 위치를 조절 한다.
        Vector3 vecPosition = transform.localPosition;
        vecPosition.x += 70.0f;
        vecPosition.z = -5.0f;
        countryTooltip.transform.localPosition = vecPosition;

        correctPos.SetRectCenter(159.0f, 182.0f);
        correctPos.CheckIntersectRect(0, 0.0f, 0.0f);
        
        // Only the country's nCountryID is read from this record.
        TFTourCountry tfCountry = Singleton<TFPermanentData>.UniqueInstance.GetTourCountry(nID);
        SetTooltipData(tfCountry);

        countryTooltip.gameObject.SetActive(true);
	}
    #endregion

    #region Function
    private void SetTooltipData(TFTourCountry tfCountry)
    {
        System.Collections.Generic.List<TFTourCity> cityList = Singleton<TFPermanentData>.UniqueInstance.GetTourCityList(nID);

        if (cityList == null)
        {
            Debug.LogError("TFTourCity List is Null");
            return;
        }
        
        // 시작부터 도시 이름 까지 Length
        TFTourStage tfStage = Singleton<TFPermanentData>.UniqueInstance.GetTourStage(cityList[cityList.Count - 1].nCityID);
        int nFirstStage = tfStage.nStageID - (cityList.Count-1);

        PVEInfo pveInfo = Singleton<UserManager>.UniqueInstance.PveInfo;
        int nClearTourMap = 0;
        // A continent with no recorded clear leaves nClearTourMap at 0.
        pveInfo.dictClearTourMap.TryGetValue(pveInfo.SelectedContientId, out nClearTourMap);

        int nNowIndexOrder = 0;
        int nCityIndexOrder = 0;
        int nClearStageIndexOrder = 0;

        // Ids missing from dictStageList leave their order index at 0.
        pveInfo.dictStageList.TryGetValue(nFirstStage, out nNowIndexOrder);
        pveInfo.dictStageList.TryGetValue(tfStage.nStageID, out nCityIndexOrder);
        pveInfo.dictStageList.TryGetValue(nClearTourMap, out nClearStageIndexOrder);

        // A country before the one being played is cleared; a record the stage list doesn't hold is
        // the id past the continent's last stage, so every country is. (Nothing cleared records the
        // first stage: the else branch gives its country 0%.)
        if (nCityIndexOrder < nClearStageIndexOrder || nClearStageIndexOrder == 0)
        {
            countryTooltip.SetCityProcessInfo(1.0f);
        }
        // Firth City 이동했을 때 모두 0% 으로 처리한다.
        else if (nNowIndexOrder > nClearStageIndexOrder)
        {
            countryTooltip.SetCityProcessInfo(0.0f);
        }
        else
        {
            // Computes cleared cities as a fraction. With 5 cities, city order 10 and clear order
            // 8, 5 - (10 - 8) = 3, and (3 - 1) / 5 gives 0.4, shown as 40%.
            int nClreaIndexABC = cityList.Count - (nCityIndexOrder - nClearStageIndexOrder);
            float fValue = (nClreaIndexABC - 1) / (float)(cityList.Count);
            countryTooltip.SetCityProcessInfo(fValue);
        }

        countryTooltip.SetCountryInfo(labelCountryName.text, tfCountry.nCountryID);
    }

    void OnHover(bool IsOver)
    {
        if (IsOver == true)
        {
            // A repeated hover-in while the timer is armed keeps the earlier show time.
            if (fTooltipTime != 0.0f)
            {
                return;
            }
            fTooltipTime = Time.time + 0.6f;
        }
        else
        {
            fTooltipTime = 0.0f;
            countryTooltip.gameObject.SetActive(false);
        }
    }

    public void SetCountryInfo(TFTourCountry tfCountry)
    {
        // 이미지
        labelCountryName.text = tfCountry.sCountryName;
        spriteFlag.id = tfCountry.nCountryID;
    }
    #endregion
}
