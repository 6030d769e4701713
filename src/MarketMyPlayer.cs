/*
 * Draws one of the user's own players as a selectable row. It shows position and preferred-role
 * icons, the shortened name, stat total, level, skill icon, preferred foot, age, height and
 * weight, each with tooltip data sent by message. Selection is held only by whether the highlight
 * sprite is active: SetSelectState sets it and IsSelected reads it. The row's button message
 * component is fetched lazily and cached.
 */
using UnityEngine;


public class MarketMyPlayer : MonoBehaviour
{
    public UIRole pos;
    public UILabel playerName;
    public UIRole roles;
    public UILabel playerScore;
    public UILabel level;
    public UISprite skill;
    public UISprite foot;
    public UILabel age;
    public UILabel height;
    public UILabel weight;
    public UIImageButton bg;
    public UISprite bgSelected;

    public PlayerInfo playerInfo;
    private UIButtonMessage bgBtnMsg;

    /// <summary>
    /// Selection is read from the highlight sprite, so anything that activates bgSelected directly
    /// also counts as selected.
    /// </summary>
    public bool IsSelected
    {
        get { return bgSelected.gameObject.activeSelf; }
    }

    /// <summary>
    /// Looked up on the bg button on first access and cached, so GetComponent runs again only while
    /// the cached value is null.
    /// </summary>
    public UIButtonMessage BgBtnMessage
    {
        get 
        { 
            if (bgBtnMsg == null)
            {
                bgBtnMsg = bg.GetComponent<UIButtonMessage>();
            }
            return bgBtnMsg; 
        }
    }

    #region function

    public void SetPlayerInfo(PlayerInfo player)
    {
        // The full PlayerInfo is kept, and the skill tooltip below also receives it.
        playerInfo = player;    // 모든 정보를 다 안다.

        // pos shows the player's current Position, while roles below shows the first preferred
        // position.
        pos.Set(player.Position);

        string name = player.caConstAttr.sLastName;
        UtilObject.UniqueInstance.CheckNameLength(ref name, 13, 14);
        playerName.text = name;
        playerName.GetComponent<TooltipSetter>().SetPlayerName(player);

        roles.Set((Position)player.caConstAttr.nPreferPosition1);
        roles.GetComponent<TooltipSetter>().SetRole((Position)player.caConstAttr.nPreferPosition1);

        playerScore.text = player.caVarAttr.GetStatSum().ToString();
        int off = playerInfo.caVarAttr.GetOffenseStatSum();
        int def = playerInfo.caVarAttr.GetDefenseStatSum();
        int pm = playerInfo.caVarAttr.GetPMStatSum();
        int sum = playerInfo.caVarAttr.GetStatSum();
        // Tooltip text is offense-defense-PM-total, for example 40-35-25-100.
        string ps = off + "-" + def + "-" + pm + "-" + sum;

        playerScore.SendMessage("SetTooltipData", ps, SendMessageOptions.DontRequireReceiver);

        level.text = player.GetPlayerLevel().ToString();

        level.SendMessage("SetTooltipData", level.text, SendMessageOptions.DontRequireReceiver);


        //skill
        if (player.nSkillID == 0)
        {
            skill.gameObject.SetActive(false);
        }
        else
        {
            skill.gameObject.SetActive(true);
            F1SimulationEngine.TFSkillLevel skillinfo = Singleton<TFPermanentData>.UniqueInstance.GetSkillLevelInfo(player.nSkillID);
            skill.spriteName = skillinfo.sIconS;
            // The skill tooltip is given the whole PlayerInfo rather than a string.
            skill.SendMessage("SetTooltipData", playerInfo, SendMessageOptions.DontRequireReceiver);
        }

        //foot
        foot.spriteName = player.caConstAttr.nPreferredFoot == Foot.EITHER ? "i_foot1" : "i_foot";

        // Left and right share one sprite, mirrored 180 degrees about Y for right; EITHER uses its
        // own sprite with no rotation.
        foot.transform.localRotation = player.caConstAttr.nPreferredFoot == Foot.RIGHT ? Quaternion.Euler(0, 180, 0) : Quaternion.Euler(0, 0, 0);

        string s = null;
        if (player.caConstAttr.nPreferredFoot == Foot.LEFT)
        {
            s = Singleton<StringTable>.UniqueInstance.GetString(92000300);
        }
        else if (player.caConstAttr.nPreferredFoot == Foot.RIGHT)
        {
            s = Singleton<StringTable>.UniqueInstance.GetString(92000301);
        }
        else if (player.caConstAttr.nPreferredFoot == Foot.EITHER)
        {
            s = Singleton<StringTable>.UniqueInstance.GetString(92000302);
        }
        else
        {
            // Values other than LEFT, RIGHT and EITHER log a warning and fall back to the same
            // tooltip text as EITHER.
            Debug.LogWarning("Foot is wrong Data!");
            s = Singleton<StringTable>.UniqueInstance.GetString(92000302);
        }
        foot.SendMessage("SetTooltipData", s, SendMessageOptions.DontRequireReceiver);

        //Age
        age.text = player.caConstAttr.Age.ToString();
        age.SendMessage("SetTooltipData", age.text, SendMessageOptions.DontRequireReceiver);
        height.text = player.caConstAttr.nHeight.ToString();
        height.SendMessage("SetTooltipData", height.text, SendMessageOptions.DontRequireReceiver);
        weight.text = player.caConstAttr.nWeight.ToString();
        weight.SendMessage("SetTooltipData", weight.text, SendMessageOptions.DontRequireReceiver);
    }

    public void SetSelectState(bool state)
    {
        if (state)
        {
            bgSelected.gameObject.SetActive(true);
        }
        else
        {
            bgSelected.gameObject.SetActive(false);
        }
    }

    #endregion // function

    #region message handler

    void OnNameClicked(GameObject go)
    {
    }
    #endregion // message handler
}
