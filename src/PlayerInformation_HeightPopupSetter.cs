/*
 * Shows the player's height against the min/max player height from TFPermanentData, and positions
 * the gauge and slider from nHeightDispersionFomula (d). The gauge fill is (100 - d) / 100, so d =
 * 30 gives 0.7. The slider x is 170 for d from 0 to 9, 20 for d from 91 to 100, and 1.9 * (100 -
 * d) otherwise, so d = 50 gives 95. Values outside 0..100 fall into that last formula.
 */
using UnityEngine;

//UnityEngine.MonoBehaviour»ó¼Ó
public class PlayerInformation_HeightPopupSetter : MonoBehaviour
{
    //─────────────────────────────────────────────────
    //public Label
    public UILabel labelMinHeightOfPlayers;
    public UILabel labelMaxHeightOfPlayers;
    public UILabel labelHeight;
    public UISprite spritePercentGage;
    public GameObject objectSlider;
    void Start()
    { 
    }
     
    void Update()
    {
    }

    public void UpdateUI(PlayerInfo pInfo)
    {
        labelMinHeightOfPlayers.text = Singleton<TFPermanentData>.UniqueInstance.nMinPlayerHeight + string.Empty;
        labelMaxHeightOfPlayers.text = Singleton<TFPermanentData>.UniqueInstance.nMaxPlayerHeight + string.Empty;
        spritePercentGage.fillAmount = (100 - pInfo.caConstAttr.nHeightDispersionFomula) / 100f;

        labelHeight.text = pInfo.caConstAttr.nHeight+ "cm";

        Vector3 v3 = objectSlider.transform.localPosition;

        if (pInfo.caConstAttr.nHeightDispersionFomula >= 0 && pInfo.caConstAttr.nHeightDispersionFomula <= 9)
        {
            v3 = new Vector3(170, v3.y, v3.z);
        }
        else if (pInfo.caConstAttr.nHeightDispersionFomula >= 91 && pInfo.caConstAttr.nHeightDispersionFomula <= 100)
        {
            v3 = new Vector3(20, v3.y, v3.z);
        }
        else
        {
            float f = 1.9f * (100 - pInfo.caConstAttr.nHeightDispersionFomula);
            v3 = new Vector3(f, v3.y, v3.z);
        }

        objectSlider.transform.localPosition = v3;
    }
}
