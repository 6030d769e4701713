/*
 * Extends the status tooltip with the player's stat total, stamina and condition. It finishes
 * through SetTooltipStatus, which builds the shared status rows and also sizes the background and
 * position rect.
 */
using UnityEngine;

public class TooltipPlayerInformation : TooltipStatus
{
    public UILabel labelPlayerScore;
    public UILabel labelStamina;
    public UILabel labelCondition;

    public UISprite spriteStaminaFore;
    public ConditionSetter spriteCondition;
    
    void Start ()
    {
	
	}

    void Update()
    {

    }

    public override void SetTooltipData(string strTitle, PlayerInfo pInfo)
    {
        if (pInfo == null)
        {
            Debug.LogWarning(" Tooltip PlayerInfomation is NULL!");
            return;
        }
        labelTitle.text = strTitle;

        labelPlayerScore.text = pInfo.caVarAttr.GetStatSum().ToString();

        // Stamina is truncated to a whole percent, so 73 shows "73%" and fills the bar to 0.73.
        int nStaminaValue = (int)(pInfo.nStamina / 100f * 100f);
        labelStamina.text = nStaminaValue + "%";
        spriteStaminaFore.fillAmount = nStaminaValue / 100f;

        int nStringID = 0;
        // Condition bands are 80 and up, 60–79, 40–59, 20–39 and below 20, and each band picks one
        // string; 65 selects 91008001.
        if (pInfo.bCondition >= 80)
        {
            nStringID = 91008000;
        }
        else if (pInfo.bCondition >= 60)
        {
            nStringID = 91008001;
        }
        else if (pInfo.bCondition >= 40)
        {
            nStringID = 91008002;
        }
        else if (pInfo.bCondition >= 20)
        {
            nStringID = 91008003;
        }       
        else
        {
            nStringID = 91008004;
        }

        if(nStringID != 0)
        {
            labelCondition.stringId = nStringID;
        }
        spriteCondition.SetSpriteImg(pInfo.bCondition);
        SetTooltipStatus(pInfo);
    }
}
