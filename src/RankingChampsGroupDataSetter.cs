/// <summary>
/// Shows one team's champions league group standing as a clickable row. OnUpdateData writes the
/// played, win, draw, loss, goal and point counts into labels and their tooltips, sets the country
/// and emblem sprites, and tints the row yellow when the team is the signed-in user's. ClearData
/// blanks the row and sets the stored CSN to zero, and OnClick ignores a zero CSN. With a CSN of 1
/// or more, a click passes it to OtherManager and calls CheckOtherInfo. Hover and press only change
/// the fill and sprite of SpriteHoverImage.
/// </summary>
public class RankingChampsGroupDataSetter : UnityEngine.MonoBehaviour
{
    public void OnClick()
    {
        // Sets the same resting look as ResetHoverImage before acting on the click.
        this.SpriteHoverImage.fillAmount = 0f;
        this.SpriteHoverImage.spriteName = "group_bg_over";
        // A cleared row has nCSN 0, so only a row filled by OnUpdateData with a positive CSN
        // starts a lookup.
        if (this.nCSN >= 1)
        {
            // CheckOtherInfo takes no argument, so the CSN is put on the shared OtherManager
            // first.
            Singleton<OtherManager>.UniqueInstance.nCSN = this.nCSN;
            Singleton<OtherManager>.UniqueInstance.CheckOtherInfo();
        }
    }

    public void ClearData()
    {
        // The sprites are hidden only through alpha, and their sprite names are left as they are.
        this.EmblemSprite.alpha = 0f;
        this.CountrySprite.alpha = 0f;
        this.TeamNameLabel.text = string.Empty;
        this.PLabel.text = string.Empty;
        this.WLabel.text = string.Empty;
        this.DLabel.text = string.Empty;
        this.LLabel.text = string.Empty;
        this.GFLabel.text = string.Empty;
        this.GALabel.text = string.Empty;
        this.PtsLabel.text = string.Empty;
        // Zero marks the row as empty, and OnClick then does nothing.
        this.nCSN = 0;
    }

