/*
 * Builds a player-status tooltip as a vertical list of rows: normal, cup and champions cards,
 * injury, contract and an optional role penalty. SetTooltipStatus hides every row and lets each
 * TooltipStatusSetter turn itself on when its status applies. It then stacks the visible rows
 * downward 22 units apart and stretches the background to fit. TooltipPlayerInformation reuses
 * this through the virtual methods.
 */
using UnityEngine;
using Constant;

public class TooltipStatus : MonoBehaviour
{
    public UILabel labelTitle;
    public TooltipStatusSetter goNormal;
    public TooltipStatusSetter goCup;
    public TooltipStatusSetter goSuper;
    public TooltipStatusSetter goInjury;
    public TooltipStatusSetter goContract;
    public TooltipStatusSetter goRolePanelty;

    public UISprite spriteBackground;
    public TooltipCorrectionPos correctionPos;

    TooltipStatusSetter[] aTooltipStatusObj;
    public float fBaseSize;
    /// <summary>
    /// Negative, so each further visible row sits lower; its absolute value is the height added per
    /// row.
    /// </summary>
    float fHeightMargin = -22f;

    void Start()
    {
        ;
    }
    void Update()
    {
        ;
    }

    public virtual void SetTooltipData(string strTitle, PlayerInfo pInfo)
    {
        labelTitle.text = strTitle;
        SetTooltipStatus(pInfo);
    }

    /// <summary>
    /// Needs aTooltipStatusObj, which SetTooltipStatus builds on its first call.
    /// </summary>
    public virtual void SetInActiveObject()
    {
        for (int i = 0; i < aTooltipStatusObj.Length; i++)
        {
            aTooltipStatusObj[i].gameObject.SetActive(false);
        }
    }

    public virtual void SetStatusData(ref GameObject go, int nStringID, string spriteName, int nValue = 0)
    {
        UISprite spriteIcon = go.transform.FindChild("0_Sprite_Img").GetComponent<UISprite>();
        if (spriteIcon != null)
        {
            spriteIcon.spriteName = spriteName ;
            spriteIcon.MakePixelPerfect();
        }

        string sString = Singleton<StringTable>.UniqueInstance.GetString(nStringID);
        // Any nonzero nValue replaces the looked-up string with the fixed injury-days text.
        if (nValue != 0)
        {
            sString = "Minor Injury - " + nValue + "Day";
        }

        UILabel labelString = go.transform.FindChild("1_Label_Contents").GetComponent<UILabel>();
        if (labelString != null)
        {
            labelString.text = sString;
        }
    }

    public virtual void SetTooltipStatus(PlayerInfo pInfo)
    {
        if (pInfo == null)
        {
            Debug.LogWarning("Tooltip Status Data is NULL!");
            return;
        }

        // Built once; the role penalty row is included only if it was assigned at that first call.
        if (aTooltipStatusObj == null)
        {
            aTooltipStatusObj = goRolePanelty == null ? 
                            new TooltipStatusSetter[] {goNormal, goCup, goSuper, goInjury, goContract} :
                            new TooltipStatusSetter[] {goNormal, goCup, goSuper, goInjury, goContract, goRolePanelty};
        }

        SetInActiveObject();
        int nRemainDay = pInfo.GetRemainContractDay();
        goContract.SetStatusContract(nRemainDay);

        byte nNormalState = pInfo.GetCardState(LEAGUE_TYPE.LEAGUETYPE_NORMAL);
        byte nCupState = pInfo.GetCardState(LEAGUE_TYPE.LEAGUETYPE_CUP);
        byte nChampionsState = pInfo.GetCardState(LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS);
        goNormal.SetStatusCard(nNormalState, LEAGUE_TYPE.LEAGUETYPE_NORMAL);
        goCup.SetStatusCard(nCupState, LEAGUE_TYPE.LEAGUETYPE_CUP);
        goSuper.SetStatusCard(nChampionsState, LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS);

        goInjury.SetStatusInjury(pInfo.InjuryDays);

        if (goRolePanelty != null) {
            goRolePanelty.SetRolePanelty(pInfo.GetPreferPosition(), pInfo.GetTooltipPosition());
        }

        // 활성화 된 메뉴만 위치 재조정
        int nCount = 0;
        // Hidden rows take no space, so the visible ones close up.
        for (int i = 0; i < aTooltipStatusObj.Length; i++)
        {
            if (aTooltipStatusObj[i] == null)
                continue;

            if (aTooltipStatusObj[i].gameObject.activeSelf)
            {
                float fMove = nCount * fHeightMargin;
                aTooltipStatusObj[i].transform.localPosition = new Vector3(0.0f, fMove, 0.0f);
                nCount++;
            }
        }

        // With fBaseSize 40 and three visible rows, the rows sit at 0, -22 and -44 and the height
        // is 40 + 66 = 106. With no visible rows, the height equals fBaseSize and is trimmed by
        // 10, but the corrector still gets the untrimmed value.
        float fNext = fBaseSize + (nCount * -fHeightMargin);
        spriteBackground.transform.localScale = new Vector3(264, fNext, 1.0f);
        if (spriteBackground.transform.localScale.y == fBaseSize)
        {
            spriteBackground.transform.SetLocalScaleY(fBaseSize - 10.0f);
        }

        if (correctionPos)
        {
            correctionPos.SetRectTopLeft(264, fNext);
            correctionPos.CheckIntersectRect();
        }
    }

    public virtual void SetCorrectionPos(float fLeft, float fTop, float fRight, float fBottom)
    {
        if (correctionPos)
        {
            correctionPos.SetLimitValue(fLeft, fTop, fRight, fBottom);
        }
    }
}
