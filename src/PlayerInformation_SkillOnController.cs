/*
 * Shows the player's equipped skill. UpdateUI looks up the current level row by nSkillID, shows
 * nSkillID % 100 as the level, builds the icon, and sets the name and description string ids.
 * Progress toward the next level comes from the rows for nSkillID and nSkillID + 1. When there is
 * no next row, the gauge is fixed at 99%. The specific-position marker is shown according to the
 * skill's position flags and the player's first preferred position.
 */
using UnityEngine;

using F1SimulationEngine;

public class PlayerInformation_SkillOnController : MonoBehaviour
{
    public PlayerInfo pInfo;
    public UILabel labelSkillLevel;
    public UISprite spriteSkillExpPercentGage;
    public UILabel labelSkillExpPercent;
    public UISprite spriteSkillIcon;
    public UILabel labelSkillName;
    public GameObject objectSpecificPosition;
    public UILabel labelSkillExplane;

    [SerializeField]
    private UITexture texMobileSkill = null;

    /// <summary>
    /// Full-width x scale of the gauge; the gauge scale is fMoExp times the integer percent divided
    /// by 100.
    /// </summary>
    private float fMoExp = 780f;

    void Start()
    { 
    }
    void Update()
    {
    }

    public void UpdateUI(PlayerInfo playerInfo)
    {
        pInfo = playerInfo;
        TFSkillLevel pTFSkillLevel = Singleton<TFPermanentData>.UniqueInstance.GetSkillLevelInfo(pInfo.nSkillID);
        //자신의 레벨보이기
        labelSkillLevel.text = (pInfo.nSkillID % 100) + string.Empty;

        // Update Mobile Skill Icon
        texMobileSkill.gameObject.SetActive(false);
        MoLargeSkillUi.Build(texMobileSkill, pTFSkillLevel.nSkillID, null);

        labelSkillName.stringId = pTFSkillLevel.nNameStringID;
        labelSkillExplane.stringId = pTFSkillLevel.sSkillExplaneStringID;

        // The next level is the next skill id; a null lookup is treated as the top level.
        TFSkillLevel pTFSKillNextLevel = Singleton<TFPermanentData>.UniqueInstance.GetSkillLevelInfo(pInfo.nSkillID + 1);

        if (pTFSKillNextLevel != null)
        {
            // CSV의 exp는 다음 레벨로 올라가기 위해 누적되어야 하는 exp를 의미함. (누적값이 아님)
            // 따라서, 총경험치 - 이전 레벨에서 필요했던 경험치 / 다음 레벨에서 필요한 경험치로 구해야 KR과 동일하게 판단 가능.
            float fCurrent_exp = (float)pInfo.nSkillExp - (float)pTFSkillLevel.nExp;
            // Example: skill exp 150, current row nExp 100, next row nExp 300 gives (150 - 100) /
            // (300 - 100) * 100 = 25%. The int cast truncates, so 25.9 becomes 25.
            int nPercent = (int)(fCurrent_exp / ((float)pTFSKillNextLevel.nExp - (float)pTFSkillLevel.nExp) * 100); //몇 %인지 계산
            labelSkillExpPercent.text = nPercent + "%";

            if (spriteSkillExpPercentGage != null)
            {
                Vector3 v3 = spriteSkillExpPercentGage.transform.localScale;

                // Uses the truncated integer percent, so the gauge moves in steps of 1%.
                float f = (float)nPercent / 100;

                spriteSkillExpPercentGage.transform.localScale = new Vector3(fMoExp * f, v3.y, v3.z);
            }
        }
        else
        {
            //Lv10은 99%
            if (spriteSkillExpPercentGage != null)
            {
                Vector3 v3 = spriteSkillExpPercentGage.transform.localScale;
                spriteSkillExpPercentGage.transform.localScale = new Vector3(fMoExp * 0.99f, v3.y, v3.z);
            }
            labelSkillExpPercent.text = "99%";

        }

        {//능력치 포지션 표기

            // The all-positions flag wins. Otherwise nPreferPosition1 picks a flag: 0 uses the Gk
            // flag, 1 to 5 the Def flag, 6 to 20 the Mid flag, and 21 to 23 the St flag. Any other
            // value leaves the marker as it was.
            if (pTFSkillLevel.bAllSpecificPosition == true)
            {
                objectSpecificPosition.SetActive(true);
            }
            else if (pInfo.caConstAttr.nPreferPosition1 >= 1 && pInfo.caConstAttr.nPreferPosition1 <= 5)
            {
                if (pTFSkillLevel.bDefSpecificPosition == true)
                { objectSpecificPosition.SetActive(true); }
                else
                { objectSpecificPosition.SetActive(false); }
            }
            else if (pInfo.caConstAttr.nPreferPosition1 >= 6 && pInfo.caConstAttr.nPreferPosition1 <= 20)
            {
                if (pTFSkillLevel.bMidSpecificPosition == true)
                { objectSpecificPosition.SetActive(true); }
                else
                { objectSpecificPosition.SetActive(false); }
            }
            else if (pInfo.caConstAttr.nPreferPosition1 >= 21 && pInfo.caConstAttr.nPreferPosition1 <= 23)
            {
                if (pTFSkillLevel.bStSpecificPosition == true)
                { objectSpecificPosition.SetActive(true); }
                else
                { objectSpecificPosition.SetActive(false); }
            }
            else if (pInfo.caConstAttr.nPreferPosition1 == 0)
            {
                if (pTFSkillLevel.bGkSpecificPosition == true)
                { objectSpecificPosition.SetActive(true); }
                else
                { objectSpecificPosition.SetActive(false); }
            }

        }
    }





}
