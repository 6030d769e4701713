/*
 * A report row showing one player's position, name, skill level and exp percent. SetData draws the
 * state before training from prevInfo and keeps the current PlayerInfo as the target. With
 * UseExpandedSkill on, Update then counts the exp up toward the target each frame and recomputes
 * the level as thresholds pass. Pressing shows a highlight, and a click in expanded mode opens the
 * player info popup.
 */
using System;
using UnityEngine;
using F1SimulationEngine;

public class MoTrainingPlayerInfo : MonoBehaviour
{
    public MoRole pos;
    public UILabel labelName;
    public GameObject skillRoot;
    public UILabel labelSkillLv;
    public UILabel labelSkillExpPercent;
    public UISlider curProgress;

    public MoSkillUi skillUi;

    public bool UseExpandedSkill = false;
    public MoExpandedSkill expandedSkill;

    [System.Serializable]
    public class MoExpandedSkill
    {
        public UILabel labelSkillName;
        public UISprite targetProgress;
        public UILabel labelExpUpPercent;
        public UISprite spriteUp;
    }

    public UISprite spriteClicked;

    /// <summary>
    /// The cur values start at the state before training and are raised by Update; the target
    /// values are the current ones.
    /// </summary>
    int targetSkillID;
    int curSkillID;
    float targetExp;
    float curExp;

    PlayerInfo playerInfo;

    public long PlayerSrl { get { return playerInfo == null ? 0 : playerInfo.nPlayerSrl; } }

    public void SetData(PlayerInfo info, PlayerInfo prevInfo)
    {
        playerInfo = info;

        // prevInfo must be non-null, because its fields are read here before any check.
        curSkillID = prevInfo.nSkillID;
        curExp = prevInfo.nSkillExp;
        targetSkillID = info.nSkillID;
        targetExp = info.nSkillExp;
        

        pos.SetPosition(info.Position);

        UILabelExtension.ShortenText(labelName, info.caConstAttr.sLastName);

        bool fCurSkillExist = false;
        TFSkillLevel curSkillLevelInfo = Singleton<TFPermanentData>.UniqueInstance.GetSkillLevelInfo(curSkillID);
        if (curSkillLevelInfo != null)
        {
            fCurSkillExist = true;

            skillUi.id = curSkillID;

            labelSkillLv.text = string.Format("Lv.{0}", curSkillLevelInfo.GetLevel());

            // A percent of 42 shows as "42%" and sets the slider to 0.42.
            int _curExpPercent = (int)PlayerInfo.GetSkillExpPercent(curSkillID, (int)curExp);
            labelSkillExpPercent.text = string.Format("{0}%", _curExpPercent);

            curProgress.sliderValue = _curExpPercent / 100.0f;

            if (UseExpandedSkill)
            {
                expandedSkill.labelSkillName.text = curSkillLevelInfo.sName;

                if (prevInfo != null)
                {
                    if(targetExp == curExp && targetSkillID == curSkillID)
                    {
                        expandedSkill.targetProgress.fillAmount = curProgress.sliderValue;
                        expandedSkill.spriteUp.gameObject.SetActive(false);
                        expandedSkill.labelExpUpPercent.gameObject.SetActive(false);
                    }
                    else
                    {
                        int _expUpPercent = 0;

                        int _targetExpPercent = (int)PlayerInfo.GetSkillExpPercent(targetSkillID, (int)targetExp);


                        // The last two digits of a skill id are taken as its level, so 1203 % 100
                        // gives 3.
                        int nCurLv = curSkillID % 100;
                        int nTargetLv = targetSkillID % 100;

                        if (nCurLv != nTargetLv)
                        {
                            // 레벨업을 했을 경우
                            expandedSkill.targetProgress.fillAmount = 0;
                            // The gain across one level-up is the rest of the old level plus
                            // progress into the new one: going from 70% to 20% of the next level
                            // shows 30 + 20 = 50%.
                            _expUpPercent = (100 - _curExpPercent) + _targetExpPercent;
                        }
                        else
                        {
                            expandedSkill.targetProgress.fillAmount = _targetExpPercent / 100.0f;
                            _expUpPercent = _targetExpPercent - _curExpPercent;
                        }

                        expandedSkill.labelExpUpPercent.text = _expUpPercent.ToString() + "%";

                        expandedSkill.spriteUp.gameObject.SetActive(true);
                        expandedSkill.labelExpUpPercent.gameObject.SetActive(true);
                    }
                }
            }
        }

        if (skillRoot != null)
        {
            skillRoot.SetActive(fCurSkillExist);
        }

        if (spriteClicked != null)
        {
            spriteClicked.gameObject.SetActive(false);
        }
    }


    void Update()
    {
        if (UseExpandedSkill == false)
            return;

        // Exp rises by 100 per second of frame time and stops at targetExp, so a 0.02 s frame adds
        // 2.
        if (curExp < targetExp)
        {
            curExp = Mathf.Min(curExp + Time.deltaTime * 100.0f, targetExp);
        }

        // While the animated exp is still in an earlier level than the target, the target bar is
        // drawn full; once it reaches the target level, the bar shows the target percent.
        int skillId = Singleton<TFPermanentData>.UniqueInstance.GetSkillIdbyExp(targetSkillID, (int)curExp);
        curProgress.sliderValue = PlayerInfo.GetSkillExpPercent(skillId, (int)curExp) / 100.0f;

        expandedSkill.targetProgress.fillAmount = (skillId != targetSkillID) ?
                                                        1.0f :
                                                        PlayerInfo.GetSkillExpPercent(targetSkillID, (int)targetExp) / 100.0f;

        labelSkillExpPercent.text = string.Format("{0}%", (int)(curProgress.sliderValue * 100));

        TFSkillLevel skillLevelInfo = Singleton<TFPermanentData>.UniqueInstance.GetSkillLevelInfo(skillId);
        if (skillLevelInfo != null)
        {
            labelSkillLv.text = string.Format("Lv.{0}", skillLevelInfo.GetLevel());
        }
    }

    /// <summary>
    /// Percent of the next skill id's nExp, so 150 of 600 gives 25; returns 100 when that next
    /// entry does not exist.
    /// </summary>
    int GetExpPercent(PlayerInfo info)
    {
        TFSkillLevel skillLevelInfo = Singleton<TFPermanentData>.UniqueInstance.GetSkillLevelInfo(info.nSkillID + 1);
        if (skillLevelInfo != null)
        {
            return (int)(((float)info.nSkillExp / (float)skillLevelInfo.nExp) * 100.0f);
        }
        else
        {
            return 100;
        }
    }

    void OnPress(bool pressed)
    {
        if (spriteClicked != null)
        {
            spriteClicked.gameObject.SetActive(pressed);
        }
    }

    /// <summary>
    /// Only an expanded row opens the popup, and it shows the stored current PlayerInfo.
    /// </summary>
    void OnClick()
    {
        if (UseExpandedSkill == false)
            return;

        MoFullMaskPopup<MoPlayerInfoPopup>.instance.Show(playerInfo, false);
    }
}
