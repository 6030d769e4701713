/*
 * Fills a player detail panel from a TFPlayer: name, foot, age, height, weight, position, weekly
 * price for eMarketType, stat total, flag, country name and photo. Clear empties every field and
 * hides the icons, skipping the optional labels and sprites that are unassigned. SetPlayerInfo
 * with null clears the panel, and Start clears it only when nothing has been set yet.
 */
using UnityEngine;

public class MarketPlayerInfo : MonoBehaviour {

    public market.E_TYPE eMarketType;

    public HorizontalLayout posNameLayout;
    public UILabel playerName;
    /// <summary>
    /// When true the last name is shown whole; otherwise it goes through CheckNameLength with 13
    /// and 14, the same way as the market rows.
    /// </summary>
    public bool fullName = false;

    public UISprite foot;
    public UILabel age;
    public UILabel height;
    public UILabel weight;
    public UIRole pos;
    public UITexture photo;
    public UISprite flag;
    public UISprite flagFrame;
    
    public UILabel nationality;
    public UILabel weeklyPriceNum;

    public UILabel ps;


    public TFPlayer tfPlayer;

    #region unity functions

    // Use this for initialization
    void Start()
    {
        // Clears only when no player was assigned, so a SetPlayerInfo call made before Start isn't
        // wiped.
        if (tfPlayer == null)
        {
            Clear();
        }
    }
    #endregion // unity functions

    public void Clear()
    {
        tfPlayer = null;

        playerName.text = string.Empty;
        foot.gameObject.SetActive(false);
        age.text = string.Empty;
        height.text = string.Empty;
        weight.text = string.Empty;
        pos.gameObject.SetActive(false);
        photo.gameObject.SetActive(false);
        if (flag != null) flag.gameObject.SetActive(false);
        if (flagFrame != null) flagFrame.gameObject.SetActive(false);
        if (nationality != null) nationality.text = string.Empty;
        // When cleared, the weekly price reads "0" rather than blank.
        if (weeklyPriceNum != null) weeklyPriceNum.text = "0";
        if (ps != null) ps.text = string.Empty;
    }

    public void SetPlayerInfo(TFPlayer player, int _ps = 0)
    {
        if (player == null)
        {
            Clear();
            return;
        }
        tfPlayer = player;
        if (fullName)
        {
            playerName.text = player.caConstAttr.sLastName;
        }
        else
        {
            string strName = player.caConstAttr.sLastName;
            UtilObject.UniqueInstance.CheckNameLength(ref strName, 13, 14);
            playerName.text = strName;
        }

        foot.spriteName = player.caConstAttr.nPreferredFoot == Foot.EITHER ? "i_foot1" : "i_foot";
        // Foot 비율에 따라 바꾸라 함.
        foot.transform.localRotation = player.caConstAttr.nPreferredFoot == Foot.RIGHT ? Quaternion.Euler(0, 180, 0) : Quaternion.Euler(0, 0, 0);

        foot.gameObject.SetActive(true);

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
            Debug.LogWarning("Foot is wrong Data!");
            // Unknown foot values log a warning and use the same tooltip text as EITHER.
            s = Singleton<StringTable>.UniqueInstance.GetString(92000302);
        }
        foot.SendMessage("SetTooltipData", s, SendMessageOptions.DontRequireReceiver);

        age.text = player.caConstAttr.Age.ToString();
        age.SendMessage("SetTooltipData", age.text, SendMessageOptions.DontRequireReceiver);
        height.text = player.caConstAttr.nHeight.ToString();
        height.SendMessage("SetTooltipData", height.text, SendMessageOptions.DontRequireReceiver);
        weight.text = player.caConstAttr.nWeight.ToString();
        weight.SendMessage("SetTooltipData", weight.text, SendMessageOptions.DontRequireReceiver);

        pos.Set((Position)player.caConstAttr.nPreferPosition1);
        pos.gameObject.SetActive(true);

        if (posNameLayout != null)
        {
            // The layout is asked to reposition after the name and position icon change, since
            // their widths can differ.
            posNameLayout.repositionNow = true;
        }
        
        // Looked up by market type and player ID, then shown with group separators.
        int weeklyPrice = Singleton<MarketManager>.UniqueInstance.GetWeeklyPrice(eMarketType, player.caConstAttr.nPlayerID);

        if (weeklyPriceNum != null)
        {
            weeklyPriceNum.text = weeklyPrice.ToString("N0");
        }

        if (ps != null)
        {
            // A nonzero _ps overrides the computed stat total: _ps 85 shows "85", while _ps 0
            // shows GetStatSum.
            ps.text = _ps == 0 ? tfPlayer.caVarAttr.GetStatSum().ToString() : _ps.ToString();
        }

        // Flag is checked first; flagFrame and nationality are then checked on their own.
        if (flag != null)
        {
            if (flagFrame != null) flagFrame.gameObject.SetActive(true);
            flag.gameObject.SetActive(true);
            FlagUi.Build(flag, player.caConstAttr.nNationality);

            TFCountry country = Singleton<TFPermanentData>.UniqueInstance.GetCountry(player.caConstAttr.nNationality);
            // If the country lookup returns null, the nationality label keeps its previous text.
            if (country != null && nationality != null) nationality.text = country.sCountryName;
        }

        // The photo is hidden first and this method does not reactivate it;
        // SmallPlayerPhotoUi.Build receives the texture and player ID with a null third argument.
        photo.gameObject.SetActive(false);
        SmallPlayerPhotoUi.Build(photo, player.caConstAttr.nPlayerID, null);
    }

}
