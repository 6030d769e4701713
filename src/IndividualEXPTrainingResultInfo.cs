/*
 * Animates one player's experience-training result across three score categories, indexed 0–2 as
 * Constant.ESCORE_CATEGORY. SetEXPTrainingResult gets the player's serial from the training logic
 * object. SetData then stores the new levels and experience from team data, with the previous
 * experience as the animation's start. Each frame, Update moves fOldExp up by 100 per second until
 * it reaches the new value, redrawing the level label, a red gauge for the animated value and a
 * yellow gauge for the target. OnEnable reads playerInfo for tooltips, so SetEXPTrainingResult
 * must have found the player before this object is enabled.
 */
using UnityEngine;

public class IndividualEXPTrainingResultInfo : MonoBehaviour
{
    [SerializeField]
    private UIRole role;
    [SerializeField]
    private UILabel labelName;
    [SerializeField]
    private IndividualEXPTrainingStatus status;

    [SerializeField]
    private UILabel[] label_level;
    [SerializeField]
    private UISprite[] sprite_gaugeRed;
    [SerializeField]
    private UISprite[] sprite_gaugeYellow;
    [SerializeField]
    private GameObject[] object_gauge;
    [SerializeField]
    private GameObject[] object_levelUp;

    private long nPlayerSrl;
    private PlayerInfo playerInfo;
    /// <summary>
    /// These are floats so that the small per-frame increments (deltaTime × 100) add up instead of
    /// being lost to integer truncation.
    /// </summary>
    private float[] fOldExp = new float[3];
    private int[] aNewLevel = new int[3];
    private int[] aNewExp   = new int[3];

	// Use this for initialization
	void Start () 
    {
	
	}

    void OnEnable()
    {
        labelName.SendMessage("SetTooltipData", playerInfo.GetFullName(), SendMessageOptions.DontRequireReceiver);

        // String ID 91000125 + i gives the tooltip title for category i, followed by that
        // category's current level.
        for (int i = 0; i < 3; ++i)
        {
            string TooltipColumnData = Singleton<StringTable>.UniqueInstance.GetString(91000125 + i) + playerInfo.Level[i];
            label_level[i].SendMessage("SetTooltipColumnData", TooltipColumnData , SendMessageOptions.DontRequireReceiver);
            label_level[i].SendMessage("SetTooltipData", playerInfo.GetExpToString((Constant.ESCORE_CATEGORY)i), SendMessageOptions.DontRequireReceiver);
        }
    }

	// Update is called once per frame
	void Update () 
    {
        for (int i = 0; i < 3; ++i)
        {
            // The value is truncated before the comparison. For example, going from 1200 to 1450
            // is 250 units at 100 per second, so the animation takes about 2.5 seconds before this
            // branch is reached.
            if ((int)fOldExp[i] >= aNewExp[i])
            {
                PlayerInfo info = Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl(nPlayerSrl);
                if (info != null)
                {
                    // Once the animation has caught up, the level-up marker replaces the gauge
                    // only if up-points remain, the category score sum is below 600, and
                    // IsScorePlusAble allows it. Otherwise the gauge stays.
                    if (info.UpPoint[i] > 0 && info.caVarAttr.GetCategoryScoreSum((Constant.ESCORE_CATEGORY)i) < 600)
                    {
                        bool bIsScorePlusAble = info.IsScorePlusAble((Constant.ESCORE_CATEGORY)i);
                        
                        object_levelUp[i].SetActive(bIsScorePlusAble);
                        object_gauge[i].SetActive(!bIsScorePlusAble);
                    }
                    else
                    {
                        object_levelUp[i].SetActive(false);
                        object_gauge[i].SetActive(true);
                    }
                }
            }
            else
            {
                object_levelUp[i].SetActive(false);
                object_gauge[i].SetActive(true);
                fOldExp[i] += Time.deltaTime * 100;
            }
            
            // The level is recomputed from the animated experience every frame, so the label
            // counts up through each intermediate level.
            int level = Singleton<TFPermanentData>.UniqueInstance.GetPlayerLevelbyExp((int)fOldExp[i], (Constant.ESCORE_CATEGORY)i);
            label_level[i].text = level.ToString();
            // GetExpPercent returns a percentage, which is divided by 100 to give a fill of 0–1.
            // While the animation is still on a lower level than the final one, the target lies
            // beyond this level, so the yellow bar is full.
            if (level == aNewLevel[i])
            {
                sprite_gaugeRed[i].fillAmount    = (float)PlayerInfo.GetExpPercent((Constant.ESCORE_CATEGORY)i, level, (int)fOldExp[i]) / 100f;
                sprite_gaugeYellow[i].fillAmount = (float)PlayerInfo.GetExpPercent((Constant.ESCORE_CATEGORY)i, level, aNewExp[i])    / 100f;
            }
            else
            {
                sprite_gaugeRed[i].fillAmount   = (float)PlayerInfo.GetExpPercent((Constant.ESCORE_CATEGORY)i, level, (int)fOldExp[i]) / 100f;
                sprite_gaugeYellow[i].fillAmount = 1f;
            }
        }
    }

