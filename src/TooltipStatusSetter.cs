/*
 * Drives one status row of the player tooltip. Each Set method decides from its input whether the
 * row applies, shows or hides its own GameObject, and writes an icon sprite name and localized
 * text. TooltipStatus calls one method per row and then lays out only the rows left active.
 */
using UnityEngine;
using Constant;

public class TooltipStatusSetter : MonoBehaviour
{
	[SerializeField] private UISprite spriteIcon;
	[SerializeField] private UILabel labelContents;

    public void SetStatusContract(int _nRemainDay)
    {
        // Zero or fewer days shows the expired icon, 1 to 7 days shows the contract icon, and more
        // than 7 hides the row; both visible cases use text 91000122.
        if (_nRemainDay <= 0)
        {
            gameObject.SetActive(true);
            SetContract("icon_expire");
        }
        else if (_nRemainDay <= 7)
        {
            gameObject.SetActive(true);
            SetContract("icon_contract");
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    void SetContract(string _spriteName)
    {
        if (spriteIcon != null)
        {
            spriteIcon.spriteName = _spriteName;
            spriteIcon.MakePixelPerfect();
        }

        string sContents = Singleton<StringTable>.UniqueInstance.GetString(91000122);
        if (labelContents != null)
        {
            labelContents.text = sContents;
        }
    }
	
	public void SetStatusCard(byte _nCard, LEAGUE_TYPE _leagueType)
	{
		// State 1 shows a yellow card, 2 or 3 a red card, and any other value hides the row. The
		// text is the league name, " - " and the card string.
		if(_nCard == 1)
		{
			gameObject.SetActive(true);
			spriteIcon.spriteName = "yellow card";
			string sString = GetStringLeagueType(_leagueType) + " - " + Singleton<StringTable>.UniqueInstance.GetString(91000056);
			labelContents.text = sString;
		}
		else if(_nCard == 2 || _nCard == 3)
		{
			gameObject.SetActive(true);
			spriteIcon.spriteName = "red card";
			string sString = GetStringLeagueType(_leagueType) + " - " + Singleton<StringTable>.UniqueInstance.GetString(91000057);
			labelContents.text = sString;
		}
		else
		{
            gameObject.SetActive(false);
		}
	}

	string GetStringLeagueType(LEAGUE_TYPE _leagueType)
	{
		if (_leagueType == LEAGUE_TYPE.LEAGUETYPE_NORMAL)
		{
			return Singleton<StringTable>.UniqueInstance.GetString(91000208);
		}
		else if (_leagueType == LEAGUE_TYPE.LEAGUETYPE_CUP)
		{
			return Singleton<StringTable>.UniqueInstance.GetString(91000209);
		}
		else if (_leagueType == LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS)
		{
			return Singleton<StringTable>.UniqueInstance.GetString(91000210);
		}

		// Other league types give null, which concatenation treats as empty, so the text starts
		// with " - ".
		return null;
	}

	public void SetStatusInjury(int _nInjuryDay)
	{
		// One or two days use the green icon and string 91000211, three or more the red icon and
		// 91000212, and zero or less hides the row. For example, 3 days formats 91000212 with 3.
		if(_nInjuryDay > 0 && _nInjuryDay <= 2)
		{
			gameObject.SetActive(true);
			spriteIcon.spriteName = "History-emergency_green";
			labelContents.text = GetStringInjury(_nInjuryDay, 91000211);
		}
		else if(_nInjuryDay > 2)
		{
			gameObject.SetActive(true);
			spriteIcon.spriteName = "History-emergency_red";
			labelContents.text = GetStringInjury(_nInjuryDay, 91000212);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

    public void SetRolePanelty(Position preferPos, Position position)
    {
        TFPermanentData tfpd = Singleton<TFPermanentData>.UniqueInstance;
        int penalty = tfpd.GetRolePenalty(preferPos, position);
        TFRolePenaltyLevel penaltyType = tfpd.GetRolePenaltyLevel(preferPos, position);
        // The level's integer value indexes both the sprite list and CommonColor.rolePenaltyS;
        // index 0 is never read, since level _0 hides the row.
        if (penaltyType != TFRolePenaltyLevel._0) {
            string[] markSprites = 
            {
                string.Empty,
                "formation_mark",
                "formation_mark_orange",
                "formation_mark_red"
            };

            gameObject.SetActive(true);
            spriteIcon.spriteName = markSprites[(int)penaltyType];
            labelContents.color = CommonColor.rolePenaltyS[(int)penaltyType];
            labelContents.text = string.Format(StringTable.Get(30135), penalty.ToString());
        } else {
            gameObject.SetActive(false);
        }
    }
	
	string GetStringInjury(int _nDay, int _nStringID)
	{
		string sString = Singleton<StringTable>.UniqueInstance.GetString(_nStringID);
		return string.Format(sString, _nDay);
	}
}
