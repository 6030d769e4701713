/*
 * Renders one team player in the target list. SetPlayerInfo stores the player and fills the
 * identity fields, UpdateExp recomputes current and predicted levels for a given extraction
 * amount, and SetSelected toggles the highlight. A select click hands the player to the open
 * PlayerExpBottlePopup, rejecting market-locked players, while name clicks open a player
 * information view.
 */
using UnityEngine;

public class PlayerExpBottleTargetPlayerListItem : MonoBehaviour {

    [SerializeField] private GameObject pos;
    [SerializeField] private UILabel         labelPlayerName;
    [SerializeField] private GameObject role;
    [SerializeField] private GradeStar labelPS;

    [SerializeField] private UILabel[] labelPrevLv;
    [SerializeField] private UILabel[] labelNextLv;
    [SerializeField] private UILabel labelTotalPrevLv;
    [SerializeField] private UILabel labelTotalNextLv;

	[SerializeField] private UIImageButton btnSelect;
    [SerializeField] private UILabel    labelBtnSelect;

    [SerializeField] private UISprite   bgSelected;

    /// <summary>
    /// Set by SetPlayerInfo; UpdateExp and every click handler read it, so it must be set first.
    /// </summary>
    public PlayerInfo playerInfo;

    public void SetPlayerInfo(PlayerInfo _playerInfo)
    {
        playerInfo = _playerInfo;
        pos.SendMessage("Set", playerInfo.Position, SendMessageOptions.DontRequireReceiver);
        labelPlayerName.ShortenText(playerInfo.caConstAttr.sLastName, "...");


        // The tooltip component is optional; without it the shortened name stands alone.
        TooltipSetter tip = labelPlayerName.GetComponent<TooltipSetter>();
        if (tip != null)
            tip.SetPlayerName(playerInfo);


        role.SendMessage("Set", playerInfo.GetPreferPosition(), SendMessageOptions.DontRequireReceiver);

        labelPS.SetGrade(playerInfo.caVarAttr.GetOffenseStatSum(), playerInfo.caVarAttr.GetDefenseStatSum(), playerInfo.caVarAttr.GetPMStatSum(), playerInfo.GetStatSum());
    }

    public void UpdateExp(long[] _extractionExp)
    {
        int nextLvSum = 0;

        // For each of the three categories, the current level is shown beside the level reached
        // after adding that category's extraction. For example, Exp 900 with 300 extracted looks
        // up the level for 1200, starting from the current level.
        for (int i = 0, max = 3; i < max; ++i)
		{
            labelPrevLv[i].text = playerInfo.Level[i].ToString();

            int expSum = playerInfo.Exp[i] + (int)_extractionExp[i];
            int nextLv      = TFPermanentData.UniqueInstance.GetPlayerLevelbyExp( expSum, (Constant.ESCORE_CATEGORY) i, playerInfo.Level[i]);

            labelNextLv[i].text = nextLv.ToString();

            nextLvSum += nextLv;
		}

        if (labelTotalPrevLv != null) labelTotalPrevLv.text = playerInfo.GetPlayerLevel().ToString();
        if (labelTotalNextLv != null) labelTotalNextLv.text = nextLvSum.ToString();

        // Refreshing always drops the highlight, so a caller must reselect afterwards.
        SetSelected(false);
    }

    public void SetSelected(bool isSelected)
    {
        bgSelected.gameObject.SetActive( isSelected );
    }

	public void OnSelectClicked()
	{
        // Players locked for the market cannot become targets; a message box explains why and the
        // popup is not notified.
        if( playerInfo.ePlayerLock == PlayerInfo.E_LOCK_TYPE.MARKET)
        {
            Util.AddMessageBox( ErrorCode.E_TYPE.ITEM_CANNOT_SELECT_MARKET_PLAYER);
            return;
        }

        // The popup is found by type at click time, so nothing happens if none exists.
        PlayerExpBottlePopup popup = FindObjectOfType(typeof(PlayerExpBottlePopup)) as PlayerExpBottlePopup;
        if (popup != null)
            popup.OnTargetPlayerSelected(playerInfo);
	}


	private void OnNameClicked()
	{
        Util.CreatePlayerInfoPopup();//네임클릭시 선수정보창 오픈

	    PlayerInformationController ui = FindObjectOfType(typeof(PlayerInformationController))as PlayerInformationController;
	    if(ui != null)
	    {
	        ui.UpdateUI(playerInfo, true, true, true, true);
            ui.objectFrom = this.gameObject;
	    }
	}

    private void OnMoPlayerClicked()
    {
        MoFullMaskPopup<MoPlayerInfoPopup>.instance.Show(playerInfo, true);
    }

    private void UpdateUI(PlayerInfo _playerInfo)
    {
        labelPS.SetGrade(playerInfo.caVarAttr.GetOffenseStatSum(), playerInfo.caVarAttr.GetDefenseStatSum(), playerInfo.caVarAttr.GetPMStatSum(), playerInfo.GetStatSum());
    }
}