    public void SetEXPTrainingResult()
    {
        IndividualEXPTrainingLogic expTrain = FindObjectOfType(typeof(IndividualEXPTrainingLogic)) as IndividualEXPTrainingLogic;
        // This local shadows the field. The field itself is assigned later, inside SetData.
        long nPlayerSrl = expTrain.GetEXPPlayerSrl();

        PlayerInfo pInfo = null;
        pInfo = Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl(nPlayerSrl);
        if (pInfo != null)
        {
            playerInfo = pInfo;
            role.Set(pInfo.Position);

            Util.ShortenLabelText(labelName, pInfo.caConstAttr.sLastName, "...");
 
            SetData(pInfo.nPlayerSrl, expTrain.GetPrevPlayerExp());
            status.SetStatus(pInfo);
        }
    }

    /// <summary>
    /// nPrevExp must hold at least three entries. If the player is not found, the arrays keep their
    /// old values but the serial is still stored.
    /// </summary>
    public void SetData(long _nPlayerSrl, int[] nPrevExp)
    {
        PlayerInfo pInfo = Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl(_nPlayerSrl);
        if (pInfo != null)
        {
            for (int i = 0; i < aNewLevel.Length; ++i)
            {
                aNewLevel[i] = pInfo.Level[i];
                aNewExp[i]   = pInfo.Exp[i];
                fOldExp[i]   = nPrevExp[i];
            }
        }
        nPlayerSrl = _nPlayerSrl;
    }

    void OnClickMarketButton()
    {
        PlayerInfo pInfo = Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl(nPlayerSrl);
        if (pInfo != null)
        {
            // The first list in m_MySellList is searched for this player. If it is found, the
            // trade scene opens on AUCTION/MYMARKET; otherwise it opens on TRADE/MYMARKET.
            if (Singleton<MarketManager>.UniqueInstance.m_MySellList[0].Find(item => item.m_nPlayerSrl == pInfo.nPlayerSrl) != null)
            {
                Singleton<MarketManager>.UniqueInstance.SetTradeSceneInfo(TradeUIController.E_TYPE.AUCTION, TradeUIController.E_SUBTYPE.MYMARKET, 0);
                UtilObject.UniqueInstance.CheckChangeInformation("Trade");
            }
            else
            {
                Singleton<MarketManager>.UniqueInstance.SetTradeSceneInfo(TradeUIController.E_TYPE.TRADE, TradeUIController.E_SUBTYPE.MYMARKET, 0);
                UtilObject.UniqueInstance.CheckChangeInformation("Trade");
            }
        }
    }
    
    public void OnOpenPlayerInfoPopup()
    {
        PlayerInfo pPlayerInfo = Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl(nPlayerSrl);
        if (pPlayerInfo == null) 
        { 
            return; 
        }

        // The popup is created first and then located with FindObjectOfType, because
        // CreatePlayerInfoPopup returns nothing here.
        Util.CreatePlayerInfoPopup();

        PlayerInformationController popupController = FindObjectOfType(typeof(PlayerInformationController)) as PlayerInformationController;
        if (popupController != null)
        {
            popupController.UpdateUI(pPlayerInfo, true, true, true, false);
            // objectFrom records this object as the popup's source.
            popupController.objectFrom = gameObject;
        }
    }
}
