/*
 * Fills a skill tooltip from the player's skill ID. The icon and name come from that ID's level
 * record, and the level comes from the ID modulo 100. The experience bar depends on whether a
 * record exists one ID higher. The fixed 245 by 128 size then goes to the position corrector.
 */
using UnityEngine;
using F1SimulationEngine;

public class TooltipSquadSkill : MonoBehaviour
{
    public UILabel labelTitle;
    public UILabel labelSkillName;
    public UISprite spriteSkillIcon;
    public UILabel labelSkillLevel;
    public UISprite spriteExpFore;
    public UILabel labelExp;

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

    public void SetTooltipData(string strTitle, PlayerInfo pInfo)
    {
        if (pInfo == null)
        {
            return;
        }

        labelTitle.text = strTitle;

        // skillInfo may be null for an unknown skill ID, like the next-level lookup below.
        TFSkillLevel skillInfo  = Singleton<TFPermanentData>.UniqueInstance.GetSkillLevelInfo(pInfo.nSkillID);

        if (skillInfo != null)
        {
            spriteSkillIcon.spriteName = skillInfo.sIconL;
            labelSkillName.text = skillInfo.sName;
        }

        // The skill ID 2305 shows level 5.
        int nLevel = (pInfo.nSkillID % 100);

        string sLevel = Singleton<StringTable>.UniqueInstance.GetString(91000063);
        labelSkillLevel.text = sLevel + nLevel;

        TFSkillLevel nextSkillInfo = Singleton<TFPermanentData>.UniqueInstance.GetSkillLevelInfo(pInfo.nSkillID + 1);
        // When the next record exists, the text shows current experience in yellow over the next
        // record's threshold in white, with N0 thousands grouping. Otherwise the bar is shown
        // full.
        if (nextSkillInfo != null)
        {
            int nPercent = pInfo.GetSkillExpPercent();
            spriteExpFore.fillAmount = nPercent / 100f;
            labelExp.text = "[ffff00]" + pInfo.nSkillExp.ToString("N0") + " [ffffff]/ " + nextSkillInfo.nExp.ToString("N0") +  " (" + nPercent + "%)";
        }
        else
        {
            TFSkillLevel curSkillInfo = Singleton<TFPermanentData>.UniqueInstance.GetSkillLevelInfo(pInfo.nSkillID);
            if(curSkillInfo != null)
            {
                // Without a next record, the current record's threshold appears on both sides of
                // the slash; when even that record is missing, only "100%" is shown.
                labelExp.text = "[ffff00]" + curSkillInfo.nExp.ToString("N0") + " [ffffff]/ " + curSkillInfo.nExp.ToString("N0") + " (100%)";
            }
            else
            {
                labelExp.text = "100%";
            }            
            spriteExpFore.fillAmount = 1.0f;
        }

        if (correctionPos)
        {
            correctionPos.SetRectTopLeft(245, 128);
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
