/// <summary>
/// Special skill id of a player with no skill equipped (PlayerInfo.nSkillID 0); real skills are
/// the Skill ids.
/// </summary>
public enum SPECIAL_SKILL
{
	NONE = 0,
}
