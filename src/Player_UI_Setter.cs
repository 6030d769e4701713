/*
 * Fills one player row from a PlayerInfo and opens the player information popup when the row is
 * clicked. UpdateUI stores the player in pInfo, writes every label and sprite, and attaches
 * tooltip text through SendMessage. OnClick reuses that stored pInfo, so UpdateUI has to run
 * first.
 */
using UnityEngine;

public class Player_UI_Setter : MonoBehaviour {
    public PlayerInfo pInfo;

    public UILabel labelPlayerLevel;
    public UILabel labelPlayerName;
    public UILabel labelPlayerNumber;
    public UILabel labelSkillLevel;

    public UIRole rolePreferPosition;
    public UISprite spriteNationalFlag;

    public UIRole rolePosition;

    public GradeStar gradeStar;

    public UISprite spriteSkillIcon;

    public UISprite spriteStamina;

	public ConditionSetter conditionSetter;

    public GameObject objectSkill;

    #region API

    public void UpdateUI(PlayerInfo pPlayerInfo)
    {
        pInfo = pPlayerInfo;

        labelPlayerLevel.text = string.Empty + pInfo.GetPlayerLevel();
        // DontRequireReceiver means a label without a SetTooltipData handler is skipped without an
        // error.
        labelPlayerLevel.SendMessage("SetTooltipData", labelPlayerLevel.text, SendMessageOptions.DontRequireReceiver);

		// The row shows only the last name, fitted to the label; the tooltip carries the first and
		// last names joined by a space.
		Util.ShortenLabelText(labelPlayerName, pInfo.caConstAttr.sLastName);
        string playerFullName = pInfo.caConstAttr.sFirstName + " " + pInfo.caConstAttr.sLastName;
        labelPlayerName.SendMessage("SetTooltipData", playerFullName, SendMessageOptions.DontRequireReceiver);

        labelPlayerNumber.text = string.Empty + pInfo.nJerseyNumber;
        labelPlayerNumber.SendMessage("SetTooltipData", labelPlayerNumber.text, SendMessageOptions.DontRequireReceiver);

        // Stamina is a 0–100 value turned into a fill fraction, e.g. 75 gives 0.75.
        float stamina = pInfo.nStamina / 100f;
        spriteStamina.fillAmount = stamina;

        string tooltipData = pInfo.nStamina + " / " + 100;
		spriteStamina.SendMessage("SetTooltipData", tooltipData, SendMessageOptions.DontRequireReceiver);

        spriteNationalFlag.spriteName = pInfo.caConstAttr.nNationality.ToString();
        spriteNationalFlag.SendMessage("SetTooltipData", (int)(pInfo.caConstAttr.nNationality), SendMessageOptions.DontRequireReceiver);

        if (pInfo.nSkillID != 0)
        {
            objectSkill.SetActive(true);
            labelSkillLevel.SendMessage("SetTooltipData", pInfo, SendMessageOptions.DontRequireReceiver);

            var sl = Singleton<TFPermanentData>.UniqueInstance.GetSkillLevelInfo(pInfo.nSkillID);
                spriteSkillIcon.spriteName = sl.sIconS;
                spriteSkillIcon.MakePixelPerfect();

			// The last two digits of the skill ID are shown as the level, e.g. ID 12305 gives 5,
			// printed as "05".
			int SkillLv = pInfo.nSkillID % 100 ;
            labelSkillLevel.text = string.Format("{0} {1:D2}", Singleton<StringTable>.UniqueInstance.GetString(60027), SkillLv);
        }
        else
        {
            objectSkill.SetActive(false);
        }

		int backNumber = 0;
        backNumber = Singleton<UserManager>.UniqueInstance.UserInfo.nCurrentFormationNum;

		TeamInfo ti = Singleton<UserManager>.UniqueInstance.TeamInfo;
		// Looks up where this player stands in the user's current formation; a player not in it
		// (-1) is shown with 33 instead.
		int tempIndex = ti.m_aFormation [backNumber].GetPlayerPosBySrl (pInfo.nPlayerSrl);
		if (tempIndex == -1)
		{
			tempIndex = 33;
		}
		rolePosition.Set( (Position)tempIndex );

        rolePreferPosition.Set((Position)pInfo.caConstAttr.nPreferPosition1);

        gradeStar.SetGrade(pInfo.caVarAttr.GetOffenseStatSum(), pInfo.caVarAttr.GetDefenseStatSum(), pInfo.caVarAttr.GetPMStatSum(), pInfo.caVarAttr.GetStatSum());

        conditionSetter.SetSpriteImg(pInfo.bCondition, pInfo.nPlayerSrl);

		UISprite spriteOver = gameObject.transform.FindChild("Sprite_over").GetComponent< UISprite >();
		// Resets the Sprite_over child to the row's origin at z 1 each time the row is filled.
		spriteOver.transform.localPosition = new Vector3(0f,0f,1f);
	}

	#endregion
	#region MessageAction

	void OnClick()
	{
		Util.CreatePlayerInfoPopup();
		// The popup is created first and then found by type; if none is found, the click does
		// nothing more.
		var pip = (PlayerInformationController)(FindObjectOfType(typeof(PlayerInformationController)));
		if (pip != null) {
			pip.UpdateUI(pInfo, true, true, true, false);
			// objectFrom records which row opened the popup.
			pip.objectFrom = this.gameObject;
		}
	}
	
	#endregion
}
