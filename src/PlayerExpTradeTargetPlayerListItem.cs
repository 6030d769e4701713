/*
 * Shows one candidate target player for an exp trade: position, shortened surname, preferred role
 * and grade stars. For each of three score categories it shows the current level next to the level
 * reached after adding extracted exp. SetPlayerInfo must run before UpdateExp, because UpdateExp
 * reads the stored playerInfo. The select button hands the player to the first PlayerExpTradePopup
 * in the scene unless the player is market-locked, and name clicks open player info popups.
 */
using UnityEngine;

public class PlayerExpTradeTargetPlayerListItem : MonoBehaviour
{
	[SerializeField]	private	GameObject	pos = null;
	[SerializeField]	private	UILabel	labelPlayerName = null;
	[SerializeField]	private	GameObject	role = null;
	[SerializeField]	private	GradeStar	labelPS = null;
	/// <summary>
	/// UpdateExp indexes both arrays from 0 to 2, so each needs at least three labels.
	/// </summary>
	[SerializeField]	private	UILabel[]	labelPrevLv	= null;
	[SerializeField]	private	UILabel[]	labelNextLv	= null;
	[SerializeField]	private	UILabel		labelTotalPrevLv	= null;
	[SerializeField]	private	UILabel		labelTotalNextLv	= null;
	[SerializeField]	private	UIImageButton	btnSelect = null;
	[SerializeField]	private	UILabel		labelBtnSelect = null;
	[SerializeField]	private	UISprite	bgSelected = null;

	public	PlayerInfo	playerInfo;

	public void SetPlayerInfo(PlayerInfo _playerInfo)
	{
		playerInfo	= _playerInfo;

		// DontRequireReceiver means no error is raised if nothing on the object handles "Set".
		pos.SendMessage("Set", playerInfo.Position, SendMessageOptions.DontRequireReceiver);	
		
		labelPlayerName.ShortenText (playerInfo.caConstAttr.sLastName, "...");

		var tooltipSetter = labelPlayerName.GetComponent<TooltipSetter> ();
		if (tooltipSetter != null) {
			tooltipSetter.SetPlayerName (playerInfo);
		}

		role.SendMessage("Set", playerInfo.GetPreferPosition(), SendMessageOptions.DontRequireReceiver);	
		labelPS.SetGrade (playerInfo.caVarAttr.GetOffenseStatSum (), playerInfo.caVarAttr.GetDefenseStatSum (), playerInfo.caVarAttr.GetPMStatSum (), playerInfo.GetStatSum ());
	}

	public	void	UpdateExp(long[]	_extractionExp)
	{						
		int	totalNextLevel	= 0;
		// One pass per score category; the index is cast to ESCORE_CATEGORY for the level lookup.
		for (int i = 0; i < 3; ++i) 
		{			
			labelPrevLv [i].text = playerInfo.Level [i].ToString ();		

			// Adds this category's extracted exp to the current exp and looks up the resulting
			// level from the current one, e.g. exp 500 plus 300 is queried as 800.
			int	newExp = playerInfo.Exp [i] + (int)_extractionExp [i];							
			int	nextLevel = Singleton<TFPermanentData>.UniqueInstance.GetPlayerLevelbyExp (newExp, (Constant.ESCORE_CATEGORY)i, playerInfo.Level [i]);

			labelNextLv [i].text = nextLevel.ToString ();
			// The total is the sum of the three new levels, e.g. 4 + 5 + 6 gives 15.
			totalNextLevel	+= nextLevel;
		}

		if (labelTotalPrevLv != null) {		
			labelTotalPrevLv.text	= playerInfo.GetPlayerLevel().ToString();
		}

		if (labelTotalNextLv != null) {		
			labelTotalNextLv.text	= totalNextLevel.ToString();
		}

		// Every refresh clears the selection highlight.
		SetSelected(false);
	}

	public	void	SetSelected(bool isSelected)
	{
		bgSelected.gameObject.SetActive(isSelected);		
	}

	public	void	OnSelectClicked()
	{
        // Market-locked players are refused with a message and never reach the popup.
        if (playerInfo.ePlayerLock == PlayerInfo.E_LOCK_TYPE.MARKET)
        {
            Util.AddMessageBox(ErrorCode.E_TYPE.ITEM_CANNOT_SELECT_MARKET_PLAYER);
            return;
        }

		PlayerExpTradePopup	popup = FindObjectOfType(typeof(PlayerExpTradePopup)) as PlayerExpTradePopup;
		if (popup != null) 
		{
			popup.OnTargetPlayerSelected(playerInfo);
		}
	}

	private	void	OnNameClicked()
	{
		Util.CreatePlayerInfoPopup ();

		PlayerInformationController	controller = FindObjectOfType(typeof(PlayerInformationController)) as PlayerInformationController;
		if(controller != null) 
		{
			controller.UpdateUI(playerInfo, true, true, true, true);
			// Set after UpdateUI so the controller knows which row opened it.
			controller.objectFrom	= this.gameObject;
		}
	}

    private void OnMoPlayerClicked()
    {
        MoFullMaskPopup<MoPlayerInfoPopup>.instance.Show(playerInfo, true);
    }

	/// <summary>
	/// Recomputes the grade stars from the stored playerInfo, in the same way as SetPlayerInfo.
	/// </summary>
	private	void	UpdateUI(PlayerInfo	_playerInfo)
	{				
		labelPS.SetGrade	(playerInfo.caVarAttr.GetOffenseStatSum 	(),
							 playerInfo.caVarAttr.GetDefenseStatSum 	(),
							 playerInfo.caVarAttr.GetPMStatSum 	   	    (),
							 playerInfo.GetStatSum 	());
	}
}
