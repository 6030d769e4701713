using UnityEngine;

public class TFSettingType
{
    /// <summary>
    /// Values are sent by the server as 4-byte integers, so the numbers here must match the
    /// server's ids; an unknown id still gets stored under its raw value.
    /// </summary>
    public enum E_TYPE
    {
        NONE = 0,
        FRIENDLY_MATCH_PER_DAY = 1,         // 일일 친선경기 건수 
        FRIENDLY_MATCH_COOLDOWN = 2,        // 친선경기 쿨다운 틈 
        TEAMTRAINING_RESET_MAXCOUNT = 3,    // 팀훈련 쿨다운 리셋 남은횟수       
        TEAMTRAINING_RESET_CASHVALUE = 4,   // 팀훈련 리셋비용 
    }       
}

public class TFSettingData
{
    public TFSettingType.E_TYPE eType;              
    public int nValue;    
    public string sValue = string.Empty;              
}
