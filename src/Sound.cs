/// <summary>
/// Lists the two playback channels SoundManager keeps, one AudioSource per E_TYPE, and the clips it
/// can load. E_TYPE.NUM sizes the source array, E_AUDIOCLIP_TYPE.NUM means no background track, and
/// each clip name, lowercased, forms its resource path.
/// </summary>
public class Sound
{
    public enum E_TYPE
    {
        BGM = 0,
        EFFECT_SOUND,       // Button 관련.

        NUM,
    }
    public enum E_AUDIOCLIP_TYPE
    {
        BGM_Main = 0,
        BGM_Match_Result,
        UI_LeaguePopup,
        SFX_Match_Ambience,
        SFX_Match_Result,
        SFX_Match_Start,
        SFX_Match_Start_Effect,
        UI_Click,
        SFX_Joinmatch,
        SFX_Traning_Motion,
        UI_Fantastic_Popup,
        UI_VeryGood_Popup,
        UI_GoodJob_Popup,
        UI_Success_Popup,
        SFX_Contract,
        UI_Unfold,
        UI_Fold,
        SFX_Card,
        SFX_Change,
        SFX_Goal,
        SFX_Injury,
        SFX_Shoot,
        UI_Formation_Order,
        SFX_Training_Reset,
        SFX_Player_Card01,
        SFX_Player_Card02,
        UI_Buy_Success,
        UI_Formation_Click,
        UI_Formation_Move,
        UI_Formation_Change,
        SFX_Mission_Success,
        SFX_Progress,

        NUM,
    }
}
