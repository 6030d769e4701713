/*
 * Fills a nationality tooltip with a title, a flag chosen by country ID and the country name from
 * permanent data. It then hands a fixed 177 by 126 size to the position corrector.
 */
using UnityEngine;

public class TooltipNational : MonoBehaviour
{
    public UILabel labelTitle;
    public FlagUi textureNational;
    public UILabel labelNational;

    public TooltipCorrectionPos correctionPos;

	// Use this for initialization
	void Start ()
    {
        ;
    }
    // Update is called once per frame
    void Update()
    {
        ;
    }

    public  void SetTooltipData(string strTitle, int nNational)
    {
        // Title, flag and name are all skipped unless both the flag and the country label are
        // assigned.
        if (textureNational != null && labelNational != null)
        {
            labelTitle.text = strTitle;

            textureNational.id = nNational;

            TFCountry country = Singleton<TFPermanentData>.UniqueInstance.GetCountry(nNational);
            labelNational.text = country.sCountryName;
        }

        if (correctionPos)
        {
            correctionPos.SetRectTopLeft(177, 126);
            correctionPos.CheckIntersectRect();
        }
    }

    public void SetCorrectionPos(float fLeft, float fTop, float fRight, float fBottom)
    {
        if (correctionPos)
        {
            correctionPos.SetLimitValue(fLeft, fTop, fRight, fBottom);
        }
    }
}
