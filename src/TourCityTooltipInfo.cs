/*
 * Fills the shared city tooltip panel; TourCityTooltip calls SetCityInfo, then SetRewardInfo, then
 * SetFormationInfo. SetCityInfo writes the name, team score and energy cost. It picks the gauge
 * sprite group from the selected continent, falling back to the _nContinent argument, and sets the
 * gauge fill from the stage difficulty. SetRewardInfo shows one currency amount, the EXP, and
 * either an item or the no-item sprite. SetFormationInfo places up to 11 coloured markers on a
 * small pitch, using a shared position table scaled by 0.7.
 */
using UnityEngine;

public class TourCityTooltipInfo : MonoBehaviour
{
    #region Variable
    public UILabel      labelCityName   = null;     // 폴더블 상단 시 이름
    public UILabel      labelTS         = null;     // 폴더블 TS
    public UILabel      labelEnergyCost = null;     // 폴더블 소모되는 에너지
    public UISprite     spriteGuage     = null;     // 폴더블 TS 바
    public UITexture    textureEmblem   = null;     // 폴더블 엠블렘
    public UILabel      labelPoint      = null;     // 폴더블 포인트
    public UILabel      labelEXP        = null;     // 폴더블 경험치
    public UILabel      labelCoupon     = null;     // 폴더블 쿠폰
    public UILabel      labelFormation  = null;     // 폴더블 포메이션 이름

    public UISprite     spriteItem      = null;     // 아이템 세이트
    public UISprite     spriteNoItem    = null;     // 아이템 없음 세이트
    public UISprite     spriteMoneyType = null;     // 포인트,캐쉬

    public UISprite     Formation1      = null;
    public UISprite     Formation2      = null;
    public UISprite     Formation3      = null;
    public UISprite     Formation4      = null;
    public UISprite     Formation5      = null;
    public UISprite     Formation6      = null;
    public UISprite     Formation7      = null;
    public UISprite     Formation8      = null;
    public UISprite     Formation9      = null;
    public UISprite     Formation10     = null;
    public UISprite     Formation11     = null;

    /// <summary>
    /// Built on the first SetFormationInfo call from Formation1 to Formation11; this order is the
    /// order in which markers are filled.
    /// </summary>
    UISprite[]          FormationObject = null;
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
    /// _nContinent is read only when the selected continent id matches no gauge group.
    /// </summary>
    public void SetCityInfo(string strCityName, int iTeamScore, int iEnergyCost, byte _nDifficult, int _nEmblemID, int _nContinent = 0)
    {
        // 도시 이름
        labelCityName.text = strCityName;
        // 도시 팀 스코어
        labelTS.text = iTeamScore.ToString("N0");
        // 에너지 소모
        labelEnergyCost.text = iEnergyCost.ToString();

        // 난이도
        Constant.PVE_GAUGECOLOR pveGauge = (Constant.PVE_GAUGECOLOR)Singleton<UserManager>.UniqueInstance.PveInfo.SelectedContientId;
        string strGroupName = null;
        // The gauge sprite group follows the continent the player has selected, not the stage
        // being shown.
        switch (pveGauge)
        {
        case Constant.PVE_GAUGECOLOR.ASIA1_LEVEL1: 
            strGroupName = "difficulty1";
            break;
        case Constant.PVE_GAUGECOLOR.ASIA2_LEVEL2: 
            strGroupName = "difficulty2";
            break;
        case Constant.PVE_GAUGECOLOR.AFRICA_LEVEL3: 
            strGroupName = "difficulty3";
            break;
        case Constant.PVE_GAUGECOLOR.AMERICA1_LEVEL4: 
            strGroupName = "difficulty4";
            break;
        case Constant.PVE_GAUGECOLOR.AMERICA2_LEVEL5: 
            strGroupName = "difficulty5";
            break;
        case Constant.PVE_GAUGECOLOR.EUROPE1_LEVEL6: 
            strGroupName = "difficulty6";
            break;
        case Constant.PVE_GAUGECOLOR.EUROPE2_LEVEL7: 
            strGroupName = "difficulty7";
            break;
        }
        float fFillAmount = 0.0f;
        // Difficulty maps to fill as follows: 5 gives 1.0, 4 gives 0.8, 3 gives 0.6 and 2 gives
        // 0.4. Any other value, including 0 or 6, gives 0.2.
        if (_nDifficult == 5)           // High
            fFillAmount = 1.0f;
        else if (_nDifficult == 4)      // mid high
            fFillAmount = 0.8f;
        else if (_nDifficult == 3)      // mid
            fFillAmount = 0.6f;
        else if (_nDifficult == 2)      // mid low
            fFillAmount = 0.4f;
        else                            // low
            fFillAmount = 0.2f;

        if (strGroupName == null)
        {
            switch ((Constant.PVE_GAUGECOLOR)_nContinent)
            {
            case Constant.PVE_GAUGECOLOR.ASIA1_LEVEL1: 
                strGroupName = "difficulty1";
                break;
            case Constant.PVE_GAUGECOLOR.ASIA2_LEVEL2: 
                strGroupName = "difficulty2";
                break;
            case Constant.PVE_GAUGECOLOR.AFRICA_LEVEL3: 
                strGroupName = "difficulty3";
                break;
            case Constant.PVE_GAUGECOLOR.AMERICA1_LEVEL4: 
                strGroupName = "difficulty4";
                break;
            case Constant.PVE_GAUGECOLOR.AMERICA2_LEVEL5: 
                strGroupName = "difficulty5";
                break;
            case Constant.PVE_GAUGECOLOR.EUROPE1_LEVEL6: 
                strGroupName = "difficulty6";
                break;
            case Constant.PVE_GAUGECOLOR.EUROPE2_LEVEL7: 
                strGroupName = "difficulty7";
                break;
            }
        }
        // When neither id matched a group, the sprite name is set to null.
        spriteGuage.spriteName = strGroupName;
        spriteGuage.fillAmount = fFillAmount;

        // 엠블렘
        SmallEmblemUi.Build(textureEmblem, _nEmblemID, null);
    }