    public void OnUpdateData(SimpleUserInfo UserInfo)
    {
        // A reused row may still show an earlier hover or pressed state, so that state is reset
        // first.
        this.ResetHoverImage();
        UserInfo myInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
        this.TeamNameLabel.text = UserInfo.strTeamName;
        // Each stat is read for the champions league type, and string.Empty + value turns it into
        // label text. The same value goes to any SetTooltipData receiver on the label, and
        // DontRequireReceiver means a label without one raises no error.
        var nPlayCount = UserInfo.GetData(Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS, SimpleUserInfo.E_DATA_TYPE.PLAY_COUNT);
        this.PLabel.text = string.Empty + nPlayCount;
        this.PLabel.SendMessage("SetTooltipData", nPlayCount.ToString(), UnityEngine.SendMessageOptions.DontRequireReceiver);
        var nWinCount = UserInfo.GetData(Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS, SimpleUserInfo.E_DATA_TYPE.WIN_COUNT);
        this.WLabel.text = string.Empty + nWinCount;
        this.WLabel.SendMessage("SetTooltipData", nWinCount.ToString(), UnityEngine.SendMessageOptions.DontRequireReceiver);
        var nDrawCount = UserInfo.GetData(Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS, SimpleUserInfo.E_DATA_TYPE.DRAW_COUNT);
        this.DLabel.text = string.Empty + nDrawCount;
        this.DLabel.SendMessage("SetTooltipData", nDrawCount.ToString(), UnityEngine.SendMessageOptions.DontRequireReceiver);
        var nLoseCount = UserInfo.GetData(Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS, SimpleUserInfo.E_DATA_TYPE.LOSE_COUNT);
        this.LLabel.text = string.Empty + nLoseCount;
        this.LLabel.SendMessage("SetTooltipData", nLoseCount.ToString(), UnityEngine.SendMessageOptions.DontRequireReceiver);
        var nGoalFieldCount = UserInfo.GetData(Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS, SimpleUserInfo.E_DATA_TYPE.GOAL_FIELD_COUNT);
        this.GFLabel.text = string.Empty + nGoalFieldCount;
        this.GFLabel.SendMessage("SetTooltipData", nGoalFieldCount.ToString(), UnityEngine.SendMessageOptions.DontRequireReceiver);
        var nGoalAllowCount = UserInfo.GetData(Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS, SimpleUserInfo.E_DATA_TYPE.GOAL_ALLOW_COUNT);
        this.GALabel.text = string.Empty + nGoalAllowCount;
        this.GALabel.SendMessage("SetTooltipData", nGoalAllowCount.ToString(), UnityEngine.SendMessageOptions.DontRequireReceiver);
        var nWinPoint = UserInfo.GetData(Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS, SimpleUserInfo.E_DATA_TYPE.WIN_POINT);
        this.PtsLabel.text = string.Empty + nWinPoint;
        this.PtsLabel.SendMessage("SetTooltipData", nWinPoint.ToString(), UnityEngine.SendMessageOptions.DontRequireReceiver);
        // The country number is used as the sprite name, so country 82 gives sprite "82". The
        // tooltip receives the number cast to int.
        this.CountrySprite.spriteName = string.Concat(UserInfo.nCountry, string.Empty);
        this.CountrySprite.SendMessage("SetTooltipData", (int) UserInfo.nCountry, UnityEngine.SendMessageOptions.DontRequireReceiver);
        // Wraps the shop's emblem icon name in a fixed pattern, so an icon name "5" gives
        // "emblem5_ss".
        this.EmblemSprite.spriteName = string.Format("emblem{0}_ss",
            Singleton<ShopManager>.UniqueInstance
                .GetJerseyIconName(ShopUIController.E_TAB_TYPE_DETAIL.EMBLEM, (int)UserInfo.nTeamEmblem));
        // Stored for OnClick, which passes it on to OtherManager.
        this.nCSN = UserInfo.nCSN;
        // Only the user's own team gets yellow text (red 1, green 1, blue 0).
        if (myInfo.CSN == UserInfo.nCSN)
        {
            this.TeamNameLabel.color = new UnityEngine.Color(1f, 1f, 0f);
            this.PLabel.color = new UnityEngine.Color(1f, 1f, 0f);
            this.WLabel.color = new UnityEngine.Color(1f, 1f, 0f);
            this.DLabel.color = new UnityEngine.Color(1f, 1f, 0f);
            this.LLabel.color = new UnityEngine.Color(1f, 1f, 0f);
            this.GALabel.color = new UnityEngine.Color(1f, 1f, 0f);
            this.GFLabel.color = new UnityEngine.Color(1f, 1f, 0f);
            this.PtsLabel.color = new UnityEngine.Color(1f, 1f, 0f);
        }
    }

    public UISprite EmblemSprite;
    public UILabel TeamNameLabel;
    public UISprite CountrySprite;

    public UILabel PLabel;
    public UILabel WLabel;
    public UILabel DLabel;
    public UILabel LLabel;
    public UILabel GFLabel;
    public UILabel GALabel;
    public UILabel PtsLabel;

    public UISprite SpriteHoverImage;

    /// <summary>
    /// CSN of the team shown in this row, or 0 after ClearData.
    /// </summary>
    private int nCSN;

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void ResetHoverImage()
    {
        // An empty fill with the "over" sprite is the resting look that hover and press return to.
        this.SpriteHoverImage.fillAmount = 0f;
        this.SpriteHoverImage.spriteName = "group_bg_over";
    }

    // 이벤트 매핑
    private void OnHover(bool IsOver)
    {
        // Entering the row shows the over sprite at full fill, and leaving restores the resting
        // look.
        if (IsOver)
        {
            this.SpriteHoverImage.fillAmount = 1f;
            return;
        }
        this.ResetHoverImage();
    }

    public void OnPress(bool isPressed)
    {
        // Pressing switches to the down sprite at full fill. Releasing goes back to the resting
        // look, not the hover look.
        if (isPressed)
        {
            this.SpriteHoverImage.fillAmount = 1f;
            this.SpriteHoverImage.spriteName = "group_bg_down";
            return;
        }
        this.ResetHoverImage();
    }
}