    /// <summary>
    /// Point and cash share one label. A nonzero iPoint is shown with the point icon; otherwise
    /// iCash is shown with the cash icon. So (0, 300, ...) shows 300, and (0, 0, ...) shows 0 with
    /// the cash icon.
    /// </summary>
    public void SetRewardInfo(int iPoint, int iCash, long iEXP, int iItemID, int nQuantity)
    {
        // Both item sprites are hidden first, and each branch below then shows exactly one of
        // them.
        spriteItem.gameObject.SetActive(false);
        spriteNoItem.gameObject.SetActive(false);

        // Point
        if (iPoint != 0)
        {
            labelPoint.text = iPoint.ToString("N0");
            spriteMoneyType.spriteName = "my menu_p";
        }
        else
        {
            labelPoint.text = iCash.ToString("N0");
            spriteMoneyType.spriteName = "my menu_c";
        }
        
        // EXP
        labelEXP.text = iEXP.ToString("N0");

        // Item
        if (iItemID != 0)
        {
            // An item id the shop does not know is displayed the same way as no item.
            ItemInfo itemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(iItemID);
            if (itemInfo != null)
            {
                spriteItem.spriteName = itemInfo.sIconFileName;
                spriteItem.gameObject.SetActive(true);

                string strItemName = Singleton<StringTable>.UniqueInstance.GetString(itemInfo.nNameStringId);

                string strQuantity = null;
                // A quantity of 0 or 1 shows only the name; a quantity of 3 shows the name
                // followed by x3.
                if (nQuantity <= 1)
                {
                    strQuantity = string.Empty;
                }
                else
                {
                    strQuantity = " x" + nQuantity.ToString();
                }

                labelCoupon.text = strItemName + strQuantity;
            }
            else
            {
                labelCoupon.text = "No Item";
                spriteNoItem.gameObject.SetActive(true);
            }
        }
        else
        {
            labelCoupon.text = "No Item";
            spriteNoItem.gameObject.SetActive(true);
        }
    }

    public void SetFormationInfo(int iFormationID)
    {
        TFFormation tfFormation = Singleton<TFPermanentData>.UniqueInstance.GetFormationInfo(iFormationID);
        if (FormationObject == null)
        {
            FormationObject = new UISprite[]
            {
                Formation1, Formation2, Formation3, Formation4, Formation5, 
                Formation6, Formation7, Formation8, Formation9, Formation10,
                Formation11
            };
        }
        
        labelFormation.text = tfFormation.strName;

        int nImageIndex = 0;
        // Walks the 24 position slots in Position order, placing a marker for each enabled slot
        // until 11 are placed. Markers beyond the enabled slots are not touched.
        for (int i = 0; i < 24; ++i)
        {
            if (nImageIndex >= 11)
            {
                return;
            }

            if (tfFormation.baEnablePosition[i] == 0)
            {
                continue;
            }
            string strFileName = null;
            // Colour by line: green for back-line slots and RES, red for LS, ST and RS, yellow for
            // GK, and blue for midfield slots and any other value.
            switch ((Position)i)
            {
            case Position.LB:
            case Position.LCB:
            case Position.CB:
            case Position.RCB:
            case Position.RB:
            case Position.RES:
                strFileName = "Tool tip_green";
                break;
            case Position.LDM:
            case Position.LCDM:
            case Position.CDM:
            case Position.RCDM:
            case Position.RDM:
            case Position.LM:
            case Position.LCM:
            case Position.CM:
            case Position.RCM:
            case Position.RM:
            case Position.LAM:
            case Position.LCAM:
            case Position.CAM:
            case Position.RCAM:
            case Position.RAM:
                strFileName = "Tool tip_blue";
                break;
            case Position.LS:
            case Position.ST:
            case Position.RS:
                strFileName = "Tool tip_red";
                break;
            case Position.GK:
                strFileName = "Tool tip_yellow";
                break;
            default:
                strFileName = "Tool tip_blue";
                break;
            }

            FieldPositionData fieldData;
            // A slot missing from the position table stops the loop; markers placed so far are
            // kept.
            bool bResult = PlayerFieldPosition.dictFormationTapPosition.TryGetValue((Position)i, out fieldData);
            if (bResult == false)
            {
                Debug.Log(string.Format("PlayerFieldPosition.UniqueInstance.dictFieldPosition.TryGetValue,{0}", (Position)i));
                return;
            }


            // Field coordinates are scaled by 0.7 in x and y to fit the tooltip, e.g. (100, -50)
            // becomes (70, -35); z is kept.
            FormationObject[nImageIndex].gameObject.transform.localPosition = new Vector3(fieldData.PositionVec.x * 0.7f, fieldData.PositionVec.y * 0.7f, fieldData.PositionVec.z);
            FormationObject[nImageIndex].spriteName = strFileName;
            // Every marker gets the same fixed scale, whatever its colour.
            FormationObject[nImageIndex].gameObject.transform.localScale = new Vector3(11.2f, 13.3f, 1.0f);
            ++nImageIndex;
        }
    }
    #endregion
}
